/*
 * Manages the workspace of open projects and documents: opening, activating, saving, renaming,
 * duplicating, deleting and closing them, and keeping the user profile's recently-used and
 * selection entries in step. Storage work goes through the repository services, whose results come
 * back through AsyncCallback continuations, and the resulting state changes are announced by
 * publishing events on the event aggregator through the Notify helpers. Shared state lives in the
 * Workspace (open items, open projects, active project, active document), plus a lazily created
 * loose-files project and a counter for naming new projects. OpenUserRoot must succeed before
 * anything that reads UserRoot or Profile, because that property throws until a user root is
 * loaded.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Clone;
using Infragistics.Prototypes.Activation;
using Infragistics.Prototypes.Extensions.Events;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Ide;
using Infragistics.Prototypes.Model.Platforms;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Services.Events;
using Infragistics.UX.Logging;
using System.Diagnostics;
using Infragistics.Prototypes.Services.FileSystem;
using DocumentType = Infragistics.Prototypes.Model.DocumentType;
using File = Infragistics.Prototypes.Model.Files.File;


namespace Infragistics.Prototypes.Services.Impl
{
    public class EnvironmentServices : IEnvironmentServices, IDisposable
    {
        private static readonly ILog _Log = LogFactory.GetLogger(typeof(EnvironmentServices));

        /// <summary>
        /// Disables version compatibility checks - useful  for testing during internal use only. Should NEVER be deployed with this set to true.
        /// </summary>
        private const bool DisableVersionCompatibilityCheck = true;

        /// <summary>
        /// Wires the image-change handler and the first-time-intro subscription at construction, so
        /// both stay active for the lifetime of the instance. The reference-refactor service
        /// arrives as a factory and is only resolved on first use by the ReferenceRefactorServices
        /// property.
        /// </summary>
        public EnvironmentServices(IDocumentTypeServices documentTypeServices, IRepositoryServices repositoryServices, IThumbnailServices thumbnailServices, INotificationServices notificationServices, IShellDialogServices shellDialogServices, IImageServices imageServices, IEventAggregator eventAggregator, Func<IReferenceRefactorServices> referenceRefactorServicesFunc)
        {
            // Starts with an empty workspace; its UserRoot stays null until OpenUserRoot succeeds.
            _workspace = new Workspace();
            _documentTypeServices = documentTypeServices;
            _repositoryServices = repositoryServices;
            _thumbnailServices = thumbnailServices;
            _notificationServices = notificationServices;
            _shellDialogServices = shellDialogServices;
            _imageServices = imageServices;
            _imageServices.ImageChanged += ImageServicesImageChanged;
            _uiActionManager = new UIActionManager();
            _eventAggregator = eventAggregator;
            _referenceRefactorServicesFunc = referenceRefactorServicesFunc;

            _eventAggregator.GetEvent<FirstTimeIntroEvent>().Subscribe(OnFirstTimeIntroCompleted);
        }

        /// <summary>
        /// Mirrors changes in the monitored images folder into the active project's assets folder.
        /// Only Add and Delete are handled; any other change type falls through to the default
        /// branch. A change applies only when the changed file's directory matches the active
        /// project's assets folder path, and paths are compared with the image services' EqualFiles
        /// rather than plain string equality.
        /// </summary>
        private void ImageServicesImageChanged(object sender, ChangeFileEventArgs e)
        {
            // With no active project or no assets folder there is no collection to mirror into, so
            // the change is dropped.
            if (ActiveProject == null || ActiveProject.AssetsFolder == null)
            {
                return;
            }
            switch (e.ChangeFile.ChangeType)
            {
                case ChangeType.Add:
                    var addedFileName = e.ChangeFile.FileInfo.FullName;
                    var addedFilePath = Path.GetDirectoryName(addedFileName);
                    if (_imageServices.EqualFiles(addedFilePath, ActiveProject.AssetsFolderPath))
                    {
                        // The existence check and the insertion both run inside the action passed
                        // to RunOnUi, so they see the same state of the Files collection and a
                        // file already present is not added a second time.
                        Action addMethod = () => 
                        {
                            var existingImageFile = ActiveProject.AssetsFolder.Files.Any(f => _imageServices.EqualFiles(f.FullName, addedFileName));
                            if(!existingImageFile)
                            {
                                _Log.Debug("FileSystemMonitor added image to project {0}", addedFileName);
                                // The new Image is not stored; it is created with the assets
                                // folder as its parent, the same way new File(parent, name)
                                // attaches files elsewhere in this class, where CreateNewProject
                                // has to take such a file back out of its folder on failure.
                                new Image(ActiveProject.AssetsFolder, Path.GetFileName(addedFileName));
                            }
                        };
                        addMethod.RunOnUi(true);
                    }
                    break;
                case ChangeType.Delete:
                    var removedFileName = e.ChangeFile.FileInfo.FullName;
                    var removedFilePath = Path.GetDirectoryName(removedFileName);
                    // Removal also runs through RunOnUi and drops every entry whose full name
                    // matches the deleted path according to EqualFiles.
                    if (_imageServices.EqualFiles(removedFilePath, ActiveProject.AssetsFolderPath))
                    {
                        _Log.Debug("FileSystemMonitor deleted image from project {0}", removedFileName);
                        Action removeMethod = () =>
                        {
                            ActiveProject.AssetsFolder.Files.RemoveWhere(f => _imageServices.EqualFiles(f.FullName, removedFileName));
                        };
                        removeMethod.RunOnUi(true);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Saves a project's open documents directly, or falls back to the unsaved-documents
        /// dialog. The direct path is taken only when the project is not new, the environment is
        /// not closing and none of its open items is new. Each item is then saved with an ignored
        /// callback and the caller receives Saved at once, without waiting for those saves to
        /// finish. In every other case the dialog decides. A null project returns without invoking
        /// the callback.
        /// </summary>
        private void SaveProject(Project project, AsyncCallback<SaveResult> callback, bool closingEnvironment)
        {
            if (project != null)
            {
                // Materialized with ToList because the sequence is enumerated twice, once for the
                // Any check and once for the save loop.
                var items = GetProjectOpenItems(project).ToList();

                if (!project.IsNew && !closingEnvironment && !items.Any(x => x.IsNew))
                {
                    foreach (var item in items)
                    {
                        Save(item, item.Content, item.File, x => { });
                    }

                    callback.Ok(SaveResult.Saved);
                    return;
                }

                // Only uncommitted items of the project (modified or new) are offered to the
                // dialog, not every open item.
                ShowUnsavedDocumentsWindow(project, GetProjectUncommitedItems(project), callback, closingEnvironment: closingEnvironment);
            }
        }

        /// <summary>
        /// Lazy filter over the workspace's open items by the item's Project reference; each
        /// enumeration reflects the open items as they are at that moment.
        /// </summary>
        private IEnumerable<OpenItem> GetProjectOpenItems(Project project)
        {
            return OpenDocuments.Select(x => x).Where(x => x.Project == project);
        }

        /// <summary>
        /// Writes updatedContent to updatedItemFile and, on success, moves the item into its new
        /// place in the folder tree. When targetProject has a different project file than the
        /// item's project, the old document is closed first. After the folder update the item is
        /// marked saved, a project that is still new is saved so the folder structure persists, and
        /// DocumentSaved is published. Exceptions raised in that sequence go to callback.Error
        /// instead of escaping the repository callback.
        /// </summary>
        private void Save(OpenItem item, DataObject updatedContent, File updatedItemFile, AsyncCallback<SaveResult> callback, Project targetProject = null)
        {
            updatedItemFile.NotNull("updatedItemFile");
            item.NotNull("item");

            // The reference the document was open under, taken before the save; CloseConfirmed
            // uses it as the forced reference when the item moves to another project.
            var oldReference = item.File.Content;
            Save(updatedItemFile, updatedContent, overwrite: false, closeAfterSave: false, enableCancel: false, callback: result =>
            {
                try
                {
                    if (result.Succeeded)
                    {
                        var project = item.Project;
                        // Only a differing project file path counts as moving. Saving within the
                        // same project, or with no targetProject, keeps the item open.
                        var pathChanged = targetProject != null && project.ProjectFile.FullName != targetProject.ProjectFile.FullName;

                        if (pathChanged)
                        {
                            // changesDiscarded is false because the content has just been saved,
                            // not thrown away.
                            CloseConfirmed(item, false, oldReference);
                        }

                        UpdateFolderStructure(item, updatedItemFile, targetProject);

                        // Commit the open item AFTER changing the folder structure (otherwise the structure won't be updated properly).
                        item.MarkSaved();

                        if (item.Project.IsNew)
                        {
                            SaveProject(item.Project, item.Project.ProjectFile, x => { });    // We need to save the folder structure so the client changes are preserved.
                        }

                        NotifyDocumentSaved(item);
                    }

                    // Runs on failure as well as success, passing the repository result through
                    // unchanged.
                    callback.Invoke(result);
                }
                catch (Exception ex)
                {
                    callback.Error(ex);
                }

            });
        }

        /// <summary>
        /// Records the project as selected in the profile and flushes the repository. It is skipped
        /// while restoring or closing, so the selection reached during those bulk operations is not
        /// written to the profile.
        /// </summary>
        private void UpdateProfileSelectedProject(Project project)
        {
            if (IsRestoringEnvironment || IsClosingEnvironment)
            {
                return; // Ignore selection on start or close environment.
            }

            if (project != null)
            {
                // Update reoponed project
                UserRoot.Profile.UpdateSelectedProject(project.ProjectFile);
                _repositoryServices.Flush();
            }
        }

        /// <summary>
        /// Moves updatedItemFile into the matching place in the target project's tree
        /// (targetProject, or the item's own project when it is null). The old file is detached
        /// from its parent and references are rebuilt for the new folder and its whole root tree.
        /// If the new folder is the project root, the file goes straight into the project; if the
        /// project already has that folder, the file moves into it. In both cases a file with the
        /// same reference is replaced. Otherwise, when the new root lies under the project root
        /// path, the whole tree is merged.
        /// </summary>
        private void UpdateFolderStructure(OpenItem item, File updatedItemFile, Project targetProject)
        {
            var newRelativeFolder = updatedItemFile.ParentFolder as Folder;
            var project = item.Project;
            if (newRelativeFolder != null)
            {
                if (item.File.ParentFolder != null)
                {
                    item.File.ParentFolder.Files.Remove(item.File);
                }

                // The new folder's reference has to exist before it is compared with the project
                // root's reference and used for GetFile below.
                newRelativeFolder.Content = BuildReference(newRelativeFolder);

                // Rebuilds references recursively for the whole tree the new file belongs to, so
                // folders looked up by reference resolve against current values.
                BuildReferences(updatedItemFile.RootFolder);

                var newParent = targetProject ?? project;

                // A folder reference equal to the project root's reference means the file was
                // saved directly into the project folder and belongs in the project's own Files
                // collection.
                if (newRelativeFolder.Content == BuildReference(newParent.ProjectFile.RootFolder))
                {
                    updatedItemFile.ParentFolder.Files.Remove(updatedItemFile);
                    // Any file already registered under the same reference is removed first, so
                    // the project does not hold two entries for one document.
                    var fileExisted = newParent.GetFile(updatedItemFile.Content);
                    if (fileExisted != null)
                    {
                        fileExisted.ParentFolder.Files.Remove(fileExisted);
                    }
                    newParent.Files.Add(updatedItemFile);
                }
                else
                {
                    var folderWithinProject = newParent.GetFile(newRelativeFolder.Content) as Folder;
                    if (folderWithinProject != null)
                    {
                        if (updatedItemFile.ParentFolder != null)
                        {
                            updatedItemFile.ParentFolder.Files.Remove(updatedItemFile);
                        }

                        var existingFile = folderWithinProject.GetFile(updatedItemFile.Content);
                        if (existingFile != null)
                        {
                            folderWithinProject.Files.Remove(existingFile);
                        }

                        folderWithinProject.Files.Add(updatedItemFile);
                    }
                    else if (updatedItemFile.RootFolder.FullName.Contains(newParent.ProjectFile.RootFolder.FullName))
                    {
                        // Reached only when the project has no folder for that reference. Contains
                        // on full names counts the new root as inside the project when the project
                        // root path occurs in it. For example, a project rooted at C:\Work\App and
                        // a new root of C:\Work\App\Screens match, and the whole new tree is
                        // merged.
                        newParent.MergeFiles(updatedItemFile.RootFolder);
                    }
                }
            }

            // The item is repointed in every case, including when newRelativeFolder was null and
            // the tree was left unchanged.
            item.File = updatedItemFile;

            // If item is new it is not in the parent folder
            if (item.Project == null)
            {
                // project was read at the start of the method, before item.File changed, so the
                // file is attached to the project the item belonged to before this call.
                updatedItemFile.ParentFolder.Files.Remove(updatedItemFile);
                project.Files.Add(updatedItemFile);
            }   
        }

        /// <summary>
        /// Depth-first walk: sets the folder's Content to its rebuilt reference, then recurses into
        /// each child. The as-cast turns non-folder children into null, which the guard ignores, so
        /// only folders receive new references.
        /// </summary>
        private void BuildReferences(Folder folder)
        {
            if (folder == null) { return; }

            folder.Content = BuildReference(folder);
            foreach (var file in folder.Files)
            {
                BuildReferences(file as Folder);
            }
        }

        /// <summary>
        /// Closes a document once any save decision is made. It closes by forcedDocRef when one is
        /// given, otherwise by the item's content reference or one built from its file. It then
        /// disposes the editor, clears the editor field and deactivates the item if it was active.
        /// changesDiscarded is passed through to DocumentClosed subscribers.
        /// </summary>
        private void CloseConfirmed(OpenItem item, bool changesDiscarded, DocRef forcedDocRef = null)
        {
            if (forcedDocRef != null)
            {
                Close(forcedDocRef, changesDiscarded);
            }
            else
            {
                Close(BuildReference(item), changesDiscarded);
            }

            if (item.DocumentEditor != null)
            {
                // The editor field is only disposed when it is an IDocumentEditor, but it is
                // cleared in either case.
                var documentEditor = item.DocumentEditor as IDocumentEditor;
                if (documentEditor != null)
                {
                    documentEditor.Dispose();
                }

                item.DocumentEditor = null;
            }

            if (ActiveDocument == item)
            {
                // If we close the active document we need to to deactivate it.
                NotifyActiveDocumentChanged(null);
            }
        }

        /// <summary>
        /// Any modified item counts. A new item that is not modified counts only when it carries a
        /// non-undoable modification, so a freshly created document that was never touched closes
        /// without a prompt. UncommitedItems, by contrast, includes every new item.
        /// </summary>
        private bool HasUncommitedChanges(OpenItem item)
        {
            return item.IsModified || (item.IsNew && item.IsModifiedWithNonUndoableOperation);
        }

        /// <summary>
        /// Sends a save or close request through the shell's unsaved-documents dialog and
        /// dispatches its result. Save goes to ShowUnsavedDocumentsWindowSaveResult, Cancel reports
        /// Canceled, and DiscardAll closes the listed items and reports NotSaved. For an existing
        /// project, or whenever the environment is closing, an empty list returns Saved without a
        /// dialog. A new project outside environment close still gets the dialog even with nothing
        /// listed.
        /// </summary>
        private void ShowUnsavedDocumentsWindow(Project project, IEnumerable<OpenItem> uncommitedItems, AsyncCallback<SaveResult> callback, bool invokedFromCloseAction = false, bool closingEnvironment = false, bool invokedFromSaveAsAction = false)
        {
            // Not saving an unsaved project that wasn't modified during the session.
            // Dont show the UnsavedDocuments dialog.
            if (!project.IsNew || closingEnvironment)
            {
                // A null list is treated the same as an empty one.
                if (uncommitedItems == null || !uncommitedItems.Any())
                {
                    callback.Ok(SaveResult.Saved);
                    return;
                }
            }

            // GetDocumentPrefix is handed to the dialog as a function that maps a DocumentType to
            // its new-file prefix.
            _shellDialogServices.ShowUnsavedDocumentsWindow(project, uncommitedItems, GetProjectOpenItems(project),
                result =>
                {
                    if (result.IsSave)
                    {
                        ShowUnsavedDocumentsWindowSaveResult(result, project, invokedFromSaveAsAction, invokedFromCloseAction, callback);
                    }
                    else if (result.IsCancel)
                    {
                        callback.Ok(SaveResult.Canceled);
                    }
                    else if (result.IsDiscardAll)
                    {
                        ShowUnsavedDocumentsWindowDiscardResult(result, callback);
                    }
                }, invokedFromCloseAction, GetDocumentPrefix, closingEnvironment, invokedFromSaveAsAction);
        }

        /// <summary>
        /// Closes every listed action's item with changesDiscarded set, whatever that action's own
        /// Discard flag says, and reports NotSaved.
        /// </summary>
        private void ShowUnsavedDocumentsWindowDiscardResult(UnsavedDocumentsResultEventArgs result, AsyncCallback<SaveResult> callback)
        {
            foreach (var action in result.DocumentActions)
            {
                CloseConfirmed(action.Item, true);
            }

            callback.Ok(SaveResult.NotSaved);
        }

        /// <summary>
        /// Carries out the dialog's Save choice in two phases. First it settles which project the
        /// documents end up in (finalProject): a different project file already in the chosen
        /// folder is opened, a new project is saved to the chosen file, or a new project is created
        /// when the chosen root differs. savingInOtherProject records that the documents move.
        /// Then, after any pending reference renames, finishSave saves or closes each document
        /// action, and afterSaveAction wraps up once all of them have succeeded.
        /// </summary>
        private void ShowUnsavedDocumentsWindowSaveResult(UnsavedDocumentsResultEventArgs result, Project project, bool invokedFromSaveAsAction, bool invokedFromCloseAction, AsyncCallback<SaveResult> callback)
        {
            var originalProject = project;
            var finalProject = project;

            var allDiscarded = result.DocumentActions.All(x => x.Discard);
            // Images are gathered from the original project before anything moves, so they can be
            // copied to finalProject when documents are saved elsewhere.
            var imagesInUnsavedDocuments = this.ImageServices.GetImagesOfDocuments(originalProject, result.DocumentActions.Select(doc => this._repositoryServices.GetOwnerDocument(doc.Item.Content)));

            var savingInOtherProject = false;

            // Get rename pairs except the new files not passibles of conflict.
            var renamePairs = result.RenameChanges;
            // For the loose-files project this phase runs only during Save As; a plain save there
            // leaves savingInOtherProject false. It is also skipped when every action was a
            // discard.
            if (!project.IsForLooseFiles || invokedFromSaveAsAction)
            {
                if (!allDiscarded)
                {
                    // Lists the files under the chosen root folder and takes the first one whose
                    // name ends with the project extension as the project already at that
                    // location.
                    var allfFiles = _repositoryServices.GetFiles(result.ProjectAction.File.RootFolder);
                    var existingProject = allfFiles.FirstOrDefault(x => x.FullName.EndsWith(Project.FileExtension));

                    // A project file there that differs from this project means the documents are
                    // saved into another, existing project, which is opened without reopening its
                    // own documents.
                    if ((existingProject != null) && (existingProject.FullName != project.ProjectFile.FullName))
                    {
                        savingInOtherProject = true;

                        // Blocks this thread until OpenProjectInternal calls back. The handle is
                        // set on both outcomes, so WaitOne returns in either case.
                        using (var waitHandler = new ManualResetEvent(false))
                        {
                            Project openedProject = null;
                            OpenProjectInternal(existingProject, x =>
                            {
                                if (x.Succeeded)
                                {
                                    openedProject = x.Data;
                                    waitHandler.Set();
                                }
                                else
                                {
                                    waitHandler.Set();
                                    // The failure is reported here, and the null check below then
                                    // stops the rest of the save.
                                    callback.Error(x);
                                }
                            }, shouldOpenDocuments: false);

                            waitHandler.WaitOne();
                            if (openedProject == null)
                            {
                               return; // There has been an error opening the new project.
                            }
                            finalProject = openedProject;
                        }
                    }
                    else if (project.IsNew)
                    {
                        // Asynchronously save the project
                        SaveProject(project, result.ProjectAction.File, x =>
                        {
                            // On success only the project's name is updated here; the SaveProject
                            // overload taking a file clears IsNew itself.
                            if (x.Succeeded)
                            {
                                // Update new project name.
                                project.Name = result.ProjectAction.Name;
                            }
                            else if (x.Is<ServiceError>(ServiceError.DocumentAlreadyExists) || x.Is<ServiceError>(ServiceError.CannotOverwriteOpenDocument))
                            {
                                // A clash with an existing or open document is not reported to the
                                // caller; the documents are handled as saved into another project
                                // instead.
                                savingInOtherProject = true;
                            }
                            else
                            {
                                // Any other failure is handed to the caller from inside this
                                // callback.
                                callback.Invoke(x);
                            }
                        });
                        
                    }
                    else if (project.ProjectFile.RootFolder.FullName != result.ProjectAction.File.RootFolder.FullName)
                    {
                        // The chosen root differs from this existing project's root. A new project
                        // is created there and saved, and this thread waits until the save's
                        // callback has set finalProject to the created project.
                        using (var waitHandler = new ManualResetEvent(false))
                        {
                            CreateNewProject(result.ProjectAction.File.RootFolder, result.ProjectAction.File.RootFolder.NameWithoutExtension, creationResult =>
                            {
                                // The save result is not inspected; the flag and finalProject are
                                // set and the wait is released whatever the save returned.
                                SaveProject(creationResult.Data, result.ProjectAction.File, saveProjectResult =>
                                {
                                    savingInOtherProject = true;
                                    finalProject = creationResult.Data;
                                    waitHandler.Set();
                                });
                            });

                            waitHandler.WaitOne();
                        }
                    }
                    else if(existingProject == null)
                    {
                        // Reached when the chosen root matches this project's root but no project
                        // file was found under it; the documents are still treated as moving to
                        // another project.
                        savingInOtherProject = true;
                    }

                }
            }

            // Remainging work to do after all the async operations that will trigger the save action.
            int failedCount = 0;
            // failedCount and actionCount are shared by every per-document callback below. The
            // operation completes only when actionCount reaches the number of document actions
            // while failedCount is still zero.
            int actionCount = 0;
            // Example: with three actions, one discarded and two saved, whichever of the three
            // finishes last runs the completion step and reports Saved. If one save fails,
            // failedCount stays above zero, the completion step never runs and the caller sees
            // only the failure.
            var totalActionCount = result.DocumentActions.Count;
            // Runs at most once, after the last document action succeeds. When saving elsewhere it
            // reopens the destination project's remembered open documents. Outside Save As it
            // refreshes the references of new items. It publishes LastProjectClosedAfterSaveEvent
            // when a close left no project open, and ProjectSaved for finalProject.
            Action afterSaveAction = () =>
            {
                if (savingInOtherProject)
                {
                    // Open the remaining unsaved documents that wont be opened in the project by default.
                    var recentlyUsedItems = UserRoot.Profile.GetPreferences(finalProject);
                    // Preferences are read for finalProject, the project the documents now belong
                    // to.
                    if (recentlyUsedItems != null)
                    {
                        if (recentlyUsedItems.RecentlyUsedItems != null)
                        {
                            // Remembered items flagged IsOpened are reopened in reverse of their
                            // stored order, and each open's result is ignored.
                            foreach (var item in recentlyUsedItems.RecentlyUsedItems.Where(x => x.IsOpened).Reverse())
                            {
                                OpenAndActivate(_repositoryServices.BuildFile(item.Reference), openResult => { });
                            }
                        }
                    }
                }

                // Skipped for Save As; otherwise every open item of the original project that is
                // still new gets a fresh tracked reference.
                if (!invokedFromSaveAsAction)
                {
                    UpdatedNewUnsavedItemsDocRefs(project);
                }
                if (invokedFromCloseAction && !allDiscarded && !OpenProjects.Any())
                {
                    // Close from closeIcon was approved one item has been to save and there are no projects open.
                    _eventAggregator.GetEvent<LastProjectClosedAfterSaveEvent>().Publish(new ProjectActionEventArgs(finalProject));
                }

                NotifyProjectSaved(finalProject);
            };

            // Processes the dialog's document actions. Discarded items are closed with their
            // changes thrown away. Kept items are saved, and when moving to another project each
            // one gets a new tracked file in finalProject built from a clone of its content, with
            // the documents' images copied across. Each save result feeds the shared counters.
            Action finishSave = () =>
            {
                // All clones are taken in a first pass, before the loop below saves, closes or
                // reopens anything.
                var originalFiles = new Dictionary<OpenItem, DataObject>();
                foreach (var action in result.DocumentActions)
                {
                    if (!action.Discard && savingInOtherProject)
                    {
                        originalFiles.Add(action.Item, action.Item.Content.Clone(true));
                    }
                }

                foreach (var action in result.DocumentActions)
                {
                    // Save those items that remains in the project.
                    if (action.Discard)
                    {
                        CloseConfirmed(action.Item, true);
                        actionCount++;
                        // A discard can be the last action to finish. It then completes the whole
                        // operation, running afterSaveAction only if at least one item was kept.
                        if (actionCount == totalActionCount && failedCount == 0)
                        {
                            if (!allDiscarded)
                            {
                                afterSaveAction();
                            }
                            // NotSaved only when every action was a discard; otherwise Saved.
                            callback.Ok(result.DocumentActions.All(x => x.Discard) ? SaveResult.NotSaved : SaveResult.Saved);
                        }
                    }
                    else
                    {
                        var updatedItemFile = action.File;
                        var updatedItemContent = action.Item.Content;
                        if (savingInOtherProject)
                        {
                            updatedItemContent = originalFiles[action.Item];
                            updatedItemFile = CreateNewVersionableFile(finalProject.CreateFolder(updatedItemFile.RelativeFolder), action.File.Name, updatedItemContent, RepositoryOptions.Tracked);

                            // Copy any images associated to the document.
                            ImageServices.CopyImagesToDestinyFolder(originalProject, finalProject, imagesInUnsavedDocuments);
                        }
                        // Save updated items.
                        Save(action.Item, updatedItemContent, updatedItemFile, saveResult =>
                        {
                            if (saveResult.Succeeded)
                            {
                                // When closing, each item is closed right after its own save
                                // succeeds, without discarding.
                                if (invokedFromCloseAction)
                                {
                                    CloseConfirmed(action.Item, false);
                                }
                                if (savingInOtherProject)
                                {
                                    // When moving, the item is reopened from its new file, which
                                    // the Save overload with a target project has just assigned to
                                    // action.Item.File through UpdateFolderStructure.
                                    OpenAndActivate(action.Item.File, openResult =>
                                    {
                                    });
                                }
                                actionCount++;
                                if (actionCount == totalActionCount && failedCount == 0)
                                {
                                    // Save the project after all documents have been saved.
                                    afterSaveAction();
                                    callback.Ok(SaveResult.Saved);
                                }
                            }
                            else
                            {
                                // The failure is counted so the completion step can no longer
                                // fire, and the caller receives each failed save's result.
                                failedCount++;
                                callback.Invoke(saveResult);
                            }
                        }, targetProject:finalProject);
                    }
                }
            };

            // Rename pairs come from the dialog. When there are any, references are refactored
            // first and finishSave runs afterwards, in a continuation scheduled on the
            // synchronization context current at this call.
            var hasRenameToDo = renamePairs.Any();
            if (hasRenameToDo)
            {
                _eventAggregator.GetEvent<ReferenceRefactorStartedEvent>().Publish(null);

                if (savingInOtherProject)
                {
                    _eventAggregator.GetEvent<ReferenceRefactorStartedEvent>().Publish(null);
                    // When the documents move to another project, the renamer also receives
                    // result.ItemsToSave; the other branch passes only the rename pairs.
                    ReferenceRefactorServices.Rename(result.ItemsToSave, renamePairs).ContinueWith(renameResult =>
                    {
                        _eventAggregator.GetEvent<ReferenceRefactorEndedEvent>().Publish(new ReferenceRefactorEndedEventArgs { RenameResult = renameResult.Result });
                        finishSave();
                    }, TaskScheduler.FromCurrentSynchronizationContext());
                }
                else
                {
                    // ReferenceRefactorEndedEvent is published with the rename result before
                    // finishSave starts the saves.
                    ReferenceRefactorServices.Rename(renamePairs).ContinueWith(renameResult =>
                    {
                        _eventAggregator.GetEvent<ReferenceRefactorEndedEvent>().Publish(new ReferenceRefactorEndedEventArgs { RenameResult = renameResult.Result });
                        finishSave();
                    }, TaskScheduler.FromCurrentSynchronizationContext());
                }
            }
            else
            {
                // With nothing to rename, the saves start immediately.
                finishSave();
            }
        }

        /// <summary>
        /// We want to refresh to reference because we save in other file name or the open items were new.
        /// </summary>
        private void UpdatedNewUnsavedItemsDocRefs(Project project)
        {
            // Only items whose IsNew is still set are touched. For each one the old tracked
            // reference is closed, a new tracked reference is created for the project's file with
            // the item's current content, the file and item are repointed to it, and references
            // elsewhere are renamed from the old value to the new one.
            var openedItems = GetProjectOpenItems(project);
            var newItems = openedItems.Where(x => x.IsNew);

            foreach (var item in newItems)
            {
                var oldReference = item.File.Content;
                var existingFile = project.GetFile(oldReference);

                _repositoryServices.Close(oldReference, false);
                var newReference = _repositoryServices.Create(existingFile, RepositoryOptions.Tracked, item.Content);
                existingFile.Content = newReference;
                item.File = existingFile;

                ReferenceRefactorServices.Rename(oldReference, newReference);
            }
        }

        #region Recover Project

        /// <summary>
        /// Asks the repository for the project that owns the reference. A loaded project is matched
        /// against already-open projects and passed on. DocumentDoesNotExist means the file has no
        /// parent project, so it is given the loose-files project instead. Other errors pass
        /// through.
        /// </summary>
        private void LoadParentProject(DocRef reference, AsyncCallback<Project> callback)
        {
            _repositoryServices.LoadParentProject(reference, x =>
            {
                if (x.Succeeded)
                {
                    var project = ResolveProject(x.Data.DataObject as Project);

                    // The compatibility handler runs its action immediately, so the callback
                    // receives the resolved project.
                    HandleProjectLoadedIndigoVersionCompatibility(project, callback, () => callback.Ok(project), performVersionCheck: true);
                }
                else if (x.Is<ServiceError>(ServiceError.DocumentDoesNotExist))
                {
                    var looseProject = LooseFilesProject;
                    callback.Ok(looseProject);
                }
                else
                {
                    callback.Error(x);
                }

            });
        }

        /// <summary>
        /// Keeps one Project instance per reference. If a project with the same reference is
        /// already open, the newly loaded project's files are merged into it and the open instance
        /// is returned. A null input returns null, because the predicate never matches.
        /// </summary>
        private Project ResolveProject(Project newProject)
        {
            var openedWithSameReference = Workspace.OpenProjects.FirstOrDefault(y => (newProject != null) && (y.Reference == newProject.Reference));
            if (openedWithSameReference != null)
            {
                // If the new project is the same already opened, we merge the changes.
                openedWithSameReference.MergeFiles(newProject);
                return openedWithSameReference;
            }
            return newProject;
        }

        /// <summary>
        /// Differs from the public Open only in its callback, which receives the full LoadResult.
        /// </summary>
        private void Open(File file, RepositoryOptions options, AsyncCallback<LoadResult> callback)
        {
            _repositoryServices.Load(file, options, callback);
        }

        /// <summary>
        /// Creates a File under parent and stores the repository's new reference in its Content, so
        /// the returned file can be opened or saved by reference straight away.
        /// </summary>
        private File CreateNewVersionableFile(IFolder parent, string fileName, DataObject content, RepositoryOptions options)
        {
            var file = new File(parent, fileName);
            file.Content = _repositoryServices.Create(file, options, content);
            return file;
        }

        private void NotifyDocumentBeforeClosed(OpenItem closedDocument)
        {
            _eventAggregator.GetEvent<DocumentBeforeClosedEvent>().Publish(new DocumentActionEventArgs(closedDocument));
        }

        /// <summary>
        /// True from the moment the recovered-documents window is shown until its close callback
        /// runs; NotifyDocumentsRecovered uses it to show the window only once while many recovered
        /// files open.
        /// </summary>
        public bool IsDocumentsRecoveredNotificationShowing { get; private set; }

        private void NotifyDocumentClosed(OpenItem closedDocument, bool changesDiscarded, bool updateRecentlyUsedItems = true)
        {
            if (updateRecentlyUsedItems)
            {
                UserRoot.Profile.ClearRestoreFlag(closedDocument.Project, closedDocument.File);
            }

            // The last argument tells subscribers whether this was the project's last open
            // document. It is computed against OpenItems at call time, so it can be true only if
            // the item was already removed, as Close does before calling here.
            _eventAggregator.GetEvent<DocumentClosedEvent>().Publish(
                new DocumentClosedEventArgs(
                    closedDocument,
                    changesDiscarded,
                    closedDocument.Project != null && OpenDocuments.All(od => od.Project != closedDocument.Project)));
        }

        /// <summary>
        /// Recently-used info is updated first (skipped while restoring or closing), then
        /// DocumentSaved is published.
        /// </summary>
        private void NotifyDocumentSaved(OpenItem savedDocument)
        {
            UpdateProfileRecentlyUsedInfo(savedDocument);
            _eventAggregator.GetEvent<DocumentSavedEvent>().Publish(new DocumentActionEventArgs(savedDocument));
        }

        private void NotifyDocumentsRecovered()
        {
            if (IsDocumentsRecoveredNotificationShowing == false)
            {
                IsDocumentsRecoveredNotificationShowing = true;
                _shellDialogServices.ShowRecoveredDocumentsWindow(() =>
                {
                    IsDocumentsRecoveredNotificationShowing = false;
                });
            }
        }
 
        private void NotifyProjectSaved(Project project)
        {
            _eventAggregator.GetEvent<ProjectSavedEvent>().Publish(new ProjectActionEventArgs(project));
        }

        /// <summary>
        /// Clears ActiveProject only when no projects remain open; its setter then deactivates the
        /// document and removes the profile selection. NotifyActiveProjectChanged does not start
        /// monitoring for new projects, so only non-new projects are unmonitored here.
        /// </summary>
        private void NotifyProjectClosed(Project project)
        {
            if (!OpenProjects.Any())
            {
                ActiveProject = null;
            }

            UserRoot.Profile.ClearRestoreFlag(project);
            _eventAggregator.GetEvent<ProjectClosedEvent>().Publish(new ProjectActionEventArgs(project));
            if (!project.IsNew)
            {
                _imageServices.UnmonitorImagesFolder(project.AssetsFolderPath);
            }
        }

        private void NotifyProjectRenamed(Project project)
        {
            _eventAggregator.GetEvent<ProjectRenamedEvent>().Publish(new ProjectActionEventArgs(project));
        }

        /// <summary>
        /// Stamps the project's last-opened time in UTC before publishing ProjectOpened.
        /// </summary>
        private void NotifyProjectOpened(Project project)
        {
            UpdateProfileRecentlyUsedInfo(project, DateTime.UtcNow);
            _eventAggregator.GetEvent<ProjectOpenedEvent>().Publish(new ProjectActionEventArgs(project));
        }

        /// <summary>
        /// Does nothing when the project is already active. Otherwise it monitors the images folder
        /// (except for new and loose-files projects), adds the project to the workspace, makes it
        /// active, and drops the active document if the project has no file for its reference. It
        /// then publishes ActiveProjectChanged. activeProject must be non-null, because it is
        /// dereferenced for logging before any check.
        /// </summary>
        private void NotifyActiveProjectChanged(Project activeProject)
        {
            if (ActiveProject != activeProject)
            {
                _Log.Debug("Activating project '{0}'", activeProject.ProjectFile);
                if (!activeProject.IsNew && !activeProject.IsForLooseFiles)
                {
                    _imageServices.MonitorImagesFolder(activeProject.AssetsFolderPath);
                }
                Workspace.AddOpenProject(activeProject);

                ActiveProject = activeProject;

                if (ActiveDocument != null && ActiveProject != null)
                {
                    // If the current active document is not a part of the active project, 
                    // we need to deactivate it.
                    var contentItem = ActiveProject.GetFile(ActiveDocument.ContentReference);
                    if (contentItem == null)
                    {
                        NotifyActiveDocumentChanged(null);
                    }
                }

                _eventAggregator.GetEvent<ActiveProjectChangedEvent>().Publish(new ActiveProjectChangedEventArgs(activeProject));
            }
        }

        /// <summary>
        /// Swaps IsActive and ActiveDocument when the item differs from the current one, or when a
        /// parameter is given, so the same document can be activated again with a new parameter.
        /// ActiveDocumentChanged is published on every call, even when nothing changed.
        /// </summary>
        private void NotifyActiveDocumentChanged(OpenItem item, object param = null)
        {
            if (ActiveDocument != item || param != null)
            {
                if (ActiveDocument != null)
                {
                    ActiveDocument.IsActive = false;

                    if (item == null)
                    {
                        _Log.Debug("Deactivating '{0}'.", ActiveDocument);
                    }
                }

                if (item != null)
                {
                    _Log.Debug("Activating '{0}' ('{1}')", item, param);
                }

                ActiveDocument = item;
                if (ActiveDocument != null)
                {
                    ActiveDocument.IsActive = true;
                }
            }

            _eventAggregator.GetEvent<ActiveDocumentChangedEvent>().Publish(new ActiveDocumentChangedEventArgs(item, param));
        }

        private void NotifyDocumentCreated(File file)
        {
            _eventAggregator.GetEvent<DocumentCreatedEvent>().Publish(new DocumentCreatedEventArgs(file));
        }

        private void NotifyDocumentOpened(OpenItem item, object param = null)
        {
            _eventAggregator.GetEvent<DocumentOpenedEvent>().Publish(new DocumentOpenedEventArgs(item, param));
        }

        private void NotifyDocumentDeleted(File file)
        {
            _eventAggregator.GetEvent<DocumentDeletedEvent>().Publish(new DocumentDeletedEventArgs(file));
        }

        private void NotifyDocumentRenamed(OpenItem renamedDocument, DocRef oldName, string newName)
        {
            _eventAggregator.GetEvent<DocumentRenamedEvent>().Publish(new DocumentRenamedEventArgs(renamedDocument, oldName, newName));
        }

        private void NotifyProfileChanged(Profile profile)
        {
            _eventAggregator.GetEvent<ProfileChangedEvent>().Publish(new ProfileChangedEventArgs(profile));
        }

        #endregion // Events

        /// <summary>
        /// Loads the file's current content with KeepCurrent and saves that. Used when only the
        /// file is known, as in CreateNewDocument and Delete, and for the retry after an overwrite
        /// prompt.
        /// </summary>
        private void Save(File file, bool closeAfterSave, bool overwrite, bool enableCancel, AsyncCallback<SaveResult> callback)
        {
            _repositoryServices.Load(file, RepositoryOptions.KeepCurrent, result =>
            {
                if (result.Succeeded)
                {
                    Save(file, result.Data.DataObject, closeAfterSave, overwrite, enableCancel, callback);
                }
                else
                {
                    callback.Error(result);
                }
            });
        }

        /// <summary>
        /// Saves content under the file's reference. On success thumbnails are refreshed and, if
        /// asked, the document is closed. If the repository reports DocumentWasModified, the user
        /// is asked whether to overwrite: Yes retries with overwrite set, No reports NotSaved, and
        /// Cancel, which is only offered when enableCancel is set, reports Canceled. Other errors
        /// pass straight through.
        /// </summary>
        private void Save(File file, DataObject content, bool closeAfterSave, bool overwrite, bool enableCancel, AsyncCallback<SaveResult> callback)
        {
            _repositoryServices.Save(file, content, overwrite, (AsyncResult result) =>
            {
                if (result.Succeeded)
                {
                    if (_thumbnailServices != null)
                        _thumbnailServices.UpdateThumbnails(file.Content);

                    if (closeAfterSave)
                    {
                        Close(file.Content, false);
                    }

                    callback.Ok(SaveResult.Saved);
                }
                else
                {
                    if (result.Is<ServiceError>(ServiceError.DocumentWasModified))
                    {
                        _notificationServices.Show(
                            enableCancel ? Models.Presentation.Interactions.NotificationType.YesNoCancel : Models.Presentation.Interactions.NotificationType.YesNo, SR.TheDesignHasBeenModifiedExternallyDoYouWantToOverwriteTheChanges,
                            reply =>
                            {
                                if (reply.IsYes)
                                {
                                    // The retry goes through the loading overload, which fetches
                                    // the content again with KeepCurrent before saving with
                                    // overwrite set; closeAfterSave and enableCancel are kept.
                                    Save(file, closeAfterSave, overwrite: true, enableCancel: enableCancel, callback: callback);
                                }
                                else if (reply.IsNo)
                                {
                                    callback.Ok(SaveResult.NotSaved);
                                }
                                else if (reply.IsCancel)
                                {
                                    callback.Ok(SaveResult.Canceled);
                                }
                            });
                    }
                    else
                    {
                        callback.Error(result);
                    }
                }
            });
        }

        private DocRef BuildReference(File file)
        {
            return _repositoryServices.BuildReference(file);
        }

        /// <summary>
        /// Prefers the item's ContentReference and asks the repository to build one from the file
        /// only when that is null.
        /// </summary>
        private DocRef BuildReference(OpenItem item)
        {
            if (item.ContentReference != null)
            {
                return item.ContentReference;
            }

            return _repositoryServices.BuildReference(item.File);
        }

        /// <summary>
        /// Returns Project followed by the counter and then advances it. For example, with
        /// NextProjectNumber at 3 it returns Project3 and leaves 4.
        /// </summary>
        private string GetNewProjectName()
        {
            var newProjectName = "Project" + NextProjectNumber;
            NextProjectNumber += 1;
            return newProjectName;
        }

        /// <summary>
        /// Writes the project's recently-used entry with the optional last-opened time and flushes
        /// the repository; a null time is passed to the profile as it is.
        /// </summary>
        private void UpdateProfileRecentlyUsedInfo(Project project, DateTime? lastOpened = null)
        {
            if (IsRestoringEnvironment || IsClosingEnvironment)
            {
                return; // Ignore recently on start environment action selections.
            }

            UserRoot.Profile.UpdateRecentlyUsedInfo(project, lastOpened);
            _repositoryServices.Flush();
        }

        /// <summary>
        /// Same as the project overload, but writes the document's entry under its project.
        /// </summary>
        private void UpdateProfileRecentlyUsedInfo(OpenItem item, DateTime? lastOpened = null)
        {
            if (IsRestoringEnvironment || IsClosingEnvironment)
            {
                return; // Ignore recently on start environment action selections.
            }

            UserRoot.Profile.UpdateRecentlyUsedInfo(item.Project, item.File, lastOpened);
            _repositoryServices.Flush();
        }

        /// <summary>
        /// Only writes when both project and file are non-null; the repository is flushed after the
        /// profile is updated.
        /// </summary>
        private void UpdateProfileSelectedDocument(Project project, File file)
        {
            if (IsRestoringEnvironment || IsClosingEnvironment)
            {
                return; // Ignore selection on start or close environment.
            }

            if (project != null && file != null)
            {
                UserRoot.Profile.UpdateSelectedDocument(project, file);

                _repositoryServices.Flush();
            }
        }

        /// <summary>
        /// Mirror of UpdateProfileSelectedDocument that removes the entry; the same restore/close
        /// guard and null checks apply.
        /// </summary>
        private void RemoveProfileSelectedDocument(Project project, File file)
        {
            if (IsRestoringEnvironment || IsClosingEnvironment)
            {
                return; // Ignore selection on start or close environment.
            }

            if (project != null && file != null)
            {
                UserRoot.Profile.RemoveSelectedDocument(project, file);
                _repositoryServices.Flush();
            }
        }

        /// <summary>
        /// Removes the project's selected mark in the profile and flushes, with the same guard
        /// against restore and close.
        /// </summary>
        private void RemoveProfileSelectedProject(Project project)
        {
            if (IsRestoringEnvironment || IsClosingEnvironment)
            {
                return; // Ignore selection on start or close environment.
            }

            if (project != null)
            {
                UserRoot.Profile.RemoveSelectedProject(project.ProjectFile);
                _repositoryServices.Flush();
            }
        }

        #region SaveItemsAndProject

        /// <summary>
        /// Saves the projects in sequence through CallAfter, starting from a Saved result and
        /// passing closingEnvironment on to each SaveProject call.
        /// </summary>
        private void SaveProjects(IEnumerable<Project> projects, AsyncCallback<SaveResult> callback, bool closingEnvironment = false)
        {
            // When the project is saved in a different file we need to only save the file. The project will be generated after.

            callback.NotNull("callback");
#pragma warning disable 612,618
            // The predicate is true for a failed result or a result that was not canceled, and
            // false once a project's save reports Canceled.
            callback.CallAfter<Project, SaveResult>(SaveResult.Saved, projects, (result, index) => !result.Succeeded || !result.Data.IsCanceled,
                (project, saveCallback) => {
                    SaveProject(project, saveCallback, closingEnvironment);
             });
#pragma warning restore 612,618
        }

        /// <summary>
        /// Opens a project and, when shouldOpenDocuments is set, reopens the documents the profile
        /// remembers as open. A loose project is not loaded: the shared loose-files project is
        /// activated and its remembered files are opened. Otherwise the file is loaded tracked and
        /// matched against open projects. A new project is only activated. An existing one is
        /// activated, recorded as opened and has its remembered and recovered files opened, all
        /// inside the compatibility handler's action.
        /// </summary>
        private void OpenProjectInternal(File projectFile, AsyncCallback<Project> callback, bool isLoose = false, bool shouldOpenDocuments = true, bool checkIndigoProjectVersion = false)
        {
            projectFile.NotNull("projectFile");
            callback.NotNull("callback");

            if (isLoose)
            {
                var looseFilesProject = LooseFilesProject;
                NotifyActiveProjectChanged(looseFilesProject);

                NotifyProjectOpened(looseFilesProject);

                var projectPreferences = UserRoot.Profile.GetPreferences(looseFilesProject);

                if (shouldOpenDocuments)
                {
                    // Each remembered item flagged IsOpened whose reference the repository can
                    // turn into a File is opened through OpenAndActivate by OkAfterParallel, with
                    // the loose project as the result value; the string in each tuple is empty.
                    callback.OkAfterParallel(looseFilesProject, projectPreferences.RecentlyUsedItems.Reverse().Where(x => x.IsOpened)
                        .Select(item => new Tuple<File, string>(_repositoryServices.BuildFile(item.Reference), String.Empty))
                        .Where(t => t.Item1 != null), (item, openCallback) =>
                        {
                            OpenAndActivate(item.Item1, openCallback);
                        });
                }
                else
                {
                    callback.Ok(looseFilesProject);
                }
            }
            else
            {
                _repositoryServices.Load(projectFile, RepositoryOptions.Tracked, (AsyncResult<LoadResult> loadResult) =>
                {
                    if (loadResult.Succeeded)
                    {
                        var project = ResolveProject(loadResult.Data.DataObject as Project);
                        if (project != null)
                        {
                            // A new project only needs activating. The counter is recomputed so
                            // that the next generated name is above every open new project's
                            // number.
                            if (project.IsNew)
                            {
                                NotifyActiveProjectChanged(project);
                                NotifyProjectOpened(project);
                                AdjustNewProjectCounter();
                                callback.Ok(project);
                                return;
                            }

                            Action choosenAction = () =>
                            {
                                // The project file's reference is rebuilt before the project is
                                // activated.
                                project.ProjectFile.Content = BuildReference(project.ProjectFile);

                                // Checked before NotifyActiveProjectChanged adds the project to
                                // the workspace, so it tells a first open from a re-open; the
                                // recovered-documents window appears only on a first open.
                                var wasOpenAlready = OpenProjects.Contains(project);
                            
                                NotifyActiveProjectChanged(project);
                                NotifyProjectOpened(project);

                                var projectPreferences = UserRoot.Profile.GetPreferences(project);
                                if (shouldOpenDocuments && projectPreferences != null)
                                {
                                    // Remembered items come in reverse of their stored order and
                                    // are resolved to the project's own files, dropping any the
                                    // project no longer has. Union with the recovered files
                                    // removes duplicates by the File type's equality.
                                    var filesToOpen = projectPreferences.RecentlyUsedItems.Reverse().Where(x => x.IsOpened).Select(item => project.GetFile(item.Reference)).Where(t => t != null);
                                    var filesWithRecoveredChanges = project.GetAllFiles().Where(x => x.IsRecovered).ToList(); // We decided this files be opened together.

                                    if (filesWithRecoveredChanges.Count > 0 && !wasOpenAlready)
                                    {
                                        NotifyDocumentsRecovered();
                                    }
                                    callback.OkAfterParallel(project, filesToOpen.Union(filesWithRecoveredChanges), (item, openCallback) =>
                                    {
                                        OpenAndActivate(item, openCallback);
                                    });
                                }
                                else
                                {
                                    callback.Ok(project);
                                }
                            };

                            HandleProjectLoadedIndigoVersionCompatibility(project, callback, choosenAction, checkIndigoProjectVersion);
                        }
                        else
                        {
                            // A load that yields no Project object is reported as
                            // DocumentDoesNotExist.
                            callback.Error(ServiceError.DocumentDoesNotExist);
                        }

                    }
                    else
                    {
                        callback.Error(loadResult);
                    }
                });
            }

        }

        /// <summary>
        /// Runs the given action immediately and synchronously within this call.
        /// </summary>
        private void HandleProjectLoadedIndigoVersionCompatibility(Project project, AsyncCallback<Project> callback, Action action, bool performVersionCheck)
        {
            action();
        }

        private bool DoesProjectBelongToOlderVersion(Project project)
        {
            return Features.IsOlderMajorVersion(project.IndigoVersion);
        }

        /// <summary>
        /// Stamps the current major version on the project and saves it. If the save throws, the
        /// old version is put back so the in-memory project matches what was stored, and the error
        /// is logged.
        /// </summary>
        private void UpdateProjectVersion(Project project)
        {
            var oldVersion = project.IndigoVersion;
            project.IndigoVersion = Features.GetMajorVersion();
            try
            {
                SaveReference(project.ProjectFile.Content, project);
            }
            catch (Exception e)
            {
                project.IndigoVersion = oldVersion;
                _Log.Error("Couldn't write project indigo version", e);
            }
        }

        /// <summary>
        /// Sets NextProjectNumber to one more than the highest number found in the file names of
        /// open new projects that start with Project. For example, open new projects Project2 and
        /// Project5 (each with the project extension) give 6. Remainders that do not parse as
        /// integers are ignored, and with no matches the counter becomes 1.
        /// </summary>
        private void AdjustNewProjectCounter()
        {
            var newProjectNumbers = OpenProjects.Where(x => x.IsNew && x.ProjectFile != null && x.ProjectFile.Name.StartsWith("Project"))
                .Select(x => x.ProjectFile.Name.Replace("Project", String.Empty).Replace(Project.FileExtension, String.Empty));

            int maxNumber = 0;
            int number;
            foreach (var numberText in newProjectNumbers)
            {
                if (int.TryParse(numberText, NumberStyles.Integer, CultureInfo.InvariantCulture, out number) && number > maxNumber)
                {
                    maxNumber = number;
                }
            }

            NextProjectNumber = maxNumber + 1;
        }

        #endregion // SaveItemsAndProject

        #region Service Members

        /// <summary>
        /// Unbinds the action manager and disposes the editors of all open documents; the open
        /// items themselves stay in the workspace.
        /// </summary>
        public void Dispose()
        {
            _uiActionManager.Unbind();
            if (Workspace != null)
            {
                foreach (var item in OpenDocuments)
                {
                    var documentEditor = item.DocumentEditor as IDocumentEditor;
                    if (documentEditor != null)
                    {
                        documentEditor.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Uses UncommitedItems, which counts every new item, unlike the per-item overload that
        /// needs a non-undoable change before a new item counts.
        /// </summary>
        public bool HasUncommitedChanges(Project project)
        {
            return UncommitedItems.FirstOrDefault(x => x.Project == project) != null;
        }

        /// <summary>
        /// Creates a new project in a folder under the auto-recover new-projects location and
        /// returns it, blocking until the creation callback has run. The project made up front is
        /// replaced by whatever that callback delivers.
        /// </summary>
        public Project CreateNewProject()
        {
            var newProject = Project.CreateProject(Features.GetMajorVersion());
            using (var waitHandler = new ManualResetEvent(false))
            {
                var projectName = GetNewProjectName();
                // The folder's Name joins the auto-recover folder and the generated name, so
                // Project3 lands in a Project3 subfolder of that location.
                var projectFolder = new Folder { Name = Path.Combine(AutoRecoverServices.NewProjectsAutoRecoverFolder, projectName) };
                CreateNewProject(projectFolder, projectName, result =>
                {
                    newProject = result.Data;
                    waitHandler.Set();
                });

                waitHandler.WaitOne();
            }

            return newProject;
        }

        public DataDocument GetOwnerDocument(IDocument document)
        {
            return _repositoryServices.GetOwnerDocument(document.Content);
        }

        /// <summary>
        /// Synchronous lookup that blocks until the repository reports the folder's parent project.
        /// It returns null on failure or when the result is not a Project. Unlike
        /// LoadParentProject, it neither matches against open projects nor falls back to the
        /// loose-files project.
        /// </summary>
        public Project GetParentProject(Folder folder)
        {
            Project project = null;
            using (var waitHandler = new ManualResetEvent(false))
            {
                var reference = BuildReference(folder);
                _repositoryServices.LoadParentProject(reference, result =>
                {
                    if (result.Succeeded)
                    {
                        project = result.Data.DataObject as Project;
                    }
                    waitHandler.Set();
                });

                waitHandler.WaitOne();
            }

            return project;
        }

        /// <summary>
        /// Only open files are affected. The open item is found by full name, and both the item and
        /// its repository reference are marked modified; a file that is not open is ignored.
        /// </summary>
        public void MarkAsModified(File file)
        {
            file.NotNull("file");

            var openItem = Workspace.OpenItems.FirstOrDefault(o => FolderExtensions.AreEqualFullNames(o.File, file));
            if (openItem != null)
            {
                openItem.MarkModified();
                _repositoryServices.MarkAsModified(file.Content);
            }
        }

        public bool IsModified(File file)
        {
            var openItem = Workspace.OpenItems.FirstOrDefault(o => FolderExtensions.AreEqualFullNames(o.File, file));
            return openItem != null && openItem.IsModified;
        }

        /// <summary>
        /// Compares full names with ordinal string equality, whereas IsModified and MarkAsModified
        /// use FolderExtensions.AreEqualFullNames.
        /// </summary>
        public bool IsOpen(File file)
        {
            return OpenDocuments.Any(x => x.File.FullName == file.FullName);
        }

        /// <summary>
        /// Returns an empty string rather than null when the element carries no document id.
        /// </summary>
        public string GetProjectRootPath(DataObject element)
        {
            var reference = DocRefDataType.GetDocumentId(element);
            if (reference == null)
            {
                return String.Empty;
            }

            return reference.RootPath;
        }

        /// <summary>
        /// Null when the repository finds no owning document; otherwise the File is recovered from
        /// the owner document's root object.
        /// </summary>
        public File GetContentFile(DataObject dataObject)
        {
            var ownerDocument = _repositoryServices.GetOwnerDocument(dataObject);
            if (ownerDocument == null)
            {
                return null;
            }

            return File.GetSource(ownerDocument.RootObject);
        }

        /// <summary>
        /// Returns the first free name for the type in parent, with the extension cut off by
        /// length. For example, with prefix Page, extension .x, and Page.x and Page1.x present, the
        /// free name Page2.x becomes Page2.
        /// </summary>
        public string GetNewFileName(IFolder parent, DocumentType documentType)
        {
            var documentServices = _documentTypeServices.GetDocumentServices(documentType);
            var fileExtension = documentServices.FileExtension;
            var newFileName = GetNewFileName(parent, fileExtension.NewFilePrefix, fileExtension.Extension);
            return newFileName.Substring(0, newFileName.Length - fileExtension.Extension.Length);
        }

        /// <summary>
        /// Each call creates a fresh new project to hold the document, then delegates to the folder
        /// overload with tracked options.
        /// </summary>
        public File CreateNewDocument(DocumentType documentType, string baseName = null, CreateDocumentOptions documentOptions = null)
        {
            var project = CreateNewProject();
            return CreateNewDocument(project, documentType, RepositoryOptions.Tracked, baseName, documentOptions);
        }

        /// <summary>
        /// Builds content through the type's document services and picks the first free name from
        /// baseName or the type's prefix. It activates parent when that is a project, registers a
        /// versionable file and publishes DocumentCreated. The first screen created in a project
        /// with no start screens becomes its start screen. With save set, the content-loading Save
        /// runs and its result is ignored.
        /// </summary>
        public File CreateNewDocument(IFolder parent, DocumentType documentType, RepositoryOptions options, string baseName = null, CreateDocumentOptions documentOptions = null, bool save = false)
        {
            var documentServices = _documentTypeServices.GetDocumentServices(documentType);
            var document = documentServices.CreateNewContent(parent, documentOptions);
            var fileExtension = documentServices.FileExtension;
            var fileName = GetNewFileName(parent, String.IsNullOrEmpty(baseName) ? fileExtension.NewFilePrefix : baseName, fileExtension.Extension);

            var project = parent as Project;
            if (project != null)
            {
                NotifyActiveProjectChanged(project);
            }

            var file = CreateNewVersionableFile(parent, fileName, document.Content, options);

            // A screen is recognised by comparing the new file's extension with the Screen
            // document type's extension.
            if (project != null && fileExtension.Extension == _documentTypeServices.GetDocumentServices(DocumentType.Screen).FileExtension.Extension && project.StartScreens.Count == 0)
            {
                AddStartScreen(file, project);
            }

            if (save)
            {
                Save(file, false, false, false, x => { });
            }

            NotifyDocumentCreated(file);
            return file;
        }

        /// <summary>
        /// Identical device, orientation and viewport return true without writing. A change is
        /// saved for existing projects and rolled back if the write throws.
        /// </summary>
        public bool SetDefaultViewport(DeviceInfo deviceInfo, Dimensions size, Project project)
        {
            if (project != null)
            {
                if (project.Defaults.Device.Id == deviceInfo.Id && project.Defaults.Device.Orientation == deviceInfo.Orientation && (OptionalDimensions)size == project.Defaults.Viewport)
                {
                    return true;
                }

                var oldDeviceId = project.Defaults.Device.Id;
                var oldOrientation = project.Defaults.Device.Orientation;
                var oldViewport = project.Defaults.Viewport;

                // The previous values are kept just above so a failed write can restore them. For
                // a new project the change is made in memory only and nothing is written.
                project.Defaults.Device.Id = deviceInfo.Id;
                project.Defaults.Device.Orientation = deviceInfo.Orientation;
                project.Defaults.Viewport = (OptionalDimensions)size;
                try
                {
                    if (!project.IsNew)
                    {
                        SaveReference(project.ProjectFile.Content, project);
                    }
                }
                catch (Exception e)
                {
                    project.Defaults.Device.Id = oldDeviceId;
                    project.Defaults.Device.Orientation = oldOrientation;
                    project.Defaults.Viewport = oldViewport;
                    _Log.Error("Couldn't write project defaults", e);
                    return false;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Adds the file's reference to StartScreens if it is absent, and persists the project when
        /// it is not new. If persisting throws, the reference is removed again and false is
        /// returned. A reference already present returns true without writing.
        /// </summary>
        public bool AddStartScreen(File file, Project project)
        {
            var reference = file.Content;
            if (!project.StartScreens.Contains(reference))
            {
                project.StartScreens.Add(reference);
                try
                {
                    if (!project.IsNew)
                    {
                        SaveReference(project.ProjectFile.Content, project);
                    }
                }
                catch (Exception)
                {
                    project.StartScreens.Remove(reference);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// An open document matching by full name is activated together with its project. Otherwise
        /// a matching open project file activates just that project. False means neither is open;
        /// nothing is loaded here.
        /// </summary>
        public bool Activate(File file, object parameter = null)
        {
            file.NotNull("file");

            var openItem = _workspace.OpenItems.Find(o => FolderExtensions.AreEqualFullNames(o.File, file));
            if (openItem != null)
            {
                NotifyActiveDocumentChanged(openItem, parameter);
                NotifyActiveProjectChanged(openItem.Project);
                return true;
            }

            var project = _workspace.OpenProjects.Find(o => FolderExtensions.AreEqualFullNames(o.ProjectFile, file));
            if (project != null)
            {
                NotifyActiveProjectChanged(project);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Only the active document can be deactivated; any other item returns false and nothing
        /// changes.
        /// </summary>
        public bool Deactivate(OpenItem openItem)
        {
            if (openItem == ActiveDocument)
            {
                NotifyActiveDocumentChanged(null);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Throws InvalidOperationException when no document is active. Otherwise it saves the
        /// active document to the given file with no target project, so the item stays open in its
        /// own project.
        /// </summary>
        public void SaveCurrentAs(File updatedItemFile, AsyncCallback<SaveResult> callback)
        {
            updatedItemFile.NotNull("updatedItemFile");
            callback.NotNull("callback");

            var currentItem = ActiveDocument;
            if (currentItem == null)
            {
                throw new InvalidOperationException(SR.NoCurrentItem);
            }

            Save(ActiveDocument, ActiveDocument.Content, updatedItemFile, callback);
        }

        /// <summary>
        /// Duplicates the item's file as a new tracked file, opens it, and shows the
        /// unsaved-documents dialog for the duplicate in Save As mode, taking ActiveDocument as the
        /// duplicate once it has opened. If that save fails or is canceled, the duplicate is closed
        /// again with the close result ignored. The original item is left as it was.
        /// </summary>
        public void SaveAs(OpenItem item, AsyncCallback<SaveResult> callback)
        {
            callback.NotNull("callback");
            item.NotNull("item");

            var duplicatedFile = Duplicate(item.File, RepositoryOptions.Tracked);
            OpenAndActivate(duplicatedFile, x =>
            {
                var project = ActiveDocument.Project;
                var items = new List<OpenItem> { ActiveDocument };
                ShowUnsavedDocumentsWindow(project, items, result =>
                {
                    if (!result.Succeeded || result.Data.IsCanceled)
                    {
                        Close(ActiveDocument, y => { });
                    }

                    callback.Invoke(result);
                }, invokedFromSaveAsAction: true);
            });
        }

        public void SaveCurrentAs(AsyncCallback<SaveResult> callback)
        {
            SaveAs(ActiveDocument, callback);
        }

        /// <summary>
        /// Renames the item's document in the repository. With activeDocument set, nothing is
        /// renamed when no document is active or the name equals the active document's file name.
        /// On success the item is repointed to the renamed file, and a new item gets a non-undoable
        /// change flag so HasUncommitedChanges counts it. The rename is published, the profile
        /// entry updated and flushed, and references refactored before the callback receives the
        /// refactor result.
        /// </summary>
        public void Rename(OpenItem openItem, string updatedItemName, AsyncCallback<RenameResult> callback, bool activeDocument = true)
        {
            if (activeDocument)
            {
                if (ActiveDocument == null || updatedItemName == ActiveDocument.File.Name)
                {
                    callback.Ok(new RenameResult());
                    return;
                }
            }

            var oldName = openItem.File.Content;
            var newName = updatedItemName;
            // A clone is kept because openItem.File is replaced on success, while the old
            // reference and file are still needed for the profile update and the refactor.
            var oldFile = openItem.File.Clone(true);
            _repositoryServices.RenameDocument(updatedItemName, openItem.File, openItem.Content, result =>
            {
                if (result.Succeeded)
                {
                    openItem.File = result.Data;
                    if (openItem.IsNew)
                    {
                        openItem.IsModifiedWithNonUndoableOperation = true;
                    }

                    NotifyDocumentRenamed(openItem, oldName, newName);
                    UserRoot.Profile.RenameRecentlyUsedItem(openItem.Project, oldFile, openItem.File);
                    _repositoryServices.Flush();

                    _eventAggregator.GetEvent<ReferenceRefactorStartedEvent>().Publish(null);
                    ReferenceRefactorServices.Rename(oldFile.Content, openItem.File.Content).ContinueWith(renameResult =>
                    {
                        _eventAggregator.GetEvent<ReferenceRefactorEndedEvent>().Publish(new ReferenceRefactorEndedEventArgs { RenameResult = renameResult.Result });
                        callback.Ok(renameResult.Result);
                    }, TaskScheduler.FromCurrentSynchronizationContext());
                }
                else
                {
                    callback.Error(result);
                }
            });
        }

        /// <summary>
        /// Renames a document that need not be open. A temporary OpenItem wraps the renamed file
        /// only for the published event and is never added to the workspace. The profile entry is
        /// updated under ActiveProject.
        /// </summary>
        public void Rename(File file, DataObject dataObject, string updatedItemName, AsyncCallback<RenameResult> callback)
        {
            var oldName = file.Content;
            var newName = updatedItemName;
            var oldFile = file.Clone(true);
            _repositoryServices.RenameDocument(updatedItemName, file, dataObject, result =>
            {
                if (result.Succeeded)
                {
                    var renamedFile = result.Data;
                    var renamedItem = new OpenItem { Content = dataObject, File = renamedFile };

                    NotifyDocumentRenamed(renamedItem, oldName, newName);
                    UserRoot.Profile.RenameRecentlyUsedItem(ActiveProject, oldFile, renamedFile);
                    _repositoryServices.Flush();

                    _eventAggregator.GetEvent<ReferenceRefactorStartedEvent>().Publish(null);
                    ReferenceRefactorServices.Rename(oldFile.Content, renamedFile.Content).ContinueWith(renameResult =>
                    {
                        _eventAggregator.GetEvent<ReferenceRefactorEndedEvent>().Publish(new ReferenceRefactorEndedEventArgs { RenameResult = renameResult.Result });
                        callback.Ok(renameResult.Result);
                    }, TaskScheduler.FromCurrentSynchronizationContext());
                }
                else
                {
                    callback.Error(result);
                }
            });
        }

        /// <summary>
        /// A request with the same name completes at once. A new project is renamed in memory only,
        /// and the counter is recomputed because the name may have left or joined the ProjectN
        /// pattern. Otherwise the repository renames it, and the profile update, flush and event
        /// run whatever the result before the result is passed on.
        /// </summary>
        public void RenameProject(Project project, string updatedProjectName, AsyncCallback callback)
        {
            if (updatedProjectName == project.Name)
            {
                callback.Ok();
                return;
            }

            if (project.IsNew)
            {
                project.Name = updatedProjectName;
                AdjustNewProjectCounter();
                NotifyProjectRenamed(project);
                callback.Ok();
                return;
            }

            var oldReference = project.Reference;
            _repositoryServices.RenameProject(updatedProjectName, project, result =>
            {
                UserRoot.Profile.RenameRecentlyUsedProject(oldReference, project);
                _repositoryServices.Flush();
                NotifyProjectRenamed(project);
                callback.Invoke(result);
            });
        }

        /// <summary>
        /// New items go through the unsaved-documents dialog. Existing ones are written in place
        /// with no overwrite and no cancel option, then marked saved and announced on success; the
        /// result is passed on in both cases.
        /// </summary>
        public void Save(OpenItem item, AsyncCallback<SaveResult> callback)
        {
            callback.NotNull("callback");
            item.NotNull("item");

            if (item.IsNew)
            {
                ShowUnsavedDocumentsWindow(item.Project, new List<OpenItem> { item }, callback);
                return;
            }

            Save(item.File, item.Content, closeAfterSave: false, overwrite: false, enableCancel: false, callback: result =>
            {
                if (result.Succeeded)
                {
                    item.MarkSaved();
                    NotifyDocumentSaved(item);
                }

                callback.Invoke(result);
            });
        }

        public void SaveCurrent(AsyncCallback<SaveResult> callback)
        {
            Save(ActiveDocument, callback);
        }

        /// <summary>
        /// Synchronous save by reference. SetDefaultViewport, AddStartScreen and
        /// UpdateProjectVersion wrap it in try/catch so they can roll back their in-memory change
        /// when it throws.
        /// </summary>
        public void SaveReference(DocRef reference, DataObject data)
        {
            _repositoryServices.Save(reference, data);
        }

        /// <summary>
        /// Stores the loaded user root in the workspace on success; until then the UserRoot
        /// property throws. The result is passed on either way.
        /// </summary>
        public void OpenUserRoot(string id, AsyncCallback<UserRoot> callback)
        {
            id.NotNull("id");
            callback.NotNull("callback");

            _repositoryServices.GetUserRoot(id, result =>
            {
                if (result.Succeeded)
                {
                    _workspace.UserRoot = result.Data;
                }

                callback.Invoke(result);
            });
        }

        /// <summary>
        /// A null file is ignored without calling back. A project file is opened as a project and
        /// its result discarded, so callback is only used for documents.
        /// </summary>
        public void OpenAndActivate(File file, AsyncCallback<DataObject> callback, object parameter = null, bool setAsActive = true, bool setAsModified = false)
        {
            if (file == null)
            {
                return;
            }

            if (file.Extension == Project.FileExtension)
            {
                OpenProject(file, x => { }, false);
                return;
            }

            OpenAndActivateInternal(file, callback, false, parameter, setAsActive, setAsModified);
        }

        /// <summary>
        /// Opens a document as a workspace item. An existing item with the same content reference
        /// is reused and activated if requested. Otherwise the file is loaded tracked and wrapped
        /// in a new OpenItem, marked modified when setAsModified is set or the file was recovered.
        /// DocumentOpened is published, the item is activated if asked, and it is recorded in the
        /// profile as recently used and selected.
        /// </summary>
        public void OpenAndActivateItem(File file, AsyncCallback<DataObject> callback, object parameter = null, bool setAsActive = true, bool setAsModified = false)
        {
            file.NotNull("file");
            callback.NotNull("callback");

            OpenItem openItem = null;
            try
            {
                // A failing lookup is logged and treated as not open, so the file is loaded fresh.
                openItem = _workspace.OpenItems.Find(o => o.File.Content == file.Content);
            }
            catch (Exception e)
            {
                _Log.Error(e, "Counldn't retrieve open item");
            }

            if (openItem != null)
            {
                if (setAsActive)
                {
                    NotifyActiveDocumentChanged(openItem, parameter);
                }

                callback.Ok(openItem.Content);
                return;
            }

            Open(file, RepositoryOptions.Tracked, (AsyncResult<LoadResult> result) =>
            {
                if (result.Succeeded)
                {
                    var newItem = new OpenItem
                    {
                        File = file,
                        Content = result.Data.DataObject,
                        IsModified = setAsModified || file.IsRecovered
                    };

                    _workspace.OpenItems.Add(newItem);
                    NotifyDocumentOpened(newItem, parameter);
                    if (setAsActive)
                    {
                        NotifyActiveDocumentChanged(newItem, parameter);
                    }

                    UpdateProfileRecentlyUsedInfo(newItem, DateTime.UtcNow);
                    UpdateProfileSelectedDocument(newItem.Project, newItem.File);
                    callback.Ok(result.Data.DataObject);
                }
                else
                {
                    callback.Error(result);
                }
            });
        }

        /// <summary>
        /// Unwraps LoadResult to its DataObject. An UnhandledError marks the file as corrupt before
        /// the error is passed on.
        /// </summary>
        public void Open(File file, RepositoryOptions options, AsyncCallback<DataObject> callback)
        {
            Open(file, options, (AsyncResult<LoadResult> result) =>
            {
                if (result.Succeeded)
                {
                    callback.Ok(result.Data.DataObject);
                    return;
                }

                if (result.Is<ServiceError>(ServiceError.UnhandledError))
                {
                    file.IsCorrupt = true;
                }

                callback.Error(result);
            });
        }

        /// <summary>
        /// A file that already exists in the repository is first saved with overwrite, with this
        /// thread blocked until that save calls back; the save's own result is ignored. It is then
        /// deleted, and an exception in either step is reported and ends the call. Every file, new
        /// or not, is then closed with changes discarded, removed from the active project and the
        /// open items, its reference closed, and DocumentDeleted published.
        /// </summary>
        public void Delete(File file, AsyncCallback callback)
        {
            file.NotNull("file");
            callback.NotNull("callback");

            if (!file.IsNew)
            {
                try
                {
                    using (var waitHandler = new ManualResetEvent(false))
                    {
                        Save(file, closeAfterSave: false, overwrite: true, enableCancel: false, callback: x =>
                        {
                            waitHandler.Set();
                        });

                        waitHandler.WaitOne();
                    }

                    _repositoryServices.Delete(file);
                }
                catch (Exception e)
                {
                    callback.Error(e);
                    return;
                }
            }

            var reference = file.Content;
            Close(reference, true);
            if (ActiveProject != null)
            {
                ActiveProject.RemoveFile(file);
            }

            var openItem = _workspace.OpenItems.Find(o => FolderExtensions.AreEqualFullNames(o.File, file));
            if (openItem != null)
            {
                _workspace.OpenItems.Remove(openItem);
            }

            _repositoryServices.Close(reference, true);
            NotifyDocumentDeleted(file);
            callback.Ok();
        }

        /// <summary>
        /// Restores the file under the active project's root folder and announces it as created;
        /// any exception, including one caused by a null ActiveProject, is reported through the
        /// callback.
        /// </summary>
        public void UndoDelete(File file, AsyncCallback callback)
        {
            try
            {
                _repositoryServices.UndoDelete(ActiveProject.ProjectFile.RootFolder, file);
                NotifyDocumentCreated(file);
            }
            catch (Exception e)
            {
                callback.Error(e);
                return;
            }

            callback.Ok();
        }

        /// <summary>
        /// Prompts only when HasUncommitedChanges(item) holds; otherwise the item is closed with
        /// changes discarded and Saved is reported.
        /// </summary>
        public void Close(OpenItem item, AsyncCallback<SaveResult> callback)
        {
            item.NotNull("item");

            if (HasUncommitedChanges(item))
            {
                ShowUnsavedDocumentsWindow(item.Project, new List<OpenItem> { item }, callback, invokedFromCloseAction: true);
                return;
            }

            CloseConfirmed(item, true);
            callback.Ok(SaveResult.Saved);
        }

        public File Duplicate(File file, RepositoryOptions options, string duplicateName = "")
        {
            File newFile = null;
            Open(file, RepositoryOptions.KeepCurrent, (AsyncResult<DataObject> r) =>
            {
                if (r.Succeeded)
                {
                    newFile = Duplicate(file, r.Data, options, duplicateName);
                }
            });

            return newFile;
        }

        public FileExtension GetFileExtension(DocumentType documentType)
        {
            var documentServices = _documentTypeServices.GetDocumentServices(documentType);
            var fileExtension = documentServices.FileExtension;
            return fileExtension;
        }

        public DateTime GetLocalModificationTime(File file)
        {
            return _repositoryServices.GetLocalModificationTime(file.Content);
        }

        public DateTime GetLocalModificationTime(DocRef docRef)
        {
            return _repositoryServices.GetLocalModificationTime(docRef);
        }

        public bool Exists(DocRef docRef)
        {
            return _repositoryServices.Exists(docRef);
        }

        /// <summary>
        /// Flushes the repository, then saves every open project in closing mode, which always
        /// routes through ShowUnsavedDocumentsWindow; projects with nothing uncommitted report
        /// Saved without a dialog.
        /// </summary>
        public void CloseEnvironment(AsyncCallback<SaveResult> callback)
        {
            callback.NotNull("callback");

            _repositoryServices.Flush();
            SaveProjects(OpenProjects, callback, true);
        }

        public void CloseAllProjects(AsyncCallback<SaveResult> callback)
        {
            CloseProjects(OpenProjects, callback);
        }

        public void SaveAllProjects(AsyncCallback<SaveResult> callback)
        {
            SaveProjects(OpenProjects, callback);
        }

        /// <summary>
        /// Closes the projects in sequence through CallAfter, with the same predicate SaveProjects
        /// uses.
        /// </summary>
        public void CloseProjects(IEnumerable<Project> projects, AsyncCallback<SaveResult> callback)
        {
            callback.NotNull("callback");

            callback.CallAfter<Project, SaveResult>(SaveResult.Saved, projects, (result, index) => !result.Succeeded || !result.Data.IsCanceled,
                (project, saveCallback) => {
                    CloseProject(project, saveCallback);
                });
        }

        /// <summary>
        /// Closes a project's documents but leaves the project itself open; the two-argument
        /// overload removes it. When asked and the project has uncommitted items, the dialog
        /// handles them. Otherwise every open item whose project file matches is announced without
        /// clearing its restore flag, then removed from the project, the repository and the
        /// workspace.
        /// </summary>
        public void CloseProject(Project project, bool askToSave, AsyncCallback<SaveResult> callback)
        {
            callback.NotNull("callback");

            if (askToSave && HasUncommitedChanges(project))
            {
                var uncommitedItems = GetProjectUncommitedItems(project);
                ShowUnsavedDocumentsWindow(project, uncommitedItems, callback, invokedFromCloseAction: true);
                return;
            }

            // Walking backwards lets RemoveAt drop entries without shifting the ones still to be
            // visited.
            for (int i = _workspace.OpenItems.Count - 1; i >= 0; --i)
            {
                var item = _workspace.OpenItems[i];
                if (FolderExtensions.AreEqualFullNames(item.Project.ProjectFile, project.ProjectFile))
                {
                    NotifyDocumentClosed(item, false, false);
                    project.RemoveFile(item.File);
                    _repositoryServices.Close(BuildReference(item), true);
                    _workspace.OpenItems.RemoveAt(i);
                }
            }

            callback.Ok(SaveResult.Saved);
        }

        /// <summary>
        /// Appends the project extension when the name does not already end with it (ordinal
        /// comparison), then creates the project detached and marked new. On success it is added to
        /// the workspace's open projects and the returned reference is stored on the project file.
        /// On failure the project file is taken back out of the folder.
        /// </summary>
        public void CreateNewProject(Folder folder, string projectName, AsyncCallback<Project> callback)
        {
            folder.NotNull("folder");
            callback.NotNull("callback");
            projectName.NotNull("projectName");

            if (!projectName.EndsWith(Project.FileExtension, StringComparison.Ordinal))
            {
                projectName += Project.FileExtension;
            }

            var projectFile = new File(folder, projectName);
            var project = Project.CreateProject(Features.GetMajorVersion());
            project.IsNew = true;

            _repositoryServices.Create(projectFile, RepositoryOptions.Detached, project, (AsyncResult<DocRef> result) =>
            {
                if (result.Succeeded)
                {
                    _workspace.AddOpenProject(project);
                    projectFile.Content = result.Data;
                    callback.Ok(project);
                    return;
                }

                folder.Files.Remove(projectFile);
                callback.Error(result);
            });
        }

        /// <summary>
        /// Both public open methods pass shouldOpenDocuments and checkIndigoProjectVersion as true
        /// and differ only in name.
        /// </summary>
        public void OpenProjectIfNotFromOldVersion(File projectFile, AsyncCallback<Project> callback, bool isLoose = false)
        {
            OpenProjectInternal(projectFile, callback, isLoose, true, true);
        }

        public void OpenProject(File projectFile, AsyncCallback<Project> callback, bool isLoose = false)
        {
            OpenProjectInternal(projectFile, callback, isLoose, true, true);
        }

        /// <summary>
        /// Once the documents have closed without a cancel, the project is removed from the
        /// workspace and its reference closed. ProjectClosed is published, which clears
        /// ActiveProject when none remain, and the new-project counter is recomputed. The result is
        /// passed on in every case.
        /// </summary>
        public void CloseProject(Project project, AsyncCallback<SaveResult> callback)
        {
            project.NotNull("project");
            callback.NotNull("callback");

            CloseProject(project, askToSave: true, callback: result =>
            {
                if (result.Succeeded && !result.Data.IsCanceled)
                {
                    Workspace.RemoveOpenProject(project.Reference);

                    _repositoryServices.Close(project.Reference, true);

                    NotifyProjectClosed(project);

                    AdjustNewProjectCounter();
                }

                callback.Invoke(result);
            });
        }

        /// <summary>
        /// Used for scenarios where files need to be closed without the need to close the entire project, like pasting a GroupFace. 
        /// </summary>
        public void CloseItems(Project project, IEnumerable<OpenItem> items, AsyncCallback<SaveResult> callback)
        {
            var originalItems = items.ToArray();
            // The prompt is decided per project: if any item of the project is uncommitted, all of
            // the given items go to the dialog, committed or not. An empty list never prompts.
            if (HasUncommitedChanges(project) && originalItems.Length > 0)
            {
                ShowUnsavedDocumentsWindow(project, originalItems, callback, invokedFromCloseAction: true);
                return;
            }

            // Each item is closed in the repository, announced with its restore flag cleared, and
            // removed from the workspace.
            foreach (var item in originalItems)
            {
                _repositoryServices.Close(BuildReference(item), true);
                NotifyDocumentClosed(item, changesDiscarded: false, updateRecentlyUsedItems: true);
                Workspace.OpenItems.Remove(item);
            }

            callback.Ok(SaveResult.Saved);
        }

        /// <summary>
        /// Used in VS plugin for implicit save of project node only containing the "first" element. 
        /// Will write all files contained in the project which are modified to the file system. 
        /// We assure that callback is called only once when all items are completed (write to file or already catched error handling). 
        /// Cancled callback cannot be detected in this API, make your own handling via UnsavedDocumentResultAction after wrtiting the files. 
        /// </summary>
        public void SaveModifiedFilesInProject(Project project, AsyncCallback<SaveResult> callback)
        {
            // For a new project the private SaveProject always reaches the dialog path, since its
            // direct-save branch requires a project that is not new.
            if (project.IsNew)
            {
                SaveProject(project, callback);
            }
            else
            {
                var uncommitedItems = GetProjectUncommitedItems(project);
                ShowUnsavedDocumentsWindow(project, uncommitedItems, callback);
            }
        }
         
        public void SaveProject(Project project, AsyncCallback<SaveResult> callback)
        {
            SaveProject(project, callback, false);
        }

        /// <summary>
        /// Writes the project object to the given file. On success, a first save of a new project
        /// records it as recently used; the project then stops being new and, if it is active, its
        /// images folder starts being monitored. ProjectSaved is published and the callback invoked
        /// on failure as well.
        /// </summary>
        public void SaveProject(Project project, File updatedProjectFile, AsyncCallback<SaveResult> callback)
        {
            project.NotNull("project");
            updatedProjectFile.NotNull("updatedProjectFile");

            // Save project reference since it has been modified (startScreens, rootPathRef, device info, etc.)
            var isSavingNewProject = project.IsNew;
            Save(updatedProjectFile, project, closeAfterSave: false, overwrite: false, enableCancel: false, callback: result =>
                {
                    if (result.Succeeded)
                    {
                        if (isSavingNewProject)
                        {
                            UpdateProfileRecentlyUsedInfo(project);
                        }
                        project.IsNew = false;
                        if (project == ActiveProject)
                        {
                            _imageServices.MonitorImagesFolder(project.AssetsFolderPath);
                        }
                    }

                    NotifyProjectSaved(project);

                    callback.Invoke(result);
                });
        }

        /// <summary>
        /// Makes sure the profile's root path references are in place before returning its project
        /// preferences collection.
        /// </summary>
        public DataCollection<ProjectPreferences> GetRecentlyUsedProjects()
        {
            UserRoot.Profile.EnsureRootPathReferences();
            return UserRoot.Profile.ProjectPreferences;
        }

        /// <summary>
        /// Restores open projects from the profile preferences
        /// </summary>
        public int RestoreEnvironment()
        {
            // The migration flag stays set on success until the deferred selection step in
            // RecoverExistingProjects clears it; on failure it is cleared in the catch block.
            _dontAskTheUserToMigrateProjects = true;
            IsRestoringEnvironment = true;
            try
            {
                // New, auto-recovered projects are restored before existing ones. The sum counts
                // project files found and projects marked opened, not projects that actually
                // opened.
                var recoveredNewProjectsCount = RecoverNewProjects();
                var recoveredOpenProjectsCount = RecoverExistingProjects();

                return recoveredNewProjectsCount + recoveredOpenProjectsCount;
            }
            catch (Exception e)
            {
                _Log.Error(e, "Restore environment failed");
                _dontAskTheUserToMigrateProjects = false;
            }
            finally
            {
                // Reset in finally, so profile updates resume even after a failure; the first-time
                // intro check runs in either case.
                IsRestoringEnvironment = false;
                ShowFirstTimeIntroIfNeeded();
            }

            return 0;
        }

        public void RemoveRecentlyUsedReference(DocRef projectPreference)
        {
            UserRoot.Profile.RemoveProjectReference(projectPreference);
            _repositoryServices.Flush();
        }

        public void RemoveRecentlyUsedReference(DocRef projectPreference, DocRef reference)
        {
            UserRoot.Profile.RemoveDocumentReference(projectPreference, reference);
            _repositoryServices.Flush();
        }

        public void MarkAllRecentlyAsClosed()
        {
            UserRoot.Profile.MarkAllRecentlyAsClosed();
        }

        /// <summary>
        /// Each nullable argument is applied only when it has a value that differs from the
        /// profile's. The repository is flushed and ProfileChanged published once, and only if at
        /// least one setting changed. For example, (true, null, null) with CollectInfo already true
        /// writes nothing.
        /// </summary>
        public void UpdateUserProfile(bool? collectInfo, bool? checkForUpdatesOnStartup, int? licenseAgreementVersionAccepted)
        {
            var profileChanged = false;

            if (collectInfo.HasValue && UserRoot.Profile.CollectInfo != collectInfo)
            {
                _Log.Debug("Profile: Collect info changed to '{0}'", collectInfo.Value);

                UserRoot.Profile.CollectInfo = collectInfo.Value;
                profileChanged = true;
            }

            if (checkForUpdatesOnStartup.HasValue && UserRoot.Profile.CheckForUpdatesOnStartup != checkForUpdatesOnStartup)
            {
                _Log.Debug("Profile: Check for updates changed to '{0}'", checkForUpdatesOnStartup.Value);

                UserRoot.Profile.CheckForUpdatesOnStartup = checkForUpdatesOnStartup.Value;
                profileChanged = true;
            }

            if (licenseAgreementVersionAccepted.HasValue && UserRoot.Profile.LicenseAgreementVersionAccepted != licenseAgreementVersionAccepted)
            {
                _Log.Debug("Profile: LicenseAgreementVersionAccepted changed to '{0}'", licenseAgreementVersionAccepted.Value);

                UserRoot.Profile.LicenseAgreementVersionAccepted = licenseAgreementVersionAccepted.Value;
                profileChanged = true;
            }

            if (profileChanged)
            {
                _Log.Debug("Updating user profile");

                _repositoryServices.Flush();
                NotifyProfileChanged(UserRoot.Profile);
            }
        }

        /// <summary>
        /// Writes, flushes and announces only when the path differs from the stored one.
        /// </summary>
        public void UpdateLocalShareDefaultPath(string path)
        {
            if (UserRoot.Profile.LocalShareFolder != path)
            {
                UserRoot.Profile.LocalShareFolder = path;
                _Log.Debug("Updating share path on user profile");

                _repositoryServices.Flush();
                NotifyProfileChanged(UserRoot.Profile);
            }
        }

        /// <summary>
        /// IsClosingEnvironment is set before the repository shuts down, so profile selection and
        /// recently-used updates triggered during shutdown are skipped.
        /// </summary>
        public void Shutdown(AsyncCallback callback)
        {
            IsClosingEnvironment = true;
            _repositoryServices.Shutdown(callback);
        }

        public string GetDocumentPrefix(DocumentType documentType)
        {
            var fileExtension = GetFileExtension(documentType);
            return fileExtension.NewFilePrefix;
        }

        /// <summary>
        /// The delegate reports whether it changed the profile; only then is the repository flushed
        /// and ProfileChanged published.
        /// </summary>
        public void UpdateProfile(Func<Profile, bool> update)
        {
            if (update(Profile))
            {
                _repositoryServices.Flush();
                NotifyProfileChanged(Profile);
            }
        }
        #endregion // Service Members

        #region Methods

        /// <summary>
        /// Without a parent the base name plus extension is returned unchecked. Otherwise it tries
        /// baseName, then baseName1, baseName2 and so on, with invariant digits, until
        /// parent.GetFile reports no match. For example, with Page.x and Page1.x present it returns
        /// Page2.x.
        /// </summary>
        private static string GetNewFileName(IFolder parent, string baseName, string extension)
        {
            if (parent == null)
            {
                return baseName + extension;
            }

            int i = 0;
            while (true)
            {
                string name = baseName + (i == 0 ? String.Empty : i.ToString(CultureInfo.InvariantCulture)) + extension;
                if (!parent.GetFile(name))
                {
                    return name;
                }
                ++i;
            }
        }

        /// <summary>
        /// Appends " - Duplicate" and then a counter when needed, so for Home.x the candidates are
        /// "Home - Duplicate.x", "Home - Duplicate1.x" and so on. Names are matched exactly against
        /// the parent's files, so the file must have a parent folder.
        /// </summary>
        private static string GetDuplicateFileName(File file)
        {
            var baseName = file.NameWithoutExtension + " - Duplicate";
            var parent = file.ParentFolder;
            int i = 0;
            while (true)
            {
                var name = baseName + (i == 0 ? String.Empty : i.ToString(CultureInfo.InvariantCulture)) + file.Extension;
                if (!parent.Files.Contains(f => f.Name == name))
                {
                    return name;
                }
                ++i;
            }
        }

        /// <summary>
        /// Clones the content, names the copy and marks it new and duplicate with a UTC creation
        /// time. A copy of a loose file goes into a freshly created project, which becomes active;
        /// any other copy joins the original's folder. The repository reference is created last,
        /// once the file has a parent.
        /// </summary>
        private File Duplicate(File file, DataObject content, RepositoryOptions options, string duplicateName = "")
        {
            file.NotNull("file");
            content.NotNull("content");

            var newContent = content.Clone(true);
            // Every occurrence of the extension is removed before it is appended once, so both
            // "Copy" and "Copy.x" become "Copy.x".
            var name = (String.IsNullOrEmpty(duplicateName) ? GetDuplicateFileName(file) : duplicateName).Replace(file.Extension, String.Empty) + file.Extension;
            var newFile = new File
            {
                Name = name,
                Created = DateTime.UtcNow,
                IsNew = true,
                IsDuplicate = true
            };

            var project = file.GetProject();
            Project newProject;
            if (project.IsForLooseFiles)
            {
                newProject = CreateNewProject();
                newProject.Files.Add(newFile);
                NotifyActiveProjectChanged(newProject);
            }
            else
            {
                file.ParentFolder.Files.Add(newFile);
            }
            newFile.Content = _repositoryServices.Create(newFile, options, newContent);

            return newFile;
        }

        /// <summary>
        /// Closes the repository reference, then walks the open items backwards and removes each
        /// one whose file Content equals it. DocumentBeforeClosed is published before removal and
        /// DocumentClosed after, with new or loose-file items also taken out of their project in
        /// between.
        /// </summary>
        private void Close(DocRef reference, bool changesDiscarded)
        {
            reference.NotNull("reference");

            _repositoryServices.Close(reference, true);

            for (int i = Workspace.OpenItems.Count - 1; i >= 0; --i)
            {
                var file = Workspace.OpenItems[i].File;

                if (reference == file.Content)
                {
                    var item = Workspace.OpenItems[i];
                    NotifyDocumentBeforeClosed(item);
                    Workspace.OpenItems.RemoveAt(i);

                    if (item.IsNew || (item.Project != null && item.Project.IsForLooseFiles))
                    {
                        // Remove the file from the project if it was new
                        // so we don't end up saving it onclose
                        var project = file.GetProject();
                        if (project != null)
                        {
                            project.RemoveFile(file);
                        }
                    }

                    NotifyDocumentClosed(item, changesDiscarded);
                }
            }
        }

        /// <summary>
        /// Built on UncommitedItems, so every new item of the project is included even when it is
        /// not modified.
        /// </summary>
        private IEnumerable<OpenItem> GetProjectUncommitedItems(Project project)
        {
            return UncommitedItems.Select(x => x).Where(x => x.Project == project);
        }

        /// <summary>
        /// Opens a document within its project. With no active project, or when forced, the parent
        /// project is loaded (the loose-files project when the file has none) and the file is added
        /// to it if missing. After the item opens, the project is activated and recorded as opened.
        /// With an active project the file is looked up there by reference first. A failed open
        /// removes the file from the project's recently-used list.
        /// </summary>
        private void OpenAndActivateInternal(File file, AsyncCallback<DataObject> callback, bool forceLoadParentProject = false, object parameter = null, bool setAsActive = true, bool setAsModified = false)
        {
            if (ActiveProject == null || forceLoadParentProject)
            {
                var reference = BuildReference(file);
                LoadParentProject(reference, result =>
                {
                    if (result.Succeeded)
                    {
                        file.Content = reference;

                        var project = result.Data;

                        if (project.IsForLooseFiles)
                        {
                            // The file will be belong to a project created for loose files.
                            var correctedFile = new File(project, file.Content.FullName);
                            correctedFile.Content = file.Content;
                        }

                        // If the project lacks the file, it is added through the repository and
                        // looked up again; a second miss ends in DocumentDoesNotExist.
                        var existingFile = project.GetFile(file.Content);
                        if (existingFile == null)
                        {
                            _repositoryServices.AddFile(project, file);
                            existingFile = project.GetFile(file.Content);
                        }
                        if (existingFile != null)
                        {
                           OpenAndActivateItem(existingFile, openFileResult =>
                            {
                                if (openFileResult.Succeeded)
                                {
                                    if (setAsActive)
                                    {
                                        NotifyActiveProjectChanged(project);
                                    }
                                    NotifyProjectOpened(project);
                                }
                                else
                                {
                                    RemoveRecentlyUsedReference(project.Reference, existingFile.Content);
                                }

                                callback.Invoke(openFileResult);
                            }, parameter, setAsActive, setAsModified);
                        }
                        else
                        {
                            callback.Error(ServiceError.DocumentDoesNotExist);
                        }
                    }
                    else
                    {
                        callback.Error(result);
                    }
                });
            }
            else
            {
                file.Content = BuildReference(file);
                
                var backupFile = file;
                // Swaps in the active project's own File for the reference; backupFile keeps the
                // caller's file for the retry.
                file = ActiveProject.GetFile(file.Content);
                if (file != null) 
                {
                    OpenAndActivateItem(file, openFileResult =>
                    {
                        if (!openFileResult.Succeeded)
                        {
                            RemoveRecentlyUsedReference(ActiveProject.Reference, file.Content);
                        }

                        callback.Invoke(openFileResult);
                    }, parameter, setAsActive, setAsModified);
                }
                else
                {
                    // The file is not part of the active project, so the call repeats with the
                    // parent project forced to load.
                    OpenAndActivateInternal(backupFile, callback, true, parameter, setAsActive, setAsModified);
                }
            }
        }

        /// <summary>
        /// Reopens every project the profile marks as opened, in reverse stored order, ignoring
        /// each result and logging exceptions per project so one failure does not stop the rest. It
        /// notes the selected project and its selected document. A UI step then activates that
        /// document, else that project, else the last entry of the reversed list, and clears the
        /// migration flag. Returns how many projects were marked opened.
        /// </summary>
        private int RecoverExistingProjects()
        {
            var openProjectsPreferences = UserRoot.Profile.ProjectPreferences.Reverse().Where(x => x.Project.IsOpened).ToList();

            File projectFileToSelect = null;
            DocRef documentToSelect = null;
            foreach (var projectReference in openProjectsPreferences)
            {
                var projectFile = _repositoryServices.BuildFile(projectReference.Project.Reference);

                if (projectReference.Project.IsSelected)
                {
                    projectFileToSelect = projectFile;

                    var documentReference = projectReference.RecentlyUsedItems.FirstOrDefault(x => x.IsSelected);
                    if (documentReference != null)
                    {
                        documentToSelect = documentReference.Reference;
                    }
                }

                // BuildFile may return null for a reference it cannot resolve; such projects are
                // skipped but still included in the returned count.
                if (projectFile != null)
                {
                    try
                    {
                        OpenProjectIfNotFromOldVersion(projectFile, x => { }, projectReference.Project.IsLoose);
                    }
                    catch (Exception e)
                    {
                        _Log.Error(e, "Project {0} could not be restored while restoring the environment", projectFile.FullName);
                    }
                }
            }

            try
            {
                Action setSelection = 
                () =>
                {
                    if (documentToSelect != null)
                    {
                        OpenAndActivate(_repositoryServices.BuildFile(documentToSelect), x => { });
                    } 
                    else if (projectFileToSelect != null)
                    {
                        OpenProject(projectFileToSelect, x => { }, isLoose:false);
                    }
                    else
                    {
                        if (openProjectsPreferences.Any())
                        {
                            OpenProject(_repositoryServices.BuildFile(openProjectsPreferences.Last().Project.Reference), x => { }, isLoose:false);
                        }
                    }
                    _dontAskTheUserToMigrateProjects = false;
                };

                // We must do this in the next UI cycle in order to prevent IR from attempting to update before displaying it.
                setSelection.RunOnUi(true);
            }
            catch(Exception e)
            {
                _Log.Error(e, "Could not set default selection while restoring the environment");
            }

            return openProjectsPreferences.Count;
        }

        /// <summary>
        /// Asks the auto-recover service for new-project files and opens each one. For every
        /// project that opens, each of its top-level files is opened through RunOnUi, and the
        /// recovered-documents notice is raised as each open calls back. Returns the number of
        /// files the service produced.
        /// </summary>
        private int RecoverNewProjects()
        {
            var projectFiles = _repositoryServices.AutoRecoverServices.RecoverNewProjects();
            foreach (var projectFile in projectFiles)
            {
                OpenProject(projectFile, openProjectResult =>
                {
                    if (openProjectResult.Succeeded)
                    {
                        var project = openProjectResult.Data;
                        foreach (var file in project.Files)
                        {
                            UIElementExtensions.RunOnUi(() =>
                              OpenAndActivate(file, x => 
                              {
                                NotifyDocumentsRecovered();
                              }), false);
                        }
                    }
                });
            }

            return projectFiles.Count();
        }

        /// <summary>
        /// Requests the intro with Required set only while the profile says it has not been
        /// dismissed.
        /// </summary>
        private void ShowFirstTimeIntroIfNeeded()
        {
            if (UserRoot.Profile.FirstTimeIntroWasDismissed == false)
            {
                _eventAggregator.GetEvent<FirstTimeIntroEvent>().Publish(new FirstTimeIntroEventArgs { Required = true });
            }
        }

        /// <summary>
        /// Subscribed to the same event that ShowFirstTimeIntroIfNeeded publishes. Requests carry
        /// Required and are ignored here, so only completion notices update
        /// FirstTimeIntroWasDismissed and flush the repository.
        /// </summary>
        public void OnFirstTimeIntroCompleted(FirstTimeIntroEventArgs eventArgs)
        {
            if (!eventArgs.Required)
            {
                UserRoot.Profile.FirstTimeIntroWasDismissed = eventArgs.Completed;
                _repositoryServices.Flush();
            }
        }

        private IReferenceRefactorServices _referenceRefactorServices;
        private readonly Func<IReferenceRefactorServices> _referenceRefactorServicesFunc;
        /// <summary>
        /// Resolved from the factory on first access and cached for later calls.
        /// </summary>
        internal IReferenceRefactorServices ReferenceRefactorServices
        {
            get
            {
                if (_referenceRefactorServices == null)
                {
                    _referenceRefactorServices = _referenceRefactorServicesFunc();
                }
                return _referenceRefactorServices;
            }
        }

        #endregion // Methods


        #region Properties

        private readonly Workspace _workspace;
        public Infragistics.Prototypes.Model.Ide.Workspace Workspace { get { return _workspace; } }

        private Project _looseFilesProject;
        /// <summary>
        /// Set while RestoreEnvironment runs; cleared by its deferred selection step or when
        /// restoring fails.
        /// </summary>
        private bool _dontAskTheUserToMigrateProjects = false;
        private readonly IRepositoryServices _repositoryServices;
        private readonly IThumbnailServices _thumbnailServices;
        private readonly IDocumentTypeServices _documentTypeServices;
        private readonly INotificationServices _notificationServices;
        private readonly IShellDialogServices _shellDialogServices;
        private readonly IImageServices _imageServices;
        private readonly UIActionManager _uiActionManager;
        private readonly IEventAggregator _eventAggregator;
        
        public IRepositoryServices RepositoryServices { get { return _repositoryServices; } }

        public IEventAggregator EventAggregator
        {
            get { return this._eventAggregator; }
        }

        public UIActionManager ActionManager { get { return _uiActionManager; } }

        public IEnumerable<OpenItem> OpenDocuments
		{
			get
			{
                return Workspace.OpenItems;
			}
		}

        /// <summary>
        /// Throws InvalidOperationException until OpenUserRoot has stored a user root; Profile and
        /// the profile-updating helpers all go through this property.
        /// </summary>
        public UserRoot UserRoot
        {
            get
            {
                if (_workspace.UserRoot == null)
                {
                    throw new InvalidOperationException(SR.UserRootNotLoaded);
                }

                return _workspace.UserRoot;
            }
        }

        public Profile Profile { get { return UserRoot.Profile; } }

        /// <summary>
        /// Setting a project records it as selected in the profile. Setting null first deactivates
        /// the document and removes the previously active project's selection, which is why the
        /// workspace value is assigned last.
        /// </summary>
        public Project ActiveProject
        {
            get { return _workspace.ActiveProject; }
            private set
            {
                if (value != null)
                {
                    UpdateProfileSelectedProject(value);
                }
                else
                {
                    NotifyActiveDocumentChanged(null);
                    RemoveProfileSelectedProject(_workspace.ActiveProject);
                }

                _workspace.ActiveProject = value;
            }
        }

        public IEnumerable<Project> OpenProjects
        {
            get { return _workspace.OpenProjects; }
        }

        /// <summary>
        /// Setting an item records it as the selected document. Setting null removes the previous
        /// document's selection, read from the workspace before it is overwritten, and only when
        /// there was one.
        /// </summary>
        public OpenItem ActiveDocument
        {
            get { return _workspace.ActiveDocument; }
            private set
            {
                if (value != null)
                {
                    UpdateProfileSelectedDocument(value.Project, value.File);
                }
                else
                {
                    if (_workspace.ActiveDocument != null)
                    {
                        RemoveProfileSelectedDocument(_workspace.ActiveProject, _workspace.ActiveDocument.File);
                    }
                }

                _workspace.ActiveDocument = value;
            }
        }

        public bool HasUnsavedChanges
		{
			get
			{
				return UncommitedItems.Any();
			}
		}

		/// <summary>
		/// Every new item counts as uncommitted, modified or not, unlike
		/// HasUncommitedChanges(OpenItem).
		/// </summary>
		public IEnumerable<OpenItem> UncommitedItems
		{
            get { return Workspace.OpenItems.Select(x => x).Where(x => x.IsModified || (x.IsNew)); }
		}

        public bool HasShellShortcuts
		{
			get 
			{ 
                return false;
			}
		}

        public IImageServices ImageServices
        {
            get { return _imageServices; }
        }

        /// <summary>
        /// Created once, synchronously: the getter blocks until CreateNewProject calls back, then
        /// marks the result as the loose-files project and clears IsNew, so the save paths that
        /// check IsNew handle it as an existing project. Its folder is an unnamed Folder.
        /// </summary>
        public Project LooseFilesProject
        {
            get
            {
                if (_looseFilesProject == null)
                {
                    _looseFilesProject = Project.CreateProject(Features.GetMajorVersion());
                    using (var waitHandler = new ManualResetEvent(false))
                    {
                        CreateNewProject(new Folder(), "Loose Files", result =>
                            {
                                _looseFilesProject = result.Data;
                                _looseFilesProject.IsForLooseFiles = true;
                                _looseFilesProject.IsNew = false;
                                waitHandler.Set();
                            });

                        waitHandler.WaitOne();
                    }
                }


                return _looseFilesProject;
            }
        }

        /// <summary>
        /// Read and advanced by GetNewProjectName; AdjustNewProjectCounter recomputes it from open
        /// new projects.
        /// </summary>
        public int NextProjectNumber
        {
            get;
            set;
        }

        /// <summary>
        /// Stored in the profile; setting it flushes the repository immediately.
        /// </summary>
        public bool IsEnvironmentUnstable
        {
            get { return UserRoot.Profile.IsEnvironmentUnstable; }
            set
            {
                UserRoot.Profile.IsEnvironmentUnstable = value;
                _repositoryServices.Flush();
            }
        }

        /// <summary>
        /// Set by RestoreEnvironment and Shutdown; while either is true, profile selection and
        /// recently-used updates are skipped.
        /// </summary>
        internal bool IsRestoringEnvironment { get; set; }
        internal bool IsClosingEnvironment { get; set; }

		/// <summary>
		/// The open items that are not new.
		/// </summary>
		internal IEnumerable<OpenItem> OpenAndSavedItems
		{
            get { return Workspace.OpenItems.Where(x => !x.IsNew); }
		}

        #endregion // Properties
    }
}
