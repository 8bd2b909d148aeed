/*
 * Writes a 32-bit pixel array as a PNG image into a stream. Encode writes the signature, a header
 * chunk with the size and the 8-bit RGBA format, then the zlib-compressed pixel rows, then an
 * empty end chunk. Filter turns each int into four bytes in red, green, blue, alpha order and
 * applies the Up filter to every row after the first. The compressed bytes are split into data
 * chunks of at most MaxBlockSize bytes. Every chunk goes through WriteChunk, which adds the length
 * prefix and the CRC from the shared table.
 */
using System.IO;
using Infragistics.Compression;

namespace Infragistics.Prototypes.Services.Impl
{
    public static class PngEncoder
    {
        #region MaxBlockSize

        /// <summary>
        /// Caps the size of each data chunk and also sets the size of the scratch buffer that
        /// Encode shares with every step.
        /// </summary>
        private const int MaxBlockSize = 65535;

        #endregion //MaxBlockSize
        
        #region Encode

        /// <summary>
        /// The input is read row-major: pixel (x, y) is input[y * width + x], so it must hold at
        /// least width * height values. Each int packs alpha in its top byte, then red, green and
        /// blue.
        /// </summary>
        public static void Encode(int[] input, int width, int height, Stream output)
        {
            // This one buffer is reused as Filter's row staging area and as the 4-byte scratch
            // that the integer writers fill before writing.
            var tempBuffer = new byte[MaxBlockSize];

            output.Write(_Magic, 0, _Magic.Length);

            WriteHeader(output, width, height, tempBuffer);

            WriteCompressedData(output, tempBuffer, input, width, height);

            WriteChunk(output, tempBuffer, _Iend, new byte[0]);
        }

        #endregion //Encode

        #region Private Methods

        #region WriteHeader

        private static void WriteHeader(Stream output, int width, int height, byte[] tempBuffer)
        {
            var headerData = new byte[13];

            // Width goes at offset 0 and height at offset 4, each as a big-endian 32-bit value.
            WriteInt(headerData, 0, width);
            WriteInt(headerData, 4, height);

            headerData[8] = 8; // Bits per pixel.
            headerData[9] = 6; // Color type: True colors with alpha channel.
            // Remaining 3 bytes are zero indicating no compression or filtering.

            WriteChunk(output, tempBuffer, _Ihdr, headerData, 0, 13);
        }

        #endregion //WriteHeader

        #region WriteCompressedData

        private static void WriteCompressedData(Stream output, byte[] tempBuffer, int[] input, int width, int height)
        {
            using (var memory = new MemoryStream())
            {
                using (var outputStream = new ZlibStream(memory, CompressionMode.Compress))
                {
                    Filter(input, tempBuffer, width, height, outputStream);

                    outputStream.Flush();

                    // Filter's last write used FlushType.Finish, so after this Flush the memory
                    // stream holds the zlib data to be split up.
                    var length = (int)memory.Length;

                    // GetBuffer can return an array longer than the data, so only the first length
                    // bytes are used below.
                    var data = memory.GetBuffer();

                    // Write out IDAT chunks split up to no more than 65535 bytes each
                    // have to do this because:
                    // (1) PngDecoder has a 65535 buffer
                    // (2) the png standard also recommends writing out IDAT chunks as no larger than 65535 
                    //     even if the decoder could handle larger ones. 
                    // The png standard only requires that if IDAT is written in multiple chunks, those chunks
                    // must be contiguous.
                    var numChunks = length / MaxBlockSize;
                    // Rounds up. For example, 140000 bytes give 2 full blocks plus a remainder of
                    // 8930, so 3 chunks of 65535, 65535 and 8930 bytes.
                    if (length % MaxBlockSize != 0) numChunks++;
                    for (var i = 0; i < numChunks; i++)
                    {
                        // This is the number of bytes left from chunk i onward, clipped to one
                        // block.
                        var copyLength = length - i * MaxBlockSize;
                        if (copyLength > MaxBlockSize) copyLength = MaxBlockSize;
                        WriteChunk(output, tempBuffer, _Idat, data, i * MaxBlockSize, copyLength);
                    }
                }
            }
        }

        #endregion //WriteCompressedData

        #region Filter

        private static void Filter(int[] input, byte[] buff, int width, int height, ZlibStream outputStream)
        {
            // Writes made before the end are plain appends to the zlib stream; only the last write
            // switches to Finish.
            outputStream.FlushMode = FlushType.None;

            var buffIndex = 0;
            for (var y = 0; y < height; y++)
            {
                // Each row starts with one filter-type byte: 0 (None) for the first row, which has
                // no row above it, and 2 (Up) for the rest.
                byte filter = 0;
                
                // if it's not the first row we'll use UP (which will make the filter byte 2)
                if (y > 0) filter = 2;

                buff[buffIndex++] = filter;

                for (var x = 0; x < width; x++)
                {
                    // save buffer if its full...
                    if (buffIndex + 5 >= buff.Length)
                    {
                        // Emptying the buffer while at least 5 bytes are still free keeps the four
                        // bytes of the next pixel inside the buffer.
                        outputStream.Write(buff, 0, buffIndex);

                        buffIndex = 0;
                    }

                    var inputIndex = y * width + x;
                    var newPixel = input[inputIndex];

                    // The int's order (alpha, red, green, blue) is reordered here into the byte
                    // order that PNG RGBA rows use.
                    buff[buffIndex] = (byte)(newPixel >> 16);     // red
                    buff[buffIndex + 1] = (byte)(newPixel >> 8);  // green
                    buff[buffIndex + 2] = (byte)newPixel;         // blue
                    buff[buffIndex + 3] = (byte)(newPixel >> 24); // alpha

                    if(y > 0)
                    {
                        var previousPixelIndex = (y - 1) * width + x;
                        var previousPixel = input[previousPixelIndex];

                        // With the Up filter each byte stores its difference from the same byte
                        // one row above. The byte subtraction wraps modulo 256, for example 10 -
                        // 250 stores 16.
                        buff[buffIndex] -= (byte)(previousPixel >> 16);      // red
                        buff[buffIndex + 1] -= (byte)(previousPixel >> 8);   // green
                        buff[buffIndex + 2] -= (byte)previousPixel;          // blue
                        buff[buffIndex + 3] -= (byte)(previousPixel >> 24);  // alpha
                    }

                    buffIndex += 4;
                }
            }

            // save remaining data in buff and flush
            if(buffIndex > 0)
            {
                // Switching to Finish on this last write ends the zlib stream, which
                // WriteCompressedData then measures.
                outputStream.FlushMode = FlushType.Finish;
                outputStream.Write(buff, 0, buffIndex);
            }
        }

        #endregion //Filter

        #region WriteInt

        private static void WriteInt(Stream stream, byte[] buffer, int value)
        {
            WriteInt(buffer, 0, value);
            stream.Write(buffer, 0, 4);
        }

        /// <summary>
        /// Big-endian, most significant byte first: 300 is written as 00 00 01 2C.
        /// </summary>
        private static void WriteInt(byte[] buffer, int offset, int value)
        {
            buffer[offset] = (byte)(value >> 24);
            buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8);
            buffer[offset + 3] = (byte)value;
        }

        #endregion //WriteInt

        #region WriteUInt

        private static void WriteUInt(Stream stream, byte[] buffer, uint value)
        {
            WriteUInt(buffer, 0, value);
            stream.Write(buffer, 0, 4);
        }

        private static void WriteUInt(byte[] buffer, int offset, uint value)
        {
            buffer[offset] = (byte)(value >> 24);
            buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8);
            buffer[offset + 3] = (byte)value;
        }

        #endregion //WriteUInt

        #region WriteChunk

        private static void WriteChunk(Stream stream, byte[] tempBuffer, byte[] type, byte[] data)
        {
            WriteChunk(stream, tempBuffer, type, data, 0, data.Length);
        }

        /// <summary>
        /// Chunk layout is a 4-byte length, the 4-byte type, the data, then a 4-byte CRC. The
        /// length counts only the data, and the CRC covers the type and the data but not the
        /// length.
        /// </summary>
        private static void WriteChunk(Stream stream, byte[] tempBuffer, byte[] type, byte[] data, int offset, int length)
        {
            var crc = 0xFFFFFFFF;

            WriteInt(stream, tempBuffer, length);

            stream.Write(type, 0, type.Length);

            // The CRC starts from all ones and is updated one byte at a time through the table.
            // The same running value then continues over the data bytes.
            for (var i = 0; i < type.Length; i++)
                crc = _CrcTable[(crc ^ type[i]) & 0xFF] ^ (crc >> 8);

            stream.Write(data, offset, length);

            for (var i = offset; i < offset + length; i++)
                crc = _CrcTable[(crc ^ data[i]) & 0xFF] ^ (crc >> 8);

            // The final XOR with all ones completes the CRC before it is written big-endian.
            WriteUInt(stream, tempBuffer, crc ^ 0xFFFFFFFF);
        }

        #endregion //WriteChunk

        #region GetCrcTable

        /// <summary>
        /// Builds the 256-entry lookup table that WriteChunk uses for its byte-at-a-time CRC. Each
        /// entry is the result of running eight bit-steps on one byte value.
        /// </summary>
        private static uint[] GetCrcTable()
        {
            var crcTable = new uint[256];
            for (uint i = 0; i < 256; i++)
            {
                var c = i;
                for (var k = 0; k < 8; k++)
                {
                    if ((c & 1) != 0)
                        c = 0xEDB88320 ^ (c >> 1);
                    else
                        c >>= 1;
                }
                crcTable[i] = c;
            }

            return crcTable;
        }

        #endregion //GetCrcTable

        #endregion //Private Methods

        #region Constants

        /// <summary>
        /// Written verbatim: _Magic opens every output, and _Ihdr, _Idat and _Iend serve as the
        /// chunk types for the header, pixel data and end chunks.
        /// </summary>
        private static readonly byte[] _Magic = new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 };
        private static readonly byte[] _Ihdr = new byte[] { 73, 72, 68, 82 };
        private static readonly byte[] _Idat = new byte[] { 73, 68, 65, 84 };
        private static readonly byte[] _Iend = new byte[] { 73, 69, 78, 68 };
        /// <summary>
        /// Built once, when the class is first used, and shared by all calls.
        /// </summary>
        private static readonly uint[] _CrcTable = GetCrcTable();

        #endregion //Constants
    }
}
