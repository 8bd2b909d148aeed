/*
 * Declares the shared contract for creating a share from project content, adding byte assets to it
 * by share id, and closing it; results and errors arrive through callbacks.
 */
namespace Infragistics.Prototypes.Services.Share
{
    using System;

    public interface IShareClient
    {
        void CreateShare(IShareProjectContent projectContent, Action<string> callback, Action<ShareServiceResult> errCallback);
        void AddAsset(string shareId, string assetName, byte[] asset, Action callback, Action<ShareServiceResult> errCallback);
        void CloseShare(string shareId);
    }
}
