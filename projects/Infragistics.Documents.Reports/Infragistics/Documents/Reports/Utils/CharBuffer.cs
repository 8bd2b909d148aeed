/*
 * Keeps a growable char array with a separate count of used slots, so appends write at the end and
 * the array grows only when it is full. Byte input is widened one byte to one char with no code
 * page decoding, and Bytes splits chars back into bytes in a chosen order. IndexOf, Replace,
 * ToLower, ToUpper, ToString and the enumerator look only at the first Count slots, while the
 * indexer and Buffer expose the whole array, including the unused slots past Count.
 */
using System;
using System.Collections;
using System.Collections.Generic;


namespace Infragistics.Documents.Reports.Utils
{
    public class CharBuffer : IEnumerable<char>
    {
        #region Fields

        /// <summary>
        /// Backing store whose length always equals _capacity; slots at _count and beyond hold
        /// default or stale chars.
        /// </summary>
        private char[] _buffer;
        /// <summary>
        /// Number of chars in use, which is also the index where the next append writes.
        /// </summary>
        private int _count;
        private int _capacity;

        #endregion // Fields

        #region Constructor

        public CharBuffer()
            : this(10)
        { }

        /// <summary>
        /// Allocates exactly capacity slots with a count of zero; a capacity of 0 is allowed
        /// because Grow then jumps to 10.
        /// </summary>
        public CharBuffer(int capacity)
        {
            _capacity = capacity;
            _buffer = new char[capacity];
        }

        /// <summary>
        /// Widens each byte to a char code and fills the buffer, so Count equals the input length;
        /// an empty array gets a default 10-slot buffer instead of a zero-length one.
        /// </summary>
        public CharBuffer(byte[] buffer)
        {
            if (buffer == null)
                throw new ArgumentNullException("buffer");

            _capacity = buffer.Length;
            if (_capacity > 0)
            {
                _buffer = new char[_capacity];
                _count = _capacity;
                Array.Copy(buffer, _buffer, _count);
            }
            else
            {
                _capacity = 10;
                _buffer = new char[_capacity];
            }
        }

        /// <summary>
        /// Copies the chars into a new array so later edits to the argument do not reach this
        /// buffer; empty input is handled as in the byte constructor.
        /// </summary>
        public CharBuffer(char[] buffer)
        {
            if (buffer == null)
                throw new ArgumentNullException("buffer");

            _capacity = buffer.Length;
            if (_capacity > 0)
            {
                _buffer = new char[_capacity];
                _count = _capacity;
                Array.Copy(buffer, _buffer, _count);
            }
            else
            {
                _capacity = 10;
                _buffer = new char[_capacity];
            }
        }

        #endregion // Constructor

        #region Methods

        #region Private

        /// <summary>
        /// Quadruples the capacity (the shift by 2 multiplies by 4, so 10 becomes 40, then 160) and
        /// copies only the used slots; a capacity of 0 restarts at 10, which keeps the callers'
        /// grow loops from spinning forever on zero.
        /// </summary>
        private void Grow()
        {
            if (_capacity > 0)
                _capacity <<= 2;
            else
                _capacity = 10;
            char[] buffer = new char[_capacity];
            Array.Copy(_buffer, buffer, _count);
            _buffer = buffer;
        }

        #endregion // Private

        #region Public

        /// <summary>
        /// Returns the live backing array, not a copy; its length is the capacity, so callers must
        /// pair it with Count, as Add(CharBuffer) does.
        /// </summary>
        public char[] Buffer
        {
            get { return _buffer; }
        }

        public int Count
        {
            get { return _count; }
        }

        /// <summary>
        /// Indexes the backing array directly, so positions between Count and the capacity can be
        /// read and written without changing Count.
        /// </summary>
        public char this[int index]
        {
            get { return _buffer[index]; }
            set { _buffer[index] = value; }
        }

        /// <summary>
        /// Stores the byte's value as a char code without any code page decoding.
        /// </summary>
        public void Add(byte b)
        {
            if (_count >= _capacity)
                Grow();
            _buffer[_count] = (char)b;
            _count++;
        }

        public void Add(byte[] buffer)
        {
            if (buffer == null)
                throw new ArgumentNullException("buffer");

            Add(buffer, buffer.Length);
        }

        /// <summary>
        /// Clamps size to the array length, then grows until everything fits before copying: adding
        /// 30 bytes to a 10-slot buffer holding 5 needs 35 slots, so it grows once to 40.
        /// </summary>
        public void Add(byte[] buffer, int size)
        {
            if (buffer == null)
                throw new ArgumentNullException("buffer");

            if (size > buffer.Length)
                size = buffer.Length;
            while (_count + size > _capacity)
                Grow();
            for (int i = 0; i < size; )
            {
                _buffer[_count++] = (char)buffer[i++];
            }
        }

        public void Add(char ch)
        {
            if (_count >= _capacity)
                Grow();
            _buffer[_count] = ch;
            _count++;
        }

        public void Add(char[] buffer)
        {
            if (buffer == null)
                throw new ArgumentNullException("buffer");

            Add(buffer, buffer.Length);
        }

        /// <summary>
        /// Same clamping and pre-growing as the byte overload, but copies the chars unchanged.
        /// </summary>
        public void Add(char[] buffer, int size)
        {
            if (buffer == null)
                throw new ArgumentNullException("buffer");

            if (size > buffer.Length)
                size = buffer.Length;
            while (_count + size > _capacity)
                Grow();
            for (int i = 0; i < size; )
            {
                _buffer[_count++] = buffer[i++];
            }
        }

        /// <summary>
        /// Grows for the whole string up front, then appends each char in order.
        /// </summary>
        public void Add(string buffer)
        {
            if (buffer == null)
                throw new ArgumentNullException("buffer");

            while (_count + buffer.Length > _capacity)
                Grow();
            foreach (char ch in buffer)
            {
                _buffer[_count] = ch;
                _count++;
            }
        }

        /// <summary>
        /// Passes the other buffer's backing array together with its Count, so only its used chars
        /// are copied and not its stale tail.
        /// </summary>
        public void Add(CharBuffer buffer)
        {
            if (buffer == null)
                throw new ArgumentNullException("buffer");

            Add(buffer.Buffer, buffer.Count);
        }

        /// <summary>
        /// HighFirst and LowFirst emit two bytes per char ('A', 0x0041, gives 00 41 and 41 00),
        /// while HighOnly and LowOnly keep one byte per char and drop the other half. Any other
        /// ByteOrder value leaves the result null.
        /// </summary>
        public byte[] Bytes(ByteOrder order)
        {
            byte[] bytes = null;
            int j;
            char ch;
            switch (order)
            {
                case ByteOrder.HighFirst:
                    bytes = new byte[_count << 1];
                    j = 0;
                    for (int i = 0; i < _count; i++)
                    {
                        ch = _buffer[i];
                        bytes[j++] = (byte)(ch >> 8);
                        bytes[j++] = (byte)ch;
                    }
                    break;
                case ByteOrder.LowFirst:
                    bytes = new byte[_count << 1];
                    j = 0;
                    for (int i = 0; i < _count; i++)
                    {
                        ch = _buffer[i];
                        bytes[j++] = (byte)ch;
                        bytes[j++] = (byte)(ch >> 8);
                    }
                    break;
                case ByteOrder.HighOnly:
                    bytes = new byte[_count];
                    for (int i = 0; i < _count; i++)
                    {
                        bytes[i] = (byte)(_buffer[i] >> 8);
                    }
                    break;
                case ByteOrder.LowOnly:
                    bytes = new byte[_count];
                    for (int i = 0; i < _count; i++)
                    {
                        bytes[i] = (byte)_buffer[i];
                    }
                    break;
            }
            return bytes;
        }

        /// <summary>
        /// Only resets Count; the array keeps its size and old contents, which later appends
        /// overwrite.
        /// </summary>
        public void Clear()
        {
            _count = 0;
        }

        /// <summary>
        /// Creates a buffer sized to Count and fills it through the collection initializer, which
        /// calls Add(char[], int), so the clone gets its own array with no spare capacity.
        /// </summary>
        public CharBuffer Clone()
        {
            return new CharBuffer(_count)
            {
                { _buffer, _count }
            };
        }

        /// <summary>
        /// Each enumerator captures the current array reference and count, so chars appended later
        /// are not seen, and a grow during enumeration leaves it reading the old array.
        /// </summary>
        IEnumerator<char> IEnumerable<char>.GetEnumerator()
        {
            return new Enumerator(_buffer, _count);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return new Enumerator(_buffer, _count);
        }

        /// <summary>
        /// Widens the byte to a char and scans forward from index up to Count, returning the first
        /// match or -1; an index at or past Count returns -1 at once.
        /// </summary>
        public int IndexOf(byte b, int index)
        {
            char ch = (char)b;
            while (index < _count)
            {
                if (ch == _buffer[index])
                    return index;
                index++;
            }
            return -1;
        }

        public int IndexOf(char ch, int index)
        {
            while (index < _count)
            {
                if (ch == _buffer[index])
                    return index;
                index++;
            }
            return -1;
        }

        /// <summary>
        /// Compares each used char with the widened byte and writes the widened replacement.
        /// </summary>
        public void Replace(byte src, byte dst)
        {
            for (int i = 0; i < _count; i++)
            {
                if (_buffer[i] == src)
                    _buffer[i] = (char)dst;
            }
        }

        public void Replace(char src, char dst)
        {
            for (int i = 0; i < _count; i++)
            {
                if (_buffer[i] == src)
                    _buffer[i] = dst;
            }
        }

        /// <summary>
        /// Applies char.ToLower, which uses the current culture, to each used char in place.
        /// </summary>
        public void ToLower()
        {
            for (int i = 0; i < _count; i++)
            {
                _buffer[i] = char.ToLower(_buffer[i]);
            }
        }

        public void ToUpper()
        {
            for (int i = 0; i < _count; i++)
            {
                _buffer[i] = char.ToUpper(_buffer[i]);
            }
        }

        /// <summary>
        /// Builds the string from the used slots only.
        /// </summary>
        public override string ToString()
        {
            return new string(_buffer, 0, _count);
        }

        #endregion // Public

        #endregion // Methods

        #region Nested Types

        #region Enumerator

        /// <summary>
        /// Walks a fixed array and count starting from index -1, so MoveNext must be called before
        /// Current is read, and Reset starts over.
        /// </summary>
        private class Enumerator : IEnumerator<char>
        {
            #region Fields

            private char[] _buffer;
            private int _count;
            private int _index;

            #endregion // Fields

            #region Constructor

            public Enumerator(char[] buffer, int count)
            {
                _buffer = buffer;
                _count = count;
                _index = -1;
            }

            #endregion // Constructor

            #region Properties

            char IEnumerator<char>.Current
            {
                get { return _buffer[_index]; }
            }

            object IEnumerator.Current
            {
                get { return _buffer[_index]; }
            }

            #endregion // Properties

            #region Methods

            #region Public

            public void Dispose()
            {
                _buffer = null;
            }

            /// <summary>
            /// Advances first and then tests, so with a count of 3 it returns true for indexes 0, 1
            /// and 2 and false from then on.
            /// </summary>
            public bool MoveNext()
            {
                _index++;
                if (_index < _count)
                    return true;
                else
                    return false;
            }

            public void Reset()
            {
                _index = -1;
            }

            #endregion // Public

            #endregion // Methods
        }

        #endregion // Enumerator

        #endregion // Nested Types
    }
}
