// Stands in for Xilium.CefGlue: the application, client and handler classes that the code overrides (plain defaults).
using System;
using System.IO;

namespace Xilium.CefGlue
{
    public abstract class CefApp
    {
        protected internal virtual CefBrowserProcessHandler GetBrowserProcessHandler() { return null; }
        protected internal virtual CefRenderProcessHandler GetRenderProcessHandler() { return null; }
        protected internal virtual CefResourceBundleHandler GetResourceBundleHandler() { return null; }
    }

    /// <summary>
    /// Unlike CefGlue's class, which offers callbacks such as OnContextInitialized, this stub
    /// declares no members to override.
    /// </summary>
    public abstract class CefBrowserProcessHandler { }

    public abstract class CefRenderProcessHandler
    {
        protected internal virtual void OnWebKitInitialized() { }
        protected internal virtual void OnBrowserCreated(CefBrowser browser) { }
        protected internal virtual void OnBrowserDestroyed(CefBrowser browser) { }
        protected internal virtual void OnContextCreated(CefBrowser browser, CefFrame frame, CefV8Context context) { }
        protected internal virtual void OnUncaughtException(CefBrowser browser, CefFrame frame, CefV8Context context, CefV8Exception exception, CefV8StackTrace stackTrace) { }
    }

    public abstract class CefResourceBundleHandler
    {
        protected internal abstract string GetLocalizedString(int messageId);
    }

    public abstract class CefV8Handler
    {
        protected internal abstract bool Execute(string name, CefV8Value obj, CefV8Value[] arguments, out CefV8Value returnValue, out string exception);
    }

    public abstract class CefClient
    {
        protected internal virtual CefContextMenuHandler GetContextMenuHandler() { return null; }
        protected internal virtual CefDisplayHandler GetDisplayHandler() { return null; }
        protected internal virtual CefLifeSpanHandler GetLifeSpanHandler() { return null; }
        protected internal virtual CefLoadHandler GetLoadHandler() { return null; }
        protected internal virtual CefRenderHandler GetRenderHandler() { return null; }
        protected internal virtual CefRequestHandler GetRequestHandler() { return null; }
        protected internal virtual bool OnProcessMessageReceived(CefBrowser browser, CefProcessId sourceProcess, CefProcessMessage message) { return false; }
    }

    public abstract class CefLifeSpanHandler
    {
        protected internal virtual void OnAfterCreated(CefBrowser browser) { }
        protected internal virtual void OnBeforeClose(CefBrowser browser) { }
        protected internal virtual bool OnBeforePopup(CefBrowser browser, CefFrame frame, string targetUrl, string targetFrameName, CefPopupFeatures popupFeatures, CefWindowInfo windowInfo, ref CefClient client, CefBrowserSettings settings, ref bool noJavascriptAccess) { return false; }
    }

    public abstract class CefLoadHandler
    {
        protected internal virtual void OnLoadStart(CefBrowser browser, CefFrame frame) { }
        protected internal virtual void OnLoadEnd(CefBrowser browser, CefFrame frame, int httpStatusCode) { }
    }

    public abstract class CefDisplayHandler
    {
        protected internal virtual void OnTitleChange(CefBrowser browser, string title) { }
        protected internal virtual bool OnConsoleMessage(CefBrowser browser, string message, string source, int line) { return false; }
    }

    public abstract class CefContextMenuHandler
    {
        protected internal virtual void OnBeforeContextMenu(CefBrowser browser, CefFrame frame, CefContextMenuParams state, CefMenuModel model) { }
    }

    public abstract class CefRequestHandler
    {
        protected internal virtual bool OnBeforeBrowse(CefBrowser browser, CefFrame frame, CefRequest request, bool isRedirect) { return false; }
        protected internal virtual CefResourceHandler GetResourceHandler(CefBrowser browser, CefFrame frame, CefRequest request) { return null; }
        protected internal virtual bool OnQuotaRequest(CefBrowser browser, string originUrl, long newSize, CefQuotaCallback callback) { return false; }
        protected internal virtual void OnRenderProcessTerminated(CefBrowser browser, CefTerminationStatus status) { }
    }

    public abstract class CefRenderHandler
    {
        protected internal abstract bool GetViewRect(CefBrowser browser, ref CefRectangle rect);
        protected internal abstract bool GetScreenInfo(CefBrowser browser, CefScreenInfo screenInfo);
        protected internal abstract void OnPopupSize(CefBrowser browser, CefRectangle rect);
        protected internal abstract void OnPaint(CefBrowser browser, CefPaintElementType type, CefRectangle[] dirtyRects, IntPtr buffer, int width, int height);
        protected internal abstract void OnCursorChange(CefBrowser browser, IntPtr cursorHandle);
        protected internal abstract void OnScrollOffsetChanged(CefBrowser browser);
    }

    public abstract class CefResourceHandler : IDisposable
    {
        protected internal abstract bool ProcessRequest(CefRequest request, CefCallback callback);
        protected internal abstract void GetResponseHeaders(CefResponse response, out long responseLength, out string redirectUrl);
        protected internal abstract bool ReadResponse(Stream response, int bytesToRead, out int bytesRead, CefCallback callback);
        protected internal abstract bool CanGetCookie(CefCookie cookie);
        protected internal abstract bool CanSetCookie(CefCookie cookie);
        protected internal abstract void Cancel();

        public void Dispose() { Dispose(true); GC.SuppressFinalize(this); }
        /// <summary>
        /// Disposing releases nothing here, whereas CefGlue's handlers release the native CEF
        /// object they wrap when disposed.
        /// </summary>
        protected virtual void Dispose(bool disposing) { }
    }
}
