/*
 * Manages project images: it imports image bytes into a project's assets folder under a unique
 * name, embeds image bytes into Image controls for serialization and relinks them on
 * deserialization, resolves image paths, and loads decoded bitmaps. Decoded bitmaps are cached per
 * project and keyed by absolute path, and a project's cache is dropped when the event aggregator
 * delivers a ProjectClosedEvent or a DocumentClosedEvent for the project's last open document. A
 * subscription to the file system monitor's change stream raises ImageChanged for image files and
 * evicts the changed paths from the cache. ProcessNewImageFile is the shared import step behind
 * deserialization, copying between projects and adding a file from disk. Dispose ends the monitor
 * subscription and both aggregator subscriptions.
 */
using Infragistics.Models.Data;
using Infragistics.Prototypes.Extensions.Events;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Flows;
using Infragistics.Prototypes.Model.Ide;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Operations;
using Infragistics.Prototypes.Services.Events;
using Infragistics.Prototypes.Services.FileSystem;
using Infragistics.UX.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reactive.Linq;
using System.Text.RegularExpressions;
using System.Windows.Media.Imaging;
using Application = System.Windows.Application;
using File = System.IO.File;
using ModelFile = Infragistics.Prototypes.Model.Files.File;
using Image = Infragistics.Prototypes.Model.Files.Image;
using ImageControl = Infragistics.Prototypes.Model.Views.Controls.Image;

namespace Infragistics.Prototypes.Services.Impl
{
    public sealed class ImageServices : IImageServices, IDisposable
    {
        private static readonly ILog _Log = LogFactory.GetLogger(typeof (ImageServices));
        private readonly IFileSystemMonitor                                          _fileSystemMonitor;
        /// <summary>
        /// The outer key is the Project instance and the inner key is the image path exactly as
        /// resolved in GetBitmapImage, so a path that differs only in case or separators becomes a
        /// separate entry.
        /// </summary>
        private readonly Dictionary<Project, Dictionary<string, BitmapImage>>        _bitmapImageCache = new Dictionary<Project, Dictionary<string, BitmapImage>>();
        private readonly IEventAggregator                                            _eventAggregator;
        /// <summary>
        /// Holds the current subscription to the monitor's change observable;
        /// UpdateChangedFilesSubscription replaces it and Dispose ends it.
        /// </summary>
        private          IDisposable                                                 _changedFilesSubscription;
        /// <summary>
        /// Invoked whenever an image has changed. Arguments -> path changed and type of change
        /// </summary>
        public event EventHandler<ChangeFileEventArgs> ImageChanged;

        public ImageServices(IFileSystemMonitor fileSystemMonitor, IEventAggregator eventAggregator)
        {
            _fileSystemMonitor = fileSystemMonitor;
            // This runs before _eventAggregator is assigned; UpdateChangedFilesSubscription
            // touches only the monitor and the cache, so the order does not matter there.
            UpdateChangedFilesSubscription();

            _eventAggregator = eventAggregator;

            eventAggregator.GetEvent<ProjectClosedEvent>().Subscribe(OnProjectClosed);
            eventAggregator.GetEvent<DocumentClosedEvent>().Subscribe(OnDocumentClosed);
        }

        public IFileSystemMonitor FileSystemMonitor
        {
            get
            {
                return _fileSystemMonitor;
            }
        }

        /// <summary>
        /// Drops the project's whole bitmap cache, so later GetBitmapImage calls for that project
        /// decode from disk again and start a new dictionary.
        /// </summary>
        public void OnProjectClosed(ProjectActionEventArgs projectActionEventArgs)
        {
            _bitmapImageCache.Remove(projectActionEventArgs.Project);
        }

        public void OnDocumentClosed(DocumentClosedEventArgs projectActionEventArgs)
        {
            // Only closing the last open document of a project clears its cache; closing one of
            // several open documents leaves it intact, and documents without a project are
            // ignored.
            if (projectActionEventArgs.LastOpenedInProject && projectActionEventArgs.Document.Project != null)
            {
                _bitmapImageCache.Remove(projectActionEventArgs.Document.Project);
            }
        }

        public void Dispose()
        {
            if (_changedFilesSubscription != null)
            {
                _changedFilesSubscription.Dispose();
            }

            _eventAggregator.GetEvent<ProjectClosedEvent>().Unsubscribe(OnProjectClosed);
            _eventAggregator.GetEvent<DocumentClosedEvent>().Unsubscribe(OnDocumentClosed);
        }

        /// <summary>
        /// Sets the polling interval first, then fetches the monitor's observable again; the old
        /// subscription is disposed only if a non-null observable comes back.
        /// </summary>
        public void MonitorEveryMilliseconds(int milliseconds)
        {
            _fileSystemMonitor.MonitorEveryMilliseconds = milliseconds;
            UpdateChangedFilesSubscription();
        }

        /// <summary>
        /// FileInfo turns each path into a full path, resolving relative paths against the current
        /// directory and collapsing '..' segments, and the results are compared after lower-casing,
        /// so 'C:\A\..\Img.PNG' and 'c:\img.png' count as equal.
        /// </summary>
        public bool EqualFiles(string filePath1, string filePath2)
        {
            var fileInfo1 = new FileInfo(filePath1);
            var fileInfo2 = new FileInfo(filePath2);
            return fileInfo1.FullName.ToLowerInvariant() == fileInfo2.FullName.ToLowerInvariant();
        }

        public void UnmonitorImagesFolder(string imageFolder)
        {
            _fileSystemMonitor.RemoveFolderToMonitor(imageFolder);
        }

        public void MonitorImagesFolder(string imageFolder)
        {
            _fileSystemMonitor.AddFolderToMonitor(imageFolder);
        }

        /// <summary>
        /// Returns null rather than an empty sequence when there is no assets folder or the folder
        /// has no file list; otherwise it returns a lazy filter, so later changes to the folder
        /// show up when it is enumerated.
        /// </summary>
        public IEnumerable<Image> GetProjectImages(Project project)
        {
            var folder = project.AssetsFolder;

            if (folder != null)
            {
                if (folder.Files == null)
                {
                    return null;
                }

                return folder.Files.OfType<Image>();
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns null when the source has no directory. It returns the input unchanged when
        /// permissions are not elevated, when the source already sits in the assets folder, or when
        /// no assets folder exists after the create attempt. Otherwise it overwrites
        /// resourceFile.Name with the unique name, so callers also see the renamed input.
        /// </summary>
        public ResourceFile ProcessNewImageFile(ResourceFile resourceFile, Project activeProject)
        {
            _Log.Debug("ProcessNewImageFile: {0} ", resourceFile.Name);

            if (!Application.Current.HasElevatedPermissions)
            {
                return resourceFile;
            }

            if (String.IsNullOrEmpty(resourceFile.Directory))
            {
                return null;
            }

            // DirectoryInfo normalizes both paths to full paths, but the comparison below is a
            // case-sensitive string comparison.
            var originalFileInfo = new DirectoryInfo(resourceFile.Directory);
            var assetsFileInfo = new DirectoryInfo(activeProject.AssetsFolderPath);

            // make sure the project has an asset folder
            if (activeProject.AssetsFolder == null)
            {
                // Creating the folder can also start monitoring it and raise ImageChanged for
                // images already on disk.
                GetOrCreateAssetsFolderForActiveProject(activeProject);
            }

            if (originalFileInfo.FullName.Equals(assetsFileInfo.FullName))
            {
                _Log.Debug("FileSystemMonitor: using the same file on browse");
                return resourceFile;
            }

            _Log.Debug("FileSystemMonitor: using diferent files on browse. paths : {0}, {1}", originalFileInfo.FullName, assetsFileInfo.FullName);

            if (activeProject.AssetsFolder == null)
            {
                return resourceFile;
            }

            var originalFileName = resourceFile.Name;

            // Example: importing 'logo.png' into a folder whose model already lists 'logo.png'
            // renames it to 'logo(1).png' before anything is written.
            resourceFile.Name = GetUniqueImageName(originalFileName, activeProject);

            string path;
            // For loose-files projects nothing is written, and the path keeps the source directory
            // with the new name.
            if (!activeProject.IsForLooseFiles)
            {
                if (!activeProject.AssetsFolderPath.Exists(true))
                {
                    Directory.CreateDirectory(activeProject.AssetsFolderPath);
                }

                path = activeProject.AssetsFolderPath + "\\" + resourceFile.Name;

                // WriteAllBytes overwrites any file already at this path; the unique-name check
                // only looks at the names in the model's folder list.
                File.WriteAllBytes(path, resourceFile.Source);
            }
            else
            {
                path = resourceFile.Directory + "\\" + resourceFile.Name;
            }

            var newImage = new Image(activeProject.AssetsFolder, resourceFile.Name);

            newImage.OriginalPath = Path.Combine(resourceFile.Directory, originalFileName);

            // Directory is the folder of the computed path: the assets folder, or the source
            // folder for loose files.
            var newImageResourceFile = new ResourceFile()
                                       {
                                           Name       = resourceFile.Name,
                                           Directory  = Path.GetDirectoryName(path),
                                           Source     = resourceFile.Source
                                       };

            return newImageResourceFile;
        }

        /// <summary>
        /// Builds a name that no Image in the assets folder uses, compared case-insensitively. A
        /// '(n)' counter is stripped and numbering restarts at 1. Trace: for 'pic(4).png' the first
        /// candidate is 'pic(1).png'; if that is taken, the loop sets 'pic(1).png' again with the
        /// counter at 1, then tries 'pic(2).png', and so on. A free 'pic.png' is kept as is; a
        /// taken one becomes 'pic(1).png', then 'pic(2).png'.
        /// </summary>
        private string GetUniqueImageName(string currentName, Project project)
        {
            // The name first goes through FixInvalidFileNameChars with '&' as an extra argument,
            // and the counter logic works on the result.
            currentName = currentName.FixInvalidFileNameChars(new[] { "&" });

            var images  = project.AssetsFolder.Files.OfType<Image>();
            var counter = 1;

            var newName   = currentName;

            var extension = Path.GetExtension(newName);
            var name      = Path.GetFileNameWithoutExtension(newName);

            // The pattern is not anchored, so any '(digits)' in the name matches; for example
            // 'a(2)b' is cut at its last '(' to 'a'.
            if (Regex.IsMatch(name, @".*\([0-9]*\)"))
            {
                name    = name.Substring(0, name.LastIndexOf('('));
                newName = name + "(" + counter + ")" + extension;
            }

            // images is a lazy query, evaluated again against the folder's current file list on
            // every check.
            while (images.Any(im => string.Equals(im.Name, newName, StringComparison.OrdinalIgnoreCase)))
            {
                newName = name + "(" + counter + ")" + extension;
                counter ++;
            }

            return newName;
        }

        /// <summary>
        /// Ensures the project has a model assets folder and, unless it uses loose files, a
        /// matching directory on disk. If either had to be created, the folder path is added to the
        /// monitor, and for non-loose projects ImageChanged is raised with ChangeType.Add for every
        /// image file already in the directory. Returns AssetsFolder as read after these additions.
        /// </summary>
        private IFolder GetOrCreateAssetsFolderForActiveProject(Project activeProject)
        {
            bool needsToBeMonitored = false;

            if (activeProject.AssetsFolder == null)
            {
                activeProject.Files.Add(new Folder()
                {
                    Name = Project.AssetsFolderName
                });
                needsToBeMonitored = true;
            }

            // if the assets folder has been deleted
            if (!activeProject.AssetsFolderPath.Exists(true) && !activeProject.IsForLooseFiles)
            {
                Directory.CreateDirectory(activeProject.AssetsFolderPath);
                needsToBeMonitored = true;
            }

            if (needsToBeMonitored)
            {
                MonitorImagesFolder(activeProject.AssetsFolderPath);

                if (!activeProject.IsForLooseFiles)
                {
                    // notify the IDE with the existing images (now the IDE does not need to browse for the project to catch the image)
                    var files = Directory.EnumerateFiles(activeProject.AssetsFolderPath);
                    foreach (var file in files)
                    {
                        var extension = Path.GetExtension(file);
                        // A file is reported only if its extension is in ModelFile.ImageExtensions
                        // and ImageChanged has a subscriber; the sender is this service.
                        if (ModelFile.ImageExtensions.Contains(extension) && ImageChanged != null)
                        {
                            ImageChanged(this, new ChangeFileEventArgs()
                                               {
                                                   ChangeFile = new ChangeFile()
                                                                {
                                                                    ChangeType = ChangeType.Add,
                                                                    FileInfo   = new FileInfo(file)
                                                                }
                                               }
                                        );
                        }
                    }
                }
            }

            return activeProject.AssetsFolder;
        }

        /// <summary>
        /// Embeds the image's bytes into the control. Controls that already carry non-empty bytes,
        /// or that have no source path, are left alone. If the resolved file is missing, SourceFile
        /// is still set, but with a null Source, and TemporaryImageSource becomes true either way.
        /// </summary>
        public void ProcessImageForSerialization(ImageControl image, Project activeProject)
        {
            if (image.SourceFile != null && image.SourceFile.Source != null && image.SourceFile.Source.Length > 0)
            {
                return;
            }

            if (image.SourcePath == null || String.IsNullOrEmpty(image.SourcePath.FullName))
            {
                return;
            }

            var fullPath = GetAbsoluteImagePathForProject(image.SourcePath.FullName, activeProject);

            image.SourceFile = new ResourceFile()
                               {
                                   Name = Path.GetFileName(image.SourcePath.FullName),
                                   Directory = Path.GetDirectoryName(fullPath),
                                   Source = File.Exists(fullPath) ? File.ReadAllBytes(fullPath) : null
                               };

            image.TemporaryImageSource = true;
        }

        /// <summary>
        /// Turns embedded bytes back into a link to a file in the project's assets folder. An image
        /// whose name matches a project file with identical bytes is only relinked; any other image
        /// is imported through ProcessNewImageFile, which may rename it (for example to
        /// 'logo(1).png'), and is linked to that name. Images without SourceFile are skipped, and
        /// an image whose import returns null keeps its embedded data.
        /// </summary>
        public void ProcessImagesForDeserialization(IEnumerable<ImageControl> imagesToDeserialize, Project activeProject)
        {
            if (!Application.Current.HasElevatedPermissions)
            {
                return;
            }

            if (imagesToDeserialize == null || !imagesToDeserialize.Any())
            {
                return;
            }

            var assetsFolder = GetOrCreateAssetsFolderForActiveProject(activeProject);

            foreach (var image in imagesToDeserialize)
            {
                if (image.SourceFile != null)
                {
                    // This name match is exact and case-sensitive, unlike the case-insensitive
                    // check in GetUniqueImageName.
                    var imageInProject = assetsFolder.Files.FirstOrDefault(f => f.Name == image.SourceFile.Name);

                    if (imageInProject != null)
                    {
                        var path = GetAbsoluteImagePathForProject(imageInProject.FullName, activeProject);

                        if (File.Exists(path))
                        {
                            var data = File.ReadAllBytes(path);
                            // Embedded data read from a missing file has a null source and
                            // never matches.
                            if (image.SourceFile.Source != null && data.SequenceEqual(image.SourceFile.Source))
                            {
                                // the image present in the project is the same with the one in the temporary data (from property path)
                                image.SourcePath = Project.GetImageDocRef(image.SourceFile.Name);
                                image.SourceFile = null;
                                continue;
                            }
                        }
                    }

                    var resourceFile = ProcessNewImageFile(image.SourceFile, activeProject);

                    if (resourceFile != null)
                    {
                        image.SourcePath = Project.GetImageDocRef(resourceFile.Name);
                        image.SourceFile = null;
                    }
                }
            }
        }

        /// <summary>
        /// For a non-loose project it joins AssetsFolderPath with the file name only, so
        /// 'Assets\sub\logo.png' maps to '{AssetsFolderPath}\logo.png'. For a loose-files project
        /// it returns the OriginalPath of the assets Image with exactly that name. With no project,
        /// no assets folder or no matching loose image, the input comes back unchanged.
        /// </summary>
        public string GetAbsoluteImagePathForProject(string relativeToProjectRootImagePath, Project activeProject)
        {
            var imageName = Path.GetFileName(relativeToProjectRootImagePath);
            if (activeProject != null && activeProject.AssetsFolder != null)
            {
                if (activeProject.IsForLooseFiles)
                {
                    var image = activeProject.AssetsFolder.Files.FirstOrDefault(f => f.Name == imageName) as Image;
                    if (image != null)
                    {
                        return image.OriginalPath;
                    }
                }
                else
                {
                    return Path.Combine(activeProject.AssetsFolderPath, imageName);
                }
            }

            return relativeToProjectRootImagePath;
        }

        /// <summary>
        /// Makes every Image in the model assets folder exist in AssetsFolderPath. A file not yet
        /// there is copied from its current Content location, moved to the new key in the bitmap
        /// cache, and its Content is repointed to the copy. Files already present are neither
        /// overwritten nor compared.
        /// </summary>
        public void SaveImagesFolder(Project project)
        {
            if (project.AssetsFolder == null)
            {
                return;
            }

            // if the folder was deleted
            if (!project.AssetsFolderPath.Exists(true))
            {
                Directory.CreateDirectory(project.AssetsFolderPath);
            }

            Dictionary<string, BitmapImage> dictionary;
            _bitmapImageCache.TryGetValue(project, out dictionary);

            // has to copy the images; only if memory =< disk
            var imageFiles = project.AssetsFolder.Files.OfType<Image>();
            foreach (var imageFile in imageFiles)
            {
                // "{projectFolder}\\{imageName}"
                var path = project.AssetsFolderPath + "\\" + imageFile.Name;

                if (!File.Exists(path))
                {
                    // File.Copy throws if the source is missing; nothing here catches it, so the
                    // remaining images are not processed.
                    File.Copy(imageFile.Content.FullName, path);

                    // update the cache
                    if (dictionary != null)
                    {
                        var prevPath = imageFile.Content.FullName;

                        // Re-keys the cached bitmap from the old path to the new one, so
                        // GetBitmapImage finds it without decoding again.
                        if (dictionary.ContainsKey(prevPath))
                        {
                            dictionary.Add(path, dictionary[prevPath]);
                            dictionary.Remove(prevPath);
                        }
                    }

                    // update the path of the image; if it is saved while the operation also uses the image, the image must point to the new location
                    imageFile.Content = new DocRef(project.AssetsFolderPath + FileExtensions.Separator + imageFile.Name);
                }
            }
        }

        /// <summary>
        /// Each existing path is read in full and imported into finalProject through
        /// ProcessNewImageFile, so name clashes get a '(n)' suffix. Paths that don't exist are
        /// skipped silently, and the import results are discarded.
        /// </summary>
        public void CopyImagesToDestinyFolder(Project originalProject, Project finalProject, IEnumerable<string> imagesToMove)
        {
            if (imagesToMove == null)
            {
                return;
            }

            foreach (var absolutePath in imagesToMove)
            {
                if (File.Exists(absolutePath))
                {
                    var imageName = Path.GetFileName(absolutePath);
                    var resourceFile = new ResourceFile()
                                       {
                                           Directory = Path.GetDirectoryName(absolutePath),
                                           Name      = imageName,
                                           Source    = File.ReadAllBytes(absolutePath)
                                       };

                    ProcessNewImageFile(resourceFile, finalProject);
                }
            }
        }

        /// <summary>
        /// Resolves the image path in this order: repository path, then project root, then the
        /// project of the owning document, then relative to the root document's folder. Returns
        /// null if the file cannot be found or fails to decode. The project is used as the cache
        /// key, so with a null project the bitmap is not cached.
        /// </summary>
        public BitmapImage GetBitmapImage(DocRef imageSourcePath, DataObject rootObject, Project project, bool addToCache = true)
        {
            // This is computed before the null check on imageSourcePath, so whenever project is
            // non-null its ProjectFile must be set.
            string projectRootFolder = project == null ? string.Empty : project.ProjectFile.ParentFolder.ToString();

            if (imageSourcePath == null)
            {
                return null;
            }

            string imagePath;

            // An empty RootPath marks a project-relative reference; a set RootPath, as
            // LocalRepositoryCustomReader assigns, marks a repository image whose FullName is used
            // directly.
            if (string.IsNullOrEmpty(imageSourcePath.RootPath))
            {
                // image is not from repository; it is a project image

                // this is used for a project file (parse, not ide - RootPath is not set)
                if (string.IsNullOrEmpty(projectRootFolder) || !projectRootFolder.Exists(true))
                {
                    // there is no project opened (or the project does not have a root folder)
                    var file = ModelFile.GetSource(rootObject);

                    // If the root object has no source file, there is nothing to resolve against,
                    // so the result is null; otherwise the owning file's project is tried first,
                    // then the given project.
                    if (file != null)
                    {
                        var rootObjectProject = file.GetProject();
                        imagePath = GetAbsoluteImagePathForProject(imageSourcePath.FullName, rootObjectProject ?? project);
                    }
                    else
                    {
                        return null;
                    }
                }
                else
                {
                    // The DocRef is appended through its string form; for example, root 'C:\P' and
                    // reference 'Assets\a.png' give 'C:\P', the separator, then 'Assets\a.png'.
                    imagePath = projectRootFolder + FileExtensions.Separator + imageSourcePath;
                }
            }
            else
            {
                imagePath = imageSourcePath.FullName;
            }

            if (!File.Exists(imagePath))
            {
                // try to find it relative to the target document root
                var rootDocumentPath = DocRef.GetDocumentId(rootObject);
                // Path.Combine returns the second argument unchanged when it is rooted, so this
                // fallback only changes relative paths, resolving them against the folder of the
                // root object's document.
                imagePath = Path.Combine(Path.GetDirectoryName(rootDocumentPath.FullName), imagePath);
            }

            if (!File.Exists(imagePath))
            {
                return null;
            }

            try
            {
                // avoiding multiple instances of the same image in the memory
                Dictionary<string, BitmapImage> dictionary = null;
                // The cache is used only when there is a project. If the project has no dictionary
                // yet, one is created only when addToCache is true; with addToCache false, an
                // existing dictionary is still read but never added to.
                if (project != null && !this._bitmapImageCache.TryGetValue(project, out dictionary))
                {
                    if (addToCache)
                    {
                        dictionary = new Dictionary<string, BitmapImage>();
                        this._bitmapImageCache.Add(project, dictionary);
                    }
                }

                if (dictionary != null && dictionary.ContainsKey(imagePath))
                {
                    return dictionary[imagePath];
                }

                var file = new FileInfo(imagePath);
                // The stream is closed on leaving the block, and SetSource reads from it inside
                // the block.
                using (var fs = file.OpenRead())
                {
                    BitmapImage bi = new BitmapImage();
                    bi.SetSource(fs);
                    if (addToCache && dictionary != null)
                    {
                        dictionary.Add(imagePath, bi);
                    }

                    return bi;
                }
            }
            catch (Exception) // if the image is corrupt
            {
            }

            return null;
        }

        public BitmapImage GetBitmapImage(ImageControl img, Project project)
        {
            // Resolves relative to the image's OwnerView and always allows caching.
            return GetBitmapImage(img.SourcePath, img.OwnerView, project, true);
        }

        /// <summary>
        /// Reads the whole file into memory, with its length cast to int, imports it through
        /// ProcessNewImageFile, and returns a reference built from the possibly renamed file name.
        /// </summary>
        public DocRef AddNewImageToImagesFolder(FileInfo imageFile, Project project)
        {
            FileStream fs = imageFile.OpenRead();
            var len = (int)fs.Length;
            var buffer = new Byte[len];
            fs.Read(buffer, 0, len);
            fs.Close();

            var imageToSave = new ResourceFile()
                              {
                                  Name = imageFile.Name,
                                  Directory = imageFile.DirectoryName,
                                  Source = buffer
                              };

            var newImage = this.ProcessNewImageFile(imageToSave, project);
            return Project.GetImageDocRef(newImage.Name);
        }

        /// <summary>
        /// Collects the absolute paths of all images used by the given documents: each Image
        /// control's SourcePath, the values of Set operations that assign SourcePath to one of
        /// those controls, and each Step's ContentImage, all resolved through
        /// GetAbsoluteImagePathForProject. The HashSet removes exact-string duplicates. Returns
        /// null when the project has no assets folder.
        /// </summary>
        public IList<String> GetImagesOfDocuments(Project project, IEnumerable<DataDocument> selectedDocuments)
        {
            if (project.AssetsFolder == null)
            {
                return null;
            }

            var imagesFromDocument = new HashSet<string>();
            foreach (var image in selectedDocuments)
            {
                var imageOperations = image.GetObjects<ImageControl>();
                // Set operations are first filtered by property name and then, for each image, by
                // a Target equal to the control's Id; a Set whose target is not an Image control
                // in the same document is not collected.
                var setOperationsForImages = image.GetObjects<Set>().Where(set => set.Property.Name == ImageControl.SourcePathProperty.Name).ToList();
                foreach (var firstImage in imageOperations)
                {
                    if (firstImage.SourcePath != null)
                    {
                        imagesFromDocument.Add(GetAbsoluteImagePathForProject(firstImage.SourcePath.FullName, project));
                    }

                    var operations = setOperationsForImages.Where(@set => @set.Target == firstImage.Id);
                    foreach (var operation in operations)
                    {
                        var stringValue = operation.Value.ToString();
                        imagesFromDocument.Add(GetAbsoluteImagePathForProject(stringValue, project));
                    }
                }

                var objectsStep = image.GetObjects<Step>();
                foreach (var step in objectsStep)
                {
                    if (step.ContentImage != null)
                    {
                        imagesFromDocument.Add(GetAbsoluteImagePathForProject(step.ContentImage.FullName, project));
                    }
                }
            }

            return imagesFromDocument.Distinct().ToList();
        }

        /// <summary>
        /// When the monitor returns no observable, the existing subscription is kept as it is.
        /// </summary>
        private void UpdateChangedFilesSubscription()
        {
            var changedFilesObsevable = _fileSystemMonitor.GetChangedFilesObservable();

            if (changedFilesObsevable == null)
            {
                return;
            }

            if (_changedFilesSubscription != null)
            {
                _changedFilesSubscription.Dispose();
            }

            _changedFilesSubscription = changedFilesObsevable.Subscribe(
                cf =>
                {
                    // With no ImageChanged subscriber, changes are neither reported nor evicted
                    // from the cache.
                    if (ImageChanged != null)
                    {
                        _Log.Debug("FileSystemMonitor: ImageChanged");
                        if (ModelFile.IsImage(cf.FileInfo.Name))
                        {
                            // Raised with a null sender, unlike the Add notifications from
                            // GetOrCreateAssetsFolderForActiveProject.
                            this.ImageChanged(null, new ChangeFileEventArgs() { ChangeFile = cf });

                            // Only the first project cache that holds the changed full path loses
                            // that entry, so the next GetBitmapImage for it decodes the file
                            // again.
                            var d =
                                _bitmapImageCache.Values.FirstOrDefault(
                                    images => images.ContainsKey(cf.FileInfo.FullName));

                            if (d != null)
                            {
                                d.Remove(cf.FileInfo.FullName);
                            }
                        }
                    }
                });
        }
    }
}
