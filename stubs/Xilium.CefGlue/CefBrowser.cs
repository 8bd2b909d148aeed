// Stands in for Xilium.CefGlue: browser, host, frame, messages, settings and plain value types (nothing is shown or loaded).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace Xilium.CefGlue
{
    public enum CefState { Default, Enabled, Disabled }
    public enum CefTransitionType { Link, Explicit, AutoSubframe, ManualSubframe, FormSubmit = 7, Reload = 8 }
    public enum CefTerminationStatus { AbnormalTermination, ProcessWasKilled, ProcessCrashed }
    public enum CefPaintElementType { View, Popup }

    public struct CefRectangle
    {
        public CefRectangle(int x, int y, int width, int height) : this() { X = x; Y = y; Width = width; Height = height; }
        public int X { get; set; }
        public int Y { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
    }

    public sealed class CefWindowInfo
    {
        private CefWindowInfo() { }
        public static CefWindowInfo Create() { return new CefWindowInfo(); }
        public IntPtr ParentHandle { get; set; }
        public bool WindowlessRenderingEnabled { get; set; }
        public string Name { get; set; }
        public int X { get; set; }
        public int Y { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }

        public void SetAsChild(IntPtr parentHandle, CefRectangle rect)
        {
            ParentHandle = parentHandle;
            X = rect.X; Y = rect.Y; Width = rect.Width; Height = rect.Height;
        }

        public void SetAsOffScreen(IntPtr parentHandle)
        {
            ParentHandle = parentHandle;
            WindowlessRenderingEnabled = true;
        }
    }

    public sealed class CefBrowserSettings
    {
        public CefState AcceleratedCompositing { get; set; }
        public CefState ApplicationCache { get; set; }
        public CefState AuthorAndUserStyles { get; set; }
        public CefState CaretBrowsing { get; set; }
        public CefState Databases { get; set; }
        public CefState ImageLoading { get; set; }
        public CefState Java { get; set; }
        public CefState JavaScript { get; set; }
        public CefState JavaScriptAccessClipboard { get; set; }
        public CefState JavaScriptCloseWindows { get; set; }
        public CefState JavaScriptDomPaste { get; set; }
        public CefState JavaScriptOpenWindows { get; set; }
        public CefState LocalStorage { get; set; }
        public CefState Plugins { get; set; }
        public CefState RemoteFonts { get; set; }
        public CefState TextAreaResize { get; set; }
        public CefState WebGL { get; set; }
        public CefState WebSecurity { get; set; }
    }

    /// <summary>
    /// A browser with no engine behind it: it keeps its client and start URL, delivers process
    /// messages to the client, and never loads or paints a page.
    /// </summary>
    public sealed class CefBrowser : IDisposable
    {
        private readonly CefBrowserHost _host;
        private readonly CefFrame _mainFrame;

        internal CefBrowser(CefClient client, CefWindowInfo windowInfo, string url)
        {
            Client = client;
            _host = new CefBrowserHost(this, windowInfo);
            _mainFrame = new CefFrame(url);
        }

        internal CefClient Client { get; private set; }

        public CefBrowserHost GetHost() { return _host; }
        public CefFrame GetMainFrame() { return _mainFrame; }
        /// <summary>
        /// Unlike CEF, which reloads the current page, this does nothing, because no page is ever
        /// loaded.
        /// </summary>
        public void Reload() { }
        /// <summary>
        /// Unlike CefGlue, where disposing releases the wrapped native object, this does nothing,
        /// because nothing native is held.
        /// </summary>
        public void Dispose() { }

        /// <summary>
        /// Both ends live in this process: a message for the browser process reaches the client's
        /// OnProcessMessageReceived on the UI thread. There is no render process to receive one.
        /// </summary>
        public bool SendProcessMessage(CefProcessId target, CefProcessMessage message)
        {
            if (target != CefProcessId.Browser || Client == null)
                return false;
            return CefRuntime.PostTask(CefThreadId.UI, new ActionTask(() => Client.OnProcessMessageReceived(this, CefProcessId.Renderer, message)));
        }
    }

    public sealed class CefBrowserHost : IDisposable
    {
        private readonly CefBrowser _browser;
        private bool _closed;

        internal CefBrowserHost(CefBrowser browser, CefWindowInfo windowInfo)
        {
            _browser = browser;
            WindowInfo = windowInfo;
        }

        internal CefWindowInfo WindowInfo { get; private set; }
        internal bool MouseCursorChangeDisabled { get; private set; }

        /// <summary>Creates the browser object and reports it to the life span handler on the UI thread, as CEF does.</summary>
        public static void CreateBrowser(CefWindowInfo windowInfo, CefClient client, CefBrowserSettings settings, string url)
        {
            // The settings argument is ignored, unlike CEF, which applies it to the new browser.
            var browser = new CefBrowser(client, windowInfo, url);
            CefRuntime.PostTask(CefThreadId.UI, new ActionTask(() =>
            {
                var handler = client.GetLifeSpanHandler();
                if (handler != null) handler.OnAfterCreated(browser);
            }));
        }

        /// <summary>No native window is made, so there is no handle.</summary>
        public IntPtr GetWindowHandle() { return IntPtr.Zero; }

        /// <summary>The first call reports OnBeforeClose to the life span handler on the UI thread.</summary>
        public void CloseBrowser(bool force = false)
        {
            // The force argument is ignored. With force false, CEF first runs the page's unload
            // handlers and the client's DoClose, which can stop the close; this stub always
            // closes.
            if (_closed) return;
            _closed = true;
            var client = _browser.Client;
            CefRuntime.PostTask(CefThreadId.UI, new ActionTask(() =>
            {
                var handler = client.GetLifeSpanHandler();
                if (handler != null) handler.OnBeforeClose(_browser);
            }));
        }

        public void SetMouseCursorChangeDisabled(bool disabled) { MouseCursorChangeDisabled = disabled; }

        /// <summary>Nothing renders, so no paint follows.</summary>
        public void WasResized() { }

        public void Dispose() { }
    }

    public sealed class CefFrame
    {
        internal CefFrame(string url) { Url = url; }
        public string Url { get; private set; }

        /// <summary>There is no script engine; the code is not run.</summary>
        public void ExecuteJavaScript(string code, string url, int line) { }
    }

    public sealed class CefProcessMessage
    {
        private CefProcessMessage(string name) { Name = name; Arguments = new CefListValue(); }
        public static CefProcessMessage Create(string name) { return new CefProcessMessage(name); }
        public string Name { get; private set; }
        /// <summary>
        /// Always true here, unlike CefGlue, where it is false once the native message is no longer
        /// valid.
        /// </summary>
        public bool IsValid { get { return true; } }
        public CefListValue Arguments { get; private set; }
    }

    public sealed class CefListValue
    {
        private readonly List<string> _values = new List<string>();

        public int Count { get { return _values.Count; } }

        /// <summary>Grows the list as needed, as CEF does when setting past the end.</summary>
        public bool SetString(int index, string value)
        {
            while (_values.Count <= index) _values.Add(null);
            _values[index] = value;
            return true;
        }

        public string GetString(int index) { return _values[index]; }
    }

    public sealed class CefRequest
    {
        public string Url { get; set; }
        public CefTransitionType TransitionType { get; set; }
    }

    public sealed class CefResponse
    {
        private NameValueCollection _headers = new NameValueCollection();
        public int Status { get; set; }
        public string StatusText { get; set; }
        public string MimeType { get; set; }
        public void SetHeaderMap(NameValueCollection headers) { _headers = new NameValueCollection(headers); }
    }

    public sealed class CefCookie { }

    /// <summary>Nothing waits on a request here (there is no network stack), so continuing has no one to resume.</summary>
    public class CefCallback
    {
        public void Continue() { }
    }

    public class CefQuotaCallback
    {
        /// <summary>
        /// The allow argument is ignored, unlike CEF, which grants or denies the quota request with
        /// it.
        /// </summary>
        public void Continue(bool allow) { }
    }

    public sealed class CefPopupFeatures { }
    public sealed class CefContextMenuParams { }
    public sealed class CefScreenInfo { }

    public sealed class CefMenuModel
    {
        public bool Clear() { return true; }
    }

    public sealed class CefV8Context { }
    public sealed class CefV8StackTrace { }

    public sealed class CefV8Exception
    {
        public string Message { get; set; }
        public string SourceLine { get; set; }
        public string ScriptResourceName { get; set; }
        public int LineNumber { get; set; }
        public int StartColumn { get; set; }
    }

    public sealed class CefV8Value
    {
        private readonly string _value;
        private CefV8Value(string value, bool undefined) { _value = value; IsUndefined = undefined; }
        public static CefV8Value CreateUndefined() { return new CefV8Value(null, true); }
        public bool IsUndefined { get; private set; }
        public string GetStringValue() { return _value; }
    }

    internal sealed class ActionTask : CefTask
    {
        private readonly Action _action;
        public ActionTask(Action action) { _action = action; }
        protected internal override void Execute() { _action(); }
    }
}
