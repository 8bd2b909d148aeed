/*
 * Loader contract that resolves a data type from an XML namespace, type name and type arguments.
 */
namespace Infragistics.Models.Data
{
	public interface IDataTypeLoader
	{
		DataType Load(string xmlNamespace, string typeName, DataType[] typeArguments);
	}
}
