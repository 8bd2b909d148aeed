namespace Infragistics.Reports.Instance.Property
{
    /// <summary>
    /// The weight of a text's font.
    /// </summary>
    public enum FontWeight
    {
        Normal,
        Bold
    }

    /// <summary>
    /// The style of a text's font.
    /// </summary>
    public enum FontStyle
    {
        Normal,
        Italic
    }

    /// <summary>
    /// The line drawn with a text.
    /// </summary>
    public enum TextDecoration
    {
        None,
        Underline
    }

    /// <summary>
    /// The horizontal alignment of a text in its box.
    /// </summary>
    public enum TextAlign
    {
        Left,
        Center,
        Right,
        Justify
    }

    /// <summary>
    /// The vertical alignment of a text in its box.
    /// </summary>
    public enum VerticalAlign
    {
        Top,
        Middle,
        Bottom
    }
}
