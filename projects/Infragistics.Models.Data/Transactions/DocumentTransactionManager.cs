using System;

namespace Infragistics.Models.Data.Transactions
{
    /// <summary>
    /// Represents a class responsible for handling transactions for one 
    /// or more <see cref="DataDocument"/> instances.
    /// </summary>
    /// <remarks>
    /// The <see cref="DocumentTransactionManager"/> uses the <see cref="DataContext"/> to attach itself
    /// to anything it manages.
    /// </remarks>
    public class DocumentTransactionManager : TransactionManager
    {
        /// <summary>
        /// Creates a new document manging the specified data object
        /// and returns a new transaction manager.
        /// </summary>
        /// <param name="obj">Data object for which to create the document.</param>
        /// <returns>A transaction manager for the new document.</returns>
        public static DocumentTransactionManager ManageObject(DataObject obj)
        {
            // Reuses the object's document when it already has one, otherwise creates it.
            // Autocommit stays off.
            var tm = new DocumentTransactionManager();
            tm.Manage(DataDocument.GetOrCreate(obj));
            return tm;
        }

        /// <summary>
        /// Returns a new <see cref="DocumentTransactionManager"/> managing the specified document.
        /// </summary>
        /// <param name="document">Document for which to create the manager.</param>
        /// <returns>A transaction manager for the specified document.</returns>
        public static DocumentTransactionManager ManageDocument(DataDocument document)
        {
            // Defaults to explicit commits, unlike DataTransactions.AttachTransactionManager,
            // which turns autocommit on.
            return ManageDocument(document, false);
        }

        /// <summary>
        /// Returns a new <see cref="DocumentTransactionManager"/> managing the specified
        /// document.
        /// </summary>
        /// <param name="document">Document for which to create the manager.</param>
        /// <param name="autoCommit">Indicates whether this manager automatically commits
        /// operations as they are performed or if they should be explictly committed.</param>
        /// <returns>A transaction manager for the speicfied document.</returns>
        public static DocumentTransactionManager ManageDocument(DataDocument document, bool autoCommit)
        {
            var tm = new DocumentTransactionManager
            {
                Autocommit = autoCommit
            };
            tm.Manage(document);
            return tm;
        }

        /// <summary>
        /// Returns the data document to which the specified object belongs to.
        /// </summary>
        /// <param name="obj">Object whose ownern document is sought.</param>
        /// <returns></returns>
        /// <remarks>
        /// The specified object must be managed by a <see cref="DocumentTransactionManager"/>
        /// in order to determine which document owns it. If not, this method will
        /// return a null reference.
        /// </remarks>
        public static DataDocument GetOwnerDocument(DataObject obj)
        {
            // Any other kind of context, or none at all, yields null rather than an exception.
            var context = obj.DataContext as IDataDocumentContext;
            if (context == null)
                return null;

            return context.Document;
        }

        /// <summary>
        /// Returns the last modification time of the specified object.
        /// </summary>
        /// <param name="obj">Object for which to retrieve the time.</param>
        /// <returns>Time at which the object was last modified.</returns>
        /// <remarks>
        /// The specified object must be managed by a <see cref="DocumentTransactionManager"/>
        /// in order to determine which document owns it. If not, a <see cref="DateTime"/>
        /// datum with a vaue of <see cref="DateTime.MinValue"/> will be returned.
        /// </remarks>
        public static DateTime GetLastModificationTime(DataObject obj)
        {
            var context = obj.DataContext as IDataDocumentContext;
            // MinValue marks an unmanaged object, so callers comparing times should treat it as
            // never modified.
            if (context == null)
                return DateTime.MinValue;

            return context.State.LastModificationTime;
        }

        /// <summary>
        /// Manages the specified <see cref="DataDocument"/>.
        /// </summary>
        /// <param name="document">Document to manage.</param>
        public virtual void Manage(DataDocument document)
        {
            // The context is built through the overridable CreateContext, so derived managers can
            // supply their own before it is attached.
            IDataDocumentContext context = CreateContext(document);
            context.Attach();
        }

        /// <summary>
        /// Detaches from the specified document.
        /// </summary>
        /// <param name="document">Document to detach from.</param>
        public void Detach(DataDocument document)
        {
            // This is a direct cast: the root's context must be an IDataDocumentContext, otherwise
            // this throws instead of returning quietly.
            var context = (IDataDocumentContext)document.RootObject.DataContext;
            context.Detach();
        }

        /// <summary>
        /// Cretes an instance of a data document context.
        /// </summary>
        /// <param name="document">Document to manage.</param>
        /// <returns>A data document context.</returns>
        protected virtual IDataDocumentContext CreateContext(DataDocument document)
        {
            return new DataDocumentContext(this, document);
        }

        /// <summary>
        /// Returns the data document context that owns the specified root object.
        /// </summary>
        /// <param name="document">Document for which to retrieve the context.</param>
        /// <returns>Context for the data document.</returns>
        protected IDataDocumentContext GetDataDocumentContext(DataDocument document)
        {
            // A document's context lives on its root object.
            return this.GetDataDocumentContext(document.RootObject);
        }

        /// <summary>
        /// Returns the data document context that owns the specified <see cref="DataObject"/>.
        /// </summary>
        /// <param name="obj">Object for which to retrieve the context.</param>
        /// <returns>Context for the document owned by <paramref name="obj"/>.</returns>
        protected IDataDocumentContext GetDataDocumentContext(DataObject obj)
        {
            // Returns null when obj is not managed by a document context.
            return obj.DataContext as IDataDocumentContext;
        }
    }
}
