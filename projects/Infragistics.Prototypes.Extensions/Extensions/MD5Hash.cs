using System;

namespace Infragistics.Prototypes.Extensions
{
    /// <summary>
    /// Share passwords stored as MD5 hashes: the Base64 digest, marked with the "$md5$" prefix.
    /// </summary>
    public static class MD5Hash
    {
        public const string Prefix = "$md5$";

        /// <summary>
        /// The Base64 MD5 digest of the UTF-8 value, with <see cref="Prefix"/> in front when
        /// <paramref name="addPrefix"/> is true.
        /// </summary>
        public static string Hash(this string value, bool addPrefix)
        {
            var hash = Convert.ToBase64String(MD5Core.GetHash(value));
            return addPrefix ? Prefix + hash : hash;
        }

        public static bool IsMd5Encoded(this string value)
        {
            return value != null && value.StartsWith(Prefix, StringComparison.Ordinal);
        }
    }
}
