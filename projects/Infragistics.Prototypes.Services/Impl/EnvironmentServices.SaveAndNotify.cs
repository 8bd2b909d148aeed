/*
 * Saves open documents and projects, keeps the in-memory file tree in line with where a document
 * was written, and publishes workspace events through the event aggregator. The unsaved-documents
 * flow starts in ShowUnsavedDocumentsWindow and follows the dialog's choice into the save or
 * discard handler. The save handler picks a target project, opening or creating one when the
 * chosen folder holds another project. It then chains project save, rename changes, file copy,
 * structure merge and image reference resolution before finishSave writes each kept document
 * through Save. Steps report through AsyncCallback continuations, so their order comes from
 * nesting, and ActiveDocument, ActiveProject and OpenProjects are shared state that the notify
 * methods read and change.
 */
using System;
using System.Linq;
using System.Threading;
using Infragistics.Prototypes.Model.Files;

namespace Infragistics.Prototypes.Services.Impl
{
    public partial class EnvironmentServices : IEnvironmentServices, IProfileServices, IDisposable
    {
        /// <summary>
        /// Writes updatedContent to updatedItemFile through the content overload, passing false for
        /// close-after-save, overwrite and enable-cancel. On success it updates the model around
        /// the open item. A default targetProject means the document stays in its own project.
        /// </summary>
        private void Save(Infragistics.Prototypes.Model.Ide.OpenItem item, Infragistics.Models.Data.DataObject updatedContent, Infragistics.Prototypes.Model.Files.File updatedItemFile, AsyncCallback<SaveResult> callback, Infragistics.Prototypes.Model.Project targetProject = default)
        {
            Infragistics.Models.Data.DataContract.NotNull(updatedItemFile, "updatedItemFile");
            Infragistics.Models.Data.DataContract.NotNull(item, "item");
            // Captured before the save because UpdateFolderStructure replaces item.File. The old
            // reference is still needed to close a moved document and to tell DocumentSaved
            // subscribers the name it had.
            var oldReference = item.File.Content;
            this.Save(updatedItemFile, updatedContent, false, false, false, (AsyncResult<SaveResult> result) =>
            {
                try
                {
                    if (result.Succeeded)
                    {
                        var originalProject = item.Project;
                        // A move only counts when a target project was given and its project file
                        // has a different full name from the item's current project file. Two
                        // projects whose project files share a full name are treated as the same
                        // project.
                        var isMoved = targetProject != default && originalProject.ProjectFile.FullName != targetProject.ProjectFile.FullName;
                        if (isMoved)
                        {
                            // The document is closed under its pre-save reference with changes
                            // kept, so the editor bound to the old location is disposed before the
                            // item is re-homed.
                            this.CloseConfirmed(item, false, oldReference);
                        }
                        // Runs for moved and unmoved documents alike. It is a no-op when the file
                        // object did not change.
                        this.UpdateFolderStructure(item, updatedItemFile, targetProject);
                        item.MarkSaved();
                        // item.Project is read again here, after UpdateFolderStructure may have
                        // reassigned item.File. A still-new project is saved alongside the
                        // document, and the result of that project save is ignored.
                        if (item.Project.IsNew)
                        {
                            this.SaveProject(item.Project, item.Project.ProjectFile, _ => { });
                        }
                        // Receives the reference from before the save, so subscribers can match
                        // the saved document to what they knew it as.
                        this.NotifyDocumentSaved(item, oldReference);
                    }
                    // The caller gets the repository result whether it succeeded or failed. Any
                    // exception thrown in this block is sent to callback.Error instead, including
                    // one thrown by the callback itself.
                    callback(result);
                }
                catch (Exception e)
                {
                    callback.Error(e);
                }
            });
        }

        /// <summary>
        /// Moves updatedItemFile into the right place in the project tree when the save produced a
        /// different File object, then points the item at it. It compares content references, so it
        /// rebuilds them before comparing.
        /// </summary>
        private void UpdateFolderStructure(Infragistics.Prototypes.Model.Ide.OpenItem item, Infragistics.Prototypes.Model.Files.File updatedItemFile, Infragistics.Prototypes.Model.Project targetProject)
        {
            // The same object means the file was saved in place and the tree needs no change.
            if (item.File == updatedItemFile)
            {
                return;
            }

            // If the parent is not a Folder or is null, the tree is left untouched, but item.File
            // is still switched below.
            var parentFolder = updatedItemFile.ParentFolder as Infragistics.Prototypes.Model.Files.Folder;
            var project = item.Project;
            if (parentFolder != default)
            {
                if (item.File.ParentFolder != default)
                {
                    // Detaches the old file object from its old folder so the tree does not list
                    // the document twice.
                    item.File.ParentFolder.Files.Remove(item.File);
                }

                // References are rebuilt for the parent and then for the whole tree from its root,
                // so the comparisons below use current values.
                parentFolder.Content = this.BuildReference(parentFolder);
                this.BuildReferences(updatedItemFile.RootFolder);
                // With no explicit target, the file is re-homed in the item's own project.
                var addingTargetProject = targetProject ?? project;
                // If the parent is the project's root folder, the file goes into the project's
                // top-level Files list. Any file already there with the same content reference is
                // replaced.
                if (parentFolder.Content == this.BuildReference(addingTargetProject.ProjectFile.RootFolder))
                {
                    updatedItemFile.ParentFolder.Files.Remove(updatedItemFile);
                    var replacedFile = addingTargetProject.GetFile(updatedItemFile.Content);
                    if (replacedFile != default)
                    {
                        replacedFile.ParentFolder.Files.Remove(replacedFile);
                    }
                    addingTargetProject.Files.Add(updatedItemFile);
                }
                else if (addingTargetProject.GetFile(parentFolder.Content) is Infragistics.Prototypes.Model.Files.Folder existingFolder)
                {
                    if (updatedItemFile.ParentFolder != default)
                    {
                        updatedItemFile.ParentFolder.Files.Remove(updatedItemFile);
                    }

                    var replacedFile = existingFolder.GetFile(updatedItemFile.Content);
                    if (replacedFile != default)
                    {
                        existingFolder.Files.Remove(replacedFile);
                    }
                    existingFolder.Files.Add(updatedItemFile);
                    existingFolder.Content = this.BuildReference(existingFolder);
                }
                else if (updatedItemFile.RootFolder.FullName.Contains(addingTargetProject.ProjectFile.RootFolder.FullName))
                {
                    addingTargetProject.MergeFiles(updatedItemFile.RootFolder);
                }
            }
            // Assigned on every path past the early return, whether or not a branch above matched.
            item.File = updatedItemFile;
            // If the item has no project after the switch, the file is taken out of its folder and
            // added to the project captured before the switch. This requires
            // updatedItemFile.ParentFolder to be non-null.
            if (item.Project == default)
            {
                updatedItemFile.ParentFolder.Files.Remove(updatedItemFile);
                project.Files.Add(updatedItemFile);
            }
        }

        /// <summary>
        /// Recursively assigns content references to a folder and every folder beneath it.
        /// Non-folder entries cast to null and return at once, so only folders receive references.
        /// </summary>
        private void BuildReferences(Infragistics.Prototypes.Model.Files.Folder folder)
        {
            if (folder == default)
            {
                return;
            }

            folder.Content = this.BuildReference(folder);
            foreach (var file in folder.Files)
            {
                this.BuildReferences(file as Infragistics.Prototypes.Model.Files.Folder);
            }
        }

        /// <summary>
        /// Closes the document in the repository, releases its editor and clears it as the active
        /// document. forcedDocRef lets a caller close under a reference that differs from the one
        /// BuildReference would derive from the item now, such as the pre-save one.
        /// </summary>
        private void CloseConfirmed(Infragistics.Prototypes.Model.Ide.OpenItem item, bool changesDiscarded, Infragistics.Prototypes.Model.DocRef forcedDocRef = default)
        {
            if (forcedDocRef != null)
            {
                this.Close(forcedDocRef, changesDiscarded);
            }
            else
            {
                this.Close(this.BuildReference(item), changesDiscarded);
            }
            if (item.DocumentEditor != default)
            {
                // The editor is disposed only when it implements IDocumentEditor. The reference is
                // cleared in either case.
                if (item.DocumentEditor is IDocumentEditor disposable)
                {
                    disposable.Dispose();
                }
                item.DocumentEditor = default;
            }
            if (this.ActiveDocument == item)
            {
                // Passing no item resets ActiveDocument to none and publishes
                // ActiveDocumentChanged.
                this.NotifyActiveDocumentChanged(default(Infragistics.Prototypes.Model.Ide.OpenItem), default);
            }
        }

        /// <summary>
        /// A new item with IsModified false but IsModifiedWithNonUndoableOperation true counts as
        /// uncommitted. An existing item with only that second flag does not.
        /// </summary>
        private bool HasUncommitedChanges(Infragistics.Prototypes.Model.Ide.OpenItem item)
        {
            return item.IsModified || (item.IsNew && item.IsModifiedWithNonUndoableOperation);
        }

        /// <summary>
        /// Asks the user what to do with uncommitted documents and routes the choice to the save or
        /// discard handler. callback reports to the caller, while the dialog's action continuation
        /// reports back to the dialog.
        /// </summary>
        private void ShowUnsavedDocumentsWindow(Infragistics.Prototypes.Model.Project project, System.Collections.Generic.IEnumerable<Infragistics.Prototypes.Model.Ide.OpenItem> uncommitedItems, AsyncCallback<SaveResult> callback, bool invokedFromCloseAction = false, bool closingEnvironment = false, bool invokedFromSaveAsAction = false)
        {
            // The dialog is skipped and Saved reported when the list is null or empty, unless the
            // project is new and the environment is not closing. A new project with an empty list
            // still shows the dialog outside environment close.
            if (!(project.IsNew && !closingEnvironment) && (uncommitedItems == default || !uncommitedItems.Any()))
            {
                callback.Ok(SaveResult.Saved);
                return;
            }
            this._shellDialogServices.ShowUnsavedDocumentsWindow(project, uncommitedItems, this.GetProjectOpenItems(project), (UnsavedDocumentsResultEventArgs result, Action<SaveResult> action) =>
            {
                if (result.IsSave)
                {
                    // The caller hears the outcome first. The dialog's action runs only on
                    // success, so on failure the dialog is not told a result from here.
                    this.ShowUnsavedDocumentsWindowSaveResult(result, project, invokedFromSaveAsAction, invokedFromCloseAction, (AsyncResult<SaveResult> saveResult) =>
                    {
                        callback(saveResult);
                        if (saveResult.Succeeded)
                        {
                            action(saveResult.Data);
                        }
                    });
                }
                else if (result.IsCancel)
                {
                    // The caller sees Canceled while the dialog is told NotSaved.
                    callback.Ok(SaveResult.Canceled);
                    action(SaveResult.NotSaved);
                }
                else if (result.IsDiscardAll)
                {
                    // The dialog's action receives whatever the discard handler reports, which is
                    // NotSaved.
                    this.ShowUnsavedDocumentsWindowDiscardResult(result, (AsyncResult<SaveResult> saveResult) =>
                    {
                        callback(saveResult);
                        action(saveResult.Data);
                    });
                }
            }, invokedFromCloseAction, this.GetDocumentPrefix, closingEnvironment, invokedFromSaveAsAction);
        }

        /// <summary>
        /// Blocks until the handle is signalled. On a thread that is not the UI thread, it is a
        /// plain WaitOne.
        /// </summary>
        private static void WaitKeepingUiRunning(System.Threading.WaitHandle handle)
        {
            if (!UIElementExtensions.IsInUIThread)
            {
                handle.WaitOne();
                return;
            }

            // On the UI thread, a nested dispatcher frame keeps pumping messages so UI-thread
            // callbacks can still run while the wait goes on.
            var frame = new System.Windows.Threading.DispatcherFrame();
            // The thread pool waits with no timeout (-1) and fires once. Setting Continue to false
            // ends the PushFrame loop below.
            System.Threading.ThreadPool.RegisterWaitForSingleObject(handle, (state, timedOut) => frame.Continue = false, null, -1, true);
            System.Windows.Threading.Dispatcher.PushFrame(frame);
        }

        /// <summary>
        /// Closes every document listed in the result with changes discarded, whatever each
        /// action's Discard flag says, then reports NotSaved.
        /// </summary>
        private void ShowUnsavedDocumentsWindowDiscardResult(UnsavedDocumentsResultEventArgs result, AsyncCallback<SaveResult> callback)
        {
            foreach (var documentAction in result.DocumentActions)
            {
                var item = documentAction.Item;
                CloseConfirmed(item, true);
            }
            callback.Ok(SaveResult.NotSaved);
        }

        /// <summary>
        /// Carries out a Save choice from the unsaved-documents dialog. It first settles
        /// finalProject, the project the documents end up in. It then runs one of two asynchronous
        /// chains and finally saves each kept document. savingInOtherProject and savingNewProject
        /// decide which chain runs and whether the update-screens dialog is shown.
        /// </summary>
        private void ShowUnsavedDocumentsWindowSaveResult(UnsavedDocumentsResultEventArgs result, Infragistics.Prototypes.Model.Project project, bool invokedFromSaveAsAction, bool invokedFromCloseAction, AsyncCallback<SaveResult> callback)
        {
            var originalProject = project;
            var finalProject = project;
            // Also true for an empty action list.
            var allDiscarded = result.DocumentActions.All(x => x.Discard);
            // Images are collected against the original project before finalProject may change.
            var imagesInUnsavedDocuments = this.ImageServices.GetImages(originalProject, result.DocumentActions.Select(doc => doc.Item.Content));
            var savingInOtherProject = false;
            var savingNewProject = project.IsNew;
            var renameChanges = result.RenameChanges;
            // A loose-files project skips target-project detection unless the save came from Save
            // As.
            if (!project.IsForLooseFiles || invokedFromSaveAsAction)
            {
                if (!allDiscarded)
                {
                    // Looks for a project file among the files in the chosen location's root
                    // folder. The first whose full name ends with the project extension is used.
                    var files = this._repositoryServices.GetFiles(result.ProjectAction.File.RootFolder);
                    var targetProjectFile = files.FirstOrDefault(x => x.FullName.EndsWith(Infragistics.Prototypes.Model.Project.FileExtension));
                    // The chosen folder holds a different project, so it is opened and the save
                    // continues in it.
                    if (targetProjectFile != default && targetProjectFile.FullName != project.ProjectFile.FullName)
                    {
                        savingInOtherProject = true;
                        var waitHandler = new System.Threading.ManualResetEvent(false);
                        try
                        {
                            Infragistics.Prototypes.Model.Project openedProject = null;
                            this.OpenProjectInternal(targetProjectFile, (AsyncResult<Infragistics.Prototypes.Model.Project> r) =>
                            {
                                if (r.Succeeded)
                                    openedProject = r.Data;
                                else
                                    callback.Error(r);
                                // Set on both outcomes so the wait below always ends.
                                waitHandler.Set();
                            }, false, false, false);
                            // Waits until OpenProjectInternal reports back: the target project has
                            // to be open before the rest of the save can run. It reports from the
                            // UI's synchronization context, which keeps running while this waits there.
                            WaitKeepingUiRunning(waitHandler);
                            if (openedProject == default)
                            {
                                // The error opening it has been reported already.
                                return;
                            }
                            finalProject = openedProject;
                        }
                        finally
                        {
                            // Runs on every exit from the try, including the early return when
                            // opening failed.
                            waitHandler.Dispose();
                        }
                    }
                    else if (project.IsNew)
                    {
                        // A new project is saved at the chosen project file. A target that already
                        // exists or is open switches the flow to saving in another project, and
                        // any other failure goes to the caller.
                        this.SaveProject(project, result.ProjectAction.File, (AsyncResult<SaveResult> r) =>
                        {
                            if (r.Succeeded)
                            {
                                // The new project takes the name chosen for it.
                                project.Name = result.ProjectAction.Name;
                            }
                            else if (r.Is<ServiceError>(ServiceError.DocumentAlreadyExists) || r.Is<ServiceError>(ServiceError.CannotOverwriteOpenDocument))
                            {
                                // Makes the later chain save finalProject to the chosen file and
                                // copy files across.
                                savingInOtherProject = true;
                            }
                            else
                            {
                                callback.Invoke(r);
                            }
                        });
                    }
                    else if (project.ProjectFile.RootFolder.FullName != result.ProjectAction.File.RootFolder.FullName)
                    {
                        // The chosen root differs from the project's own, so a new project is
                        // created there, named after that folder.
                        var waitHandler = new System.Threading.ManualResetEvent(false);
                        try
                        {
                            this.CreateNewProject(result.ProjectAction.File.RootFolder, result.ProjectAction.File.RootFolder.Name, (AsyncResult<Infragistics.Prototypes.Model.Project> r) =>
                            {
                                // finalProject takes whatever the callback carries.
                                finalProject = r.Data;
                                waitHandler.Set();
                            });
                            // Blocks the calling thread until CreateNewProject reports.
                            waitHandler.WaitOne();
                        }
                        finally
                        {
                            waitHandler.Dispose();
                        }
                    }
                    else if (targetProjectFile == default)
                    {
                        // The project is neither new nor moved to another folder, and no project
                        // file was found in the chosen root, so the documents are handled as saved
                        // into another project.
                        savingInOtherProject = true;
                    }
                }
            }

            // Shared by all document-save callbacks and reset at the start of finishSave.
            var failedCount = 0;
            var actionCount = 0;
            // Only kept documents report back through afterSaveAction; discarded ones are not counted.
            var totalActionCount = result.DocumentActions.Count(x => !x.Discard);
            // Called once per kept document, whether its save succeeded or failed. The call that
            // reaches the total completes the operation. With three actions of which one is
            // discarded, the total is 2, and the second call finishes.
            Action afterSaveAction = () =>
            {
                if (++actionCount == totalActionCount)
                {
                    if (!invokedFromCloseAction)
                    {
                        // Outside a close action the target project is saved as well, and its
                        // result is what the caller receives.
                        this.SaveProject(finalProject, finalProject.ProjectFile, (AsyncResult<SaveResult> r) =>
                        {
                            callback(r);
                        });
                    }
                    else
                    {
                        callback.Ok(SaveResult.Saved);
                        // The callback has closed the project; with none left open, the last
                        // project was closed after a save.
                        if (!allDiscarded && !this.OpenProjects.Any())
                        {
                            this._eventAggregator.GetEvent<Infragistics.Prototypes.Services.Events.LastProjectClosedAfterSaveEvent>().Publish(new Infragistics.Prototypes.Services.Events.ProjectActionEventArgs(finalProject));
                        }
                    }
                }
            };

            // Writes each kept document into finalProject and counts completions through
            // afterSaveAction.
            Action finishSave = () =>
            {
                actionCount = 0;
                failedCount = 0;
                if (totalActionCount > 0)
                {
                    result.DocumentActions.ForEach(documentAction =>
                    {
                        var item = documentAction.Item;
                        if (!documentAction.Discard)
                        {
                            // A non-new item whose file is gone from disk is closed with changes
                            // discarded and counted as done without being written.
                            if (!item.IsNew && !System.IO.File.Exists(item.File.FullName))
                            {
                                this.CloseConfirmed(item, true);
                                afterSaveAction();
                                return;
                            }
                            var updatedItemFile = documentAction.File as Infragistics.Prototypes.Model.Files.File;
                            var updatedContent = documentAction.Item.Content;
                            // The target passed is finalProject, so Save closes a document
                            // moved into another project and re-homes it there.
                            this.Save(item, updatedContent, updatedItemFile, (AsyncResult<SaveResult> saveFileResult) =>
                            {
                                if (saveFileResult.Succeeded)
                                {
                                    // Clears the item's own modified flags after Save has marked
                                    // it saved.
                                    item.IsModified = false;
                                    item.IsModifiedWithNonUndoableOperation = false;
                                    afterSaveAction();
                                }
                                else
                                {
                                    // Failed saves still go through afterSaveAction, so completion
                                    // does not wait forever on them.
                                    failedCount = Interlocked.Increment(ref failedCount);
                                    afterSaveAction();
                                }
                            }, finalProject);
                        }
                    });
                }
                else
                {
                    // With no kept document only the project is saved. Saved is reported
                    // whatever that save returns.
                    this.SaveProject(project, project.ProjectFile, (AsyncResult<SaveResult> saveProjectResult) =>
                    {
                        callback.Ok(SaveResult.Saved);
                    });
                }
            };

            // Runs once the update-screens choice is known. The other/new-project chain is: save
            // project to the chosen file, save rename changes, copy files, merge structure,
            // resolve image references, finishSave. The same-project chain drops the project save
            // and file copy and merges before renaming. The first failing step reports to the
            // caller and the rest do not run.
            Action<UpdateScreensResult> afterUpdateScreensDialogAction = (UpdateScreensResult updateScreens) =>
            {
                // For an existing project, UpdateAllScreens gives true and DontUpdateScreens gives
                // false. A new project always updates images.
                var updateImages = project.IsNew || updateScreens != UpdateScreensResult.DontUpdateScreens;
                if (savingInOtherProject || savingNewProject)
                {
                    // Saves to the file chosen in the dialog, not to finalProject's current
                    // project file.
                    this.SaveProject(finalProject, result.ProjectAction.File, projectCallback =>
                    {
                        if (projectCallback.Succeeded)
                        {
                            this.SaveRenameChangesAndContinueWith(renameChanges, saveRenamesCallback =>
                            {
                                if (saveRenamesCallback.Succeeded)
                                {
                                    this.CopyFilesFromOtherArea(finalProject, result.DocumentActions, surfaceCopyCallback =>
                                    {
                                        if (surfaceCopyCallback.Succeeded)
                                        {
                                            this.MergeUpdatedFileStructure(originalProject, finalProject, updateImages, (AsyncResult<Infragistics.Prototypes.Model.Project> mergingCallback) =>
                                            {
                                                if (mergingCallback.Succeeded)
                                                {
                                                    this.ResolveImageReferences(finalProject, imagesInUnsavedDocuments, result.DocumentActions.Select(da => da.Item), renameChanges, imagesCallback =>
                                                    {
                                                        if (imagesCallback.Succeeded)
                                                        {
                                                            finishSave();
                                                        }
                                                        else
                                                        {
                                                            callback.Error(imagesCallback);
                                                        }
                                                    });
                                                }
                                                else
                                                {
                                                    callback.Error(mergingCallback);
                                                }
                                            });
                                        }
                                        else
                                        {
                                            callback.Error(surfaceCopyCallback);
                                        }
                                    });
                                }
                                else
                                {
                                    // A failed rename save is passed on as it came, not wrapped as
                                    // an error.
                                    callback(saveRenamesCallback);
                                }
                            });
                        }
                        else
                        {
                            callback.Error(projectCallback);
                        }
                    });
                }
                else
                {
                    this.MergeUpdatedFileStructure(originalProject, finalProject, updateImages, (AsyncResult<Infragistics.Prototypes.Model.Project> mergingCallback) =>
                    {
                        if (mergingCallback.Succeeded)
                        {
                            this.SaveRenameChangesAndContinueWith(renameChanges, saveRenamesCallback =>
                            {
                                if (saveRenamesCallback.Succeeded)
                                {
                                    this.ResolveImageReferences(finalProject, imagesInUnsavedDocuments, result.DocumentActions.Select(da => da.Item), renameChanges, imagesCallback =>
                                    {
                                        if (imagesCallback.Succeeded)
                                        {
                                            finishSave();
                                        }
                                        else
                                        {
                                            callback.Error(imagesCallback);
                                        }
                                    });
                                }
                                else
                                {
                                    callback(saveRenamesCallback);
                                }
                            });
                        }
                        else
                        {
                            callback.Error(mergingCallback);
                        }
                    });
                }
            };

            // When saving into another or a new project, the update-screens dialog is not shown
            // and all screens are updated.
            if (savingInOtherProject || savingNewProject)
            {
                afterUpdateScreensDialogAction(UpdateScreensResult.UpdateAllScreens);
            }
            else
            {
                // The documents are written by finishSave, so the dialog step itself saves nothing.
                var documents = result.DocumentActions.Select(x => x.Item);
                // The dialog's data is used without checking whether it reported success.
                this.ShowUpdateScreensDialog(documents, (AsyncResult<UpdateScreensResult> r) => afterUpdateScreensDialogAction(r.Data));
            }
        }

        /// <summary>
        /// Gives every new open item of the project a tracked repository document at the file found
        /// by its old reference. It closes the old document, creates the new one from the item's
        /// current content and points the file and item at it. Rename then moves references from
        /// the old reference to the new one, so Create must come first.
        /// </summary>
        private void UpdatedNewUnsavedItemsDocRefs(Infragistics.Prototypes.Model.Project project)
        {
            var newItems = this.GetProjectOpenItems(project).Where(x => x.IsNew);
            foreach (var item in newItems)
            {
                var oldDocRef = item.File.Content;
                var updatedFile = project.GetFile(oldDocRef);
                this._repositoryServices.Close(oldDocRef);
                var newDocRef = this._repositoryServices.Create(updatedFile, RepositoryOptions.Tracked, item.Content);
                updatedFile.Content = newDocRef;
                item.File = updatedFile;
                this.ReferenceRefactorServices.Rename(oldDocRef, newDocRef);
            }
        }

        /// <summary>
        /// Loads the project that owns the reference and reuses an already open instance through
        /// ResolveProject. After the compatibility check, screen-part categories are extracted from
        /// export info and imported. A missing document resolves to the loose-files project, and
        /// any other failure goes to the caller.
        /// </summary>
        private void LoadParentProject(Infragistics.Prototypes.Model.DocRef reference, AsyncCallback<Infragistics.Prototypes.Model.Project> callback)
        {
            _repositoryServices.LoadParentProject(reference, x =>
            {
                if (x.Succeeded)
                {
                    var project = this.ResolveProject(x.Data.DataObject as Infragistics.Prototypes.Model.Project);

                    // The caller's callback is also handed to the compatibility handler, and the
                    // continuation below runs when that handler invokes it.
                    this.HandleProjectLoadedIndigoVersionCompatibility(project, callback, () =>
                    {
                        this.ExatractScreenpartCategoriesFromExportInfoInFiles(project, y =>
                        {
                            if (y.Succeeded)
                            {
                                this.ImportCategories(y.Data, project);
                            }
                            // The project is reported whether or not category extraction
                            // succeeded; categories are only imported on success.
                            callback.Ok(project);
                        });
                        return;

                    }, true);
                }
                else if (x.Is(ServiceError.DocumentDoesNotExist))
                {
                    var project = this.LooseFilesProject;
                    callback.Ok(project);
                }
                else
                {
                    callback.Error(x);
                }

                return;
            });
        }

        /// <summary>
        /// Keeps one instance per project reference. If an open project has the same Reference, the
        /// loaded files are merged into it and it is returned. A null input matches nothing and is
        /// returned as is.
        /// </summary>
        private Infragistics.Prototypes.Model.Project ResolveProject(Infragistics.Prototypes.Model.Project newProject)
        {
            var existingProject = this.Workspace.OpenProjects.FirstOrDefault(y => newProject != default && y.Reference == newProject.Reference);
            if (existingProject != default)
            {
                existingProject.MergeFiles(newProject);
                return existingProject;
            }
            return newProject;
        }

        private void Open(Infragistics.Prototypes.Model.Files.File file, RepositoryOptions options, AsyncCallback<LoadResult> callback)
        {
            this._repositoryServices.Load(file, options, callback);
        }

        /// <summary>
        /// Creates the file object under parent, then has the repository create its document and
        /// stores the returned reference as the file's content.
        /// </summary>
        private Infragistics.Prototypes.Model.Files.File CreateNewVersionableFile(Infragistics.Prototypes.Model.Files.IFolder parent, string fileName, Infragistics.Models.Data.DataObject content, RepositoryOptions options)
        {
            var file = new Infragistics.Prototypes.Model.Files.File(parent, fileName);
            file.Content = this._repositoryServices.Create(file, options, content);
            return file;
        }

        private void NotifyDocumentBeforeClosed(Infragistics.Prototypes.Model.Ide.OpenItem closedDocument)
        {
            this._eventAggregator.GetEvent<Infragistics.Prototypes.Services.Events.DocumentBeforeClosedEvent>().Publish(new Infragistics.Prototypes.Services.Events.DocumentActionEventArgs(closedDocument));
        }

        /// <summary>
        /// The event's last flag is true when the document belonged to a project and OpenDocuments,
        /// as it stands at this call, holds no other document of that project.
        /// </summary>
        private void NotifyDocumentClosed(Infragistics.Prototypes.Model.Ide.OpenItem closedDocument, bool changesDiscarded, bool updateRecentlyUsedItems = true)
        {
            if (updateRecentlyUsedItems)
            {
                // Stops the document from being restored on next start and persists the user root
                // at once.
                this.UserRoot.Profile.ClearRestoreFlag(closedDocument.Project, closedDocument.File);
                this._repositoryServices.SaveUserRoot("UpdateRecentlyUsedInfo");
            }
            this._eventAggregator.GetEvent<Infragistics.Prototypes.Services.Events.DocumentClosedEvent>().Publish(new Infragistics.Prototypes.Services.Events.DocumentClosedEventArgs(closedDocument, changesDiscarded, closedDocument.Project != null && this.OpenDocuments.All(od => od.Project != closedDocument.Project)));
        }

        private void NotifyDocumentSaved(Infragistics.Prototypes.Model.Ide.OpenItem savedDocument, Infragistics.Prototypes.Model.DocRef originalName)
        {
            // Recently-used info is updated before subscribers hear of the save.
            this.UpdateProfileRecentlyUsedInfo(savedDocument);
            this._eventAggregator.GetEvent<Infragistics.Prototypes.Services.Events.DocumentSavedEvent>().Publish(new Infragistics.Prototypes.Services.Events.DocumentSavedEventArgs(savedDocument, originalName));
        }

        /// <summary>
        /// Shows the recovered-documents window at most once at a time. The flag is set before
        /// showing and cleared by the window's close callback, so calls while it is open do
        /// nothing.
        /// </summary>
        private void NotifyDocumentsRecovered()
        {
            System.Action callback = null;
            if (!this.IsDocumentsRecoveredNotificationShowing)
            {
                this.IsDocumentsRecoveredNotificationShowing = true;
                this._shellDialogServices.ShowRecoveredDocumentsWindow(callback = () =>
                {
                    this.IsDocumentsRecoveredNotificationShowing = false;
                });
            }
        }

        private void NotifyProjectSaved(Infragistics.Prototypes.Model.Project project)
        {
            this._eventAggregator.GetEvent<Infragistics.Prototypes.Services.Events.ProjectSavedEvent>().Publish(new Infragistics.Prototypes.Services.Events.ProjectActionEventArgs(project));
        }

        /// <summary>
        /// Clears the active project once none are open, clears the restore flag and publishes
        /// ProjectClosed. It then stops image monitoring and removes the profile entry for a saved
        /// project, or drops the recently-used reference of a new one.
        /// </summary>
        private void NotifyProjectClosed(Infragistics.Prototypes.Model.Project project)
        {
            if (!this.OpenProjects.Any())
            {
                // The flag is raised only around the reset, so whatever reacts to ActiveProject
                // changing can tell this reset apart from an ordinary switch.
                this._isClosingProject = true;
                this.ActiveProject = default;
                this._isClosingProject = false;
            }
            this.UserRoot.Profile.ClearRestoreFlag(project);
            this._eventAggregator.GetEvent<Infragistics.Prototypes.Services.Events.ProjectClosedEvent>().Publish(new Infragistics.Prototypes.Services.Events.ProjectActionEventArgs(project));
            if (!project.IsNew)
            {
                this._imageServices.UnmonitorImagesFolder(project.AssetsFolderPath);
                this.RemoveProfileOpenedProject(project);
            }
            else
            {
                this.RemoveRecentlyUsedReference(project.Reference);
            }
        }

        private void NotifyProjectRenamed(Infragistics.Prototypes.Model.Project project)
        {
            this._eventAggregator.GetEvent<Infragistics.Prototypes.Services.Events.ProjectRenamedEvent>().Publish(new Infragistics.Prototypes.Services.Events.ProjectActionEventArgs(project));
        }

        private void NotifyProjectOpened(Infragistics.Prototypes.Model.Project project, bool setAsActive)
        {
            this.UpdateProfileRecentlyUsedInfo(project, DateTime.UtcNow);
            this._eventAggregator.GetEvent<Infragistics.Prototypes.Services.Events.ProjectOpenedEvent>().Publish(new Infragistics.Prototypes.Services.Events.ProjectActionEventArgs(project));
            if (setAsActive)
            {
                this.NotifyActiveProjectChanged(project);
            }
        }

        /// <summary>
        /// Does nothing if the project is already active. Image-folder monitoring starts only for
        /// saved, non-loose projects. The project is added to the workspace's open projects before
        /// it becomes active.
        /// </summary>
        private void NotifyActiveProjectChanged(Infragistics.Prototypes.Model.Project activeProject)
        {
            if (this.ActiveProject != activeProject)
            {
                _Log.Debug("Activating project '{0}'", activeProject.ProjectFile);
                if (!activeProject.IsNew && !activeProject.IsForLooseFiles)
                {
                    this._imageServices.MonitorImagesFolder(activeProject.AssetsFolderPath);
                }
                this._workspace.AddOpenProject(activeProject);
                this.ActiveProject = activeProject;
                if (this.ActiveDocument != default && this.ActiveProject != default)
                {
                    // An active document that is not a file of the newly active project is
                    // deactivated.
                    var file = this.ActiveProject.GetFile(this.ActiveDocument.ContentReference);
                    if (file == default)
                    {
                        this.NotifyActiveDocumentChanged(default(Infragistics.Prototypes.Model.Ide.OpenItem), default);
                    }
                }
                this._eventAggregator.GetEvent<Infragistics.Prototypes.Services.Events.ActiveProjectChangedEvent>().Publish(new Infragistics.Prototypes.Services.Events.ActiveProjectChangedEventArgs(activeProject));
            }
        }

        /// <summary>
        /// Swaps the IsActive flags and ActiveDocument only when the item differs or a param is
        /// given. The event is published on every call, even when nothing changed.
        /// </summary>
        private void NotifyActiveDocumentChanged(Infragistics.Prototypes.Model.Ide.OpenItem item, object param = default)
        {
            if (this.ActiveDocument != item || param != default)
            {
                if (this.ActiveDocument != default)
                {
                    this.ActiveDocument.IsActive = false;
                    if (item == default)
                    {
                        _Log.Debug("Deactivating '{0}'.", this.ActiveDocument);
                    }
                }
                if (item != default)
                {
                    _Log.Debug("Activating '{0}' ('{1}')", item, param);
                }
                this.ActiveDocument = item;
                if (this.ActiveDocument != default)
                {
                    this.ActiveDocument.IsActive = true;
                }
            }
            this._eventAggregator.GetEvent<Infragistics.Prototypes.Services.Events.ActiveDocumentChangedEvent>().Publish(new Infragistics.Prototypes.Services.Events.ActiveDocumentChangedEventArgs(item, param));
        }

        private void NotifyHomeOperationStarted()
        {
            // Backups stop for the length of a home operation and restart in
            // NotifyHomeOperationEnded, so the two calls are expected in pairs.
            this._repositoryServices.AutoRecoverServices.StopBackup();
            this._eventAggregator.GetEvent<Infragistics.Prototypes.Services.Events.HomeOperationStartedEvent>().Publish();
        }

        private void NotifyHomeOperationEnded()
        {
            this._repositoryServices.AutoRecoverServices.StartBackup();
            this._eventAggregator.GetEvent<Infragistics.Prototypes.Services.Events.HomeOperationEndedEvent>().Publish();
        }

        private void NotifyRefreshStarted()
        {
            this._eventAggregator.GetEvent<Infragistics.Prototypes.Services.Events.RefreshStartedEvent>().Publish();
        }

        private void NotifyRefreshRepositoryEnded(RefreshResult result)
        {
            this._eventAggregator.GetEvent<Infragistics.Prototypes.Services.Events.RefreshRepositoryEndedEvent>().Publish(result);
        }

        private void NotifyDocumentCreated(Infragistics.Prototypes.Model.Files.File file)
        {
            this._eventAggregator.GetEvent<Infragistics.Prototypes.Services.Events.DocumentCreatedEvent>().Publish(new Infragistics.Prototypes.Services.Events.DocumentCreatedEventArgs(file));
        }

        private void NotifyDocumentOpened(Infragistics.Prototypes.Model.Ide.OpenItem item, object param = default)
        {
            this._eventAggregator.GetEvent<Infragistics.Prototypes.Services.Events.DocumentOpenedEvent>().Publish(new Infragistics.Prototypes.Services.Events.DocumentOpenedEventArgs(item, param));
        }

        private void NotifyDocumentDeleted(Infragistics.Prototypes.Model.Files.File file)
        {
            this._eventAggregator.GetEvent<Infragistics.Prototypes.Services.Events.DocumentDeletedEvent>().Publish(new Infragistics.Prototypes.Services.Events.DocumentDeletedEventArgs(file));
        }

        private void NotifyDocumentRenamed(Infragistics.Prototypes.Model.DocRef oldName, string newName, Infragistics.Prototypes.Model.Files.File file)
        {
            this._eventAggregator.GetEvent<Infragistics.Prototypes.Services.Events.DocumentRenamedEvent>().Publish(new Infragistics.Prototypes.Services.Events.DocumentRenamedEventArgs(oldName, newName, file));
        }

        private void NotifyProfileChanged(Infragistics.Prototypes.Model.Profile profile)
        {
            this._eventAggregator.GetEvent<Infragistics.Prototypes.Services.Events.ProfileChangedEvent>().Publish(new Infragistics.Prototypes.Services.Events.ProfileChangedEventArgs(profile));
        }

        private void NotifyDeleteFilesStarted()
        {
            this._eventAggregator.GetEvent<Infragistics.Prototypes.Services.Events.DeleteStartedEvent>().Publish(new Infragistics.Prototypes.Services.Events.DeleteStartedEventArgs() { Project = this.ActiveProject });
        }

        private void NotifyDeleteFilesEnded(int fileCount)
        {
            this._eventAggregator.GetEvent<Infragistics.Prototypes.Services.Events.DeleteEndedEvent>().Publish(new Infragistics.Prototypes.Services.Events.DeleteEndedEventArgs() { DeleteCount = fileCount, DeleteType = Infragistics.Prototypes.Services.Events.DeleteType.Files, Project = this.ActiveProject });
        }

        private void NotifyDeleteFolderEnded()
        {
            // A folder delete is always reported as a count of one.
            this._eventAggregator.GetEvent<Infragistics.Prototypes.Services.Events.DeleteEndedEvent>().Publish(new Infragistics.Prototypes.Services.Events.DeleteEndedEventArgs() { DeleteCount = 1, DeleteType = Infragistics.Prototypes.Services.Events.DeleteType.Folders, Project = this.ActiveProject });
        }

        private void NotifyUndoDeleteEnded()
        {
            this._eventAggregator.GetEvent<Infragistics.Prototypes.Services.Events.UndoDeleteEvent>().Publish(new Infragistics.Prototypes.Services.Events.UndoDeleteEventArgs() { Project = this.ActiveProject });
        }

        private void NotifyReferenceRefactorEnded(RenameResult result)
        {
            this._eventAggregator.GetEvent<Infragistics.Prototypes.Services.Events.ReferenceRefactorEndedEvent>().Publish(new Infragistics.Prototypes.Services.Events.ReferenceRefactorEndedEventArgs() { RenameResult = result });
        }

        private void NotifyReferenceRefactorStarted()
        {
            this._eventAggregator.GetEvent<Infragistics.Prototypes.Services.Events.ReferenceRefactorStartedEvent>().Publish();
        }

        // An undo entry of the project's root folder (no relative folder) was restored by the undo
        // that the chain has just run for it: that undo's task ends the entry, as a folder entry's
        // undo does, and the chain goes on from it.
        private System.Threading.Tasks.Task<UndoArchiveResult> NotifyArchiveExists(Tuple<System.Threading.Tasks.Task, string, string> archive)
        {
            _Log.Debug("'{0}' restored in the project's root folder", archive.Item2);
            return (System.Threading.Tasks.Task<UndoArchiveResult>)archive.Item1;
        }

        // The undo chain restores the project's deleted files in the order the undo service keeps
        // them, so the first kept entry is the one just restored: it is no longer undoable.
        private void NotifyArchiveUndoCompleted()
        {
            var deletedFiles = this._fileUndoServices.GetDeletedFiles(this.ActiveProject);
            if (deletedFiles.Count > 0)
            {
                deletedFiles.RemoveAt(0);
                this._fileUndoServices.UpdateDeletedFiles(this.ActiveProject, deletedFiles);
            }
        }

        /// <summary>
        /// Saves a file's current repository content. It loads with KeepCurrent and passes the
        /// loaded object to the content overload. A failed load goes to the caller without saving.
        /// </summary>
        private void Save(Infragistics.Prototypes.Model.Files.File file, bool closeAfterSave, bool overwrite, bool enableCancel, AsyncCallback<SaveResult> callback)
        {
            this._repositoryServices.Load(file, RepositoryOptions.KeepCurrent, (AsyncResult<LoadResult> result) =>
            {
                if (result.Succeeded)
                {
                    this.Save(file, result.Data.DataObject, closeAfterSave, overwrite, enableCancel, callback);
                }
                else
                {
                    callback.Error(result);
                }
            });
        }
    }
}
