/*
 * Publishes a project's views and screenparts as shares, either to a remote share server through
 * ShareClient or to a local folder through an IShareLocalClient, and keeps a local history of
 * shares. Remote sharing first fills a Share with image assets and lazily rendered scene
 * thumbnails. It then hands the client a ShareProjectContent, which serializes a project manifest
 * or a trimmed project copy together with the shared items, as a dictionary, a single stream or an
 * in-memory zip. Local sharing writes the same content and then pushes images and thumbnails one
 * by one. Sign-in state lives in the environment's user root: a non-empty token means signed in,
 * and each client is built from that token when a call starts.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Compression;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Clone;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Activation;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Shares;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Services.Analytics;
using Infragistics.Prototypes.Services.Events;
using Infragistics.Prototypes.Services.Share.LegacyVersion;
using Infragistics.UX.Logging;

namespace Infragistics.Prototypes.Services.Share
{
    /// <summary>
    /// Every server call gets a fresh client from CreateShareClient, so changes to
    /// ShareServerConfig, BuildVersionDescription or the sign-in token take effect on the next call
    /// without rebuilding this service.
    /// </summary>
    public class SharingServices : ISharingServices
    {
        static readonly ILog _Log = Log.GetLogger(typeof(SharingServices));
        /// <summary>
        /// Upper bound in bytes, 6,291,456, applied per asset only when GetProjectZipStream is
        /// asked to limit asset size.
        /// </summary>
        private const int MaxAssetSize = 1024 * 1024 * 6; // 6MB
        /// <summary>
        /// Key under which GetProjectContent stores the serialized project manifest, next to the
        /// entries keyed by each shared item's source.
        /// </summary>
        private const string DefaultProjectTarget = "project.share";
        readonly IRepositoryServices _repositoryServices;
        readonly IEnvironmentServices _environmentServices;
        readonly IThumbnailServices _thumbnailServices;
        private readonly ShareHistoryServices _shareHistoryServices;
        /// <summary>
        /// Builds a local share client from an output folder, a file name and the share kind;
        /// OwnServerShare and GetShareOnOwnServerOutputFiles each create a new one per call.
        /// </summary>
        private readonly Func<string, string, ShareKind, IShareLocalClient> _localShareClientFactory;
        private readonly ILegacySharingServices _legacySharingServices;

        public SharingServices(
            IRepositoryServices repositoryServices,
            IEnvironmentServices environmentServices,
            IThumbnailServices thumbnailServices,
            ShareHistoryServices sharingHistoryServices,
            Func<string, string, ShareKind, IShareLocalClient> localShareClientFactory,
            ILegacySharingServices legacySharingServices)
        {
            this._repositoryServices = repositoryServices;
            this._environmentServices = environmentServices;
            this._thumbnailServices = thumbnailServices;
            this._shareHistoryServices = sharingHistoryServices;
            this._localShareClientFactory = localShareClientFactory;
            this._legacySharingServices = legacySharingServices;
        }

        public ShareServerConfig ShareServerConfig { get; set; }
        
        public string BuildVersionDescription { get; set; }

        /// <summary>
        /// Returns the recorded local shares, optionally narrowed to one kind, with stored
        /// passwords turned back into plain text. Returns null unchanged when no history exists for
        /// the project; a null targetKind skips filtering.
        /// </summary>
        public ShareUserHistory GetLocalShares(Project project, ShareKind? targetKind)
        {
            var localShares = this._shareHistoryServices.GetShares(project);

            if (localShares == null)
            {
                return localShares;
            }

            if (targetKind != null)
            {
                // Walks backwards so RemoveAt does not shift entries that are still to be visited.
                for (int i = localShares.ShareInfos.Count - 1; i >= 0; i--)
                {
                    ShareInfo shareInfo = localShares.ShareInfos[i];

                    // Legacy shares are always documents shares
                    if (this._legacySharingServices.IsLegacy(shareInfo.ShareUrl))
                    {
                        // Legacy entries survive only a Documents filter and skip the start-point
                        // check below.
                        if (targetKind.Value != ShareKind.Documents)
                        {
                            localShares.ShareInfos.RemoveAt(i);
                        }
                        continue;
                    }

                    // The kind of a non-legacy share is inferred from the first shared document's
                    // path. For example, a start point whose source ends in ".screenpart" marks a
                    // screenpart library, which is kept for a ScreenpartLibrary filter and removed
                    // for a Documents filter. Entries with no shared documents are kept.
                    DocRef startPoint = shareInfo.SharedDocuments.Select(d => d.Path).FirstOrDefault();

                    if (startPoint != null)
                    {
                        bool isScreenpartLibrary = startPoint.Source.EndsWith(".screenpart");

                        // Legacy doc library shares don't have startPoints and will always get here.
                        // Remove any that does not match the target ShareKind.
                        if (isScreenpartLibrary != (targetKind.Value == ShareKind.ScreenpartLibrary))
                        {
                            localShares.ShareInfos.RemoveAt(i);
                        }
                    }
                }
            }

            // CreateShare stores passwords through SharePasswordEncrypt.EncryptString, and they
            // are decrypted here. Values that IsMd5Encoded reports as hashed are returned as
            // stored. The ShareInfo objects are changed in place.
            localShares.ShareInfos.ForEach(
                info =>
                {
                    if (!string.IsNullOrEmpty(info.SharePassword) && !info.SharePassword.IsMd5Encoded())
                    {
                        info.SharePassword = SharePasswordEncrypt.DecryptString(info.SharePassword);
                    }
                });

            return localShares;
        }

        /// <summary>
        /// Reads through to the user root on each access, so sign-in and sign-out changes are seen
        /// immediately.
        /// </summary>
        IndigoDesignedUser User
        {
            get { return this._environmentServices.UserRoot.IndigoDesignedUser; }
        }

        /// <summary>
        /// Signed-in state depends only on the token; SignOut clears the token but leaves both
        /// usernames.
        /// </summary>
        public bool IsSignedIn
        {
            get { return !string.IsNullOrEmpty(this.User.Token); }
        }

        public string SignInUsername
        {
            get { return this.User.SignInUsername; }
        }

        public string Username
        {
            get { return this.User.Username; }
        }

        /// <summary>
        /// On success it stores the username, token and display username, publishes
        /// UserSignedInEvent and persists the user root. A failed result leaves the stored user
        /// untouched and returns false. The client is created before the token is set, so it
        /// carries whatever token was stored earlier.
        /// </summary>
        public async Task<bool> SignIn(string username, string password)
        {
            var client = this.CreateShareClient();
            ISignInResult result;

            result = await client.SignIn(username, password);

            if (result.Success)
            {
                this.User.SignInUsername = username;
                this.User.Token = result.Token;
                this.User.Username = result.Username;

                this._environmentServices.EventAggregator.GetEvent<UserSignedInEvent>().Publish(EventArgs.Empty);

                this._repositoryServices.SaveUserRoot(null);

                return true;
            }
            return false;
        }

        /// <summary>
        /// Clearing the token is enough to make IsSignedIn false; the change is then announced and
        /// the user root persisted. CreateShareClient hands this method to each ShareClient as a
        /// callback.
        /// </summary>
        public void SignOut()
        {
            this.User.Token = string.Empty;
            this._environmentServices.EventAggregator.GetEvent<UserSignedOutEvent>().Publish(EventArgs.Empty);

            this._repositoryServices.SaveUserRoot(null);
        }

        /// <summary>
        /// These queries pass straight through to a new ShareClient carrying the current token and,
        /// when signed in, the username.
        /// </summary>
        public async Task<IEnumerable<string>> GetUserTags()
        {
            var client = this.CreateShareClient();
            return await client.GetUserTags();
        }

        public async Task<IUserInfo> GetUserInfo(string username)
        {
            var client = this.CreateShareClient();
            return await client.GetUserInfo(username);
        }

        public async Task<IEnumerable<string>> GetCommunityTags()
        {
            var client = this.CreateShareClient();
            return await client.GetCommunityTags();
        }

        public async Task<IEnumerable<IRemoteShare>> GetScreenpartLibraryCommunityShares()
        {
            var client = this.CreateShareClient();
            return await client.GetAllScreenpartLibraryCommunityShares();
        }

        public async Task<IEnumerable<IRemoteShare>> GetUserShares()
        {
            var client = this.CreateShareClient();
            return await client.GetUserShares();
        }

        public async Task<IEnumerable<IRemoteShare>> GetUserSharedLibrariesAndFavorites()
        {
            var client = this.CreateShareClient();
            return await client.GetUserSharedLibrariesAndFavorites();
        }

        /// <summary>
        /// New shares are anonymous exactly when no user is signed in, and an anonymous share then
        /// requires the stored share key.
        /// </summary>
        public Task<string> Share(Project project, Share share, ProgressHandler<SharingStage> progressHandler, CancellationToken token)
        {
            return this.CreateShare(project, null, !this.IsSignedIn, share, progressHandler, token);
        }

        /// <summary>
        /// Replaces the content of an existing share. The caller states whether it was anonymous,
        /// since that decides whether a missing share key is an error.
        /// </summary>
        public Task<string> ReplaceShare(Project project, string shareId, bool isAnonymousShare, Share share, ProgressHandler<SharingStage> progressHandler, CancellationToken token)
        {
            return this.CreateShare(project, shareId, isAnonymousShare, share, progressHandler, token);
        }

        /// <summary>
        /// Needs the share key in every case, unlike DeleteShare, and throws before any server call
        /// when it cannot be read. Once the server returns, the share is removed from local
        /// history, so it no longer appears in GetLocalShares; if the claim throws, history is left
        /// as it was. Analytics is tracked first, even for calls that fail.
        /// </summary>
        public async Task<string> ClaimShare(Project project, string shareId, string sharePassword)
        {
            Analytics.AnalyticsTracker.Track(Analytics.AnalyticsTracker.CServices, Analytics.AnalyticsTracker.AClaimShare);

            var shareKey = this._shareHistoryServices.ShareKey;

            if (shareKey == null)
            {
                throw ShareOperationException<ShareGeneralError>.Claim(
                    "Unable to read share key",
                    ShareGeneralError.GetShareKeyFailed);
            }

            var shareClient = this.CreateShareClient();

            var result = await shareClient.ClaimShare(shareId, shareKey, sharePassword, project.Id);

            if (!string.IsNullOrEmpty(shareId))
            {
                this._shareHistoryServices.DeleteShare(project, shareId);
            }

            return result;
        }

        /// <summary>
        /// A missing key only fails anonymous deletions; a signed-in deletion passes a null key to
        /// the client. The local history entry is removed whenever the server call returns,
        /// whatever its boolean result, and stays if the call throws.
        /// </summary>
        public async Task<bool> DeleteShare(Project project, string shareId, bool isAnonymousShare)
        {
            Analytics.AnalyticsTracker.Track(Analytics.AnalyticsTracker.CServices, Analytics.AnalyticsTracker.ADeleteShare);

            var shareKey = this._shareHistoryServices.ShareKey;

            if (isAnonymousShare && shareKey == null)
            {
                throw ShareOperationException<ShareGeneralError>.Delete(
                    "Unable to read share key",
                    ShareGeneralError.GetShareKeyFailed);
            }

            var shareClient = this.CreateShareClient();

            var result = await shareClient.DeleteShare(shareId, shareKey);

            this._shareHistoryServices.DeleteShare(project, shareId);

            return result;
        }

        /// <summary>
        /// Writes the share to a local folder: the project content is created first, then images
        /// and thumbnails are added through ShareResources, in that order. Every failure, including
        /// one from the factory, is logged at debug level and rethrown as a LocalShare error with
        /// LocalShareError.Unknown and the original as inner exception. Success returns an empty
        /// string, since a local share has no URL.
        /// </summary>
        public async Task<string> OwnServerShare(Project project, LocalShare share, ProgressHandler<SharingStage> progressHandler)
        {
            try
            {
                IShareLocalClient client = this._localShareClientFactory(share.Folder, share.FileName, share.IsScreenpartLibraryShare ? ShareKind.ScreenpartLibrary : ShareKind.Documents);
                // Progress stays indeterminate while the content is written; ShareResources then
                // switches to a counted tracker.
                StageProgressTracker<SharingStage>.Indeterminate(progressHandler, SharingStage.CreatingShareID);

                var assets = this.GetShareAssets(project, share.SharedItems);
                // One list copy of the items is used both for the content and for ShareResources.
                var toShare = share.SharedItems.ToList();
                await client.CreateShare(this.CreateProjectContent(project, share.StartPoint, share.Options, toShare, assets, share.IsScreenpartLibraryShare), share.Options);
                await this.ShareResources(client, project, toShare, share.StartPoint, progressHandler);
            }
            catch (Exception ex)
            {
                SharingServices._Log.Debug(ex, "Error on local share.");
                throw ShareOperationException<LocalShareError>.LocalShare("Error on local share", ex, LocalShareError.Unknown);
            }

            return string.Empty;
        }

        /// <summary>
        /// Builds a throwaway local client just to list the files it would write for the given
        /// folder, file name and kind.
        /// </summary>
        public IEnumerable<string> GetShareOnOwnServerOutputFiles(Project project, string folder, string fileNameWhenScreenpartLibrary, ShareKind kind)
        {
            return this._localShareClientFactory.Invoke(folder, fileNameWhenScreenpartLibrary, kind).GetOutputFilesList();
        }

        /// <summary>
        /// Shared path for Share and ReplaceShare. It fills the share's assets and thumbnails,
        /// uploads through the server client, and records the result locally when the rules below
        /// allow. It returns the share URI as a string, or an empty string when the server returns
        /// no share ID.
        /// </summary>
        private async Task<string> CreateShare(
            Project project,
            string existingShareId,
            bool isAnonymousShare,
            Share share,
            ProgressHandler<SharingStage> progressHandler,
            CancellationToken token)
        {
            // The share carries the project's ID into the client calls below.
            share.ProjectId = project.Id;

            var key = this._shareHistoryServices.ShareKey;

            if (isAnonymousShare && key == null)
            {
                throw ShareOperationException<ShareGeneralError>.Share(
                    "Unable to read share key",
                    ShareGeneralError.GetShareKeyFailed);
            }

            // Must run before the upload, because it sets share.Assets and share.Thumbs, which are
            // read just below and by the client.
            this.SetShareResources(project, share);
            var sharedItems = share.SharedItems.ToList();
            var startPoint = share.StartPoint;

            var shareClient = this.CreateShareClient();

            // share images + thumbs
            var shareProgress = new DiscreteStageProgressTracker<SharingStage>(
                    progressHandler,
                    SharingStage.UploadingShare,
                    0);

            ShareResult result;
            // An empty or null existing ID creates a new share; otherwise the same content
            // replaces the given share. Each branch builds its own ShareProjectContent from the
            // same inputs.
            if (string.IsNullOrEmpty(existingShareId))
            {
                result = await shareClient.CreateShare(
                    this.CreateProjectContent(project, startPoint, share.Options, sharedItems, share.Assets.ToList(), share.IsScreenpartLibraryShare),
                    key,
                    share,
                    shareProgress,
                    token);
            }
            else
            {
                result = await shareClient.ReplaceShare(
                    existingShareId,
                    this.CreateProjectContent(project, startPoint, share.Options, sharedItems, share.Assets.ToList(), share.IsScreenpartLibraryShare),
                    key,
                    share,
                    shareProgress,
                    token);
            }

            // Only a non-empty share ID counts as success; without one nothing is recorded and an
            // empty string is returned.
            if (!string.IsNullOrEmpty(result.ShareId))
            {
                // record shared doc
                if (!this.IsSignedIn || this._shareHistoryServices.HasShare(project, result.ShareId))
                {
                    // Anonymous shares are always recorded. A signed-in share is recorded only
                    // when history already holds its ID, so a new signed-in share is not added
                    // locally. The password is encrypted for storage, and the start point becomes
                    // the single shared document.
                    var info = new ShareInfo
                    {
                        ShareId = result.ShareId ?? string.Empty,
                        ShareUrl = result.ShareUri == null ? string.Empty : result.ShareUri.AbsoluteUri,
                        SharePassword = !string.IsNullOrEmpty(share.Password)
                            ? SharePasswordEncrypt.EncryptString(share.Password)
                            : string.Empty,
                        Title = share.Title,
                        LastSharedOn = DateTime.UtcNow,
                        SharedDocuments = { new SharedDocument { Title = share.Title, Path = startPoint } },
                    };

                    this._shareHistoryServices.RecordShare(project, info);
                }

                return result.ShareUri.ToString();
            }

            return string.Empty;
        }

        /// <summary>
        /// Resolves the image paths used by the shared content, keeps only files that exist now,
        /// and wraps each as an asset named by its file name. OpenAsset opens a new read stream on
        /// each call, and the caller owns and disposes it.
        /// </summary>
        private List<SharedAsset> GetShareAssets(Project project, IEnumerable<SharedItem> sharedItems)
        {
            return this._environmentServices.ImageServices.GetImages(project, sharedItems.Select(s => s.Content))
                .Where(System.IO.File.Exists).Select(image => new SharedAsset
                {
                    FileName = Path.GetFileName(image),
                    OpenAsset = () => System.IO.File.OpenRead(image)
                }).ToList();
        }

        /// <summary>
        /// Produces one thumbnail entry per scene of each shared View; items with other content get
        /// none. Nothing is rendered here: OpenThumb renders on demand, so the cost falls only on
        /// thumbs the client opens.
        /// </summary>
        private void SetShareResources(Project project, Share share)
        {
            share.Assets = this.GetShareAssets(project, share.SharedItems);

            var shareThumbs = new List<SharedThumb>();
            var isHomeThumbSet = false;

            foreach (var item in share.SharedItems)
            {
                var view = item.Content as View;

                if (view == null) continue;

                var file = item.File;
                var scenes = view.Scenes;
                // Aspect ratio of the view's viewport, used for the size calculation and for
                // non-default renders.
                var ratio = view.Content.ViewportSize.GetAspectRatio();

                for (var i = 0; i < scenes.Count; i++)
                {
                    var scene = scenes[i];
                    // Medium bounds fitted to the view's ratio; only the sized branch of OpenThumb
                    // uses it.
                    var size =
                        this._thumbnailServices.GetThumbnailSize(
                            ThumbnailRenderOptions.GetWidth(ThumbnailSize.Medium),
                            ThumbnailRenderOptions.GetHeight(ThumbnailSize.Medium),
                            ratio);

                    // Only the first scene of the first item whose file is the start point becomes
                    // the home thumb. isHomeThumbSet, updated below, stops later scenes and
                    // duplicate items from claiming it.
                    var isHomeThumb = !isHomeThumbSet && (file.Content == share.StartPoint);

                    var isDefaultStateThumb = scene.Id == view.DefaultScene.Id;

                    // Substring(1) drops the first character of RelativePath, and each scene's
                    // image is named after its scene ID plus .png.
                    var thumb = new SharedThumb
                    {
                        Path = file.RelativePath.Substring(1),
                        FileName = scene.Id + ".png",
                        IsDefaultStateThumb = isDefaultStateThumb,
                        IsHomeThumb = isHomeThumb,
                        OpenThumb = async () =>
                        {
                            // Runs when the thumb is opened and uses this iteration's scene, flags
                            // and size, since they are declared inside the loop. Home and
                            // default-state thumbs render the scene with the options' default
                            // size; other scenes render at the computed medium size and ratio. The
                            // disk cache is updated only when the file is not open in the
                            // environment, and a null render yields a null stream.
                            ViewThumbnailRenderOptions options;

                            if (isHomeThumb || isDefaultStateThumb)
                            {
                                options = new ViewThumbnailRenderOptions(scene.Id)
                                {
                                    UpdateDiskCache = !this._environmentServices.IsOpen(file)
                                };
                            }
                            else
                            {
                                options = new ViewThumbnailRenderOptions(scene.Id, null, (int)size.Width, (int)size.Height)
                                {
                                    Ratio = ratio,
                                    UpdateDiskCache = !this._environmentServices.IsOpen(file)
                                };
                            }

                            byte[] bytes = await this._thumbnailServices.GetThumbnailBytes(file.Content, options);

                            return bytes == null ? null : new MemoryStream(bytes);
                        }
                    };

                    // Latches once any thumb has been marked home.
                    isHomeThumbSet |= thumb.IsHomeThumb;

                    shareThumbs.Add(thumb);
                }
            }

            share.Thumbs = shareThumbs;
        }

        /// <summary>
        /// What a share contains, handed to both server and local clients, which pick the form they
        /// need: a string dictionary, a single project stream or a zip. It keeps the lists passed
        /// in rather than copies, so later changes to them are visible when a client reads.
        /// </summary>
        class ShareProjectContent : IShareProjectContent
        {
            readonly IEnvironmentServices _environmentServices;
            readonly IRepositoryServices _repositoryServices;
            readonly DocRef _startPoint;
            readonly Project _project;
            readonly List<SharedItem> _sharedItems;
            readonly List<SharedAsset> _assets;
            readonly ShareKind _shareKind;
            readonly ShareOptions _options;

            public ShareProjectContent(
                IEnvironmentServices environmentServices,
                IRepositoryServices repositoryServices,
                Project project,
                DocRef startPoint,
                ShareOptions options,
                List<SharedItem> sharedItems,
                List<SharedAsset> assets,
                bool isLibrary)
            {
                this._environmentServices = environmentServices;
                this._repositoryServices = repositoryServices;
                this._sharedItems = sharedItems;
                this._assets = assets;
                this._project = project;
                this._startPoint = startPoint;
                this._options = options;
                // The kind decides whether GetNewProject adds a start screen.
                this._shareKind = isLibrary ? ShareKind.ScreenpartLibrary : ShareKind.Documents;
            }

            public string BuildVersionDescription { get; set; }

            /// <summary>
            /// Maps DefaultProjectTarget to the serialized manifest, and each shared item's source
            /// to its serialized content. Dictionary.Add throws ArgumentException if two items
            /// share a source or a source equals DefaultProjectTarget.
            /// </summary>
            public Dictionary<string, string> GetProjectContent()
            {
                var projectContent = new Dictionary<string, string>();

                // This manifest's start point is a new DocRef built from the source alone, while
                // GetSharedProjectStream uses the path relative to the project root.
                var startPointForShare = this._startPoint == null ? null : new DocRef(this._startPoint.Source);
                var project = this.GetShareProject(this._project, startPointForShare, this._options);
                projectContent.Add(SharingServices.DefaultProjectTarget, this.SerializeObject(project));

                foreach (var item in this._sharedItems)
                {
                    projectContent.Add(item.File.Content.Source, this.SerializeObject(item.Content));
                }

                return projectContent;
            }

            /// <summary>
            /// Returns the manifest as one stream, with the start point rewritten to a
            /// root-relative path with forward slashes; the caller owns the stream.
            /// </summary>
            public Stream GetSharedProjectStream()
            {
                var startPoint = this._startPoint == null ? null : new DocRef(this.GetRelativePathWithInitialSeparator(this._project, this._startPoint));
                var project = this.GetShareProject(this._project, startPoint, this._options);
                return this.GetStream(project);
            }

            /// <summary>
            /// Builds the whole share as a zip in memory: the trimmed project and shared items from
            /// GetZipFileContent, then each asset under Project.AssetsFolderName. With
            /// limitAssetSize, an asset of 7,000,000 bytes exceeds the 6,291,456 limit, so its
            /// stream is disposed and ShareAssetException names the file. Source streams stay open
            /// until zip.Save has read them and are disposed afterwards. The returned stream is
            /// rewound to 0 and belongs to the caller.
            /// </summary>
            public Stream GetProjectZipStream(bool limitAssetSize)
            {
                var stream = new MemoryStream();
                var streams = new List<Stream>();

                var zip = new ZipFile { CompressionLevel = CompressionLevel.BestCompression };
                foreach (var entry in this.GetZipFileContent())
                {
                    // Tuple items are the stream, the entry name and the folder, passed to
                    // CreateFile in name, folder, stream order.
                    zip.Entries.Add(ZipEntry.CreateFile(entry.Item2, entry.Item3, entry.Item1));
                    streams.Add(entry.Item1);
                }

                if (this._assets != null)
                {
                    foreach (var asset in this._assets)
                    {
                        var assetStream = asset.OpenAsset();

                        if (limitAssetSize && (assetStream.Length > SharingServices.MaxAssetSize))
                        {
                            assetStream.Dispose();

                            throw new ShareAssetException(asset.FileName);
                        }

                        zip.Entries.Add(
                            ZipEntry.CreateFile(
                                asset.FileName,
                                Project.AssetsFolderName,
                                assetStream));
                        streams.Add(assetStream);
                    }
                }

                zip.Save(stream);
                stream.Flush();
                stream.Seek(0, SeekOrigin.Begin);

                foreach (var itemStream in streams)
                {
                    itemStream.Dispose();
                }

                return stream;
            }

            /// <summary>
            /// Lazy sequence. The first entry is the trimmed project file at the zip root, named
            /// like the project's own file. It is followed by one entry per shared item, placed in
            /// its file's folder relative to the project root.
            /// </summary>
            private IEnumerable<Tuple<MemoryStream, string, string>> GetZipFileContent()
            {
                var startRef = this._startPoint == null ? null : new DocRef(this.GetRelativePathWithInitialSeparator(this._project, this._startPoint));
                var project = this.GetNewProject(this._project, startRef);
                yield return Tuple.Create(this.GetStream(project), Path.GetFileName(this._project.Reference.FullName), string.Empty);

                foreach (var entry in this._sharedItems)
                {
                    yield return Tuple.Create(this.GetStream(entry.Content), entry.File.Name,
                        this.GetRelativePathWithoutInitialSeparator(entry.File));
                }
            }

            /// <summary>
            /// Deep-clones the object and writes it as element-mode XML with HonorContentProperties
            /// off, returning the text. The text is read inside the using blocks because disposing
            /// the writer also closes the underlying stream. Flush pushes buffered text into the
            /// stream, and Position = 0 rewinds it for reading.
            /// </summary>
            private string SerializeObject(DataObject obj)
            {
                using (var stream = new MemoryStream())
                {
                    using (var writer = new StreamWriter(stream))
                    {
                        this._repositoryServices.SaveToStream(
                            obj.Clone(true),
                            writer,
                            new DataXmlWriterSettings(false, DataXmlFormat.ElementsMode)
                            {
                                HonorContentProperties = false
                            });
                        writer.Flush();
                        stream.Position = 0;
                        return new StreamReader(stream).ReadToEnd();
                    }
                }
            }

            /// <summary>
            /// Builds the project file put into the zip: same ID and version, a start screen only
            /// for document shares, screenpart categories cut down to the shared screenparts, and
            /// the original imports. Categories are cloned before KeepSharedScreenparts removes
            /// entries, so the original project is not changed, and a category left empty is
            /// dropped.
            /// </summary>
            private Project GetNewProject(Project originalProject, DocRef startPoint)
            {
                var project = new Project
                {
                    Id = originalProject.Id,
                    IndigoVersion = originalProject.IndigoVersion,
                };

                if (this._shareKind == ShareKind.Documents)
                {
                    project.StartScreens.Add(startPoint);
                }

                project.ScreenpartsCategories.AddRange(
                    originalProject.ScreenpartsCategories
                        .Select(c => this.KeepSharedScreenparts(c.Clone(true)))
                        .Where(c => c.Screenparts.Count > 0));

                project.Imports.AddRange(originalProject.Imports);

                return project;
            }

            /// <summary>
            /// Removes in place every screenpart that no shared item's file points to, working from
            /// the end so indexes stay valid. For example, a category holding A, B and C with only
            /// B shared comes back holding B, and one with none shared comes back empty.
            /// </summary>
            private ScreenpartsCategory KeepSharedScreenparts(ScreenpartsCategory cat)
            {
                for (int i = cat.Screenparts.Count - 1; i >= 0; i--)
                {
                    if (!this._sharedItems.Any(item => item.File.Content == cat.Screenparts[i]))
                    {
                        cat.Screenparts.RemoveAt(i);
                    }
                }

                return cat;
            }

            /// <summary>
            /// Builds the manifest: project name, build version description, the major feature
            /// version, the start screen when given, a table of contents, and three display options
            /// copied into the model's ShareOptions type. The TOC builder walks the original
            /// project and asks IncludeInToc and GetContent about each file.
            /// </summary>
            private SharedProject GetShareProject(Project originalProject, DocRef startPoint, ShareOptions options)
            {
                var result = new SharedProject();
                result.Name = originalProject.Name;
                result.Version = this.BuildVersionDescription;
                result.MajorVersion = Features.GetMajorVersion();

                if (startPoint != null)
                {
                    result.StartScreen = startPoint;
                }

                var tocBuilder = new ProjectTocBuilder(this.IncludeInToc, this.GetContent);
                result.Toc = tocBuilder.Build(originalProject);

                result.Options = new Infragistics.Prototypes.Model.Shares.ShareOptions
                {
                    ShowAnnotations = options.ShowAnnotations,
                    EnableCodeGen = options.EnableCodeGen,
                    HighlightInteractions = options.HighlightInteractions
                };

                return result;
            }

            private bool IncludeInToc(Infragistics.Prototypes.Model.Files.File file)
            {
                // A file appears in the TOC only if it is shared and its item has IncludeOnToc
                // set.
                return this._sharedItems.Any(f => f.File == file && f.IncludeOnToc);
            }

            private Infragistics.Models.Data.DataObject GetContent(Infragistics.Prototypes.Model.Files.File file)
            {
                // Unshared files yield null, and the first matching item wins if a file is listed
                // twice.
                var sharedFile = this._sharedItems.FirstOrDefault(f => f.File == file);
                if (sharedFile == null)
                {
                    return null;
                }

                return sharedFile.Content;
            }

            /// <summary>
            /// Serializes the object as is, without cloning and with default settings, unlike
            /// SerializeObject. The writer is left undisposed, since disposing it would close the
            /// returned stream; it is flushed and the stream rewound to 0.
            /// </summary>
            private MemoryStream GetStream(DataObject entryContent)
            {
                var result = new MemoryStream();
                var writer = new StreamWriter(result);

                this._repositoryServices.SaveToStream(entryContent, writer, null);

                writer.Flush();
                result.Seek(0, SeekOrigin.Begin);
                return result;
            }

            /// <summary>
            /// Strips the project root folder's full name from the start point's full path and
            /// turns backslashes into slashes. For example, root C:\Proj and start point
            /// C:\Proj\Views\Home give \Views\Home, then /Views/Home. Substring throws when the
            /// path is shorter than the root's full name.
            /// </summary>
            private string GetRelativePathWithInitialSeparator(Project originalProject, DocRef startPoint)
            {
                var path = startPoint.FullName;
                var relativePath = path.Substring(originalProject.ProjectFile.RootFolder.FullName.Length);
                return relativePath.Replace('\\', '/');
            }

            /// <summary>
            /// Gives a file's folder relative to the project root, without a leading separator and
            /// with forward slashes. For example, with a backslash separator, \Views\Sub\Home gives
            /// \Views\Sub, then Views\Sub and finally Views/Sub. A null directory name becomes an
            /// empty string, which places the entry at the zip root.
            /// </summary>
            private string GetRelativePathWithoutInitialSeparator(Infragistics.Prototypes.Model.Files.File file)
            {
                var relativePath = Path.GetDirectoryName(file.RelativePath) ?? string.Empty;

                if (relativePath.StartsWith(FileExtensions.Separator))
                {
                    relativePath = relativePath.Substring(FileExtensions.Separator.Length);
                }

                return relativePath.Replace('\\', '/');
            }
        }

        /// <summary>
        /// Pushes images and then thumbnails to a local share client, in that order. The progress
        /// total is the image path count plus the number of scenes in views marked for the TOC. For
        /// example, 3 images and two TOC views of 2 and 4 scenes give 9 steps.
        /// </summary>
        private async Task ShareResources(IShareLocalClient client, Project project, List<SharedItem> sharedItems, DocRef startPoint, ProgressHandler<SharingStage> progressHandler)
        {
            var images = this._environmentServices.ImageServices.GetImages(project, sharedItems.Select(s => s.Content));

            var toc = sharedItems.Where((s) => s.IncludeOnToc).Select(s => s.Content).OfType<View>();
            var scenes = toc.SelectMany((v) => v.Scenes);

            var progress = new DiscreteStageProgressTracker<SharingStage>(
                progressHandler,
                SharingStage.UpladingImages,
                images.Count + scenes.Count());

            await this.ShareImages(client, images, progress);
            await this.ShareThumbs(client, sharedItems, startPoint, progress);
        }

        /// <summary>
        /// Sends each existing image as bytes under its file name; missing files are skipped
        /// without a progress step.
        /// </summary>
        private async Task ShareImages(
            IShareLocalClient client,
            IEnumerable<string> images,
            DiscreteStageProgressTracker<SharingStage> progress)
        {
            foreach (var image in images)
            {
                if (!System.IO.File.Exists(image))
                {
                    continue;
                }

                await client.AddAsset(Path.GetFileName(image), System.IO.File.ReadAllBytes(image));

                progress.StepCompleted(1);
            }
        }

        /// <summary>
        /// Renders every scene of every shared view at medium size and writes it as sceneId.png in
        /// the file's folder. The default scene is written a second time as thumb.png in that
        /// folder. The first rendered scene of the start-point file is also written once as
        /// thumb.png at the share root. A scene whose render returns null writes nothing and adds
        /// no progress step.
        /// </summary>
        private async Task ShareThumbs(
            IShareLocalClient client,
            IEnumerable<SharedItem> sharedItems,
            DocRef startPoint,
            DiscreteStageProgressTracker<SharingStage> progress)
        {
            var startSet = false;

            foreach (var item in sharedItems)
            {
                var view = item.Content as View;

                if (view == null) continue;

                var file = item.File;
                var scenes = view.Scenes;
                var ratio = view.Content.ViewportSize.GetAspectRatio();

                for (var i = 0; i < scenes.Count; i++)
                {
                    var scene = scenes[i];
                    var size =
                        this._thumbnailServices.GetThumbnailSize(
                            ThumbnailRenderOptions.GetWidth(ThumbnailSize.Medium),
                            ThumbnailRenderOptions.GetHeight(ThumbnailSize.Medium),
                            ratio);

                    var thumb = await this._thumbnailServices.GetThumbnailBytes(
                                    file.Content,
                                    new ViewThumbnailRenderOptions(scene.Id, null, (int)size.Width, (int)size.Height)
                                    {
                                        Ratio = ratio,
                                        UpdateDiskCache = !this._environmentServices.IsOpen(file),
                                    });

                    if (thumb != null)
                    {
                        await client.AddThumbnail(file.RelativePath.Substring(1), scene.Id + ".png", thumb);
                   
                        if (scene.Id == view.DefaultScene.Id)
                        {
                            await client.AddThumbnail(file.RelativePath.Substring(1), "thumb.png", thumb);
                        }

                        if (!startSet && file.Content == startPoint)
                        {
                            startSet = true;
                            await client.AddThumbnail(string.Empty, "thumb.png", thumb);
                        }

                        progress.StepCompleted(1);
                    }
                }
            }
        }

        /// <summary>
        /// Legacy URLs are served by the legacy service; everything else goes through a new
        /// ShareClient with the current credentials. Both receive the share password.
        /// </summary>
        public async Task<Stream> GetShareResource(Uri location, string password)
        {
            if (this._legacySharingServices.IsLegacy(location.ToString()))
            {
                return await this._legacySharingServices.GetShareReource(location, password);
            }

            var client = this.CreateShareClient();
            return await client.GetResource(location, password);
        }

        /// <summary>
        /// Takes a snapshot of the current config, token, username (null when signed out) and build
        /// description, and passes SignOut as a callback the client can invoke.
        /// </summary>
        private ShareClient CreateShareClient()
        {
            return new ShareClient(this.ShareServerConfig, this.User.Token, this.IsSignedIn ? this.User.Username : null, this.SignOut, this.BuildVersionDescription);
        }

        /// <summary>
        /// Copies BuildVersionDescription into the content, where GetShareProject writes it into
        /// the manifest's Version.
        /// </summary>
        private IShareProjectContent CreateProjectContent(Project project, DocRef startPoint, ShareOptions options, List<SharedItem> sharedItems, List<SharedAsset> assets, bool isLibrary)
        {
            return new ShareProjectContent(_environmentServices, this._repositoryServices, project, startPoint, options, sharedItems, assets, isLibrary)
            {
                BuildVersionDescription = this.BuildVersionDescription
            };
        }
    }
}
