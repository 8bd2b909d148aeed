using System;

namespace Infragistics.Models.Data.Transactions
{
	/// <summary>
	/// Provides data for the <see cref="IDataTransaction.Committed"/> event.
	/// </summary>
	public class CommittedEventArgs : EventArgs
	{
		#region Constructor

		/// <summary>
		/// Initializes an instance of <see cref="CommittedEventArgs"/>.
		/// </summary>
		/// <param name="transaction">The data transaction that was committed.</param>
		public CommittedEventArgs(DataTransaction transaction)
		{
			Transaction = transaction;
		}

		#endregion // Constructor

		#region Properties

		/// <summary>
		/// Gets the transaction.
		/// </summary>
		public DataTransaction Transaction { get; private set; }

		#endregion //Properties
	}
}
