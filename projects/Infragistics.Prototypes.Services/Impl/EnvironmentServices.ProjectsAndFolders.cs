/*
 * Project lifecycle, workspace bookkeeping, user-profile settings and file and folder moves,
 * renames and deletes are handled here for the shared EnvironmentServices state: _workspace's open
 * projects and items, ActiveProject, UserRoot.Profile and the repository behind
 * _repositoryServices. Project and profile calls finish through AsyncCallback objects, and each
 * profile change is saved with SaveUserRoot. File and folder operations return Task results built
 * on TaskCompletionSource and run one after another through continuations. Most of them bracket
 * their work with NotifyHomeOperationStarted and NotifyHomeOperationEnded, and their failure paths
 * end the home operation before faulting the task.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

using Infragistics.Models.Data;
using Infragistics.Prototypes.Activation;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Ide;
using Infragistics.Prototypes.Services.Update;
using Infragistics.UX;
using Infragistics.UX.Logging;


#endregion

namespace Infragistics.Prototypes.Services.Impl
{
    public partial class EnvironmentServices : IEnvironmentServices, IProfileServices, IDisposable
    {
        /// <summary>
        /// Create a new project
        /// </summary>
        public void CreateNewProject(Folder folder, string projectName, AsyncCallback<Project> callback)
        {
            // Each argument is checked before any folder, project or repository state changes, so
            // a null fails the call before a file entry is made.
            DataContract.NotNull(folder, "folder");
            DataContract.NotNull(callback, "callback");
            DataContract.NotNull(projectName, "projectName");

            // The check is ordinal, so the extension is added only when the exact suffix is
            // missing: "Demo" gets Project.FileExtension appended, while a name already ending in
            // it is left alone.
            if (!projectName.EndsWith(Project.FileExtension, StringComparison.Ordinal))
            {
                projectName += Project.FileExtension;
            }

            // The failure branch below removes this file from folder.Files, so the folder keeps no
            // entry for a project whose creation failed.
            var projectFile = new File(folder, projectName);
            // The project is stamped with the current major version and flagged IsNew. Later saves
            // read that flag to decide whether to record the project in the recently used list.
            var project = Project.CreateProject(Features.GetMajorVersion());
            project.IsNew = true;
            // Creation is tracked and completes through the lambda. projectFile.Content is set to
            // the created reference before callback.Ok, so callers get a file already linked to
            // its stored document.
            _repositoryServices.Create(projectFile, RepositoryOptions.Tracked, project, result =>
            {
                if (result.Succeeded)
                {
                    // Any auto-recover content for this project is cleared before it joins the
                    // workspace's open projects.
                    _repositoryServices.AutoRecoverServices.CleanAutoRecoverFolder(project);

                    _workspace.AddOpenProject(project);
                    projectFile.Content = result.Data;
                    callback.Ok(project);
                }
                else
                {
                    folder.Files.Remove(projectFile);
                    callback.Error(result);
                }
            });
        }

        /// <summary>
        ///   Opens the project.
        /// </summary>
        /// <param name="projectFile"> The project file. </param>
        public void OpenProjectIfNotFromOldVersion(File projectFile, AsyncCallback<Project> callback, bool isLoose = false)
        {
            // Delegates to OpenProjectInternal, passing isLoose through and true for both
            // remaining flags; OpenProject below forwards the same arguments.
            OpenProjectInternal(projectFile, callback, isLoose, true, true);
        }

        /// <summary>
        ///   Opens the project.
        /// </summary>
        /// <param name="projectFile"> The project file. </param>
        public void OpenProject(File projectFile, AsyncCallback<Project> callback, bool isLoose = false)
        {
            OpenProjectInternal(projectFile, callback, isLoose, true, true);
        }

        /// <summary>
        /// Closes the project.
        /// </summary>
        public void CloseProject(Project project, AsyncCallback<SaveResult> callback)
        {
            // Both arguments are required; a null callback would otherwise fail only later, inside
            // the asynchronous close.
            DataContract.NotNull(project, "project");
            DataContract.NotNull(callback, "callback");

            // The inner close runs with true and may save or prompt. Only when it succeeds and is
            // not canceled is the project removed from the workspace, closed in the repository,
            // announced and the new-project counter adjusted. The callback always gets the inner
            // result, so a canceled close arrives as success with IsCanceled set.
            CloseProject(project, true, result =>
            {
                if (result.Succeeded && !result.Data.IsCanceled)
                {
                    _workspace.RemoveOpenProject(project.Reference);
                    // The second argument is false only for the loose files project and true for
                    // every other project.
                    _repositoryServices.Close(project.Reference, project != _looseFilesProject);
                    NotifyProjectClosed(project);
                    AdjustNewProjectCounter();
                }

                callback.Invoke(result);
            });
        }

        public void CloseItems(Project project, IEnumerable<OpenItem> items, AsyncCallback<SaveResult> callback)
        {
            // Items are materialized once, so the sequence is not enumerated again for the count
            // check and the loop.
            var itemArray = items.ToArray();
            // The unsaved-documents window appears only when the project has uncommitted changes
            // and there is at least one item. Otherwise each item is closed without saving, and an
            // empty item list reports Saved at once.
            if (HasUncommitedChanges(project) && itemArray.Length > 0)
            {
                ShowUnsavedDocumentsWindow(project, itemArray, callback, true, false, false);
            }
            else
            {
                foreach (var item in itemArray)
                {
                    // For each item the repository reference is closed first, then the close is
                    // announced, and the item leaves OpenItems last.
                    _repositoryServices.Close(BuildReference(item), true);
                    NotifyDocumentClosed(item, false, true);

                    _workspace.OpenItems.Remove(item);
                }

                // Saved is reported even though nothing was written in this branch, because
                // closing without uncommitted changes needs no save.
                callback.Ok(SaveResult.Saved);
            }
        }

        public void SaveModifiedFilesInProject(Project project, AsyncCallback<SaveResult> callback)
        {
            // A new project takes the full SaveProject path. An existing one only shows the window
            // for its uncommitted open items.
            if (project.IsNew)
            {
                SaveProject(project, callback, false);
            }
            else
            {
                var uncommittedOpenItems = GetProjectUncommitedItems(project);
                ShowUnsavedDocumentsWindow(project, uncommittedOpenItems, callback, false, false, false);
            }
        }

        /// <summary>
        ///   Saves project.
        /// </summary>
        /// <param name="project"> project to save </param>
        public void SaveProject(Project project, AsyncCallback<SaveResult> callback)
        {
            // Forwards to the three-argument overload with false.
            SaveProject(project, callback, false);
        }

        /// <summary>
        /// Saves the project.
        /// </summary>
        /// <param name="project">The project.</param>
        /// <param name="updatedProjectFile">The project file.</param>
        /// <param name="callback">The callback.</param>
        public void SaveProject(Project project, File updatedProjectFile, AsyncCallback<SaveResult> callback)
        {
            DataContract.NotNull(project, "project");
            DataContract.NotNull(updatedProjectFile, "updatedProjectFile");

            // Captured before Save starts, so the callback sees whether the project was new when
            // the save began, even though it clears IsNew itself.
            bool isSavingNewProject = project.IsNew;
            Save(updatedProjectFile, project, false, false, false, result =>
            {
                if (result.Succeeded)
                {
                    if (isSavingNewProject)
                    {
                        // Only the first successful save of a new project records it in the
                        // recently used profile data.
                        UpdateProfileRecentlyUsedInfo(project, null);
                    }

                    project.IsNew = false;

                    // Image-folder monitoring is restarted only for the active project, after the
                    // save, using its AssetsFolderPath.
                    if (project == ActiveProject)
                    {
                        _imageServices.MonitorImagesFolder(project.AssetsFolderPath);
                    }
                }

                // The saved notification and the callback run whether the save succeeded or
                // failed.
                NotifyProjectSaved(project);
                callback.Invoke(result);
            });
        }

        public DataCollection<ProjectPreferences> GetRecentlyUsedProjects()
        {
            // Root path references are ensured before the live ProjectPreferences collection is
            // handed out.
            UserRoot.Profile.EnsureRootPathReferences();
            return UserRoot.Profile.ProjectPreferences;
        }

        /// <summary>
        /// Loads the workspace content from previous instance of Infragistics App.
        /// </summary>
        public int RestoreEnvironment()
        {
            // Both flags are set before recovery starts. The migration prompt stays suppressed
            // after a successful restore and is re-enabled only on failure. IsRestoringEnvironment
            // is always cleared in finally, which also shows the first-time intro if needed.
            _dontAskTheUserToMigrateProjects = true;
            IsRestoringEnvironment = true;

            try
            {
                // The return value is the sum of both recoveries, for example 2 new plus 3
                // existing projects gives 5.
                var newCount = RecoverNewProjects();
                var recoveredCount = RecoverExistingProjects();

                return newCount + recoveredCount;
            }
            catch (Exception ex)
            {
                _Log.Error(ex, "Restore environment failed");
                _dontAskTheUserToMigrateProjects = false;
            }
            finally
            {
                IsRestoringEnvironment = false;
                ShowFirstTimeIntroIfNeeded();
            }

            // Reached only after the catch block, so a failed restore reports 0 recovered
            // projects.
            return 0;
        }

        public void RemoveRecentlyUsedReference(DocRef projectPreference)
        {
            // The removal is saved at once, with a label naming the operation passed to
            // SaveUserRoot.
            UserRoot.Profile.RemoveProjectReference(projectPreference);
            _repositoryServices.SaveUserRoot("RemoveProjectReference");
        }

        /// <inheritdoc />
        public void RemoveRecentlyUsedReference(DocRef projectPreference, DocRef reference)
        {
            // Removes one document reference under the given project preference and saves the user
            // root straight away.
            UserRoot.Profile.RemoveDocumentReference(projectPreference, reference);
            _repositoryServices.SaveUserRoot("RemoveDocumentReference");
        }

        /// <inheritdoc />
        public void MarkAllRecentlyAsClosed()
        {
            // Unlike the removal methods, this changes the profile without calling SaveUserRoot
            // here.
            UserRoot.Profile.MarkAllRecentlyAsClosed();
        }

        public Promotion GetPromotion(string promotionId)
        {
            // Ids are compared with string equality, which is ordinal and case-sensitive, and null
            // is returned when nothing matches.
            return UserRoot.Profile.Promotions.FirstOrDefault(p => p.Id == promotionId);
        }

        public void UpdatePromotion(string promotionId, DateTime dontShowBefore)
        {
            // Works as an upsert: a missing promotion is created with this id and added to the
            // profile, then the date is set and the user root saved in either case.
            var promotion = GetPromotion(promotionId);

            if (promotion == null)
            {
                promotion = new Promotion
                {
                    Id = promotionId
                };

                UserRoot.Profile.Promotions.Add(promotion);
            }

            promotion.DontShowBefore = dontShowBefore;
            _repositoryServices.SaveUserRoot("UpdatePromotion");
        }

        public void UpdateUserProfile(
            bool? collectInfo, 
            bool? checkForUpdatesOnStartup, 
            int? licenseAgreementVersionAccepted,
            bool? automaticallyApplyMaintenanceUpdates)
        {
            // A null argument leaves its setting alone, and a value equal to the current one is
            // skipped. Saving and notifying happen at most once, after all four checks. For
            // example, collectInfo true when it is already true plus checkForUpdatesOnStartup
            // false when it is true changes only the second and saves once.
            bool changed = false;

            if (collectInfo.HasValue && UserRoot.Profile.CollectInfo != collectInfo.Value)
            {
                _Log.Debug("Profile: Collect info changed to '{0}'", collectInfo.Value);
                UserRoot.Profile.CollectInfo = collectInfo.Value;
                changed = true;
            }

            if (checkForUpdatesOnStartup.HasValue && UserRoot.Profile.CheckForUpdatesOnStartup != checkForUpdatesOnStartup.Value)
            {
                _Log.Debug("Profile: Check for updates changed to '{0}'", checkForUpdatesOnStartup.Value);
                UserRoot.Profile.CheckForUpdatesOnStartup = checkForUpdatesOnStartup.Value;
                changed = true;
            }

            if (licenseAgreementVersionAccepted.HasValue && UserRoot.Profile.LicenseAgreementVersionAccepted != licenseAgreementVersionAccepted.Value)
            {
                _Log.Debug("Profile: LicenseAgreementVersionAccepted changed to '{0}'", licenseAgreementVersionAccepted.Value);
                UserRoot.Profile.LicenseAgreementVersionAccepted = licenseAgreementVersionAccepted.Value;
                changed = true;
            }

            if (automaticallyApplyMaintenanceUpdates.HasValue && UserRoot.Profile.AutomaticallyApplyMaintenanceUpdates != automaticallyApplyMaintenanceUpdates.Value)
            {
                _Log.Debug("Profile: ApplyMaintenanceUpdates changed to '{0}'", automaticallyApplyMaintenanceUpdates.Value);
                UserRoot.Profile.AutomaticallyApplyMaintenanceUpdates = automaticallyApplyMaintenanceUpdates.Value;
                changed = true;
            }


            if (changed)
            {
                // The user root is saved with a null label and listeners are told once, after all
                // accepted changes.
                _repositoryServices.SaveUserRoot(null);
                NotifyProfileChanged(UserRoot.Profile);
            }
        }

        public void UpdateLocalShareDefaultPath(string path)
        {
            // Nothing is saved or announced when the path is unchanged.
            if (UserRoot.Profile.LocalShareFolder != path)
            {
                UserRoot.Profile.LocalShareFolder = path;
                _repositoryServices.SaveUserRoot("UpdateLocalShareDefaultPath");
                NotifyProfileChanged(UserRoot.Profile);
            }
        }

        public void UpdateLocalShareDoNotAskToOverwrite(bool doNotAsk)
        {
            // Saving and the profile-changed notification happen only when the flag actually
            // flips.
            if (UserRoot.Profile.LocalShareDoNotAskToOverwrite != doNotAsk)
            {
                UserRoot.Profile.LocalShareDoNotAskToOverwrite = doNotAsk;
                _repositoryServices.SaveUserRoot("UpdateLocalShareDoNotAskToOverwrite");
                NotifyProfileChanged(UserRoot.Profile);
            }
        }

        /// <inheritdoc />
        public void Shutdown(AsyncCallback callback)
        {
            // The update service learns of the shell closing first. A maintenance update is
            // applied only when the profile allows automatic updates and one is available.
            // IsClosingEnvironment is set before the repository shutdown, which receives the
            // caller's callback.
            _updateService.ShellClosing();

            if (UserRoot.Profile.AutomaticallyApplyMaintenanceUpdates && _updateService.HasMaintenanceUpdate)
            {
                _updateService.ApplyUpdate();
            }

            IsClosingEnvironment = true;
            _repositoryServices.Shutdown(callback);
        }

        /// <inheritdoc />
        public string GetDocumentPrefix(DocumentType documentType)
        {
            // The prefix comes from the extension descriptor for the document type.
            return GetFileExtension(documentType).NewFilePrefix;
        }

        public void UpdateProfile(Func<Profile, bool> update)
        {
            // The delegate decides whether anything changed. With true the profile is saved and
            // announced; with false nothing is saved, though any edits the delegate made stay in
            // memory.
            if (update(Profile))
            {
                _repositoryServices.SaveUserRoot(null);
                NotifyProfileChanged(Profile);
            }
        }

        public Task<MoveResult> Move(IEnumerable<MovePair> moveSet)
        {
            // The public move runs the full checks through MoveFilesInternal with its default
            // arguments.
            return MoveFilesInternal(moveSet);
        }

        #region Private Members
        /// <summary>
        /// First asks IsMoveFilesAllowed, which may show dialogs, then checks file locks through
        /// the repository, and only then performs the move.
        /// </summary>
        private Task<MoveResult> MoveFilesInternal(IEnumerable<MovePair> moveSet, bool skipMoveOperationChecks = false)
        {
            // The returned task is resolved on one of several paths: an empty MoveResult when the
            // move is refused or blocked, a fault when the move throws, or by
            // PerformMoveFilesOperations, which is handed this completion source.
            var moveTask = new TaskCompletionSource<MoveResult>();

            IsMoveFilesAllowed(moveSet).ContinueWith(
                t =>
                {
                    if (t.Result)
                    {
                        // The lock check reports any locked files and a task that prepares user
                        // locks. Home-operation start is announced once that task completes.
                        _repositoryServices.EnsureFilesNotLocked(this.ActiveProject, (lockedFiles, isLockAdded, selectionCanceled, prepareUserLockTask) =>
                            {
                                prepareUserLockTask.ContinueWith(u =>
                                    {
                                        NotifyHomeOperationStarted();
                                    });
                                
                                if (lockedFiles.Where(l => l.Value == null).Any())
                                {
                                    Task.Run(() =>
                                        {
                                            while (true)
                                            {
                                                if (! lockedFiles.Where(l => l.Value == null).Any())
                                                {
                                                    this._repositoryServices.EnsureFilesNotLocked(this.ActiveProject, lockedFiles);
                                                    break;
                                                }
                                            }
                                        });
                                }
                                else
                                {
                                    this._repositoryServices.EnsureFilesNotLocked(this.ActiveProject, lockedFiles);
                                }
                                
                                // ableToMove starts as the allowed result, which is true here. Any
                                // entry in lockedFiles shows an error listing those files and
                                // cancels the move.
                                var ableToMove = t.Result;
                                if (lockedFiles.Any())
                                {
                                    this._shellDialogServices.ShowMoveErrorFilesAreNotAvailable(lockedFiles.Keys);
                                    ableToMove = false;
                                }

                                // A blocked move ends the home operation and resolves with an
                                // empty MoveResult instead of faulting.
                                if (!ableToMove)
                                {
                                    NotifyHomeOperationEnded();
                                    moveTask.SetResult(new MoveResult());
                                }

                                if (ableToMove)
                                {
                                    // An exception thrown at once by the move operations ends the
                                    // home operation and faults the returned task.
                                    try
                                    {
                                        this.PerformMoveFilesOperations(moveSet, moveTask);
                                    }
                                    catch (Exception ex)
                                    {
                                        NotifyHomeOperationEnded();
                                        moveTask.SetException(ex);
                                    }
                                }
                            });
                    }
                    else
                    {
                        // A refused check resolves with an empty MoveResult; no home operation was
                        // started on this path, so none is ended.
                        moveTask.SetResult(new MoveResult());
                    }
                });

            return moveTask.Task;
        }

        /// <summary>
        /// Resolves true when the move may proceed and false when it must not, sometimes only after
        /// the user answers a dialog.
        /// </summary>
        private Task<bool> IsMoveFilesAllowed(IEnumerable<MovePair> moveSet)
        {
            var task = new TaskCompletionSource<bool>();

            try
            {
                // Target collisions are collected once and drive the decision for both the
                // multi-file and the single-file case.
                List<File> existingTargetFiles = _repositoryServices.GetExistingTargetFiles(this.ActiveProject, moveSet);
                var smartMove = moveSet.Count() > 1;
                var singleFileMove = moveSet.Count() == 1;

                if (smartMove)
                {
                    // We're moving more than 1 file, show appropriate dialogs/messages for this and exit.
                    if (existingTargetFiles.Count > 0)
                    {
                        // With several files, any collision rejects the whole move: the existing
                        // targets are listed and no overwrite is offered.
                        this._shellDialogServices.ShowMoveErrorFilesAlreadyExistsInTargetFolderDialog(existingTargetFiles);
                        task.SetResult(false);
                    }
                    else
                    {
                        task.SetResult(true);
                    }
                }

                if (singleFileMove)
                {
                    // We're only moving a single file, show the appropriate dialogs for that and exit.
                    var sourceFile = moveSet.FirstOrDefault().SourceFile;
                    // At most one collision matters for a single move, so the first existing
                    // target, or null, is used.
                    var existingTargetFile = existingTargetFiles.FirstOrDefault();

                    // If an existing file is in the way of the move the check if we can overwrite it and prompt the user if so. 
                    // Also cancel the move if the source file is not saved.
                    if (existingTargetFile != null)
                    {
                        // A source that was never saved cannot replace an existing file, so the
                        // move is refused with a must-save message.
                        if (sourceFile.IsNew)
                        {
                            this._shellDialogServices.ShowMoveErrorMustSaveNewDialog(existingTargetFile);
                            task.SetResult(false);
                        }
                        else
                        {
                            // Both overwrite dialogs share this handler. Confirming first closes
                            // the target if it is open, matching the open item by its content
                            // reference, and then allows the move; any other answer refuses it.
                            Action<ConfirmCancelDialogResult> confirmCancelAction = overwriteTargetResult =>
                                {
                                    if (overwriteTargetResult.IsConfirm)
                                    {
                                        // Check if the target file is open and close it if needed.
                                        if (this.IsOpen(existingTargetFile))
                                        {
                                            var openedTarget = this._workspace.OpenItems.FirstOrDefault(x => x.ContentReference == existingTargetFile.Content);
                                            if (openedTarget != null)
                                            {
                                                this.CloseConfirmed(openedTarget, true, null);
                                            }
                                        }

                                        task.SetResult(true);
                                    }
                                    else
                                    {
                                        task.SetResult(false);
                                    }
                                };

                            // For a screen part, references to the target are counted first. A
                            // canceled or faulted count, or one that finds none, falls back to the
                            // plain overwrite dialog. Otherwise the screen-part dialog shows the
                            // count result before asking.
                            if (existingTargetFile.IsScreenPart)
                            {
                                this.ReferenceRefactorServices.CountReferences(new List<DocRef> { existingTargetFile.Content }).ContinueWith(
                                    referenceCountResult =>
                                    {
                                        if (referenceCountResult.IsCanceled || referenceCountResult.IsFaulted || referenceCountResult.Result.Result.Count == 0)
                                        {
                                            this._shellDialogServices.ShowMoveErrorOverwriteConfirmationDialog(
                                                existingTargetFile,
                                                this.IsOpen(existingTargetFile),
                                                confirmCancelAction);
                                        }
                                        else
                                        {
                                            this._shellDialogServices.ShowMoveErrorOverwriteScreenPartConfirmationDialog(existingTargetFile, this.IsOpen(existingTargetFile), referenceCountResult.Result,
                                                confirmCancelAction);
                                        }
                                    });
                            }
                            else
                            {
                                this._shellDialogServices.ShowMoveErrorOverwriteConfirmationDialog(
                                    existingTargetFile,
                                    this.IsOpen(existingTargetFile),
                                    confirmCancelAction);
                            }
                        }
                    }
                    else
                    {
                        task.SetResult(true);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception during the checks ends the home operation and faults the returned
                // task.
                this.NotifyHomeOperationEnded();
                task.SetException(ex);
            }

            return task.Task;
        }

        #endregion

        public Folder CreateNewFolder(Project project, string relativeFolder)
        {
            // The project builds the folder object from the relative path, and the repository then
            // creates it.
            var newFolder = project.CreateFolder(relativeFolder) as Folder;

            _repositoryServices.CreateNewFolder(newFolder);

            return newFolder;
        }

        public Folder BuildFolder(string folderName)
        {
            // Delegates folder construction to the repository services.
            return _repositoryServices.BuildFolder(folderName);
        }
        
        public Task<RenameFolderResult> Rename(Folder originalFolder, string newFolderName)
        {
            // Renames a folder by building a new folder object, moving the repository folder and,
            // when files are inside, retargeting open documents and running a reference refactor.
            // The task resolves when that work is done.
            var renameTask = new TaskCompletionSource<RenameFolderResult>();
            Folder newFolder = null;
            try
            {
                NotifyHomeOperationStarted();

                var renameFolderResult = new RenameFolderResult();

                // A folder directly under the project checks for name clashes in the root folder;
                // a deeper folder checks its parent folder.
                var parentFolder = originalFolder.ParentFolder is Project ? originalFolder.RootFolder : originalFolder.ParentFolder as Folder;

                // An empty name, an identical name, or a name that differs other than by case and
                // already exists in the parent all return FolderAlreadyExists = true. Renaming
                // "Images" to "images" skips the existence check, because the lowercase forms
                // match, and goes ahead.
                if (string.IsNullOrEmpty(newFolderName) || originalFolder.Name == newFolderName || (originalFolder.Name.ToLower() != newFolderName.ToLower() && this._repositoryServices.IsExistingFolder(parentFolder, newFolderName)))
                {
                    renameFolderResult.FolderAlreadyExists = true;
                    NotifyHomeOperationEnded();
                    renameTask.SetResult(renameFolderResult);
                    return renameTask.Task;
                }

                // The new relative path comes from the original one with the folder name swapped
                // for the new one, and the new folder is created in the active project under that
                // path.
                var newRelativePath = originalFolder.RelativePath.ReplaceLastOccurrence(originalFolder.Name, newFolderName);
                DocRef previousReference = this._repositoryServices.BuildReference(originalFolder);
                newFolder = this.ActiveProject.CreateFolder(newRelativePath) as Folder;
                newFolder.Name = newFolderName;
                DocRef targetReference = this.BuildReference(newFolder);
                newFolder.Content = null;
                newFolder.Content = targetReference;
                var renameList = originalFolder.GetAllFiles().ToList();
                // When the reference is unchanged or the folder holds no files, only the
                // repository folder is renamed and no reference refactor runs. An empty folder
                // under a new reference also gets its subfolders rebuilt under the new folder, and
                // the original folder is removed from the project.
                if (previousReference == newFolder.Content || renameList.Any() == false)
                {
                    this._repositoryServices.RenameFolder(previousReference, newFolder.Content);
                    renameFolderResult.Folder = newFolder;

                    if (renameList.Any() == false && previousReference != newFolder.Content)
                    {
                        this.CreateSubFolders(newFolder, originalFolder, false);
                        this.ActiveProject.RemoveFolder(originalFolder);
                    }

                    NotifyHomeOperationEnded();
                    renameTask.SetResult(renameFolderResult);
                }
                else
                {
                    // For each file, a rename pair from the old to the new reference is recorded
                    // and counted as succeeded up front. Any open document for that file is
                    // pointed at the new file, with its document id and source updated, so open
                    // editors follow the rename.
                    var renamePairs = new List<RenamePair>();
                    foreach (var file in renameList)
                    {
                        var targetFileToRename = GetTargetFileForRenamedFolder(originalFolder, newFolder, file);
                        var sourceReference = file.Content;
                        renamePairs.Add(new RenamePair(sourceReference, targetFileToRename.Content));

                        renameFolderResult.AddSucceededDocument(sourceReference, targetFileToRename.Content);
                        var openTarget = OpenDocuments.FirstOrDefault(o => o.File.FullName == file.FullName);
                        if (openTarget != null)
                        {
                            openTarget.File = targetFileToRename;
                            if (openTarget.Content != null)
                            {
                                DocRef.SetDocumentId(openTarget.Content, targetFileToRename.Content);
                                File.SetSource(openTarget.Content, targetFileToRename);
                            }
                        }
                    }

                    // The repository rename happens after open documents are retargeted. The
                    // refactor then updates references; a success dialog shows only on Success,
                    // while the refactor-end and home-end notifications and the task result happen
                    // in every case.
                    this._repositoryServices.RenameFolder(previousReference, newFolder.Content);
                    renameFolderResult.Folder = newFolder;
                    NotifyReferenceRefactorStarted();

                    this.ReferenceRefactorServices.Rename(renamePairs).ContinueWith(
                        result =>
                        {
                            if (result.Result.Result == RenameResult.InternalResult.Success)
                            {
                                this._shellDialogServices.ShowFolderRenameSucceessDialog(result.Result, result.Result.SucceededDocuments.Count);
                            }

                            NotifyReferenceRefactorEnded(result.Result);
                            NotifyHomeOperationEnded();
                            renameTask.SetResult(renameFolderResult);
                        });
                }
            }
            catch (Exception ex)
            {
                // If the new folder object was already created, it is removed from the active
                // project before the task is faulted.
                if (newFolder != null)
                {
                    this.ActiveProject.RemoveFolder(newFolder);
                }

                NotifyHomeOperationEnded();
                renameTask.SetException(ex);
            }

            return renameTask.Task;
        }

        /// <summary>
        /// Folder pairs are moved strictly one after another: each completion starts the next. With
        /// three pairs, index 0 runs first, the continuations run 1 and 2, and when the counter
        /// reaches 3 the home operation ends and the result is set.
        /// </summary>
        public Task<MoveFolderResult> Move(IEnumerable<MoveFolderPair> moveSet)
        {
            var moveTask = new TaskCompletionSource<MoveFolderResult>();

            try
            {
                NotifyHomeOperationStarted();
                var moveResult = new MoveFolderResult();
                List<MoveFolderPair> renameList = moveSet.ToList();
                Action<Task<MoveFolderResult>> nextTask = null;
                int currentPair = 0;

                nextTask = (prevTask) =>
                {
                    currentPair++;

                    if (currentPair == renameList.Count)
                    {
                        NotifyHomeOperationEnded();
                        moveTask.SetResult(moveResult);
                        return;
                    }

                    MoveFolderInternal(renameList[currentPair].SourceFolder, renameList[currentPair].TargetFolder).ContinueWith(nextTask);
                };

                MoveFolderInternal(renameList[0].SourceFolder, renameList[0].TargetFolder).ContinueWith(nextTask);
            }
            catch (Exception ex)
            {
                NotifyHomeOperationEnded();
                moveTask.SetException(ex);
            }

            return moveTask.Task;
        }

        /// <summary>
        /// Removes the screens being deleted from each detail's linked documents and drops a detail
        /// once it has none left. The i-- keeps the index on the next entry after RemoveAt: with
        /// [A, B], if A's only link is a deleted screen, A is removed and B is examined next at
        /// index 0.
        /// </summary>
        private void ExcludeScreensToBeDeletedFromResult(List<ReferenceCountDetail> result, IEnumerable<File> screens)
        {
            for (int i = 0; i < result.Count; i++)
            {
                var c = result[i];
                foreach (var file in screens)
                {
                    var containedDoc = c.LinkedDocuments.IndexOf(file.Content);
                    if (containedDoc >= 0)
                    {
                        c.LinkedDocuments.RemoveAt(containedDoc);
                        if (c.LinkedDocuments.Count == 0)
                        {
                            result.RemoveAt(i);
                            i--;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Deletes files one at a time through Delete, each started from the previous completion,
        /// inside a home operation and a delete-files operation. The repository is prepared for
        /// archiving before the first delete.
        /// </summary>
        private Task<object> DeleteFiles(IEnumerable<File> files, bool redirectToProjectHome = true)
        {
            var deleteTask = new TaskCompletionSource<object>();

            try
            {
                // Only files already saved are listed for undo, as (RelativeFolder, Name) pairs,
                // captured before any delete removes files from the project.
                var filesToBeDeleted = files.Where(f => f.IsNew == false).Select(file => new Tuple<string, string>(file.RelativeFolder, file.Name)).ToList();

                this.NotifyHomeOperationStarted();
                NotifyDeleteFilesStarted();
                this._repositoryServices.PrepareForArchive(this.ActiveProject);

                var filesList = files.ToList();

                Action<Task> nextTask = null;
                int currentPair = 0;

                nextTask = prevTask =>
                    {
                        currentPair++;

                        if (currentPair == filesList.Count)
                        {
                            // The deleted files become undoable once the last one is archived.
                            this._fileUndoServices.UpdateDeletedFiles(this.ActiveProject, filesToBeDeleted);
                            // The reported count includes new files that were never saved, even
                            // though they were left out of the undo list.
                            NotifyDeleteFilesEnded(filesList.Count);
                            this.NotifyHomeOperationEnded();
                            deleteTask.SetResult(new object());
                            return;
                        }

                        Delete(filesList[currentPair], redirectToProjectHome).ContinueWith(nextTask);
                    };

                Delete(filesList[0], redirectToProjectHome).ContinueWith(nextTask);
            }
            catch (Exception ex)
            {
                this.NotifyHomeOperationEnded();
                deleteTask.SetException(ex);
            }

            return deleteTask.Task;
        }

        /// <summary>
        /// Archives the file, then on the UI thread closes and removes it from the project, the
        /// open items and the repository before announcing the deletion. The returned task
        /// completes only after that UI work.
        /// </summary>
        private Task Delete(File file, bool redirectToProjectHome = true)
        {
            DataContract.NotNull(file, "file");

            var completion = new TaskCompletionSource<object>();

            try
            {
                Action afterArchiveAction = () => UIElementExtensions.RunOnUi(
                    () =>
                    {
                        DocRef dr = file.Content;
                        // The document is closed before the file leaves the project and the open
                        // items.
                        Close(dr, true);

                        if (ActiveProject != null)
                        {
                            ActiveProject.RemoveFile(file);
                        }

                        OpenItem openTarget = this._workspace.OpenItems.Find(o => o.File.AreEqualFullNames(file));
                        if (openTarget != null)
                        {
                            this._workspace.OpenItems.Remove(openTarget);
                        }

                        _repositoryServices.Close(dr, true);
                        NotifyDocumentDeleted(file);
                        if (redirectToProjectHome)
                        {
                            // With redirectToProjectHome, the active document is cleared by
                            // announcing null, which moves the view away from the deleted file.
                            NotifyActiveDocumentChanged(null, null);
                        }

                        completion.SetResult(new object());
                    },
                    false);

                // ContinueWith without options runs the cleanup after the archive task finishes,
                // whether it succeeded or failed.
                _repositoryServices.Archive(file).ContinueWith(
                    result =>
                    {
                        afterArchiveAction();
                    });
            }
            catch (Exception ex)
            {
                // An exception raised synchronously, for example by the archive call, faults the
                // returned task instead of escaping to the caller.
                completion.SetException(ex);
            }

            return completion.Task;
        }
    }
}
