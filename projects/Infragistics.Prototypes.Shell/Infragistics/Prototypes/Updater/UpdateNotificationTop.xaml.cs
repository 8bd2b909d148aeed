/*
 * Drives the update notification area at the top of the shell: a popup toggled by a button, and a
 * set of visual states for checking, downloading, finished download and the found result. Prepare
 * must be called before any check or download event, since it supplies the update service and help
 * panel the handlers use and subscribes to download start and end. A manual check disables both
 * check buttons, calls the help panel's check, and on its callback re-enables them and maps the
 * result to a visual state. Download events switch states through the same mapping, and _isOpen
 * tracks the popup so toggling and dismissal stay in sync.
 */
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.Update;
using Infragistics.Prototypes.Shell.ApplicationMenu;
using Infragistics.Prototypes.Shell.Services.Update;
using System.Windows;
using System.Windows.Controls;
using UpdateDownloadStatus = Infragistics.Prototypes.Services.Update.UpdateDownloadStatus;

namespace Infragistics.Prototypes.Updater
{
    public partial class UpdateNotificationTop : UserControl
    {
        #region Constructors
        public UpdateNotificationTop()
        {
            // The view model is set as DataContext before InitializeComponent so bindings in the
            // markup resolve against it from the start.
            _viewModel = new UpdateNotificationViewModel();
            this.DataContext = _viewModel;
            InitializeComponent();
            _isOpen = false;
            VisualStateManager.GoToState(this, "Normal", false);
        }
        #endregion

        #region Internal/Public methods
        /// <summary>
        /// Until this runs, _updateService and _helpAboutPanel are null, so a check or relaunch
        /// before Prepare would throw.
        /// </summary>
        internal void Prepare(UpdateServices updateService, IShellServices shellServices, HelpAboutPanel helpAboutPanel)
        {
            _updateService = updateService;
            _viewModel.Prepare(shellServices, helpAboutPanel.ViewModel, updateService);
            _updateService.UpdateCheckServices.UpdateDownloadStarted += OnUpdateDownloadStarted;
            _updateService.UpdateCheckServices.UpdateDownloadEnded += OnUpdateDownloadEnded;
            _helpAboutPanel = helpAboutPanel;
        }
        #endregion

        #region Events handling
        private void OnUpdateClick(object sender, System.Windows.RoutedEventArgs e)
        {
            // Toggles the popup from the tracked flag rather than reading IsOpen back, so the flag
            // must be kept in step everywhere the popup changes.
            UpdateNotificationPopup.IsOpen = !_isOpen;
            _isOpen = !_isOpen;
        }

        private void OnCheckForUpdates(object sender, System.Windows.RoutedEventArgs e)
        {
            CheckForUpdatesInternal();
        }

        private void HideNotification()
        {
            _isOpen = false;
            UpdateNotificationPopup.IsOpen = _isOpen;
        }

        /// <summary>
        /// Only three statuses change the state; any other status leaves the current visual state
        /// untouched.
        /// </summary>
        private void ProcessResult(UpdateDownloadStatus result)
        {
            UIElementExtensions.RunOnUi(() =>
            {
                switch (result)
                {
                    case UpdateDownloadStatus.NewMajorVersionAvailable:
                        {
                            VisualStateManager.GoToState(this, MajorUpdate.Name, false);
                            break;
                        }
                    case UpdateDownloadStatus.MaintenanceUpdateFromMaintenanceChannelAvaialble:
                        {
                            VisualStateManager.GoToState(this, Maintenance.Name, false);
                            // The maintenance details URL is computed from the current version on
                            // each read, so the change notification makes its binding read the
                            // value again when this state is shown.
                            _viewModel.RaisePropertyChanged("MaintenanceUpdateDetailsUrl");
                            break;
                        }
                    case UpdateDownloadStatus.NoUpdateFound:
                        {
                            VisualStateManager.GoToState(this, NoNewUpdates.Name, false);
                            break;
                        }
                }
            }, false);
        }

        /// <summary>
        /// Maps a raw integer back to one of the three handled statuses; for example a value equal
        /// to (int)UpdateDownloadStatus.NoUpdateFound goes to the NoNewUpdates state, and any
        /// unmatched value does nothing.
        /// </summary>
        private void ProcessResult(int result)
        {
            if (result == (int)UpdateDownloadStatus.NewMajorVersionAvailable)
                this.ProcessResult(UpdateDownloadStatus.NewMajorVersionAvailable);
            else if (result == (int)UpdateDownloadStatus.MaintenanceUpdateFromMaintenanceChannelAvaialble)
                this.ProcessResult(UpdateDownloadStatus.MaintenanceUpdateFromMaintenanceChannelAvaialble);
            else if (result == (int)UpdateDownloadStatus.NoUpdateFound)
                this.ProcessResult(UpdateDownloadStatus.NoUpdateFound);
        }

        /// <summary>
        /// Hides the popup and disables both check buttons before the check starts; the buttons are
        /// only re-enabled from the check's callback, so a callback that never fires would leave
        /// them disabled.
        /// </summary>
        private void CheckForUpdatesInternal()
        {
            HideNotification();
            DisableCheckForUpdates();
            _helpAboutPanel.CheckForUpdatesInternal(result =>
            {
                EnableCheckForUpdates();
                ProcessResult(result);
            }, false);
        }

        private void EnableCheckForUpdates()
        {
            UIElementExtensions.RunOnUi(() =>
            {
                this.CheckForUpdates.IsEnabled = true;
                this.CheckForUpdatesNoNewUpdate.IsEnabled = true;

            }, false);
        }

        private void DisableCheckForUpdates()
        {
            UIElementExtensions.RunOnUi(() =>
            {
                this.CheckForUpdates.IsEnabled = false;
                this.CheckForUpdatesNoNewUpdate.IsEnabled = false;

            }, false);
        }

        private void OnUpdateDownloadEnded(object sender, System.EventArgs e)
        {
            UIElementExtensions.RunOnUi(() =>
            {
                // The outcome is read from the service's LatestUpdateStatus rather than from the
                // event arguments.
                var finalResult = _updateService.UpdateCheckServices.LatestUpdateStatus;
                switch (finalResult)
                {
                    case UpdateDownloadStatus.NewMajorVersionAvailable:
                        {
                            VisualStateManager.GoToState(this, FinishedDownloadMajor.Name, false);
                            break;
                        }
                    case UpdateDownloadStatus.MaintenanceUpdateFromMaintenanceChannelAvaialble:
                        {
                            VisualStateManager.GoToState(this, FinishedDownloadMaintenance.Name, false);
                            break;
                        }
                }

                // After the finished-download state, the same status also goes through
                // ProcessResult, which applies the matching result state; a NoUpdateFound status
                // only gets this second step.
                ProcessResult(finalResult);

            }, false);
        }

        private void OnUpdateDownloadStarted(object sender, System.EventArgs e)
        {
            UIElementExtensions.RunOnUi(() =>
                {
                    HideNotification();
                    VisualStateManager.GoToState(this, Downloading.Name, false);
                    // Two states are entered in turn, one after the other, for the downloading
                    // display.
                    VisualStateManager.GoToState(this, DownloadingUpdates.Name, false);
                }, false);
        }

        private void OnRelaunch(object sender, System.Windows.RoutedEventArgs e)
        {
            // Relaunch is left to the update service; this control does nothing further here.
            _updateService.ApplyUpdateAndRelaunch();
        }

        private void OnDismiss(object sender, DismissEventArgs e)
        {
            // Closes only when the tracked flag says the popup is open, keeping the flag and the
            // popup in step.
            if (_isOpen)
            {
                this.UpdateNotificationPopup.IsOpen = false;
                _isOpen = false;
            }
        }
        #endregion

        #region Private fields
        /// <summary>
        /// Mirrors the popup's open state; every handler that opens or closes the popup updates it
        /// too.
        /// </summary>
        bool _isOpen;
        UpdateServices _updateService;
        UpdateNotificationViewModel _viewModel;
        HelpAboutPanel _helpAboutPanel;
        #endregion
    }
}
