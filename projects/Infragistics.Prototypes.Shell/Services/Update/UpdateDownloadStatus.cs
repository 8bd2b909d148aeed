namespace Infragistics.Prototypes.Shell.Services.Update
{
    /// <summary>
    /// Defines the download update status values
    /// </summary>
    public enum UpdateDownloadStatus
    {
        /// <summary>
        /// Successful download operation status
        /// </summary>
        Succeeded = 1001,

        /// <summary>
        /// Cannot connect to the specified url
        /// </summary>
        ConnectionError = 1002,

        /// <summary>
        /// Calculated HASH does not match the existing file HASH
        /// </summary>
        InvalidHash = 1003,

        /// <summary>
        /// Operation cancelled by the user
        /// </summary>
        Canceled = 1004,

        /// <summary>
        /// Undetermined error during the process cycle
        /// </summary>
        UpdateError = 1005
    }
}
