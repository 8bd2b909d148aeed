/*
 * Sends log entries to an HTTP endpoint as form-encoded POST bodies, with one request in flight at
 * a time. Log hands each entry to a thread-pool task that filters it, strips paths, encodes it
 * with GetUrlEncodedContent and passes it to WriteLine, which either starts a send or queues the
 * line. A send is a chain of callbacks: Flush creates the request, BeginGetRequestStream writes
 * the bytes, OnWriteEnd asks for the response, and OnBeginGetResponseCompleted clears the
 * in-flight line and starts the next one. Failures pass through Close(false), which starts the
 * backoff timer, and its Retry callback re-enters through FlushNext. _request, _writer,
 * _writeBuffer and _writeCount are shared by these callbacks, while _lines and _current are read
 * and changed under a lock on _lines.
 */
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Diagnostics;

using Path = System.IO.Path;
using NotNullAttribute = JetBrains.Annotations.NotNullAttribute;

namespace Infragistics.UX.Logging
{
    /// <summary>
    /// POSTs each line form-encoded to the endpoint, one request at a time. Lines queue while a
    /// request is pending, and failures retry after an exponential backoff up to 4 minutes.
    /// </summary>
    public sealed class HttpWriter : ILogWriter
    {
        private const int MaxBackoff = 60 * 4 * 1000;
        private const int InitialBackoff = 1000;
        private const int BackoffBase = 2;
        /// <summary>
        /// WriteLine drops any encoded line longer than this many characters.
        /// </summary>
        private const int OneMega = 1232896;
        private const int InitialSize = 4096;
        private readonly ExponentialBackoff _backoff;
        /// <summary>
        /// Holds lines that wait while a request is in flight or while backing off.
        /// </summary>
        private readonly CircularBuffer<string> _lines;
        private readonly Uri _uri;
        private HttpWebRequest _request;
        /// <summary>
        /// Reused for every send and only ever grown, so its length can exceed the current line;
        /// _writeCount says how many bytes are valid.
        /// </summary>
        private byte[] _writeBuffer;
        private Stream _writer;
        /// <summary>
        /// Set in Flush and read later in BeginGetRequestStream, so the request and its body must
        /// belong to the same line.
        /// </summary>
        private int _writeCount;
        private bool _isDisposed;
        private string _current;

        public HttpWriter(Uri uri)
        {
            _lines = new CircularBuffer<string>(512);
            _uri = uri;
            _writeBuffer = new byte[InitialSize];
            // The backoff starts at a 1 s bound, doubles each time, and caps at 240000 ms.
            _backoff = new ExponentialBackoff(InitialBackoff, BackoffBase, MaxBackoff, Retry);
        }

        public LogLevel? Level
        {
            get;
            set;
        }

        public Func<string, string> RemovePathsFunc
        {
            get;
            set;
        }
        
        /// <summary>
        /// Each call starts its own task, so entries logged close together may reach WriteLine, and
        /// the endpoint, in a different order than they were logged.
        /// </summary>
        public void Log(LogContext context, LogLevel level, Exception exception, [NotNull]
                                                                                 string message, params object[] arguments)
        {
            // All work, including level filtering and path stripping, runs on a thread-pool task,
            // so Log never blocks the caller.
            Task<bool>.Factory.StartNew(() =>
                                            {
                                                if (_isDisposed)
                                                {
                                                    return false;
                                                }

                                                if (Level != null && !Level.Value.Enables(level))
                                                {
                                                    return false;
                                                }

                                                try
                                                {
                                                    // If RemovePathsFunc is null or throws, the original
                                                    // message is sent.
                                                    message = RemovePathsFunc(message);
                                                }
                                                catch (Exception)
                                                {
                                                }

                                                // Arguments are reduced to file names before they
                                                // are placed into the message, while the message
                                                // text itself was handled by RemovePathsFunc.
                                                var content = GetUrlEncodedContent(context, level, exception, message, RemoveArgumentsPaths(arguments));
                                                WriteLine(content);

                                                return true;
                                            }, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default);

        }

        /// <summary>
        /// The flag is set first so that callbacks still running see it and stop through
        /// Close(false) instead of starting further requests; queued lines are not sent.
        /// </summary>
        public void Dispose()
        {
            _isDisposed = true;
            var writer = _writer;
            var request = _request;

            if (writer != null)
            {
                _writer.Close();
            }

            if (request != null)
            {
                _request.Abort();
            }
        }

        /// <summary>
        /// Example: with nothing in flight and lines A and B queued, a new line C is put behind B
        /// and A becomes _current, so lines leave in queue order.
        /// </summary>
        private void WriteLine(string line)
        {
            if (line.Length > OneMega)
            {
                return;
            }

            string current;

            lock (_lines)
            {
                // _current is the line in flight. It stays set across failures so that the same
                // line is retried, and is cleared only on success.
                if (_current == null)
                {
                    // The new line goes to the back before the oldest is taken; otherwise it would
                    // jump ahead of lines already waiting.
                    if (_lines.Count != 0)
                    {
                        _lines.Put(line);
                    }

                    _current = _lines.Count == 0 ? line : _lines.Get();
                    current = _current;
                }
                else
                {
                    current = null;
                    _lines.Put(line);
                }
            }

            // While backing off the line stays in _current, and the timer's Retry sends it later.
            if (current != null && !_backoff.IsBackingOff)
            {
                Flush(current);
            }
        }

        /// <summary>
        /// Only encodes the line and starts the request; the network work finishes in the
        /// callbacks. If creating or starting the request throws, Close(false) keeps _current and
        /// schedules a retry of the same line.
        /// </summary>
        private void Flush(string line)
        {
            if (_isDisposed)
            {
                return;
            }

            try
            {
                // UTF-8 needs at most 3 bytes per UTF-16 char, so 4 times the length always fits
                // the encoded line.
                if (line.Length*4 > _writeBuffer.Length)
                {
                    _writeBuffer = new byte[line.Length*4];
                }

                _writeCount = Encoding.UTF8.GetBytes(line, 0, line.Length, _writeBuffer, 0);
                _request = (HttpWebRequest) WebRequest.Create(_uri);
                _request.Method = "POST";
                _request.ContentType = "application/x-www-form-urlencoded; charset=UTF-8";
                // ContentLength must equal the byte count written later in BeginGetRequestStream,
                // which uses the same _writeCount.
                _request.ContentLength = _writeCount;
                _request.BeginGetRequestStream(BeginGetRequestStream, null);
            }
            catch
            {
                Close(false);
            }
        }

        /// <summary>
        /// Called only from Retry. If no line is in flight it takes the oldest queued one, and
        /// returns when the queue is empty.
        /// </summary>
        private void FlushNext()
        {
            lock (_lines)
            {
                if (_current == null)
                {
                    if (_lines.Count == 0)
                    {
                        return;
                    }

                    _current = _lines.Get();
                }
            }

            // After a failure _current is still set, so this resends the same line.
            Flush(_current);
        }

        /// <summary>
        /// Receives the request stream and writes the whole encoded line to it in one asynchronous
        /// write.
        /// </summary>
        private void BeginGetRequestStream(IAsyncResult result)
        {
            if (_isDisposed)
            {
                Close(false);
                return;
            }

            try
            {
                _writer = _request.EndGetRequestStream(result);
                _writer.BeginWrite(_writeBuffer, 0, _writeCount, OnWriteEnd, null);
            }
            catch (Exception)
            {
                Close(false);
            }
        }

        private void OnWriteEnd(IAsyncResult result)
        {
            if (_isDisposed)
            {
                Close(false);
                return;
            }

            try
            {
                _writer.EndWrite(result);
                _writer.Close();
                _writer = null;
                // The request stream must be closed before the response can be requested.
                _request.BeginGetResponse(OnBeginGetResponseCompleted, null);
            }
            catch (Exception)
            {
                Close(false);
            }
        }

        /// <summary>
        /// Success path: closing the response and calling Close(true) clears _current and resets
        /// the backoff before the next line is chosen.
        /// </summary>
        private void OnBeginGetResponseCompleted(IAsyncResult result)
        {
            if (_isDisposed)
            {
                Close(false);
                return;
            }

            try
            {
                var response = (HttpWebResponse) _request.EndGetResponse(result);
                response.Close();
                Close(true);

                string next = null;
                // The next line is claimed as _current under the lock, so a concurrent WriteLine
                // sees a send in flight and only queues its line.
                lock (_lines)
                {
                    if (_current == null && _lines.Count != 0)
                    {
                        _current = _lines.Get();
                        next = _current;
                    }
                }

                if (next != null)
                {
                    Flush(next);
                }
            }
            catch (Exception)
            {
                Close(false);
            }
        }

        /// <summary>
        /// ok tells whether the in-flight line was delivered. Errors from Abort and Close are
        /// ignored so the fields are always cleared in the finally block.
        /// </summary>
        private void Close(bool ok)
        {
            try
            {
                if (_request != null)
                {
                    try
                    {
                        _request.Abort();
                    }
                    catch
                    {
                        ;
                    }
                }

                if (_writer != null)
                {
                    try
                    {
                        _writer.Close();
                    }
                    catch
                    {
                        ;
                    }
                }
            }
            finally
            {
                _request = null;
                _writer = null;

                // Only a delivered line is cleared; on failure _current keeps the line for Retry.
                if (ok)
                {
                    lock (_lines)
                    {
                        _current = null;
                    }
                }
            }

            // Any failure schedules a retry; success or disposal stops the timer and resets the
            // delay.
            if (!ok && !_isDisposed)
            {
                _backoff.BackOff();
            }
            else
            {
                _backoff.Reset();
            }
        }

        /// <summary>
        /// Builds fields s (source), k (support key), b (build info), i (session), t (timestamp), l
        /// (level), m (message), and em and es when there is an exception. Example: source "App",
        /// session "42", level Error and no exception give
        /// "s=App&amp;i=42&amp;t=...&amp;l=Error&amp;m=...".
        /// </summary>
        private string GetUrlEncodedContent(LogContext context, LogLevel level, Exception exception, string message,
                             params object[] arguments)
        {
            var data = new StringBuilder();

            data.Append("s=").Append(Uri.EscapeDataString(context.Source));

            // k and b are left out when empty, so the body can vary in which fields it has.
            if (!string.IsNullOrEmpty(context.SupportKey))
            {
                data.Append("&k=").Append(Uri.EscapeDataString(context.SupportKey));
            }

            if (!string.IsNullOrEmpty(context.BuildInfo))
            {
                data.Append("&b=").Append(Uri.EscapeDataString(context.BuildInfo));
            }

            data.Append("&i=").Append(Uri.EscapeDataString(context.SessionId));
            data.Append("&t=").Append(Uri.EscapeDataString(context.Timestamp.ToString(DateTimeFormatInfo.InvariantInfo)));
            // The level is written as its enum name without escaping.
            data.Append("&l=").Append(level);
            string formatted;
            try
            {
                // The invariant culture is used, so numbers and dates in the message do not depend
                // on the sender's locale.
                formatted = string.Format(CultureInfo.InvariantCulture, message, arguments);
            }
            catch (FormatException)
            {
                formatted = message;
            }

            data.Append("&m=").Append(EscapeDataStringBlock(formatted));

            if (exception != null)
            {
                data.Append("&em=").Append(exception.Message != null ? EscapeDataStringBlock(exception.Message) : string.Empty);
                // Only the outer exception's message and stack trace are sent; inner exceptions
                // are not included.
                data.Append("&es=").Append(exception.StackTrace != null ? EscapeDataStringBlock(exception.StackTrace) : string.Empty);
            }
            return data.ToString();
        }

        /// <summary>
        /// Uri.EscapeDataString rejects long input on older frameworks, so the text is escaped in
        /// 16384-char pieces.
        /// </summary>
        private string EscapeDataStringBlock(string data)
        {
            if (data.Length <= 16384)
            {
                return Uri.EscapeDataString(data);
            }

            // Example: 40000 chars are escaped as pieces of 16384, 16384 and 7232 chars and
            // joined. The capacity of twice the input length is only a starting size, since
            // escaping can grow the text further.
            var result = new StringBuilder(data.Length*2);
            int i = 0;
            for (i = 0; i < data.Length; i += 16384)
            {
                var length = Math.Min(data.Length - i, 16384);
                result.Append(Uri.EscapeDataString(data.Substring(i, length)));
            }

            return result.ToString();
        }

        /// <summary>
        /// Called by the backoff timer. After disposal it only resets the backoff, so no further
        /// attempts are scheduled.
        /// </summary>
        private void Retry()
        {
            if (_isDisposed)
            {
                _backoff.Reset();
                return;
            }

            FlushNext();
        }

        /// <summary>
        /// Returns a new array of the same length and leaves the caller's array as it is.
        /// </summary>
        private object[] RemoveArgumentsPaths(object[] arguments)
        {
            object[] safe = new object[arguments.Length];

            for (int i = 0; i < arguments.Length; i++)
            {
                try
                {
                    // Each argument is reduced to its file name portion, so for example a
                    // directory path drops everything before the last separator. Non-path values
                    // usually pass through unchanged.
                    safe[i] = arguments[i] != null ? Path.GetFileName(arguments[i].ToString()) : null;
                }
                catch (Exception)
                {
                    // If ToString or GetFileName throws, the original object is kept for that
                    // argument.
                    safe[i] = arguments[i];
                }
            }

            return safe;
        }
    }
}
