/*
 * Contract that lets a transient transaction object say whether it matches a given object.
 */
namespace Infragistics.Models.Data.Transactions
{
	public interface ITransactionTransientObject
	{
		bool Matches(object obj);
	}
}
