/*
 * Immutable value holding the host application's settings, captured by
 * UpdateCheckServices.Initialize and copied onto each updater by LoadApplicationUpdaterProperties.
 * UpdatesDownloadPath serves as both the updater's download and update folder and, on Mac, as the
 * place for the updater assembly, which otherwise goes under ApplicationBinariesPath;
 * CheckForUpdates creates both folders when they are missing. The default struct value leaves
 * every member null.
 */
using System;

namespace Infragistics.Prototypes.Services.Update
{
    public struct UpdateCheckConfig
    {
        private readonly string _applicationName;
        private readonly string _currentVersionDescription;
        private readonly string _updatesDownloadPath;
        private readonly string _applicationBinariesPath;
        private readonly string _logPath;
        /// <summary>
        /// Handed to the updater as CheckForUnsavedChanges without being called here; it takes a
        /// continuation that receives a bool.
        /// </summary>
        private readonly Action<Action<bool>> _checkForUnsavedChangesAction;

        public UpdateCheckConfig(
            string applicationName,
            string currentVersionDescription,
            string updatesDownloadPath,
            string applicationBinariesPath,
            string logPath,
            Action<Action<bool>> checkForUnsavedChangesAction)
        {
            _applicationName = applicationName;
            _currentVersionDescription = currentVersionDescription;
            _updatesDownloadPath = updatesDownloadPath;
            _applicationBinariesPath = applicationBinariesPath;
            _logPath = logPath;
            _checkForUnsavedChangesAction = checkForUnsavedChangesAction;
        }

        public string ApplicationName
        {
            get
            {
                return _applicationName;
            }
        }

        public string CurrentVersionDescription
        {
            get
            {
                return _currentVersionDescription;
            }
        }

        public string UpdatesDownloadPath
        {
            get
            {
                return _updatesDownloadPath;
            }
        }

        public string ApplicationBinariesPath
        {
            get
            {
                return _applicationBinariesPath;
            }
        }

        public string LogPath
        {
            get
            {
                return _logPath;
            }
        }

        public Action<Action<bool>> CheckForUnsavedChangesAction
        {
            get
            {
                return _checkForUnsavedChangesAction;
            }
        }
    }
}
