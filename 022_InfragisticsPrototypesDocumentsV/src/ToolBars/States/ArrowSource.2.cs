namespace Infragistics.Prototypes.Documents.Views.ToolBars.States
{
    /// <summary>
    /// Represents the arrow source.
    /// </summary>
    public enum ArrowSource
    {
        /// <summary>
        /// The right of the state.
        /// </summary>
        Right,
        /// <summary>
        /// The bottom of the state.
        /// </summary>
        Bottom,
        /// <summary>
        /// The state center.
        /// </summary>
        Center,
    }
}
