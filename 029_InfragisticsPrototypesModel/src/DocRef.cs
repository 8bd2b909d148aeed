using System;
using System.IO;
using Infragistics.Prototypes.Model.Expressions;
using Infragistics.Prototypes.Model.Primitives;


namespace Infragistics.Prototypes.Model
{
    /// <summary>
    /// A class representing a reference to a document.
    /// </summary>
    public class DocRef
    {
        /// <summary>
        /// The source is fixed for the life of the instance; only the root path can be supplied
        /// later, and then only once.
        /// </summary>
        private readonly string _source;
        private string _rootPath;

        /// <summary>
        /// Creates a new instance of the <see cref="DocRef"/> class.
        /// </summary>
        /// <param name="source"></param>
        public DocRef( string source ) : this( source, null ) {}

        /// <summary>
        /// Creates a new instance of the <see cref="DocRef"/> class.
        /// </summary>
        /// <param name="source"></param>
        /// <param name="rootPath"></param>
        public DocRef( string source, string rootPath )
        {
            // An empty or null source is rejected up front, so FullName, GetDisplayName and
            // GetHashCode can rely on a non-null source.
            Infragistics.Models.Data.DataContract.Requires( !String.IsNullOrEmpty( source ), "!string.IsNullOrEmpty(source)" );

            _rootPath = rootPath;
            _source = source;
        }

        /// <summary>
        /// Gets the relative path, without the root path.
        /// </summary>
        public string Source
        {
            get { return _source; }
        }

        /// <summary>
        /// Gets the fully qualified path to this reference, including the RootPath.
        /// </summary>
        public string FullName
        {
            get
            {
                string path = _source;

                // Root and source are joined by plain concatenation with no separator inserted, so
                // the root path must already end with one. For example "docs/" plus "a.xml" gives
                // "docs/a.xml", while "docs" would give "docsa.xml".
                if ( !string.IsNullOrEmpty( RootPath ) )
                {
                    path = RootPath + _source;
                }

                return path;
            }
        }

        /// <summary>
        /// Gets/sets the path for the folder that this document is in.
        /// </summary>
        public string RootPath
        {
            get { return _rootPath; }
            set
            {
                // Setting the same value again is a no-op even after the root is fixed. Only a
                // change away from an existing non-empty root throws.
                if ( _rootPath != value )
                {
                    // A root path can be assigned while it is null or empty, and is frozen after
                    // that. Changing it later would change FullName and therefore the hash code of
                    // a reference that may already be a dictionary key.
                    if ( !string.IsNullOrEmpty( _rootPath ) )
                    {
                        throw new InvalidOperationException();
                    }

                    _rootPath = value;
                }
            }
        }

        /// <summary>
        /// Indicates whether the specified objects are equal
        /// </summary>
        /// <param name="value1">An object to compare for equality against <paramref name="value2"/></param>
        /// <param name="value2">An object to compare for equality against <paramref name="value1"/></param>
        /// <returns>True if <paramref name="value1"/> is equal to <paramref name="value2"/> otherwise false</returns>
        public static bool operator ==(DocRef value1, DocRef value2)
        {
            if (Object.ReferenceEquals(value1, null))
                return Object.ReferenceEquals(value2, null);

            if (Object.ReferenceEquals(value2, null))
                return false;

            // Equality ignores case and compares the combined path, so a root of "A/" with source
            // "b" equals an empty root with source "a/B".
            return value1.FullName.ToLowerSafe() == value2.FullName.ToLowerSafe();
        }

        /// <summary>
        /// Indicates whether the specified objects are not equal
        /// </summary>
        /// <param name="value1">An object to compare for inequality against <paramref name="value2"/></param>
        /// <param name="value2">An object to compare for inequality against <paramref name="value1"/></param>
        /// <returns>True if <paramref name="value1"/> is not equal to <paramref name="value2"/> otherwise false</returns>
        public static bool operator !=(DocRef value1, DocRef value2)
        {
            return !(value1 == value2);
        }

        /// <summary>
        /// Gets the value of the special ExtensionProvider property "DocumentId" for the specified object
        /// </summary>
        /// <param name="rootObject">The object to get the value off</param>
        /// <returns>The value of the property</returns>
        public static DocRef GetDocumentId(Infragistics.Models.Data.DataObject rootObject)
        {
            return (DocRef)DocRefDataType.GetDocumentId(rootObject);
        }

        /// <summary>
        /// Sets the value of the special ExtensionProvider property "DocumentId" for the specified object
        /// </summary>
        /// <param name="rootObject">The object to get the value off</param>
        /// <param name="value">The value</param>
        /// <returns>The value of the property</returns>
        public static void SetDocumentId(Infragistics.Models.Data.DataObject rootObject, DocRef value)
        {
            DocRefDataType.SetDocumentId(rootObject, value);
        }

        /// <summary>
        /// Returns the full path of the document
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return this.FullName;
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>True if the specified object is equal to the current object; otherwise, false.</returns>
        public override bool Equals(object obj)
        {
            DocRef value = obj as DocRef;
            // The null check goes through the overloaded operator, which handles null before
            // touching FullName.
            return value != null && this == value;
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>A hash code for the current object</returns>
        public override int GetHashCode()
        {
            // The hash is built from the same lower-cased FullName that the equality operator
            // compares, keeping Equals and GetHashCode consistent.
            return FullName.ToLowerSafe().GetHashCode();
        }

        /// <summary>
        /// Returns the name of the referenced object with any path and filename extension removed. 
        /// </summary>
        /// <returns>The name of the referenced object.</returns>
        public string GetDisplayName()
        {
            return System.IO.Path.GetFileNameWithoutExtension(this._source);
        }

        /// <summary>
        /// Returns a string representing the relative path to the referenced resource.
        /// </summary>
        /// <returns>A displayable path to the resource.</returns>
        public string GetRelativePath()
        {
            // With a root present, the source is already relative to it. Without one, only the
            // file name is returned so the full path is not shown.
            if (!string.IsNullOrEmpty(this.RootPath))
            {
                // if there is a root path
                // the path is already relative to it so just send the whole thing
                return _source;
            }
            
            // otherwise just send the filename or you will show too much path information
            return System.IO.Path.GetFileName(this.Source);
        }

        /// <summary>
        /// Gets a new <see cref="DocRef"/> by combining the source and root path of this instance with a relative source.
        /// </summary>
        /// <param name="relativeSource">The source to append onto this instance's combined source and root path.</param>
        /// <returns>A new <see cref="DocRef"/> containing the combined source and root path.</returns>
        public DocRef Combine(string relativeSource)
        {
            // The root and source are joined by concatenation and then '/' is appended. The new
            // instance has no root, so its source is the whole combined path.
            return new DocRef( ( string.IsNullOrEmpty( this.RootPath ) ? this.Source : this.RootPath + this.Source )
                                   + '/' + relativeSource);
        }
    }
}
