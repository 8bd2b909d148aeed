/*
 * Downloads the bytes at a URI, either blocking with an optional timeout (DownloadData) or
 * asynchronously with a completion callback (DownloadDataAsync). Both paths share BeginDownload,
 * which moves Status from NotStarted to Downloading and then to Complete, Failed, Canceled or
 * TimedOut, and leaves the bytes in DownloadedData or the exception in Error. When WebRequest
 * cannot handle the URI scheme, the file is read from its local path instead. Every outcome goes
 * through ProcessCompleted, which runs OnDownloadCompleted and then the callback, on the captured
 * SynchronizationContext when one exists.
 */
using System;
using System.Net;
using System.Threading;
using System.Windows.Browser;
using System.IO;

namespace Infragistics
{
    internal enum FileDownloadStatus
    {
        NotStarted,

        Canceled,

        Downloading,

        Complete,

        Failed,

        TimedOut
    }

    internal class FileDownloader
    {
        private Uri _uri;
        private FileDownloadStatus _status;
        private byte[] _downloadedData;
        private Exception _error;
        private CancellationTokenSource _cancellationTokenSource;
        private WebRequest _request;
        private SynchronizationContext _syncContext;

        /// <summary>
        /// A null string becomes a null Uri, so the other constructor throws ArgumentNullException.
        /// </summary>
        internal FileDownloader(string uri, CancellationTokenSource cancellationTokenSource = null)
            : this(uri != null ? new Uri(uri, UriKind.RelativeOrAbsolute) : null, cancellationTokenSource)
        {
        }

        internal FileDownloader(Uri uri, CancellationTokenSource cancellationTokenSource = null)
        {
            if (null == uri)
                throw new ArgumentNullException("uri");

            _uri = uri;

            // When the HTML bridge is available, a relative URI is resolved against the hosting
            // page's address. Any failure is swallowed and leaves the URI relative.
            if (HtmlPage.IsEnabled)
            {
                try
                {
                    if (!_uri.IsAbsoluteUri)
                    {
                        Uri documentUri = HtmlPage.Document.DocumentUri;

                        if (documentUri != null)
                            _uri = new Uri(documentUri, _uri);
                    }
                }
                catch (Exception)
                {
                }
            }

            _cancellationTokenSource = cancellationTokenSource;
        }

        internal byte[] DownloadedData
        {
            get { return _downloadedData; }
        }

        internal Exception Error
        {
            get { return _error; }
        }

        internal FileDownloadStatus Status
        {
            get { return _status; }
        }

        internal Uri Uri
        {
            get { return _uri; }
        }

        /// <summary>
        /// A timeout of -1 makes WaitOne wait indefinitely. The callback only signals the event, so
        /// the results are read from the properties after this returns.
        /// </summary>
        public void DownloadData(int millisecondsTimeout = -1)
        {
            ManualResetEvent resetEvent = new ManualResetEvent(false);

            this.BeginDownload(f => resetEvent.Set(), millisecondsTimeout);

            if (!resetEvent.WaitOne(millisecondsTimeout))
            {
                // we timed out so cancel the request
                if (null != _request)
                {
                    try
                    {
                        _request.Abort();
                    }
                    catch (Exception)
                    {
                    }
                }

                // Clearing the request makes a late response callback return at once without
                // notifying, because that callback checks for a null request.
                _request = null;

                // if we haven't failed or completed set the 
                // status to timed out
                //
                if (_status == FileDownloadStatus.Downloading)
                {
                    _status = FileDownloadStatus.TimedOut;
                    // The seconds are rounded up, so a 2500 ms timeout is reported as 3 seconds.
                    _error = new TimeoutException(string.Format(
                        "Download of '{0}' timed out at {1} seconds", _uri,
                        Math.Ceiling(millisecondsTimeout / 1000.0)));
                }
            }
        }

        public void DownloadDataAsync(Action<FileDownloader> completedCallback, 
            int millisecondsTimeout = -1)
        {
            // captures the current context if any
            //
            _syncContext = SynchronizationContext.Current;

            this.BeginDownload(completedCallback, millisecondsTimeout);
        }

        private void BeginDownload(Action<FileDownloader> completedCallback,
            int millisecondsTimeout)
        {
            // A download can start only from NotStarted or TimedOut, so a timed-out downloader can
            // be retried. It also cannot start while a request object is still held.
            if (_status != FileDownloadStatus.NotStarted && 
                _status != FileDownloadStatus.TimedOut)
                throw new InvalidOperationException("Download already started");

            if (null != _request)
                throw new InvalidOperationException("Download already started");

            _status = FileDownloadStatus.Downloading;

            // ensure we always have one so we can pass it to the Timer in
            // case our caller didn't pass us one
            //
            CancellationTokenSource tokenSource = 
                _cancellationTokenSource ?? new CancellationTokenSource();
            
            // A locally created source is never canceled, so every cancellation check below stays
            // false when the caller passes no source.
            CancellationToken token = tokenSource.Token;

            // Cancellation requested before the start completes synchronously, so the callback
            // runs before this method returns.
            if (token.IsCancellationRequested)
            {
                _status = FileDownloadStatus.Canceled;

                this.ProcessCompleted(completedCallback);
                return;
            }

            try
            {
                _request = WebRequest.Create(_uri);

                if (null == _request)
                {
                    _status = FileDownloadStatus.Failed;
                    _error = new Exception("Could not create WebRequest");

                    this.ProcessCompleted(completedCallback);
                    return;
                }
            }
            catch (Exception ex)
            {
                // ReadLocalFile returns true whenever it has already notified completion, either
                // with the data or with its own failure. Only an empty local path falls through to
                // report this exception.
                if (ex is NotSupportedException && this.ReadLocalFile(completedCallback))
                    return;

                _status = FileDownloadStatus.Failed;
                _error = ex;

                this.ProcessCompleted(completedCallback);
                return;
            }

            // hook the cancellation handler
            //
            token.Register(
                () =>
                {
                    // Canceling the token aborts any pending request. That makes EndGetResponse
                    // throw, and the throw lands in ProcessException as Canceled.
                    try
                    {
                        if (null != _request)
                            _request.Abort();
                    }
                    catch (Exception)
                    {
                    }
                });

            try
            {
                // This callback runs on a thread chosen by the request. A null request here means
                // DownloadData already timed out and gave up on it.
                _request.BeginGetResponse(r =>
                {
                    try
                    {
                        // if we've already timed out clear the request
                        // and simply return
                        if (null == _request)
                            return;
                        
                        // handle cancellation
                        if (token.IsCancellationRequested)
                        {
                            _request = null;
                            _status = FileDownloadStatus.Canceled;
                        }
                        else
                        {
                            using (var response = _request.EndGetResponse(r))
                            {
                                // The request is cleared before the body is read, so a later
                                // timeout or cancellation no longer tries to abort it.
                                _request = null;

                                _downloadedData = CoreUtilities.ReadData(response.GetResponseStream());
                                _status = FileDownloadStatus.Complete;
                            }
                        }

                        ProcessCompleted(completedCallback);
                    }
                    catch (Exception ex)
                    {
                        this.ProcessException(completedCallback, token, ex);
                    }
                }, null);
            }
            catch (Exception ex)
            {
                this.ProcessException(completedCallback, token, ex);
            }
        }

        /// <summary>
        /// Both the synchronous and the asynchronous path end here, which puts the hook and the
        /// callback on the same thread or context.
        /// </summary>
        private void ProcessCompleted(Action<FileDownloader> completedCallback)
        {
            if (null != _syncContext)
            {
                _syncContext.Send(new SendOrPostCallback(this.NotifyCompleted), completedCallback);
            }
            else
            {
                this.NotifyCompleted(completedCallback);
            }
        }

        /// <summary>
        /// The parameter is typed object so the method fits SendOrPostCallback. The derived-class
        /// hook runs before the caller's callback.
        /// </summary>
        private void NotifyCompleted(object completedCallback)
        {
            this.OnDownloadCompleted();

            if (null != completedCallback)
            {
                ((Action<FileDownloader>)completedCallback)(this);
            }
        }

        /// <summary>
        /// Clears the request and tells a canceled token apart from a real failure. Only a failure
        /// records the exception, and both cases then notify completion.
        /// </summary>
        private CancellationToken ProcessException(Action<FileDownloader> completedCallback, CancellationToken token, Exception e)
        {
            _request = null;

            // handle cancellation
            if (token.IsCancellationRequested)
            {
                _status = FileDownloadStatus.Canceled;
            }
            else
            {
                _error = e;
                _status = FileDownloadStatus.Failed;
            }

            this.ProcessCompleted(completedCallback);

            return token;
        }

        /// <summary>
        /// Returns false only when the URI has no local path. Otherwise it reads the whole file
        /// into DownloadedData, records any failure, notifies completion and returns true.
        /// </summary>
        private bool ReadLocalFile(Action<FileDownloader> completedCallback)
        {
            string localFile = _uri.LocalPath;
            
            if (string.IsNullOrEmpty(localFile))
                return false;

            try
            {
                using (FileStream stream = new FileStream(localFile, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    _request = null;
                    _downloadedData = CoreUtilities.ReadData(stream);
                    _status = FileDownloadStatus.Complete;
                }
            }
            catch (Exception ex)
            {
                _status = FileDownloadStatus.Failed;
                _error = ex;
            }

            this.ProcessCompleted(completedCallback);
            return true;
        }

        protected virtual void OnDownloadCompleted()
        {
        }
    }
}
