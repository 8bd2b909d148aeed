using System.Collections.Generic;
using System.Windows.Media;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Extensions.Events;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Ide;
using System;
using System.Windows;
using System.Threading.Tasks;
using Infragistics.Prototypes.Services.Share;
using DataObject = Infragistics.Models.Data.DataObject;

namespace Infragistics.Prototypes.Services
{
    /// <summary>
    /// Provides all typical services for resource management and layer chaining for a model-driven, metadata-based,
    /// user experience shell (Indigo Studio) for designing, presenting, executing, managing a variety of scenarios
    /// supporting interaction design.
    /// </summary>
    public interface IShellServices : ISharingServices, IProjectSubFolderPickerCreator
    {
        /// <summary>
        /// Gets the active project.
        /// </summary>
        /// <value>The active project.</value>
        Project ActiveProject { get; }

        /// <summary>
        /// Gets the active document.
        /// </summary>
        /// <value>The active document.</value>
        OpenItem ActiveDocument { get; }

        /// <summary>
        /// Gets the notification services.
        /// </summary>
        /// <value>The notification services.</value>
        INotificationServices NotificationServices { get; }

        /// <summary>
        /// Gets the environment services.
        /// </summary>
        /// <value>The environment services.</value>
        IEnvironmentServices EnvironmentServices { get; }

        /// <summary>
        /// Gets the document type services.
        /// </summary>
        /// <value>The document type services.</value>
        IDocumentTypeServices DocumentTypeServices { get; }

        /// <summary>
        /// Gets the event aggregator.
        /// </summary>
        /// <value>The event aggregator.</value>
        IEventAggregator EventAggregator { get; }

        /// <summary>
        /// Gets a value indicating whether this instance is interactive operation in progress.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is interactive operation in progress; otherwise, <c>false</c>.
        /// </value>
        bool IsInteractiveOperationInProgress { get; }

        /// <summary>
        /// Gets a value indicating whether this instance is environment unstable.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is environment unstable; otherwise, <c>false</c>.
        /// </value>
        bool IsEnvironmentUnstable { get; }

        /// <summary>
        /// Gets the active document editor.
        /// </summary>
        /// <value>The active document editor.</value>
        IDocumentEditor ActiveDocumentEditor { get; }

        /// <summary>
        /// Gets the dialog that picks a folder of the local file system.
        /// </summary>
        IFolderPickerDialog FolderPicker { get; }

        /// <summary>
        /// Gets the sharing services of the older share server.
        /// </summary>
        Infragistics.Prototypes.Services.Share.LegacyVersion.ILegacySharingServices LegacySharingServices { get; }

        #region Integration with Shell
        /// <summary>
        /// Closes the active document in the shell.
        /// </summary>
        void CloseActiveDocument();

        /// <summary>
        /// Closes the given items of one project, running afterConfirmCloseAction with the
        /// SaveResult after any save confirmation has been resolved.
        /// </summary>
        void CloseItems(Project project, IEnumerable<OpenItem> items, Action<SaveResult> afterConfirmCloseAction);

        /// <summary>
        /// Closes the item.
        /// </summary>
        /// <param name="item">The open item.</param>
        /// <param name="afterConfirmCloseAction"></param>
        void CloseItem(OpenItem item, Action<SaveResult> afterConfirmCloseAction);

        /// <summary>
        /// Closes the active project.
        /// </summary>
        void CloseActiveProject(Action<SaveResult> afterConfirmCloseAction);

        /// <summary>
        /// Closes the project.
        /// </summary>
        /// <param name="project">The project.</param>
        /// <param name="afterConfirmCloseAction"></param>
        void CloseProject(Project project, Action<SaveResult> afterConfirmCloseAction);

        /// <summary>
        /// Closes all projects.
        /// </summary>
        /// <param name="projects">The projects.</param>
        /// <param name="afterConfirmCloseAction"></param>
        void CloseProjects(IEnumerable<Project> projects, Action<SaveResult> afterConfirmCloseAction);

        /// <summary>
        /// Opens the specified file .
        /// </summary>
        /// <param name="file">The file.</param>
        /// <param name="callback">The callback.</param>
        void Open(File file, AsyncCallback<DataObject, File> callback);

        /// <summary>
        /// Opens the specified file using options provided, potentially creating a new empty data object if the
        /// file does not exist
        /// </summary>
        /// <param name="file">The file.</param>
        /// <param name="options">The options.</param>
        /// <param name="callback">The callback.</param>
        void Open(File file, RepositoryOptions options, AsyncCallback<DataObject> callback);

        /// <summary>
        /// Opens the and activate.
        /// </summary>
        void OpenAndActivate();

        /// <summary>
        /// Opens the and activate.
        /// </summary>
        /// <param name="file">The file.</param>
        /// <param name="callback">The callback.</param>
        void OpenAndActivate(File file, AsyncCallback<DataObject, File> callback);

        void OpenAndActivate(File file, string parameter, AsyncCallback<DataObject, File> callback);

        /// <summary>
        /// Activates the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns></returns>
        bool Activate(OpenItem item);

        /// <summary>
        /// Activates the specified file.
        /// </summary>
        /// <param name="file">The file.</param>
        /// <returns></returns>
        bool Activate(File file);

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
        /// Saves the active project.
        /// </summary>
        void SaveActiveProject(Action<File> nextAction = null);

        /// <summary>
        /// Saves the specified project.
        /// </summary>
        /// <param name="project">The project.</param>
        /// <param name="nextAction"></param>
        void SaveProject(Project project, Action<File> nextAction = null);

        /// <summary>
        /// Saves the document.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="nextAction"></param>
        void SaveDocument(OpenItem item, Action<File> nextAction = null);

        /// <summary>
        /// Saves the specified next action to invoke as part of save task.
        /// Otherwise calls Save action if no next action is specified.
        /// </summary>
        /// <param name="nextAction">The next action.</param>
        void Save(Action<File> nextAction = null);

        /// <summary>
        /// Saves as.
        /// </summary>
        /// <param name="nextAction">The next action.</param>
        void SaveAs(Action<File> nextAction = null);
        
        /// <summary>
        /// Save-as for a specific open item rather than the active document, with no continuation
        /// action. The item's own file association decides whether a file prompt is needed.
        /// </summary>
        void SaveAs(OpenItem item);
        /// <summary>
        /// Saves All.
        /// </summary>
        void SaveAllProjects();

        /// <summary>
        /// Creates a duplicate of current document, renames it, saves it and sets it as the active document..
        /// </summary>
        void DuplicateCurrent();

        /// <summary>
        /// Duplicates the specified file.
        /// </summary>
        /// <param name="file">The file.</param>
        void Duplicate(File file);

        /// <summary>
        /// Saves as using the given file reference info specified.
        /// </summary>
        /// <param name="updatedFile">The file reference info.</param>
        /// <param name="nextAction">The next action.</param>
        void SaveAs(File updatedFile, Action<File> nextAction = null);

        /// <summary>
        /// Renames the specified open item.
        /// </summary>
        /// <param name="openItem">The open item.</param>
        /// <param name="updatedItemName">The updated name of the item..</param>
        /// <param name="callback">The callback.</param>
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
        /// Renames the project.
        /// </summary>
        /// <param name="project">The project.</param>
        /// <param name="updatedProjectName">The updated name of the project.</param>
        void RenameProject(Project project, string updatedProjectName);
        #endregion

        #region Exporting (Image, PDF, Project)
        /// <summary>
        /// Shows the export dialog for the project.
        /// </summary>
        void ShowExportDialog(Project project, Dictionary<DocRef, IEnumerable<string>> states, bool exportAll);

        /// <summary>
        /// Exports the states of the active view or storyboard as an image type, placing the output in
        /// the folder specified.
        /// </summary>
        /// <param name="project"></param>
        /// <param name="states">The states of the active view or storyboard to export</param>
        /// <param name="includeAnnotations"></param>
        /// <param name="folder">The folder.</param>
        /// <param name="zipFileName">If it's null, no zip will be compressed</param>
        void ExportAsImage(Project project, Dictionary<DocRef, IEnumerable<string>> states, bool includeAnnotations, string folder, string zipFileName);

        /// <summary>
        /// Exports the chosen states of each document to a PDF named fileName inside folder.
        /// Annotations are included only when includeAnnotations is true, and the states dictionary
        /// maps each document reference to the state names to render.
        /// </summary>
        void ExportAsPdf(Project project, Dictionary<DocRef, IEnumerable<string>> states, bool includeAnnotations, string folder, string fileName);
        
        /// <summary>
        /// Exports the file and all its asset files to new folder, sub directory from the folder provided.
        /// </summary>
        /// <param name="project">The project.</param>
        /// <param name="files">The files to export.</param>
        /// <param name="folder">The folder.</param>
        /// <param name="zipFileName">If it's null, no zip will be compressed</param>
        void ExportFileAndAssets(Project project, IEnumerable<DocRef> files, string folder, string zipFileName);

        /// <summary>
        /// Checks which of the given files already exist in folder and asks the user before they
        /// are overwritten, running the callback to continue. showDialogAction replaces the default
        /// prompt, receiving the continuation and the list of conflicting file names, and
        /// getOverwrittenFiles asks for that list to be gathered.
        /// </summary>
        Task<bool> ConfirmFilesOverwritten(string folder, IEnumerable<string> files, Action<Action<bool>, List<string>> showDialogAction = null, bool getOverwrittenFiles = false);
        #endregion

        #region Sharing
        /// <summary>
        /// Opens the community page of the share server.
        /// </summary>
        void BrowseCommunity();

        /// <summary>
        /// Imports the screen part library at the given file.
        /// </summary>
        void ImportLibrary(string fullFileName);
        #endregion

        #region Session
        /// <summary>
        /// Starts the session.
        /// </summary>
        /// <param name="callback">A notification when this operation has completed.</param>
        /// <remarks>This gets invoked when the shell first loads. This is either done or timed out asynchronously.</remarks>
        void StartSession(AsyncCallback callback);
        #endregion

        #region Basic File Commands
        /// <summary>
        /// Creates a new view and opens it.
        /// </summary>
        void NewView();


        /// <summary>
        /// Creates a new view in the project provided and opens it.
        /// </summary>
        void NewView(Project project);

        /// <summary>
        /// Creates a new flow and opens it.
        /// </summary>
        void NewFlow();

        /// <summary>
        /// Creates a new flow in the project provided and opens it.
        /// </summary>
        void NewFlow(Project project);

        /// <summary>
        /// Creates a new screen part and opens it.
        /// </summary>
        void NewScreenPart();

        /// <summary>
        /// Creates a new screen part in the project provided and opens it.
        /// </summary>
        void NewScreenPart(Project project);

        /// <summary>
        /// Creates the editor for the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        IDocumentEditor CreateEditor(OpenItem item, FrameworkElement renderOwner);

        /// <summary>
        /// Takes the snapshot.
        /// </summary>
        void TakeSnapshot();
        #endregion

        #region Manipulation
        /// <summary>
        /// Undoes the last change in the shell.
        /// </summary>
        void Undo();

        /// <summary>
        /// Redoes the last new change in the shell.
        /// </summary>
        void Redo();

        /// <summary>
        /// Cuts the selection to the copy buffer or clipboard.
        /// </summary>
        void Cut();

        /// <summary>
        /// Copies the selection to the a copy buffer or to the clipboard.
        /// </summary>
        void Copy();
        
        /// <summary>
        /// Pastes the copy buffer or clipboard content on the active view or storyboard.
        /// </summary>
        void Paste();

        /// <summary>
        /// Selects all elements within the active document editor.
        /// </summary>
        void SelectAll();
        
        /// <summary>
        /// Duplicates the selected elements within the active document editor.
        /// </summary>
        void Duplicate();

        /// <summary>
        /// Brings to front.
        /// </summary>
        void BringToFront();

        /// <summary>
        /// Brings the forward.
        /// </summary>
        void BringForward();

        /// <summary>
        /// Sends to back.
        /// </summary>
        void SendToBack();

        /// <summary>
        /// Sends the backward.
        /// </summary>
        void SendBackward();
        #endregion

        #region Navigation
        /// <summary>
        /// Closes all projects.
        /// </summary>
        void CloseAllProjects();
        #endregion

        #region Thumbnails
        /// <summary>
        /// Gets the thumbnail of the specified reference using the options provided.
        /// </summary>
        /// <param name="reference">The reference.</param>
        /// <param name="viewThumbnailRenderOptions">The options.</param>
        /// <returns></returns>
        ImageSource GetThumbnail(DocRef reference, ThumbnailRenderOptions viewThumbnailRenderOptions);

        /// <summary>
        /// Clears the cached content frame thumbnails from the system.
        /// </summary>
        /// <param name="contentReference">The content reference.</param>
        void ClearThumbnails(DocRef contentReference);
        #endregion

        #region Environment
        /// <summary>
        /// Gets the active open projects in the environment.
        /// </summary>
        IEnumerable<Project> GetActiveProjects();
        #endregion

        /// <summary>
        /// Gets the local modification time for the provided file.
        /// </summary>
        /// <param name="file">The file.</param>
        /// <returns></returns>
        DateTime GetLocalModificationTime(File file);

        /// <summary>
        /// Gets the default file extension by document type.
        /// </summary>
        /// <param name="documentType">Type of the document.</param>
        /// <returns></returns>
        FileExtension GetFileExtension(DocumentType documentType);

        /// <summary>
        /// Updates the user profile with the new values if any are not null.
        /// </summary>
        /// <param name="collectInfo">if set to <c>true</c> [collect info].</param>
        /// <param name="checkForUpdatesOnStartup">if set to <c>true</c> [check for updates on startup].</param>
        void UpdateUserProfile(bool? collectInfo = null, bool? checkForUpdatesOnStartup = null, int? licenseAgreementVersionAccepted = null, bool? automaticallyApplyMaintenanceUpdates = null);

        /// <summary>
        /// Exists the specified is callback.
        /// </summary>
        void Exit(bool forced=false);

        /// <summary>
        /// Ends the user session, reporting a SaveResult because open modified documents may need
        /// saving or discarding first.
        /// </summary>
        void CloseSession(AsyncCallback<SaveResult> callback);

        /// <summary>
        /// Deletes the given file through the environment and signals completion through the
        /// callback.
        /// </summary>
        Task Delete(IEnumerable<File> files);

        /// <summary>
        /// Restores a file removed by Delete and signals completion through the callback.
        /// </summary>
        Task UndoDelete(IEnumerable<Tuple<string, string>> files);

        /// <summary>
        /// Gets the parent project of the folder provided.
        /// </summary>
        /// <param name="folder"></param>
        /// <returns></returns>
        Project GetParentProject(Folder folder);

        /// <summary>
        /// Run the active view created in the project from the start state or tries to use the last active document usedd in
        /// <see cref="fromStart"/> is set to false.
        /// </summary>
        /// <param name="fromStart">if set to <c>true</c> [from start].</param>
        /// <param name="tryToUseActiveDocument">if set to <c>true</c> [try to use active document].</param>
        void Run(bool fromStart, bool tryToUseActiveDocument);

        /// <summary>
        /// Runs the specified file.
        /// </summary>
        /// <param name="file">The file.</param>
        void Run(File file);

        /// <summary>
        /// Method for forcing an open project in the file system if there is one or multiple.
        /// </summary>
        /// <returns>The number of projects restored in the shell.</returns>
        int RestoreEnvironment();

        /// <summary>
        /// Marks all the recenlty used projects and documents as not opened when the environment is closing.
        /// </summary>
        void MarkAllRecentlyAsClosed();

        /// <summary>
        /// Drops the image.
        /// </summary>
        /// <param name="locationX">The location X.</param>
        /// <param name="locationY">The location Y.</param>
        /// <param name="imagePath">The image path.</param>
        /// <param name="multiples">if set to <c>true</c> [multiples].</param>
        DocRef DropImage(double locationX, double locationY, string imagePath, bool multiples);

        /// <summary>
        /// Selects none all elements within the active document editor.
        /// </summary>
        void SelectNone();

        /// <summary>
        /// Deletes the selected elements within the active document editor.
        /// </summary>
        void Delete();

        /// <summary>
        /// Opens an example in a new project from samples deployment folder if has never been opened
        /// or opens if exists from samples resource embedded folder
        /// </summary>
        /// <param name="sampleId">The sample id of the example we want to open</param>
        /// <param name="callback">The callback when the example its opened</param>
        void OpenExample(string sampleId, Action callback = null);

        /// <summary>
        /// Determines whether this one can save.
        /// </summary>
        bool CanSave();

        /// <summary>
        /// Opens the example from the sample deployment folder contained in app data roaming, if there is one. 
        /// If opens and sample is not found tries to deploys the sample from embedded resources and open from there.
        /// </summary>
        /// <param name="sampleId"></param>
        void OpenExampleAndDeployIfNeeded(string sampleId);

        /// <summary>
        /// Runs the example and deploys if needed.
        /// </summary>
        /// <param name="sampleId">The sample identifier.</param>
        void RunExampleAndDeployIfNeeded(string sampleId);

        /// <summary>
        /// Handles the open error of the specified results to provide specific ux
        /// customized for that error payload.
        /// </summary>
        /// <param name="results"></param>
        /// <returns></returns>
        void HandleOpenError(params AsyncResult<DataObject, File>[] results);

        /// <summary>
        /// Pastes the image at the given path into the active document.
        /// </summary>
        void PasteImage(string imagePath);

        /// <summary>
        /// Tells whether the file name is one of the documents the shell opens.
        /// </summary>
        bool IsDocumentFile(string name);

        /// <summary>
        /// Creates a new project and opens it.
        /// </summary>
        void NewProject();

        /// <summary>
        /// Creates a new document of the given type in the project, in customFolder when given.
        /// </summary>
        void NewDocument(Project project, DocumentType documentType, string baseFileName, AsyncCallback<DataObject> callback, IFolder customFolder = null, bool checkNameInSubFolders = true);

        /// <summary>
        /// Shows or hides the guides of the active designer.
        /// </summary>
        void ToggleGuidesVisibility();

        Folder CreateNewFolder(Project project, string relativePath);

        Task<MoveResult> Move(IEnumerable<MovePair> moveSet);

        Task<MoveFolderResult> Move(IEnumerable<MoveFolderPair> moveSet);

        Task DeleteFolder(Folder folder);

        Task UndoDeleteFolder(string relativeFolder);
    }
}
