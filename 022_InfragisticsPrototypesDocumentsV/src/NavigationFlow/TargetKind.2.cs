namespace Infragistics.Prototypes.Documents.Views.NavigationFlow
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
        /// Open Url.
        /// </summary>
        OpenUrl,
        /// <summary>
        /// Navigate to target screen.
        /// </summary>
        NavigateTo,
        /// <summary>
        /// No navigation.
        /// </summary>
        Disconnected,
    }
}
