/*
 * Internal contract through which data classes report collection changes, newly created
 * collections, and typed property value changes carrying old and new values.
 */
namespace Infragistics.Models.Data
{
	internal interface IDataContext
	{
		void NotifyCollectionChanged(IDataCollection collection, object oldItem, int oldStartingIndex, bool oldItemArray, object newItem, int newStartingIndex, bool newItemArray);
		void NotifyCollectionCreated(DataObject obj, DataProperty property, IDataCollection collection);
		void NotifySetPropertyValue<T>(DataObject obj, DataProperty property, T oldValue, T newValue);
	}
}
