namespace Infragistics.Models.Data.Transactions
{
	/// <summary>
	/// Provides data for events which occur as a result of events concerning undoable transactions.
	/// </summary>
	/// <remarks>
	/// <para class="body">
	/// This event argument object provides information regarding the transaction being manpulated
	/// by an instance of <see cref="IDataUndoManager"/>. The <see cref="UndoableTransactionEventArgs.Kind"/>
	/// property determines how the event was raised.
	/// </para>
	/// </remarks>
	public class UndoableTransactionEndedEventArgs : UndoableTransactionEventArgs
	{
		#region Private Members

		private readonly bool _affectsUndoRedoStack;

		#endregion // Private Members

		#region Constructor

		/// <summary>
		/// Initializes an instance of <seealso cref="UndoableTransactionEndedEventArgs"/>.
		/// </summary>
		/// <param name="transaction">The transaction being reported on.</param>
		/// <param name="kind">The kind of transaction event taking place.</param>
		/// <param name="affectsUndoRedoStack">Whether this transaction affects the undo/redo stack.</param>
		public UndoableTransactionEndedEventArgs(IDataTransaction transaction, TransactionKind kind, bool affectsUndoRedoStack)
			: base(transaction, kind)
		{
			this._affectsUndoRedoStack = affectsUndoRedoStack;
		}

		#endregion //Constructor

		#region Properties

		/// <summary>
		/// Determines if the transaction has been committed.
		/// </summary>
		public bool IsCommited
		{
			get
			{
				// Read from the transaction when asked, not stored when the args were built.
				return this.Transaction.Committed;
			}
		}

		/// <summary>
		/// Determines if the transaction has been rejected.
		/// </summary>
		public bool IsRejected
		{
			get
			{
				// Read live from the transaction, like IsCommited.
				return this.Transaction.Rejected;
			}
		}

		/// <summary>
		/// Returns a value indicating whether the transaction affects the undo/redo stack.
		/// </summary>
		public bool AffectsUndoRedoStack
		{
			get
			{
				// False for a transaction that ended without producing an undo entry;
				// DataTransactionStateManager then records no state.
				return this._affectsUndoRedoStack;
			}
		}

		#endregion // Properties
	}
}
