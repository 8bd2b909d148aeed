using System;

namespace Infragistics.Models.Data.Transactions
{
	/// <summary>
	/// Provides a static utility class for data transaction related operations. 
	/// </summary>
	public static class DataTransactions
	{
		/// <summary>
		/// Gets a transaction that can be nested in another transaction.
		/// </summary>
		/// <param name="obj">The object to be modified in a transaction.</param>
		/// <returns>A new instance of an <see cref="IDataTransaction"/>.</returns>
		/// <exception cref="InvalidOperationException">The object is not attached to a manager or the underlying manager does not
		/// support nested transactions.</exception>
		public static IDataTransaction BeginTransaction(DataObject obj)
		{
			// Objects without a transaction context throw here rather than returning null.
			var ctx = obj.DataContext as TransactionContext;

			if (ctx == null)
				throw new InvalidOperationException(SR.DataObjectDoesNotSupportTransactions);

			return ctx.BeginTransaction();
		}

		/// <summary>
		/// Checks whether an object is attached to a transaction manager.
		/// </summary>
		/// <param name="obj">The data object.</param>
		/// <returns><c>true</c> if the object is attached to a transaction manager, otherwise <c>false</c>.</returns>
		public static bool IsAttached(DataObject obj)
		{
			// True for a context of any kind, even one that does not support transactions.
			return obj.DataContext != null;
		}

		/// <summary>
		/// Checks whether an object has an active transaction.
		/// </summary>
		/// <param name="obj">The data object.</param>
		/// <returns><c>true</c> if the object has an active transaction, otherwise <c>false</c>.</returns>
		public static bool IsTransactionInProgress(DataObject obj)
		{
			var ctx = obj.DataContext as TransactionContext;
			return ctx != null && ctx.ActiveTransaction != null;
		}

		/// <summary>
		/// Checks whether an object is attached to a transaction manager or document that supports transactions.
		/// </summary>
		/// <param name="obj">The data object.</param>
		/// <returns><c>true</c> if the object is attached to a transaction manager or document, otherwise <c>false</c>.</returns>
		public static bool SupportsTransactions(DataObject obj)
		{
			return obj.DataContext is TransactionContext;
		}

		/// <summary>
		/// Creates a transaction manager and attaches it to the object.
		/// </summary>
		/// <param name="obj">The object to be attached.</param>
		/// <remarks>
		/// The method creates a new transaction manager and attaches it to the object.
		/// By default <see cref="TransactionManager.Autocommit"/> property is set to <c>true</c>.
		/// </remarks>
		/// <exception cref="InvalidOperationException">
		/// There is already a transaction manager attached to the <paramref name="obj"/> and the
		/// transaction manager does not match the supplied manager.
		/// </exception>
		public static void AttachTransactionManager(DataObject obj)
		{
			// Here Autocommit is true, unlike the default of a new TransactionManager.
			var tm = new TransactionManager() { Autocommit = true };
			tm.Attach(obj);
		}

		/// <summary>
		/// Creates an instance of <see cref="IDataUndoManager"/>.
		/// </summary>
		/// <returns>An instance of <see cref="DataUndoManager"/>.</returns>
		public static IDataUndoManager CreateUndoManager()
		{
			return new DataUndoManager();
		}

		///<summary>
		/// Create a new <see cref="IDataUndoManager"/> and use that to do transaction, commit the changes and return the <see cref="DataUndoableTask"/>
		///</summary>
		///<param name="obj">The <see cref="DataObject"/> that we are trying to complete transaction on</param>
		///<param name="action">The <see cref="Action"/> that we are trying to complete transaction on</param>
		///<returns></returns>
		public static DataUndoableTask RunUndoableTask(DataObject obj, Action action)
		{
			return RunUndoableTask(GetTransactionManager(obj), action);
		}

		///<summary>
		///Create a new <see cref="IDataUndoManager"/> and use that to do transaction, commit the changes and return the <see cref="DataUndoableTask"/>
		///</summary>
		///<param name="manager"></param>
		///<param name="action">The <see cref="Action"/> that we are trying to complete transaction on</param>
		///<returns></returns>
		public static DataUndoableTask RunUndoableTask(ITransactionManager manager, Action action)
		{
			var undoManager = new DataUndoManager();
			// The description is empty. Disposing after CommitChanges ends the transaction; if the
			// action throws, it is disposed without a commit.
			using (var transaction = undoManager.BeginTransaction(string.Empty, manager))
			{
				action();
				transaction.CommitChanges();
			}

			// If nothing reached the undo stack, the task holds null and Undo does nothing.
			return new DataUndoableTask(undoManager.UndoStack.Count > 0 ? undoManager.UndoStack[0] : null);
		}

		/// <summary>
		/// A property that can be used to get the <see cref="TransactionManager"/> associated with the
		/// <see cref="DataObject"/> class.
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public static ITransactionManager GetTransactionManager(DataObject obj)
		{
			var ctx = obj.DataContext as TransactionContext;

			if (ctx == null)
				throw new InvalidOperationException(SR.DataObjectDoesNotSupportTransactions);

			return ctx.Manager;
		}
	}
}
