using System;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;

namespace Infragistics.Prototypes.Updater
{
    /// <summary>
    /// Implementation of <see cref="IApplicationUpdater"/> interface.
    /// </summary>
    public class ApplicationUpdater : IApplicationUpdater
    {
        /// <summary>
        /// The core functionality of the Updater.
        /// </summary>
        readonly IUpdaterCore _updater;

        /// <summary>
        /// Manages the dialogs and its behavior.
        /// </summary>
        readonly IUpdateDialogsManager _dialogsManager;

        #region Properties

        /// <summary>
        /// Gets or sets the the unique identifier of the current installation.
        /// </summary>
        public string InstallationId
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the name of the application (without extension).
        /// </summary>
        /// <example>
        /// For a .NET assembly named "Indigo.exe", the application is "Indigo".
        /// </example>
        public string ApplicationName
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the path of the folder where the application files are located.
        /// </summary>
        public string ApplicationBinariesPath
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the path of the folder where update files will be downloaded.
        /// </summary>
        public string UpdateDownloadPath
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the URL of the RSS feed for updates.
        /// </summary>
        public string UpdateUrl
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the name of the folder where update files will be downloaded.
        /// </summary>
        public string UpdateFolder
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the path of the folder where logs will be saved.
        /// </summary>
        public string LogFolder
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the <see cref="Version"/> of the current version of the updated application.
        /// </summary>
        public Version CurrentVersion
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the description/name of the current version of the updated application.
        /// </summary>
        public string CurrentVersionDescription
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the delegate for a method that invokes a user-bound method
        /// that, if any unsaved changes are found, will display a confirmation message
        /// and use the result to invoke a callback with the user's answer.
        /// </summary>
        /// <value>The check for unsaved changes.</value>
        public Action<Action<bool>> CheckForUnsavedChanges
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the delegate for a method that invokes a user-bound method
        /// that closes the current application and launches a new instance using the specified path.
        /// </summary>
        /// <value>The relaunch user action.</value>
        public Action<string> Relaunch
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the delegate for a method that asynchronously downloads, verifies and 
        /// applies an update, and if successful, relaunches the applicaiton.
        /// </summary>
        /// <value>The install update.</value>
        public Action<string> InstallUpdate
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the delegate for a method that appends an exception to a log file
        /// and sends analytics tracking if the current application is in production mode.
        /// </summary>
        /// <value>The log error.</value>
        public Action<Exception, string> LogError
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the delegate for a method that appends text to a log file
        /// and sends analytics tracking if the current application is in production mode.
        /// </summary>
        /// <value>The log information.</value>
        public Action<string, object[]> LogInfo
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the delegate to invoke a user-bound method that sends analytics tracking.
        /// </summary>
        /// <value>The analytics tracking action.</value>
        public Action<string, string, string, int?> AnalyticsTracking
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the delegate to invoke a user-bound method that writes a file in the target folder.
        /// </summary>
        /// <value>The write file action.</value>
        public Action<string, string, string> WriteFile
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the delegate to invoke a user-bound method that executes the given batch file.
        /// </summary>
        /// <value>The execute batch file action.</value>
        public Action<string> ExecuteBatchFile
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the delegate that will simply close the current application.
        /// </summary>
        /// <value>The exit application action.</value>
        public Action ExitApplication
        {
            get;
            set;
        }

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="T:ApplicationUpdater"/> class.
        /// </summary>
        public ApplicationUpdater()
            : this(UISynchronizationContext.Current, null, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:ApplicationUpdater"/> class.
        /// </summary>
        /// <param name="synchronizationContext">The synchronization context.</param>
        /// <param name="dialogsManager">The dialogs manager.</param>
        /// <param name="core">The core service used by the updater.</param>
        ApplicationUpdater(SynchronizationContext synchronizationContext, IUpdateDialogsManager dialogsManager, IUpdaterCore core)
        {
            // Null arguments fall back to default implementations bound to the same
            // synchronization context, so the public constructor always has both collaborators.
            _updater = core ?? new UpdaterCore(synchronizationContext);
            _dialogsManager = dialogsManager ?? new UpdateDialogsManager(synchronizationContext);
        }

        #region Methods

        /// <summary>
        /// Initializes all properties of the IApplicationUpdater instance.
        /// </summary>
        public void Init()
        {
            // Init copies the current property values once. Later changes to these properties do
            // not reach the core unless Init is called again.
            _updater.UpdateFolder = this.UpdateFolder;
            _updater.LogFolder = this.LogFolder;
            _updater.ApplicationName = this.ApplicationName;
            _updater.CurrentVersion = this.CurrentVersion;
            _updater.CurrentVersionDescription = this.CurrentVersionDescription;
            _updater.ApplicationBinariesPath = this.ApplicationBinariesPath;
            _updater.WriteFile = this.WriteFile;
            _updater.ExecuteBatchFile = this.ExecuteBatchFile;
            _updater.Relaunch = this.Relaunch;
            _updater.ExitApplication = this.ExitApplication;
            // The handler reads this.LogError when an event fires, not when Init runs. Assigning
            // or clearing LogError after Init still takes effect, and a null delegate is skipped.
            _updater.LogError+=(ex, str)=>
            {
                if (this.LogError != null)
                    this.LogError(ex, str);
            };
            // Same late lookup as for LogError. Calling Init more than once adds another pair of
            // handlers, so each message would be logged again.
            _updater.LogInfo+=(strFormat, strParams)=>
            {
                if (this.LogInfo != null)
                    this.LogInfo(strFormat, strParams);
            };         
        }

        /// <summary>
        /// Checks for updates and executes the callback with number of new updates found.
        /// </summary>
        /// <param name="invokedFromStartup">if set to <c>true</c> [invoked from startup].</param>
        /// <param name="callback">The callback.</param>
        public void CheckForUpdate(bool invokedFromStartup, Action<int> callback)
        {
            // Without a callback the check is skipped entirely: no busy indicator, no request and
            // no dialogs.
            if (callback== null)
            {
                return;
            }

            if (this.LogInfo != null)
                this.LogInfo("Checking for updates", new object[] { });

            // Every path below must call StopBusyIndicator, or the busy state stays on.
            _dialogsManager.StartBusyIndicator(SR.Updater_CheckingForUpdatesStatus);
            WebClient client = new WebClient();
            
            client.OpenReadCompleted+=(s1,e1)=>
            {
                // On a network failure the caller gets 0 before the error dialog is shown, so it
                // is not held up by the dialog.
                if (e1.Error != null)
                {
                    _dialogsManager.StopBusyIndicator();
                    callback(0);
                    _dialogsManager.ShowConnectionErrorDialog();
                    if (this.LogError != null)
                        this.LogError(e1.Error, string.Format("Could not retrieve public RSS update feed: {0}", UpdateUrl));
                    return;                    
                }

                try
                {
                    // A synchronous exception from parsing is caught below. An exception raised
                    // later from an asynchronous callback is not covered by this try.
                    _updater.ParseVersionInfoXml(e1.Result, availableVersions =>
                    {
                        // A null or empty result is handled the same way as a feed with no items.
                        if (availableVersions != null && (availableVersions.Count() > 0))
                        {
                            if (this.LogInfo != null)
                                this.LogInfo("Parsed rss feed, {0} items found", new object[] { availableVersions.Count() });

                            // The callback receives the number of parsed items newer than
                            // CurrentVersion. For example, 3 items with one newer gives 1.
                            callback(availableVersions.Count(item => item.Version > CurrentVersion));

                            // One item with a Version greater than CurrentVersion is enough to
                            // offer the update. If CurrentVersion is null, the comparison is false
                            // for every item.
                            bool hasMoreRecentUpdates = false;
                            foreach (var v in availableVersions)
                            {
                                if (v.Version > CurrentVersion)
                                {
                                    hasMoreRecentUpdates = true;
                                }
                            }

                            // If InstallUpdate is null, the user sees the no-update dialog even
                            // when newer items exist.
                            if (hasMoreRecentUpdates && (InstallUpdate != null))
                            {
                                // The experience here is always Normal, so the analytics category
                                // below resolves to "Update dialog".
                                UpdateExperience updateExperience = UpdateExperience.Normal;
                                _dialogsManager.StopBusyIndicator();
                                _dialogsManager.ShowUpdateAvailableDialog(updateExperience, availableVersions, result =>
                                    {
                                        // The deferral task is obtained before the result is
                                        // handled.
                                        var task = result.Deferral != null ? result.Deferral.GetTask() : null;

                                        // The result is compared with true explicitly, so a null
                                        // result counts as No.
                                        if (result.Result == true)
                                        {
                                            InstallUpdate(this.UpdateDownloadPath);
                                            if (AnalyticsTracking != null)
                                            {
                                                AnalyticsTracking(updateExperience == UpdateExperience.Normal ? "Update dialog" : "Update to v2.0", "User Clicked",
                                                (invokedFromStartup ? "Startup" : "Help page") + " - Yes", -1);
                                            }
                                        }
                                        else
                                        {
                                            if (AnalyticsTracking != null)
                                            {
                                                AnalyticsTracking(updateExperience == UpdateExperience.Normal ? "Update dialog" : "Update to v2.0", "User Clicked",
                                                (invokedFromStartup ? "Startup" : "Help page") + " - No", -1);
                                            }
                                        }

                                        // The result is marked as completed on both the Yes and No
                                        // paths, after InstallUpdate has started and the analytics
                                        // call has been made.
                                        result.MarkAsCompleted();
                                    });
                            }
                            else
                            {
                                _dialogsManager.StopBusyIndicator();
                                _dialogsManager.ShowNoUpdateAvailableDialog();
                            }
                        }
                        else
                        {
                            // This order also differs from the error path: the callback runs
                            // before the busy indicator is stopped.
                            callback(0);
                            _dialogsManager.StopBusyIndicator();
                            
                            if (this.LogInfo != null)
                                this.LogInfo("Could not parse xml feed, no items found", new object[] { });
                          
                            _dialogsManager.ShowNoUpdateAvailableDialog();
                        }
                    });
                }
                catch (Exception ex)
                {
                    // On a parse failure the user sees "no updates", not a connection error. The
                    // failure only reaches the log.
                    _dialogsManager.StopBusyIndicator();
                    
                    if (this.LogError != null)
                        this.LogError(ex,  "Failed to process public RSS update feed.");
                    
                    callback(0);
                    _dialogsManager.ShowNoUpdateAvailableDialog();
                }
            };
            
            // A null or malformed UpdateUrl makes the Uri constructor throw here, on the caller's
            // thread, after the busy indicator has already started.
            client.OpenReadAsync(new Uri(UpdateUrl));
        }

        #endregion
    }
}
