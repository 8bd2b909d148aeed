/*
 * Persists prototype documents as XML files on local disk and caches attached documents in a
 * dictionary keyed by DocRef, so repeated loads return the same in-memory object until Close drops
 * it. Create and Load add cache entries; Save, MoveInternal and RenameOpenDocument rekey them when
 * a path changes. Every read uses one shared reader settings object whose custom reader is given a
 * root path just before reading, and loaded projects get their file and folder tree rebuilt from
 * disk. Archiving moves items under a recent-archive subfolder of the project root, undoing
 * restores them, and refresh reconciles the tree with disk in the background.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Clone;
using Infragistics.Models.Data.Serialization;
using Infragistics.Models.Data.Serialization.Migration;
using Infragistics.Models.Data.Transactions;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Services.Analytics;
using Infragistics.Prototypes.Services.Exceptions;
using Infragistics.UX.Logging;
using Infragistics.Prototypes.Extensions;
using File = Infragistics.Prototypes.Model.Files.File;

namespace Infragistics.Prototypes.Services.Impl.Repository
{
    /// <summary>
    /// Dispose only calls Shutdown, which completes its callback at once, so disposing leaves
    /// cached documents, backups and files on disk untouched.
    /// </summary>
    public sealed class LocalRepositoryServices : IRepositoryServices, IDisposable
    {
        private static readonly ILog _Log = LogFactory.GetLogger(typeof(LocalRepositoryServices));
        /// <summary>
        /// Wraps a created or loaded root object together with the DocRef it is cached under and
        /// the options it was opened with. The constructor samples the file's timestamps once, so
        /// they stay fixed unless Save writes a new LastModificationDate.
        /// </summary>
        internal class DataFileDocument : DataDocument
        {
            public DataFileDocument(DataObject rootObject, DocRef file, RepositoryOptions options)
                : base(rootObject)
            {
                this.File = file;
                this.Options = options;
                FileInfo fileInfo = new FileInfo(file.FullName);
                // For an existing file all three dates come from FileInfo, which reports local
                // times; a file not yet on disk gets DateTime.UtcNow for creation and modification
                // and DateTime.MinValue for ReadDate.
                this.CreationDate = fileInfo.Exists ? fileInfo.CreationTime : DateTime.UtcNow;
                this.ReadDate = fileInfo.Exists ? fileInfo.LastWriteTime : DateTime.MinValue;
                this.LastModificationDate = fileInfo.Exists ? fileInfo.LastWriteTime : DateTime.UtcNow;
            }

            public RepositoryOptions Options { get; private set; }

            /// <summary>
            /// Settable because Save and RenameOpenDocument repoint a cached document at its new
            /// location without recreating the wrapper.
            /// </summary>
            public DocRef File { get; set; }

            public DateTime CreationDate { get; set; }

            public DateTime ReadDate { get; set; }

            /// <summary>
            /// Compared with the file's current LastWriteTime in
            /// RefreshProjectCheckOpenFilesConflicts to detect edits made outside the application,
            /// and returned by GetLocalModificationTime when the transaction manager reports
            /// DateTime.MinValue.
            /// </summary>
            public DateTime LastModificationDate { get; set; }
        }

        /// <summary>
        /// Cache of attached documents keyed by DocRef, so every lookup depends on DocRef equality.
        /// Entries are added by CreateDocument and OnContentDeserialized, moved to a new key by
        /// Save and RenameOpenDocument, and dropped without replacement only by Close; detached,
        /// keep-current and NoCache loads never add one.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<DocRef, DataFileDocument> _openDocuments = new Dictionary<DocRef, DataFileDocument>();

        private readonly IDocumentTypeServices _documentTypeServices;
        /// <summary>
        /// Shared by every read path; the LocalRepositoryCustomReader inside it gets its RootPath
        /// written right before each read, so that assignment has to stay next to the read it
        /// serves.
        /// </summary>
        private readonly DataXmlReaderSettings _readerSettings;
        /// <summary>
        /// Compact format with content properties not honored; used by Save, SaveDataObject and
        /// SaveToStream unless a caller passes its own settings.
        /// </summary>
        private readonly DataXmlWriterSettings _writerSettings;
        private readonly string _settingsPath;
        private readonly IAutoRecoverServices _autoRecoverServices;
        private readonly IImageServices _imageServices;
        /// <summary>
        /// Asks DataTransactions whether the root object already supports transactions, so
        /// CreateDocument attaches a manager only when none is present.
        /// </summary>
        private static bool HasTransactionManager(DataFileDocument document)
        {
            return DataTransactions.SupportsTransactions(document.RootObject);
        }

        /// <summary>
        /// Autocommit is switched on and Manage binds the manager to the whole document;
        /// GetLocalModificationTime and GetOwnerDocument later reach this manager through static
        /// DocumentTransactionManager lookups on the root object.
        /// </summary>
        private static void AttachTransactionManager(DataFileDocument document)
        {
            DocumentTransactionManager transaction = new DocumentTransactionManager() { Autocommit = true };
            transaction.Manage(document);
        }
        /// <summary>
        /// The auto-recover services are wired to this instance first, because they call back into
        /// GetLocalModificationTime to learn when a cached document last changed.
        /// ForceMigrationCheck puts every read through the migration check, so reading an older
        /// format can raise the MigrationException that Load maps to version errors.
        /// </summary>
        public LocalRepositoryServices(string settingsPath,
                                       IDocumentTypeServices documentTypeServices,
                                       IAutoRecoverServices autoRecoverServices,
                                       IImageServices imageServices, bool ignoreUnexistingExtensionProperties)
        {
            _documentTypeServices = documentTypeServices;
            _settingsPath = settingsPath;
            _autoRecoverServices = autoRecoverServices;
            _autoRecoverServices.GetLocalModificationTime = GetLocalModificationTime;
            _imageServices = imageServices;

            this._writerSettings = new DataXmlWriterSettings(true, DataXmlFormat.Compact)
            {
                HonorContentProperties = false
            };

            this._readerSettings = new DataXmlReaderSettings(DataXmlFormat.Default)
            {
                CustomReader = new LocalRepositoryCustomReader(),
                ForceMigrationCheck = true
            };
            // With the flag set, every extension property is placed on the reader's
            // IgnoreUnexisting list; without it the list keeps its default.
            if (ignoreUnexistingExtensionProperties)
            {
                this._readerSettings.IgnoreUnexisting = new[] { DataXmlIgnore.AllExtensionProperties() };
            }
        }

        public IAutoRecoverServices AutoRecoverServices
        {
            get { return _autoRecoverServices; }
        }

        /// <summary>
        /// True only for documents in the cache; a file that exists on disk but was only loaded
        /// detached or with NoCache counts as not open.
        /// </summary>
        public bool IsOpen(DocRef reference)
        {
            return this._openDocuments.ContainsKey(reference);
        }

        /// <summary>
        /// The user profile always lives in UserRoot.xml directly under the settings path given to
        /// the constructor.
        /// </summary>
        private DocRef GetUserRootDocRef()
        {
            return new DocRef(Path.Combine(_settingsPath, "UserRoot.xml"));
        }

        /// <summary>
        /// Serves the cached profile after the first success and otherwise loads or creates it.
        /// Each success, including the cached path, pushes the profile's InstallationId to the
        /// auto-recover services.
        /// </summary>
        public void GetUserRoot(string userRootId, AsyncCallback<UserRoot> callback)
        {
            if (this._userRoot != null)
            {
                _autoRecoverServices.InstallationId = this._userRoot.InstallationId.ToString();
                callback.Ok(this._userRoot);
                return;
            }

            var userRootReference = GetUserRootDocRef();
            FileSystem.FileExists(userRootReference.FullName);

            // The profile is stored only on success, so a failed attempt is retried on the next
            // call instead of being remembered.
            this.GetOrCreateUserRoot(userRootReference, result =>
            {
                if (result.Succeeded)
                {
                    this._userRoot = result.Data;
                    _autoRecoverServices.InstallationId = this._userRoot.InstallationId.ToString();
                }

                callback.Invoke(result);
            });
        }

        /// <summary>
        /// Does nothing until GetUserRoot has succeeded once. Save failures are logged and
        /// swallowed, so callers never see them; description only appears in the debug log.
        /// </summary>
        public void SaveUserRoot(string description = null)
        {
            if (this._userRoot != null)
            {
                _Log.Debug("Saving user profile {0}", description);
                var userRootReference = GetUserRootDocRef();
                try
                {
                    this.Save(userRootReference, this._userRoot);
                }
                catch (Exception ex)
                {
                    _Log.Error(ex, "Unable to save UserRoot to  '{0}'", userRootReference);
                }
            }
        }

        /// <summary>
        /// Set by GetUserRoot on success and read by SaveUserRoot; it is the same object handed to
        /// callers, so their changes to it are what SaveUserRoot writes.
        /// </summary>
        private UserRoot _userRoot = null;

        /// <summary>
        /// Loads the profile detached, so it never enters the document cache or gets a transaction
        /// manager. A missing or unreadable file leads to CreateUserRoot, which overwrites the file
        /// with defaults; a readable file holding some other type yields
        /// DocumentTypeIsNotSupported.
        /// </summary>
        private void GetOrCreateUserRoot(DocRef userRootReference, AsyncCallback<UserRoot> userRootLoaded)
        {
            if (!FileSystem.FileExists(userRootReference.FullName))
            {
                this.CreateUserRoot(userRootReference, userRootLoaded);
                return;
            }

            this.Load(userRootReference, RepositoryOptions.Detached, loadResult =>
            {
                if (loadResult.Succeeded)
                {
                    var userRoot = loadResult.Data.DataObject as UserRoot;
                    if (userRoot != null)
                    {
                        // A profile stored without an id gets a fresh one here; it exists only in
                        // memory until SaveUserRoot writes it.
                        if (userRoot.InstallationId == System.Guid.Empty)
                            userRoot.InstallationId = Guid.NewGuid();
                        userRootLoaded.Ok(loadResult.Data.DataObject as UserRoot);
                    }
                    else
                    {
                        userRootLoaded.Error(ServiceError.DocumentTypeIsNotSupported);
                    }
                }
                else
                {
                    CreateUserRoot(userRootReference, userRootLoaded);
                }
            });
        }

        /// <summary>
        /// Builds a default profile with info collection and update checks on and a new
        /// InstallationId, saves it at once, and reports any exception, including a save failure,
        /// through the callback instead of throwing.
        /// </summary>
        private void CreateUserRoot(DocRef userRootReference, AsyncCallback<UserRoot> userRootLoaded)
        {
            try
            {
                var userRoot = new UserRoot()
                {
                    Profile = new Profile() { CollectInfo = true },
                    InstallationId = System.Guid.NewGuid()
                };

                userRoot.Profile.CheckForUpdatesOnStartup = true;
                userRoot.Profile.CollectInfo = true;
                this.Save(userRootReference, userRoot);
                userRootLoaded.Ok(userRoot);
            }
            catch (Exception e)
            {
                userRootLoaded.Error(e);
            }
        }

        /// <summary>
        /// Synchronous variant that returns the reference directly. Both overloads set the
        /// content's source file and IsNew before building the reference, and BuildReference may
        /// update the file's auto-recover info as a side effect.
        /// </summary>
        public DocRef Create(File file, RepositoryOptions options, DataObject content)
        {
            File.SetSource(content, file);
            file.IsNew = true;
            var reference = this.BuildReference(file);
            this.CreateDocument(reference, options, content, null);
            return reference;
        }

        public void Create(File file, RepositoryOptions options, DataObject content,
            AsyncCallback<DocRef> callback)
        {
            File.SetSource(content, file);
            file.IsNew = true;
            this.CreateDocument(this.BuildReference(file), options, content, callback);
        }

        /// <summary>
        /// Stamps the content with its document id in every case. Unless detached, the content is
        /// wrapped, given a transaction manager if it has none, and stored under the reference,
        /// replacing any entry already there. The callback is optional because the synchronous
        /// Create passes null.
        /// </summary>
        private void CreateDocument(DocRef reference, RepositoryOptions options, DataObject content,
            AsyncCallback<DocRef> callback)
        {
            DocRef.SetDocumentId(content, reference);
            if (!options.IsDetached)
            {
                var document = new DataFileDocument(content, reference, options);
                if (!HasTransactionManager(document))
                {
                    AttachTransactionManager(document);
                }

                if (_openDocuments.ContainsKey(reference))
                {
                    _openDocuments.Remove(reference);
                }

                _openDocuments.Add(reference, document);
            }

            if (callback != null)
            {
                callback.Ok(reference);
            }
        }

        /// <summary>
        /// Chooses the root path passed on to the custom reader and the auto-recover lookup: for a
        /// loose-file project or a file with no project it is GetAbsolutePath of the reference's
        /// full name, otherwise the project file's root folder.
        /// </summary>
        public void Load(File file, RepositoryOptions options, AsyncCallback<LoadResult> callback)
        {
            var reference = this.BuildReference(file);
            Project project = file.GetProject();
            string rootPath = null;
            if (project != null)
            {
                if (project.IsForLooseFiles)
                {
                    rootPath = reference.FullName.GetAbsolutePath();
                }
                else
                {
                    rootPath = project.ProjectFile.RootFolder.ToString();
                }
            }
            else
            {
                rootPath = reference.FullName.GetAbsolutePath();
            }

            this.Load(rootPath, reference, options, result =>
            {
                // On success the file is marked new when it is absent on disk or lies under the
                // new-projects auto-recover folder, its Content is re-pointed at the reference,
                // and it becomes the loaded object's source.
                if (result.Succeeded)
                {
                    file.IsNew = !FileSystem.FileExists(file.FullName)
                                 || file.FullName.Contains(Infragistics.Prototypes.Services.Impl.AutoRecoverServices.NewProjectsAutoRecoverFolder);
                    file.Content = null;
                    file.Content = reference;
                    File.SetSource(result.Data.DataObject, file);
                }

                callback.Invoke(result);
            });
        }

        /// <summary>
        /// Takes the root path from the reference itself instead of working it out from a File and
        /// its project.
        /// </summary>
        public void Load(DocRef reference, RepositoryOptions options, AsyncCallback<LoadResult> callback)
        {
            this.Load(reference.RootPath, reference, options, callback);
        }

        /// <summary>
        /// Serves cached documents unless NoCache is set; otherwise reads from disk and hands off
        /// to OnContentDeserialized. Failures are reported through the callback as ServiceError
        /// values rather than thrown.
        /// </summary>
        private void Load(string docRefRootPath, DocRef reference, RepositoryOptions options,
                            AsyncCallback<LoadResult> callback)
        {
            try
            {
                DataFileDocument dataFileDocument;
                if (!options.IsNoCache && _openDocuments.TryGetValue(reference, out dataFileDocument))
                {
                    // A detached request gets its own object from Clone(true), restamped with the
                    // document id; otherwise the caller shares the cached root object itself. In
                    // both cases IsNew reflects only whether the file exists on disk right now.
                    if (options.IsDetached)
                    {
                        var detachedClone = dataFileDocument.RootObject.Clone(true);
                        DocRef.SetDocumentId(detachedClone, reference);
                        callback.Ok(new LoadResult
                                        {
                                            DataObject = detachedClone,
                                            IsNew = !FileSystem.FileExists(reference.FullName)
                                        });
                    }
                    else
                    {
                        callback.Ok(new LoadResult()
                                    {
                                        DataObject = dataFileDocument.RootObject,
                                        IsNew = !FileSystem.FileExists(reference.FullName)
                                    });
                    }
                }
                else
                {
                    var fullName = reference.FullName;
                    // The auto-recover services choose the file actually read, which may be a
                    // backup copy; LoadProject treats a returned path equal to the original as
                    // meaning no backup. The document is reported missing only when neither path
                    // exists.
                    string fileFullPath = _autoRecoverServices.GetAutoRecoverFile(docRefRootPath, fullName);
                    if (!FileSystem.FileExists(fullName) && !FileSystem.FileExists(fileFullPath))
                    {
                        callback.Error<LoadResult, ServiceError>(ServiceError.DocumentDoesNotExist);
                        return;
                    }

                    // The cast holds because the constructor always installs a
                    // LocalRepositoryCustomReader; RootPath is set right before the read because
                    // the settings object is shared by all loads.
                    LocalRepositoryCustomReader localRepositoryCustomReader = (LocalRepositoryCustomReader)(this._readerSettings.CustomReader);
                    localRepositoryCustomReader.RootPath = docRefRootPath;
                    DataObject dataObject;
                    using (var stream = new FileStream(fileFullPath, FileMode.Open, FileAccess.Read, FileShare.Read))
                        dataObject = this.LoadFromStream(new StreamReader(stream, Encoding.UTF8));
                    // The original full name, not the backup path, is passed on so a loaded
                    // project's folder tree is built from its real location.
                    this.OnContentDeserialized(reference, options, dataObject, callback, fullName);
                }
            }
            catch (MigrationException e)
            {
                // UnsupportedVersion maps to DocumentVersionNotSupported and every other migration
                // error to DocumentMigrationFailed, with the exception attached in both cases.
                if (MigrationError.UnsupportedVersion == e.Error)
                {
                    callback.Error<LoadResult, ServiceError>(ServiceError.DocumentVersionNotSupported, e);
                }
                else
                {
                    callback.Error<LoadResult, ServiceError>(ServiceError.DocumentMigrationFailed, e);
                }
            }
            catch (Exception e)
            {
                _Log.Error(e, "Error loading file {0}", reference != null ? reference.FullName : string.Empty);
                // Other failures are logged; for a path ending in the project extension they are
                // wrapped in CorruptedProjectFileException as ProjectFileIsCorrupted, the error
                // LoadParentProject checks before skipping a dot-prefixed project file.
                if (reference != null && reference.FullName.EndsWith(Project.FileExtension))
                {
                    callback.Error<LoadResult, ServiceError>(ServiceError.ProjectFileIsCorrupted,
                        new CorruptedProjectFileException(reference.FullName, e));
                }
                else
                {
                    callback.Error<LoadResult, ServiceError>(ServiceError.UnhandledError, e);
                }
            }
        }

        /// <summary>
        /// Writes content to the location described by file. Non-project content must be open under
        /// its current document id, and the target may not be another open document. A project may
        /// be saved without being open, but is refused when its folder already holds a different
        /// project file. On success the file is updated, the open document moves to its new key,
        /// and the backup kept under the old id is removed.
        /// </summary>
        public void Save(File file, DataObject content, bool overwrite, AsyncCallback callback)
        {
            var reference = this.BuildReference(file);
            var referenceSource = DocRef.GetDocumentId(content);

            var project = content as Project;

            if (project == null && !_openDocuments.ContainsKey(referenceSource))
            {
                callback.Error(ServiceError.DocumentIsNotOpened);
                return;
            }

            // Saving onto the document's own reference is allowed; the check only blocks targets
            // that another open document already occupies.
            if (referenceSource != reference && _openDocuments.ContainsKey(reference))
            {
                callback.Error(ServiceError.CannotOverwriteOpenDocument);
                return;
            }

            try
            {
                // DirectoryInfo serves here only to split the target path: Parent gives the
                // containing folder and Name the file name.
                DirectoryInfo directoryInfo = new DirectoryInfo(reference.FullName);
                var parentFolder = directoryInfo.Parent.FullName;
                var projectFolder = directoryInfo.Name;

                if (project != null)
                {
                    if (this.OtherProjectExists(parentFolder, project))
                    {
                        callback.Error(ServiceError.DocumentAlreadyExists);
                        return;
                    }
                    project.IsNew = false;
                }

                // The write happens before the file object, the cache or the document id change,
                // so a write failure leaves all three as they were.
                this.Save(reference, content);

                file.IsNew = false;
                file.Content = reference;
                DocRef.SetDocumentId(content, reference);

                // The cached document is rekeyed under the saved reference, and
                // LastModificationDate takes the new file's write time so the refresh conflict
                // check does not flag this save as an outside edit.
                if (project == null)
                {
                    //file saved
                    DataFileDocument openDoc = _openDocuments[referenceSource];
                    _openDocuments.Remove(referenceSource);

                    DocRef.SetDocumentId(openDoc.RootObject, reference);
                    openDoc.File = file.Content;

                    openDoc.LastModificationDate = new FileInfo(openDoc.File.FullName).LastWriteTime;

                    _openDocuments.Add(file.Content, openDoc);
                }
                else
                {
                    //new project saved                        
                    var folder = this.BuildFolder(parentFolder);
                    // For a project, the source becomes a new File inside a parentless folder
                    // built from the containing folder path, carrying over Content and
                    // AutoRecoverPath.
                    file = new File(folder, projectFolder)
                    {
                        Content = file.Content,
                        IsNew = false,
                        AutoRecoverPath = file.AutoRecoverPath
                    };
                }

                File.SetSource(content, file);

                // save images folder
                try
                {
                    // Image folder failures are only logged, so a project save still reports
                    // success when its images could not be saved.
                    if (project != null)
                    {
                        _imageServices.SaveImagesFolder(project);
                    }
                }
                catch (Exception e)
                {
                    _Log.Error(e, "Save Images Folder failed");
                }

                // Removes the backup kept under the id the content had before this save, which for
                // a save under a new name is the old location.
                _autoRecoverServices.RemoveBackup(referenceSource);

                callback.Ok();
            }
            catch (Exception e)
            {
                _Log.Error(e, "Save failed");
                callback.Error(e);
            }
        }

        /// <summary>
        /// Looks for any file with the project extension whose path differs from this project's own
        /// file path, the latter given the extension when it lacks it; paths are compared as exact
        /// strings. Example: a folder holding project files A and B, saving project A, returns true
        /// because of B. A folder that does not exist returns false.
        /// </summary>
        private bool OtherProjectExists(string parentFolder, Project project)
        {
            if (!parentFolder.Exists(true))
            {
                return false;
            }

            var projectFileName = project.ProjectFile.FullName.EndsWith(Project.FileExtension)
                ? project.ProjectFile.FullName
                : project.ProjectFile.FullName + Project.FileExtension;

            return Directory.EnumerateFiles(parentFolder, "*" + Project.FileExtension).Any(x => x != projectFileName);
        }

        /// <summary>
        /// Does nothing for a reference that is not open. With disposeDocument true the backup is
        /// removed and the document disposed; with false the entry is only dropped from the cache,
        /// leaving the document object and its backup to the caller.
        /// </summary>
        public void Close(DocRef reference, bool disposeDocument = true)
        {
            DataFileDocument doc;
            if (this._openDocuments.TryGetValue(reference, out doc))
            {
                if (disposeDocument)
                {
                    _autoRecoverServices.RemoveBackup(reference);
                }

                this._openDocuments.Remove(reference);
                if (disposeDocument)
                {
                    doc.Dispose();
                }
            }
        }

        /// <summary>
        /// Any error from the delete is swallowed, so callers such as RenameProject cannot tell
        /// whether the old file is gone.
        /// </summary>
        public void Delete(DocRef reference)
        {
            try
            {
                FileSystem.Delete(reference.FullName);
            }
            catch (Exception)
            {
                // ignore deletion errors
            }
        }

        /// <summary>
        /// Moves everything from the project's recent-archive folder into its archive folder;
        /// failures are only logged.
        /// </summary>
        public void PrepareForArchive(Project project)
        {
            try
            {
                project.ArchiveRecentFolderPath.MoveDirectoryContents(project.ArchiveFolderPath);
            }
            catch (System.Exception ex)
            {
                _Log.Error(ex, "PrepareForArchive failed");
            }
        }

        /// <summary>
        /// Runs on a background task and reports failure through the returned task. A file that was
        /// never saved is just deleted. Otherwise its content is read first, from the cached
        /// in-memory document when open so unsaved edits are kept, then the original is deleted and
        /// the content written under the recent-archive folder. A file without a root folder
        /// completes at once and is left alone.
        /// </summary>
        public System.Threading.Tasks.Task Archive(File file)
        {
            var folder = file.RootFolder;
            if (folder == null)
                return TaskEx.CompletedTask();

            var completion = new System.Threading.Tasks.TaskCompletionSource<object>();
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                try
                {
                    var fullname = file.Content.FullName;

                    if (file.IsNew)
                    {
                        FileSystem.Delete(fullname);
                        completion.SetResult(new object());
                    }
                    else
                    {
                        var archiveFolder = Path.Combine(folder.FullName, Project.ArchiveFolderName);
                        var archiveRecentFolder = Path.Combine(archiveFolder, Project.RecentArchiveSubFolder);

                        // The recent-archive folder is created here and the exact target directory
                        // again below, since the file's relative folder may add levels that do not
                        // exist yet.
                        archiveRecentFolder.TryCreateDirectory();

                        var documentContent = GetDocumentContent(file);
                        FileSystem.Delete(fullname);

                        // The archived copy keeps its folder layout under Archive\Recent: root
                        // folder, archive folder, the recent subfolder, relative folder, name.
                        var fileFullName = Path.Combine(archiveRecentFolder, file.RelativeFolder, file.Name);
                        var fileInfo = new FileInfo(fileFullName);

                        fileInfo.Directory.FullName.TryCreateDirectory();

                        this.SaveDataObject(fileInfo.FullName, documentContent);

                        completion.SetResult(new object());
                    }
                }
                catch (Exception ex)
                {
                    _Log.Error(ex, "Archive File failed");
                    completion.SetException(ex);
                }
            });
            return completion.Task;
        }

        /// <summary>
        /// Copies the whole folder tree into the recent-archive folder at the same relative path
        /// and then deletes the original; a null folder completes at once and errors are set on the
        /// returned task.
        /// </summary>
        public System.Threading.Tasks.Task ArchiveFolder(Folder originalFolder)
        {
            if (originalFolder == null)
                return TaskEx.CompletedTask();

            var completion = new System.Threading.Tasks.TaskCompletionSource<object>();
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                try
                {
                    var archiveFolder = Path.Combine(originalFolder.RootFolder.FullName, Project.ArchiveFolderName);
                    var archiveRecentFolder = Path.Combine(archiveFolder, Project.RecentArchiveSubFolder);

                    archiveRecentFolder.TryCreateDirectory();

                    // Leading separators are trimmed because Path.Combine treats a second argument
                    // starting with a separator as rooted and would drop the archive folder from
                    // the result.
                    var fileFullName = Path.Combine(archiveRecentFolder, originalFolder.RelativePath.TrimStart(FileExtensions.Separator.ToCharArray()));

                    fileFullName.TryCreateDirectory();

                    DirectoryInfoExtensions.Copy(originalFolder.FullName, fileFullName, true);
                    FileSystem.Delete(originalFolder.FullName);

                    completion.SetResult(new object());
                }
                catch (Exception ex)
                {
                    _Log.Error(ex, "Archive Folder failed");
                    completion.SetException(ex);
                }
            });

            return completion.Task;
        }

        /// <summary>
        /// Restores one archived file and always fills ArchivedFullName. It completes without
        /// restoring when the project has no root path, then with just the file name as
        /// ArchivedFullName, or when the recent-archive folder does not exist. Errors in the
        /// background work are logged and the task still completes with the result, so callers must
        /// check Success, which is set only after the write.
        /// </summary>
        public System.Threading.Tasks.Task<UndoArchiveResult> UndoArchive(Project project, string relativeFolder, string fileName)
        {
            var result = new UndoArchiveResult();
            // Trimmed for the same reason as in ArchiveFolder: a leading separator would make
            // Path.Combine discard the archive path.
            relativeFolder = relativeFolder.TrimStart(new[] { Path.DirectorySeparatorChar });

            var projectFolder = project.ProjectFile.RootFolder.FullName;

            if (projectFolder == null)
            {
                result.ArchivedFullName = fileName;
                return TaskEx.CompletedTask(result);
            }

            var archiveFolder = Path.Combine(projectFolder, Project.ArchiveFolderName);
            var archiveRecentFolder = Path.Combine(archiveFolder, Project.RecentArchiveSubFolder);
            var fullFileName = Path.Combine(archiveRecentFolder, relativeFolder, fileName);

            result.ArchivedFullName = fullFileName;

            if (!archiveRecentFolder.Exists(onlyFiles: true))
            {
                return TaskEx.CompletedTask(result);
            }

            var completion = new System.Threading.Tasks.TaskCompletionSource<UndoArchiveResult>();
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                try
                {
                    relativeFolder = relativeFolder.TrimStart(FileExtensions.Separator.ToCharArray()).TrimEnd(FileExtensions.Separator.ToCharArray());

                    var fileInfo = new FileInfo(fullFileName);

                    // The content is read and the archived copy deleted before the target name is
                    // chosen and written.
                    string content = FileSystem.Read(fullFileName);
                    fileInfo.Delete();

                    // Picks a free name, first against the project's in-memory files and, only
                    // when that found no clash, against files on disk. The bare name is the file
                    // name with its extension text removed; with Home taken the tries run Home
                    // (restored), Home (restored 1), Home (restored 2), replacing only the last
                    // occurrence of Home in the path.
                    int restoredSufix = 0;
                    var finalFullName = Path.Combine(projectFolder, relativeFolder, fileName);
                    var restoredFullName = finalFullName;
                    string name = fileInfo.Name.Replace(fileInfo.Extension, String.Empty);
                    var files = project.GetAllFiles().ToList();

                    while (files.Any(x => x.FullName == finalFullName))
                    {
                        finalFullName =
                            restoredFullName.ReplaceLastOccurrence(name,
                                name + " (restored" + (restoredSufix > 0 ? " " + restoredSufix + ")" : ")"));
                        restoredSufix++;
                    }

                    if (restoredSufix == 0)
                    {
                        while (FileSystem.FileExists(finalFullName))
                        {
                            finalFullName =
                                restoredFullName.ReplaceLastOccurrence(name,
                                    name + " (restored" + (restoredSufix > 0 ? " " + restoredSufix + ")" : ")"));
                            restoredSufix++;
                        }
                    }

                    FileSystem.Write(finalFullName, content);

                    result.RestoredFullName = finalFullName;
                    result.Success = true;

                    completion.SetResult(result);
                }
                catch (Exception ex)
                {
                    _Log.Error(ex, "UndoArchive File failed");
                    completion.SetResult(result);
                }
            });
            return completion.Task;
        }

        /// <summary>
        /// Starts from the document type services' search patterns and, when isImagesFolder is
        /// true, appends each image extension prefixed with an asterisk, so image files are matched
        /// only in that case.
        /// </summary>
        private string[] GetDocumentsSearchPattern(bool isImagesFolder)
        {
            var searchPatterns = _documentTypeServices.DocumentSearchPattern;
            if (isImagesFolder)
            {
                Infragistics.Prototypes.Model.Files.File.ImageExtensions.Select<string, string>((fileExtension) => "*" + fileExtension).ForEach(searchPatterns.Add);
            }

            return searchPatterns.ToArray();
        }

        /// <summary>
        /// Restores an archived folder tree and returns pairs of project-relative folder path and
        /// file name, with an empty name for folder entries: first the restored folder, then each
        /// document file below it, then each subfolder. Image files are not listed because the
        /// patterns are built without image extensions. An empty list comes back when there is no
        /// root path or no recent-archive folder.
        /// </summary>
        public System.Threading.Tasks.Task<System.Collections.Generic.IEnumerable<System.Tuple<string, string>>> UndoArchiveFolder(Project project, string relativeFolder)
        {
            System.Collections.ObjectModel.Collection<System.Tuple<string, string>> result = new System.Collections.ObjectModel.Collection<Tuple<string, string>>();
            var projectFolder = project.ProjectFile.RootFolder.FullName;

            if (projectFolder == null)
            {
                return TaskEx.CompletedTask<System.Collections.Generic.IEnumerable<Tuple<string, string>>>(result);
            }

            var archiveFolder = Path.Combine(projectFolder, Project.ArchiveFolderName);
            var recentArchiveFolder = Path.Combine(archiveFolder, Project.RecentArchiveSubFolder);

            if (!recentArchiveFolder.Exists(onlyFiles: true))
            {
                return TaskEx.CompletedTask<System.Collections.Generic.IEnumerable<Tuple<string, string>>>(result);
            }

            var completion = new System.Threading.Tasks.TaskCompletionSource<System.Collections.Generic.IEnumerable<Tuple<string, string>>>();
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                try
                {
                    relativeFolder = relativeFolder.TrimStart(FileExtensions.Separator.ToCharArray()).TrimEnd(FileExtensions.Separator.ToCharArray());

                    string archiveFolderPath = Path.Combine(recentArchiveFolder, relativeFolder);

                    var targetFolder = Path.Combine(projectFolder, relativeFolder);
                    var restoredFullName = targetFolder;
                    var folderInfo = new DirectoryInfo(targetFolder);
                    var name = folderInfo.Name;
                    var restoredSufix = 0;

                    var folders = project.GetAllFolders().ToList();

                    // Same naming rule as UndoArchive, applied to folders: the in-memory folder
                    // list is checked first and the disk only when that found no clash, giving
                    // Pages, Pages (restored), Pages (restored 1) and so on.
                    while (folders.Any(x => x.FullName == targetFolder))
                    {
                        targetFolder = restoredFullName.ReplaceLastOccurrence(name,
                            name + " (restored" + (restoredSufix > 0 ? " " + restoredSufix + ")" : ")"));
                        restoredSufix++;
                    }

                    if (restoredSufix == 0)
                    {
                        while (Directory.Exists(targetFolder))
                        {
                            targetFolder = restoredFullName.ReplaceLastOccurrence(name,
                                name + " (restored" + (restoredSufix > 0 ? " " + restoredSufix + ")" : ")"));
                            restoredSufix++;
                        }
                    }

                    DirectoryInfoExtensions.Copy(archiveFolderPath, targetFolder, true);
                    FileSystem.Delete(archiveFolderPath);

                    var searchPaterns = GetDocumentsSearchPattern(false);

                    var dataFileList =
                        new DirectoryInfo(targetFolder).EnumerateFilesSafe(SearchOption.AllDirectories,
                                                                           searchPaterns);

                    // The first entry is the restored folder with the project folder text removed
                    // from its path, leaving a relative path.
                    result.Add(new Tuple<string, string>(targetFolder.Replace(projectFolder, string.Empty), string.Empty));
                    
                    foreach (var file in dataFileList)
                    {
                        var relativePath = projectFolder.MakeRelativePath(file.DirectoryName);
                        result.Add(new Tuple<string, string>(relativePath, file.Name ));
                    }

                    var subFolders =
                        new DirectoryInfo(targetFolder).EnumerateDirectories("*.*", SearchOption.AllDirectories);
                    foreach (var directory in subFolders)
                    {
                        var relativePath = projectFolder.MakeRelativePath(directory.FullName);
                        result.Add(new Tuple<string, string>(relativePath, string.Empty));
                    }

                    //clean up archive folder
                    recentArchiveFolder.DeleteDirectory(false);

                    completion.SetResult(result);
                }
                catch (Exception ex)
                {
                    _Log.Error(ex, "UndoArchive Folder failed");
                    completion.SetException(ex);
                }
            });
            return completion.Task;
        }

        public bool IsExistingFolder(Folder targetFolder, string folderName)
        {
            return Directory.Exists(Path.Combine(targetFolder.FullName, folderName));
        }

        /// <summary>
        /// Three cases: a rename that differs only in letter case goes through a temporary
        /// GUID-named sibling so each move is between two distinct names; an existing target
        /// receives the old folder's contents; otherwise the folder is moved when it exists. When
        /// neither folder exists nothing happens.
        /// </summary>
        public void RenameFolder(DocRef oldRef, DocRef newRef)
        {
            if (oldRef.FullName.ToLower() == newRef.FullName.ToLower())
            {
                var parentFolder = new DirectoryInfo(newRef.FullName).Parent.FullName;

                string tempFolder = Path.Combine(parentFolder, Guid.NewGuid().ToString());
                Directory.Move(oldRef.FullName, tempFolder);

                Directory.Move(tempFolder, newRef.FullName);
            }
            else if (Directory.Exists(newRef.FullName))
            {
                oldRef.FullName.MoveDirectoryContents(newRef.FullName);
            }
            else if (Directory.Exists(oldRef.FullName))
            {
                Directory.Move(oldRef.FullName, newRef.FullName);
            }
        }

        /// <summary>
        /// Attaches a file under the project by rebuilding its folder chain from the path relative
        /// to the project root, split on the separator with empty parts dropped; parts a and b give
        /// BuildFolder(project, a) then BuildFolder(a, b). BuildFolder always adds a new Folder, so
        /// the chain is never matched against folders the project already has. Files whose parent
        /// is not a Folder are ignored.
        /// </summary>
        public void AddFile(Project project, File file)
        {
            DocRef contentReference = file.Content;

            var folder = file.ParentFolder as Folder;
            if (folder != null)
            {
                var relativeFolder = project.ProjectFile.RootFolder.FullName.MakeRelativePath(folder.FullName);
                var folders = relativeFolder.Split(new string[] { FileExtensions.Separator }, StringSplitOptions.RemoveEmptyEntries).ToList();
                IFolder parentFolder = project;
                foreach (var folderName in folders)
                {
                    var newFolder = BuildFolder(parentFolder, folderName);
                    parentFolder = newFolder;
                }

                // Path.GetFileName keeps the extension, so the new File is named with the whole
                // last path segment.
                var fileNameWithoutExtension = Path.GetFileName(contentReference.FullName);
                new File(parentFolder, fileNameWithoutExtension, contentReference, true);
            }
        }

        /// <summary>
        /// Lists only the folder's top level, skipping names that start with a dot and dropping any
        /// file File.Create throws on. The result is ordered by full path length, shortest first;
        /// an absent folder gives an empty sequence.
        /// </summary>
        public IEnumerable<File> GetFiles(Folder folder)
        {
            var files = new List<File>();
            var folderInfo = new DirectoryInfo(folder.FullName);

            if (folderInfo.Exists)
            {
                var allFiles = folderInfo.EnumerateFilesSafe("*.*");

                foreach (FileInfo file in allFiles)
                {
                    try
                    {
                        if (!file.Name.StartsWith(".")) // ignore hidden files
                        {
                            var itemFile = File.Create(folder.FullName, file.Name.Replace(file.Extension, string.Empty),
                                file.Extension);
                            files.Add(itemFile);
                        }
                    }
                    catch (System.Exception)
                    {
                        // Ignore corrupted non-prototype files
                    }
                }
            }

            return files.OrderBy(x => x.FullName.Length);
        }

        /// <summary>
        /// Overwrites the target in UTF-8 with the shared writer settings; unlike Save it neither
        /// creates the directory nor clears export info, which is why Archive creates the directory
        /// first.
        /// </summary>
        public void SaveDataObject(string fileFullName, DataObject dataObject)
        {
            using (var writer = new StreamWriter(fileFullName, false, Encoding.UTF8))
                writer.Write(DataXmlWriter.SaveToString(dataObject, _writerSettings));
        }

        /// <summary>
        /// Sets the custom reader's root path when the shared settings hold a
        /// LocalRepositoryCustomReader, then reads the file with those settings; FileShare.Read
        /// lets other readers open the file at the same time.
        /// </summary>
        public DataObject LoadDataObject(string fullFileName, string projectRootPath)
        {
            LocalRepositoryCustomReader localRepositoryCustomReader = this._readerSettings.CustomReader as LocalRepositoryCustomReader;
            if (localRepositoryCustomReader != null)
            {
                localRepositoryCustomReader.RootPath = projectRootPath;
            }
            using (FileStream stream = new FileStream(fullFileName, FileMode.Open, FileAccess.Read, FileShare.Read))
                return DataXmlReader.Load<DataObject>(new StreamReader(stream, Encoding.UTF8), this._readerSettings);
        }

        /// <summary>
        /// Produces three kinds of reference. Folders and project files become the parent folder's
        /// path joined with the name, but only when the parent is a Folder. A file in a loose-file
        /// project joins GetAbsolutePath of its content or full name with its full name. Any other
        /// file is first registered with the auto-recover services and, inside a root folder, gets
        /// a path relative to that root plus the root itself; everything else falls back to the
        /// plain full name.
        /// </summary>
        public DocRef BuildReference(File file)
        {
            if (file.IsFolder || file.Extension.EndsWith(Project.FileExtension))
            {
                var parent = file.Parent as Folder;
                if (parent != null)
                {
                    var fullName = Path.Combine(parent.FullName, file.Name);
                    return new DocRef(fullName);
                }
            }
            else
            {
                var project = file.GetProject();

                if (project != null && project.IsForLooseFiles)
                {
                    return new DocRef(
                        Path.Combine(
                        (file.Content == null ? file.FullName : file.Content.ToString()).GetAbsolutePath(),
                        file.FullName));
                }

                // Side effect: every reference built for an ordinary project file updates that
                // file's auto-recover info, including calls made from LoadProject and refresh.
                this._autoRecoverServices.UpdateFileAutoRecoverInfo(file);

                var rootFolder = file.RootFolder;
                if (rootFolder != null)
                {
                    var projectRootPath = rootFolder.FullName;
                    var fileFullPath = file.FullName;

                    return new DocRef(
                        projectRootPath.MakeRelativePath(fileFullPath),
                        projectRootPath);
                }
            }

            return new DocRef(file.FullName);
        }

        /// <summary>
        /// Splits the reference's path into directory, bare name and extension for File.Create, so
        /// a path ending in Home.xyz gives name Home and extension .xyz.
        /// </summary>
        public File BuildFile(DocRef reference)
        {
            return File.Create(Path.GetDirectoryName(reference.FullName), Path.GetFileNameWithoutExtension(reference.FullName), Path.GetExtension(reference.FullName));
        }

        public Folder BuildFolder(string fullFolderName)
        {
            return this.BuildFolder(null, fullFolderName);
        }

        /// <summary>
        /// The folder joins its parent's Files before its reference is built, so BuildReference can
        /// read the parent's path.
        /// </summary>
        public Folder BuildFolder(IFolder parentFolder, string folderName)
        {
            var folder = new Folder() { Name = folderName };
            if (parentFolder != null)
            {
                parentFolder.Files.Add(folder);
            }

            folder.Content = this.BuildReference(folder);
            return folder;
        }

        public DataDocument GetOwnerDocument(DataObject obj)
        {
            return DocumentTransactionManager.GetOwnerDocument(obj);
        }

        /// <summary>
        /// Completes immediately without closing cached documents or touching any file.
        /// </summary>
        public void Shutdown(AsyncCallback callback)
        {
            callback.Ok();
        }

        public void Dispose()
        {
            this.Shutdown(result => { });
        }

        /// <summary>
        /// For a cached document returns the transaction manager's last modification time, or the
        /// document's LastModificationDate when that is DateTime.MinValue; for anything else the
        /// file's last write time, or DateTime.MinValue when the file is missing. The auto-recover
        /// services call this through the delegate set in the constructor.
        /// </summary>
        public DateTime GetLocalModificationTime(DocRef reference)
        {
            DataFileDocument dataFileDocument;
            if (this._openDocuments.TryGetValue(reference, out dataFileDocument))
            {
                var modificationTime = DocumentTransactionManager.GetLastModificationTime(dataFileDocument.RootObject);
                if (modificationTime == DateTime.MinValue)
                    return dataFileDocument.LastModificationDate;

                return modificationTime;
            }

            var info = new FileInfo(reference.FullName);
            if (!info.Exists)
                return DateTime.MinValue;

            return info.LastWriteTime;
        }

        /// <summary>
        /// Reports -1 for a missing file, otherwise its length in bytes.
        /// </summary>
        public long GetContentSize(DocRef reference)
        {
            var info = new FileInfo(reference.FullName);
            if (!info.Exists)
                return -1L;

            return info.Length;
        }

        /// <summary>
        /// Starts the upward search with an empty exclusion list; the private overload adds to it
        /// when it must skip a corrupted project file.
        /// </summary>
        public void LoadParentProject(DocRef reference, AsyncCallback<LoadResult> callback)
        {
            this.LoadParentProject(reference, callback, new List<string>());
        }

        /// <summary>
        /// Looks in root for project files, takes the one with the shortest path that is not
        /// excluded, and otherwise repeats in the parent folder, returning null at the top of the
        /// drive. Any enumeration error, such as a folder that cannot be read, ends the search with
        /// null instead of continuing upward.
        /// </summary>
        private string FindParentProject(string root, List<string> projectFilesToExclude = null)
        {
            string projectFile;
            try
            {
                var projectFiles = Directory.EnumerateFiles(root, "*" + Project.FileExtension).OrderBy(x => x.Length);
                projectFile = projectFiles.FirstOrDefault(x => projectFilesToExclude != null
                    && !projectFilesToExclude.Contains(x.FixFileInfo().FullName));
            }
            catch (Exception)
            {
                return null;
            }

            if (projectFile != null)
            {
                return projectFile;
            }

            var directory = new DirectoryInfo(root);
            if (directory.Parent == null)
            {
                return null;
            }

            return this.FindParentProject(directory.Parent.FullName, projectFilesToExclude);
        }

        /// <summary>
        /// Starts from the reference itself when it is a directory, otherwise from its containing
        /// folder, and loads the nearest project found with the project's directory as root path. A
        /// corrupted project file whose name starts with a dot is added to the exclusion list and
        /// the search restarts, settling on the next candidate; any other failure goes to the
        /// callback unchanged.
        /// </summary>
        private void LoadParentProject(DocRef reference, AsyncCallback<LoadResult> callback, List<string> projectFilesToExclude)
        {
            try
            {
                var folder = Directory.Exists(reference.FullName) ? reference.FullName : Path.GetDirectoryName(reference.FullName);
                string projectPath = this.FindParentProject(folder, projectFilesToExclude);

                if (!string.IsNullOrEmpty(projectPath))
                {
                    DocRef projectRef = new DocRef(projectPath);
                    var projectRootFolder = Path.GetDirectoryName(projectPath);

                    Load(projectRootFolder, projectRef, RepositoryOptions.Tracked, result =>
                    {
                        if (!result.Succeeded)
                        {
                            if (result.Is(ServiceError.ProjectFileIsCorrupted) && projectPath.FixFileInfo().Name.StartsWith("."))
                            {
                                projectFilesToExclude.Add(projectPath);
                                this.LoadParentProject(reference, callback, projectFilesToExclude);
                            }
                            else
                            {
                                callback.Invoke(result);
                            }
                        }
                        else
                        {
                            // On success a File describing the project file is built, marked as
                            // already saved and attached as the project's source.
                            File parentProjectFile = this.BuildFile(projectRef);
                            parentProjectFile.Content = projectRef;
                            parentProjectFile.IsNew = false;

                            File.SetSource(result.Data.DataObject, parentProjectFile);
                            callback.Invoke(result);
                        }
                    });
                }
                else
                {
                    callback.Error<LoadResult, ServiceError>(ServiceError.DocumentDoesNotExist);
                }
            }
            catch (Exception ex)
            {
                _Log.Error(ex, "Error loading parent project for reference {0}", reference);
                callback.Error(ex);
            }
        }

        /// <summary>
        /// Returns the cached root object when the file is open, which includes unsaved edits, and
        /// otherwise reads the file from disk with the shared reader settings.
        /// </summary>
        private DataObject GetDocumentContent(File originalFile)
        {
            DataFileDocument openDocument = null;
            _openDocuments.TryGetValue(originalFile.Content, out openDocument);

            DataObject documentContent = null;
            if (openDocument != null)
            {
                documentContent = openDocument.RootObject;
            }
            else
            {
                using (var stream = new FileStream(originalFile.FullName, FileMode.Open, FileAccess.Read, FileShare.Read))
                    documentContent = this.LoadFromStream(new StreamReader(stream, Encoding.UTF8));
            }

            return documentContent;
        }

        /// <summary>
        /// Builds the renamed file in the same parent and moves to it with isRename true. In a
        /// loose-file project the new name is GetAbsolutePath of the old full name, a separator and
        /// the new name; otherwise the new file keeps the old Content, IsNew and IsRecovered.
        /// </summary>
        public void RenameDocument(string updatedItemName, File originalFile, DataObject content, AsyncCallback<File> callback)
        {
            Project project = originalFile.ParentFolder as Project;
            File newFile;

            if (project != null && project.IsForLooseFiles)
            {
                newFile = new File(originalFile.ParentFolder, originalFile.FullName.GetAbsolutePath() + FileExtensions.Separator + updatedItemName, originalFile.Content, true);
            }
            else
            {
                newFile = new File(originalFile.ParentFolder, updatedItemName, originalFile.Content, originalFile.IsNew, originalFile.IsRecovered);
            }

            this.MoveInternal(originalFile, newFile, callback, true);
        }

        public void Move(File sourceFile, File targetFile, AsyncCallback<File> callback)
        {
            this.MoveInternal(sourceFile, targetFile, callback);
        }

        /// <summary>
        /// Backups are paused for the whole move and restarted in finally, including after the
        /// early returns. When the target reference differs, the move is refused if the target is
        /// open; otherwise the source backup is removed, the file moved on disk if it exists there,
        /// the content restamped and its cache entry rekeyed. When both references are equal but
        /// the paths differ, the source is detached and the file moved without touching the cache.
        /// Errors go to the callback.
        /// </summary>
        public void MoveInternal(File sourceFile, File targetFile, AsyncCallback<File> callback, bool isRename = false)
        {
            try
            {
                // WasOverwritten ends up true only for a move, never a rename, and only when the
                // source existed on disk.
                var isKeepStoryflow = !isRename;
                _autoRecoverServices.StopBackup();

                DataObject documentContent = GetDocumentContent(sourceFile);

                Project project = sourceFile.GetProject();
                DocRef targetReference = this.BuildReference(targetFile);
                DocRef sourceReference = sourceFile.Content;

                if (sourceReference != targetReference)
                {
                    if (_openDocuments.ContainsKey(targetReference))
                    {
                        callback.Error<File, ServiceError>(ServiceError.CannotOverwriteOpenDocument);
                        return;
                    }

                    var isReocvered = sourceFile.IsRecovered;
                    _autoRecoverServices.RemoveBackup(sourceReference);
                    var wasOverwritten = false;
                    if (FileSystem.FileExists(sourceFile.Content.FullName))
                    {
                        try
                        {
                            wasOverwritten = isKeepStoryflow;
                            var directory = new FileInfo(targetReference.FullName).Directory;
                            directory.FullName.TryCreateDirectory();

                            // Any file already at the target path is deleted first because
                            // File.Move throws when the destination exists.
                            if (FileSystem.FileExists(targetReference.FullName))
                            {
                                System.IO.File.Delete(targetReference.FullName);
                            }
                            System.IO.File.Move(sourceFile.Content.FullName, targetReference.FullName);
                        }
                        catch (System.Exception ex)
                        {
                            // A disk error stops the move before the target file, document id or
                            // cache change; only the source backup has already been removed.
                            callback.Error(ex);
                            return;
                        }
                    }

                    targetFile.IsNew = sourceFile.IsNew;
                    targetFile.IsDuplicate = sourceFile.IsDuplicate;
                    targetFile.IsRecovered = isReocvered;
                    targetFile.Content = targetReference;
                    targetFile.WasOverwritten = wasOverwritten;

                    DocRef.SetDocumentId(documentContent, targetReference);
                    this.RenameOpenDocument(sourceReference, targetReference);

                    File.SetSource(documentContent, targetFile);

                    // A target outside any project is re-homed into the source file's project: its
                    // parent's path relative to the project file's folder decides where, the
                    // separator alone meaning the project root, and a missing folder is created.
                    // The reference is rebuilt afterwards because it depends on the new parent.
                    if (targetFile.GetProject() == null && targetFile.ParentFolder != null)
                    {
                        string parentFolderFullName = ((Folder)targetFile.ParentFolder).FullName;
                        string relativeParentFolderPath = project.ProjectFile.FullPathNoName.MakeRelativePath(parentFolderFullName);

                        if (relativeParentFolderPath == FileExtensions.Separator)
                        {
                            targetFile.ParentFolder.Files.Remove(targetFile);
                            project.Files.Add(targetFile);
                        }
                        else
                        {
                            IFolder childFolder = project.GetFolder(relativeParentFolderPath);
                            if (childFolder != null)
                            {
                                targetFile.ParentFolder.Files.Remove(targetFile);
                                childFolder.Files.Add(targetFile);
                            }
                            else
                            {
                                targetFile.ParentFolder.Files.Remove(targetFile);
                                childFolder = project.CreateFolder(relativeParentFolderPath);
                                childFolder.Files.Add(targetFile);
                            }
                        }

                        targetFile.Content = null;
                        targetFile.Content = this.BuildReference(targetFile);
                    }


                    // The source leaves its parent only after the target is fully set up and bound
                    // to the content.
                    sourceFile.ParentFolder.Files.Remove(sourceFile);
                    callback.Ok(targetFile);
                }
                else
                {
                    if (sourceFile.FullName != targetFile.FullName)
                    {
                        sourceFile.ParentFolder.Files.Remove(sourceFile);
                        File.SetSource(documentContent, targetFile);

                        if (System.IO.File.Exists(sourceFile.Content.FullName))
                        {
                            System.IO.File.Move(sourceFile.Content.FullName, targetReference.FullName);
                        }
                    }

                    callback.Ok(targetFile);
                }
            }
            catch (Exception ex)
            {
                callback.Error(ex);
            }
            finally
            {
                _autoRecoverServices.StartBackup();
            }
        }

        /// <summary>
        /// Gives the folder the reference of a parentless folder built from its full name, then
        /// creates the directory; any error is swallowed.
        /// </summary>
        public void CreateNewFolder(Folder newFolder)
        {
            try
            {
                var createdFolder = this.BuildFolder(newFolder.FullName);
                newFolder.Content = createdFolder.Content;

                newFolder.FullName.TryCreateDirectory();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Does nothing for a reference that is not open; otherwise repoints the cached document,
        /// moves it to the new key and restamps its root object's document id.
        /// </summary>
        public void RenameOpenDocument(DocRef oldReference, DocRef newReference)
        {
            if (_openDocuments.ContainsKey(oldReference))
            {
                var docObject = _openDocuments[oldReference];
                docObject.File = newReference;

                _openDocuments.Remove(oldReference);
                _openDocuments.Add(newReference, docObject);

                DocRef.SetDocumentId(docObject.RootObject, newReference);
            }
        }



        /// <summary>
        /// Adds the project extension when missing, writes the project under the new name, moves
        /// its backup, rebinds the project to the new file and id, and only then deletes the old
        /// file. A failure before the delete is reported through the callback and leaves the old
        /// file in place; a failed delete is swallowed.
        /// </summary>
        public void RenameProject(string updatedProjectName, Project project, AsyncCallback<File> callback)
        {
            try
            {
                if (!updatedProjectName.EndsWith(Project.FileExtension))
                {
                    updatedProjectName += Project.FileExtension;
                }

                DocRef oldContentReference = project.ProjectFile.Content;
                File updatedProjectFile = new File(project.ProjectFile.ParentFolder, updatedProjectName);

                DocRef newProjectReference = this.BuildReference(updatedProjectFile);

                Save(newProjectReference, project);

                updatedProjectFile.IsNew = false;
                updatedProjectFile.Content = newProjectReference;

                // Update AutoRecover path and File
                _autoRecoverServices.RenameBackup(project.ProjectFile, updatedProjectName);

                File.SetSource(project, updatedProjectFile);
                DocRef.SetDocumentId(project, newProjectReference);

                Delete(oldContentReference);

                callback.Ok(updatedProjectFile);
            }
            catch (Exception exception)
            {
                callback.Error(exception);
            }
        }

        /// <summary>
        /// Rebuilds the project's tree from disk starting at the project file's root folder, then
        /// reports the screen, storyboard and counted-subfolder totals as three analytics events.
        /// </summary>
        public void LoadProject(Project project)
        {
            int totalScreens = 0;
            int totalStoryboards = 0;
            int totalfolders = 0;

            this.LoadProject(project, project.ProjectFile.RootFolder.FullName, false, ref totalScreens, ref totalStoryboards, ref totalfolders);

            AnalyticsTracker.Track(AnalyticsTracker.CShell, AnalyticsTracker.AOpenProject, "Screens", totalScreens);
            AnalyticsTracker.Track(AnalyticsTracker.CShell, AnalyticsTracker.AOpenProject, "Storyboards", totalStoryboards);
            AnalyticsTracker.Track(AnalyticsTracker.CShell, AnalyticsTracker.AOpenProject, "Subfolders", totalfolders);
        }

        /// <summary>
        /// Walks one folder: the path is the Folder's full name or, for the project, its project
        /// file's parent folder, and nothing happens when neither yields a path. Hidden and system
        /// files are skipped, image extensions become Image items, and a file counts as recovered
        /// when the auto-recover lookup returns a path other than its own. Subfolders holding a
        /// project file, auto-recover folders and archive folders are skipped.
        /// </summary>
        private void LoadProject(IFolder rootFolder, string projectRootFolder, bool isImagesFolder, ref int totalScreens, ref int totalStoryboards, ref int totalfolders)
        {
            var folder = rootFolder as Folder;
            var project = rootFolder as Project;

            var folderPath = folder != null ? folder.FullName : project != null ? project.ProjectFile.ParentFolder.ToString() : null;
            if (string.IsNullOrEmpty(folderPath))
            {
                return;
            }

            var searchPaterns = GetDocumentsSearchPattern(isImagesFolder);
            var folderInfo = new DirectoryInfo(folderPath);

            foreach (FileInfo file in folderInfo.EnumerateFilesSafe(searchPaterns))
            {
                if (!file.Attributes.HasFlag(FileAttributes.Hidden) &&
                    !file.Attributes.HasFlag(FileAttributes.System))
                {
                    var itemFile = File.IsValidImageExtension(file.Name)
                        ? (File)new Image(rootFolder, file.Name)
                        : new File(rootFolder, file.Name);

                    itemFile.Content = BuildReference(itemFile);
                    itemFile.IsRecovered = _autoRecoverServices.GetAutoRecoverFile(projectRootFolder,
                        file.FullName) != file.FullName;

                    if (itemFile.IsScreen)
                        totalScreens++;
                    if (itemFile.IsStoryboard)
                        totalStoryboards++;
                }
            }

            foreach (DirectoryInfo subfolder in folderInfo.EnumerateDirectoriesSafe())
            {
                try
                {
                    var phFile = subfolder.EnumerateFilesSafe("*" + Project.FileExtension);

                    var isPHFolder = phFile.Any();

                    // Only asset folders directly under the project count, because project is
                    // non-null only when rootFolder is the Project itself; such folders are walked
                    // with image patterns and left out of the folder total.
                    var isAssetFolder = Project.IsAssetFolder(subfolder.Name) && project != null;

                    // Do not load if is a project folder OR is auto-recover OR is archive
                    if (isPHFolder || subfolder.Name.Contains(".autoRecover") || Project.IsArchiveFolder(subfolder.Name))
                        continue;

                    var newSubfolder = this.BuildFolder(rootFolder, subfolder.Name);

                    if (!isAssetFolder)
                        totalfolders++;
                    this.LoadProject(newSubfolder, projectRootFolder, isAssetFolder, ref totalScreens, ref totalStoryboards, ref totalfolders);
                }
                catch (Exception e)
                {
                    // A failing subfolder is logged at debug level and skipped, so the rest of the
                    // tree still loads.
                    _Log.Debug(e, "Error processing folder {0}", subfolder);
                }
            }
        }

        /// <summary>
        /// Creates the target directory, clears export info on the content, and serializes to a
        /// string before opening the file; since the StreamWriter truncates the file on open, a
        /// serialization error leaves the previous file untouched.
        /// </summary>
        public void Save(DocRef reference, DataObject content)
        {
            var fullName = reference.FullName;
            string directoryName = Path.GetDirectoryName(fullName);
            directoryName.TryCreateDirectory();

            Infragistics.Prototypes.Model.Export.SetInfo(content, null);
            string text = DataXmlWriter.SaveToString(content, this._writerSettings);
            using (StreamWriter streamWriter = new StreamWriter(fullName, false, Encoding.UTF8))
            {
                streamWriter.Write(text);
            }
        }

        /// <summary>
        /// Callers may pass their own writer settings; otherwise the shared compact settings apply.
        /// </summary>
        public void SaveToStream(DataObject content, TextWriter stream, DataXmlWriterSettings customWriterSettings = null)
        {
            DataXmlWriter.Save(content, stream, customWriterSettings ?? this._writerSettings);
        }

        /// <summary>
        /// Reads with the shared reader settings, so the forced migration check and the custom
        /// reader apply here too.
        /// </summary>
        public DataObject LoadFromStream(StreamReader stream)
        {
            return DataXmlReader.Load<DataObject>(stream, this._readerSettings);
        }

        /// <summary>
        /// For a project, builds its source File from the containing folder and the name without
        /// extension, marks it new when it lies in the new-projects auto-recover folder, loads its
        /// tree, saves it straight back if it was flagged to save on load, and lets auto-recover
        /// restore new files. Then the content is cached unless the options ask for a detached,
        /// keep-current or uncached load, and the result is reported.
        /// </summary>
        private void OnContentDeserialized(DocRef reference, RepositoryOptions options,
                                           DataObject content, AsyncCallback<LoadResult> callback,
                                           string fullName)
        {
            var contentAsProject = content as Project;
            if (contentAsProject != null)
            {
                var parentFolder = Path.GetDirectoryName(fullName);
                var projectName = Path.GetFileNameWithoutExtension(fullName);

                var parentFolderFile = new File(BuildFolder(parentFolder), projectName);

                parentFolderFile.Content = BuildReference(parentFolderFile);
                parentFolderFile.IsNew = parentFolderFile.FullName.Contains(Infragistics.Prototypes.Services.Impl.AutoRecoverServices.NewProjectsAutoRecoverFolder);

                contentAsProject.IsNew = parentFolderFile.IsNew;

                File.SetSource(contentAsProject, parentFolderFile);
                this.LoadProject(contentAsProject);

                if (contentAsProject.GetSaveOnLoad())
                {
                    contentAsProject.SetSaveOnLoad(false);
                    this.Save(reference, contentAsProject);
                }

                _autoRecoverServices.RecoverNewFiles(contentAsProject);
            }

            // Add cannot hit an existing key here: this path runs only after Load's cache lookup
            // missed, or under NoCache, which skips the Add. With NoCache the wrapper is built but
            // neither stored nor given a transaction manager.
            if (!options.IsDetached && !options.IsKeepCurrent)
            {
                DataFileDocument dataDocument = new DataFileDocument(content, reference, options);

                if (!options.IsNoCache)
                {
                    AttachTransactionManager(dataDocument);
                    _openDocuments.Add(reference, dataDocument);
                }
            }

            DocRef.SetDocumentId(content, reference);
            callback.Ok(new LoadResult()
            {
                DataObject = content,
                IsNew = !FileSystem.FileExists(reference.FullName)
            });
        }

        /// <summary>
        /// New projects complete at once with an empty result. Otherwise the passes run on a
        /// background task: the conflict check first, and the add and delete passes only when it
        /// succeeds; exceptions are set on the returned task.
        /// </summary>
        public System.Threading.Tasks.Task<RefreshResult> RefreshProject(Project project)
        {
            var completion = new System.Threading.Tasks.TaskCompletionSource<RefreshResult>();
            var refreshResult = new RefreshResult();

            if (!project.IsNew)
            {
                System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                    try
                    {
                        refreshResult = this.RefreshProjectCheckOpenFilesConflicts(project);

                        if (refreshResult.Succeeded)
                        {
                            refreshResult.Merge(this.RefreshProjectAddNewFilesAndFolders(project));
                            // Do not delete items like files or folders until add is complete, to know in memory what files are marked as 'wasAddedInRefresh'.
                            refreshResult.Merge(this.RefreshProjectDeleteMissingFilesAndFolders(project));
                        }

                        completion.SetResult(refreshResult);
                    }
                    catch (Exception ex)
                    {
                        completion.SetException(ex);
                    }
                });
            }
            else
            {
                completion.SetResult(refreshResult);
            }

            return completion.Task;
        }

        /// <summary>
        /// Examines only open, non-folder files. A new file that now exists on disk is a conflict;
        /// other new files are skipped unless already conflicted; an existing file whose write time
        /// equals the cached LastModificationDate is unchanged; anything else is a conflict,
        /// flagged as deleted when the file is missing.
        /// </summary>
        private RefreshResult RefreshProjectCheckOpenFilesConflicts(Project project)
        {
            var refreshResult = new RefreshResult();

            var inMemoryFiles = project.GetAllFiles().Where(x => !x.IsFolder);

            foreach (var file in inMemoryFiles)
            {
                if (_openDocuments.ContainsKey(file.Content))
                {
                    DataFileDocument document = _openDocuments[file.Content];

                    if (file.IsNew && System.IO.File.Exists(file.Content.FullName))
                    {
                        refreshResult.AddConflictedDocument(file.Content, false);
                        continue;
                    }
                    if (file.IsNew && !file.IsConflicted)
                    {
                        continue;
                    }
                    if (System.IO.File.Exists(file.Content.FullName)
                        && new FileInfo(file.Content.FullName).LastWriteTime == document.LastModificationDate)
                    {
                        continue;
                    }
                    var fileDeleted = !System.IO.File.Exists(file.Content.FullName);
                    refreshResult.AddConflictedDocument(file.Content, fileDeleted);

                    // A deleted open file is marked new and conflicted, so on later refreshes it
                    // passes the new-file exit and is reported again until it is saved or closed.
                    if (fileDeleted)
                    {
                        file.IsNew = true;
                        file.IsConflicted = true;
                    }
                }
            }

            return refreshResult;
        }

        /// <summary>
        /// Walks disk and memory together: known files get their current write time in UTC, unknown
        /// visible files become new items flagged WasAddedInRefresh and reported, and unknown
        /// subfolders become new flagged folders; every subfolder is then walked recursively.
        /// Project folders, auto-recover folders, archive folders and asset folders directly under
        /// the project are skipped, and files are matched to memory by name only.
        /// </summary>
        private RefreshResult RefreshProjectAddNewFilesAndFolders(IFolder inMemoryCurrentFolder)
        {
            var refreshResult = new RefreshResult();

            var inMemoryFolder = inMemoryCurrentFolder as Folder;
            var inMemoryProject = inMemoryCurrentFolder as Project;

            var currentFolderPath = inMemoryFolder != null ? inMemoryFolder.FullName :
                inMemoryProject != null ? inMemoryProject.ProjectFile.ParentFolder.ToString() : null;

            if (string.IsNullOrEmpty(currentFolderPath))
            {
                return refreshResult;
            }

            var searchPaterns = GetDocumentsSearchPattern(false);
            var currentDirectory = new DirectoryInfo(currentFolderPath);

            foreach (var file in currentDirectory.EnumerateFilesSafe(searchPaterns))
            {
                var inMemoryFile = inMemoryCurrentFolder.Files.FirstOrDefault(x => x.Name == file.Name);
                var isInMemory = inMemoryFile != null;

                if (isInMemory)
                {
                    inMemoryFile.LastWriteTimeAfterRefresh = file.LastWriteTime.ToUniversalTime();
                }
                else if (!file.Attributes.HasFlag(FileAttributes.Hidden) &&
                    !file.Attributes.HasFlag(FileAttributes.System) && !isInMemory)
                {
                    var newFile = File.IsValidImageExtension(file.Name) ? (File)new Image(inMemoryCurrentFolder, file.Name) : new File(inMemoryCurrentFolder, file.Name);
                    newFile.Content = this.BuildReference(newFile);
                    newFile.IsRecovered = false;
                    newFile.WasAddedInRefresh = true;
                    refreshResult.AddRefreshedDocuments(newFile.Content, false, true, false);
                }
            }

            foreach (var subfolder in currentDirectory.EnumerateDirectoriesSafe())
            {
                try
                {
                    var phFile = subfolder.EnumerateFilesSafe("*" + Project.FileExtension);

                    var isPHFolder = phFile.Any();
                    var isArchiveFolder = Project.IsArchiveFolder(subfolder.Name);
                    var isAutoRecoverFolder = subfolder.Name.Contains(".autoRecover");
                    var isAssetFolder = Project.IsAssetFolder(subfolder.Name) && inMemoryProject != null;

                    // Do not load if is a project folder OR is auto-recover OR is archive OR is an asset folder
                    if (isPHFolder || isAutoRecoverFolder || isArchiveFolder || isAssetFolder)
                        continue;

                    var inMemoryFolderItem = inMemoryCurrentFolder.GetFolder(subfolder.Name);
                    
                    if (inMemoryFolderItem == null)
                    {
                        inMemoryFolderItem = this.BuildFolder(inMemoryCurrentFolder, subfolder.Name);
                        
                        inMemoryFolderItem.WasAddedInRefresh = true;
                    }
                   
                    refreshResult.Merge(this.RefreshProjectAddNewFilesAndFolders(inMemoryFolderItem));
                    
                }
                catch (Exception e)
                {
                    _Log.Debug(e, "Error processing folder {0}", subfolder);
                }
            }

            return refreshResult;
        }

        /// <summary>
        /// Removes closed, non-recovered files missing on disk, reporting each, and then folders
        /// whose directory is missing. The file test reads as (closed and new) or not new, so only
        /// open new files are passed over; open saved files enter but are kept, leaving them to the
        /// conflict check.
        /// </summary>
        private RefreshResult RefreshProjectDeleteMissingFilesAndFolders(Project project)
        {
            var refreshResult = new RefreshResult();
            var inMemoryFiles = project.GetFiles().Where(x => !x.IsFolder).ToList();

            foreach (var file in inMemoryFiles)
            {
                var isClosed = !_openDocuments.ContainsKey(file.Content);
                var isNew = file.IsNew;

                if (isClosed && (isNew != false) || !isNew)
                {
                    if (file.IsRecovered)
                    {
                        continue;
                    }

                    if (isClosed && !System.IO.File.Exists(file.FullName))
                    {
                        refreshResult.AddRefreshedDocuments(file.Content, true);
                        project.RemoveFile(file);
                    }
                }
            }

            var inMemoryFolders = project.GetAllFolders().ToList();

            foreach (var folder in inMemoryFolders)
            {
                // A folder that is not empty and holds only new files is kept even when its
                // directory is missing; the emptiness test matters because All returns true for an
                // empty sequence, so empty folders still reach the directory check.
                var isEmpty = folder.GetAllFiles().Count() == 0;
                var hasNewFilesOnly = folder.GetAllFiles().All(x => x.IsNew);

                if (!isEmpty && hasNewFilesOnly)
                {
                    continue;
                }

                if (!Directory.Exists(folder.FullName))
                {
                    project.RemoveFolder(folder);
                }
            }

            return refreshResult;
        }

        /// <summary>
        /// For each move returns the project file already at the target's content path, or else the
        /// target itself when a file exists at its path on disk; targets with neither add nothing.
        /// </summary>
        public List<File> GetExistingTargetFiles(Project project, IEnumerable<MovePair> moveSet)
        {
            var result = new List<File>();

            var projectFiles = project.GetAllFiles();

            foreach (var pair in moveSet)
            {
                var projectFile = projectFiles.FirstOrDefault(x => x.FullName == pair.TargetFile.Content.FullName);

                if (projectFile != null)
                {
                    result.Add(projectFile);
                }
                else if (FileSystem.FileExists(pair.TargetFile.FullName))
                {
                    result.Add(pair.TargetFile);
                }
            }

            return result;
        }
    }
}
