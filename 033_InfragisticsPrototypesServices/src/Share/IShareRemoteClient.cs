/*
 * Extends the share client with server operations: resolving server and public URIs for a share
 * id, fetching a project as a stream, creating password-protected shares and adding project
 * content to an existing share.
 */
namespace Infragistics.Prototypes.Services.Share
{
    using System;
    using System.IO;

    public interface IShareRemoteClient : IShareClient
    {
        Uri GetServerShareUri(string shareId);
        Uri GetPublicShareUri(string shareId);
        void GetProject(string shareId, Action<Stream> callback, Action<ShareServiceResult> errCallback);
        /// <summary>
        /// Same as the overload above, but also passes a password.
        /// </summary>
        void GetProject(string shareId, string password, Action<Stream> callback, Action<ShareServiceResult> errCallback);

        void CreateSecureShare(string password, Action<string> callback, Action<ShareServiceResult> errCallback);

        void AddProject(string shareId, IShareProjectContent projectContent, Action callback, Action<ShareServiceResult> errCallback);
    }
}
