namespace Infragistics.Prototypes.Controls
{
    using System;
    using System.Linq;

    /// <summary>
    /// The side to animate from.
    /// </summary>
    [Flags]
    public enum Side
    {
        /// <summary>
        /// The left side of the popup.
        /// </summary>
        Left = 1,
        /// <summary>
        /// The top side of the popup.
        /// </summary>
        Top = 2,
        /// <summary>
        /// The right side of the popup.
        /// </summary>
        Right = 4,
        /// <summary>
        /// The bottom side of the popup.
        /// </summary>
        Bottom = 8,
        /// <summary>
        /// All sides.
        /// </summary>
        All = Left | Top | Right | Bottom
    }
}
