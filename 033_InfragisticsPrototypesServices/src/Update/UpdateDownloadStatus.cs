namespace Infragistics.Prototypes.Services.Update
{
    /// <summary>
    /// The integer statuses that the updater reports to its callback (1002 connection error, 1005 error,
    /// 1006 maintenance update ready, 1007 no updates, as the shell's UpdateServices reads them).
    /// </summary>
    public enum UpdateDownloadStatus
    {
        None = 0,
        UpdateAvailable = 1001,
        OfflineOrUncheckeable = 1002,
        UpdateDownloaded = 1003,
        WrongVersionDownloaded = 1004,
        ErrorDownloading = 1005,
        AutomaticUpdateDownloaded = 1006,
        NoUpdateAvailable = 1007,
        ErrorUpgradingInternals = 1008,
        NewMajorVersionAvailable,
        MaintenanceUpdateFromMaintenanceChannelAvaialble,
        NoUpdateFound
    }
}
