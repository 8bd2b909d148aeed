/*
 * Code-behind for the application menu's help/about panel. Prepare binds the view model and stores
 * the update service, and it must run before the handlers that use either of them; Dispose unbinds
 * the view model. The update check disables the manual button, asks the update service, re-enables
 * the button and passes on the result code. When the result is 1001 or 1006, the panel marks an
 * update as downloaded, relabels the button and raises UpdateCompleted. The next check then
 * applies the update and relaunches instead of checking again. The other handlers open the help
 * dialog, web links or a support mail.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Shell.Services.Update;

namespace Infragistics.Prototypes.Shell.ApplicationMenu
{
    public partial class HelpAboutPanel : UserControl, IDisposable
    {
        private HelpAboutViewModel _helpAboutViewModel;
        private UpdateServices _updateService;
        private bool _updateDownloaded;

        public HelpAboutPanel()
        {
            InitializeComponent();

            // When updates are not allowed by configuration, both update controls are disabled, so
            // neither can start a check.
            if (!AppConfig.AllowUpdates)
            {
                CheckForUpdates.IsEnabled = false;
                CheckForUpdatesOnStartup.IsEnabled = false;
            }
        }

        /// <summary>
        /// Gets the view model.
        /// </summary>
        /// <value>The view model.</value>
        public HelpAboutViewModel ViewModel
        {
            get { return _helpAboutViewModel; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [first time into window is visible].
        /// </summary>
        /// <value>
        /// <c>true</c> if [first time into window is visible]; otherwise, <c>false</c>.
        /// </value>
        protected bool IsFirstTimeIntroWindowVisible { get; set; }

        public void Dispose()
        {
            if (_helpAboutViewModel != null)
            {
                _helpAboutViewModel.Unbind();
            }
        }

        public void OnCheckForUpdates(object sender, RoutedEventArgs e)
        {
            // A manual check does not use the result code, so the callback does nothing.
            this.CheckForUpdatesInternal(result => { });
        }

        public void OnMoreShortcutsLinkClicked(object sender, RoutedEventArgs e)
        {
            HelpShortcutsDialog.ShowDialog();
        }

        public void OnCopySupportInfoToClipboard(object sender, RoutedEventArgs e)
        {
            // Uses the view model set by Prepare. The storyboard is looked up by key in this
            // control's resources each time the handler runs.
            Clipboard.SetText(_helpAboutViewModel.AllInfo);
            ((System.Windows.Media.Animation.Storyboard)this.Resources["CopiedSupportInfoStoryboard"]).Begin();
        }

        /// <summary>
        /// Binds the view model and makes it the DataContext. Dispose later undoes the Bind call.
        /// </summary>
        internal void Prepare(HelpAboutViewModel helpAboutViewModel, UpdateServices updateService)
        {
            _helpAboutViewModel = helpAboutViewModel;
            _helpAboutViewModel.Bind();
            _updateService = updateService;
            DataContext = _helpAboutViewModel;
        }

        /// <summary>
        /// invokedFromStartup decides whether the button is disabled and is also passed through to
        /// the update service.
        /// </summary>
        internal void CheckForUpdatesInternal(Action<int> callback, bool invokedFromStartup = false)
        {
            // Once an update has been downloaded, a later call applies it and relaunches instead
            // of checking again; the callback is not called on this path.
            if (_updateDownloaded)
            {
                _updateService.ApplyUpdateAndRelaunch();
                return;
            }

            if (!invokedFromStartup)
            {
                //only disable manual Check For Updates button.
                this.DisableCheckForUpdates();
            }

            // UI changes inside this callback go through the dispatcher or RunOnUi, so the
            // callback does not have to run on the UI thread.
            _updateService.CheckForUpdates(result =>
                {
                    // The button is re-enabled for every result, including checks started at
                    // startup, which never disabled it.
                    this.EnableCheckForUpdates();
                    callback(result);

                    // Only result codes 1001 and 1006 switch the panel into its downloaded state;
                    // callback has already received the code either way.
                    if (result == 1001 || result == 1006)
                    {
                        new Action(() =>
                        {
                            this._updateDownloaded = true;
                            this.CheckForUpdatesText1.Text = "Update Available";

                            this.CheckForUpdatesText2.Text = $"Apply and Relaunch";

                            this.UpdateCompleted?.Invoke(this, EventArgs.Empty);
                        }).RunOnUi();
                    }
                }, invokedFromStartup);
        }

        private void EnableCheckForUpdates()
        {
            // BeginInvoke queues the change on the UI dispatcher and does not wait for it to run.
            Deployment.Current.Dispatcher.BeginInvoke(() => { this.CheckForUpdates.IsEnabled = true; });
        }

        private void DisableCheckForUpdates()
        {
            Deployment.Current.Dispatcher.BeginInvoke(() => { this.CheckForUpdates.IsEnabled = false; });
        }

        private void OnGetSupportClick(object sender, RoutedEventArgs e)
        {
            // The mail subject carries the installation id, and the body carries the same support
            // text that the copy button places on the clipboard.
            HyperlinkLoader.OpenMailUrl(
                SR.HelpAbout_GetSupportMail,
                SR.HelpAbout_GetSupportMailSubject(_helpAboutViewModel.InstallationId),
                SR.HelpAbout_GetSupportMailBody(_helpAboutViewModel.AllInfo));
        }

        private void OnHelpClick(object sender, RoutedEventArgs e)
        {
            HyperlinkLoader.Open(new Uri(SR.UrlHelp));
        }

        private void OnSendFeedback(object sender, RoutedEventArgs e)
        {
            HyperlinkLoader.Open(new Uri(SR.HelpAbout_SendFeedbackUrl));
        }

        private void OnFollow(object sender, RoutedEventArgs e)
        {
            HyperlinkLoader.Open(new Uri(SR.HelpAbout_Follow));
        }

        private void OnBlog(object sender, RoutedEventArgs e)
        {
            HyperlinkLoader.Open(new Uri(SR.HelpAbout_Blog));
        }

        private void WhatsNewClick(object sender, RoutedEventArgs e)
        {
            HyperlinkLoader.Open(AppConfig.WhatsNewUrl);
        }

        /// <summary>
        /// Raised on the UI thread after a check returns 1001 or 1006.
        /// </summary>
        public event EventHandler<EventArgs> UpdateCompleted;
    }
}
