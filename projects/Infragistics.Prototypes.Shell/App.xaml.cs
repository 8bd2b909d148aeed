using Infragistics.Controls.Menus;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Adapters;
using Infragistics.Prototypes.Activation;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Extensions.Events;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.Analytics;
using Infragistics.Prototypes.Services.Errors;
using Infragistics.Prototypes.Services.Events;
using Infragistics.Prototypes.Services.Impl;
using Infragistics.Prototypes.Services.Update;
using Infragistics.Prototypes.Shell.ApplicationMenu;
using Infragistics.Prototypes.Shell.Controls;
using Infragistics.Prototypes.Shell.Services;
using Infragistics.UX.Logging;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using MouseWheelEventArgs = System.Windows.Input.MouseWheelEventArgs;
using ContextMenuService = Infragistics.Controls.Menus.ContextMenuService;
using DeploymentMode = Infragistics.Prototypes.Activation.DeploymentMode;
using Enum = System.Enum;

namespace Infragistics.Prototypes.Shell
{
    /// <summary>
    /// App instantiates Silverlight and initializes the class
    /// </summary>
    public partial class App : Application, IShortcutProvider
    {
        private static readonly ILog _Log = LogFactory.GetLogger(typeof(App));
        private static IErrorHandlerServices _DefaultErrorHandler;
        private DependenciesFactory _factory;
        private IEnvironmentServices _environmentServices;
        private ILicenseManager _licenseManager;
        private HttpWriter _logHttpWriter;
        private LogServices _logServices;
        private DispatcherTimer _hostNotificationTimer;

        private static BufferWriter _LogBufferWriter;
        private static RaygunService _RaygunService;

        public App()
        {
            // At load-time in .EnvironmentService(), using Application.LoadComponent
            // breaks trust, with a ToSecurityElement() of null exception.
            // Here, during the Application constructor, it works OK.
            Infragistics.UX.Portable.Module.Configure();

            Startup += ApplicationStartup;
            Exit += ApplicationExit;
            this.UnhandledException += ApplicationUnhandledException;

            InitializeComponent();

            // The analytics service is the first lifetime object (Initialize reads it there); the host starts it before Startup.
            this.ApplicationLifetimeObjects.Add(new GoogleAnalyticsService());

            if(EnvironmentHelper.IsHosted)
            {
                // Once started, ticks every 200 ms and repeats the loaded notification until
                // HostNotificationReceived stops it.
                this._hostNotificationTimer = new DispatcherTimer() { Interval = new TimeSpan(0, 0, 0, 0, 200) };
                this._hostNotificationTimer.Tick += this.OnHostNotificationTimerTick;
            }
            else
            {
                // Outside a host there is no timer, so NotifyApplicationLoaded does nothing.
                this._hostNotificationTimer = null;
            }
        }

        // Can't use Settings because of the App-Domain restriction,
        // but we don't want to allow more than one instance per app-domain anyway.
        internal static int InitialProjectNumber
        {
            // Set by CalculateNextProjectNumber, which Initialize calls only with elevated
            // permissions; otherwise it keeps the default 0.
            get;
            set;
        }

        internal UIActionManager ShortcutActionManager
        {
            get;
            set;
        }

        /// <summary>
        /// True only when the environment and its user root exist and the profile has CollectInfo
        /// off.
        /// </summary>
        protected bool IsAnonymousFeedbackDisabled
        {
            get
            {
                return this._environmentServices != null &&
                    this._environmentServices.UserRoot != null &&
                    !this._environmentServices.UserRoot.Profile.CollectInfo;
            }
        }

        protected static bool IsInitialized
        {
            get;
            set;
        }

        public void HostNotificationReceived()
        {
            // The timer is null after the first call, so repeat calls do nothing and
            // NotifyApplicationLoaded cannot restart it.
            if(this._hostNotificationTimer != null)
            {
                this._hostNotificationTimer.Stop();
                this._hostNotificationTimer.Tick -= this.OnHostNotificationTimerTick;
                this._hostNotificationTimer = null;
            }
        }

        /// <summary>
        /// Applies the new CollectInfo choice at once to both HTTP error logging and analytics.
        /// </summary>
        public void OnProfileChanged(ProfileChangedEventArgs profileChangedEventArgs)
        {
            if(profileChangedEventArgs.Profile.CollectInfo)
            {
                EnableHttpLogging();
                AnalyticsTracker.Enable();
            }
            else
            {
                _Log.Info("Disabled Anonymous Feedback");
                DisableHttpLogging();
                AnalyticsTracker.Disable();
            }
        }

        public string GetShortcutActionString(string shortcutAction)
        {
            // ShortcutActionManager is null until NotifyShortcutsInitialized has run.
            return ShortcutActionManager.ShortcutActionToString(shortcutAction);
        }

        internal void ReportError(ErrorData errorData)
        {
            try
            {
                // Check for a null error data, used to force an exception and test the reporting
                // functionality.
                if(errorData != null)
                {
                    // Log the exception and send info via email
                    if(this.IsAnonymousFeedbackDisabled)
                    {
                        // Raises the HTTP writer to Error just for this fatal entry, so it is
                        // posted even when the user opted out; it is set back to Off right after.
                        EnableHttpLogging();
                    }

                    // The fatal entry is the subject, a blank line, the error data and the
                    // buffered client log.
                    string message = SR.ErrorDialog_ReportSubject(errorData.Tag) + Environment.NewLine + Environment.NewLine +
                        errorData.ToString() + Environment.NewLine + BuildClientLog();
                    // The client log is built before this call because ReportFatalWithLog clears
                    // the buffer after logging, so the next report does not repeat these entries.
                    ReportFatalWithLog(message);

                    if(this.IsAnonymousFeedbackDisabled)
                    {
                        this.DisableHttpLogging();
                    }

                    StringBuilder sb = new StringBuilder();

                    sb.AppendLine(SR.ErrorDialog_ReportBody);
                    sb.AppendLine();

                    // Add information about the environment (OS, User and Platform)
                    if(this._factory != null)
                    {
                        // Environment info may not be available yet. A failure here leaves it out
                        // of the body, but the mail still opens.
                        try
                        {
                            IEnvironmentInfoServices info = this._factory.Get<IEnvironmentInfoServices>();

                            sb.AppendLine(info.BugReportInfo);
                            sb.AppendLine();

                            if(errorData.Exception != null)
                            {
                                sb.AppendLine(errorData.Exception.Message);
                                sb.AppendLine(errorData.Exception.StackTrace);
                            }
                        }
                        catch
                        {
                            // Expected error if environment service is not initialized yet
                        }
                    }

                    // Open a mail client with the message, setting some of the SMTP-like headers
                    // directly in the mailto URI.
                    HyperlinkLoader.OpenMailUrl(SR.ErrorDialog_ReportMail, SR.ErrorDialog_ReportSubject(errorData.Tag), sb.ToString());
                }
            }
            catch(Exception exception)
            {
                // Reporting failures are logged and swallowed so they cannot raise a new error.
                _Log.Error(exception, "Fail to report error");
            }
        }

        private static void ReportFatalWithLog(string errorMessage, params object[] arguments)
        {
            try
            {
                _Log.Fatal(errorMessage, arguments);
                // Cleared so the next report starts from fresh entries; if the buffer does not
                // exist yet the exception lands in the catch.
                _LogBufferWriter.Clear();
            }
            catch(Exception)
            {
                // No more options, avoid blow-up if logging fails
            }
        }

        private static string BuildClientLog()
        {
            // Throws if RegisterLogging has not run yet, since the buffer is still null; every
            // caller catches that. Capacity is 100, so the header reads "Last 100 entries".
            string content = String.Join(string.Empty, _LogBufferWriter.Content);
            return "[Client Log Start - Last " + _LogBufferWriter.Capacity + " entries]" + Environment.NewLine +
                Environment.NewLine + content + Environment.NewLine + "[Client Log End]";
        }

        internal void NotifyShortcutsInitialized(UIActionManager actionManager)
        {
            // Stored before the event is raised, so later calls to GetShortcutActionString also
            // see it.
            this.ShortcutActionManager = actionManager;

            // Raised only for handlers subscribed at this point.
            if(this.ShortcutsInitialized != null)
            {
                this.ShortcutsInitialized(this, new ShortcutInitializedEventArgs(actionManager));
            }
        }

        internal event EventHandler<ShortcutInitializedEventArgs> ShortcutsInitialized;

        private static void ApplicationExit(object sender, EventArgs e)
        {
            Shutdown();
        }

        private static void Shutdown()
        {
            AppInitializer.Shutdown();

            App currentApplication = Current as App;

            if(currentApplication != null)
            {
                currentApplication.UnregisterLogging();
            }
        }

        private static void ApplicationUnhandledException(object sender, ApplicationUnhandledExceptionEventArgs unhandledExceptionEventArgs)
        {
            ILog logger = LogFactory.GetLogger(typeof(App));
            try
            {
                // For unhandled exceptions thrown, always force the cancel of the exception.
                unhandledExceptionEventArgs.Handled = true;

                // Notify to Raygun. Do not wait for result, Raygun handles
                // thread sending with retries, etc.
                if(App._RaygunService != null)
                {
                    App._RaygunService.Send(_LogBufferWriter, unhandledExceptionEventArgs.ExceptionObject);
                }

                // Raygun has already been sent the exception above, so filtering only skips the
                // fatal log entry and the dialog; the exception still stays handled.
                if(FilterUnhandledException(unhandledExceptionEventArgs))
                {
                    logger.Warn(unhandledExceptionEventArgs.ExceptionObject, "Filtered unhandled exception thrown");
                    return;
                }

                // Log the error, open a dialog for a user-friendly message.
                // Let the user close the application. Do not request further interaction with the model
                // after this point.
                // Send the exception and the client log for bug reporting.
                ReportFatalWithLog(unhandledExceptionEventArgs.ExceptionObject + BuildClientLog(), "Unhandled exception thrown");

                Action action = () =>
                {
                    // Mark the environment as unstable to avoid further model
                    // operations.
                    try
                    {
                        App app = sender as App;

                        // The factory can be missing during startup or already disposed at exit;
                        // in either case the flag is not set.
                        if(app != null && app._factory != null && !app._factory.IsDisposed)
                        {
                            IEnvironmentServices environmentService = app._factory.Get<IEnvironmentServices>(false);

                            if(environmentService != null)
                            {
                                environmentService.IsEnvironmentUnstable = true;
                            }
                        }
                        else
                        {
                            // The environment is not unstable by definition, unless couldn't restore
                            logger.Debug("Unable to set environment unstable flag, services are not available.");
                        }
                    }
                    catch(Exception e)
                    {
                        logger.Warn(e, "Error while trying to set environment unstable flag");
                    }

                    bool usingErrorManager = false;

                    // If this fails or it's not initialized yet, we'll show the simple error modal
                    try
                    {
                        Exception unhandledException = unhandledExceptionEventArgs.ExceptionObject;

                        // Stays null until Initialize has run AppInitializer, so errors before
                        // that always take the ErrorDialog path.
                        if(_DefaultErrorHandler != null)
                        {
                            _DefaultErrorHandler.ShowModal(
                                    ServiceError.Unknown,
                                    ErrorSeverity.ContinueSessionUser,
                                    ErrorIcon.Error,
                                    dialogTitle: SR.ErrorDialog_ThereWasAnUnexpectedError,
                                    description: SR.ErrorDialog_ThereWasAnUnexpecterErrorDescription,
                                    detail: null,
                                    error: unhandledException,
                                    ok: (x) =>
                                    {
                                        // Before initialization finishes, continuing closes the
                                        // out-of-browser main window. In the browser, or once
                                        // IsInitialized is set, the dialog only dismisses.
                                        if(!App.IsInitialized && Application.Current.IsRunningOutOfBrowser)
                                        {
                                            Application.Current.MainWindow.Close();
                                        }
                                    },
                                    okTitle: SR.ErrorDialog_Continue);
                            // Set only after ShowModal returns without throwing, so any failure
                            // there falls through to the basic ErrorDialog.
                            usingErrorManager = true;
                        }
                    }
                    catch
                    {
                        // We'll fallback to the basic popup modal
                    }

                    // If not using error handling, always use basic popup modal
                    if(!usingErrorManager)
                    {
                        ErrorDialog dialog = new ErrorDialog(
                            typeof(ServiceError),
                            ServiceError.Unknown,
                            ErrorSeverity.ContinueSessionUser,
                            ErrorIcon.Error,
                            dialogTitle: SR.ErrorDialog_ThereWasAnUnexpectedError,
                            description: SR.ErrorDialog_ThereWasAnUnexpecterErrorDescription,
                            detail: null,
                            error: unhandledExceptionEventArgs.ExceptionObject,
                            ok: (x) =>
                            {
                                if(!App.IsInitialized && Application.Current.IsRunningOutOfBrowser)
                                {
                                    Application.Current.MainWindow.Close();
                                }
                            },
                            okTitle: SR.ErrorDialog_Continue);
                        dialog.ShowDialog(false);
                    }
                };

                // Execute on the UI thread, do not wait.
                action.RunOnUi();
            }
            catch(Exception exception)
            {
                // Any failure before the UI action is queued ends up here, with a plain MessageBox
                // as the last resort.
                logger.Warn(exception, "Error while showing error dialog");
                Action action = () =>
                {
                    MessageBox.Show(SR.ErrorDialog_ThereWasAnUnexpectedError + Environment.NewLine +
                        SR.ErrorDialog_ThereWasAnUnexpecterErrorDescription);
                };

                // Try to show a simple pop-up.
                // Execute on the UI thread, do not wait.
                action.RunOnUi();
            }
        }

        private static bool FilterUnhandledException(ApplicationUnhandledExceptionEventArgs unhandledExceptionEventArgs)
        {
            try
            {
                // Avoid reporting isolated storage unhandled exceptions to Raygun from Google Analytics
                string stackTrace = unhandledExceptionEventArgs.ExceptionObject.StackTrace;

                // Both names must appear in the stack trace, compared case-insensitively. A null
                // trace or any failure counts as not filtered.
                if(stackTrace != null &&
                    stackTrace.IndexOf("IsolatedStorageFileStream", StringComparison.OrdinalIgnoreCase) >= 0 &&
                    stackTrace.IndexOf("Microsoft.WebAnalytics", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    return true;
                }
            }
            catch(Exception)
            {
                // Continue normally this will not blow-up, even on a failure
                return false;
            }

            return false;
        }

        /// <summary>
        /// Drops the first seven characters whatever they are, trims, and parses the rest as an
        /// invariant integer; anything else gives 0. For example "Project12" gives 12, "Project 3"
        /// gives 3, "Project" and "MyProject3" give 0, and "Project-2" gives -2.
        /// </summary>
        private static int GetProjectNumber(DirectoryInfo directoryInfo)
        {
            string name = Path.GetFileName(directoryInfo.FullName);

            if(name.Length > "Project".Length)
            {
                string nameSubString = name.Substring("Project".Length).Trim();

                int number;
                if(Int32.TryParse(nameSubString, NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
                {
                    return number;
                }
            }

            return 0;
        }

        /// <summary>
        /// Close the context menu when clicking around
        /// </summary>
        private static void OnRootVisualMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Always close context menu even if event is handled before-hand
            if(!e.Handled)
            {
                ContextMenuService.CloseActiveContextMenu();
            }

            // Always marked handled, so the right click goes no further. Only clicks not already
            // handled close the active menu.
            e.Handled = true;
        }

        private void UnregisterLogging()
        {
            if(this._logServices != null)
            {
                // Turns logging Off rather than removing writers, so log calls made during exit
                // still succeed.
                this._logServices.Level = LogLevel.Off;
            }
        }

        [LocalizationRequired(false)]
        private void RegisterLogging()
        {
            // Must run only once per App. The buffer writer it creates is static and shared with
            // the error handler and Raygun.
            DataContract.Assert(this._logServices == null);

            // HTTP logging must be registered to capture client errors for bug reporting
            // Logger overhead is minimal since level defaults to LogLevel.Off
            // and each logger is shared, so no concurrency warnings will be raised
            this._logServices = new LogServices();
            this._logServices.Level = AppConfig.LogLevel;

            // Setup buffer
            _LogBufferWriter = new BufferWriter(100);
            // The buffer keeps the last 100 entries for bug reports and Raygun.
            this._logServices.AddWriter(_LogBufferWriter);

            if(AppConfig.LogPath != null)
            {
                // Setup local file logging
                if(!AppConfig.LogPath.Exists(true))
                {
                    Directory.CreateDirectory(AppConfig.LogPath);
                }

                // 2MB local log file size
                FileWriter writer = new FileWriter(new FileInfo(Path.Combine(AppConfig.LogPath, "indigo.log")), 2097152);
                this._logServices.AddWriter(writer);
            }

            this._logHttpWriter = new HttpWriter(AppConfig.LoggingUrl);
            // Starts Off, so nothing is posted until the profile allows feedback.
            this._logHttpWriter.Level = LogLevel.Off;

            this._logServices.AddWriter(this._logHttpWriter);
        }

        private void EnableHttpLogging()
        {
            if(this._logHttpWriter != null)
            {
                // Only Error and more severe entries are posted.
                this._logHttpWriter.Level = LogLevel.Error;
            }
        }

        private void DisableHttpLogging()
        {
            if(this._logHttpWriter != null)
            {
                this._logHttpWriter.Level = LogLevel.Off;
            }
        }

        [LocalizationRequired(false)]
        private void ApplicationStartup(object sender, StartupEventArgs startupEventArgs)
        {
            // Without elevated permissions the settings path keeps its default value.
            if(Application.Current.HasElevatedPermissions)
            {
                // Customize application settings path, OOB versus ITH friendly
                AppConfig.ApplicationSettingsPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments),
                    AppConfig.ApplicationFolder);
            }

            // First configure logging, allow for startup logging
            AppConfig.LogLevel = Prototypes.Activation.DeploymentConfig.DeploymentMode == DeploymentMode.Dev ?
                LogLevel.Debug : LogLevel.Info;
            // Debug in Development, Info otherwise. This is the startup level only;
            // ConfigureLoggingPerProfile replaces it from the profile once the environment is up.
            this.RegisterLogging();

            // In Development the file system is used only when a settings path was set above,
            // which happens only with elevated permissions. In other modes elevated permissions
            // decide directly.
            try
            {
                // Set the system for the environment service
                AppConfig.RepositoryServicesType = Prototypes.Activation.DeploymentConfig.DeploymentMode == DeploymentMode.Dev ?
                    (AppConfig.ApplicationSettingsPath != null ? RepositoryServicesType.FileSystem : RepositoryServicesType.StreamStore) :
                    (this.HasElevatedPermissions ? RepositoryServicesType.FileSystem : RepositoryServicesType.StreamStore);
                
                // Server URL is only configured when the XAP is served from the HTTP server, otherwise it's from default.config
                if(AppConfig.ServerUrl != null)
                {
                    SilverlightUriExtensions.ForceServerRoot(new Uri(AppConfig.ServerUrl.ToHttp()));
                }

                // Enable additional off browser features
                if(Application.Current.HasElevatedPermissions)
                {
                    // Called from Startup, which runs on the UI thread.
                    EnvironmentHelper.CacheUiThreadDependentValues();
                    AppConfig.CacheType = CacheType.FileSystem;

                    if(EnvironmentHelper.IsOutOfBrowser)
                    {
                        AppConfig.AllowUpdates = true;
                    }
                    else
                    {
                        AppConfig.AllowUpdates = NativeExtensions.AreUpdatesEnabled();
                    }
                }
                else
                {
                    AppConfig.CacheType = CacheType.None;
                }

                // RootVisual control container
                this.RootVisual = new Grid();

                // Notify completition to the waiting HTML host
                NotifyApplicationLoaded();

                // Be sure to initialize after setting the RootVisual
                this.Initialize();
            }
            catch(Exception exception)
            {
                _Log.Error(exception, "Silverlight application startup failed.");
                // Logged and rethrown so a failed startup is not hidden.
                throw;
            }
        }

        private void NotifyApplicationLoaded()
        {
            if(this._hostNotificationTimer != null)
            {
                // Starts only when hosted, and keeps running until the host acknowledges.
                this._hostNotificationTimer.Start();
            }
        }

        private void OnHostNotificationTimerTick(object sender, EventArgs e)
        {
            NativeExtensions.NotifyApplicationLoaded();
        }

        private void CreateExportPath()
        {
            try
            {
                if(!AppConfig.ExportPath.Exists(true))
                {
                    Directory.CreateDirectory(AppConfig.ExportPath);
                }
            }
            catch(Exception exception)
            {
                _Log.Error(exception, "Unable to create export path.");
            }
        }

        private void CreateLibrariesPath()
        {
            try
            {
                if(!AppConfig.LibrariesPath.Exists(true))
                {
                    Directory.CreateDirectory(AppConfig.LibrariesPath);
                }
            }
            catch(Exception exception)
            {
                _Log.Error(exception, "Unable to create libraries path.");
            }
        }

        [LocalizationRequired(false)]
        private void CalculateNextProjectNumber()
        {
            // Numbering starts at 1 without elevated permissions, without a projects folder, or on
            // any failure.
            if(Application.Current.HasElevatedPermissions)
            {
                try
                {
                    string projectsFolder = AppConfig.DefaultProjectsFolder;

                    if(projectsFolder.Exists(true))
                    {
                        DirectoryInfo directoryInfo = new DirectoryInfo(projectsFolder);
                        // Matches any folder name containing "Project", not only names that start
                        // with it.
                        bool any = directoryInfo.EnumerateDirectoriesSafe("*Project*").Any();

                        if(!any)
                        {
                            InitialProjectNumber = 1;
                        }
                        else
                        {
                            // Any() is checked first because Max on an empty sequence throws.
                            // Otherwise the result is the highest parsed number plus one, so if
                            // every folder yields 0 the next number is 1.
                            InitialProjectNumber = directoryInfo.EnumerateDirectoriesSafe("*Project*")
                                .Max(GetProjectNumber) + 1;
                        }
                    }
                    else
                    {
                        InitialProjectNumber = 1;
                    }
                }
                catch(Exception exception)
                {
                    _Log.Warn(exception, "Unable to get initial project number.");
                    InitialProjectNumber = 1;
                }
            }
            else
            {
                InitialProjectNumber = 1;
            }
        }

        private void Initialize()
        {
            // The IMotionLibraryServices expect 'Libraries' to exists
            if(this.HasElevatedPermissions)
            {
                // Folder creation failures are only logged, so startup goes on without the
                // folders.
                this.CreateLibrariesPath();

                // Create the export path, for step-recording
                this.CreateExportPath();

                // Calculate the next project number based from available Project## folders
                this.CalculateNextProjectNumber();
            }

            // Disposes a factory from an earlier run so its resources are released before
            // rebinding.
            if(this._factory != null)
            {
                this._factory.Dispose();
            }

            // IoC setup - Disposable so we can clean all resources on unload
            this._factory = new DependenciesFactory();

            // Bound before AppInitializer so services resolve the same log instances used here.
            this._factory.Bind(this._logServices);
            this._factory.Bind(_LogBufferWriter);

            // Initialize the Model<->View wiring and go online, app is ready to work
            AppInitializer.Initialize(this._factory, this.ReportError);

            // Updater: initialized before MainPage, whose session start checks for updates silently
            HelpAboutViewModel helpAboutViewModel = this._factory.Get<HelpAboutViewModel>();
            IUpdateCheckServices updateCheckServices = this._factory.Get<IUpdateCheckServices>();
            // CheckForUnsavedChanges is handed to the updater as its unsaved-changes check.
            updateCheckServices.Initialize(
                new UpdateCheckConfig(AppConfig.ApplicationName, helpAboutViewModel.VersionInfo,
                AppConfig.UpdatesDownloadPath, AppConfig.ApplicationBinariesPath,
                AppConfig.LogPath, CheckForUnsavedChanges),
                new UpdateCheckInfo(AppConfig.UpdateUrl));

            // The presentation container for main view and Model<->View wiring
            App._DefaultErrorHandler = this._factory.Get<IErrorHandlerServices>();
            // RootVisual is cast to Panel here, so Startup must set it to a Panel before calling
            // Initialize.
            MainPage mainPage = this._factory.Get<MainPage>();
            ((Panel)this.RootVisual).Children.Add(mainPage);

            // Close context menu on background clicks
            this.RootVisual.MouseRightButtonDown += OnRootVisualMouseRightButtonDown;
            // handledEventsToo is false, so only wheel events not already handled reach
            // RootVisualMouseWheel.
            this.RootVisual.AddHandler(UIElement.MouseWheelEvent,
                new MouseWheelEventHandler(RootVisualMouseWheel), false);

            // Environment service exposes the Model layer
            this._environmentServices = this._factory.Get<IEnvironmentServices>();

            IDocumentTypeServices documentService = this._factory.Get<IDocumentTypeServices>();
            List<string> indigoAllowedExtensions = documentService.DocumentExtensions.ToList();
            indigoAllowedExtensions.Add(Project.FileExtension);

            indigoAllowedExtensions.AddRange(Infragistics.Prototypes.Model.Files.File.ImageExtensions);

            // Omit removal of file paths in indigo log packages if the
            // file or folder is an indigo system file/folder
            // Asset and Archive paths are interesting records
            indigoAllowedExtensions.Add(Project.AssetsFolderName);
            // Folder names go into the same list as extensions, so paths to assets and archives
            // are kept by RemovePaths.
            indigoAllowedExtensions.Add(Project.ArchiveFolderName);

            Func<string, string> removePathsFunc = message => message.RemovePaths(indigoAllowedExtensions);
            // The same path-stripping function is used for both HTTP logs and Raygun reports.
            this._logHttpWriter.RemovePathsFunc = removePathsFunc;

            this._licenseManager = this._factory.Get<ILicenseManager>();

            // Initialization of Raygun and Google Analytics support
            _RaygunService = this._factory.Get<RaygunService>();
            _RaygunService.RemovePathsFunc = removePathsFunc;
            _RaygunService.VersionDescription = AppConfig.FriendlyVersionDescription;

            // IsAnonymousFeedbackDisabled is false when the profile allows collection or when
            // UserRoot is missing, so feedback defaults to on. Otherwise the HTTP writer stays
            // Off.
            if(!this.IsAnonymousFeedbackDisabled)
            {
                // Enable logging through HTTP to either on-prem or cloud service
                // Enable Google Analytics
                this.EnableHttpLogging();
                AnalyticsTracker.Enable();
            }

            // Configure Google Analytics
            GoogleAnalyticsService googleAnalyticsService;

            // UserRoot is dereferenced here without a null check, so the environment must have a
            // user root by this point.
            AnalyticsTracker.ConfigureUserInformation(
                this._environmentServices.UserRoot.InstallationId.ToString(),
                LogBase.SessionId);

            if(this.ApplicationLifetimeObjects != null && this.ApplicationLifetimeObjects.Count > 0)
            {
                // Only the first lifetime object is checked for the analytics service.
                googleAnalyticsService = this.ApplicationLifetimeObjects[0] as GoogleAnalyticsService;

                if(googleAnalyticsService != null)
                {
                    googleAnalyticsService.ConfigureUserInformation(
                        this._environmentServices.UserRoot.InstallationId.ToString(),
                        LogBase.SessionId);
                }
            }

            helpAboutViewModel = mainPage.HelpAboutPanel.ViewModel;
            AnalyticsTracker.Track(AnalyticsTracker.CStarts, new AnalyticsTracker.Action(helpAboutViewModel.VersionInfo));

            // Log startup once logging AND updater have been initialized, for updater logs as well
            _Log.Info("Starting Indigo {0}", helpAboutViewModel.SupportInfoForLogger);

            // Subscribe to events
            this._environmentServices.EventAggregator.GetEvent<ProfileChangedEvent>().Subscribe(OnProfileChanged);

            // Create any pending samples
            this._factory.Get<SamplesGenerator>().CreateSamples();

            // Notify other interested parties initialization is complete
            App.IsInitialized = true;

            // Configure logging per user profile
            this.ConfigureLoggingPerProfile();

            // Display User License Agreement as needed
            this.ShowLicenseAgreementIfNeeded();
        }

        private void ConfigureLoggingPerProfile()
        {
            try
            {
                LogLevel profileLogLevel;
                // The profile value is parsed case-insensitively. An empty or unknown value leaves
                // the startup level in place, and any failure is ignored.
                if(this._environmentServices != null &&
                    this._logServices != null &&
                    !String.IsNullOrEmpty(this._environmentServices.Profile.LogLevel) &&
                    Enum.TryParse<LogLevel>(this._environmentServices.Profile.LogLevel, true, out profileLogLevel))
                {
                    // Match logging as per user-profile setting, in case wizard setting LogLevel = Off
                    this._logServices.Level = profileLogLevel;
                }
            }
            catch
            {
                // Fail silent
            }
        }

        private void ShowLicenseAgreementIfNeeded()
        {
            // Each branch below restores the last session and may then check for updates. When the
            // agreement must be accepted first, both steps wait for the dialog callback.
            IShellServices shell = this._factory.Get<IShellServices>(false);
            MainPage mainPage = this._factory.Get<MainPage>();

            // Show license agreement if is free or is trial
            if(this._licenseManager.IsFree || this._licenseManager.IsTrialStartedOrLicensed)
            {
                // If the user hasn't accepted the license, show it first
                if(this._environmentServices.UserRoot.ShouldAcceptLicenseAgreement())
                {
                    // With no version accepted yet, the feedback checkbox defaults to on. For a
                    // newer agreement it mirrors the current CollectInfo setting.
                    bool optOutForFeedback = true;

                    if(this._environmentServices.UserRoot.Profile.LicenseAgreementVersionAccepted != 0)
                    {
                        // In case this is a new version of User License Agreement, the checkbox
                        // 'Allow anonymous feedback' follows the current profile setting
                        optOutForFeedback = this._environmentServices.UserRoot.Profile.CollectInfo;
                    }

                    // Prompt user. Initialize after the user license agreement has completed.
                    LicenseAgreement.ShowDialog(shell, optOutForFeedback, (x) =>
                    {
                        // A null result returns without restoring the session or checking for
                        // updates.
                        if(x == null)
                        {
                            // The user dialog has detected no license agreement was set or failed
                            // somehow (user corruption detected)
                            return;
                        }

                        if(x.IsYes)
                        {
                            // We have to collect client information now
                            this._environmentServices.UpdateUserProfile(
                                null,
                                null,
                                1,
                                null);

                            if(shell.RestoreEnvironment() == RequestResult.NoProjects)
                            {
                                mainPage.GoToDefaultStartMenuOption();
                            }

                            if(AppConfig.AllowUpdates && this._environmentServices.UserRoot.Profile.CheckForUpdatesOnStartup)
                            {
                                mainPage.CheckForUpdates(invokedFromStartup: true);
                            }
                        }
                        else
                        {
                            // Declining stops services and turns logging Off before the shell
                            // exits.
                            App.Shutdown();
                            shell.Exit(true);
                        }
                    });
                }
                else
                {
                    // Check for updates - Runs here for normal flow, react per user-profile settings values
                    if(shell.RestoreEnvironment() == RequestResult.NoProjects)
                    {
                        mainPage.GoToDefaultStartMenuOption();
                    }

                    if(AppConfig.AllowUpdates && this._environmentServices.UserRoot.Profile.CheckForUpdatesOnStartup)
                    {
                        mainPage.CheckForUpdates(invokedFromStartup: true);
                    }
                }
            }
            else
            {
                // Check for updates
                if(shell.RestoreEnvironment() == RequestResult.NoProjects)
                {
                    mainPage.GoToDefaultStartMenuOption();
                }

                if(AppConfig.AllowUpdates && this._environmentServices.UserRoot.Profile.CheckForUpdatesOnStartup)
                {
                    mainPage.CheckForUpdates(invokedFromStartup: true);
                }
            }

            // Show changelog after everything is initialized. Also delay for the splashscreen
            // to close. When it closes it clears out the focus only.
            mainPage.Startup();
        }

        private void RootVisualMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Wheel events no child has handled are marked handled at the root, so they go no
            // further.
            e.Handled = true;
        }

        /// <summary>
        /// Calls back true when there is no shell, nothing is unsaved, or the session closed
        /// without being canceled. Calls back false when closing failed or was canceled.
        /// </summary>
        private void CheckForUnsavedChanges(Action<bool> callback)
        {
            IShellServices shell = this._factory.Get<IShellServices>(false);

            if(shell != null && shell.EnvironmentServices.HasUnsavedChanges)
            {
                shell.CloseSession(x =>
                {
                    if(x.Succeeded && !x.Data.IsCanceled)
                    {
                        callback(true);
                    }
                    else
                    {
                        callback(false);
                    }
                });
            }
            else
            {
                callback(true);
            }
        }
    }
}
