/*
 * Computes SHA-1 hashes of UTF-8 encoded strings and returns them as text. One overload hashes a
 * single string and keeps a chosen length. The other hashes several strings as one continuous
 * stream.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Infragistics.Prototypes
{
    public static class SLStringExtensions
    {

        #region GetHash

        /// <summary>
        /// Returns a string representation of the hash of the input <see cref="String"/>.
        /// </summary>
        /// <param name="source"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        public static string GetHash(this string source, int length = 20)
        {
            // SHA-1 produces 20 bytes, which bounds length to 0 through 20.
            if (length > 20 || length < 0)
            {
                throw new ArgumentException("length");
            }

            using (var hash = new SHA1Managed())
            {
                var data = Encoding.UTF8.GetBytes(source);
                hash.TransformFinalBlock(data, 0, data.Length);

                var v = hash.Hash;

                return v.ToHex(0, length);
            }
        }

        public static string GetHash(string baseString, params string[] otherStrings)
        {
            using (var hash = new SHA1Managed())
            {
                var data = Encoding.UTF8.GetBytes(baseString);

                if (otherStrings.Length > 0)
                {
                    // Every string except the last goes through TransformBlock, and the last goes
                    // through TransformFinalBlock. The hash therefore equals that of all the
                    // strings' bytes joined in order, so ("a","b") and ("ab","") give the same
                    // result.
                    hash.TransformBlock(data, 0, data.Length, null, 0);

                    var len = otherStrings.Length - 1;
                    for (int i = 0; i < len; i++)
                    {
                        data = Encoding.UTF8.GetBytes(otherStrings[i]);
                        hash.TransformBlock(data, 0, data.Length, null, 0);
                    }

                    data = Encoding.UTF8.GetBytes(otherStrings[len]);
                    hash.TransformFinalBlock(data, 0, data.Length);
                }
                else
                {
                    hash.TransformFinalBlock(data, 0, data.Length);
                }

                // BitConverter writes the 20 bytes as hyphen-separated hex pairs, 59 characters in
                // all.
                return BitConverter.ToString(hash.Hash, 0, 20);
            }
        }

        #endregion // GetHash
    }
}
