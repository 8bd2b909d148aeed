/*
 * Coordinates the host application's update cycle: the host sets the properties, calls Init, then
 * CheckForUpdate, and the class moves from checking to asking, downloading and applying. Init
 * builds one UpdaterCore from the properties and shares it with UpdateChecker and
 * UpdateDownloader, so every property must be set before Init, and later changes do not reach
 * those objects. Finished downloads are kept in _downloadedUpdateFiles; once that list has files,
 * a new check applies them instead of contacting the server again. _installingUpdate stops the
 * apply step from overlapping itself, and _applyOnClose defers the apply to ShellClosing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Prototypes.Updater.Extensions;

namespace Infragistics.Prototypes.Updater
{
    public class ApplicationUpdater : IApplicationUpdater
    {
        private IUpdaterCore _updaterCore;
        private UpdateDownloader _updateDownloader;
        private IUpdateDialogsManager _updateDialogsManager;
        private UpdateChecker _updateChecker;
        private bool _installingUpdate;
        private bool _applyOnClose;
        private List<DownloadedFile> _downloadedUpdateFiles;
        /// <summary>
        /// Lowest major version at which a jump across majors is shown as the UpdateToV2 experience
        /// rather than the normal one.
        /// </summary>
        private const int _V2Major = 2;
        private const bool _ForceV2Experience = false;

        #region Properties

        public string InstallationId { get; set; }
        public string ApplicationName { get; set; }
        public string UpdateUrl { get; set; }
        public string UpdateFolder { get; set; }
        public string LogFolder { get; set; }
        public string UpdateDownloadPath { get; set; }
        public string ApplicationBinariesPath { get; set; }
        public Version CurrentVersion { get; set; }
        public string CurrentVersionDescription { get; set; }
        public Action<Action<bool>> CheckForUnsavedChanges { get; set; }
        public Action<string> Relaunch { get; set; }
        public Action<string> InstallUpdate { get; set; }
        public Action<Exception, string> LogError { get; set; }
        public Action<string, object[]> LogInfo { get; set; }
        public Action<string, string, string, int?> AnalyticsTracking { get; set; }

        public Action<string, string, string> WriteFile { get; set; }
        public Action<string> ExecuteBatchFile { get; set; }
        public Action ExitApplication { get; set; }

        #endregion

        #region IApplicationUpdater implementation

        /// <summary>
        /// Picks the dialog style from the installed and latest major versions. For example,
        /// installed 1.4 and latest 2.0 gives UpdateToV2; installed 2.3 and latest 2.5 gives
        /// Normal; installed 0.9 and latest 1.0 gives Normal because 1 is below _V2Major. A missing
        /// version on either side also gives Normal.
        /// </summary>
        protected UpdateExperience UpdateExperience
        {
            get
            {
                if (CurrentVersion == null || _updaterCore.LatestVersion == null)
                {
                    return UpdateExperience.Normal;
                }

                // The server's version string is parsed with System.Version, so "2.0.1" yields
                // Major 2.
                var latestVer = new Version(_updaterCore.LatestVersion.Version);
                if ((CurrentVersion.Major == latestVer.Major))
                {
                    return UpdateExperience.Normal;
                }
                else if ((CurrentVersion.Major < latestVer.Major))
                {
                    if ((latestVer.Major >= _V2Major))
                    {
                        return UpdateExperience.UpdateToV2;
                    }
                }
                else
                {
                    // showing library current version is greater than  xaml server latest version
                    return UpdateExperience.Normal;
                }

                return UpdateExperience.Normal;
            }
        }

        public void Init()
        {
            _updaterCore = new UpdaterCore
            {
                ApplicationBinariesPath = ApplicationBinariesPath,
                ApplicationName = ApplicationName,
                LogError = LogError,
                LogInfo = LogInfo,
                CurrentVersion = CurrentVersion,
                CurrentVersionDescription = CurrentVersionDescription,
                Relaunch = Relaunch,
                ExitApplication = ExitApplication,
                ExecuteBatchFile = ExecuteBatchFile,
                WriteFile = WriteFile,
                LogFolder=LogFolder,
                UpdateFolder=UpdateFolder
            };

            // UpdateDownloader reads UpdateUrl, UpdateDownloadPath and ApplicationName from this
            // instance, which is another reason the properties must be set before Init.
            _updateDownloader = new UpdateDownloader(_updaterCore, this);
            _updateDialogsManager = new UpdateDialogsManager();
            _updateChecker = new UpdateChecker(_updaterCore, _updateDialogsManager, UpdateUrl);
            
            _updaterCore.CleanUpdateFiles();
        }

        public void CheckForUpdate(bool invokedFromStartup, Action<int> callback)
        {
            // A finished download is applied straight away and reported as Succeeded, with no
            // network request.
            if (_downloadedUpdateFiles != null && _downloadedUpdateFiles.Count > 0)
            {
                ApplyUpdate();
                callback((int)UpdateDownloadStatus.Succeeded);
                return;
            }

            // Checks run at startup are silent: no busy indicator and no error or no-update
            // dialogs, so only the callback reports the outcome.
            if (!invokedFromStartup)
            {
                _updateDialogsManager.StartBusyIndicator(SR.Updater_CheckingForUpdatesStatus);
            }

            _updateChecker.GetLatestVersions(invokedFromStartup, latestVersions =>
            {
                // A null list means the request failed or timed out. An empty list means nothing
                // newer exists, and that is reported as Canceled.
                if (latestVersions == null)
                {
                    if (!invokedFromStartup)
                    {
                        _updateDialogsManager.ShowConnectionErrorDialog();
                    }
                    callback((int)UpdateDownloadStatus.ConnectionError);
                    return;
                }

                if (!latestVersions.Any())
                {
                    if (!invokedFromStartup)
                    {
                        _updateDialogsManager.ShowNoUpdateAvailableDialog();
                    }
                    callback((int)UpdateDownloadStatus.Canceled);
                    return;
                }

                // Only an explicit yes starts the download. A null result or a no is reported as
                // Canceled.
                _updateDialogsManager.ShowUpdateAvailableDialog(UpdateExperience, latestVersions, result =>
                {
                    if (result != null && result.IsYes)
                    {
                        DownloadUpdate(callback);
                        return;
                    }
                    callback((int)UpdateDownloadStatus.Canceled);
                });
            });
        }

        /// <summary>
        /// The callback gets 0 when nothing has been downloaded and 1 otherwise. A 1 does not mean
        /// the update was installed, because the unsaved-changes check can still stop it.
        /// </summary>
        public void ApplyUpdate(int mode, Action<int> callback)
        {
            if (_downloadedUpdateFiles == null || _downloadedUpdateFiles.Count == 0)
            {
                callback(0);
                return;
            }

            // Mode 1 waits for ShellClosing; any other mode applies now, with the unsaved-changes check.
            if (mode == 1)
            {
                _applyOnClose = true;
            }
            else
            {
                ApplyUpdate();
            }
            callback(1);
        }

        public void ShellClosing()
        {
            // Runs the apply at most once and skips the unsaved-changes prompt, since the shell is
            // already closing. The flag is never reset afterwards.
            if (_applyOnClose && !_installingUpdate)
            {
                _installingUpdate = true;
                _updaterCore.ApplyUpdate(_downloadedUpdateFiles, ApplicationBinariesPath);
            }
        }

        #endregion

        #region Private members

        private void DownloadUpdate(Action<int> callback)
        {
            // The downloader's callback can arrive on a request thread. RunOnUi moves the dialogs
            // and state changes onto the UI thread.
            _updateDownloader.StartDownload(x =>
            {
                UIElementExtensions.RunOnUi(() =>
                {
                    if (x.Status == UpdateDownloadStatus.Succeeded)
                    {
                        _downloadedUpdateFiles = x.DownloadedFiles;

                        // On a Mac, the first downloaded file, the archive, is passed to
                        // InstallUpdate right away, before the ready dialog is shown.
                        if (_downloadedUpdateFiles.Count > 0 && EnvironmentHelper.IsMac)
                        {
                            InstallUpdate(_downloadedUpdateFiles.First().FinalPath);
                        }

                        _updateDialogsManager.ShowUpdateReadyDialog(UpdateExperience, res =>
                        {
                            if (res != null && res.IsYes)
                            {
                                ApplyUpdate();
                            }
                        });
                    }
                    else if (x.Status == UpdateDownloadStatus.ConnectionError)
                    {
                        _updateDialogsManager.ShowConnectionErrorDialog();
                    }
                    else if (x.Status == UpdateDownloadStatus.InvalidHash)
                    {
                        _updateDialogsManager.ShowInvalidHashDialog();
                    }
                    // The caller's callback runs as soon as the ready dialog is shown, not after
                    // the user answers it. The status comes from UpdateDownloadResult.Status.
                    callback((int)x.Status);
                });
            });
        }

        private void ApplyUpdate()
        {
            // Skips the request while an install is running, so a second request cannot overlap
            // the first.
            if (_installingUpdate)
            {
                return;
            }

            UIElementExtensions.RunOnUi(() =>
            {
                CheckForUnsavedChanges(result =>
               {
                   // If the user keeps the unsaved changes, nothing is installed and
                   // _installingUpdate stays false, so a later request can try again.
                   if (!result)
                   {
                       return;
                   }

                   _installingUpdate = true;

                   if (EnvironmentHelper.IsMac)
                   {
                       Relaunch(_downloadedUpdateFiles.First().FinalPath);
                   }
                   else
                   {
                       _updaterCore.ApplyUpdate(_downloadedUpdateFiles, ApplicationBinariesPath);
                   }

                   // Cleared after the core call returns, so a later request is allowed to apply
                   // again.
                   _installingUpdate = false;
               });
            });
        }
        #endregion
    }
}
