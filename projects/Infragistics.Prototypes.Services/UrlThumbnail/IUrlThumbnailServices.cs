using System.Threading.Tasks;
using Infragistics.Prototypes.Model;

namespace Infragistics.Prototypes.Services.UrlThumbnail
{
    /// <summary>
    /// Information about embedded web objects (videos, maps) found by their URL.
    /// </summary>
    public interface IUrlThumbnailServices
    {
        EmbeddedObjectInfo GetObjectInfo(string url);

        Task<EmbeddedObjectInfo> GetObjectInfoAsync(string url);
    }
}
