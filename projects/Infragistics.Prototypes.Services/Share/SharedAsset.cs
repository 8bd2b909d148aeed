using System;
using System.IO;

namespace Infragistics.Prototypes.Services.Share
{
    /// <summary>
    /// Represents the asset passed along with the share request.
    /// </summary>
    public class SharedAsset
    {
        /// <summary>
        /// Gets or sets the original path of asset.
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// Gets or sets a function to open a stream to the underlying asset.
        /// Generally there will be two cases:
        /// For assets included entirely within the project, the file is simply opened.
        /// For assets outside the project which are got copied to a location describing the assets hierarchy.
        /// </summary>
        public Func<Stream> OpenAsset { get; set; }
    }
}
