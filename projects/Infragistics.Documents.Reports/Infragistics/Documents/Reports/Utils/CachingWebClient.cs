/*
 * Downloads a URL synchronously by starting an asynchronous HttpWebRequest on the UI dispatcher,
 * then blocking the caller on a ManualResetEvent until ReadCallback signals it or the timeout
 * passes. ReadCallback stores the body, or flags an error, in fields that DownloadData reads after
 * the wait, so an instance handles one download at a time.
 */
using System;
using System.Net;
using System.IO;
using System.Threading;
using System.Windows;

namespace Infragistics.Documents.Reports.Utils
{

    /// <summary>
    /// This class is used to download image files for XPS generation.
    /// This is synchronous version of WebClient.
    /// </summary>
    internal class CachingWebClient
    {
        /// <summary>
        /// Wait limit in milliseconds (10 seconds). Past it, DownloadData returns null even if the
        /// response arrives later.
        /// </summary>
        private const int Timeout = 10000;
        private byte[] _downloadedData;
        private ManualResetEvent _mre;
        private bool _errorOccur = false;

        /// <summary>
        /// download data from web
        /// </summary>
        /// <param name="address">address</param>
        /// <returns>downloaded data</returns>
        public byte[] DownloadData(string address)
        {
            _mre = new ManualResetEvent(false);
            _errorOccur = false;
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(new Uri(address));
            
            Deployment.Current.Dispatcher.BeginInvoke(() =>
            {
                    request.BeginGetResponse(new AsyncCallback(this.ReadCallback), request);                    
            });
                
            // Null comes back on timeout, on any exception in the callback, or on a non-OK status,
            // since that path leaves _downloadedData null.
            if (_mre.WaitOne(CachingWebClient.Timeout))
            {
                if (!_errorOccur)
                {
                    return _downloadedData;
                }
            }
            return null;
        }

        /// <summary>
        /// callback
        /// </summary>
        /// <param name="asynchronousResult"></param>
        private void ReadCallback(IAsyncResult asynchronousResult)
        {
            try
            {
                HttpWebRequest request = (HttpWebRequest)asynchronousResult.AsyncState;
                HttpWebResponse response = (HttpWebResponse)request.EndGetResponse(asynchronousResult);

                if (response.StatusCode != System.Net.HttpStatusCode.OK)
                {
                    _downloadedData = null;
                    _mre.Set();
                    return;
                }

                using (Stream stream = response.GetResponseStream())
                {
                    byte[] data = new byte[stream.Length];
                    stream.Read(data, 0, data.Length);
                    _downloadedData = data;
                }
            }
            catch (Exception)
            {
                _errorOccur = true;
            }
            finally
            {
                // Signalling in finally releases the waiting caller on every path, including
                // exceptions.
                _mre.Set();
            }
        }

    }
}
