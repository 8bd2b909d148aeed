using System;
using System.IO;
using System.Xml;
using Infragistics.Models.Data.Serialization.Migration;
namespace Infragistics.Models.Data.Serialization
{
	/// <summary>
	/// Represents a migrator capable of migrating XAML and Models XML documents between versions.
	/// </summary>
	/// <remarks>
	/// This class provides access to a live <see cref="DataMigrationManager"/> which is only used by instances of this class.
	/// </remarks>
	public class DataXmlMigrator
	{
		private readonly DataMigrationManager _migrationManager;
		/// <summary>
		/// Creates a new instance of the <see cref="DataXmlMigrator"/> class.
		/// </summary>
		public DataXmlMigrator()
		{
			// Every instance shares the process-wide default manager, so registrations made
			// through DataMigration apply here.
			this._migrationManager = DataMigration.DefaultManager;
		}

		/// <summary>
		/// Returns an XML reader of an XML document associated with this migrator representing a model in a specified version.
		/// </summary>
		/// <param name="reader">The <see cref="XmlReader"/> positioned at the root element of a XML document. The first element is used to determine the actual format and document epoch.</param>
		/// <param name="provider">An instance of class providing related XML documents.</param>
		/// <param name="toVersion">The destination version. Empty string means the latest version.</param>
		/// <returns>An <b>XmlReader</b> representing an XML document migrated to the specified <paramref name="toVersion"/>.</returns>
		public XmlReader Migrate(XmlReader reader, IDataDocumentProvider provider, string toVersion)
		{
			string modelVersion;
			string modelName;
			// The starting assumption; a format attribute in the processing instruction replaces
			// it.
			var format = DataXmlFormat.Xaml;

			// Advances the reader, and migration continues from wherever this call leaves it.
			ReadVersionInfo(reader, out modelVersion, out modelName, ref format);
			// When the prolog had no processing instruction, modelName and modelVersion are still
			// null here and go to the manager's null checks.
			return this._migrationManager.Migrate(reader, provider, modelName, modelVersion, toVersion);
		}

		/// <summary>
		/// Migrates a XAML or Models XML document representing an object in a version to a destination version.
		/// </summary>
		/// <param name="input">An input text reader for XAML or Models XML document.</param>
		/// <param name="provider">An instance of class providing related XML documents.</param>
		/// <param name="output">An output text writer for XAML or Models XML document in the latest version.</param>
		/// <remarks>
		/// <para>This method forwards to <see cref="Migrate(TextReader, IDataDocumentProvider, string, TextWriter)"/>.</para>
		/// </remarks>
		public void Migrate(TextReader input, IDataDocumentProvider provider, TextWriter output)
		{
			// An empty string is DataMigrationManager.LastVersion, meaning the newest reachable
			// version.
			Migrate(input, provider, "", output);
		}

		/// <summary>
		/// Migrates an XML document representing a model in a version to a specified version.
		/// </summary>
		/// <param name="input">An input text reader for XAML or Models XML document.</param>
		/// <param name="provider">An instance of class providing related XML documents.</param>
		/// <param name="toVersion">The destination version. Empty string means the latest version.</param>
		/// <param name="output">An output text writer for XAML or Models XML document in the destination <paramref name="toVersion"/>.</param>
		public void Migrate(TextReader input, IDataDocumentProvider provider, string toVersion, TextWriter output)
		{
			using (XmlReader target = XmlReader.Create(input))
			{
				XmlReader migrated = Migrate(target, provider, toVersion);
				using (XmlWriter writer = XmlWriter.Create(output))
				{
					// The true argument makes WriteNode copy default attributes as well.
					writer.WriteNode(migrated, true);
				}
			}
		}

		/// <summary>
		/// Given an XmlReader positioned at the root node, determines the information required to identify a model version; this information can then be used to invoke the <see cref="DataXmlMigrator"/> without requiring access to the original XML content again.
		/// </summary>
		/// <param name="reader">The <see cref="XmlReader"/> positioned at the root element of a XML document. The first element is used to determine the actual format and document epoch.</param>
		/// <param name="modelVersion">Will receive the <see cref="RootModelMetadata.Version"/> if one if found or <b>null</b> if none if found.</param>
		/// <param name="modelName">Will receive the <see cref="RootModelMetadata.Name"/> if one is found or, if none is found, a migration type name should be obtained from the root element using the following algorithm:<ol><li>&#160;&#160;&#160;if namespaceURI doesn't end in '/' then typeName = namespaceURI + '/' + localName;</li><li>&#160;&#160;&#160;else typeName = namespaceURI + localName;</li><li>&#160;&#160;&#160;if type provides parameters, <b>typeName</b> = <b>typeName</b> + '<i>X</i>' where <i>X</i> is the number of type arguments</li></ol></param>
		/// <param name="format">On entry should specify the intended <see cref="DataXmlFormat"/>, but may also specify <see cref="DataXmlFormat.Any"/> in which case this is first checked for a specific format using the <see cref="ProcessingInstruction"/> defining the meta data before falling back on the XML namespace provided. On exit, this method will replace the value provided with an actual, specific format it was able to identify or it will leave the value unmodified if it was not able to identify any format.</param>
		public static void ReadVersionInfo(XmlReader reader, out string modelVersion, out string modelName, ref DataXmlFormat format)
		{
			// Both stay null unless an "Infragistics.Models" processing instruction appears before
			// the root element.
			modelVersion = null;
			modelName = null;

			// advance past the prolog if it exists
			while (reader.Read()
					&&
						(   reader.NodeType != XmlNodeType.Element
						 && reader.NodeType != XmlNodeType.None))
			{
				// Only the first matching instruction is used; each path below either breaks or
				// returns.
				if (reader.NodeType == XmlNodeType.ProcessingInstruction && reader.Name == "Infragistics.Models")
				{
					// Values come from a plain text search, not XML parsing. For example,
					// 'version="13.1" name="X"' yields "13.1" and "X".
					string processingInstructionFormat = GetProcessingInstructionAttribute(reader.Value, "format");
					if (!String.IsNullOrEmpty(processingInstructionFormat))
						format = ParseFormat(processingInstructionFormat);

					modelVersion = GetProcessingInstructionAttribute(reader.Value, "version");
					modelName = GetProcessingInstructionAttribute(reader.Value, "name");
					// A name in the instruction wins. Otherwise the name is derived from the root
					// element, unless the input ends before any element.
					if (modelName != null || !MoveToObjectStart(reader))
						break;

					// get the TypeArguments attribute from the Models namespace (we have to guess the format here).
					string typeArguments = ReadTypeArgumentsAttribute(reader, format);
					
					// The reader is now on the root element, so its namespace and local name are
					// the ones used.
					modelName = GetMigrationTypeName(reader.NamespaceURI, reader.LocalName, typeArguments);
					return;
				}
			}
		}

		/// <summary>
		/// Skips nodes until an element is current. Returns false on reaching the end of input.
		/// </summary>
		private static bool MoveToObjectStart(XmlReader reader)
		{
			while (reader.MoveToContent() != XmlNodeType.Element)
			{
				if (reader.NodeType == XmlNodeType.None)
					return false;
				reader.Read();
			}

			return true;
		}

		private static string ReadTypeArgumentsAttribute(XmlReader reader, DataXmlFormat format)
		{
			// We have to assume some format under the assumption that it won't matter because we don't expect a common model to be serialized in both XAML and Models XML format at the same time, which is very unlikely if that dictates a schema contradiction (IOW, we can land on e.g. Models XML just-in-case).
			return reader.GetAttribute("TypeArguments", DataXmlConstants.GetFormatNamespace(format));
		}
		private static string GetMigrationTypeName(string namespaceUri, string localName, string typeArguments)
		{
			// NOTE: CLR doesn't permit type names to end in '/` so we use that as a delimiter to differentiate between a XAML namespace ending with '/` and the Models namespace that doesn't.
			if (namespaceUri.Length > 0 && namespaceUri[namespaceUri.Length - 1] != '/')
			{
				// Models namespace
				return namespaceUri + '/' + localName + typeArguments;
			}

			// XAML namespace
			return namespaceUri + localName + typeArguments;
		}
		/// <summary>
		/// Matches the text attribute="…" with case-sensitive ordinal comparison. Returns null when
		/// the name or the closing quote is missing.
		/// </summary>
		private static string GetProcessingInstructionAttribute(string value, string attribute)
		{
			string attributeName = attribute + "=\"";
			int index = value.IndexOf(attributeName, StringComparison.Ordinal);
			if (index != -1)
			{
				index += attributeName.Length;
				var closing = value.IndexOf('"', index);
				if (closing != -1)
					return value.Substring(index, closing - index);
			}

			return null;
		}
		/// <summary>
		/// Case-insensitive, accepting only "xaml" or "models". Any other value throws rather than
		/// leaving the format unchanged.
		/// </summary>
		private static DataXmlFormat ParseFormat(string format)
		{
			if (format.Equals("xaml", StringComparison.OrdinalIgnoreCase))
				return DataXmlFormat.Xaml;

			if (format.Equals("models", StringComparison.OrdinalIgnoreCase))
				return DataXmlFormat.ModelsXml;

			throw DataContract.RaiseArgumentException("format", "Invalid XML format: '{0}'", format);
		}
	}
}
