/*
 * Script-facing bridge that NativeHost sets as the browser's ObjectForScripting: the hosted page
 * calls these methods with string arguments and gets back strings or ints. Nearly every method
 * wraps its work in try/catch, logs failures as warnings and returns a fallback, such as "false",
 * an empty string, 1 or a default size, so exceptions don't reach script. Window, preview, help
 * and close requests are forwarded to NativeHost. File pickers and the update, registry, network
 * and file-system helpers run here directly. Booleans come back as "true"/"false" and numbers as
 * invariant-culture strings.
 */
using System;
using Infragistics.Prototypes.Shell.Win.NativeDialogs;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Net.NetworkInformation;

namespace Infragistics.Prototypes.Shell.Win
{
    /// <summary>
    /// COM-visible so the browser can expose an instance to page script.
    /// </summary>
    [ComVisible(true)]
    public class NativeInterface
    {
        private readonly NativeHost _nativeHost;
        /// <summary>
        /// Uses NativeHost's logger, so entries from this class are logged under that type.
        /// </summary>
        private static readonly Infragistics.UX.Logging.ILog _Log = Infragistics.UX.Logging.LogFactory.GetLogger(typeof(NativeHost));

        /// <summary>
        /// P/Invoke to the shell's ShellExecute with Unicode strings; nShowCmd takes a ShowCommand
        /// value marshaled as its int.
        /// </summary>
        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        public static extern IntPtr ShellExecute(IntPtr hwnd, String lpOperation, String lpFile, String lpParameters, String lpDirectory, ShowCommand nShowCmd);

        public NativeInterface(NativeHost nativeHost)
        {
            _nativeHost = nativeHost;
        }

        public void ApplicationLoaded()
        {
            try
            {
                _nativeHost.SilverlightAppLoaded();
            }
            catch (Exception ex)
            {
                _Log.Error(ex, "[Native Method][ApplicationLoaded] failed");
            }
        }

        public void OpenContainingFolder(string filePath)
        {
            try
            {
                // GetAttributes throws for a missing path, and that exception is logged. A folder
                // opens in Explorer itself; for a file, Explorer's /select switch opens the parent
                // folder with that file highlighted. Paths are quoted so spaces survive.
                bool isFolder = ((File.GetAttributes(filePath) & FileAttributes.Directory) == FileAttributes.Directory);
                if (isFolder)
                {
                    System.Diagnostics.Process.Start("explorer.exe", "\"" + filePath + "\"");
                }
                else
                {
                    string arguments = "/select, \"" + filePath + "\"";
                    System.Diagnostics.Process.Start("explorer.exe", arguments);
                }
            }
            catch (Exception ex)
            {
                _Log.Warn(ex, "[Native Method][OpenContainingFolder] failed, path: '{0}'", filePath);
            }
        }

        public string PickFolder(string defaultFolder)
        {
            try
            {
                VistaFolderPicker picker = new VistaFolderPicker
                {
                    Description = "Select a Folder",
                    UseDescriptionForTitle = true,
                    ShowNewFolderButton = true,
                    SelectedPath = defaultFolder
                };
                // Cancel and failure both give an empty string.
                var result = picker.ShowDialog();
                if (result == DialogResult.OK)
                {
                    return picker.SelectedPath;
                }
            }
            catch (Exception ex)
            {
                _Log.Warn(ex, "[Native Method][PickFolder] failed");
            }
            
            return string.Empty;
        }

        /// <summary>
        /// Returns the picked image files as URL-encoded paths separated by single spaces, or an
        /// empty string when the dialog is cancelled. multiselect is "1" or "0".
        /// </summary>
        public string PickImages(string multiselect)
        {
            return PickFiles("Images|*.png;*.jpg;*.jpeg;*.gif;*.bmp", multiselect, "PickImages");
        }

        /// <summary>
        /// Like PickImages, for files with the given extensions (comma-joined, without dots).
        /// </summary>
        public string PickFiles(string extensions, string multiselect)
        {
            // Each comma-separated extension becomes a wildcard pattern, so "png,svg" gives the
            // filter "Files|*.png;*.svg".
            return PickFiles("Files|" + string.Join(";", Array.ConvertAll(extensions.Split(','), e => "*." + e)), multiselect, "PickFiles");
        }

        private static string PickFiles(string filter, string multiselect, string method)
        {
            try
            {
                using (var dialog = new OpenFileDialog
                {
                    Filter = filter,
                    Multiselect = multiselect == "1"
                })
                {
                    if (dialog.ShowDialog() == DialogResult.OK)
                    {
                        // Each path is URI-escaped before joining, so spaces inside paths become
                        // %20 and the single space stays an unambiguous separator. C:\a b.png and
                        // D:\c.png give "C%3A%5Ca%20b.png D%3A%5Cc.png". CallOnPreview undoes the
                        // same encoding for its arguments.
                        return string.Join(" ", Array.ConvertAll(dialog.FileNames, Uri.EscapeDataString));
                    }
                }
            }
            catch (Exception ex)
            {
                _Log.Warn(ex, "[Native Method][{0}] failed", method);
            }

            return string.Empty;
        }

        /// <summary>
        /// Copies a downloaded update into the update folder, where Restart installs it (UpdateHelper).
        /// </summary>
        public void StoreUpdate(string updateFile)
        {
            try
            {
                // CreateDirectory does nothing when the folder already exists. The copy keeps the
                // source file name and overwrites an earlier file of that name.
                Directory.CreateDirectory(AppConfig.UpdateFolder);
                File.Copy(updateFile, Path.Combine(AppConfig.UpdateFolder, Path.GetFileName(updateFile)), true);
            }
            catch (Exception ex)
            {
                _Log.Warn(ex, "[Native Method][StoreUpdate] failed. File: {0}", updateFile);
            }
        }

        /// <summary>
        /// An update replaces the host's own file (UpdateHelper), so updates are enabled only when
        /// the application's folder is writable. Returns "true" or "false".
        /// </summary>
        public string AreUpdatesEnabled()
        {
            try
            {
                // Decided by IsWritableFolder's access-rule scan of the executable's folder, not
                // by attempting a write.
                return IsWritableFolder(Path.GetDirectoryName(Application.ExecutablePath));
            }
            catch (Exception ex)
            {
                _Log.Warn(ex, "[Native Method][AreUpdatesEnabled] failed");
                return "false";
            }
        }

        /// <summary>
        /// "true" when the downloaded update is signed with the certificate that signs this host.
        /// </summary>
        public string IsValidCertificate(string downloadedFile)
        {
            try
            {
                return UpdateHelper.IsValidCertificate(downloadedFile) ? "true" : "false";
            }
            catch (Exception ex)
            {
                _Log.Warn(ex, "[Native Method][IsValidCertificate] failed. File: {0}", downloadedFile);
                return "false";
            }
        }

        /// <summary>
        /// "true" when the path is a link (a reparse point) standing for a folder, which
        /// Directory.Exists doesn't follow when its target is gone or not reachable.
        /// </summary>
        public string IsFolderAlias(string folder)
        {
            try
            {
                // Any reparse point counts, whether file or folder. A missing path throws and
                // yields "false".
                return (File.GetAttributes(folder) & FileAttributes.ReparsePoint) == FileAttributes.ReparsePoint ? "true" : "false";
            }
            catch (Exception ex)
            {
                _Log.Warn(ex, "[Native Method][IsFolderAlias] failed. Path: {0}", folder);
                return "false";
            }
        }

        /// <summary>
        /// Installs the given update, or the one StoreUpdate left in the update folder, and starts the host again.
        /// </summary>
        public void Restart(string updatedApplication)
        {
            // Restart and Update call the same helper with the same argument.
            UpdateHelper.TryInstallUpdateAndRestart(updatedApplication);
        }

        public void Update(string updatedApplication)
        {
            UpdateHelper.TryInstallUpdateAndRestart(updatedApplication);
        }

        public string MainWindowTop()
        {
            try
            {
                // A failure falls back to 0 for position and to 1024 by 768 for size.
                return _nativeHost.Top.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
            catch (Exception ex)
            {
                _Log.Warn(ex, "[Native Method][MainWindowTop] failed");
            }
            return "0";
        }

        public string MainWindowLeft()
        {
            try
            {
                return _nativeHost.Left.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
            catch (Exception ex)
            {
                _Log.Warn(ex, "[Native Method][MainWindowLeft] failed");
            }
            return "0";
        }

        public string MainWindowHeight()
        {
            try
            {
                return _nativeHost.Height.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
            catch (Exception ex)
            {
                _Log.Warn(ex, "[Native Method][MainWindowHeight] coordinates failed");
            }
            return "768";
        }

        public string MainWindowWidth()
        {
            try
            {
                return _nativeHost.Width.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
            catch (Exception ex)
            {
                _Log.Warn(ex, "[Native Method][MainWindowWidth] failed");
            }
            return "1024";
        }

        public string MainWindowHandle()
        {
            try
            {
                // IntPtr.ToString gives the handle as a decimal number. Reading Handle creates the
                // window handle if it doesn't exist yet.
                return _nativeHost.Handle.ToString();
            }
            catch (Exception ex)
            {
                _Log.Warn(ex, "[Native Method][MainWindowHandle] failed");
            }
            return string.Empty;
        }

        public void FocusMainWindow()
        {
            try
            {
                _nativeHost.Focus();
            }
            catch (Exception ex)
            {
                _Log.Warn(ex, "[Native Method][FocusMainWindow] failed");
            }
        }

        public int ShowPreviewWindow(string width, string height, string title, string projectRootPath, string screen, string stateId)
        {
            try
            {
                // Width and height must be plain integers in the current culture. "800.5" throws,
                // which is logged and reported as 1, while 0 means success.
                _nativeHost.ShowPreviewWindow(int.Parse(width), int.Parse(height), title, projectRootPath, screen, stateId);
                return 0;
            }
            catch (Exception ex)
            {
                _Log.Warn(ex, "[Native Method][ShowPreviewWindow] failed. Width: {0} Height: {1} Title: '{2}' ProjectRootPath: '{3}' Screen: '{4}' StateId: '{5}", width, height, title, projectRootPath, screen, stateId);
                return 1;
            }
        }

        public int CallOnPreview(string method, string args)
        {
            try
            {
                // Arguments arrive as one space-separated string of URI-escaped parts: "a%20b c"
                // becomes ["a b", "c"]. An empty string yields one empty argument, and doubled
                // spaces yield empty ones.
                var argsParts = args.Split(new[] { ' ' });
                for (var i = 0; i < argsParts.Length; i++)
                {
                    argsParts[i] = Uri.UnescapeDataString(argsParts[i]);
                }
                _nativeHost.CallOnPreview(method, argsParts);
                return 0;
            }
            catch (Exception ex)
            {
                _Log.Warn(ex, "[Native Method][CallOnPreview] failed: Method: '{0}' Args: '{1}'.", method, args);
                return 1;
            }
        }

        public void ClosePreviewWindow()
        {
            try
            {
                _nativeHost.ClosePreviewWindow();
            }
            catch (Exception ex)
            {
                _Log.Warn(ex, "[Native Method][ClosePreviewWindow] failed");
            }
        }

        public void ShowHelpWindow(string left, string top, string width, string height, string title, string url)
        {
            try
            {
                // Unlike ShowPreviewWindow, these accept decimals, parsed in the current culture
                // and truncated toward zero: "10.7" becomes 10 and "-0.5" becomes 0.
                _nativeHost.ShowHelpWindow((int)double.Parse(left), (int)double.Parse(top), (int)double.Parse(width), (int)double.Parse(height), title, url);
            }
            catch (Exception ex)
            {
                _Log.Warn(ex, "[Native Method][ShowHelpWindow] failed");
            }
        }

        public void ActivateHelpWindow()
        {
            try
            {
                _nativeHost.ActivateHelpWindow();
            }
            catch (Exception ex)
            {
                _Log.Warn(ex, "[Native Method][ActivateHelpWindow] failed");
            }
        }

        /// <summary>
        /// Raised by RequestResolved each time the page reports a result, carrying its request id.
        /// </summary>
        public event EventHandler<RequestCompleted> RequestCompleted;

        public void RequestResolved(int requestId, string result)
        {
            // The delegate is copied first, so a subscriber removed after the null check can't
            // cause a call through null.
            var handler = RequestCompleted;
            if (handler != null)
                handler(this, new RequestCompleted(requestId, result));
        }

        public void CloseHelpWindow()
        {
            try
            {
                _nativeHost.CloseHelpWindow();
            }
            catch (Exception ex)
            {
                _Log.Warn(ex, "[Native Method][CloseHelpWindow] failed");
            }
        }

        /// <summary>
        /// Skips the unsaved-changes check; Close goes through it via TryClose, and CancelClose
        /// drops a pending close.
        /// </summary>
        public void ForceClose()
        {
            try
            {
                _nativeHost.ForceClose();
            }
            catch (Exception ex)
            {
                _Log.Warn(ex, "[Native Method][ForceClose] failed");
            }
        }

        public void Close()
        {
            try
            {
                _nativeHost.TryClose();
            }
            catch (Exception ex)
            {
                _Log.Warn(ex, "[Native Method][Close] failed");
            }
        }

        public void CancelClose()
        {
            try
            {
                _nativeHost.CancelClose();
            }
            catch (Exception ex)
            {
                _Log.Warn(ex, "[Native Method][CancelClose] failed");
            }
        }

        public string ReadRegistryClassesRootKey(string key, string name)
        {
            try
            {
                // A missing key makes OpenSubKey return null, and a missing value makes GetValue
                // return null. Either way the chained call throws, and the method returns an empty
                // string.
                RegistryKey subKey = Registry.ClassesRoot.OpenSubKey(key);
                return subKey.GetValue(name).ToString();
            }
            catch (Exception ex)
            {
                _Log.Warn(ex, "[Native Method][ReadRegistryClassesRootKey] failed");
                return string.Empty;
            }
        }

        public string IsWritableFolder(string path) 
        { 
            try 
            { 
                // Scans explicit and inherited rules, translated to NTAccount names, and returns
                // "true" at the first rule that includes WriteData and names an account or group
                // the current user belongs to. Non-account identities and rules without WriteData
                // are skipped.
                DirectoryInfo info = new DirectoryInfo(path); 
                DirectorySecurity security = info.GetAccessControl(); 
                AuthorizationRuleCollection rules = 
                    security.GetAccessRules(true, true, typeof(NTAccount)); 
 
                WindowsIdentity current = WindowsIdentity.GetCurrent(); 
                WindowsPrincipal currentPrincipal = new WindowsPrincipal(current); 
 
                foreach (AuthorizationRule rule in rules) 
                { 
                    FileSystemAccessRule fsAccessRule = rule as FileSystemAccessRule; 
                    if (fsAccessRule == null) 
                        continue; 
 
                    // WriteData is a flag, so this bitwise test also matches rules that grant it
                    // within wider rights such as Modify or FullControl.
                    if ((fsAccessRule.FileSystemRights & 
                        FileSystemRights.WriteData) > 0) 
                    { 
                        NTAccount ntAccount = rule.IdentityReference 
                            as NTAccount; 
 
                        if (ntAccount == null) 
                            continue; 
 
                        if (currentPrincipal.IsInRole(ntAccount.Value)) 
                        { 
                            return "true"; 
                        } 
                    } 
                } 
                return "false"; 
            } 
            catch (Exception ex) 
            { 
                _Log.Warn(ex, "[Native Method][IsWritableFolder] failed. Path: {0}", path);
                return "false"; 
            } 
        }

        public string Ping(string url)
        {
            try
            {
                // Only the URL's host is pinged, over ICMP; scheme, port and path are ignored. A
                // successful reply within the timeout returns its round-trip time in milliseconds.
                Uri uri = new Uri(url);
                Ping pingSender = new Ping();

                // Wait 3 seconds for a reply.
                int timeout = 3000;

                PingReply reply = pingSender.Send(uri.Host, timeout);

                if (reply != null && reply.Status == IPStatus.Success)
                {
                    return reply.RoundtripTime.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }

                if (reply == null)
                {
                    _Log.Warn("[Native Method][Ping] was not successful. Url: {0}. Null reply.", url);
                }
                else
                {
                    _Log.Warn("[Native Method][Ping] was not successful. Url: {0}. Result: {1}", url, Enum.GetName(typeof(IPStatus), reply.Status));
                }
                // Any failure, timeout or invalid URL gives int.MaxValue, larger than any real
                // round trip.
                return int.MaxValue.ToString(System.Globalization.CultureInfo.InvariantCulture);                             
            }
            catch (Exception ex)
            {
                _Log.Warn(ex, "[Native Method][Ping] failed. Url: {0}", url);
                return int.MaxValue.ToString(System.Globalization.CultureInfo.InvariantCulture);       
            }
        }

        public string ResolveApplicationFolder()
        {
            try 
            {
                return _nativeHost.ResolveApplicationFolder();
            }
            catch (Exception ex)
            {
                _Log.Warn(ex, "[Native Method][ResolveApplicationFolder] failed.");
                return string.Empty;
            }            
        }

        public string GetHtmlResourcesFolder()
        {
            try
            {
                // Returns the full path of the resources assembly file, not a folder.
                return _nativeHost.GetHtmlResourcesFileName();
            }
            catch (Exception ex)
            {
                _Log.Warn(ex, "[Native Method][GetHtmlResourcesFolder] failed.");
                return string.Empty;
            }
        }

        public void ExecuteBatchFile(string batFile)
        {
            try
            {
                // Uses the "open" verb with no parameters or working directory, and the window
                // hidden.
                ShellExecute(IntPtr.Zero, "open", batFile, string.Empty, string.Empty, ShowCommand.Hide);
            }
            catch (Exception ex)
            {
                _Log.Warn(ex, "[Native Method][ExecuteBatchFile] failed. File: {0}", batFile);
            }
        }

        public void WriteFile(string fileName, string fileContents, string encoding)
        {
            try
            {
                // The encoding argument is a numeric code page, such as "65001" for UTF-8. The
                // file is overwritten, not appended to, and a non-numeric value throws and is
                // logged.
                using (StreamWriter outfile = new StreamWriter(fileName, false, System.Text.Encoding.GetEncoding(int.Parse(encoding))))
                {
                    outfile.Write(fileContents);
                    outfile.Close();
                }
            }
            catch (Exception ex)
            {
                _Log.Warn(ex, "[Native Method][WriteFile] failed.");                
            }
        }

        public void ExitApplication()
        {
            try
            {
                // ForceClose runs first so the Closing handler can't cancel over unsaved changes
                // before Application.Exit ends the message loop.
                _nativeHost.ForceClose();
                Application.Exit();   
            }
            catch (Exception ex)
            {
                _Log.Warn(ex, "[Native Method][ExitApplication] failed.");
            }
        }

        public string IsImage(string path)
        {
            try
            {
                // The file counts as an image if Image.FromFile can load it. The image is disposed
                // at once, and any load failure gives "false".
                using (System.Drawing.Image.FromFile(path))
                {
                }
                return "true";
            }
            catch (Exception ex)
            {
                _Log.Warn(ex, "[Native Method][IsImage] failed. Path: {0}", path);
                return "false";
            }
        }
    }

    /// <summary>
    /// Immutable event data pairing a request id with its result string.
    /// </summary>
    public class RequestCompleted : EventArgs
    {
        private readonly int _requestId;
        private readonly string _result;

        public RequestCompleted(int requestId, string result)
        {
            _requestId = requestId;
            _result = result;
        }

        public int RequestId
        {
            get
            {
                return _requestId;
            }
        }

        public string Result
        {
            get
            {
                return _result;
            }
        }
    }
}
