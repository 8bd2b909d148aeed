/*
 * Keeps undo and redo stacks of tasks built from committed transactions and replays them.
 * BeginTransaction wraps a DataTransaction from the given factory in a DataUndoableTransaction;
 * committing that wrapper turns the transaction's logged operations into a DataOperationTask and
 * pushes it onto the stack chosen by the kind of transaction. Undo and Redo pick the topmost valid
 * task and reverse it inside a new transaction of kind Undo or Redo, so the reversal is itself
 * recorded and committed onto the opposite stack. Only one transaction may be in progress:
 * _activeTransaction is set on begin and cleared in NotifyEnded, which the wrapper's commit,
 * reject and dispose paths call. An optional change tracker is raised or lowered as tasks enter or
 * leave the undo stack.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;

namespace Infragistics.Models.Data.Transactions
{
    /// <summary>
    /// Manages undo operations
    /// </summary>
    internal class DataUndoManager : IDataUndoManager
    {
        /// <summary>
        /// One shared instance with a null transaction is raised once per skipped redo task, so
        /// handlers learn only the kind, not which task was skipped.
        /// </summary>
        private static readonly UndoableTransactionEventArgs 
            _SkippedRedoArgs = new UndoableTransactionEventArgs(null, TransactionKind.Redo);
        private static readonly UndoableTransactionEventArgs 
            _SkippedUndoArgs = new UndoableTransactionEventArgs(null, TransactionKind.Undo);

        /// <summary>
        /// The top of each stack is the end of its list: UndoTask and RedoTask read the last
        /// element, and Undo and Redo remove ranges that run to the end.
        /// </summary>
        private readonly List<DataTask> _redoStack;
        private readonly List<DataTask> _undoStack;
        /// <summary>
        /// These views wrap the live lists, so callers see later pushes and pops without the views
        /// being rebuilt.
        /// </summary>
        private readonly ReadOnlyCollection<DataTask> _undoStackReadOnly;
        private readonly ReadOnlyCollection<DataTask> _redoStackReadOnly;

        /// <summary>
        /// True only while Starting handlers run, so a handler that calls BeginTransaction is
        /// refused even though no transaction exists yet.
        /// </summary>
        private bool _startingTransaction;

        /// <summary>
        /// Null until ConfigureChangeTracker is called; while null, no change counts are kept.
        /// </summary>
        private IChangeCountTracker _changeTracker;

        /// <summary>
        /// Non-null exactly between a successful start in BeginTransactionPrivate and the next
        /// NotifyEnded.
        /// </summary>
        private DataUndoableTransaction _activeTransaction;

        /// <summary>
        /// The BeforeStart event raised before a transaction starts
        /// </summary>
        public event EventHandler<UndoableTransactionEventArgs> BeforeStart;

        /// <summary>
        /// The Starting event raised before a transaction is created
        /// </summary>
        public event EventHandler<UndoableTransactionEventArgs> Starting;

        /// <summary>
        /// The Started event raised after a transaction is created
        /// </summary>
        public event EventHandler<UndoableTransactionEventArgs> Started;

        /// <summary>
        /// The Ended event raised after a transaction ended
        /// </summary>
        public event EventHandler<UndoableTransactionEndedEventArgs> Ended;

        /// <summary>
        /// The Skipped event raised for any tasks that are skipped to get to the 
        /// valid undo or redo
        /// </summary>
        public event EventHandler<UndoableTransactionEventArgs> Skipped;


        /// <summary>
        /// Initializes a new instance of the <see cref="DataUndoManager"/> class.
        /// </summary>
        public DataUndoManager()
        {
            _redoStack = new List<DataTask>();
            _redoStackReadOnly = new ReadOnlyCollection<DataTask>(_redoStack);
            _undoStack = new List<DataTask>();
            _undoStackReadOnly = new ReadOnlyCollection<DataTask>(_undoStack);
        }


        /// <summary>
        /// Gets if a redo task can be performed
        /// </summary>
        public bool CanRedo
        {
            // True when any task in the stack is valid, not only the top one; Redo then skips the
            // invalid tasks above it.
            get { return this.FindValidTask(_redoStack) >= 0; }
        }


        /// <summary>
        /// Gets if an undo task can be performed
        /// </summary>
        public bool CanUndo
        {
            get { return this.FindValidTask(_undoStack) >= 0; }
        }


        /// <summary>
        /// Gets the redo stack.
        /// </summary>
        /// <value>The redo stack.</value>
        public ReadOnlyCollection<DataTask> RedoStack { get { return _redoStackReadOnly; } }


        /// <summary>
        /// Gets the task that would be redone if Redo were called; otherwise null.
        /// </summary>
        /// <value>The task that would be redone if Redo were called; otherwise null.</value>
        public DataTask RedoTask { get { return _redoStack.Count == 0 ? null : _redoStack[_redoStack.Count - 1]; } }


        /// <summary>
        /// Gets the undo stack.
        /// </summary>
        /// <value>The undo stack.</value>
        public ReadOnlyCollection<DataTask> UndoStack { get { return _undoStackReadOnly; } }


        /// <summary>
        /// Gets the task that would be undone if Undo were called; otherwise null.
        /// </summary>
        /// <value>The task that would be undone if Undo were called; otherwise null.</value>
        public DataTask UndoTask { get { return _undoStack.Count == 0 ? null : _undoStack[_undoStack.Count - 1]; } }

        /// <summary>
        /// Gets the current transaction if there is one; otherwise null
        /// </summary>
        /// <value>The active transaction.</value>
        public IDataTransaction ActiveTransaction
        {
            get { return this._activeTransaction; }
        }

        /// <summary>
        /// Begins a transaction
        /// </summary>
        /// <param name="description">The description of the transaction</param>
        /// <param name="manager">The data context manager to use for the transaction</param>
        /// <returns>An IDataTransaction instance</returns>
        public IDataTransaction BeginTransaction(string description, ITransactionFactory manager)
        {
            return this.BeginTransactionPrivate(description, manager, TransactionKind.New);
        }


        /// <summary>
        /// Clears the redo stack
        /// </summary>
        public void ClearRedoStack()
        {
            _redoStack.Clear();
        }


        /// <summary>
        /// Redoes the active task
        /// </summary>
        public void Redo()
        {
            // The search runs from the top down, so index is the topmost valid task; with a stack
            // of A, B, C where only C is invalid, index is 1 and Skipped is raised once.
            int index = this.FindValidTask(_redoStack);
            if (index == -1)
                throw new InvalidOperationException(SR.NoTaskToRedo);

            if (this.Skipped != null)
            {
                for (int i = _redoStack.Count - 1; i > index; i--)
                    this.Skipped(this, DataUndoManager._SkippedRedoArgs);
            }

            // The cast holds because AddTask only ever pushes DataOperationTask instances.
            DataOperationTask task = (DataOperationTask)_redoStack[index];
            // If anything inside throws before the commit, disposing the wrapper rejects the inner
            // transaction and ends it, freeing the active slot.
            using (DataUndoableTransaction transaction = this.BeginTransactionPrivate(task.Description, task.TransactionManager, TransactionKind.Redo))
            {
                // Tasks on the redo stack were recorded while undoing, so reversing them reapplies
                // the original changes, and the Redo transaction logs that reversal.
                task.Undo();

                // Discards the chosen task together with every invalid task above it, so skipped
                // tasks cannot be redone later.
                _redoStack.RemoveRange(index, _redoStack.Count - index);

                // AddToUndoStack keeps the remaining redo tasks and tells the tracker the change
                // comes from a redo.
                transaction.CommitChanges(CommitTaskAction.AddToUndoStack);
            }
        }


        /// <summary>
        /// Undoes the active task
        /// </summary>
        public void Undo()
        {
            int index = this.FindValidTask(_undoStack);
            if (index == -1)
                throw new InvalidOperationException(SR.NoTaskToUndo);

            if (this.Skipped != null)
            {
                for (int i = _undoStack.Count - 1; i > index; i--)
                    this.Skipped(this, DataUndoManager._SkippedUndoArgs);
            }

            DataOperationTask task = (DataOperationTask)_undoStack[index];
            using (DataUndoableTransaction transaction = this.BeginTransactionPrivate(task.Description, task.TransactionManager, TransactionKind.Undo))
            {
                task.Undo();

                // The chosen task and the invalid tasks above it leave the undo stack for good.
                _undoStack.RemoveRange(index, _undoStack.Count - index);

                // The count is lowered here because pushing onto the redo stack does not touch the
                // tracker.
                this.DecrementChangeCount(task);

                // Undo and redo kinds always push a task, even when the reversal logged no
                // operations, so the stacks stay paired.
                transaction.CommitChanges(CommitTaskAction.AddToRedoStack);
            }
        }

        /// <summary>
        /// Configures the change tracker.
        /// </summary>
        /// <param name="tracker">The tracker.</param>
        public void ConfigureChangeTracker(IChangeCountTracker tracker)
        {
            // A second call throws even with the same tracker; a null tracker leaves the manager
            // unconfigured, so a later call can still set one.
            if (_changeTracker != null)
                throw new ArgumentException(SR.AlreadyHasChangeCountTracker);
            _changeTracker = tracker;
        }

        /// <summary>
        /// Returns the highest index whose task reports IsValid, or -1 for an empty list or one
        /// with no valid task.
        /// </summary>
        private int FindValidTask(List<DataTask> tasks)
        {
            for (int i = tasks.Count - 1; i >= 0; i--)
            {
                if (tasks[i].IsValid())
                    return i;
            }

            //// No valid tasks found
            return -1;
        }

        private DataOperationTask CreateDataTask(string description, DataTransaction transaction)
        {
            // Operations yields the operations logged since the transaction began, or an empty
            // array when every one of them was marked as restored to its original value.
            return new DataOperationTask(description, transaction.Operations, transaction.Manager);
        }

        private DataUndoableTransaction BeginTransactionPrivate(string description, ITransactionFactory manager, TransactionKind kind)
        {
            // BeforeStart fires before the in-progress check, so it is raised even for a call that
            // then throws, and its args carry the transaction currently active.
            this.NotifyBeforeStart(kind);

            if (this.ActiveTransaction != null || _startingTransaction)
                throw new InvalidOperationException(SR.TransactionAlreadyInProgress);

            try
            {
                // The flag covers the window in which handlers run but no transaction is set yet.
                _startingTransaction = true;
                this.NotifyStarting(kind);
            }
            finally
            {
                // Reset in finally so a throwing Starting handler does not block every later
                // transaction.
                _startingTransaction = false;
            }

            // The factory's transaction is created only after all Starting handlers have returned
            // without error.
            _activeTransaction = new DataUndoableTransaction(this, manager.BeginTransaction(), description, kind);

            try
            {
                this.NotifyStarted(_activeTransaction, kind);
            }
            catch
            {
                // Rejecting the wrapper also calls NotifyEnded, which clears _activeTransaction
                // before the exception is rethrown.
                _activeTransaction.RejectChanges();
                throw;
            }

            return _activeTransaction;
        }

        private void AddTask(String description, DataTransaction transaction, CommitTaskAction action)
        {
            DataOperationTask task = this.CreateDataTask(description, transaction);

            this.AddTask(task, action);
        }

        /// <summary>
        /// New transactions use AddToUndoStackAndResetRedo, which clears the redo stack because the
        /// new change starts a fresh history; redo results keep it; undo results go to the redo
        /// stack without changing the count.
        /// </summary>
        private void AddTask(DataOperationTask task, CommitTaskAction action)
        {
            switch (action)
            {
                case CommitTaskAction.AddToUndoStackAndResetRedo:
                    _undoStack.Add(task);
                    _redoStack.Clear();
                    this.IncrementChangeCount(task, false);
                    break;
                case CommitTaskAction.AddToUndoStack:
                    _undoStack.Add(task);
                    this.IncrementChangeCount(task, true);
                    break;
                case CommitTaskAction.AddToRedoStack:
                    _redoStack.Add(task);
                    break;
            }
        }

        private void NotifyBeforeStart(TransactionKind kind)
        {
            if (this.BeforeStart != null)
                this.BeforeStart(this, new UndoableTransactionEventArgs(this.ActiveTransaction, kind));
        }

        private void NotifyStarting(TransactionKind kind)
        {
            if (this.Starting != null)
                this.Starting(this, new UndoableTransactionEventArgs(null, kind));
        }

        private void NotifyStarted(IDataTransaction transaction, TransactionKind kind)
        {
            // The active slot must already hold this transaction, which BeginTransactionPrivate
            // ensures by assigning it first.
            DataContract.Requires(transaction == this.ActiveTransaction, "transaction == ActiveTransaction");


            if (this.Started != null)
                this.Started(this, new UndoableTransactionEventArgs(transaction, kind));
        }

        private void NotifyEnded(IDataTransaction transaction, TransactionKind kind, bool affectsUndoRedoStack)
        {
            DataContract.Requires(transaction == this.ActiveTransaction, "transaction == ActiveTransaction");

            // Cleared before Ended handlers run, so a handler may begin a new transaction right
            // away.
            _activeTransaction = null;

            if (this.Ended != null)
                this.Ended(this, new UndoableTransactionEndedEventArgs(transaction, kind, affectsUndoRedoStack));
        }

        private void IncrementChangeCount(DataOperationTask task, bool isFromRedo)
        {
            // The tracker is skipped when it ignores non-persistent changes and the task holds
            // nothing else.
            if (_changeTracker != null 
                && !(_changeTracker.IgnoreNonPersistentChanges && (task.OnlyContainsNonPersistentChanges)))
                _changeTracker.IncreaseChangeCount(isFromRedo);
        }
        
        private void DecrementChangeCount(DataOperationTask task)
        {
            if (_changeTracker != null
                && !(_changeTracker.IgnoreNonPersistentChanges && (task.OnlyContainsNonPersistentChanges)))
                _changeTracker.DecreaseChangeCount();
        }
        

        private enum CommitTaskAction
        {
            AddToUndoStack,
            AddToUndoStackAndResetRedo,
            AddToRedoStack,
        }

        /// <summary>
        /// Adds an undo/redo kind to a DataTransaction and reports to the manager when it ends, so
        /// the manager can push a task and free the active slot.
        /// </summary>
        private class DataUndoableTransaction : IDataTransaction, IDisposable
        {
            private readonly DataUndoManager _dataTaskManager;

            private readonly DataTransaction _dataTransaction;

            private readonly TransactionKind _kind;

            internal DataUndoableTransaction(
                DataUndoManager dataTaskManager, 
                DataTransaction dataTransaction, 
                string description, 
                TransactionKind kind)
            {
                _dataTransaction = dataTransaction;
                _dataTaskManager = dataTaskManager;
                _kind = kind;
                this.Description = description;
            }

            public bool IsUndo { get { return _kind == TransactionKind.Undo; } }

            public bool IsRedo { get { return _kind == TransactionKind.Redo; } }

            public bool Committed { get { return _dataTransaction.Committed; } }

            public bool Rejected { get { return _dataTransaction.Rejected; } }

            public string Description { get; set; }

            public void CommitChanges()
            {
                // The public path is used for new transactions and therefore clears the redo
                // stack.
                this.CommitChanges(CommitTaskAction.AddToUndoStackAndResetRedo);
            }

            public void CommitChanges(string description)
            {
                this.Description = description;
                this.CommitChanges();
            }

            public void RejectChanges()
            {
                try
                {
                    _dataTransaction.RejectChanges();
                }
                finally
                {
                    // Ended is reported in finally so the active slot is freed even when the inner
                    // reject throws.
                    _dataTaskManager.NotifyEnded(this, _kind, false);
                }
            }

            public void Dispose()
            {
                this.Dispose(true);
                GC.SuppressFinalize(this);
            }

            internal void CommitChanges(CommitTaskAction action)
            {
                try
                {
                    // The inner commit may reject its changes and rethrow when a before-commit
                    // handler fails; the catch still ends this wrapper.
                    _dataTransaction.CommitChanges();
                }
                catch
                {
                    _dataTaskManager.NotifyEnded(this, _kind, false);
                    throw;
                }

                var operations = _dataTransaction.Operations;
                // Do not add empty tasks 
                bool addedTask = operations.Length > 0 || action != CommitTaskAction.AddToUndoStackAndResetRedo;

                if (addedTask)
                    _dataTaskManager.AddTask(this.Description, _dataTransaction, action);

                _dataTaskManager.NotifyEnded(this, _kind, addedTask);
            }

            private void Dispose(bool disposing)
            {
                // Read before disposing because the inner Dispose rejects pending changes, which
                // would set Rejected and suppress the Ended notification this path must send.
                bool skipEnded = this.Rejected || this.Committed;

                try
                {
                    // The inner Dispose rejects the transaction when it was neither committed nor
                    // rejected and ignores any error from that.
                    if (disposing)
                        _dataTransaction.Dispose();
                }
                finally
                {
                    if (!skipEnded)
                        _dataTaskManager.NotifyEnded(this, _kind, false);
                }
            }
        }

        private class DataOperationTask : DataTask
        {
            private readonly DataOperation[] _operations;


            private readonly ITransactionManager _transactionManager;

            /// <summary>
            /// Computed on first read and kept, since the operations array does not change after
            /// construction.
            /// </summary>
            private bool? _onlyContainsNonPersistentChanges = null;

            internal DataOperationTask(string description, DataOperation[] operations, ITransactionManager manager)
                : base(description)
            {
                _operations = operations;
                _transactionManager = manager;
            }

            public ITransactionManager TransactionManager { get { return _transactionManager; } }

            public bool OnlyContainsNonPersistentChanges 
            {
                get
                {
                    if (this._onlyContainsNonPersistentChanges == null)
                    {
                        this._onlyContainsNonPersistentChanges = true;
                        foreach (var op in _operations)
                        {
                            // Collection operations have no property and count as persistent, so
                            // any collection change makes the task persistent.
                            if (op.Property == null || op.Property.IsPersistent)
                            {
                                this._onlyContainsNonPersistentChanges = false;
                                break;
                            }
                        }                        
                    }

                    return (bool)this._onlyContainsNonPersistentChanges;
                }
            }
 
            /// <summary>
            /// A task is invalid when any operation's object, or its value when that value is
            /// itself a DataObject, belongs to a context invalidated after this task was created.
            /// </summary>
            public override bool IsValid()
            {
                int len = _operations.Length;
                for (int i = 0; i < len; i++)
                {
                    var operation = _operations[i];
                    
                    if (this.IsInvalidated(operation.Object) || this.IsInvalidated(operation.Value))
                        return false;
                }                

                return true;
            }

            protected internal override void Undo()
            {
                // Runs from last to first so each operation is undone against the state it left;
                // for example, an insert at index 2 followed by a property set on that item is
                // reverted property first, then removal.
                for (int i = _operations.Length - 1; i >= 0; i--)
                    _operations[i].Undo();
            }


            private bool IsInvalidated(DataObject obj)
            {
                ITransactionContext context = obj.DataContext as ITransactionContext;

                // Task ids grow in creation order, so with TaskId 5 a context invalidated at 7
                // makes the task invalid, while one invalidated at 5 or less does not.
                return context != null && context.InvalidatedAt > this.TaskId;
            }

            private bool IsInvalidated(object obj)
            {
                // Values that are not DataObject instances, including null, never invalidate the
                // task.
                DataObject dataObject = obj as DataObject;

                return dataObject != null && this.IsInvalidated(dataObject);
            }
        }
    }
}
