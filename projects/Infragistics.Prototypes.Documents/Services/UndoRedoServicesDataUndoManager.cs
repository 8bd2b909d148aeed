/*
 * Adapts an IUndoRedoServices instance to the IDataUndoManager interface by forwarding each member
 * to the wrapped service, which is its only state. The stack properties copy the service's lists
 * into new read-only collections on every read. The current task is the first item of each list,
 * or null when the list is empty. Event subscriptions are added to and removed from the service's
 * own events, so the service raises the handlers directly.
 */
using System;
using Infragistics.Designers.Services;
using Infragistics.Models.Data.Transactions;
using System.Collections.ObjectModel;
using System.Linq;

namespace Infragistics.Prototypes.Documents.Services
{
    /// <summary>
    /// Represents a data undo manager that operates using the IUndoRedoServices
    /// It is used only for the new Undo Redo implementation
    /// </summary>
    public class UndoRedoServicesDataUndoManager : IDataUndoManager
    {       
        readonly IUndoRedoServices _services;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="UndoRedoServicesDataUndoManager"/> class.
        /// </summary>
        /// <param name="services">The services.</param>
        public UndoRedoServicesDataUndoManager(IUndoRedoServices services)
        {
            this._services = services;
        }

        #region IDataUndoManager Members

        public bool CanRedo { get { return this._services.CanRedo; } }

        public bool CanUndo { get { return this._services.CanUndo; } }

        public ReadOnlyCollection<DataTask> RedoStack
        {
            // Each read builds a fresh snapshot; later undo or redo calls do not change a
            // collection already returned.
            get { return new ReadOnlyCollection<DataTask>(this._services.GetRedoList().ToList()); }
        }

        /// <summary>
        /// The first entry of the redo list is treated as the next task to redo; the value is null
        /// when the list is empty.
        /// </summary>
        public DataTask RedoTask { get { return this._services.GetRedoList().FirstOrDefault(); } }

        public ReadOnlyCollection<DataTask> UndoStack { get { return new ReadOnlyCollection<DataTask>(this._services.GetUndoList().ToList()); } }

        public DataTask UndoTask
        {
            get { return this._services.GetUndoList().FirstOrDefault(); }
        }

        public IDataTransaction ActiveTransaction { get { return this._services.ActiveTransaction; } }

        public IDataTransaction BeginTransaction(string description, ITransactionFactory manager)
        {
            // The factory argument is not forwarded; the service creates the transaction from the
            // description alone.
            return this._services.BeginTransaction(description);
        }

        public void Redo()
        {
            this._services.Redo();
        }

        public void Undo()
        {
            this._services.Undo();
        }

        public void ClearRedoStack()
        {
            this._services.ClearRedoStack();
        }

        public void ConfigureChangeTracker(IChangeCountTracker tracker)
        {
            this._services.ConfigureChangeTracker(tracker);
        }

        public event EventHandler<UndoableTransactionEventArgs> BeforeStart
        {
            // Handlers go straight onto the service's event, so removing one must use the same
            // delegate that was added.
            add { this._services.BeforeStart += value; }
            remove { this._services.BeforeStart -= value; }
        }

        public event EventHandler<UndoableTransactionEventArgs> Starting
        {
            add { this._services.Starting += value; }
            remove { this._services.Starting -= value; }
        }

        public event EventHandler<UndoableTransactionEventArgs> Started
        {
            add { this._services.Started += value; }
            remove { this._services.Started -= value; }
        }

        public event EventHandler<UndoableTransactionEndedEventArgs> Ended
        {
            add { this._services.Ended += value; }
            remove { this._services.Ended -= value; }
        }

        public event EventHandler<UndoableTransactionEventArgs> Skipped
        {
            add { this._services.Skipped += value; }
            remove { this._services.Skipped -= value; }
        }
        

        #endregion
    }
}
