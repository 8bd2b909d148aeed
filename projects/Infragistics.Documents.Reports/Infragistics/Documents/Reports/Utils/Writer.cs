/*
 * Collects values in a memory stream, and on Close hands the whole stream to its FileBuffer, which
 * compresses it, appends it to the file and returns the marker needed to read it back. Multi-byte
 * integers and chars are written high byte first and floats in BitConverter's machine order,
 * matching Reader.
 */
using System;
using System.IO;


namespace Infragistics.Documents.Reports.Utils
{
    internal class Writer : IWriter
    {
        #region Fields

        private FileBuffer _fb;
        private MemoryStream _stream;

        #endregion // Fields

        #region Constructor

        public Writer(FileBuffer fb)
        {
            _fb = fb;
            _stream = new MemoryStream();
        }

        #endregion // Constructor

        #region Methods

        #region Public

        /// <summary>
        /// Must be the last call: the stream is dropped afterwards so the writer cannot be reused,
        /// and the returned marker is the only way to find the data again.
        /// </summary>
        public IMarker Close()
        {
            IMarker marker = _fb.Write(_stream);
            _stream = null;
            return marker;
        }

        public void WriteBlock(byte[] buffer)
        {
            _stream.Write(buffer, 0, buffer.Length);
        }

        public void WriteBlock(byte[] buffer, int size)
        {
            _stream.Write(buffer, 0, size);
        }

        public void WriteBlock(byte[] buffer, int offset, int size)
        {
            _stream.Write(buffer, offset, size);
        }

        /// <summary>
        /// Writes 1 or 0, which Reader.ReadBoolean maps back to true or false.
        /// </summary>
        public void WriteBoolean(bool value)
        {
            if (value)
                _stream.WriteByte(1);
            else
                _stream.WriteByte(0);
        }

        public void WriteByte(byte b)
        {
            _stream.WriteByte(b);
        }

        /// <summary>
        /// Writes the UTF-16 code unit high byte first, so 'A' becomes 00 41.
        /// </summary>
        public void WriteChar(char value)
        {
            byte h = (byte)(value >> 8);
            byte l = (byte)value;
            _stream.WriteByte(h);
            _stream.WriteByte(l);
        }

        /// <summary>
        /// BitConverter uses the machine's byte order, unlike the fixed high-first order of the
        /// integer writers.
        /// </summary>
        public void WriteFloat(float value)
        {
            byte[] bytes = BitConverter.GetBytes(value);
            _stream.Write(bytes, 0, 4);
        }

        /// <summary>
        /// Splits the value into four bytes, most significant first, so 258 becomes 00 00 01 02.
        /// </summary>
        public void WriteInt(int value)
        {
            byte b1 = (byte)(value >> 24);
            byte b2 = (byte)(value >> 16);
            byte b3 = (byte)(value >> 8);
            byte b4 = (byte)value;
            _stream.WriteByte(b1);
            _stream.WriteByte(b2);
            _stream.WriteByte(b3);
            _stream.WriteByte(b4);
        }

        /// <summary>
        /// Writes the high byte first, so -2 becomes FF FE.
        /// </summary>
        public void WriteShort(short value)
        {
            byte h = (byte)(value >> 8);
            byte l = (byte)value;
            _stream.WriteByte(h);
            _stream.WriteByte(l);
        }

        #endregion // Public

        #endregion // Methods
    }
}
