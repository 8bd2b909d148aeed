/*
 * Names four sides, two centers and None, passed to snap-line drawing.
 */
namespace Infragistics.Prototypes.Documents.Services.Alignment
{
    public enum PlotSide
    {
        Top,
        Left,
        Right,
        Bottom,
        VerticalCenter,
        HorizontalCenter,
        None
    }
}
