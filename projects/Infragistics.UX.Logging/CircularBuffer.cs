/*
 * Fixed-size ring used as a bounded queue in which new items overwrite the oldest. _first indexes
 * the oldest item and _last the next free slot. One slot always stays empty so that equal indexes
 * mean empty, which means a capacity of n holds at most n - 1 items. The class does no locking, so
 * callers must serialize access.
 */
using System;

namespace Infragistics.UX.Logging
{
    public class CircularBuffer<T>
    {
        private readonly T[] _buffer;
        private int _first;
        private int _last;

        public CircularBuffer(int capacity)
        {
            if (capacity < 0)
            {
                throw new ArgumentException("capacity must be greater than or equal to zero.", "capacity");
            }

            _buffer = new T[capacity];
            _first = 0;
            _last = 0;
        }

        /// <summary>
        /// When the items wrap past the end, the length is added back: with length 4, _first 2 and
        /// _last 1, the count is (1 + 4) - 2 = 3.
        /// </summary>
        public int Count
        {
            get
            {
                if (_last < _first)
                {
                    return (_last + _buffer.Length) - _first;
                }

                return _last - _first;
            }
        }

        /// <summary>
        /// Zeroing the array drops the references to old items.
        /// </summary>
        public void Clear()
        {
            Array.Clear(_buffer, 0, _buffer.Length);
            _first = 0;
            _last = 0;
        }

        /// <summary>
        /// When the write makes _last catch up to _first, the oldest item is discarded by advancing
        /// _first. With capacity 3 holding a and b, putting c leaves b and c.
        /// </summary>
        public void Put(T item)
        {
            _buffer[_last] = item;
            _last = _last + 1;

            if (_last == _buffer.Length)
            {
                _last = 0;
            }

            if (_last == _first)
            {
                _first = _first + 1;
                if (_first == _buffer.Length)
                {
                    _first = 0;
                }
            }
        }

        /// <summary>
        /// Removes and returns the oldest item; throws on an empty buffer.
        /// </summary>
        public T Get()
        {
            if (Count == 0)
            {
                throw new InvalidOperationException("Buffer is empty.");
            }

            T item = _buffer[_first];

            _first = _first + 1;
            if (_first == _buffer.Length)
            {
                _first = 0;
            }

            return item;
        }

        /// <summary>
        /// A wrapped ring is copied in two pieces: from _first to the end, then from 0 up to _last.
        /// </summary>
        public T[] ToArray()
        {
            T[] data = new T[Count];
            if (_first == _last)
            {
                return data;
            }

            if (_first < _last)
            {
                Array.Copy(_buffer, _first, data, 0, _last - _first);
            }
            else
            {
                Array.Copy(_buffer, _first, data, 0, _buffer.Length - _first);
                Array.Copy(_buffer, 0, data, _buffer.Length - _first, _last);
            }

            return data;
        }
    }
}
