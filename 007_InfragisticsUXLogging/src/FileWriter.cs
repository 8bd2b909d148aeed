namespace Infragistics.UX.Logging {
    using System;
    using System.IO;
    using System.Text;

    /// <summary>
    /// Write log entries to a text file.
    /// </summary>
#if INTERNAL
    internal sealed class FileWriter : ILogWriter {
#else
    public sealed class FileWriter : ILogWriter {
#endif
        private const int       OneMega         = 1232896;
        private const int       InitialSize     = 4096;
        

        private readonly ILogFormatter                  _formatter;
        private readonly CircularBuffer<string>         _lines;
        private readonly int                            _maxSize;
        private readonly FileInfo                       _outputFile;        

        private bool                                    _writing;
        private byte[]                                  _writeBuffer;
        private Stream                                  _writer;
        private long                                    _currentSize;
        private bool                                    _isDisposed;


        /// <summary>
        /// Intantiates a new instance of <see cref="FileWriter" />
        /// </summary>
        /// <param name="outputFile">File to where log entries will be written</param>
        /// <param name="maxSize">Maximum file size after which log file is rotated</param>
        public FileWriter(FileInfo outputFile, int maxSize)
            : this(DefaultLogFormatter.Instance, outputFile, maxSize) {}

        
        /// <summary>
        /// Intantiates a new instance of <see cref="FileWriter" />
        /// </summary>
        /// <param name="outputFile">File to where log entries will be written</param>
        /// <param name="maxSize">Maximum file size after which log file is rotated</param>
        /// <param name="formatter">Log entry formatter</param>
        public FileWriter(DefaultLogFormatter formatter, FileInfo outputFile, int maxSize) {
            _formatter      = formatter;
            _maxSize        = maxSize;
            _lines          = new CircularBuffer<string>(512);
            _writeBuffer    = new byte[InitialSize];
            _outputFile     = outputFile;
        }
        

        /// <summary>
        /// Gets or sets the <see cref="LogLevel" /> supported by this log writer.
        /// </summary>
        public LogLevel? Level { get; set; }


        /// <summary>
        /// Writes a new log message to the associated text file writer.
        /// </summary>
        /// <param name="level">The log level</param>
        /// <param name="context">Inspector keywords context.</param>
        /// <param name="exception">Optional exception instance.</param>
        /// <param name="message">Log entry message. May contain format string in the form of "{}".</param>
        /// <param name="arguments">Optional log parameters. May be nested exceptions.</param>
        public void Log(LogContext context, LogLevel level, Exception exception, string message, params object[] arguments) {
            if (_isDisposed) {
                return;
            }

            if (this.Level != null && !this.Level.Value.Enables(level)) {
                return;
            }

            WriteLine(_formatter.Format(context, level, exception, message, arguments));
        }


        /// <summary>
        /// Releases all resources used by the <see cref="FileWriter" />.
        /// </summary>
        public void Dispose() {
            _isDisposed = true;
            Stream writer = _writer;
            if (writer != null) {
                try {
                    writer.Close();
                }
                catch {}
            }
        }


        private void WriteLine(string line) {
            if (line.Length > OneMega) {
                return;
            }

            string writeNow;
            lock (_lines) {
                if (!_writing) {
                    if (_lines.Count == 0) {
                        writeNow = line;
                    }
                    else {
                        writeNow = _lines.Get();
                        _lines.Put(line);
                    }
                    _writing = true;
                }
                else {
                    writeNow = null;
                    _lines.Put(line);
                }
            }
            if (writeNow != null) {
                Flush(writeNow);
            }
        }

        private void Flush() {
            string line;
            do {
                lock (_lines) {
                    if (_lines.Count == 0) {
                        _writing = false;
                        break;
                    }
                    line = _lines.Get();
                }
            } while (Flush(line));
        }

        private bool Flush(string line) {
            if (_isDisposed) {
                return false;
            }

            try {
                if (_writer == null) {
                    _writer = _outputFile.Open(FileMode.Append, FileAccess.Write, FileShare.Read);
                    _currentSize = _outputFile.Length;
                }

                if (line.Length * 4 > _writeBuffer.Length) {
                    _writeBuffer = new byte[line.Length * 4];
                }

                int bufferSize = Encoding.UTF8.GetBytes(line, 0, line.Length, _writeBuffer, 0);
                if (_maxSize != -1 && _currentSize + bufferSize > _maxSize) {
                    Rotate();
                }
                _currentSize += bufferSize;
                IAsyncResult asyncResult = _writer.BeginWrite(_writeBuffer, 0, bufferSize, OnWriteEnd, null);
                //we call Flush again synchronously if EndWrite was also called synchronously
                return asyncResult.CompletedSynchronously;
            }
            catch {
                Close();
                return false;
            }
        }

        private void OnWriteEnd(IAsyncResult result) {
            if (_isDisposed) {
                Close();
            }
            try {
                _writer.EndWrite(result);
                _writer.Flush();
                Flush();
            }
            catch {
                Close();
            }
        }

        private void Close() {
            if (_writer != null) {
                try {
                    _writer.Close();
                }
                catch {
                    // ignored
                }
                finally {
                    _writer = null;
                    _writing = false;
                }
            }
        }


        private void Rotate() {
            if (_isDisposed) {
                return;
            }

            // close writer
            if (_writer != null) {
                _writer.Close();
            }

            // rename existing log
            string currentName = _outputFile.FullName;
            string newName;
            if (currentName.EndsWith(".1", StringComparison.Ordinal) && currentName.Length > 2) {
                newName = currentName.Substring(0, currentName.Length - 2);
            }
            else {
                newName = _outputFile.FullName + ".1";
            }

            _outputFile.CopyTo(newName, true);
            if (_writer != null) {
                _writer = _outputFile.Open(FileMode.Create, FileAccess.Write, FileShare.Read);
                _outputFile.Refresh();
                _currentSize = _outputFile.Length;
            }
        }
    }
}
