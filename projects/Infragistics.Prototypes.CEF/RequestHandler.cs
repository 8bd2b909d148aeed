/*
 * Tells CEF which requests the page resource locator serves, and grants every storage quota
 * request.
 */
using Xilium.CefGlue;
using System;

namespace Infragistics.Prototypes.CEF
{
    public class RequestHandler : CefRequestHandler
    {
        private readonly IPageResourceLocator _resourceLocator;

        public RequestHandler(IPageResourceLocator resourceLocator)
        {
            _resourceLocator = resourceLocator;
        }

        /// <summary>
        /// Read on each request and passed to the locator, so a change applies to later requests
        /// only.
        /// </summary>
        public string RootPath { get; set; }

        #region Handlers
        protected override CefResourceHandler GetResourceHandler(CefBrowser browser, CefFrame frame, CefRequest request)
        {
            Uri uri;
            // Returning null leaves the request to CEF's normal loading. That happens when there
            // is no locator, the URL does not parse, or the locator does not support it.
            if (_resourceLocator == null || !Uri.TryCreate(request.Url, UriKind.RelativeOrAbsolute, out uri) || !_resourceLocator.SupportsResource(this.RootPath, uri))
                return null;

            return new ResourceHandler(_resourceLocator, this.RootPath);
        }
        
        protected override bool OnQuotaRequest(CefBrowser browser, string originUrl, long newSize, CefQuotaCallback callback)
        {
            // Every requested size is granted without checking newSize.
            callback.Continue(true);
            return true;
        }
        #endregion // Handlers
    }
}
