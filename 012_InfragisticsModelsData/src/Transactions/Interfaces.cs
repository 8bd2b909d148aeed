using System;
using System.Linq;
using System.CodeDom.Compiler;
using System.Collections.ObjectModel;


namespace Infragistics.Models.Data.Transactions
{
	/// <summary>
	/// An interface used to keep track of the number of changes are present in the undo stack.
	/// </summary>
	public interface IChangeCountTracker
	{
		/// <summary>
		/// Gets whether to ignore non-persistent properties when calculating the change count.
		/// </summary>
		bool IgnoreNonPersistentChanges { get; }

		/// <summary>
		/// Notifies that the change count has been increased.
		/// </summary>
		/// <param name="isFromRedo">Whether the change resulted from a redo operation.</param>
		void IncreaseChangeCount(bool isFromRedo);

		/// <summary>
		/// Notifies that the change count has been decreased.
		/// </summary>
		void DecreaseChangeCount();
	}


	/// <summary>
	/// A transaction context associated with a data document.
	/// </summary>
	public interface IDataDocumentContext : ITransactionContext
	{
		/// <summary>
		/// Gets the document associated with this context.
		/// </summary>
		DataDocument Document { get; }

		/// <summary>
		/// Attach and Detach form a pair; each Attach is expected to be matched by a Detach.
		/// </summary>
		void Attach();
		void Detach();
	}


	/// <summary>
	/// An undoable transaction.
	/// </summary>
	public interface IDataTransaction : IDisposable
	{
		/// <summary>
		/// IsUndo and IsRedo correspond to the Undo and Redo values of TransactionKind.
		/// </summary>
		bool IsUndo { get; }
		bool IsRedo { get; }
		bool Committed { get; }
		bool Rejected { get; }
		string Description { get; set; }

		/// <summary>
		/// The description overload sets the transaction description at commit time.
		/// </summary>
		void CommitChanges();
		void CommitChanges(string description);
		void RejectChanges();
	}


	/// <summary>
	/// Manages the undo and redo stacks.
	/// </summary>
	public interface IDataUndoManager
	{
		bool CanRedo { get; }
		bool CanUndo { get; }
		ReadOnlyCollection<DataTask> RedoStack { get; }
		DataTask RedoTask { get; }
		ReadOnlyCollection<DataTask> UndoStack { get; }
		DataTask UndoTask { get; }
		IDataTransaction ActiveTransaction { get; }

		/// <summary>
		/// The manager argument supplies the underlying DataTransaction through
		/// ITransactionFactory.BeginTransaction.
		/// </summary>
		IDataTransaction BeginTransaction(string description, ITransactionFactory manager);
		void Redo();
		void Undo();
		/// <summary>
		/// The tracker's IncreaseChangeCount and DecreaseChangeCount calls keep its count in step
		/// with this manager's undo stack.
		/// </summary>
		void ConfigureChangeTracker(IChangeCountTracker tracker);

		event EventHandler<UndoableTransactionEventArgs> BeforeStart;
		event EventHandler<UndoableTransactionEventArgs> Starting;
		event EventHandler<UndoableTransactionEventArgs> Started;
		event EventHandler<UndoableTransactionEndedEventArgs> Ended;
	}


	/// <summary>
	/// A context that exposes transaction state.
	/// </summary>
	public interface ITransactionContext
	{
		ITransactionContextState State { get; }
	}


	/// <summary>
	/// Keeps track of the modification state of a transaction context.
	/// </summary>
	public interface ITransactionContextState
	{
		DateTime LastModificationTime { get; }

		void MarkModified();
	}


	/// <summary>
	/// Creates new transactions.
	/// </summary>
	public interface ITransactionFactory
	{
		/// <summary>
		/// Returns the concrete DataTransaction rather than IDataTransaction.
		/// </summary>
		DataTransaction BeginTransaction();
	}


	/// <summary>
	/// Manages transactions for attached data objects.
	/// </summary>
	public interface ITransactionManager : ITransactionFactory
	{
		DataTransaction ActiveTransaction { get; }
		bool InProgress { get; }
		bool Autocommit { get; set; }
		bool SupportsNestedTransactions { get; }
		bool IsEnabled { get; set; }

		/// <summary>
		/// Only objects passed to Attach are managed; pair each call with Detach.
		/// </summary>
		void Attach(DataObject obj);
		void Detach(DataObject obj);

		event EventHandler<DataTransactionEventArgs> Started;
		event EventHandler<EventArgs> Committing;
		event EventHandler<DataTransactionEventArgs> Ended;
	}

}
