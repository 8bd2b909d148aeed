namespace Infragistics.Prototypes.Services.Errors
{
    /// <summary>
    /// Defines the type of dialog to use when showing the error.
    /// </summary>
    public enum DialogType
    {
        /// <summary>
        /// The modal issue an modal dialog.
        /// </summary>
        Modal = 0,

        /// <summary>
        /// The growl type issue an growl notification.
        /// </summary>
        Growl,
        Error,
        Window,
        Sidebar
    }
}
