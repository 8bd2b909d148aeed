/*
 * Keeps the most recent formatted log messages in memory so they can be read back later as an
 * array. Each accepted message is formatted by the ILogFormatter and put into a CircularBuffer,
 * which drops the oldest entry once Capacity messages are held. Writes, reads and clears all lock
 * the buffer object, so Content can be taken while other threads log.
 */
using System;

using NotNullAttribute = JetBrains.Annotations.NotNullAttribute;
using StringFormatMethodAttribute = JetBrains.Annotations.StringFormatMethodAttribute;

namespace Infragistics.UX.Logging
{
    public sealed class BufferWriter : ILogWriter
    {
        private readonly ILogFormatter _formatter;
        private readonly CircularBuffer<string> _buffer;
        private bool _isDisposed;

        /// <summary>
        /// Uses the shared DefaultLogFormatter instance.
        /// </summary>
        public BufferWriter(int capacity)
            : this((ILogFormatter) DefaultLogFormatter.Instance, capacity)
        {

        }

        public BufferWriter(ILogFormatter formatter, int capacity)
        {
            // Zero is rejected here even though CircularBuffer accepts it. The buffer gets one
            // slot more than Capacity, as it keeps one slot empty.
            if (capacity <= 0)
            {
                throw new ArgumentException("Must be greater than zero", "capacity");
            }

            Capacity = capacity;
            _formatter = formatter;
            _buffer = new CircularBuffer<string>(capacity + 1);
        }

        public int Capacity
        {
            get;
            private set;
        }

        public LogLevel? Level
        {
            get;
            set;
        }

        /// <summary>
        /// Returns a copy ordered oldest to newest. With Capacity 3, after logging a, b, c and d it
        /// holds b, c, d.
        /// </summary>
        public string[] Content
        {
            get
            {
                lock (_buffer)
                {
                    return _buffer.ToArray();
                }
            }
        }

        public void Clear()
        {
            lock (_buffer)
            {
                _buffer.Clear();
            }
        }

        /// <summary>
        /// Messages are dropped once the writer is disposed, or when a non-null Level does not
        /// enable them. Formatting runs outside the lock, so only the Put is serialized.
        /// </summary>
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

            string formatted = _formatter.Format(context, level, exception, message, arguments);

            lock (_buffer)
            {
                _buffer.Put(formatted);
            }
        }

        /// <summary>
        /// Only stops later Log calls; buffered content stays readable through Content and can
        /// still be cleared.
        /// </summary>
        public void Dispose()
        {
            _isDisposed = true;
        }
    }
}
