namespace Infragistics.Prototypes.Services.Errors
{
    /// <summary>
    /// The standard error icon displayed in the dialog.
    /// </summary>
    public enum ErrorIcon
    {
        /// <summary>
        /// The undefined
        /// </summary>
        Undefined = 0,

        /// <summary>
        /// The none
        /// </summary>
        None,

        /// <summary>
        /// The error
        /// </summary>
        Error,

        /// <summary>
        /// The warning
        /// </summary>
        Warning,

        /// <summary>
        /// The information
        /// </summary>
        Information,
        Stop,
        WarningRed,
        Default,
        Exclamation
    }
}
