using System.ServiceModel;
using System.ServiceModel.Channels;

namespace Infragistics.Controls.Reports.Primitives
{
    /// <summary>
    /// Placement
    /// </summary>
    public enum Placement
    {
        /// <summary>
        /// Left
        /// </summary>
        Left,
        /// <summary>
        /// BottomLeft
        /// </summary>
        BottomLeft,
        /// <summary>
        /// Bottom
        /// </summary>
        Bottom,
        /// <summary>
        /// BottomRight
        /// </summary>
        BottomRight,
        /// <summary>
        /// Right
        /// </summary>
        Right,
        /// <summary>
        /// TopRight
        /// </summary>
        TopRight,
        /// <summary>
        /// Top
        /// </summary>
        Top,
        /// <summary>
        /// TopLeft
        /// </summary>
        TopLeft,
        /// <summary>
        /// Inside
        /// </summary>
        Inside
    }
}
