/*
 * Exports project documents either as PNG images or as their raw files plus the images and linked
 * documents they reference, writing everything into a FileContainerWrapper that targets the file
 * system or a zip. Each public entry point opens documents detached through the environment
 * services and passes the loaded object to a private overload. Views are rendered scene by scene
 * and flows as one image through the thumbnail service. File exports serialize each document and
 * walk its related content recursively. Image names come from GetExportFileName and
 * GetFullFileName, with a variant number that grows until the container has no such name. The
 * shared _progressCounter is reset by most entry points and increases on every progress or error
 * event published through the event aggregator.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Clone;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Flows;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Services.Events;
using Infragistics.Prototypes.Services.Export;
using Infragistics.UX.Logging;
using File = Infragistics.Prototypes.Model.Files.File;
using Windows = System.Windows;

namespace Infragistics.Prototypes.Services.Impl
{
    public class ExportServices
    {
        /// <summary>
        /// Folder name used only when retrying an image lookup on Mac with the Windows separator in
        /// front of the assets folder.
        /// </summary>
        private const string AssetsFolder = "assets";
        private readonly IEnvironmentServices _environmentServices;
        private readonly IThumbnailServices _thumbnailServices;
        private readonly IRepositoryServices _repositoryServices;
        private readonly Extensions.Events.IEventAggregator _eventAggregator;
        private readonly IDocumentTypeServices _documentTypeServices;
        /// <summary>
        /// Running count sent with every ExportProgressChangedEvent; it is shared by all exports on
        /// this instance, and the single-scene overload does not reset it.
        /// </summary>
        private int _progressCounter;
        private static readonly ILog _Log = LogFactory.GetLogger(typeof(ExportServices));

        public ExportServices(IEnvironmentServices environmentServices, IThumbnailServices thumbnailServices,
            IRepositoryServices repositoryServices, Extensions.Events.IEventAggregator eventAggregator,
            IDocumentTypeServices documentTypeServices)
        {
            this._environmentServices = environmentServices;
            this._repositoryServices = repositoryServices;
            this._thumbnailServices = thumbnailServices;
            this._eventAggregator = eventAggregator;
            this._documentTypeServices = documentTypeServices;
        }

        /// <summary>
        /// Renders every scene of a view, or a flow, to the file system and reports the bytes with
        /// the first name in the container. A failing open is reported once. For a view the inner
        /// overload calls back after each scene, so callback can receive Ok more than once.
        /// </summary>
        public void ExportAsImage(Project activeProject, string folder, DocRef docRef,
            AsyncCallback<Tuple<byte[], string>> callback, bool raiseEvents = true, bool preventExistingFileNameCollision = false)
        {
            this._progressCounter = 0;
            // No base path is given because every name added later is already combined with folder
            // by GetFullFileName.
            var fileContainer = new FileContainerWrapper(FileContainerWrapper.FileContainerType.FileSystem, null, 0);

            ExportAsImage(activeProject, folder, docRef, result =>
            {
                if (result.Succeeded)
                {
                    // Files[0] is the first name added to this container, so with several scenes
                    // each Ok carries that first name, not the name of the scene just rendered.
                    callback.Ok(Tuple.Create(result.Data, fileContainer.Files[0]));
                }
                else
                {
                    callback.Error(result);
                }
            }, new List<DocRef>(), fileContainer, raiseEvents, preventExistingFileNameCollision);
        }

        /// <summary>
        /// Exports one scene of a view, chosen by matching state against Scene.Id, optionally
        /// limited to one animation segment.
        /// </summary>
        public void ExportAsImage(Project sourceProject, string folder, DocRef docRef, string state, string animationSegment, bool includeAnnotations, AsyncCallback<Tuple<byte[], string>> callback)
        {
            // Capacity 1 because exactly one image is written here.
            var fileContainer = new FileContainerWrapper(FileContainerWrapper.FileContainerType.FileSystem, folder + FileExtensions.Separator, 1);
            var file = sourceProject.GetFile(docRef);

            this._environmentServices.Open(file, RepositoryOptions.Detached, res =>
            {
                if (!res.Succeeded)
                {
                    callback.Error(res);
                    return;
                }

                var view = res.Data as View;
                if (view != null)
                {
                    var scene = view.Scenes.Find(s => s.Id == state);

                    ExportAsImage(
                        docRef,
                        folder,
                        scene,
                        animationSegment,
                        includeAnnotations,
                        x =>
                        {
                            if (x.Succeeded)
                            {
                                callback.Ok(Tuple.Create(x.Data, fileContainer.Files[0]));
                            }
                            else
                            {
                                callback.Error(x);
                            }
                        },
                        new List<DocRef>(),
                        fileContainer,
                        true);
                }
            });
        }

        /// <summary>
        /// A new PdfExporter is built for each call, so nothing is kept between PDF exports.
        /// </summary>
        public Task<ExportServiceResult> ExportAsPdf(Project sourceProject, Dictionary<DocRef, IEnumerable<string>> selectedFiles, bool includeAnnotations, string folder, string fileName)
        {
            var pdfExporter = new PdfExporter(this._environmentServices, this._eventAggregator, this._documentTypeServices);

            return pdfExporter.GenerateDocument(sourceProject, selectedFiles, includeAnnotations, folder, fileName);
        }

        /// <summary>
        /// Adapt wraps the callback-based overload below into a Task that completes through the
        /// callback.
        /// </summary>
        public Task<ExportServiceResult> ExportAsImageAsync(Project sourceProject, string folder, Dictionary<DocRef, IEnumerable<string>> selectedFiles, string zipFileName, bool includeAnnotations)
        {
            return AsyncCallbackExtensions.Adapt<ExportServiceResult>(
                m => this.ExportAsImage(sourceProject, folder, selectedFiles, zipFileName, includeAnnotations, m));
        }

        /// <summary>
        /// Each key is a document and its value lists the scene ids to render; flows ignore the
        /// list and give one image.
        /// </summary>
        public void ExportAsImage(Project sourceProject, string folder, Dictionary<DocRef, IEnumerable<string>> selectedFiles, string zipFileName, bool includeAnnotations, AsyncCallback<ExportServiceResult> callback)
        {
            var result = new ExportServiceResult();

            this._progressCounter = 0;
            var zipFile = new FileContainerWrapper(
                string.IsNullOrEmpty(zipFileName) ? FileContainerWrapper.FileContainerType.FileSystem : FileContainerWrapper.FileContainerType.Zip,
                folder + FileExtensions.Separator + zipFileName,
                selectedFiles.Sum(pair => pair.Value.Any() ? pair.Value.Count() : 1));

            // The current pair is copied into a local on each pass so the open callback keeps the
            // scene list of its own entry and not whatever the enumerator points at later.
            IEnumerator<KeyValuePair<DocRef, IEnumerable<string>>> enumerator = selectedFiles.GetEnumerator();
            while (enumerator.MoveNext())
            {
                var reference = enumerator.Current.Key;
                var file = sourceProject.GetFile(reference);
                var selectedFileCopy = enumerator.Current;

                this._environmentServices.Open(file,
                    RepositoryOptions.Detached,
                    res =>
                    {
                        if (res.Succeeded)
                        {
                            var obj = res.Data;

                            ExportAsImage(
                                sourceProject,
                                file.Content,
                                folder,
                                obj,
                                includeAnnotations,
                                res2 =>
                                {
                                    if (res2.Succeeded)
                                    {
                                        result.MarkSuccess(file.Content);
                                    }
                                    else
                                    {
                                        result.MarkFailure(file.Content);
                                    }
                                }, selectedFiles.Keys.ToList(), zipFile, selectedFileCopy.Value);
                        }
                        else
                        {
                            this.NotifyExportProgressError(sourceProject, folder, SR.ExportErrorMessage);

                            result.MarkFailure(file.Content);
                        }
                    });
            }

            if (result.Succeeded)
            {
                callback.Ok(result);
            }
            else
            {
                callback.Error(ServiceError.UnhandledError);
            }
        }

        /// <summary>
        /// Copies the project file, then each listed document with its related images and linked
        /// documents, into a file system folder or a zip, and saves the container at the end.
        /// </summary>
        public void ExportFileAndAssets(Project sourceProject, string folder,
            IEnumerable<DocRef> files,
            AsyncCallback<ExportServiceResult> callback,
            string zipFileName)
        {
            var result = new ExportServiceResult();
            var filesList = files.ToList();
            this._progressCounter = 0;
            var fileContainer = new FileContainerWrapper(
                string.IsNullOrEmpty(zipFileName) ? FileContainerWrapper.FileContainerType.FileSystem : FileContainerWrapper.FileContainerType.Zip,
                folder + FileExtensions.Separator + zipFileName,
                0);

            // All is true for an empty list too, so an empty selection also skips the project
            // file.
            bool onlyExportingScrenparts = this.AllScreenparts(files);

            if (!onlyExportingScrenparts)
            {
                // No object is passed, so the project file is copied byte for byte from disk.
                ExportFile(sourceProject.ProjectFile, folder, fileContainer);
            }

            // The default GUID format starts with eight hex digits before the first hyphen, so
            // this id is that first group, and all screenparts in one export share it.
            string exportId = Guid.NewGuid().ToString().Substring(0, 8);

            foreach (var reference in filesList)
            {
                var file = sourceProject.GetFile(reference);

                this._environmentServices.Open(file, RepositoryOptions.Detached, res =>
                {
                    if (res.Succeeded)
                    {
                        var obj = res.Data;

                        if (onlyExportingScrenparts)
                        {
                            // The cast relies on every reference being a .screenpart, which is the
                            // only case where this branch runs.
                            this.AddExportInfo(file, (ScreenPart)obj, sourceProject, exportId);
                        }

                        ExportAsFileAndAssets(
                            sourceProject,
                            file.Content,
                            folder,
                            obj,
                            res2 =>
                            {
                                if (res2.Succeeded)
                                {
                                    // Success is recorded only while no failure has been marked,
                                    // so a failure is not hidden by later successes.
                                    if (result.Succeeded)
                                    {
                                        result.MarkSuccess(file.Content);
                                        this.NotifyExportProgressChanged(sourceProject, folder);
                                    }
                                }
                                else
                                {
                                    this.NotifyExportProgressError(sourceProject, folder, SR.ExportErrorMessage);
                                    result.MarkFailure(file.Content);
                                }
                            },
                            filesList.ToList(),
                            fileContainer);
                    }
                    else
                    {
                        this.NotifyExportProgressError(sourceProject, folder, SR.ExportErrorMessage);

                        result.MarkFailure(file.Content);
                    }
                });
            }
            // The container is saved and the caller notified only when result holds no failure at
            // this point.
            if (result.Succeeded)
            {
                fileContainer.Save();
                callback.Ok(result);
            }
        }

        /// <summary>
        /// Builds the PNG name for an export. With RootPath R and FullName R/Folder/Home.screen it
        /// yields "Folder - Home". If Home.story is also exported, " - screen" is appended. Scene
        /// "Main", segment 2 and variant 1 then give "Folder - Home - Main - Seg2 - screen_1.png".
        /// </summary>
        public static string GetExportFileName(DocRef file, List<DocRef> otherExportedFiles, int iVariant, string sceneName = null,
            int animationSegmentIndex = -1)
        {
            string[] root;

            if (file.RootPath != null)
            {
                // Skips the root path and the separator after it, then splits on the first
                // character of Separator only.
                root = file.FullName.Substring(file.RootPath.Length + 1).Split(new[] { FileExtensions.Separator.ToCharArray()[0] });
            }
            else
            {
                int indexOfLastSeparator = file.FullName.LastIndexOf(FileExtensions.Separator, StringComparison.InvariantCulture);
                // Without a root path only the last path segment is kept, so no folder prefix is
                // added.
                root = new[] { indexOfLastSeparator >= 0 ? file.FullName.Substring(indexOfLastSeparator + 1) : file.FullName };
            }

            var fileName = string.Empty;
            if (root.Any() && root[0] != file.RootPath)
            {
                // Every segment except the last (the file name) becomes a folder prefix joined
                // with " - ".
                for (int count = 0; count < root.Count() - 1; count++)
                {
                    fileName += root[count] + " - ";
                }
            }

            var exportType = string.Empty;
            // The suffix is added only when the matching .screen of the same document is also
            // exported, since both would otherwise strip to the same name.
            if (file.FullName.EndsWith(".story"))
            {
                var collideName = file.FullName.Replace(".story", ".screen");

                if (otherExportedFiles.Any(f => f.FullName == collideName))
                {
                    exportType = " - storyboard";
                }

                fileName += root.Last().Replace(".story", string.Empty);
            }
            else if (file.FullName.EndsWith(".screen"))
            {
                var collideName = file.FullName.Replace(".screen", ".story");

                if (otherExportedFiles.Any(f => f.FullName == collideName))
                {
                    exportType = " - screen";
                }

                fileName += root.Last().Replace(".screen", string.Empty);
            }
            else
            {
                // Any extension other than .story or .screen takes this branch; Replace leaves
                // names without .screenpart unchanged.
                var collideName = file.FullName.Replace(".screenpart", ".screen");

                if (otherExportedFiles.Any(f => f.FullName == collideName))
                {
                    exportType = " - screenpart";
                }

                fileName += root.Last().Replace(".screenpart", string.Empty);
            }

            // The scene title is trimmed and its invalid file name characters are fixed before
            // use; -1 means no segment suffix.
            fileName += (string.IsNullOrEmpty(sceneName) ? string.Empty : " - " + EncodeSceneName(sceneName.Trim())) +
                        (animationSegmentIndex == -1 ? string.Empty : " - Seg" + animationSegmentIndex) +
                        exportType;

            if (iVariant > 0)
            {
                // Variants are appended after all suffixes and before the extension, as in
                // "Home_2.png".
                fileName = fileName + "_" + iVariant;
            }

            fileName += ".png";

            return fileName;
        }

        private static string EncodeSceneName(string sceneName)
        {
            return sceneName.FixInvalidFileNameChars();
        }

        /// <summary>
        /// Related images come from the image services; related files are the content views of
        /// every Step inside obj, with null views dropped.
        /// </summary>
        public static void GetRelatedContent(
            Project project,
            DataObject obj,
            out IEnumerable<string> relatedImages,
            out IEnumerable<DocRef> relatedFiles,
            IEnvironmentServices services)
        {
            var images = services.ImageServices.GetImages(project, new[] { obj });
            var flows = services
                .GetObjects<Step>(obj)
                .Where(s => s.ContentView != null)
                .Select(st => st.ContentView);

            relatedImages = images.ToList();
            // Distinct relies on DocRef equality, so a view reached by several steps is listed
            // once.
            relatedFiles = flows.Distinct().ToList();
        }

        private void GetRelatedContent(Project project,
            DataObject obj,
            out IEnumerable<string> relatedImages,
            out IEnumerable<DocRef> relatedFiles)
        {
            GetRelatedContent(project, obj, out relatedImages, out relatedFiles, this._environmentServices);
        }

        /// <summary>
        /// Opens one document and renders it with annotations and all of its scenes; a failed open
        /// publishes an error event and reports the failure.
        /// </summary>
        private void ExportAsImage(Project activeProject, string folder, DocRef reference, AsyncCallback<byte[]> callback, List<DocRef> otherExportedFiles, FileContainerWrapper fileContainer, bool raiseEvents = true, bool preventExistingFileNameCollision = false)
        {
            var file = activeProject.GetFile(reference);

            this._environmentServices.Open(file, RepositoryOptions.Detached, result =>
            {
                if (result.Succeeded)
                {
                    var obj = result.Data;
                    ExportAsImage(activeProject, reference, folder, obj, true, callback, otherExportedFiles, fileContainer, null, raiseEvents, preventExistingFileNameCollision);
                }
                else
                {
                    this.NotifyExportProgressError(activeProject, folder, SR.ExportErrorMessage);
                    callback.Error(result);
                }
            });
        }

        /// <summary>
        /// Views render the scenes in selectedScenes, or all scenes when it is null. Flows render
        /// one image. Any other object type produces no image here.
        /// </summary>
        private void ExportAsImage(Project activeProject, DocRef reference, string folder, DataObject obj, bool includeAnnotations, AsyncCallback<byte[]> callback, List<DocRef> otherExportedFiles, FileContainerWrapper fileContainer, IEnumerable<string> selectedScenes = null, bool raiseEvents = true, bool preventExistingFileNameCollision = false)
        {
            if (obj is View)
            {
                var page = (View)obj;
                var result = new ExportServiceResult();

                foreach (Scene scene in page.Scenes)
                {

                    if (selectedScenes == null || selectedScenes.Contains(scene.Id))
                    {
                        ExportAsImage(reference, folder, scene, null, includeAnnotations, res =>
                        {
                            if (raiseEvents)
                            {
                                // With an explicit scene list each rendered scene counts as
                                // progress. Without one, only the callback of the last scene
                                // publishes, so the whole view counts once.
                                if (selectedScenes != null)
                                {
                                    this.NotifyExportProgressChanged(activeProject, folder);
                                }
                                else if (scene == page.Scenes.Last())
                                {
                                    this.NotifyExportProgressChanged(activeProject, folder);
                                }
                            }

                            // result is shared by all scene callbacks of this view, so after one
                            // failure later successes no longer reach Ok.
                            if (res.Succeeded)
                            {
                                result.MarkSuccess(reference);
                            }
                            else
                            {
                                result.MarkFailure(reference);
                                callback.Error(res);
                            }

                            if (result.Succeeded)
                            {
                                callback.Ok(res.Data);
                            }
                        }, otherExportedFiles, fileContainer, preventExistingFileNameCollision);
                    }
                }
            }
            else if (obj is Flow)
            {
                ExportFlowAsImage(reference, folder, x =>
                {
                    if (raiseEvents)
                    {
                        this.NotifyExportProgressChanged(activeProject, folder);
                    }
                    callback(x);
                }, otherExportedFiles, fileContainer, preventExistingFileNameCollision);
            }
        }

        /// <summary>
        /// Exports a document, recurses into its linked documents, then writes its images and the
        /// document itself. allFiles acts as the visited set for the recursion.
        /// </summary>
        private void ExportAsFileAndAssets(Project activeProject, DocRef reference, string folder, DataObject obj,
            AsyncCallback callback, List<DocRef> allFiles, FileContainerWrapper fileContainer)
        {
            IEnumerable<string> relatedImages;
            IEnumerable<DocRef> relatedFiles;

            this.GetRelatedContent(activeProject, obj, out relatedImages, out relatedFiles);

            var toExport = relatedFiles.ToList();

            // Filters against allFiles while iterating toExport; adding to allFiles inside the
            // loop does not change the list being enumerated.
            foreach (var toExportItem in toExport.Where(toExportItem => !allFiles.Contains(toExportItem)))
            {
                var relatedBackFile = activeProject.GetFile(toExportItem);

                if (relatedBackFile != null)
                {
                    // The reference is added before opening, so a document that links back to one
                    // already in progress is not opened again.
                    allFiles.Add(toExportItem);
                    this._environmentServices.Open(relatedBackFile, RepositoryOptions.Detached, res =>
                    {
                        if (res.Succeeded)
                        {
                            var relateObj = res.Data;

                            ExportAsFileAndAssets(activeProject, relatedBackFile.Content, folder, relateObj,
                                res2 =>
                                {
                                    if (!res2.Succeeded)
                                    {
                                        // Only failures from linked documents are forwarded; this
                                        // document reports success itself once its own files are
                                        // written.
                                        callback.Error(res2.Exception);
                                    }
                                }, allFiles, fileContainer);
                        }
                    });
                }
            }

            try
            {
                foreach (var relatedImage in relatedImages)
                {
                    // Separators are normalized to Separator, turning Windows separators into it
                    // on Mac and Mac separators into it elsewhere.
                    var imagePath = EnvironmentHelper.IsMac ? relatedImage.Replace(FileExtensions.WinSeparator, FileExtensions.Separator) : relatedImage.Replace(FileExtensions.MacSeparator, FileExtensions.Separator);
                    
                    var imgFile = activeProject.GetFile(new DocRef(imagePath));

                    // some issues with backslashes when comes from environment services and the imagePath gets replaced
                    if (imgFile == null && EnvironmentHelper.IsMac)
                    {
                        // Retries the lookup with the Windows separator placed before the assets
                        // folder.
                        imgFile = activeProject.GetFile(new DocRef(imagePath.Replace(FileExtensions.MacSeparator + AssetsFolder, FileExtensions.WinSeparator + AssetsFolder)));
                    }

                    if (imgFile != null)
                    {
                        ExportFile(imgFile, folder, fileContainer);
                    }
                }

                // The in-memory object is serialized, not the file on disk, so changes made after
                // opening, such as export info on screenparts, are included.
                ExportFile(activeProject.GetFile(reference), folder, fileContainer, obj);

                callback.Ok();
            }
            catch (Exception e)
            {
                // Any failure while writing images or the document becomes an error on the
                // callback and not an exception to the caller.
                callback.Error(e);
            }
        }

        /// <summary>
        /// With RelativePath sep + "assets" + sep + "logo.png", the entry is folder combined with
        /// "assets/logo.png" and placed in folder "assets". A file at the root gets an empty
        /// folder.
        /// </summary>
        private void ExportFile(File file, string folder, FileContainerWrapper fileContainer, DataObject obj = null)
        {
            var fileRef = GetNewFileName(file, folder);
            var filePath = file.RelativePath.Substring(1);

            // LastIndexOf greater than 0 means the path has a directory part; otherwise the folder
            // is empty.
            filePath = filePath.LastIndexOf(FileExtensions.Separator, StringComparison.InvariantCulture) > 0 ? filePath.Substring(0, filePath.LastIndexOf(FileExtensions.Separator, StringComparison.InvariantCulture)) : string.Empty;

            if (obj != null)
            {
                using (var stream = new MemoryStream())
                using (var sw = new StreamWriter(stream))
                {
                    var clone = obj.Clone(true);

                    this._repositoryServices.SaveToStream(clone, sw, null);

                    // StreamWriter buffers its output, so without Flush the byte array could miss
                    // the end of the document.
                    sw.Flush();
                    fileContainer.AddFile(fileRef, file.Name, filePath, stream.ToArray());
                }
            }
            else
            {
                // A file missing from disk is skipped without error.
                if (System.IO.File.Exists(file.FullName))
                {
                    fileContainer.AddFile(fileRef, file.Name, filePath, System.IO.File.ReadAllBytes(file.FullName));
                }
            }
        }

        /// <summary>
        /// Creates missing ancestors first, walking up through Parent until one exists, then
        /// creates each level on the way back down.
        /// </summary>
        public static void CreateDirectory(DirectoryInfo directory)
        {
            if (directory.Parent != null && !directory.Parent.Exists)
            {
                CreateDirectory(directory.Parent);
            }

            directory.Create();
        }

        //returns the new file name
        private string GetNewFileName(File file, string folder)
        {
            // The leading character is dropped so Path.Combine sees a relative path; a rooted
            // second argument would make it discard folder.
            return Path.Combine(folder, file.RelativePath.Substring(1));
        }

        private void ExportAsImage(DocRef reference, string folder, Scene scene, string animationSegment, bool includeAnnotations, AsyncCallback<byte[]> callback, List<DocRef> otherExportedFiles, FileContainerWrapper zipFile, bool preventExistingFileNameCollision = false)
        {
            // Renders one scene as PNG without the thumbnail cache or viewport clipping. The
            // continuation runs on the caller's synchronization context, so this must be called on
            // a thread that has one.
            this._thumbnailServices.GetThumbnailBytes(reference, new ViewThumbnailRenderOptions(scene.Id, animationSegment, -1, -1, ImageFormat.Png) { UseCache = false, IncludeAnnotations = includeAnnotations, ClipToViewport = false, UseServerSideRendering = false }).ContinueWith(t =>
            {
                var fileName = string.Empty;
                // A faulted task also counts as completed; reading t.Result inside the try then
                // rethrows the fault, which is logged and reported as an error.
                if (t.IsCompleted && !t.IsCanceled)
                {
                    try
                    {
                        // when multiple elements have the same name we want to keep exporting all the images anyway without overwriting already exported ones
                        var iVariant = 0;
                        string fullPathAndName;
                        string assetsFolder;

                        // Tries variant 0, 1, 2 and so on until the container reports neither name
                        // as present. If "Home.png" exists, the next try is "Home_1.png".
                        do
                        {
                            var animationSegmentIndex = -1;
                            // Segment indexes are 1-based and used only when the scene has more
                            // than one key frame. With key frames [k1, k2, k3] and segment k2 the
                            // index is 2, giving " - Seg2". An unknown segment stays -1 and adds
                            // no suffix.
                            if (!string.IsNullOrEmpty(animationSegment) && scene.KeyFrames.Count > 1)
                            {
                                for (int i = 0; i < scene.KeyFrames.Count; i++)
                                {
                                    if (scene.KeyFrames[i].Id == animationSegment)
                                    {
                                        animationSegmentIndex = i + 1;
                                        break;
                                    }
                                }
                            }

                            fileName = this.GetFullFileName(
                                reference,
                                folder,
                                otherExportedFiles,
                                iVariant,
                                scene.Title, 
                                animationSegmentIndex,
                                preventExistingFileNameCollision);

                            // fileName is the folder-based path, possibly renamed to avoid a disk
                            // collision, while fullPathAndName is the bare export name used inside
                            // the container.
                            fullPathAndName = GetExportFileName(reference, otherExportedFiles, iVariant, scene.Title, animationSegmentIndex);
                            assetsFolder = string.Empty;

                            iVariant++;
                        } while (zipFile.ContainsFile(fileName, fullPathAndName, assetsFolder));

                        zipFile.AddFile(fileName, fullPathAndName, assetsFolder, t.Result);
                    }
                    catch (Exception ex)
                    {
                        _Log.Error(ex, "File {0} could not be written", fileName);
                        callback.Invoke(AsyncResult<byte[]>.Error(ex));
                        return;
                    }

                    callback.Invoke(AsyncResult<byte[]>.Ok(t.Result));
                }
                else
                {
                    _Log.Error("PNG generation failed for file {0}", reference.FullName);
                    callback.Error(ServiceError.UnhandledError);
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Renders a whole flow as one PNG, with no scene or segment in its name.
        /// </summary>
        private void ExportFlowAsImage(
           DocRef reference,
           string folder,
           AsyncCallback<byte[]> callback,
           List<DocRef> otherExportedFiles,
           FileContainerWrapper zipFile,
           bool preventExistingFileNameCollision = false)
        {
            this._thumbnailServices.GetThumbnailBytes(reference, new ThumbnailRenderOptions(-1, -1, ImageFormat.Png) { UseCache = false, UseServerSideRendering = false }).ContinueWith(t =>
            {
                var fileName = string.Empty;
                // Same completion handling as the scene overload: a faulted task reaches the try
                // block and its exception is reported there.
                if (t.IsCompleted && !t.IsCanceled)
                {
                    try
                    {
                        // when multiple elements have the same name we want to keep exporting all the images anyway without overwriting already exported ones
                        var iVariant = 0;
                        string fullPathAndName;
                        string assetsFolder;

                        do
                        {
                            fileName = this.GetFullFileName(
                                reference,
                                folder,
                                otherExportedFiles,
                                iVariant,
                                preventExistingFileNameCollision: preventExistingFileNameCollision);

                            fullPathAndName = GetExportFileName(reference, otherExportedFiles, iVariant);
                            assetsFolder = string.Empty;

                            iVariant++;
                        } while (zipFile.ContainsFile(fileName, fullPathAndName, assetsFolder));

                        zipFile.AddFile(fileName, fullPathAndName, assetsFolder, t.Result);
                    }
                    catch (Exception ex)
                    {
                        _Log.Error(ex, "File {0} could not be written", fileName);
                        callback.Invoke(AsyncResult<byte[]>.Error(ex));
                        return;
                    }

                    callback.Invoke(AsyncResult<byte[]>.Ok(t.Result));
                }
                else
                {
                    _Log.Error("File {0} could not be written", fileName);

                    callback.Error(ServiceError.UnhandledError);
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Combines folder with the export name, shortens names that are too long, and, when
        /// requested, avoids files already on disk.
        /// </summary>
        private string GetFullFileName(
            DocRef reference,
            string folder,
            List<DocRef> otherExportedFiles,
            int iVariant,
            string scene = null,
            int animationSegmentIndex = -1,
            bool preventExistingFileNameCollision = false)
        {
            var fileName = Path.Combine(
                folder,
                GetExportFileName(reference, otherExportedFiles, iVariant, scene, animationSegmentIndex).Trim());

            if (!fileName.IsValidFileNameLength())
            {
                // Long names keep their first 250 characters, followed by the variant number
                // without an underscore and then ".png".
                fileName = fileName.Substring(0, 250) + (iVariant > 0 ? iVariant.ToString(CultureInfo.InvariantCulture) : string.Empty) + ".png";
            }

            // The " copy" suffix goes before the extension: "X.png" becomes "X copy.png", then "X
            // copy2.png", "X copy3.png" and so on until a free name is found.
            if (preventExistingFileNameCollision && FileSystem.FileExists(fileName))
            {
                string baseName = fileName.Remove(fileName.LastIndexOf(".png", StringComparison.Ordinal)) + " copy";
                fileName = baseName + ".png";

                if (FileSystem.FileExists(fileName))
                {
                    int i = 2;

                    do
                    {
                        fileName = baseName + i + ".png";
                        ++i;
                    }
                    while (FileSystem.FileExists(fileName));
                }
            }

            return fileName;
        }

        /// <summary>
        /// Success and error events share one counter, so each processed item advances the progress
        /// count whatever its outcome.
        /// </summary>
        private void NotifyExportProgressChanged(Project activeProject, string folder)
        {
            this._progressCounter++;
            this._eventAggregator.GetEvent<ExportProgressChangedEvent>().Publish(new ExportProgressEventArgs(activeProject, this._progressCounter, folder, null));
        }

        private void NotifyExportProgressError(Project activeProject, string folder, string error)
        {
            this._progressCounter++;
            // The error text is the only difference from a normal progress event.
            this._eventAggregator.GetEvent<ExportProgressChangedEvent>().Publish(new ExportProgressEventArgs(activeProject, this._progressCounter, folder, error));
        }

        private bool AllScreenparts(IEnumerable<DocRef> files)
        {
            // Only the .screenpart extension is checked, without opening the documents.
            return files.All(f => f.FullName.EndsWith(".screenpart"));
        }

        /// <summary>
        /// Tags a screenpart with the export id and the name of every project category that lists
        /// it. Export info is attached only when at least one category matches.
        /// </summary>
        private void AddExportInfo(File file, ScreenPart screenPart, Project project, string exportId)
        {
            var export = new Infragistics.Prototypes.Model.Export() { Id = exportId };
            foreach (ScreenpartsCategory category in project.ScreenpartsCategories)
            {
                if (category.Screenparts.Contains(file.Content))
                {
                    export.ScreenpartCategories.Add(category.Name);
                }
            }

            if (export.ScreenpartCategories.Count > 0)
            {
                Infragistics.Prototypes.Model.Export.SetInfo(screenPart, export);
            }
        }
    }
}
