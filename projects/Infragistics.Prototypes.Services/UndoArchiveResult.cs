namespace Infragistics.Prototypes.Services
{
    /// <summary>
    /// Represents restore archive operation result.
    /// </summary>
    public class UndoArchiveResult
    {
        /// <summary>
        /// Gets or sets a <code>True</code> value whether the operation 
        /// has been completed successfully.
        /// </summary>
        public bool Success { get; set; }

        /// <summary>
        /// Gets or sets a full path of restored file or folder. The value is available only if <see cref="Success"/> is <code>True</code>.
        /// </summary>
        public string RestoredFullName { get; set; }

        /// <summary>
        /// Gets or sets a full path of archived file or folder. The value is available only if <see cref="Success"/> is <code>True</code>.
        /// </summary>
        public string ArchivedFullName { get; set; }
    }
}
