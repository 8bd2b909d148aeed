using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Infragistics.Models.Data;
using Infragistics.Models.Injection;
using Infragistics.Prototypes.Extensions.Events;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Ide;
using Infragistics.Prototypes.Model.Platforms;
using Infragistics.Prototypes.Model.Primitives;
using Workspace = Infragistics.Prototypes.Model.Ide.Workspace;
using File = Infragistics.Prototypes.Model.Files.File;


namespace Infragistics.Prototypes.Services
{
    /// <summary>
    /// Defines the read-only services provided by the IDE
    /// </summary>
    public interface IEnvironmentServices : IProfileServices
    {
        /// <summary>
        /// Gets the services for reading and writing data files
        /// </summary>
        IRepositoryServices RepositoryServices { get; }

        /// <summary>
        /// Gets the services for updating data files
        /// </summary>
        IUpdateServices UpdateService { get; }

        /// <summary>
        /// Gets the services for managing file undo for deleted files
        /// </summary>
        IFileUndoServices FileUndoService { get; }

        /// <summary>
        /// Gets the open workspace
        /// </summary>
        Workspace Workspace { get; }
        
        /// <summary>
        /// Gets the active project
        /// </summary>
        Project ActiveProject { get; }

        /// <summary>
        /// Gets the open projects in the IDE
        /// </summary>
        IEnumerable<Project> OpenProjects { get; }

        /// <summary>
        /// Gets the action manager for the environment. The action manager is used to route
        /// User interaction commands (mouse, keboard, voice) into actions
        /// </summary>
        UIActionManager ActionManager { get; }
        
        /// <summary>
        /// Gets the open document in the IDE
        /// </summary>
        OpenItem ActiveDocument { get; }

        /// <summary>
        /// Gets all the items that has changes and didn't save it yet
        /// </summary>
        IEnumerable<OpenItem> UncommitedItems { get; }

        /// <summary>
        /// Gets the open documents in the IDE
        /// </summary>
        IEnumerable<OpenItem> OpenDocuments { get; }

        /// <summary>
        /// Gets the event aggregator used by the back-end to publish events
        /// </summary>
        IEventAggregator EventAggregator { get; }

        /// <summary>
        /// Gets the content of the user root file for the active user
        /// </summary>
        UserRoot UserRoot { get; }

        /// <summary>
        /// Gets the content of the profile file for the active user
        /// </summary>
        Profile Profile { get; }

        /// <summary>
        /// Represents if we have loaded the user profile
        /// </summary>
        bool IsProfileLoaded { get; }
        
        /// <summary>
        /// Gets if the environment has unsaved changes
        /// </summary>
        bool HasUnsavedChanges { get; }

        /// <summary>
        /// Gets/sets the sorting preference for how to sort images in the image selection controls (image palette, picture options in image controls)
        /// </summary>
        string SortImagesBy { get; set; }

        /// <summary>
        /// Gets if there are pending downloads
        /// </summary>
        bool HasMaintenanceUpdate { get; }

        /// <summary>
        /// Gets if the environment is on an unstable state (eg, actively loading a project). 
        /// It enables proto exit without confirmation since unsaved changes are not viable
        /// </summary>
        bool IsEnvironmentUnstable { get; set; }

        /// <summary>
        /// Gets the image services associated to this environment
        /// </summary>
        IImageServices ImageServices { get; }

        /// <summary>
        /// Gets whether the notification about documents recovered is already being shown to the user
        /// </summary>
        bool IsDocumentsRecoveredNotificationShowing { get; }

        /// <summary>
        /// Gets the file associated to the data object, or null if no file is associated. This can happen if the file does not exist anymore, 
        /// or if the data object was not loaded from a file
        /// </summary>
        File GetContentFile(DataObject dataObject);

        /// <summary>
        /// Loads the user root content from the specified Id, or from the default Id if no value is provided
        /// </summary>
        void OpenUserRoot(string id, AsyncCallback<UserRoot> callback);

        /// <summary>
        /// Creates a new document of the specified type in the specified folder
        /// </summary>
        File CreateNewDocument(IFolder parent, DocumentType documentType, RepositoryOptions options,string baseName = null, CreateDocumentOptions documentOptions = null, bool save = false, bool checkNameInSubFolders = true);
                  
        /// <summary>
        /// Creates a non-functional but useful project but does not alter the workspace. Backend use only *not technically well designed in proto*
        /// </summary>
        Project CreateNewProject();

        /// <summary>
        /// Creates a new project (with all its folder structure) and loads it in the current workspace
        /// </summary>
        void CreateNewProject(Folder folder, string projectName, AsyncCallback<Project> callback);

        /// <summary>
        /// Loads the specified project
        /// </summary>
        void OpenProject(File projectFile, AsyncCallback<Project> callback, bool isLoose = false);
        
        /// <summary>
        /// Opens the content of the specified file, without activating it
        /// </summary>
        void Open(File file, RepositoryOptions options, AsyncCallback<DataObject> callback);

        /// <summary>
        /// Opens the content of the specified file, and activates it, if it's a known canvas type.
        /// With tryActivateFirst, a document that is already open is activated at once,
        /// without resolving the file in the active project first.
        /// </summary>
        void OpenAndActivate(File file, AsyncCallback<DataObject> callback, object parameter = null, bool setAsActive = true, bool setAsModified = false, bool tryActivateFirst = false);

        /// <summary>
        /// Activates the specified file as the current document. This only works for files that were opened using any Open* method.
        /// </summary>
        bool Activate(File file, object parameter = null);

        /// <summary>
        /// Deactivates the app document
        /// </summary>
        bool Deactivate(OpenItem openItem);

        /// <summary>
        /// Saves a new version of the specified file content
        /// </summary>
        void SaveReference(DocRef reference, DataObject data);

        /// <summary>
        /// Saves the active document
        /// </summary>
        void SaveCurrent(AsyncCallback<SaveResult> callback);

        /// <summary>
        /// Will save all the modified files inside that project and the project within the Project's File property.
        /// </summary>
        void SaveModifiedFilesInProject(Project project, AsyncCallback<SaveResult> callback);

        /// <summary>
        /// Save the document as, with a different name
        /// </summary>
        void SaveAs(OpenItem item,AsyncCallback<SaveResult> callback);

        /// <summary>
        /// Saves the specified canvas data in its designated file
        /// </summary>
        void Save(OpenItem item,AsyncCallback<SaveResult> callback);              

        /// <summary>
        /// Saves the current document in a new file
        /// </summary>
        void SaveCurrentAs(AsyncCallback<SaveResult> callback);

        /// <summary>
        /// Saves the current document in a new file (used by action)
        /// </summary>
        void SaveCurrentAs(File updatedItemFile, AsyncCallback<SaveResult> callback);

        /// <summary>
        /// Saves all the open projects in the current workspace
        /// </summary>
        void SaveAllProjects(AsyncCallback<SaveResult> callback);

        /// <summary>
        /// Saves an opened project (only the project file)
        /// </summary>
        void SaveProject(Project project, AsyncCallback<SaveResult> callback);

        /// <summary>
        /// Saves the specified project. If the projectFile param is supplied, the project will be saved to its new location.
        /// </summary>
        void SaveProject(Project project, File updatedProjectFile, AsyncCallback<SaveResult> callback);

        
        /// <summary>
        /// Marks the specified file as modified
        /// </summary>
        void MarkAsModified(File file);

        /// <summary>
        /// Checks if the specified file has been modified
        /// </summary>
        bool IsModified(File file);

        /// <summary>
        /// Checks if the specified file has not been saved yet
        /// </summary>
        bool IsNew(File file);

        /// <summary>
        /// Checks if the specified file is open in the IDE
        /// </summary>
        bool IsOpen(File file);

        /// <summary>
        /// Changes the file name of the specified document or project
        /// </summary>
        void Rename(OpenItem openItem, string updatedItemName, AsyncCallback<RenameResult> callback,bool activeDocument = true);

        /// <summary>
        /// Changes the file name of the specified document or project
        /// </summary>
        void Rename(File file, DataObject dataObject, string updatedItemName, AsyncCallback<RenameResult> callback);

        /// <summary>
        /// Closes the entire environment and cleans up any resources
        /// </summary>
        void CloseEnvironment(AsyncCallback<SaveResult> callback);

        /// <summary>
        /// Closes all the opened projects in the environment
        /// </summary>
        void CloseAllProjects(AsyncCallback<SaveResult> callback);

        /// <summary>
        /// Rename the specified project. If no projectFile param is supplied, the project file will remain at its current location.
        /// </summary>
        void RenameProject(Project project, string updatedProjectName, AsyncCallback callback);

        /// <summary>
        /// Closes the specified file if it is opened
        /// </summary>
        void Close(OpenItem item, AsyncCallback<SaveResult> callback);
    
        /// <summary>
        ///  Closes specified items opened in the environment, for a specific project
        /// </summary>
        void CloseItems(Project project, IEnumerable<OpenItem> items, AsyncCallback<SaveResult> callback);

        /// <summary>
        /// Closes a specific project and its items opened in the environment.
        /// </summary>
        void CloseProjects(IEnumerable<Project> projects, AsyncCallback<SaveResult> callback);

        /// <summary>
        /// Closes due checking open status of all its items
        /// </summary>
        void CloseProject(Project project, AsyncCallback<SaveResult> callback);
        
        /// <summary>
        /// Creates a new file duplicating the specified file data
        /// </summary>
        File Duplicate(File file, RepositoryOptions options, string duplicateName = "");
        
        /// <summary>
        /// Gets the file extension to use for the specified IDE data type
        /// </summary>
        FileExtension GetFileExtension(DocumentType documentType);

        /// <summary>
        /// Gets the last modification time of the specified file
        /// </summary>
        DateTime GetLocalModificationTime(File file);

        /// <summary>
        /// Gets the last modification time for the specified DocRef
        /// </summary>
        DateTime GetLocalModificationTime(DocRef docRef);

        /// <summary>
        /// Checks wheter the file represented by the DocRef exists in repository or not.
        /// </summary>
        bool Exists(DocRef docRef);

        /// <summary>
        /// Gets the most recently used projects from the user profile
        /// </summary>
        DataCollection<ProjectPreferences> GetRecentlyUsedProjects();

        /// <summary>
        /// Restores the environment state from previous sessions
        /// </summary>
        int RestoreEnvironment();

        /// <summary>
        /// Removes a project from the recently used list that GetRecentlyUsedProjects reads. The
        /// overload below also takes a document reference, for one document of that project.
        /// </summary>
        void RemoveRecentlyUsedReference(DocRef projectReference);
        void RemoveRecentlyUsedReference(DocRef projectReference, DocRef docReference);

        /// <summary>
        /// Acts on every recently used entry at once, unlike the per-reference removals above.
        /// </summary>
        void MarkAllRecentlyAsClosed();

        /// <summary>
        /// Each setting is nullable, so a caller passes only the settings it changes. A null
        /// argument brings no new value for that setting.
        /// </summary>
        void UpdateUserProfile(bool? collectInfo, bool? checkForUpdatesOnStartup, int? licenseAgreementVersionAccepted, bool? automaticallyApplyMaintenanceUpdates);
        /// <summary>
        /// Local share settings are updated one value at a time, unlike the combined
        /// UpdateUserProfile call above.
        /// </summary>
        void UpdateLocalShareDefaultPath(String path);
        void UpdateLocalShareDoNotAskToOverwrite(Boolean doNotAsk);

        /// <summary>
        /// Shuts down the back-end
        /// </summary>
        void Shutdown(AsyncCallback callback);

        /// <summary>
        /// Two overloads resolve the owning DataDocument, one from an IDocument and one from loaded
        /// content. IRepositoryServices offers the same lookup for content.
        /// </summary>
        DataDocument GetOwnerDocument(IDocument document);
        DataDocument GetOwnerDocument(DataObject content);

        /// <summary>
        /// Finds the project that contains the given folder.
        /// </summary>
        Project GetParentProject(Folder folder);

        /// <summary>
        /// Returns the root path of the project holding the element. Repository members such as
        /// LoadDataObject and ReplaceDiskReferences take a path of this kind.
        /// </summary>
        string GetProjectRootPath(DataObject element);

        /// <summary>
        /// Both return a bool telling the caller whether the project setting was applied.
        /// </summary>
        bool AddStartScreen(File file, Project project);
        bool SetDefaultViewport(DeviceInfo deviceInfo, Dimensions size, Project project);

        /// <summary>
        /// The delegate edits the profile it is given and returns whether it changed anything.
        /// </summary>
        void UpdateProfile(Func<Profile, bool> update);

        /// <summary>
        /// Task-based move of files. Each MovePair in the set moves one item, so a single call can
        /// move many.
        /// </summary>
        Task<MoveResult> Move(IEnumerable<MovePair> moveSet);

        /// <summary>
        /// The path is relative to the project. BuildFolder below takes only a name and no project.
        /// </summary>
        Folder CreateNewFolder(Project project, string relativePath);

        Folder BuildFolder(string folderName);

        /// <summary>
        /// Task-based folder rename, unlike the callback-based Rename overloads for documents
        /// above.
        /// </summary>
        Task<RenameFolderResult> Rename(Folder originalFolder, string newFolderName);

        /// <summary>
        /// Folder counterpart of the file move above, also driven by a set of pairs.
        /// </summary>
        Task<MoveFolderResult> Move(IEnumerable<MoveFolderPair> moveSet);

        /// <summary>
        /// redirectToProjectHome is on unless the caller passes false.
        /// </summary>
        Task Delete(IEnumerable<File> files, bool redirectToProjectHome = true);

        /// <summary>
        /// Takes the same pairs of strings that IFileUndoServices keeps per project for deleted
        /// files.
        /// </summary>
        Task UndoDelete(IEnumerable<Tuple<string, string>> filesToUndo);

        /// <summary>
        /// Folder deletion is undone by relative folder path rather than by a list of files.
        /// </summary>
        Task DeleteFolder(Folder folder);

        Task UndoDeleteFolder(string relativeFolder);

        /// <summary>
        /// Screenpart category notifications. The project is passed with each call so the change
        /// applies to that project only.
        /// </summary>
        void ScreenpartCategoryCreated(string name, List<File> screenparts, Project project);

        void ScreenpartCategoryRemoved(string name, Project project);

        void ScreenpartCategoryRenamed(string oldName, string newName, Project project);

        /// <summary>
        /// Batch form of the category notifications above.
        /// </summary>
        void ScreenpartCategoriesUpdated(IEnumerable<ScreenpartCategoriesUpdateResult> screenparts, Project project);

        /// <summary>
        /// The project home sort order is kept separately for each project.
        /// </summary>
        ProjectHomeSortType GetProjectHomeSortType(Project project);

        void SetProjectHomeSortType(Project project, ProjectHomeSortType value);

        /// <summary>
        /// Promotions are looked up by their string id.
        /// </summary>
        Promotion GetPromotion(string promotionId);

        /// <summary>
        /// The promotion is not to be shown before dontShowBefore.
        /// </summary>
        void UpdatePromotion(string promotionId, DateTime dontShowBefore);

        /// <summary>
        /// Records the order of the project's open documents, given as document references.
        /// </summary>
        void UpdateOpenDocumentsOrder(Project project, List<DocRef> openDocs);

        void RefreshActiveProject();
    }
}
