using System;
using System.Collections.Generic;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Transactions;

namespace Infragistics.Designers.Services
{
	/// <summary>
	/// The service providing access to the undo/redo mechanism to the undoable tasks in the current document.
	/// </summary>
	public interface IUndoRedoServices
	{
		/// <summary>
		/// Gets the number of tasks able to be undone.
		/// </summary>
		int UndoCount { get; }

		/// <summary>
		/// Gets the number of tasks able to be redone.
		/// </summary>
		int RedoCount { get; }

		/// <summary>
		/// Gets a value indicating whether a transaction is currently active.
		/// </summary>
		/// <value><c>True</c> if a transaction is currently active; otherwise, <c>false</c>.</value>
		bool IsTransactionInProgress { get; }

		/// <summary>
		/// Gets a value indicating whether an undo or a redo is running.
		/// </summary>
		bool IsUndoRedo { get; }

		/// <summary>
		/// Gets the currently active transaction.
		/// </summary>
		IDataTransaction ActiveTransaction { get; }

		/// <summary>
		/// Gets all the currently undoable tasks.
		/// </summary>
		/// <returns>All the currently undoable tasks.</returns>
		IEnumerable<DataTask> GetUndoList();

		/// <summary>
		/// Gets all the currently redoable tasks.
		/// </summary>
		/// <returns>All the currently redoable tasks.</returns>
		IEnumerable<DataTask> GetRedoList();

		/// <summary>
		/// Attempts to call Undo on the DataDocument. Undo can fail if it is called at the same time as Redo, or if the error handling switch 'when undo fails'
		/// is set to 'Throw an exception'.
		/// </summary>
		/// <param name="times">The number of times to undo the last task.</param>
		/// <returns>True if Undo was called successfully; otherwise, false.</returns>
		bool TryUndo(int times = 1);

		/// <summary>
		/// Attempts to call Redo on the DataDocument. Redo can fail if it is called at the same time as Undo, or if the error handling switch 'when undo fails'
		/// is set to 'Throw an exception'.
		/// </summary>
		/// <param name="times">The number of times to redo the last task.</param>
		/// <returns>True if Redo was called successfully; otherwise, false.</returns>
		bool TryRedo(int times = 1);

		/// <summary>
		/// Undoes last task.
		/// </summary>
		/// <param name="times">The number of times to undo the last task.</param>
		void Undo(int times);

		/// <summary>
		/// Redoes last task.
		/// </summary>
		/// <param name="times">The number of times to redo the last task.</param>
		void Redo(int times);

		/// <summary>
		/// Gets whether a task can be undone or redone.
		/// </summary>
		bool CanUndo { get; }

		bool CanRedo { get; }

		/// <summary>
		/// Undoes or redoes one task.
		/// </summary>
		void Undo();

		void Redo();

		void ClearRedoStack();

		/// <summary>
		/// Occurs when a transaction is skipped, not recorded for undo.
		/// </summary>
		event EventHandler<UndoableTransactionEventArgs> Skipped;

		/// <summary>
		/// Starts a new transaction.
		/// </summary>
		/// <param name="transactionName">Name of the transaction.</param>
		/// <returns>The data transaction.</returns>
		IDataTransaction BeginTransaction(string transactionName);

		/// <summary>
		/// Configures the UndoManager to track data events happening on the provided Document Root.
		/// </summary>
		/// <param name="documentRoot">The document root.</param>
		void ConfigureUndoManagerFor(DataObject documentRoot);

		/// <summary>
		/// Sets the ChangeCountTracker to use.
		/// </summary>
		/// <param name="value">The change tracker</param>
		void ConfigureChangeTracker(IChangeCountTracker value);

		/// <summary>
		/// Occurs just before a transaction is started.
		/// </summary>
		event EventHandler<UndoableTransactionEventArgs> BeforeStart;

		/// <summary>
		/// Occurs when the transaction is started, right after its construction.
		/// </summary>
		event EventHandler<UndoableTransactionEventArgs> Starting;

		/// <summary>
		/// Occurs just after the transaction was started.
		/// </summary>
		event EventHandler<UndoableTransactionEventArgs> Started;

		/// <summary>
		/// Occurs when the transaction was ended.
		/// </summary>
		event EventHandler<UndoableTransactionEndedEventArgs> Ended;
	}
}
