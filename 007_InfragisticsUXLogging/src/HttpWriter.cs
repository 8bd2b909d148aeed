namespace Infragistics.UX.Logging {
    using System;
    using System.Globalization;
    using System.IO;
    using System.Net;
    using System.Text;
    using System.Threading.Tasks;

    /// <summary>
    /// Writes log entries to a HTTP endpoint as URL Encoded values
    /// </summary>
#if INTERNAL
    internal sealed class HttpWriter : ILogWriter {
#else
    public sealed class HttpWriter : ILogWriter {
#endif
        private const int       OneMega         = 1232896;
        private const int       InitialSize     = 4096;
        private const int       MaxBackoff      = 240000;
        private const int       InitialBackoff  = 1000;
        private const int       BackoffBase     = 2;


        private readonly CircularBuffer<string>     _lines;
        private readonly Uri                        _uri;
        private readonly ExponentialBackoff         _backoff;
        
        private HttpWebRequest                      _request;
        private byte[]                              _writeBuffer;
        private Stream                              _writer;
        private int                                 _writeCount;
        private bool                                _isDisposed;
        private string                              _current;


        /// <summary>
        /// Intantiates a new instance of <see cref="HttpWriter" />
        /// </summary>
        /// <param name="uri">Absolute service endpoint where URL encoded log entries will be dispatched</param>
        public HttpWriter(Uri uri) {
            _lines          = new CircularBuffer<string>(512);            
            _uri            = uri;
            _writeBuffer    = new byte[InitialSize];            
            _backoff        = new ExponentialBackoff(InitialBackoff, BackoffBase, MaxBackoff, this.Retry);
        }


        /// <summary>
        /// Gets or sets the <see cref="LogLevel" /> supported by this log writer.
        /// </summary>
        public LogLevel? Level { get; set; }

        /// <summary>
        /// Writes a new log message to the associated HTTP endpoint.
        /// </summary>
        /// <param name="level">The log level</param>
        /// <param name="context">Inspector keywords context.</param>
        /// <param name="exception">Optional exception instance.</param>
        /// <param name="message">Log entry message. May contain format string in the form of "{}".</param>
        /// <param name="arguments">Optional log parameters. May be nested exceptions.</param>
        public void Log(LogContext context, LogLevel level, Exception exception, string message, params object[] arguments) {
            Task.Factory.StartNew(() => {
                if (_isDisposed) {
                    return;
                }

                if (this.Level != null && !this.Level.Value.Enables(level)) {
                    return;
                }

                string urlEncoded = GetUrlEncodedContent(context, level, exception, message, LogBase.RemovePaths(arguments));
                WriteLine(urlEncoded);
            });
        }


        /// <summary>
        /// Releases all resources used by the <see cref="HttpWriter" />.
        /// </summary>
        public void Dispose() {
            _isDisposed = true;

            Stream writer           = _writer;
            HttpWebRequest request  = _request;

            if (writer != null) {
                _writer.Close();
            }
            if (request != null) {
                _request.Abort();
            }
        }


        /// <summary>
        /// Writes now if not backing off
        /// </summary>
        /// <param name="line">Log entry</param>
        private void WriteLine(string line) {
            if (line.Length > OneMega) {
                return;
            }

            string writeNow;
            lock (_lines) {
                // nothing in the air, preempt queue
                if (_current == null) {
                    if (_lines.Count != 0) {
                        _lines.Put(line);
                    }
                    _current = (_lines.Count == 0)
                                    ? line
                                    : _lines.Get();
                    writeNow = _current;
                }
                else {
                    writeNow = null;
                    _lines.Put(line);
                }
            }
            if (writeNow != null && !_backoff.IsBackingOff) {
                Flush(writeNow);
            }
        }

        /// <summary>
        /// Sends HTTP request
        /// </summary>
        /// <param name="line">URL encoded log entry</param>
        private void Flush(string line) {
            if (_isDisposed) {
                return;
            }

            try {
                if (line.Length * 4 > _writeBuffer.Length) {
                    _writeBuffer = new byte[line.Length * 4];
                }

                _writeCount = Encoding.UTF8.GetBytes(line, 0, line.Length, _writeBuffer, 0);
                _request = (HttpWebRequest)WebRequest.Create(_uri);

                _request.Method         = "POST";
                _request.ContentType    = "application/x-www-form-urlencoded; charset=UTF-8";
                _request.ContentLength  = _writeCount;
                _request.BeginGetRequestStream(this.BeginGetRequestStream, null);
            }
            catch {
                Close(false);
            }
        }

        /// <summary>
        /// Flushes next line if needed.
        /// </summary>
        private void FlushNext() {
            lock (_lines) {
                if (_current == null) {
                    if (_lines.Count == 0) {
                        return;
                    }
                    _current = _lines.Get();
                }
            }
            Flush(_current);
        } 


        /// <summary>
        /// Handles a <see cref="HttpWebRequest.BeginGetRequestStream" />.
        /// </summary>
        /// <param name="result"><see cref="IAsyncResult" /> instance.</param>
        private void BeginGetRequestStream(IAsyncResult result) {
            if (_isDisposed) {
                Close(false);
                return;
            }

            try {                
                _writer = _request.EndGetRequestStream(result);
                _writer.BeginWrite(_writeBuffer, 0, _writeCount, this.OnWriteEnd, null);
            }
            catch {                
                Close(false);
            }
        }


        /// <summary>
        /// Handles a <see cref="Stream.BeginWrite" />.
        /// </summary>
        /// <param name="result"><see cref="IAsyncResult" /> instance.</param>
        private void OnWriteEnd(IAsyncResult result) {
            if (_isDisposed) {
                Close(false);
                return;
            }

            try {
                _writer.EndWrite(result);
                _writer.Close();
                _writer = null;

                _request.BeginGetResponse(this.OnBeginGetResponseCompleted, null);
            }
            catch {
                Close(false);
            }
        }


        /// <summary>
        /// Handles a <see cref="WebRequest.BeginGetResponse" />.
        /// </summary>
        /// <param name="result"><see cref="IAsyncResult" /> instance.</param>
        private void OnBeginGetResponseCompleted(IAsyncResult result) {
            if (_isDisposed) {
                Close(false);
                return;
            }

            try {
                // don't really care about result here
                HttpWebResponse response = (HttpWebResponse)_request.EndGetResponse(result);
                response.Close();
                Close(true);

                string next = null;
                lock (_lines) {
                    if (_current == null && _lines.Count != 0) {
                        _current = _lines.Get();
                        next = _current;
                    }
                }

                if (next != null) {
                    Flush(next);
                }
            }
            catch {
                Close(false);
            }
        }


        /// <summary>
        /// Closes managed stream for current HTTP request
        /// </summary>
        private void Close(bool ok) {
            try {
                if (_request != null) {
                    try {
                        _request.Abort();
                    }
                    catch {}
                }
                
                if (_writer != null) {
                    try {
                        _writer.Close();
                    }
                    catch {}
                }
            }
            finally {
                _request = null;
                _writer = null;
                if (ok) {
                    lock (_lines) {
                        _current = null;
                    }
                }
            }

            if (!ok && !_isDisposed) {
                _backoff.BackOff();
            }
            else {
                _backoff.Reset();
            }
        }


        /// <summary>
        /// Gets as Utf8 url encoded content.
        /// </summary>
        /// <param name="level">The log level</param>
        /// <param name="context">Inspector keywords context.</param>
        /// <param name="exception">Optional exception instance.</param>
        /// <param name="message">Log entry message. May contain format string in the form of "{}".</param>
        /// <param name="arguments">Optional log parameters. May be nested exceptions.</param>
        private string GetUrlEncodedContent(LogContext context, LogLevel level, Exception exception, string message, params object[] arguments) {
            // not too many entries, stringbuilder is plenty fast.
            StringBuilder logEntry = new StringBuilder();
            logEntry.Append("s=").Append(Uri.EscapeDataString(context.Source));
            if (!string.IsNullOrEmpty(context.SupportKey)) {
                logEntry.Append("&k=").Append(Uri.EscapeDataString(context.SupportKey));
            }
            if (!string.IsNullOrEmpty(context.BuildInfo)) {
                logEntry.Append("&b=").Append(Uri.EscapeDataString(context.BuildInfo));
            }
            logEntry.Append("&i=").Append(Uri.EscapeDataString(context.SessionId));
            logEntry.Append("&t=").Append(Uri.EscapeDataString(context.Timestamp.ToString(DateTimeFormatInfo.InvariantInfo)));
            logEntry.Append("&l=").Append(level.ToString());
            string formatted;
            try {
                formatted = string.Format(CultureInfo.InvariantCulture, message, arguments);
            }
            catch (FormatException) {
                formatted = message;
            }
            logEntry.Append("&m=").Append(Uri.EscapeDataString(formatted));
            if (exception != null) {
                logEntry.Append("&em=").Append(Uri.EscapeDataString(exception.Message ?? string.Empty));
                logEntry.Append("&es=").Append(Uri.EscapeDataString(exception.StackTrace ?? string.Empty));
            }
            return logEntry.ToString();
        }


        private void Retry() {
            if (_isDisposed) {
                _backoff.Reset();
                return;
            }

            FlushNext();
        }
    }
}
