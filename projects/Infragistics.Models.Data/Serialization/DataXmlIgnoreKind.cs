/*
 * Internal enumeration of what the XML serializer ignores, with one kind: extension properties.
 */
namespace Infragistics.Models.Data.Serialization
{
	internal enum DataXmlIgnoreKind
	{
		ExtensionProperty
	}
}
