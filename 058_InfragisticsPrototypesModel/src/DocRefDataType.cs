namespace Infragistics.Prototypes.Model {
    using System;
    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Extensions;
    using Infragistics.UX.IO;

    /// <summary>
    /// Represents the <see cref="DocRef"/> primitive type.
    /// </summary>
    public class DocRefDataType : DataPrimitiveType<DocRef> {
        /// <summary>
        /// The path separator character used in serialized documentation paths.
        /// </summary>
        public const char PathSeparator = '/';

        /// <summary>
        /// Identifies the <see cref="DataType"/> of this <see cref="DocRefDataType"/>.
        /// </summary>
        public static readonly DocRefDataType Instance = new DocRefDataType();

        /// <summary>
        /// Initializes a new instance of the <see cref="DocRefDataType"/> class.
        /// </summary>
        private DocRefDataType() {
        }

        #region Extensions

        /// <summary>
        /// Gets a document id of a root object.
        /// </summary>
        public static DocRef GetDocumentId(DataObject rootObject) {
            // The DocumentId extension is NotSerialized, so it is absent after loading and must be
            // set again on the loaded root object.
            return (DocRef)DocumentIdExtensionProperty.GetValue(rootObject);
        }

        /// <summary>
        /// Sets a document id of a root object.
        /// </summary>
        public static void SetDocumentId(DataObject rootObject, DocRef value) {
            DocumentIdExtensionProperty.SetValue(rootObject, value);
        }

        #endregion

        #region Managed Value Type Methods

        /// <summary>
        /// Parses the specified string and returns a <see cref="DocRef"/> object.
        /// </summary>
        /// <param name="str">The string to parse.</param>
        public static DocRef Parse(String str) {
            // An empty string parses to null rather than a DocRef, since DocRef rejects an empty
            // source.
            return Instance.ValueFromString(str);
        }

        /// <summary>
        /// Formats a <see cref="DocRef"/> value to a string suitable for serialization.
        /// </summary>
        /// <param name="reference">The <see cref="DocRef"/> to format.</param>
        /// <returns>A string representing the value.</returns>
        public static new String ToString(DocRef reference) {
            return Instance.ValueToString(reference);
        }

        /// <summary>
        /// Parse the value from a string.
        /// </summary>
        /// <param name="str">The string to parse.</param>
        /// <returns>The parsed value.</returns>
        protected override DocRef ValueFromString(String str) {
            // Ensure the path is not empty since otherwise the path formats to the current document directory.
            if(str.Length > 0) {
                // Serialized paths always use '/', and it is converted here to the platform
                // separator that DocRef's members search for.
                return new DocRef(str.Replace(PathSeparator, Path.Separator));
            }
            return null;
        }

        /// <summary>
        /// Format the value to a string.
        /// </summary>
        /// <param name="value">The value to format.</param>
        /// <returns>A string representing the value.</returns>
        protected override String ValueToString(DocRef value) {
            // Null is written as an empty string, which ValueFromString reads back as null, so
            // null survives a round trip. Only Source is written; RootPath is not part of the
            // serialized form, so a parsed value has no root.
            if(value == null) {
                return String.Empty;
            }
            // Ensure the path uses the forward slash that schemas typically define for paths.
            return value.Source.Replace('\\', PathSeparator);
        }

        #endregion

        /// <summary>
        /// Initializes a <see cref="DocRefDataType"/> instance with custom members.
        /// </summary>
        protected override void OnMembersCreated() {
            base.OnMembersCreated();
            // The base members are created first, and DocumentId is then added as an extension
            // member of this type.
            this.Members.Add(DocumentIdExtensionProperty);
        }

        /// <summary>
        /// Identifies a <see cref="DataProperty"/> for the <see cref="GetDocumentId"/> and <see cref="SetDocumentId"/> methods.
        /// </summary>
        public static DataProperty DocumentIdExtensionProperty = DataProperty.Create(Instance, "DocumentId", typeof(DocRef), null, DataPropertyFlags.NotPersistent | DataPropertyFlags.Extension);
    }
}
