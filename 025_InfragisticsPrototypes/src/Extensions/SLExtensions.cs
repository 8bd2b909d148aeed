/*
 * Wraps calls from the Silverlight application to JavaScript functions on the host page, so native
 * actions go through the HTML bridge: opening folders, picking files, reading window geometry,
 * managing help and preview windows, and closing the app. Nearly every public method passes a
 * function name and its arguments to TryHtmlPageInvoke, which returns null instead of throwing.
 * The getters then parse that reply with TryParse, so a missing answer becomes 0, false or null.
 * Several methods first check EnvironmentHelper.IsHosted and do nothing otherwise. Calls whose
 * reply is not needed go through TryHtmlPageInvokeAsync, which hands the invoke to
 * UIElementExtensions.RunOnUi.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Browser;
using Infragistics.Prototypes.Extensions.Native.Events;
using Infragistics.UX.Logging;


namespace Infragistics.Prototypes.Extensions
{
    using System.Windows.Threading;

    public static class NativeExtensions
    {
        /// <summary>
        /// Optional; when left null, OpenFolder skips publishing FolderNoLongerExistsEvent and only
        /// returns false.
        /// </summary>
        public static Events.IEventAggregator EventAggregator { get; set; }

        /// <summary>
        /// Returns false only when the path is neither an existing file nor a directory. Otherwise
        /// it returns true, even when neither opening branch runs, such as in the browser without
        /// elevated permissions or out of browser on a Mac.
        /// </summary>
        public static bool OpenFolder(string fullName)
        {
            if (! File.Exists(fullName) && ! DirectoryInfoExtensions.Exists(fullName, true))
            {
                if (EventAggregator != null)
                {
                    EventAggregator.GetEvent<FolderNoLongerExistsEvent>().Publish(new FolderNoLongerExistsEventArgs(fullName));
                }
                return false;
            }

            if (EnvironmentHelper.IsHosted)
            {
                TryHtmlPageInvoke("OpenContainingFolder", fullName);
            }
            else if(EnvironmentHelper.IsOutOfBrowser && EnvironmentHelper.IsWin)
            {
                // Opening folders from OOB is only supported on Windows
                AutomationFactoryExtensions.OpenFolder(fullName);
            }

            return true;
        }

        public static void NotifyApplicationLoaded()
        {
            if (EnvironmentHelper.IsHosted)
            {
                TryHtmlPageInvoke("ApplicationLoaded");
            }
        }

        public static string PickFolder(string defaultFolder)
        {
            if (EnvironmentHelper.IsHosted)
            {
                // When hosted, a failed call or a non-string reply yields null; when not hosted,
                // the result is an empty string, so callers may see either value.
                return TryHtmlPageInvoke("PickFolder", defaultFolder) as string;
            }

            return string.Empty;
        }

        public static void InstallUpdate(string updateFile)
        {
            if (EnvironmentHelper.IsHosted)
            {
                TryHtmlPageInvoke("Update", updateFile);
            }
        }

        public static void Relaunch(string updateFile)
        {
            if (EnvironmentHelper.IsHosted)
            {
                TryHtmlPageInvoke("Restart", updateFile);
            }
        }

        public static double GetMainWindowHeight()
        {
            double height;
            // TryParse leaves 0 when the reply is null or not a number, so a missing host answer
            // reads as a height of 0; the other window getters below follow the same pattern.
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

        public static bool AreUpdatesEnabled()
        {
            bool areUpdatesEnabled;
            // Any reply that bool.TryParse does not accept as "True" or "False" (in any letter
            // case), including null, gives false.
            bool.TryParse(TryHtmlPageInvoke("AreUpdatesEnabled") as string, out areUpdatesEnabled);
            return areUpdatesEnabled;
        }

        public static void ShowHelpWindow(double left, double top, double width, double height, string title, string url)
        {
            // Fire-and-forget: the host's reply is dropped, and a failing call is only logged by
            // TryHtmlPageInvoke.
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

        /// <summary>
        /// Like the other getters, a null or non-numeric reply yields 0.
        /// </summary>
        public static int GetMainWindowHandle()
        {
            int handle;
            int.TryParse(TryHtmlPageInvoke("MainWindowHandle") as string, out handle);
            return handle;
        }

        public static void FocusMainWindow()
        {
            TryHtmlPageInvoke("FocusMainWindow");
        }

        public static bool IsWritablePath(string path)
        {
            bool isWritable;
            bool.TryParse(TryHtmlPageInvoke("IsWritableFolder", path) as string, out isWritable);
            return isWritable;
        }

        public static string ReadRegistryClassesRootKey(string key, string name)
        {           
            // Convert.ToString turns a null reply, including one from a failed invoke, into an
            // empty string.
            return Convert.ToString(TryHtmlPageInvoke("ReadRegistryClassesRootKey", key, name));           
        }


        public static bool IsValidCertificate(string downloadedFile)
        {
            bool isValid;
            bool.TryParse(TryHtmlPageInvoke("IsValidCertificate", downloadedFile) as string, out isValid);
            return isValid;
        }

        public static bool IsFolderAlias(string folder)
        {
            bool isFolderAlias;
            bool.TryParse(TryHtmlPageInvoke("IsFolderAlias", folder) as string, out isFolderAlias);
            return isFolderAlias;
        }

        public static void ShowPreviewWindow(int width, int height, string title, string projectRootPath, string screenName, string state)
        {
            // returns error code
            var result = TryHtmlPageInvoke("ShowPreviewWindow", width, height, title, projectRootPath, screenName, state);

            double code;
            // Only a reply equal to zero counts as success. Null, which is also what a failed or
            // impossible invoke returns, throws; so do a nonzero int or double and a string that
            // is not a number or parses to nonzero. For example, "0" passes while "3" and "abc"
            // throw; a reply of another type, such as a bool, passes unchecked.
            if (result == null || (result is int && ((int)result) != 0)
                || (result is double && ((double)result) != 0)
                || (result is string && (!double.TryParse((string)result, out code) || code != 0)))
            {
                throw new NativeMethodException("ShowPreviewWindow", result);
            }                        
        }

        public static void SetShowAnnotations(bool show)
        {
            // Ends up invoking the host's CallOnPreview with "config" and "showAnnotations True",
            // queued rather than awaited.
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

        public static List<string> PickImages(bool multiselect)
        {
            // Stays empty when the application is not hosted.
            List<string> result = new List<string>();
            if (EnvironmentHelper.IsHosted)
            {
                // The host replies with a space-separated list of URL-encoded paths, so spaces
                // inside a path do not split it. For example, "a%20b.png c.png" becomes "a b.png"
                // and "c.png". The flag is sent as "1" or "0".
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
        /// Returns the host's reply rounded to a whole number, or -1 when the invoke yields nothing
        /// or the reply cannot be converted.
        /// </summary>
        public static long Ping(string url)
        {
            try
            {
                var ret = TryHtmlPageInvoke("Ping", url) as string;

                if (ret == null)
                {
                    return -1;
                }

                if (!string.IsNullOrEmpty(ret))
                {
                    // Newlines are stripped before conversion, so "12.6" followed by a newline
                    // becomes 13. Math.Round's default rounds halves to even, so 12.5 gives 12.
                    ret = ret.Replace(Environment.NewLine, string.Empty);
                }
                var result = Convert.ToInt64(Math.Round(Convert.ToDouble(ret)));

                return result;
            }
            catch (Exception)
            {
                return -1;
            }
        }

        public static string ResolveApplicationFolder()
        {
            return TryHtmlPageInvoke("ResolveApplicationFolder") as string;
        }

        public static string GetHtmlResourcesFolder()
        {
            return TryHtmlPageInvoke("GetHtmlResourcesFolder") as string;
        }

        public static void ExitApplication()
        {
            TryHtmlPageInvoke("ExitApplication");
        }

        public static void ExecuteBatchFile(string batFile)
        {
            TryHtmlPageInvoke("ExecuteBatchFile", batFile);
        }

        public static void WriteFile(string fileName, string fileContents, string encoding)
        {
            TryHtmlPageInvoke("WriteFile", fileName, fileContents, encoding);
        }

        public static void XamlResolved(int requestId, string xaml)
        {
            // Queued through TryHtmlPageInvokeAsync; the host's reply is discarded.
            TryHtmlPageInvokeAsync("RequestResolved", requestId, xaml);
        }

        static void CallOnPreview(string method, params string[] args)
        {
            // Each argument is escaped with Uri.EscapeDataString before joining with single
            // spaces, so spaces inside a value become %20 and the joining space stays a separator.
            // For example, ("a b", "c") gives "a%20b c".
            string strarr = string.Join(" ", (from a in args select Uri.EscapeDataString(a)).ToArray());

            TryHtmlPageInvokeAsync("CallOnPreview", method, strarr);
        }

        private static string GetBool(bool value)
        {
            // Produces the same "True"/"False" text as bool.ToString.
            return value == false ? "False" : "True";
        }

        #region 'TryHtmlPageInvoke' methods

        /// <summary>
        /// Shared by both invoke helpers to record host calls that throw.
        /// </summary>
        private static readonly ILog _Log = LogFactory.GetLogger(typeof (NativeExtensions));


        /// <summary>
        /// Returns null both when the HTML bridge is disabled or has no window and when the
        /// JavaScript call throws, after logging it. Callers therefore cannot tell a failure from a
        /// null reply; the wrappers above receive null rather than an exception.
        /// </summary>
        private static object TryHtmlPageInvoke(string name, params object[] args)
        {            
            if (!HtmlPage.IsEnabled || HtmlPage.Window == null)
            {
                return null;
            }

            try
            {
                return HtmlPage.Window.Invoke(name, args);
            }
            catch(Exception ex)
            {
                _Log.Error(ex, "SL to Host invoke method '{0}' failed.", name);
            }
            return null;
        }

        private static void TryHtmlPageInvokeAsync(string name, params object[] args)
        {
            // The bridge check and the invoke both run inside the delegate handed to RunOnUi;
            // nothing is returned, and failures are only logged.
            UIElementExtensions.RunOnUi(() =>
                          {
                              //this may be called through async 
                              
                              if (!HtmlPage.IsEnabled || HtmlPage.Window == null)
                              {
                                  return;
                              }

                              try
                              {
                                  HtmlPage.Window.Invoke(name, args);
                              }
                              catch (Exception ex)
                              {
                                  _Log.Error(ex, "SL to Host invoke method '{0}' failed.", name);
                              }
                              
                          },true);
            
        }
        #endregion
    }

    /// <summary>
    /// The message joins the method name and the error value, e.g. "Native method
    /// 'ShowPreviewWindow' failed. Error: 3"; a null error leaves the text after "Error: " empty.
    /// </summary>
    public class NativeMethodException : Exception
    {
        public NativeMethodException(string methodName, object error)
            : base("Native method '" + methodName + "' failed. Error: " + error)
        {            
        }
    }
}
