using System;

namespace Infragistics.Prototypes.Controls
{
    /// <summary>
    /// An enumeration representing sides of the <see cref="DatePicker"/> element.
    /// </summary>
    [Flags]
    public enum Side
    {
        /// <summary>
        /// Denotes the left side of the <see cref="DatePicker"/>.
        /// </summary>
        Left = 1,

        /// <summary>
        /// Denotes the top side of the <see cref="DatePicker"/>.
        /// </summary>
        Top = 2,

        /// <summary>
        /// Denotes the right side of the <see cref="DatePicker"/>.
        /// </summary>
        Right = 4,

        /// <summary>
        /// Denotes the bottom side of the <see cref="DatePicker"/>.
        /// </summary>
        Bottom = 8,

        /// <summary>
        /// Denotes the all sides of the <see cref="DatePicker"/>.
        /// </summary>
        All = Left | Top | Right | Bottom
    }
}
