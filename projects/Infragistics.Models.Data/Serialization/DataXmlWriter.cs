/*
 * Serializes a DataObject graph into XML text, in either ModelsXml or XAML form, and hands that
 * text to a file, a TextWriter or a stream. Every public entry point funnels into SaveToString,
 * which drives a private Writer through WriteStartDocument, WriteObject on the root and
 * WriteEndDocument, in that order. The Writer walks each object's sorted property values and
 * routes each one to an attribute, a child element, inline content or a reference to an object
 * already written. Some facts are only known after later output, such as which namespace prefixes
 * were used and which objects need an id. The Writer therefore inserts xmlns declarations and Uid
 * attributes back into the StringBuilder afterwards, keeping a list of offset shifts so earlier
 * positions stay valid.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Globalization;

namespace Infragistics.Models.Data.Serialization
{
    /// <summary>
    /// Static entry points; all per-document state lives in a Writer created for each call, so
    /// calls do not share output, prefixes or reference ids.
    /// </summary>
    public static class DataXmlWriter
    {
        /// <summary>
        /// Used whenever a caller passes null settings, so every such call shares this single
        /// instance.
        /// </summary>
        private static readonly DataXmlWriterSettings _DefaultSettings = new DataXmlWriterSettings();

        #region Public Methods
        #region Save

        /// <summary>
        /// The StreamWriter(string) constructor creates or overwrites the file, and disposing it
        /// flushes and closes the file even when serialization throws.
        /// </summary>
        public static void Save(DataObject obj, String fileName, DataXmlWriterSettings settings = null)
        {
            using (StreamWriter writer = new StreamWriter(fileName))
            {
                DataXmlWriter.Save(obj, writer, settings);
            }
        }

        /// <summary>
        /// The whole document is built in memory by SaveToString before anything is written, so a
        /// failure while serializing leaves output untouched. The TextWriter is neither flushed nor
        /// closed here.
        /// </summary>
        public static void Save(DataObject obj, TextWriter output, DataXmlWriterSettings settings = null)
        {
            DataContract.NotNull(output, "output");
            output.Write(SaveToString(obj, settings));
        }

        /// <summary>
        /// Writes into the stream as UTF-8 and leaves it open.
        /// </summary>
        public static void Save(DataObject obj, Stream output, DataXmlWriterSettings settings = null)
        {
            DataContract.NotNull(output, "output");
            // Disposing this StreamWriter would also close output, so it is only flushed; any text
            // still buffered in it is pushed to the stream by the Flush call below.
            var writer = new StreamWriter(output);
            Save(obj, writer, settings);
            writer.Flush();
        }

        #endregion
        #region SaveToString

        /// <summary>
        /// arguments is kept by the Writer and only read through
        /// IDataSerializationContext.GetArgument, which lets type serializers look up property
        /// values on it. The CustomWriter's BeginDocument and EndDocument calls bracket the whole
        /// write, so a custom writer sees every BeginWrite/EndWrite pair between them.
        /// </summary>
        public static string SaveToString(DataObject obj, DataXmlWriterSettings settings = null, DataObject arguments = null)
        {
            if (settings == null)
                settings = _DefaultSettings;

            // Writer.Dispose does nothing; the using block only limits the writer's lifetime to
            // this call.
            using (Writer writer = new Writer(settings, arguments))
            {
                if (settings.CustomWriter != null)
                    settings.CustomWriter.BeginDocument(obj);

                writer.WriteStartDocument(obj);
                writer.WriteObject(obj, null, true);
                // Must come after WriteObject: it inserts xmlns declarations for every prefix that
                // writing the object graph registered, at a position recorded when the root start
                // tag was written.
                writer.WriteEndDocument();

                if (settings.CustomWriter != null)
                    settings.CustomWriter.EndDocument(obj);

                // The string is taken after EndDocument, so a custom writer's EndDocument cannot
                // change the returned text through this writer.
                return writer.GetString();
            }
        }
        #endregion // SaveToString
        #endregion //Public Methods

        #region OffsetShift struct

        /// <summary>
        /// Records that Uid attributes inserted at or before SourceOffset have moved later text by
        /// Delta characters in total. Offsets recorded before those insertions are in "source"
        /// coordinates, meaning positions as if no Uid had been inserted, and InsertObjectId uses
        /// these entries to map them to current positions.
        /// </summary>
        private struct OffsetShift
        {
            private readonly int _delta;
            private readonly int _sourceOffset;

            public OffsetShift(int sourceOffset, int delta)
            {
                _sourceOffset = sourceOffset;
                _delta = delta;
            }

            public int Delta
            {
                get
                {
                    return _delta;
                }
            }

            public int SourceOffset
            {
                get
                {
                    return _sourceOffset;
                }
            }
        }
        #endregion // OffsetShift struct

        #region State enum

        /// <summary>
        /// Tracks what the writer last emitted, so the next step knows whether the most recent
        /// start tag is still open and must be closed with "&gt;" or " /&gt;".
        /// </summary>
        private enum State
        {
            /// <summary>
            /// Only set by WriteStartDocument, before any element exists.
            /// </summary>
            StartDocument,
            /// <summary>
            /// A start tag is open, so attributes may still be appended to it.
            /// </summary>
            StartElement,
            Content,
            ContentOnlyValue // used for content properties
        }
        #endregion // State enum

        #region WrittenObjectData struct

        /// <summary>
        /// Remembers where an object's element began, in source coordinates (output length minus
        /// the Uid text inserted so far). If the object is referenced later, its Uid is inserted at
        /// this offset, directly after the element name.
        /// </summary>
        private struct WrittenObjectData
        {
            private readonly int _offset;

            public WrittenObjectData(int offset)
            {
                _offset = offset;
            }

            public int Offset
            {
                get
                {
                    return _offset;
                }
            }
        }
        #endregion // WrittenObjectData struct

        #region NamespaceTable class

        /// <summary>
        /// Maps (assembly, CLR namespace) pairs to XML prefixes in order of first use, and that
        /// order becomes the order of xmlns declarations on the root element. The root type's own
        /// namespace maps to the empty prefix and is declared as the default xmlns instead.
        /// </summary>
        private class NamespaceTable
        {
            private readonly List<PrefixData> _prefixes;
            /// <summary>
            /// One-entry cache of the last lookup. It starts as an all-null entry, so a lookup with
            /// null namespace and null assembly that is not the default returns a null prefix
            /// without adding an entry.
            /// </summary>
            private PrefixData _lastPrefix;

            public NamespaceTable()
            {
                // Empty until WriteStartDocument sets it from the root type; while it is empty
                // InsertNamespaceDeclarations writes no default xmlns.
                this.DefaultXmlNamespace = string.Empty;

                _prefixes = new List<PrefixData>();
                _lastPrefix = new PrefixData(null, null, null, null, false);
            }

            public int Count
            {
                get
                {
                    return _prefixes.Count;
                }
            }

            /// <summary>
            /// Set by WriteStartDocument and only read inside GetPrefix; a type in this namespace
            /// and assembly gets the empty prefix.
            /// </summary>
            public string DefaultAssemblyName { private get; set; }

            public string DefaultNamespace { private get; set; }

            public string DefaultXmlNamespace { get; set; }

            public PrefixData this[int index]
            {
                get
                {
                    return _prefixes[index];
                }
            }

            /// <summary>
            /// Resolves a prefixed type name through the first entry carrying that prefix, asking
            /// the catalog with that entry's XML namespace. A prefix not in the table returns null
            /// whatever throwExceptionIfNotFound says.
            /// </summary>
            public DataType GetType(string prefix, string typeName, bool throwExceptionIfNotFound)
            {
                for (int i = 0; i < this.Count; i++)
                {
                    PrefixData pdata = this[i];
                    if (pdata.Prefix == prefix)
                    {
                        return DataTypeCatalog.GetDataType(pdata.XmlNamespace, typeName, throwExceptionIfNotFound);
                    }
                }

                return null;
            }

            /// <summary>
            /// Returns the XML namespace associated with the specified namespace, generating one if there is none.
            /// </summary>
            /// <param name="namespaceName">The namespace to inspect.</param>
            /// <param name="assemblyName">The assembly of the namespace.</param>
            /// <returns></returns>
            public static string GetXmlNamespace(string namespaceName, string assemblyName)
            {
                // Null namespace gives a null XML namespace; PrefixData relies on this when it is
                // built with no namespace.
                if (namespaceName == null)
                    return null;

                // If the namespace is uri and does not belong to DataTypeCatalog we are going to
                // thread it as associated XML namespace.
                if (namespaceName.StartsWith("http://", StringComparison.Ordinal))
                    return namespaceName;

                // Catalog mappings win over the generated form below.
                string xmlNamespace = DataTypeCatalog.GetXmlNamespace(assemblyName, namespaceName);
                if (xmlNamespace != null)
                    return xmlNamespace;
                
                // Namespaces unknown to the catalog get a synthetic URI, for example namespace
                // "A.B" in assembly "Lib" gives "models:A.B;assembly=Lib".
                return "models:" + namespaceName + ";assembly=" + assemblyName;
            }

            /// <summary>
            /// Looks up the namespace of the output format with no assembly, which also registers
            /// it so its prefix is declared on the root element.
            /// </summary>
            public string GetPrefix(DataXmlFormat format)
            {
                return GetPrefix(DataXmlConstants.GetFormatNamespace(format));
            }

            public string GetPrefix(DataType type)
            {
                return GetPrefix(type.AssemblyName, type.Namespace);
            }

            /// <summary>
            /// Uses a null assembly, so the same namespace name looked up with an assembly through
            /// GetPrefix(DataType) is a separate entry.
            /// </summary>
            public string GetPrefix(string namespaceName)
            {
                return GetPrefix(null, namespaceName);
            }

            /// <summary>
            /// Resolves in this order: the root's namespace gives the empty prefix, then the
            /// one-entry cache, then a linear search of known entries, and otherwise a new entry is
            /// added. Every new entry is appended and cached, so later calls with the same pair
            /// return the same prefix.
            /// </summary>
            private string GetPrefix(string assemblyName, string namespaceName)
            {
                if ((namespaceName == this.DefaultNamespace) && (assemblyName == this.DefaultAssemblyName))
                    return string.Empty;

                // Buffer the last value
                if (_lastPrefix.Namespace == namespaceName && _lastPrefix.Assembly == assemblyName)
                {
                    return _lastPrefix.Prefix;
                }

                int i;
                for (i = 0; i < _prefixes.Count; i++)
                {
                    if (_prefixes[i].Namespace == namespaceName && _prefixes[i].Assembly == assemblyName)
                    {
                        _lastPrefix = _prefixes[i];
                        return _lastPrefix.Prefix;
                    }
                }

                PrefixData prefixData;
                string xmlNamespace = DataTypeCatalog.GetXmlNamespace(assemblyName, namespaceName);
                if (xmlNamespace != null)
                {
                    string prefix = null;
                    // A namespace mapped to the root's XML namespace shares the default xmlns, so
                    // its entry gets the empty prefix and is not declared separately.
                    if (xmlNamespace == this.DefaultXmlNamespace)
                    {
                        prefix = string.Empty;
                    }
                    else
                    {
                        // Several CLR namespaces can map to one XML namespace; a later one reuses
                        // the earlier prefix, and its entry is not declared again.
                        for (int k = 0; k < _prefixes.Count; k++)
                        {
                            if (_prefixes[k].XmlNamespace == xmlNamespace)
                            {
                                prefix = _prefixes[k].Prefix;
                                break;
                            }
                        }
                    }

                    if (prefix == null)
                    {
                        // Only a freshly generated prefix needs its own xmlns declaration, which
                        // is why this branch passes true and the reuse branch false.
                        prefix = GeneratePrefixFromXmlNamespace(xmlNamespace);
                        prefixData = new PrefixData(prefix, assemblyName, namespaceName, xmlNamespace, true);
                    }
                    else
                    {
                        prefixData = new PrefixData(prefix, assemblyName, namespaceName, xmlNamespace, false);
                    }

                    _prefixes.Add(prefixData);
                }
                else
                {
                    // Namespaces unknown to the catalog get a prefix built from the CLR name, and
                    // PrefixData computes their XML namespace through GetXmlNamespace.
                    prefixData = new PrefixData(GeneratePrefixFromClrNamespace(namespaceName), assemblyName, namespaceName, null, true);
                    _prefixes.Add(prefixData);
                }

                _lastPrefix = prefixData;
                return prefixData.Prefix;
            }

            /// <summary>
            /// Linear scan over every entry, including entries whose DeclarePrefix is false.
            /// </summary>
            private bool ContainsPrefix(string prefix)
            {
                for (int i = 0; i < _prefixes.Count; i++)
                {
                    if (_prefixes[i].Prefix == prefix)
                        return true;
                }

                return false;
            }

            /// <summary>
            /// Picks a prefix that is not yet used. The models and XAML namespace URIs prefer "m"
            /// and "x". Any other name uses the lower-cased first letter of its last segment after
            /// '/' or '.', and if that letter is taken or missing, a numeric suffix starting at 2
            /// is appended.
            /// </summary>
            private string GeneratePrefixFromClrNamespace(string namespaceName)
            {
                string prefix;
                if (namespaceName == "http://www.infragistics.com/models")
                {
                    prefix = "m";
                    if (!this.ContainsPrefix(prefix))
                        return prefix;
                }
                else if (namespaceName == "http://schemas.microsoft.com/winfx/2006/xaml")
                {
                    prefix = "x";
                    if (!this.ContainsPrefix(prefix))
                        return prefix;
                }
                else
                {
                    // Scans backwards for the last separator; with none, the loop stops at index
                    // 0, so "Shapes" yields 's', and "Data.Shapes" also yields 's' once startIndex
                    // is moved past the '.'.
                    int startIndex = Math.Max(0, namespaceName.Length - 2);
                    for (; startIndex > 0; startIndex--)
                    {
                        char c3 = namespaceName[startIndex];
                        if ((c3 == '/') || (c3 == '.'))
                        {
                            startIndex++;
                            break;
                        }
                    }

                    prefix = null;
                    if (startIndex < namespaceName.Length)
                    {
                        char c = char.ToLower(namespaceName[startIndex], CultureInfo.InvariantCulture);
                        if (char.IsLetter(c))
                        {
                            prefix = c.ToString(CultureInfo.InvariantCulture);
                            if (!this.ContainsPrefix(prefix))
                                return prefix;
                        }
                    }

                    // A segment starting with a non-letter falls back to "c"; since the suffix
                    // loop starts at 2, "c" itself is never returned, only "c2", "c3" and so on.
                    if (string.IsNullOrEmpty(prefix))
                    {
                        prefix = "c";
                    }
                }

                // Reached when the preferred letter is taken, for example "s" already used gives
                // "s2", or "s3" if that is taken too.
                int j = 2;
                while (true)
                {
                    string candidate = prefix + j;
                    if (!this.ContainsPrefix(candidate))
                        return candidate;

                    j++;
                }
            }

            /// <summary>
            /// Uses the first character after the last '/', ignoring one trailing slash, and keeps
            /// its case, unlike the CLR variant. For example, "a/b/Shapes/" steps back to the '/'
            /// before "Shapes" and yields "S". Without a usable letter the prefix is "m2", "m3" and
            /// so on; a free letter is returned bare.
            /// </summary>
            private string GeneratePrefixFromXmlNamespace(string xmlNamespace)
            {
                string prefix = null;
                int index = xmlNamespace.LastIndexOf('/');
                if (index != -1)
                {
                    if ((index + 1) == xmlNamespace.Length && index > 0)
                    {
                        index = xmlNamespace.LastIndexOf('/', index - 1);
                    }

                    if ((index >= 0) && ((index + 1) < xmlNamespace.Length) && (char.IsLetter(xmlNamespace[index + 1])))
                    {
                        prefix = xmlNamespace[index + 1].ToString(CultureInfo.InvariantCulture);
                        if (!this.ContainsPrefix(prefix))
                            return prefix;
                    }
                }

                if (string.IsNullOrEmpty(prefix))
                {
                    prefix = "m";
                }

                int suffix = 2;
                while (true)
                {
                    string candidate = prefix + suffix;
                    if (!this.ContainsPrefix(candidate))
                        return candidate;

                    suffix++;
                }
            }
        }

        #endregion // NamespaceTable class

        #region PersistenceComparer class

        /// <summary>
        /// Orders property values for output. Non-extension properties come before extension
        /// properties; extension properties are grouped by their owner type's name in ordinal
        /// order; and for non-extension properties of related owner types, IsBaseTypeOf decides
        /// which owner's properties sort later. Everything else falls back to GlobalIndex.
        /// </summary>
        private class PersistenceComparer : IComparer<DataPropertyValue>
        {
            internal static readonly PersistenceComparer Instance = new PersistenceComparer();

            public int Compare(DataPropertyValue x, DataPropertyValue y)
            {
                DataProperty p1 = x.Property;
                DataProperty p2 = y.Property;

                if (p1.OwnerDataType != p2.OwnerDataType)
                {
                    if (p1.IsExtension)
                    {
                        if (!p2.IsExtension)
                            return 1;
                        else
                            return string.Compare(p1.OwnerDataType.Name, p2.OwnerDataType.Name, StringComparison.Ordinal);
                    }
                    else
                    {
                        if (p2.IsExtension)
                            return -1;

                        // When p1's owner IsBaseTypeOf p2's owner, p1 sorts after p2; the next
                        // check gives the mirror case.
                        if (p1.OwnerDataType.IsBaseTypeOf(p2.OwnerDataType))
                            return 1;

                        if (p2.OwnerDataType.IsBaseTypeOf(p1.OwnerDataType))
                            return -1;
                    }
                }

                // Same owner, or unrelated non-extension owners, compare by GlobalIndex, so
                // declaration order decides.
                return p1.GlobalIndex - p2.GlobalIndex;
            }
        }
        #endregion // PersistenceComparer class

        #region PrefixData class

        /// <summary>
        /// Immutable record of one namespace table entry; when no XML namespace is supplied it is
        /// derived from the CLR namespace and assembly.
        /// </summary>
        private class PrefixData
        {
            public PrefixData(string prefix, string assemblyName, string namespaceName, string xmlNamespace, bool declarePrefix)
            {
                this.Namespace = namespaceName;
                this.Assembly = assemblyName;
                this.Prefix = prefix;
                this.XmlNamespace = xmlNamespace ?? NamespaceTable.GetXmlNamespace(namespaceName, assemblyName);
                this.DeclarePrefix = declarePrefix;
            }

            public string Assembly { get; private set; }

            /// <summary>
            /// Whether InsertNamespaceDeclarations writes xmlns:Prefix for this entry; false for
            /// entries that reuse another entry's prefix or the default namespace.
            /// </summary>
            public bool DeclarePrefix { get; private set; }

            public string Namespace { get; private set; }

            public string Prefix { get; private set; }

            public string XmlNamespace { get; private set; }
        }
        #endregion // PrefixData class

        #region Writer class

        /// <summary>
        /// Single-use writer that builds the document in _output. It implements
        /// IDataSerializationContext so type serializers can ask for prefixes, qualified type
        /// names, type lookups by XML name and argument values while they format a value.
        /// </summary>
        private class Writer : IDisposable, IDataSerializationContext
        {
            #region Constructor

            /// <summary>
            /// Only allocates; _state, _depth and _nsDefinitions are set by WriteStartDocument,
            /// which therefore has to run before any other write.
            /// </summary>
            public Writer(DataXmlWriterSettings settings, DataObject arguments)
            {
                _settings = settings;
                _arguments = arguments;
                _output = new StringBuilder();
                _nsTable = new NamespaceTable();
                _writtenObjects = new Dictionary<DataObject, WrittenObjectData>();
            }
            #endregion //Constructor

            #region Public methods

            #region GetString

            public string GetString()
            {
                return _output.ToString();
            }
            #endregion // GetString

            #region WriteEndDocument

            /// <summary>
            /// Inserts namespace declarations into the root start tag; it must be the last change
            /// to _output because recorded object offsets are not adjusted for this insertion.
            /// </summary>
            public void WriteEndDocument()
            {
                this.InsertNamespaceDeclarations();
            }
            #endregion // WriteEndDocument

            #region WriteObject

            /// <summary>
            /// Writes one object. Already written or externally owned objects become references.
            /// Otherwise the object's start position is recorded and it is registered before its
            /// properties are written, so a cycle back to it becomes a reference instead of endless
            /// recursion. Then come its properties, then its collection items if it is a
            /// collection, and then the end tag. With writeTags false, attributes land on whatever
            /// start tag is currently open.
            /// </summary>
            public void WriteObject(DataObject obj, DataType ownerDataType, bool writeTags)
            {
                // References skip CustomWriter BeginWrite/EndWrite and id generation entirely.
                if (this.ShouldWriteObjectAsReference(obj))
                {
                    WriteObjectReference(null, null, obj, null);
                    return;
                }

                if (_settings.CustomWriter != null)
                    _settings.CustomWriter.BeginWrite(obj);

                // Set the uuid explicitly when the settings ask for generated ids.
                if (_settings.GenerateId)
                    DataId.GenerateUuid(obj);

                string elementName = null;
                if (writeTags)
                {
                    elementName = WriteStartObject(obj.GetDataType());
                }

                // Subtracting the Uid text already inserted gives a source coordinate. For
                // example, with output length 120 after one 8-character Uid was inserted earlier,
                // 112 is stored, and InsertObjectId later maps it back through _offsetShifts.
                int objStart = _output.Length - _offsetShiftSum;
                // Dictionary.Add throws on a duplicate key, but ShouldWriteObjectAsReference
                // already diverts any object present here.
                _writtenObjects.Add(obj, new WrittenObjectData(objStart));

                WritePropertyValues(obj, ownerDataType, objStart);

                // in case the object is a special collection, write the items
                IDataCollection collection = obj as IDataCollection;
                if (collection != null)
                {
                    // Items follow the object's own properties; passing no property makes a null
                    // item raise the generic null-item error.
                    WriteCollection(collection, ownerDataType, null);
                }

                if (writeTags)
                {
                    WriteEndObject(elementName);
                }

                if (_settings.CustomWriter != null)
                    _settings.CustomWriter.EndWrite(obj);
            }
            #endregion // WriteObject

            #region WriteStartDocument

            /// <summary>
            /// Resets per-document state. It makes the root type's namespace the default so its
            /// elements need no prefix, and writes the leading processing instruction carrying the
            /// format and, when present, the root metadata's version and name.
            /// </summary>
            public void WriteStartDocument(DataObject rootObject)
            {
                _state = State.StartDocument;
                // -1 means no element has been started yet; the first WriteXmlStartElement records
                // where namespace declarations go.
                _nsDefinitions = -1;
                _depth = 0;

                DataType rootDataType = rootObject.GetDataType();
                _nsTable.DefaultAssemblyName = rootDataType.AssemblyName;
                _nsTable.DefaultNamespace = rootDataType.Namespace;
                _nsTable.DefaultXmlNamespace = NamespaceTable.GetXmlNamespace(rootDataType.Namespace, rootDataType.AssemblyName);

                //<?Infragistics.Models format="xaml or modelsXml" version="1.2" name="Test" ?>
                _output.Append("<?Infragistics.Models");
                _output
                    .Append(" format=\"")
                    .Append(DataXmlConstants.FormatToString(_settings.Format))
                    .Append("\"");

                RootModelMetadata metadata = rootObject.GetDataType().GetMetadata<RootModelMetadata>(true);
                // The name attribute is only written when the metadata also has a non-empty
                // Version.
                if (metadata != null && !string.IsNullOrEmpty(metadata.Version))
                {
                    if (!string.IsNullOrEmpty(metadata.Version))
                    {
                        _output
                            .Append(" version=\"")
                            .Append(metadata.Version)
                            .Append("\"");
                    }

                    if (!string.IsNullOrEmpty(metadata.Name))
                    {
                        _output
                            .Append(" name=\"")
                            .Append(metadata.Name)
                            .Append("\"");
                    }
                }

                _output.Append("?>");

                // With indentation on, the root element starts on its own line.
                if (_settings.Indented)
                    _output.AppendLine();
            }
            #endregion // WriteStartDocument

            /// <summary>
            /// Nothing to release; the output is only a StringBuilder.
            /// </summary>
            void IDisposable.Dispose()
            {
            }
            #endregion // Public methods

            #region IDataSerializationContext methods

            string IDataSerializationContext.GetPrefix(DataType type)
            {
                return _nsTable.GetPrefix(type);
            }

            string IDataSerializationContext.GetQualifiedTypeName(DataType dataType)
            {
                return this.GetQualifiedTypeName(dataType);
            }

            /// <summary>
            /// Splits at the first colon unless the colon is the last character. For example,
            /// "m:Shape" looks up "Shape" under the namespace of prefix "m", while "Shape" or
            /// "Shape:" are looked up whole in the default XML namespace; both paths ask for an
            /// exception when the catalog has no such type.
            /// </summary>
            DataType IDataSerializationContext.GetType(string typeName)
            {
                int colonIndex = typeName.IndexOf(':');
                if (colonIndex != -1 && colonIndex < typeName.Length - 1)
                {
                    return _nsTable.GetType(typeName.Substring(0, colonIndex), typeName.Substring(colonIndex + 1), true);
                }

                return DataTypeCatalog.GetDataType(_nsTable.DefaultXmlNamespace, typeName, true);
            }

            /// <summary>
            /// With no arguments object, every argument reads as null.
            /// </summary>
            object IDataSerializationContext.GetArgument(DataProperty property)
            {
                if (_arguments == null)
                    return null;

                return property.GetValue(_arguments);
            }
            #endregion // IDataSerializationContext methods

            #region Private methods

            #region CheckNeedXmlSpacePreserve
           
            /// <summary>
            /// Determines if xml:space should be added so the content doesnt ignore leading/trailing spaces or multiple spaces within.
            /// </summary>
            /// <param name="value"></param>
            /// <returns></returns>
            private static bool CheckNeedXmlSpacePreserve(string value)
            {
                // True when the value has leading or trailing whitespace or two whitespace
                // characters in a row. For example "a  b" needs xml:space but "a b" does not, and
                // an empty string never does.
                bool rc = false;

                if (value.Length > 0)
                {
                    if (char.IsWhiteSpace(value[0]))
                    {
                        // leading whitespace
                        rc = true;
                    }
                    else if (char.IsWhiteSpace(value[value.Length - 1]))
                    {
                        // trailing whitespace
                        rc = true;
                    }
                    else
                    {
                        bool wasSpace = false;
                        for (int i = 0; i < value.Length; i++)
                        {
                            if (char.IsWhiteSpace(value[i]))
                            {
                                if (wasSpace == false)
                                {
                                    wasSpace = true;
                                }
                                else
                                {
                                    // at least 2 consequtive spaces
                                    rc = true;
                                    break;
                                }
                            }
                            else
                            {
                                wasSpace = false;
                            }
                        }
                    }
                }

                return rc;
            }
            #endregion // CheckNeedXmlSpacePreserve

            #region Escape

            /// <summary>
            /// Backslash-escapes commas and backslashes so a collection can be written as one
            /// comma-separated attribute and split again. For example a,b\c becomes a\,b\\c; a
            /// value with neither character is returned as the same string without copying.
            /// </summary>
            private static string Escape(string value)
            {
                // Find the first char that need to be encoded
                int firstFoundIndex = -1;
                for (int i = 0; i < value.Length; i++)
                {
                    char ch = value[i];
                    if (ch == ',' || ch == '\\')
                    {
                        firstFoundIndex = i;
                        break;
                    }
                }

                // There are no chars that need to be encoded, return quickly
                if (firstFoundIndex == -1)
                    return value;

                StringBuilder buffer = new StringBuilder();
                buffer.Append(value, 0, firstFoundIndex);

                int startAppendIndex = firstFoundIndex;
                for (int i = firstFoundIndex; i < value.Length; i++)
                {
                    char ch = value[i];
                    if (ch == ',' || ch == '\\')
                    {
                        if (startAppendIndex < i)
                        {
                            buffer.Append(value, startAppendIndex, i - startAppendIndex);
                        }

                        buffer.Append('\\');
                        buffer.Append(ch);

                        startAppendIndex = i + 1;
                    }
                }

                if (startAppendIndex < buffer.Length)
                {
                    buffer.Append(value, startAppendIndex, value.Length - startAppendIndex);
                }

                return buffer.ToString();
            }
            #endregion //Escape

            #region GetContentProperty

            /// <summary>
            /// No serialization metadata means no content property.
            /// </summary>
            private static DataProperty GetContentProperty(SerializationMetadata metadata)
            {
                if (metadata == null)
                    return null;

                return metadata.Content;
            }
            #endregion // GetContentProperty

            #region GetPropertyValueType

            /// <summary>
            /// Properties declared as Object take the value's run-time data type: DataObjects
            /// report their own type, other values are looked up in the catalog, and a binding
            /// wrapper is unwrapped first. A binding with no value, a null value or any non-Object
            /// declared type keeps the declared type.
            /// </summary>
            private static DataType GetPropertyValueType(DataProperty property, object value)
            {
                DataType type = property.Type;

                if (type == DataBuiltInTypes.Object)
                {
                    DataBindingSerializedValue bindingValue = value as DataBindingSerializedValue;
                    if (bindingValue != null)
                    {
                        if (!bindingValue.HasValue)
                            return type;

                        value = bindingValue.Value;
                    }

                    DataObject dataObj = value as DataObject;
                    if (dataObj != null)
                    {
                        type = dataObj.GetDataType();
                    }
                    else if (value != null)
                    {
                        type = DataTypeCatalog.GetDataType(value.GetType());
                    }
                }

                return type;
            }
            #endregion // GetPropertyValueType

            #region GetQualifiedTypeName

            /// <summary>
            /// Builds "prefix:Name" plus any type arguments, recursively, for example
            /// "m:List&lt;m:Shape&gt;"; a type in the default namespace has no prefix.
            /// </summary>
            private string GetQualifiedTypeName(DataType type)
            {
                string qualifiedTypeName;

                string prefix = _nsTable.GetPrefix(type);
                if (string.IsNullOrEmpty(prefix))
                {
                    qualifiedTypeName = type.Name;
                }
                else
                {
                    qualifiedTypeName = prefix + ":" + type.Name;
                }

                qualifiedTypeName += GetTypeArguments(type);
                return qualifiedTypeName;
            }

            private string GetTypeArguments(DataType type)
            {
                if (type.TypeArguments.Length > 0)
                {
                    StringBuilder arguments = new StringBuilder("<");
                    for (int i = 0; i < type.TypeArguments.Length; i++)
                    {
                        if (i != 0)
                        {
                            arguments.Append(',');
                        }

                        arguments.Append(this.GetQualifiedTypeName(type.TypeArguments[i]));
                    }

                    arguments.Append(">");
                    return arguments.ToString();
                }

                return string.Empty;
            }
            #endregion // GetQualifiedTypeName

            #region GetFormatPrefix

            /// <summary>
            /// Also registers the format namespace in the table, so its prefix gets declared even
            /// when it is only used in Uid, Ref or TypeArguments attributes.
            /// </summary>
            private string GetFormatPrefix()
            {
                return _nsTable.GetPrefix(_settings.Format);
            }
            #endregion // GetFormatPrefix

            #region IsModelsFormat/IsXamlFormat

            private bool IsModelsFormat()
            {
                return _settings.Format == DataXmlFormat.ModelsXml;
            }

            private bool IsXamlFormat()
            {
                return _settings.Format == DataXmlFormat.Xaml;
            }
            #endregion // IsModelsFormat/IsXamlFormat

            #region CanBeSerializedInAttribute

            /// <summary>
            /// Decides whether a value fits in an attribute. Object arrays never do. A value with a
            /// serializer, null or NoValue always does. A collection does when it is an empty bound
            /// collection without persistent extension properties, when it is an Object-item list
            /// whose items all have serializers, or when its item type has a serializer and the
            /// collection has no persistent extension properties.
            /// </summary>
            private bool CanBeSerializedInAttribute(DataProperty property, object value, string bindingExpression)
            {
                DataType type = GetPropertyValueType(property, value);
                DataObject obj = value as DataObject;

                if (type == DataArray<object>.DataTypeInstance)
                    return false;

                if (type.Serializer != null || value == null || value == DataBindingSerializedValue.NoValue)
                    return true;

                if (type.IsCollection)
                {
                    IDataCollection collection = value as IDataCollection;

                    // An empty bound collection with nothing else to store can be expressed by the
                    // binding alone in an attribute.
                    if (!string.IsNullOrEmpty(bindingExpression) &&
                        collection != null &&
                        collection.Count == 0 &&
                        obj != null &&
                        obj.CountExtensionProperty(this.IgnoreExtensionProperty) == 0)
                    {
                        return true;
                    }

                    // Only re-checks the catalog when an item's run-time type differs from the
                    // previous item's. For example [1, 2, "a"] checks int once and then string;
                    // null items are skipped, and in XAML any DataObject item forces element form.
                    if (property.Type.ItemType == DataBuiltInTypes.Object && collection != null)
                    {
                        // We have to make sure that there is a serializer for all items in the list,
                        // all items have to be with same data type
                        Type itemRuntimeType = null;
                        for (int i = 0; i < collection.Count; i++)
                        {
                            object item = collection[i];
                            if (item != null)
                            {
                                Type newRuntimeType = item.GetType();
                                if (newRuntimeType != itemRuntimeType)
                                {
                                    itemRuntimeType = newRuntimeType;

                                    DataType itemDataType = DataTypeCatalog.GetDataType(newRuntimeType);
                                    if (itemDataType.Serializer == null ||
                                        (this.IsXamlFormat() && item is DataObject))
                                    {
                                        return false;
                                    }
                                }
                            }
                        }

                        return true;
                    }

                    // A typed collection whose items have a serializer becomes one comma-joined
                    // attribute, but only when the collection object carries no persistent
                    // extension properties that would need their own elements.
                    if (property.Type.ItemType.Serializer != null && 
                        obj != null && 
                        obj.CountExtensionProperty(this.IgnoreExtensionProperty) == 0)
                    {
                        // if there no extension properties we can serialize in an attr
                        return true;
                    }
                }

                return false;
            }
            #endregion // CanBeSerializedInAttribute

            #region GetContentValue
            /// <summary>
            /// Decides whether one property value becomes the element's inner text or child content
            /// instead of an attribute or property element. contentProperty comes back non-null
            /// only when that will happen. contentValueProperty and contentValue name what is
            /// actually written, which can be a property one level down when the content object
            /// itself collapses to its own content. Every early return clears contentProperty so
            /// the value is written normally.
            /// </summary>
            private void GetContentValue(DataPropertyValueCollection values,
                SerializationMetadata metadata,
                out DataProperty contentProperty,
                out DataProperty contentValueProperty,
                out object contentValue,
                out string contentStringValue,
                out bool contentPreserveSpaces)
            {
                contentValueProperty = null;
                contentValue = null;
                contentStringValue = null;
                contentPreserveSpaces = false;
                // We should not write the content of something if it doesn't have a 
                // serializer. The following code will check that when the
                // contentProperty is a DataObject.
                //
                contentProperty = null;

                // With content properties turned off, everything is written as attributes or
                // property elements.
                if (!_settings.HonorContentProperties)
                {
                    return;
                }

                contentProperty = GetContentProperty(metadata);

                if (contentProperty == null || !contentProperty.IsPersistent)
                {
                    contentProperty = null;
                    return;
                }

                // In some silverlight scenarios we want to return content as an attribute. This
                // will be the case where the content property values have serializers.
                // 
                if (contentProperty.Type.Serializer != null)
                {
                    // Entries with no Property are skipped; every other property must fit in an
                    // attribute, otherwise the content property is written like any other
                    // property.
                    for (int i = 0; i < values.Count; i++)
                    {
                        DataPropertyValue propertyValue = values[i];
                        object value = propertyValue.Value;
                        string bindingExpressionTmp = this.ExtractBindingExpression(ref value);

                        // only values with property defs really come into play here
                        if (values[i].Property != null && values[i].Property != contentProperty)
                        {
                            // if all the other properties are in attributes...we are still good, otherwise
                            // we have to override which means we should not write out the content property
                            // as an attribute
                            if (!this.CanBeSerializedInAttribute(values[i].Property, value, bindingExpressionTmp))
                            {
                                contentProperty = null;
                                return;
                            }
                        }
                    }
                }

                // Compare using reference equality so we can find extensions as well.
                for (int i = 0; i < values.Count; i++)
                {
                    // Only the first entry for the content property is used; if none is present
                    // (for example removed as a default value) the loop ends with no content.
                    if (values[i].Property == contentProperty)
                    {
                        var contentObj = values[i].Value;
                        string bindingExpression = this.ExtractBindingExpression(ref contentObj);

                        // if the content value was a binding explicity or the property says
                        // that we should not treat the values content then dont use this as
                        // the content value.
                        if (contentObj == null)
                        {
                            contentProperty = null;
                            return;
                        }

                        if (bindingExpression != null)
                        {
                            contentProperty = null;
                            return;
                        }

                        if (contentProperty.Type.IsCollection)
                        {
                            // Generate the uuid if necessary.
                            DataObject dataObj = contentObj as DataObject;

                            // Generating the uuid first matters: when IncludeId is set the uuid
                            // counts as an extension property in the check below, so the
                            // collection is not used as content.
                            if (dataObj != null)
                            {
                                if (_settings.GenerateId)
                                    DataId.GenerateUuid(dataObj);

                                // it a collection has non-default properties we cant treat that
                                // like the content
                                if (dataObj.CountExtensionProperty(this.IgnoreExtensionProperty) > 0)
                                {
                                    contentProperty = null;
                                    return;
                                }
                            }
                        }

                        DataPropertyValue value = values[i];

                        // When serializing xaml we should use TextContent instead of Content and we should
                        // not be restrictive about multiple content values in child metadata. Simply attempt 
                        // to merge them up as the content...the reader will treat it as the implicit content.
                        //
                        SerializationMetadata contentMetadata;
                        // The content value is used as it is in XAML, or when the content
                        // property's type has no serialization metadata of its own; otherwise the
                        // content object is opened and its own content property is used.
                        if (this.IsXamlFormat() || (contentMetadata = contentProperty.Type.GetMetadata<SerializationMetadata>(true)) == null)
                        {
                            contentValueProperty = contentProperty;
                            contentValue = value.Value;
                            DataType propertyType = contentProperty.Type;
                            if (propertyType.Serializer != null)
                            {
                                // For Object-typed content no text is prepared here; non-string
                                // values are written later through WritePropertyValue according to
                                // their run-time type.
                                if (propertyType == DataBuiltInTypes.Object)
                                {
                                    // A string value of an object property is not treated as content.
                                    if (contentValue is string)
                                        contentProperty = null;

                                    return;
                                }

                                // Serialized once here so the whitespace check can put xml:space
                                // on the start tag before any child elements close it;
                                // WriteContent reuses this text.
                                contentStringValue = this.Serialize(propertyType, values[i].Value);
                                contentPreserveSpaces = CheckNeedXmlSpacePreserve(contentStringValue);
                            }
                            return;
                        }
                        else
                        {
                            // Generate the uuid if necessary.
                            DataObject dataObj = (DataObject)value.Value;

                            if (_settings.GenerateId)
                                DataId.GenerateUuid(dataObj);

                            // it a collection has non-default properties we cant treat that
                            // like the content
                            if (dataObj.CountExtensionProperty(this.IgnoreExtensionProperty) > 0)
                            {
                                contentProperty = null;
                                return;
                            }

                            DataPropertyValueCollection objValues = this.GetObjectValues(dataObj);

                            DataProperty tmpContentProperty;
                            // Nested content is only accepted one level deep: if the child's
                            // content itself came from a further level down, the returned property
                            // differs from the child's content property and content is dropped.
                            GetContentValue(objValues, contentMetadata, out tmpContentProperty, out contentValueProperty, out contentValue, out contentStringValue, out contentPreserveSpaces);
                            if (tmpContentProperty == null || tmpContentProperty != contentValueProperty)
                            {
                                contentProperty = null;
                            }
                            return;
                        }
                    }
                }

                contentProperty = null;
            }
            #endregion // GetContentValue

            #region IgnoreExtensionProperty

            /// <summary>
            /// Filter passed to CountExtensionProperty: non-persistent extensions never count, and
            /// the uuid extension does not count when ids are excluded from output.
            /// </summary>
            private bool IgnoreExtensionProperty(DataProperty property)
            {
                if (!_settings.IncludeId)
                {
                    if (property == DataId.UuidExtensionProperty)
                        return true;
                }

                if (!property.IsPersistent)
                    return true;

                return false;
            }
            #endregion // IgnoreExtensionProperty

            #region GetPropertyReference

            /// <summary>
            /// In ModelsXml, ordinary properties use their bare name, extension properties declared
            /// on a type assignable from ownerDataType use "_Name", and other extensions use
            /// "prefix:Type.Name". In XAML, properties of the object's own type use the bare name
            /// as attributes and "prefix:ObjType.Name" as elements. For example, Width on a Shape
            /// whose prefix is "m" becomes the attribute Width or the element m:Shape.Width, and
            /// any other property is qualified with its owner type.
            /// </summary>
            private string GetPropertyReference(bool attribute, DataProperty property, DataType ownerDataType, DataType objectDataType)
            {
                if (this.IsModelsFormat())
                {
                    if (!property.IsExtension)
                        return property.Name;

                    // within the same class we can omit the namespace
                    if (ownerDataType != null && property.OwnerDataType.IsAssignableFrom(ownerDataType))
                    {
                        return "_" + property.Name;
                    }

                    return GetQualifiedPropertyName(property);
                }

                if (!property.IsExtension)
                {
                    // Also matches an inherited property that the object's type resolves by name
                    // to the same property, so it is written against the object's type rather than
                    // the base type.
                    if (property.OwnerDataType == objectDataType ||
                        objectDataType.GetProperty(property.Name) == property)
                    {
                        if (attribute)
                            return property.Name;

                        string prefix = _nsTable.GetPrefix(objectDataType);

                        if (!string.IsNullOrEmpty(prefix))
                            return prefix + ":" + objectDataType.Name + "." + property.Name;
                        else
                            return objectDataType.Name + "." + property.Name;
                    }
                }

                return GetQualifiedPropertyName(property);
            }

            /// <summary>
            /// Qualifies with the declaring type, not the object's type, for example "m:Base.Name".
            /// </summary>
            private string GetQualifiedPropertyName(DataProperty property)
            {
                DataType type = property.OwnerDataType;

                string prefix = _nsTable.GetPrefix(type);
                if (!string.IsNullOrEmpty(prefix))
                    return prefix + ":" + type.Name + "." + property.Name;

                return type.Name + "." + property.Name;
            }
            #endregion // GetQualifiedPropertyName

            #region InsertNamespaceDeclarations

            /// <summary>
            /// Inserts the default xmlns and then every prefix marked for declaration, in table
            /// order, at the position recorded right after the root element name. With indentation,
            /// each prefix after the first goes on its own line. After the first declaration, a
            /// newline is also inserted when the following characters do not close the tag, so the
            /// remaining attributes start on a new line. Nothing happens if no element was written.
            /// </summary>
            private void InsertNamespaceDeclarations()
            {
                if (_nsDefinitions != -1)
                {
                    int offset = _nsDefinitions;
                    bool first = true;

                    for (int i = -1; i < _nsTable.Count; i++)
                    {
                        string declaration = null;

                        if (i == -1)
                        {
                            if (!string.IsNullOrEmpty(_nsTable.DefaultXmlNamespace))
                            {
                                declaration = " xmlns=\"" + _nsTable.DefaultXmlNamespace + "\"";
                            }
                        }
                        else
                        {
                            PrefixData prefixData = _nsTable[i];
                            if (prefixData.DeclarePrefix)
                            {
                                string additionalIndent
                                    = _settings.Indented && !first
                                    ? Environment.NewLine + new string(' ', _nsDefinitions + 1)
                                    : " ";

                                declaration = additionalIndent + "xmlns:" + prefixData.Prefix + "=\"" + prefixData.XmlNamespace + "\"";
                            }
                        }

                        if (declaration != null)
                        {
                            _output.Insert(offset, declaration);
                            // Each declaration is inserted directly after the previous one, so
                            // advancing by its length keeps the declarations in table order.
                            offset += declaration.Length;
                            if (first)
                            {
                                if (_settings.Indented)
                                {
                                    bool emptyTag =
                                        _output[offset] != '>' &&
                                        _output[offset] != '/' &&
                                        (offset + 1 >= _output.Length ||
                                        _output[offset + 1] != '>' &&
                                        _output[offset + 1] != '/');

                                    if (emptyTag)
                                        _output.Insert(offset, Environment.NewLine + new string(' ', _nsDefinitions));
                                }

                                first = false;
                            }
                        }
                    }
                }
            }
            #endregion // InsertNamespaceDeclarations
            
            #region InsertObjectId

            /// <summary>
            /// Inserts a Uid attribute at a source offset and records the shift. Each shift's Delta
            /// is the total Uid text inserted at or before its SourceOffset. For example, with
            /// objects at source 10 and 40, a Uid of 8 characters at 40 gives [(40,8)]. A second
            /// one at 10 adds (10,8) and raises (40) to 16, so a later insert at source 50 lands at
            /// 66.
            /// </summary>
            private void InsertObjectId(int offset, string id)
            {
                int adjustedOffset = offset;
                int delta = 0;
                if (_offsetShifts != null)
                {
                    // The last shift at or before offset gives the total text already inserted
                    // ahead of this position.
                    for (int i = _offsetShifts.Count - 1; i >= 0; i--)
                    {
                        if (offset >= _offsetShifts[i].SourceOffset)
                        {
                            delta = _offsetShifts[i].Delta;
                            adjustedOffset += delta;
                            break;
                        }
                    }
                }

                string idAttribute = GetWriterAttribute("Uid", id);
                _output.Insert(adjustedOffset, idAttribute);

                if (_offsetShifts == null)
                    _offsetShifts = new List<OffsetShift>();

                int index = _offsetShifts.Count;
                // Shifts at or after offset now also lie behind the new text, so their Delta grows
                // by its length; the new entry goes in front of them to keep the list sorted by
                // SourceOffset.
                for (; index > 0; index--)
                {
                    OffsetShift os = _offsetShifts[index - 1];
                    if (os.SourceOffset < offset)
                        break;

                    _offsetShifts[index - 1] = new OffsetShift(os.SourceOffset, os.Delta + idAttribute.Length);
                }

                _offsetShifts.Insert(index, new OffsetShift(offset, idAttribute.Length + delta));
                // New objects subtract this total when recording their start, so their offsets
                // stay in the same source coordinates.
                _offsetShiftSum += idAttribute.Length;
            }
            #endregion // InsertObjectId

            #region GetWriterAttribute

            /// <summary>
            /// Builds a format attribute such as ` m:Uid="5"` with the format prefix "m", or `
            /// Uid="5"` when the format namespace is the default.
            /// </summary>
            private string GetWriterAttribute(string name, string value)
            {
                string prefix = GetFormatPrefix();
                if (string.IsNullOrEmpty(prefix))
                {
                    return " " + name + "=\"" + value + "\"";
                }

                return " " + prefix + ":" + name + "=\"" + value + "\"";
            }
            #endregion //GetWriterAttribute

            #region LoadObjectElementName

            /// <summary>
            /// Computed on first use by WriteObjectReference and cached for the rest of the
            /// document.
            /// </summary>
            private void LoadObjectElementName()
            {
                string formatPrefix = GetFormatPrefix();
                _objectElementName = string.IsNullOrEmpty(formatPrefix) ? "Object" : formatPrefix + ":Object";
            }
            #endregion // LoadObjectElementName

            #region ShouldWriteObjectAsReference

            /// <summary>
            /// Collections and NoValue are always written inline. Otherwise an object becomes a
            /// reference when the custom writer asks for it, when it was already written in this
            /// document, when the settings' predicate says so, or when any external document
            /// contains it.
            /// </summary>
            private bool ShouldWriteObjectAsReference(DataObject obj)
            {
                if (obj is IDataCollection || obj == DataBindingSerializedValue.NoValue)
                    return false;

                if ((_settings.CustomWriter != null && _settings.CustomWriter.ShouldWriteAsReference(obj)) ||
                    _writtenObjects.ContainsKey(obj))
                    return true;

                if (_settings.WriteAsReference != null &&
                    _settings.WriteAsReference(obj))
                    return true;

                // if this document is embedded in another document and that other document contains the 
                // object we should just write it as a reference.
                if (_settings.ExternalDocuments != null)
                {
                    for (int i = 0; i < _settings.ExternalDocuments.Length; i++)
                    {
                        if (_settings.ExternalDocuments[i].Contains(obj))
                            return true;
                    }
                }

                return false;
            }
            #endregion // ShouldWriteObjectAsReference

            #region WriteArray

            /// <summary>
            /// Each element goes through WriteItem, so a null element throws and non-DataObject
            /// elements need a serializer.
            /// </summary>
            private void WriteArray(Array array, DataType ownerDataType, DataProperty property)
            {
                
                foreach (var item in array)
                {
                    WriteItem(item, ownerDataType, property);
                }
            }
            #endregion // WriteArray

            #region WriteAttributeValue

            /// <summary>
            /// Writes one attribute. Null strings throw; other nulls become "#null" in ModelsXml or
            /// "{x:Null}" in XAML, using whatever prefix the XAML namespace gets. NoValue, and
            /// collections whose items have no serializer, write no value so only the binding
            /// remains. Other values are serialized, with collections comma-joined.
            /// </summary>
            private void WriteAttributeValue(DataProperty property, object value, DataType ownerDataType, DataType objDataType, string bindingExpression)
            {
                string propName = GetPropertyReference(true, property, ownerDataType, objDataType);

                DataType propertyValueType = GetPropertyValueType(property, value);

                string serializedValue;

                if (value == null)
                {
                    if (propertyValueType == DataBuiltInTypes.String)
                    {
                        throw new ArgumentException(SR.NullValueFoundStringPropertiesCannotBeNull(property.Name, property.OwnerDataType.FullName));
                    }
                    else if (IsModelsFormat())
                    {
                        serializedValue = "#null";
                    }
                    else
                    {
                        // Looking the XAML namespace up here also registers it, so its prefix is
                        // declared on the root element.
                        string nullPrefix = _nsTable.GetPrefix("http://schemas.microsoft.com/winfx/2006/xaml");
                        serializedValue = "{" + nullPrefix + ":Null}";
                    }
                }
                else if (value == DataBindingSerializedValue.NoValue || 
                    (propertyValueType.IsCollection && propertyValueType.ItemType.Serializer == null))
                {
                    serializedValue = null;
                }
                else
                {
                    serializedValue = propertyValueType.IsCollection
                        ? Serialize((IDataCollection)value, propertyValueType.ItemType)
                        : Serialize(propertyValueType, value);

                    if (serializedValue.Length > 0)
                    {
                        // A leading '#' or '{' would read as a keyword or markup extension, so it
                        // is escaped: "#red" becomes "##red" in ModelsXml and "{a}" becomes
                        // "{}{a}" in XAML.
                        if (IsModelsFormat() && serializedValue[0] == '#')
                        {
                            serializedValue = "#" + serializedValue;
                        }
                        else if (IsXamlFormat() && serializedValue[0] == '{')
                        {
                            serializedValue = "{}" + serializedValue;
                        }
                    }
                }

                WriteXmlAttributeValue(propName, serializedValue, bindingExpression);
            }
            #endregion // WriteAttributeValue

            #region WriteAttributes

            // Write attributes
            //
            private void WriteAttributes(DataPropertyValueCollection values, DataType ownerDataType, DataType objDataType, DataProperty contentProperty, int offset)
            {
                // Writes every value that fits in an attribute while the start tag is still open
                // and resets each one written here. Non-persistent values are reset too, and the
                // remaining values are then handled by WriteChildElements.
                for (int i = 0; i < values.Count; i++)
                {
                    if (!values[i].Property.IsPersistent)
                    {
                        values.Reset(i);
                        continue;
                    }

                    if (values[i].Property != contentProperty)
                    {
                        var value = values[i].Value;
                        string bindingExpression = this.ExtractBindingExpression(ref value);

                        DataObject obj = value as DataObject;

                        // An object that should be a reference always becomes a reference
                        // attribute, whatever its type.
                        if (obj != null && this.ShouldWriteObjectAsReference(obj))
                        {
                            string attrName = GetPropertyReference(true, values[i].Property, ownerDataType, objDataType);
                            WriteObjectReference(attrName, null, obj, bindingExpression);
                            values.Reset(i);
                        }
                        else if (CanBeSerializedInAttribute(values[i].Property, value, bindingExpression))
                        {
                            // special case for extension property 'uuid'
                            if (values[i].Property == DataId.UuidExtensionProperty)
                            {
                                // The uuid is never a normal attribute: it is inserted at the
                                // object's start offset as a Uid, the same place a later reference
                                // would put it, and it is dropped when ids are excluded.
                                if (_settings.IncludeId)
                                {
                                    this.InsertObjectId(offset, values[i].Value.ToString());
                                }
                            }
                            else
                            {
                                WriteAttributeValue(values[i].Property, value, ownerDataType, objDataType, bindingExpression);
                            }

                            values.Reset(i);
                        }
                    }
                }
            }
            #endregion // WriteAttributes

            #region ExtractBindingExpression
            /// <summary>
            /// Only active when bindings are written (ModelsXml with a bindings serializer). It
            /// unwraps a binding wrapper in place and returns its expression; otherwise the wrapper
            /// is left as the value and null is returned.
            /// </summary>
            private string ExtractBindingExpression(ref object value)
            {
                if (this.WriteBindings())
                {
                    DataBindingSerializedValue bindingValue = value as DataBindingSerializedValue;
                    if (bindingValue != null)
                    {
                        value = bindingValue.Value;
                        return bindingValue.BindingExpression;
                    }
                }

                return null;
            }
            #endregion // ExtractBindingExpression

            #region WriteChildElements

            //Write child elements
            //
            private void WriteChildElements(DataObject obj,
                DataPropertyValueCollection values,
                DataType ownerDataType, 
                DataType objDataType,
                DataProperty contentProperty)
            {
                // Writes, as property elements, the values that WriteAttributes did not reset,
                // skipping the content property and non-persistent properties.
                for (int i = 0; i < values.Count; i++)
                {
                    if (values[i].Property == null || !values[i].Property.IsPersistent || values[i].Property == contentProperty)
                        continue;

                    var value = values[i].Value;
                    // The type is taken before unwrapping because GetPropertyValueType unwraps
                    // binding values itself.
                    var propertyType = GetPropertyValueType(values[i].Property, value);
                    string bindingExpression = this.ExtractBindingExpression(ref value);

                    DataObject dataObj = value as DataObject;
                    // An empty collection with no persistent extension properties whose default
                    // value is null produces no element at all.
                    if (propertyType.IsCollection && values[i].Property.GetDefaultValue(obj) == null)
                    {
                        // Dont write out default nodes.
                        //
                        IDataCollection dataCollection = dataObj as IDataCollection;
                        if (dataCollection != null && dataCollection.Count == 0
                            && dataObj.CountExtensionProperty(this.IgnoreExtensionProperty) == 0)
                        {
                            continue;
                        }
                    }

                    bool refWritten = dataObj != null &&
                         ShouldWriteObjectAsReference(dataObj);

                    if (refWritten)
                    {
                        WritePropertyInElementAsRef(values[i].Property, dataObj, ownerDataType, objDataType, bindingExpression);
                    }
                    else
                    {
                        WritePropertyInElement(values[i].Property, value, ownerDataType, objDataType, bindingExpression);
                    }
                }
            }
            #endregion //WriteChildElements

            #region WriteCollection

            /// <summary>
            /// Items are read by index in collection order, with the same null and serializer rules
            /// as WriteItem.
            /// </summary>
            private void WriteCollection(IDataCollection collection, DataType ownerDataType, DataProperty property)
            {
                for (int index = 0; index < collection.Count; index++)
                {
                    object item = collection[index];
                    WriteItem(item, ownerDataType, property);
                }
            }
            #endregion // WriteCollection

            #region WriteContent

            private void WriteContent(DataProperty contentValueProperty, object contentValue, string contentStringValue, bool contentPreserveSpaces, DataType objDataType)
            {
                // Passing isContent makes WritePropertyValue reuse the text and space flag
                // prepared by GetContentValue instead of serializing again.
                WritePropertyValue(contentValueProperty, contentValue, objDataType, true, contentStringValue, contentPreserveSpaces);
            }
            #endregion // WriteContent

            #region WriteEndObject

            private void WriteEndObject(string elementName)
            {
                WriteXmlEndElement(elementName);
            }
            #endregion // WriteEndObject

            #region WriteIndentation

            /// <summary>
            /// Four spaces per open element; nothing is written when indentation is off.
            /// </summary>
            private void WriteIndentation()
            {
                if (_settings.Indented)
                {
                    for (int i = 0; i < _depth; i++)
                    {
                        _output.Append("    ");
                    }
                }
            }
            #endregion // WriteIndentation

            #region WriteItem

            /// <summary>
            /// DataObjects get a full element. Null items throw a DataException that names the
            /// property when one is given. Any other value needs a catalog type with a serializer
            /// and is written as an element holding its text, for example a value whose type has
            /// prefix "m" becomes &lt;m:Type&gt;text&lt;/m:Type&gt;.
            /// </summary>
            private void WriteItem(object item, DataType ownerDataType, DataProperty property)
            {
                DataObject obj = item as DataObject;
                if (obj != null)
                {
                    WriteObject(obj, ownerDataType, true);
                    return;
                }

                if (item == null)
                {
                    if (property == null)
                    {
                        throw new DataException(string.Format(CultureInfo.InvariantCulture, SR.CollectionWithNullValuesNotSupported));
                    }
                    else
                    {
                        throw new DataException(SR.CollectionWithNullValuesNotSupportedInProperty(property.Name));
                    }
                }

                DataType type = DataTypeCatalog.GetDataType(item.GetType(), false);
                if (type == null || type.Serializer == null)
                {
                    throw new DataException(SR.NonDataObjectsMustProvideASerializer(item.GetType().FullName, typeof(DataObject).Name));
                }

                WriteObjectWithSerializer(item, type);
            }
            #endregion // WriteItem

            #region WriteObjectReference

            // In this case we are writing object references in the export data 
            // (without a uuid) and when that content is imported we 
            // are creating duplicate objects because we are using a reference resolver with
            // each string so we have to ensure that the same key is always generated for the
            // same instance in the export.
            //
            private string GetLocalId(DataObject obj, out bool newId)
            {
                // Local ids are unique per Writer only: the first object referenced gets "$1", the
                // next "$2", and the same instance always gets the same id, so import does not
                // create duplicates.
                if (_localReferences == null)
                    _localReferences = new Dictionary<DataObject, int>();

                string refStr;

                int localRefId;
                if (_localReferences.TryGetValue(obj, out localRefId))
                {
                    newId = false;
                    refStr = localRefId.ToString(CultureInfo.InvariantCulture);
                }
                else
                {
                    newId = true;
                    _lastReferenceId++;
                    refStr = _lastReferenceId.ToString(CultureInfo.InvariantCulture);

                    _localReferences[obj] = _lastReferenceId;
                }

                return "$" + refStr;
            }

            /// <summary>
            /// Writes a reference using either the object's uuid (when ids are included) or a local
            /// "$n" id. If the id is new and the object was already written here, its Uid is
            /// inserted into that earlier start tag so a reader can resolve the reference. There
            /// are three forms: an attribute ("#$3" in ModelsXml, "{Reference $3}" in XAML), a
            /// property element carrying a Ref attribute, or a bare Object element with Ref.
            /// </summary>
            private void WriteObjectReference(string attributeName, string propertyElement, DataObject obj, string bindingExpression)
            {
                bool newId;
                string refStr;
                if (_settings.IncludeId)
                    refStr = DataId.GenerateUuid(obj, out newId).ToString();
                else
                    refStr = this.GetLocalId(obj, out newId);

                if (newId)
                {
                    WrittenObjectData objData;
                    // Objects found only in external documents or chosen by the custom writer were
                    // never written here, so no Uid is inserted for them.
                    if (_writtenObjects.TryGetValue(obj, out objData))
                    {
                        InsertObjectId(objData.Offset, refStr);
                    }
                }

                if (attributeName != null)
                {
                    string refValue;
                    if (this.IsModelsFormat())
                    {
                        refValue = "#" + refStr;
                    }
                    else
                    {
                        refValue = "{Reference " + refStr + "}";
                    }

                    WriteXmlAttributeValue(attributeName, refValue, bindingExpression);
                }
                else if (propertyElement != null)
                {
                    WriteXmlStartElement(propertyElement, bindingExpression);

                    string formatPrefix = GetFormatPrefix();
                    if (string.IsNullOrEmpty(formatPrefix))
                    {
                        WriteXmlAttributeValue("Ref", refStr, null);
                    }
                    else
                    {
                        WriteXmlAttributeValue(formatPrefix + ":Ref", refStr, null);
                    }
                    WriteXmlEndElement(propertyElement);
                }
                else
                {
                    if (_objectElementName == null)
                        LoadObjectElementName();

                    WriteXmlStartElement(_objectElementName, bindingExpression);
                    WriteXmlAttributeValue("Ref", refStr, null);
                    WriteXmlEndElement(_objectElementName);
                }

                // The listener is told about every reference written, whichever of the three forms
                // was used.
                IDataReferenceListener listener = _settings.ReferenceListener;
                if (listener != null)
                {
                    listener.OnReferenceWritten(obj);
                }
            }
            #endregion //WriteObjectReference

            #region WriteObjectWithSerializer

            private void WriteObjectWithSerializer(object obj, DataType type)
            {
                string elementName = WriteStartObject(type);

                string serializedValue = Serialize(type, obj);
                bool xmlSpacePreserve = CheckNeedXmlSpacePreserve(serializedValue);
                // xml:space goes onto the start tag, which is still open at this point.
                if (xmlSpacePreserve)
                {
                    WriteXmlSpacePreserve();
                }

                WriteXmlElementValue(serializedValue, xmlSpacePreserve);
                WriteEndObject(elementName);
            }
            #endregion // WriteObjectWithSerializer

            #region WritePropertyInElement

            /// <summary>
            /// Opens a property element, writes the value into it and closes it; an empty object
            /// value ends up as a self-closing tag.
            /// </summary>
            private void WritePropertyInElement(DataProperty property, object value, DataType ownerDataType, DataType objDataType, string bindingExpression)
            {
                string elementName = GetPropertyReference(false, property, ownerDataType, objDataType);
                WriteXmlStartElement(elementName, bindingExpression);
                WritePropertyValue(property, value, objDataType, false, null, false);
                WriteXmlEndElement(elementName);
            }
            #endregion // WritePropertyInElement

            #region WritePropertyInElementAsRef

            private void WritePropertyInElementAsRef(DataProperty property, DataObject obj, DataType ownerDataType, DataType objDataType, string bindingExpression)
            {
                string elementName = GetPropertyReference(false, property, ownerDataType, objDataType);
                
                WriteObjectReference(null, elementName, obj, bindingExpression);
            }
            #endregion //WritePropertyInElementAsRef

            #region WritePropertyValue

            /// <summary>
            /// Arrays write each item as an element. Non-DataObject values, and content with
            /// prepared text, are written as element text with xml:space when needed. DataObjects
            /// are written as nested objects: in ModelsXml a non-content value whose type equals
            /// the declared property type has no type element, so its attributes land on the
            /// property element (for example &lt;Border Width="2" /&gt;), and collections likewise
            /// list their items directly.
            /// </summary>
            private void WritePropertyValue(DataProperty property, 
                object value, 
                DataType objDataType, 
                bool isContent, 
                string contentStringValue,
                bool contentPreserveSpaces)
            {
                DataType type = GetPropertyValueType(property, value);

                if (type.IsArray)
                {
                    WriteArray((Array)value, objDataType, property);
                }
                else
                {
                    DataObject dataObj = value as DataObject;
                    if (dataObj == null || contentStringValue != null)
                    {
                        string serializedValue;

                        if (contentStringValue == null)
                        {
                            if (type.Serializer == null)
                            {
                                throw new DataException(SR.NonDataObjectsMustProvideASerializer(type.FullName, typeof(DataObject).Name));
                            }

                            serializedValue = Serialize(type, value);
                        }
                        else
                        {
                            serializedValue = contentStringValue;
                        }

                        bool preserveSpaces;
                        if (!isContent)
                        {
                            preserveSpaces = CheckNeedXmlSpacePreserve(serializedValue);
                            if (preserveSpaces)
                            {
                                WriteXmlSpacePreserve();
                            }
                        }
                        else
                        {
                            // For content, xml:space was already written by WritePropertyValues,
                            // so only the flag is passed on.
                            preserveSpaces = contentPreserveSpaces;
                        }

                        WriteXmlElementValue(serializedValue, preserveSpaces);
                    }
                    else
                    {
                        bool elementName = true;

                        if (!isContent && IsModelsFormat())
                        {
                            if (dataObj.GetDataType() == property.Type)
                                elementName = false;
                        }
                        else if (type.IsCollection)
                        {
                            elementName = false;
                        }

                        // collections should reference the objects in their collections whose property types are '*' since the
                        // type there is always what is specfied by the collection itself, so we need to pass the correct data
                        // type not the inherited one as would be the rule for property value types
                        WriteObject(dataObj, objDataType, elementName);
                    }
                }
            }
            #endregion // WritePropertyValue

            #region WritePropertyValues

            /// <summary>
            /// Order matters: decide the content property, write attributes and then xml:space
            /// while the start tag is open, then write child elements, and finally write the
            /// content, so inline content always follows the property elements.
            /// </summary>
            private void WritePropertyValues(DataObject obj, DataType ownerDataType, int offset)
            {
                DataType objDataType = obj.GetDataType();

                SerializationMetadata metadata = objDataType.GetMetadata<SerializationMetadata>(true);

                DataPropertyValueCollection values = this.GetObjectValues(obj);

                DataProperty contentProperty;
                DataProperty contentValueProperty;
                object contentValue;
                string contentStringValue;
                bool contentPreserveSpaces;
                GetContentValue(values, metadata, out contentProperty, out contentValueProperty, out contentValue, out contentStringValue, out contentPreserveSpaces);

                WriteAttributes(values, ownerDataType, objDataType, contentProperty, offset);

                // Must precede WriteChildElements, because the first child element closes the
                // start tag.
                if (contentPreserveSpaces)
                    WriteXmlSpacePreserve();

                WriteChildElements(obj, values, ownerDataType, objDataType, contentProperty);

                if (contentProperty != null)
                {
                    WriteContent(contentValueProperty, contentValue, contentStringValue, contentPreserveSpaces, objDataType);
                }
            }

            /// <summary>
            /// Collects the values to persist and removes those equal to their defaults. It then
            /// lets the custom writer adjust them, adds binding values when bindings are written,
            /// and sorts; sorting last puts the added values in persistence order too.
            /// </summary>
            private DataPropertyValueCollection GetObjectValues(DataObject obj)
            {
                // Don't clear ids when writing xaml with generated ids.
                DataPropertyValueCollectionWriter writer = new DataPropertyValueCollectionWriter(this.IsXamlFormat() && _settings.GenerateId);

                // Get serializable property values
                DataSerializer.Write(writer, obj);

                // Remove values matching default value
                writer.RemoveDefaultValues(obj);

                if (_settings.CustomWriter != null)
                    _settings.CustomWriter.PrepareValuesToWrite(obj, writer.Values);

                DataPropertyValueCollection values = writer.Values;

                // Get bindings
                if (this.WriteBindings())
                {
                    _settings.BindingsSerializer.LoadBindingsToWrite(obj, values);
                }

                // Sort then by the persistent order
                values.Sort(PersistenceComparer.Instance);

                return values;
            }
            #endregion // GetObjectValues

            #region WriteStartObject

            /// <summary>
            /// Opens "prefix:Name" (or just Name in the default namespace) and adds a TypeArguments
            /// attribute for generic types.
            /// </summary>
            private string WriteStartObject(DataType type)
            {
                string prefix = _nsTable.GetPrefix(type);
                string elementName = string.IsNullOrEmpty(prefix) ? type.Name : prefix + ":" + type.Name;
                WriteXmlStartElement(elementName, null);
                if (type.TypeArguments.Length > 0)
                {
                    WriteXmlTypeArgumentsAttribute(type.TypeArguments);
                }

                return elementName;
            }
            #endregion // WriteStartObject

            #region WriteXmlAttributeValue

            /// <summary>
            /// Appends name="value" to the open start tag. When bindings are written, a binding
            /// expression follows the encoded value in braces; in ModelsXml an empty value with
            /// binding "Path=X" becomes "{}{Path=X}". Without a binding, a value ending in '}' gets
            /// a trailing "{}", so "a}" becomes "a}{}".
            /// </summary>
            private void WriteXmlAttributeValue(string name, string value, string bindingExpression)
            {
                _output.Append(" ");
                _output.Append(name);
                _output.Append("=\"");

                if (this.WriteBindings() == false)
                {
                    XmlUtility.XmlEncodeAttribute(value, _output);
                }
                else
                {
                    if (value != null)
                    {
                        XmlUtility.XmlEncodeAttribute(value, _output);
                    }

                    if (bindingExpression != null)
                    {
                        // if the value is empty and we are going to append a binding.
                        // we need to disambiguate the trailing brace from the milkup extension
                        // syntax.
                        
                        if(value != null && value.Length == 0)
                        {
                            if(this.IsModelsFormat())
                            {
                                _output.Append("{}");
                            }
                            else if(this.IsXamlFormat())
                            {
                                _output.Append("#empty");
                            }
                        }

                        _output.Append('{');
                        XmlUtility.XmlEncodeAttributeNoBraces(bindingExpression, _output);
                        _output.Append('}');
                    }
                    else if(!string.IsNullOrEmpty(value))
                    {
                        // a value ending with a brace could be taken for a markup extension, so add
                        // the empty markup extension to let the parser know that it is a text value
                        if(value[value.Length - 1] == '}')
                        {
                            _output.Append("{}");
                        }
                    }
                }

                _output.Append("\"");
            }
            #endregion //WriteXmlAttributeValue

            #region WriteXmlElementValue

            /// <summary>
            /// Text written into a still-open tag closes it with '&gt;' and stays on the same line,
            /// and the end tag follows with no indentation. With preserved spaces, trailing
            /// whitespace already in the output (indentation or a newline) is removed so it does
            /// not become part of the preserved text.
            /// </summary>
            private void WriteXmlElementValue(string value, bool preserveSpaces)
            {
                if (_state == State.StartElement)
                {
                    _output.Append(">");
                    _state = State.ContentOnlyValue;
                }
                else if (!preserveSpaces)
                    WriteIndentation();

                if (preserveSpaces)
                {
                    while (_output.Length > 0)
                    {
                        if (!char.IsWhiteSpace(_output[_output.Length - 1]))
                            break;

                        _output.Length--;
                    }
                }

                XmlUtility.XmlEncodeElement(value, _output);

                if (_state != State.ContentOnlyValue)
                {
                    if (_settings.Indented && preserveSpaces == false)
                        _output.AppendLine();
                }
            }
            #endregion // WriteXmlElementValue

            #region WriteXmlEndElement
            
            /// <summary>
            /// An element that received nothing after its start tag is closed as " /&gt;".
            /// Otherwise an end tag is written, indented unless it directly follows inline text.
            /// Either way the parent is then in the Content state.
            /// </summary>
            private void WriteXmlEndElement(string name)
            {
                _depth--;
                if (_state == State.StartElement)
                {
                    _output.Append(" />");
                    if (_settings.Indented)
                        _output.AppendLine();
                }
                else
                {
                    if (_state != State.ContentOnlyValue)
                    {
                        WriteIndentation();
                    }
                    _output.Append("</");
                    _output.Append(name);
                    _output.Append(">");
                    if (_settings.Indented)
                        _output.AppendLine();
                }
                _state = State.Content;
            }
            #endregion // WriteXmlEndElement

            #region WriteXmlSpacePreserve

            private void WriteXmlSpacePreserve()
            {
                WriteXmlAttributeValue("xml:space", "preserve", null);
            }
            #endregion // WriteXmlSpacePreserve

            #region WriteXmlStartElement
            
            /// <summary>
            /// Closes the parent's open start tag before opening a new one. The first element ever
            /// started records the position just after its name, which is where namespace
            /// declarations are inserted, so they always land on the root element.
            /// </summary>
            private void WriteXmlStartElement(string name, string bindingExpression)
            {
                if (_state == State.StartElement)
                {
                    _output.Append(">");
                    if (_settings.Indented)
                        _output.AppendLine();
                }

                WriteIndentation();

                _output.Append('<');
                _output.Append(name);

                _state = State.StartElement;
                _depth++;
                if (_nsDefinitions == -1)
                {
                    _nsDefinitions = _output.Length;
                }

                if (bindingExpression != null)
                {
                    string prefix = GetFormatPrefix();
                    // The binding becomes a Bind attribute in the format namespace on the new
                    // element.
                    WriteXmlAttributeValue(prefix + ":Bind", bindingExpression, null);
                }
            }
            #endregion // WriteXmlStartElement

            #region WriteXmlTypeArgumentsAttribute

            /// <summary>
            /// Writes a comma-separated list of prefixed argument names, for example m:Shape,Point;
            /// unlike GetQualifiedTypeName, arguments of the arguments are not written.
            /// </summary>
            private void WriteXmlTypeArgumentsAttribute(DataType[] typeArguments)
            {
                StringBuilder args = new StringBuilder();
                for (int i = 0; i < typeArguments.Length; i++)
                {
                    DataType arg = typeArguments[i];

                    if (i != 0)
                    {
                        args.Append(",");
                    }

                    string prefix = _nsTable.GetPrefix(arg);
                    if (!string.IsNullOrEmpty(prefix))
                    {
                        args.Append(prefix);
                        args.Append(':');
                    }

                    args.Append(arg.Name);
                }

                string argsString = args.ToString();

                string formatPrefix = GetFormatPrefix();
                WriteXmlAttributeValue(formatPrefix + ":TypeArguments", argsString, null);
            }
            #endregion // WriteXmlTypeArgumentsAttribute

            #region WriteBindings

            /// <summary>
            /// Bindings are only written in ModelsXml and only when a bindings serializer is
            /// configured.
            /// </summary>
            private bool WriteBindings()
            {
                return _settings.BindingsSerializer != null && IsModelsFormat();
            }
            #endregion // WriteBindings

            #region Serialize

            private string Serialize(DataType type, object value)
            {
                // Properties of type object should be serialized with their own serializer
                // if they are primitive types
                if (type == DataBuiltInTypes.Object)
                {
                    // A value of a declared Object property uses its run-time type's serializer
                    // when the catalog has one; otherwise the declared type's serializer is used.
                    DataType valueType = DataTypeCatalog.GetDataType(value.GetType(), false);
                    if (valueType != null && valueType.Serializer != null)
                    {
                        return valueType.Serializer.ObjectToString(valueType, value, this);
                    }
                }

                return type.Serializer.ObjectToString(type, value, this);
            }

            private string Serialize(IDataCollection collection, DataType itemType)
            {
                // A null or empty collection gives an empty attribute value.
                if (collection == null || collection.Count == 0)
                {
                    return string.Empty;
                }

                StringBuilder buffer = new StringBuilder();
                for (int i = 0; i < collection.Count; i++)
                {
                    if (i != 0)
                    {
                        buffer.Append(',');
                    }

                    // Each item is escaped before joining, so ["a,b","c"] becomes a\,b,c and the
                    // split back into items stays unambiguous.
                    buffer.Append(Escape(this.Serialize(itemType, collection[i])));
                }

                return buffer.ToString();
            }
            #endregion // Serialize
            #endregion // Private methods

            #region Fields

            private readonly NamespaceTable _nsTable;
            private readonly StringBuilder _output;
            private readonly DataXmlWriterSettings _settings;
            private readonly DataObject _arguments;
            /// <summary>
            /// Every object written inline, with its start offset; used to turn repeated objects
            /// into references and to place their Uid later.
            /// </summary>
            private readonly Dictionary<DataObject, WrittenObjectData> _writtenObjects;
            private int _depth;
            /// <summary>
            /// Position right after the root element name, or -1 until the first element is
            /// started; namespace declarations are inserted here at the end.
            /// </summary>
            private int _nsDefinitions;
            private string _objectElementName;
            /// <summary>
            /// Total length of every Uid inserted so far, subtracted from output length to get
            /// source coordinates.
            /// </summary>
            private int _offsetShiftSum;
            /// <summary>
            /// Shifts sorted by SourceOffset; created on the first Uid insertion.
            /// </summary>
            private List<OffsetShift> _offsetShifts;
            private State _state;
            /// <summary>
            /// Local "$n" ids per object, used only when ids are excluded; created lazily.
            /// </summary>
            private Dictionary<DataObject, int> _localReferences;
            /// <summary>
            /// Last local id handed out; starts at zero, so the first id is 1.
            /// </summary>
            private int _lastReferenceId;
            #endregion // Fields
        }
        #endregion // Writer class
    }
}
