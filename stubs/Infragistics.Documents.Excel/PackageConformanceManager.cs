// Stands in for the spreadsheet library's PackageConformanceManager: the Open XML schemas kept as gzipped embedded resources.
using System.IO;
using System.IO.Compression;
using System.Xml.Schema;

namespace Infragistics.Documents.Excel.Serialization.Excel2007
{
    internal static class PackageConformanceManager
    {
        // The schema in the named resource, or null when the assembly holds no such resource.
        public static XmlSchema GetSchema(string resourceName)
        {
            Stream stream = typeof(PackageConformanceManager).Assembly.GetManifestResourceStream(resourceName);
            if (stream == null) return null;
            using (var unzipped = new GZipStream(stream, CompressionMode.Decompress))
                return XmlSchema.Read(unzipped, null);
        }
    }
}
