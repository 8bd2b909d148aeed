/*
 * Lists four placement values an item can take: First, Last, Middle and Single.
 */
namespace Infragistics.Prototypes.Controls
{
    public enum PositionEnum
    {
        First,
        Last,
        Middle,
        Single,
    }
}
