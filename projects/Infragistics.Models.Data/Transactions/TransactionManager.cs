using System;

namespace Infragistics.Models.Data.Transactions
{
    /// <summary>
    /// Represents a class responsible for handling transactions for one 
    /// or more <see cref="DataObject"/> instances.
    /// </summary>
    /// <remarks>
    /// The <see cref="TransactionManager"/> uses the <see cref="DataContext"/> to attach itself
    /// to anything it manages.
    /// </remarks>
    public class TransactionManager : ITransactionManager, ITransactionFactory
    {
        /// <summary>
        /// Top of the transaction stack. Each transaction links to its enclosing one through
        /// Parent, and commit or reject pops back to it.
        /// </summary>
        DataTransaction _active;

        /// <summary>
        /// Initializes a new instance of <see cref="TransactionManager"/>.
        /// </summary>
        public TransactionManager()
        {
            // Enabled by default, while nesting and autocommit start off.
            this.IsEnabled = true;
        }

        /// <summary>
        /// Gets or sets a value indicating whether <see cref="ITransactionManager"/>s are enabled.
        /// </summary>
        /// <remarks>
        /// If disabled, <see cref="BeginTransaction"/> will return a null 
        /// instance of <see cref="IDataTransaction"/>.
        /// </remarks>
        public bool IsEnabled { get; set; }

        /// <summary>
        /// Gets a value indicating whether a transaction is active.
        /// </summary>
        public bool InProgress { get { return this.ActiveTransaction != null; } }

        /// <summary>
        /// Gets the active transaction.
        /// </summary>
        /// <remarks>
        /// If <see cref="InProgress"/> is <see langword="false"/>
        /// then a <see langword="null"/> reference will be returned.
        /// </remarks>
        public DataTransaction ActiveTransaction { get { return _active; } protected set { _active = value; } }

        /// <summary>
        /// Gets or sets a value indicating whether transactions can be nested.
        /// </summary>
        public bool SupportsNestedTransactions { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this transaction manager 
        /// auto-commits performed operations.
        /// </summary>
        public bool Autocommit { get; set; }

        /// <summary>
        /// Attaches a transaction manager to the parent <see cref="DataObject"/>
        /// and adds the child to the parent's transaction.
        /// </summary>
        /// <param name="parent">The data object to which the child object will be attached.</param>
        /// <param name="child">The data object to attach to the parent object.</param>
        /// <exception cref="ArgumentException">
        /// The parent object doesn't have a TransactionManager object attached. 
        /// You can't use this static method to attach a data object without first 
        /// attaching a TransactionManager objet to the parent. If the TransactionManager
        /// is attached to the object you're use to get an instnace of a TransactionManager.
        /// </exception>
        public static void Attach(DataObject parent, DataObject child)
        {
            // A parent with no DataContext is left alone: the child is not attached and nothing is
            // thrown.
            IDataContext pdc = parent.DataContext;
            if (pdc != null)
            {
                AttachingContext ac = pdc as AttachingContext;
                if (ac != null)
                    ac.Attach(child);
                else
                {
                    // Only an AttachingContext can extend its manager to the child, so any other
                    // kind of context is refused.
                    throw DataContract.RaiseArgumentException("parent", "parent does not have an AttachingContext as its DataContext");
                }
            }
        }

        /// <summary>
        /// Attaches a <see cref="TransactionManager"/> to a data object.
        /// </summary>
        /// <param name="obj">The data object to which the transaction manager is attached.</param>
        public void Attach(DataObject obj)
        {
            // Each call makes a fresh AttachingContext bound to this manager.
            var ac = new AttachingContext(this);
            ac.Attach(obj);
        }

        /// <summary>
        /// Detaches a transaction manager from a data object.
        /// </summary>
        /// <param name="obj">The data object to which the transaction manager is detached.</param>
        /// <exception cref="System.ArgumentException"><see cref="DataObject"/> does not have a valid context for detaching.</exception>
        public void Detach(DataObject obj)
        {
            var ac = obj.DataContext as AttachingContext;
            // A context owned by another manager is refused as well, so one manager cannot strip
            // objects from another.
            if (ac == null || ac.Manager != this)
            {
                throw new ArgumentException(SR.NotOwnedByThisTransactionManager);
            }

            ac.Detach(obj);
        }

        /// <summary>
        /// Creats a new transaction.
        /// </summary>
        /// <returns>A <see cref="DataTransaction"/> object.</returns>
        public virtual DataTransaction BeginTransaction()
        {
            // Without nesting support, a second Begin while one is active fails. With it, the new
            // transaction becomes a child of the active one.
            if (!this.SupportsNestedTransactions && this.ActiveTransaction != null)
            {
                throw new InvalidOperationException(SR.TransactionAlreadyInProgress);
            }

            // Must run before _active is replaced, because CreateTransaction reads
            // ActiveTransaction as the new parent.
            DataTransaction t = CreateTransaction();

            _active = t;

            // Raised after _active is set, so Started handlers already see InProgress as true.
            if (Started != null)
                Started(this, new DataTransactionEventArgs(t));

            return t;
        }

        internal void NotifyBeforeCommit()
        {
            if (Committing != null)
                Committing(this, EventArgs.Empty);
        }

        internal void NotifyTransactionEnded(DataTransaction transaction)
        {
            if (Ended != null)
                Ended(this, new DataTransactionEventArgs(transaction));
        }

        /// <summary>
        /// Rejects the active transaction.
        /// </summary>
        protected internal virtual void RejectTransaction()
        {
            // Pops to the enclosing transaction, which is null for the outermost one. _active must
            // not be null here.
            _active = _active.Parent;
        }

        /// <summary>
        /// Commits the transaction.
        /// </summary>
        /// <param name="transaction">Specifies the transaction to commit.</param>
        /// <remarks>
        /// <para class="note">Note</para>
        /// <para>
        /// This method is only meant to be called by the <see cref="DataTransaction"/>
        /// class itself. If the transaction is already committed, an exception will
        /// be raised.
        /// </para>
        /// <para>An exception will be raised if the specified <paramref name="transaction"/>
        /// is not active.</para>
        /// </remarks>
        protected internal virtual void CommitTransaction(DataTransaction transaction)
        {
            // Popped before the operations are walked, so the manager is already back at the
            // enclosing transaction.
            _active = _active.Parent;

            // Remembers the last state marked, so consecutive operations on the same context state
            // call MarkModified once. Example: states A, A, B, A give three calls, for A, B and A.
            var stateToModify = default(ITransactionContextState);
            
            for (int i = 0; i < transaction.Operations.Length; i++)
            {
                DataOperation item = transaction.Operations[i];
                var context = item.Object.DataContext as ITransactionContext;
                // Objects whose context is not transactional are skipped.
                if (context != null)
                {
                    ITransactionContextState cs = context.State;
                    if (stateToModify != cs)
                    {
                        cs.MarkModified();
                        stateToModify = cs;
                    }
                }
            }
        }

        /// <summary>
        /// Creates a new transaction.
        /// </summary>
        /// <returns>A new transaction.</returns>
        protected virtual DataTransaction CreateTransaction()
        {
            return new DataTransaction(this, this.ActiveTransaction);
        }

        /// <summary>
        /// Occurs when a transaction has started.
        /// </summary>
        public event EventHandler<DataTransactionEventArgs> Started;

        /// <summary>
        /// Occurs when a transaction is about to be committed.
        /// </summary>
        public event EventHandler<EventArgs> Committing;

        /// <summary>
        /// Occurs when a transaction ends, whether committed or rejected.
        /// </summary>
        public event EventHandler<DataTransactionEventArgs> Ended;
    }
}
