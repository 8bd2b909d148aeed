/*
 * Reader hook contract called around reading a document and each object. It receives collection
 * item inserts and property value assignments during reading.
 */
namespace Infragistics.Models.Data.Serialization
{
	public interface IDataCustomReader
	{
		void BeginRead();
		void EndRead(object obj);
		void BeginRead(DataObject obj);
		void InsertItem(DataObject obj, DataProperty dataProperty, IDataCollection collection, int index, object item);
		void SetPropertyValue(DataObject obj, DataProperty dataProperty, object value);
	}
}
