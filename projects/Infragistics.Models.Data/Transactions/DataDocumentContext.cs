/*
 * Ties the attaching context to one DataDocument. All objects reached from the document's root
 * share a single DataDocumentContextState, and so share the document and the transaction manager.
 * Attach and Detach apply to the whole document through its RootObject.
 */
namespace Infragistics.Models.Data.Transactions
{
    internal class DataDocumentContext : AttachingContext, IDataDocumentContext, ITransactionContext
    {
        public DataDocumentContext(DocumentTransactionManager manager, DataDocument document)
            : this(new DataDocumentContextState(manager, document))
        {
        }

        protected DataDocumentContext(DataDocumentContextState state)
            : base(state)
        {
        }

        public DataDocument Document
        {
            get { return ((DataDocumentContextState)State).Document; }
        }

        public void Attach()
        {
            Attach(Document.RootObject);
        }

        public void Detach()
        {
            Detach(Document.RootObject);
        }

        /// <summary>
        /// The state object is shared rather than copied, and only InvalidatedAt carries over to
        /// the child context.
        /// </summary>
        protected override AttachingContext CreateContext()
        {
            return new DataDocumentContext((DataDocumentContextState)State)
            {
                InvalidatedAt = InvalidatedAt,
            };
        }

        /// <summary>
        /// Both the document and the manager must be the same instances, so an object from another
        /// document raises an error when attached, even under the same manager.
        /// </summary>
        protected override bool Matches(AttachingContext context)
        {
            var doc = context as DataDocumentContext;
            return doc != null
                && ReferenceEquals(Document, doc.Document)
                && ReferenceEquals(Manager, doc.Manager);
        }
    }
}
