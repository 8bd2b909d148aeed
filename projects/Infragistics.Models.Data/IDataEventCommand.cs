/*
 * Command contract invoked for a data event with its source object and args, returning a bool.
 */
namespace Infragistics.Models.Data
{
	public interface IDataEventCommand
	{
		bool Invoke(DataEvent dataEvent, DataObject source, object args);
	}
}
