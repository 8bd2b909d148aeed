/*
 * Context state contract exposing the last modification time and a MarkModified call.
 */
using System;


namespace Infragistics.Models.Data.Transactions
{
	public interface ITransactionContextState
	{
		DateTime LastModificationTime { get; }
		void MarkModified();
	}
}
