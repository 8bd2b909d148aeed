// Stands in for OWIN/Katana's Owin.IAppBuilder and Microsoft.Owin's context, request and response, over System.Net.HttpListener.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Owin;

namespace Owin {
    public interface IAppBuilder {
        IAppBuilder Use(object middleware, params object[] args);
    }

    public static class AppBuilderExtensions {
        /// <summary>The handler answers every request.</summary>
        public static void Run(this IAppBuilder app, Func<IOwinContext, Task> handler) {
            app.Use(handler);
        }
    }
}

namespace Microsoft.Owin {
    public interface IOwinContext {
        IOwinRequest Request { get; }
        IOwinResponse Response { get; }
    }

    public interface IOwinRequest {
        PathString Path { get; }
        QueryString QueryString { get; }
        Uri Uri { get; }
        CancellationToken CallCancelled { get; }
    }

    public interface IOwinResponse {
        DateTimeOffset? Expires { get; set; }
        /// <summary>
        /// Headers is HttpListener's WebHeaderCollection in this stub, whereas Microsoft.Owin's
        /// response gives an IHeaderDictionary of string arrays.
        /// </summary>
        WebHeaderCollection Headers { get; }
        int StatusCode { get; set; }
        string ContentType { get; set; }
        long? ContentLength { get; set; }
        Stream Body { get; }
        Task WriteAsync(string text);
        Task WriteAsync(byte[] data, int offset, int count, CancellationToken token);
    }

    /// <summary>The request path below the server's base path, unescaped, starting with '/'.</summary>
    public struct PathString {
        public PathString(string value) { Value = value; }
        public string Value { get; }
        public override string ToString() => Value;
    }

    /// <summary>The query without its leading '?', still escaped.</summary>
    public struct QueryString {
        public QueryString(string value) { Value = value; }
        public string Value { get; }
        public override string ToString() => string.IsNullOrEmpty(Value) ? string.Empty : "?" + Value;
    }

    /// <summary>One HttpListener exchange seen as context, request and response at once.</summary>
    internal sealed class OwinContext : IOwinContext, IOwinRequest, IOwinResponse {
        private readonly HttpListenerContext _http;
        private readonly string _basePath;

        public OwinContext(HttpListenerContext http, string basePath, CancellationToken callCancelled) {
            _http = http;
            _basePath = basePath;
            CallCancelled = callCancelled;
        }

        public IOwinRequest Request => this;
        public IOwinResponse Response => this;

        public Uri Uri => _http.Request.Url;
        public PathString Path => new PathString(Uri.UnescapeDataString(Uri.AbsolutePath.Substring(_basePath.Length)));
        public QueryString QueryString => new QueryString(Uri.Query.TrimStart('?'));
        public CancellationToken CallCancelled { get; }

        public DateTimeOffset? Expires {
            get { var v = Headers["Expires"]; return v == null ? (DateTimeOffset?)null : DateTimeOffset.Parse(v); }
            set { Headers.Set("Expires", value?.ToString("r")); }
        }
        public WebHeaderCollection Headers => _http.Response.Headers;
        public int StatusCode { get => _http.Response.StatusCode; set => _http.Response.StatusCode = value; }
        public string ContentType { get => _http.Response.ContentType; set => _http.Response.ContentType = value; }
        /// <summary>
        /// Setting null writes 0, which declares an empty body, whereas Microsoft.Owin removes the
        /// Content-Length header. The getter here never gives null.
        /// </summary>
        public long? ContentLength { get => _http.Response.ContentLength64; set => _http.Response.ContentLength64 = value ?? 0; }
        public Stream Body => _http.Response.OutputStream;

        public Task WriteAsync(string text) {
            var data = Encoding.UTF8.GetBytes(text);
            return WriteAsync(data, 0, data.Length, CallCancelled);
        }

        public Task WriteAsync(byte[] data, int offset, int count, CancellationToken token) {
            return Body.WriteAsync(data, offset, count, token);
        }
    }
}
