/*
 * Checks for application updates by fetching an updater assembly from the update server, keeping a
 * copy on disk, loading it and passing the check to it. CheckForUpdates records whether the call
 * came from startup and shows the busy indicator for user checks. It then calls DownloadUpdateDll,
 * which sends the local copy's checksum and hands the reply back on the UI thread. A reply of
 * Latest means the stored file is current; any other reply is the new assembly, which is written
 * to UpdateDllPath and loaded. LoadUpdateDll creates the updater, adapts it to IApplicationUpdater
 * and gives it settings and callbacks before Init. Failures report an integer code to the callback
 * and, for user checks, show a dialog.
 */
using System;
using System.Diagnostics;
using Infragistics.Prototypes.Services;

namespace Infragistics.Prototypes.Shell.Services.Update
{
    using Infragistics.Prototypes.Updater;
    using Infragistics.Prototypes.Extensions;
    using Infragistics.Prototypes.Services.Analytics;
    using System.IO;
    using System.Net;
    using System.Windows;
    using System.Windows.Controls;
    using Infragistics.Models.Data.Adapters;
    using Infragistics.UX.Logging;
    using System.Reflection;

    public class UpdateService
    {
        #region Fields
        /// <summary>
        /// Codes passed to the CheckForUpdates callback when the check fails before the updater
        /// runs; any other values come from the updater's own CheckForUpdate.
        /// </summary>
        private const int NoConnectionErrorCode = 1002;
        private const int DownloadCancelledErrorCode = 1004;
        private const int UnexpectedErrorCode = 1005;

        private static readonly ILog _Log = LogFactory.GetLogger(typeof(UpdateService));
        /// <summary>
        /// Set at the start of each check and read later by async callbacks to decide whether error
        /// dialogs appear.
        /// </summary>
        private bool _invokedFromStartup;

        #endregion

        #region public properies
        /// <summary>
        /// Gets the application updater.
        /// </summary>
        /// <value>The application updater.</value>
        internal IApplicationUpdater ApplicationUpdater { get; private set; }

        /// <summary>
        /// Gets or sets the check for unsaved changes action.
        /// </summary>
        /// <value>The check for unsaved changes action.</value>
        internal Action<Action<bool>> CheckForUnsavedChangesAction{ get; set; }

        /// <summary>
        /// Gets or sets the current version description.
        /// </summary>
        /// <value>The current version description.</value>
        internal string CurrentVersionDescription { get; set; }

        /// <summary>
        /// Gets or sets the busy indicator.
        /// </summary>
        /// <value>The busy indicator.</value>
        internal BusyIndicator BusyIndicator { get; set; }

        /// <summary>
        /// On Mac the updater assembly lives in the downloads folder and elsewhere next to the
        /// application binaries. The checksum, the disk write and the disk load all use this path.
        /// </summary>
        internal string UpdateDllPath
        {
            get
            {
                if (EnvironmentHelper.IsMac)
                {
                    return Path.Combine(AppConfig.UpdatesDownloadPath, "Infragistics.Prototypes.Updater.dll");
                }

                return Path.Combine(AppConfig.ApplicationBinariesPath, "Infragistics.Prototypes.Updater.dll"); 
            }
        }
        #endregion

        #region public methods

        /// <summary>
        /// Checks for updates.
        /// </summary>
        /// <param name="callback">The callback.</param>
        /// <param name="invokedFromStartup">if set to <c>true</c> [invoked from startup].</param>
        public void CheckForUpdates(Action<int> callback, bool invokedFromStartup)
        {
            this._invokedFromStartup = invokedFromStartup;
            // Empty for startup checks, so that log line has no suffix.
            string logWhyCheck = invokedFromStartup ? string.Empty : "(invoked by user)";

            _Log.Debug("Check for updates {0} started.", logWhyCheck);
            try
            {
                // Only user checks show the busy indicator, so BusyIndicator has to be set before
                // a user check.
                if (!this._invokedFromStartup)
                {
                    this.BusyIndicator.IsBusy = true;
                    this.BusyIndicator.BusyContent = SR.Updater_CheckingForUpdatesStatus;
                }

                this.DownloadUpdateDll(
                    x =>
                        {
                            // Runs on the UI thread. A download error maps to UnexpectedErrorCode
                            // and a cancellation to DownloadCancelledErrorCode; otherwise the
                            // reply is read.
                            if (x.Error != null)
                            {
                                _Log.Error(x.Error, "Error loading update dll");
                                callback(UnexpectedErrorCode);
                                this.ShowErrorDialog();
                            }
                            else if (x.Cancelled)
                            {
                                callback(DownloadCancelledErrorCode);
                                this.ShowErrorDialog();
                            }
                            else
                            {
                                try
                                {
                                    if (x.Result != null)
                                    {
                                        var sr = new StreamReader(x.Result);
                                        // The whole reply is read as text to test for the Latest
                                        // marker, which leaves the stream position at its end.
                                        string result = sr.ReadToEnd();

                                        // A case-insensitive exact match on Latest means the
                                        // stored file is current. It is loaded from disk only if
                                        // no updater was loaded earlier in this service's life.
                                        if (result != null && result.Equals("Latest", StringComparison.OrdinalIgnoreCase))
                                        {
                                            //File is the latest version, load it from file system only if the update manager is not already loaded (it can be loaded from the currently downloaded dll)
                                            if (this.ApplicationUpdater == null)
                                            {
                                                using (var dllStream = new FileStream(this.UpdateDllPath, FileMode.Open))
                                                {
                                                    this.LoadUpdateDll(dllStream);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Rewinds after the text read so that the full stream
                                            // is copied. The old file is deleted and the download
                                            // folder is created before the new bytes are written.
                                            x.Result.Position = 0;

                                            //Not the latest version. Let's download and overwrite the existing one.
                                            if (File.Exists(this.UpdateDllPath))
                                            {
                                                File.Delete(this.UpdateDllPath);
                                            }

                                            // Ensure that the updates download directory exists
                                            if (!Directory.Exists(AppConfig.UpdatesDownloadPath))
                                            {
                                                Directory.CreateDirectory(AppConfig.UpdatesDownloadPath);
                                            }

                                            // Writes the stream's bytes to UpdateDllPath so the
                                            // next check sends this file's checksum.
                                            using (var stream = new FileStream(this.UpdateDllPath, FileMode.Create))
                                            {
                                                using (var writer = new BinaryWriter(stream))
                                                {
                                                    var bytesInStream = new byte[x.Result.Length];
                                                    x.Result.Read(bytesInStream, 0, bytesInStream.Length);
                                                    writer.Write(bytesInStream);
                                                }
                                            }

                                            // Rewound again because the copy left the position at
                                            // the end; the assembly is loaded from memory, not
                                            // from the written file.
                                            x.Result.Position = 0;
                                            this.LoadUpdateDll(x.Result);
                                        }

                                        // When no updater is loaded, the result is reported as
                                        // NoConnectionErrorCode. Otherwise the updater reports
                                        // through the same callback.
                                        if (this.ApplicationUpdater != null)
                                        {
                                            this.ApplicationUpdater.CheckForUpdate(this._invokedFromStartup, callback);
                                        }
                                        else
                                        {
                                            callback(NoConnectionErrorCode);
                                            this.ShowErrorDialog();
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // Failures while reading, writing or loading the assembly end
                                    // as UnexpectedErrorCode.
                                    _Log.Error(ex, "Error loading update dll");
                                    callback(UnexpectedErrorCode);
                                    this.ShowErrorDialog();
                                }
                            }
                        });
            }
            catch (Exception ex)
            {
                // Covers only starting the work. DownloadUpdateDll queues a task and returns, so
                // download failures arrive through the inner callback instead.
                _Log.Debug(ex, "Check for updates {0} failed.", logWhyCheck);
                callback(NoConnectionErrorCode);
                this.ShowConnectionErrorDialog();
            }
        }

        /// <summary>
        /// Logs the update.
        /// </summary>
        /// <param name="currentInstallInfo">The current install info.</param>
        public void LogUpdate(string currentInstallInfo)
        {
            // Requires a loaded ApplicationUpdater and points its LogInfo at this service's
            // LogInfo.
            this.ApplicationUpdater.LogInfo = this.LogInfo;
        }

        #endregion

        #region private methods
        private void LogInfo(string arg1, object[] arg2)
        {
            // Forwards the format string and arguments to the info log.
            _Log.Info(arg1, arg2);
        }

        private void LoadUpdateDll(Stream result)
        {
            // Loads the assembly from the stream and creates ApplicationUpdater by its full type
            // name with its parameterless constructor. It then adapts the object to
            // IApplicationUpdater, passing a new Guid string as the second argument.
            var assemblyPart = new AssemblyPart();
            Assembly assembly = assemblyPart.Load(result);

            object updaterObject = Activator.CreateInstance(assembly.GetType("Infragistics.Prototypes.Updater.ApplicationUpdater"));
            this.ApplicationUpdater = DynamicAdapterCreator.Adapt<IApplicationUpdater>(updaterObject, Guid.NewGuid().ToString(), null);

            // Every setting and hook is assigned before Init. They cover the app paths, update
            // URL, current version and description, the unsaved-changes check, logging, analytics,
            // and native relaunch, install, exit, batch-file and file-write calls.
            this.ApplicationUpdater.InstallationId = AnalyticsTracker.InstallationId;
            this.ApplicationUpdater.ApplicationName = AppConfig.ApplicationName;
            this.ApplicationUpdater.ApplicationBinariesPath = AppConfig.ApplicationBinariesPath;
            this.ApplicationUpdater.UpdateDownloadPath = AppConfig.UpdatesDownloadPath;
            this.ApplicationUpdater.UpdateUrl = AppConfig.UpdateUrl;
            this.ApplicationUpdater.CurrentVersion = new AssemblyHelper().AssemblyVersion;
            this.ApplicationUpdater.CurrentVersionDescription = this.CurrentVersionDescription;
            this.ApplicationUpdater.CheckForUnsavedChanges = CheckForUnsavedChangesAction;
            this.ApplicationUpdater.Relaunch = NativeExtensions.Relaunch;
            this.ApplicationUpdater.InstallUpdate = NativeExtensions.InstallUpdate;
            this.ApplicationUpdater.LogError = (ex, message) => _Log.Error(ex, message);
            this.ApplicationUpdater.LogInfo = (message, parameters) => _Log.Info(message, parameters);
            this.ApplicationUpdater.AnalyticsTracking = AnalyticsTracker.Track;
            this.ApplicationUpdater.LogFolder = AppConfig.LogPath;
            this.ApplicationUpdater.UpdateFolder = AppConfig.UpdatesDownloadPath;
            this.ApplicationUpdater.ExitApplication = NativeExtensions.ExitApplication;
            this.ApplicationUpdater.ExecuteBatchFile = NativeExtensions.ExecuteBatchFile;
            this.ApplicationUpdater.WriteFile = NativeExtensions.WriteFile;
            this.ApplicationUpdater.Init();
        }

        private void DownloadUpdateDll(Action<OpenReadCompletedEventArgs> nextAction)
        {
            // Runs on a background task; the reply is marshalled back to the UI thread before
            // nextAction sees it.
            System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                    //Use check sum of dll if it exists
                    string checkSum = string.Empty;

                    // If reading the checksum throws, it stays empty and the request is still
                    // sent.
                    try
                    {
                        checkSum = new FileInfo(this.UpdateDllPath).GetCheckSum();
                    }
                    catch (Exception)
                    {
                    }

                    // The query carries the checksum plus the current tick count as a cache
                    // buster, so each request URL differs; a checksum abc at ticks 123 gives
                    // UpdateDownloadHandler.ashx?Hash=abc&cachebuster=123 after the update URL.
                    var uri = new Uri(AppConfig.UpdateUrl + "UpdateDownloadHandler.ashx?Hash=" + checkSum + "&cachebuster=" + DateTime.Now.Ticks.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    var webClient = new TimedWebClient();
                    webClient.OpenReadCompleted += (s, eventArgs) =>
                        {
                            // After download we should reset application state accordingly.
                            UIElementExtensions.RunOnUi(
                                () =>
                                {
                                    // Hands the completed read, with its error, cancellation or
                                    // result stream, to nextAction on the UI thread.
                                    nextAction(eventArgs);
                                },
                                false);
                        };

                    // Start the download; the callback runs when the server times out.
                    webClient.OpenReadAsync(uri, () =>
                        {
                            // Do not show no connection error message if this is auto triggered check for updates.
                            if (!this._invokedFromStartup)
                            {
                                UIElementExtensions.RunOnUi(() => ConnectivityError.ShowDialog(() => { }), false);
                            }
                        });
                });
        }

        private void ShowConnectionErrorDialog()
        {
            // Always clears the busy indicator on the UI thread, but only user checks see the
            // connectivity dialog.
            UIElementExtensions.RunOnUi(() => this.BusyIndicator.IsBusy = false, false);
            if (!this._invokedFromStartup)
            {
                UIElementExtensions.RunOnUi(() => ConnectivityError.ShowDialog(() => { }), false);
            }
        }

        private void ShowErrorDialog()
        {
            // Same steps as ShowConnectionErrorDialog, but shows UpdateError instead of
            // ConnectivityError.
            UIElementExtensions.RunOnUi(() => this.BusyIndicator.IsBusy = false, false);
            if (!this._invokedFromStartup)
            {
                UIElementExtensions.RunOnUi(() => UpdateError.ShowDialog(() => { }), false);
            }
        }
        #endregion
    }
}
