namespace Infragistics.Prototypes.Documents.Views.ToolBars.States
{
    /// <summary>
    /// Error kinds for the NavigateTo action.
    /// </summary>
    public enum ErrorKind
    {
        /// <summary>
        /// No error
        /// </summary>
        None,

        /// <summary>
        /// Error: The target screen does not exist.
        /// </summary>
        MissingScreen,

        /// <summary>
        /// Error: The target state does not exist.
        /// </summary>
        MissingState
    }
}
