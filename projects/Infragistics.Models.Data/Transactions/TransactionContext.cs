/*
 * Sends object changes to the transaction manager. A change is dropped when the manager is
 * disabled or the property is not undoable. Otherwise it is recorded in the active transaction if
 * one is in progress, or wrapped in a one-off transaction that is committed at once when
 * Autocommit is on. If neither applies, an InvalidOperationException is raised. Contexts built
 * from the same TransactionContextState share the manager and the modification time.
 */
namespace Infragistics.Models.Data.Transactions
{
    internal class TransactionContext : IDataContext, ITransactionContext
    {
        public TransactionContext(ITransactionManager manager)
            : this(new TransactionContextState(manager))
        {
            DataContract.NotNull(manager, "manager");
        }

        protected TransactionContext(TransactionContextState state)
        {
            _state = state;
        }

        ITransactionContextState ITransactionContext.State
        {
            get { return _state; }
        }

		/// <summary>
		/// Timestamps set by the code that owns this context; AttachingContext reads them to seed
		/// the contexts it creates.
		/// </summary>
		public long InvalidatedAt { get; set; }
		public long ChildInvalidatedAt { get; set; }


        public DataTransaction ActiveTransaction
        {
            get { return _state.TransactionManager.ActiveTransaction; }
        }

        public System.DateTime LastModificationTime
        {
            get { return _state.LastModificationTime; }
        }

        internal ITransactionManager Manager
        {
			get { return _state.TransactionManager; }
        }

        protected TransactionContextState State
        {
            get { return _state; }
        }

        public DataTransaction BeginTransaction()
        {
            return _state.TransactionManager.BeginTransaction();
        }

        public virtual void NotifySetPropertyValue<T>(DataObject obj, DataProperty property, T oldValue, T newValue)
        {
            if (!_state.TransactionManager.IsEnabled || !property.IsUndoable)
                return;

            var mgr = _state.TransactionManager;
            if (mgr.InProgress)
            {
                mgr.ActiveTransaction.MarkPropertyChanged(obj, property, oldValue, newValue);
            }
            else if (mgr.Autocommit)
            {
                // The transaction started here becomes ActiveTransaction, which is why the change
                // is marked through the manager. The using block disposes it after the commit.
                using (var tx = mgr.BeginTransaction())
                {
                    mgr.ActiveTransaction.MarkPropertyChanged(obj, property, oldValue, 
                                                              newValue);

                    tx.CommitChanges();
                }
            }
            else
            {
                throw new System.InvalidOperationException(SR.YouMustModifyObjectsInsideATransaction);
            }
        }

        public virtual void NotifyCollectionCreated(DataObject obj, DataProperty property, IDataCollection collection)
        {
            if (!_state.TransactionManager.IsEnabled || !property.IsUndoable)
                return;

            var mgr = _state.TransactionManager;
            if (mgr.InProgress)
            {
                mgr.ActiveTransaction.MarkCollectionCreated(collection);
            }
            else if (mgr.Autocommit)
            {
                using (var tx = mgr.BeginTransaction())
                {
                    mgr.ActiveTransaction.MarkCollectionCreated(collection);

                    tx.CommitChanges();
                }
            }
            else
            {
                throw new System.InvalidOperationException(SR.YouMustModifyObjectsInsideATransaction);
            }
        }

        public virtual void NotifyCollectionChanged(IDataCollection collection, object oldItem, int oldStartingIndex, bool oldItemArray, object newItem, int newStartingIndex, bool newItemArray)
        {
            // A collection with no owner property counts as undoable here, unlike the property
            // path, which reads property.IsUndoable directly.
            if (!_state.TransactionManager.IsEnabled || (collection.OwnerProperty != null && !collection.OwnerProperty.IsUndoable))
                return;

            var mgr = _state.TransactionManager;
            if (mgr.InProgress)
            {
                mgr.ActiveTransaction.MarkCollectionChanged(collection, oldItem, oldStartingIndex, oldItemArray, newItem, newStartingIndex, newItemArray);
            }
            else if (mgr.Autocommit)
            {
                using (var tx = mgr.BeginTransaction())
                {
                    mgr.ActiveTransaction.MarkCollectionChanged(collection, oldItem, oldStartingIndex, oldItemArray, newItem, newStartingIndex, newItemArray);
                    tx.CommitChanges();
                }
            }
            else
            {
                throw new System.InvalidOperationException(SR.YouMustModifyObjectsInsideATransaction);
            }
        }

		private readonly TransactionContextState _state;
    }
}
