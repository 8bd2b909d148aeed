/*
 * Serves PNG thumbnails over HTTP through an OWIN pipeline. Every request goes to one handler,
 * which parses the query parameters, builds a render request backed by an in-memory stream, and
 * passes it to the injected renderer. When the render task ends, a continuation writes the PNG,
 * writes a 500 with the error text, or returns a canceled task. If the client disconnects, the
 * handler calls the renderer's Cancel with the same request object. Request ids come from one
 * counter shared by all concurrent requests.
 */
using Infragistics.UX.Logging;
using Microsoft.Owin;
using Owin;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Infragistics.Prototypes.ThumbRender.Html.Server {
    public class ThumbServerHttp {
        private static readonly ILog _Log = LogFactory.GetLogger(typeof(ThumbServerHttp));
        private readonly IThumbnailRenderer _renderer;
        /// <summary>
        /// Concurrent requests increment this, so Interlocked is used; the first request gets id 1.
        /// </summary>
        private int _requestId;

        public ThumbServerHttp(IThumbnailRenderer renderer) {
            _renderer = renderer;
        }

        /// <summary>
        /// Registers the handler as the terminal middleware, so every path and method reaches it.
        /// </summary>
        public void Configuration(IAppBuilder app) {
            app.Run(ServeThumbnail);
        }

        private class QueryString {
            private readonly Dictionary<string, string> _query;

            public QueryString(string queryString) {
                _query = ParseQueryString(queryString);
            }

            public string Get(string key, string defaultValue = "") {
                string value;
                if (!_query.TryGetValue(key, out value)) {
                    value = defaultValue;
                }
                return value;
            }

            /// <summary>
            /// A key that is present with any value other than "0" counts as true, so both
            /// "showChrome" alone and "showChrome=false" give true.
            /// </summary>
            public bool GetBool(string key) {
                string value;
                if (_query.TryGetValue(key, out value) &&
                    value != "0") {
                    return true;
                }
                return false;
            }

            public long GetLong(string key, long defaultValue = 0) {
                string value;
                long result;
                if (!_query.TryGetValue(key, out value) ||
                    !long.TryParse(value, out result)) {
                    result = defaultValue;
                }
                return result;
            }

            /// <summary>
            /// Missing, non-numeric or out-of-range values fall back to the default; for example,
            /// "width=abc" yields -1 in the handler.
            /// </summary>
            public int GetInt(string key, int defaultValue = 0) {
                string value;
                int result;
                if (!_query.TryGetValue(key, out value) || 
                    !int.TryParse(value, out result)) {
                    result = defaultValue;
                }
                return result;
            }

            /// <summary>
            /// Only values are unescaped, never keys. A repeated key keeps its last value, and
            /// "a=1=2" stores "1" because only kv[1] is kept.
            /// </summary>
            private static Dictionary<string, string> ParseQueryString(string queryString) {
                var queryValues = new Dictionary<string, string>();
                if (!string.IsNullOrEmpty(queryString)) {
                    foreach (var pair in queryString.Split('&')) {
                        var kv = pair.Split('=');
                        queryValues[kv[0]] = kv.Length > 1 ?
                            Uri.UnescapeDataString(kv[1]) :
                            string.Empty;
                    }
                }
                return queryValues;
            }
        }

        private Task ServeThumbnail(IOwinContext context) {
            QueryString q = new QueryString(context.Request.QueryString.Value);
            string projectPath = q.Get("projectPath");
            string screenPath = q.Get("screenPath");
            string stateId = q.Get("stateId");
            int keyFrame = q.GetInt("keyFrame");
            bool showChrome = q.GetBool("showChrome");
            bool showAnnotations = q.GetBool("showAnnotations");
            int width = q.GetInt("width", -1);
            int height = q.GetInt("height", -1);
            long modified = q.GetLong("modified");

            // Only screenPath is required; every other parameter falls back to a default.
            if (string.IsNullOrEmpty(screenPath)) {
                _Log.Warn("Invalid request: {0}", context.Request.QueryString);
                context.Response.ContentType = "text/plain";
                context.Response.StatusCode = 400;
                return context.Response.WriteAsync(string.Empty);
            }

            var uri = context.Request.Uri;
            var requestId = Interlocked.Increment(ref _requestId);
            var stream = new MemoryStream();
            var request = new RenderRequest(requestId, projectPath, screenPath, stateId, keyFrame, modified, stream, width, height, showChrome, showAnnotations);

            // 5 * 60 * 60 is 18000 seconds, so clients may cache the response for five hours.
            context.Response.Headers.Set("Cache-Control", "max-age=" + 5 * 60 * 60);
            // The cancellation callback sets this flag. The continuation then treats a disconnect
            // as a cancel even if the renderer finished normally.
            bool canceled = false;
            try {
                // If the token is already canceled, Register runs the callback at once. If its
                // source is disposed, Register throws, and the handler returns without rendering.
                context.Request.CallCancelled.Register(() => {
                    canceled = true;
                    _renderer.Cancel(request);
                });
            } catch (ObjectDisposedException) {
                return CanceledTask();
            }

            // The continuation runs whatever the render outcome was. Unwrap turns the Task<Task>
            // into a single task, so the host waits for the response write.
            return _renderer.Render(request).ContinueWith(s => {
                try {
                    if (s.IsCanceled || canceled) {
                        _Log.Debug("Canceled: '{0}'", uri);
                        return CanceledTask();
                    }

                    if (s.Exception != null) {
                        var e = s.Exception.GetBaseException();
                        _Log.Warn(e, "Failed: '{0}'.", uri);
                        context.Response.ContentType = "text/plain";
                        context.Response.StatusCode = 500;
                        return context.Response.WriteAsync(e.ToString());
                    }

                    _Log.Info("Completed: '{0}'.", uri);
                    context.Response.StatusCode = 200;
                    context.Response.ContentType = "image/png";
                    context.Response.ContentLength = stream.Length;
                    // GetBuffer avoids a copy, but the buffer can be longer than the data, so the
                    // length is passed explicitly.
                    return context.Response.WriteAsync(stream.GetBuffer(), 0, (int)stream.Length, CancellationToken.None);
                } catch (Exception e) {
                    _Log.Error(e, "Thumbnail result processing failed");
                    throw;
                }
            }).Unwrap();
        }

        /// <summary>
        /// Returns an already-canceled task, which marks the request as canceled without writing a
        /// body.
        /// </summary>
        private static Task CanceledTask() {
            var s = new TaskCompletionSource<object>();
            s.SetCanceled();
            return s.Task;
        }
    }
}
