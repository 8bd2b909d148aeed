/*
 * Adds string extension methods that wrap HttpUtility's URL decoding and encoding. Symbol lookup
 * and file-path resolution use them to compare or build names whose characters may be
 * percent-escaped.
 */
using System.Windows.Browser;

namespace Infragistics.Prototypes.Formats.Balsamiq
{
    /// <summary>
    /// Extensions for the <see cref="System.String"/> class.
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// Unencodes any text that contains escaped url characters.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        public static string UrlDecode(this System.String value)
        {
            // Symbol lookup decodes both sides of a name comparison, so an escaped form and a
            // plain form of the same name match.
            return HttpUtility.UrlDecode(value);
        }

        /// <summary>
        /// Encodes any text that needs to have url-escaped characters.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        public static string UrlEncode(this System.String value)
        {
            return HttpUtility.UrlEncode(value);
        }
    }
}
