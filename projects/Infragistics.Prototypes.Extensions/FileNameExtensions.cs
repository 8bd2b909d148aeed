using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace Infragistics.Prototypes
{
    /// <summary>
    /// Extension methods for file names.
    /// </summary>
    public static class FileNameExtensions
    {
        /// <summary>
        /// Replaces with the replacement ('_') each character no file name may hold, on any of the
        /// platforms, and each of the extra strings given.
        /// </summary>
        public static string FixInvalidFileNameChars(this string fileName, string[] extraInvalidChars = null, char replacement = '_')
        {
            if (string.IsNullOrEmpty(fileName))
                return fileName;
            var invalid = Extensions.FileExtensions.ReservedChars
                .Concat(Path.GetInvalidFileNameChars().Select(c => c.ToString()))
                .Concat(extraInvalidChars ?? new string[0]);
            foreach (var chars in invalid)
                fileName = fileName.Replace(chars, replacement.ToString());
            return fileName;
        }

        private static readonly Regex PathPattern = new Regex(@"(?<![\w:/.])(?:[A-Za-z]:)?(?:[\\/][^\\/\s""'<>|:*?]+){2,}");

        /// <summary>
        /// Cuts each file path in the text down to its last name, so a log holds no user folders. A path that ends
        /// with one of the allowed extensions, or goes through a folder of an allowed name, stays whole.
        /// </summary>
        public static string RemovePaths(this string text, IEnumerable<string> allowed)
        {
            if (string.IsNullOrEmpty(text))
                return text;
            var kept = allowed.ToList();
            return PathPattern.Replace(text, match =>
            {
                var path = match.Value;
                var names = path.Split('\\', '/');
                return kept.Any(a => path.EndsWith(a, StringComparison.OrdinalIgnoreCase) || names.Contains(a, StringComparer.OrdinalIgnoreCase))
                    ? path
                    : names[names.Length - 1];
            });
        }
    }
}
