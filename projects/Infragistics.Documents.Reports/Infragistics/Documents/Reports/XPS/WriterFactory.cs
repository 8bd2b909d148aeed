using System.IO;

namespace Infragistics.Documents.Reports.XPS
{
    /// <summary>
    /// class which creates writer for XPS, other than Silverlight is overriden
    /// </summary>
    internal static class WriterFactory
    {
        public static Writer CreateWriter(MemoryStream stream)
        {
            // Always a WriterSilverlight over the caller's stream.
            return new WriterSilverlight(stream);
        }
    }
}
