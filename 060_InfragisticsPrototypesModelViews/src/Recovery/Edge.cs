/*
 * Immutable directed edge between two vertices of any type. From and To are stored exactly as
 * passed to the constructor, with no checks on either value.
 */
namespace Infragistics.Prototypes.Model.Views.Recovery
{
    public class Edge<TVertex>
    {
        #region Fields

        private readonly TVertex _from;
        private readonly TVertex _to;

        #endregion Fields

        #region Constructors

        public Edge(TVertex from, TVertex to)
        {
            this._from = from;
            this._to = to;
        }

        #endregion Constructors

        #region Properties

        public TVertex From
        {
            get { return this._from; }
        }

        public TVertex To
        {
            get { return this._to; }
        }
        #endregion Properties
    }
}
