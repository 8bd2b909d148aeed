/*
 * An immutable directed edge from one vertex to another, generic over the vertex type; both ends
 * are fixed at construction.
 */
using System.Linq;

namespace Infragistics.Prototypes.Model.Views.Recovery
{
    public class Edge<TVertex>
    {
        private readonly TVertex _from;
        private readonly TVertex _to;

        public Edge(TVertex from, TVertex to)
        {
            _from = from;
            _to = to;
        }

        public TVertex From
        {
            get { return _from; }
        }
        public TVertex To
        {
            get { return _to; }
        }
    }
}
