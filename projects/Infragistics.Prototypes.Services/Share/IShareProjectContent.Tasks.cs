using System.Collections.Generic;
using System.IO;

namespace Infragistics.Prototypes.Services.Share
{
    /// <summary>
    /// The content of a project being shared, as files by name or as streams.
    /// </summary>
    public interface IShareProjectContent
    {
        Dictionary<string, string> GetProjectContent();

        Stream GetSharedProjectStream();

        Stream GetProjectZipStream(bool limitAssetSize);
    }
}
