using System;

namespace Infragistics.Prototypes.Model.Design
{
    [Flags]
    public enum ResizeDirections
    {
        None = 0,

        /// <summary>
        /// Single-bit flags: Right 1, Left 2, Top 4, Bottom 8; All is 15.
        /// </summary>
        Right = 1 << 0,

        Left = 1 << 1,

        Top = 1 << 2,

        Bottom = 1 << 3,

        Horizontal = Left | Right,

        Vertical = Top | Bottom,

        All = Top | Bottom | Left | Right,

        // Names the controls of the views model use for the same directions.
        LeftAndRight = Horizontal, Width = Horizontal, UpAndDown = Vertical, Height = Vertical, Both = All,
        Topleft = Top | Left, Topright = Top | Right, BottomLeft = Bottom | Left, BottomRight = Bottom | Right,
        CanResizeLeft = Left, CanResizeRight = Right, CanResizeTop = Top, CanResizeBottom = Bottom,
        // Names the flow and view designers use: the corners are the pairs of edges; a diagonal resize is both axes at once, no flag of its own.
        NorthEast = Top | Right, SouthWest = Bottom | Left, HorizontalMask = Horizontal, VerticalMask = Vertical, Diagonal = None,
        // Names the bootstrap column uses: the middle handles of the top and bottom edges; a width resized across the grid's columns.
        TopMiddle = Top, BottomMiddle = Bottom, HorizontalInterpolate = Horizontal
    }
}
