using System;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Expressions;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Extensions;


namespace Infragistics.Prototypes.Model
{
    /// <summary>
    /// <see cref="DataType"/> representing a <see cref="DocRef"/>
    /// </summary>
    public class DocRefDataType : DataPrimitiveType<DocRef>
    {
        #region Static members

        /// <summary>
        /// Gets the type's instance
        /// </summary>
        public static readonly DocRefDataType Instance = new DocRefDataType();

        #endregion // Static members

        #region Extension properties

        /// <summary>
        /// Extension property, provided by <see cref="DocRefDataType"/> representing the
        /// file path that this object was serialized from.
        /// Should not be serialized.
        /// </summary>
        public static DataProperty DocumentIdExtensionProperty =
            DataProperty.Create(Instance, "DocumentId", typeof(DocRef), null,
                DataPropertyFlags.ReadWrite | DataPropertyFlags.NotPersistent | DataPropertyFlags.Extension);

        #endregion // Extension properties

        #region Constructors

        /// <summary>
        /// The constructor is private so that Instance stays the single instance. Members are added
        /// lazily when the member collection is first created.
        /// </summary>
        private DocRefDataType()
        {
            base.CollectionCreated += this.LoadTypeMembers;
        }

        #endregion // Constructors

        #region Static methods
        /// <summary>
        /// Gets the value of the special ExtensionProvider property "DocumentId" for the specified object
        /// </summary>
        /// <param name="rootObject">The object to get the value off</param>
        /// <returns>The value of the property</returns>
        public static DocRef GetDocumentId(DataObject rootObject)
        {
            return (DocRef)DocumentIdExtensionProperty.GetValue(rootObject);
        }

        /// <summary>
        /// Sets the value of the special ExtensionProvider property "DocumentId" for the specified object
        /// </summary>
        /// <param name="rootObject">The object to get the value off</param>
        /// <param name="value">The value</param>
        /// <returns>The value of the property</returns>
        public static void SetDocumentId(DataObject rootObject, DocRef value)
        {
            DocumentIdExtensionProperty.SetValue(rootObject, value);
        }

        /// <summary>
        /// Parses the specified string returning a new DocRef instance
        /// </summary>
        /// <param name="str">String representation of the value</param>
        /// <returns>A new instance of DocRef</returns>
        public static new DocRef Parse(string str)
        {
            // This goes through the shared instance because ValueFromString is an instance
            // override.
            return Instance.ValueFromString(str);
        }

        /// <summary>
        /// Returns string representation of the specified DocRef instance
        /// </summary>
        /// <param name="reference">The value to serialize</param>
        /// <returns>A string representation of the value as a String</returns>
        public static string ToString(DocRef reference)
        {
            return Instance.ValueToString(reference);
        }
        #endregion //Static methods

        #region Base class implementation

        #region ValueFromString
        /// <summary>
        /// Invoked to convert a <see cref="String"/> to the <see cref="DocRef"/>. The base class takes care of handling
        /// <see cref="DBNull.Value"/> and <see cref="String.Empty"/> by returning those unchanged or null if <see cref="Nullable"/>
        /// returns true.
        /// </summary>
        /// <param name="str">The input string which is guaranteed to no be an empty string</param>
        /// <returns>A new DocRef instance if <paramref name="str"/> is not null, <see cref="DBNull.Value"/> or <see cref="String.Empty"/>.</returns>
        protected override DocRef ValueFromString(string str)
        {
            // An empty string yields null rather than a reference, because the DocRef constructor
            // rejects empty sources. '/' is converted to FileExtensions.Separator on the way in.
            if (str.Length > 0)
                return new DocRef(str.Replace("/", FileExtensions.Separator));

            return null;
        }
        #endregion //ValueFromString

        #region ValueToString
        /// <summary>
        /// Invoked to convert a value of this Data <see cref="DataType"/> to a String
        /// </summary>
        /// <returns>The string representation of the specified value (which will never be null)</returns>
        /// <exception cref="ArgumentNullException"> is thrown in the base class if <paramref name="value"/> is null and this type is not <see cref="DataType.Nullable"/>.</exception>
        protected override string ValueToString(DocRef value)
        {
            // A null reference serializes as an empty string, which ValueFromString maps back to
            // null.
            if (value == null)
                return string.Empty;

            // Only the source is written and the root path is dropped, with backslashes normalized
            // to '/'. For example "x\y.xml" becomes "x/y.xml".
            return value.Source.Replace("\\", "/");
        }
        #endregion //ValueToString

        #endregion // Base class implementation

        #region Private methods

        /// <summary>
        /// This handler can fire for any collection the base creates, so it reacts only to
        /// MembersProperty. It then unhooks itself so the extension property is added once.
        /// </summary>
        private void LoadTypeMembers(object sender, DataCollectionCreatedEventArgs args)
        {
            // make sure we're being called for the member collection
            if (args.Property == DataType.MembersProperty)
            {
                // add extesion properties
                this.Members.Add(DocumentIdExtensionProperty); 

                // unhook our event
                this.CollectionCreated -= this.LoadTypeMembers;
            }
        }

        #endregion // Private methods
    }
}
