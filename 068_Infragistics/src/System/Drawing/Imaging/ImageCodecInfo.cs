/*
 * ImageCodecInfo names a codec by its MIME type. GetImageEncoders returns a new one-element array
 * on each call, holding only an image/jpeg entry. Any lookup by MIME type therefore finds JPEG
 * alone.
 */
namespace System.Drawing.Imaging
{
    public class ImageCodecInfo
    {
        private string _mimeType;

        internal ImageCodecInfo(string mimeType)
        {
            MimeType = mimeType;
        }

        internal string MimeType
        {
            get
            {
                return _mimeType;
            }
            set
            {
                _mimeType = value;
            }
        }

        internal static ImageCodecInfo[] GetImageEncoders()
        {
            return new[] { new ImageCodecInfo("image/jpeg")};
        }
    }
}
