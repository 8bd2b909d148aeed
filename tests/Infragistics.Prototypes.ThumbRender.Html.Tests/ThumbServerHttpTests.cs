/*
 * Starts the thumbnail server on a free local port and checks that a request with a project path
 * and width but no screen path is refused with BadRequest. NoRenderer throws if Render is ever
 * reached.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Infragistics.Prototypes.ThumbRender.Html;
using Infragistics.Prototypes.ThumbRender.Html.Server;
using Microsoft.Owin.Hosting;
using Xunit;

namespace Infragistics.Prototypes.ThumbRender.Html.Tests {
    public class ThumbServerHttpTests {
        [Fact]
        public void RequestWithoutScreenPathAnswersBadRequest() {
            var port = new TcpListener(IPAddress.Loopback, 0);
            port.Start();
            var uri = new Uri("http://localhost:" + ((IPEndPoint)port.LocalEndpoint).Port + "/thumbs/");
            // The port is released again so the web app can bind it.
            port.Stop();

            // Wired as the host's ThumbnailServerHttp.Create does; the renderer is never reached.
            var thumbServer = new ThumbServerHttp(new NoRenderer());
            using (WebApp.Start(new StartOptions(uri.AbsoluteUri), thumbServer.Configuration)) {
                var request = WebRequest.CreateHttp(uri + "?projectPath=p&width=100");
                // With no proxy the request goes straight to localhost.
                request.Proxy = null;
                // GetResponse throws a WebException for an error status, and its Response carries
                // the status code.
                var error = Assert.Throws<WebException>(() => request.GetResponse().Dispose());
                Assert.Equal(HttpStatusCode.BadRequest, ((HttpWebResponse)error.Response).StatusCode);
            }
        }

        private class NoRenderer : IThumbnailRenderer {
            /// <summary>
            /// Reaching Render would throw, so a BadRequest shows the request was turned away
            /// first.
            /// </summary>
            public Task<RenderRequest> Render(RenderRequest renderRequest) => throw new InvalidOperationException();
            public bool Cancel(RenderRequest request) => false;
        }
    }
}
