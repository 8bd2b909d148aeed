using System.Xml;
using System.CodeDom.Compiler;

namespace Infragistics.Models.Data.Serialization
{
	/// <summary>
	/// An enumeration that provides the allowable set of Xml serialization variants
	/// DataXmlReader and DataXmlWriter can handle.
	/// </summary>
	public enum DataXmlFormat
	{
		/// <summary>
		/// Indicates the XML uses a mapped property system and identifies types using Namespaces with prefixes
		/// mapping to type names based on the namespace's local-name.
		/// </summary>
		ModelsXml,

		/// <summary>
		/// Indicates the XML is in a XAML-based format, where nested and attached properties are mapped as
		/// element names prefixed by the property owner.
		/// </summary>
		Xaml,
	}

	/// <summary>
	/// Internal enum with a single member, so an extension property is the only kind of content it
	/// can name.
	/// </summary>
	enum DataXmlIgnoreKind
	{
		ExtensionProperty,
	}
}
