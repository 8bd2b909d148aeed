/*
 * Encodes bytes as Base32 letters, five bits at a time with the most significant bits first,
 * without padding.
 */
using System.Text;

namespace Infragistics.Prototypes.Extensions
{
    /// <summary>
    /// Base32 text of bytes (RFC 4648 alphabet, no padding): short ids safe in file names.
    /// </summary>
    public static class Base32
    {
        private const string Alphabet = "ABCDEFGHIJKLMNOPQRSTUVWXYZ234567";

        public static string ToBase32String(byte[] bytes)
        {
            // Capacity is the character count rounded up: 5 bytes = 40 bits give 8 characters.
            var result = new StringBuilder((bytes.Length * 8 + 4) / 5);
            int buffer = 0, bits = 0;
            foreach (var b in bytes)
            {
                buffer = (buffer << 8) | b;
                bits += 8;
                while (bits >= 5)
                {
                    bits -= 5;
                    result.Append(Alphabet[(buffer >> bits) & 31]);
                }
            }
            if (bits > 0)
                result.Append(Alphabet[(buffer << (5 - bits)) & 31]);
            return result.ToString();
        }
    }
}
