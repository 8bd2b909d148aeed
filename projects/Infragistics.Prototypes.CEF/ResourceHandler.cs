/*
 * Serves CEF resource requests from an IPageResourceLocator, with calls arriving in order
 * ProcessRequest, GetResponseHeaders, then ReadResponse. ProcessRequest starts the asynchronous
 * open and resumes CEF once the task ends. It stores the resulting PageResource in _resource, or
 * null if the open failed. GetResponseHeaders answers 404 when _resource is null, and otherwise
 * 200 with the resource's MIME type and size. ReadResponse streams the body, and Dispose releases
 * the resource.
 */
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using System.Collections.Specialized;
using Xilium.CefGlue;

namespace Infragistics.Prototypes.CEF {
    public class ResourceHandler : CefResourceHandler {

        #region Fields

        private readonly IPageResourceLocator _resourceLocator;
        private readonly string _rootPath;

        /// <summary>
        /// Set from the continuation on a task thread, then read by later CEF callbacks; it owns
        /// the resource until Dispose.
        /// </summary>
        private PageResource _resource;

        #endregion // Fields

        #region Constructor
        
        public ResourceHandler(IPageResourceLocator resourceLocator, string rootPath) {
            if (resourceLocator == null)
                throw new ArgumentNullException("resourceLocator");

            _resourceLocator = resourceLocator;

            // A non-empty root is made absolute and given a trailing separator, so "C:\site"
            // becomes "C:\site\"; a null or empty root is kept as is.
            if (!String.IsNullOrEmpty(rootPath)) {
                // the root-path must end with a directory separator.
                rootPath = Path.GetFullPath(rootPath);

                if (!rootPath.EndsWith(Path.DirectorySeparatorChar + String.Empty))
                    rootPath = rootPath + Path.DirectorySeparatorChar;
            }

            _rootPath = rootPath;
        }

        #endregion // Constructor

        protected override bool ProcessRequest(CefRequest request, CefCallback callback) {
            var task = this._resourceLocator.OpenResource(_rootPath, new Uri(request.Url));
            // When the locator returns no task, CEF continues at once with _resource still null,
            // which ends in a 404.
            if (task != null) {
                task.ContinueWith(t => {
                    // Faulted or cancelled opens store null, so they also produce a 404 rather
                    // than an error.
                    this._resource = t.Status == TaskStatus.RanToCompletion ? t.Result : null;
                    callback.Continue();
                });
                return true; // handled
            }

            callback.Continue();
            return true;
        }

        protected override void Dispose(bool disposing) {
            if (_resource != null) {
                _resource.Dispose();
                _resource = null;
            }

            base.Dispose(disposing);
        }

        protected override void GetResponseHeaders(CefResponse response, out long responseLength, out string redirectUrl) {
            if (this._resource == null) {
                response.Status = (int)HttpStatusCode.NotFound;
                response.StatusText = "Not found";
                responseLength = 0L;
                redirectUrl = null;

            } else {
                response.MimeType = this._resource.MimeType;
                response.Status = (int)HttpStatusCode.OK;
                response.StatusText = "OK";
                // Content-Length and responseLength both come from the resource's Size, so the
                // body read later is expected to match it.
                var headers = new NameValueCollection(StringComparer.InvariantCultureIgnoreCase) {
                    { "Cache-Control", "private" },
                    { "Content-Length", this._resource.Size.ToString(CultureInfo.InvariantCulture) },
                };
                response.SetHeaderMap(headers);
                responseLength = this._resource.Size;
                redirectUrl = null;
            }
        }

        protected override bool ReadResponse(Stream response, int bytesToRead, out int bytesRead, CefCallback callback) {
            byte[] bytes = new byte[bytesToRead];
            int remainingCount = bytesToRead;
            int readCount;
            // Reads until the requested count is filled or the stream returns 0. With bytesToRead
            // 4096 and 1000 bytes left, one read copies 1000 bytes, the next returns 0, and
            // bytesRead becomes 1000.
            while (remainingCount > 0 && (readCount = this._resource.Stream.Read(bytes, 0, Math.Min(remainingCount, bytes.Length))) > 0) {
                response.Write(bytes, 0, readCount);
                remainingCount -= readCount;
            }
            bytesRead = bytesToRead - remainingCount;
            return true;
        }

        protected override bool CanGetCookie(CefCookie cookie) {
            // Returning false keeps CEF from sending cookies with these requests.
            return false; // not handled
        }

        protected override bool CanSetCookie(CefCookie cookie) {
            // Returning false keeps CEF from storing cookies from these responses.
            return false; // not handled
        }

        protected override void Cancel() {
            // no need to do anything
        }
    }
}
