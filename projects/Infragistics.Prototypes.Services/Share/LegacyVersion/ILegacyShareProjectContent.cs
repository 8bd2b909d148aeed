using System.IO;

namespace Infragistics.Prototypes.Services.Share.LegacyVersion
{
    /// <summary>
    /// The project of a legacy share, packed as a zip.
    /// </summary>
    public interface ILegacyShareProjectContent
    {
        Stream GetProjectZipStream();
    }
}
