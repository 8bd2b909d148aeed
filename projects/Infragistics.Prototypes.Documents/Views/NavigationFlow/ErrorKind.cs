namespace Infragistics.Prototypes.Documents.Views.NavigationFlow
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
        MissingScreen
    }
}
