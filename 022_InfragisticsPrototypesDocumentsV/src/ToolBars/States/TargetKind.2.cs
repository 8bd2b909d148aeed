namespace Infragistics.Prototypes.Documents.Views.ToolBars.States
{
    /// <summary>
    /// Represents a target kind.
    /// </summary>
    public enum TargetKind
    {
        /// <summary>
        /// The root node.
        /// </summary>
        Root,

        /// <summary>
        /// Change to state.
        /// </summary>
        ChangeTo,

        /// <summary>
        /// Switch to state.
        /// </summary>
        SwitchTo,
        
        /// <summary>
        /// Open Url.
        /// </summary>
        OpenUrl,
        /// <summary>
        /// Navigate to target screen.
        /// </summary>
        NavigateTo,

        /// <summary>
        /// Back navigation.
        /// </summary>
        Back,

        /// <summary>
        /// Close navigation.
        /// </summary>
        Close,

        /// <summary>
        /// No navigation.
        /// </summary>
        Disconnected,
    }
}
