namespace Infragistics.Prototypes.Documents.Views.ToolBars.ContextualPropertyEditor
{
    /// <summary>
    /// Represents the state of the EditDialog's animation. It hides the EditDialog when the ConfirmingState is
    /// present. This is so that we can show the Dialog asking somebody to verify if they would like to make
    /// changes to a screen state other than the current state.
    /// </summary>
    public enum EditDialogState
    {
        /// <summary>
        /// Displays the EditDialog normally
        /// </summary>
        Editing,

        /// <summary>
        /// Displays the EditDialog as hidden.
        /// </summary>
        ConfirmingSourceState,
    }
}
