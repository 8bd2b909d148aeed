/*
 * Deserializes DataObject graphs from XML in either the XAML or the ModelsXml dialect, chosen from
 * settings and possibly overridden by the document's version info. Load, LoadFromString,
 * LoadObjectsFromString, Update and UpdateFromString all end in a nested Reader that walks a
 * fragment-level XmlReader. The Reader maps elements to data types, and maps attributes and dotted
 * elements to properties. It resolves Uid and Ref cross-references through local ids, Guids, a
 * reference collector or external documents. Each object read is bracketed by BeginRead and
 * EndRead calls on the optional custom reader and bindings serializer. In update mode the Reader
 * reuses existing nested objects and collection items, records which properties it read, and
 * resets the rest to their defaults.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using Infragistics.Models.Data.Serialization.Migration;

namespace Infragistics.Models.Data.Serialization
{
    /// <summary>
    /// Defines the behavior of the data XML reader.
    /// </summary>
    public static class DataXmlReader
    {
        /// <summary>
        /// Substituted whenever a caller passes null settings, so every such call shares this one
        /// instance.
        /// </summary>
        private static readonly DataXmlReaderSettings _DefaultSettings = new DataXmlReaderSettings();

        /// <summary>
        /// Reads a data XML document from file.
        /// </summary>
        /// <typeparam name="T">Type of data object being read.</typeparam>
        /// <param name="fileName">Name of the file to read.</param>
        /// <param name="settings">Reader settings. If set to <see langword="null"/> default settings are used.</param>
        /// <param name="arguments">Arguments for deserialization.</param>
        /// <returns>Data object deserialized from file.</returns>
        public static T Load<T>(string fileName, DataXmlReaderSettings settings = null, DataObject arguments = null) where T : class
        {
            // The StreamReader is disposed when the using block ends, after the nested Load has
            // returned a fully built object.
            using ( var input = new StreamReader(fileName) )
            {
                return Load<T>(input, settings, arguments);
            }
        }

        /// <summary>
        /// Reads a data XML document from text input.
        /// </summary>
        /// <typeparam name="T">Type of data object being read.</typeparam>
        /// <param name="input">Text input to read from.</param>
        /// <param name="settings">Reader settings. If set to <see langword="null"/> default settings are used.</param>
        /// <param name="arguments">Arguments for deserialization.</param>
        /// <returns>Data object deserialized from XML.</returns>
        public static T Load<T>(TextReader input, DataXmlReaderSettings settings = null, DataObject arguments = null) where T : class
        {
            // default(T) is null for the class-constrained T, so LoadInternal gets no object to
            // update and the Reader runs in create mode.
            return LoadInternal(default(T), input, settings, arguments);
        }

        /// <summary>
        /// Reads a data XML document from string.
        /// </summary>
        /// <typeparam name="T">Type of data object being read.</typeparam>
        /// <param name="content">A string with XML content.</param>
        /// <param name="settings">Reader settings. If set to <see langword="null"/> default settings are used.</param>
        /// <param name="arguments">Arguments for deserialization.</param>
        /// <returns>Data object deserialized from XML.</returns>
        public static T LoadFromString<T>(string content, DataXmlReaderSettings settings = null, DataObject arguments = null) where T : class
        {
            // A null content makes the StringReader constructor throw ArgumentNullException.
            using ( var input = new StringReader(content) )
            {
                return Load<T>(input, settings, arguments);
            }
        }

        /// <summary>
        /// Reads data objects of the specified type from a XML document from <see cref="string" />.
        /// </summary>
        /// <typeparam name="T">Type of data object being read.</typeparam>
        /// <param name="content">A string with XML content.</param>
        /// <param name="settings">Reader settings. If set to <see langword="null"/> default settings are used.</param>
        /// <param name="arguments">Arguments for deserialization.</param>
        /// <returns>Enumeration of data objects deserialized from XML.</returns>
        public static IEnumerable<T> LoadObjectsFromString<T>(string content, DataXmlReaderSettings settings = null, DataObject arguments = null) where T : class
        {
            // Null or empty input gives an empty sequence instead of an exception. Because this is
            // an iterator, nothing below runs until enumeration starts, and the reader stays open
            // between items.
            if ( string.IsNullOrEmpty(content) )
            {
                yield break;
            }
            using ( var input = new StringReader(content) )
            {
                if ( settings == null )
                {
                    settings = _DefaultSettings;
                }
                // One Reader serves every top-level object in the fragment, so Uid and local-id
                // registrations from earlier objects stay resolvable by later ones; false selects
                // create mode.
                using ( var reader = new DataXmlReader.Reader(input, settings, false, arguments) )
                {
                    while ( true )
                    {
                        // Each object is bracketed by BeginRead and EndRead. The last attempt,
                        // which finds no element, still gets a BeginRead, and the EndRead with
                        // default(T) below closes it.
                        NotifyBeginRead(settings);
                        object o;
                        if ( !reader.ReadObject(null, out o) )
                        {
                            NotifyEndRead(settings, default(T));
                            break;
                        }
                        // A read object that is not a T is rejected with both type names in the
                        // message.
                        T obj = o as T;
                        if ( obj == null )
                        {
                            throw new ArgumentException(SR.InvalidReadObjectType(o.GetType().FullName, typeof(T).FullName));
                        }
                        NotifyEndRead(settings, obj);
                        yield return obj;
                    }
                }
            }
        }

        /// <summary>
        /// Reads additional data XML document from a string and updates existing objects by the additional information.
        /// </summary>
        /// <typeparam name="T">Type of <see cref="DataObject"/>.</typeparam>
        /// <param name="obj">Instance of <see cref="DataObject"/> to update.</param>
        /// <param name="content">A string with XML content.</param>
        /// <param name="settings">Reader settings. If set to <see langword="null"/> default settings are used.</param>
        /// <param name="arguments">Arguments for deserialization.</param>
        public static void UpdateFromString<T>(T obj, string content, DataXmlReaderSettings settings = null, DataObject arguments = null) where T : DataObject
        {
            using ( var input = new StringReader(content) )
            {
                Update(obj, input, settings, arguments);
            }
        }

        /// <summary>
        /// Reads additional data XML document from a text reader and updates existing objects by the additional information.
        /// </summary>
        /// <typeparam name="T">Type of <see cref="DataObject"/>.</typeparam>
        /// <param name="obj">Instance of <see cref="DataObject"/> to update.</param>
        /// <param name="input">Text input to read from.</param>
        /// <param name="settings">Reader settings. If set to <see langword="null"/> default settings are used.</param>
        /// <param name="arguments">Arguments for deserialization.</param>
        public static void Update<T>(T obj, TextReader input, DataXmlReaderSettings settings = null, DataObject arguments = null) where T : DataObject
        {
            // A non-null obj turns on update mode: existing nested objects and collection items
            // are reused, and properties absent from the XML are reset to defaults.
            LoadInternal(obj, input, settings, arguments);
        }

        private static T LoadInternal<T>(T objectToUpdate, TextReader input, DataXmlReaderSettings settings, DataObject arguments) where T : class
        {
            // Fragment conformance accepts more than one top-level element; the Reader's
            // TextReader constructor builds its XmlReader the same way.
            return LoadInternal(objectToUpdate, XmlReader.Create(input, new XmlReaderSettings { ConformanceLevel = ConformanceLevel.Fragment }), settings, arguments);
        }

        private static T LoadInternal<T>(T objectToUpdate, XmlReader input, DataXmlReaderSettings settings, DataObject arguments) where T : class
        {
            if ( settings == null )
            {
                settings = _DefaultSettings;
            }
            // objectToUpdate != null is what selects update mode; the Reader constructor has
            // already read version info and root namespace declarations by the time ReadObject
            // runs.
            using ( var reader = new DataXmlReader.Reader(input, settings, objectToUpdate != null, arguments) )
            {
                NotifyBeginRead(settings);
                object obj;
                // Only a DataObject can be updated, so a non-DataObject T reaches ReadObject as
                // null.
                if ( !reader.ReadObject(objectToUpdate as DataObject, out obj) )
                {
                    // False here means the input contained no element at all.
                    throw new ArgumentException(SR.NoObjectToRead);
                }
                T objT;
                // A null result, such as a root Ref that GetReferencedObject cannot resolve, is
                // returned as null instead of being type-checked.
                if ( obj == null )
                {
                    objT = null;
                }
                else
                {
                    objT = obj as T;
                    if ( objT == null )
                    {
                        throw new ArgumentException(SR.InvalidReadObjectType(obj.GetType().FullName, typeof(T).FullName));
                    }
                }
                NotifyEndRead(settings, objT);
                return objT;
            }
        }

        /// <summary>
        /// The custom reader is notified before the bindings serializer, and NotifyEndRead keeps
        /// the same order.
        /// </summary>
        private static void NotifyBeginRead(DataXmlReaderSettings settings)
        {
            if ( settings.CustomReader != null )
            {
                settings.CustomReader.BeginRead();
            }
            if ( settings.BindingsSerializer != null )
            {
                settings.BindingsSerializer.BeginRead();
            }
        }

        /// <summary>
        /// The custom reader receives the finished object, which may be null; the bindings
        /// serializer's EndRead takes no argument.
        /// </summary>
        private static void NotifyEndRead<T>(DataXmlReaderSettings settings, T objT)
        {
            if ( settings.CustomReader != null )
            {
                settings.CustomReader.EndRead(objT);
            }
            if ( settings.BindingsSerializer != null )
            {
                settings.BindingsSerializer.EndRead();
            }
        }

        /// <summary>
        /// A stateful parser for one call or one enumeration. It holds the current XmlReader and
        /// caches the last resolved type. It also keeps Uid and local-id maps, so a Ref can resolve
        /// to an object read earlier in the same document. Disposing it disposes the XmlReader it
        /// holds.
        /// </summary>
        private class Reader : IDisposable, IDataSerializationContext
        {
            /// <summary>
            /// Resolves XML namespace URIs to the data types they contain during type lookup.
            /// </summary>
            private readonly DataXmlNamespaceTable _namespaceTable;
            private readonly DataXmlReaderSettings _settings;
            private readonly DataObject _arguments;
            private readonly bool _updateObject;
            /// <summary>
            /// A flat list of properties read, shared by nested objects. Each object remembers the
            /// list length on entry and trims back to it when done. It is null in create mode, and
            /// other methods use that to detect the mode.
            /// </summary>
            private readonly List<DataProperty> _objectPropertiesRead;
            private readonly NotReadPropertiesResetWriter _notReadPropertiesResetWriter;
            /// <summary>
            /// Maps each namespace URI declared on the root element to its prefix, empty for the
            /// default namespace; only GetPrefix reads it.
            /// </summary>
            private readonly Dictionary<string, string> _prefixByNamespace;
            /// <summary>
            /// Not readonly because MigrateIfRequired can replace it with a migrated reader.
            /// </summary>
            private XmlReader _reader;
            /// <summary>
            /// Starts as the settings default and can be overwritten by the document's version
            /// info.
            /// </summary>
            private DataXmlFormat _format;
            /// <summary>
            /// These three fields form a one-entry cache for GetElementType, keyed by type name,
            /// namespace URI and TypeArguments string.
            /// </summary>
            private DataType _lastType;
            private string _lastTypeNamespaceUri;
            private string _lastTypeTypeArguments;
            /// <summary>
            /// Created on the first Guid Uid. A repeated Uid makes Dictionary.Add throw
            /// ArgumentException.
            /// </summary>
            private Dictionary<Guid, DataObject> _readObjectsById;
            /// <summary>
            /// Holds ids starting with '$', which resolve only within this document.
            /// </summary>
            private Dictionary<string, DataObject> _readObjectsByLocalId;
            /// <summary>
            /// Null when the document carries no version info. A non-null value makes ReadObject
            /// check the root element for migration.
            /// </summary>
            private string _modelVersion;
            private string _modelName;

            /// <summary>
            /// Wraps the text in a fragment-level XmlReader, as LoadInternal does.
            /// </summary>
            public Reader(TextReader input, DataXmlReaderSettings settings, bool updateObject, DataObject arguments)
                : this(XmlReader.Create(input, new XmlReaderSettings { ConformanceLevel = ConformanceLevel.Fragment }), settings, updateObject, arguments)
            {
            }

            public Reader(XmlReader reader, DataXmlReaderSettings settings, bool updateObject, DataObject arguments)
            {
                _reader = reader;
                _settings = settings;
                _arguments = arguments;
                _namespaceTable = new DataXmlNamespaceTable();
                _prefixByNamespace = new Dictionary<string, string>();
                _updateObject = updateObject;
                // Tracking is set up only in update mode, because a freshly created object has
                // nothing to reset.
                if ( updateObject )
                {
                    _objectPropertiesRead = new List<DataProperty>();
                    _notReadPropertiesResetWriter = new NotReadPropertiesResetWriter(_objectPropertiesRead);
                }
                // Version info is read before the xmlns declarations, and both come before any
                // object is read.
                ReadProcessingInstructions();
                ReadPrefixByNamespaceTable();
            }

            private bool IsXamlFormat
            {
                get { return _format == DataXmlFormat.Xaml; }
            }

            private bool IsModelsFormat
            {
                get { return _format == DataXmlFormat.ModelsXml; }
            }

            private string FormatNamespace
            {
                get { return DataXmlConstants.GetFormatNamespace(_format); }
            }

            /// <summary>
            /// Used by the static loaders. A root element that is only a Ref has no property to
            /// receive it, so it is resolved here after the read; if it cannot be resolved, obj
            /// stays null and the result is still true.
            /// </summary>
            public bool ReadObject(DataObject objectToUpdate, out object obj)
            {
                string refId;
                var result = ReadObject(null, objectToUpdate, out obj, out refId);
                if ( result && obj == null && !string.IsNullOrEmpty(refId) )
                {
                    obj = GetReferencedObject(refId);
                }
                return result;
            }

            #region IDisposable implementation
            /// <summary>
            /// Disposes whichever XmlReader _reader holds at that moment, which after a migration
            /// is the migrated reader.
            /// </summary>
            void IDisposable.Dispose()
            {
                var disposable = _reader as IDisposable;
                if ( disposable != null )
                {
                    disposable.Dispose();
                }
            }
            #endregion

            #region IDataSerializationContext implementation
            string IDataSerializationContext.GetQualifiedTypeName(DataType type)
            {
                return GetQualifiedTypeName(type);
            }

            string IDataSerializationContext.GetPrefix(DataType type)
            {
                return GetPrefix(type);
            }

            /// <summary>
            /// Parses a qualified name such as "p:List&lt;q:Item&gt;". The text inside the brackets
            /// ("q:Item") goes to ReadTypeArguments, and "p" is resolved to a URI through the
            /// namespaces in scope at the reader. A name without a colon uses the default
            /// namespace. Generic syntax is recognised only when the name ends with '&gt;' and
            /// '&lt;' is not its last character.
            /// </summary>
            DataType IDataSerializationContext.GetType(string typeName)
            {
                DataType[] typeArguments = DataType.EmptyTypes;
                int genericIndex = typeName.IndexOf('<');
                if ( genericIndex != -1 && genericIndex < typeName.Length - 1 && typeName[typeName.Length - 1] == '>' )
                {
                    var args = typeName.Substring(genericIndex + 1, typeName.Length - genericIndex - 2);
                    typeName = typeName.Substring(0, genericIndex);
                    typeArguments = ReadTypeArguments(args);
                }
                string namespaceUri;
                int colonIndex = typeName.IndexOf(':');
                if ( colonIndex != -1 && colonIndex < typeName.Length - 1 )
                {
                    namespaceUri = _reader.LookupNamespace(typeName.Substring(0, colonIndex));
                    typeName = typeName.Substring(colonIndex + 1);
                }
                else
                {
                    namespaceUri = _reader.LookupNamespace(string.Empty);
                }
                return _namespaceTable.Get(namespaceUri).GetDataType(typeName, typeArguments, true);
            }

            /// <summary>
            /// Returns null when no arguments object was supplied; otherwise it returns the value
            /// of the same property on the arguments object.
            /// </summary>
            object IDataSerializationContext.GetArgument(DataProperty property)
            {
                if ( _arguments == null )
                {
                    return null;
                }
                return property.GetValue(_arguments);
            }
            #endregion

            /// <summary>
            /// The content property comes only from serialization metadata. With
            /// throwExceptionIfNotFound false, a null return lets the caller report the element as
            /// unknown.
            /// </summary>
            private static DataProperty GetContentProperty(DataType type, SerializationMetadata serializationMetadata, bool throwExceptionIfNotFound)
            {
                if ( serializationMetadata != null && serializationMetadata.Content != null )
                {
                    return serializationMetadata.Content;
                }
                if ( throwExceptionIfNotFound )
                {
                    throw new DataException(SR.DataTypeDoesntHaveAContentProperty(type.FullName));
                }
                return null;
            }

            /// <summary>
            /// The settings format is the fallback. ReadVersionInfo may replace it and fills the
            /// model version and name used later by MigrateIfRequired.
            /// </summary>
            private void ReadProcessingInstructions()
            {
                _format = _settings.DefaultFormat;
                DataXmlMigrator.ReadVersionInfo(_reader, out _modelVersion, out _modelName, ref _format);
            }

            /// <summary>
            /// Inserts '\r' before each '\n' that is not already preceded by one, so "a\nb" becomes
            /// "a\r\nb" and "a\r\nb" is unchanged. A string without '\n' is returned as the same
            /// instance.
            /// </summary>
            private static string RestoreNewLines(string value)
            {
                int firstNewLineIndex = -1;
                for ( int index = 0; index < value.Length; index++ )
                {
                    char ch = value[index];
                    if ( ch == '\n' )
                    {
                        firstNewLineIndex = index;
                        break;
                    }
                }
                if ( firstNewLineIndex == -1 )
                {
                    return value;
                }
                // The builder starts with the text before the first newline; the last argument is
                // only a capacity hint.
                var sb = new StringBuilder(value, 0, firstNewLineIndex, value.Length - 1);
                int startIndex = firstNewLineIndex;
                for ( int index = firstNewLineIndex; index < value.Length; index++ )
                {
                    char ch = value[index];
                    if ( ch == '\n' )
                    {
                        if ( index == 0 || value[index - 1] != '\r' )
                        {
                            if ( startIndex < index )
                            {
                                sb.Append(value, startIndex, index - startIndex);
                            }
                            sb.Append('\r');
                            // startIndex stays on the '\n', so that character is copied with the
                            // next chunk, after the inserted '\r'.
                            startIndex = index;
                        }
                    }
                }
                if ( startIndex < value.Length )
                {
                    sb.Append(value, startIndex, value.Length - startIndex);
                }
                return sb.ToString();
            }

            /// <summary>
            /// Drops each backslash and keeps the character after it literally, so a
            /// backslash-comma pair becomes a comma and a doubled backslash becomes one backslash.
            /// A string without a backslash is returned unchanged.
            /// </summary>
            private static string Unescape(string value)
            {
                int firstEscapeCharacterIndex = -1;
                for ( int index = 0; index < value.Length; index++ )
                {
                    char ch = value[index];
                    if ( ch == '\\' )
                    {
                        firstEscapeCharacterIndex = index;
                        break;
                    }
                }
                if ( firstEscapeCharacterIndex == -1 )
                {
                    return value;
                }
                var sb = new StringBuilder(value, 0, firstEscapeCharacterIndex, value.Length - 1);
                int startIndex = firstEscapeCharacterIndex;
                for ( int index = firstEscapeCharacterIndex; index < value.Length; index++ )
                {
                    char ch = value[index];
                    if ( ch == '\\' )
                    {
                        if ( startIndex < index )
                        {
                            sb.Append(value, startIndex, index - startIndex);
                        }
                        // Skips the escaped character so it is never taken as an escape itself; a
                        // lone trailing backslash contributes nothing.
                        index++;
                        startIndex = index;
                    }
                }
                if ( startIndex < value.Length )
                {
                    sb.Append(value, startIndex, value.Length - startIndex);
                }
                return sb.ToString();
            }

            /// <summary>
            /// Splits a trailing {...} binding off an attribute value. For "Hello{Path}" the scan
            /// stops at index 5, the binding is "Path", and value becomes "Hello". The scan stops
            /// at the last '{' not preceded by another '{', so doubled braces inside are left for
            /// RemoveDoubleBraces. A value that was only a binding becomes null, meaning no plain
            /// value is set. An empty binding returns null.
            /// </summary>
            private static string ExtractBindingExpression(ref string value)
            {
                if ( value.Length > 0 && value[value.Length - 1] == '}' )
                {
                    int index = value.Length - 1;
                    while ( index >= 0 )
                    {
                        if ( value[index] == '{' && ( index == 0 || value[index - 1] != '{' ) )
                        {
                            break;
                        }
                        index--;
                    }
                    var binding = XmlUtility.RemoveDoubleBraces(value.Substring(index + 1, value.Length - index - 2));
                    value = value.Substring(0, index);
                    if ( value.Length == 0 )
                    {
                        value = null;
                    }
                    if ( binding.Length != 0 )
                    {
                        return binding;
                    }
                }
                return null;
            }

            /// <summary>
            /// Ids starting with '$' plus at least one more character are document-local. "$a"
            /// qualifies; "$" alone does not, so callers parse it as a Guid.
            /// </summary>
            private static bool IsLocalId(string id)
            {
                return !string.IsNullOrEmpty(id) && id[0] == '$' && id.Length > 1;
            }

            /// <summary>
            /// Only namespaces declared on the root element resolve; any other namespace throws
            /// with its URI.
            /// </summary>
            private string GetPrefix(DataType dataType)
            {
                var xmlNamespace = DataTypeCatalog.GetXmlNamespace(dataType.AssemblyName, dataType.Namespace);
                string prefix;
                if ( _prefixByNamespace.TryGetValue(xmlNamespace, out prefix) )
                {
                    return prefix;
                }
                throw new ArgumentException(SR.XmlNamespaceNotDefinedInCurrentXmlDocument(xmlNamespace));
            }

            /// <summary>
            /// Builds "prefix:Name", or just "Name" for the default namespace, then appends type
            /// arguments recursively, for example "p:Pair&lt;q:A,q:B&gt;".
            /// </summary>
            private string GetQualifiedTypeName(DataType type)
            {
                string s;
                string prefix = GetPrefix(type);
                if ( string.IsNullOrEmpty(prefix) )
                {
                    s = type.Name;
                }
                else
                {
                    s = prefix + ":" + type.Name;
                }
                s += GetTypeArguments(type);
                return s;
            }

            private string GetTypeArguments(DataType type)
            {
                if ( type.TypeArguments.Length > 0 )
                {
                    StringBuilder arguments = new StringBuilder("<");
                    for ( int i = 0; i < type.TypeArguments.Length; i++ )
                    {
                        if ( i != 0 )
                        {
                            arguments.Append(',');
                        }
                        arguments.Append(GetQualifiedTypeName(type.TypeArguments[i]));
                    }
                    arguments.Append(">");
                    return arguments.ToString();
                }
                return string.Empty;
            }

            /// <summary>
            /// TypeArguments is looked up in the format namespace, so which attribute counts
            /// depends on _format.
            /// </summary>
            private string ReadTypeArgumentsAttribute(XmlReader reader)
            {
                return reader.GetAttribute("TypeArguments", FormatNamespace);
            }

            /// <summary>
            /// Acts only when the reader sits on an attribute, because MoveToElement returns false
            /// otherwise. A prefixed declaration maps its URI to the prefix; an unprefixed xmlns
            /// maps its URI to the empty prefix.
            /// </summary>
            private void ReadPrefixByNamespaceTable()
            {
                if ( _reader.MoveToElement() )
                {
                    while ( _reader.MoveToNextAttribute() )
                    {
                        if ( _reader.Prefix == "xmlns" )
                        {
                            // This records every xmlns declaration on the root element. A namespace
                            // declared twice keeps the last prefix. GetPrefix resolves only
                            // namespaces declared here.
                            _prefixByNamespace[_reader.Value] = _reader.LocalName;
                        }
                        else if ( ( string.IsNullOrEmpty(_reader.Prefix) ) && _reader.LocalName == "xmlns" )
                        {
                            _prefixByNamespace[_reader.Value] = string.Empty;
                        }
                    }
                    // Leaves the reader on the first attribute; MoveToObjectStart later calls
                    // MoveToContent, which returns to the element.
                    _reader.MoveToFirstAttribute();
                }
            }

            /// <summary>
            /// Builds a new array of elementType from the collected items. The exception is update
            /// mode without a custom reader when the existing array already holds equal items in
            /// the same order: then it returns false with a null array, and the caller keeps the
            /// current instance. For an existing [1,2], reading 1,2 keeps it, while reading 1,3 or
            /// 1,2,3 replaces it.
            /// </summary>
            private bool CreateArray(IDataCollection collection, Type elementType, DataObject obj, DataProperty property, out Array array)
            {
                bool replaceArray = true;
                if ( _updateObject && _settings.CustomReader == null )
                {
                    Array existingArray = (Array) property.GetValue(obj);
                    if ( existingArray != null && existingArray.Length == collection.Count )
                    {
                        bool arrayRemainsIdentical = true;
                        for ( int i = 0; i < existingArray.Length; i++ )
                        {
                            var value1 = existingArray.GetValue(i);
                            var value2 = collection[i];
                            // Two items match when both are null, when they are the same
                            // reference, or when Equals says so.
                            if ( value1 == null && value2 != null || ( value1 != null && value2 == null ) || ( value1 != value2 && !value1.Equals(value2) ) )
                            {
                                arrayRemainsIdentical = false;
                                break;
                            }
                        }
                        if ( arrayRemainsIdentical )
                        {
                            replaceArray = false;
                        }
                    }
                }
                if ( !replaceArray )
                {
                    array = null;
                    return false;
                }
                else
                {
                    array = Array.CreateInstance(elementType, collection.Count);
                    for ( int i = 0; i < collection.Count; i++ )
                    {
                        array.SetValue(collection[i], i);
                    }
                    return true;
                }
            }

            /// <summary>
            /// In update mode, returns the existing object the next read should fill: the
            /// collection item at NextIndex, or the current value of a composite property. It
            /// returns null in create mode, past the end of a collection, or for non-composite
            /// properties, and the caller then creates a new instance.
            /// </summary>
            private DataObject GetValueToUpdate(DataObject obj, DataProperty property, DataCollectionState collectionState)
            {
                if ( _updateObject )
                {
                    if ( collectionState != null )
                    {
                        if ( collectionState.NextIndex < collectionState.Collection.Count )
                        {
                            return collectionState.Collection[collectionState.NextIndex] as DataObject;
                        }
                    }
                    else if ( property.Type.Kind == DataTypeKind.CompositeType )
                    {
                        return property.GetValue(obj, false) as DataObject;
                    }
                }
                return null;
            }

            /// <summary>
            /// Walks the remaining attributes of the current element. xmlns declarations and
            /// xml:space are skipped. Uid in the format namespace registers the object for later
            /// Ref lookups. Every other attribute is resolved to a property and set, after any
            /// trailing binding is split off.
            /// </summary>
            private void ReadAttributes(DataObject obj, DataType objType, string typeNamespaceUri, DataType ownerDataType)
            {
                while ( _reader.MoveToNextAttribute() )
                {
                    var localName = _reader.LocalName;
                    if ( localName == "xmlns" || _reader.Prefix == "xmlns" )
                    {
                        continue;
                    }
                    if ( localName == "space" && _reader.Prefix == "xml" )
                    {
                        continue;
                    }
                    var prefix = _reader.Prefix;
                    var namespaceUri = _reader.NamespaceURI;
                    if ( string.IsNullOrEmpty(namespaceUri) )
                    {
                        // An unprefixed attribute has an empty NamespaceURI, so the default
                        // namespace is used for the format-namespace check.
                        namespaceUri = _reader.LookupNamespace(string.Empty);
                    }
                    if ( namespaceUri == FormatNamespace )
                    {
                        if ( _reader.LocalName == "Uid" )
                        {
                            if ( IsLocalId(_reader.Value) )
                            {
                                if ( _readObjectsByLocalId == null )
                                {
                                    _readObjectsByLocalId = new Dictionary<string, DataObject>();
                                }
                                // A local id is only registered in the map; nothing is stored on
                                // the object.
                                _readObjectsByLocalId.Add(_reader.Value, obj);
                            }
                            else
                            {
                                // A non-local Uid must parse as a Guid. It is stored on the
                                // object, registered here, and reported to the collector, where
                                // one is set.
                                var uuid = new Guid(_reader.Value);
                                DataId.SetUuid(obj, uuid);
                                if ( _readObjectsById == null )
                                {
                                    _readObjectsById = new Dictionary<Guid, DataObject>();
                                }
                                _readObjectsById.Add(uuid, obj);
                                if ( _settings.ReferenceCollector != null )
                                {
                                    _settings.ReferenceCollector.AddResolvedReference(uuid, obj);
                                }
                                if ( _objectPropertiesRead != null )
                                {
                                    // Records the Uid extension property as read;
                                    // ResetIfWasNotRead also excludes it on its own.
                                    _objectPropertiesRead.Add(DataId.UuidExtensionProperty);
                                }
                            }
                        }
                    }
                    else
                    {
#pragma warning disable 612
                        bool ignoredProperty;
                        DataProperty prop = GetProperty(objType, typeNamespaceUri, localName, true, prefix, namespaceUri, ownerDataType, out ignoredProperty);
                        if ( prop == null )
                        {
                            // An unknown attribute throws unless the settings' ignore rules
                            // matched its extension type.
                            if ( !ignoredProperty )
                            {
                                throw new ArgumentException(SR.PropertyNotDefined(localName, objType.FullName));
                            }
                        }
                        else
                        {
                            if ( _objectPropertiesRead != null )
                            {
                                _objectPropertiesRead.Add(prop);
                            }
                            var value = _reader.Value;
                            if ( !ReadBindings() )
                            {
                                SetPropertyValue(obj, prop, value);
                            }
                            else
                            {
                                // With bindings active, one value can carry both a literal part
                                // and a trailing binding; each is applied only when present.
                                var binding = ExtractBindingExpression(ref value);
                                if ( value != null )
                                {
                                    SetPropertyValue(obj, prop, value);
                                }
                                if ( binding != null )
                                {
                                    _settings.BindingsSerializer.Read(obj, prop, binding);
                                }
                            }
                        }
#pragma warning restore 612
                    }
                }
            }

            #region ReadXML

            /// <summary>
            /// Reads the children of an object element at depth + 1 until the reader leaves the
            /// element. Child elements become property elements or content items. Text and CDATA
            /// are concatenated into one string for the content property. Deeper nodes are stepped
            /// over by the Read at the bottom of the loop.
            /// </summary>
            private void ReadChildElements(DataObject obj, DataType type, string typeNamespaceUri, int depth, DataType ownerDataType, SerializationMetadata serializationMetadata)
            {
                DataObject contentObject = null;
                DataProperty contentProperty = null;
                DataCollectionState collectionState = null;
                string content = null;
                bool propertyValueRead = false;
                while ( !_reader.EOF && _reader.Depth > depth )
                {
                    bool read = true;
                    if ( _reader.Depth == depth + 1 )
                    {
                        switch ( _reader.NodeType )
                        {
                            case XmlNodeType.Element:
                                var localName = _reader.LocalName;
                                int dotIndex = localName.IndexOf('.');
                                bool readPropertyElement = false;
                                // In ModelsXml an undotted element is first tried as a property
                                // element, but only until the first content element has been read;
                                // after that, every undotted element is content.
                                if ( dotIndex != -1 || ( IsModelsFormat && !propertyValueRead ) )
                                {
                                    readPropertyElement = ReadPropertyElement(obj, type, typeNamespaceUri, localName, dotIndex, ownerDataType);
                                }
                                if ( !readPropertyElement )
                                {
                                    if ( !ReadContentElement(obj, type, ownerDataType, serializationMetadata, ref contentObject, ref contentProperty, ref collectionState) )
                                    {
                                        throw new ArgumentException(SR.PropertyNotDefined(localName, type.FullName));
                                    }
                                    propertyValueRead = true;
                                }
                                // Element readers leave the reader on the following node
                                // themselves, so no extra Read is done.
                                read = false;
                                break;
                            case XmlNodeType.Text:
                                // '\r' is restored before each lone '\n', and the text is trimmed
                                // unless xml:space="preserve" is in effect; CDATA below is taken
                                // verbatim.
                                var value = RestoreNewLines(_reader.Value);
                                if ( _reader.XmlSpace != XmlSpace.Preserve )
                                {
                                    value = value.Trim();
                                }
                                if ( content == null )
                                {
                                    content = value;
                                }
                                else
                                {
                                    content += value;
                                }
                                break;
                            case XmlNodeType.CDATA:
                                value = _reader.Value;
                                if ( content == null )
                                {
                                    content = value;
                                }
                                else
                                {
                                    content += value;
                                }
                                break;
                        }
                    }
                    if ( read )
                    {
                        _reader.Read();
                    }
                }
                // Non-empty text is assigned to the content property, which throws if the type has
                // none.
                if ( !string.IsNullOrEmpty(content) )
                {
                    if ( contentProperty == null )
                    {
                        contentProperty = GetContentProperty(type, serializationMetadata, true);
                    }
                    if ( _objectPropertiesRead != null )
                    {
                        _objectPropertiesRead.Add(contentProperty);
                    }
                    SetPropertyValue(obj, contentProperty, content);
                }
                else
                {
                    Array array;
                    // Array content was gathered in a temporary collection; collectionState is
                    // always set when contentProperty is an array, because ReadContentElement
                    // creates it.
                    if ( contentProperty != null && contentProperty.Type.IsArray && CreateArray(collectionState.Collection, contentProperty.Type.ItemType.InstanceType, obj, contentProperty, out array) )
                    {
                        SetObjectValue(obj, contentProperty, array);
                    }
                }
                // Update mode drops existing items beyond the last one read, so a collection that
                // shrank in the XML also shrinks in the object.
                if ( _updateObject && collectionState != null && collectionState.NextIndex < collectionState.Collection.Count )
                {
                    collectionState.Collection.RemoveRange(collectionState.NextIndex, collectionState.Collection.Count - collectionState.NextIndex);
                }
            }

            /// <summary>
            /// Parses a comma-separated attribute value into collection items with the item type's
            /// serializer. In update mode without a custom reader, an existing item whose string
            /// form equals the parsed text is kept. Other items are inserted at their index, and
            /// leftovers are trimmed at the end.
            /// </summary>
            private void ReadCollectionFromString(DataObject ownerObj, DataProperty property, IDataCollection collection, DataType itemType, string value)
            {
                if ( string.IsNullOrEmpty(value) )
                {
                    return;
                }
                if ( _settings.CustomReader != null )
                {
                    // With a custom reader, the collection is cleared first and every item is
                    // inserted fresh.
                    collection.Clear();
                }
                var serializer = itemType.Serializer;
                int startIndex = 0;
                int collectionIndex = 0;
                while ( startIndex <= value.Length )
                {
                    // Items are split on every unescaped comma before unescaping. A value such as
                    // "1,2,3" gives three items, and an empty string returns early and leaves the
                    // collection untouched.
                    int commaIndex = startIndex;
                    while ( commaIndex < value.Length && value[commaIndex] != ',' )
                    {
                        // A backslash skips the next character, so an escaped comma does not split
                        // the value; this can step one past the end, which the clamp below
                        // corrects.
                        commaIndex += value[commaIndex] == '\\' ? 2 : 1;
                    }
                    if ( commaIndex > value.Length )
                    {
                        commaIndex = value.Length;
                    }
                    var item = Unescape(value.Substring(startIndex, commaIndex - startIndex));
                    bool addItem = true;
                    if ( _updateObject &&
                         _settings.CustomReader == null &&
                         collectionIndex < collection.Count &&
                         serializer.ObjectToString(itemType, collection[collectionIndex], this) == item )
                    {
                        addItem = false;
                    }
                    if ( addItem )
                    {
                        var value2 = serializer.ObjectFromString(itemType, item, this);
                        AddCollectionItem(ownerObj, property, collection, collectionIndex, value2);
                    }
                    // A trailing comma leaves startIndex equal to value.Length, so "1,2," reads a
                    // third, empty item.
                    startIndex = commaIndex + 1;
                    collectionIndex++;
                }
                if ( _settings.CustomReader == null )
                {
                    if ( collection.Count > collectionIndex )
                    {
                        // With existing [a,b,c] and the text "a,b", collectionIndex ends at 2, so
                        // c is removed.
                        collection.RemoveRange(collectionIndex, collection.Count - collectionIndex);
                    }
                }
            }

            /// <summary>
            /// Inserts only when the slot is past the end or holds a different reference; an
            /// identical item stays in place. With [A,B,C] and items read A then C: A matches at
            /// index 0, C is inserted at index 1 giving [A,C,B,C], and the trailing trim from index
            /// 2 leaves [A,C].
            /// </summary>
            private void AddCollectionItem(DataObject obj, DataProperty property, IDataCollection collection, int index, object item)
            {
                if ( index >= collection.Count || collection[index] != item )
                {
                    if ( _settings.CustomReader == null )
                    {
#pragma warning disable 618
                        collection.Insert(index, item);
#pragma warning restore 618
                    }
                    else
                    {
                        _settings.CustomReader.InsertItem(obj, property, collection, index, item);
                    }
                }
            }

            /// <summary>
            /// Resolves a collection item Ref; an unresolved Guid ref is queued with the collector
            /// for the current slot. NextIndex advances either way, so later items keep their
            /// positions.
            /// </summary>
            private void ReadCollectionItemReference(DataObject ownerObj, DataProperty property, DataCollectionState collectionState, string refId)
            {
                DataObject item = GetReferencedObject(refId);
                if ( item != null )
                {
                    AddCollectionItem(ownerObj, property, collectionState.Collection, collectionState.NextIndex, item);
                }
                else
                {
                    // Local ids cannot be deferred, because they mean nothing outside this
                    // document.
                    if ( _settings.ReferenceCollector == null || IsLocalId(refId) )
                    {
                        throw new InvalidOperationException(SR.DataReferenceNotResolvedAndLoaderNotDefined(refId));
                    }
                    _settings.ReferenceCollector.AddCollectionReference(ownerObj, property, collectionState.Collection, collectionState.NextIndex, new Guid(refId), _settings.CustomReader);
                }
                collectionState.NextIndex++;
            }

            /// <summary>
            /// Handles a child element that is not a property element. The first call picks the
            /// target: the object itself when it is a collection, or else its content property. In
            /// ModelsXml that property may be a container whose own content property receives the
            /// items. The target and collection state are kept in the ref parameters for the
            /// following siblings. Returns false only when there is no content property.
            /// </summary>
            private bool ReadContentElement(DataObject obj, DataType objType, DataType ownerDataType, SerializationMetadata serializationMetadata, ref DataObject contentObject, ref DataProperty contentProperty, ref DataCollectionState collectionState)
            {
                if ( contentProperty == null )
                {
                    var collection = obj as IDataCollection;
                    if ( collection == null )
                    {
                        contentProperty = GetContentProperty(objType, serializationMetadata, false);
                        if ( contentProperty == null )
                        {
                            return false;
                        }
                        if ( IsModelsFormat )
                        {
                            // A container type with its own content property is reused or created,
                            // so the children go straight into its content without a wrapping
                            // element.
                            var containerMetadata = contentProperty.Type.GetMetadata<SerializationMetadata>(true);
                            if ( containerMetadata != null && containerMetadata.Content != null )
                            {
                                var contentObj = GetValueToUpdate(obj, contentProperty, collectionState);
                                if ( contentObj == null )
                                {
                                    contentObj = (DataObject) contentProperty.Type.CreateInstance();
                                    SetObjectValue(obj, contentProperty, contentObj);
                                }
                                contentObject = contentObj;
                                contentProperty = containerMetadata.Content;
                            }
                            else
                            {
                                contentObject = obj;
                            }
                        }
                        else
                        {
                            contentObject = obj;
                        }
                        if ( contentProperty.Type.IsCollection )
                        {
                            collectionState = new DataCollectionState((IDataCollection) contentProperty.GetValue(contentObject));
                        }
                        else if ( contentProperty.Type.IsArray )
                        {
                            // Array content is gathered in a temporary collection, and
                            // ReadChildElements turns it into an array after the last child.
                            collectionState = new DataCollectionState(new DataCollection<object>());
                        }
                    }
                    else if ( collectionState == null || collectionState.Collection != collection )
                    {
                        // An object that is itself a collection receives items directly; its state
                        // is recreated only when it tracked a different collection.
                        collectionState = new DataCollectionState(collection);
                    }
                }
                if ( contentObject == null )
                {
                    contentObject = obj;
                }
                var objectToUpdate = GetValueToUpdate(contentObject, contentProperty, collectionState);
                object value;
                string refId;
                // Without a content property, as for collection objects, the caller's owner type
                // is passed on.
                var ot = contentProperty == null ? ownerDataType : contentProperty.OwnerDataType;
                if ( ReadObject(ot, objectToUpdate, out value, out refId) )
                {
                    LoadValue(contentObject, contentProperty, collectionState, value, refId);
                }
                return true;
            }

            /// <summary>
            /// Routes a read value. A value, or a null without a ref id, is stored, and for
            /// collections it is appended at NextIndex. A null with a ref id came from a Ref
            /// element and is resolved or deferred.
            /// </summary>
            private void LoadValue(DataObject obj, DataProperty property, DataCollectionState collectionState, object value, string objId)
            {
                if ( value != null || string.IsNullOrEmpty(objId) )
                {
                    if ( collectionState != null )
                    {
                        AddCollectionItem(obj, property, collectionState.Collection, collectionState.NextIndex, value);
                        collectionState.NextIndex++;
                    }
                    else
                    {
                        SetObjectValue(obj, property, value);
                    }
                }
                else
                {
                    if ( collectionState != null )
                    {
                        ReadCollectionItemReference(obj, property, collectionState, objId);
                    }
                    else
                    {
                        ReadObjectReference(obj, property, objId);
                    }
                }
            }

            /// <summary>
            /// The only element accepted in the format namespace is Object with a non-empty Ref
            /// attribute. Any other element throws with its outer markup.
            /// </summary>
            private bool ReadElementExtension(out string refId)
            {
                if ( _reader.LocalName == "Object" )
                {
                    refId = _reader.GetAttribute("Ref");
                    if ( string.IsNullOrEmpty(refId) )
                    {
                        throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, SR.MissingReferenceRefAttribute));
                    }
                    _reader.Read();
                    return true;
                }
                throw new ArgumentException(SR.InvalidElementExtension(_reader.ReadOuterXml()));
            }

            // Checks if the attribute value contains a markup extension and handles
            // it (by reading object reference or handling null/empty values).
            // Returns true if the markup was read and we don't have to read the value.
            // If the attributeValue is set to null, then the value should not be read.
            private bool ReadModelsXmlMarkupExtension(DataObject obj, DataProperty property, ref string attValue)
            {
                if ( attValue == "#null" )
                {
                    attValue = null;
                    return false;
                }
                if ( attValue == "#empty" )
                {
                    attValue = string.Empty;
                    return false;
                }
                else
                {
                    ReadObjectReference(obj, property, attValue.Substring(1));
                    return true;
                }
            }

            /// <summary>
            /// Positions on the next element and reads one object. Returns false when no element
            /// remains. A Ref element returns true with a null object and its ref id.
            /// </summary>
            private bool ReadObject(DataType ownerDataType, DataObject objectToUpdate, out object obj, out string refId)
            {
                if ( !MoveToObjectStart() )
                {
                    obj = null;
                    refId = null;
                    return false;
                }
                // Migration is checked only for root-level elements, and only when version info
                // exists or is forced.
                if ( _reader.Depth == 0 )
                {
                    if ( _modelVersion != null || _settings.ForceMigrationCheck )
                    {
                        if ( MigrateIfRequired() )
                        {
                            // The migrated reader is positioned again, because it starts from its
                            // own beginning.
                            if ( !MoveToObjectStart() )
                            {
                                obj = null;
                                refId = null;
                                return false;
                            }
                        }
                    }
                }
                var depth = _reader.Depth;
                // Elements in the format namespace are markup extensions, not data types.
                if ( _reader.NamespaceURI == FormatNamespace )
                {
                    obj = null;
                    return ReadElementExtension(out refId);
                }
                var type = ReadElementType();
                obj = ReadObjectData(objectToUpdate, type, _reader.NamespaceURI, depth, ownerDataType, type);
                // Advances past whatever the object reader left unread inside the element, until
                // the reader is back at the element's depth.
                do
                {
                } while ( _reader.Depth > depth && _reader.Read() );
                // Consumes the closing tag so the reader sits on the next sibling.
                if ( _reader.Depth == depth && _reader.NodeType == XmlNodeType.EndElement )
                {
                    _reader.Read();
                }
                refId = null;
                return true;
            }

            /// <summary>
            /// Reads past text, end tags and other non-element nodes until a start element.
            /// NodeType None means the input is exhausted.
            /// </summary>
            private bool MoveToObjectStart()
            {
                while ( _reader.MoveToContent() != XmlNodeType.Element )
                {
                    if ( _reader.NodeType == XmlNodeType.None )
                    {
                        return false;
                    }
                    _reader.Read();
                }
                return true;
            }

            /// <summary>
            /// Migration runs when the root type is unknown, or when its RootModelMetadata version
            /// differs from the document's. A missing document version is passed as an empty
            /// string. A migration manager in settings takes precedence over the default one.
            /// </summary>
            private bool MigrateIfRequired()
            {
                var version = _modelVersion ?? string.Empty;
                var typeArguments = ReadTypeArgumentsAttribute(_reader);
                var type = GetElementType(_reader.NamespaceURI, _reader.LocalName, typeArguments, false);
                if ( type == null )
                {
                    _reader = ( _settings.MigrationManager ?? DataMigration.DefaultManager ).Migrate(_reader, _settings.DocumentProvider, _modelName, version);
                    // True tells ReadObject to reposition on the replacement reader.
                    return true;
                }

                var rootModelMetadata = type.GetMetadata<RootModelMetadata>(true);
                if ( rootModelMetadata != null && rootModelMetadata.Version != _modelVersion )
                {
                    _reader = ( _settings.MigrationManager ?? DataMigration.DefaultManager ).Migrate(_reader, _settings.DocumentProvider, _modelName, version, rootModelMetadata.Version);
                    return true;
                }
                return false;
            }

            private DataType ReadElementType()
            {
                return GetElementTypeFromXmlReader(_reader);
            }

            private DataType GetElementTypeFromXmlReader(XmlReader reader)
            {
                var typeArguments = ReadTypeArgumentsAttribute(reader);
                return GetElementType(reader.NamespaceURI, reader.LocalName, typeArguments, true);
            }

            /// <summary>
            /// Consecutive elements of the same type reuse the cached result. A lookup that returns
            /// null leaves the cache unchanged.
            /// </summary>
            private DataType GetElementType(string namespaceUri, string typeName, string typeArguments, bool throwExceptionIfNotFound = true)
            {
                if ( _lastType != null && _lastType.Name == typeName && _lastTypeNamespaceUri == namespaceUri && _lastTypeTypeArguments == typeArguments )
                {
                    return _lastType;
                }
                var type = GetDataType(namespaceUri, typeName, typeArguments, throwExceptionIfNotFound);
                if ( type == null )
                {
                    return null;
                }
                _lastType = type;
                _lastTypeNamespaceUri = namespaceUri;
                _lastTypeTypeArguments = typeArguments;
                return _lastType;
            }

            private DataType GetDataType(string namespaceUri, string typeName, string typeArgumentsStr, bool throwExceptionIfNotFound = true)
            {
                // A null TypeArguments string means a non-generic type.
                DataType[] typeArguments = typeArgumentsStr == null ? DataType.EmptyTypes : ReadTypeArguments(typeArgumentsStr);
                var xns = _namespaceTable.Get(namespaceUri);
                return xns.GetDataType(typeName, typeArguments, throwExceptionIfNotFound);
            }

            /// <summary>
            /// Reads one object element. Types with a serializer are read from the element's text
            /// as a value, in ModelsXml or when they do not derive from DataObject. Otherwise the
            /// object to update is reused when its type matches exactly, or a new instance is
            /// created. In update mode, properties not read are reset before returning.
            /// </summary>
            private object ReadObjectData(DataObject obj, DataType type, string typeNamespaceUri, int depth, DataType ownerDataType, DataType childrenOwnerDataType)
            {
                if ( obj == null && type.Serializer != null && ( IsModelsFormat || !DataObject.DataTypeInstance.IsBaseTypeOf(type) ) )
                {
                    // ReadElementContentAsString consumes the whole element and returns its text
                    // content.
                    var value = Deserialize(type, _reader.ReadElementContentAsString());
                    var objValue = value as DataObject;
                    if ( objValue != null && _settings.CustomReader != null )
                    {
                        _settings.CustomReader.BeginRead(objValue);
                    }
                    return value;
                }
                else
                {
                    // A type mismatch discards objectToUpdate and creates a fresh instance, so
                    // update mode never changes an existing object's type.
                    if ( obj == null || type != obj.GetDataType() )
                    {
                        obj = type.CreateInstance() as DataObject;
                        if ( obj == null )
                        {
                            throw new ArgumentException(SR.NonDataObjectsCannotBeDefinedInXmlElement(type.FullName, typeof(DataObject).Name));
                        }
                        if ( _settings.CustomReader != null )
                        {
                            _settings.CustomReader.BeginRead(obj);
                        }
                    }

                    var metadata = type.GetMetadata<SerializationMetadata>(true);
                    // Remembers where this object's entries begin in the shared read list, since
                    // nested objects append and trim above this point.
                    int oldCount = _objectPropertiesRead != null ? _objectPropertiesRead.Count : 0;
                    // Attributes are read only while the reader is still on this element's start
                    // tag. Callers that already stepped inside pass the outer depth and skip this.
                    if ( _reader.Depth == depth )
                    {
                        ReadAttributes(obj, type, typeNamespaceUri, ownerDataType);
                        _reader.Read();
                        _reader.MoveToContent();
                    }
                    if ( _settings.ExternalDocuments != null )
                    {
                        // If the Uid read from the attributes names an object in an external
                        // document, that object replaces this one and the element's children are
                        // skipped.
                        var referencedObj = TryReuseObjectFromExternalDocument(obj);
                        if ( referencedObj != null )
                        {
                            SkipChildElements(depth);
                            if ( _objectPropertiesRead != null )
                            {
                                _objectPropertiesRead.RemoveRange(oldCount, _objectPropertiesRead.Count - oldCount);
                            }
                            return referencedObj;
                        }
                    }
                    ReadChildElements(obj, type, typeNamespaceUri, depth, childrenOwnerDataType, metadata);

                    if ( _objectPropertiesRead != null )
                    {
                        // The reset must happen before the trim, while this object's entries are
                        // still in the list.
                        ResetPropertiesNotRead(obj, oldCount);
                        _objectPropertiesRead.RemoveRange(oldCount, _objectPropertiesRead.Count - oldCount);
                    }
                    return obj;
                }
            }

            /// <summary>
            /// obj.Write feeds the object's properties to the writer, and each callback resets a
            /// property not found in the read list from propertiesOffset on.
            /// </summary>
            private void ResetPropertiesNotRead(DataObject obj, int propertiesOffset)
            {
                _notReadPropertiesResetWriter.Prepare(obj, propertiesOffset);
                obj.Write(_notReadPropertiesResetWriter);
            }

            /// <summary>
            /// Sets the property to the referenced object. An unresolved Guid ref is handed to the
            /// collector together with the custom reader.
            /// </summary>
            private void ReadObjectReference(DataObject obj, DataProperty property, string refId)
            {
                DataObject propertyObject = GetReferencedObject(refId);
                if ( propertyObject != null )
                {
                    SetObjectValue(obj, property, propertyObject);
                }
                else
                {
                    if ( _settings.ReferenceCollector == null || IsLocalId(refId) )
                    {
                        throw new InvalidOperationException(SR.DataReferenceNotResolvedAndLoaderNotDefined(refId));
                    }
                    _settings.ReferenceCollector.AddPropertyReference(obj, property, new Guid(refId), _settings.CustomReader);
                }
            }

            /// <summary>
            /// Guid ids are looked up in objects read from this document, then in the reference
            /// collector, then in external documents in array order. Local ids search only this
            /// document. Returns null when nothing matches; a non-local id that is not a Guid makes
            /// the Guid constructor throw.
            /// </summary>
            private DataObject GetReferencedObject(string refId)
            {
                if ( IsLocalId(refId) )
                {
                    DataObject byLocalId;
                    if ( _readObjectsByLocalId != null && _readObjectsByLocalId.TryGetValue(refId, out byLocalId) )
                    {
                        return byLocalId;
                    }
                }
                else
                {
                    var refGuid = new Guid(refId);
                    DataObject byGuid;
                    if ( _readObjectsById != null && _readObjectsById.TryGetValue(refGuid, out byGuid) )
                    {
                        return byGuid;
                    }
                    DataObject collected;
                    if ( _settings.ReferenceCollector != null && _settings.ReferenceCollector.TryGetReference(refGuid, out collected) )
                    {
                        return collected;
                    }
                    if ( _settings.ExternalDocuments != null )
                    {
                        var fromExt = GetObjectFromExternalDocument(refGuid);
                        if ( fromExt != null )
                        {
                            return fromExt;
                        }
                    }
                }
                return null;
            }

            private DataObject GetObjectFromExternalDocument(Guid id)
            {
                // The first external document that knows the id wins.
                for ( int i = 0; i < _settings.ExternalDocuments.Length; i++ )
                {
                    var externalDocument = _settings.ExternalDocuments[i];
                    DataObject referencedObject = externalDocument.GetByUuid(id);
                    if ( referencedObject != null )
                    {
                        return referencedObject;
                    }
                }
                return null;
            }

            private DataObject TryReuseObjectFromExternalDocument(DataObject obj)
            {
                var uuid = DataId.GetUuid(obj);
                // An object without a Uid, shown by Guid.Empty, is never reused.
                if ( uuid != Guid.Empty )
                {
                    return GetObjectFromExternalDocument(uuid);
                }
                return null;
            }

            /// <summary>
            /// Reads a property element such as Type.Property, or in ModelsXml an undotted property
            /// name. Returns false when the name is not a property, so the caller tries it as
            /// content. Ignored properties are skipped and count as handled. A Ref attribute
            /// resolves a reference, collections fill the existing collection, arrays are rebuilt,
            /// and other properties read a nested object.
            /// </summary>
            private bool ReadPropertyElement(DataObject obj, DataType objType, string typeNamespaceUri, string elementName, int dotIndex, DataType ownerDataType)
            {
                var prefix = _reader.Prefix;
                var propertyTypeUri = _reader.NamespaceURI;
                if ( string.IsNullOrEmpty(propertyTypeUri) )
                {
                    propertyTypeUri = _reader.LookupNamespace(string.Empty);
                }
                bool ignoredProperty;
                DataProperty prop = GetProperty(objType, typeNamespaceUri, elementName, false, dotIndex, prefix, propertyTypeUri, ownerDataType, out ignoredProperty);
                if ( prop == null )
                {
                    if ( ignoredProperty )
                    {
                        SkipChildElements();
                        return true;
                    }
                    return false;
                }
                if ( _objectPropertiesRead != null )
                {
                    _objectPropertiesRead.Add(prop);
                }
                var namespaceUri = FormatNamespace;
                string bindingAttrValue = null;
                // Bind is captured before the element is consumed and applied after the value is
                // set.
                if ( ReadBindings() )
                {
                    bindingAttrValue = _reader.GetAttribute("Bind", namespaceUri);
                }
                var refId = _reader.GetAttribute("Ref", namespaceUri);
                if ( refId != null )
                {
                    ReadObjectReference(obj, prop, refId);
                    // The whole element is skipped, so any content beside the Ref is ignored.
                    _reader.Skip();
                }
                else if ( prop.Type.IsCollection )
                {
                    var collection = (DataObject) prop.GetValue(obj);
                    // Reads into the collection the property already holds, which is never
                    // replaced. The element's own depth is passed, so its attributes are read as
                    // the collection's.
                    ReadObjectData(collection, collection.GetDataType(), null, _reader.Depth, objType, objType);
                }
                else if ( prop.Type.IsArray )
                {
                    ReadPropertyElementArray(obj, objType, prop, prop.Type.ItemType.InstanceType);
                }
                else
                {
                    var depth = _reader.Depth;
                    var objectToUpdate = GetValueToUpdate(obj, prop, null);
                    bool contentRead = true;
                    bool hasSubElements = true;
                    // ModelsXml lets a concrete property type without a serializer be written
                    // inline, with its members as child elements and no type element. The first
                    // child is examined to choose between an inline object and a typed value
                    // element.
                    if ( IsModelsFormat && !prop.Type.IsAbstract && prop.Type.Serializer == null )
                    {
                        // Attributes, or an empty element, mean the property element itself
                        // carries the object's data.
                        if ( _reader.AttributeCount == 0 && !_reader.IsEmptyElement )
                        {
                            _reader.Read();
                            _reader.MoveToContent();
                            while ( _reader.MoveToContent() != XmlNodeType.Element && _reader.NodeType != XmlNodeType.None && _reader.NodeType != XmlNodeType.EndElement )
                            {
                                _reader.Read();
                            }
                            // An unprefixed first child that names a member of the property type
                            // means inline members.
                            if ( string.IsNullOrEmpty(_reader.Prefix) )
                            {
                                bool ignored;
                                var property = GetProperty(prop.Type, null, _reader.LocalName, false, _reader.LocalName.IndexOf('.'), string.Empty, _reader.NamespaceURI, prop.Type, out ignored);
                                if ( property != null )
                                {
                                    // The outer depth is passed, so attributes are not read, and
                                    // the children at depth + 1 become the object's members.
                                    var objValue = ReadObjectData(objectToUpdate, prop.Type, null, depth, objType, prop.Type);
                                    SetObjectValue(obj, prop, objValue);
                                    contentRead = false;
                                }
                            }
                            if ( contentRead )
                            {
                                var etype = GetElementTypeFromXmlReader(_reader);
                                // A child whose type fits the property is read below as a typed
                                // object. hasSubElements false stops the extra step inside,
                                // because the reader already sits on that child.
                                if ( prop.Type.IsAssignableFrom(etype) )
                                {
                                    hasSubElements = false;
                                }
                                else
                                {
                                    var objValue = ReadObjectData(objectToUpdate, prop.Type, null, depth, objType, prop.Type);
                                    SetObjectValue(obj, prop, objValue);
                                    contentRead = false;
                                }
                            }
                        }
                        else
                        {
                            // The property element's own attributes are read as members of the
                            // property's object.
                            var objValue = ReadObjectData(objectToUpdate, prop.Type, null, depth, objType, prop.Type);
                            SetObjectValue(obj, prop, objValue);
                            contentRead = false;
                        }
                    }
                    // The usual path steps inside the property element and reads its single child
                    // object.
                    if ( contentRead )
                    {
                        if ( hasSubElements )
                        {
                            _reader.Read();
                            _reader.MoveToContent();
                        }
                        object value;
                        string refId2;
                        if ( ReadObject(objType, objectToUpdate, out value, out refId2) )
                        {
                            LoadValue(obj, prop, null, value, refId2);
                        }
                    }
                }
                if ( bindingAttrValue != null )
                {
                    _settings.BindingsSerializer.Read(obj, prop, bindingAttrValue);
                }
                return true;
            }

            /// <summary>
            /// An empty element yields a zero-length array. Otherwise each child is read in order,
            /// reusing existing composite items by position in update mode. The array is replaced
            /// only when CreateArray reports a difference.
            /// </summary>
            private void ReadPropertyElementArray(DataObject obj, DataType objType, DataProperty property, Type elementType)
            {
                if ( _reader.IsEmptyElement )
                {
                    _reader.Read();
                    SetObjectValue(obj, property, Array.CreateInstance(elementType, 0));
                    return;
                }
                var collectionState = new DataCollectionState(new DataCollection<object>());
                Array existingArray = null;
                if ( _updateObject && property.Type.ItemType.Kind == DataTypeKind.CompositeType )
                {
                    existingArray = (Array) property.GetValue(obj, false);
                }
                _reader.Read();
                int depth = _reader.Depth;
                int arrayIndex = 0;
                // The loop stops when the reader climbs above the children's depth at the closing
                // tag, or when no element remains.
                while ( _reader.Depth >= depth )
                {
                    DataObject itemToUpdate = null;
                    if ( existingArray != null && arrayIndex < existingArray.Length )
                    {
                        itemToUpdate = existingArray.GetValue(arrayIndex) as DataObject;
                    }
                    object itemObj;
                    string refId;
                    if ( !ReadObject(objType, itemToUpdate, out itemObj, out refId) )
                    {
                        break;
                    }
                    LoadValue(obj, property, collectionState, itemObj, refId);
                    arrayIndex++;
                }
                Array array;
                if ( CreateArray(collectionState.Collection, elementType, obj, property, out array) )
                {
                    SetObjectValue(obj, property, array);
                }
            }
            #endregion

            /// <summary>
            /// Splits a comma-separated list such as "p:A, B" into types. Leading whitespace is
            /// skipped, a prefix before a colon is resolved through the namespaces in scope, and a
            /// name without one uses the default namespace.
            /// </summary>
            private DataType[] ReadTypeArguments(string s)
            {
                var result = new List<DataType>();
                int index = 0;
                while ( index < s.Length )
                {
                    while ( index < s.Length && char.IsWhiteSpace(s[index]) )
                    {
                        index++;
                    }
                    int commaIndex = s.IndexOf(',', index);
                    if ( commaIndex == -1 )
                    {
                        commaIndex = s.Length;
                    }

                    int colonIndex = s.IndexOf(':', index);
                    if ( colonIndex != -1 && colonIndex < commaIndex )
                    {
                        var prefix = s.Substring(index, colonIndex - index);
                        var typeName = s.Substring(colonIndex + 1, commaIndex - colonIndex - 1);
                        result.Add(GetDataType(_reader.LookupNamespace(prefix), typeName, null, true));
                    }
                    else
                    {
                        var typeName = s.Substring(index, commaIndex - index);
                        result.Add(GetDataType(_reader.LookupNamespace(string.Empty), typeName, null, true));
                    }
                    index = commaIndex + 1;
                }
                return result.ToArray();
            }

            /// <summary>
            /// Handles XAML markup values. For "{x:Null}" the prefix is "x" and the name "Null"; if
            /// that prefix maps to the XAML namespace, the value becomes null and false is returned
            /// so null is assigned. "{Reference id}" resolves id and returns true. Anything else
            /// throws.
            /// </summary>
            private bool ReadXamlMarkupExtension(DataObject obj, DataProperty property, ref string attValue)
            {
                int lastIndex = attValue.Length - 1;
                if ( attValue[attValue.Length - 1] == '}' )
                {
                    lastIndex--;
                }
                string xmlPrefix, markupName;
                int ns = attValue.IndexOf(':');
                if ( ns == -1 )
                {
                    xmlPrefix = string.Empty;
                    markupName = attValue.Substring(1, lastIndex).Trim();
                }
                else
                {
                    xmlPrefix = attValue.Substring(1, ns - 1).Trim();
                    markupName = attValue.Substring(ns + 1, lastIndex - ns).Trim();
                }
                string uri = _reader.LookupNamespace(xmlPrefix);
                if ( uri == "http://schemas.microsoft.com/winfx/2006/xaml" && markupName == "Null" )
                {
                    attValue = null;
                    return false;
                }
                else if ( markupName.StartsWith("Reference ", StringComparison.Ordinal) )
                {
                    ReadObjectReference(obj, property, markupName.Substring("Reference ".Length));
                }
                else
                {
                    throw new DataException(SR.InvalidMarkupExtension(attValue));
                }
                return true;
            }

            /// <summary>
            /// Every object-valued assignment goes through here so a custom reader can take it
            /// over; otherwise read-only properties are set as well.
            /// </summary>
            private void SetObjectValue(DataObject obj, DataProperty property, object value)
            {
                if ( _settings.CustomReader == null )
                {
                    property.SetValueEvenReadOnly(obj, value);
                }
                else
                {
                    _settings.CustomReader.SetPropertyValue(obj, property, value);
                }
            }

            /// <summary>
            /// Converts an attribute or text value and assigns it. In XAML a leading {} escapes a
            /// literal brace, and any other leading brace starts markup. In ModelsXml a leading ##
            /// stands for a literal #, and any other leading # starts markup. Collections are
            /// parsed item by item, and object-typed properties receive the raw string.
            /// </summary>
            private void SetPropertyValue(DataObject obj, DataProperty property, string value)
            {
                if ( value.Length > 0 )
                {
                    if ( IsXamlFormat && value[0] == '{' )
                    {
                        // Linq To XML removes the extra '{' already, but Xml reader does not.
                        // In the second case the value should not be read, it might be a binding expression.
                        if ( value.Length > 1 && value[1] == '}' )
                        {
                            value = value.Substring(2);
                        }
                        else if ( ReadXamlMarkupExtension(obj, property, ref value) )
                        {
                            return;
                        }
                    }
                    else if ( IsModelsFormat && value[0] == '#' )
                    {
                        // Like XAML, the value with # is markup extension.
                        // The value should not be read, it might be a binding expression.
                        if ( value.Length > 1 && value[1] == '#' )
                        {
                            value = value.Substring(1);
                        }
                        else if ( ReadModelsXmlMarkupExtension(obj, property, ref value) )
                        {
                            return;
                        }
                    }
                }
                // In update mode, an equal string form leaves a serializable non-collection
                // property untouched.
                if ( _updateObject && property.Type.Serializer != null && _settings.CustomReader == null && !property.Type.IsCollection && property.Type != DataBuiltInTypes.Object )
                {
                    if ( property.GetValueAsString(obj) == value )
                    {
                        return;
                    }
                }
                if ( property.Type.IsCollection )
                {
                    var collection = (IDataCollection) property.GetValue(obj);
                    var itemType = collection.ItemType;
                    if ( itemType.Serializer == null )
                    {
                        throw new ArgumentException(SR.PropertyCollectionItemsNotSerializableValueCannotBeConverted(property.Name, value));
                    }
                    ReadCollectionFromString(obj, property, collection, itemType, value);
                }
                else if ( value == null )
                {
                    // A null here comes from #null or {x:Null} markup.
                    if ( _settings.CustomReader == null )
                    {
                        property.SetValueEvenReadOnly(obj, null);
                    }
                    else
                    {
                        _settings.CustomReader.SetPropertyValue(obj, property, null);
                    }
                }
                else
                {
                    if ( property.Type.Serializer == null )
                    {
                        throw new ArgumentException(SR.PropertyNotSerializableValueCannotBeConverted(property.Name, value));
                    }
                    // Object-typed properties take the string itself, without a serializer.
                    var objValue = property.Type == DataBuiltInTypes.Object ? value : Deserialize(property, value);
                    if ( _settings.CustomReader == null )
                    {
                        property.SetValueEvenReadOnly(obj, objValue);
                    }
                    else
                    {
                        _settings.CustomReader.SetPropertyValue(obj, property, objValue);
                    }
                }
            }

            private object Deserialize(DataProperty property, string value)
            {
                return Deserialize(property.Type, value);
            }

            private object Deserialize(DataType type, string value)
            {
                return type.Serializer.ObjectFromString(type, value, this);
            }

            private DataProperty GetProperty(DataType type, string typeNamespaceUri, string localName, bool fromAttribute, string prefix, string namespaceUri, DataType ownerDataType, out bool ignoredProperty)
            {
                return GetProperty(type, typeNamespaceUri, localName, fromAttribute, localName.IndexOf('.'), prefix, namespaceUri, ownerDataType, out ignoredProperty);
            }

            /// <summary>
            /// Maps a name to a property. For undotted names: a prefixed name is never a property;
            /// in ModelsXml a leading underscore names an extension property on the owner type, or
            /// on the object type when there is no owner; an undotted XAML element is never a
            /// property; otherwise a plain property is looked up. Dotted names go to
            /// GetExtensionProperty. ignoredProperty is true only when the settings' ignore rules
            /// matched.
            /// </summary>
            private DataProperty GetProperty(DataType objType, string objTypeUri, string localName, bool fromAttribute, int dotIndex, string prefix, string propertyTypeUri, DataType ownerDataType, out bool ignoredProperty)
            {
                DataProperty prop;
                if ( dotIndex == -1 )
                {
                    ignoredProperty = false;
                    if ( !string.IsNullOrEmpty(prefix) )
                    {
                        return null;
                    }
                    if ( IsModelsFormat && localName.Length > 0 && localName[0] == '_' )
                    {
                        prop = ( ownerDataType ?? objType ).GetExtensionProperty(localName.Substring(1), true, true);
                    }
                    else
                    {
                        if ( IsXamlFormat && !fromAttribute )
                        {
                            return null;
                        }
                        prop = objType.GetProperty(localName, true, false);
                    }
                }
                else
                {
                    return GetExtensionProperty(objType, objTypeUri, propertyTypeUri, localName.Substring(0, dotIndex), localName.Substring(dotIndex + 1), out ignoredProperty);
                }
                return prop;
            }

            /// <summary>
            /// For "Owner.Prop", the owner is the object's own type when its name and namespace
            /// match, and is looked up otherwise. An extension property is preferred over a regular
            /// one, and finding neither throws.
            /// </summary>
            private DataProperty GetExtensionProperty(DataType objectType, string objectTypeUri, string propertyTypeUri, string typeName, string propertyName, out bool wasIgnored)
            {
                DataType type;
                if ( typeName == objectType.Name && propertyTypeUri == objectTypeUri )
                {
                    type = objectType;
                }
                else
                {
                    type = GetElementType(propertyTypeUri, typeName, null, false);
                    if ( type == null )
                    {
                        if ( _settings.MatchIgnoreUnexisting(DataXmlIgnoreKind.ExtensionProperty, propertyTypeUri, typeName, propertyName) )
                        {
                            wasIgnored = true;
                            return null;
                        }
                        // An unknown owner type throws unless the ignore rules in settings matched
                        // it.
                        throw new ArgumentException(SR.TypeNotFoundInXmlNamespace(typeName, propertyTypeUri));
                    }
                }
                var prop = type.GetExtensionProperty(propertyName, true, false);
                if ( prop == null )
                {
                    prop = type.GetProperty(propertyName, true, false);
                    if ( prop == null )
                    {
                        throw new ArgumentException(SR.PropertyNorExtensionPropertyDefined(propertyName, type.FullName));
                    }
                }
                wasIgnored = false;
                return prop;
            }

            /// <summary>
            /// Steps into the current element and skips all of its descendants.
            /// </summary>
            private void SkipChildElements()
            {
                int depth = _reader.Depth;
                _reader.Read();
                _reader.MoveToContent();
                SkipChildElements(depth);
            }

            private void SkipChildElements(int depth)
            {
                while ( !_reader.EOF && _reader.Depth > depth )
                {
                    _reader.Read();
                }
            }

            private bool ReadBindings()
            {
                // Bindings are read only in ModelsXml and only when a bindings serializer is
                // configured.
                return IsModelsFormat && _settings.BindingsSerializer != null;
            }
        }

        /// <summary>
        /// Pairs a target collection with the index where the next read item goes, which also
        /// counts the existing items matched so far.
        /// </summary>
        private class DataCollectionState
        {
            private readonly IDataCollection _collection;

            public DataCollectionState(IDataCollection collection)
            {
                _collection = collection;
                NextIndex = 0;
            }

            public IDataCollection Collection
            {
                get { return _collection; }
            }

            public int NextIndex
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Receives a callback for each property the object writes and resets those not read since
        /// the offset passed to Prepare. Values are ignored; only the property identity matters.
        /// One instance serves every object, so Prepare must precede each Write.
        /// </summary>
        private class NotReadPropertiesResetWriter : IDataPropertyWriter
        {
            private readonly List<DataProperty> _objectPropertiesRead;
            private DataObject _obj;
            private int _offset;

            public NotReadPropertiesResetWriter(List<DataProperty> objectPropertiesRead)
            {
                _objectPropertiesRead = objectPropertiesRead;
            }

            public void Prepare(DataObject obj, int offset)
            {
                _obj = obj;
                _offset = offset;
            }

            public void WriteBool(DataProperty property, bool value)
            {
                ResetIfWasNotRead(property);
            }

            public void WriteByte(DataProperty property, byte value)
            {
                ResetIfWasNotRead(property);
            }

            public void WriteByteArray(DataProperty property, byte[] buffer)
            {
                ResetIfWasNotRead(property);
            }

            public void WriteByteArray(DataProperty property, byte[] buffer, int offset, int count)
            {
                ResetIfWasNotRead(property);
            }

            public void WriteChar(DataProperty property, char value)
            {
                ResetIfWasNotRead(property);
            }

            public void WriteDataObject(DataProperty property, DataObject obj)
            {
                ResetIfWasNotRead(property);
            }

            public void WriteDateTime(DataProperty property, DateTime value)
            {
                ResetIfWasNotRead(property);
            }

            public void WriteDecimal(DataProperty property, decimal value)
            {
                ResetIfWasNotRead(property);
            }

            public void WriteDouble(DataProperty property, double value)
            {
                ResetIfWasNotRead(property);
            }

            public void WriteEnum(DataProperty property, Enum value, bool flags)
            {
                ResetIfWasNotRead(property);
            }

            public void WriteFloat(DataProperty property, float value)
            {
                ResetIfWasNotRead(property);
            }

            public void WriteGuid(DataProperty property, Guid value)
            {
                ResetIfWasNotRead(property);
            }

            public void WriteInt(DataProperty property, int value)
            {
                ResetIfWasNotRead(property);
            }

            public void WriteLong(DataProperty property, long value)
            {
                ResetIfWasNotRead(property);
            }

            public void WriteObject(DataProperty property, object obj)
            {
                ResetIfWasNotRead(property);
            }

            public void WriteShort(DataProperty property, short value)
            {
                ResetIfWasNotRead(property);
            }

            public void WriteString(DataProperty property, string value)
            {
                ResetIfWasNotRead(property);
            }

            public void WriteArray(DataProperty property, Array array)
            {
                ResetIfWasNotRead(property);
            }

            public void WriteCollection(DataProperty property, IDataCollection collection)
            {
                ResetIfWasNotRead(property);
            }

            private void ResetIfWasNotRead(DataProperty property)
            {
                // Collections, calculated or non-persistent properties and the Uid property are
                // never reset. The scan starts at _offset so only properties read for this object
                // count.
                if ( property.IsPersistent && !property.IsCalculated && !property.Type.IsCollection && property != DataId.UuidExtensionProperty )
                {
                    bool wasRead = false;
                    for ( int i = _offset; i < _objectPropertiesRead.Count; i++ )
                    {
                        if ( _objectPropertiesRead[i] == property )
                        {
                            wasRead = true;
                            break;
                        }
                    }
                    if ( !wasRead )
                    {
                        property.SetDefaultValue(_obj);
                    }
                }
            }
        }
    }
}
