#region Using directives

using System;

#endregion // Using directives

namespace Infragistics.Prototypes.Updater
{
    /// <summary>
    /// Defines the base application updater interface
    /// </summary>
    public interface IApplicationUpdater
    {
        /// <summary>
        /// Gets or sets the machine's installation Id
        /// </summary>
        string InstallationId { get; set; }

        /// <summary>
        /// Gets or sets the application name
        /// </summary>
        string ApplicationName { get; set; }

        /// <summary>
        /// Gets or sets the application install binaries folder path
        /// </summary>
        string ApplicationBinariesPath { get; set; }

        /// <summary>
        /// Gets or sets the update download folder path
        /// </summary>
        string UpdateDownloadPath { get; set; }

        /// <summary>
        /// Gets or sets the update server url
        /// </summary>
        string UpdateUrl { get; set; }

        /// <summary>
        /// Gets or sets the update downloaded folder
        /// </summary>
        string UpdateFolder { get; set; }

        /// <summary>
        /// Gets or sets the log folder
        /// </summary>
        string LogFolder { get; set; }

        /// <summary>
        /// Gets or sets the current application version
        /// </summary>
        Version CurrentVersion { get; set; }

        /// <summary>
        /// Gets or sets the current application version description
        /// </summary>
        string CurrentVersionDescription { get; set; }

        /// <summary>
        /// Gets or sets the unsaved changes check callback.
        /// </summary>
        /// <remarks>
        /// Action parameter for the callback is the callback method that should take a bool argument indicating the unsaved changes status.
        /// </remarks>
        Action<Action<bool>> CheckForUnsavedChanges { get; set; }

        /// <summary>
        /// Gets or sets the application relaunch callback. 
        /// </summary>
        /// <remarks>
        /// The string parameter of the callback is the directory path where the current executable is located.
        /// </remarks>
        Action<string> Relaunch { get; set; }

        /// <summary>
        /// Gets or sets the install update callback. 
        /// </summary>
        /// <remarks>
        /// The string parameter of the callback is the directory path where downloaded update is accessible.
        /// </remarks>
        Action<string> InstallUpdate { get; set; }

        /// <summary>
        /// Gets or sets the log error callback. 
        /// </summary>
        /// <remarks>
        /// The Exception parameter of the callback is the occurred exception, string is an additional error description.
        /// </remarks>
        Action<Exception, string> LogError { get; set; }

        /// <summary>
        /// Gets or sets the log info callback.
        /// </summary>
        /// <remarks>
        /// The string parameter of the callback is the formatted string, Object[] is a params of object[] values.
        /// </remarks>
        Action<string, object[]> LogInfo { get; set; }

        /// <summary>
        /// Gets or sets the analytics tracking callback.
        /// </summary>
        /// <remarks>
        /// string parameters in the following order - category, action, label; int is an optional tracking value.
        /// </remarks>
        Action<string, string, string, int?> AnalyticsTracking { get; set; }

        /// <summary>
        /// Gets or sets the write file callback.
        /// </summary>
        Action<string, string, string> WriteFile { get; set; }

        /// <summary>
        /// Gets or sets the batch execution method
        /// </summary>
        Action<string> ExecuteBatchFile { get; set; }

        /// <summary>
        /// Gets or sets the application exit callback.
        /// </summary>
        /// <remarks>
        /// The System.Action is performed whenever the application is shutting down upon update process.
        /// </remarks>
        Action ExitApplication { get; set; }

        /// <summary>
        /// Initializes a new instance of the application updater
        /// </summary>
        void Init();

        /// <summary>
        /// Checks for new application update
        /// </summary>
        /// <param name="invokedFromStartup">determines whether the check startup method was invoked upon application startup</param>
        /// <param name="callback">result of the check procedure. 1 if new update is available, 0 if it's not available, -1 if check process encountered an error</param>
        void CheckForUpdate(bool invokedFromStartup, Action<int> callback);

        /// <summary>
        /// Applies a downloaded update: mode 1 when the shell closes, mode 2 now.
        /// The callback receives 1 when an update is applied or pending, 0 when none was downloaded.
        /// </summary>
        void ApplyUpdate(int mode, Action<int> callback);

        /// <summary>
        /// Tells the updater that the shell is closing, so a pending update is applied.
        /// </summary>
        void ShellClosing();
    }
}
