/*
 * Listener contract with begin and end calls around a data action, each given the object and
 * arguments.
 */
namespace Infragistics.Models.Data
{
	public interface IDataActionListener
	{
		void BeginInvoke(DataObject obj, DataAction action, object[] args);
		void EndInvoke(DataObject obj, DataAction action, object[] args);
	}
}
