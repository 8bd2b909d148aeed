/*
 * Carries out the environment's document and project commands: save, save-as, rename, open, delete
 * and undo-delete of files and folders, screen-part category edits, duplication and closing. Most
 * methods pass the storage work to _repositoryServices, then update the workspace's OpenItems, the
 * user profile's recently-used lists and the Notify* events. Results come back through an
 * AsyncCallback or a returned Task, not through return values. Multi-item operations such as
 * UndoDelete and DeleteFolder chain continuations one item at a time and bracket the work with
 * NotifyHomeOperationStarted and NotifyHomeOperationEnded. Several continuations use
 * TaskScheduler.FromCurrentSynchronizationContext, which throws when the calling thread has no
 * synchronization context, so those methods must be started on a thread that has one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Threading.Tasks;

using Infragistics.Models.Data;
using Infragistics.Prototypes.Activation;
using Infragistics.Models.Data.Clone;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Ide;
using Infragistics.UX.Logging;

namespace Infragistics.Prototypes.Services.Impl
{
    public partial class EnvironmentServices : IEnvironmentServices, IProfileServices, IDisposable
    {
        #region SaveAs
        /// <summary>
        /// Saves a document under a new identity. It makes a tracked duplicate of the item's file,
        /// opens and activates that copy, and then shows the unsaved-documents window for the copy
        /// alone. If the window reports a failure or a cancel, the copy is closed again so it
        /// doesn't stay open. The caller's callback receives the window's result in every case
        /// where the window runs.
        /// </summary>
        public void SaveAs(OpenItem item, AsyncCallback<SaveResult> callback)
        {
            // Both arguments are checked before Duplicate runs, so no copy is made when either one
            // is missing.
            DataContract.NotNull( callback, "callback" );
            DataContract.NotNull( item, "item" );
            // RepositoryOptions.Tracked is requested here, while Duplicate itself opens the source
            // with KeepCurrent before copying it.
            var newDocument = Duplicate( item.File, RepositoryOptions.Tracked );

            // The open callback's own result is ignored. The rest of the save-as flow relies on
            // the copy having become ActiveDocument, because setAsActive defaults to true.
            OpenAndActivate( newDocument,
                callback: dummy =>
                {
                    // Read inside the callback, after activation, so project and list refer to the
                    // copy rather than to the item that was passed in.
                    var project = ActiveDocument.Project;

                    var list = new List<OpenItem> { ActiveDocument };

                    ShowUnsavedDocumentsWindow( project,
                                                list,
                                                ( AsyncResult<SaveResult> result ) =>
                                                {
                                                    // Succeeded is tested first, so Data.IsCanceled is
                                                    // only read on a successful result.
                                                    if ( result.Succeeded == false || result.Data.IsCanceled )
                                                    {
                                                        // Close the document which has been open for the save as operation

                                                        Close( ActiveDocument,
                                                               ( AsyncResult<SaveResult> x ) =>
                                                                   { } );
                                                    }
                                                    // Invoked after the optional close starts. The
                                                    // close's own result goes to an empty callback and
                                                    // is dropped.
                                                    callback.Invoke( result );
                                                }, false, false, true );
                } );
        }

        /// <summary>
        /// The save current as.
        /// </summary>
        /// <param name="callback">
        /// The callback. 
        /// </param>
        public void SaveCurrentAs(AsyncCallback<SaveResult> callback)
        {
            // Passes ActiveDocument through, so a missing active document reaches the
            // DataContract.NotNull check in SaveAs.
            this.SaveAs( this.ActiveDocument, callback );
        }
        #endregion

        #region Rename

        /// <summary>
        /// Renames a document that is open in the workspace. On repository success it replaces
        /// openItem.File, refreshes the auto-recover backup, notifies listeners, renames the
        /// profile's recently-used entry and saves the user root. It then runs the reference
        /// refactor and gives the refactor's result to the callback. A repository failure goes
        /// straight to callback.Error with none of those follow-up steps.
        /// </summary>
        public void Rename(
            OpenItem openItem,
            string updatedItemName,
            AsyncCallback<RenameResult> callback,
            bool activeDocument = true )
        {
            // This shortcut only applies when activeDocument is true. It compares the new name
            // with ActiveDocument's file name, not with openItem's. When activeDocument is false,
            // the rename always reaches the repository, even if the name is unchanged.
            if ( activeDocument && ( ActiveDocument == null || ( updatedItemName == ActiveDocument.File.Name ) ) )
            {
                callback.Ok( new RenameResult() );
                return;
            }

            // Captured before the rename because openItem.File is replaced below.
            // NotifyDocumentRenamed needs the old Content value.
            var oldName = openItem.File.Content;
            var newName = updatedItemName;
            // The clone is taken before RenameDocument runs. Its values from before the call are
            // still available for the recently-used update and for the reference refactor after
            // openItem.File has been replaced.
            var oldFile = openItem.File.Clone( true );

            _repositoryServices.RenameDocument( updatedItemName,
                                                openItem.File,
                                                openItem.Content,
                result =>
                    {
                        if ( result.Succeeded )
                        {
                            // The repository returns the renamed File, and it replaces the old one
                            // on the open item.
                            openItem.File = result.Data;

                            // after renaming we need to update the backup infromation as well
                            _repositoryServices.AutoRecoverServices.AddItemToBackup( openItem );

                            // A document that has never been saved gets its rename recorded as a
                            // modification that undo cannot reverse.
                            if ( openItem.IsNew )
                            {
                                openItem.IsModifiedWithNonUndoableOperation = true;
                            }
                            // newName is the requested name string, while openItem.File now
                            // carries the updated file.
                            NotifyDocumentRenamed( oldName, newName, openItem.File );

                            UserRoot.Profile.RenameRecentlyUsedItem( openItem.Project,
                                                                     oldFile,
                                                                     openItem.File);
                            // The profile is persisted right after the in-memory rename of the
                            // recently-used entry.
                            _repositoryServices.SaveUserRoot("RenameRecentlyUsedItem");

                            // The refactor runs as a Task. Its continuation is scheduled on the
                            // synchronization context current inside this callback, so the end
                            // notification and callback.Ok run there, in that order.
                            NotifyReferenceRefactorStarted();
                            ReferenceRefactorServices.Rename( oldFile.Content, openItem.File.Content )
                                                     .ContinueWith( renameResult =>
                                                                        {
                                                                            NotifyReferenceRefactorEnded(renameResult.Result);
                                                                            callback.Ok( renameResult.Result );
                                                                        }, TaskScheduler.FromCurrentSynchronizationContext()  );
                        }
                        else
                        {
                            callback.Error( result );
                        }
                    } );
        }

        /// <summary>
        /// Renames a file that may not be open in the workspace, using the given DataObject as its
        /// content. The flow follows the OpenItem overload but skips the auto-recover backup and
        /// the IsNew flag. It also files the recently-used rename under ActiveProject rather than
        /// under a project taken from the file.
        /// </summary>
        public void Rename(
            File file,
            DataObject dataObject,
            string updatedItemName,
            AsyncCallback<RenameResult> callback )
        {
            var oldName = file.Content;
            var newName = updatedItemName;
            // Snapshot taken before the repository call, so the old file's values are still
            // available for the profile update and the refactor after the rename.
            var oldFile = file.Clone( true );

            _repositoryServices.RenameDocument( updatedItemName,
                                                file,
                                                dataObject,
                result =>
                    {
                        if ( result.Succeeded )
                        {
                            // The renamed File comes only from the result. The file argument is
                            // not reassigned here.
                            var newFile = result.Data;
                            NotifyDocumentRenamed( oldName, newName, newFile );

                            // ActiveProject is used here because this overload has no OpenItem to
                            // supply a project.
                            UserRoot.Profile.RenameRecentlyUsedItem( ActiveProject, oldFile, newFile );
                            _repositoryServices.SaveUserRoot("RenameRecentlyUsedItem");

                            NotifyReferenceRefactorStarted();
                            // Rewrites references from the old Content to the new one. Its
                            // continuation runs on the synchronization context current inside this
                            // callback.
                            ReferenceRefactorServices.Rename( oldFile.Content, newFile.Content )
                                                     .ContinueWith( renameResult =>
                                                                        {
                                                                            NotifyReferenceRefactorEnded(renameResult.Result);
                                                                            callback.Ok( renameResult.Result );
                                                                        }, TaskScheduler.FromCurrentSynchronizationContext() );
                        }
                        else
                        {
                            callback.Error( result );
                        }
                    } );
        }
        /// <summary>
        /// Renames a project. An unchanged name completes at once with nothing else done. A new
        /// project is renamed in memory only. An existing project is renamed through the
        /// repository, and then the profile and notification are updated.
        /// </summary>
        public void RenameProject( Project project, string updatedProjectName, AsyncCallback callback )
        {
            if (updatedProjectName == project.Name )
            {
                callback.Ok();
                return;
            }
           
            // optimize the renaming of new projects since they don't exist on disk
            if (project.IsNew)
            {
                project.Name = updatedProjectName;
                // A new project's counter is adjusted right after the name changes, then listeners
                // are notified.
                AdjustNewProjectCounter();
                NotifyProjectRenamed( project );
                callback.Ok();
            }
            else
            {
                // Read before the repository call, so the profile update receives the reference
                // from before the rename.
                var oldReference = project.Reference;
                _repositoryServices.RenameProject( updatedProjectName, project, 
                        result =>
                            {
                                // These steps run whether or not the repository rename succeeded.
                                // Only the result passed to the callback reflects a failure.
                                UserRoot.Profile.RenameRecentlyUsedProject(oldReference, project);
                                _repositoryServices.SaveUserRoot("RenameRecentlyUsedProject");
                                NotifyProjectRenamed( project );
                                callback.Invoke( result );
                            } );
            }
        }
        #endregion Rename

        #region Save
        /// <summary>
        /// Saves one open item. An item that has never been saved goes through the
        /// unsaved-documents window, which receives the caller's callback directly. An existing
        /// item goes through the update-screens dialog. That dialog's plain success becomes
        /// SaveResult.Saved, and its failure is forwarded as an error.
        /// </summary>
        public void Save(OpenItem item, AsyncCallback<SaveResult> callback)
        {
            DataContract.NotNull(callback, "callback");
            DataContract.NotNull(item, "item");
            if (item.IsNew)
            {
                ShowUnsavedDocumentsWindow(
                        item.Project,
                        new List<OpenItem> { item },
                        callback );
            }
            else
            {
                // invokedFromSaveDialog is true so the dialog knows it was reached from a save
                // rather than from another action.
                ShowUpdateScreensDialog(new List<OpenItem> { item }, 
                                        (result) =>
                                        {
                                            if (result.Succeeded)
                                                callback.Ok(SaveResult.Saved);
                                            else
                                                callback.Error(result);
                                        }, invokedFromSaveDialog: true );
            }
        }

        /// <summary>
        /// The save current.
        /// </summary>
        /// <param name="callback">
        /// The callback. 
        /// </param>
        public void SaveCurrent( AsyncCallback<SaveResult> callback )
        {
            // The null check on ActiveDocument happens in Save through DataContract.NotNull.
            Save( ActiveDocument, callback );
        }

        /// <summary>
        /// The save graph item.
        /// </summary>
        /// <param name="reference">
        /// The reference. 
        /// </param>
        /// <param name="data">
        /// The item. 
        /// </param>
        public void SaveReference( DocRef reference, DataObject data )
        {
            // A synchronous write through the repository. Exceptions reach the caller, which is
            // why the screen-part category methods below wrap calls to it in try/catch.
            _repositoryServices.Save(reference, data);
        }
        #endregion

        #region OpenUserRoot
        /// <summary>
        /// The open user root.
        /// </summary>
        /// <param name="id">
        /// The id. 
        /// </param>
        /// <param name="callback">
        /// The callback. 
        /// </param>
        public void OpenUserRoot( string id, AsyncCallback<UserRoot> callback )
        {
            // Both arguments are checked before any repository request is made.
            DataContract.NotNull( id, "id" );
            DataContract.NotNull( callback, "callback" );

            // Loads the user root by id. On success it is stored in the workspace before the
            // callback runs, so the callback already sees it as current. On failure the workspace
            // keeps its previous root and the failure is forwarded.
            _repositoryServices.GetUserRoot( id,
                result =>
                    {
                        if ( result.Succeeded )
                        {
                            _workspace.UserRoot = result.Data;
                        }

                        callback.Invoke( result );
                    } );
        }
        #endregion OpenUserRoot

        #region Open
        /// <summary>
        /// Routes an open request. A null file returns without invoking the callback. A screen part
        /// is rejected with ServiceError.UnlicensedDocumentType when the feature is unsupported.
        /// With tryActivateFirst, a file already open goes to OpenAndActivateItem. A project file
        /// is opened through OpenProject, and the caller's callback is not invoked on that branch.
        /// Every other file goes to OpenAndActivateInternal.
        /// </summary>
        public void OpenAndActivate( File file, AsyncCallback<DataObject> callback,
                                               object parameter = null, bool setAsActive = true, bool setAsModified = false,
                                               bool tryActivateFirst = false )
        {
            if ( file == null )
                return;

            // The licence check comes before the open-item lookup, so even an already-open screen
            // part is refused when the feature is unsupported.
            if ( file.IsScreenPart && Features.SupportsScreenParts() == false )
            {
                callback.Error<DataObject, ServiceError>( ServiceError.UnlicensedDocumentType );
                return;
            }
            
            // A document that is already open is activated as it is.
            if ( tryActivateFirst && _workspace.OpenItems.Any( o => o.File.Content == file.Content ) )
            {
                OpenAndActivateItem( file, callback, parameter, setAsActive, setAsModified );
                return;
            }

            // Project files are recognised by extension alone. OpenProject is given an empty
            // callback.
            if ( file.Extension == Project.FileExtension )
            {
                OpenProject( file, (AsyncResult<Project> x)=> { } );
            }
            else
            {
                OpenAndActivateInternal( file, callback, false, parameter, setAsActive: setAsActive, setAsModified: setAsModified );
            }
        }

        /// <summary>
        /// Opens a file, or reuses it if it is already open, and optionally makes it active. Open
        /// items are matched by File.Content equality. A match returns its existing content without
        /// reading the file again. Otherwise the file is opened with RepositoryOptions.Tracked, and
        /// a new OpenItem is added to the workspace and announced.
        /// </summary>
        public void OpenAndActivateItem( File file, AsyncCallback<DataObject> callback,
                                               object parameter = null, bool setAsActive = true, bool setAsModified = false )
        {
            DataContract.NotNull( file, "file" );
            DataContract.NotNull( callback, "callback" );

            OpenItem existingItem = null;

            try
            {
                // List.Find returns null when nothing matches. An exception during the lookup is
                // only logged, and the file is then opened as if it were not open.
                existingItem = _workspace.OpenItems.Find( o => o.File.Content == file.Content );
            }
            catch ( Exception  ex)
            {
                _Log.Error(ex, "Counldn't retrieve open item" );
            }

            if ( existingItem != null )
            {
                if ( setAsActive ) // do not activate inactive document
                {
                    NotifyActiveDocumentChanged( existingItem, parameter );
                }

                // The callback receives the content already held by the open item, and the
                // repository is not read.
                callback.Ok( existingItem.Content );
                return;
            }

            // Calls the Open overload whose result exposes DataObject. A failure is forwarded
            // unchanged and no OpenItem is created.
            Open( file, RepositoryOptions.Tracked,
                  result =>
                  {
                      if (result.Succeeded)
                      {
                          var data = result.Data;

                          // IsModified starts true for a recovered file even when setAsModified is
                          // false. The content came from a recovery copy rather than from the
                          // saved document.
                          var item = new OpenItem
                          {
                              File = file,
                              Content = data.DataObject,
                              IsModified = setAsModified || file.IsRecovered
                          };

                          // Added before the notifications, so handlers of NotifyDocumentOpened
                          // and NotifyActiveDocumentChanged already find the item in OpenItems.
                          _workspace.OpenItems.Add( item );

                          NotifyDocumentOpened( item, parameter );
                          
                          if ( setAsActive )
                              NotifyActiveDocumentChanged( item, parameter );

                          // Every successful open updates the recently-used time in UTC. The
                          // selected document in the profile changes only when the item is
                          // activated.
                          UpdateProfileRecentlyUsedInfo( item, DateTime.UtcNow );

                          if (setAsActive)            
                            UpdateProfileSelectedDocument(item.Project, item.File );
                          
                          callback.Ok( result.Data.DataObject );
                      }
                      else
                      {
                          callback.Error( result );
                      }
                  } );
        }

        /// <summary>
        /// The open document.
        /// </summary>
        /// <param name="file">
        /// The file. 
        /// </param>
        /// <param name="callback">
        /// The callback. 
        /// </param>
        /// <param name="options"></param>
        public void Open( File file, RepositoryOptions options, AsyncCallback<DataObject> callback )
        {
            // Unwraps the DataObject for the caller. An UnhandledError failure marks the file as
            // corrupt before the error is passed on. Any other error leaves IsCorrupt as it was.
            Open( file, options,
                  result => 
                  {
                       if (result.Succeeded)
                         callback.Ok( result.Data.DataObject );
                       else
                       {
                         if (result.Is<ServiceError>(ServiceError.UnhandledError))
                            file.IsCorrupt = true;
                         callback.Error( result );
                       }
                  } 
            );
        }
        #endregion OpenDocument

        #region Delete
        /// <summary>
        /// Deletes files and returns a Task that completes through completionSource. Screen-part
        /// references are counted first. After screens in the same batch are passed to
        /// ExcludeScreensToBeDeletedFromResult, any references that remain make the user confirm in
        /// a dialog before DeleteFiles runs. With no remaining references, DeleteFiles runs
        /// directly.
        /// </summary>
        public Task Delete(IEnumerable<File> files, bool redirectToProjectHome = true)
        {
            var completionSource = new TaskCompletionSource<object>();
            // Count how many references there are to our current file
            var screenparts = files.Where(x => x.IsScreenPart);
            var screens = files.Where(x => x.IsScreen);

            // Prompt the user that there are referenced screens to the screenparts before deletion
            ReferenceRefactorServices.CountReferences( screenparts.Select( x => x.Content ).ToList() )
                .ContinueWith( referenceCountResult =>
                                   {
                                       // A count that failed or was canceled ends the task the
                                       // same way, and nothing is deleted.
                                       if ( referenceCountResult.IsFaulted )
                                       {
                                           // InnerExceptions is passed, so the returned task
                                           // carries the original exceptions rather than one
                                           // nested AggregateException.
                                           completionSource.SetException( referenceCountResult.Exception.InnerExceptions );
                                           return;
                                       }
                                       if ( referenceCountResult.IsCanceled )
                                       {
                                           completionSource.SetCanceled();
                                           return;
                                       }
                                       // The count task's value holds its own Result collection.
                                       // It is filtered before the emptiness check, so only the
                                       // entries left after the exclusion can bring up the dialog.
                                       ExcludeScreensToBeDeletedFromResult( referenceCountResult.Result.Result, screens );
                                       if ( referenceCountResult.Result.Result.Any() )
                                       {
                                           _shellDialogServices.ShowDeleteScreenpartsDialog(
                                               referenceCountResult.Result,
                                               deleteScreenpartsDialogResult =>
                                                   {
                                                       // Past the count, the task is canceled only when the
                                                       // user declines to delete referenced screen parts; in
                                                       // every other case it takes the result of DeleteFiles.
                                                       if (
                                                           deleteScreenpartsDialogResult.
                                                               IsDeleteAllScreenparts )
                                                           TaskEx.CopyResult( DeleteFiles( files, redirectToProjectHome ), completionSource );
                                                       else
                                                           completionSource.SetCanceled();
                                                   } );

                                       }
                                       else
                                           TaskEx.CopyResult( DeleteFiles( files, redirectToProjectHome ), completionSource );
                                   } );
            // Returned at once. The caller observes completion, cancellation or failure through
            // this task.
            return completionSource.Task;
        }
        #endregion

        #region  UndoDelete
        /// <summary>
        /// Restores deleted items in list order, one at a time. Each step's continuation, nextTask,
        /// acts on the head of filesList. On success it removes the head and starts the next item.
        /// A fault or cancel completes the task that way and leaves the remaining items untouched.
        /// The home operation ends on every path that completes the task.
        /// </summary>
        public Task UndoDelete(IEnumerable<Tuple<string, string>> filesToUndo)
        {
            var completionSource = new TaskCompletionSource<object>();

            // The try covers only the synchronous setup. Exceptions raised later inside
            // continuations are not caught here.
            try
            {
                NotifyHomeOperationStarted(); //visual lock

                // An empty list makes filesList[0] below throw ArgumentOutOfRangeException. The
                // catch turns that into a faulted task and ends the home operation.
                var filesList = filesToUndo.ToList();
                var faultedUndos = new List<string>();
                Action<Task<UndoArchiveResult>> nextTask = null;
                // Declared as null first so the lambda can refer to itself when it chains the next
                // item.
                nextTask = undoResult =>
                {
                    //check if the archive file exists but is empty => this will cause an ex on sort of tuple task
                    (string.IsNullOrEmpty(filesList[0].Item1)
                        ? this.NotifyArchiveExists(new Tuple<Task, string, string>(undoResult, filesList[0].Item2, null))
                        : this.UndoDelete(filesList[0].Item1, filesList[0].Item2)).ContinueWith( undoResult2 =>
                        {
                            if (undoResult2.IsFaulted)
                            {
                                // The whole AggregateException is passed. The returned task's
                                // exception is therefore nested one level deeper than in Delete,
                                // which passes InnerExceptions.
                                completionSource.SetException(undoResult2.Exception);
                                NotifyHomeOperationEnded();
                            }
                            else if (undoResult2.IsCanceled)
                            {
                                completionSource.SetCanceled();
                                NotifyHomeOperationEnded();
                            }
                            else
                            {
                                //the file has been restored
                                //remove the undelete actions of nested files
                                NotifyArchiveUndoCompleted();

                                // Removing the head moves the next item to index 0, which is the
                                // one the following step reads.
                                filesList.RemoveAt(0);
                                if (filesList.Any())
                                {
                                    //we have nested, restore them anyway
                                    UIElementExtensions.RunOnUi(
                                        () => this.UndoDelete(filesList[0].Item1, filesList[0].Item2)
                                            .ContinueWith(
                                                nextTask, TaskScheduler.FromCurrentSynchronizationContext() ), false );
                                }
                                else
                                {
                                    //all files were restored
                                    NotifyHomeOperationEnded();

                                    // Completion is set through UIElementExtensions.RunOnUi, after
                                    // the home operation has been marked ended.
                                    UIElementExtensions.RunOnUi(
                                        () => completionSource.SetResult(new Object()), false
                                    );
                                }
                            }
                        }, TaskScheduler.FromCurrentSynchronizationContext()
                        );
                };

                //we try to undo the first element in the list
                UndoDelete(filesList[0].Item1, filesList[0].Item2).ContinueWith(nextTask, TaskScheduler.FromCurrentSynchronizationContext());
            }
            catch (Exception ex)
            {
                completionSource.SetException(ex);
                NotifyHomeOperationEnded();
            }

            return completionSource.Task;
        }
        #endregion

        #region Delete Folder
        /// <summary>
        /// Deletes a folder from ActiveProject. Every file under it is deleted first, then the
        /// folder is archived. An empty folder is archived directly. On success the folder is
        /// removed from ActiveProject. Faults and cancels complete the returned task in the same
        /// way and end the home operation.
        /// </summary>
        public Task DeleteFolder( Folder folder )
        {
            var completionSource = new TaskCompletionSource<object>();

            try
            {
                NotifyHomeOperationStarted(); //visual block

                // Archiving is prepared for ActiveProject, so the folder is treated as part of the
                // active project here and in RemoveFolder below.
                _repositoryServices.PrepareForArchive(ActiveProject);
                _repositoryServices.BuildReference( folder );
                // The file list is taken once, at the start. Files added to the folder afterwards
                // are not deleted by this call.
                var allFolderFiles = folder.GetAllFiles().ToList();

                // Archive first all folder, nested folders then loose files
                if ( allFolderFiles.Any() == false )
                {
                    // With no files, only the folder archive remains to be done.
                    _repositoryServices.ArchiveFolder(folder)
                        .ContinueWith( p =>
                        {
                            if (p.IsFaulted)
                            {
                                NotifyHomeOperationEnded();
                                completionSource.SetException(p.Exception);
                            }
                            else if (p.IsCanceled)
                            {
                                NotifyHomeOperationEnded();
                                completionSource.SetCanceled();
                            }
                            else
                            {
                                NotifyDeleteFolderEnded();
                                // RemoveFolder runs only after the archive succeeded, so a failed
                                // archive leaves the folder in the project model.
                                ActiveProject.RemoveFolder(folder);
                                NotifyHomeOperationEnded();
                                completionSource.SetResult(new object());
                            }
                        });
                }
                else
                {
                    // Delete all files under folder
                    var filesList = allFolderFiles;

                    Action<Task> nextTask = null;
                    nextTask = (currentTask) =>
                    {
                        Delete( allFolderFiles[0], true )
                            .ContinueWith( currentTask2 =>
                                {
                                    if (currentTask2.IsFaulted)
                                    {
                                        NotifyHomeOperationEnded();
                                        completionSource.SetException( currentTask2.Exception );
                                    }
                                    else if (currentTask2.IsCanceled)
                                    {
                                        NotifyHomeOperationEnded();
                                        completionSource.SetCanceled();
                                    }
                                    else
                                    {
                                        //the file has been deleted
                                        filesList.RemoveAt(0);
                                        if (filesList.Any())
                                        {
                                            //there are still files to be deleted
                                            Delete( allFolderFiles[0], true )
                                                .ContinueWith(nextTask);
                                        }
                                        else
                                        {
                                            // The folder is archived only after the file list has
                                            // been emptied.
                                            _repositoryServices.ArchiveFolder( folder )
                                                .ContinueWith( task3 =>
                                                                   {
                                                                       if ( task3.IsFaulted )
                                                                       {
                                                                           NotifyHomeOperationEnded();
                                                                           // The archive failure is logged with the folder name
                                                                           // before the task is faulted.
                                                                           _Log.Error(
                                                                               "Couldn't remove physically folder" +
                                                                               folder.Name, task3.Exception );
                                                                           completionSource.SetException(
                                                                               task3.Exception );
                                                                       }
                                                                       else if ( task3.IsCanceled )
                                                                       {
                                                                           NotifyHomeOperationEnded();
                                                                           completionSource.SetCanceled();
                                                                       }
                                                                       else
                                                                       {
                                                                           NotifyDeleteFolderEnded();
                                                                           ActiveProject.RemoveFolder( folder );
                                                                           NotifyHomeOperationEnded();
                                                                           completionSource.SetResult( new object() );
                                                                       }
                                                                   } );
                                        }
                                    }
                                });
                    }; // end action nextTask

                    Delete(allFolderFiles[0], true).ContinueWith(nextTask);
                }
            }
            catch ( Exception ex )
            {
                NotifyHomeOperationEnded();
                completionSource.SetException( ex );
            }

            return completionSource.Task;
        }
        #endregion
        #region ScreenpartCategories

        /// <summary>
        /// Adds a category built from the Content references of the given files and writes the
        /// project file unless the project is new. A write failure is only logged, and the
        /// in-memory category stays. Names are not checked against existing categories, so the same
        /// name can be added twice.
        /// </summary>
        public void ScreenpartCategoryCreated(string name, List<File> screenparts, Project project)
        {
            var category = new ScreenpartsCategory();
            category.Name = name;
            for (int i = 0; i < screenparts.Count; i++)
                category.Screenparts.Add(screenparts[i].Content);

            project.ScreenpartsCategories.Add(category);

            try
            {
                // New projects skip the write. Their category change exists only in the model.
                if ( project.IsNew == false )
                    SaveReference(project.ProjectFile.Content, project);
            }
            catch (Exception ex)
            {
                _Log.Error( "Couldn't write new screenpart category on project file.", ex );
            }
        }

        /// <summary>
        /// Renames the first category whose name matches oldName, ignoring case under the invariant
        /// culture. A missing category is logged, and nothing changes or is written. newName is not
        /// checked against the other categories.
        /// </summary>
        public void ScreenpartCategoryRenamed(string oldName, string newName, Project project)
        {
            var category = project.ScreenpartsCategories.FirstOrDefault(c => c.Name.Equals(oldName, StringComparison.InvariantCultureIgnoreCase));
            if (category == null)
            {
                _Log.Error(String.Concat("Tried to rename non existent category: ", oldName) );
                return;
            }

            // The in-memory rename stays even if the write below fails.
            category.Name = newName;

            try
            {
                if ( project.IsNew == false )
                    SaveReference(project.ProjectFile.Content, project);
            }
            catch (Exception ex)
            {
                _Log.Error("Couldn't write screenpart category rename on project file.", ex);
            }
        }

        /// <summary>
        /// Removes the first category whose name matches. Matching ignores case under the current
        /// culture, while ScreenpartCategoryRenamed uses the invariant culture. A missing category
        /// is logged and nothing is written.
        /// </summary>
        public void ScreenpartCategoryRemoved(string name, Project project)
        {
            var category = project.ScreenpartsCategories.FirstOrDefault(c => c.Name.Equals(name, StringComparison.CurrentCultureIgnoreCase));
            if (category == null)
            {
                _Log.Error(String.Concat("Try to remove a non-stored category under name: ", name));
                return;
            }
            project.ScreenpartsCategories.Remove(category);

            try
            {
                if (project.IsNew == false)
                    SaveReference(project.ProjectFile.Content, project);
            }
            catch (Exception ex)
            {
                _Log.Error("Couldn't delete screenpart category from project file.", ex);
            }
        }

        /// <summary>
        /// Applies per-screen-part membership changes, then writes the project once. Each existing
        /// category is checked against the result's lists in this order: added, removed, new. New
        /// names that match no existing category become new categories. For example, with
        /// categories A and B, a result that adds to A and lists B and C as new puts the screen
        /// part in A and B and creates C holding it.
        /// </summary>
        public void ScreenpartCategoriesUpdated(IEnumerable<ScreenpartCategoriesUpdateResult> screenparts, Project project)
        {
            foreach ( var res in screenparts )
            {
                // Names that match an existing category are removed from this copy, so only the
                // leftovers become new categories in the loop below.
                var newCategoriesCopy = res.CreateNewCategoriesCopy();
                for ( int i = 0; i < project.ScreenpartsCategories.Count; i++)
                {
                    var category = project.ScreenpartsCategories[i];
                    // The branches are exclusive. A name found in AddedToCategories is never
                    // checked against RemovedFromCategories or the new names.
                    if (res.AddedToCategories.Contains(category.Name) )
                    {
                        category.Screenparts.Add( res.Screenpart.Content );
                    }
                    else if ( res.RemovedFromCategories.Contains(category.Name) )
                    {
                        category.Screenparts.Remove( res.Screenpart.Content );
                    }
                    else if (newCategoriesCopy.Contains(category.Name))
                    {
                        category.Screenparts.Add( res.Screenpart.Content );
                        newCategoriesCopy.Remove( category.Name );
                    }
                }
                foreach (var newCategoryName in newCategoriesCopy)
                {
                    var category = new ScreenpartsCategory();
                    category.Name = newCategoryName;
                    category.Screenparts.Add(res.Screenpart.Content);
                    project.ScreenpartsCategories.Add(category);
                }
            }

            // One write covers every result, and a failure is only logged, leaving the in-memory
            // changes in place.
            try
            {
                if ( project.IsNew == false )
                    SaveReference(project.ProjectFile.Content, project);
            }
            catch (Exception ex)
            {
                _Log.Error("Couldn't update screenparts categories on project file.", ex);
            }
        }
        #endregion

        #region Undo Delete Folder
        /// <summary>
        /// Restores an archived folder into ActiveProject. The repository returns pairs, each a
        /// relative folder and a second string. For each pair a folder is created in the project
        /// model, and when the second string is not empty a File is created from it and announced.
        /// The home operation ends before the model is rebuilt, and the task completes after the
        /// rebuild.
        /// </summary>
        public Task UndoDeleteFolder( string relativeFolder )
        {
            var completion = new TaskCompletionSource<object>();
            try
            {
                NotifyHomeOperationStarted(); //visual block

                var task = _repositoryServices.UndoArchiveFolder(ActiveProject, relativeFolder);

                // No scheduler is given here, so the model updates below are moved into
                // UIElementExtensions.RunOnUi.
                task.ContinueWith( undoDeleteResult =>
                                       {
                                           if (undoDeleteResult.IsFaulted)
                                           {
                                               completion.SetException( undoDeleteResult.Exception );
                                               NotifyHomeOperationEnded();

                                               NotifyUndoDeleteEnded();
                                               return;
                                           }
                                           if (undoDeleteResult.IsCanceled)
                                           {
                                               completion.SetCanceled(  );
                                               NotifyHomeOperationEnded();
                                               NotifyUndoDeleteEnded();
                                               return;
                                           }

                                           NotifyHomeOperationEnded();
                                           NotifyUndoDeleteEnded();

                                           UIElementExtensions.RunOnUi( () =>
                                                        {
                                                            foreach ( var missingFolder in undoDeleteResult.Result)
                                                            {
                                                                // The relativeFolder parameter is reused to hold
                                                                // each returned folder path in turn.
                                                                relativeFolder = missingFolder.Item1;

                                                                var message = missingFolder.Item2;

                                                                var subFolder = ActiveProject.CreateFolder( relativeFolder ) as Folder;
                                                                // The folder's Content is assigned before any File
                                                                // is created inside it.
                                                                subFolder.Content = _repositoryServices.BuildReference( subFolder );

                                                                if (!string.IsNullOrEmpty( message ))
                                                                {
                                                                    // message is passed as the File's second constructor
                                                                    // argument under the rebuilt folder.
                                                                    var file = new File( subFolder, message );
                                                                    file.Content = _repositoryServices.BuildReference( file );
                                                                    NotifyDocumentCreated( file );

                                                                }
                                                            }

                                                            completion.SetResult( new object());
                                                        }, false );
                                       });
            }
            catch ( Exception ex )
            {
                // A synchronous failure ends both the undo-delete and home notifications and
                // faults the task.
                NotifyUndoDeleteEnded();
                NotifyHomeOperationEnded();
                completion.SetException( ex );
            }

            return completion.Task;
        }
        #endregion

        #region Close
        /// <summary>
        /// Closes one open item. With uncommitted changes the unsaved-documents window decides,
        /// flagged as a close, and receives the callback. Without changes the item is closed at
        /// once and the callback is told SaveResult.Saved, although nothing was written.
        /// </summary>
        public void Close( OpenItem item, AsyncCallback<SaveResult> callback )
        {
            DataContract.NotNull( item, "item" );
            if (HasUncommitedChanges(item))
            {
                ShowUnsavedDocumentsWindow(
                        item.Project,
                        new List<OpenItem> { item },
                        callback,
                        invokedFromCloseAction: true );
            }
            else
            {
                CloseConfirmed( item, true );
                callback.Ok(SaveResult.Saved);
            }
        }
        #endregion

        #region Duplicate
        /// <summary>
        /// Copies a file by opening it with KeepCurrent and duplicating the loaded data. newFile is
        /// read right after Open returns. A copy is returned only when Open has completed and
        /// succeeded before returning, and in every other case the result is null.
        /// </summary>
        public File Duplicate( File file, RepositoryOptions options, String duplicateName="")
        {
            File newFile = null;
            // NOTE: We need this since the original item could be a tuple or some other type which cannot be cloned
            Open( file, RepositoryOptions.KeepCurrent, result =>
                                                           {
                                                               if (result.Succeeded)
                                                               {
                                                                   newFile = Duplicate(file, result.Data, options, duplicateName );
                                                               }
                                                           } );
            return newFile;
        }

        #endregion Duplicate
        #region Storage Utils
        /// <summary>
        /// Gets the file extension.
        /// </summary>
        /// <param name="documentType">
        /// Type of the document.
        /// </param>
        /// <returns>
        /// The get file extension.
        /// </returns>
        public FileExtension GetFileExtension(DocumentType documentType)
        {
            // The extension comes from the document services registered for the document type.
            var services = _documentTypeServices.GetDocumentServices(documentType);
            return services.FileExtension;
        }

        /// <summary>
        /// Gets the modification time of a specified file.
        /// </summary>
        /// <param name="file">
        /// The file. 
        /// </param>
        /// <returns>
        /// The <see cref="DateTime"/>. 
        /// </returns>
        public DateTime GetLocalModificationTime(File file)
        {
            // The File's Content is its DocRef, so this forwards to the DocRef overload's
            // repository call.
            return _repositoryServices.GetLocalModificationTime(file.Content);
        }

        public DateTime GetLocalModificationTime(DocRef docRef)
        {
            return _repositoryServices.GetLocalModificationTime(docRef);
        }

        /// <summary>
        /// Checks if specified Document Reference exists in the file storage.
        /// </summary>
        /// <param name="docRef">
        /// Document Reference.
        /// </param>
        /// <returns>
        /// <c>true</c> if the file storage contains the specified item.
        /// </returns>
        public bool Exists(DocRef docRef)
        {
            return _repositoryServices.Exists( docRef );
        }
        #endregion

        #region Close projects
        /// <summary>
        /// The close environment.
        /// </summary>
        /// <param name="callback">
        /// The callback. 
        /// </param>
        public void CloseEnvironment( AsyncCallback<SaveResult> callback )
        {
            // The flag passed as true is the only difference from SaveAllProjects, which passes
            // false.
            DataContract.NotNull( callback, "callback" );
            SaveProjects( OpenProjects, callback, true );
        }

        /// <summary>
        /// The close all projects.
        /// </summary>
        /// <param name="callback">
        /// The callback. 
        /// </param>
        public void CloseAllProjects( AsyncCallback<SaveResult> callback )
        {
            // The callback's null check happens in CloseProjects.
            CloseProjects( OpenProjects, callback );
        }

        /// <summary>
        /// The save all.
        /// </summary>
        /// <param name="callback">
        /// The callback. 
        /// </param>
        public void SaveAllProjects( AsyncCallback<SaveResult> callback )
        {
            SaveProjects( OpenProjects, callback, false );
        }

        /// <summary>
        /// Asynchronously closes the projects.
        /// </summary>
        /// <param name="projects">
        /// The projects to close. 
        /// </param>
        /// <param name="callback">
        /// The callback invoked after the operation is completed. 
        /// </param>
        public void CloseProjects( IEnumerable<Project> projects, AsyncCallback<SaveResult> callback )
        {
            DataContract.NotNull( callback, "callback" );

            // Closes each project through the two-argument CloseProject with SaveResult.Saved as
            // the starting result. The condition is false only when a close succeeded and was
            // canceled. Because of the short-circuit, Data is never read for a failed result.
            callback.CallAfter( SaveResult.Saved, projects, 
                ( result, index ) => result.Succeeded == false || result.Data.IsCanceled == false,
                ( project, saveCallback ) => { CloseProject( project, saveCallback ); } );
        }

        /// <summary>
        /// The close project.
        /// </summary>
        /// <param name="project">
        /// The project. 
        /// </param>
        /// <param name="callback">
        /// The callback. 
        /// </param>
        public void CloseProject( Project project, bool askToSave, AsyncCallback<SaveResult> callback )
        {
            // Closes a project's open documents. With askToSave and uncommitted changes, only the
            // uncommitted items go to the unsaved-documents window, which receives the callback.
            // Otherwise every open item of the project is announced as closed, removed from the
            // project and the repository, and dropped from OpenItems, and then SaveResult.Saved is
            // reported.
            DataContract.NotNull( callback, "callback" );

            if (askToSave && this.HasUncommitedChanges(project))
            {
                var openItems = this.GetProjectUncommitedItems(project);
                ShowUnsavedDocumentsWindow( project, openItems, callback, invokedFromCloseAction: true );
            }
            else
            {
                // Walks backwards so RemoveAt doesn't shift items still to be visited. With items
                // p0, q1, p2 for project p, index 2 is removed, index 1 is kept and index 0 is
                // removed.
                for ( int index = _workspace.OpenItems.Count - 1; index >= 0 ; index-- )
                {
                    var item = _workspace.OpenItems[index];
                    // Items are matched by comparing the full names of the project files, not by
                    // project instance.
                    if (item.Project.ProjectFile.AreEqualFullNames( project.ProjectFile ))
                    {
                        // The notification comes before the removals, so handlers still find the
                        // item in OpenItems and in the project.
                        NotifyDocumentClosed( item, false );

                        project.RemoveFile( item.File );
                        // The second argument is false only for the loose-files project.
                        _repositoryServices.Close( BuildReference(item), project != _looseFilesProject );

                        _workspace.OpenItems.RemoveAt( index );
                    }
                }
                callback.Ok( SaveResult.Saved );
            }
        }
        #endregion Close projects
    }
}
