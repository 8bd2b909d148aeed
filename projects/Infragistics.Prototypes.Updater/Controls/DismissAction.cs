namespace Infragistics.Prototypes.Updater.Controls
{
    /// <summary>
    /// The action that dismissed a dialog.
    /// </summary>
    public enum DismissAction
    {
        /// <summary>
        /// EscPressed lets a handler tell a keyboard dismissal apart from either button.
        /// </summary>
        LeftButtonClick,
        RightButtonClick,
        EscPressed,
    }
}
