/*
 * Supplies a project's content both as a string-to-string dictionary and as a zip stream.
 */
namespace Infragistics.Prototypes.Services.Share
{
    using System.Collections.Generic;
    using System.IO;

    public interface IShareProjectContent
    {
        Dictionary<string, string> GetProjectContent();
        Stream GetProjectZipStream();
    }
}
