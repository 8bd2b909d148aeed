/*
 * Publishes a project to the legacy share server and manages those shares. Share asks a share
 * client to create or replace a share from a ShareProjectContent object. When a share id comes
 * back, it uploads image assets and per-scene thumbnails and records the share in the history
 * service. A share key from the history service is needed before sharing or deleting, and an
 * exception is thrown before any request if it is missing. ShareProjectContent exposes the project
 * either as serialized XML strings or as a zip stream. Resources are fetched into a rewound memory
 * stream, with an optional password header.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using Infragistics.Compression;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Clone;
using Infragistics.Models.Data.Serialization;
using Infragistics.Models.Presentation;
using Infragistics.Prototypes.Activation;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Shares;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Services.Analytics;
using DataObject = Infragistics.Models.Data.DataObject;
using File = Infragistics.Prototypes.Model.Files.File;

namespace Infragistics.Prototypes.Services.Share.LegacyVersion
{
    /// <summary>
    /// Implements ILegacySharingServices against endpoints under the server root, and creates a new
    /// share client for each operation.
    /// </summary>
    public class LegacySharingServices : ILegacySharingServices
    {
        private const string Md5EncodedPrefix = "$md5$";

        /// <summary>
        /// Key for the serialized SharedProject in the content dictionary; the other entries are
        /// keyed by each shared item's source.
        /// </summary>
        private const string DefaultProjectTarget = "project.share";

        private readonly IRepositoryServices _repositoryServices;

        private readonly IEnvironmentServices _environmentServices;

        private readonly IThumbnailServices _thumbnailServices;

        private readonly ShareHistoryServices _shareHistoryServices;

        public LegacySharingServices(IRepositoryServices repositoryServices, IEnvironmentServices environmentServices, IThumbnailServices thumbnailServices, ShareHistoryServices sharingHistoryServices)
        {
            _repositoryServices = repositoryServices;
            _environmentServices = environmentServices;
            _thumbnailServices = thumbnailServices;
            _shareHistoryServices = sharingHistoryServices;
        }

        /// <summary>
        /// Base endpoint for share API calls, the server root with "shares/" appended, passed to
        /// every share client.
        /// </summary>
        public System.Uri ShareServiceUrl
        {
            get
            {
                return SilverlightUriExtensions.ServerRoot.Combine("shares/");
            }
        }

        /// <summary>
        /// Prefix of public prototype links; IsLegacy tests URLs against it.
        /// </summary>
        public System.Uri ShareUrl
        {
            get
            {
                return SilverlightUriExtensions.ServerRoot.Combine("prototype/");
            }
        }

        /// <summary>
        /// Copied into each ShareProjectContent and written there as the shared project's Version.
        /// </summary>
        public string BuildVersionDescription { get; set; }

        /// <summary>
        /// A case-insensitive substring test, so a URL counts as legacy if it contains the
        /// prototype base anywhere, not only at its start; a null shareUrl throws.
        /// </summary>
        public bool IsLegacy(string shareUrl)
        {
            return shareUrl.IndexOf(ShareUrl.ToString(), StringComparison.OrdinalIgnoreCase) >= 0;
        }

        /// <summary>
        /// Passes everything unchanged to Share, which hands shareId to the client's ReplaceShare.
        /// </summary>
        public System.Threading.Tasks.Task<System.String> ReplaceShare(Prototypes.Model.Project project, string shareId, IEnumerable<SharedItem> sharedItems, ProgressHandler<SharingStage> progressHandler = null, string password = null, DocRef startPoint = null, ShareOptions options = null)
        {
            return Share(project, shareId, sharedItems, progressHandler, password, startPoint, options);
        }

        public async System.Threading.Tasks.Task<Stream> GetShareReource(Uri location, string password)
        {
            // Stays null when no password is given, so the request goes out without the shareAuth
            // header.
            Dictionary<string, string> headers = null;

            if (!string.IsNullOrEmpty(password))
            {
                headers = new Dictionary<string, string> { { "shareAuth", password } };
            }

            var resourceStream = await location.DoGet(headers);

            // The response is copied into memory and rewound to position 0, so the caller reads
            // from the start and doesn't depend on the network stream.
            var memoryStream = new MemoryStream();

            await resourceStream.CopyToAsync(memoryStream);
            memoryStream.Position = 0;

            return memoryStream;
        }

        public async System.Threading.Tasks.Task<bool> DeleteShare(Prototypes.Model.Project project, string shareId)
        {
            Analytics.AnalyticsTracker.Track(Analytics.AnalyticsTracker.CServices, Analytics.AnalyticsTracker.ADeleteShareToOurServer);
            var shareKey = _shareHistoryServices.ShareKey;
            // Checked before a client is created, so no request is made without a key.
            if (shareKey == null)
            {
                throw ShareOperationException<ShareGeneralError>.Delete("Unable to read share key", ShareGeneralError.GetShareKeyFailed);
            }
            var shareClient = CreateShareClient();
            var deleted = await shareClient.DeleteShare(shareId, shareKey);

            // The history entry is removed whatever the server returned, false included; if the
            // server call throws, this line is not reached and history keeps the share.
            _shareHistoryServices.DeleteShare(project, shareId);
            return deleted;
        }

        private async System.Threading.Tasks.Task<string> Share(Prototypes.Model.Project project, string existingShareId, IEnumerable<SharedItem> sharedItems, ProgressHandler<SharingStage> progressHandler = null, string password = null, DocRef startPoint = null, ShareOptions options = null)
        {
            // Progress is indeterminate while the share id is being created; the upload stage
            // later switches to counted steps.
            StageProgressTracker<SharingStage>.Indeterminate(
                progressHandler, 
                SharingStage.CreatingShareID);

            // The share key is what the client receives in its platform argument.
            var platform = _shareHistoryServices.ShareKey;
            if (platform == null)
            {
                throw ShareOperationException<ShareGeneralError>.Share("Unable to read share key", ShareGeneralError.GetShareKeyFailed);
            }

            // Materialized once because the same items feed the project content, the image and
            // thumbnail uploads, and the progress count.
            var sharedItemList = sharedItems.ToList();
            var client = CreateShareClient();

            // The client receives the ShareProjectContent object itself, not serialized data, and
            // obtains the content through its interface.
            var result = await
                client.ReplaceShare(
                    existingShareId,
                    CreateProjectContent(project, startPoint, sharedItemList),
                    platform,
                    password,
                    options);

            // A null or empty share id means no share was made: no uploads, no history entry, and
            // an empty string is returned.
            if (!String.IsNullOrEmpty(result.ShareId))
            {
                await ShareResources(client, project, result.ShareId, sharedItemList, startPoint, progressHandler);

                // The password is stored only through Hash, or as an empty string when none was
                // given; the title and the single shared document both come from the start point.
                _shareHistoryServices.RecordShare(
                    project,
                    new ShareInfo
                    {
                        ShareId = result.ShareId ?? string.Empty,
                        ShareUrl = result.ShareUri != null ? result.ShareUri.AbsoluteUri : string.Empty,
                        SharePassword = !String.IsNullOrEmpty(password) ? password.Hash(true) : string.Empty,
                        Title = startPoint.FileNameWithoutExtension,
                        LastSharedOn = DateTime.UtcNow,
                        SharedDocuments =
                        {
                            new SharedDocument
                            {
                                Title = startPoint.FileNameWithoutExtension,
                                Path = startPoint
                            }
                        }
                    });

                return result.ShareUri.ToString();
            }
            return string.Empty;
        }

        private async System.Threading.Tasks.Task ShareResources(ILegacyShareClient client, Prototypes.Model.Project project, string shareId, List<SharedItem> sharedItems, DocRef startPoint, ProgressHandler<SharingStage> progressHandler)
        {
            // Asks the image service for the image file paths referenced by the shared contents.
            var imageServices = _environmentServices.ImageServices;
            var images = 
                imageServices.GetImages(
                    project, 
                    sharedItems.Select(s => s.Content));

            // only add to share image count for those items that show in TOC
            var views =
                sharedItems.Where(s => s.IncludeOnToc)
                    .Select(s => s.Content)
                    .OfType<View>();

            // We only upload thumbs for views, currently, so get the count of scenes
            var scenes = views.SelectMany(v => v.Scenes);

            // Total steps are the image paths plus the scenes of TOC views; for example, 3 images
            // and two TOC views with 2 and 4 scenes give 9 steps.
            var progress = 
                new DiscreteStageProgressTracker<SharingStage>(
                    progressHandler, SharingStage.UpladingImages, images.Count + scenes.Count());

            // Images are uploaded first and thumbnails second, and both advance the same tracker.
            await ShareImages(client, shareId, images, progress);

            await ShareThumbs(client, shareId, sharedItems, startPoint, progress);
        }

        private async System.Threading.Tasks.Task ShareImages(ILegacyShareClient client, string shareId, IEnumerable<string> images, DiscreteStageProgressTracker<SharingStage> progress)
        {
            // Paths that don't exist on disk are skipped and don't advance progress.
            var imageFiles =
                from image in images
                where System.IO.File.Exists(image)
                select image;

            foreach (var fullFileName in imageFiles)
            {
                // Assets are uploaded one at a time under their file name only, so images with the
                // same name in different folders get the same asset name.
                await
                    client.AddAsset(
                        shareId,
                        Path.GetFileName(fullFileName),
                        System.IO.File.ReadAllBytes(fullFileName));

                progress.StepCompleted();
            }
        }

        private async System.Threading.Tasks.Task ShareThumbs(ILegacyShareClient client, string shareId, IEnumerable<SharedItem> sharedItems, DocRef startPoint, DiscreteStageProgressTracker<SharingStage> progress)
        {
            // Every shared view gets thumbnails, whether or not it is in the TOC; content that
            // isn't a View is skipped.
            var views =
                from sharedItem in sharedItems
                let viewContent = sharedItem.Content as View
                where viewContent != null
                select new { sharedItem, viewContent };

            // Makes sure only the first rendered scene of the start point becomes the share's main
            // thumbnail.
            var thumbUploaded = false;

            foreach (var view in views)
            {
                var file = view.sharedItem.File;

                var scenes = view.viewContent.Scenes;
                // Taken from the view's viewport and reused for every scene of that view.
                var ratio = view.viewContent.Content.ViewportSize.GetAspectRatio();

                for (int i = 0; i < scenes.Count; i++)
                {
                    var scene = scenes[i];

                    // Fits the medium thumbnail bounds to the view's aspect ratio; it depends only
                    // on the ratio, so every scene of one view gets the same size.
                    var sceneSize =
                        _thumbnailServices
                            .GetThumbnailSize(
                                ThumbnailRenderOptions.GetWidth(ThumbnailSize.Medium),
                                ThumbnailRenderOptions.GetHeight(ThumbnailSize.Medium),
                                ratio);

                    // The disk cache is updated only when the environment reports the file as not
                    // open.
                    var thumbnail =
                        await _thumbnailServices.GetThumbnailBytes(
                            view.sharedItem.File.Content,
                            new ViewThumbnailRenderOptions(scene.Id, width: (int)sceneSize.Width, height: (int)sceneSize.Height)
                            {
                                Ratio = ratio,
                                UpdateDiskCache = _environmentServices.IsOpen(file) == false
                            });

                    // A null render means no upload for that scene and no progress step.
                    if (thumbnail != null)
                    {
                        // Each thumbnail goes into a subfolder named after the file's relative
                        // path with its first character removed, and is named after the scene id;
                        // for example, scene 7 becomes 7.png.
                        await
                            client.AddThumbnail(
                                shareId,
                                file.RelativePath.Substring(1),
                                scene.Id + ".png",
                                thumbnail);

                        // "AddThumbnail" with an empty subfolder adds the start point's first scene as "thumb.png"
                        if (thumbUploaded == false && file.Content == startPoint)
                        {
                            thumbUploaded = true;

                            await
                                client.AddThumbnail(
                                    shareId,
                                    string.Empty,
                                    "thumb.png",
                                    thumbnail);
                        }

                        progress.StepCompleted();
                    }
                }
            }
        }

        /// <summary>
        /// Each call builds a client with both endpoints and the production flag from the
        /// deployment config.
        /// </summary>
        LegacyShareClient CreateShareClient()
        {
            return new LegacyShareClient(ShareServiceUrl, ShareUrl, DeploymentConfig.IsProduction);
        }

        ILegacyShareProjectContent CreateProjectContent(Prototypes.Model.Project project, DocRef startPoint, List<SharedItem> sharedItems)
        {
            // Copies the build version description so the shared project can report it.
            return new ShareProjectContent(_environmentServices, _repositoryServices, project, startPoint, sharedItems) { BuildVersionDescription = BuildVersionDescription };
        }

        /// <summary>
        /// Supplies a share's content, either as a dictionary of serialized XML strings or as a zip
        /// stream. It holds references to the project, the start point and the shared item list,
        /// and reads them only when asked.
        /// </summary>
        private class ShareProjectContent : ILegacyShareProjectContent
        {
            private readonly IEnvironmentServices _environmentServices;

            private readonly IRepositoryServices _repositoryServices;

            private readonly DocRef _startPoint;

            private readonly Prototypes.Model.Project _project;

            private readonly List<SharedItem> _sharedItems;

            public ShareProjectContent(IEnvironmentServices environmentServices, IRepositoryServices repositoryServices, Prototypes.Model.Project project, DocRef startPoint, List<SharedItem> sharedItems)
            {
                _environmentServices = environmentServices;
                _repositoryServices = repositoryServices;
                _sharedItems = sharedItems;
                _project = project;
                _startPoint = startPoint;
            }

            public string BuildVersionDescription { get; set; }

            public Dictionary<string, string> GetProjectContent()
            {
                var content = new Dictionary<string, string>();

                // The dictionary form rebuilds the start point from its Source, whereas the zip
                // form uses the path relative to the project root.
                var shareProject = this.GetShareProject(_project, new DocRef(_startPoint.Source));
                // Dictionary.Add throws on a duplicate key, so two items with the same source, or
                // a source equal to the project target key, make the whole call fail.
                content.Add(
                    DefaultProjectTarget,
                    SerializeObject(shareProject));

                foreach (var sharedItem in _sharedItems)
                {
                    content.Add(sharedItem.File.Content.Source, SerializeObject(sharedItem.Content));
                }

                return content;
            }

            public Stream GetProjectZipStream()
            {
                var zipMemoryStream = new MemoryStream();

                // Uses the fastest compression level.
                var zipFile = new ZipFile { CompressionLevel = CompressionLevel.Fastest };
                foreach (var fileContent in GetZipFileContent())
                {
                    // The tuple holds the stream, the entry name and the folder, and is rearranged
                    // here into the argument order CreateFile takes.
                    zipFile.Entries.Add(
                        ZipEntry.CreateFile(fileContent.Item2, fileContent.Item3, fileContent.Item1));
                }

                // The stream is flushed and rewound so the caller reads the archive from its
                // start.
                zipFile.Save(zipMemoryStream);

                zipMemoryStream.Flush();
                zipMemoryStream.Seek(0, SeekOrigin.Begin);

                return zipMemoryStream;
            }

            private IEnumerable<Tuple<MemoryStream, string, string>> GetZipFileContent()
            {
                // The start point is given relative to the project root folder, so it still
                // resolves inside the archive.
                var project =
                    GetShareProject(_project, new DocRef(GetRelativePathWithInitialSeparator(_project, _startPoint)));

                // The first entry is the project descriptor at the archive root, named after the
                // project file.
                yield return Tuple.Create(GetStream(project), Path.GetFileName(_project.Reference.FullName), string.Empty);

                foreach (var entry in _sharedItems)
                {
                    MemoryStream stream;
                    // The disk copy is used only when the file exists and the environment reports
                    // no unsaved changes; otherwise the in-memory content is serialized so that
                    // edits are included.
                    if (System.IO.File.Exists(entry.File.FullName) && !_environmentServices.IsModified(entry.File))
                    {
                        stream = GetStream(entry.File.FullName);
                    }
                    else
                    {
                        stream = GetStream(entry.Content);
                    }

                    // The folder inside the archive mirrors the file's relative directory, using
                    // forward slashes.
                    yield return Tuple.Create(stream, entry.File.Name, GetRelativePathWithoutInitialSeparator(entry.File));
                }
            }

            /// <summary>
            /// Saves a deep clone (Clone(true)) with HonorContentProperties off and reads the
            /// result back as a string.
            /// </summary>
            private string SerializeObject(DataObject obj)
            {
                string content;
                using (var contentMemoryStream = new MemoryStream())
                {
                    using (var contentWriter = new StreamWriter(contentMemoryStream))
                    {
                        _repositoryServices.SaveToStream(
                                               obj.Clone(true),
                                 contentWriter,
                                 new DataXmlWriterSettings(false, DataXmlFormat.Default, false) { HonorContentProperties = false });

                        // Flushing before rewinding is needed because buffered characters would
                        // otherwise be missing from the read.
                        contentWriter.Flush();
                        contentMemoryStream.Position = 0;

                        // Read inside the writer's using block, because disposing the writer also
                        // closes the memory stream.
                        content = new StreamReader(contentMemoryStream).ReadToEnd();
                    }
                }
                return content;
            }

            /// <summary>
            /// Builds the project descriptor from the project's name, the build version and the
            /// major version, plus a start screen and a TOC.
            /// </summary>
            private SharedProject GetShareProject(Prototypes.Model.Project originalProject, DocRef startPoint)
            {
                var sharedProject = new SharedProject
                {
                    Name = originalProject.Name,
                    Version = BuildVersionDescription,
                    MajorVersion = Prototypes.Activation.Features.GetMajorVersion(),
                };

                // A null start point leaves StartScreen unset.
                if (startPoint != null)
                {
                    sharedProject.StartScreen = startPoint;
                }

                // The TOC builder calls back into this instance: IncludeInToc decides which files
                // appear and GetContent supplies their content, both drawn from the shared item
                // list.
                var tocbuilder = new ProjectTocBuilder(this.IncludeInToc, this.GetContent);
                sharedProject.Toc = tocbuilder.Build(originalProject);

                return sharedProject;
            }

            private bool IncludeInToc(File file)
            {
                // A file is included only if it is shared and marked IncludeOnToc; files are
                // matched with ==.
                return this._sharedItems.Any(f => f.File == file && f.IncludeOnToc);
            }

            private DataObject GetContent(File file)
            {
                // If a file is shared more than once, the first match wins; unshared files give
                // null.
                var item = this._sharedItems.FirstOrDefault(f => f.File == file);
                if (item == null)
                {
                    return null;
                }
                return item.Content;
            }

            /// <summary>
            /// Unlike SerializeObject, saves the object itself with default settings and returns
            /// the stream positioned at its end.
            /// </summary>
            private MemoryStream GetStream(DataObject entryContent)
            {
                var memoryStream = new MemoryStream();
                var tw = new StreamWriter(memoryStream);
                _repositoryServices.SaveToStream(entryContent, tw);
                tw.Flush();
                return memoryStream;
            }

            /// <summary>
            /// Reads the whole file into memory, so no file handle stays open while the archive is
            /// built.
            /// </summary>
            private MemoryStream GetStream(string contentPhysicalPath)
            {
                return new MemoryStream(System.IO.File.ReadAllBytes(contentPhysicalPath));
            }

            /// <summary>
            /// Cuts the root folder's length off the start point's full path and turns backslashes
            /// into slashes; for example, root C:\P and start C:\P\Screens\Home.screen give
            /// /Screens/Home.screen. Substring throws if the path is shorter than the root.
            /// </summary>
            private string GetRelativePathWithInitialSeparator(Prototypes.Model.Project originalProject, DocRef startPoint)
            {
                var startpointfolder = startPoint.FullName;
                return startpointfolder.Substring(originalProject.ProjectFile.RootFolder.FullName.Length).Replace('\\', '/');
            }

            private string GetRelativePathWithoutInitialSeparator(File file)
            {
                // Keeps only the directory part, and a null result becomes empty. A leading
                // Separator is removed and the remaining backslashes become slashes, giving folder
                // names like Screens/Sub.
                var path = Path.GetDirectoryName(file.RelativePath) ?? string.Empty;
                if (path.StartsWith(FileExtensions.Separator))
                {
                    path = path.Substring(FileExtensions.Separator.Length);
                }

                return path.Replace('\\', '/');
            }
        }
    }
}
