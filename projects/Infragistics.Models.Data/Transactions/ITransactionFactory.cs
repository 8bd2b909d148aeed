/*
 * Factory contract whose single method begins a new data transaction.
 */
namespace Infragistics.Models.Data.Transactions
{
	public interface ITransactionFactory
	{
		DataTransaction BeginTransaction();
	}
}
