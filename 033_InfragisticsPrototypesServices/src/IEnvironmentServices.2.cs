namespace Infragistics.Prototypes.Services
{
    using Model;
    using Model.Files;
    using System;
    using System.Collections.Generic;
    using Model.Ide;
    using Infragistics.Prototypes.Extensions.Events;
    using Infragistics.Models.Data;

    /// <summary>
    /// Provides all required services for managing the user's session as well as environment state and configuration
    /// </summary>
    /// <remarks>
    /// These services consolidate several concurrent environment infrastructure concerns, such as:
    /// - managing persistence of projects and individual documents,
    /// - abstracting the physical file system as a repository of documents,
    /// - providing enough information for the shell services and view services to function appropriately,
    /// - managing relationships between documents and helping to maintain those contracts despite refactoring
    /// </remarks>
    public interface IEnvironmentServices
    {
        /// <summary>
        /// Gets the repository services.
        /// </summary>
        /// <value>The repository services.</value>
        IRepositoryServices RepositoryServices { get; }

        /// <summary>
        /// Gets the workspace for the active project and its consituent 
        /// </summary>
        /// <value>The active project.</value>
        Workspace Workspace { get; }

        /// <summary>
        /// Gets the active project.
        /// </summary>
        /// <value>The active project.</value>
        Project ActiveProject { get; }

        /// <summary>
        /// Gets the open projects.
        /// </summary>
        /// <value>The open projects.</value>
        IEnumerable<Project> OpenProjects { get; }

        /// <summary>
        /// Gets the action manager.
        /// </summary>
        /// <value>The action manager.</value>
        [Obsolete("Make sure to appropriately dispose")]
        UIActionManager ActionManager { get; }

        /// <summary>
        /// The model of the active document.
        /// </summary>
        OpenItem ActiveDocument { get; }

        /// <summary>
        /// Gets the UncommitedItems which are OpenItems that need they save reference updated.
        /// </summary>
        /// <value>The uncommited items.</value>
        IEnumerable<OpenItem> UncommitedItems { get; }

        /// <summary>
        /// Gets the platform specific set of open documents
        /// </summary>
        /// <value>The open document items.</value>
        IEnumerable<OpenItem> OpenDocuments { get; }

        /// <summary>
        /// Gets the event aggregator.
        /// </summary>
        /// <value>The event aggregator.</value>
        IEventAggregator EventAggregator { get; }

        /// <summary>
        /// Gets the user root.
        /// </summary>
        /// <value>The user root.</value>
        UserRoot UserRoot { get; }

        /// <summary>
        /// Gets the profile.
        /// </summary>
        /// <value>The profile.</value>
        Profile Profile { get; }

        /// <summary>
        /// Gets a value indicating whether this <see cref="IEnvironmentServices"/> has unsaved changes.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if it has unsaved changes; otherwise, <c>false</c>.
        /// </value>
        bool HasUnsavedChanges { get; }

        /// <summary>
        /// Gets a value indicating whether this <see cref="IEnvironmentServices" /> has shell shortcuts.
        /// </summary>
        /// <value>
        ///   <c>true</c> if it has shell shortcuts; otherwise, <c>false</c>.
        /// </value>
        bool HasShellShortcuts { get; }

        /// <summary>
        /// Gets or sets a value indicating whether [environment is unstable].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [environment is unstable]; otherwise, <c>false</c>.
        /// </value>
        bool IsEnvironmentUnstable { get; set; }

        /// <summary>
        /// Gets the image services.
        /// </summary>
        /// <value>The image services.</value>
        IImageServices ImageServices { get; }

        /// <summary>
        /// Gets a value indicating whether the recovered documents notification is currently showing.
        /// </summary>
        bool IsDocumentsRecoveredNotificationShowing { get; }

        /// <summary>
        /// Gets the content file that belongs to the data object provided
        /// </summary>
        /// <param name="dataObject"></param>
        /// <returns></returns>
        File GetContentFile(DataObject dataObject);

        /// <summary>
        /// Opens the user root.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="callback">The callback.</param>
        void OpenUserRoot(string id, AsyncCallback<UserRoot> callback);

        /// <summary>
        /// Gets the name of the file for a new document.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="documentType">Type of the document.</param>
        /// <returns></returns>
        string GetNewFileName(IFolder parent, DocumentType documentType);

        /// <summary>
        /// Creates the new document in a particular directory using the options provided.
        /// </summary>
        /// <param name="parent">The directory in which the document should be created.</param>
        /// <param name="documentType">Type of the document first.</param>
        /// <param name="options">The options.</param>
        /// <param name="baseName">Name of the base.</param>
        /// <param name="documentOptions">Extra options passed to the default document.</param>
        /// <returns></returns>
        File CreateNewDocument(IFolder parent, DocumentType documentType, RepositoryOptions options, String baseName = null, CreateDocumentOptions documentOptions = null, bool save = false);

        /// <summary>
        /// Creates the new document with the given base name, in the root folder of the project in the shell's current
        /// active context
        /// </summary>
        /// <param name="documentType">Type of the document first.</param>
        /// <param name="baseName">Name of the base.</param>
        /// <param name="documentOptions">Extra options passed to default contents.</param>
        /// <returns>
        /// A reference to the newly created document
        /// </returns>
        File CreateNewDocument(DocumentType documentType, String baseName = null, CreateDocumentOptions documentOptions = null);

        /// <summary>
        /// Creates the new project in the folder specified from the project name provided
        /// </summary>
        /// <param name="folder">The folder.</param>
        /// <param name="projectName">Name of the project.</param>
        /// <param name="callback">The <see style="cref" cref="System.Action{T}"/> which is invoked with a reference
        /// to a new project instance which has not been opened by the shell</param>
        void CreateNewProject(Folder folder, String projectName, AsyncCallback<Project> callback);

        /// <summary>
        /// Creates a ref to the project id that is scoped within the user root (opened in memory)
        /// </summary>
        /// <param name="projectFile">The project file.</param>
        /// <param name="callback">The callback.</param>
        void OpenProject(File projectFile, AsyncCallback<Project> callback, bool isLoose = false);

        /// <summary>
        /// Opens the file provided using specific options (possibly creatign a new DataObject)
        /// </summary>
        /// <param name="file">The file.</param>
        /// <param name="options">The options.</param>
        /// <param name="callback">The callback.</param>
        void Open(File file, RepositoryOptions options, AsyncCallback<DataObject> callback);

        /// <summary>
        /// Opens the and add to the ActiveDocument queue 
        /// </summary>
        /// <param name="file">The file.</param>
        /// <param name="callback">The callback.</param>
        /// <param name="parameter"></param>
        /// <param name="setAsActive">Activates the tab if true, otherwise adds it to the inactive stack</param>
        /// <param name="setAsModified"></param>
        void OpenAndActivate(File file, AsyncCallback<DataObject> callback, object parameter = null, bool setAsActive = true, bool setAsModified = false);

        /// <summary>
        /// Activates the specified file and add it to the ActiveDocument queue.
        /// </summary>
        /// <param name="file">The file.</param>
        /// <returns>Returns true if the document was opened, or if it was already on the queue and was subsequently
        /// successfully instructed to activate. Returns false otherwise</returns>
        bool Activate(File file, object parameter = null);

        /// <summary>
        /// Deactivates the document provided, if it is currently in the list of active documents/tabs.
        /// </summary>
        /// <param name="openItem">The open item.</param>
        /// <returns>
        /// True if the document was removed from the list of active documents
        /// False otherwise
        /// </returns>
        bool Deactivate(OpenItem openItem);

        /// <summary>
        /// Saves the specified reference in place
        /// </summary>
        /// <param name="reference">The reference.</param>
        /// <param name="data">The data.</param>
        void SaveReference(DocRef reference, DataObject data);

        /// <summary>
        /// Saves the current document using either context provided or the default context.
        /// </summary>
        /// <param name="callback">Callback invoked when the current document has finished saving</param>
        void SaveCurrent(AsyncCallback<SaveResult> callback);

        /// <summary>
        /// Saves every document of the given project that is marked as modified, reporting the
        /// combined outcome through the callback. The project itself is the scope, so open items
        /// belonging to other projects are left untouched even when they are also modified.
        /// </summary>
        void SaveModifiedFilesInProject(Project project, AsyncCallback<SaveResult> callback);

        /// <summary>
        /// Save as a specific document, using the provided OpenItem, prompting the user
        /// to save the document to a file when there is no file associated with the
        /// provided OpenItem
        /// </summary>
        /// <param name="item"></param>
        /// <param name="callback"></param>
        void SaveAs(OpenItem item, AsyncCallback<SaveResult> callback);

        /// <summary>
        /// Save on a specific document, using the provided item, prompting the user
        /// for a file path for untitled documents
        /// </summary>
        /// <param name="item"></param>
        /// <param name="callback"></param>
        void Save(OpenItem item, AsyncCallback<SaveResult> callback);

        /// <summary>
        /// Saves the current file, prompting the user with a file dialog if the current file is
        /// associated with the root project user root (indicating that it has never been saved to the
        /// file system.
        /// </summary>
        /// <param name="callback">The callback.</param>
        void SaveCurrentAs(AsyncCallback<SaveResult> callback);
        /// <summary>
        /// Overload of SaveCurrentAs that takes the target file directly instead of prompting the
        /// user for one. The current document is written to updatedItemFile, and the outcome
        /// arrives through the callback as a SaveResult.
        /// </summary>
        void SaveCurrentAs(File updatedItemFile, AsyncCallback<SaveResult> callback);

        /// <summary>
        /// Saves all 
        /// </summary>
        /// <param name="callback"></param>
        void SaveAllProjects(AsyncCallback<SaveResult> callback);

        /// <summary>
        /// Saves the specified project, prompting for a save as fileif argument.project file name.file == null
        /// </summary>
        /// <param name="project">The project.</param>
        /// <param name="updatedProjectFile">The updated project file.</param>
        /// <param name="callback">The callback.</param>
        void SaveProject(Project project, AsyncCallback<SaveResult> callback);
        /// <summary>
        /// Overload of SaveProject that writes the project to updatedProjectFile rather than to its
        /// existing project file. The single-argument form prompts for a location when the project
        /// has no file, and this overload is the one that receives the chosen target.
        /// </summary>
        void SaveProject(Project project, File updatedProjectFile, AsyncCallback<SaveResult> callback);

        /// <summary>
        /// Marks the file as modified
        /// </summary>
        /// <param name="file"></param>
        void MarkAsModified(File file);

        /// <summary>
        /// Determines whether the specified file is modified.
        /// </summary>
        /// <param name="file">The file.</param>
        /// <returns></returns>
        bool IsModified(File file);

        /// <summary>
        /// Query to determine whether the specified file is currently open
        /// </summary>
        /// <param name="file">The file.</param>
        /// <returns></returns>
        bool IsOpen(File file);

        /// <summary>
        /// Renames the specified open item.
        /// </summary>
        /// <param name="openItem">The open item.</param>
        /// <param name="updatedItemName">Updated name of the item.</param>
        /// <param name="callback">The callback.</param>
        /// <param name="activeDocument">if set to <c>true</c> [active document].</param>
        void Rename(OpenItem openItem, string updatedItemName, AsyncCallback<RenameResult> callback, bool activeDocument = true);

        /// <summary>
        /// Renames the specified file.
        /// </summary>
        /// <param name="file">The file.</param>
        /// <param name="dataObject">The data object.</param>
        /// <param name="updatedItemName">Updated name of the item.</param>
        /// <param name="callback">The callback.</param>
        void Rename(File file, DataObject dataObject, string updatedItemName, AsyncCallback<RenameResult> callback);

        /// <summary>
        /// Closes all projects
        /// </summary>
        /// 
        void CloseEnvironment(AsyncCallback<SaveResult> callback);

        /// <summary>
        /// Closes every open project and reports through a SaveResult, since closing may involve
        /// saving modified documents first. Unlike CloseEnvironment it names only the projects, so
        /// callers wanting the whole session shut down should use CloseEnvironment instead.
        /// </summary>
        void CloseAllProjects(AsyncCallback<SaveResult> callback);

        /// <summary>
        /// Renames the project.
        /// </summary>
        /// <param name="project">The project.</param>
        /// <param name="updatedProjectName">Name of the updated project.</param>
        /// <param name="callback">The callback.</param>
        void RenameProject(Project project, string updatedProjectName, AsyncCallback callback);

        /// <summary>
        /// Deletes the specified file and, when appropriate, renames the file with a prefix indicating
        /// the file is deleted rather than working copies.
        /// </summary>
        /// <param name="file">The file.</param>
        /// <param name="callback">The callback.</param>
        void Delete(File file, AsyncCallback callback);

        /// <summary>
        /// Reverses a prior Delete of the given file, with completion signalled through the
        /// callback. Delete may rename the file with a deleted prefix rather than removing it, and
        /// this is the call that brings such a file back.
        /// </summary>
        void UndoDelete(File file, AsyncCallback callback);

        /// <summary>
        /// Closes the specific item in the shell services.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="callback">The callback.</param>
        void Close(OpenItem item, AsyncCallback<SaveResult> callback);

        /// <summary>
        /// Closes the given open items of one project, reporting a SaveResult because unsaved items
        /// may need saving before they close. The project is passed alongside the items so
        /// unsaved-item handling can be scoped to that project.
        /// </summary>
        void CloseItems(Project project, IEnumerable<OpenItem> items, AsyncCallback<SaveResult> callback);

        /// <summary>
        /// Closes each project in the sequence and reports a single SaveResult through the
        /// callback. An empty sequence gives the implementation nothing to close.
        /// </summary>
        void CloseProjects(IEnumerable<Project> projects, AsyncCallback<SaveResult> callback);

        /// <summary>
        /// Closes a single project and its open items, reporting a SaveResult because modified
        /// documents may be saved or discarded first.
        /// </summary>
        void CloseProject(Project project, AsyncCallback<SaveResult> callback);

        /// <summary>
        /// Duplicates the specified file.
        /// </summary>
        /// <param name="file">The file.</param>
        /// <param name="options">The options.</param>
        /// <param name="duplicateName">Name of the duplicate.</param>
        /// <returns></returns>
        File Duplicate(File file, RepositoryOptions options, string duplicateName = "");

        /// <summary>
        /// Gets the file extension relative to the file type provided
        /// </summary>
        /// <param name="documentType">Type of the document.</param>
        /// <returns></returns>
        FileExtension GetFileExtension(DocumentType documentType);

        /// <summary>
        /// Gets the local modification time.
        /// </summary>
        /// <param name="file">The file.</param>
        /// <returns></returns>
        System.DateTime GetLocalModificationTime(File file);

        /// <summary>
        /// Gets the local modification time.
        /// </summary>
        /// <param name="docRef">The doc ref.</param>
        /// <returns></returns>
        System.DateTime GetLocalModificationTime(DocRef docRef);

        /// <summary>
        /// Checks if the file or document exists on disk.
        /// </summary>
        /// <param name="docRef">The doc ref.</param>
        /// <returns></returns>
        bool Exists(DocRef docRef);

        /// <summary>
        /// Gets the recently used projects in order dictated in the repos layer with a new item being added to the front 
        /// of the list on each open project.
        /// By default this is done via querying/serializing/deserializing the RecentlyUsed.xml document but an implementation
        /// may decide to store them in another way.
        /// </summary>
        /// <returns></returns>
        DataCollection<ProjectPreferences> GetRecentlyUsedProjects();

        /// <summary>
        /// Method for forcing an open project in the file system if there is one or multiple.
        /// </summary>
        /// <returns>The number of projects restored in the environment.</returns>
        int RestoreEnvironment();

        /// <summary>
        /// Removes the recently used projects and documents entries from the repos layer and leaves
        /// all entries marked as unavailable 
        /// </summary>
        /// <param name="projectReference">The project reference.</param>
        void RemoveRecentlyUsedReference(DocRef projectReference);

        /// <summary>
        /// Overload of RemoveRecentlyUsedReference that names a document within the project, so one
        /// document entry can be removed from the project's recently used list rather than the
        /// project entry itself.
        /// </summary>
        void RemoveRecentlyUsedReference(DocRef projectReference, DocRef docReference);

        /// <summary>
        /// Marks all the recenlty used projects and documents as not opened when the environment is closing.
        /// </summary>
        void MarkAllRecentlyAsClosed();

        /// <summary>
        /// Updates the user profile with the new values
        /// </summary>
        /// <param name="collectInfo">if set to <c>true</c> [collect info].</param>
        /// <param name="checkForUpdatesOnStartup">if set to <c>true</c> [check for updates on startup].</param>
        /// <param name="licenseAgreementVersionAccepted"></param>
        void UpdateUserProfile(bool? collectInfo, bool? checkForUpdatesOnStartup, int? licenseAgreementVersionAccepted);

        /// <summary>
        /// Updates the local share default path on user profile with the new path.
        /// </summary>
        /// <param name="path">The local share path.</param>
        void UpdateLocalShareDefaultPath(string path);

        /// <summary>
        /// Shut down the session cleanly and close the application
        /// </summary>
        void Shutdown(AsyncCallback callback);

        /// <summary>
        /// Gets the owner document of the data object provided.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <returns></returns>
        DataDocument GetOwnerDocument(IDocument document);

        /// <summary>
        /// Gets the owner project of the folder provided.
        /// </summary>
        /// <param name="folder"></param>
        /// <returns></returns>
        Project GetParentProject(Folder folder);

        /// <summary>
        /// Gets the root path of the project that owns the element provided or of the loose project where
        /// the element provided belongs
        /// </summary>
        /// <param name="element">The element.</param>
        /// <returns></returns>
        string GetProjectRootPath(DataObject element);

        /// <summary>
        /// Attempts to add the start screen to the project provided, otherwise it returns false.
        /// </summary>
        /// <param name="file"></param>
        /// <param name="project"></param>
        /// <returns></returns>
        bool AddStartScreen(File file, Project project);

        /// <summary>
        /// Sets the initial view port.
        /// </summary>
        /// <param name="deviceInfo"></param>
        /// <param name="size">The size.</param>
        /// <param name="project"></param>
        /// <returns></returns>
        bool SetDefaultViewport(Infragistics.Prototypes.Model.Platforms.DeviceInfo deviceInfo, Infragistics.Prototypes.Model.Primitives.Dimensions size, Project project);

        /// <summary>
        /// Updates the profile.
        /// </summary>
        /// <param name="update">The update.</param>
        void UpdateProfile(System.Func<Profile, bool> update);
    }
}
