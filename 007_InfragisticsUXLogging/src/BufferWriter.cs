namespace Infragistics.UX.Logging {
    using System;

    /// <summary>
    /// An in memory circular buffer to capture the last n lines of the output
    /// </summary>
#if INTERNAL
    internal sealed class BufferWriter : ILogWriter {
#else
    public sealed class BufferWriter : ILogWriter {
#endif
        private readonly ILogFormatter _formatter;
        private readonly CircularBuffer<string> _buffer;
        private bool _isDisposed;

        public BufferWriter(int capacity) : this(DefaultLogFormatter.Instance, capacity) 
        {
        }

        public BufferWriter(ILogFormatter formatter, int capacity) {
            if (capacity <= 0) {
                throw new ArgumentException("Must be greater than zero", "capacity");
            }
            this.Capacity = capacity;
            _formatter = formatter;
            _buffer = new CircularBuffer<string>(capacity + 1);
        }


        public int Capacity { get; private set; }

        public string[] Content {
            get {
                lock (_buffer) {
                    return _buffer.ToArray();
                }
            }
        }

        public LogLevel? Level { get; set; }

        public void Log(LogContext context, LogLevel level, Exception exception, string message, params object[] arguments) {
            if (_isDisposed) {
                return;
            }

            if (this.Level != null && !this.Level.Value.Enables(level)) {
                return;
            }

            string asText = _formatter.Format(context, level, exception, message, LogBase.RemovePaths(arguments));
            lock (_buffer) {
                _buffer.Put(asText);
            }
        }


        public void Dispose() {
            _isDisposed = true;
        }
    }


    public class CircularBuffer<T> {
        //fixed size buffer
        private readonly T[] _buffer;

        //points to our starting element
        private int _first;

        //points to our ending element
        private int _last;

        /// <summary>
        /// Create a new CircularBuffer, capacity specifies the number of items that can be stored
        /// </summary>
        /// <param name="capacity">Number of items the buffer can hold</param>
        public CircularBuffer(int capacity) {
            if (capacity < 0) {
                throw new ArgumentException(
                    "capacity must be greater than or equal to zero.", "capacity");
            }
            _buffer = new T[capacity];
            _first = _last = 0;
        }

        /// <summary>
        /// Get the number of elements actually contained in the CircularBuffer
        /// </summary>
        public int Count {
            get {
                return _last < _first
                    ? _last + _buffer.Length - _first
                    : _last - _first;
            }
        }


        /// <summary>
        /// Clear the list
        /// </summary>
        public void Clear() {
            Array.Clear(_buffer, 0, _buffer.Length);
            _first = _last = 0;
        }


        /// <summary>
        /// Put a new item into the CircularBuffer. If the buffer is full, you overwrite the oldest item.
        /// </summary>
        /// <param name="item">The item to add.</param>
        public void Put(T item) {
            _buffer[_last++] = item;

            //if we're at the end of the buffer, loop around the the beginning
            if (_last == _buffer.Length) {
                _last = 0;
            }

            //if we're at the start, increment this pointer (thus overwriting)
            if (_last == _first) {
                ++_first;
                if (_first == _buffer.Length) {
                    _first = 0;
                }
            }
        }


        /// <summary>
        /// Get the first item in the CircularBuffer
        /// </summary>
        public T Get() {
            if (this.Count == 0) {
                throw new InvalidOperationException("Buffer is empty.");
            }
            // retrieve the next item
            T item = _buffer[_first++];
            //if we're at the end of the buffer, loop around the the beginning
            if (_first == _buffer.Length) {
                _first = 0;
            }
            return item;
        }


        /// <summary>
        /// Return all contained items into an array (from first to last).
        /// </summary>
        /// <returns>List of all items in the CircularBuffer</returns>
        public T[] ToArray() {
            T[] retArray = new T[this.Count];

            //return an empty array if we have not items in our underlying buffer
            if (_first == _last) {
                return retArray;
            }
            if (_first < _last) {
                Array.Copy(_buffer, _first, retArray, 0, _last - _first);
            }
            else {
                Array.Copy(_buffer, _first, retArray, 0, _buffer.Length - _first);
                Array.Copy(_buffer, 0, retArray, _buffer.Length - _first, _last);
            }
            return retArray;
        }
    }
}
