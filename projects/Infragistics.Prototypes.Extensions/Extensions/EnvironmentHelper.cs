/*
 * Reports the platform and how the Silverlight application runs, and on Windows finds the start
 * command of an installed shortcut. CacheUiThreadDependentValues reads the OS flags, the
 * out-of-browser state and the elevated-permission state once and keeps them in static fields.
 * Each property calls it first, so whichever property is read first fills them all. IsWin,
 * IsInBrowser and IsHosted are derived from these values rather than stored.
 */
using System;
using System.Windows;

using System.Runtime.InteropServices.Automation;

namespace Infragistics.Prototypes.Extensions
{    
    public class EnvironmentHelper
    {        
        /// <summary>
        /// Set on the first pass through CacheUiThreadDependentValues, so later calls skip reading
        /// Application.Current and Environment again.
        /// </summary>
        private static bool _ValuesCached;
        private static bool _IsMac;
        private static bool _IsWinXp;
        private static bool _HasElevatedPermissions;
        private static bool _IsOutOfBrowser;

        public static bool IsMac
        {
            get
            {
                CacheUiThreadDependentValues();
                return _IsMac;
            }
        }

        /// <summary>
        /// Any platform that is not MacOSX counts as Windows here.
        /// </summary>
        public static bool IsWin
        {
            get
            {
                return !IsMac;
            }
        }
        
        public static bool IsWinXp
        {
            get
            {
                CacheUiThreadDependentValues();
                return _IsWinXp;
            }
        }
        
        public static bool IsHosted
        {
            get
            {
                CacheUiThreadDependentValues();

                // Hosted means running in the browser with elevated permissions; out of browser it
                // is always false.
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
            get
            {
                return ! IsOutOfBrowser;
            }
        }

        /// <summary>
        /// Scans shortcut items in the Programs and Desktop folders through the Shell.Application
        /// COM object and returns the first whose name matches applicationName ignoring case. The
        /// result is the quoted target path followed by its arguments, e.g. target app.exe with
        /// arguments -x gives "app.exe" -x. Returns an empty string on a Mac or when nothing
        /// matches.
        /// </summary>
        public static string GetApplicationStartCommand(string applicationName)
        {
            if (IsMac)
            {
                return string.Empty;
            }

            string[] specialFolders = {
                                     Environment.GetFolderPath(Environment.SpecialFolder.Programs),
                                     Environment.GetFolderPath(Environment.SpecialFolder.Desktop)                                     
                                 };

            using (dynamic shellApplication = AutomationFactory.CreateObject("Shell.Application"))
            {
                foreach (var specialFolder in specialFolders)
                {
                    dynamic folder = shellApplication.NameSpace(specialFolder);
                    foreach (var i in folder.Items())
                    {
                        if (i.IsLink)
                        {
                            string name = i.Name.ToLower();
                            if (name.ToLower() == applicationName.ToLower())
                            {
                                dynamic link = i.GetLink();
                                return "\"" + link.Path + "\" " + link.Arguments;
                            }
                        }
                    }
                }
            }
            return string.Empty;
        }

        public static void CacheUiThreadDependentValues()
        {
            if (! _ValuesCached)
            {
                _IsMac = Environment.OSVersion.Platform == PlatformID.MacOSX;
                
                _ValuesCached = true;
                _IsOutOfBrowser = Application.Current.IsRunningOutOfBrowser;
                _HasElevatedPermissions = Application.Current.HasElevatedPermissions;
                // Windows XP is detected as NT version 5.1.
                _IsWinXp = Environment.OSVersion.Platform == PlatformID.Win32NT
                              && Environment.OSVersion.Version.Major == 5 && Environment.OSVersion.Version.Minor == 1;

            }
        }       
    }
}
