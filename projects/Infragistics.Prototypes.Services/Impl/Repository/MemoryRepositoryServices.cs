using System.Threading.Tasks;

namespace Infragistics.Prototypes.Services.Impl.Repository
{
    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Clone;
    using Infragistics.Models.Data.Transactions;
    using Infragistics.Prototypes.Activation;
    using Infragistics.Prototypes.Model;
    using Infragistics.Prototypes.Model.Files;
    using Infragistics.Prototypes.Model.Views;
    using Infragistics.Models.Data.Serialization;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Linq;
    using File = Infragistics.Prototypes.Model.Files.File;
    using AsyncCallback = Infragistics.Prototypes.Services.AsyncCallback;
    using Infragistics.Prototypes.Extensions;

    #region  MemoryRepositoryServices   

    /// <summary>
    /// A transient implementation of all the data retrieval and persistence services for the Impl
    /// xPlat review prototype.
    /// </summary>
    /// <remarks>
    ///   This service ALWAYS stores the documents as clones of the original data objet
    /// </remarks>
    public sealed class MemoryRepositoryServices : IRepositoryServices
    {
        #region Private Fields

        /// <summary>
        /// Saved copies keyed by reference. Create and Save store clones, AddFile stores the given
        /// content. Delete and Archive remove entries here only.
        /// </summary>
        private readonly Dictionary<DocRef, DataObject> _fileDataObjectMapping;
        /// <summary>
        /// Open documents keyed by reference. Each wraps a live root under an autocommit
        /// transaction manager. A reference can be open without a saved copy and the reverse.
        /// </summary>
        private readonly Dictionary<DocRef, DataMemoryDocument> _openDocuments;
        private readonly UserRoot _userRoot;

        #endregion // Private Fields

        #region Constructor

        /// <summary>
        /// Constructs an instance of <see cref="MemoryRepositoryServices"/>
        /// </summary>
        public MemoryRepositoryServices( IAutoRecoverServices autoRecoverServices)
        {
            _fileDataObjectMapping = new Dictionary<DocRef, DataObject>();
            _openDocuments = new Dictionary<DocRef, DataMemoryDocument>();
            _userRoot = CreateNewUserRoot();
            // The user root gets its own transaction manager so that owner lookups and
            // modification tracking work for it like for documents.
            AttachTransactionManager( new DataDocument<UserRoot>( _userRoot ) );
            AutoRecoverServices = autoRecoverServices;
        }

        #endregion //Constructor

        #region Implementation of IRepositoryServices

        #region AutoRecoverServices

        /// <summary>
        /// The services for auto recovery and life-time management of open documents
        /// </summary>
        public IAutoRecoverServices AutoRecoverServices { get; private set; }

        #endregion //AutoRecoverServices

        #region GetUserRoot

        /// <summary>
        /// Gets the user root given a user root ID.
        /// </summary>
        /// <param name="userRootId"></param>
        /// <param name="callback"></param>
        public void GetUserRoot(string userRootId, AsyncCallback<UserRoot> callback)
        {
            callback.Ok( _userRoot );
        }

        #endregion // GetUserRoot

        #region SaveUserRoot

        /// <summary>
        /// Saves the current user root, if it has been modified.
        /// </summary>
        /// <param name="description">The change description that describes why this user root is being saved.</param>
        public void SaveUserRoot(string description = null)
        {
            // Do nothing.
        }

        #endregion // SaveUserRoot

        #region BuildReference
        
        /// <summary>
        /// Builds the reference of the specified file.
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        public DocRef BuildReference(File file)
        {
            // A reference already stored on the file is reused, so the file keeps its reference
            // after Save or a rename. Otherwise one is built from the relative path and the root
            // folder's full name, which is null when there is no root folder.
            return file.Content == null
                       ? new DocRef(file.RelativePath, file.RootFolder != null ? file.RootFolder.FullName : null)
                       : file.Content;
        }

        #endregion //BuildReference

        #region BuildFile

        /// <summary>
        /// Not supported by the memory repository; always returns null.
        /// </summary>
        /// <param name="reference"></param>
        /// <returns></returns>
        public File BuildFile(DocRef reference)
        {
            return null;
        }

        #endregion //BuildFile

        #region GetOwnerDocument

        /// <summary>
        /// Gets the owner document instance for the specified data object, if one exists.
        /// </summary>
        /// <param name="obj">The data object from which the owner document should be retrieved.</param>
        /// <returns>The owner document that contains the speified data object or null if one could not be found.</returns>
        public DataDocument GetOwnerDocument(DataObject obj)
        {
            return DocumentTransactionManager.GetOwnerDocument( obj );
        }

        #endregion // GetOwnerDocument

        #region Shutdown

        /// <summary>
        /// Shuts down the services by flushing any pending saves and releasing any resources.
        /// Exceptions are marshaled to the <see cref="Exception"/> object of the resulting callback.
        /// </summary>
        /// <param name="callback">
        ///   The resulting callback. If an exception occurs it is marshaled to the <see cref="Exception"/>.
        /// </param>
        public void Shutdown(AsyncCallback callback)
        {
            callback.Ok();
        }

        #endregion Shutdown

        #region Dispose

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or
        /// resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            // Do nothing.
        }

        #endregion Dispose

        #region GetLocalModificationTime

        /// <summary>
        /// Gets the local modification time for an open document.
        /// </summary>
        /// <param name="reference"></param>
        public DateTime GetLocalModificationTime( DocRef reference )
        {
            DataMemoryDocument document;
            if ( _openDocuments.TryGetValue( reference, out document ) )
            {
                var modDt = DocumentTransactionManager.GetLastModificationTime( document.RootObject );
                // MinValue means no change has been recorded yet, so the creation date is reported
                // instead.
                return modDt == DateTime.MinValue ? document.CreationDate : modDt;
            }

            // MinValue for documents that aren't open, rather than an exception.
            return DateTime.MinValue;
        }

        #endregion //GetLocalModificationTime

        #region GetContentSize
        
        /// <summary>
        /// Gets the size of the serialized content of an open document, or -1 if it is not opened.
        /// </summary>
        /// <param name="reference"></param>
        /// <returns></returns>
        public long GetContentSize(DocRef reference)
        {
            DataMemoryDocument document;
            if ( _openDocuments.TryGetValue( reference, out document ) )
            {
                // The size is the character count of the XML string, not bytes, and it is
                // recomputed on every call.
                return document.ToXml().Length;
            }

            return -1;
        }
        #endregion //GetContentSize

        #region Load Methods

        /// <summary>
        /// Asynchronously loads the model from a  given file. 
        /// The Load result is marshaled to the <see cref="AsyncResult"/> object of the resulting callback.
        /// </summary>
        /// <param name="file">The file reference.</param>
        /// <param name="options">The file loading options.</param>
        /// <param name="callback">
        ///   The requested model is marshaled to the <see cref="AsyncResult"/> object of the resulting 
        ///   <see cref="AsyncCallback"/>.</param>
        public void Load(File file, RepositoryOptions options, AsyncCallback<LoadResult> callback)
        {
            this.Load(this.BuildReference(file), options, 
                result =>
                    {
                        if (result.Succeeded)
                        {
                            // The source file is attached only on success. Failures pass through
                            // unchanged.
                            File.SetSource(result.Data.DataObject, file);
                            }

                        callback.Invoke(result);
                    });
            }

        /// <summary>
        /// Asynchronously loads the model from a file reference.
        /// </summary>
        /// <param name="reference">The file reference.</param>
        /// <param name="options">The file loading options.</param>
        /// <param name="callback">
        ///   The requested model is marshaled to the <see cref="AsyncResult"/> object of the resulting 
        ///   <see cref="AsyncCallback"/>.</param>
        public void Load(DocRef reference, RepositoryOptions options, AsyncCallback<LoadResult> callback)
        {
            DataObject referencedDocument;
            // Only references with a saved copy can be loaded. A document that is open but has no
            // saved copy reports DocumentDoesNotExist.
            if ( !_fileDataObjectMapping.TryGetValue( reference, out referencedDocument ) )
            {
                callback.Error( ServiceError.DocumentDoesNotExist );
                return;
            }

                DataMemoryDocument document;
                // An attached load reuses the open document, so repeated loads return the same
                // root. The first load clones the saved copy, so edits don't reach that copy until
                // Save.
                if ( !options.IsDetached )
                {
                    if ( !_openDocuments.TryGetValue( reference, out document ) )
                    {
                        document = new DataMemoryDocument( referencedDocument.Clone( ) );
                AttachTransactionManager( document );
                        _openDocuments.Add( reference, document );
                    }
                }
                else
                {
                    // A detached load builds a new, unregistered document. It clones the open
                    // document when there is one, so unsaved edits carry over. Otherwise it clones
                    // the saved copy.
                    DataObject clone;
                    if ( _openDocuments.TryGetValue( reference, out document ) )
                    {
                        clone = document.RootObject.Clone( );
                    }
                    else
                    {
                clone = referencedDocument.Clone( );
                    }

            document = new DataMemoryDocument( clone );
                    AttachTransactionManager( document );
                }

                // The reference is stamped on the root so that Save and RenameDocument can recover
                // it with GetDocumentId.
                DocRef.SetDocumentId( document.RootObject, reference );
            callback.Ok( new LoadResult
                {
                    DataObject = document.RootObject,
                    IsNew = true
                } );
            }

        #endregion // Load Methods

        #region LoadFromStream

        /// <summary>
        /// Loads content from a stream.
        /// </summary>
        /// <param name="stream"></param>
        public DataObject LoadFromStream(StreamReader stream)
        {
            return DataXmlReader.Load<DataObject>( stream);
        }

        #endregion //LoadFromStream
        
        #region SaveToStream

        /// <summary>
        /// Writes the content to a stream.
        /// </summary>
        /// <param name="content"></param>
        /// <param name="stream"></param>
        /// <param name="customWriterSettings"></param>
        public void SaveToStream(DataObject content, TextWriter stream, DataXmlWriterSettings customWriterSettings = null)
        {
            DataXmlWriter.Save( content, stream, customWriterSettings ?? new DataXmlWriterSettings( true, DataXmlFormat.ModelsXml ));
        }
        
        #endregion //SaveToStream

        #region Save

        /// <summary>
        ///   Does nothing in the memory repository.
        /// </summary>
        /// <param name="reference"></param>
        /// <param name="data"></param>
        public void Save(DocRef reference, DataObject data)
        {
            // do nothing
            }

        public void Save(File file, DataObject content, bool overwrite, AsyncCallback callback)
        {
            var originalReference = DocRef.GetDocumentId( content );
            var newReference = BuildReference(file);
            var project = content as Project;

            // Projects skip the open check and the mapping update. Only the source link and the
            // file's fields change for them.
            if ( project == null && !_openDocuments.ContainsKey( originalReference ) )
                    {
                callback.Error(ServiceError.DocumentIsNotOpened);
                return;
            }

            // Saving under a different reference that is already open would replace that open
            // document, so it is refused.
            if ( originalReference != newReference && _openDocuments.ContainsKey( newReference ) )
            {
                callback.Error( ServiceError.CannotOverwriteOpenDocument );
                return;
            }

            if ( project == null )
            {
                // A non-project save moves both entries from the original reference to the new
                // one. Save-as therefore drops the old saved copy rather than keeping both.
                _openDocuments.Remove( originalReference );
                // The owner document is resolved through the transaction manager, so content must
                // be the root of a document attached by this class.
                _openDocuments[ newReference ] = GetOwnerDocument( content ) as DataMemoryDocument;

                _fileDataObjectMapping.Remove(originalReference);
                // The saved copy is a fresh clone, so later edits to content don't reach it until
                // the next Save.
                _fileDataObjectMapping[newReference] = content.Clone();

                // Re-stamping makes newReference the original reference for later saves and
                // renames.
                DocRef.SetDocumentId( content, newReference );
            }

            File.SetSource( content, file );
            // Caching the reference on the file makes BuildReference return newReference for this
            // file from now on.
            file.Content = newReference;
            file.IsNew = false;
            callback.Ok();
        }
        #endregion // Save

        #region Close

        /// <summary>
        /// Closes the content of the specified reference.
        /// </summary>
        /// <param name="reference"></param>
        /// <param name="disposeDocument">Specify true if document needs to be disposed. false if it is to be recovered later.</param>
        public void Close(DocRef reference , bool disposeDocument = true)
        {
            // This only forgets the open document; the saved copy stays. disposeDocument has no
            // effect. An unknown reference is a no-op.
            this._openDocuments.Remove(reference);
        }

        #endregion // Close

        #region Delete

        /// <summary>
        /// Deletes the file at the given <see cref="DocRef"/>.
        /// </summary>
        /// <param name="reference"></param>
        public void Delete(DocRef reference)
        {
            // Only the saved copy goes. A document open under the same reference stays open.
            this._fileDataObjectMapping.Remove(reference);
        }

        #endregion // Delete
        
        #region Create

        /// <summary>
        /// Synchronously creates a data object at the specified file entry using the given document. If there's an
        /// error creating the file, it throws.
        /// </summary>
        /// <param name="file">The file that will be associated with this new document.</param>
        /// <param name="options">The options with which the document should be created.</param>
        /// <param name="content">The data that will serve as a content of the new file.</param>
        public DocRef Create(File file, RepositoryOptions options, DataObject content )
        {
            File.SetSource( content, file );
            var docRef = BuildReference( file );
            // The synchronous overload returns only after the asynchronous one has finished,
            // because that one completes inline. A null callback is accepted there.
            this.Create( file, options, content, null );
            return docRef;
        }

        /// <summary>
        /// Asynchronously creates a data object at the specified file entry using the given document.
        /// The creation call results is marshaled to the callback's <see cref="AsyncResult"/> object.
        /// </summary>
        /// <param name="file">The file that will be associated with this new document.</param>
        /// <param name="options">The options with which the document should be created.</param>
        /// <param name="content">The data that will serve as a content of the new file.</param>
        /// <param name="callback">The callback that will be invoked once the request is completed, if any.</param>
        public void Create(File file, RepositoryOptions options, DataObject content, AsyncCallback<DocRef> callback)
        {
            File.SetSource( content, file );
            var docRef = BuildReference( file );

            // The clone is taken before the document ID is stamped below. Load stamps the ID on
            // every root it returns.
            var copyToSave = content.Clone();
            
            file.IsNew = true; // just indicates that the file is not yet in source control.
            // The indexer silently replaces an existing saved copy under the same reference.
            _fileDataObjectMapping[docRef] = copyToSave;

            File.SetSource( content, file );
            DocRef.SetDocumentId( content, docRef );
                
            if ( !options.IsDetached )
            {
                // The caller's content itself becomes the open document, not a copy of it.
                var document = new DataMemoryDocument( content );
                AttachTransactionManager( document );
                // Add throws ArgumentException if this reference is already open.
                _openDocuments.Add( docRef, document );
            }

            if (callback != null)
            callback.Ok(docRef);
        }
        #endregion //Create

        #region AddFile
        
        /// <summary>
        /// Adds a <see cref="DataObject"/> to a repository given a file.  
        /// This method will not re-add a file that's already been added, which 
        /// could happen if we are reloading.
        /// </summary>
        /// <param name="file"></param>
        /// <param name="content"></param>
        public void AddFile( File file, DataObject content )
        {
            // The built reference is cached on the file so later calls reuse it.
            if ( file.Content == null )
            {
                file.Content = this.BuildReference( file );
            }

            // The first add for a reference wins. Later adds with the same reference are ignored,
            // content included.
            if ( !this._fileDataObjectMapping.ContainsKey( file.Content ) )
            {
                // This document exists only to enumerate objects for uuid generation. It is
                // neither opened nor given a transaction manager.
                var doc = new DataMemoryDocument( content );

                // generate uuids
                foreach ( var obj in doc.GetObjects( ) )
                {
                    DataId.GenerateUuid( obj );
                }

                // The content itself is stored, not a clone, so later changes to the caller's
                // object show in the saved copy.
                this._fileDataObjectMapping.Add( file.Content, content );
            }
        }

        #endregion //AddFile

        #region MarkAsModified
        
        /// <summary>
        /// Marks the specified reference as modified.  Safe to invoke without opening contents, will check if opened.
        /// </summary>
        /// <param name="reference">The reference.</param>
        public void MarkAsModified( DocRef reference )
        {
            DataMemoryDocument document;
            if ( !this._openDocuments.TryGetValue( reference, out document ) )
            {
                // This only validates. Changes are already tracked by the autocommit manager, so
                // an unopened reference is the only outcome that does anything.
                throw DataContract.RaiseArgumentException( "reference", "Document '{0}' is not opened", reference );
            }                          
        }

        #endregion //MarkAsModified

        #region Flush

        /// <summary>
        /// Flushes all the unsaved data e.g. user settings, general application data, 
        /// user journal and puts it in the permanent storage. Normally delegated
        /// to the <see cref="IAutoRecoverServices.Flush"/> which can flush the journal first.
        /// </summary>
        public void Flush( bool forced = false )
        {
        }

        #endregion // Flush

        #region LoadParentProject
        
        /// <summary>
        /// Loads the saved project nearest above the reference: the one whose folder holds the
        /// reference (a file or a folder) and lies deepest. Without one, DocumentDoesNotExist.
        /// </summary>
        /// <param name="reference"></param>
        /// <param name="callback"></param>
        public void LoadParentProject(DocRef reference, AsyncCallback<LoadResult> callback)
        {
            var projectRef = (from pair in _fileDataObjectMapping
                              where pair.Value is Project
                              let folder = pair.Key.FullName.Substring(0, pair.Key.FullName.LastIndexOfAny(new[] { '\\', '/' }) + 1)
                              where (reference.FullName + FileExtensions.Separator).StartsWith(folder, StringComparison.OrdinalIgnoreCase)
                              orderby folder.Length descending
                              select pair.Key).FirstOrDefault();
            if (projectRef == null)
            {
                callback.Error<LoadResult, ServiceError>(ServiceError.DocumentDoesNotExist);
                return;
            }

            // As the local repository, the loaded project gets a saved file for its reference.
            Load(new File { Name = Path.GetFileName(projectRef.FullName), Content = projectRef }, RepositoryOptions.Tracked, callback);
        }
        #endregion //LoadParentProject
                
        
        #region RenameDocument

        /// <summary>
        /// Renames an item
        /// </summary>
        /// <param name="updatedItemName"></param>
        /// <param name="originalFile"></param>
        /// <param name="content"></param>
        /// <param name="callback"></param>
        public void RenameDocument( string updatedItemName, File originalFile, DataObject content, AsyncCallback<File> callback)
        {
            // create file path with updated name
            var project = originalFile.ParentFolder as Project;

            File updatedItemFile = null;
            // For loose-file projects the new name is appended to the absolute path of the
            // original's full name with the extension separator. Otherwise the name alone is used
            // under the same parent.
            if ( project != null && project.IsForLooseFiles )
            {
                updatedItemFile = new File( originalFile.ParentFolder, originalFile.FullName.GetAbsolutePath() + FileExtensions.Separator + updatedItemName );
            }
            else
            {
                updatedItemFile = new File( originalFile.ParentFolder, updatedItemName );
                    }

            // get doc ref based off the file
            var updatedReference = this.BuildReference( updatedItemFile );

            var originalReference = DocRef.GetDocumentId( content );

            // if the document is opened and the renamed doc maps to an open doc, we can't support that
            if ( originalReference != updatedReference && this._openDocuments.ContainsKey( updatedReference ) )
            {
                // The new file is taken out of the parent's file list before the error is
                // reported.
                updatedItemFile.ParentFolder.Files.Remove( updatedItemFile );

                callback.Error( ServiceError.CannotOverwriteOpenDocument );
                return;
            }
            
            try
            {
                // delete the old document
                if ( !originalFile.IsNew )
                {
                    try
                    {
                        // Only a file that has been saved has a saved copy to delete.
                        this.Delete( originalFile.Content );
                        // mark the item as not new because save will always prompt the user to update
                        updatedItemFile.IsNew = false;
                        originalFile.IsNew = false;    
                    }
                    catch( Exception ex )
                    {
                        callback.Error( ex );
                    }                    
                }

                updatedItemFile.Content = updatedReference;

                // update the document ID
                DocRef.SetDocumentId( content, updatedReference );

                // update reference in open documents
                var document = this._openDocuments[ originalReference ];
                // Remove comes before Add so that renaming to an identical reference doesn't
                // throw. The indexer on the line above throws KeyNotFoundException when the
                // document isn't open under its original reference; the outer catch reports that
                // through the callback.
                this._openDocuments.Remove( originalReference );
                this._openDocuments.Add( updatedReference, document );

                File.SetSource( content, updatedItemFile );

                // The original file leaves its parent only after the open entry has moved.
                originalFile.ParentFolder.Files.Remove( originalFile );

                callback.Ok(updatedItemFile);
            }
            catch ( Exception ex )
            {
                callback.Error(ex);
            }
        }

        #endregion //RenameDocument

        #region RenameProject

        /// <summary>
        /// Renames the specified <see cref="Project"/>.
        /// </summary>
        /// <param name="updatedProjectName"></param>
        /// <param name="originalProject"></param>
        /// <param name="callback"></param>
        public void RenameProject(string updatedProjectName, Project originalProject, AsyncCallback<File> callback)
        {
            // Nothing is renamed; the original project file is returned.
            callback.Ok(originalProject.ProjectFile);
        }

        #endregion //RenameProject

        #region Archive

        /// <summary>
        /// Archives the specified file's content.
        /// </summary>
        /// <param name="file"></param>
        public Task Archive(File file)
        {
            // Archiving only drops the saved copy. Nothing is kept, and UndoArchive returns an
            // empty result.
            this._fileDataObjectMapping.Remove(file.Content);
            return TaskEx.CompletedTask();
        }
        #endregion //Archive

        #region UndoArchive

        /// <summary>
        /// Reverses move from archive folder, fileName used for element rename case.
        /// </summary>
        public Task<UndoArchiveResult> UndoArchive(Project project, string relativeFolder, string fileName)
        {
            return TaskEx.CompletedTask( new UndoArchiveResult() );
        }

        #endregion //UndoArchive

        #region AddFile

        /// <summary>
        /// Adds file to project
        /// </summary>
        /// <param name="project">Project to add the file to</param>
        /// <param name="file">File to add</param>
        public void AddFile( Project project, File file )
        {
        }

        #endregion //AddFile
        #region GetFiles

        /// <summary>
        /// Retrieves the list of files in the folder
        /// </summary>
        /// <param name="rootFolder">The folder</param>
        /// <returns>an empty list</returns>
        public IEnumerable<File> GetFiles( Folder rootFolder )
        {
            return new List<File>();
        }
        #endregion //GetFiles

        #region Data objects and folders

        public void SaveDataObject(string fileFullName, DataObject dataObject)
        {
            _fileDataObjectMapping[new DocRef(fileFullName)] = dataObject;
        }

        public DataObject LoadDataObject(string fullFileName, string projectRootPath)
        {
            DataObject dataObject;
            return _fileDataObjectMapping.TryGetValue(new DocRef(fullFileName, projectRootPath), out dataObject) ? dataObject : null;
        }

        /// <summary>
        /// Moves the saved copy and the open document, if any, to the new reference.
        /// </summary>
        public void RenameOpenDocument(DocRef oldRef, DocRef newRef)
        {
            DataObject dataObject;
            if (_fileDataObjectMapping.TryGetValue(oldRef, out dataObject))
            {
                _fileDataObjectMapping.Remove(oldRef);
                _fileDataObjectMapping[newRef] = dataObject;
            }
            DataMemoryDocument document;
            if (_openDocuments.TryGetValue(oldRef, out document))
            {
                _openDocuments.Remove(oldRef);
                _openDocuments[newRef] = document;
            }
        }

        public void Move(File originalFile, File updatedItemFile, AsyncCallback<File> callback)
        {
            RenameOpenDocument(BuildReference(originalFile), BuildReference(updatedItemFile));
            callback.Ok(updatedItemFile);
        }

        /// <summary>
        /// Folders live only in the file tree of the project; nothing is stored for them.
        /// </summary>
        public void CreateNewFolder(Folder newFolder)
        {
        }

        public Folder BuildFolder(string folderName)
        {
            return BuildFolder(null, folderName);
        }

        public Folder BuildFolder(IFolder parentFolder, string folderName)
        {
            var folder = new Folder { Name = folderName };
            if (parentFolder != null)
            {
                parentFolder.Files.Add(folder);
            }
            folder.Content = BuildReference(folder);
            return folder;
        }

        public Task ArchiveFolder(Folder originalFolder)
        {
            foreach (var file in originalFolder.GetAllFiles())
            {
                _fileDataObjectMapping.Remove(BuildReference(file));
            }
            return TaskEx.CompletedTask();
        }

        public Task<IEnumerable<Tuple<string, string>>> UndoArchiveFolder(Project project, string relativeFolder)
        {
            return TaskEx.CompletedTask<IEnumerable<Tuple<string, string>>>(new Tuple<string, string>[0]);
        }

        public bool IsExistingFolder(Folder targetFolder, string folderName)
        {
            return targetFolder.Files.OfType<Folder>().Any(f => string.Equals(f.Name, folderName, StringComparison.OrdinalIgnoreCase));
        }

        public void RenameFolder(DocRef oldRef, DocRef newRef)
        {
        }

        public void PrepareForArchive(Project project)
        {
        }

        public Task<RefreshResult> RefreshProject(Project project)
        {
            return TaskEx.CompletedTask(new RefreshResult());
        }

        /// <summary>
        /// The targets of the move that already hold a saved copy.
        /// </summary>
        public List<File> GetExistingTargetFiles(Project project, IEnumerable<MovePair> moveSet)
        {
            return moveSet.Select(pair => pair.TargetFile).Where(file => _fileDataObjectMapping.ContainsKey(BuildReference(file))).ToList();
        }

        #endregion //Data objects and folders

        #region Utility

        #region CreateNewUserRoot
        
        /// <summary>
        /// Creates a new user root.
        /// </summary>
        /// <returns></returns>
        private static UserRoot CreateNewUserRoot()
        {
            return new UserRoot
                {
                    Profile = new Profile()
                };
        }

        #endregion //CreateNewUserRoot
        
        #region AttachTransactionManager
        
        /// <summary>
        /// Attachea an autocommit transaction manager to the provided document.
        /// </summary>
        /// <param name="document">The document to attach the manager to.</param>
        private static void AttachTransactionManager(DataDocument document)
        {
            // Autocommit records edits without callers opening transactions, which is what
            // supplies the modification times read above.
            new DocumentTransactionManager {Autocommit = true}
                        .Manage(document);
        }
        #endregion

        #endregion //Utility

        #endregion //Implementation of IRepositoryServices

            }
            #endregion // MemoryRepositoryServices

    #region DataMemoryDocument

    /// <summary>
    /// Wrapper class for the DataObject in a given document. Adds a creation date, for tracking purposes.
    /// </summary>
    class DataMemoryDocument : DataDocument
    {
        /// <summary>
        /// Constructs a new instance of DataMemoryDocument with the given root object.
        /// </summary>
        /// <param name="rootObject">The root object for this document.</param>
        /// <exception cref="ArgumentNullException">
        ///   rootObject is a null reference.
        /// </exception>
        public DataMemoryDocument( DataObject rootObject)
            : base( rootObject )
        {
            // UTC. GetLocalModificationTime returns this until a change is recorded.
            this.CreationDate = DateTime.UtcNow;
        }

        /// <summary>
        /// Creation date for the document
        /// </summary>
        public DateTime CreationDate { get; set; }
    }

    #endregion // DataMemoryDocument
}
