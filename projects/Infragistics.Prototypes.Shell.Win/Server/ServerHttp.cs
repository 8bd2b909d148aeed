/*
 * Pairs a server's root URI with the handle of its running web app; disposing it stops that app.
 */
using System;

namespace Infragistics.Prototypes.Shell.Win.Server {
	public class ServerHttp : IServerHttp {
		private readonly Uri _rootUri;
		private readonly IDisposable _webApp;

		public ServerHttp(Uri rootUri, IDisposable webApp) {
			this._rootUri = rootUri;
			this._webApp = webApp;
		}

		public Uri RootUri => _rootUri;

		public void Dispose() {
			_webApp.Dispose();
		}
	}
}
