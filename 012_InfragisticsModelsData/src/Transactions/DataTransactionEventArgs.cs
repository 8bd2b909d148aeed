using System;

namespace Infragistics.Models.Data.Transactions
{
	/// <summary>
	/// Provides data for <see cref="DataTransaction"/> events.
	/// </summary>
	public class DataTransactionEventArgs : EventArgs
	{
		#region Member Vars

		/// <summary>
		/// May be null, because the constructor does not check it.
		/// </summary>
		private readonly IDataTransaction _transaction;

		#endregion // Member Vars

		#region Constructor

		/// <summary>
		/// Initializes an instance of <see cref="DataTransactionEventArgs"/>.
		/// </summary>
		/// <param name="transaction">The data transaction that is being used by this instance.</param>
		public DataTransactionEventArgs(IDataTransaction transaction)
		{
			// Stored as passed in; the same instance is returned from Transaction.
			this._transaction = transaction;
		}

		#endregion // Constructor

		#region Properties

		/// <summary>
		/// The transaction the event args were constructed for.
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
