/*
 * Holds the shell's process-wide configuration as static state: fixed constants, settable switches
 * read by other components, and paths and service addresses derived from them. Every per-user
 * folder is built from ApplicationSettingsPath, so those getters return null until that path is
 * assigned. Server addresses are resolved lazily through UriExtensions on first read and then
 * reused, and the main window handle is also looked up on demand. EnvironmentHelper's platform
 * checks choose between out-of-browser, hosted and Windows locations.
 */
using System;
using System.IO;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.Apply;
using Infragistics.UX.Logging;

namespace Infragistics.Prototypes.Shell
{
    [LocalizationRequired(false)]
    public static class AppConfig
    {
        /// <summary>
        /// ShouldAcceptLicenseAgreement compares this with the version stored in a user profile. A
        /// profile whose accepted version is below 1 must accept again, so raising this number
        /// re-prompts every user whose stored value is lower.
        /// </summary>
        public const int LicenseAgreementVersion = 1;

        private const string _ApplicationName = "Indigo Studio";
        /// <summary>
        /// One DataObject is shared by the whole process. The reference never changes, but anyone
        /// holding RendererSettings can change its contents.
        /// </summary>
        private static readonly DataObject _RendererSettings = new DataObject();
        private static readonly ILog _Log = LogFactory.GetLogger(typeof(AppConfig));
        private const string _BuildVersionDescription = "Dragon.Release_20140113.2 - 2.0.176";
        /// <summary>
        /// Zero means not resolved yet. MainWindowHandle fills it lazily and retries while lookups
        /// keep returning zero.
        /// </summary>
        private static IntPtr _MainWindowHandle = IntPtr.Zero;
        private const string _ShortApplicationName = "";
        private const string _Version = "2";
        private const bool _IsFree = false;
        /// <summary>
        /// Null until something assigns it. While it is null, DefaultProjectsFolder,
        /// CacheDirectory, SettingsPath, LogPath, SamplesPath and the settings-based update path
        /// all return null.
        /// </summary>
        private static string _ApplicationSettingsPath;
        private static bool _IsServerAuthenticationEnabled = false;
        private static bool _IsCollaborationEnabled = true;
        private static RepositoryServicesType _RepositoryServicesType = RepositoryServicesType.InMemory;
        private static int _CacheFlushPeriod = 10000;
        private static CacheType _CacheType = CacheType.IsolatedStorage;
        /// <summary>
        /// Null or empty means the address has not been resolved. ServerUrl and UpdateUrl fill
        /// these on first read and reuse them afterwards.
        /// </summary>
        private static string _CachedServerUrl;
        private static string _CachedUpdateUrl;
        private static LogLevel _LogLevel = LogLevel.Error;

        public static bool IsDevelopmentVersion
        {
            get
            {
                return false;
            }
        }

        public static bool IsServerAuthenticationEnabled
        {
            get
            {
                return _IsServerAuthenticationEnabled;
            }
            set
            {
                _IsServerAuthenticationEnabled = value;
            }
        }

        public static LogLevel LogLevel
        {
            get
            {
                return _LogLevel;
            }
            set
            {
                _LogLevel = value;
            }
        }

        public static string ApplicationSettingsPath
        {
            get
            {
                return _ApplicationSettingsPath;
            }
            set
            {
                _ApplicationSettingsPath = value;
            }
        }

        public static bool IsFree
        {
            get
            {
                return _IsFree;
            }
        }

        public static RepositoryServicesType RepositoryServicesType
        {
            get
            {
                return _RepositoryServicesType;
            }
            set
            {
                _RepositoryServicesType = value;
            }
        }

        public static bool IsCollaborationEnabled
        {
            get
            {
                return _IsCollaborationEnabled;
            }
            set
            {
                _IsCollaborationEnabled = value;
            }
        }

        public static CacheType CacheType
        {
            get
            {
                return _CacheType;
            }
            set
            {
                _CacheType = value;
            }
        }

        public static int CacheFlushPeriod
        {
            get
            {
                return _CacheFlushPeriod;
            }
            set
            {
                _CacheFlushPeriod = value;
            }
        }

        public static string DesktopFolder
        {
            get
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            }
        }

        public static string DefaultProjectsFolder
        {
            get
            {
                // Path.Combine appends a subfolder, so a settings path of D:\Root gives
                // D:\Root\Projects. The sibling getters below follow the same pattern with their
                // own subfolder names.
                return ApplicationSettingsPath != null ? Path.Combine(ApplicationSettingsPath, "Projects"): null;
            }
        }

        public static string CacheDirectory
        {
            get
            {
                return ApplicationSettingsPath != null ? Path.Combine(ApplicationSettingsPath, "Cache") : null;
            }
        }

        public static string SettingsPath
        {
            get
            {
                return ApplicationSettingsPath != null ? Path.Combine(ApplicationSettingsPath, "Settings") : null;
            }
        }

        public static string LogPath
        {
            get
            {
                return ApplicationSettingsPath != null ? Path.Combine(ApplicationSettingsPath, "Logs") : null;
            }
        }

        public static string SamplesPath
        {
            get
            {
                return ApplicationSettingsPath != null ? Path.Combine(ApplicationSettingsPath, "Samples") : null;
            }
        }

        public static string UpdatesDownloadPath
        {
            get
            {
                // The out-of-browser check comes first, so an out-of-browser install on Windows
                // still downloads into the settings folder. Only Windows outside that mode uses
                // the update subfolder next to the natively resolved application folder. Every
                // other case falls back to the settings folder.
                if (EnvironmentHelper.IsOutOfBrowser)
                {
                    return ApplicationSettingsPath != null ? Path.Combine(ApplicationSettingsPath, "Updates") : null;
                }
                if (EnvironmentHelper.IsWin)
                {
                    return Path.Combine(NativeExtensions.ResolveApplicationFolder(), "update");
                }
                return ApplicationSettingsPath != null ? Path.Combine(ApplicationSettingsPath, "Updates") : null;
            }

        }

        public static DataObject RendererSettings
        {
            get
            {
                return _RendererSettings;
            }
        }

        public static bool AllowUpdates
        {
            get;
            set;
        }

        public static string BuildVersionDescription
        {
            get
            {
                return _BuildVersionDescription;
            }
        }
        public static DeploymentMode DeploymentMode
        {
            get { return DeploymentMode.Labs; }
        }

        public static string ApplicationFolder
        {
            get { return _ApplicationName; }
        }

        public static string ApplicationBinariesPath
        {
            get
            {
                // Out of browser, binaries live under the roaming application data folder, in a
                // vendor subfolder and then a folder named by ApplicationName. Otherwise the
                // folder is resolved natively.
                if(EnvironmentHelper.IsOutOfBrowser)
                    return Path.Combine(
                        Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                        "Infragistics",
                        ApplicationName);
                return NativeExtensions.ResolveApplicationFolder();
            }
        }
        public static string ApplicationName
        {
            get { return _ApplicationName; }
        }



        public static IntPtr MainWindowHandle
        {
            get
            {
                // Only Windows resolves a handle, so on other platforms this always returns zero.
                // A hosted shell asks the native host for the handle. Otherwise it searches for
                // the top-level window whose caption equals the application name, so a different
                // window title makes the lookup fail. A zero result is not kept as final, and the
                // lookup repeats on the next read.
                if (_MainWindowHandle == IntPtr.Zero && EnvironmentHelper.IsWin)
                {
                    if (EnvironmentHelper.IsHosted)
                    {
                        _MainWindowHandle = new IntPtr(NativeExtensions.GetMainWindowHandle());
                    }
                    else
                    {
                        _MainWindowHandle = NativeMethods.FindWindowByCaption(IntPtr.Zero, _ApplicationName);
                    }
                }

                return _MainWindowHandle;
            }
        }

        public static string ExportPath
        {
            get
            {
                // Built by string concatenation instead of Path.Combine. An unset settings path
                // therefore gives a path that starts with the separator instead of null, and the
                // result always ends with a separator.
                return ApplicationSettingsPath + FileExtensions.Separator + "Export" + FileExtensions.Separator;
            }
        }

        public static string ShortApplicationName
        {
            get
            {
                return _ShortApplicationName ?? "";
            }
        }

        public static string Version
        {
            get
            {
                return _Version ?? "2";
            }
        }

        public static bool TestRun { get; set; }

        public static string ServerUrl
        {
            get
            {
                // Resolution happens once per process. If it produced an empty string, every later
                // read retries it and logs again.
                if (string.IsNullOrEmpty(_CachedServerUrl))
                {
                    _CachedServerUrl = UriExtensions.GetNearestServerUrl("https://prototyping.example/");
                    _Log.Debug("Using server " + _CachedServerUrl);
                }

                return _CachedServerUrl;
            }
        }

        public static string UpdateUrl
        {
            get
            {
                if (string.IsNullOrEmpty(_CachedUpdateUrl))
                {
                    _CachedUpdateUrl = UriExtensions.GetNearestServerUrl("https://prototyping.example/updatecheck2/");
                    _Log.Debug("Using server " + _CachedUpdateUrl);
                }

                return _CachedUpdateUrl;
            }
        }

        public static Uri LoggingUrl
        {
            get
            {
                // Reading this resolves ServerUrl if that has not happened yet, then appends the
                // page name to the resolved address.
                return new Uri(ServerUrl).Combine("logging.aspx");
            }
        }

        public static string ShareServiceUrl
        {
            get
            {
                // Built from UriExtensions.ServerRoot, not from the cached ServerUrl, so it skips
                // the nearest-server lookup.
                return UriExtensions.ServerRoot.Combine("share/ShareUpload.ashx").ToString();
            }
        }

        public static string IntroUrl
        {
            get
            {
                // IsFree is a false constant, so this always picks the full intro page. The
                // resolved server address goes through ToHttp before the page path is appended.
                return ServerUrl.ToHttp() + (IsFree ? "/help/intro-lite.html" : "/help/intro.html");
            }
        }

        public static Uri ThumbnailServerUri
        {
            get
            {
                // The leading slash makes the relative part replace the whole path of
                // SilverlightUrlBase, so only its scheme, host and port are kept.
                return new Uri(UriExtensions.SilverlightUrlBase, "/thumbs/");
            }
        }

        // Backdoor to remove licensing checking for testing.
        public static Action<Models.Data.Adapters.DependenciesFactory> BindMockLicenseManager { get; set; }

        public static bool IsLicensingDisabled
        {
            // True as soon as any delegate is assigned to BindMockLicenseManager. Setting it back
            // to null makes this false again.
            get { return BindMockLicenseManager != null; }
        }

    }
}
