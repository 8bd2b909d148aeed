/*
 * Turns a slice of a byte array into uppercase hexadecimal text, two characters per byte with the
 * high nibble first, after checking that the slice lies inside the array.
 */
namespace Infragistics.Prototypes
{
    using System;

    /// <summary>
    /// Represents extension methods on <see cref="System.Byte"/> arrays.
    /// </summary>
    public static class ByteArrayExtensions
    {
        /// <summary>
        /// Indexed by a nibble value from 0 to 15.
        /// </summary>
        private static readonly char[] _HexChars = "0123456789ABCDEF".ToCharArray();

        /// <summary>
        /// Returns the specified byte segment as a Hex string.
        /// </summary>
        public static string ToHex(this byte[] bytes, int start, int count)
        {
            if (bytes == null)
            {
                throw new ArgumentNullException("bytes");
            }

            // An empty array always fails here, even when count is 0.
            if (start >= bytes.Length || start < 0)
            {
                throw new ArgumentException("start");
            }

            // With length 4 and start 1, count 3 ends exactly at 4 and passes, while count 4
            // throws.
            if (count < 0 || start + count > bytes.Length)
            {
                throw new ArgumentException("count");
            }

            if (count == 0)
            {
                return string.Empty;
            }

            int end = start + count;
            char[] chArray = new char[count * 2];
            int byteIndex = start;
            int charIndex = 0;
            while (byteIndex < end)
            {
                // For byte 0xAF, shifting gives 10 ('A') and masking gives 15 ('F').
                chArray[charIndex] = ByteArrayExtensions._HexChars[bytes[byteIndex] >> 4];
                chArray[charIndex + 1] = ByteArrayExtensions._HexChars[bytes[byteIndex] & 15];
                byteIndex++;
                charIndex = charIndex + 2;
            }

            return new string(chArray);
        }
    }
}
