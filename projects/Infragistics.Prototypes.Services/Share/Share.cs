using System.Collections.Generic;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views.Platforms;

namespace Infragistics.Prototypes.Services.Share
{
    /// <summary>
    /// Provides information on the share and its content.
    /// </summary>
    public class Share
    {
        /// <summary>
        /// Gets or sets the share title.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Gets or sets the share description.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the password.
        /// This is generally left empty for public shares. When specified this causes viewers of the share
        /// to be required to enter the password.
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// Gets or sets if the share is publicly available and can be located by Interactive IQ search.
        /// </summary>
        public bool IsPublic { get; set; }

        /// <summary>
        /// Gets or sets if the share is of the screenpart library.
        /// </summary>
        public bool IsScreenpartLibraryShare { get; set; }

        /// <summary>
        /// Gets or sets tags indicating the nature or purpose of the share.
        /// </summary>
        /// The tags can be used to find the interaction using Interactive IQ search.
        public string[] Tags { get; set; }

        /// <summary>
        /// Gets or sets the target device.
        /// </summary>
        public Device TargetDevice { get; set; }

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
        public IEnumerable<SharedItem> SharedItems { get; set; }

        /// <summary>
        /// Gets or sets the shared assets.
        /// </summary>
        public IEnumerable<SharedAsset> Assets { get; set; }

        /// <summary>
        /// Gets or sets the shared thumbs.
        /// </summary>
        public IEnumerable<SharedThumb> Thumbs { get; set; }

        /// <summary>
        /// Gets or sets the share project identifier.
        /// May be null, in which case the server will generate a new project identifier.
        /// </summary>
        public string ProjectId { get; set; }

        /// <summary>
        /// Gets the default viewport size for the share.
        /// </summary>
        public Dimensions ViewportSize { get; set; }
    }
}
