namespace Infragistics.Reports.Interfaces.Render
{
    /// <summary>
    /// The vertical alignment of a label's text in the report definition.
    /// </summary>
    public enum VerticalAlign
    {
        Top,
        Center,
        Bottom
    }

    /// <summary>
    /// The horizontal alignment of a label's text in the report definition.
    /// </summary>
    public enum TextAlign
    {
        Left,
        Center,
        Right,
        Justify
    }
}
