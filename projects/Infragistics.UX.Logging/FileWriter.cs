/*
 * Appends formatted log messages to a file using asynchronous writes. WriteLine either starts a
 * write itself or, while _writing is set, queues the line in a bounded CircularBuffer. Each
 * completed write callback drains that queue one line at a time. Flush(string) opens the file
 * lazily, encodes the line as UTF-8 and, when a size limit is set, rotates the file before a write
 * would pass it. A write failure closes the stream, and a later message reopens it.
 */
using System;
using System.IO;
using System.Text;

using NotNullAttribute = JetBrains.Annotations.NotNullAttribute;
using StringFormatMethodAttribute = JetBrains.Annotations.StringFormatMethodAttribute;

namespace Infragistics.UX.Logging
{
    public sealed class FileWriter : ILogWriter
    {
        /// <summary>
        /// Lines longer than this many characters are discarded without being written.
        /// </summary>
        private const int OneMega = 1232896;
        /// <summary>
        /// Starting size in bytes of the reusable encode buffer; it grows to fit longer lines.
        /// </summary>
        private const int InitialSize = 4096;

        private readonly ILogFormatter _formatter;
        /// <summary>
        /// Lines waiting while a write is in progress. This object also serves as the lock guarding
        /// _writing.
        /// </summary>
        private readonly CircularBuffer<string> _lines;
        private readonly int _maxSize;
        private readonly FileInfo _outputFile;

        private byte[] _writeBuffer;
        private FileStream _writer;
        /// <summary>
        /// Set while a line is being written or queued lines remain to drain; guarded by the _lines
        /// lock.
        /// </summary>
        private bool _writing;
        /// <summary>
        /// Bytes in the file so far. Seeded from the file length when it is opened and increased by
        /// each encoded line.
        /// </summary>
        private long _currentSize;
        private bool _isDisposed;

        /// <summary>
        /// Uses the shared DefaultLogFormatter. A maxSize of -1 turns rotation off.
        /// </summary>
        public FileWriter(FileInfo outputFile, int maxSize)
            : this(DefaultLogFormatter.Instance, outputFile, maxSize)
        {

        }

        public FileWriter(DefaultLogFormatter formatter, FileInfo outputFile, int maxSize)
        {
            _formatter = formatter;
            _maxSize = maxSize;
            // With 512 slots the queue holds 511 lines and overwrites the oldest beyond that.
            _lines = new CircularBuffer<string>(512);
            _writeBuffer = new byte[InitialSize];
            _outputFile = outputFile;
        }

        public LogLevel? Level
        {
            get;
            set;
        }

        public void Log(LogContext context, LogLevel level, Exception exception, [NotNull]
                                                                                 string message, params object[] arguments)
        {
            if (_isDisposed)
            {
                return;
            }

            if (Level != null && !Level.Value.Enables(level))
            {
                return;
            }

            WriteLine(_formatter.Format(context, level, exception, message, arguments));
        }

        /// <summary>
        /// Marks the writer disposed so later writes stop, then closes the stream, ignoring close
        /// errors.
        /// </summary>
        public void Dispose()
        {
            _isDisposed = true;

            // Close the _writer if there is one
            var writer = _writer;
            if (writer != null)
            {
                try
                {
                    writer.Close();
                }
                catch
                {
                    ;
                }
            }
        }

        /// <summary>
        /// Under the lock, if no write is running, the oldest queued line is taken first and the
        /// new one queued behind it, which keeps lines in order. Otherwise the line is only queued.
        /// The actual write happens outside the lock.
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
                if (_writing == false)
                {
                    if (_lines.Count == 0)
                    {
                        current = line;
                    }
                    else
                    {
                        current = _lines.Get();
                        _lines.Put(line);
                    }

                    _writing = true;
                }
                else
                {
                    current = null;
                    _lines.Put(line);
                }
            }

            if (current != null)
            {
                Flush(current);
            }
        }

        /// <summary>
        /// Drains the queue, writing one line per pass while writes finish synchronously. When a
        /// write goes asynchronous this returns, and its OnWriteEnd callback resumes draining.
        /// _writing is cleared only when the queue is found empty, inside the lock.
        /// </summary>
        private void Flush()
        {
            string current;

            do
            {
                lock (_lines)
                {
                    if (_lines.Count == 0)
                    {
                        _writing = false;
                        break;
                    }

                    current = _lines.Get();
                }

            } while (Flush(current));
        }

        /// <summary>
        /// Returns true only when the write completed synchronously, telling the caller to go on
        /// with the next line. The encode buffer is sized at four bytes per character, enough for
        /// any UTF-8 encoding of the string. If adding the line would pass maxSize, the file is
        /// rotated first: with maxSize 1000, 990 bytes written and a 20-byte line, 1010 &gt; 1000
        /// triggers rotation. On any exception the stream is closed and false is returned.
        /// </summary>
        private bool Flush(string line)
        {
            if (_isDisposed)
            {
                return false;
            }

            try
            {
                if (_writer == null)
                {
                    _writer = _outputFile.Open(FileMode.Append, FileAccess.Write, FileShare.Read);
                    _currentSize = _outputFile.Length;
                }

                if (line.Length * 4 > _writeBuffer.Length)
                {
                    _writeBuffer = new byte[line.Length * 4];
                }

                int count = Encoding.UTF8.GetBytes(line, 0, line.Length, _writeBuffer, 0);

                if (_maxSize != -1 && _currentSize + count > _maxSize)
                {
                    Rotate();
                }

                _currentSize += count;

                // OnWriteEnd finishes this write and continues draining the queue.
                var result = _writer.BeginWrite(_writeBuffer, 0, count, OnWriteEnd, null);

                return result.CompletedSynchronously;
            }
            catch
            {
                Close();
                return false;
            }
        }

        /// <summary>
        /// Completes the write, flushes the stream to the file, then writes the next queued line.
        /// Any failure closes the stream.
        /// </summary>
        private void OnWriteEnd(IAsyncResult result)
        {
            if (_isDisposed)
            {
                Close();
            }

            try
            {
                _writer.EndWrite(result);
                _writer.Flush();

                Flush();
            }
            catch (Exception)
            {
                Close();
            }
        }

        /// <summary>
        /// Clearing _writing lets the next WriteLine start a new write, which reopens the file in
        /// Flush. Lines still queued are written before the new one.
        /// </summary>
        private void Close()
        {
            if (_writer != null)
            {
                try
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
                finally
                {
                    _writer = null;
                    _writing = false;
                }
            }
        }

        /// <summary>
        /// Copies the current file to a sibling with ".1" appended, replacing any existing copy.
        /// For a file already ending in ".1", the copy goes to the name without that suffix. When a
        /// stream was open, the log is then reopened with FileMode.Create so it starts empty, and
        /// _currentSize is reset from its length.
        /// </summary>
        private void Rotate()
        {
            if (_isDisposed)
            {
                return;
            }

            if (_writer != null)
            {
                _writer.Close();
            }

            var current = _outputFile.FullName;
            string target;
            if (current.EndsWith(".1", StringComparison.Ordinal) && current.Length > 2)
            {
                target = current.Substring(0, current.Length - 2);
            }
            else
            {
                target = _outputFile.FullName + ".1";
            }

            _outputFile.CopyTo(target, true);

            if (_writer != null)
            {
                _writer = _outputFile.Open(FileMode.Create, FileAccess.Write, FileShare.Read);
                _outputFile.Refresh();
                _currentSize = _outputFile.Length;
            }
        }
    }
}
