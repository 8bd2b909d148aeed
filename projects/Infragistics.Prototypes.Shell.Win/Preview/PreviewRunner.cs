/*
 * Keeps at most one preview browser window. ShowPreviewWindow creates it on first use, sizes,
 * titles, shows and activates it, then invokes the player's run function with the escaped project
 * root and screen. When the window's form closes, the handler clears the field, so the next call
 * builds a fresh window. The window's resource locator serves player pages from an assembly loaded
 * from the file the native host names, and screen documents through the Silverlight interface.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Infragistics.Prototypes.CEF;
using Infragistics.Prototypes.Shell.Win.Browser;

namespace Infragistics.Prototypes.Shell.Win.Preview
{
    /// <summary>
    /// Plays a prototype screen in a browser window of its own. One preview window is open at a
    /// time; showing another screen reuses it. The player page and its scripts come from the
    /// player resources assembly, the screens from the guest application.
    /// </summary>
    public sealed class PreviewRunner : IDisposable
    {
        private const string PlayerResourcesBasePath = "Infragistics.Prototypes.Player.Html";
        /// <summary>
        /// The start page lies under PageResourceLocator.RootUrl, so the window's resource locator
        /// serves it.
        /// </summary>
        private const string StartPageUrl = PageResourceLocator.RootUrl + "prototype.html";
        private const string BrowserInvokeRun = "run";

        private readonly SilverlightInterface _toSilverlight;
        private readonly NativeHost _nativeHost;
        private PreviewWindow _window;

        private PreviewRunner(SilverlightInterface toSilverlight, NativeHost nativeHost)
        {
            _toSilverlight = toSilverlight;
            _nativeHost = nativeHost;
        }

        public static PreviewRunner CreateRunner(SilverlightInterface toSilverlight, Form owner)
        {
            // owner must be a NativeHost; the cast throws InvalidCastException for any other Form.
            return new PreviewRunner(toSilverlight, (NativeHost)owner);
        }

        public IPreviewView ShowPreviewWindow(int contentWidth, int contentHeight, string title, string projectRootPath, string screen, string stateId, out bool alreadyOpen)
        {
            // alreadyOpen tells the caller whether the existing window was reused, and is set
            // before any state changes.
            alreadyOpen = _window != null;
            if (!alreadyOpen)
            {
                _window = new PreviewWindow(_toSilverlight, CreateResourceLocator()) { StartPage = StartPageUrl };
                // Clearing the field on close means CallOnPreview, ClosePreviewWindow and Dispose
                // never touch a closed form, and the next show builds a new one.
                _window.FormClosed += (sender, e) => _window = null;
            }
            _window.Text = title;
            _window.RootPath = projectRootPath;
            // Each dimension is raised to the browser window's minimum when the content is
            // smaller, so a tiny screen never yields an unusably small window.
            _window.ClientSize = new Size(Math.Max(contentWidth, CefWebBrowserWindow.MinimumWidth), Math.Max(contentHeight, CefWebBrowserWindow.MinimumHeight));
            _window.Show();
            _window.Activate();
            // The paths are escaped segment by segment; stateId is passed unchanged.
            _window.BrowserInvoke(BrowserInvokeRun, EscapePath(projectRootPath), EscapePath(screen), stateId);
            return _window;
        }

        public void CallOnPreview(string method, params string[] args)
        {
            if (_window != null)
            {
                // Calls made while no window is open are dropped.
                _window.BrowserInvoke(method, args);
            }
        }

        public void ClosePreviewWindow()
        {
            if (_window != null)
            {
                // Close raises FormClosed, whose handler clears _window.
                _window.Close();
            }
        }

        public void Dispose()
        {
            if (_window != null)
            {
                // Dispose releases the window directly and clears the field itself, without
                // relying on the close handler.
                _window.Dispose();
                _window = null;
            }
        }

        private IPageResourceLocator CreateResourceLocator()
        {
            // Assembly.LoadFile reads the file from the path given by the native host each time a
            // window is created.
            var playerResources = new AssemblyResourceLocator(PlayerResourcesBasePath, Assembly.LoadFile(_nativeHost.GetHtmlResourcesFileName()));
            // SynchronizationContext.Current is captured on the calling thread, normally the UI
            // thread that shows the window.
            var locator = new PageResourceLocator(new SilverlightDocumentLocator(_toSilverlight), playerResources, SynchronizationContext.Current);
            locator.RegisterIndigoDocumentExtension(".screen", ".screenpart");
            return locator;
        }

        private static string EscapePath(string path)
        {
            // Backslashes become slashes, each segment is escaped and the slashes are kept. For
            // example, "a\b c/d.screen" becomes "a/b%20c/d.screen", and null becomes an empty
            // string.
            return string.Join("/", (path ?? string.Empty).Replace('\\', '/').Split('/').Select(Uri.EscapeDataString));
        }

        private sealed class PreviewWindow : CefWebBrowserWindow, IPreviewView
        {
            public PreviewWindow(SilverlightInterface toSilverlight, IPageResourceLocator resourceLocator)
                : base(toSilverlight, resourceLocator)
            {
                // Manual start position makes the form use its Location instead of a system-chosen
                // placement.
                StartPosition = FormStartPosition.Manual;
            }
        }
    }
}
