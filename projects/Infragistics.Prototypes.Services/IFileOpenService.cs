using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Files;
using System;
using System.Collections.Generic;

namespace Infragistics.Prototypes.Services
{
	/// <summary>
	/// Represents a file opened from the files services
	/// </summary>
	public class FileOpenEventArgs : EventArgs
	{
        /// <summary>
        /// Readonly, so the entry an event carries cannot be swapped after the event is raised.
        /// </summary>
        readonly FileEntry _file;

        /// <summary>
		/// Initializes a new instance of the <see cref="FileOpenEventArgs"/> class.
		/// </summary>
        /// <param name="entry">Entry.</param>
        public FileOpenEventArgs(FileEntry entry)
		{
            this._file = entry;
		}

		/// <summary>
		/// Gets the file.
		/// </summary>
		/// <value>The file.</value>
		public FileEntry File 
		{ get { return _file; } }
	}

    /// <summary>
    /// Represents a file selection change
    /// </summary>
    public class FileSelectionChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FileSelectionChangedEventArgs"/> class.
        /// </summary>
        /// <param name="removed">The removed.</param>
        /// <param name="added">The added.</param>
        public FileSelectionChangedEventArgs(IList<FileEntry> removed, IList<FileEntry> added)
        {
            // Both lists are kept by reference as passed, so later changes made by the caller show
            // through to handlers.
            Removed = removed;
            Added = added;
        }
        /// <summary>
        /// Gets or sets the removed.
        /// </summary>
        /// <value>
        /// The removed.
        /// </value>
        public IList<FileEntry> Removed { get; private set; }
        /// <summary>
        /// Gets or sets the added.
        /// </summary>
        /// <value>
        /// The added.
        /// </value>
        public IList<FileEntry> Added { get; private set; }
    }

    /// <summary>
    /// Represents a file entry
    /// </summary>
    public class FileEntry
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FileEntry"/> class.
        /// </summary>
        /// <param name="file">File.</param>
        /// <param name="argument">Argument.</param>
        public FileEntry(File file, string argument)
        {
            this.File = file;
            this.Argument = argument;
        }
        /// <summary>
        /// Gets or sets the file.
        /// </summary>
        /// <value>The file.</value>
        public File File{ get; private set; }
        /// <summary>
        /// Gets or sets the argument.
        /// </summary>
        /// <value>The argument.</value>
        public string Argument{ get; private set; }

        /// <summary>
        /// Determines whether the specified <see cref="System.Object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="System.Object" /> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="System.Object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals( object obj )
        {
            // Anything that is not a FileEntry, including null, is unequal.
            FileEntry param = obj as FileEntry;
            if ( param == null ) return false;
            // File is compared by reference; the object casts keep any overloaded == on File out
            // of play. Argument is compared by string value. The same File with two different
            // arguments gives two distinct entries.
            return (object)param.File == (object)this.File && param.Argument == this.Argument;
        }
        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
        /// </returns>
        public override int GetHashCode()
        {
            // File must be non-null here. A null Argument adds 0, so an entry with a null Argument
            // hashes like one whose Argument hash is 0.
            return  this.File.GetHashCode() * 31 | (this.Argument != null ? this.Argument.GetHashCode() : 0);
        }
    }
}
