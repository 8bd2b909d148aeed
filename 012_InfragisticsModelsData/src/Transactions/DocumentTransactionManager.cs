using System;
using Infragistics.Models.Data.Transactions;
namespace Infragistics.Models.Data.Transactions
{
	/// <summary>
	/// An implementation of a transaction manager that monitors a <see cref="DataDocument"/>.
	/// </summary>
	public class DocumentTransactionManager : TransactionManager
	{
		#region Static Methods

		/// <summary>
		/// Manages a <see cref="DataObject"/> as a document.
		/// </summary>
		/// <param name="obj">The data object to manage.</param>
		public static DocumentTransactionManager ManageObject(DataObject obj)
		{
			DocumentTransactionManager result = new DocumentTransactionManager();
			result.Manage(new DataDocument(obj));
			return result;
		}

		/// <summary>
		/// Manages a <see cref="DataDocument"/>.
		/// </summary>
		/// <param name="document">The data document to manage.</param>
		public static DocumentTransactionManager ManageDocument(DataDocument document)
		{
			// The one-argument overload does not auto commit.
			return ManageDocument(document, false);
		}

		/// <summary>
		/// Manages a <see cref="DataDocument"/>.
		/// </summary>
		/// <param name="document">The data document to manage.</param>
		/// <param name="autoCommit">Determines whether a transaction should auto commit at the end.</param>
		public static DocumentTransactionManager ManageDocument(DataDocument document, bool autoCommit)
		{
			// Unlike ManageObject, this lets the caller choose Autocommit.
			DocumentTransactionManager result = new DocumentTransactionManager() {Autocommit = autoCommit};
			result.Manage(document);
			return result;
		}

		/// <summary>
		/// Returns the owning <see cref="DataDocument"/> of a <see cref="DataObject"/>.
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public static DataDocument GetOwnerDocument(DataObject obj)
		{
			var ctx = obj.DataContext as IDataDocumentContext;
			if (ctx == null)
				return null;
			return ctx.Document;
		}

		///<summary>
		///Tells the last time a <see cref="DataObject"/> was modified.
		///</summary>
		///<param name="obj">The <see cref="DataObject"/> to be checked for modification timeline
		///</param>
		///<returns>The last time the <see cref="DataObject"/> was modified. If the <see cref="DataObject"/> was never modified it returns <see cref="DateTime"/>.MinValue</returns>
		public static DateTime GetLastModificationTime(DataObject obj)
		{
			// Returns MinValue for an object with no document context as well as for one that was
			// never modified.
			var ctx = obj.DataContext as IDataDocumentContext;
			if (ctx == null)
				return DateTime.MinValue;
			return ctx.State.LastModificationTime;
		}

		#endregion // Static Methods

		#region Methods

		/// <summary>
		/// Manages the specified document.
		/// </summary>
		/// <param name="document">The data document to manage.</param>
		public virtual void Manage(DataDocument document)
		{
			var ctx = CreateContext(document);
			ctx.Attach();
		}

		/// <summary>
		/// Detaches the specified document from the transaction manager.
		/// </summary>
		/// <param name="document">The data document.</param>
		/// <remarks>
		/// Associated data objects to a <paramref name="document"/> are detached from the transaction manager as well. 
		/// </remarks>
		public void Detach(DataDocument document)
		{
			// The cast throws when the root is not attached, or is attached to a context that is
			// not a document context.
			IDataDocumentContext ctx = (IDataDocumentContext)document.RootObject.DataContext;
			ctx.Detach();
		}

		/// <summary>
		/// Creates an <see cref="IDataDocumentContext"/> for the object.
		/// </summary>
		/// <param name="document">The document for which the context is being created.</param>
		protected virtual IDataDocumentContext CreateContext(DataDocument document)
		{
			return new DataDocumentContext(this, document);
		}

		/// <summary>
		/// Returns an <see cref="IDataDocumentContext"/> from a <see cref="DataDocument"/>.
		/// </summary>
		/// <param name="document">The document from which to get the <see cref="IDataDocumentContext"/>.</param>
		/// <returns>Returns the <see cref="IDataDocumentContext"/> that is associated with the
		/// root object of the document.</returns>
		protected IDataDocumentContext GetDataDocumentContext(DataDocument document)
		{
			return GetDataDocumentContext(document.RootObject);
		}

		/// <summary>
		/// Returns an <see cref="IDataDocumentContext"/> from a <see cref="DataObject"/>.
		/// </summary>
		/// <param name="obj">The object from which the <see cref="IDataDocumentContext"/> is obtained.</param>
		/// <returns>Returns the associated context or <c>null</c> if no context is attached.</returns>
		protected IDataDocumentContext GetDataDocumentContext(DataObject obj)
		{
			return obj.DataContext as IDataDocumentContext;
		}

		#endregion // Methods
	}
}
