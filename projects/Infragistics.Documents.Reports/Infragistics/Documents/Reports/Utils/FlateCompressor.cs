using System;
using System.IO;
using System.IO.Compression;

namespace Infragistics.Documents.Reports.Utils
{
	/// <summary>
	/// Provides compression/decompression capabilities for flate algorithm.
	/// </summary>
	internal class FlateCompressor
	{
        #region Checksum Subclass

        /// <summary>
        /// Adler-32 checksum that runs from 1 and can be reset for each new buffer.
        /// </summary>
        private class Checksum
        {
            #region Constructor

            public Checksum()
            {
                _value = 1;
            }
            #endregion //Constructor

            #region Methods

            public void Reset()
            {
                _value = 1;
            }

            #endregion //Methods 

            #region Properties

            public uint Value
            {
                get { return _value; }
            }
            #endregion //Properties

            #region Methods

            #region Public

            /// <summary>
            /// Combines the Adler-32 checksum of values calculated thus far with the specified byte array.
            /// </summary>
            /// <param name="buffer">Buffer with calculated values.</param>
            /// <param name="offset">Offset in the buffer.</param>
            /// <param name="size">Number of bytes to calculate.</param>
            public void Update(byte[] buffer, int offset, int size)
            {
                // Adler-32 keeps two 16-bit sums, a and b, packed in one 32-bit value.
                uint a = _value & 0xFFFF;           // "lower" 16 bits
                uint b = _value >> 16;              // "upper" 16 bits

                while (size > 0)
                {
                    // We can defer the modulo operation:  
                    // either op could exceed a 32-bit "int" if done every loop.  
                    // The maximum value for the largest possible deferment of "n" is 3800 iterations. 
                    int n = 3800;
                    // Blocks of at most 3800 bytes keep b under 2^32 before the modulo; a larger
                    // block could overflow and corrupt the sum.
                    if (n > size) n = size;
                    size -= n;

                    while (n > 0)
                    {
                        // Bytes are added as unsigned 0-255 values.
                        a += (((uint)buffer[offset++]) & 0xFF);
                        b += a;
                        n--;
                    }

                    a %= Base;         // ADLER_MODULO
                    b %= Base;         // ADLER_MODULO
                }

                _value = (b << 16) | a;
            }
            #endregion //Public

            #endregion //Methods

            #region Members

            private uint _value;
            /// <summary>
            /// 65521 is the largest prime below 2^16, the Adler-32 modulus.
            /// </summary>
            private static uint Base = 65521; // ADLER_MODULO = 65521L
            #endregion //Members
        }

        #endregion //Checksum Subclass

        #region Constructor

        public FlateCompressor()
		{
            _checksum = new Checksum();
        }

        #endregion //Constructor

        #region Methods
        
        public MemoryStream Deflate(Stream stream)
		{
			if (stream == null)
				throw new ArgumentNullException("stream");

			MemoryStream memoryStream = new MemoryStream();
			Deflate(stream, memoryStream);

			return memoryStream;
		}

		public void Deflate(Stream input, Stream output)
		{
			if (input == null)
				throw new ArgumentNullException("input");
			if (output == null)
				throw new ArgumentNullException("output");

            MemoryStream memStream = new MemoryStream();

            // The whole input is read into memory in one pass, starting at its current position. A
            // single Read call is assumed to fill the buffer.
            byte[] buffer = new byte[(int)input.Length];
            // Disposing the deflate stream flushes the final block; memStream must be read only
            // after this block ends.
            using (DeflateStream dsDeflate = new DeflateStream(memStream, CompressionMode.Compress))
            {
                input.Read(buffer, 0, buffer.Length);

                dsDeflate.Write(buffer, 0, buffer.Length);
            }

            // The zlib trailer checksums the uncompressed input.
            _checksum.Reset();
            _checksum.Update(buffer, 0, buffer.Length);

            // Copy the result back into "buffer"
            buffer = memStream.ToArray();

            // Write the header expected by PDF (16-bit 48 89)
            WriteShort(output, 0x4889 );

			// Write the deflated data
            output.Write(buffer, 0, buffer.Length);

            // Written big-endian, high word first, after the data, following the zlib trailer
            // layout.
            short hi = (short)(_checksum.Value >> 16);
            short lo = (short)(_checksum.Value & 0xFFFF);

            WriteShort(output, hi);
			WriteShort(output, lo);
		}

		public static MemoryStream Inflate(Stream stream)
		{
			if (stream == null)
				throw new ArgumentNullException("stream");

			MemoryStream memoryStream = new MemoryStream();
			Inflate(stream, memoryStream);

			return memoryStream;
		}

		public static void Inflate(Stream input, Stream output)
		{
			if (input == null)
				throw new ArgumentNullException("input");
			if (output == null)
				throw new ArgumentNullException("output");

			// Strip off the 16-bit header
			input.Position = 2;

			byte[] buffer = new byte[1000];
			// Disposing the deflate stream also disposes the input stream passed in.
			using (DeflateStream dsInflate = new DeflateStream(input, CompressionMode.Decompress))
			{
				while (true)
				{
					// A read of 0 bytes means the compressed data is exhausted.
					int l = dsInflate.Read(buffer, 0, buffer.Length);

					if (l == 0)
					{
						break;
					}

					output.Write(buffer, 0, l);
				}
			}
		}

		private static void WriteShort(Stream stream, short value)
		{
			// Big-endian: the high byte goes first.
			byte b0 = (byte)(value >> 8);
			byte b1 = (byte)(value);

			stream.WriteByte(b0);
			stream.WriteByte(b1);
		}
        #endregion //Methods

        #region Members

        private Checksum _checksum;
        #endregion //Members
    }
}
