/*
 * Holds the state shared by every transaction context of one manager: the manager itself and the
 * time of the last modification.
 */
using System;

namespace Infragistics.Models.Data.Transactions
{
    public class TransactionContextState : ITransactionContextState
    {
        public TransactionContextState(ITransactionManager manager)
        {
            // MinValue stands for "never modified" until MarkModified records the current UTC
            // time.
            LastModificationTime = DateTime.MinValue;
            TransactionManager = manager;
        }

        public ITransactionManager TransactionManager { get; private set; }

        public DateTime LastModificationTime { get; internal set; }

        public DateTime InvalidatedAt
        {
            get; set;
        }

        public void MarkModified()
        {
            LastModificationTime = DateTime.UtcNow;
        }
    }
}
