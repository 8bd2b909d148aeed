namespace Infragistics.Models.Data.Transactions
{
    /// <summary>
    /// Adds the owning document, so contexts sharing this state all report the same document.
    /// </summary>
    public class DataDocumentContextState : TransactionContextState
    {
        private readonly DataDocument _document;

        /// <summary>
        /// Initializes new DataDocumentContextState.
        /// </summary>
        /// <param name="manager">ITransactionManager.</param>
        /// <param name="document">DataDocument.</param>
        public DataDocumentContextState(ITransactionManager manager, DataDocument document)
            : base(manager)
        {
            // The reference is fixed here and never changes.
            _document = document;
        }

        /// <summary>
        /// Gets DataDocument stored in this state object.
        /// </summary>
        public DataDocument Document
        {
            get { return _document; }
        }
    }
}
