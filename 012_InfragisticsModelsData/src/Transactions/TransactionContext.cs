/*
 * Routes change notifications from model objects into a transaction manager held in a shared state
 * object. Each Notify method follows the same steps. It returns early when tracking is off. It
 * records the change in the active transaction when one is in progress. Otherwise it throws,
 * unless autocommit is on, in which case it wraps the change in a one-off transaction and commits
 * it. ActiveTransaction, BeginTransaction and Manager all read through the same state.
 */
using System;
namespace Infragistics.Models.Data.Transactions
{
	internal class TransactionContext : IDataContext, ITransactionContext
	{
		#region Fields
		private readonly TransactionContextState _state;
		#endregion //Fields

		#region Constructor
		public TransactionContext(ITransactionManager manager)
			: this(new TransactionContextState(manager))
		{
			DataContract.NotNull(manager, "manager");
		}
		/// <summary>
		/// Takes a ready-made state, so a derived context can reuse an existing state and with it
		/// the same manager and modification time.
		/// </summary>
		protected TransactionContext(TransactionContextState state)
		{
			this._state = state;
		}
		#endregion //Constructor

		#region ITransactionContext

		ITransactionContextState ITransactionContext.State { get { return this._state; } }

		#endregion //ITransactionContext

		#region ActiveTransaction
		public DataTransaction ActiveTransaction
		{
			get { return this._state.TransactionManager.ActiveTransaction; }
		}
		#endregion //ActiveTransaction

		#region LastModificationTime
		/// <summary>
		/// Gets the time of the last modification to a model object within a transaction.
		/// </summary>
		public DateTime LastModificationTime
		{
			// Read from the shared state rather than from the manager.
			get { return this._state.LastModificationTime; }
		}
		#endregion //LastModificationTime

		#region Manager
		internal ITransactionManager Manager { get { return this._state.TransactionManager; } }
		#endregion //Manager

		#region State
		protected TransactionContextState State { get { return this._state; } }
		#endregion //State

		#region Methods

		#region BeginTransaction
		public DataTransaction BeginTransaction()
		{
			return this._state.TransactionManager.BeginTransaction();
		}
		#endregion //BeginTransaction

		#region NotifySetPropertyValue
		public virtual void NotifySetPropertyValue<T>(DataObject obj, DataProperty property, T oldValue, T newValue)
		{
			// When the manager is disabled or the property is not undoable, nothing reaches any
			// transaction and the call just returns.
			if (!this._state.TransactionManager.IsEnabled || !property.IsUndoable)
				return; // Transactions are not being tracked

			var manager = this._state.TransactionManager;

			if (manager.InProgress)
			{
				manager.ActiveTransaction.MarkPropertyChanged(obj, property, oldValue, newValue);
				return;
			}

			// Outside a transaction, a change is allowed only if the manager has autocommit on.
			if (!manager.Autocommit)
				throw new InvalidOperationException(SR.YouMustModifyObjectsInsideATransaction);

			// If it's not in progress but Autocommit is true, begin a transaction and immediately commit the modification
			using (var transaction = manager.BeginTransaction())
			{
				// The change is marked through whatever the manager reports as active after
				// BeginTransaction, not through the local variable.
				manager.ActiveTransaction.MarkPropertyChanged(obj, property, oldValue, newValue);
				// The commit runs before the using block disposes the transaction.
				transaction.CommitChanges();
			}
		}
		#endregion //NotifySetPropertyValue

		#region NotifyCollectionCreated
		public virtual void NotifyCollectionCreated(DataObject obj, DataProperty property, IDataCollection collection)
		{
			if (!this._state.TransactionManager.IsEnabled || !property.IsUndoable)
				return; // Transactions are not being tracked

			var manager = this._state.TransactionManager;

			if (manager.InProgress)
			{
				// Only the collection is recorded; obj and property serve just the undo check
				// above.
				manager.ActiveTransaction.MarkCollectionCreated(collection);
				return;
			}

			if (!manager.Autocommit)
				throw new InvalidOperationException(SR.YouMustModifyObjectsInsideATransaction);

			// If it's not in progress but Autocommit is true, begin a transaction and immediately commit the modification
			using (var transaction = manager.BeginTransaction())
			{
				manager.ActiveTransaction.MarkCollectionCreated(collection);
				transaction.CommitChanges();
			}
		}
        #endregion //NotifyCollectionCreated

		#region NotifyCollectionChanged

		public virtual void NotifyCollectionChanged(IDataCollection collection, object oldItem, int oldStartingIndex, bool oldItemArray, object newItem, int newStartingIndex, bool newItemArray)
		{
			// A collection with no owner property is tracked whenever the manager is enabled. Only
			// an owner property that is not undoable skips it.
			if (!this._state.TransactionManager.IsEnabled || (collection.OwnerProperty != null && !collection.OwnerProperty.IsUndoable))
				return; // Transactions are not being tracked

			var manager = this._state.TransactionManager;

			if (manager.InProgress)
			{
				// The old and new items, their starting indexes and array flags are passed through
				// unchanged.
				this.Manager.ActiveTransaction.MarkCollectionChanged(collection, oldItem, oldStartingIndex, oldItemArray, newItem, newStartingIndex, newItemArray);
				return;
			}

			if (!manager.Autocommit)
				throw new InvalidOperationException(SR.YouMustModifyObjectsInsideATransaction);

			// If it's not in progress but Autocommit is true, begin a transaction and immediately commit the modification
			using (var transaction = manager.BeginTransaction())
			{
				this.Manager.ActiveTransaction.MarkCollectionChanged(collection, oldItem, oldStartingIndex, oldItemArray, newItem, newStartingIndex, newItemArray);
				transaction.CommitChanges();
			}
		}
		#endregion //NotifyCollectionChanged

		#endregion //Methods
	}
}
