/*
 * Transaction context tied to a data document, with attach and detach calls.
 */
namespace Infragistics.Models.Data.Transactions
{
	public interface IDataDocumentContext : ITransactionContext
	{
		DataDocument Document { get; }
		void Attach();
		void Detach();
	}
}
