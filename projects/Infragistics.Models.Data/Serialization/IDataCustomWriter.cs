/*
 * Writer hook contract called around the document and each object. It can prepare the property
 * values to write and decides whether an object is written as a reference.
 */
namespace Infragistics.Models.Data.Serialization
{
	public interface IDataCustomWriter
	{
		void BeginDocument(DataObject root);
		void BeginWrite(DataObject obj);
		void EndDocument(DataObject root);
		void EndWrite(DataObject obj);
		void PrepareValuesToWrite(DataObject obj, DataPropertyValueCollection values);
		bool ShouldWriteAsReference(DataObject obj);
	}
}
