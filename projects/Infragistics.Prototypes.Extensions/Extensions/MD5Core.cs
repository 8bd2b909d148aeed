/*
 * Computes 16-byte MD5 digests, hashing strings from their UTF-8 bytes; each call creates and
 * disposes its own MD5 instance, so calls share no state.
 */
using System.Security.Cryptography;
using System.Text;

namespace Infragistics.Prototypes.Extensions
{
    /// <summary>
    /// MD5 digests of strings (UTF-8) and bytes.
    /// </summary>
    public static class MD5Core
    {
        public static byte[] GetHash(string input)
        {
            return GetHash(Encoding.UTF8.GetBytes(input));
        }

        public static byte[] GetHash(byte[] input)
        {
            using (var md5 = MD5.Create())
                return md5.ComputeHash(input);
        }
    }
}
