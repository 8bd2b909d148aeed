/*
 * Builds the file-system locations the Windows shell uses, all rooted in a folder named
 * ApplicationFolder under the user's Personal (Documents) folder. Each path getter builds its
 * value with Path.Combine on first read and keeps it in a private static field, so later reads
 * return the same string. LogFile and CefLogFile are rebuilt on every call but sit on the cached
 * LogFolder. The getters only compute strings and create no directories.
 */
using System;
using System.IO;
using Infragistics.UX.Logging;

namespace Infragistics.Prototypes.Shell.Win
{
    public static class AppConfig
    {
        public const string ApplicationName = "Indigo Studio";
        public const string ApplicationFolder = "Indigo Studio";
        public const int DefaultPort = 7890;

        /// <summary>
        /// Caches for the getters below; each is null until first read, and an empty value is
        /// treated like null, so it would be rebuilt.
        /// </summary>
        private static string _ApplicationPath;
        private static string _SettingsFile;
        private static string _UpdateFolder;
        private static string _LogFolder;
        private static string _ClipboardFolder;

        public static string ApplicationPath
        {
            get
            {
                if (string.IsNullOrEmpty(_ApplicationPath))
                {
                    // Personal is the user's Documents folder; with Documents at D the result is
                    // D\Indigo Studio, and every other path here is built under it.
                    _ApplicationPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), ApplicationFolder);
                }
                return _ApplicationPath;
            }
        }
        public static string SettingsFile
        {
            get
            {
                if (string.IsNullOrEmpty(_SettingsFile))
                {
                    // Three-part combine giving ApplicationPath\Settings\win.settings.
                    _SettingsFile = Path.Combine(ApplicationPath, "Settings", "win.settings");
                }
                return _SettingsFile;
            }
        }

        public static LogLevel LogLevel
        {
            get
            {
                // Fixed value; no setting or file is consulted.
                return LogLevel.Info;
            }
        }
        public static string LogFile
        {
            get
            {
                // Not cached: each call appends win.log to the cached LogFolder, giving
                // ApplicationPath\logs\win.log.
                return Path.Combine(LogFolder, "win.log");
            }
        }
        public static string CefLogFile
        {
            get
            {
                return Path.Combine(LogFolder, "cef.log");
            }
        }
        public static string LogFolder
        {
            get
            {
                if (string.IsNullOrEmpty(_LogFolder))
                {
                    _LogFolder = Path.Combine(ApplicationPath, "logs");
                }
                return _LogFolder;
            }
        }
        public static string UpdateFolder
        {
            get
            {
                if (string.IsNullOrEmpty(_UpdateFolder))
                {
                    _UpdateFolder = Path.Combine(ApplicationPath, "Updates");
                }
                return _UpdateFolder;
            }
        }
        public static string ClipboardFolder
        {
            get
            {
                if (string.IsNullOrEmpty(_ClipboardFolder))
                {
                    _ClipboardFolder = Path.Combine(ApplicationPath, ".clipboard");
                }
                return _ClipboardFolder;
            }
        }
    }
}
