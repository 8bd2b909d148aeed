/*
 * Serialization context contract that maps types to qualified names and prefixes, names back to
 * types, and properties to arguments.
 */
namespace Infragistics.Models.Data.Serialization
{
	public interface IDataSerializationContext
	{
		string GetQualifiedTypeName(DataType type);
		DataType GetType(string typeName);
		string GetPrefix(DataType type);
		object GetArgument(DataProperty property);
	}
}
