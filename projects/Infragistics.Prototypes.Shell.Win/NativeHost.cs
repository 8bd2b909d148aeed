/*
 * Main window of the shell. It starts a CEF helper process, hosts an embedded browser pointed at a
 * local HTTP resource server, and hands a NativeInterface to the page script, which calls back
 * into the public methods here for previews, help windows, file opening, pasted images and
 * closing. Window placement is saved to a settings file on every move or resize after load, and
 * restored on load. Closing is negotiated with the hosted app through _forceClose and _isClosing,
 * so unsaved changes can cancel it. Servers, the preview runner and the CEF process are released
 * in OnFormClosed.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Infragistics.Prototypes.CEF;
using Infragistics.Prototypes.Shell.Win.Help;
using Infragistics.Prototypes.Shell.Win.Preview;
using Infragistics.Prototypes.Shell.Win.Server;
using Infragistics.UX.Logging;

namespace Infragistics.Prototypes.Shell.Win
{
    public class NativeHost : Form
    {
        /// <summary>
        /// Executable started as the CEF render process, resolved next to the entry assembly in
        /// LaunchCefProcess.
        /// </summary>
        private const string PlayerRenderProcess = "Indigo Studio Preview.exe";
        private const string PlayerResourcesAssemblyFile = "Infragistics.Prototypes.Player.Html.dll";
        /// <summary>
        /// Passed as the CEF debugging port only when the configured log level enables Debug;
        /// otherwise 0 is passed.
        /// </summary>
        private const int CefDebugPort = 21337;

        private static readonly ILog _Log = LogFactory.GetLogger(typeof(NativeHost));
        /// <summary>
        /// While this is false, OpenHelpWindow always builds a HelpWindow rather than a
        /// HelpCefWindow.
        /// </summary>
        private static readonly bool _UseCefHelp = false;

        /// <summary>
        /// Path given on the command line; it is opened only once the hosted app reports it has
        /// loaded.
        /// </summary>
        private readonly string _fileToOpenOnStartup;
        private readonly PreviewRunner _previewRunner;
        private readonly ExtendedWebBrowser _browser;
        private readonly SilverlightInterface _toSilverlight;
        private readonly IServerHttp _resourceServer;
        private readonly IServerHttp _thumbsServer;
        private readonly SettingsFile _settingsFile;
        private readonly Settings _settings;
        private Form _helpWindow;
        /// <summary>
        /// Set only by ForceClose; it makes OnNativeHostClosing let the close through without
        /// asking about unsaved changes.
        /// </summary>
        private bool _forceClose;
        /// <summary>
        /// True from the first close request until TryClose, CancelClose or ForceClose resets it.
        /// While it is set, further close requests are cancelled without asking again.
        /// </summary>
        private bool _isClosing;
        /// <summary>
        /// Guards WriteWindowSettings until OnLoad has finished restoring the saved placement.
        /// </summary>
        private bool _loaded;

        /// <summary>
        /// Settings are read first because the resource server's port comes from them, and the
        /// resource server must exist before the thumbnail server, whose URI derives from it. If
        /// any step throws, the error is logged and the CEF process is shut down, leaving the later
        /// readonly fields null; OnFormClosed checks each one for null.
        /// </summary>
        public NativeHost(string startupParam = null)
        {
            try
            {
                _Log.Info("Initializing native host");
                _settingsFile = new SettingsFile(AppConfig.SettingsFile);
                _settings = _settingsFile.Read();
                LaunchCefProcess();
                if (startupParam != null)
                {
                    _fileToOpenOnStartup = startupParam;
                }
                _browser = CreateBrowser();
                var nativeInterface = new NativeInterface(this);
                _toSilverlight = new SilverlightInterface(this, nativeInterface);
                _resourceServer = ResourceServerHttp.Create(_settings.HostServerPort);
                _thumbsServer = ThumbnailServerHttp.Create(new Uri(_resourceServer.RootUri, "/thumbs/"), _toSilverlight, GetHtmlResourcesFileName());
                _browser.ObjectForScripting = nativeInterface;
                _browser.Url = _resourceServer.RootUri;
                _previewRunner = PreviewRunner.CreateRunner(_toSilverlight, this);
                InitForm();
            }
            catch (Exception ex)
            {
                _Log.Error(ex, "Native host initialization failed");
                ShutdownCefProces();
            }
        }

        public ExtendedWebBrowser WebBrowser
        {
            get
            {
                return _browser;
            }
        }

        public string ResolveApplicationFolder()
        {
            DirectoryInfo directory = new FileInfo(Assembly.GetEntryAssembly().Location).Directory;
            if (directory == null)
            {
                return string.Empty;
            }
            return directory.FullName;
        }

        public string GetHtmlResourcesFileName()
        {
            // Full path of the player resources assembly beside the executable; with an empty
            // folder this is just the file name.
            return Path.Combine(ResolveApplicationFolder(), PlayerResourcesAssemblyFile);
        }

        /// <summary>
        /// Called through NativeInterface.ApplicationLoaded once the hosted app is up. The resource
        /// server that served the startup page is disposed, then the startup file, if any, is
        /// opened before the guest is notified.
        /// </summary>
        public void SilverlightAppLoaded()
        {
            _Log.Info("Indigo Silverlight guest loaded");
            _resourceServer.Dispose();
            _toSilverlight.NotifyHelpWindowClosing();
            if (!string.IsNullOrEmpty(_fileToOpenOnStartup))
            {
                OpenFile(_fileToOpenOnStartup);
            }
            _toSilverlight.HostNotificationReceived();
        }

        public void ShowPreviewWindow(int contentWidth, int contentHeight, string title, string projectRootPath, string screen, string stateId)
        {
            bool alreadyOpen;
            IPreviewView previewView = _previewRunner.ShowPreviewWindow(contentWidth, contentHeight, title, projectRootPath, screen, stateId, out alreadyOpen);
            // Only a newly opened preview is positioned, 40 pixels below and 20 to the right of
            // the main window's corner. A host at Left 100, Top 50 puts it at Left 120, Top 90; an
            // already open preview keeps its place.
            if (!alreadyOpen)
            {
                previewView.Top = Top + 40;
                previewView.Left = Left + 20;
            }
        }

        public void CallOnPreview(string method, params string[] args)
        {
            _previewRunner.CallOnPreview(method, args);
        }

        public void ClosePreviewWindow()
        {
            _previewRunner.ClosePreviewWindow();
        }

        public void ShowHelpWindow(int left, int top, int width, int height, string title, string url)
        {
            // The field always tracks the latest window. Its Closing handler clears the field and
            // notifies the hosted app, so ActivateHelpWindow and CloseHelpWindow do nothing after
            // the user closes it.
            _helpWindow = OpenHelpWindow(left, top, width, height, title, url);
            _helpWindow.Closing += (sender, e) =>
            {
                _helpWindow = null;
                _toSilverlight.NotifyHelpWindowClosing();
            };
        }

        public void ActivateHelpWindow()
        {
            if (_helpWindow != null)
            {
                _helpWindow.Activate();
            }
        }

        public void CloseHelpWindow()
        {
            if (_helpWindow != null)
            {
                _helpWindow.Close();
            }
        }

        public void ForceClose()
        {
            _forceClose = true;
            _isClosing = false;
            Close();
        }

        public void TryClose()
        {
            // Clearing _isClosing lets Close run the full check again, so the hosted app is asked
            // about unsaved changes once more.
            _isClosing = false;
            Close();
        }

        public void CancelClose()
        {
            // Ends a pending close without closing, so the next close request asks about unsaved
            // changes again.
            _isClosing = false;
        }

        public void OpenFile(string file)
        {
            _toSilverlight.OpenFile(file);
        }

        public void PasteImage(Image image)
        {
            if (image == null)
                return;

            if (!Directory.Exists(AppConfig.ClipboardFolder))
            {
                Directory.CreateDirectory(AppConfig.ClipboardFolder);
            }
            // Each pasted image gets a unique name in the clipboard folder, which is created on
            // first use; the saved file's path is handed to the hosted app.
            string fileName = Path.Combine(AppConfig.ClipboardFolder, Guid.NewGuid().ToString() + ".jpg");
            image.Save(fileName, ImageFormat.Png);
            _toSilverlight.PasteImage(fileName);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // Any of these may be null when the constructor failed part way.
            if (_previewRunner != null)
            {
                _previewRunner.Dispose();
            }
            if (_thumbsServer != null)
            {
                _thumbsServer.Dispose();
            }
            if (_resourceServer != null)
            {
                _resourceServer.Dispose();
            }
            ShutdownCefProces();
            base.OnFormClosed(e);
        }

        protected override void OnLoad(EventArgs e)
        {
            if (!Directory.Exists(AppConfig.UpdateFolder))
            {
                Directory.CreateDirectory(AppConfig.UpdateFolder);
            }
            if (!Directory.Exists(AppConfig.LogFolder))
            {
                Directory.CreateDirectory(AppConfig.LogFolder);
            }
            RestoreWindowSettings();
            // Restoring moves and resizes the form, which raises OnMove and OnSizeChanged. _loaded
            // is set only afterwards, so those calls don't write the half-restored placement back.
            _loaded = true;
            base.OnLoad(e);
        }

        protected override void OnMove(EventArgs e)
        {
            WriteWindowSettings();
            base.OnMove(e);
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            WriteWindowSettings();
            base.OnSizeChanged(e);
        }

        private static void LaunchCefProcess()
        {
            // Uses the CodeBase URI's local path. A null directory falls back to the bare process
            // file name.
            string applicationFolder = Path.GetDirectoryName(new Uri(Assembly.GetEntryAssembly().CodeBase).LocalPath);
            CefProcess.Start(
                AppConfig.CefLogFile,
                Path.Combine(applicationFolder ?? string.Empty, PlayerRenderProcess),
                AppConfig.LogLevel.Enables(LogLevel.Debug) ? CefDebugPort : 0,
                false);
        }

        private static void ShutdownCefProces()
        {
            CefProcess.Shutdown();
        }

        private Form OpenHelpWindow(int left, int top, int width, int height, string title, string url)
        {
            if (_UseCefHelp)
            {
                var cefWindow = new HelpCefWindow(_toSilverlight)
                {
                    Left = left,
                    Top = top,
                    Height = height,
                    Width = width,
                    Text = title,
                    Name = title
                };
                cefWindow.Show(url);
                return cefWindow;
            }

            var helpWindow = new HelpWindow(_toSilverlight)
            {
                Left = left,
                Top = top,
                Height = height,
                Width = width,
                Text = title,
                Name = title
            };
            helpWindow.Show(url);
            return helpWindow;
        }

        private void WriteWindowSettings()
        {
            // Nothing is stored before load or while minimized, so the last normal or maximized
            // placement survives minimizing. Location and Size are stored as they are even when
            // maximized, and a failed store is only logged.
            if (!_loaded || WindowState == FormWindowState.Minimized)
            {
                return;
            }
            try
            {
                _settings.ScreenLocation = Location;
                _settings.ScreenSize = Size;
                _settings.ScreenMaximized = WindowState == FormWindowState.Maximized;
                _settingsFile.Store(_settings);
            }
            catch (Exception ex)
            {
                _Log.Warn(ex, "Unable to store windows settings");
            }
        }

        private void RestoreWindowSettings()
        {
            try
            {
                Location = _settings.ScreenLocation;
                // An empty stored size keeps the form's current size.
                if (!_settings.ScreenSize.IsEmpty)
                {
                    Size = _settings.ScreenSize;
                }
                if (_settings.ScreenMaximized)
                {
                    WindowState = FormWindowState.Maximized;
                }
                // A placement that doesn't fit wholly inside one screen's working area, such as a
                // window left on a disconnected monitor, falls back to position (0, 0), maximized.
                // Any exception while restoring does the same.
                if (!IsOnScreen(this))
                {
                    ResotreWindowDefaultPosition();
                }
            }
            catch (Exception ex)
            {
                _Log.Warn(ex, "Unable to restore windows settings, using default settings");
                ResotreWindowDefaultPosition();
            }
        }

        private void ResotreWindowDefaultPosition()
        {
            Location = new Point(0, 0);
            WindowState = FormWindowState.Maximized;
        }

        private bool IsOnScreen(Form form)
        {
            // Returns true only when the whole form rectangle lies inside a single screen's
            // working area. A window straddling two monitors, or overlapping the taskbar, counts
            // as off-screen.
            foreach (Screen screen in Screen.AllScreens)
            {
                var formRectangle = new Rectangle(form.Left, form.Top, form.Width, form.Height);
                if (screen.WorkingArea.Contains(formRectangle))
                {
                    return true;
                }
            }
            return false;
        }

        private void InitForm()
        {
            _Log.Debug("Setting window properties");
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(_browser);
            Name = "Indigo Studio";
            Text = "Indigo Studio";
            Icon = new System.Drawing.Icon(ResourceHelper.Icon);
            Closing += OnNativeHostClosing;
        }

        /// <summary>
        /// A forced close always proceeds, and a repeat request while one is pending is cancelled.
        /// Otherwise the request becomes pending and is cancelled exactly when the hosted app
        /// reports unsaved changes. Example: the user clicks close with unsaved work; the close is
        /// cancelled and _isClosing stays true, so further clicks are cancelled silently until the
        /// app calls TryClose, CancelClose or ForceClose.
        /// </summary>
        private void OnNativeHostClosing(object sender, CancelEventArgs args)
        {
            _Log.Info("Native host closing");
            if (_forceClose)
            {
                args.Cancel = false;
                return;
            }
            if (_isClosing)
            {
                args.Cancel = true;
                return;
            }
            _isClosing = true;
            bool hasUnsavedChanges = _toSilverlight.HasUnsavedChanges();
            if (hasUnsavedChanges)
            {
                _Log.Info("Close canceled, pending unsaved changes.");
            }
            args.Cancel = hasUnsavedChanges;
        }

        private ExtendedWebBrowser CreateBrowser()
        {
            _Log.Debug("Setting browser properties");
            return new ExtendedWebBrowser(this)
            {
                Dock = DockStyle.Fill,
                Location = new Point(0, 0),
                MinimumSize = new Size(20, 20),
                TabIndex = 0
            };
        }

        /// <summary>
        /// STAThread is required for Windows Forms and the browser's COM interop.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            try
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                // GetCommandLineArgs puts the executable path at index 0, so index 1, when
                // present, is taken as the file to open. The full array is still passed to Run.
                string[] args = Environment.GetCommandLineArgs();
                var controller = new SingleInstanceController(args.Length > 1 ? args[1] : null);
                controller.Run(args);
            }
            catch (Exception ex)
            {
                _Log.Error(ex, "Main initialization failed");
                Console.Error.WriteLine("Main initialization failed: {0}", ex);
            }
        }
    }
}
