/*
 * Labels a transaction as new, undo or redo.
 */
namespace Infragistics.Models.Data.Transactions
{
	public enum TransactionKind
	{
		New = 0,
		Undo = 1,
		Redo = 2
	}
}
