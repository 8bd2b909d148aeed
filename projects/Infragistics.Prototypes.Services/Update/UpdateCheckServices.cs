/*
 * Builds an ordered chain of UpdateCheck links from the configured sources and runs it, turning
 * the chain's single outer callback into this service's state: the check that owned the result,
 * whose updater ApplicationUpdater exposes, the last successful status, and the download start and
 * end events. Initialize has to be called before CheckForUpdates. Each updater gets the host
 * settings and native operations through LoadApplicationUpdaterProperties, and its analytics calls
 * pass through TrackUpdater, which is how a started download becomes known here.
 */
using Infragistics.Prototypes.Activation;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Services.Analytics;
using Infragistics.UX.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Infragistics.Prototypes.Updater;

namespace Infragistics.Prototypes.Services.Update
{
    public partial class UpdateCheckServices : IUpdateCheckServices
    {
        private readonly ILicenseManager _licenseManager;
        private static readonly ILog _Log = LogFactory.GetLogger(typeof(UpdateCheckServices));
        private UpdateCheckConfig _config;
        private List<UpdateCheck> _updatesChecks;
        private UpdateDownloadStatus _latestUpdateStatus;
        /// <summary>
        /// The link that reported through the outer callback; null before that and after each reset
        /// in CheckForUpdates.
        /// </summary>
        private UpdateCheck _selectedCheck;
        /// <summary>
        /// Set by TrackUpdater when the updater starts downloading and cleared when the matching
        /// end event is raised.
        /// </summary>
        private bool _downloadStarted;

        public UpdateCheckServices(ILicenseManager licenseManager)
        {
            _licenseManager = licenseManager;
            _latestUpdateStatus = UpdateDownloadStatus.None;
        }

        public event EventHandler UpdateDownloadStarted;

        public event EventHandler UpdateDownloadEnded;

        public IApplicationUpdater ApplicationUpdater
        {
            get
            {
                if (_selectedCheck == null)
                {
                    return null;
                }
                return _selectedCheck.Updater;
            }
        }

        public UpdateDownloadStatus LatestUpdateStatus
        {
            get
            {
                return _latestUpdateStatus;
            }
        }

        public void Initialize(UpdateCheckConfig config, params UpdateCheckInfo[] updateInfo)
        {
            Infragistics.Models.Data.DataContract.Requires(updateInfo.Length > 0, "updateInfo.Length > 0");
            // Grouping by Id rejects duplicate ids; two sources without an id count as duplicates
            // too, since both ids are null.
            Infragistics.Models.Data.DataContract.Requires(updateInfo.GroupBy(u => u.Id).Count() == updateInfo.Length, "updateInfo can't have repeated items");

            _config = config;
            // Each source gets its own assembly path from its id, but all share the host's version
            // and the same property loader.
            _updatesChecks = updateInfo.Select((u, i) => new UpdateCheck(u.UpdateUrl, BuildTargetDllPath(u.Id), this.LoadApplicationUpdaterProperties, _licenseManager.CurrentIndigoVersion)).ToList();
            // Links each check to the one after it, so with three sources the chain runs 0, 1, 2
            // and the last has no next.
            for (int i = 0; i < _updatesChecks.Count - 1; i++)
            {
                _updatesChecks[i].SetNext(_updatesChecks[i + 1]);
            }
        }

        public void CheckForUpdates(Action<int> statusChangeCallback, bool invokedFromStartup)
        {
            Infragistics.Models.Data.DataContract.Requires(_updatesChecks != null, "_updatesChecks != null");

            if (!Directory.Exists(_config.UpdatesDownloadPath))
            {
                Directory.CreateDirectory(_config.UpdatesDownloadPath);
            }

            // The updater assembly is stored there (BuildTargetDllPath), which nothing else creates on a fresh profile.
            if (!Directory.Exists(_config.ApplicationBinariesPath))
            {
                Directory.CreateDirectory(_config.ApplicationBinariesPath);
            }

            // Resets the selection and download flag so results of an earlier run don't carry into
            // this one.
            _selectedCheck = null;
            _downloadStarted = false;
            // Only the first link is started; the others run through the chain. The callback may
            // fire more than once for the owning link, and the download flag makes
            // UpdateDownloadEnded fire once per started download.
            _updatesChecks[0].CheckForUpdates((selectedCheck, result) =>
                {
                    _selectedCheck = selectedCheck;
                    this.StoreLatestSuccessfulStatusUpdate(result);
                    if (_downloadStarted)
                    {
                        _downloadStarted = false;
                        UpdateDownloadEnded?.Invoke(this, EventArgs.Empty);
                    }
                    statusChangeCallback(result);
                },
                invokedFromStartup);
        }

        private void StoreLatestSuccessfulStatusUpdate(int newStatus)
        {
            // Error statuses and UpdateAvailable leave the stored value alone, so
            // LatestUpdateStatus keeps the last successful result, or None if there never was one.
            switch ((UpdateDownloadStatus)newStatus)
            {
                case UpdateDownloadStatus.UpdateDownloaded:
                case UpdateDownloadStatus.AutomaticUpdateDownloaded:
                case UpdateDownloadStatus.NoUpdateAvailable:
                    _latestUpdateStatus = (UpdateDownloadStatus)newStatus;
                    break;
            }
        }

        private void LoadApplicationUpdaterProperties(IApplicationUpdater updater)
        {
            updater.ApplicationName = _config.ApplicationName;
            updater.CurrentVersion = _licenseManager.CurrentIndigoVersion;
            updater.CurrentVersionDescription = _config.CurrentVersionDescription;
            updater.UpdateDownloadPath = _config.UpdatesDownloadPath;
            updater.ApplicationBinariesPath = _config.ApplicationBinariesPath;
            updater.LogFolder = _config.LogPath;
            updater.CheckForUnsavedChanges = _config.CheckForUnsavedChangesAction;
            updater.LogError = (ex, message) => _Log.Error(ex, message);
            updater.LogInfo = (format, args) => _Log.Info(format, args);
            updater.InstallationId = AnalyticsTracker.InstallationId;
            updater.UpdateFolder = _config.UpdatesDownloadPath;
            // Routed through TrackUpdater instead of straight to AnalyticsTracker so the start of
            // a download can be noticed.
            updater.AnalyticsTracking = this.TrackUpdater;
            // The install and the relaunch are the host's.
            updater.Relaunch = NativeExtensions.Relaunch;
            updater.InstallUpdate = NativeExtensions.InstallUpdate;
            updater.WriteFile = NativeExtensions.WriteFile;
            updater.ExecuteBatchFile = NativeExtensions.ExecuteBatchFile;
            updater.ExitApplication = NativeExtensions.ExitApplication;
        }

        /// <summary>
        /// The updater tracks the start of its download (the updater's AnalyticsTrackingConstants.ADownloadUpdateStart, the same action):
        /// that is where the shell learns of it.
        /// </summary>
        private void TrackUpdater(string category, string action, string label, int? value)
        {
            AnalyticsTracker.Track(category, action, label, value);
            // The flag set here is what the outer callback in CheckForUpdates checks before
            // raising UpdateDownloadEnded.
            if (action == AnalyticsTracker.ADownloadUpdateStart.ToString())
            {
                _downloadStarted = true;
                UpdateDownloadStarted?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Maps the two known languages to their short names; every other value gives the fixed
        /// fallback text.
        /// </summary>
        private string ConvertToLanguage(ProductLanguage productLanguaje)
        {
            switch (productLanguaje)
            {
                case ProductLanguage.Jp:
                    return "Jp";
                case ProductLanguage.En:
                    return "En";
            }

            return "Unkown";
        }

        private string BuildTargetDllPath(string checkId)
        {
            // An id such as x adds .x before the extension; a null or empty id adds nothing.
            var id = string.IsNullOrEmpty(checkId) ? string.Empty : "." + checkId;
            // On Mac the assembly goes under the downloads folder, elsewhere next to the
            // application binaries.
            if (EnvironmentHelper.IsMac)
            {
                return Path.Combine(_config.UpdatesDownloadPath, string.Format("Infragistics.Prototypes.Updater{0}.dll", id));
            }

            return Path.Combine(_config.ApplicationBinariesPath, string.Format("Infragistics.Prototypes.Updater{0}.dll", id));
        }
    }
}
