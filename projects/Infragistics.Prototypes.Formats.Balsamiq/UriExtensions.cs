/*
 * Resolves a URI to a local file path. A relative URI is resolved against the root file's
 * directory and an absolute file URI gives its local path; anything else gives null.
 */
using System;
using System.IO;

namespace Infragistics.Prototypes.Formats.Balsamiq
{
    public static class UriExtensions
    {
        /// <summary>
        /// Gets the absolute uri relative to the root file name.
        /// </summary>
        /// <param name="uri">The uri.</param>
        /// <param name="rootFileName">Name of the root file.</param>
        /// <returns></returns>
        public static string GetFileNameFromRelativeUri(this Uri uri, string rootFileName)
        {
            // For example, root "C:\m\page.bmml" with "sym/a.bmml" gives "C:\m\sym\a.bmml", after
            // URL-decoding both and turning '/' into '\'. A relative URI with a null root gives
            // null.
            if ((!uri.IsAbsoluteUri && (rootFileName != null)) ||
                (uri.IsAbsoluteUri && uri.Scheme == "file"))
            {
                if (!uri.IsAbsoluteUri)
                {
                    var filinfo = new FileInfo(rootFileName.UrlDecode());
                    return Path.Combine(filinfo.DirectoryName, uri.OriginalString.UrlDecode().Replace('/', '\\'));

                }
                return uri.LocalPath;
            }

            return null;
        }
    }
}
