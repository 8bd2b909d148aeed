using System;

namespace Infragistics.Prototypes.Controls.Design
{
    /// <summary>
    /// Directions of cell behaviors.
    /// </summary>
    [Flags]
    public enum CellDirections
    {
        /// <summary>
        /// None.
        /// </summary>
        None = 0,

        /// <summary>
        /// Up.
        /// </summary>
        Up = 1,

        /// <summary>
        /// Down.
        /// </summary>
        Down = 2,

        /// <summary>
        /// Left.
        /// </summary>
        Left = 4,

        /// <summary>
        /// Right.
        /// </summary>
        Right = 8,

        /// <summary>
        /// All.
        /// </summary>
        All = 15,
    }
}
