/*
 * Event data that passes a single transaction to handlers.
 */
using System;

namespace Infragistics.Models.Data.Transactions
{
    public class DataTransactionEventArgs : EventArgs
    {
        private readonly IDataTransaction _transaction;

        public DataTransactionEventArgs(IDataTransaction transaction)
        {
            _transaction = transaction;
        }

        public IDataTransaction Transaction
        {
            get { return _transaction; }
        }
    }
}
