using System;

namespace Infragistics.Models.Data.Transactions
{
	/// <summary>
	/// Provides data for the <see cref="IDataTransaction.Rejected"/> event.
	/// </summary>
	public class RejectedEventArgs : EventArgs
	{
	}
}
