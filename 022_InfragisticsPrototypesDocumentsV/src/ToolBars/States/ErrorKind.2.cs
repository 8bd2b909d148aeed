namespace Infragistics.Prototypes.Documents.Views.ToolBars.States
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
        /// <summary>
        /// The state is missing.
        /// </summary>
        MissingState,
    }
}
