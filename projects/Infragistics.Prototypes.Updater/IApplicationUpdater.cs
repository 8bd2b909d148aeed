using System;

namespace Infragistics.Prototypes.Updater
{
	/// <summary>
	/// Interface to implement a service that updates an application from an xml feed.
	/// </summary>
	public interface IApplicationUpdater 
	{
        /// <summary>
        /// Gets or sets the the unique identifier of the current installation.
        /// </summary>
        string InstallationId { get; set; }

        /// <summary>
        /// Gets or sets the name of the application (without extension).
        /// </summary>
        /// <example>
        /// For a .NET assembly named "Indigo.exe", the application is "Indigo".
        /// </example>
        string ApplicationName { get; set; }

        /// <summary>
        /// Gets or sets the path of the folder where the application files are located.
        /// </summary>
        string ApplicationBinariesPath { get; set; }

        /// <summary>
        /// Gets or sets the path of the folder where update files will be downloaded.
        /// </summary>
        string UpdateDownloadPath { get; set; }

        /// <summary>
        /// Gets or sets the URL of the RSS feed for updates.
        /// </summary>
        string UpdateUrl { get; set; }

        /// <summary>
        /// Gets or sets the name of the folder where update files will be downloaded.
        /// </summary>
        string UpdateFolder { get; set; }

        /// <summary>
        /// Gets or sets the path of the folder where logs will be saved.
        /// </summary>
        string LogFolder { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="Version"/> of the current version of the updated application.
        /// </summary>
        Version CurrentVersion { get; set; }

        /// <summary>
        /// Gets or sets the description/name of the current version of the updated application.
        /// </summary>
        string CurrentVersionDescription { get; set; }

        /// <summary>
        /// Gets or sets the delegate for a method that invokes a user-bound method
        /// that, if any unsaved changes are found, will display a confirmation message 
        /// and use the result to invoke a callback with the user's answer.
        /// </summary>
        /// <value>The check for unsaved changes.</value>
        Action<Action<bool>> CheckForUnsavedChanges { get; set; }

        /// <summary>
        /// Gets or sets the delegate for a method that invokes a user-bound method
        /// that closes the current application and launches a new instance using the specified path.
        /// </summary>
        /// <value>The relaunch user action.</value>
        Action<string> Relaunch { get; set; }

        /// <summary>
        /// Gets or sets the delegate for a method that asynchronously downloads, verifies and 
        /// applies an update, and if successful, relaunches the applicaiton.
        /// </summary>
        /// <value>The install update.</value>
        Action<string> InstallUpdate { get; set; }

        /// <summary>
        /// Gets or sets the delegate for a method that appends an exception to a log file 
        /// and sends analytics tracking if the current application is in production mode.
        /// </summary>
        /// <value>The log error.</value>
        Action<Exception, string> LogError { get; set; }

        /// <summary>
        /// Gets or sets the delegate for a method that appends text to a log file 
        /// and sends analytics tracking if the current application is in production mode.
        /// </summary>
        /// <value>The log information.</value>
        Action<string, object[]> LogInfo { get; set; }

        /// <summary>
        /// Gets or sets the delegate to invoke a user-bound method that sends analytics tracking.
        /// </summary>
        /// <value>The analytics tracking action.</value>
        Action<string, string, string, Int32?> AnalyticsTracking { get;set; }

        /// <summary>
        /// Gets or sets the delegate to invoke a user-bound method that writes a file in the target folder.
        /// </summary>
        /// <value>The write file action.</value>
        Action<string, string, string> WriteFile { get; set; }

        /// <summary>
        /// Gets or sets the delegate to invoke a user-bound method that executes the given batch file.
        /// </summary>
        /// <value>The execute batch file action.</value>
        Action<string> ExecuteBatchFile { get; set; }

        /// <summary>
        /// Gets or sets the delegate that will simply close the current application.
        /// </summary>
        /// <value>The exit application action.</value>
        Action ExitApplication { get; set; }

        /// <summary>
        /// Initializes all properties of the IApplicationUpdater instance. 
        /// </summary>
		void Init();        

        /// <summary>
        /// Checks for updates and executes the callback with number of new updates found.
        /// </summary>
        /// <param name="invokedFromStartup">if set to <c>true</c> [invoked from startup].</param>
        /// <param name="callback">The callback.</param>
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
