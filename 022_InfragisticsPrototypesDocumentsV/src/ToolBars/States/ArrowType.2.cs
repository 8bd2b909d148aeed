namespace Infragistics.Prototypes.Documents.Views.ToolBars.States
{
    /// <summary>
    /// Represents the arrow type.
    /// </summary>
    public enum ArrowType
    {
        /// <summary>
        /// The arrow has jagged line.
        /// </summary>
        Jagged,
        /// <summary>
        /// The arrow has straight line.
        /// </summary>
        Straight,
    }
}
