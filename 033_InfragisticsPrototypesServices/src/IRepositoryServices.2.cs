namespace Infragistics.Prototypes.Services
{
    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Serialization;
    using Infragistics.Prototypes.Extensions.Events;
    using Infragistics.Prototypes.Model;
    using Infragistics.Prototypes.Model.Files;
    using Model.Views;

    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;

    /// <summary>
    /// The repository contains all facilities for loading,  caching and maintaining references to documents (deserialized
    /// as Model Objects in their own right). Get references to documents, getting the content from a document, getting a 
    /// specific object within a particular document, or performing mutations on the document context (transactions).
    /// </summary>
    public interface IRepositoryServices : IDisposable
    {
        /// <summary>
        /// Gets a value indicating whether this instance is transaction in progress.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is transaction in progress; otherwise, <c>false</c>.
        /// </value>
        /// <remarks>
        /// The repository is responsible for establishing the context (strict, all or nothing) mode
        /// for all transactional work performed on the in-memory representations of the 
        /// respective document contexts involved in the transaction. This currently consists of all document
        /// contexts that have been previously, and continue to be, referenced or opened by the
        /// shell. refer to the InventorySolution/Implementation/SolutionDescription.pdf for more information about
        /// document contexts and transactional isolation of document context mutations.
        /// </remarks>
        bool IsTransactionInProgress { get; }

        /// <summary>
        /// Gets the auto recover services.
        /// </summary>
        /// <value>The auto recover services.</value>
        IAutoRecoverServices AutoRecoverServices { get; }

        /// <summary>
        /// Gets the user root.
        /// </summary>
        /// <param name="userRootId">The user root id.</param>
        /// <param name="callback">The callback.</param>
        void GetUserRoot(string userRootId, AsyncCallback<UserRoot> callback);

        /// <summary>
        /// Registers the specified file using the options and data object provided, overwriting the file if
        /// it exists
        /// </summary>
        /// <param name="file">The file.</param>
        /// <param name="options">The options.</param>
        /// <param name="content">The content.</param>
        /// <returns>
        /// reference to the new document context in the repository
        /// </returns>
        DocRef Create(File file, RepositoryOptions options, DataObject content);

        /// <summary>
        /// Registers the specified file using the options and data object provided, overwriting the file if
        /// it exists
        /// </summary>
        /// <param name="file">The file.</param>
        /// <param name="options">The options.</param>
        /// <param name="content">The content.</param>
        /// <param name="callback">The callback.</param>
        void Create(File file, RepositoryOptions options, DataObject content, AsyncCallback<DocRef> callback);
        
        /// <summary>
        /// Loads the specified file using the repository options provided. Reusing any document context that already
        /// exists for this particular file. Any changes made to this document context will be backed by the data object
        /// returned by this method, and not written to disk, unless the document is saved.
        /// </summary>
        /// <param name="file">The file.</param>
        /// <param name="options">The options (Variant, read-only, synchronous, sequential).</param>
        /// <param name="callback">The callback signifies asynchronous behavior.</param>
        void Load(File file, RepositoryOptions options, AsyncCallback<LoadResult> callback);
        
        /// <summary>
        /// Loads the specified file using the repository options provided. Reusing any document context that already
        /// exists for this particular file. Any changes made to this document context will be backed by the data object
        /// returned by this method, and not written to disk, unless the document is saved.
        /// </summary>
        /// <param name="reference">The reference to the document context.</param>
        /// <param name="options">The options (Variant, read-only, synchronous, sequential).</param>
        /// <param name="callback">The callback signifies asynchronous behavior.</param>
        void Load(DocRef reference, RepositoryOptions options, AsyncCallback<LoadResult> callback);

        /// <summary>
        /// Saves the data object provided to the document context denoted by the reference provided.
        /// </summary>
        /// <param name="reference">The reference to the document context.</param>
        /// <param name="data">The data object to be stored as the root of the document context.</param>
        void Save(DocRef reference, DataObject data);

        /// <summary>
        /// Saves the content data object to the file provided, overwriting the current copy of the file (if any),
        /// if the overwrite flag is not set to false.
        /// </summary>
        /// <param name="file">The file.</param>
        /// <param name="content">The content.</param>
        /// <param name="overwrite">if set to <c>true</c> [overwrite].</param>
        void Save(File file, DataObject content, bool overwrite, AsyncCallback callback);

        /// <summary>
        /// Saves the data object provided to the given stream writer object and then returns
        /// the writer.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <param name="writer">The stream writer.</param>
        void SaveToStream(DataObject data, StreamWriter writer, DataXmlWriterSettings customWriterSettings = null);

        /// <summary>
        /// Deletes the document denoted by the reference provided.
        /// </summary>
        /// <param name="reference">The reference.</param>
        /// <remarks>
        /// If the document exists on disk, it is renamed with a delete prefix and appended with a time stamp. 
        /// The reference provided is invalidated
        /// </remarks>
        void Delete(DocRef reference);

        /// <summary>
        /// Closes the document denoted by the specified document reference and marks all OpenItems that were linked
        /// to this document as closed.
        /// </summary>
        /// <param name="reference">The reference.</param>
        /// <param name="disposeDocument"></param>
        void Close(DocRef reference, bool disposeDocument = true);

        /// <summary>
        /// Marks as modified.
        /// </summary>
        /// <param name="reference">The reference.</param>
        void MarkAsModified(DocRef reference);

        /// <summary>
        /// Gets the owner document that the specific element belongs to (scanning up to the document level root)
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <returns></returns>
        DataDocument GetOwnerDocument(DataObject obj);

        /// <summary>
        /// Builds the reference for the file provided by calling the nearest preference module in the chain
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        DocRef BuildReference(File file);

        /// <summary>
        /// Builds the file given the doc reference 
        /// </summary>
        /// <param name="reference"></param>
        /// <returns></returns>
        File BuildFile(DocRef reference);

        /// <summary>
        /// Shutdown the repository and close all documents in progress (flush changes)
        /// </summary>
        /// <param name="callback">The callback.</param>
        void Shutdown(AsyncCallback callback);

        /// <summary>
        /// Gets the local modification time that the doc reference provided was last modified.
        /// </summary>
        /// <param name="reference">The reference.</param>
        /// <returns></returns>
        DateTime GetLocalModificationTime(DocRef reference);

        /// <summary>
        /// Writes all the dirty documents in the repository layer to disk
        /// </summary>
        void Flush(bool forced = false);

        /// <summary>
        /// Gets the content size of the repo reference provided.
        /// </summary>
        /// <param name="reference">The reference.</param>
        /// <returns></returns>
        long GetContentSize(DocRef reference);

        /// <summary>
        /// Loads the parent project of the data object located at the document reference provided
        /// </summary>
        /// <param name="reference">The reference.</param>
        /// <param name="callback"></param>
        void LoadParentProject(DocRef reference, AsyncCallback<LoadResult> callback);

        /// <summary>
        /// Renames the document with the new file name provided.  Required all references within this document 
        /// be renamed as well.
        /// </summary>
        /// <param name="updatedItemName">Name of the updated item.</param>
        /// <param name="originalFile">The original file.</param>
        /// <param name="content">The content.</param>
        /// <param name="callback">The callback.</param>
        void RenameDocument(string updatedItemName, File originalFile, DataObject content, AsyncCallback<File> callback);

        /// <summary>
        /// Renames the project with the new file name provided.
        /// </summary>
        /// <param name="updatedProjectName">Name of the updated project.</param>
        /// <param name="originalProject">The project.</param>
        /// <param name="callback">The callback.</param>
        void RenameProject(string updatedProjectName, Project originalProject, AsyncCallback<File> callback);
        
        /// <summary>
        /// Deletes the specified file.
        /// </summary>
        /// <param name="file">The file.</param>
        void Delete(File file);
        /// <summary>
        /// Restores a previously deleted file within projectFolder. The folder is passed because
        /// the deleted copy is located relative to the project, and Delete on a DocRef renames an
        /// existing file with a delete prefix and a time stamp.
        /// </summary>
        void UndoDelete(Folder projectFolder, File file);
        

        /// <summary>
        /// Adds the specified file to the project.
        /// </summary>
        /// <param name="project">The project.</param>
        /// <param name="file">The file.</param>
        void AddFile(Model.Project project, File file);

        /// <summary>
        /// Gets the file for the root folder provided.
        /// </summary>
        /// <param name="rootFolder">The root folder.</param>
        /// <returns></returns>
        IEnumerable<File> GetFiles(Folder rootFolder);

        /// <summary>
        /// Saves the data object to the through the custom data xml serializer and provided writer.
        /// </summary>
        /// <param name="fullName">Full name of the file.</param>
        /// <param name="dataObject">The data object.</param>
        void SaveDataObject(FileInfo fullName, DataObject dataObject);

        /// <summary>
        /// Loads the file into from the given file info provided.
        /// </summary>
        /// <param name="fileInfo">The file info.</param>
        /// <returns></returns>
        DataObject LoadDataObject(FileInfo fileInfo, string projectRootPath);

        /// <summary>
        /// Renames the open document in the repository.
        /// </summary>
        /// <param name="oldRef">The old reference.</param>
        /// <param name="newRef">The new reference.</param>
        void RenameOpenDocument(DocRef oldRef, DocRef newRef);
    }

    /// <summary>
    /// Enumerate the typical bit fields responsible for Indigo Studio's repository services's
    /// behavior when loading a particular document for a particular view or task.
    /// </summary>
    /// <remarks>
    /// Loading a file with an in-memory options yields a document with an unknown reference.
    /// 
    /// </remarks>
    [Flags]
    public enum RepositoryOptions
    {
        /// <summary>
        /// No options specified
        /// </summary>
        None = 0,

        /// <summary>
        /// Load a file and create an unsaved document object from it
        /// </summary>
        /// <remarks>
        /// Unsaved documents are not currently being used
        /// </remarks>
        LoadUnsaved = 1,

        /// <summary>
        /// The caller only needs to read this document
        /// </summary>
        ReadOnly = 2,

        /// <summary>
        /// Sequential operations should be used on the document
        /// </summary>
        Sequential = 4,

        /// <summary>
        /// The caller wants a special view of the document (non-original instance, useful for animations).
        /// </summary>
        Variant = 8,

        /// <summary>
        /// The caller wants this document to be saved in the location pointed to when this instance was created/loaded
        /// </summary>
        SaveInPlace = 16
    }
}
