/*
 * Listener contract notified with a data object written as a reference.
 */
namespace Infragistics.Models.Data.Serialization
{
	public interface IDataReferenceListener
	{
		void OnReferenceWritten(DataObject obj);
	}
}
