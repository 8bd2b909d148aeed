/*
 * Declares an internal enum with two horizontal directions, Left and Right.
 */
namespace Infragistics.Controls.Reports
{
    internal enum SwipeDirection
    {
        Left,
        Right
    }
}
