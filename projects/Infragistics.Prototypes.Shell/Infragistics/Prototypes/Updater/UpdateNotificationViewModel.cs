/*
 * View model for the update notification area, exposing update preferences and the URLs and
 * version text shown with them. Prepare must run before any property other than the URL-free ones
 * is used, as it supplies the shell services, update service and help panel view model.
 * CheckForUpdatesOnStartup is stored on the help panel view model, and its change notifications
 * are forwarded so both views stay in step. The maintenance preference is written to the user
 * profile on every set, including the set Prepare performs when loading it.
 */
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Shell;
using Infragistics.Prototypes.Shell.ApplicationMenu;
using Infragistics.Prototypes.Shell.Services.Update;
using System.ComponentModel;

namespace Infragistics.Prototypes.Updater
{
    public class UpdateNotificationViewModel : ViewModelBase
    {
        #region Fields
        bool _automaticallyApplyMaintenanceUpdates;
        #endregion

        #region Public methods
        /// <summary>
        /// Gets a value indicating whether to [automatically apply maintenance updates] on startup.
        /// </summary>
        public bool AutomaticallyApplyMaintenanceUpdates
        {
            get { return _automaticallyApplyMaintenanceUpdates; }
            set
            {
                // Every assignment, even one with an unchanged value, saves the profile and raises
                // a change notification.
                _automaticallyApplyMaintenanceUpdates = value;

                // Save this preference globally
                _services.UpdateUserProfile(null, null, null, _automaticallyApplyMaintenanceUpdates);

                RaisePropertyChanged("AutomaticallyApplyMaintenanceUpdates");
            }
        }

        /// <summary>
        /// Gets a value indicating whether to check for updates on startup.
        /// </summary>
        public bool CheckForUpdatesOnStartup
        {
            // No own field: the value lives on the help panel view model, which must be set by
            // Prepare before this is read.
            get { return _helpAboutViewModel.CheckForUpdatesOnStartup; }
            set
            {
                _helpAboutViewModel.CheckForUpdatesOnStartup = value;

                RaisePropertyChanged("CheckForUpdatesOnStartup");
            }
        }

        public string MaintenanceUpdateDetailsUrl
        {
            get
            {
                // For example, with a WhatsNewUrl of X and a current version of V, this returns
                // X?from=V&maintenance=1.
                return AppConfig.WhatsNewUrl + "?from=" + _updateService.CurrentVersion + "&maintenance=1";
            }
        }

        public string WhatsNewUrl
        {
            get
            {
                return AppConfig.WhatsNewUrl.ToString();
            }
        }

        public string VersionDescription
        {
            get
            {
                return AppConfig.FriendlyVersionDescription;
            }
        }

        public void Prepare(IShellServices services, HelpAboutViewModel helpAboutViewModel, UpdateServices updateService)
        {
            _services = services;
            _updateService = updateService;
            _helpAboutViewModel = helpAboutViewModel;
            // Subscribing here forwards the help panel's CheckForUpdatesOnStartup changes; calling
            // Prepare twice would subscribe twice.
            _helpAboutViewModel.PropertyChanged += this.OnHelpAboutPropertyChanged;
            // Loading goes through the property setter, so the value read from the profile is also
            // written back to it.
            this.AutomaticallyApplyMaintenanceUpdates = _services.EnvironmentServices.UserRoot.Profile.AutomaticallyApplyMaintenanceUpdates;
        }
        #endregion

        #region Private methods
        private void OnHelpAboutPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only this one property name is forwarded; other changes on the help panel view model
            // are ignored.
            if (e.PropertyName == "CheckForUpdatesOnStartup")
            {
                this.RaisePropertyChanged("CheckForUpdatesOnStartup");
            }
        }
        #endregion

        #region Private Fields
        IShellServices _services;
        UpdateServices _updateService;
        HelpAboutViewModel _helpAboutViewModel;
        #endregion
    }
}
