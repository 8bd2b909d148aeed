namespace Infragistics.Prototypes.Services.Update
{
    /// <summary>
    /// The integer statuses that the updater (Infragistics.Prototypes.Updater.ApplicationUpdater) answers its CheckForUpdate callback with: its own
    /// UpdateDownloadStatus (1001 succeeded: an update was downloaded, 1002 connection error, 1003 invalid hash, 1004
    /// canceled: no newer version or the user declined it, 1005 error). 1006 is the maintenance release that the shell's
    /// UpdateServices and HelpAboutPanel read; the top notification's names stand for the same values.
    /// </summary>
    public enum UpdateDownloadStatus
    {
        None = 0,
        UpdateDownloaded = 1001,
        OfflineOrUncheckeable = 1002,
        WrongVersionDownloaded = 1003,
        NoUpdateAvailable = 1004,
        ErrorDownloading = 1005,
        AutomaticUpdateDownloaded = 1006,
        UpdateAvailable = 1008,
        ErrorUpgradingInternals = 1009,
        NewMajorVersionAvailable = UpdateDownloaded,
        MaintenanceUpdateFromMaintenanceChannelAvaialble = AutomaticUpdateDownloaded,
        NoUpdateFound = NoUpdateAvailable
    }
}
