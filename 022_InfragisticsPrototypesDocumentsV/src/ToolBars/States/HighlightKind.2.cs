namespace Infragistics.Prototypes.Documents.Views.ToolBars.States
{
    /// <summary>
    /// The type of highlight.
    /// </summary>
    public enum HighlightKind
    {
        /// <summary>
        /// No highlight at all.
        /// </summary>
        None,
        /// <summary>
        /// Highlights the source.
        /// </summary>
        Source,
        /// <summary>
        /// Highlights the target.
        /// </summary>
        Target,
        /// <summary>
        /// Highlights the trigger.
        /// </summary>
        Trigger,
        /// <summary>
        /// Highlights similar states.
        /// </summary>
        SameState,
        /// <summary>
        /// Highlights selected states.
        /// </summary>
        Selected,
    }
}
