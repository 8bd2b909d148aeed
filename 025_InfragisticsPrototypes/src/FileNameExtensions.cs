using System.IO;
using System.Linq;

namespace Infragistics.Prototypes
{
    /// <summary>
    /// Extension methods for file names.
    /// </summary>
    public static class FileNameExtensions
    {
        /// <summary>
        /// Replaces with '_' each character no file name may hold, on any of the platforms, and
        /// each of the extra strings given.
        /// </summary>
        public static string FixInvalidFileNameChars(this string fileName, string[] extraInvalidChars = null)
        {
            if (string.IsNullOrEmpty(fileName))
                return fileName;
            var invalid = Extensions.FileExtensions.ReservedChars
                .Concat(Path.GetInvalidFileNameChars().Select(c => c.ToString()))
                .Concat(extraInvalidChars ?? new string[0]);
            foreach (var chars in invalid)
                fileName = fileName.Replace(chars, "_");
            return fileName;
        }
    }
}
