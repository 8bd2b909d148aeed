namespace Infragistics.Prototypes.Model {
    using System;
    using Infragistics.Models.Data;
    using Infragistics.UX;
    using Infragistics.UX.IO;

    /// <summary>
    /// Represents the relative or absolute path of a single page, screen part or flow.
    /// </summary>
    public class DocRef {
        private readonly String _source;
        private String _rootPath;

        /// <summary>
        /// Initializes a new instance of the <see cref="DocRef"/> class using the 
        /// specified document path. Since the specified path does not include a 
        /// leading directory separator, it is considered a document relative to the 
        /// current design.
        /// </summary>
        /// <param name="source">The relative location of the document referred to, 
        /// the file name without an extension, or a full absolute file name.</param>
        public DocRef(String source) : this(source, null) {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DocRef"/> class using the 
        /// specified path and file name.
        /// </summary>
        /// <param name="source">The absolute location of the document referred to.</param>
        /// <param name="rootPath">The absolute path to the docs root directory.</param>
        public DocRef(String source, String rootPath) {
            // A null or empty source is rejected here, because members such as FileName and
            // FileNameWithoutExtension read _source without a null check.
            DataContract.Requires(!String.IsNullOrEmpty(source), "!string.IsNullOrEmpty(source)");

            // rootPath may be null at this point; the RootPath setter can still assign it once
            // later.
            _rootPath = rootPath;
            _source = source;
        }

        /// <summary>
        /// Gets the document name relative to <see cref="RootPath"/>. If <see cref="RootPath"/> is not
        /// set, this property will be the same as <see cref="FullName"/>.
        /// </summary>
        public String Source {
            get {
                return _source;
            }
        }

        /// <summary>
        /// Gets the absolute document file name including <see cref="RootPath"/>.
        /// If <see cref="RootPath"/> is not set, this property will be the same 
        /// as <see cref="Source"/>.
        /// </summary>
        public String FullName {
            get {
                String source = _source;
                if(!String.IsNullOrEmpty(this.RootPath)) {
                    // The root and source are joined by plain concatenation with no separator
                    // added, so RootPath must already end with one. For example, a root of
                    // "C:\docs\" and a source of "page1" give "C:\docs\page1".
                    source = this.RootPath + _source;
                }
                return source;
            }
        }

        /// <summary>
        /// Gets or sets the absolute path to the document's root directory.
        /// </summary>
        public String RootPath {
            get {
                return _rootPath;
            }

            set {
                // You can't overwrite a full path if it already has been set once.
                if(_rootPath != value) {
                    // A null or empty root counts as unset, so it can still be replaced. Assigning
                    // the value already held is a no-op even after the root is set.
                    if(!String.IsNullOrEmpty(_rootPath)) {
                        throw new InvalidOperationException();
                    }

                    _rootPath = value;
                }
            }
        }

        /// <summary>
        /// Gets the document name without extension.
        /// </summary>
        public String FileNameWithoutExtension {
            get {
                // This searches for the separator from Path, not '/'. Values read through
                // DocRefDataType.Parse have already had '/' converted to it.
                int i = _source.LastIndexOf(Path.Separator);
                if(i != -1) {
                    return Path.GetFileNameWithoutExtension(_source.Substring(i));
                }
                return _source;
            }
        }

        /// <summary>
        /// Gets the document name including extension.
        /// </summary>
        public String FileName {
            get {
                int i = _source.LastIndexOf(Path.Separator);
                if(i != -1) {
                    return Path.GetFileName(_source.Substring(i));
                }
                return _source;
            }
        }

        /// <summary>
        /// Gets whether the document file name is a relative or absolute path name.
        /// This value is <b>true</b> for relative and <b>false</b> otherwise.
        /// </summary>
        public Boolean IsRelative {
            get {
                return ((this.RootPath == null) && (_source.Length > 0) && (_source[0] == Path.Separator));
            }
        }

        #region Operators

        /// <summary>
        /// Determines whether one specified <see cref="DocRef"/> object is equal to another specified <see cref="DocRef"/> object.
        /// </summary>
        /// <param name="value1">The first object to compare.</param>
        /// <param name="value2">The second object to compare.</param>
        /// <returns>true if the <b>value1</b> and <b>value2</b> parameters are equal; otherwise, false</returns>
        public static Boolean operator ==(DocRef value1, DocRef value2) {
            if(Object.ReferenceEquals(value1, null)) {
                return Object.ReferenceEquals(value2, null);
            }
            if(Object.ReferenceEquals(value2, null)) {
                return false;
            }
            // Only the combined FullName is compared, with ordinal, case-insensitive rules. A
            // different split between root and source therefore still compares equal: a root of
            // "C:\a\" with source "b" equals a source of "C:\a\B" with no root.
            return String.Equals(value1.FullName, value2.FullName, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Determines whether two specified <see cref="DocRef"/> objects have different values.
        /// </summary>
        /// <param name="value1">The first value to compare.</param>
        /// <param name="value2">The second value to compare.</param>
        /// <returns>true if the value of <b>value1</b> is different from the value of <b>value2</b>; otherwise, false.</returns>
        public static Boolean operator !=(DocRef value1, DocRef value2) {
            return !(value1 == value2);
        }

        /// <summary>
        /// Returns a document id of a root object.
        /// </summary>
        public static DocRef GetDocumentId(DataObject rootObject) {
            return DocRefDataType.GetDocumentId(rootObject);
        }

        /// <summary>
        /// Sets a document id of a root object.
        /// </summary>
        public static void SetDocumentId(DataObject rootObject, DocRef value) {
            DocRefDataType.SetDocumentId(rootObject, value);
        }

        #endregion

        #region Obect Overrides

        /// <summary>
        /// Returns a string that represents the current <see cref="DocRef"/> object.
        /// </summary>
        /// <returns>A string that represents the current <see cref="DocRef"/> object.</returns>
        public override String ToString() {
            return this.FullName;
        }

        /// <summary>
        /// Indicates whether this <see cref="DocRef"/> instance and a specified object are equal.
        /// </summary>
        /// <param name="obj">The object to compare to this <see cref="DocRef"/> instance.</param>
        /// <returns>
        /// <b>true</b> if <em>obj</em> and this <see cref="DocRef"/> instance are the same type and
        /// represent the same value; otherwise, <b>false</b>.
        /// </returns>
        public override Boolean Equals(Object obj) {
            // A null or non-DocRef obj gives false.
            return (obj is DocRef && this == (DocRef)obj);
        }

        /// <summary>
        /// Returns the hash code for this <see cref="DocRef"/> object.
        /// </summary>
        /// <returns>A 32-bit signed integer hash code.</returns>
        public override Int32 GetHashCode() {
            String path = this.FullName;
            if(path == null) {
                return 0;
            }
            // The hash is taken of the lowercased FullName so that references equal under the
            // case-insensitive == above also hash alike. Keep the two in step if either changes.
            return this.FullName.ToLowerInvariant().GetHashCode();
        }

        #endregion

        /// <summary>
        /// Returns the display name of the document (which is the document file name without extention).
        /// </summary>
        public String GetDisplayName() {
            return Path.GetFileNameWithoutExtension(_source);
        }

        /// <summary>
        /// Returns the document path relative to its root (which is the <see cref="Source"/> property) or
        /// only the file name (from the <see cref="FileName"/> property) if <see cref="RootPath"/> is not set.
        /// </summary>
        public String GetRelativePath() {
            // When a root is set, Source is already the path below it. Without one, only the
            // file-name part of the source is returned.
            if(!String.IsNullOrEmpty(this.RootPath)) {
                return _source;
            }
            return Path.GetFileName(_source);
        }

        /// <summary>
        /// Combines this document relative path with a relative path to create another path.
        /// </summary>
        /// <param name="relativeSource">The relative path to combine.</param>
        public DocRef Combine(String relativeSource) {
            // The new reference carries no RootPath; this reference's root, if any, is folded into
            // its source.
            return new DocRef((!String.IsNullOrEmpty(this.RootPath) ? this.RootPath + this.Source : this.Source) + Path.Separator + relativeSource);
        }
    }
}
