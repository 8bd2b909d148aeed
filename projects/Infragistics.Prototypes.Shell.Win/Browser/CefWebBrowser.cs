/*
 * Hosts a CEF browser as a native child window inside a WinForms control and relays its events to
 * UI code. The constructor only creates the BrowserCefClient. The browser itself is created once,
 * when the control first gets a window handle, so StartPage must be set before that; RootPath is
 * forwarded to the client whenever it changes. Size flows both ways: control resizes are pushed to
 * the browser window, and content-size reports from the page resize the control. Close and title
 * events are marshalled onto the control's thread with BeginInvoke before they are raised.
 */
using System;
using System.Windows.Forms;
using Xilium.CefGlue;
using System.IO;
using Infragistics.Prototypes.CEF;

namespace Infragistics.Prototypes.Shell.Win.Browser
{
    public class CefWebBrowser : Control
    {
        /// <summary>
        /// Comes from CreateClient, which derived controls can override to supply their own
        /// BrowserCefClient subclass.
        /// </summary>
        readonly BrowserCefClient _client;
        /// <summary>
        /// Set once the browser has been requested, so a recreated window handle does not create a
        /// second browser.
        /// </summary>
        bool _clientLoaded;
        /// <summary>
        /// Set at the start of Dispose; the handle, resize and after-created paths check it so a
        /// disposed control neither creates nor resizes a browser.
        /// </summary>
        bool _disposed;
        string _rootPath;

        public CefWebBrowser(SilverlightInterface toSilverlight, IPageResourceLocator resourceLocator)
        {
            SetStyle(ControlStyles.ContainerControl |
                      ControlStyles.Opaque |
                      ControlStyles.ResizeRedraw |
                      ControlStyles.FixedWidth |
                      ControlStyles.FixedHeight |
                      ControlStyles.StandardClick |
                      ControlStyles.UserMouse |
                      ControlStyles.SupportsTransparentBackColor |
                      ControlStyles.StandardDoubleClick |
                      ControlStyles.CacheText |
                      ControlStyles.EnableNotifyMessage |
                      ControlStyles.DoubleBuffer |
                      ControlStyles.OptimizedDoubleBuffer |
                      ControlStyles.UseTextForAccessibility, false);

            SetStyle(ControlStyles.UserPaint |
                      ControlStyles.Selectable |
                      ControlStyles.AllPaintingInWmPaint, true);

            _client = CreateClient(toSilverlight, resourceLocator);
        }

        public string StartPage
        {
            get;
            set;
        }
        /// <summary>
        /// The setter forwards the value straight away, so a change made after the browser exists
        /// still reaches the client; OnHandleCreated copies it again before creation.
        /// </summary>
        public string RootPath
        {
            get
            {
                return _rootPath;
            }
            set
            {
                _rootPath = value;
                if (_client != null)
                {
                    _client.RootPath = _rootPath;
                }
            }
        }

        public event EventHandler<EventArgs> CloseRequested;
        public event EventHandler<TitleChangedEventArgs> TitleChanged;

        /// <summary>
        /// Passes straight through to the client.
        /// </summary>
        public void BrowserInvoke(string method, params object[] args)
        {
            _client.BrowserInvoke(method, args);
        }

        protected BrowserCefClient GetClient()
        {
            return _client;
        }

        protected virtual BrowserCefClient CreateClient(SilverlightInterface toSilverlight, IPageResourceLocator resourceLocator)
        {
            return new BrowserCefClient(toSilverlight, resourceLocator);
        }

        #region Overrides

        /// <summary>
        /// Every handler attached in OnHandleCreated is detached before DisposeBrowser, so these
        /// methods are no longer called from client events.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            _disposed = true;

            if(_client != null)
            {
                _client.AfterCreated -= OnAfterCreated;
                _client.RenderContentResized -= OnRenderContentResized;
                _client.CloseRequested -= OnCloseRequested;
                _client.TitleChanged -= OnTitleChanged;
                _client.Terminated -= OnTerminated;
                _client.DisposeBrowser();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Runs once per handle; creating the browser requires Handle, which is why this is done
        /// here rather than in the constructor.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);

            if (_disposed)
            {
                return;
            }

            if (_clientLoaded)
            {
                return;
            }

            CefWindowInfo windowInfo = CefWindowInfo.Create();
            // The browser window is a child of this control at 0,0, sized to the control's current
            // size.
            windowInfo.SetAsChild(Handle, new CefRectangle() { X = 0, Y = 0, Width = Width, Height = Height });
            windowInfo.Name = "Browser";
            
            CefBrowserSettings settings = new CefBrowserSettings
            {
                JavaScript = CefState.Enabled,
                ImageLoading = CefState.Enabled,
                RemoteFonts = CefState.Enabled,
                WebSecurity = CefState.Disabled,
                Plugins = CefState.Enabled
            };

            // Handlers are attached and _clientLoaded is set before CreateBrowser so the
            // AfterCreated callback is not missed. StartPage is read only here, so changing it
            // later does not affect this browser.
            _client.RootPath = _rootPath;
            _client.AfterCreated += OnAfterCreated;
            _client.RenderContentResized += OnRenderContentResized;
            _client.CloseRequested += OnCloseRequested;
            _client.TitleChanged += OnTitleChanged;
            _client.Terminated += OnTerminated;
            _clientLoaded = true;

            CefBrowserHost.CreateBrowser(windowInfo, _client, settings, StartPage);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            if (_disposed)
            {
                return;
            }

            UpdateSize();
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// The browser window now exists, so its size can be synced to the control for the first
        /// time.
        /// </summary>
        void OnAfterCreated(object sender, EventArgs e)
        {
            if (_disposed)
            {
                return;
            }

            UpdateSize();
        }

        /// <summary>
        /// Skipped when the control is not on a Form or the form is minimized, so the browser keeps
        /// its last size until the form is restored.
        /// </summary>
        void UpdateSize()
        {
            if (_client == null)
            {
                return;
            }

            Form form = this.TopLevelControl as Form;
            if (form != null && form.WindowState != FormWindowState.Minimized)
            {
                _client.ResizeWindow(Width, Height);
            }
        }

        /// <summary>
        /// Reports arrive on the CEF UI thread, so BeginInvoke moves the update to the control's
        /// thread. Setting Width and Height raises OnResize, which resizes the browser window, and
        /// the Resize event the hosting window listens to. For example, content reporting 1024x768
        /// makes the control 1024x768.
        /// </summary>
        void OnRenderContentResized(object sender, RenderContentResizedEventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action(() =>
                {
                    Width = e.Width;
                    Height = e.Height;
                }));
            }
            else
            {
                Width = e.Width;
                Height = e.Height;
            }
        }

        /// <summary>
        /// Termination is treated the same as a close request from the page.
        /// </summary>
        private void OnTerminated(object sender, EventArgs e)
        {
            // if we cant use the browser, then we're finished
            NotifyCloseRequested();
        }

        void OnCloseRequested(object sender, EventArgs e)
        {
            NotifyCloseRequested();
        }

        void OnTitleChanged(object sender, TitleChangedEventArgs e)
        {
            NotifyTitleChanged(e.Title);
        }

        /// <summary>
        /// Always uses BeginInvoke, even on the control's own thread, so the event is raised later
        /// from the message loop; this needs the control's handle to exist.
        /// </summary>
        void NotifyTitleChanged(string title)
        {
            BeginInvoke(new Action(() =>
            {
                if (TitleChanged != null)
                {
                    TitleChanged(this, new TitleChangedEventArgs(title));
                }
            }));
        }

        void NotifyCloseRequested()
        {
            BeginInvoke(new Action(() =>
            {
                if (CloseRequested != null)
                {
                    CloseRequested(this, EventArgs.Empty);
                }
            }));
        }

        #endregion
    }
}
