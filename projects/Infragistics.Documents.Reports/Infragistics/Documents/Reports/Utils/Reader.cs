/*
 * Reads values back from an in-memory stream in the layout Writer produces: booleans as one byte,
 * shorts and chars as two bytes high byte first, ints as four bytes most significant first, and
 * floats as four bytes in the machine's BitConverter order.
 */
using System;
using System.IO;


namespace Infragistics.Documents.Reports.Utils
{
    internal class Reader : IReader
    {
        #region Fields

        private MemoryStream _stream;

        #endregion // Fields

        #region Constructor

        public Reader(MemoryStream stream)
        {
            _stream = stream;
        }

        #endregion // Constructor

        #region Methods

        #region Public

        public void Close()
        {
            _stream = null;
        }

        /// <summary>
        /// Allocates a new array of size bytes and fills it from the current position.
        /// </summary>
        public byte[] ReadBlock(int size)
        {
            byte[] buffer = new byte[size];
            _stream.Read(buffer, 0, size);
            return buffer;
        }

        public void ReadBlock(byte[] buffer)
        {
            ReadBlock(buffer, 0, buffer.Length);
        }

        public void ReadBlock(byte[] buffer, int size)
        {
            ReadBlock(buffer, 0, size);
        }

        public void ReadBlock(byte[] buffer, int offset, int size)
        {
            _stream.Read(buffer, offset, size);
        }

        /// <summary>
        /// Only a byte of 1 gives true; 0, any other value and the -1 returned at end of stream all
        /// give false.
        /// </summary>
        public bool ReadBoolean()
        {
            int i = _stream.ReadByte();
            if (i == 1)
                return true;
            else
                return false;
        }

        public int ReadByte()
        {
            return _stream.ReadByte();
        }

        public char ReadChar()
        {
            int h = _stream.ReadByte();
            int l = _stream.ReadByte();
            h = h << 8;
            return (char)(h | l);
        }

        public float ReadFloat()
        {
            // C# evaluates array elements left to right, so the four bytes are taken in stream
            // order and decoded in the machine's byte order, matching Writer.WriteFloat.
            return BitConverter.ToSingle(new byte[] { (byte)ReadByte(), (byte)ReadByte(), (byte)ReadByte(), (byte)ReadByte() }, 0);
        }

        /// <summary>
        /// Shifts each byte into place, most significant first, so bytes 00 00 01 02 give 258.
        /// </summary>
        public int ReadInt()
        {
            int b1 = _stream.ReadByte();
            int b2 = _stream.ReadByte();
            int b3 = _stream.ReadByte();
            int b4 = _stream.ReadByte();
            b1 = b1 << 24;
            b2 = b2 << 16;
            b3 = b3 << 8;
            return b1 | b2 | b3 | b4;
        }

        /// <summary>
        /// The cast keeps the low 16 bits, so bytes FF FE give -2.
        /// </summary>
        public short ReadShort()
        {
            int h = _stream.ReadByte();
            int l = _stream.ReadByte();
            h = h << 8;
            return (short)(h | l);
        }

        #endregion // Public

        #endregion // Methods
    }
}
