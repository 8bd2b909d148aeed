/*
 * Bindings serializer contract with begin and end read calls, per-property reading of binding
 * expressions, and loading of bindings to write.
 */
namespace Infragistics.Models.Data.Serialization
{
	public interface IDataBindingsSerializer
	{
		void BeginRead();
		void EndRead();
		void Read(DataObject obj, DataProperty property, string bindingExpression);
		void LoadBindingsToWrite(DataObject obj, DataPropertyValueCollection values);
	}
}
