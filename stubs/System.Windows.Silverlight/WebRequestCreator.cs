// Stands in for Silverlight's System.Net.Browser.WebRequestCreator (the browser and client HTTP stacks): both make plain HttpWebRequests here.
using System.Net;

namespace System.Net.Browser
{
    public static class WebRequestCreator
    {
        private static readonly IWebRequestCreate Http = new HttpCreator();

        public static IWebRequestCreate ClientHttp { get { return Http; } }

        public static IWebRequestCreate BrowserHttp { get { return Http; } }

        private sealed class HttpCreator : IWebRequestCreate
        {
            public WebRequest Create(Uri uri)
            {
                return WebRequest.CreateHttp(uri);
            }
        }
    }
}
