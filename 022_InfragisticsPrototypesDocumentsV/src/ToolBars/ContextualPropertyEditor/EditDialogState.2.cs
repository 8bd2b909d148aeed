namespace Infragistics.Prototypes.Documents.Views.ToolBars.ContextualPropertyEditor
{
    /// <summary>
    /// Defines the state of the <see cref="EditButtonActionDialog"/>.
    /// </summary>
    public enum EditDialogState
    {
        /// <summary>
        /// The default state which essentially represents the ability to edit the current
        /// button action.
        /// </summary>
        Editing,
        /// <summary>
        /// The state for confirming the source state for the transition.
        /// </summary>
        ConfirmingSourceState
    }
}
