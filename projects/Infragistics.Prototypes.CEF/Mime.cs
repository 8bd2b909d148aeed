/*
 * Maps a file extension, dot included, to the content type sent with a served resource. Matching
 * is exact and case-sensitive, so ".PNG" or "png" falls back to text/plain.
 */
namespace Infragistics.Prototypes.CEF
{
    public static class Mime
    {
        public static string GetMimeTypeByExtension(string extension)
        {
            if (extension == ".xap") return "application/xap";
            if (extension == ".html") return "text/html";
            if (extension == ".js") return "text/javascript";
            if (extension == ".css") return "text/css";
            if (extension == ".woff") return "application/font-woff";
            if (extension == ".gif") return "image/gif";
            if (extension == ".png") return "image/png";
            if (extension == ".jpg") return "image/jpg";
            if (extension == ".jpeg") return "image/jpeg";
            if (extension == ".svg") return "image/svg+xml";
            return "text/plain";
        }
    }
}
