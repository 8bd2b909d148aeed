using System;

namespace Infragistics.Models.Data.Transactions
{
    /// <summary>
    /// Event data for undoable transactions: the transaction and whether it is new, an undo or a
    /// redo. The Ended variant adds the transaction's commit or reject outcome and a flag saying
    /// whether the undo/redo stack changed. DataTransactionStateManager only records a new snapshot
    /// pair when that flag is set.
    /// </summary>
    public class UndoableTransactionEventArgs : EventArgs
	{
	    private readonly IDataTransaction _transaction;
	    private readonly TransactionKind _kind;

	    public UndoableTransactionEventArgs ( IDataTransaction transaction, TransactionKind kind )
	    {
		    _transaction = transaction;
			_kind = kind;
	    }

		public TransactionKind Kind
		{
			get { return _kind; }
		}

		public bool IsRedo
		{
			get { return _kind == TransactionKind.Redo; }
		}

		public bool IsUndo
		{
			get { return _kind == TransactionKind.Undo; }
		}

	    public bool IsNew
	    {
		    get { return _kind == TransactionKind.New; }
	    }

		public string Description
		{
			get { return _transaction.Description; }
		}

		public IDataTransaction Transaction
		{
		    get { return _transaction; }
		}
	}

    public class UndoableTransactionEndedEventArgs : UndoableTransactionEventArgs
    {
        private readonly bool _affectsUndoRedoStack;

        public UndoableTransactionEndedEventArgs ( IDataTransaction transaction, TransactionKind kind, bool affectsUndoRedoStack ) 
            : base ( transaction, kind )
        {
            this._affectsUndoRedoStack = affectsUndoRedoStack;
        }

        /// <summary>
        /// Read from the transaction when accessed, not captured at construction.
        /// </summary>
        public bool IsCommited
        {
            get { return Transaction.Committed; }
        }

        public bool IsRejected
        {
            get { return Transaction.Rejected; }
        }

        public bool AffectsUndoRedoStack
        {
            get { return _affectsUndoRedoStack; }
        }
    }
}
