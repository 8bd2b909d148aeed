using System.Threading.Tasks;

namespace Infragistics.Prototypes.Services.Share
{
    /// <summary>
    /// Writes a share: the project, then its assets and thumbnails, each a task.
    /// </summary>
    public interface IShareClient
    {
        Task CreateShare(IShareProjectContent projectContent, ShareOptions options);

        Task AddAsset(string assetName, byte[] data);

        Task AddThumbnail(string screenPath, string fileName, byte[] data);
    }
}
