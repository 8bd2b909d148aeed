/*
 * Wraps an undo manager from DataTransactions and exports it through MEF as the designer's
 * IUndoRedoServices. Its events BeforeStart, Starting, Started and Ended are re-raised with this
 * object as sender. It exposes stack counts and lists, and undoes or redoes several steps while
 * IsUndoRedo is set. New transactions run against the transaction manager of the document root
 * passed to ConfigureUndoManagerFor, so that method should run before BeginTransaction.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Infragistics.Designers.Services;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Transactions;

namespace Infragistics.Designers
{
    [Export(typeof(IUndoRedoServices))]
    class UndoRedoManager : IUndoRedoServices
    {
        private readonly IDataUndoManager _undoManager;

        /// <summary>
        /// Stays null until ConfigureUndoManagerFor runs; BeginTransaction passes it on as it is.
        /// </summary>
        private ITransactionManager _transactionManager;

        public event EventHandler<UndoableTransactionEventArgs> BeforeStart;
        public event EventHandler<UndoableTransactionEventArgs> Starting;
        public event EventHandler<UndoableTransactionEventArgs> Started;
        public event EventHandler<UndoableTransactionEndedEventArgs> Ended;

        /// <summary>
        /// Subscribes to the undo manager's events here so their re-raising works from the start.
        /// </summary>
        public UndoRedoManager()
        {
            _undoManager = DataTransactions.CreateUndoManager();
            _undoManager.BeforeStart += OnBeforeStart;
            _undoManager.Starting += OnTransactionStarting;
            _undoManager.Started += OnTransactionStarted;
            _undoManager.Ended += OnTransactionEnded;
        }

        public IDataTransaction ActiveTransaction
        {
            get { return _undoManager.ActiveTransaction; }
        }

        public int UndoCount
        {
            get { return _undoManager.UndoStack.Count; }
        }

        public int RedoCount
        {
            get { return _undoManager.RedoStack.Count; }
        }

        public bool IsTransactionInProgress
        {
            get { return _undoManager.ActiveTransaction != null; }
        }

        public bool IsUndoRedo { get; private set; }

        public IEnumerable<DataTask> GetUndoList()
        {
            return _undoManager.UndoStack.Reverse(); // reverse the order so it's in FIFO order
        }

        public IEnumerable<DataTask> GetRedoList()
        {
            return _undoManager.RedoStack.Reverse(); // reverse the order so it's in FIFO order
        }

        /// <summary>
        /// Returns false without changing anything when too few entries exist: with UndoCount 2 and
        /// times 3 it returns false. A negative times passes this check and then throws in Undo.
        /// </summary>
        public bool TryUndo(int times = 1)
        {
            if (UndoCount < times)
                return false;
            Undo(times);
            return true;
        }

        public bool TryRedo(int times = 1)
        {
            if (RedoCount < times)
                return false;
            Redo(times);
            return true;
        }

        /// <summary>
        /// times of 0 is accepted and does nothing. IsUndoRedo is true only during the loop, so
        /// handlers can tell replayed changes from new edits. The finally block clears it even if
        /// an undo throws partway.
        /// </summary>
        public void Undo(int times)
        {
            if (times > UndoCount || times < 0)
                throw new IndexOutOfRangeException();

            IsUndoRedo = true;
            try
            {
                for (int i = 0; i < times; i++)
                    _undoManager.Undo();
            }
            finally
            {
                IsUndoRedo = false;
            }
        }

        /// <summary>
        /// Mirrors Undo on the redo stack: the same range check, the same IsUndoRedo flag, and the
        /// same reset in finally.
        /// </summary>
        public void Redo(int times)
        {
            if (times > RedoCount || times < 0)
                throw new IndexOutOfRangeException();

            IsUndoRedo = true;
            try
            {
                for (int i = 0; i < times; i++)
                    _undoManager.Redo();
            }
            finally
            {
                IsUndoRedo = false;
            }
        }

        public bool CanUndo { get { return UndoCount > 0; } }

        public bool CanRedo { get { return RedoCount > 0; } }

        public void Undo() { Undo(1); }

        public void Redo() { Redo(1); }

        public void ClearRedoStack() { _undoManager.ClearRedoStack(); }

        /// <summary>
        /// Forwarded straight to the undo manager, so Skipped handlers receive the undo manager as
        /// sender, unlike the other four events.
        /// </summary>
        public event EventHandler<UndoableTransactionEventArgs> Skipped
        {
            add { _undoManager.Skipped += value; }
            remove { _undoManager.Skipped -= value; }
        }

        public IDataTransaction BeginTransaction(string transactionName)
        {
            DataContract.NotNull(transactionName, "transactionName");
            return _undoManager.BeginTransaction(transactionName, _transactionManager);
        }

        /// <summary>
        /// Attaches a transaction manager only when the root has none yet, then fetches it. Calling
        /// this again with another root moves new transactions to that document.
        /// </summary>
        public void ConfigureUndoManagerFor(DataObject documentRoot)
        {
            DataContract.NotNull(documentRoot, "documentRoot");
            if(!DataTransactions.SupportsTransactions(documentRoot))
                DataTransactions.AttachTransactionManager(documentRoot);
            _transactionManager = DataTransactions.GetTransactionManager(documentRoot);
        }

        public void ConfigureChangeTracker(IChangeCountTracker tracker)
        {
            _undoManager.ConfigureChangeTracker(tracker);
        }

        /// <summary>
        /// Re-raises with this object as sender; the null check skips the call when nothing is
        /// subscribed.
        /// </summary>
        private void OnBeforeStart(object sender, UndoableTransactionEventArgs e)
        {
            if (BeforeStart != null)
                BeforeStart(this, e);
        }

        private void OnTransactionStarting(object sender, UndoableTransactionEventArgs e)
        {
            if (Starting != null)
                Starting(this, e);
        }

        private void OnTransactionStarted(object sender, UndoableTransactionEventArgs e)
        {
            if (Started != null)
                Started(this, e);
        }

        private void OnTransactionEnded(object sender, UndoableTransactionEndedEventArgs e)
        {
            if (Ended != null)
                Ended(this, e);
        }
    }
}
