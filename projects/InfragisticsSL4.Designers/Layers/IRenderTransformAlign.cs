using System.Windows.Media;

namespace Infragistics.Designers.Layers
{
    /// <summary>
    /// Indicates an object that is able to customize its transformations.
    /// </summary>
    public interface IRenderTransformAlign
    {
        /// <summary>
        /// Gets or sets the instance of <see cref="Transform"/>.
        /// </summary>
        Transform Transformation { get; set; }

        /// <summary>
        /// Gets or sets the instance of <see cref="Geometry"/> used as clipping mask.
        /// </summary>
        Geometry ClipGeometry { get; set; }
    }
}
