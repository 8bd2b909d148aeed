namespace Infragistics.Prototypes.Updater
{
    /// <summary>
    /// The result of downloading an update.
    /// </summary>
    public enum UpdateDownloadStatus
    {
        /// <summary>
        /// The values start at 1001 so that they are not confused with 0 or a default value.
        /// </summary>
        Succeeded = 1001,
        ConnectionError = 1002,
        InvalidHash = 1003,
        Canceled = 1004,
        UpdateError = 1005,
    }
}
