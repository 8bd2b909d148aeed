using System;

namespace Infragistics.Models.Data.Transactions
{
    /// <summary>
    /// Provides data for begin events.
    /// </summary>
    /// <remarks>
    /// <para class="note"><b>Note:</b> This class is only meant to be used as 
    /// arguments for <see cref="Begin"/> event.</para>
    /// </remarks>
	public class BeginEventArgs: EventArgs
	{
        /// <summary>
        /// Initializes an instance of <see cref="BeginEventArgs"/>.
        /// </summary>
        /// <param name="transaction">Begun transaction.</param>
        public BeginEventArgs(DataTransaction transaction)
        {
            // Stored as given; a null transaction is not rejected here.
            this.Transaction = transaction;
        }

        /// <summary>
        /// Gets the transaction that was started.
        /// </summary>
        public DataTransaction Transaction { get; private set; }
	}

    /// <summary>
    /// Provides data for events that occur when a transaction is committed.
    /// </summary>
    /// <remarks>
    /// <para class="note"><b>Note:</b> This class is only meant to be used as 
    /// arguments for <see cref="Committed"/> event.</para>
    /// </remarks>
	public class CommittedEventArgs: EventArgs
	{
        /// <summary>
        /// Initializes an instance of <see cref="CommittedEventArgs"/>.
        /// </summary>
        /// <param name="transaction">Committed transaction.</param>
        public CommittedEventArgs(DataTransaction transaction)
        {
            // Stored as given; nothing checks that the transaction actually committed.
            this.Transaction = transaction;
        }

        /// <summary>
        /// Gets the transaction that was committed.
        /// </summary>
        public DataTransaction Transaction { get; private set; }
	}

    /// <summary>
    /// Provides data for events that occur when a transaction is rejected.
    /// </summary>
    /// <remarks>
    /// <para class="note"><b>Note:</b> This class is only meant to be used as 
    /// arguments for <see cref="Rejected"/> event.</para>
    /// </remarks>
	public class RejectedEventArgs: EventArgs
	{
        /// <summary>
        /// Initializes an instance of <see cref="RejectedEventArgs"/>.
        /// </summary>
        public RejectedEventArgs()
        {}
	}
}
