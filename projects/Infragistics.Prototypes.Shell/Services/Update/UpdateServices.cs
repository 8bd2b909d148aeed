/*
 * Adapts an update check service and a license manager to the shell's update interface.
 * CheckForUpdates hands the check to the check service and wraps its callback: on manual checks
 * the wrapper resets a busy indicator and may show a result dialog on the UI thread, then passes
 * the raw status code on to the caller. Applying an update and shell closing are forwarded to the
 * check service's ApplicationUpdater, and only when it is non-null. BusyIndicator must be assigned
 * before any manual check, because CheckForUpdates writes to it directly when invokedFromStartup
 * is false.
 */
using System;
using System.Windows.Controls;
using Infragistics.Prototypes.Activation;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.Update;
using Infragistics.Prototypes.Updater;

namespace Infragistics.Prototypes.Shell.Services.Update
{
    public class UpdateServices : IUpdateServices
    {
        /// <summary>
        /// Status codes are compared as plain ints with what the check service reports; these four
        /// are the only statuses this class tells apart.
        /// </summary>
        private const int UpdateStatusConnectionError = 1002;
        private const int UpdateStatusError = 1005;
        private const int UpdateStatusNewMaintenanceRelease = 1006;
        private const int UpdateStatusNoUpdates = 1007;
        /// <summary>
        /// Modes passed to ApplicationUpdater.ApplyUpdate: ApplyUpdate sends 1 and
        /// ApplyUpdateAndRelaunch sends 2.
        /// </summary>
        private const int ApplyUpdateModeDelayedNoRelaunch = 1;
        private const int ApplyUpdateModeDelayedRelaunch = 2;

        private readonly IUpdateCheckServices _updateCheckServices;
        private readonly ILicenseManager _licenseManager;

        public UpdateServices (IUpdateCheckServices updateCheckServices, ILicenseManager licenseManager)
        {
            _updateCheckServices = updateCheckServices;
            _licenseManager = licenseManager;
        }

        public string CurrentVersion
        {
            // Formatted from the license manager on every read; nothing is cached.
            get { return _licenseManager.CurrentIndigoVersion.ToString (); }
        }

        public IUpdateCheckServices UpdateCheckServices
        {
            get { return _updateCheckServices; }
        }

        public bool HasMaintenanceUpdate
        {
            get
            {
                // The status is cast to int, so this is true only when the latest reported status
                // equals 1006; any other code gives false.
                return (int) _updateCheckServices.LatestUpdateStatus == UpdateStatusNewMaintenanceRelease;
            }
        }

        /// <summary>
        /// Must be set before a manual check; CheckForUpdates sets and clears it with no null
        /// check.
        /// </summary>
        internal BusyIndicator BusyIndicator { get; set; }

        /// <summary>
        /// Startup checks show no busy indicator or dialogs. A manual check clears the indicator
        /// whatever the result (the updater answers no newer version or declined with 1004 and a
        /// finished download with 1001), and shows a dialog only for a connection error, an error
        /// or no updates. The callback always runs, on the thread the check service calls back on.
        /// </summary>
        public void CheckForUpdates (Action<int> callback, bool invokedFromStartup)
        {
            if (!invokedFromStartup)
            {
                // The busy state is set on the caller's thread before the check starts, while
                // every later reset is marshalled through RunOnUi, since the result callback can
                // arrive on another thread.
                BusyIndicator.IsBusy = true;
                BusyIndicator.BusyContent = SR.Updater_CheckingForUpdatesStatus;
            }
            _updateCheckServices.CheckForUpdates (
                (result) =>
                {
                    if (!invokedFromStartup)
                    {
                        if (result == UpdateStatusConnectionError)
                        {
                            // Each branch clears the indicator and opens its dialog in the same UI
                            // callback; the empty action passed to ShowDialog means closing the
                            // dialog does nothing more.
                            UIElementExtensions.RunOnUi (() =>
                            {
                                BusyIndicator.IsBusy = false;
                                ConnectivityError.ShowDialog (() => { });
                            }, false);
                        }
                        else if (result == UpdateStatusError)
                        {
                            UIElementExtensions.RunOnUi (() =>
                            {
                                BusyIndicator.IsBusy = false;
                                UpdateError.ShowDialog (() => { });
                            }, false);
                        }
                        else if (result == UpdateStatusNoUpdates)
                        {
                            UIElementExtensions.RunOnUi (() =>
                            {
                                BusyIndicator.IsBusy = false;
                                NoUpdatesFound.ShowDialog (() => { });
                            }, false);
                        }
                        else
                        {
                            // Any other code, such as 1006 for a maintenance release, only clears
                            // the indicator and shows no dialog here.
                            UIElementExtensions.RunOnUi (() => BusyIndicator.IsBusy = false, false);
                        }
                    }
                    // The status is passed on unchanged, so the caller can test it against the
                    // same codes, for example HasMaintenanceUpdate's 1006.
                    callback.Invoke (result);
                },
                invokedFromStartup);
        }

        public void ApplyUpdate ()
        {
            // With no updater this is a silent no-op; the empty result callback means the apply
            // outcome is ignored.
            if (_updateCheckServices.ApplicationUpdater != null)
            {
                _updateCheckServices.ApplicationUpdater.ApplyUpdate (ApplyUpdateModeDelayedNoRelaunch,
                                                                    result => { });
            }
        }

        public void ApplyUpdateAndRelaunch ()
        {
            // Same as ApplyUpdate except for mode 2; also a no-op when no updater exists.
            if (_updateCheckServices.ApplicationUpdater != null)
            {
                _updateCheckServices.ApplicationUpdater.ApplyUpdate (ApplyUpdateModeDelayedRelaunch,
                                                                    result => { });
            }
        }

        public void ShellClosing()
        {
            // Forwarded only when an updater exists, so closing the shell works with or without
            // one.
            if (_updateCheckServices.ApplicationUpdater != null)
            {
                _updateCheckServices.ApplicationUpdater.ShellClosing();
            }
        }
    }
}
