/*
 * Answers platform questions from values read once and kept in static fields. Every getter first
 * calls CacheUiThreadDependentValues, so the first access does all the reading and later accesses
 * return the stored flags.
 */
using System;
using System.Windows;

namespace Infragistics.Prototypes.Updater.Extensions
{
    /// This class has commonly used environment helper methods,
    /// including retrieval of os info.
    public class EnvironmentHelper
    {
        /// <summary>
        /// Becomes true on the first call to CacheUiThreadDependentValues. The other flags hold
        /// real values only after that.
        /// </summary>
        static bool _ValuesCached;
        static bool _IsMac;
        static bool _IsWinXp;
        static bool _HasElevatedPermissions;
        static bool _IsOutOfBrowser;

        public static bool IsMac
        {
            get
            {
                CacheUiThreadDependentValues();
                return _IsMac;
            }
        }

        public static bool IsWin
        {
            get { return !IsMac; }
        }

        public static bool IsWinXp
        {
            get
            {                
                CacheUiThreadDependentValues();
                return _IsWinXp;
            }
        }

        /// <summary>
        /// True only when the app runs inside the browser and also has elevated permissions.
        /// </summary>
        public static bool IsHosted
        {
            get
            {
                CacheUiThreadDependentValues();
                return IsInBrowser && _HasElevatedPermissions;
            }
        }

        public static bool IsOutOfBrowser
        {
            get
            {
                CacheUiThreadDependentValues();
                return _IsOutOfBrowser;
            }
        }

        public static bool IsInBrowser
        {
            get { return !IsOutOfBrowser; }
        }

        /// <summary>
        /// Reads Application.Current, so the first call needs the application object to exist;
        /// every later call returns without reading anything.
        /// </summary>
        public static void CacheUiThreadDependentValues()
        {
            if (_ValuesCached == false)
            {
                _IsMac = Environment.OSVersion.Platform == PlatformID.MacOSX;

                _ValuesCached = true;

                _IsOutOfBrowser = Application.Current.IsRunningOutOfBrowser;
                _HasElevatedPermissions = Application.Current.HasElevatedPermissions;

                // Windows XP is recognised as NT 5.1 only. For example, NT 6.0 or NT 5.2 gives
                // false.
                _IsWinXp = Environment.OSVersion.Platform == PlatformID.Win32NT 
                    && Environment.OSVersion.Version.Major == 5 
                    && Environment.OSVersion.Version.Minor == 1;
            }
        }
    }
}
