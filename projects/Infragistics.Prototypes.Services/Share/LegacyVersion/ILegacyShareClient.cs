/*
 * Declares the older share service's asynchronous calls: replacing or deleting a share by its id
 * and key, and attaching assets and thumbnails to an existing share as raw bytes.
 */
using System.Threading.Tasks;

namespace Infragistics.Prototypes.Services.Share.LegacyVersion
{
    /// <summary>
    /// Requests to the older share service.
    /// </summary>
    public interface ILegacyShareClient
    {
        Task<ShareResult> ReplaceShare(string shareId, ILegacyShareProjectContent projectContent, string shareKey, string password, ShareOptions options);

        Task<bool> DeleteShare(string shareId, string shareKey);

        Task AddAsset(string shareId, string assetName, byte[] data);

        /// <summary>
        /// A thumbnail is addressed by the screen's path plus a file name.
        /// </summary>
        Task AddThumbnail(string shareId, string screenPath, string fileName, byte[] data);
    }
}
