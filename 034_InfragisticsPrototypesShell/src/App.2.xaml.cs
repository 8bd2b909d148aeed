/*
 * Runs the shell application's life cycle as a Silverlight application. The constructor hooks the
 * startup, exit and unhandled-exception events. Startup then sets AppConfig values, registers the
 * log writers and calls Initialize, which builds the dependency factory, main page, services and
 * analytics, and finally shows the license agreement if one is needed. Log entries go to an
 * in-memory buffer that keeps the last 100 entries, to an optional log file, and to an HTTP writer
 * whose level follows the user's anonymous-feedback choice. Unhandled exceptions are logged, may
 * be filtered, flag the environment as unstable and open an error dialog. When the app is hosted,
 * a 200 ms timer notifies the host of loading until HostNotificationReceived stops it.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Infragistics.Controls.Menus;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Adapters;
using Infragistics.Prototypes.Activation;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Documents.Flows;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Extensions.Events;
using Infragistics.Prototypes.Formats;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.Analytics;
using Infragistics.Prototypes.Services.Errors;
using Infragistics.Prototypes.Services.Events;
using Infragistics.Prototypes.Shell.ApplicationMenu;
using Infragistics.Prototypes.Shell.Controls;
using Infragistics.Prototypes.Shell.Services;
using Infragistics.Prototypes.Shell.Services.Update;
using IOPath = System.IO.Path;
using Infragistics.UX.Logging;

namespace Infragistics.Prototypes.Shell
{
	[SuppressMessage("Astoria.Gram.CSharp.Microsoft.AzureCop", "ASTORIARULE04", Justification = "The handling is done on the ApplicationUnhandledException event.")]
	public partial class App
	{
		/// <summary>
		/// Shared logger for instance code; the static unhandled-exception handler fetches its own
		/// logger.
		/// </summary>
		private static readonly ILog _Log = LogFactory.GetLogger(typeof(App));
		/// <summary>
		/// Stays null until Initialize resolves it, so an exception raised earlier falls back to
		/// building an ErrorDialog directly.
		/// </summary>
		private static IErrorHandlerServices _DefaultErrorHandler;
		/// <summary>
		/// Created in Initialize, which disposes any previous instance first; the exception handler
		/// checks IsDisposed before resolving services from it.
		/// </summary>
		private DependenciesFactory _factory;
		private IEnvironmentServices _environmentServices;
		private ILicenseManager _licenseManager;
		/// <summary>
		/// Added to the log services at level Off; only EnableHttpLogging and DisableHttpLogging
		/// change its level.
		/// </summary>
		private HttpWriter _logHttpWriter;
		/// <summary>
		/// Holds the most recent log entries, which ReportError appends to an error report.
		/// </summary>
		private BufferWriter _logBufferWriter;
		private UpdateService _updateService;
		private LogServices _logServices;
		/// <summary>
		/// Non-null only while hosted and until HostNotificationReceived clears it.
		/// </summary>
		private DispatcherTimer _hostNotificationTimer;
		
		public App() : base()
		{
			base.Startup += this.ApplicationStartup;

			base.Exit += ApplicationExit;

			base.UnhandledException += ApplicationUnhandledException;

			InitializeComponent();

			if (EnvironmentHelper.IsHosted)
			{
				_hostNotificationTimer = new DispatcherTimer { Interval = new TimeSpan(0, 0, 0, 0, 200) };
				_hostNotificationTimer.Tick += this.OnHostNotificationTimerTick;
			}
			else
			{
				_hostNotificationTimer = null;
			}
		}

		internal static int InitialProjectNumber
		{
			get;
			set;
		}

		internal UIActionManager ShortcutActionManager { get; set; }

		protected bool IsAnonymousFeedbackDisabled
		{
			get
			{
				// Returns false before Initialize sets the environment services or while no user
				// root exists, so feedback counts as disabled only when a loaded profile has
				// CollectInfo turned off.
				return _environmentServices != null && _environmentServices.UserRoot != null && !_environmentServices.UserRoot.Profile.CollectInfo;
			}
		}

		protected static bool IsInitialized { get; set; }

		public void HostNotificationReceived()
		{
			// Stopping, unsubscribing and nulling the timer makes repeated calls no-ops, and
			// NotifyApplicationLoaded then has nothing to start.
			if (_hostNotificationTimer != null)
			{
				_hostNotificationTimer.Stop();
				_hostNotificationTimer.Tick -= this.OnHostNotificationTimerTick;
				_hostNotificationTimer = null;
			}
		}

		/// <summary>
		/// Subscribed to ProfileChangedEvent in Initialize, so toggling CollectInfo switches the
		/// HTTP writer between Info and Off and turns analytics on or off to match.
		/// </summary>
		public void OnProfileChanged(ProfileChangedEventArgs profileChangedEventArgs)
		{
			if (profileChangedEventArgs.Profile.CollectInfo)
			{
				this.EnableHttpLogging();
				AnalyticsTracker.Enable();
			}
			else
			{
				_Log.Info("Disabled Anonymous Feedback");
				this.DisableHttpLogging();
				AnalyticsTracker.Disable();
			}
		}

		internal void ReportError(ErrorData errorData)
		{
			try
			{
				if (errorData != null)
				{
					// Opts in temporarily so that the report logged below also reaches the HTTP
					// writer; the opt-out is restored right after.
					if (this.IsAnonymousFeedbackDisabled)
					{
						this.EnableHttpLogging();
					}

					string logContent;
					string body;
					try
					{
						// Buffered entries are joined with no separator, and any failure while
						// building or logging the report is swallowed so that the mail step still
						// runs.
						logContent = string.Join(string.Empty, _logBufferWriter.Content);
						body = SR.ErrorDialog_ReportSubject(errorData.Tag) + Environment.NewLine + Environment.NewLine
							+ errorData + Environment.NewLine
							+ "[Client Log - Last " + _logBufferWriter.Capacity + " entries]" + Environment.NewLine + Environment.NewLine
							+ logContent;

						_Log.Error(body);
					}
					catch (Exception)
					{
					}

					if (this.IsAnonymousFeedbackDisabled)
					{
						this.DisableHttpLogging();
					}

					// The mail body is only the fixed report text, while the full report with the
					// log content goes out through the log writers above.
					var body2 = SR.ErrorDialog_ReportBody.PathEncode();

					HyperlinkLoader.Open(new Uri("mailto:" + SR.ErrorDialog_ReportMail.PathEncode() + "?subject=" + SR.ErrorDialog_ReportSubject(errorData.Tag).PathEncode() + "&body=" + body2));
				}
			}
			catch (Exception exception)
			{
				_Log.Error(exception, "Fail to report error");
			}
		}

		private static void ApplicationExit(object sender, EventArgs e)
		{
			Shutdown();
		}

		private static void Shutdown()
		{
			// Also reached when the user declines the license agreement, not only on exit.
			AppInitializer.Shutdown();

			// Unregister logging when the app exits to make sure no more logging is pending
			App app = Current as App;
			if (app != null)
			{
				// Turning the level to Off stops all further writes, so no logging is left pending
				// after exit.
				app.UnregisterLogging();
			}
		}

		private static void ApplicationUnhandledException(object sender, ApplicationUnhandledExceptionEventArgs unhandledExceptionEventArgs)
		{
			ILog logger = LogFactory.GetLogger(typeof(App));
			try
			{
				// Set before filtering, so even filtered exceptions are marked handled and the
				// Silverlight runtime does not end the application.
				unhandledExceptionEventArgs.Handled = true;
				// Known exceptions that match the filter are only logged as a warning, and no
				// dialog is shown.
				if (FilterUnhandledException(unhandledExceptionEventArgs))
				{
					logger.Warn(unhandledExceptionEventArgs.ExceptionObject, "Filtered unhandled exception thrown");
					return;
				}

				logger.Fatal(unhandledExceptionEventArgs.ExceptionObject, "Unhandled exception thrown");

				Action showErrorDialog = () =>
				{
					// When an unhandled exception is thrown, raise environment unstable flag
					try
					{
						App app = sender as App;
						if (app != null && app._factory != null && !app._factory.IsDisposed)
						{
							IEnvironmentServices environmentServices = app._factory.Get<IEnvironmentServices>(false);
							if (environmentServices != null)
							{
								environmentServices.IsEnvironmentUnstable = true;
							}
						}
						else
						{
							logger.Debug("Unable to set environment unstable flag, services are not available.");
						}
					}
					catch (Exception exception)
					{
						logger.Warn(exception, "Error while trying to set environment unstable flag");
					}

					// Stays false when no error handler has been resolved yet or when ShowModal
					// throws, which selects the fallback dialog below.
					bool usingErrorService = false;
					try
					{
						if (_DefaultErrorHandler != null)
						{
							_DefaultErrorHandler.ShowModal(
								ServiceError.None,
								ErrorSeverity.Error,
								ErrorIcon.Error,
								header: null,
								error: SR.ErrorDialog_ThereWasAnUnexpectedError,
								description: SR.ErrorDialog_ThereWasAnUnexpecterErrorDescription,
								informativeText: null,
								exception: unhandledExceptionEventArgs.ExceptionObject,
								action: null,
								hyperlink: null,
								actionOnHyperlink: (ErrorData x) =>
								{
									// The Continue link closes the main window only if the
									// exception happened before initialization finished while
									// running out of browser; after that the app keeps going.
									if (!IsInitialized && Current.IsRunningOutOfBrowser)
									{
										Current.MainWindow.Close();
									}
								},
								actionOnHyperlinkText: SR.ErrorDialog_Continue,
								fixAction: null,
								fixActionName: null,
								fixHyperlink: null,
								fixActionOnHyperlink: null);
							usingErrorService = true;
						}
					}
					catch
					{
					}

					if (usingErrorService == false)
					{
						var dialog = new Controls.ErrorDialog(
							typeof(ServiceError),
							ServiceError.UnhandledError,
							ErrorSeverity.Error,
							ErrorIcon.Error,
							header: null,
							error: SR.ErrorDialog_ThereWasAnUnexpectedError,
							description: SR.ErrorDialog_ThereWasAnUnexpecterErrorDescription,
							informativeText: null,
							exception: unhandledExceptionEventArgs.ExceptionObject,
							actionOnHyperlink: (ErrorData x) =>
							{
								if (!IsInitialized && Current.IsRunningOutOfBrowser)
								{
									Current.MainWindow.Close();
								}
							},
							actionOnHyperlinkText: SR.ErrorDialog_Continue,
							fixAction: null,
							fixActionName: null,
							fixHyperlink: null,
							fixActionOnHyperlink: null);
						dialog.ShowDialog(showSubmitErrorOption: false);
					}
				};

				// Any failure while handing off or running the dialog logic is caught below and
				// only logged.
				showErrorDialog.RunOnUi(safeContext: false);
			}
			catch (Exception exception)
			{
				logger.Warn(exception, "Error while showing error dialog");
			}
		}

		private static bool FilterUnhandledException(ApplicationUnhandledExceptionEventArgs unhandledExceptionEventArgs)
		{
			try
			{
				string stackTrace = unhandledExceptionEventArgs.ExceptionObject.StackTrace;

				// Both markers must appear, ignoring case; a trace that mentions only
				// IsolatedStorageFileStream is not filtered. A failure while reading the trace
				// also counts as not filtered.
				if (stackTrace != null && stackTrace.IndexOf("IsolatedStorageFileStream", StringComparison.OrdinalIgnoreCase) >= 0 &&
					stackTrace.IndexOf("Microsoft.WebAnalytics", StringComparison.OrdinalIgnoreCase) >= 0)
				{
					return true;
				}
			}
			catch (Exception)
			{
				return false;
			}

			return false;
		}

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Silverlight only limit, AvoidEmptyInterface")]
		private static int GetProjectNumber(DirectoryInfo directoryInfo)
		{
			// For "Project 12", the text after "Project" is " 12", which trims to 12. A folder
			// named exactly "Project", or one like "MyProject3" (whose remainder is "ct3"), yields
			// 0. A sign is accepted, so "Project -2" yields -2.
			string name = Path.GetFileName(directoryInfo.FullName);
			if (name.Length > "Project".Length)
			{
				string strNumber = name.Substring("Project".Length).Trim();

				int number;
				if (int.TryParse(strNumber, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out number))
				{
					return number;
				}
			}

			return 0;
		}

		private static void OnRootVisualMouseRightButtonDown(object sender, MouseButtonEventArgs e)
		{
			// The active context menu is closed only if nothing else handled the click, but the
			// event is always marked handled to suppress the default right-click behaviour.
			if (!e.Handled)
			{
				Infragistics.Controls.Menus.ContextMenuService.CloseActiveContextMenu();
			}

			e.Handled = true;
		}

		private void UnregisterLogging()
		{
			if (_logServices != null)
			{
				_logServices.Level = LogLevel.Off;
			}
		}

		[LocalizationRequired(false)]
		private void RegisterLogging()
		{
			// Must run only once per app; it asserts that no log services exist yet.
			DataContract.Assert(_logServices == null);

			_logServices = new LogServices();
			_logServices.Level = AppConfig.LogLevel;

			// The buffer capacity of 100 is the count shown in the report header built by
			// ReportError.
			_logBufferWriter = new BufferWriter(100);
			_logServices.AddWriter(_logBufferWriter);

			if (AppConfig.LogPath != null)
			{
				// The log folder is created if missing, and the writer logs to indigo.log inside
				// it.
				if (!DirectoryInfoExtensions.Exists(AppConfig.LogPath, true))
				{
					Directory.CreateDirectory(AppConfig.LogPath);
				}

				var fileWriter = new FileWriter(new FileInfo(IOPath.Combine(AppConfig.LogPath, "indigo.log")), 2097152);
				_logServices.AddWriter(fileWriter);
			}

			_logHttpWriter = new HttpWriter(AppConfig.LoggingUrl);
			// Starts silent; Initialize or a profile change raises it to Info only when the user
			// allows feedback.
			_logHttpWriter.Level = LogLevel.Off;
			_logServices.AddWriter(_logHttpWriter);
		}

		private void EnableHttpLogging()
		{
			if (_logHttpWriter != null)
			{
				_logHttpWriter.Level = LogLevel.Info;
			}
		}

		private void DisableHttpLogging()
		{
			if (_logHttpWriter != null)
			{
				_logHttpWriter.Level = LogLevel.Off;
			}
		}

		[LocalizationRequired(false)]
		[SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1313:ParameterNamesMustBeginWithLowerCaseLetter", Justification = "Naming based on the SilverLight implementation")]
		private void ApplicationStartup(object sender, StartupEventArgs startupEventArgs)
		{
			// With elevated permissions, settings go under the user's documents folder; otherwise
			// ApplicationSettingsPath is left as it was.
			if (Current.HasElevatedPermissions)
			{
				// Store the settings under the user's documents folder
				AppConfig.ApplicationSettingsPath = IOPath.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), AppConfig.ApplicationFolder);
			}

			// Production builds log at Trace and every other deployment mode logs at Debug; this
			// must be set before RegisterLogging reads it.
			if (AppConfig.DeploymentMode == DeploymentMode.Production)
			{
				AppConfig.LogLevel = LogLevel.Trace;
			}
			else
			{
				AppConfig.LogLevel = LogLevel.Debug;
			}

			this.RegisterLogging();

			try
			{
				if (AppConfig.DeploymentMode == DeploymentMode.Production)
				{
					// Production uses the file system only when a settings path exists; other
					// modes choose by elevated permissions.
					AppConfig.RepositoryServicesType = AppConfig.ApplicationSettingsPath == null ? RepositoryServicesType.Database : RepositoryServicesType.FileSystem;
				}
				else
				{
					AppConfig.RepositoryServicesType = HasElevatedPermissions ? RepositoryServicesType.FileSystem : RepositoryServicesType.Database;
				}

				if (AppConfig.ServerUrl != null)
				{
					UriExtensions.ForceServerRoot(new Uri(AppConfig.ServerUrl.ToHttp()));
				}

				if (Current.HasElevatedPermissions)
				{
					EnvironmentHelper.CacheUiThreadDependentValues();
					AppConfig.CacheType = CacheType.FileSystem;
					// Out of browser, updates are always allowed; in browser, the native check
					// decides.
					if (EnvironmentHelper.IsOutOfBrowser)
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

				// Initialize casts RootVisual to Panel to add the main page, so it has to be this
				// Grid.
				RootVisual = new Grid();
				this.NotifyApplicationLoaded();
				this.Initialize();
			}
			catch (Exception exception)
			{
				_Log.Error(exception, "Silverlight application startup failed.");
				// Logged and then rethrown, so a startup failure still reaches the runtime.
				throw;
			}
		}

		private void NotifyApplicationLoaded()
		{
			if (_hostNotificationTimer != null)
			{
				// Once started, every tick calls NativeExtensions.NotifyApplicationLoaded until
				// HostNotificationReceived stops the timer.
				_hostNotificationTimer.Start();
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
				if (!DirectoryInfoExtensions.Exists(AppConfig.ExportPath, true))
				{
					Directory.CreateDirectory(AppConfig.ExportPath);
				}
			}
			catch (Exception exception)
			{
				_Log.Error(exception, "Unable to create export path.");
			}
		}

		[LocalizationRequired(false)]
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Silverlight only limit.")]
		private void CalculateNextProjectNumber()
		{
			if (Current.HasElevatedPermissions)
			{
				try
				{
					var projectsFolder = AppConfig.DefaultProjectsFolder;
					if (DirectoryInfoExtensions.Exists(projectsFolder, true))
					{
						var directoryInfo = new DirectoryInfo(projectsFolder);
						// With folders "Project 3" and "Project 7" the next number is 8. With no
						// matching folder, a missing projects folder or any failure, it is 1.
						// Non-numeric names count as 0, so if all names are non-numeric the number
						// is also 1.
						bool anyProject = directoryInfo.EnumerateDirectoriesSafe("*Project*", SearchOption.TopDirectoryOnly).Any();
						if (!anyProject)
						{
							InitialProjectNumber = 1;
						}
						else
						{
							InitialProjectNumber = directoryInfo.EnumerateDirectoriesSafe("*Project*", SearchOption.TopDirectoryOnly).Max(GetProjectNumber) + 1;
						}
					}
					else
					{
						InitialProjectNumber = 1;
					}
				}
				catch (Exception exception)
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

		[SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "The app is closing")]
		private void Initialize()
		{
			// The export folder and project numbering need file access, so both are skipped
			// without elevated permissions.
			if (this.HasElevatedPermissions)
			{
				this.CreateExportPath();
				this.CalculateNextProjectNumber();
			}

			if (_factory != null)
			{
				_factory.Dispose();
			}

			_factory = new DependenciesFactory();
			// The existing log services and buffer are bound so that resolved services share the
			// writers made in RegisterLogging.
			_factory.Bind(_logServices);
			_factory.Bind(_logBufferWriter);

			// AppInitializer receives ReportError as its error-report callback.
			AppInitializer.Initialize(_factory, errorData => this.ReportError(errorData));
			// From here on, unhandled exceptions are shown through this service instead of the
			// fallback dialog.
			_DefaultErrorHandler = _factory.Get<IErrorHandlerServices>();

			var mainPage = _factory.Get<MainPage>();
			((Panel)this.RootVisual).Children.Add(mainPage);

			// Control right-click
			this.RootVisual.MouseRightButtonDown += OnRootVisualMouseRightButtonDown;
			this.RootVisual.AddHandler(UIElement.MouseWheelEvent, new MouseWheelEventHandler(this.RootVisualMouseWheel), false);

			_environmentServices = _factory.Get<IEnvironmentServices>();
			_licenseManager = _factory.Get<ILicenseManager>();

			_updateService = _factory.Get<UpdateService>();
			// Lets the update service ask whether unsaved projects may be closed before it
			// proceeds.
			_updateService.CheckForUnsavedChangesAction = this.CheckForUnsavedChanges;

			if (!this.IsAnonymousFeedbackDisabled)
			{
				this.EnableHttpLogging();
				AnalyticsTracker.Enable();
			}

			var guid = _environmentServices.UserRoot.InstallationId;
			AnalyticsTracker.ConfigureUserInformation(guid.ToString(), LogBase.SessionId);
			// Only the first lifetime object is checked, and analytics user information is set
			// only if it is a GoogleAnalyticsService.
			var googleAnalytics = this.ApplicationLifetimeObjects[0] as GoogleAnalyticsService;
			if (googleAnalytics != null)
			{
				googleAnalytics.ConfigureUserInformation(_environmentServices.UserRoot.InstallationId.ToString(), LogBase.SessionId);
			}

			HelpAboutViewModel viewModel = mainPage.HelpAboutPanel.ViewModel;
			AnalyticsTracker.Track(AnalyticsTracker.CStarts, new AnalyticsTracker.Action(viewModel.VersionInfo));
			this._updateService.CurrentVersionDescription = viewModel.VersionInfo;

			_Log.Info("Starting Indigo {0}", viewModel.SupportInfoForLogger);

			// Keeps HTTP logging and analytics in step with later profile changes.
			_environmentServices.EventAggregator.GetEvent<ProfileChangedEvent>().Subscribe(this.OnProfileChanged);

			_factory.Get<SamplesGenerator>().CreateSamples();

			// Set before the license check, so from now on the error dialog's Continue link no
			// longer closes the window.
			IsInitialized = true;

			this.ShowLicenseAgreementIfNeeded();
		}

		private void ShowLicenseAgreementIfNeeded()
		{
			IShellServices shellServices = _factory.Get<IShellServices>(false);
			var mainPage = _factory.Get<MainPage>();
			// The agreement dialog appears only when the license is free or a trial or license is
			// active and the profile still needs to accept it; otherwise restoring and the update
			// check run right away.
			if (_licenseManager.IsFree || _licenseManager.IsTrialStartedOrLicensed)
			{
				if (_environmentServices.UserRoot.ShouldAcceptLicenseAgreement())
				{
					bool collectInformation = true;
					// A profile that has never accepted an agreement (version 0) starts with
					// collection checked; otherwise the dialog shows the current CollectInfo
					// choice.
					if (_environmentServices.UserRoot.Profile.LicenseAgreementVersionAccepted != 0)
					{
						collectInformation = _environmentServices.UserRoot.Profile.CollectInfo;
					}

					LicenseAgreement.ShowDialog(shellServices, collectInformation, x =>
					{
						// A null result leaves the app as it is, with no environment restored and
						// no exit.
						if (x == null)
						{
							return;
						}

						if (x.IsYes)
						{
							_environmentServices.UpdateUserProfile(null, null, 1);
							// When RestoreEnvironment returns 0, the default start menu option is
							// opened instead.
							if (shellServices.RestoreEnvironment() == 0)
							{
								mainPage.GoToDefaultStartMenuOption(false);
							}

							// If a previous license agreement acknowledgement is invalidated (due to a new version of Indigo containing a newer version of the License agreement)
							//   and the user acknowledged the new agreement, only then check for updates.
							if (AppConfig.AllowUpdates && _environmentServices.UserRoot.Profile.CheckForUpdatesOnStartup)
							{
								mainPage.CheckForUpdates(true);
							}
						}
						else
						{
							// Declining switches logging off and then exits through the shell
							// services.
							Shutdown();
							shellServices.Exit(true);
						}
					});
					// Returning here means restoring and the update check happen only inside the
					// dialog callback, after the user accepts.
					return;
				}
			}

			if (shellServices.RestoreEnvironment() == 0)
			{
				mainPage.GoToDefaultStartMenuOption(false);
			}

			if (AppConfig.AllowUpdates && _environmentServices.UserRoot.Profile.CheckForUpdatesOnStartup)
			{
				mainPage.CheckForUpdates(true);
			}
		}

		private void RootVisualMouseWheel(object sender, MouseWheelEventArgs e)
		{
			// Marking every wheel event handled at the root stops it from going any further.
			e.Handled = true;
		}

		private void CheckForUnsavedChanges(Action<bool> callback)
		{
			var shellServices = _factory.Get<IShellServices>(false);
			// The callback gets true when nothing is unsaved, or after CloseSession only if it
			// succeeded and was not canceled; otherwise it gets false.
			if (shellServices != null && shellServices.EnvironmentServices.HasUnsavedChanges)
			{
				shellServices.CloseSession(
					x =>
					{
						if (x.Succeeded && x.Data.IsCanceled == false)
						{
							callback.Invoke(true);
						}
						else
						{
							callback.Invoke(false);
						}
					});
			}
			else
			{
				// There aren't any projects with unsaved changes, return true.
				callback.Invoke(true);
			}
		}

		internal event EventHandler<ShortcutInitializedEventArgs> ShortcutsInitialized;
		
		internal void NotifyShortcutsInitialized(UIActionManager actionManager)
		{
			// Stored before the event is raised, so handlers and later subscribers can read the
			// manager from the property.
			this.ShortcutActionManager = actionManager;
			if (ShortcutsInitialized != null)
			{
				this.ShortcutsInitialized(this, new ShortcutInitializedEventArgs(actionManager));
			}
		}
	}
}
