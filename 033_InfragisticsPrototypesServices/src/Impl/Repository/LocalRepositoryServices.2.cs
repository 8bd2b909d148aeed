/*
 * Keeps prototype documents (projects, screens and the user settings root) as XML files on the
 * local disk and tracks which ones are open. Loads go through the private Load. It returns a
 * cached open document or reads the file (or its auto-recover copy) with the shared reader
 * settings. OnContentDeserialized then builds the folder tree for projects and registers
 * non-detached results in _openDocuments and the nested LocalTransactionManager, and
 * OnContentLoaded reports back. Committed edits queue auto-save documents, which a timer writes
 * through Save(DocRef, DataObject); that save also clears their queue entry. Saves and renames of
 * open documents move their _openDocuments entry to the new reference and stamp that reference as
 * the content's document id.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Clone;
using Infragistics.Models.Data.Serialization;
using Infragistics.Models.Data.Serialization.Migration;
using Infragistics.Models.Data.Transactions;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Services.Analytics;
using Infragistics.Prototypes.Services.Exceptions;
using Infragistics.Prototypes.Services.Impl.Serialization.Migration;
using Infragistics.Prototypes.Extensions;
using Infragistics.UX.Logging;
using File = Infragistics.Prototypes.Model.Files.File;

namespace Infragistics.Prototypes.Services.Impl.Repository
{
    public sealed class LocalRepositoryServices : IRepositoryServices, IDisposable
    {
        private static readonly ILog _Log = LogFactory.GetLogger(typeof(LocalRepositoryServices));
        /// <summary>
        /// Shared by every read. Its LocalRepositoryCustomReader's RootPath is overwritten before
        /// each load, so it holds the root of whichever load set it last.
        /// </summary>
        private readonly DataXmlReaderSettings _readerSettings;
        /// <summary>
        /// Used by Save, SaveDataObject, and by SaveToStream when no custom settings are passed.
        /// </summary>
        private readonly DataXmlWriterSettings _writerSettings;
        /// <summary>
        /// Open documents keyed by reference. Dictionary.Add throws on a duplicate key, so a
        /// reference can be registered only once until Close or a rename removes it.
        /// </summary>
        private readonly Dictionary<DocRef, DataFileDocument> _openDocuments;
        /// <summary>
        /// Queues auto-save documents after committed transactions and writes them from its own
        /// timer.
        /// </summary>
        private readonly LocalTransactionManager _transactionManager;
        private readonly IDocumentTypeServices _documentTypeServices;
        private readonly string _settingsPath;
        private readonly IAutoRecoverServices _autoRecoverServices;
        private readonly IImageServices _imageServices;

        /// <summary>
        /// Set once GetUserRoot succeeds; later calls return it without touching the disk.
        /// </summary>
        private UserRoot _userRoot;

        #region Infrastructure

        public LocalRepositoryServices(
            string settingsPath,
            IDocumentTypeServices documentTypeServices,
            IAutoRecoverServices autoRecoverServices,
            IImageServices imageServices,
            bool ignoreUnexistingExtensionProperties)
        {
            _openDocuments = new Dictionary<DocRef, DataFileDocument>();
            // Autocommit is on, and the manager's flush timer starts as soon as the manager is
            // constructed.
            _transactionManager = new LocalTransactionManager(this) { Autocommit = true };
            _documentTypeServices = documentTypeServices;
            _settingsPath = settingsPath;
            _autoRecoverServices = autoRecoverServices;
            // The auto-recover service asks this class for modification times, so it sees
            // in-memory edit times for open documents instead of only file times.
            _autoRecoverServices.GetLocalModificationTime = GetLocalModificationTime;
            _imageServices = imageServices;
            _writerSettings = new DataXmlWriterSettings(true, DataXmlFormat.Readable) // NOTE : false means no support for shared types
                                  { HonorContentProperties = false };
            _readerSettings = new DataXmlReaderSettings(DataXmlFormat.Default)
                                  {
                                          CustomReader = new LocalRepositoryCustomReader(),
                                          ForceMigrationCheck = true
                                  };
            // When requested, unknown extension properties are listed in IgnoreUnexisting for
            // every read made with these shared settings.
            if (ignoreUnexistingExtensionProperties)
            {
                _readerSettings.IgnoreUnexisting = new[] { DataXmlIgnore.AllExtensionProperties() };
            }
        }

        public bool IsTransactionInProgress
        {
            get { return _transactionManager.InProgress; }
        }

        public IAutoRecoverServices AutoRecoverServices
        {
            get { return _autoRecoverServices; }
        }

        /// <summary>
        /// Determines whether the document with the specified reference is opened.
        /// </summary>
        public bool IsOpen(DocRef reference)
        {
            return (_openDocuments.ContainsKey(reference));
        }
        #endregion

        #region IRepositoryServices Members

        public void GetUserRoot(string userRootId, AsyncCallback<UserRoot> callback)
        {
            // Even on the cached path, the installation id is pushed to the auto-recover service
            // again on each call.
            if (_userRoot != null)
            {
                _autoRecoverServices.InstallationId = _userRoot.InstallationId.ToString();
                callback.Ok(_userRoot);
                return;
            }

            // The user root always lives in UserRoot.xml directly under the settings path.
            var userRootReference = new DocRef(Path.Combine(
                                                _settingsPath,
                                                 @"UserRoot.xml"));
            // Checked before GetOrCreateUserRoot runs, because creating a missing root writes the
            // file and a later check would always find it. The flag marks a first run for the
            // registry branch below.
            var userRootExists = FileSystem.FileExists(userRootReference.FullName);
            GetOrCreateUserRoot(
                userRootReference,
                (result) =>
                    {
                        if (result.Succeeded)
                        {
                            _userRoot = result.Data;
                            if (EnvironmentHelper.IsOutOfBrowser)
                            {
                                // A value left in the site store is copied into the profile once
                                // and then removed, so it only affects the first load after it was
                                // stored.
                                if (IsolatedStorageHelper.ContainsSiteKey("CollectUserInfoForIndigo"))
                                {
                                    _userRoot.Profile.CollectInfo =
                                        IsolatedStorageHelper.GetDataFromSiteStore<bool>("CollectUserInfoForIndigo");
                                    IsolatedStorageHelper.RemoveDataFromSiteStore("CollectUserInfoForIndigo");
                                }
                            }
                            else if (EnvironmentHelper.IsHosted && EnvironmentHelper.IsWin && !userRootExists)
                            {
                                try
                                {
                                    // "1" turns feedback collection on and any other or missing
                                    // value turns it off. A registry read that throws leaves
                                    // collection on.
                                    var reg = NativeExtensions.ReadRegistryClassesRootKey("Infragistics\\Indigo\\Settings",
                                                                                          "Feedback");
                                    _userRoot.Profile.CollectInfo = !string.IsNullOrEmpty(reg) && reg == "1";
                                }
                                catch (Exception)
                                {
                                    _userRoot.Profile.CollectInfo = true;
                                }
                            }
                            _autoRecoverServices.InstallationId = _userRoot.InstallationId.ToString();
                            // Hands the root to the transaction manager inside an auto-save
                            // document, so committed profile edits can be queued for writing back
                            // to UserRoot.xml.
                            _transactionManager.Manage(new DataFileDocument(result.Data, userRootReference, RepositoryOptions.AutoSave));
                        }
                        // Also called on failure with the error; _userRoot then stays null, so the
                        // next call tries again.
                        callback(result);
                    }
                );
        }

        /// <summary>
        /// Registers the new content in memory only. Nothing is written to disk until an explicit
        /// save or an auto-save flush. The returned reference is also stamped on the content as its
        /// document id.
        /// </summary>
        public DocRef Create(File file, RepositoryOptions options, DataObject content)
        {
            File.SetSource(content, file);
            file.IsNew = true;
            var docRef = BuildReference(file);

            CreateDocument(docRef, options, content, null);

            return docRef;
        }

        /// <summary>
        /// Same steps as the synchronous overload, but the reference is delivered through the
        /// callback, which CreateDocument calls right away.
        /// </summary>
        public void Create(File file, RepositoryOptions options, DataObject content, AsyncCallback<DocRef> callback)
        {
            File.SetSource(content, file);
            file.IsNew = true;

            CreateDocument(BuildReference(file), options, content, callback);
        }

        public void Load(File file, RepositoryOptions options, AsyncCallback<LoadResult> callback)
        {
            var reference = BuildReference(file);
            var parentProject = file.GetProject();
            // The root decides where auto-recover copies and relative references are resolved.
            // Loose files and files without a project use the reference's own absolute path, while
            // project files use the project's root folder.
            string root = null;

            if (parentProject != null)
            {
                root = parentProject.IsForLooseFiles ? reference.FullName.GetAbsolutePath() : parentProject.ProjectFile.RootFolder.ToString();
            }
            else
            {
                root = reference.FullName.GetAbsolutePath();
            }

            Load(root, reference, options,
                 result =>
                 {
                     if (result.Succeeded)
                     {
                         // A loaded file counts as new when it has no file on disk (only the
                         // auto-recover copy existed) or when its path lies under the folder used
                         // for unsaved projects' backups.
                         file.IsNew = !FileSystem.FileExists(file.FullName) || file.FullName.Contains(Infragistics.Prototypes.Services.Impl.AutoRecoverServices.NewProjectsAutoRecoverFolder);
                         file.Content = null;
                         file.Content = reference;
                         File.SetSource(result.Data.DataObject, file);
                     }
                     callback(result);
                 });
        }

        public void Load(DocRef reference, RepositoryOptions options, AsyncCallback<LoadResult> callback)
        {

            // Uses the reference's own root path for locating the auto-recover copy.
            Load(reference.RootPath, reference, options, callback);
        }

        public void Save(File file, DataObject content, bool overwrite, AsyncCallback callback)
        {
            var docRef = BuildReference(file);
            // The id the content carries now. For a save-as it differs from docRef, which is the
            // target.
            var contentDocRef = DocRef.GetDocumentId(content);
            // Non-project content must already be open under its current id; otherwise there is no
            // document entry to move below.
            if((content as Project) == null && !_openDocuments.ContainsKey(contentDocRef))
            {
                callback.Error(ServiceError.DocumentIsNotOpened);
                return;
            }
            // Saving onto a reference held by a different open document is refused. Re-keying
            // would hit Dictionary.Add's duplicate-key error, and two documents would share one
            // file.
            if (contentDocRef != docRef && _openDocuments.ContainsKey(docRef))
            {
                callback.Error(ServiceError.CannotOverwriteOpenDocument);
                return;
            }
            try
            {
                // DirectoryInfo only splits the target path here. For C:\Work\Home.scr the parent
                // folder is C:\Work and the name is Home.scr.
                var directoryInfo = new DirectoryInfo(docRef.FullName);
                var parentFolder = directoryInfo.Parent.FullName;
                var name = directoryInfo.Name;

                var project = content as Project;
                if (project != null)
                {
                    // A project can't be saved into a folder that already holds another project
                    // file. OtherProjectExists ignores the project's own file name.
                    if (OtherProjectExists(parentFolder, project))
                    {
                        callback.Error(ServiceError.DocumentAlreadyExists);
                        return;
                    }
                    project.IsNew = false;
                }

                // Writes the file and drops any pending auto-save for docRef. The bookkeeping
                // below only runs when this write succeeded.
                Save(docRef, content);
                file.IsNew = false;
                file.Content = docRef;
                DocRef.SetDocumentId(content, docRef);

                if (project == null)
                {
                    // The open document leaves its old key, its pending auto-save under the old
                    // reference is dropped, and its root gets the new id. This lets later lookups
                    // by the content's id find it under the saved path.
                    var doc = _openDocuments[contentDocRef];
                    _openDocuments.Remove(contentDocRef);
                 _transactionManager.MarkSaved(contentDocRef);
                    DocRef.SetDocumentId(doc.RootObject, docRef);
                    _openDocuments.Add(file.Content, doc);
                }
                else
                {
                   // Projects get a fresh File under a Folder built for the target's parent path,
                   // carrying the saved reference and the old auto-recover path.
                   var folder = BuildFolder(parentFolder);
                   file = new File(folder, name) {Content = file.Content, IsNew = false, AutoRecoverPath = file.AutoRecoverPath};
                }

                File.SetSource(content, file);
                // Image-folder failures are only logged. The project file is already written, so
                // the save still reports success.
                try
                {
                    if (project != null)
                    {
                        _imageServices.SaveImagesFolder(project);                        
                    }
                }
                catch (Exception ex)
                {
                    
                    _Log.Error(ex, "Save Images Folder failed");
                }

               // The backup is removed under the reference the content had before this save, which
               // is where it was kept.
               _autoRecoverServices.RemoveBackup(contentDocRef);

               callback.Ok();
            }
            catch (Exception e)
            {
                // Any failure in the write or the re-keying is logged and passed to the callback
                // instead of being thrown.
                _Log.Error(e, "Save failed");
                callback.Error(e);
            }
        }

        public void Close(DocRef reference, bool disposeDocument = true)
        {
            DataFileDocument document;

            // Unknown references are ignored.
            if (_openDocuments.TryGetValue(reference, out document))
            {
                // With disposeDocument false the document only leaves the open set; its backup is
                // kept and the document object isn't disposed.
                if(disposeDocument)
                    _autoRecoverServices.RemoveBackup(reference);

                _openDocuments.Remove(reference);
                
                if(disposeDocument)
                    document.Dispose();
            }
        }

        public void Delete(DocRef reference)
        {
            // Only the file is removed; an open document under this reference stays registered.
            FileSystem.Delete(reference.FullName);
        }

        public void Delete(File file)
        {
            // Moves the content into the root folder's archive subfolder rather than erasing it.
            // The bytes are read into memory before the original is deleted and are written to the
            // archive afterwards.
            var parent = file.RootFolder;

            // Files without a root folder have no archive to go to and are left untouched.
            if (parent == null)
                return;

            var archivesFolderPath = Path.Combine(parent.FullName, Project.ArchiveFolderName);
            if (!archivesFolderPath.Exists(isDirectory: true))
                Directory.CreateDirectory(archivesFolderPath);

            var contentFilePath = file.Content.FullName;
            var contentFile = FileSystem.Read(contentFilePath);
            FileSystem.Delete(contentFilePath);

            var destinationFilePath = Path.Combine(archivesFolderPath, file.Name);
            // Name clashes in the archive get a counter. If Home.scr is taken, Home_1.scr is
            // tried, then Home_2.scr, until a free name turns up.
            var index = 1;
            while (FileSystem.FileExists(destinationFilePath))
            {
                destinationFilePath = Path.Combine(archivesFolderPath, file.NameWithoutExtension + "_" + index + file.Extension);
                ++index;
            }

            FileSystem.Write(destinationFilePath, contentFile);
        }

        public void UndoDelete(Folder projectFolder, File file)
        {
            // Reads the archive entry named exactly file.Name and writes it back to the file's
            // content path. A missing project folder or archive folder ends the call without
            // changes.
            if (projectFolder == null) return;

            var archivesFolderPath = projectFolder.FullName + FileExtensions.Separator + Project.ArchiveFolderName;
            if (!archivesFolderPath.Exists(isDirectory: true))
                return;

            var contentFilePath = archivesFolderPath + FileExtensions.Separator + file.Name;
            var contentFile = FileSystem.Read(contentFilePath);
            FileSystem.Delete(contentFilePath);

            FileSystem.Write(file.Content.FullName, contentFile);
        }
        #endregion

        #region Features

        public void AddFile(Project project, File file)
        {
            var docRef = file.Content;
            var parent = file.ParentFolder as Folder;

            if (parent != null)
            {
                // Rebuilds the folder chain between the project root and the file's parent inside
                // the project tree. If the relative path comes out as a\b, folder a is added to
                // the project and folder b to a.
                var relativePath = project.ProjectFile.RootFolder.FullName.MakeRelativePath(parent.FullName);

                var relativeFolders = relativePath.Split(new[] {FileExtensions.Separator},
                                                         StringSplitOptions.RemoveEmptyEntries).ToList();

                IFolder rootFolder = project;
                foreach (var relativeFolder in relativeFolders)
                {
                    var currentFolder = BuildFolder(relativeFolder);
                    rootFolder.Files.Add(currentFolder);
                    rootFolder = currentFolder;
                }

                // The result isn't stored here; the constructor gets the innermost folder as
                // parent and the file's existing reference as content.
                new File(rootFolder, Path.GetFileName(docRef.FullName), docRef, true);
            }
        }

        public IEnumerable<File> GetFiles(Folder folder)
        {
            var files = new Collection<File>();

            // A missing folder yields an empty collection rather than an error.
            var directoryInfo = new DirectoryInfo(folder.FullName);
            if (directoryInfo.Exists)
            {
                foreach (var fileInfo in directoryInfo.EnumerateFilesSafe("*.*"))
                {
                    try
                    {
                        if (!fileInfo.Name.StartsWith("."))  //hidden file; with . at the beginning
                             files.Add(File.Create(folder.FullName, fileInfo.Name.Replace(fileInfo.Extension, string.Empty), fileInfo.Extension));
                    }
                    catch (Exception)
                    {
                        continue; //some system protected folders like System Volume Information are not supperting detach mode on File creation
                    }
                }
            }

            return files;
        }

        /// <summary>
        /// Save xd content to file
        /// </summary>
        public void SaveDataObject(FileInfo fileInfo, DataObject dataObject)
        {
            // Overwrites the file with UTF-8 XML. Unlike Save(DocRef, DataObject), it creates no
            // directory and clears no auto-save entry.
            using (var sw = new StreamWriter(fileInfo.FullName, false, Encoding.UTF8))
                sw.Write(DataXmlWriter.SaveToString(dataObject, _writerSettings));
        }

        /// <summary>
        /// Load xd from file
        /// </summary>
        public DataObject LoadDataObject(FileInfo fileInfo, string projectRootPath)
        {
            // Points the shared custom reader at projectRootPath before reading; any later read
            // without its own assignment sees this root too.
            var customReader = _readerSettings.CustomReader as LocalRepositoryCustomReader;
            if (customReader != null)
                customReader.RootPath = projectRootPath;

            // Opened read-only with FileShare.Read, so other readers can hold the file at the same
            // time.
            using (var fs = new FileStream(fileInfo.FullName, FileMode.Open, FileAccess.Read, FileShare.Read))
                return DataXmlReader.Load<DataObject>(new StreamReader(fs, Encoding.UTF8), _readerSettings);
        }

        public void Flush(bool forced = false)
        {
            // With forced set, every queued document is written regardless of how recently it
            // changed.
            _transactionManager.Flush(forced);
        }

        public DocRef BuildReference(File file)
        {
            // Folders and project files are addressed by their parent folder's full path plus
            // their name. Without a Folder parent they fall through to the plain full-name
            // reference at the end.
            if(file.IsFolder || file.Extension.EndsWith(Project.FileExtension))
            {
                var parent = file.Parent as Folder;

                if (parent != null)
                {
                    var relativeFile = System.IO.Path.Combine(parent.FullName, file.Name);
                    return new DocRef(relativeFile);
                }
            }
            else
            {
                var parentProject = file.GetProject();
                // Loose files are addressed from their content reference when they have one,
                // otherwise from their own full name.
                if (parentProject != null && parentProject.IsForLooseFiles)
                {
                    return new DocRef(Path.Combine(file.Content == null ? file.FullName.GetAbsolutePath() : file.Content.ToString().GetAbsolutePath(),
                                                   file.FullName));
                }

                // Side effect: building a reference for a project file refreshes its auto-recover
                // info, so this method is not a pure lookup.
                _autoRecoverServices.UpdateFileAutoRecoverInfo(file);

                var rootFolder = file.RootFolder;

                if(rootFolder != null)
                {
                    var rootDirectory = rootFolder.FullName;
                    var absolutePath = file.FullName;
                    // Files inside a project get a reference made of their path relative to the
                    // root folder, together with the root directory itself.
                    return new DocRef(rootDirectory.MakeRelativePath(absolutePath), rootDirectory);
                }
            }

            return new DocRef(file.FullName);
        }

        public File BuildFile(DocRef reference)
        {
            // Splits the reference path into directory, name without extension, and extension.
            // C:\P\Home.scr gives C:\P, Home and .scr.
            return File.Create(Path.GetDirectoryName(reference.FullName),
                               Path.GetFileNameWithoutExtension(reference.FullName),
                               Path.GetExtension(reference.FullName));
        }

        public DataDocument GetOwnerDocument(DataObject obj)
        {
            return DocumentTransactionManager.GetOwnerDocument(obj);
        }

        public void Shutdown(AsyncCallback callback)
        {
            // Writes every queued document now, skipping the 2-second quiet period. Save failures
            // inside Flush are logged, not passed to the callback, so this always reports success.
            _transactionManager.Flush(forced: true);
            callback.Ok();
        }

        public void Dispose()
        {
            // Flushes before the timer is stopped, so queued edits are written first.
            Shutdown(result => { });
            if (_transactionManager != null) 
                _transactionManager.Dispose();
        }

        #endregion

        public DateTime GetLocalModificationTime(DocRef reference)
        {
            DataFileDocument doc;
            // For an open document the in-memory last-modification time wins. It falls back to the
            // document's creation date when none is recorded (DateTime.MinValue).
            if (_openDocuments.TryGetValue(reference, out doc))
            {
                var openDocModTime = DocumentTransactionManager.GetLastModificationTime(doc.RootObject);
                return openDocModTime == DateTime.MinValue
                    ? doc.CreationDate
                    : openDocModTime;
            }

            var fileInfo = new FileInfo(reference.FullName);
            // Closed documents use the file's last write time, or MinValue when the file is
            // missing.
            return fileInfo.Exists ? fileInfo.LastWriteTime : DateTime.MinValue;  
        }

        public long GetContentSize(DocRef reference)
        {
            var fileInfo = new FileInfo(reference.FullName);
            // -1 marks a missing file, which keeps it apart from an existing empty file of length
            // 0.
            return fileInfo.Exists ? fileInfo.Length : -1;  
        }

        public void LoadParentProject(DocRef reference, AsyncCallback<LoadResult> callback)
        {
            // The search starts with an empty exclusion list. The private overload adds to it only
            // when it skips a corrupted project file whose name starts with a dot.
            LoadParentProject(reference, callback, new List<string>());
        }

       public void RenameDocument(string updatedItemName, File originalFile, DataObject content,
                                   AsyncCallback<File> callback)
        {
            var project = originalFile.ParentFolder as Project;
            // Inside a loose-files project the new File's name is the original's absolute path
            // plus the new name. Elsewhere it is just the new name, and the recovered flag is
            // carried over.
            var renamed = project != null && project.IsForLooseFiles? new File(originalFile.ParentFolder, originalFile.FullName.GetAbsolutePath()+ FileExtensions.Separator + updatedItemName, originalFile.Content, true) :
                              new File(originalFile.ParentFolder, updatedItemName, originalFile.Content,true, originalFile.IsRecovered);
            var refDocumentRef = BuildReference(renamed);
            // The reference the content is open under before the rename.
            var oldDocRef = DocRef.GetDocumentId(content);
            
            // Renaming onto a reference held by another open document is refused, and the File
            // just made for the new name is taken out of its folder again.
            if(oldDocRef != refDocumentRef && _openDocuments.ContainsKey(refDocumentRef))
            {
                renamed.ParentFolder.Files.Remove(renamed);
                callback.Error(ServiceError.CannotOverwriteOpenDocument);
                return;
            }
            try
            {
                    // A file never saved has nothing on disk to move, so for it only the
                    // references change.
                    if (!originalFile.IsNew)
                    {
                        try
                        {
                            Save(refDocumentRef, content);
                            // The old file is deleted only after the new one was written, and not
                            // at all when the reference didn't change.
                            if (originalFile.Content != refDocumentRef)
                                Delete(originalFile.Content);
                             
                            renamed.IsNew = false;
                            originalFile.IsNew = false;
                        }
                        catch (Exception ex)
                        {
                            // A failure while deleting or saving is reported and the rename
                            // stops here; the File made for the new name leaves its folder again.
                            renamed.ParentFolder.Files.Remove(renamed);
                            callback.Error(ex);
                            return;
                        }

                    }
                    // From here the new reference replaces the old one in the File, the content's
                    // id and the open-document key, and the original File leaves its folder.
                    renamed.Content = refDocumentRef;
                    renamed.AutoRecoverPath = originalFile.AutoRecoverPath;
                    DocRef.SetDocumentId(content, refDocumentRef);
                    RenameOpenDocument(oldDocRef, refDocumentRef);

                    File.SetSource(content, renamed);
                    originalFile.ParentFolder.Files.Remove(originalFile);
                    callback.Ok(renamed);
            }
            catch (Exception ex)
            {
                callback.Error(ex);
            }
        }

        public void RenameOpenDocument(DocRef oldReference, DocRef newReference)
        {
            // A reference that isn't open is ignored. Add throws if newReference is already open;
            // RenameDocument checks for that before calling.
            if (_openDocuments.ContainsKey(oldReference))
            {
                var doc = _openDocuments[oldReference];
                _openDocuments.Remove(oldReference);
                // Drops any pending auto-save under the old reference, since the queue entry would
                // otherwise point at the old file name.
                _transactionManager.MarkSaved(oldReference);
                _openDocuments.Add(newReference, doc);
                DocRef.SetDocumentId(doc.RootObject, newReference);
            }
        }

        public void RenameProject(string updatedProjectName, Project project, AsyncCallback<File> callback)
        {
            // The project is written under the new name first and the old file is deleted last. A
            // failure before the delete leaves the original in place, and any exception reaches
            // the callback.
            try
            {
                // The project extension is appended when missing, so "Demo" gains it while a name
                // already ending with it is kept as it is.
                if(!updatedProjectName.EndsWith(Project.FileExtension))
                {
                    updatedProjectName += Project.FileExtension;
                }

                var originalRef = project.ProjectFile.Content;
                var newFile = new File(project.ProjectFile.ParentFolder, updatedProjectName);
                var newRef = BuildReference(newFile);
                Save(newRef, project);
                newFile.IsNew = false;
                newFile.Content = newRef;
                // The backup follows the rename before the File's source is switched, while
                // ProjectFile still names the old file.
                _autoRecoverServices.RenameBackup(project.ProjectFile, updatedProjectName);
                File.SetSource(project, newFile);
                DocRef.SetDocumentId(project, newRef);

                Delete(originalRef);

                callback.Ok(newFile);
            }
            catch (Exception ex)
            {
                callback.Error(ex);
            }
        }

        public void LoadProject(Project project)
        {
            var screensCount = 0;
            var storyboardsCount = 0;
            var foldersCount = 0;
            // Walks the project's folder tree from disk and sends the screen, storyboard and
            // subfolder counts it collected to analytics.
            LoadProject(project, project.ProjectFile.RootFolder.FullName, false, ref screensCount, ref storyboardsCount, ref foldersCount);

            AnalyticsTracker.Track(AnalyticsTracker.CShell, AnalyticsTracker.AOpenProject, "Screens", screensCount);
            AnalyticsTracker.Track(AnalyticsTracker.CShell, AnalyticsTracker.AOpenProject, "Storyboards", storyboardsCount);
            AnalyticsTracker.Track(AnalyticsTracker.CShell, AnalyticsTracker.AOpenProject, "Subfolders", foldersCount);
        }

        public void MarkAsModified(DocRef reference)
        {
            DataFileDocument document;

            // An unknown reference throws. Only documents opened with auto-save options are
            // queued; each call restarts their 2-second quiet period.
            if (_openDocuments.TryGetValue(reference, out document))
            {
                if (document.Options.IsAutoSave)
                    _transactionManager.MarkForAutoSave(document);
                // else ignore & let the other part of the app save the document...
            }
            else
                throw DataContract.RaiseArgumentException("reference", "Document '{0}' is not opened", reference);
        }

        #region Private methods
        public void Save(DocRef reference, DataObject content)
        {
            // Serialization finishes before the file is opened. StreamWriter with append false
            // truncates on open, so an error thrown while serializing leaves the old file intact.
            var fileName = reference.FullName;
            // Creates the target folder path if needed; for an existing folder CreateDirectory
            // does nothing.
            Directory.CreateDirectory(Path.GetDirectoryName(fileName));
            var xml = DataXmlWriter.SaveToString(content, _writerSettings);

            using (var sw = new StreamWriter(fileName, false, Encoding.UTF8))
                sw.Write(xml);

            // Drops any pending auto-save for this reference. The flush loop relies on this to
            // remove the entry it just saved.
            _transactionManager.MarkSaved(reference);
        }

        public void SaveToStream(DataObject content, StreamWriter stream, DataXmlWriterSettings customWriterSettings = null)
        {
            // Callers can pass their own writer settings; otherwise the shared ones are used.
            DataXmlWriter.Save(content, stream, customWriterSettings ?? _writerSettings);
        }

        public DataObject LoadFromStream(StreamReader stream)
        {
            // Uses the shared reader settings, so the custom reader's root path is whatever the
            // last load set.
            return DataXmlReader.Load<DataObject>(stream, _readerSettings);
        }

        private void LoadProject(IFolder rootFolder, string projectRootFolder, bool isImagesFolder, ref int totalScreens, ref int totalStoryboards,ref int totalfolders)
        {
            // Fills rootFolder.Files from disk recursively and adds to the three counters passed
            // by reference.
            var folder = rootFolder as Folder;
            var project = rootFolder as Project;
            var rootPath = folder != null
                               ? folder.FullName
                               : project != null ? project.ProjectFile.ParentFolder.ToString() : null;
            // Anything that is neither a Folder nor a Project, or that yields no path, adds
            // nothing.
            if (string.IsNullOrEmpty(rootPath))
            {
                return;
            }

            // Only document-type files match the filter, plus images when this is an asset folder.
            var filesFilter = GetDocumentsSearchPattern(isImagesFolder);
            var directoryInfo = new DirectoryInfo(rootPath);
            foreach (var fileInfo in directoryInfo.EnumerateFilesSafe(filesFilter))
            {
                // Hidden and system files never enter the tree.
                if (fileInfo.Attributes.HasFlag(FileAttributes.Hidden) || 
                    fileInfo.Attributes.HasFlag(FileAttributes.System))
                {
                    continue;
                }

                // Image files get the Image type. Each file's reference is built right away, which
                // also refreshes its auto-recover info.
                var file = (File.IsImage(fileInfo.Name) ? new Image(rootFolder, fileInfo.Name) : new File(rootFolder, fileInfo.Name));
                file.Content = BuildReference(file);
                // A file counts as recovered when the auto-recover service maps its path to a
                // different file.
                file.IsRecovered = _autoRecoverServices.GetAutoRecoverFile(projectRootFolder, fileInfo.FullName) != fileInfo.FullName;
                if (file.IsScreen)
                    totalScreens++;
                if (file.IsStoryboard)
                    totalStoryboards++;
            }
            // subfolders
            foreach (var subDirectory in directoryInfo.EnumerateDirectoriesSafe())
            {
                try
                {
                    // These three probes decide whether the subfolder shows up in the tree at all.
                    var containsSubprojects = subDirectory.EnumerateFilesSafe("*" + Project.FileExtension).Any();

                    var containsFiles = subDirectory.EnumerateFilesSafe(filesFilter).Any();

                    var containsFolders = subDirectory.EnumerateDirectoriesSafe().Any();
                    var isAssetFolder = Project.IsAssetFolder(subDirectory.Name) && project != null;

                    // Folders holding their own project file belong to another project, and
                    // auto-recover and archive folders are left out as well.
                    if (containsSubprojects || subDirectory.Name.Contains(".autoRecover") || Project.IsArchiveFolder(subDirectory.Name))
                    {
                        continue;
                    }

                    // Folders with nothing matching the filter and no subfolders are dropped,
                    // except asset folders directly under the project, which are kept even when
                    // empty.
                    if (!(containsFolders || containsFiles || isAssetFolder))
                        continue;

                    // Direct children of the project are named by their full path. Deeper ones get
                    // the part after rootPath and its separator, so C:\P\a\b under root C:\P\a
                    // becomes b.
                    var currentFolderPath = project != null ? subDirectory.FullName : subDirectory.FullName.Remove(0, rootPath.Length + 1);
                    var subFolder = BuildFolder(currentFolderPath);

                    rootFolder.Files.Add(subFolder);
                    // Asset folders are not counted as subfolders for analytics.
                    if(!isAssetFolder)
                        totalfolders++;
                    // The asset flag becomes the images flag of the recursion. Since project is
                    // null below the top level, image files are listed only in asset folders
                    // directly under the project.
                    LoadProject(subFolder, projectRootFolder, isAssetFolder, ref totalScreens, ref totalStoryboards, ref totalfolders);
                }
                catch(Exception e)
                {
                    // A failing subfolder is logged at debug level and skipped; the rest of the
                    // tree still loads.
                    _Log.Debug(e, "Error processing folder {0}", subDirectory);
                }
            }
        }

        private void Load(string docRefRootPath,DocRef reference, RepositoryOptions options, AsyncCallback<LoadResult> callback)
        {
            try
            {
                DataFileDocument file;

                // A cached open document answers the load unless NoCache is set; no file is read
                // in that case.
                if (options.IsNoCache == false && _openDocuments.TryGetValue(reference, out file))
                {
                    if (options.IsDetached)
                    {
                        // Detached requests get a clone of the open root, stamped with the same
                        // document id, instead of the shared object.
                        var clone = file.RootObject.Clone(true);
                        DocRef.SetDocumentId(clone, reference);
                        OnContentLoaded(reference, options, clone, callback);
                    }
                    else
                    {
                        // Non-detached requests share the open root object. IsNew reflects whether
                        // a file exists on disk for the reference.
                        callback.Ok(new LoadResult
                        {
                            DataObject = file.RootObject,
                            IsNew = !FileSystem.FileExists(reference.FullName)
                        });
                    }
                    return;
                }

                var fullName = reference.FullName;
                // This is the path actually read. It is the auto-recover copy when the service
                // maps to one; otherwise it is the original path, as LoadProject's comparison
                // assumes.
                var relativeFilePath = _autoRecoverServices.GetAutoRecoverFile(docRefRootPath, fullName);

                // The load fails only when neither the original file nor its auto-recover copy
                // exists.
                if (!FileSystem.FileExists(fullName) && !FileSystem.FileExists(relativeFilePath))
                {
                    callback.Error(ServiceError.DocumentDoesNotExist);
                    return;
                }

                ((LocalRepositoryCustomReader)_readerSettings.CustomReader).RootPath = docRefRootPath;

                // RootPath was set on the shared reader just before this read, so the file is read
                // with its own root.
                DataObject content;
                using (var fs = new FileStream(relativeFilePath, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    content = LoadFromStream(new StreamReader(fs, Encoding.UTF8));
                }
                // The original full name is passed on, not the recovered path, so a project's File
                // is built for its real location.
                OnContentDeserialized(reference, options, content, callback, fullName);
            }
            catch (MigrationException ex)
            {
                // Migration errors are split into an unsupported version and any other migration
                // failure.
                if (ex.Error == MigrationError.UnsupportedDocumentVersion)
                    callback.Error(ServiceError.DocumentVersionNotSupported, ex);
                else
                    callback.Error(ServiceError.DocumentMigrationFailed, ex);
            }
            catch (Exception ex)
            {
                _Log.Error(ex, "Error loading file {0}", reference != null ? reference.FullName : string.Empty);
                // Unreadable project files are reported as corrupted. LoadParentProject uses this
                // error to skip corrupted project files whose name starts with a dot.
                if (reference != null && reference.FullName.EndsWith(Project.FileExtension))
                {
                    callback.Error(ServiceError.ProjectFileIsCorrupted,
                                   new CorruptedProjectFileException(reference.FullName, ex));
                }
                else
                {
                    callback.Error(ServiceError.UnhandledError, ex);
                }

            }
        }

        private string[] GetDocumentsSearchPattern(bool isImagesFolder)
        {
            // One "*" plus extension pattern per registered document type; image patterns are
            // added only for asset folders.
            var searchExtentions = _documentTypeServices.DocumentTypes.Select(x => "*" + _documentTypeServices.GetDocumentServices(x).FileExtension.Extension).ToList();
            if (isImagesFolder)
            {
                searchExtentions.AddRange(File.ImageExtensions.Select(fileExtension => "*" + fileExtension));
            }

            return searchExtentions.ToArray();
        }

        private Folder BuildFolder(string subFolderName)
        {
            // The reference is built right after creation, before any caller adds the folder to a
            // parent's Files.
            var folder = new Folder() {Name = subFolderName};
            folder.Content = BuildReference(folder);
            return folder;
        }

        private string FindParentProject(string root, List<string> projectFilesToExclude)
        {
            string project;

            try
            {
                // Takes the first project file in root that isn't in the exclusion list, compared
                // by full name.
                project = Directory.EnumerateFiles(root, "*" + Infragistics.Prototypes.Model.Project.FileExtension)
                                   .FirstOrDefault(
                                       x => 
                                           (projectFilesToExclude != null && !projectFilesToExclude.Contains(x.FixFileInfo().FullName)));
            }
            catch (Exception)
            {
                // A directory that can't be listed ends the search with null.
                return null;
            }

            if (project != null)
            {
                return project;
            }

            var path = new DirectoryInfo(root);

            // Otherwise the search climbs one directory at a time and returns null once it reaches
            // a directory with no parent.
            return path.Parent == null ? null : FindParentProject(path.Parent.FullName, projectFilesToExclude);
        }

        private void GetOrCreateUserRoot(DocRef userRootReference, AsyncCallback<UserRoot> userRootLoaded)
        {
            // A missing file gets a fresh root, which is written at once.
            if (!FileSystem.FileExists(userRootReference.FullName))
            {
                CreateUserRoot(userRootReference, userRootLoaded);
                return;
            }

            // Loaded with auto-save options, so the root is open and later edits to it can be
            // queued.
            Load(userRootReference,
                 RepositoryOptions.AutoSave,
                 loadResult =>
                 {
                     if (loadResult.Succeeded)
                     {
                         var root = loadResult.Data.DataObject as UserRoot;
                         if (root != null)
                         {
                             // A root whose installation id is empty gets a new one; the change is
                             // made on the loaded object.
                             if (root.InstallationId == Guid.Empty)
                             {
                                 root.InstallationId = Guid.NewGuid();
                             }
                             userRootLoaded.Ok(loadResult.Data.DataObject as UserRoot);
                         }
                         else
                         {
                             // A readable file that holds some other type is an error, not a
                             // reason to overwrite it.
                             userRootLoaded.Error(ServiceError.DocumentTypeIsNotSupported);
                         }
                     }
                     else
                     {
                         // A file that fails to load is replaced: a fresh root is created and
                         // saved over it.
                         CreateUserRoot(userRootReference, userRootLoaded);
                     }
                 });
        }

        private void CreateUserRoot(DocRef userRootReference, AsyncCallback<UserRoot> userRootLoaded)
        {
            try
            {
                // New roots start with update checks and info collection on and a new installation
                // id. They are saved immediately, so the next start finds the file.
                var userRoot = new UserRoot()
                {
                    Profile = new Profile(),
                    InstallationId = Guid.NewGuid()
                };
                userRoot.Profile.CheckForUpdatesOnStartup = true;
                userRoot.Profile.CollectInfo = true;

                Save(userRootReference, userRoot);
                userRootLoaded.Ok(userRoot);
            }
            catch (Exception e)
            {
                userRootLoaded.Error(e);
            }
        }

        private void CreateDocument(DocRef reference, RepositoryOptions options, DataObject content, AsyncCallback<DocRef> callback)
        {
            // The id is stamped even for detached content, so it can still be saved under this
            // reference later.
            DocRef.SetDocumentId(content, reference);
            if (!options.IsDetached)
            {
                // Only non-detached content is tracked and opened; Add throws if the reference is
                // already open.
                var doc = new DataFileDocument(content, reference, options);
                _transactionManager.Manage(doc);
                _openDocuments.Add(reference, doc);
            }
            // The synchronous Create passes no callback.
            if (callback != null)
            {
                callback.Ok(reference);
            }
        }

        private bool OtherProjectExists(string parentFolder, Project project)
        {
            // A missing folder means there is no clash.
            if (!parentFolder.Exists(isDirectory: true)) 
                return false;

            // The project's own file name gets the extension when it lacks it. Any other project
            // file in the folder then counts as a clash, compared as exact strings.
            var projectFileName = project.ProjectFile.FullName.EndsWith(Project.FileExtension) ? project.ProjectFile.FullName : project.ProjectFile.FullName + Project.FileExtension;
            return Directory.EnumerateFiles(parentFolder, "*" + Project.FileExtension).Any(x => x != projectFileName);
        }

        private void OnContentDeserialized(DocRef reference, RepositoryOptions options, DataObject content, AsyncCallback<LoadResult> callback, string fullName)
        {
            var project = content as Project;
            if (project != null)
            {

                        // For a project, a File named after the project file (without extension)
                        // under a folder for its directory becomes the project's source.
                        var folderPath = Path.GetDirectoryName(fullName);
                        var name = Path.GetFileNameWithoutExtension(fullName);
                        var projectFile = new File(BuildFolder(folderPath), name);
                        projectFile.Content = BuildReference(projectFile);
                        // A project counts as new when its file lies under the folder used for
                        // unsaved projects' backups.
                        projectFile.IsNew = projectFile.FullName.Contains(Infragistics.Prototypes.Services.Impl.AutoRecoverServices.NewProjectsAutoRecoverFolder);
                        project.IsNew = projectFile.IsNew; 
                        File.SetSource(project, projectFile);

                // The folder tree is loaded first and new files are recovered after, which needs
                // the tree in place.
                LoadProject(project);
                _autoRecoverServices.RecoverNewFiles(project);
            }

            // Detached and keep-current loads are never registered; the content only gets its id.
            if (options.IsDetached || options.IsKeepCurrent)
            {
                DocRef.SetDocumentId(content, reference);
                OnContentLoaded(reference, options, content, callback);
            }
            else
            {
                var doc = new DataFileDocument(content, reference, options);
                // NoCache wraps the content but neither tracks nor caches it; the caller still
                // receives the wrapped root.
                if (options.IsNoCache == false)
                {
                    _transactionManager.Manage(doc);
                    _openDocuments.Add(reference, doc);
                }
                DocRef.SetDocumentId(doc.RootObject, reference);
                OnContentLoaded(reference, options, doc.RootObject, callback);
            }
        }

        private void OnContentLoaded(DocRef reference, RepositoryOptions options, DataObject content, AsyncCallback<LoadResult> callback)
        {
            // CommonRepositoryServices loads screen parts before the caller hears back. Its result
            // becomes the LoadResult's DataObject, and IsNew is true when no file exists for the
            // reference.
            CommonRepositoryServices.TryLoadingScreenPartsOnContentLoaded(
                this, 
                options, 
                content, 
                x =>
                {
                    if (x.Succeeded)
                        callback.Ok(new LoadResult
                        {
                            DataObject = x.Data,
                            IsNew = !FileSystem.FileExists(reference.FullName)
                        });
                    else
                        callback.Error(x);
                }, 
                false);
        }

        private void LoadParentProject(DocRef reference, AsyncCallback<LoadResult> callback, List<string> projectFilesToExclude)
        {
            try
            {
                var root = Path.GetDirectoryName(reference.FullName);
                // The search starts in the directory holding the referenced document and walks
                // upwards.
                var projectPath = FindParentProject(root, projectFilesToExclude);
                if (!string.IsNullOrEmpty(projectPath))
                {
                    var projectRef = new DocRef(projectPath);
                    // The project is opened tracked, so it joins the open set like a normal load.
                    Load(projectRef, RepositoryOptions.Tracked,
                         result =>
                         {
                             if (!result.Succeeded)
                             {
                                 // A corrupted project file whose name starts with a dot is added
                                 // to the exclusion list and the search restarts, reaching the
                                 // next candidate in the same directory or an ancestor. Each retry
                                 // excludes one more file, so the recursion ends.
                                 if (result.Is(ServiceError.ProjectFileIsCorrupted) && projectPath.FixFileInfo().Name.StartsWith("."))
                                 {
                                     projectFilesToExclude.Add(projectPath);
                                     LoadParentProject(reference, callback, projectFilesToExclude);
                                 }
                                 else
                                 {
                                     callback(result);
                                 }
                                 
                             } else
                             {
                                 // On success the loaded project gets a saved File for its
                                 // reference as its source.
                                 var file = BuildFile(projectRef);
                                 file.Content = projectRef;
                                 file.IsNew = false;
                                 File.SetSource(result.Data.DataObject, file);
                                 callback(result);
                             }
                         });
                }
                else
                {
                    // No project file anywhere up the tree is reported as a missing document.
                    callback.Error(ServiceError.DocumentDoesNotExist);
                }
            }
            catch (Exception e)
            {
                _Log.Error(e, "Error loading parent project for reference {0}", reference);
                callback.Error(e);
            }
        }
        #endregion

        /// <summary>
        /// Record for an open document: root object, reference and options. The times come from the
        /// file when it exists; without a file the creation date is the current UTC time and the
        /// read date is MinValue.
        /// </summary>
        internal class DataFileDocument : DataDocument
        {
            public DataFileDocument(DataObject rootObject, DocRef file, RepositoryOptions options)
                : base(rootObject)
            {
                File = file;
                Options = options;
                var fileInfo = new FileInfo(file.FullName);
                CreationDate = fileInfo.Exists? fileInfo.CreationTime: DateTime.UtcNow;
                ReadDate = fileInfo.Exists ? fileInfo.LastWriteTime : DateTime.MinValue;
            }

            public RepositoryOptions Options { get; private set; }
            public DocRef File { get; set; }
            public DateTime CreationDate { get; set; }
            public DateTime ReadDate { get; set; }
        }

        /// <summary>
        /// Queues auto-save documents touched by committed transactions and writes them once they
        /// have been quiet for more than 2 seconds.
        /// </summary>
        private class LocalTransactionManager : DocumentTransactionManager, IDisposable
        {
            class DocumentEntry
            {
                public DocumentEntry(DataFileDocument document)
                {
                    this.Document = document;
                    // LastChange uses local time, the same clock Flush compares against.
                    this.LastChange = DateTime.Now;
                }

                public DataFileDocument Document { get; private set; }
                public DateTime LastChange { get; set; }
            }

            private readonly LocalRepositoryServices _repository;
            private readonly List<DocumentEntry> _documentsToAutoSave;
            private readonly Timer _timer;

            public LocalTransactionManager(LocalRepositoryServices repository)
            {
                _repository = repository;
                _documentsToAutoSave = new List<DocumentEntry>();
                // The timer first fires after 4 seconds and then every 5 seconds on a thread-pool
                // thread. Flush, MarkSaved and MarkForAutoSave all lock the same list, so the
                // timer can't interleave with them.
                _timer = new Timer(s => Flush(), null, 4000, 5000);
            }

            public void Dispose()
            {
                _timer.Dispose();
            }

            public void Flush(bool forced = false)
            {
                lock (_documentsToAutoSave)
                {
                    var now = DateTime.Now;

                    // i advances only past skipped entries. A saved entry is removed by the
                    // MarkSaved inside Save, since the lock is re-entrant on the same thread. An
                    // entry that failed twice is removed by the explicit MarkSaved, and either way
                    // the next entry slides into slot i.
                    for (int i = 0; i < _documentsToAutoSave.Count; )
                    {
                        var e = _documentsToAutoSave[i];

                        // An entry last changed at 10:00:00.0 is saved by a tick at 10:00:02.5
                        // (2500 ms) but skipped by one at 10:00:01.5 (1500 ms). Forced flushes
                        // save it either way.
                        if ((now - e.LastChange).TotalMilliseconds > 2000 || forced)
                        {
                            var saved = false;
                            var tryCount = 0;

                            while (!saved && tryCount < 2)
                                try
                                {
                                    _repository.Save(e.Document.File, e.Document.RootObject);
                                    saved = true;
                                }
                                catch (Exception ex)
                                {
                                    // After the second failure the entry is dropped and logged, so
                                    // a file that can't be written isn't retried on every tick.
                                    // The edit then stays only in memory until the document is
                                    // marked again.
                                    if (++tryCount == 2)
                                    {
                                        MarkSaved(e.Document.File);
                                        _Log.Error(ex, "Flush failed: could not save {0}", e.Document.File);
                                    }
                                }
                        }
                        else
                        {
                            // this document was modified recently ...
                            i++;
                        }
                    }
                }
            }

            public void MarkSaved(DocRef reference)
            {
                lock (_documentsToAutoSave)
                {
                    // Removes the first entry for the reference, matched with ==; a reference with
                    // no entry is ignored.
                    for (int i = 0; i < _documentsToAutoSave.Count; i++)
                    {
                        var e = _documentsToAutoSave[i];
                        if (e.Document.File == reference)
                        {
                            _documentsToAutoSave.RemoveAt(i);
                            return;
                        }
                    }
                }
            }

            public void MarkForAutoSave(DataFileDocument document)
            {
                lock (_documentsToAutoSave)
                {
                    bool found = false;

                    // A document already queued only gets its LastChange refreshed, which restarts
                    // its quiet period. A new one is inserted at the front.
                    for (var i = 0; i < _documentsToAutoSave.Count; i++)
                    {
                        if (_documentsToAutoSave[i].Document == document)
                        {
                            _documentsToAutoSave[i].LastChange = DateTime.Now;
                            found = true;
                            break;
                        }
                    }

                    if (!found)
                        _documentsToAutoSave.Insert(0, new DocumentEntry(document));
                }
            }

            protected override void CommitTransaction(DataTransaction transaction)
            {
                DataFileDocument lastDoc = null;

                // Every auto-save document touched by the transaction is queued before the base
                // commit runs. lastDoc skips consecutive operations on the same document, since
                // marking it again would only refresh the same timestamp.
                for (int i = 0; i < transaction.Operations.Length; i++)
                {
                    var op = transaction.Operations[i];
                    var ctx = GetDataDocumentContext(op.Object);

                    if (ctx != null)
                    {
                        var fileDoc = ctx.Document as DataFileDocument;
                        
                        if (fileDoc != null && fileDoc != lastDoc)
                        {
                                if (fileDoc.Options.IsAutoSave)
                                    MarkForAutoSave(fileDoc);
                             
                        }
                        lastDoc = fileDoc;
                    }
                }

                base.CommitTransaction(transaction);
            }
        }
    }
}
