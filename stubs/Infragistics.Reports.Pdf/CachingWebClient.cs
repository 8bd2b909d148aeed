// Stands in for Infragistics.Reports.Pdf's CachingWebClient: a web client that keeps what it downloaded for the next request of the same address.
namespace Infragistics.Reports.Pdf
{
    using System.Collections.Concurrent;
    using System.Net;

    public class CachingWebClient : WebClient
    {
        private static readonly ConcurrentDictionary<string, byte[]> Downloaded = new ConcurrentDictionary<string, byte[]>();

        public new byte[] DownloadData(string address)
        {
            return Downloaded.GetOrAdd(address, base.DownloadData);
        }
    }
}
