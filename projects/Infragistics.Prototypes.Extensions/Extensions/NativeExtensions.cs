/*
 * Bridges the Silverlight application to functions exposed by its hosting page, calling them by
 * name through HtmlPage.Window.Invoke. Most public methods go through TryHtmlPageInvoke, which
 * returns null when the HTML bridge is disabled, the window is missing or the call throws. Callers
 * turn that null into a default such as false, 0, an empty string or an empty list. Replies
 * usually arrive as text and are read with TryParse, while fire-and-forget calls go through
 * TryHtmlPageInvokeAsync on the UI thread. The file also holds an exception type for failed host
 * calls and a one-shot timeout helper built on DispatcherTimer.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Browser;
using System.Windows.Threading;
using Infragistics.Prototypes.Extensions.Events;
using Infragistics.Prototypes.Extensions.Native.Events;
using Infragistics.UX.Logging;

namespace Infragistics.Prototypes.Extensions
{
    public static class NativeExtensions
    {
        #region Fields (1) 

        /// <summary>
        /// Shared logger for failed host invocations, failed Ping results and file names that
        /// cannot be URL-decoded.
        /// </summary>
        static readonly ILog _Log = LogFactory.GetLogger(typeof(NativeExtensions));

        #endregion Fields 

        #region Properties (1) 

        /// <summary>
        /// Optional; when it is null, OpenFolder still returns false for a missing path but
        /// publishes no FolderNoLongerExistsEvent.
        /// </summary>
        public static IEventAggregator EventAggregator { get; set; }

        #endregion Properties 

        #region Methods (37) 

        /// <summary>
        /// Returns false only when the path is neither an existing file nor passes the Exists check
        /// with reCheck. Otherwise it returns true, even when neither branch below opens anything.
        /// </summary>
        public static bool OpenFolder(string fullName)
        {
            if (!File.Exists(fullName) && !fullName.Exists(reCheck: true))
            {
                if (EventAggregator != null)
                    EventAggregator.GetEvent<FolderNoLongerExistsEvent>().Publish(
                        new FolderNoLongerExistsEventArgs(fullName));
                return false;
            }
            // A hosted app asks the page to open the containing folder, and an out-of-browser app
            // on Windows uses the string OpenFolder extension. Any other environment does nothing.
            if (EnvironmentHelper.IsHosted)
                TryHtmlPageInvoke("OpenContainingFolder", fullName);
            else if (EnvironmentHelper.IsOutOfBrowser &&
                     EnvironmentHelper.IsWin)
                fullName.OpenFolder();
            return true;
        }

        public static void NotifyApplicationLoaded()
        {
            if (EnvironmentHelper.IsHosted)
                TryHtmlPageInvoke("ApplicationLoaded");
        }

        /// <summary>
        /// Not hosted gives an empty string, but a hosted call that fails or returns a non-string
        /// gives null, so callers should handle both.
        /// </summary>
        public static string PickFolder(this string defaultFolder)
        {
            if (EnvironmentHelper.IsHosted)
                return TryHtmlPageInvoke("PickFolder", defaultFolder) as string;
            return string.Empty;
        }


        public static void InstallUpdate(string updateFile)
        {

            if (EnvironmentHelper.IsHosted)
                TryHtmlPageInvoke("Update", updateFile);
        }
        public static void Relaunch(string updateFile)
        {
            if (EnvironmentHelper.IsHosted)
                TryHtmlPageInvoke("Restart", updateFile);
        }

        /// <summary>
        /// The four window-geometry getters skip the IsHosted check; a null or unparsable reply
        /// makes TryParse fail, so the result is 0. Parsing uses the current culture.
        /// </summary>
        public static double GetMainWindowHeight()
        {
            double height;
            double.TryParse(TryHtmlPageInvoke("MainWindowHeight") as string, out height);
            return height;
        }

        public static double GetMainWindowWidth()
        {
            double width;
            double.TryParse(TryHtmlPageInvoke("MainWindowWidth") as string, out width);
            return width;
        }

        public static double GetMainWindowTop()
        {
            double top;
            double.TryParse(TryHtmlPageInvoke("MainWindowTop") as string, out top);
            return top;
        }

        public static double GetMainWindowLeft()
        {
            double left;
            double.TryParse(TryHtmlPageInvoke("MainWindowLeft") as string, out left);
            return left;
        }

        /// <summary>
        /// Gives true only when the host replies with text that bool.TryParse accepts as true, such
        /// as "True" or "true". Anything else, including no host, gives false.
        /// </summary>
        public static bool AreUpdatesEnabled()
        {
            bool areUpdatesEnabled;
            bool.TryParse(TryHtmlPageInvoke("AreUpdatesEnabled") as string, out areUpdatesEnabled);
            return areUpdatesEnabled;
        }
        

        /// <summary>
        /// The numbers are passed to the host unchanged, and any reply is ignored.
        /// </summary>
        public static void ShowHelpWindow(double left, double top, double width, double height, string title, string url)
        {
            TryHtmlPageInvoke("ShowHelpWindow", left, top, width, height, title, url);
        }

        public static void ActivateHelpWindow()
        {
            TryHtmlPageInvoke("ActivateHelpWindow");
        }
        public static void CloseHelpWindow()
        {
            TryHtmlPageInvoke("CloseHelpWindow");
        }

        /// <summary>
        /// ForceClose, CancelClose and Close send synchronous calls whose replies are discarded;
        /// without a host they do nothing.
        /// </summary>
        public static void ForceClose()
        {
            TryHtmlPageInvoke("ForceClose");
        }

        public static void CancelClose()
        {
            TryHtmlPageInvoke("CancelClose");
        }
        public static void Close()
        {
            TryHtmlPageInvoke("Close");
        }

        public static int GetMainWindowHandle()
        {
            // The host reports the handle as a string. An empty or unparsable result gives 0.
            int handle;
            int.TryParse(TryHtmlPageInvoke("MainWindowHandle") as string, out handle);
            return handle;
            
        }

        public static void FocusMainWindow()
        {
            TryHtmlPageInvoke("FocusMainWindow");
        }


        /// <summary>
        /// A failed call and a folder that is not writable both give false, so callers cannot tell
        /// the two apart.
        /// </summary>
        public static bool IsWritablePath(string path)
        {
            bool isWriteable;
            bool.TryParse(TryHtmlPageInvoke("IsWritableFolder", path) as string, out isWriteable);
            return isWriteable;
        }

        /// <summary>
        /// Convert.ToString turns a null reply, from no host or a failed call, into an empty
        /// string.
        /// </summary>
        public static string ReadRegistryClassesRootKey(string key, string name)
        {
            return Convert.ToString(TryHtmlPageInvoke("ReadRegistryClassesRootKey", key, name));
        }


        /// <summary>
        /// Gives false unless the host answers with text that parses as true.
        /// </summary>
        public static bool IsValidCertificate(string downloadedFile)
        {
            bool isValidCertificate;
            bool.TryParse(TryHtmlPageInvoke("IsValidCertificate", downloadedFile) as string, out isValidCertificate);
            return isValidCertificate;
        }

        public static bool IsFolderAlias(string folder)
        {
            bool isFolderAlias;
            bool.TryParse(TryHtmlPageInvoke("IsFolderAlias", folder) as string, out isFolderAlias);
            return isFolderAlias;

        }

        public static void ShowPreviewWindow(int width, int height, string title, string projectRootPath, string screenName, string state)
        {
            var retVal = TryHtmlPageInvoke("ShowPreviewWindow", width, height, title, projectRootPath, screenName, state);
            // A null result means there was no host or the call failed. A result other than 0,
            // which arrives as an int, a double or a string, is an error code.
            double code;
            if (retVal == null || (retVal is int && (int)retVal != 0)
                || (retVal is double && (double)retVal != 0)
                || (retVal is string && (!double.TryParse((string)retVal, out code) || code != 0)))
                throw new NativeMethodException("ShowPreviewWindow", retVal);
        }

        /// <summary>
        /// Sends the setting name and "True" or "False" to the preview's config function
        /// asynchronously, so this returns before the preview applies it.
        /// </summary>
        public static void SetShowAnnotations(bool show)
        {
            CallOnPreview("config", "showAnnotations", GetBool(show));
        }

        public static void SetShowHighlight(bool show)
        {
            CallOnPreview("config", "showHighlight", GetBool(show));
        }

        public static void ClosePreviewWindow()
        {
            TryHtmlPageInvoke("ClosePreviewWindow");
        }

        /// <summary>
        /// Strips leading dots and joins the extensions with commas, so {".png", "jpg"} becomes
        /// "png,jpg"; multiselect is sent as "1" or "0". Without a host or with an empty reply, the
        /// list is empty.
        /// </summary>
        public static List<string> PickFiles(string[] extensions, bool multiselect)
        {
            var filenames = new List<string>();

            if (EnvironmentHelper.IsHosted)
            {

                var extensionsList = string.Join(",", extensions.Select(ext => ext.TrimStart(".".ToCharArray())).ToArray());

                var startXaml = (string)TryHtmlPageInvoke("PickFiles", extensionsList, multiselect ? "1" : "0");

                if (!string.IsNullOrEmpty(startXaml))
                {
                    // The host reply is a space-separated list of URL-encoded names, so a space
                    // inside a name must arrive encoded. Two spaces in a row produce an empty
                    // token, which decodes to an empty string and is added.
                    var fileArgs = startXaml.Split(new[] { ' ' });
                    foreach (var fileArg in fileArgs)
                    {
                        string fileArgDecoded;
                        try
                        {
                            fileArgDecoded = HttpUtility.UrlDecode(fileArg);
                        }
                        catch (Exception e)
                        {
                            _Log.Debug(e, "Unable to decode '{0}'.", fileArg);
                            continue;
                        }
                        filenames.Add(fileArgDecoded);
                    }

                }
            }
            return filenames;
        }

        /// <summary>
        /// Uses the same space-separated, URL-encoded reply format as PickFiles, but has no
        /// per-token catch, so a name that fails to decode throws out of the method.
        /// </summary>
        public static List<string> PickImages(bool multiselect)
        {
            List<string> result = new List<string>();
            if (EnvironmentHelper.IsHosted)
            {
                string images = (string) TryHtmlPageInvoke("PickImages", multiselect ? "1" : "0");
                string[] lst = images.Split(' ');
                foreach(string fn in lst)
                {
                    result.Add(HttpUtility.UrlDecode(fn));
                }
            }
            return result;
        }

        /// <summary>
        /// The host replies with a number as text, which is trimmed and parsed with the invariant
        /// culture, so " 42\n" gives 42. An empty reply or a parse failure is logged and gives -1.
        /// </summary>
        public static long Ping(this string url)
        {
            string result = string.Empty;
            try
            {
                result = TryHtmlPageInvoke("Ping", url) as string;
                if (!string.IsNullOrEmpty(result))
                {
                    result = result.Trim();
                    return Convert.ToInt64(result, CultureInfo.InvariantCulture);                                          
                }
                _Log.Error("Host Ping returned empty.");
                return -1;
            }
            catch (Exception e)
            {
                _Log.Error(e, "Host Ping failed. Result: '{0}'.", result);
                return -1;
            }
        }

        public static string ResolveApplicationFolder() {
            return TryHtmlPageInvoke("ResolveApplicationFolder") as string;
        }

        public static string GetHtmlResourcesFolder() {
            return TryHtmlPageInvoke("GetHtmlResourcesFolder") as string;
        }
        public static void ExitApplication() {
            TryHtmlPageInvoke("ExitApplication");
        }

        public static void ExecuteBatchFile(string batFile) {
            TryHtmlPageInvoke("ExecuteBatchFile", batFile);
        }

        public static void WriteFile(string fileName, string fileContents, string encoding) {
            TryHtmlPageInvoke("WriteFile", fileName, fileContents, encoding);
        }

        /// <summary>
        /// Answers a host request, identified by requestId, with the resolved XAML. The call is
        /// posted to the UI thread, so this returns before the host receives it.
        /// </summary>
        public static void XamlResolved(int requestId, string xaml) {
            TryHtmlPageInvokeAsync("RequestResolved", requestId, xaml);
        }
        public static void StoreUpdate(string updateFile)
        {
            if (EnvironmentHelper.IsHosted)
                TryHtmlPageInvoke("StoreUpdate", updateFile);
        }

        /// <summary>
        /// A hosted app asks the host. Otherwise the extension is compared in lower case, so
        /// "a.PNG" gives true, "a.gif" gives false, and a name with no extension gives false.
        /// </summary>
        public static bool IsImage(string fullFileName) {
            if (EnvironmentHelper.IsHosted) {
                bool result;
                bool.TryParse(TryHtmlPageInvoke("IsImage", fullFileName) as string, out result);
                return result;
            } else {
                var ext = Path.GetExtension(fullFileName);
                return new[] {".jpg", ".jpeg", ".png"}.Contains(ext.ToLowerInvariant());
            }
        }
        /// <summary>
        /// Calls the same host "Update" function as InstallUpdate but reads its reply as a boolean.
        /// When not hosted, it returns true.
        /// </summary>
        public static bool InstallMacUpdate(string updateFile)
        {
            if (EnvironmentHelper.IsHosted)
            {
                bool installMacUpdate;
                bool.TryParse(TryHtmlPageInvoke("Update", updateFile) as string, out installMacUpdate);
                return installMacUpdate;
            }
            return true;
        }

        #endregion Methods 

        #region Other Methods (4) 
        
        /// <summary>
        /// Each argument is escaped with Uri.EscapeDataString before the arguments are joined by
        /// spaces, so a space inside an argument becomes %20 and cannot split it;
        /// ("showAnnotations", "True") becomes "showAnnotations True".
        /// </summary>
        private static void CallOnPreview(string method, params string[] args) {
            var encodedArgs = string.Join(" ",args.Select(Uri.EscapeDataString));
            TryHtmlPageInvokeAsync("CallOnPreview", method, encodedArgs);
        }

        /// <summary>
        /// Produces the same capitalized text as bool.ToString, the form the preview receives for
        /// config values.
        /// </summary>
        static string GetBool(bool value) {
            return value ? "True" : "False";
        }
        /// <summary>
        /// Synchronous call; it returns null when the bridge is disabled, when there is no window,
        /// or after logging an exception. Callers cannot tell these cases apart from a null reply.
        /// </summary>
        private static object TryHtmlPageInvoke(string name, params object[] args)
        {
            if (!HtmlPage.IsEnabled)
                return null;

            if (HtmlPage.Window == null)
                return null;
            try
            {
                return HtmlPage.Window.Invoke(name, args);
            }
            catch (Exception e)
            {
                _Log.Error(e, "SL to Host invoke method '{0}' failed.", name);
            }
            return null;
        }

        /// <summary>
        /// Wraps the same checks and the call in a delegate for RunOnUi, so they are evaluated when
        /// the delegate runs, not when this method is called. Failures are only logged, and nothing
        /// is returned to the caller.
        /// </summary>
        private static void TryHtmlPageInvokeAsync(string name, params object[] args)
        {
            UIElementExtensions.RunOnUi(() =>
            {                               
                if (!HtmlPage.IsEnabled)
                    return;

                if (HtmlPage.Window == null)
                    return;

                try
                {
                    HtmlPage.Window.Invoke(name, args);
                }
                catch (Exception e)
                {
                    _Log.Error(e, "SL to Host invoke method '{0}' failed.", name);
                }
            }, true);
        }

        #endregion Other Methods 
    }

    /// <summary>
    /// The message joins the method name and the error object by string concatenation, so an error
    /// of 3 reads "Native method 'ShowPreviewWindow' failed. Error: 3", and a null error leaves the
    /// text after "Error:" empty.
    /// </summary>
    public class NativeMethodException : Exception
    {
        public NativeMethodException(string methodName, object error) :
        base("Native method '" + methodName + "' failed. Error: " + error)
        {
        }
    }

    /// <summary>
    /// Carries the callback together with the timer so the Tick handler can get it back from the
    /// sender.
    /// </summary>
    public class DispatcherTimerContainingAction : DispatcherTimer
    {
        public Action Action { get; set; }
    }

    /// <summary>
    /// Keeps only the most recent timer. A second SetTimeout replaces the field without stopping
    /// the earlier timer, so ClearTimeout can cancel only the latest one.
    /// </summary>
    public class DispatcherTimerHelper
    {
        private DispatcherTimerContainingAction _timer;

        public void SetTimeout(int milliseconds, Action func)
        {
            // The interval is milliseconds times TicksPerMillisecond (10,000), so 250 ms is
            // 2,500,000 ticks; the product is a long, so large int inputs do not overflow.
            _timer = new DispatcherTimerContainingAction
            {
                Interval = new TimeSpan(milliseconds * TimeSpan.TicksPerMillisecond),
                Action = func
            };
            _timer.Tick += OnTimeout;
            _timer.Start();
        }

        /// <summary>
        /// When no timer is pending, it returns at once. Otherwise it stops the timer, clears its
        /// action and detaches the handler, so a timer that has not yet ticked never runs its
        /// callback.
        /// </summary>
        public bool ClearTimeout()
        {
            bool success = false;
            if (_timer == null)
                return success;
            try
            {
                _timer.Stop();
                _timer.Action = null;
                _timer.Tick -= OnTimeout;
                _timer = null;
            }
            catch (KeyNotFoundException) { }
            return success;
        }

        /// <summary>
        /// The timer is stopped before the action runs so the callback fires once, and the handler
        /// is detached only after the action returns.
        /// </summary>
        private void OnTimeout(object sender, EventArgs arg) {
            var dt = sender as DispatcherTimerContainingAction;
            dt.Stop();
            dt.Action();
            dt.Tick -= OnTimeout;
        }
    }
}
