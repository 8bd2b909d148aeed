namespace Infragistics.Prototypes.Documents.Views.Services
{
    /// <summary>
    /// Specifies the level of severity for a notice.
    /// </summary>
    public enum NoticeSeverity
    {
        /// <summary>
        /// For informational notices that igniter can choose to show or not.
        /// </summary>
        Info,

        /// <summary>
        /// For warning notices. Generally such notices shouldn't prevent the igniter from completing the export operations.
        /// </summary>
        Warning,

        /// <summary>
        /// For error notices. Generally such notices would prevent the igniter from completing the export operations.
        /// </summary>
        Error
    }
}
