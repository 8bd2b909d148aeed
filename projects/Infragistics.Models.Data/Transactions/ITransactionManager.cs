/*
 * Transaction manager contract. Beyond being a factory, it exposes the active transaction,
 * progress, autocommit, nested-transaction support and an enabled switch. It attaches and detaches
 * data objects and raises started, committing and ended events.
 */
using System;


namespace Infragistics.Models.Data.Transactions
{
	public interface ITransactionManager : ITransactionFactory
	{
		DataTransaction ActiveTransaction { get; }
		bool InProgress { get; }
		bool Autocommit { get; set; }
		bool SupportsNestedTransactions { get; }
		bool IsEnabled { get; set; }
		void Attach(DataObject obj);
		void Detach(DataObject obj);
		event EventHandler<DataTransactionEventArgs> Started;
		event EventHandler<EventArgs> Committing;
		event EventHandler<DataTransactionEventArgs> Ended;
	}
}
