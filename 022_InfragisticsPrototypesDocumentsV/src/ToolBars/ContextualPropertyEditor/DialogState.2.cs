namespace Infragistics.Prototypes.Documents.Views.ToolBars.ContextualPropertyEditor
{
    /// <summary>
    /// The state of the <see cref="NavigationTargetDialog"/>.
    /// </summary>
    public enum DialogState
    {
        /// <summary>
        /// The available targets are displayed based on the <see cref="TargetType"/>.
        /// </summary>
        SelectTarget,
        
        /// <summary>
        /// Navigation specific options are displayed which means that
        /// <see cref="TargetType"/> is set <see cref="TargetType.Screen"/>.
        /// </summary>
        NavigateTarget,
        
        /// <summary>
        /// URL specific options are displayed which means that
        /// <see cref="TargetType"/> is set <see cref="TargetType.Url"/>.
        /// </summary>
        NavigateToUrlTarget,

        /// <summary>
        /// Screen specific options are displayed which means that
        /// <see cref="TargetType"/> is set <see cref="TargetType.Screen"/>.
        /// </summary>
        NavigateToScreenTarget,
        
        /// <summary>
        /// State specific options are displayed which means that
        /// <see cref="TargetType"/> is set <see cref="TargetType.State"/>.
        /// </summary>
        StateTarget,

        /// <summary>
        /// Options for check relative to source state are displayed.
        /// </summary>
        ConfirmingSourceState
    }
}
