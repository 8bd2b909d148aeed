namespace Infragistics.Prototypes.Controls
{
    /// <summary>
    /// The positional placement of the hotspot.
    /// </summary>
    public enum Placement
    {
        /// <summary>
        /// The center of the hotspot is placed at the top-left corner of the target.
        /// </summary>
        TopLeft,

        /// <summary>
        /// The center of the hotspot is placed at the top-right corner of the target.
        /// </summary>
        TopRight,

        /// <summary>
        /// The center of the hotspot is placed at the bottom-right corner of the target.
        /// </summary>
        BottomRight,

        /// <summary>
        /// The center of the hotspot is placed at the bottom-left corner of the target.
        /// </summary>
        BottomLeft,

        /// <summary>
        /// The center of the hotspot is placed at the middle-right of the target.
        /// </summary>
        MiddleRight,

        /// <summary>
        /// The center of the hotspot is placed at the middle-left of the target.
        /// </summary>
        MiddleLeft
    }
}
