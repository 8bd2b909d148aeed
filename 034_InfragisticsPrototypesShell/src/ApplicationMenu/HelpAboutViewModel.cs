/*
 * Backs the help/about screen and the first-time intro window. It builds version, OS, runtime,
 * connectivity and support text for display and logging, and keeps the collect-info and
 * check-for-updates choices in step with the user profile. Connectivity is decided by downloading
 * an XML file from the update location on a background task, and the result reaches the
 * IsInternetAvailable setter on the UI thread through SetIsInternetAvailable. Intro requests
 * arrive through the event aggregator and go to ShowFirstTimeIntroWindow, which waits for a
 * pending check by using the _networkCheckCompleted and _showFirstTimeIntroAfterNetworkCheck
 * flags. Out of browser it opens its own Window objects; when hosted it drives a single native
 * help window and tracks it with two showing flags, and OnUnbind closes whatever is open.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Windows;
using System.Threading.Tasks;
using System.Windows.Browser;
using System.Windows.Threading;
using System.Xml;
using Infragistics.Models;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Activation;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Extensions.Native;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.Analytics;
using Infragistics.Prototypes.Services.Events;
using Infragistics.Prototypes.Shell.Licensing;
using Infragistics.UX.Logging;

namespace Infragistics.Prototypes.Shell.ApplicationMenu
{
    public class HelpAboutViewModel : ViewModelBase
    {
        /// <summary>
        /// Size of the intro window in both out-of-browser and hosted modes; GetScreenBounds
        /// centers this size over the main window.
        /// </summary>
        private const double WindowWidth = 900;

        private const double WindowHeight = 610;

        private readonly IShellServices _services;

        private readonly LicensingViewModel _licensingViewModel;

        /// <summary>
        /// Mirror of the profile's CollectInfo flag, kept in step by ProfilePropertyChanged.
        /// </summary>
        private bool _collectInfo;

        private bool _checkForUpdatesOnStartup;

        private bool _isInternetAvailable;

        /// <summary>
        /// Set when the intro opens and cleared by the intro window's Closing handler or by the
        /// native closing event; while it is set, ShowFirstTimeIntroWindow returns early.
        /// </summary>
        private bool _isFirstTimeIntroShowing;

        /// <summary>
        /// In hosted mode one native window carries either help or the intro, so both this flag and
        /// the intro flag are checked before asking the native side to close it.
        /// </summary>
        private bool _isHelpShowing;

        /// <summary>
        /// False before the first check and during each check, so intro requests arriving then are
        /// deferred instead of being decided on a stale connectivity value.
        /// </summary>
        private bool _networkCheckCompleted;

        /// <summary>
        /// Records a deferred intro request; the IsInternetAvailable setter reads it to open the
        /// intro once a check answers, and it is cleared only after the intro actually opens.
        /// </summary>
        private bool _showFirstTimeIntroAfterNetworkCheck;

        private static readonly ILog _Log =
            LogFactory.GetLogger(typeof(HelpAboutViewModel));

        private Window _firstTimeIntroWindow;

        private Window _helpWindow;

        private string _osName;

        /// <summary>
        /// Cached display text; the getter builds it from the app configuration only while this is
        /// null or empty.
        /// </summary>
        private string _versionInfo = "Version 2 (Update 3)";

        public HelpAboutViewModel(IShellServices services, LicensingViewModel licensingViewModel)
        {
            _services = services;
            _licensingViewModel = licensingViewModel;

            // Set the buildInfo text for debugging.
            LogBase.BuildInfo = this.VersionInfoForLogger;

            // Only the first request that arrives with Required set opens the intro, because the
            // handler unsubscribes itself after showing it.
            services.EventAggregator.GetEvent<FirstTimeIntroEvent>().Subscribe(OnFirstTimeIntroRequried);
            // The native help window reports its closing through this event, which is how the
            // showing flags get reset in hosted mode.
            if (EnvironmentHelper.IsHosted)
            {
                services.EventAggregator.GetEvent<HelpWindowClosingEvent>().Subscribe(this.OnNativeHelpWindowClosing);
            }

            // Seeded from the profile and then kept in sync with changes made to the profile
            // elsewhere; the setter also writes the value back through UpdateUserProfile.
            CollectInfo = _services.EnvironmentServices.UserRoot.Profile.CollectInfo;
            _services.EnvironmentServices.UserRoot.Profile.PropertyChanged += this.ProfilePropertyChanged;

            CheckForUpdatesOnStartup = services.EnvironmentServices.UserRoot.Profile.CheckForUpdatesOnStartup;

            Shortcuts = new HelpShortcutsViewModel(false);
            AllShortcuts = new HelpShortcutsViewModel(true);

            // Without repository services no check is started; ShowFirstTimeIntroWindow handles
            // that mode before it looks at connectivity, so the never-completed check does not
            // hold it up.
            if (AppConfig.RepositoryServicesType != RepositoryServicesTypes.None)
            {
                this.CheckInternetConnection();
            }
        }

        public LicensingViewModel LicensingViewModel
        {
            get
            {
                return _licensingViewModel;
            }
        }

        public HelpShortcutsViewModel Shortcuts { get; set; }

        public HelpShortcutsViewModel AllShortcuts { get; set; }

        public Uri TermsUri
        {
            get
            {
                return new Uri(SR.UrlLicenseTermsAndConditions);
            }
        }

        public Uri NoticesAndAttributions
        {
            get
            {
                return new Uri(SR.UrlNoticesAndAttributions);
            }
        }

        public Uri CopyrightUri
        {
            get
            {
                return new Uri(SR.UrlCopyright);
            }
        }

        public bool CollectInfo
        {
            get
            {
                return _collectInfo;
            }

            // Every assignment, including seeding from the profile, is saved to the user profile
            // before bindings are notified.
            set
            {
                _collectInfo = value;

                // Update user profile.
                _services.UpdateUserProfile(_collectInfo);

                RaisePropertyChanged("CollectInfo");
            }
        }

        [LocalizationRequired(false)]
        public string VersionInfo
        {
            get
            {
                // The build part is appended only when a build description exists; because " " is
                // followed by " (", the result has a double space before the parenthesis.
                if (string.IsNullOrEmpty(_versionInfo))
                {
                    _versionInfo = AppConfig.ShortApplicationName + " " + SR.HelpAbout_Version + " " + AppConfig.Version
                        + " " + ((!string.IsNullOrEmpty(AppConfig.BuildVersionDescription))
                        ? " (" + SR.HelpAbout_Build + " " + AppConfig.BuildVersionDescription + ")" : string.Empty);
                }

                return _versionInfo;
            }
        }

        public string CopyrightInfo
        {
            get
            {
                return new AssemblyHelper().AssemblyCopyright;
            }
        }

        public bool CheckForUpdatesOnStartup
        {
            get
            {
                return _checkForUpdatesOnStartup;
            }

            // Same pattern as CollectInfo: the value is saved through the named
            // checkForUpdatesOnStartup argument, then bindings are notified.
            set
            {
                _checkForUpdatesOnStartup = value;

                // Update user profile.
                _services.UpdateUserProfile(checkForUpdatesOnStartup: _checkForUpdatesOnStartup);

                RaisePropertyChanged("CheckForUpdatesOnStartup");
            }
        }

        public string OsName
        {
            get
            {
                // Computed once and cached, so later reads return the first result.
                if (_osName == null)
                {
                    // On Mac the platform enum name is used and native OS info is not queried.
                    if (EnvironmentHelper.IsMac)
                    {
                        _osName = Environment.OSVersion.Platform.ToString();
                    }
                    else
                    {
                        try
                        {
                            // If native info reports "unknown" (compared in lower case) or throws,
                            // the platform enum name is used instead.
                            if (NativeOsInfo.Name.ToLower() == "unknown")
                            {
                                _osName = Environment.OSVersion.Platform.ToString();
                            }
                            else
                            {
                                // The text joins name, edition, a localized 64-bit or 32-bit label
                                // (Itanium counts as 64-bit) and the service pack if present; with
                                // no service pack the text ends in a trailing space.
                                _osName = NativeOsInfo.Name + " " + NativeOsInfo.Edition + " "
                                          + ((NativeOsInfo.ProcessorBits == NativeOsInfo.ProcessorArchitecture.Bit64 ||
                                              NativeOsInfo.ProcessorBits == NativeOsInfo.ProcessorArchitecture.Itanium64)
                                                 ? SR.HelpAbout_Running64bits
                                                 : SR.HelpAbout_Running32bits) + " "
                                          + ((!string.IsNullOrEmpty(NativeOsInfo.ServicePack))
                                                 ? NativeOsInfo.ServicePack
                                                 : string.Empty);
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
                return Environment.Version.ToString();
            }
        }


        public string NetworkConnectivity
        {
            get
            {
                // The answer is derived from IsInternetAvailable; until a check completes that
                // field is false, so the text reads as not connected.
                if (IsInternetAvailable == false)
                {
                    return SR.HelpAbout_NotConnected;
                }

                return SR.HelpAbout_Connected;
            }
        }

        public bool IsInternetAvailable
        {
            get
            {
                return _isInternetAvailable;
            }

            // Besides storing the value, the setter marks the check as done and opens a deferred
            // intro. Because it can open windows, it is reached from the web callback only through
            // SetIsInternetAvailable.
            set
            {
                _isInternetAvailable = value;
                _networkCheckCompleted = true;

                if (_showFirstTimeIntroAfterNetworkCheck)
                {
                    this.ShowFirstTimeIntroWindow();
                }

                // NetworkConnectivity depends on this value, so change notifications are raised
                // for both names.
                RaisePropertyChanged("IsInternetAvailable");
                RaisePropertyChanged("NetworkConnectivity");
            }
        }

        [LocalizationRequired(false)]
        public string SupportInfo
        {
            get
            {
                // Four lines: OS name and version, runtime version, connectivity text, and the
                // installation id shown as the support key. Trim strips padding from the resource
                // strings so the spacing is set here.
                return SR.HelpAbout_RunningOn.Trim() + " " + OsName + " (" + OsVersion + ")" + Environment.NewLine
                       + SR.HelpAbout_Silverlight.Trim() + " (" + SilverlightVersion + ")" + Environment.NewLine
                       + SR.HelpAbout_Connectivity.Trim() + " " + NetworkConnectivity + Environment.NewLine
                       + SR.HelpAbout_SupportKey.Trim() + " " + _services.EnvironmentServices.UserRoot.InstallationId;
            }
        }

        [LocalizationRequired(false)]
        public string VersionInfoForLogger
        {
            get
            {
                // Unlike VersionInfo, this always appends the build parenthesis, even when the
                // build description is empty; the constructor assigns it to LogBase.BuildInfo.
                return AppConfig.ShortApplicationName + " " + SR.HelpAbout_Version + " " + AppConfig.Version + " (" + SR.HelpAbout_Build + " " + AppConfig.BuildVersionDescription + ")";
            }
        }

        public string SupportInfoForLogger
        {
            get
            {
                // Single-line variant for log records; it leaves out connectivity and the
                // installation id.
                return this.VersionInfo + " " +
                    SR.HelpAbout_RunningOn.Trim() + " " + OsName + " (" + OsVersion + ") " +
                       SR.HelpAbout_Silverlight.Trim() + " (" + SilverlightVersion + ")";
            }
        }

        public string AllInfo
        {
            get
            {
                return SupportInfo + Environment.NewLine + this.VersionInfoForLogger;
            }
        }

        public void OnFirstTimeIntroRequried(FirstTimeIntroEventArgs eventArgs)
        {
            if (eventArgs.Required)
            {
                // Showing the window and unsubscribing are queued on the UI dispatcher, so the
                // window work runs on the UI thread whichever thread published the event.
                Deployment.Current.Dispatcher.BeginInvoke(() =>
                {
                    this.ShowFirstTimeIntroWindow();
                    _services.EventAggregator.GetEvent<FirstTimeIntroEvent>().Unsubscribe(this.OnFirstTimeIntroRequried);
                });
            }
        }

        public void OnNativeHelpWindowClosing(EventArgs obj)
        {
            // The single native window may hold either help or the intro, so both flags are
            // cleared.
            this._isHelpShowing = false;
            this._isFirstTimeIntroShowing = false;
        }

        protected override void OnBind()
        {
            base.OnBind();

            // While bound, each network address change triggers a new connectivity check; OnUnbind
            // removes the handler from this static event.
            NetworkChange.NetworkAddressChanged += OnNetworkChangedCallback;
        }

        protected override void OnUnbind()
        {
            // Network changes and intro requests are cut off first, so no new window opens while
            // the existing ones are being closed.
            NetworkChange.NetworkAddressChanged -= OnNetworkChangedCallback;
            _services.EventAggregator.GetEvent<FirstTimeIntroEvent>().Unsubscribe(this.OnFirstTimeIntroRequried);
            CloseFirstTimeIntroWindowIfNecessary();
            CloseHelpWindowIfNecessary();

            base.OnUnbind();
        }

        private void ProfilePropertyChanged(object sender, DataPropertyChangedEventArgs e)
        {
            // Only CollectInfo changes are mirrored; assigning through the property also saves the
            // value and raises the change notification.
            if (e.Property == Profile.CollectInfoProperty)
            {
                CollectInfo = _services.EnvironmentServices.UserRoot.Profile.CollectInfo;
            }
        }

        private void CloseHelpWindowIfNecessary()
        {
            // Out of browser this class owns real Window objects; when hosted it only has flags
            // and asks the native side to close its window.
            if (EnvironmentHelper.IsOutOfBrowser)
            {
                if (_helpWindow != null)
                {
                    var helpExplorer = _helpWindow.Content as HelpExplorer;
                    if (helpExplorer != null)
                    {
                        helpExplorer.Dispose();
                    }

                    _helpWindow.Close();
                    _helpWindow.Content = null;
                }
            }
            else if (EnvironmentHelper.IsHosted)
            {
                if (this._isFirstTimeIntroShowing || this._isHelpShowing)
                {
                    NativeExtensions.CloseHelpWindow();
                }
            }
        }

        private void CloseFirstTimeIntroWindowIfNecessary()
        {
            if (EnvironmentHelper.IsOutOfBrowser)
            {
                if (_firstTimeIntroWindow != null)
                {
                    var helpExplorer = _firstTimeIntroWindow.Content as HelpExplorer;
                    if (helpExplorer != null)
                    {
                        helpExplorer.Dispose();
                    }

                    // The window is kept in a local because Close raises Closing, whose handler
                    // sets _firstTimeIntroWindow to null; clearing Content afterwards therefore
                    // goes through the local.
                    var introWindow = _firstTimeIntroWindow;
                    introWindow.Close();
                    introWindow.Content = null;
                }
            }
            else if (EnvironmentHelper.IsHosted)
            {
                if (this._isFirstTimeIntroShowing || this._isHelpShowing)
                {
                    NativeExtensions.CloseHelpWindow();
                }
            }
        }

        private void OnNetworkChangedCallback(object sender, EventArgs e)
        {
            // Raised at once so bindings refresh; the check started below raises it again when its
            // result arrives.
            RaisePropertyChanged("NetworkConnectivity");

            this.CheckInternetConnection();
        }

        private void CheckInternetConnection()
        {
            // Cleared first so an intro request that arrives during the check is deferred until
            // the result is in.
            _networkCheckCompleted = false;

            try
            {
                // The Ticks query value makes each request URL distinct, so a cached copy cannot
                // stand in for a live download.
                Uri updateUrl = new Uri(AppConfig.UpdateUrl + "versioninfo.xml" + "?cachebuster=" + DateTime.Now.Ticks.ToString(System.Globalization.CultureInfo.InvariantCulture));

                // The request starts on a background task, and its completion handler reports
                // through SetIsInternetAvailable, which moves the update onto the UI thread.
                Task.Factory.StartNew(new Action(() => 
                {
                    if (!NetworkInterface.GetIsNetworkAvailable())
                    {
                        IsInternetAvailable = false;
                    }

                    var newWebClient = new WebClient();
                    newWebClient.OpenReadCompleted += delegate(object sender, OpenReadCompletedEventArgs e)
                    {
                        try
                        {
                            // Connected only when the download was not cancelled, raised no error,
                            // returned a stream, and an XmlReader could be created over it; the
                            // XML itself is never read. Every other outcome, including an
                            // exception here, reports not connected.
                            if (e.Cancelled == false && e.Error == null)
                            {
                                using (var myStreamObject = e.Result)
                                {
                                    if (myStreamObject != null)
                                    {
                                        using (XmlReader.Create(myStreamObject))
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
                            else
                            {
                                SetIsInternetAvailable(false);
                            }
                        }
                        catch (Exception ex)
                        {
                            _Log.Error(ex, "CheckInternetConnection failed after OpenReadCompleted");
                            SetIsInternetAvailable(false);
                        }
                    };

                    newWebClient.OpenReadAsync(updateUrl);
                }));
            }
            catch (Exception ex)
            {
                _Log.Error(ex, "CheckInternetConnection failed befor OpenReadCompleted");
                IsInternetAvailable = true;
            }
        }


        /// <summary>
        /// Runs the setter on the UI thread because it raises property changes and may open the
        /// intro window.
        /// </summary>
        private void SetIsInternetAvailable(bool isAvailable)
        {
            UIElementExtensions.RunOnUi(() => IsInternetAvailable = isAvailable);
        }

        private void ShowFirstTimeIntroWindow()
        {
            // Without repository services, the intro is reported as completed at once and no
            // window is opened.
            if (AppConfig.RepositoryServicesType == RepositoryServicesTypes.None)
            {
                _services.EventAggregator.GetEvent<FirstTimeIntroEvent>().Publish(new FirstTimeIntroEventArgs { Completed = true});
                return;
            }

            if (_isFirstTimeIntroShowing)
            {
                return;
            }

            // The result is not known yet, so the request is recorded; the IsInternetAvailable
            // setter calls back here when the check finishes.
            if (_networkCheckCompleted == false)
            {
                _showFirstTimeIntroAfterNetworkCheck = true;
                return;
            }

            // When offline nothing is shown and the deferred flag stays set, so a later successful
            // check, such as one after a network change, opens the intro.
            if (IsInternetAvailable)
            {
                // Any help window is closed first, because in hosted mode one native window serves
                // both help and the intro.
                this.CloseHelpWindowIfNecessary();

                _isFirstTimeIntroShowing = true;

                double windowLeft;
                double windowTop;
                this.GetScreenBounds(WindowWidth, WindowHeight, out windowLeft, out windowTop);

                if (EnvironmentHelper.IsOutOfBrowser)
                {
                    var firstTimeIntroExplorer = new HelpExplorer();
                    firstTimeIntroExplorer.Navigate(new Uri(AppConfig.IntroUrl + "?cachebuster=" + DateTime.Now.Ticks.ToString(System.Globalization.CultureInfo.InvariantCulture)), _services);
                    _firstTimeIntroWindow = new Window
                    {
                        Left = windowLeft,
                        Top = windowTop,
                        Width = WindowWidth,
                        Height = WindowHeight,
                        Title = SR.HelpAbout_GetHelpTitle,
                        Visibility = Visibility.Visible
                    };
                    _firstTimeIntroWindow.Closing += this.OnFirstTimeIntroWindowClosing;
                    // The explorer is attached on a later dispatcher pass; the null check covers
                    // the window having been closed, and its field cleared by the Closing handler,
                    // before that pass runs.
                    Deployment.Current.Dispatcher.BeginInvoke(() =>
                        {
                            if (_firstTimeIntroWindow != null)
                            {
                                _firstTimeIntroWindow.Content = firstTimeIntroExplorer;
                            }
                        });
                }
                else
                {
                    // Hosted mode: the native side opens the intro URL at the same position and
                    // size, without the cache-busting query.
                    NativeExtensions.ShowHelpWindow(windowLeft, windowTop, WindowWidth, WindowHeight, SR.HelpAbout_GetHelpTitle, AppConfig.IntroUrl);
                }

                // This line is reached only when the intro was opened, so an offline attempt
                // leaves the request pending.
                _showFirstTimeIntroAfterNetworkCheck = false;
            }
        }

        /// <summary>
        /// Detaches itself, stops the browser content, drops the window reference and clears the
        /// showing flag so that a later request can open a new intro.
        /// </summary>
        private void OnFirstTimeIntroWindowClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            _firstTimeIntroWindow.Closing -= this.OnFirstTimeIntroWindowClosing;

            // Prevent memory leak by resetting browser source  to stop media playback.
            // Because this is set to a local storage/FileIO file sometimes the Flash keeps the file open, preventing cleanup.
            var helpExplorer = _firstTimeIntroWindow.Content as HelpExplorer;
            if (helpExplorer != null)
            {
                helpExplorer.HelpBrowser.Source = null;
            }

            _firstTimeIntroWindow = null;
            _isFirstTimeIntroShowing = false;
        }

        private void OnHelpWindowClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            _helpWindow.Closing -= this.OnHelpWindowClosing;

            // Prevent memory leak by resetting browser source  to stop media playback.
            // Because this is set to a local storage/FileIO file sometimes the Flash keeps the file open, preventing cleanup.
            var helpExplorer = _helpWindow.Content as HelpExplorer;
            if (helpExplorer != null)
            {
                helpExplorer.HelpBrowser.Source = null;
            }

            _helpWindow = null;
            _isHelpShowing = false;
        }

        /// <summary>
        /// Centers the desired size over the main window. Since bottom = 2*top + height, (bottom -
        /// desired)/2 equals top + (height - desired)/2. Example: with main top 100, height 800 and
        /// desired 610, bottom is 1000 and the new top is 195, which is 95 below the main window's
        /// top.
        /// </summary>
        private void GetScreenBounds(double desiredWidth, double desiredHeight, out double left, out double top)
        {
            double bottom;
            double right;
            if (EnvironmentHelper.IsOutOfBrowser)
            {
                // Out of browser, the position comes from the main Window and the size from the
                // host content's actual size.
                bottom = (Application.Current.MainWindow.Top * 2) + Application.Current.Host.Content.ActualHeight;
                right = (Application.Current.MainWindow.Left * 2) + Application.Current.Host.Content.ActualWidth;
            }
            else
            {
                // When hosted
                var top1 = NativeExtensions.GetMainWindowTop();
                var height = NativeExtensions.GetMainWindowHeight();
                var left1 = NativeExtensions.GetMainWindowLeft();
                var width = NativeExtensions.GetMainWindowWidth();
                bottom = top1 * 2 + height;
                right = left1 * 2 + width;
            }

            // Get usable screen area.
            left = (right - desiredWidth > 0) ? (right - desiredWidth) / 2 : 0;
            // As with left, a desired size larger than this span gives 0 instead of a negative
            // coordinate.
            top = (bottom - desiredHeight > 0) ? (bottom - desiredHeight) / 2 : 0;
        }
    }
}
