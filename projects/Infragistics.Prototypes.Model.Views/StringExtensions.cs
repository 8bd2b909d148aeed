using System.Text;

namespace Infragistics.Prototypes.Model.Views
{
    internal static class StringExtensions
    {
        /// <summary>
        /// Returns the text repeated the given number of times (empty for 0 or less).
        /// </summary>
        public static string Multiply(this string text, int count)
        {
            var builder = new StringBuilder();
            for (int i = 0; i < count; i++)
                builder.Append(text);
            return builder.ToString();
        }
    }
}
