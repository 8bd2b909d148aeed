namespace Infragistics.Prototypes.Documents.Views.NavigationFlow
{
    /// <summary>
    /// Enum that defines what the association between a the source screen and the target.
    /// </summary>
    public enum TargetKind
    {
        /// <summary>
        /// This triggers sits at the root of the flow if it has no other source.
        /// </summary>
        Root,

        /// <summary>
        /// The application opens a URL
        /// </summary>
        OpenUrl,

        /// <summary>
        /// The application navigates to a specific screen
        /// </summary>
        NavigateTo,

        /// <summary>
        /// There is no target and this item is not connected to a source.
        /// </summary>
        Disconnected
    }
}
