/*
 * Shares a project by serializing its selected views, creating a share through a client, then
 * uploading the image files those views use, one at a time, and reporting the outcome on the UI
 * dispatcher. Share builds its own client from the app config and can make a password-protected
 * share. OwnServerShare uses a local client passed in by the caller. Both paths hand the client a
 * ShareProjectContent, which supplies the content either as name-to-text pairs or as a zip stream.
 * The upload chain starts only once the share id exists, and each finished upload starts the next.
 */
using System;
using System.Collections.Generic;
using System.IO.IsolatedStorage;
using System.IO;
using System.Linq;
using System.Windows;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.Share;
using Infragistics.Compression;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Clone;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Services.Analytics;
using Infragistics.Prototypes.Model.Flows;
using File = Infragistics.Prototypes.Model.Files.File;

namespace Infragistics.Prototypes.Shell.Services
{
    public class SharingServices
    {
        private readonly IRepositoryServices _repositoryServices;
        private readonly IEnvironmentServices _environmentServices;

        public SharingServices(IRepositoryServices repositoryServices, IEnvironmentServices environmentServices)
        {
            _repositoryServices = repositoryServices;
            _environmentServices = environmentServices;
        }
        /// <summary>
        /// A non-empty password takes two round trips: CreateSecureShare returns the id, then
        /// AddProject sends the content. Without a password, CreateShare does both at once. Both
        /// success paths go on to the image uploads, and both error paths report an empty URI and
        /// false.
        /// </summary>
        public void Share(Dictionary<View, File> selectedViews, Project project, Action<string> progressCallback, Action<string, bool> endCallback, string password, DocRef startPoint, ShareOptions options)
        {
            AnalyticsTracker.Track(AnalyticsTracker.CProjectHome, AnalyticsTracker.AShareToOurServer);

            var client = new ShareClient(AppConfig.ShareServiceUrl, AppConfig.DeploymentMode == DeploymentMode.Production, options);
            
            // Select is lazy, so the DataDocument wrappers are only built when
            // GetImagesOfDocuments enumerates them.
            var dataDocuments = selectedViews.Select(view => new DataDocument(view.Key));
            var images = _environmentServices.ImageServices.GetImagesOfDocuments(project, dataDocuments);

            #region Upload images (shared by both approaches)

            // let's upload the required images here
            Action<string> uploadImages = shareId =>
            {
                // The chain starts at index 0. The final callback runs through the dispatcher
                // because it arrives on a client callback. The public URI is built from the share
                // id and passed even when succeeded is false.
                UploadImages(0, client, images, shareId, progressCallback, succeeded =>
                {
                    Deployment.Current.Dispatcher.BeginInvoke(() =>
                    {
                        endCallback(client.GetPublicShareUri(shareId).ToString(), succeeded);
                    });
                });   
            };

            #endregion

            // The ShareServiceResult is dropped, so callers learn only that the share failed, not
            // why.
            Action<ShareServiceResult> errorCallback = result => Deployment.Current.Dispatcher.BeginInvoke(() => endCallback(string.Empty, false));
            if (!string.IsNullOrEmpty(password))
            {
                client.CreateSecureShare(password,
                    shareId =>
                    {
                        client.AddProject(shareId, new ShareProjectContent(_environmentServices, _repositoryServices, project, startPoint, selectedViews), () => uploadImages(shareId), errorCallback);
                    },
                    errorCallback);
            }
            else
            {
                client.CreateShare(new ShareProjectContent(_environmentServices, _repositoryServices, project, startPoint, selectedViews), 
                    shareId => uploadImages(shareId),
                    errorCallback);
            }
        }

        /// <summary>
        /// Works like the passwordless branch of Share, but the caller supplies the client and
        /// folder, and endCallback always gets an empty string, even on success. The folder
        /// parameter is not used here.
        /// </summary>
        public void OwnServerShare(Dictionary<View, File> selectedViews, Project project, Action<string> progressCallback, Action<string, bool> endCallback, DocRef startPoint, string folder, IShareLocalClient client, ShareOptions options)
        {
            AnalyticsTracker.Track(AnalyticsTracker.CProjectHome, AnalyticsTracker.AShareToPrivateServer);

            var dataDocuments = selectedViews.Select(view => new DataDocument(view.Key));
            var images = _environmentServices.ImageServices.GetImagesOfDocuments(project, dataDocuments);

            // let's upload the required images here
            Action<string> done = shareId =>
            {
                UploadImages(0, client, images, shareId, progressCallback, succeeded =>
                {
                    Deployment.Current.Dispatcher.BeginInvoke(() => endCallback(string.Empty, succeeded));
                });
            };

            client.CreateShare(new ShareProjectContent(_environmentServices, _repositoryServices, project, startPoint, selectedViews),
                shareId => done(shareId),
                result => Deployment.Current.Dispatcher.BeginInvoke(() => endCallback(string.Empty, false)));
        }

        /// <summary>
        /// Walks the image list by recursion through callbacks rather than a loop, so only one
        /// AddAsset is in flight at a time. On an upload error it reports false and stops, without
        /// calling CloseShare. With three images, index 2 is the last one, so its doNext reports
        /// true and closes the share.
        /// </summary>
        private static void UploadImages(int startIndex, IShareClient client, IList<string> images, string shareId, Action<string> progressCallback, Action<bool> endCallback)
        {
            // A null or empty list still counts as success, and the share is closed so the chain
            // ends the same way as the normal path.
            if (images == null || images.Count == 0)
            {
                endCallback(true);
                client.CloseShare(shareId);
                return;
            }

            var image = images[startIndex];

            // The progress text is 1-based: index 0 of a 3-image list reports 1 of 3.
            Deployment.Current.Dispatcher.BeginInvoke(() => progressCallback(SR.ShareProject_UploadingImages(startIndex + 1, images.Count)));

            Action doNext = () =>
            {
                if (startIndex == images.Count - 1)
                {
                    // final image, we're done!
                    endCallback(true);
                    client.CloseShare(shareId);
                }
                else
                {
                    UploadImages(startIndex + 1, client, images, shareId, progressCallback, endCallback);
                }
            };

            // A path that no longer exists on disk is skipped rather than failing the share. The
            // asset is named by its bare file name only.
            if (System.IO.File.Exists(image))
            {
                client.AddAsset(shareId, Path.GetFileName(image), System.IO.File.ReadAllBytes(image), doNext, 
                    result => endCallback(false));
            }
            else
            {
                doNext();
            }
        }

        /// <summary>
        /// Holds the inputs and builds content only when the client calls one of the two interface
        /// methods.
        /// </summary>
        private class ShareProjectContent : IShareProjectContent
        {
            private readonly IEnvironmentServices _environmentServices;
            private readonly IRepositoryServices _repositoryServices;
            private readonly DocRef _startPoint;
            private readonly Project _project;
            private readonly Dictionary<View, File> _selectedViews;

            public ShareProjectContent(IEnvironmentServices environmentServices, IRepositoryServices repositoryServices, Project project, DocRef startPoint, Dictionary<View, File> selectedViews)
            {
                _environmentServices = environmentServices;
                _repositoryServices = repositoryServices;
                _selectedViews = selectedViews;
                _project = project;
                _startPoint = startPoint;
            }

            #region IShareProjectContent

            /// <summary>
            /// The cloned project goes under "project.proj", and each view under its file's content
            /// source. Dictionary.Add throws ArgumentException if two selected files share a source
            /// or one equals "project.proj". Here the start point keeps its Source unchanged,
            /// unlike the zip path.
            /// </summary>
            public Dictionary<string, string> GetProjectContent()
            {
                var dictionary = new Dictionary<string, string>();
                var shareProject = GetShareProject(_project, new DocRef(_startPoint.Source));
                dictionary.Add("project.proj", SerializeObject(shareProject));
                foreach (var view in _selectedViews)
                {
                    dictionary.Add(view.Value.Content.Source, SerializeObject(view.Key));
                }
                return dictionary;
            }

            /// <summary>
            /// The project file sits at the zip root under its own file name. Its start point is
            /// rewritten to a root-relative path with forward slashes. A view whose file exists on
            /// disk and has no unsaved changes is copied byte for byte; otherwise the in-memory
            /// view is serialized. The stream is rewound to 0 so the caller can read it from the
            /// start, and the caller must dispose it.
            /// </summary>
            public Stream GetProjectZipStream()
            {
                var zipFile = new ZipFile { CompressionLevel = CompressionLevel.Level3 };
                var shareProject = GetShareProject(_project, new DocRef(GetRelativePathWithInitialSeparator(_project, _startPoint)));
                AddEntry(shareProject, Path.GetFileName(_project.Reference.FullName), string.Empty, zipFile);
                foreach (var view in _selectedViews.Keys)
                {
                    var file = _selectedViews[view];

                    if (System.IO.File.Exists(file.FullName) && !_environmentServices.IsModified(file))
                    {
                        AddEntry(file.FullName, file.Name, GetRelativePathWithoutInitialSeparator(file), zipFile);
                    }
                    else
                    {
                        AddEntry(view, file.Name, GetRelativePathWithoutInitialSeparator(file), zipFile);
                    }
                }
                var stream = new MemoryStream();
                zipFile.Save(stream);
                stream.Flush();
                stream.Seek(0, SeekOrigin.Begin);
                return stream;
            } 

            #endregion


            #region Private Methods

            /// <summary>
            /// Serializes a clone in XAML format with content properties turned off. The writer
            /// must be flushed before rewinding, or the buffered text never reaches the stream and
            /// the read returns too little.
            /// </summary>
            private string SerializeObject(DataObject obj)
            {
                using (var contentStream = new MemoryStream())
                using (var writer = new StreamWriter(contentStream))
                {
                    _repositoryServices.SaveToStream(obj.Clone(withUpdateCache:true), writer, new DataXmlWriterSettings(false, DataXmlFormat.Xaml, false) { HonorContentProperties = false });
                    writer.Flush();
                    contentStream.Position = 0;
                    var result = new StreamReader(contentStream).ReadToEnd();
                    return result;
                }
            }

            /// <summary>
            /// Creates a clone of the existing project and adjusts the set of relevant start screens. The clone is to send its information to the back end.
            /// </summary>
            private Project GetShareProject(Project originalProject, DocRef startPoint)
            {
                // Both callers pass a newly built DocRef, so from them the start screens are
                // always replaced by just that one entry. The original project's list is left
                // untouched because only the clone is changed.
                var project = originalProject.Clone(withUpdateCache:true, cachingOptions: new[] { Project.FilesProperty, Project.SharesProperty });
                if (startPoint != null)
                {
                    project.StartScreens.Clear();
                    project.StartScreens.Add(startPoint);
                }
                return project;
            }

            /// <summary>
            /// Unlike SerializeObject, this writes the object itself with the repository's default
            /// settings. The flush pushes the buffered text into contentStream before the entry is
            /// created from it.
            /// </summary>
            private void AddEntry(DataObject entryContent, string entryFileName, string entryDirectory, ZipFile zipFile)
            {
                var contentStream = new MemoryStream();
                var writer = new StreamWriter(contentStream);
                _repositoryServices.SaveToStream(entryContent, writer);
                writer.Flush();
                var entry = ZipEntry.CreateFile(entryFileName, entryDirectory, contentStream);
                zipFile.Entries.Add(entry);
            }

            /// <summary>
            /// Reads the whole file into memory. This path is chosen only when the file exists and
            /// is not modified, so the disk copy matches the view.
            /// </summary>
            private void AddEntry(string contentPhysicalPath, string entryFileName, string entryDirectory, ZipFile zipFile)
            {
                var entry = ZipEntry.CreateFile(entryFileName, entryDirectory, System.IO.File.ReadAllBytes(contentPhysicalPath));
                zipFile.Entries.Add(entry);
            }

            /// <summary>
            /// Cuts off the root folder by length, so startPoint.FullName must begin with the root
            /// folder's full name. For example, root "C:\P" and start "C:\P\Screens\A" give
            /// "\Screens\A", which becomes "/Screens/A" and keeps its leading separator.
            /// </summary>
            private string GetRelativePathWithInitialSeparator(Project originalProject, DocRef startPoint)
            {
                var startFullPath = startPoint.FullName;
                var startRelativePath = startFullPath.Substring(originalProject.ProjectFile.RootFolder.FullName.Length);
                return startRelativePath.Replace('\\', '/'); // as TFS recommends forward slashes: http://msdn.microsoft.com/en-us/library/bb166242.aspx)
            }

            /// <summary>
            /// Takes the directory part of the file's project-relative path and drops one leading
            /// FileExtensions.Separator. A file directly under the root yields an empty string,
            /// which places the zip entry at the archive root.
            /// </summary>
            private string GetRelativePathWithoutInitialSeparator(File file)
            {
                string directory =  Path.GetDirectoryName(file.RelativePath);
                if (directory.StartsWith(FileExtensions.Separator))
                    directory = directory.Substring(FileExtensions.Separator.Length);
                return directory.Replace('\\', '/'); // as TFS recommends forward slashes: http://msdn.microsoft.com/en-us/library/bb166242.aspx)
            }

            #endregion //Private Methods
        }
    }
}
