/*
 * Change counter contract with an increase that flags redo, a decrease, and an option to ignore
 * non-persistent changes.
 */
namespace Infragistics.Models.Data.Transactions
{
	public interface IChangeCountTracker
	{
		bool IgnoreNonPersistentChanges { get; }
		void IncreaseChangeCount(bool isFromRedo);
		void DecreaseChangeCount();
	}
}
