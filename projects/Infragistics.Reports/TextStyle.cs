namespace Infragistics.Reports
{
    /// <summary>
    /// The weight of a label's font in the report definition.
    /// </summary>
    public enum FontWeight
    {
        Normal,
        Bold
    }

    /// <summary>
    /// The style of a label's font in the report definition.
    /// </summary>
    public enum FontStyle
    {
        Normal,
        Italic
    }

    /// <summary>
    /// The line drawn with a label's text in the report definition.
    /// </summary>
    public enum TextDecoration
    {
        None,
        Underline
    }

    /// <summary>
    /// The dash pattern of a line.
    /// </summary>
    public enum LineStyle
    {
        Solid,
        Dash,
        Dot
    }
}
