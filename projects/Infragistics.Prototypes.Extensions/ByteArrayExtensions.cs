namespace Infragistics.Prototypes
{
    using System;

    /// <summary>
    /// Represents extension methods on <see cref="System.Byte"/> arrays.
    /// </summary>
    public static class ByteArrayExtensions
    {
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

            // start must index an existing byte, so an empty array always throws, even with count
            // 0.
            if (start >= bytes.Length || start < 0)
            {
                throw new ArgumentException("start");
            }

            if (count < 0 || start + count > bytes.Length)
            {
                throw new ArgumentException("count");
            }

            if (count == 0)
            {
                return string.Empty;
            }

            int str = start + count;
            // Each byte becomes two characters, so 3 bytes give 6 characters.
            char[] chArray = new char[count * 2];
            int num = start;
            int num1 = 0;
            while (num < str)
            {
                // High nibble first, in uppercase: 0x3C becomes "3C".
                chArray[num1] = ByteArrayExtensions._HexChars[bytes[num] >> 4];
                chArray[num1 + 1] = ByteArrayExtensions._HexChars[bytes[num] & 15];
                num++;
                num1 = num1 + 2;
            }

            return new string(chArray);
        }
    }
}
