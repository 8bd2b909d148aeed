namespace Infragistics.Models.Data.Serialization
{
    #region Using

    using System;
    using System.IO;
    using System.Linq;
    using System.Xml;
    using Infragistics.Models.Data.Bindings;
    using Infragistics.Models.Data.Serialization.Migration;

    #endregion // Using

    /// <summary>
    /// Migrates XML files to a version supported by the current model definition.
    /// </summary>
    public class DataXmlMigrator
    {
        #region Member Variables

        private readonly DataMigrationManager _migrationManager;

        #endregion // Member Variables

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="DataXmlMigrator"/> class.
        /// </summary>
        public DataXmlMigrator()
        {
            // Always the shared default manager, so migrators registered through DataMigration
            // apply here.
            _migrationManager = DataMigration.DefaultManager;
        }

        #endregion // Constructor

        #region Methods

        /// <summary>
        /// Migrates an XML document to a version supported by the current <see cref="DataModel"/>.
        /// </summary>
        /// <param name="reader">The <see cref="XmlReader"/> containing the serialized document.</param>
        /// <param name="provider">An <see cref="IDataDocumentProvider"/> capable of retrieving a document by name.</param>
        /// <param name="toVersion">The version number to migrate the document to.</param>
        /// <returns>An <see cref="XmlReader"/> which returns migrated XML content.</returns>
        public XmlReader Migrate(XmlReader reader, IDataDocumentProvider provider, string toVersion)
        {
            string fromVersion, modelName;
            var format = DataXmlFormat.Xaml; // default to XAML
            // The prolog is read first, which advances the reader before the manager sees it.
            // Without the version instruction, fromVersion and modelName stay null and the format
            // stays XAML.
            ReadVersionInfo(reader, out fromVersion, out modelName, ref format);

            return _migrationManager.Migrate(reader, provider, modelName, fromVersion, toVersion);
        }

        /// <summary>
        /// Migrates an XML document to a version supported by the current <see cref="DataModel"/>.
        /// </summary>
        /// <param name="input">The <see cref="TextReader"/> containing the serialized document.</param>
        /// <param name="provider">An <see cref="IDataDocumentProvider"/> capable of retrieving a document by name.</param>
        /// <param name="output">The <see cref="TextWriter"/> to receive the newly migrated document.</param>
        public void Migrate(TextReader input, IDataDocumentProvider provider, TextWriter output)
        {
            // An empty string is passed as the target version.
            Migrate(input, provider, "", output);
        }

        /// <summary>
        /// Migrates an XML document to a version supported by the current <see cref="DataModel"/>.
        /// </summary>
        /// <param name="input">The <see cref="TextReader"/> containing the serialized document.</param>
        /// <param name="provider">An <see cref="IDataDocumentProvider"/> capable of retrieving a document by name.</param>
        /// <param name="toVersion">The version number to migrate the document to.</param>
        /// <param name="output">The <see cref="TextWriter"/> to receive the newly migrated document.</param>
        public void Migrate(TextReader input, IDataDocumentProvider provider, string toVersion, TextWriter output)
        {
            using (var reader = XmlReader.Create(input))
            {
                var migrated = Migrate(reader, provider, toVersion);

                using (var writer = XmlWriter.Create(output))
                {
                    // When the manager returns null, the source reader is copied from where
                    // ReadVersionInfo left it, so nodes it already consumed are not written again.
                    writer.WriteNode(migrated ?? reader, true);
                }
            }
        }

        /// <summary>
        /// Reads version information from a reader positioned at the root object of the document.
        /// </summary>
        /// <param name="reader">An <see cref="XmlReader"/> positioned at the root object.</param>
        /// <param name="modelVersion">Returns the version number of the serialized document
        /// read from the processing instructions, or <see langword="null"/> if not found.</param>
        /// <param name="modelName">Returns the fully-qualified name of the type attribute
        /// of the root object of the document, or <see langword="null"/> if the type attribute
        /// is not defined, in which case <paramref name="modelVersion"/> should be used
        /// to identify the model name.</param>
        /// <param name="format">The XML format type, as specified by <see cref="DataXmlFormat"/>.
        /// The value is set to <see cref="DataXmlFormat.Xaml"/> if the processing instruction does not specify the format.</param>
        public static void ReadVersionInfo(XmlReader reader, out string modelVersion, out string modelName, ref DataXmlFormat format)
        {
            // Scanning stops at the first element or at the end of the document. Only the first
            // instruction named Infragistics.Models is used, and a name attribute there wins over
            // the root element. Otherwise the reader is moved onto the root element, and its
            // namespace, local name and TypeArguments form the model name.
            modelVersion = null;
            modelName = null;

            // Find the root object element
            while (reader.Read() && (reader.NodeType != XmlNodeType.Element && reader.NodeType != XmlNodeType.None))
            {
                // Parse the processing instruction
                if (reader.NodeType == XmlNodeType.ProcessingInstruction && reader.Name == "Infragistics.Models")
                {
                    // The format must be set before TypeArguments is read, because that
                    // attribute's namespace depends on it. An empty or missing format keeps the
                    // caller's value; an unknown one throws.
                    string attributeFormat = GetProcessingInstructionAttribute(reader.Value, "format");
                    if (!string.IsNullOrEmpty(attributeFormat))
                    {
                        format = ParseFormat(attributeFormat);
                    }
                    modelVersion = GetProcessingInstructionAttribute(reader.Value, "version");
                    modelName = GetProcessingInstructionAttribute(reader.Value, "name");
                    if (modelName != null || !MoveToObjectStart(reader))
                    {
                        break;
                    }
                    string typeArguments = ReadTypeArgumentsAttribute(reader, format);
                    modelName = GetMigrationTypeName(reader.NamespaceURI, reader.LocalName, typeArguments);
                    break;
                }
            }
        }

        // Positions the XmlReader on the next object element node, skipping all attributes and other node types except for XmlNodeType.Element.
        private static bool MoveToObjectStart(XmlReader reader)
        {
            // MoveToContent skips comments, whitespace, processing instructions and the doctype.
            // Text and end tags are stepped over with Read until an element or the end is reached.
            while ((reader.MoveToContent()) != XmlNodeType.Element)
            {
                if (reader.NodeType == XmlNodeType.None)  // end of document
                {
                    return false;
                }
                reader.Read();
            }
            return true;
        }

        private static string ReadTypeArgumentsAttribute(XmlReader reader, DataXmlFormat format)
        {
            string modelTypeNamespace = DataXmlConstants.GetFormatNamespace(format);
            return reader.GetAttribute("TypeArguments", modelTypeNamespace);            
        }

        /// <summary>
        /// Joins namespace and local name with exactly one slash. For example, "urn:m" or "urn:m/"
        /// with "Doc" gives "urn:m/Doc", and an empty namespace gives "Doc". A null typeArguments
        /// adds nothing.
        /// </summary>
        private static string GetMigrationTypeName(string namespaceUri, string localName, string typeArguments)
        {
            if (namespaceUri.Length > 0 && namespaceUri[namespaceUri.Length - 1] != '/')
            {
                return namespaceUri + '/' + localName + typeArguments;
            }
            return namespaceUri + localName + typeArguments;
        }

        /// <summary>
        /// Plain ordinal text search that takes the first occurrence, reads double-quoted values
        /// only and does no entity decoding. For version="2.1" name="M", the attribute "version"
        /// yields 2.1. A missing attribute or closing quote yields null.
        /// </summary>
        private static string GetProcessingInstructionAttribute(string value, string attribute)
        {
            string attributeString = attribute + "=\"";
            int start = value.IndexOf(attributeString, StringComparison.Ordinal);
            if (start != -1)
            {
                start += attributeString.Length;
                int end = value.IndexOf('\"', start);
                if (end != -1)
                {
                    return value.Substring(start, end - start);
                }
            }
            return null;
        }

        private static DataXmlFormat ParseFormat(string format)
        {
            // Case-insensitive, so "XAML" or "Models" are accepted; any other value throws.
            if (format.Equals("xaml", StringComparison.OrdinalIgnoreCase))
            {
                return DataXmlFormat.Xaml;
            }
            if (format.Equals("models", StringComparison.OrdinalIgnoreCase))
            {
                return DataXmlFormat.ModelsXml;
            }
            throw DataContract.RaiseArgumentException("format", "Invalid XML format: '{0}'", format);
        }

        #endregion // Methods 
    }
}
