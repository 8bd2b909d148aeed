using System;

namespace Infragistics.Models.Data.Transactions
{
	/// <summary>
	/// Provides data for transaction manager <see cref="DataTransaction"/> events.
	/// </summary>
	public class BeginEventArgs : EventArgs
	{
		#region Constructor

		/// <summary>
		/// Initializes an instance of <see cref="BeginEventArgs"/>.
		/// </summary>
		/// <param name="transaction">The data transaction that is beginning.</param>
		public BeginEventArgs(DataTransaction transaction)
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
