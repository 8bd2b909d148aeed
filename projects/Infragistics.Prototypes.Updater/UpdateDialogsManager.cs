/*
 * Shows the updater's dialogs and drives a shared busy indicator, running each UI step through
 * UIElementExtensions.RunOnUi. The constructor looks up a BusyIndicator under the application's
 * root visual and registers SR.ResourceManager as the SRUpdater application resource. Any existing
 * entry is removed first, because adding a key that already exists would throw. Each dialog method
 * stops the indicator before its dialog shows, and accepting an update restarts it with a download
 * status. UpdatesReadyContent is the ready dialog's content and forwards its button clicks to the
 * UpdatesReady window that owns it.
 */
namespace Infragistics.Prototypes.Updater
{
    using System;
    using System.Collections.Generic;
    using Infragistics.Prototypes.Updater.Dialogs;
    using System.Windows.Controls;
    using System.Windows;
    using Infragistics.Prototypes.Updater.Extensions;

    public class UpdateDialogsManager : IUpdateDialogsManager
    {
        public UpdateDialogsManager()
        {
            // this could, but should not be null
            // when it is null the busy indicator will just not work
            this.BusyIndicator = Application.Current.RootVisual.FindVisualChildByType<BusyIndicator>(null, false);

            if (Application.Current.Resources.Contains("SRUpdater"))
            {
                Application.Current.Resources.Remove("SRUpdater");
            }
            Application.Current.Resources.Add("SRUpdater", SR.ResourceManager);
        }

        protected BusyIndicator BusyIndicator { get; set; }

        #region Public Methods

        public void StopBusyIndicator()
        {
            // Unlike StartBusyIndicator, this goes through RunOnUi; the dialog methods call it
            // from inside their own RunOnUi work.
            UIElementExtensions.RunOnUi(() =>
            {
                if (this.BusyIndicator != null)
                {
                    this.BusyIndicator.IsBusy = false;
                }
            }, false);
        }

        public void ShowNoUpdateAvailableDialog()
        {
            UIElementExtensions.RunOnUi(() =>
            {
                StopBusyIndicator();
                // The empty callback means nothing further happens once the dialog closes.
                NoUpdatesFound.ShowDialog(() => { });
            }, false);
        }

        public void ShowConnectionErrorDialog()
        {
            UIElementExtensions.RunOnUi(() =>
            {
                StopBusyIndicator();
                ConnectivityError.ShowDialog(() => { });
            }, false);
        }

        public void ShowInvalidHashDialog()
        {
            UIElementExtensions.RunOnUi(() =>
            {
                StopBusyIndicator();
                UpdateMessedUp.ShowDialog(() => { });
            }, false);
        }

        /// <summary>
        /// Sets the indicator directly, without RunOnUi; in the code shown it is called only from
        /// inside the UpdatesFound callback. With no BusyIndicator found it does nothing.
        /// </summary>
        public void StartBusyIndicator(string status)
        {
            if (this.BusyIndicator != null)
            {
                this.BusyIndicator.IsBusy = true;
                this.BusyIndicator.BusyContent = status;
            }
        }

        /// <summary>
        /// On Yes the indicator restarts with the status text for the chosen experience; experience
        /// values other than Normal and UpdateToV2 leave it off. On No it stops. The answer is
        /// passed to result afterwards, so the indicator is already in its new state when the
        /// caller's handler runs.
        /// </summary>
        public void ShowUpdateAvailableDialog(UpdateExperience updateExperience, IEnumerable<UpdateItem> latestVersions, Action<YesNoResultEventArgs> result)
        {
            UIElementExtensions.RunOnUi(() =>
            {
                if (this.BusyIndicator != null)
                    this.BusyIndicator.IsBusy = false;
                UpdatesFound.ShowDialog(updateExperience,
                                        latestVersions,
                                        (res) =>
                                        {
                                            if (res.IsYes)
                                            {
                                                switch (updateExperience)
                                                {
                                                    case UpdateExperience.Normal:
                                                        this.StartBusyIndicator(SR.Updater_DownloadingUpdatesStatus);
                                                        break;
                                                    case UpdateExperience.UpdateToV2:
                                                        this.StartBusyIndicator(SR.UpdaateToV2DownloadStatus);
                                                        break;
                                                }
                                            }
                                            else
                                            {
                                                this.StopBusyIndicator();
                                            }

                                            result(res);
                                        });
            }, false);
        }

        public void ShowUpdateReadyDialog(UpdateExperience updateExperience, Action<YesNoResultEventArgs> callback)
        {
            UIElementExtensions.RunOnUi(() =>
            {
                this.StopBusyIndicator();
                // EnvironmentHelper.IsHosted and the callback go straight to UpdatesReady; the
                // answer is not inspected here.
                UpdatesReady.ShowDialog(updateExperience, EnvironmentHelper.IsHosted, callback);
            }, false);
        }

        #endregion
    }
}
namespace Infragistics.Prototypes.Updater.Dialogs
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Ink;
    using System.Windows.Media.Animation;
    using Infragistics.Prototypes.Updater.Controls;

    public partial class UpdatesReadyContent : UserControl
    {
        #region Public Methods


        public UpdatesReadyContent()
        {
            InitializeComponent();
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Must be set by the owning window before any button is clicked, since both click handlers
        /// dereference it.
        /// </summary>
        public UpdatesReady ParentWindow
        {
            get;
            set;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Both handlers pass the original sender and event arguments through unchanged.
        /// </summary>
        private void OnCancelInstallClick(object sender, RoutedEventArgs e)
        {
            this.ParentWindow.OnCancelInstallClick(sender, e);
        }

        private void OnInstallUpdateClick(object sender, RoutedEventArgs e)
        {
            this.ParentWindow.OnInstallUpdateClick(sender, e);
        }
        #endregion
    }
}
