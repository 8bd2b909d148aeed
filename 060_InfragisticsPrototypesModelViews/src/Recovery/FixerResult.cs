/*
 * Outcome of a document fix. FixResult names the two possible results, and DocumentFixResult
 * carries one of them, set at construction.
 */
namespace Infragistics.Prototypes.Model.Views.Recovery
{
    public enum FixResult
    {
        Success,
        Failed
    }

    public class DocumentFixResult
    {
        #region Fields

        private readonly FixResult _fixResult;

        #endregion Fields

        #region Constructors

        public DocumentFixResult(FixResult fixResult)
        {
            this._fixResult = fixResult;
        }

        #endregion Constructors

        #region Properties

        public FixResult FixResult
        {
            get { return this._fixResult; }
        }
        #endregion Properties
    }
}
