/*
 * Undo manager contract. It exposes the undo and redo stacks as read-only collections, the current
 * undo and redo tasks, availability flags and the active transaction. It begins transactions
 * through a factory, performs undo and redo, clears the redo stack, and configures a change
 * tracker. It raises events from before a transaction starts through to its end, plus a skipped
 * event.
 */
using System;
using System.Collections.ObjectModel;


namespace Infragistics.Models.Data.Transactions
{
	public interface IDataUndoManager
	{
		bool CanRedo { get; }
		bool CanUndo { get; }
		ReadOnlyCollection<DataTask> RedoStack { get; }
		DataTask RedoTask { get; }
		ReadOnlyCollection<DataTask> UndoStack { get; }
		DataTask UndoTask { get; }
		IDataTransaction ActiveTransaction { get; }
		IDataTransaction BeginTransaction(string description, ITransactionFactory manager);
		void Redo();
		void Undo();
		void ClearRedoStack();
		void ConfigureChangeTracker(IChangeCountTracker tracker);
		event EventHandler<UndoableTransactionEventArgs> BeforeStart;
		event EventHandler<UndoableTransactionEventArgs> Starting;
		event EventHandler<UndoableTransactionEventArgs> Started;
		event EventHandler<UndoableTransactionEndedEventArgs> Ended;
		event EventHandler<UndoableTransactionEventArgs> Skipped;
	}
}
