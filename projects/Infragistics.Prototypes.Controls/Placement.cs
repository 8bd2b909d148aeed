namespace Infragistics.Prototypes.Controls
{
    /// <summary>
    /// An enumeration specifying the location where an element is placed in the owner's boundaries.
    /// </summary>
    public enum Placement
    {
        /// <summary>
        /// Denotes that the element is in the upper left corner.
        /// </summary>
        TopLeft,

        /// <summary>
        /// Denotes that the element is in the upper right corner.
        /// </summary>
        TopRight,

        /// <summary>
        /// Denotes that the element is in the upper center.
        /// </summary>
        TopCenter,

        /// <summary>
        /// Denotes that the element is in the bottom right corner.
        /// </summary>
        BottomRight,

        /// <summary>
        /// Denotes that the element is in the bottom left corner.
        /// </summary>
        BottomLeft,

        /// <summary>
        /// Denotes that the element is in the bottom center.
        /// </summary>
        BottomCenter,

        /// <summary>
        /// Denotes that the element is in the middle right.
        /// </summary>
        MiddleRight,

        /// <summary>
        /// Denotes that the element is in the middle left.
        /// </summary>
        MiddleLeft,

        /// <summary>
        /// Denotes that the element is in the middle center.
        /// </summary>
        MiddleCenter
    }
}
