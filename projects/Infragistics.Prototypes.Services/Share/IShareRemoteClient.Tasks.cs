/*
 * Declares the share server operations, each returning a task: fetching a password-protected
 * resource, signing in, creating and replacing shares, listing the user's and the community's
 * shares and tags, looking up a user, claiming a share and deleting one. Share-changing calls
 * identify a share by its id plus a share key. Uploads report through a staged progress tracker
 * and accept an optional cancellation token that defaults to none.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Infragistics.Prototypes.Services.Share
{
    /// <summary>
    /// The share server's client: sign-in, uploads and queries, each a task (ShareClient.cs).
    /// </summary>
    public interface IShareRemoteClient
    {
        Task<Stream> GetResource(Uri location, string password);

        Task<ISignInResult> SignIn(string username, string password);

        /// <summary>
        /// The content, share key, share description and progress tracker together describe one
        /// upload; cancellation goes through the token only.
        /// </summary>
        Task<ShareResult> CreateShare(IShareProjectContent projectContent, string shareKey, Share share, DiscreteStageProgressTracker<SharingStage> progress, CancellationToken token = default(CancellationToken));

        /// <summary>
        /// Takes the same arguments as CreateShare, plus the id of the share whose content is
        /// replaced.
        /// </summary>
        Task<ShareResult> ReplaceShare(string shareId, IShareProjectContent projectContent, string shareKey, Share share, DiscreteStageProgressTracker<SharingStage> progress, CancellationToken token = default(CancellationToken));

        Task<IEnumerable<IRemoteShare>> GetUserSharedLibrariesAndFavorites();

        Task<IEnumerable<IRemoteShare>> GetUserShares();

        Task<IEnumerable<IRemoteShare>> GetAllScreenpartLibraryCommunityShares();

        Task<IEnumerable<string>> GetCommunityTags();

        Task<IEnumerable<string>> GetUserTags();

        Task<IUserInfo> GetUserInfo(string userName);

        /// <summary>
        /// Binds a share, unlocked by its key and password, to the given project id; the result is
        /// a string.
        /// </summary>
        Task<string> ClaimShare(string shareId, string shareKey, string sharePassword, string projectId);

        Task<bool> DeleteShare(string shareId, string shareKey);
    }
}
