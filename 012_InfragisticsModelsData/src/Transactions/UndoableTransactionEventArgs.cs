using System;

namespace Infragistics.Models.Data.Transactions
{
	/// <summary>
	/// Provides data for events which occur as a result of events concerning undoable transactions.
	/// </summary>
	/// <remarks>
	/// <para class="body">
	/// This event argument object provides information regarding the transaction being manpulated
	/// by an instance of <see cref="IDataUndoManager"/>. The <see cref="Kind"/> property determines
	/// how the event was raised.
	/// </para>
	/// </remarks>
	public class UndoableTransactionEventArgs : EventArgs
	{
		#region Private Members

		private readonly IDataTransaction _transaction;
		private readonly TransactionKind _kind;

		#endregion // Private Members

		#region Constructor

		/// <summary>
		/// Initializes an instance of <see cref="UndoableTransactionEventArgs"/>.
		/// </summary>
		/// <param name="transaction">The transaction being reported on.</param>
		/// <param name="kind">The kind of transaction event taking place.</param>
		public UndoableTransactionEventArgs(IDataTransaction transaction, TransactionKind kind)
		{
			this._transaction = transaction;
			this._kind = kind;
		}

		#endregion //Constructor

		#region Properties

		/// <summary>
		/// Returns the kind of transaction event taking place.
		/// </summary>
		public TransactionKind Kind
		{
			get
			{
				return this._kind;
			}
		}

		/// <summary>
		/// Determines if the event is a redo event.
		/// </summary>
		public bool IsRedo
		{
			get
			{
				// Only one of IsRedo, IsUndo and IsNew can be true at a time, since each tests the
				// same Kind.
				return this._kind == TransactionKind.Redo;
			}
		}

		/// <summary>
		/// Determines if the event is an undo event.
		/// </summary>
		public bool IsUndo
		{
			get
			{
				return this._kind == TransactionKind.Undo;
			}
		}

		/// <summary>
		/// Determines if the event is a new transaction event.
		/// </summary>
		public bool IsNew
		{
			get
			{
				return this._kind == TransactionKind.New;
			}
		}

		/// <summary>
		/// Returns the description of the transaction. This is helpful for tracking changes.
		/// </summary>
		public string Description
		{
			get
			{
				// Throws NullReferenceException when the args were built with a null transaction.
				return this._transaction.Description;
			}
		}

		/// <summary>
		/// Returns the <see cref="DataTransaction"/> the event object was constructed for.
		/// </summary>
		public IDataTransaction Transaction
		{
			get
			{
				return this._transaction;
			}
		}

		#endregion // Properties
	}
}
