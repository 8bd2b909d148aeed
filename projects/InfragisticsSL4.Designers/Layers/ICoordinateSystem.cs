using System.Windows;
using System.Windows.Media;

namespace Infragistics.Designers.Layers
{
    /// <summary>
    /// Provides information for transforming any value platform-specific to neutral coordinate system and vice versa.
    /// </summary>
    public interface ICoordinateSystem
    {
        /// <summary>
        /// Gets whether this instance uses custom coordinate system and should be handled specially in rendering (e.g. drawing or spatial relation testing like hit-testing, containment checking)..
        /// </summary>
        bool UseNeutralSystem { get; }

        /// <summary>
        /// Gets the transform matrix for point/vector conversions from platform-specific to neutral coordinate systems.
        /// </summary>
        Matrix ToNeutralTransform { get; }

        /// <summary>
        /// Gets the transform matrix for point/vector conversions from neutral to platform-specific coordinate system.
        /// </summary>
        Matrix FromNeutralTransform { get; }
    }
}
