using System;
using System.Collections.Generic;
using Infragistics.Prototypes.Updater.Controls;

namespace Infragistics.Prototypes.Updater
{
    /// <summary>
    /// Interface to implement a dialogs manager for application updates.
    /// </summary>
    public interface IUpdateDialogsManager
    {
        /// <summary>
        /// Stops and hides the busy indicator.
        /// </summary>
        void StopBusyIndicator();

        /// <summary>
        /// Shows a dialog that there is no updates.
        /// </summary>
        void ShowNoUpdateAvailableDialog();

        /// <summary>
        /// Shows a dialog of the server not being available.
        /// </summary>
        void ShowConnectionErrorDialog();

        /// <summary>
        /// Shows a dialog of an invalid hash.
        /// </summary>
        void ShowInvalidHashDialog();

        /// <summary>
        /// Shows a busy indicator with the specified status.
        /// </summary>
        /// <param name="busyIndicatorStatus">The current busy indicator status.</param>
        void StartBusyIndicator(string busyIndicatorStatus);

        /// <summary>
        /// Shows a dialog of updates found.
        /// </summary>
        /// <param name="updateExperience">The specific updates experience.</param>
        /// <param name="latestVersions">The latest versions.</param>
        /// <param name="callback">The callback to execute after the dialog is closed.</param>
        void ShowUpdateAvailableDialog(UpdateExperience updateExperience, IEnumerable<UpdateItem> latestVersions, Action<YesNoResultEventArgs> callback);

        /// <summary>
        /// Shows a dialog of update being ready to install.
        /// </summary>
        /// <param name="updateExperience">The specific updates experience.</param>
        /// <param name="callback">The callback.</param>
        void ShowUpdateReadyDialog(UpdateExperience updateExperience, Action<YesNoResultEventArgs> callback);
    }
}
