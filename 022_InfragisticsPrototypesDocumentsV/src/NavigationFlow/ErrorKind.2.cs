namespace Infragistics.Prototypes.Documents.Views.NavigationFlow
{
    /// <summary>
    /// Represents an error kind.
    /// </summary>
    public enum ErrorKind
    {
        /// <summary>
        /// No error.
        /// </summary>
        None,
        /// <summary>
        /// The screen is missing.
        /// </summary>
        MissingScreen,
    }
}
