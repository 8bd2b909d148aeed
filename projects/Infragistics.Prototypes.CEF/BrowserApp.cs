/*
 * Supplies CEF with its process handlers and a resource bundle handler. The two process handlers
 * are created once, and every call returns those same instances. Each request for the bundle
 * handler builds a new one.
 */
using Xilium.CefGlue;

namespace Infragistics.Prototypes.CEF
{
    public class BrowserApp : CefApp
    {
        private readonly CefBrowserProcessHandler _browserProcessHandler;
        private readonly CefRenderProcessHandler _renderProcessHandler;

        public BrowserApp()
        {
            _browserProcessHandler = new BrowserProcessHandler();
            _renderProcessHandler = new RenderProcessHandler();
        }

        protected override CefBrowserProcessHandler GetBrowserProcessHandler()
        {
            return _browserProcessHandler;
        }

        protected override CefRenderProcessHandler GetRenderProcessHandler()
        {
            return _renderProcessHandler;
        }

        protected override CefResourceBundleHandler GetResourceBundleHandler()
        {
            return new ResourceBundleHandler();
        }

        private class ResourceBundleHandler : CefResourceBundleHandler
        {
            protected override string GetLocalizedString(int messageId)
            {
                // Every localized string lookup returns this same fixed text, whatever the message
                // id.
                return "<>";
            }
        }
    }
}
