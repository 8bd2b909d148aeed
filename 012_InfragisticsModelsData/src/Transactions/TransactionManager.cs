using System;

namespace Infragistics.Models.Data.Transactions
{
	/// <summary>
	/// A transaction manager is responsible for attaching data objects to
	/// its context, and, it also provides methods to begin, commit and reject
	/// transactions.
	/// </summary>
	public class TransactionManager : ITransactionManager, ITransactionFactory
	{
		#region Member Vars 

		private DataTransaction _active;

		#endregion //Member Vars

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="TransactionManager"/> class.
		/// </summary>
		public TransactionManager()
		{
			// Nested transactions and Autocommit both start out false.
			this.IsEnabled = true;
		}

		#endregion // Constructor

		#region Properties

		/// <summary>
		/// Gets or sets a value indicating whether transaction support is enabled.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if transactions are enabled; otherwise, <c>false</c>.
		/// </value>
		/// <remarks>
		/// If this property is set to <c>false</c> the transaction manager will not monitor its
		/// context, and will cancel all current transactions.
		/// </remarks>
		public bool IsEnabled
		{
			get;
			set;
		}

		/// <summary>
		/// Gets a value indicating whether a transaction is in progress.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if a transaction is in progress; otherwise, <c>false</c>.
		/// </value>
		public bool InProgress
		{
			get
			{
				return ActiveTransaction != null;
			}
		}

		/// <summary>
		/// Gets or sets the active transaction.
		/// </summary>
		/// <value>The active transaction.</value>
		public DataTransaction ActiveTransaction
		{
			get
			{
				return _active;
			}
			protected set
			{
				_active = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether a transaction can be nested within another transaction.
		/// </summary>
		public bool SupportsNestedTransactions
		{
			get;
			set;
		}

		/// <summary>
		/// Gets a value indicating whether nested transactions will be automatically
		/// committed to their parents.
		/// </summary>
		public bool Autocommit
		{
			get;
			set;
		}

		#endregion //Properties

		#region Methods

		/// <summary>
		/// Attaches the data object and its associated objects to the transaction manager. 
		/// </summary>
		/// <param name="obj">The data object.</param>
		/// <remarks>
		/// Associated objects to the <paramref name="obj"/> are attached to the transaction manager as well. 
		/// If one of the associated objects is already associated with a manager instance during the
		/// attach process, then an exception is thrown. 
		/// </remarks>
		public void Attach(DataObject obj)
		{
			// A new context is created for each call. Objects that are already attached to this
			// manager are counted again rather than rejected.
			var ctx = new AttachingContext(this);
			ctx.Attach(obj);
		}

		/// <summary>
		/// Detaches the data object and its associated objects from the transaction manager.
		/// </summary>
		/// <param name="obj">The data object.</param>
		/// <remarks>
		/// Associated objects to the <paramref name="obj"/> are detached from the transaction manager as well. 
		/// If <paramref name="obj"/> is not attached to a transaction manager, the object is ignored.
		/// </remarks>
		public void Detach(DataObject obj)
		{
			var ctx = obj.DataContext as AttachingContext;
			// Throws for an object held by another manager or by none, unlike
			// AttachingContext.Detach, which ignores it.
			if (ctx == null || ctx.Manager != this)
			{
				throw new ArgumentException(SR.NotOwnedByThisTransactionManager);
			}
			ctx.Detach(obj);
		}

		/// <summary>
		/// Begins a new transaction.
		/// </summary>
		/// <returns>The newly created transaction.</returns>
		/// <exception cref="InvalidOperationException">Another transaction is already in progress, and the <see cref="SupportsNestedTransactions"/>
		/// property returns <c>false</c>.</exception>
		public virtual DataTransaction BeginTransaction()
		{
			// When nesting is allowed, the new transaction takes the current one as its parent,
			// and committing or rejecting it makes the parent active again.
			if (SupportsNestedTransactions == false && ActiveTransaction != null)
			{
				throw new InvalidOperationException(SR.TransactionAlreadyInProgress);
			}

			var transaction = CreateTransaction();
			ActiveTransaction = transaction;

			if (Started != null)
			{
				Started(this, new DataTransactionEventArgs(transaction));
			}

			return transaction;
		}

		internal void NotifyBeforeCommit()
		{
			if (Committing != null)
				Committing(this, EventArgs.Empty);
		}

		internal void NotifyTransactionEnded(DataTransaction transaction)
		{
			if (this.Ended != null)
				this.Ended(this, new DataTransactionEventArgs(transaction));
		}

		/// <summary>
		/// Rejects the active transaction.
		/// </summary>
		protected internal virtual void RejectTransaction()
		{
			// Throws NullReferenceException when no transaction is active.
			this._active = _active.Parent;
		}

		/// <summary>
		/// Commits the transaction.
		/// </summary>
		/// <param name="transaction">The transaction.</param>
		/// <exception cref="InvalidOperationException">The committed transaction does not match the active transaction.</exception>
		protected internal virtual void CommitTransaction(DataTransaction transaction)
		{
			// The parent becomes active again before the operations are scanned.
			this._active = _active.Parent;

			ITransactionContextState state = null;
			for (int i = 0; i < transaction.Operations.Length; i++)
			{
				DataOperation op = transaction.Operations[i];
				var context = op.Object.DataContext as ITransactionContext;
				if (context != null)
				{
					var currentState = context.State;
					// Consecutive operations on the same state mark it only once; a state that
					// comes back after a different one is marked again. For example, operations on
					// A, A, B, A mark A, B and then A.
					if (!object.ReferenceEquals(state, currentState))
					{
						currentState.MarkModified();
						state = currentState;
					}
				}
			}
		}

		/// <summary>
		/// Creates a new transaction.
		/// </summary>
		/// <returns></returns>
		protected virtual DataTransaction CreateTransaction()
		{
			return new DataTransaction(this, ActiveTransaction);
		}

		#endregion //Methods

		#region Events

		/// <summary>
		/// Occurs when notifications are sent for the beginnning of a <see cref="DataTransaction"/>
		/// </summary>
		public event EventHandler<DataTransactionEventArgs> Started;

		/// <summary>
		/// Occurs when notifications are sent for a pending commit of a transaction. 
		/// </summary>
		public event EventHandler<EventArgs> Committing;

		/// <summary>
		/// Occurs when notifications are sent for a transaction ending.
		/// </summary>
		public event EventHandler<DataTransactionEventArgs> Ended;

		#endregion //Events
	}
}
