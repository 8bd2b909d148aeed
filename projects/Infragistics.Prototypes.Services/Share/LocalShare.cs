using Infragistics.Prototypes.Model;

namespace Infragistics.Prototypes.Services.Share
{
    /// <summary>
    /// Represents the project we want to share locally.
    /// </summary>
    public class LocalShare
    {
        /// <summary>
        /// Gets or sets whether the share is of the screenpart library.
        /// </summary>
        public bool IsScreenpartLibraryShare { get; set; }

        /// <summary>
        /// Gets or sets the target device.
        /// </summary>
        public Model.Views.Platforms.Device TargetDevice { get; set; }

        /// <summary>
        /// Gets or sets the start point in the share.
        /// </summary>
        public DocRef StartPoint { get; set; }

        /// <summary>
        /// Gets or sets the options on the share.
        /// </summary>
        public ShareOptions Options { get; set; }

        /// <summary>
        /// Gets or sets the shared items.
        /// </summary>
        public System.Collections.Generic.IEnumerable<SharedItem> SharedItems { get; set; }

        /// <summary>
        /// Gets or sets the folder where to save the share.
        /// </summary>
        public string Folder { get; set; }

        /// <summary>
        /// Gets or sets the file name of the share file.
        /// </summary>
        public string FileName { get; set; }
    }
}
