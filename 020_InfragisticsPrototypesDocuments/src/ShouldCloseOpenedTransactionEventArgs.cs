using System;

namespace Infragistics.Prototypes.Documents
{
    /// <summary>
    /// Represents when a transaction should be closed.
    /// </summary>
    public enum CloseOpenedTransactionReason
    {
        /// <summary>
        /// Specifies that the transaction should be closed when the mouse is moved outside of the designer.
        /// </summary>
        MouseLeave,

        /// <summary>
        /// Specifies that the transaction should be closed when the mouse goes up anywhere in the window.
        /// </summary>
        GlobalMouseUp,
    }

    /// <summary>
    /// Contains the information about the ShouldCloseOpenedTransaction event.
    /// </summary>
    public class ShouldCloseOpenedTransactionEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the ShouldCloseOpenedTransactionEventArgs class.
        /// </summary>
        /// <param name="reason">The reason the operation may need to be closed.</param>
        public ShouldCloseOpenedTransactionEventArgs(CloseOpenedTransactionReason reason)
        {
            // Reason is set only here. The private setter keeps it fixed for the life of the args,
            // so every handler of a single event sees the same reason.
            this.Reason = reason;
        }

        /// <summary>
        /// Gets the reason the operation may need to be closed.
        /// </summary>
        public CloseOpenedTransactionReason Reason { get; private set; }
    }
}
