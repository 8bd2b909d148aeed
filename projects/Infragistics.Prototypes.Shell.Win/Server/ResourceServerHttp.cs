/*
 * Serves the host page and embedded resources over a local OWIN HTTP listener. Create either binds
 * a given port directly or lets Ports.SelectOpenPort choose one. It returns a ServerHttp whose
 * disposal stops the listener. Each started listener gets its own ResourceServerHttp, whose port
 * is written into the host page served at the root path.
 */
using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;

using Infragistics.Prototypes.CEF;
using Infragistics.UX.Logging;

using Microsoft.Owin;
using Microsoft.Owin.Hosting;

using Owin;

namespace Infragistics.Prototypes.Shell.Win.Server {
	public class ResourceServerHttp {
		private const string RegistryKey = @"Software\Infragistics\Indigo";
		private const string RegistryValueKey = "Port";
		private readonly int _port;

		public ResourceServerHttp(int port) {
			this._port = port;
		}

		public Uri RootUri => GetRootUri(_port);

        public static Uri GetRootUri(int port) {
			return new Uri(string.Format("http://localhost:{0}", port));
		}

		public static IServerHttp Create(int port) {
			IDisposable webApp = null;
			if (port > 0) {
				webApp = OpenWebApp(port);
			} else {
				int tries = 0;
				var random = new Random();
				// The captured webApp ends up holding the app from the last successful call. When
				// given 0, the delegate tries AppConfig.DefaultPort on its very first call and a
				// random port from 7891 to 65534 afterwards, because Random.Next excludes the
				// upper bound. A remembered port uses up that first call.
				port = Ports.SelectOpenPort(RegistryKey, RegistryValueKey, openPort => {
					if (openPort == 0) {
						openPort = tries == 0 ? AppConfig.DefaultPort : random.Next(7891, 65535);
					}

					tries++;

					webApp = OpenWebApp(openPort);

					return openPort;
				});
			}

			Uri rootUri = GetRootUri(port);

            _Log.Debug("Opened resource server on URI: '{0}'.", rootUri);

			return new ServerHttp(rootUri, webApp);
		}

		private static IDisposable OpenWebApp(int port) {
			var server = new ResourceServerHttp(port);
			return WebApp.Start(new StartOptions(GetRootUri(port).AbsoluteUri), server.Configuration);
		}

		private void Configuration(IAppBuilder app) {
			app.Run(ServeResource);
		}

		private Task ServeResource(IOwinContext context) {
			string path = context.Request.Path.Value;
			// A past expiry plus these headers keep the browser from caching any response.
			context.Response.Expires = DateTimeOffset.MinValue;
			context.Response.Headers.Set("Cache-Control", "max-age=0, no-cache, no-store, must-revalidate");

			if (path == "/") {
                return Send(context, ResourceHelper.ApplicationHostHtml.Replace("{0}", RootUri.ToString()).Replace("{1}", "win"), "text/html");
            }

			// Keeps only the text after the last slash, so a request for /scripts/app.js looks up
			// the resource app.js and folders in the path are ignored.
			string resourceName = path.Substring(path.LastIndexOf("/", StringComparison.Ordinal) + 1, path.Length - path.LastIndexOf("/", StringComparison.Ordinal) - 1);
			string mimeType = Mime.GetMimeTypeByExtension(Path.GetExtension(resourceName));

			Stream stream = ResourceHelper.GetResourceStream(resourceName);
			if (stream != null) {
				return Send(context, stream, mimeType);
			}

			_Log.Info("Unknown request received" + path);
			context.Response.StatusCode = 404;
			return context.Response.WriteAsync(string.Empty);
		}

		private Task Send(IOwinContext context, Stream stream, string contentType) {
			context.Response.ContentType = contentType;
			context.Response.ContentLength = stream.Length;
			// Copies on a worker task with a 1,024,000-byte buffer. The length header is read from
			// the stream, so the stream must be seekable.
			return Task.Factory.StartNew(() => { stream.CopyTo(context.Response.Body, 1024*1000); });
		}

		private Task Send(IOwinContext context, string text, string contentType) {
			context.Response.ContentType = contentType;
			// Content length is counted in UTF-8 bytes, not characters.
			context.Response.ContentLength = Encoding.UTF8.GetByteCount(text);
			return context.Response.WriteAsync(text);
		}

		private static readonly ILog _Log = LogFactory.GetLogger(typeof(ResourceServerHttp));
	}
}
