/*
 * Holds process-wide settings in static state: fixed constants for the product name and version,
 * mutable flags that the host sets at startup, and folder paths derived from
 * ApplicationSettingsPath. Most path properties return null until ApplicationSettingsPath is
 * assigned, so it should be set before they are read. Server and update URLs are resolved lazily
 * through GetNearestServerUrl on first read and then cached for the rest of the process. The Uri
 * properties build on ServerUrl, so reading any of them can trigger that resolution.
 */
using System;
using System.IO;
using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Adapters;
using Infragistics.UX.Logging;
using Infragistics.Prototypes.Activation;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.Share;

namespace Infragistics.Prototypes.Shell
{
  /// <summary>
  /// This class is used to determine whether or not certain behaviors approach the prototype and what not.
  /// </summary>
  [LocalizationRequired(false)]
  public static class AppConfig
  {
    public const string RaygunAppKey = "YOUR_RAYGUN_APP_KEY";
    public const int LicenseAgreementVersion = 1;

    private const string _ApplicationName = "Indigo Studio";

    /// <summary>
    /// One DataObject is shared by the whole process; the property hands out this same instance, so
    /// a change made by any caller is seen by all.
    /// </summary>
    private static readonly DataObject _RendererSettings = new DataObject();
    private static readonly ILog _Log = LogFactory.GetLogger(typeof(AppConfig));

    private const string _BuildVersionDescription = "Dragon.Release_20150415.6 - 5.0.31";
    private const string _ShortApplicationName = "";
    private const string _Version = "5";
    private const bool _IsFree = false;
    private static readonly ShareServerConfig _ShareServerConfig = new ShareServerConfig();

    public static bool AllowUpdates { get; set; }

    /// <summary>
    /// IntPtr.Zero means the handle has not been found yet; MainWindowHandle fills it in lazily.
    /// </summary>
    private static IntPtr _MainWindowHandle = IntPtr.Zero;

    private static bool _IsServerAuthenticationEnabled = false;
    private static bool _IsCollaborationEnabled = true;
    private static RepositoryServicesType _RepositoryServicesType = RepositoryServicesType.InMemory;
    private static int _CacheFlushPeriod = 10000;
    private static CacheType _CacheType = CacheType.IsolatedStorage;
    private static LogLevel _LogLevel = LogLevel.Info;
    /// <summary>
    /// This starts non-empty, so FriendlyVersionDescription returns it as is and only composes a
    /// new text if the field is empty.
    /// </summary>
    private static string _FriendlyVersionDescription = "Version 5 (Update 0.1)";
    private static string _ApplicationSettingsPath;

    // Cached values
    private static string _CachedServerUrl;

    /// <summary>
    /// Like _CachedServerUrl, these hold the first resolved URL; an empty value makes the next read
    /// resolve it again.
    /// </summary>
    private static string _CachedUpdateUrl;
    private static string _CachedNextVersionUpdateUrl;

    public static bool IsTimeBombVersion { get { return false; } }

    public static bool IsServerAuthenticationEnabled
    {
      get { return _IsServerAuthenticationEnabled; }
      set { _IsServerAuthenticationEnabled = value; }
    }

    public static LogLevel LogLevel
    {
      get { return _LogLevel; }
      set { _LogLevel = value; }
    }

    public static string ApplicationSettingsPath
    {
      get { return _ApplicationSettingsPath; }
      set { _ApplicationSettingsPath = value; }
    }

    public static bool IsFree
    {
      get { return _IsFree; }
    }

    public static RepositoryServicesType RepositoryServicesType
    {
      get { return _RepositoryServicesType; }
      set { _RepositoryServicesType = value; }
    }

    public static bool IsCollaborationEnabled
    {
      get { return _IsCollaborationEnabled; }
      set { _IsCollaborationEnabled = value; }
    }
    
    public static CacheType CacheType
    {
      get { return _CacheType; }
      set { _CacheType = value; }
    }

    public static int CacheFlushPeriod
    {
      get { return _CacheFlushPeriod; }
      set { _CacheFlushPeriod = value; }
    }
    
    public static string DesktopFolder
    {
      get { return Environment.GetFolderPath(Environment.SpecialFolder.Desktop); }
    }

    /// <summary>
    /// The directories where Raider can write files.
    /// </summary>
    public static string DefaultProjectsFolder
    {
      // Returns null instead of combining while ApplicationSettingsPath is unset; CacheDirectory,
      // SettingsPath, LogPath and SamplesPath follow the same rule with their own subfolder.
      get { return ApplicationSettingsPath == null ? null : Path.Combine(ApplicationSettingsPath, "Projects"); }
    }

    /// <summary>
    /// The default ScreenpartLibrary folder
    /// </summary>
    public static string DefaultScreenpartLibraryFolder
    {
      get { return Path.Combine(ApplicationSettingsPath, "Libraries"); }
    }

    public static string CacheDirectory
    {
      get { return ApplicationSettingsPath == null ? null : Path.Combine(ApplicationSettingsPath, "Cache"); }
    }

    public static string SettingsPath
    {
      get { return ApplicationSettingsPath == null ? null : Path.Combine(ApplicationSettingsPath, "Settings"); }
    }

    public static string LogPath
    {
      get { return ApplicationSettingsPath == null ? null : Path.Combine(ApplicationSettingsPath, "Logs"); }
    }

    public static string SamplesPath
    {
      get { return ApplicationSettingsPath == null ? null : Path.Combine(ApplicationSettingsPath, "Samples"); }
    }

    public static string UpdatesDownloadPath
    {
      get
      {
        // Out of browser, and on any platform other than Windows, updates go under the settings
        // path; in-browser on Windows they go to an "update" folder beside the resolved
        // application folder.
        if (EnvironmentHelper.IsOutOfBrowser)
          return ApplicationSettingsPath == null ? null : Path.Combine(ApplicationSettingsPath, "Updates");
        if (EnvironmentHelper.IsWin)
          return Path.Combine(NativeExtensions.ResolveApplicationFolder(), "update");
        return ApplicationSettingsPath == null ? null : Path.Combine(ApplicationSettingsPath, "Updates");
      }
    }

    /// <summary>
    /// Returns the Renderer Settings DataObject. This provides able a easy to get interface to get/set renderer specific settings.
    /// </summary>
    public static DataObject RendererSettings
    {
      get { return _RendererSettings; }
    }

    /// <summary>
    /// Returns the full name and version of the application.
    /// </summary>
    public static string FriendlyVersionDescription
    {
      get
      {
        // The text is composed once and cached: short name, version label and version, plus a
        // parenthesised build part that is added only when BuildVersionDescription is non-empty.
        if (string.IsNullOrEmpty(_FriendlyVersionDescription))
          _FriendlyVersionDescription = ShortApplicationName + " " + SR.HelpAbout_Version + " " + Version + " " +
                                        (!string.IsNullOrEmpty(BuildVersionDescription)
                                          ? " (" + SR.HelpAbout_Build + " " + BuildVersionDescription + ")"
                                          : string.Empty);
        return _FriendlyVersionDescription;
      }
    }

    /// <summary>
    /// Build version description
    /// </summary>
    public static string BuildVersionDescription { get { return _BuildVersionDescription; } }

    // This is for the application root folder - this is where the application gets installed
    public static string ApplicationFolder
    {
      // Returns the bare application name, not a full path.
      get { return _ApplicationName; }
    }
      

    // This is for the Application Binaries - this is where shell.dlls are located, when on OOB then this is same as ApplicationFolder otherwise it is browser's binary folder + ApplicationFolder
    public static string ApplicationBinariesPath
    {
      get
      {
        // Out of browser the binaries live under the local application data folder in
        // Infragistics\<application name>; otherwise the native helper resolves the folder.
        return EnvironmentHelper.IsOutOfBrowser
            ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), @"Infragistics", ApplicationName)
            : NativeExtensions.ResolveApplicationFolder();
      }
    }

    /// <summary>
    /// The name of the application.
    /// </summary>
    public static string ApplicationName { get { return _ApplicationName; } }

    public static IntPtr MainWindowHandle
    {
      get
      {
        // The handle is resolved only on Windows and only while it is still Zero, so a lookup that
        // yields Zero is retried on each later read; off Windows, Zero is returned every time.
        if (_MainWindowHandle == IntPtr.Zero && EnvironmentHelper.IsWin)
        {
          // Hosted runs ask the native host for the handle; otherwise the window is found by its
          // caption, which must equal the application name.
          if (EnvironmentHelper.IsHosted)
            _MainWindowHandle = new IntPtr(NativeExtensions.GetMainWindowHandle());
          else
            _MainWindowHandle = Prototypes.Extensions.NativeMethods.FindWindowByCaption(IntPtr.Zero, _ApplicationName);
        }

        return _MainWindowHandle;
      }
    }

    /// <summary>
    /// This is plain concatenation, so a null settings path counts as empty and the result begins
    /// with the separator; the trailing separator marks the value as a folder.
    /// </summary>
    public static string ExportPath { get { return ApplicationSettingsPath + FileExtensions.Separator + "Export" + FileExtensions.Separator; } }

    public static string ShortApplicationName { get { return _ShortApplicationName; } }

    public static string Version { get { return _Version; } }

    public static bool TestRun { get; set; }

    public static string ServerUrl
    {
      get
      {
        // The URL is resolved once, then cached and logged; later reads reuse it without pinging
        // again.
        if (string.IsNullOrEmpty(_CachedServerUrl))
        {
          _CachedServerUrl = GetNearestServerUrl("https://designer-service.example/");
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
          _CachedUpdateUrl = GetNearestServerUrl("https://designer-service.example/updatecheck5/");
          _Log.Debug("Using update url: " + _CachedUpdateUrl);
        }

        return _CachedUpdateUrl;
      }
    }

    public static string NextVersionUpdateUrl
    {
      get
      {
        if (string.IsNullOrEmpty(_CachedNextVersionUpdateUrl))
        {
          _CachedNextVersionUpdateUrl = GetNearestServerUrl("https://designer-service.example/updatecheck6/");
          _Log.Debug("Using vNext update url: " + _CachedNextVersionUpdateUrl);
        }

        return _CachedNextVersionUpdateUrl;
      }
    }

    public static Uri WhatsNewUrl
    {
      get
      {
        // Full feature sets get the full release notes page and any other set gets the lite one.
        return new Uri(ServerUrl.ToHttp()).Combine(Features.IsFull() ? "help/releasenotes" : "help/releasenotes-lite");
      }
    }

    public static Uri LoggingUrl
    {
      get { return new Uri(ServerUrl).Combine("logging.aspx"); }
    }

    public static string IntroUrl
    {
      // IsFree is a constant false, so this always ends with the full intro page.
      get { return ServerUrl.ToHttp() + (IsFree ? "/help/intro-lite.html" : "/help/intro.html"); }
    }

    public static Uri ThumbnailServerUri
    {
      // The path starts with a slash, so "/thumbs/" replaces whatever path the Silverlight base
      // URL has.
      get { return new Uri(SilverlightUriExtensions.SilverlightUrlBase, "/thumbs/"); }
    }

    public static ShareServerConfig ShareServerConfig
    {
      get { return _ShareServerConfig; }
    }
    
    public static Action<DependenciesFactory> BindMockLicenseManager { get; set; }
    /// <summary>
    /// Licensing counts as disabled whenever a mock license binder has been assigned, whatever that
    /// binder does.
    /// </summary>
    public static bool IsLicensingDisabled { get { return BindMockLicenseManager != null; } }

    /// <summary>
    /// Built the same way as ExportPath, ending in a separator.
    /// </summary>
    public static string LibrariesPath { get { return ApplicationSettingsPath + FileExtensions.Separator + "Libraries" + FileExtensions.Separator; } }

    /// <summary>
    /// Chooses the server with the lowest ping from a comma delimited string of urls
    /// </summary>
    /// <param name="urls">a comma delimited string of urls</param>
    /// <returns>the ulr with the lowest ping</returns>
    private static string GetNearestServerUrl(string urls)
    {
      // A string with no comma is a single entry and is returned unchanged, with no ping.
      string serverUrl = urls;

      // Entries are not trimmed, so a space after a comma stays part of that URL.
      string[] serverUrls = urls.Split(',');
      if (serverUrls.Length > 1)
      {
        long minimumPing = long.MaxValue;
        // Defaulting to the first entry means that if every ping is negative, the first URL is
        // still used.
        serverUrl = serverUrls[0];

        foreach (string url in serverUrls)
        {
          long ping = url.Ping();
          // Negative pings are skipped, and a tie keeps the earlier URL; for example, pings of -1,
          // 40 and 40 select the second entry.
          if (ping >= 0 && ping < minimumPing)
          {
            minimumPing = ping;
            serverUrl = url;
          }
          _Log.Debug("Ping to server: " + url + " ping time: " + ping);
        }
      }

      return serverUrl;
    }
  }
}
