namespace Infragistics.Prototypes.Documents.Views.ToolBars.States
{
    /// <summary>
    /// A superset of NavigationFlow.TargetKind that adds ChangeTo, SwitchTo, ScreenPartNavigateTo,
    /// Back and Close. The numeric values differ between the two enums: NavigateTo is 2 there and 4
    /// here, so never cast one to the other. A file that uses both namespaces must qualify the
    /// name.
    /// </summary>
    public enum TargetKind
    {
        /// <summary>
        /// This triggers sits at the root of the flow if it has no other source.
        /// </summary>
        Root,

        /// <summary>
        /// When clicked a state triggers a state change to the target state of the action.
        /// </summary>
        ChangeTo,

        /// <summary>
        /// When clicked a state triggers a state switch to the target state of the action. State switches cause sequential state changes instead of
        /// direct state changes.
        /// </summary>
        SwitchTo,

        /// <summary>
        /// The application opens a URL
        /// </summary>
        OpenUrl,

        /// <summary>
        /// The application navigates to a specific screen
        /// </summary>
        NavigateTo,

        /// <summary>
        /// The application navigates to a specific screen part
        /// </summary>
        ScreenPartNavigateTo,

        /// <summary>
        /// The application navigates to previous screen.
        /// </summary>
        Back,

        /// <summary>
        /// The application closes the Content View Container in the runtime.
        /// </summary>
        Close,

        /// <summary>
        /// There is no target and this item is not connected to a source.
        /// </summary>
        Disconnected
    }
}
