// Stands in for the share server (its share API, /api/1/...): each share is <folder>/<id>.zip, a zipped saved project, locked by the password in <id>.password when there is one; sign-in and share creation are refused (no account service).
using System;
using System.IO;
using System.Net;

namespace ShareServer
{
    public class ShareServerHost : IDisposable
    {
        private const string ApiPath = "/api/1/";
        private const string SharesPath = ApiPath + "shares/";
        private const string RequestIdHeaderName = "X-Indigo-Req-ID";

        private readonly HttpListener _listener = new HttpListener();
        private readonly string _folder;

        /// <param name="prefix">The address listened on, e.g. https://localhost:8443/ (an HttpListener prefix).</param>
        /// <param name="folder">The folder that holds the shares.</param>
        public ShareServerHost(string prefix, string folder)
        {
            _folder = folder;
            _listener.Prefixes.Add(prefix);
            _listener.Start();
            _listener.BeginGetContext(OnContext, null);
        }

        private void OnContext(IAsyncResult result)
        {
            HttpListenerContext context;
            try
            {
                context = _listener.EndGetContext(result);
            }
            catch (Exception)
            {
                return; // stopped
            }
            _listener.BeginGetContext(OnContext, null);

            using (var response = context.Response)
            {
                try
                {
                    // The request is read to its end before the answer, so that a refused upload gets the answer, not a reset.
                    context.Request.InputStream.CopyTo(Stream.Null);
                    response.Headers[RequestIdHeaderName] = Guid.NewGuid().ToString("N");
                    var status = Answer(context.Request, response);
                    if (status != HttpStatusCode.OK) response.StatusCode = (int)status;
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine(e);
                    response.StatusCode = (int)HttpStatusCode.InternalServerError;
                }
            }
        }

        private HttpStatusCode Answer(HttpListenerRequest request, HttpListenerResponse response)
        {
            var path = request.Url.AbsolutePath;
            if (!path.StartsWith(ApiPath, StringComparison.Ordinal))
                return HttpStatusCode.NotFound;

            // Signing in and creating, replacing or claiming shares need the account service, which isn't rebuilt:
            // refused as the server refuses what a user may not do (ShareClient reads it as ShareGeneralError.Forbidden).
            if (request.HttpMethod != "GET")
                return HttpStatusCode.Forbidden;

            var id = path.StartsWith(SharesPath, StringComparison.Ordinal) ? Uri.UnescapeDataString(path.Substring(SharesPath.Length)) : null;
            if (string.IsNullOrEmpty(id) || id.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || id.StartsWith(".", StringComparison.Ordinal))
                return HttpStatusCode.NotFound;

            var share = Path.Combine(_folder, id + ".zip");
            if (!File.Exists(share))
                return HttpStatusCode.NotFound;

            // A locked share answers only to its password, sent as the shareAuth cookie.
            var password = Path.Combine(_folder, id + ".password");
            if (File.Exists(password))
            {
                var sent = request.Cookies["shareAuth"];
                if (sent == null || sent.Value != File.ReadAllText(password).Trim())
                    return HttpStatusCode.Unauthorized;
            }

            var content = File.ReadAllBytes(share);
            response.StatusCode = (int)HttpStatusCode.OK;
            response.ContentType = "application/zip";
            response.ContentLength64 = content.Length;
            response.OutputStream.Write(content, 0, content.Length);
            return HttpStatusCode.OK;
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }
}
