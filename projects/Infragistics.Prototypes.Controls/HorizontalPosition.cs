namespace Infragistics.Prototypes.Controls
{
    /// <summary>
    /// Horizontal side to place something on.
    /// </summary>
    public enum HorizontalPosition
    {
        Left,
        Right,
        /// <summary>No side: what a value that names no side converts to.</summary>
        None,
    }

}
