using System.IO;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;

namespace Infragistics.Prototypes.Services
{
    /// <summary>
    /// One document affected by a refresh, with flags for deletion, update or addition, and text
    /// for display.
    /// </summary>
    public class RefreshedDoc
    {
        /// <summary>
        /// Gets or sets the doc ref.
        /// </summary>
        /// <value>The doc ref.</value>
        public DocRef DocRef { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="RefreshedDoc"/> is deleted.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if deleted; otherwise, <c>false</c>.
        /// </value>
        public bool IsDeleted { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is updated.
        /// </summary>
        /// <value><c>true</c> if updated; otherwise, <c>false</c>.</value>
        public bool IsUpdated { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="RefreshedDoc"/> is new.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if new; otherwise, <c>false</c>.
        /// </value>
        public bool IsNew { get; set; }
        /// <summary>
        /// Gets the change description.
        /// </summary>
        /// <value>The change description.</value>
        public string ChangeDescription
        {
            get
            {
                // The checks run in order: deleted, then modified. IsNew is never read, so a
                // document with all flags false is also reported as "File added".
                if (this.IsDeleted)
                {
                    return "File deleted";
                }
                if (this.IsUpdated)
                {
                    return "File modified";
                }
                
                return "File added";
            }
        }

        /// <summary>
        /// Gets the relative path.
        /// </summary>
        /// <value>The relative path.</value>
        public string RelativePath
        {
            get
            {
                if (DocRef != null)
                {
                    string path = this.DocRef.GetRelativePath();
                    // For example, if GetRelativePath returns "a", this gives "...a".
                    return "..." + path;
                }

                // Gives an empty string when no DocRef is set, rather than failing.
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            get
            {
                if (DocRef != null)
                {
                    return this.DocRef.GetDisplayName();
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the location.
        /// </summary>
        /// <value>The location.</value>
        public string Location { get { return this.DocRef.FullName; } }
    }
}
