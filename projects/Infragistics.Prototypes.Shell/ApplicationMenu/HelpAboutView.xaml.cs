/*
 * Supplies the help/about screen with environment, version, license and connectivity text, and
 * keeps two profile settings in sync with the user profile through UpdateUserProfile. At
 * construction it subscribes to intro, profile and (when hosted) help-window events, copies an
 * already loaded profile, and starts a background connectivity check that downloads
 * versioninfo.xml from the update URL. The first-time intro window depends on that check: a
 * request that arrives before the check finishes sets a flag, and the IsInternetAvailable setter
 * replays it when the result comes in. Out of browser the intro is a managed Window hosting a
 * HelpExplorer; otherwise a native help window is used. OnBind and OnUnbind attach the
 * network-change handler and close any open windows.
 */
namespace Infragistics.Prototypes.Shell.ApplicationMenu
{
    #region Using Directives

    using System;
    using System.Globalization;
    using System.Net;
    using System.Net.NetworkInformation;
    using System.Windows;
    using System.Xml;

    using Infragistics.Prototypes.Extensions;
    using Infragistics.Prototypes.Extensions.Native;
    using Infragistics.Prototypes.Model;
    using Infragistics.Prototypes.Services;
    using Infragistics.Prototypes.Services.Events;
    using Infragistics.Prototypes.Services.Share;
    using Infragistics.Prototypes.Shell.Licensing;
    using Infragistics.Prototypes.Shell.Services.Update;

    #endregion

    public class HelpAboutViewModel
        : ViewModelBase
        , IEnvironmentInfoServices
    {
        #region Private and Internal Members

        /// <summary>
        /// Fixed size of the intro window; GetScreenBounds also uses it to center the window.
        /// </summary>
        private const double WindowWidth = 900;
        private const double WindowHeight = 610;

        private readonly IShellServices _services;
        private readonly LicensingViewModel _licensingViewModel;
        private readonly UpdateServices _updateServices;

        private bool _collectInfo, _checkForUpdatesOnStartup;
        /// <summary>
        /// _networkCheckCompleted and _showFirstTimeIntroAfterNetworkCheck form the deferral
        /// handshake between CheckInternetConnection, the IsInternetAvailable setter and
        /// ShowFirstTimeIntroWindow.
        /// </summary>
        private bool _isInternetAvailable, _isFirstTimeIntroShowing, _isHelpShowing, _networkCheckCompleted, _showFirstTimeIntroAfterNetworkCheck;
        private Window _firstTimeIntroWindow;
        private Window _helpWindow;
        private string _osName;

        #endregion

        public HelpAboutViewModel(IShellServices services, LicensingViewModel licensingViewModel, UpdateServices updateServices)
        {
            _services = services;
            _licensingViewModel = licensingViewModel;
            _updateServices = updateServices;
            // Reads VersionInfoForLogger once, here, and hands the resulting text to the logger.
            Infragistics.UX.Logging.LogBase.BuildInfo = this.VersionInfoForLogger;

            services.EventAggregator.GetEvent<FirstTimeIntroEvent>().Subscribe(this.OnFirstTimeIntroRequried);

            if (EnvironmentHelper.IsHosted)
            {
                // Only the hosted path shows a native help window, so only there does its closing
                // event need to reset the showing flags.
                services.EventAggregator.GetEvent<HelpWindowClosingEvent>().Subscribe(this.OnNativeHelpWindowClosing);
            }


            // The initial profile load and later profile changes both go through
            // UpdateProfileInfo.
            services.EventAggregator.GetEvent<ProfileInitializedEvent>().Subscribe(OnProfileChanged);
            services.EventAggregator.GetEvent<ProfileChangedEvent>().Subscribe(OnProfileChanged);

            // If the profile was loaded before this instance existed, the initialized event has
            // already fired, so the values are copied now.
            if (_services.EnvironmentServices.IsProfileLoaded)
            {
                this.UpdateProfileInfo(_services.EnvironmentServices.Profile);
            }

            this.Shortcuts = new HelpShortcutsViewModel(false);
            this.AllShortcuts = new HelpShortcutsViewModel(true);

            // With no repository services no check starts, so _networkCheckCompleted stays false;
            // ShowFirstTimeIntroWindow handles that case before it looks at the flag.
            if(AppConfig.RepositoryServicesType != RepositoryServicesType.None)
            {
                this.CheckInternetConnection();
            }
        }

        /// <summary>
        /// Checks for a newer application in the background, with no dialog, when updates are
        /// allowed and the profile asks for a check on startup.
        /// </summary>
        public void CheckForApplicationUpdatesSilently()
        {
            if (AppConfig.AllowUpdates && this.CheckForUpdatesOnStartup)
            {
                // The result callback is empty, so nothing is shown or stored from this check.
                _updateServices.CheckForUpdates(result => { }, true);
            }
        }

        /// <summary>
        /// Reads the update server's version info again in the background, with no dialog; the
        /// outcome shows as NetworkConnectivity.
        /// </summary>
        public void CheckForContentUpdatesSilently()
        {
            if (AppConfig.RepositoryServicesType != RepositoryServicesType.None)
            {
                // Runs the same connectivity check as the constructor; each call resets the
                // completion flag before the new download starts.
                this.CheckInternetConnection();
            }
        }

        #region Properties

        public LicensingViewModel LicensingViewModel
        {
            get
            {
                return _licensingViewModel;
            }
        }

        public string InstallationId
        {
            get
            {
                // Guid.ToString() with no format gives the hyphenated 32-digit form.
                Guid installationId = _services.EnvironmentServices.UserRoot.InstallationId;
                return installationId.ToString();
            }
        }

        public HelpShortcutsViewModel Shortcuts { get; set; }

        public HelpShortcutsViewModel AllShortcuts { get; set; }

        public Uri TermsUri
        {
            get { return new Uri(SR.UrlLicenseTermsAndConditions); }
        }

        public Uri NoticesAndAttributions
        {
            get { return new Uri(SR.UrlNoticesAndAttributions); }
        }

        public Uri CopyrightUri
        {
            get { return new Uri(SR.UrlCopyright); }
        }

        public bool CollectInfo
        {
            get
            {
                return _collectInfo;
            }

            // Writes to the profile only when the value changes. Copying a loaded profile whose
            // value differs from the field also comes through here, so UpdateUserProfile is called
            // with the value just read.
            set
            {
                if (value != _collectInfo)
                {
                    _collectInfo = value;
                    _services.UpdateUserProfile(collectInfo: _collectInfo);
                    RaisePropertyChanged("CollectInfo");
                }
            }
        }

        [UX.Logging.LocalizationRequiredAttribute(false)]
        public string VersionInfo
        {
            get { return AppConfig.FriendlyVersionDescription; }
        }

        public string CopyrightInfo
        {
            get { return new AssemblyHelper().AssemblyCopyright; }
        }

        public bool CheckForUpdatesOnStartup
        {
            get
            {
                return _checkForUpdatesOnStartup;
            }

            set
            {
                // Same change-only rule as CollectInfo. CheckForApplicationUpdatesSilently reads
                // this value, so a check runs only once the profile has set it to true.
                if (_checkForUpdatesOnStartup != value)
                {
                    _checkForUpdatesOnStartup = value;
                    _services.UpdateUserProfile(checkForUpdatesOnStartup: _checkForUpdatesOnStartup);
                    RaisePropertyChanged("CheckForUpdatesOnStartup");
                }
            }
        }

        public string OsName
        {
            get
            {
                // Computed on first read and cached. A platform-enum name is used on Mac, when the
                // native name is "unknown" (compared case-insensitively via ToLower), and when
                // reading native info throws.
                if (null == _osName)
                {
                    if (EnvironmentHelper.IsMac)
                    {
                        _osName = Environment.OSVersion.Platform.ToString();
                    }
                    else
                    {
                        try
                        {
                            if (NativeOsInfo.Name.ToLower() == "unknown")
                            {
                                _osName = Environment.OSVersion.Platform.ToString();
                            }
                            else
                            {
                                // Joins name, edition, 64- or 32-bit text (x64 and IA64 both count
                                // as 64-bit) and the service pack. With no service pack the result
                                // ends in a trailing space.
                                _osName = NativeOsInfo.Name + " "
                                              + NativeOsInfo.Edition + " "
                                              + (NativeOsInfo.ProcessorBits == NativeOsInfo.ProcessorArchitecture.x64 || NativeOsInfo.ProcessorBits == NativeOsInfo.ProcessorArchitecture.IA64
                                               ? SR.HelpAbout_Running64bits
                                               : SR.HelpAbout_Running32bits) + " "
                                              + (!string.IsNullOrEmpty(NativeOsInfo.ServicePack) ? NativeOsInfo.ServicePack : string.Empty);
                            }
                        }
                        catch (Exception)
                        {
                            _osName = Environment.OSVersion.Platform.ToString();
                        }
                    }
                }

                return _osName;
            }
        }

        public string OsVersion
        {
            get
            {
                return Environment.OSVersion.Version.ToString();
            }
        }

        public string SilverlightVersion
        {
            get
            {
                // Environment.Version is the runtime's version, not the operating system's.
                return Environment.Version.ToString();
            }
        }

        public string NetworkConnectivity
        {
            get
            {
                return IsInternetAvailable ? SR.HelpAbout_Connected : SR.HelpAbout_NotConnected;
            }
        }

        public bool IsInternetAvailable
        {
            get
            {
                return _isInternetAvailable;
            }

            // Every assignment marks the check complete and replays a deferred intro request
            // before notifying. It has no equality check and raises notifications for both
            // properties, because NetworkConnectivity is derived from this value.
            set
            {
                _isInternetAvailable = value;
                _networkCheckCompleted = true;
                if (_showFirstTimeIntroAfterNetworkCheck)
                {
                    this.ShowFirstTimeIntroWindow();
                }

                RaisePropertyChanged("IsInternetAvailable");
                RaisePropertyChanged("NetworkConnectivity");
            }
        }

        [UX.Logging.LocalizationRequiredAttribute(false)]
        public string SupportInfo
        {
            get
            {
                return
                    SR.HelpAbout_RunningOn.Trim()
                    + " " + this.OsName + " (" + this.OsVersion + ")" + Environment.NewLine

                     + SR.HelpAbout_Silverlight.Trim() 
                    + " (" + this.SilverlightVersion + ")" + Environment.NewLine

                     + SR.HelpAbout_Connectivity.Trim()
                    + " " + this.NetworkConnectivity + Environment.NewLine

                     + SR.HelpAbout_SupportKey.Trim() 
                    + " " + _services.EnvironmentServices.UserRoot.InstallationId + Environment.NewLine

                    + "License " + _licensingViewModel.AcitvationFriendlyName + Environment.NewLine

                    + "designs.example user: " + (_services.IsSignedIn ? _services.SignInUsername : "<none>");
            }
        }

        [UX.Logging.LocalizationRequiredAttribute(false)]
        public string BugReportInfo
        {
            get
            {
                // Like SupportInfo, without the connectivity, license and user lines, and ending
                // with VersionInfoForLogger.
                return
                    SR.HelpAbout_RunningOn.Trim()
                    + " " + this.OsName + " (" + this.OsVersion + ")" + Environment.NewLine

                     + SR.HelpAbout_Silverlight.Trim()
                    + " (" + this.SilverlightVersion + ")" + Environment.NewLine

                     + SR.HelpAbout_SupportKey.Trim()
                    + " " + _services.EnvironmentServices.UserRoot.InstallationId + Environment.NewLine
                    + this.VersionInfoForLogger;
            }
        }

        [UX.Logging.LocalizationRequiredAttribute(false)]
        public string VersionInfoForLogger
        {
            get
            {
                // An empty or null short name adds no prefix; otherwise the name is followed by
                // one space. For a short name N this gives "N <Version> v (<Build> b)", with the
                // words taken from SR and the values from AppConfig.
                var appName = string.IsNullOrEmpty(AppConfig.ShortApplicationName)
                                    ? string.Empty
                                    : AppConfig.ShortApplicationName + " ";
                return appName 
                    + SR.HelpAbout_Version + " " + AppConfig.Version 
                    + " (" + SR.HelpAbout_Build + " " + AppConfig.BuildVersionDescription + ")";
            }
        }

        public string SupportInfoForLogger
        {
            get
            {
                // A single line with no line breaks; it starts from the friendly VersionInfo, not
                // from VersionInfoForLogger.
                return VersionInfo
                    + " " + SR.HelpAbout_RunningOn.Trim()
                    + " " + OsName
                    + " (" + OsVersion + ") "
                    + SR.HelpAbout_Silverlight.Trim()
                    + " (" + SilverlightVersion + ")";
            }
        }

        public string BugReportEmail
        {
            get { return SR.ErrorDialog_ReportMail; }
        }

        public string AllInfo
        {
            // Both parts are rebuilt on each read, so the text reflects the current connectivity
            // and sign-in state.
            get { return this.SupportInfo + Environment.NewLine + this.VersionInfoForLogger; }
        }

        public void OnFirstTimeIntroRequried(FirstTimeIntroEventArgs eventArgs)
        {
            // Requests with Required false are ignored; the show call is sent to the UI thread
            // because this event can be published from elsewhere.
            if (eventArgs.Required)
            {
                UIElementExtensions.RunOnUi(this.ShowFirstTimeIntroWindow, false);
            }
        }
        #endregion

        public void OnNativeHelpWindowClosing(EventArgs obj)
        {
            // The hosted path uses one native window for both help and intro, so both flags are
            // cleared together.
            this._isHelpShowing = false;
            this._isFirstTimeIntroShowing = false;
        }

        protected override void OnBind()
        {
            base.OnBind();
            // Network-change tracking lasts only while bound; OnUnbind removes the same handler.
            NetworkChange.NetworkAddressChanged += this.OnNetworkChangedCallback;
        }

        protected override void OnUnbind()
        {
            NetworkChange.NetworkAddressChanged -= this.OnNetworkChangedCallback;
            // After unbinding, intro requests are no longer handled. The open windows are then
            // closed so none outlive the view.
            _services.EventAggregator.GetEvent<FirstTimeIntroEvent>().Unsubscribe(this.OnFirstTimeIntroRequried);
            this.CloseFirstTimeIntroWindowIfNecessary();
            this.CloseHelpWindowIfNecessary();

            base.OnUnbind();
        }

        private void OnProfileChanged(ProfileChangedEventArgs e)
        {
            UpdateProfileInfo(e.Profile);
        }

        private void UpdateProfileInfo(Profile profile)
        {
            this.CollectInfo = profile.CollectInfo;
            this.CheckForUpdatesOnStartup = profile.CheckForUpdatesOnStartup;
        }

        private void CloseHelpWindowIfNecessary()
        {
            // Out of browser, the explorer is disposed before its window closes and the window's
            // Content is cleared afterwards. When hosted, the native window is closed if either
            // flag says it is open.
            if (EnvironmentHelper.IsOutOfBrowser)
            {
                if (this._helpWindow != null)
                {
                    var explorer = this._helpWindow.Content as HelpExplorer;
                    if (explorer != null)
                    {
                        explorer.Dispose();
                    }

                    this._helpWindow.Close();
                    this._helpWindow.Content = null;
                }
            }
            else if (EnvironmentHelper.IsHosted)
            {
                if (_isFirstTimeIntroShowing || this._isHelpShowing)
                {
                    NativeExtensions.CloseHelpWindow();
                }
            }
        }

        private void CloseFirstTimeIntroWindowIfNecessary()
        {
            if (EnvironmentHelper.IsOutOfBrowser)
            {
                if (this._firstTimeIntroWindow != null)
                {
                    var explorer = this._firstTimeIntroWindow.Content as HelpExplorer;
                    if (explorer != null)
                    {
                        explorer.Dispose();
                    }

                    // The local copy matters because the Closing handler sets
                    // _firstTimeIntroWindow to null. The local still holds the window when Content
                    // is cleared.
                    var introWindow = this._firstTimeIntroWindow;
                    introWindow.Close();
                    introWindow.Content = null;
                }
            }
            else if (EnvironmentHelper.IsHosted)
            {
                if (_isFirstTimeIntroShowing || this._isHelpShowing)
                {
                    NativeExtensions.CloseHelpWindow();
                }
            }
        }

        private void OnNetworkChangedCallback(object sender, EventArgs e)
        {
            // Raised at once, so the UI re-reads the current value; the recheck raises it again
            // when the new result arrives.
            RaisePropertyChanged("NetworkConnectivity");
            this.CheckInternetConnection();
        }

        private void CheckInternetConnection()
        {
            // Clearing the flag makes intro requests wait for this check's result.
            this._networkCheckCompleted = false;
            // Networking way
            try
            {
                // The tick-count query string makes each request URL unique, so a cached copy is
                // not returned. A bad UpdateUrl throws here and ends up in the outer catch.
                Uri updateUrl = new Uri(AppConfig.UpdateUrl + "versioninfo.xml?cachebuster=" + DateTime.Now.Ticks.ToString(CultureInfo.InvariantCulture));

                System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                    // A report that no network is available sets the flag to false, but the
                    // download is still attempted, and its outcome assigns the flag again.
                    if (!NetworkInterface.GetIsNetworkAvailable())
                    {
                        SetIsInternetAvailable(false);
                    }

                    var webclient = new WebClient();
                    webclient.OpenReadCompleted += (sender, e) =>
                    {
                        try
                        {
                            if (e.Cancelled || e.Error != null)
                            {
                                SetIsInternetAvailable(false);
                                return;
                            }

                            using (var stream = e.Result)
                            {
                                if (stream != null)
                                {
                                    // Success only needs a non-null response stream from which an
                                    // XmlReader can be created; the document itself is not read.
                                    using (XmlReader.Create(stream))
                                    {
                                        SetIsInternetAvailable(true);
                                    }
                                }
                                else
                                {
                                    SetIsInternetAvailable(false);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Any exception while handling the response counts as not connected.
                            _Log.Error(ex, "CheckInternetConnection failed after OpenReadCompleted");
                            SetIsInternetAvailable(false);
                        }
                    };

                    webclient.OpenReadAsync(updateUrl);
                });
            }
            catch (Exception ex)
            {
                // Only failures before the background task starts reach here. They are treated as
                // connected and assigned on the calling thread.
                _Log.Error(ex, "CheckInternetConnection failed befor OpenReadCompleted");
                // Any issues during checking internet connection leads to assuming app has internet connection
                this.IsInternetAvailable = true;
            }
        }

        private void SetIsInternetAvailable(bool isAvailable)
        {
            // Sent to the UI thread because the setter raises notifications and may open the intro
            // window.
            UIElementExtensions.RunOnUi(() =>
                         {
                             this.IsInternetAvailable = isAvailable;
                         }, false);
        }

        private void ShowFirstTimeIntroWindow()
        {
            // With no repository services the intro is skipped and reported as completed at once,
            // so anything waiting on FirstTimeIntroEvent can continue.
            if (AppConfig.RepositoryServicesType == RepositoryServicesType.None)
            {
                _services.EventAggregator.GetEvent<FirstTimeIntroEvent>().Publish(new FirstTimeIntroEventArgs() { Completed = true });
                return;
            }

            if (this._isFirstTimeIntroShowing)
            {
                return;
            }

            if (!this._networkCheckCompleted)
            {
                // The request is stored; the IsInternetAvailable setter calls this method again
                // when the check finishes.
                _showFirstTimeIntroAfterNetworkCheck = true;
                return;
            }

            if (!IsInternetAvailable)
            {
                // The deferral flag is not cleared on this path, so a later successful check
                // result still opens the intro.
                return;
            }

            // Closed first because, when hosted, help and intro share one native window.
            this.CloseHelpWindowIfNecessary();
            this._isFirstTimeIntroShowing = true;

            double left, top;
            this.GetScreenBounds(WindowWidth, WindowHeight, out left, out top);

            if (EnvironmentHelper.IsOutOfBrowser)
            {
                HelpExplorer firstTimeIntroExplorer = new HelpExplorer();
                firstTimeIntroExplorer.Navigate(new Uri(AppConfig.IntroUrl + "?cachebuster=" + DateTime.Now.Ticks.ToString(CultureInfo.InvariantCulture)), _services);
                
                this._firstTimeIntroWindow = new Window
                                                 {
                                                     Left = left, 
                                                     Top = top,
                                                     Width = WindowWidth,
                                                     Height = WindowHeight,
                                                     Title = SR.HelpAbout_GetHelpTitle,
                                                     Visibility = Visibility.Visible
                                                 };

                this._firstTimeIntroWindow.Closing += OnFirstTimeIntroWindowClosing;
                // Content is attached on a later dispatcher pass, and only if the window has not
                // been closed and its field set to null in between.
                Deployment.Current.Dispatcher.BeginInvoke(() =>
                                                          {
                                                              if (this._firstTimeIntroWindow != null)
                                                              {
                                                                  this._firstTimeIntroWindow.Content = (FrameworkElement)firstTimeIntroExplorer;
                                                              }
                                                          });
            }
            else
            {
                // The hosted path passes IntroUrl without the cache-busting query used out of
                // browser.
                NativeExtensions.ShowHelpWindow(left, top, WindowWidth, WindowHeight, SR.HelpAbout_GetHelpTitle, AppConfig.IntroUrl);
            }

            this._showFirstTimeIntroAfterNetworkCheck = false;
        }

        /// <summary>
        /// Handles the Closing event of the _firstTimeIntroWindow control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.ComponentModel.ClosingEventArgs"/> instance containing the event data.</param>
        private void OnFirstTimeIntroWindowClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Detaches itself, clears the browser source, and resets the field and flag so a later
            // request can open a new intro window.
            this._firstTimeIntroWindow.Closing -= OnFirstTimeIntroWindowClosing;

            var explorer = this._firstTimeIntroWindow.Content as HelpExplorer;
            if (explorer != null)
            {
                explorer.HelpBrowser.Source = null;
            }

            this._firstTimeIntroWindow = null;
            this._isFirstTimeIntroShowing = false;
        }

        /// <summary>
        /// Handles the Closing event of the _helpWindow control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.ComponentModel.ClosingEventArgs"/> instance containing the event data.</param>
        private void OnHelpWindowClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Same cleanup as the intro handler, for the help window.
            this._helpWindow.Closing -= this.OnHelpWindowClosing;

            var explorer = this._helpWindow.Content as HelpExplorer;
            if (explorer != null)
            {
                explorer.HelpBrowser.Source = null;
            }

            this._helpWindow = null;
            this._isHelpShowing = false;
        }


        #region Screen Calculation
        /// <summary>
        /// Guesses the screen size by assuming the main window is centered: size = 2 × offset +
        /// window size. For example, a main window at left 100 with width 1200 gives a screen width
        /// of 1400; a 900-wide window then gets left (1400 − 900) / 2 = 250. If the desired size
        /// exceeds the estimate, the offset is 0.
        /// </summary>
        private void GetScreenBounds(double desiredWidth, double desiredHeight, out double left, out double top)
        {
            double screenHeight;
            double screenWidth;
            if (EnvironmentHelper.IsOutOfBrowser)
            {
                screenHeight = Application.Current.MainWindow.Top * 2 + Application.Current.Host.Content.ActualHeight;
                screenWidth = Application.Current.MainWindow.Left * 2 + Application.Current.Host.Content.ActualWidth;
            }
            else
            {
                double mainWindowTop = NativeExtensions.GetMainWindowTop();
                double mainWindowHeight = NativeExtensions.GetMainWindowHeight();

                double mainWindowLeft = NativeExtensions.GetMainWindowLeft();
                double mainWindowWidth = NativeExtensions.GetMainWindowWidth();
                screenHeight = mainWindowTop * 2 + mainWindowHeight;
                screenWidth = mainWindowLeft * 2 + mainWindowWidth;
            }

            left = screenWidth - desiredWidth > 0 ? (screenWidth - desiredWidth) / 2 : 0;
            top = screenHeight - desiredHeight > 0 ? (screenHeight - desiredHeight) / 2 : 0;
        }

        #endregion

        /// <summary>
        /// One logger shared by all instances; it is used by the connectivity check's error paths.
        /// </summary>
        private static readonly UX.Logging.ILog _Log = UX.Logging.LogFactory.GetLogger(typeof(HelpAboutViewModel));
    }
}
