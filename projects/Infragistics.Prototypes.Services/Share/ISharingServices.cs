/*
 * Declares the project-level sharing service: sign-in state, with two user names kept apart,
 * lookups of tags, users and shares on the server, and operations that take a Project and build
 * the upload from it. Progress arrives through a ProgressHandler rather than a tracker. Shares
 * published to the user's own server go through OwnServerShare and GetShareOnOwnServerOutputFiles,
 * and GetLocalShares reads the project's share history without any server call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Shares;

namespace Infragistics.Prototypes.Services.Share
{
    /// <summary>
    /// Sharing of projects: signing in to the share server, listing, creating, replacing, claiming and deleting shares,
    /// and shares written to the user's own server.
    /// </summary>
    public interface ISharingServices
    {
        bool IsSignedIn { get; }

        string SignInUsername { get; }

        string Username { get; }

        /// <summary>
        /// The bool result reports whether sign-in succeeded, and IsSignedIn reflects it
        /// afterwards.
        /// </summary>
        Task<bool> SignIn(string username, string password);

        void SignOut();

        Task<IEnumerable<string>> GetUserTags();

        Task<IUserInfo> GetUserInfo(string username);

        Task<IEnumerable<string>> GetCommunityTags();

        Task<IEnumerable<IRemoteShare>> GetScreenpartLibraryCommunityShares();

        Task<IEnumerable<IRemoteShare>> GetUserShares();

        Task<IEnumerable<IRemoteShare>> GetUserSharedLibrariesAndFavorites();

        /// <summary>
        /// Synchronous: it reads the history kept with the project. A null targetKind places no
        /// restriction on the kind of share.
        /// </summary>
        ShareUserHistory GetLocalShares(Project project, ShareKind? targetKind);

        Task<Stream> GetShareResource(Uri location, string password);

        Task<string> Share(Project project, Share share, ProgressHandler<SharingStage> progressHandler, CancellationToken token);

        /// <summary>
        /// isAnonymousShare separates shares created without a signed-in user from those owned by
        /// one.
        /// </summary>
        Task<string> ReplaceShare(Project project, string shareId, bool isAnonymousShare, Share share, ProgressHandler<SharingStage> progressHandler, CancellationToken token);

        Task<string> ClaimShare(Project project, string shareId, string sharePassword);

        Task<bool> DeleteShare(Project project, string shareId, bool isAnonymousShare);

        /// <summary>
        /// Takes a LocalShare rather than a Share and has no cancellation token.
        /// </summary>
        Task<string> OwnServerShare(Project project, LocalShare share, ProgressHandler<SharingStage> progressHandler);

        /// <summary>
        /// Synchronous: it names the files an own-server share of the given kind would write into
        /// folder. fileNameWhenScreenpartLibrary supplies the file name for the screenpart-library
        /// case.
        /// </summary>
        IEnumerable<string> GetShareOnOwnServerOutputFiles(Project project, string folder, string fileNameWhenScreenpartLibrary, ShareKind kind);
    }
}
