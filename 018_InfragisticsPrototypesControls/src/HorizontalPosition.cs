namespace Infragistics.Prototypes.Controls
{
    /// <summary>
    /// Horizontal side to place something on.
    /// </summary>
    public enum HorizontalPosition
    {
        Left,
        Right,
    }

}
