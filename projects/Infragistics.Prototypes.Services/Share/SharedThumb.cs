using System;
using System.IO;
using System.Threading.Tasks;

namespace Infragistics.Prototypes.Services.Share
{
	/// <summary>
	/// Describes one thumbnail offered for sharing. The image is not stored here: OpenThumb is a
	/// delegate that supplies the stream asynchronously each time it is called. The two flags mark
	/// the default-state and home thumbnails.
	/// </summary>
	public class SharedThumb
	{
        /// <summary>
        /// Gets or sets the path.
        /// </summary>
        /// <value>The path.</value>
        public string Path { get; set; }
        /// <summary>
        /// Gets or sets the name of the file.
        /// </summary>
        /// <value>The name of the file.</value>
        public string FileName { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is default state thumb.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is default state thumb; otherwise, <c>false</c>.
        /// </value>
        public bool IsDefaultStateThumb { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is home thumb.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is home thumb; otherwise, <c>false</c>.
        /// </value>
        public bool IsHomeThumb { get; set; }
        /// <summary>
        /// Gets or sets the open thumb.
        /// </summary>
        /// <value>The open thumb.</value>
        public Func<Task<Stream>> OpenThumb { get; set; }
	}
}
