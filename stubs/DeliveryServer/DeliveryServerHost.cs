// Stands in for the delivery client's server host: a POST to /{dl|tsrv}/<service> carries one request in the client's JSON
// (with its type), handed to the service of that name; its answer goes back in the same JSON.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using CALTADEX.Communication;
using CALTADEX.JSON;

namespace DeliveryServer
{
    public class DeliveryServerHost : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly IDictionary<string, IDeliveryService> _services;

        /// <param name="prefixes">The addresses listened on, e.g. http://localhost:4500/ (HttpListener prefixes).</param>
        /// <param name="services">The services by the last segment of their address (reg, storage, geocoder, router, optimizer).</param>
        public DeliveryServerHost(IEnumerable<string> prefixes, IDictionary<string, IDeliveryService> services)
        {
            Serializer.SerializationAssembly = typeof(TypeResolver).Assembly;
            _services = services;
            foreach (var prefix in prefixes) _listener.Prefixes.Add(prefix);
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
                    var answer = Answer(context.Request);
                    if (answer == null)
                    {
                        response.StatusCode = (int)HttpStatusCode.NotFound;
                        return;
                    }
                    var content = Serializer.SerializeToBytes(answer, true);
                    // Each answer closes its connection, so a client never reuses one to a host since stopped (restarted).
                    response.KeepAlive = false;
                    response.ContentType = "text/plain; charset=UTF-8";
                    response.ContentLength64 = content.Length;
                    response.OutputStream.Write(content, 0, content.Length);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine(e);
                    response.StatusCode = (int)HttpStatusCode.InternalServerError;
                }
            }
        }

        private CommunicationResponse Answer(HttpListenerRequest request)
        {
            var segments = request.Url.AbsolutePath.Trim('/').Split('/');
            IDeliveryService service;
            if (request.HttpMethod != "POST" || segments.Length != 2 || (segments[0] != "dl" && segments[0] != "tsrv") ||
                !_services.TryGetValue(segments[1], out service))
                return null;

            var body = new MemoryStream();
            request.InputStream.CopyTo(body);
            var sent = Serializer.Deserialize(body.ToArray()) as CommunicationRequest;
            return sent == null ? null : service.Answer(sent);
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }
}
