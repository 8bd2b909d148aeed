/*
 * Loads the CEF runtime and starts or hands off the current process; Start must run first and
 * Shutdown pairs with a successful Start. Start resolves the folder holding the locale pack, turns
 * DevTools off when that pack is absent, and builds CefSettings from the result. It then lets CEF
 * decide whether this process is a subprocess. If it is, Start returns false. Otherwise it
 * initializes the browser runtime and returns true. GetThreadIdName is a diagnostic helper for
 * naming the CEF thread a caller is running on.
 */
using System;
using System.IO;
using System.Reflection;
using Infragistics.UX.Logging;
using Xilium.CefGlue;

namespace Infragistics.Prototypes.CEF {
    public static class CefProcess {
        private const string DefaultLocale = "en-GB";

        private static readonly ILog _Log = LogFactory.GetLogger(typeof(CefProcess));

        #region Methods

        /// <summary>
        /// Tests the listed CEF threads in a fixed order and returns the name of the first one the
        /// caller is on, or "None" when it is on none of them.
        /// </summary>
        public static string GetThreadIdName() {
            var threads = new[] {
                CefThreadId.UI,
                CefThreadId.IO,
                CefThreadId.File,
                CefThreadId.FileUserBlocking,
                CefThreadId.Renderer,
                CefThreadId.Cache,
                CefThreadId.DB,
                CefThreadId.ProcessLauncher,
            };

            foreach (var thread in threads) {
                if (CefRuntime.CurrentlyOn(thread))
                    return thread.ToString();
            }

            return "None";
        }

        #endregion // Methods

        #region Start / Shutdown

        /// <summary>
        /// Returns true if execution should continue after this process has completed.
        /// </summary>
        public static bool Start(string logFile=null, string renderProcessPath=null, int debugPort=0, bool enableWindowlessRendering=false) {
            CefRuntime.Load();

            // Locales are looked up beside the render subprocess when one is given, otherwise
            // beside the entry assembly; Path.GetDirectoryName returns null for a root path, which
            // the next check handles.
            var dirPath = (renderProcessPath != null) ? Path.GetDirectoryName(renderProcessPath) : Path.GetDirectoryName(new Uri(Assembly.GetEntryAssembly().CodeBase).LocalPath);

            //Disabling the debug port if the resources pak are missing.
            if (dirPath == null || !File.Exists(Path.Combine(dirPath, DefaultLocale + ".pak"))) {
                // Only warns when DevTools were actually asked for; either way the port is forced
                // to 0 below, so a missing pack always means DevTools off.
                if (debugPort != 0) {
                    if (dirPath == null) {
                        _Log.Warn("CEF Devtools support was requested but code base cannot be resolved.");
                    } else {
                        _Log.Warn("CEF Devtools support was requested but {0} was not found.", Path.Combine(dirPath, DefaultLocale + ".pak"));
                    }
                }
                debugPort = 0;
            }

            if (debugPort == 0) {
                _Log.Debug("Devtools disabled.");
            } else {
                _Log.Debug("Devtools available at port {0}.", debugPort);
                if (!String.IsNullOrEmpty(logFile)) {
                    _Log.Debug("CEF verbose logging will be located at {0}.", logFile);
                } else {
                    _Log.Debug("CEF verbose logging will be located at 'debug.log' on the CEF assembly folder.", logFile);
                }
            }

            // The port value drives three settings: a nonzero port turns on verbose logging and
            // pack loading, while 0 disables both; a null logFile becomes an empty string.
            var settings = new CefSettings {
                Locale = DefaultLocale,
                LocalesDirPath = dirPath,
                CachePath = null,
                SingleProcess = false,
                MultiThreadedMessageLoop = true,
                LogSeverity = debugPort != 0 ? CefLogSeverity.Verbose : CefLogSeverity.Disable,
                LogFile = logFile ?? String.Empty,
                UncaughtExceptionStackSize = 60,
                RemoteDebuggingPort = debugPort,
                PackLoadingDisabled = debugPort == 0,
                NoSandbox = true,
                WindowlessRenderingEnabled = enableWindowlessRendering
            };

            // The subprocess path is applied only if the file exists; a missing file is just
            // logged, and CEF keeps its default subprocess path.
            if (!String.IsNullOrEmpty(renderProcessPath)) {
                if (!File.Exists(renderProcessPath)) {
                    _Log.Warn("CEF render process file cannot be found at '{0}'. CEF will fail to run.", renderProcessPath);
                } else {
                    settings.BrowserSubprocessPath = renderProcessPath;
                }
            }

            var app = new BrowserApp();
            var mainArgs = new CefMainArgs(new string[0]);
            // CEF returns -1 from ExecuteProcess in the browser process and a process exit code in
            // a subprocess, so only the browser process goes on to Initialize and returns true.
            var exitCode = CefRuntime.ExecuteProcess(mainArgs, app, IntPtr.Zero);
            if (exitCode == -1) {
                CefRuntime.Initialize(mainArgs, settings, app, IntPtr.Zero);
                return true;
            }

            return false;
        }

        public static void Shutdown() {
            CefRuntime.Shutdown();
        }

        #endregion // Start / Shutdown
    }
}
