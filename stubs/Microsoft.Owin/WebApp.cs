// Stands in for Katana's Microsoft.Owin.Hosting (WebApp.Start, StartOptions) and its HttpListener host: a real self-hosted HTTP server.
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Owin;

namespace Microsoft.Owin.Hosting {
    public class StartOptions {
        public StartOptions(string url) {
            Urls = new List<string> { url };
        }

        public IList<string> Urls { get; private set; }
    }

    public static class WebApp {
        /// <summary>Listens on the options' URLs until the returned object is disposed.</summary>
        public static IDisposable Start(StartOptions options, Action<IAppBuilder> startup) {
            var app = new AppBuilder();
            startup(app);
            return new ListenerHost(options.Urls, app.Handler);
        }

        private sealed class AppBuilder : IAppBuilder {
            public Func<IOwinContext, Task> Handler = context => { context.Response.StatusCode = 404; return Task.FromResult(0); };

            /// <summary>
            /// Each Use replaces the one handler, so only the last call counts, and the middleware
            /// must be a Func&lt;IOwinContext, Task&gt; or the cast throws. Katana instead chains
            /// every Use into a pipeline.
            /// </summary>
            public IAppBuilder Use(object middleware, params object[] args) {
                Handler = (Func<IOwinContext, Task>)middleware;
                return this;
            }
        }

        private sealed class ListenerHost : IDisposable {
            private readonly HttpListener _listener = new HttpListener();
            private readonly CancellationTokenSource _stopped = new CancellationTokenSource();
            private readonly Func<IOwinContext, Task> _handler;
            private readonly string _basePath;

            public ListenerHost(IList<string> urls, Func<IOwinContext, Task> handler) {
                _handler = handler;
                foreach (var url in urls) {
                    _listener.Prefixes.Add(url.EndsWith("/") ? url : url + "/");
                }
                // Every prefix takes its base path from the first URL's path, whereas Katana's
                // listener sets each request's base path from the prefix it matched.
                _basePath = new Uri(urls[0]).AbsolutePath.TrimEnd('/');
                _listener.Start();
                Accept();
            }

            private async void Accept() {
                while (true) {
                    HttpListenerContext http;
                    try {
                        http = await _listener.GetContextAsync();
                    } catch (Exception) {
                        return; // stopped
                    }
                    Serve(http);
                }
            }

            private async void Serve(HttpListenerContext http) {
                try {
                    // CallCancelled is the host's stop token, so only Dispose cancels it. Under
                    // Katana it is also cancelled when the client disconnects.
                    await _handler(new OwinContext(http, _basePath, _stopped.Token));
                    http.Response.Close();
                } catch (Exception) {
                    try {
                        http.Response.StatusCode = 500;
                        http.Response.Close();
                    } catch (Exception) {
                        http.Response.Abort();
                    }
                }
            }

            public void Dispose() {
                _stopped.Cancel();
                _listener.Close();
            }
        }
    }
}
