using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Models.Injection;
using Infragistics.Prototypes.Model;
using System.IO;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Primitives;
using File = Infragistics.Prototypes.Model.Files.File;


namespace Infragistics.Prototypes.Services
{
    /// <summary>
    /// Implements IDisposable, so whoever creates an instance is responsible for disposing it.
    /// </summary>
    public interface IRepositoryServices : IDisposable
    {
        /// <summary>
        /// Gets the services used to access the auto recover cache
        /// </summary>
        IAutoRecoverServices AutoRecoverServices { get; }

        /// <summary>
        /// Retrieves the content of the specified user root file. 
        /// If no file name is provided the operation will fail
        /// </summary>
        void GetUserRoot(String userRootId, AsyncCallback<UserRoot> callback);

        /// <summary>
        /// Saves the user root content in the user profile
        /// </summary>
        void SaveUserRoot(string description = null);

        /// <summary>
        /// Saves the content to the repository creating a new file. If required, also creates the 
        /// folders with a default name.
        /// </summary>
        DocRef Create(File file, RepositoryOptions options, DataObject content);

        /// <summary>
        /// Saves the content to the repository creating a new file. If required, also creates the 
        /// folders with a default name.
        /// </summary>
        void Create(File file, RepositoryOptions options, DataObject content, AsyncCallback<DocRef> callback);

        /// <summary>
        /// Loads the specified file from disk. If not found, creates a new file 
        /// with the specified path and name and returns an empty model. If the path doesn't exist, it gets created.
        /// </summary>
        void Load(File file, RepositoryOptions options, AsyncCallback<LoadResult> callback);

        /// <summary>
        /// Loads the specified file from the path indicated in the reference
        /// </summary>
        void Load(DocRef reference, RepositoryOptions options, AsyncCallback<LoadResult> callback);
 
        /// <summary>
        /// Saves the specified object and its children in the specified location, while keeping
        /// the same unique ID.
        /// </summary>       
        void Save(DocRef reference, DataObject data);

        /// <summary>
        /// Saves the specified object and its children in the specified location
        /// </summary>     
        void Save(File file, DataObject content, bool overwrite, AsyncCallback callback);

        /// <summary>
        /// Saves the specified document to the specified stream
        /// </summary>
        void SaveToStream(DataObject data, TextWriter writer, DataXmlWriterSettings customWriterSettings = null);

        /// <summary>
        /// Loads a data object from the given stream
        /// </summary>
        DataObject LoadFromStream(StreamReader stream);
    
        /// <summary>
        /// Deletes the file at the specified location on the disk
        /// </summary>
        void Delete(DocRef reference);

        /// <summary>
        /// Closes the specified reference
        /// </summary>
        void Close(DocRef reference, bool disposeDocument = true);

        /// <summary>
        /// Gets the document that owns the specified object
        /// </summary>
        DataDocument GetOwnerDocument(DataObject obj);

        /// <summary>
        /// Builds a file ref from the specified file
        /// </summary>
        DocRef BuildReference(File file);

        /// <summary>
        /// Builds rough file object from a docref
        /// </summary>
        File BuildFile(DocRef reference);

        /// <summary>
        /// Shuts down the back-end
        /// </summary>
        void Shutdown(AsyncCallback callback);

        /// <summary>
        /// Local modification time of the referenced document. IEnvironmentServices exposes the
        /// same value for both files and references.
        /// </summary>
        DateTime GetLocalModificationTime(DocRef reference);

        /// <summary>
        /// Size of the stored content for the reference, returned as a long.
        /// </summary>
        long GetContentSize(DocRef reference);

        /// <summary>
        /// Loads the project that the referenced document belongs to.
        /// </summary>
        void LoadParentProject(DocRef reference, AsyncCallback<LoadResult> callback);

        /// <summary>
        /// Rename and move report the resulting File through the callback, because it differs from
        /// the original file passed in.
        /// </summary>
        void RenameDocument(string updatedItemName, File originalFile, DataObject content, AsyncCallback<File> callback);

        void RenameProject(string updatedProjectName, Project originalProject, AsyncCallback<File> callback);

        void AddFile(Project project, File file);

        IEnumerable<File> GetFiles(Folder rootFolder);

        void SaveDataObject(string fileFullName, DataObject dataObject);

        DataObject LoadDataObject(string fullFileName, string projectRootPath);

        /// <summary>
        /// Switches an open document from oldRef to newRef.
        /// </summary>
        void RenameOpenDocument(DocRef oldRef, DocRef newRef);

        void Move(File originalFile, File updatedItemFile, AsyncCallback<File> callback);

        /// <summary>
        /// Takes an already built Folder, of the kind the BuildFolder overloads below produce.
        /// </summary>
        void CreateNewFolder(Folder newFolder);

        Folder BuildFolder(string folderName);

        Folder BuildFolder(IFolder parentFolder, string folderName);

        /// <summary>
        /// Each archive call has an undo counterpart that is keyed by project and relative folder.
        /// </summary>
        Task Archive(File file);

        /// <summary>
        /// Restores a single file, identified by relative folder and file name.
        /// </summary>
        Task<UndoArchiveResult> UndoArchive(Project project, string relativeFolder, string fileName);

        Task ArchiveFolder(Folder originalFolder);

        /// <summary>
        /// Returns string pairs in the same shape that IFileUndoServices keeps.
        /// </summary>
        Task<IEnumerable<Tuple<string, string>>> UndoArchiveFolder(Project project, string relativeFolder);

        /// <summary>
        /// Checks whether a folder named folderName exists inside targetFolder.
        /// </summary>
        bool IsExistingFolder(Folder targetFolder, string folderName);

        void RenameFolder(DocRef oldRef, DocRef newRef);

        void PrepareForArchive(Project project);

        /// <summary>
        /// The result type is the one that ShowRefreshConflicts takes.
        /// </summary>
        Task<RefreshResult> RefreshProject(Project project);

        /// <summary>
        /// Lists target files that already exist for a move set, as taken by
        /// ShowMoveErrorFilesAlreadyExistsInTargetFolderDialog.
        /// </summary>
        List<File> GetExistingTargetFiles(Project project, IEnumerable<MovePair> moveSet);

    }
}
