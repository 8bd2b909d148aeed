/*
 * Connects a CEF browser to the WinForms host by turning named messages from page content and
 * base-class lifecycle callbacks into .NET events. OnMessageReceived parses each message's
 * arguments and posts the real work to the CEF UI thread with DelegateTask, so the resize, close
 * and host-invoke handlers run there, not on the calling thread. The created, closing and title
 * callbacks are re-raised as events that CefWebBrowser subscribes to. Link and form navigation is
 * blocked and popups are always cancelled. Popup targets using http, https or mailto are handed to
 * the operating system on the UI thread instead.
 */
using System;
using Infragistics.Prototypes.Shell.Win.NativeDialogs;
using Xilium.CefGlue;
using System.Diagnostics;
using System.Windows.Forms;
using Infragistics.Prototypes.CEF;

namespace Infragistics.Prototypes.Shell.Win.Browser
{
    public class BrowserCefClient : CefBaseClient
    {
        /// <summary>
        /// Message names sent by the page; they are matched exactly and case-sensitively with ==.
        /// </summary>
        const string ResizeMessage = "resize";
        const string CloseMessage = "close";
        const string HostInvokeMessage = "hostInvoke";

        /// <summary>
        /// Receives the page's hostInvoke calls on the CEF UI thread.
        /// </summary>
        private readonly SilverlightInterface _toSilverlight;
        private readonly ContextMenuHandler _contextMenuHandler;

        public BrowserCefClient(SilverlightInterface toSilverlight, IPageResourceLocator resourceLocator)
            : base(resourceLocator)
        {
            _toSilverlight = toSilverlight;
            _contextMenuHandler = new ContextMenuHandler();
        }

        /// <summary>
        /// Event raised after the browser has been created.
        /// </summary>
        public event EventHandler<EventArgs> AfterCreated;
        /// <summary>
        /// Event raised when the CefWebBrowser can no longer be used. (needs restart)
        /// </summary>
        public event EventHandler<EventArgs> BeforeClose;
        /// <summary>
        /// Event raised when the window CefWebBrowser and its window shell should be closed
        /// </summary>
        public event EventHandler<EventArgs> CloseRequested;
        /// <summary>
        /// Event raised when the contents within CefWebBrowser have resized themselves and the
        /// CefWebBrowser renderer should also resize
        /// </summary>
        public event EventHandler<RenderContentResizedEventArgs> RenderContentResized;
        /// <summary>
        /// Event raised when the title of the browser/window should be changed
        /// </summary>
        public event EventHandler<TitleChangedEventArgs> TitleChanged;

        /// <summary>
        /// Changes only the size of the native browser window: NoMove and NoZOrder keep its
        /// position and stacking. The call is skipped while BrowserWindowHandle is still zero,
        /// before the browser window exists.
        /// </summary>
        public void ResizeWindow(int width, int height)
        {
            if (BrowserWindowHandle != IntPtr.Zero)
            {
                NativeMethods.SetWindowPos(BrowserWindowHandle, IntPtr.Zero, 0, 0, width, height,
                        NativeMethods.SetWindowPosFlags.NoMove | NativeMethods.SetWindowPosFlags.NoZOrder);
            }
        }
        protected override CefContextMenuHandler GetContextMenuHandler()
        {
            return _contextMenuHandler;
        }
        /// <summary>
        /// Returns true for the three recognised method names and false for any other name.
        /// </summary>
        protected override bool OnMessageReceived(CefBrowser browser, string method, string[] arguments)
        {
            // Needs exactly two arguments; for example ["800","600"] raises
            // RenderContentResized(800, 600) on the UI thread. int.Parse runs here, so text that
            // is not a number throws before anything is posted.
            if (method == ResizeMessage && arguments.Length == 2)
            {
                int width = int.Parse(arguments[0]);
                int height = int.Parse(arguments[1]);
                CefRuntime.PostTask(CefThreadId.UI, new DelegateTask(() =>
                {
                    NotifyRenderContentResized(width, height);
                }));
                return true;
            }
            // Arguments are ignored; only the name matters.
            if (method == CloseMessage)
            {
                CefRuntime.PostTask(CefThreadId.UI, new DelegateTask(() =>
                {
                    NotifyCloseRequested();
                }));
                return true;
            }
            // The first two arguments are passed to HostInvoke inside the posted task; any further
            // ones are ignored.
            if (method == HostInvokeMessage)
            {
                CefRuntime.PostTask(CefThreadId.UI, new DelegateTask(() =>
                {
                    _toSilverlight.HostInvoke(arguments[0], arguments[1]);
                }));
                return true;
            }

            return false;
        }

        protected override void OnAfterCreated()
        {
            if (AfterCreated != null)
            {
                AfterCreated(this, EventArgs.Empty);
            }
        }

        protected override void OnBeforeClose()
        {
            if (BeforeClose != null)
            {
                BeforeClose(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// In CEF a true result cancels the navigation, so link clicks and form submissions are
        /// stopped while other transition types, such as the explicit load of the start page, go
        /// ahead.
        /// </summary>
        protected override bool OnBeforeBrowse(CefBrowser browser, CefFrame frame, CefRequest request, bool isRedirect)
        {
            // We don't want to navigate anywhere other than the initial page
            return request.TransitionType == CefTransitionType.Link ||
                request.TransitionType == CefTransitionType.FormSubmit;
        }

        /// <summary>
        /// Only an absolute http, https or mailto target is opened, through OpenUrlTask on the UI
        /// thread; a relative, file or other URL is dropped without notice.
        /// </summary>
        protected override bool OnBeforePopup(CefFrame frame, string targetUrl, string targetFrameName, CefPopupFeatures popupFeatures, CefWindowInfo windowInfo, ref CefClient client, CefBrowserSettings settings, ref bool noJavascriptAccess)
        {
            Uri targetUri;
            if (!string.IsNullOrEmpty(targetUrl) && TryGetExternalUri(targetUrl, out targetUri))
            {
                CefRuntime.PostTask(CefThreadId.UI, new OpenUrlTask(targetUri.AbsoluteUri));
            }

            // Always cancel new popup windows
            return true;
        }

        protected override void OnTitleChanged(string title)
        {
            if (TitleChanged != null)
            {
                TitleChanged(this, new TitleChangedEventArgs(title));
            }
        }

        private static bool TryGetExternalUri(string url, out Uri uri)
        {
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri))
            {
                return false;
            }
            return uri.Scheme == Uri.UriSchemeHttp ||
                uri.Scheme == Uri.UriSchemeHttps ||
                uri.Scheme == Uri.UriSchemeMailto;
        }

        /// <summary>
        /// Runs on the CEF UI thread because it is only called from tasks posted there.
        /// </summary>
        private void NotifyCloseRequested()
        {
            if (CloseRequested != null)
            {
                CloseRequested(this, EventArgs.Empty);
            }
        }
        private void NotifyRenderContentResized(int width, int height)
        {
            if (RenderContentResized != null)
            {
                RenderContentResized(this, new RenderContentResizedEventArgs(width, height));
            }
        }

        /// <summary>
        /// Removes every item before the menu is shown, which leaves CEF nothing to display, so
        /// page content never gets a context menu.
        /// </summary>
        class ContextMenuHandler : CefContextMenuHandler
        {
            protected override void OnBeforeContextMenu(CefBrowser browser, CefFrame frame, CefContextMenuParams state, CefMenuModel model)
            {
                model.Clear();
                base.OnBeforeContextMenu(browser, frame, state, model);
            }
        }
        /// <summary>
        /// Opens a URL outside the browser. Process.Start with a URL string hands it to the
        /// system's handler for that scheme, such as the default browser or mail client.
        /// </summary>
        class OpenUrlTask : CefTask
        {

            private readonly string _target;

            public OpenUrlTask(string target)
            {
                _target = target;
            }

            protected override void Execute()
            {
                try
                {
                    // The wait cursor covers the launch; finally clears it whether Process.Start
                    // succeeds or throws.
                    Application.UseWaitCursor = true;
                    Process.Start(_target);
                }
                catch
                {
                    // Ignore any errors, e.g. due to an invalid URL.
                }
                finally
                {
                    Application.UseWaitCursor = false;
                }
            }
        }
    }
}
