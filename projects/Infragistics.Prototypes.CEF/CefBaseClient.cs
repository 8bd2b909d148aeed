/*
 * Hosts a CEF browser and bridges calls between .NET and the page's JavaScript. The constructor
 * builds nested handlers once, and the Get*Handler overrides hand them to CEF; they forward load,
 * lifespan, display and request callbacks back to this client. Outgoing calls pass through
 * BrowserInvoke into a locked FIFO queue. The queue drains only after a load has ended and the
 * page has sent the browserInvokeLoaded message, and each drained call becomes a
 * window.browserInvoke script posted to the CEF UI thread. Incoming renderer messages prefixed
 * with "javascript:" are unpacked and passed to OnMessageReceived, and DisposeBrowser tears down
 * the browser and resets the queue and both readiness flags.
 */
using Infragistics.UX.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Xilium.CefGlue;

namespace Infragistics.Prototypes.CEF
{
    public class CefBaseClient : CefClient
    {
        /// <summary>
        /// Static logger, also used by the nested script task and display handler.
        /// </summary>
        private static readonly ILog _Log = LogFactory.GetLogger(typeof(CefBaseClient));

        #region Members
        /// <summary>
        /// Method name the page sends once its browserInvoke script is ready;
        /// OnProcessMessageReceived consumes it itself instead of passing it to OnMessageReceived.
        /// </summary>
        public const string BrowserInvokeLoadedMessage = "browserInvokeLoaded";
        /// <summary>
        /// Renderer messages whose name lacks this prefix are ignored; the text after the prefix is
        /// the method name.
        /// </summary>
        public const string JavascriptInvokePrefix = "javascript:";
        /// <summary>
        /// When the stripped name equals this, the first message argument holds the real method
        /// name and the remaining arguments are its parameters.
        /// </summary>
        public const string SendMessageMethod = "send_message";
        /// <summary>
        /// Name of the global window function that every queued call invokes.
        /// </summary>
        private const string BrowserInvokeInterface = "browserInvoke";

        /// <summary>
        /// Each handler holds a back reference to this client, and CEF gets the same instance every
        /// time it asks.
        /// </summary>
        private readonly LoadHandler _loadHandler;
        private readonly DisplayHandler _displayHandler;
        private readonly LifeSpanHandler _lifeSpanHandler;
        /// <summary>
        /// Built as BaseRequestHandler so that navigation checks and render-process termination
        /// reach this client.
        /// </summary>
        private readonly RequestHandler _requestHandler;

        // Calls to Javascript need to be delayed until the browser invoke script has finished loading.
        private readonly Queue<PendingBrowserInvoke> _pendingBrowserInvoke;

        // calls to Javascript should only be allowed when both the document and the browser invoke script have been loaded
        private bool _documentReady;
        /// <summary>
        /// Set from a separate task in OnBrowserInvokeLoaded and cleared only by DisposeBrowser, so
        /// starting a new page load does not reset it.
        /// </summary>
        private bool _browserInvokeLoaded = false;
        #endregion // Members

        #region Constructors
        public CefBaseClient(IPageResourceLocator resourceLocator)
        {
            _loadHandler = new LoadHandler(this);
            _lifeSpanHandler = new LifeSpanHandler(this);
            _displayHandler = new DisplayHandler(this);
            _requestHandler = new BaseRequestHandler(this, resourceLocator);
            this._pendingBrowserInvoke = new Queue<PendingBrowserInvoke>();
        }
        #endregion // Constructors

        #region Accessors
        /// <summary>
        /// Passes straight through to the request handler, which owns the value.
        /// </summary>
        public string RootPath { get { return _requestHandler.RootPath; } set { _requestHandler.RootPath = value; } }
        #endregion // Accessors

        #region Events
        /// <summary>
        /// Raised synchronously on the thread of the CEF callback that triggers them.
        /// </summary>
        public event EventHandler<EventArgs> LoadStarted;
        public event EventHandler<EventArgs> LoadEnded;
        public event EventHandler<EventArgs> Terminated;
        #endregion // Events

        #region Accessors
        /// <summary>
        /// Both flags must be true; FlushBrowserInvokes reads this under the queue lock before it
        /// dequeues anything.
        /// </summary>
        public bool CanExecuteCall { get { return _browserInvokeLoaded && _documentReady; } }
        
        /// <summary>
        /// Set in NotifyAfterCreated and set to null by DisposeBrowser and OnBeforeClose;
        /// ExecuteJavaScriptTask reads it when the task runs, not when it is posted.
        /// </summary>
        protected CefBrowser Browser { get; private set; }
        
        protected IntPtr BrowserWindowHandle { get; private set; }
        #endregion // Accessors

        #region Functions 
        /// <summary>
        /// Every argument is converted before anything is queued, so an unsupported type throws
        /// ArgumentException and the call is never queued. For example, BrowserInvoke("select", 3,
        /// true) queues "select" with ["3", "true"]. The flush that follows runs the call at once
        /// when CanExecuteCall already holds.
        /// </summary>
        public void BrowserInvoke(string method, params object[] args)
        {
            var _args = new string[args.Length];
            for (int i = 0; i < args.Length; i++)
                _args[i] = GetBrowserInvokeArg(args[i]);

            this.QueueBrowserInvoke(method, _args);
        }

        /// <summary>
        /// Disposes the browser instance hosted by this client.
        /// </summary>
        public void DisposeBrowser()
        {
            // Browser is cleared before the host is closed, so any ExecuteJavaScriptTask still
            // pending on the UI thread finds null and skips.
            var localBrowser = this.Browser;
            if (localBrowser != null)
            {
                this.Browser = null;

                var browserHost = localBrowser.GetHost();
                browserHost.CloseBrowser(force: false);
                browserHost.Dispose();
                localBrowser.Dispose();
                this.BrowserWindowHandle = IntPtr.Zero;
            }
           
            // Queued calls are dropped rather than kept for a later browser. Both flags are reset,
            // so nothing flushes until a new load ends and the page signals again.
            lock (_pendingBrowserInvoke)
            {
                _pendingBrowserInvoke.Clear();
            }

            _documentReady = false;
            _browserInvokeLoaded = false;
        }
        #endregion // Functions

        #region Interfaces

        /// <summary>
        /// CEF requests its handlers through these overrides, and each returns the instance built
        /// in the constructor.
        /// </summary>
        protected override CefLoadHandler GetLoadHandler()
        {
            return _loadHandler;
        }

        protected override CefLifeSpanHandler GetLifeSpanHandler()
        {
            return _lifeSpanHandler;
        }

        protected override CefDisplayHandler GetDisplayHandler()
        {
            return _displayHandler;
        }

        protected override CefRequestHandler GetRequestHandler()
        {
            return _requestHandler;
        }

        /// <summary>
        /// Subclasses override this to handle page messages; its result is what
        /// OnProcessMessageReceived returns to CEF.
        /// </summary>
        protected virtual bool OnMessageReceived(CefBrowser browser, string method, string[] arguments)
        {
            // by default, messages are not handled
            return false;
        }

        protected virtual void OnAfterCreated()
        {
            // do nothing
        }

        protected virtual bool OnBeforePopup(CefFrame frame, string targetUrl, string targetFrameName, CefPopupFeatures popupFeatures, CefWindowInfo windowInfo, ref CefClient client, CefBrowserSettings settings, ref bool noJavascriptAccess)
        {
            // by default, popups are not allowed
            return false;
        }

        /// <summary>
        /// Reached from LifeSpanHandler when CEF closes the browser; an override that skips the
        /// base call leaves Browser set for any pending script tasks.
        /// </summary>
        protected virtual void OnBeforeClose()
        {
            this.Browser = null;   
        }

        /// <summary>
        /// Reached through BaseRequestHandler for every navigation, and its result goes back to CEF
        /// unchanged.
        /// </summary>
        protected virtual bool OnBeforeBrowse(CefBrowser browser, CefFrame frame, CefRequest request, bool isRedirect)
        {
            // by default, restrict navigation
            return false;
        }

        protected virtual void OnTitleChanged(string title)
        {
            // No-op
        }

        /// <summary>
        /// Unpacks a renderer message into a method name and string arguments. For example,
        /// "javascript:send_message" with arguments ["select", "a", "b"] gives method "select" and
        /// ["a", "b"]. "javascript:select" with ["a"] gives method "select" and ["a"]. Invalid or
        /// unprefixed messages return false.
        /// </summary>
        protected override bool OnProcessMessageReceived(CefBrowser browser, CefProcessId sourceProcess, CefProcessMessage message)
        {
            if (message.IsValid)
            {
                var messageName = message.Name;
                if (messageName.StartsWith(CefBaseClient.JavascriptInvokePrefix))
                {
                    // index of the first argument in the message
                    int diff = 0;
                    var method = messageName.Substring(CefBaseClient.JavascriptInvokePrefix.Length);

                    // Chromium lets you send any message name as long as the receiving handler understands it and unpacks it
                    // Thus, we will have a special SendMessageMethod to wrap other methods
                    if (method == CefBaseClient.SendMessageMethod)
                    {
                        method = message.Arguments.GetString(0);
                        // The first argument was the wrapped method name, so the argument copy
                        // starts after it.
                        diff = 1;
                    }

                    var arguments = new string[message.Arguments.Count - diff];
                    for (int i = 0; i < arguments.Length; ++i)
                    {
                        arguments[i] = message.Arguments.GetString(diff + i);
                    }

                    // The readiness signal is handled here and never reaches OnMessageReceived.
                    // The flush runs as a separate task, so this CEF callback returns without
                    // running queued calls, and false is returned for this message.
                    if (method == CefBaseClient.BrowserInvokeLoadedMessage)
                    {
                        System.Threading.Tasks.Task.Factory.StartNew(this.OnBrowserInvokeLoaded);
                    }
                    else
                    {
                        return this.OnMessageReceived(browser, method, arguments);
                    }
                }
            }

            return false;
        }
        #endregion // Interfaces

        #region Implementation
        /// <summary>
        /// Maps a value to the string passed to the page: null stays null, strings pass through,
        /// true becomes "true", and 42 or 42L becomes "42". Any other type, double included,
        /// throws.
        /// </summary>
        private static string GetBrowserInvokeArg(object o)
        {
            if (o == null) { return null; }
            string s = o as string;
            if (s != null) { return s; }
            if (o is bool) { return (bool)o ? "true" : "false"; }
            else if (o is int || o is long) { return o.ToString(); }

            throw new ArgumentException(String.Format("Browser invoke argument type '{0}' is not supported", o.GetType()));
        }

        /// <summary>
        /// If the document has not finished loading, CanExecuteCall is still false, and the calls
        /// stay queued until NotifyLoadEnded flushes them.
        /// </summary>
        private void OnBrowserInvokeLoaded()
        {
            _browserInvokeLoaded = true;
            this.FlushBrowserInvokes();
        }

        /// <summary>
        /// The item is enqueued under the lock, but the flush runs outside it, so script execution
        /// never holds the lock.
        /// </summary>
        private void QueueBrowserInvoke(string method, string[] args)
        {
            var item = new PendingBrowserInvoke(method, args);
            lock (this._pendingBrowserInvoke)
            {
                this._pendingBrowserInvoke.Enqueue(item);
            }

            this.FlushBrowserInvokes();
        }

        /// <summary>
        /// Dequeues one item at a time under the lock and executes it outside the lock, dequeuing
        /// in FIFO order. The None sentinel, returned when the gate is closed or the queue is
        /// empty, ends the loop. Several threads can flush at once, and each takes distinct items.
        /// </summary>
        private void FlushBrowserInvokes()
        {
            PendingBrowserInvoke item;
            do 
            { 
                lock (this._pendingBrowserInvoke)
                {
                    if (this.CanExecuteCall && this._pendingBrowserInvoke.Count > 0)
                    {
                        item = this._pendingBrowserInvoke.Dequeue();
                    }
                    else
                    {
                        item = PendingBrowserInvoke.None;
                    }
                }

                if (!item.IsNone)
                {
                    this.ExecuteBrowserInvoke(item.Method, item.Arguments);
                }
            }
            while (!item.IsNone);
        }
        
        /// <summary>
        /// Builds the script text. Each argument is escaped, then the arguments are joined by
        /// spaces. For method "select" with args ["a b", "c"] this gives
        /// window.browserInvoke("select", 'a%20b c'); with no args it gives
        /// window.browserInvoke("select"). Escaping each argument keeps a space inside one argument
        /// from reading as a separator, and a null argument becomes an empty string.
        /// </summary>
        private void ExecuteBrowserInvoke(string method, string[] args)
        {
            var sb = new StringBuilder();
            sb.AppendFormat("window.{0}(\"{1}\"", BrowserInvokeInterface, method);

            if (args.Length > 0)
            {
                var combined = String.Join(" ", args.Select(a => a == null ? String.Empty : Uri.EscapeDataString(a)));
                sb.AppendFormat(", '{0}'", combined.Replace("'", "\\'"));
            }

            sb.Append(")");

            this.ExecuteJavascript(sb.ToString());
        }

        /// <summary>
        /// Nothing runs here; the code is posted to the CEF UI thread and evaluated there in the
        /// main frame.
        /// </summary>
        private void ExecuteJavascript(string code)
        {
            var task = new ExecuteJavaScriptTask(this, code);
            CefRuntime.PostTask(CefThreadId.UI, task);
        }

        /// <summary>
        /// Stores the browser and its native window handle before the subclass hook runs, so
        /// OnAfterCreated overrides can use both.
        /// </summary>
        private void NotifyAfterCreated(CefBrowser browser)
        {
            this.Browser = browser;
            this.BrowserWindowHandle = this.Browser.GetHost().GetWindowHandle();
            this.OnAfterCreated();
        }

        /// <summary>
        /// Clearing the flag makes calls made during a navigation wait for the next load end.
        /// LoadHandler forwards starts and ends for every frame, not only the main one.
        /// </summary>
        private void NotifyLoadStarted()
        {
            _documentReady = false;
            OnEvent(LoadStarted);
        }

        /// <summary>
        /// The flag is set and the queue flushed before LoadEnded subscribers run, so calls they
        /// make can execute immediately.
        /// </summary>
        private void NotifyLoadEnded()
        {
            _documentReady = true;
            this.FlushBrowserInvokes();
            OnEvent(LoadEnded);
        }

        private void NotifyRenderProcessTerminated()
        {
            OnEvent(Terminated);
        }

        private void OnEvent(EventHandler<EventArgs> eventHandler)
        {
            if (eventHandler != null)
                eventHandler(this, EventArgs.Empty);
        }
        #endregion // Implementation

        #region Nested Types
        /// <summary>
        /// Holds the client rather than a browser, so it uses whatever browser is current when the
        /// UI thread runs it.
        /// </summary>
        private class ExecuteJavaScriptTask : CefTask
        {
            private readonly CefBaseClient _client;
            private readonly string _code;

            public ExecuteJavaScriptTask(CefBaseClient client, string code)
            {
                this._client = client;
                this._code = code;
            }

            protected override void Execute()
            {
                var browser = this._client.Browser;
                if (browser == null)
                {
                    _Log.Warn("Browser object no longer available, skipping JS execution.");
                    return;
                }

                var mainFrame = browser.GetMainFrame();
                if (mainFrame == null)
                {
                    _Log.Warn("MainFrame no longer available, skipping JS execution.");
                    return;
                }

                mainFrame.ExecuteJavaScript(this._code, "__cef.js", 1);
            }
        }

        /// <summary>
        /// The default value has a null method; that value is None and is what IsNone tests. Queued
        /// items differ from None only by having a non-null method.
        /// </summary>
        private struct PendingBrowserInvoke
        {
            private readonly string _method;
            private readonly string[] _arguments;

            public PendingBrowserInvoke(string method, string[] arguments)
            {
                _method = method;
                _arguments = arguments;
            }

            public string Method { get { return _method; } }
            public string[] Arguments { get { return _arguments; } }
            public bool IsNone { get { return _method == null; } }

            public static readonly PendingBrowserInvoke None = new PendingBrowserInvoke();
        }

        private class BaseRequestHandler : RequestHandler
        {
            private readonly CefBaseClient _client;

            public BaseRequestHandler(CefBaseClient client, IPageResourceLocator resourceLocator)
                : base(resourceLocator)
            {
                this._client = client;
            }

            protected override bool OnBeforeBrowse(CefBrowser browser, CefFrame frame, CefRequest request, bool isRedirect)
            {
                return this._client.OnBeforeBrowse(browser, frame, request, isRedirect);
            }

            /// <summary>
            /// The termination status is not used; only the Terminated event is raised.
            /// </summary>
            protected override void OnRenderProcessTerminated(CefBrowser browser, CefTerminationStatus status)
            {
                this._client.NotifyRenderProcessTerminated();
            }
        }

        private class LoadHandler : CefLoadHandler
        {
            private readonly CefBaseClient _client;

            public LoadHandler(CefBaseClient client)
            {
                this._client = client;
            }

            protected override void OnLoadStart(CefBrowser browser, CefFrame frame)
            {
                this._client.NotifyLoadStarted();
            }

            protected override void OnLoadEnd(CefBrowser browser, CefFrame frame, int httpStatusCode)
            {
                this._client.NotifyLoadEnded();
            }
        }

        private class DisplayHandler : CefDisplayHandler
        {
            private readonly CefBaseClient _client;

            public DisplayHandler(CefBaseClient client)
            {
                this._client = client;
            }

            protected override void OnTitleChange(CefBrowser browser, string title)
            {
                this._client.OnTitleChanged(title);
            }

            /// <summary>
            /// Logs only messages starting with "Error:", and only when error logging is enabled.
            /// Returning false leaves CEF's own console handling in place.
            /// </summary>
            protected override bool OnConsoleMessage(CefBrowser browser, string message, string source, int line)
            {
                if (_Log.IsEnabled(LogLevel.Error))
                {
                    if (!string.IsNullOrEmpty(message) && message.StartsWith("Error:"))
                    {
                        _Log.Error("{0} ({1}:{2})", message, source, line);
                    }
                }
                return false;
            }
        }

        private class LifeSpanHandler : CefLifeSpanHandler
        {
            private readonly CefBaseClient _client;

            public LifeSpanHandler(CefBaseClient client)
            {
                this._client = client;
            }

            protected override void OnAfterCreated(CefBrowser browser)
            {
                this._client.NotifyAfterCreated(browser);
            }

            protected override void OnBeforeClose(CefBrowser browser)
            {
                this._client.OnBeforeClose();
            }

            /// <summary>
            /// Forwards every argument except the browser to the client's virtual hook, passing the
            /// ref parameters through so the hook can replace them.
            /// </summary>
            protected override bool OnBeforePopup(
                CefBrowser browser,
                CefFrame frame, 
                string targetUrl,
                string targetFrameName,
                CefPopupFeatures popupFeatures,
                CefWindowInfo windowInfo,
                ref CefClient client,
                CefBrowserSettings settings,
                ref bool noJavascriptAccess)
            {
                return this._client.OnBeforePopup(frame, targetUrl, targetFrameName, popupFeatures, windowInfo, ref client, settings, ref noJavascriptAccess);
            }
        }
        #endregion // Nested Types
    }
}
