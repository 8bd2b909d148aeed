/*
 * Event data carrying why an opened transaction should close; Reason is set once, in the
 * constructor.
 */
using System;

namespace Infragistics.Prototypes.Documents
{
    public class ShouldCloseOpenedTransactionEventArgs : EventArgs
    {
        public ShouldCloseOpenedTransactionEventArgs(CloseOpenedTransactionReason reason)
        {
            Reason = reason;
        }

        public CloseOpenedTransactionReason Reason { get; private set; }
    }
}
