/*
 * Transaction context contract holding a state object and a settable long invalidation stamp.
 */
namespace Infragistics.Models.Data.Transactions
{
	public interface ITransactionContext
	{
		ITransactionContextState State { get; }

		long InvalidatedAt { get; set; }

	}
}
