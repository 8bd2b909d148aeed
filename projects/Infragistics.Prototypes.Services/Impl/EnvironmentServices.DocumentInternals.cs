/*
 * Carries out the document and folder operations behind the environment services: undoing a
 * delete, moving or renaming folders and files, making unique and duplicate file names,
 * duplicating and closing documents, opening a file through its project, tracking image files in
 * the assets folder and saving a project. Repository calls that report back through callbacks or
 * tasks are wrapped in a TaskCompletionSource, so callers get a single task or callback. Changes
 * to the project model and to open items are marshalled through RunOnUi. A folder move first
 * rebuilds the folder tree under the destination with CreateSubFolders, then moves the files one
 * after another through MoveFile with refactoring turned off. ActiveProject, the workspace open
 * items and the repository services are the state that these helpers read and change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Xml.Linq;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Clone;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Ide;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Services.FileSystem;
using Infragistics.Prototypes.Services.Export;
using System.Threading.Tasks;
using System.Security.Cryptography;
using System.ComponentModel.Composition;
using Infragistics.UX.Logging;
using Infragistics.Prototypes.Activation;
using System.Diagnostics;
using System.Runtime.Serialization.Json;
using System.Runtime.Serialization;
using Infragistics.Prototypes.Model.Views;
using File = Infragistics.Prototypes.Model.Files.File;
using Image = Infragistics.Prototypes.Model.Files.Image;

namespace Infragistics.Prototypes.Services.Impl
{
    /// <summary>
    /// The environment services are an abstraction of all services provided by the Designer.
    /// They serve the purpose of controlling the rest of the services of the ui, 
    /// controlling the server api, and keeping everything consistent in each new version of the Designer.
    /// </summary>
    /// <remarks>
    /// Instances should always be disposed after usage.
    /// The application services are holding resources just like all other services in Infragistics.Prototypes.Services.dll.
    /// </remarks>
    public partial class EnvironmentServices : IEnvironmentServices, IProfileServices, IDisposable
    {
        #region UndoDelete
        /// <summary>
        /// Perform undo delete asynchronously
        /// </summary>
        private Task<UndoArchiveResult> UndoDelete(string relativeFolder, string fileName)
        {
            //This is a workaround until the whole asyn api for undo operations is refactored.
            TaskCompletionSource<UndoArchiveResult> completion = new TaskCompletionSource<UndoArchiveResult>();

            // The catch handles an UndoArchive call that throws before it returns a task.
            // NotifyUndoDeleteEnded is still raised in that case, and the error goes onto the
            // returned task instead of being thrown to the caller.
            try
            {
                var undoDeleteUITask = _repositoryServices.UndoArchive(ActiveProject, relativeFolder, fileName);

                // This continuation runs once the repository task has finished. It raises
                // NotifyUndoDeleteEnded first, whatever the outcome was, and then maps faulted,
                // canceled or completed onto the task this method returns.
                Action<Task<UndoArchiveResult>> r = delegate(Task<UndoArchiveResult> undoDeleteResult)
                {
                    this.NotifyUndoDeleteEnded();

                    if (undoDeleteResult.IsFaulted)
                    {
                        // undoDeleteResult.Exception is an AggregateException and is passed on as
                        // it is, so it ends up nested inside the AggregateException of the
                        // returned task.
                        completion.SetException(undoDeleteResult.Exception);
                        return;
                    }
                    if (undoDeleteResult.IsCanceled)
                    {
                        completion.SetCanceled();
                        return;
                    }

                    //This will be redundant but will update the files tree after the restore is complete
                    if (undoDeleteResult.Result.Success)
                    {
                        // The restored name is read from RestoredFullName rather than taken from
                        // the requested fileName. For example, a RestoredFullName of
                        // "C:\p\a\b.xml" gives "b.xml". That name is put into the model folder for
                        // relativeFolder and announced through NotifyDocumentCreated.
                        Action undoDeleteUI = () =>
                        {
                            string restoredFileName = new FileInfo(undoDeleteResult.Result.RestoredFullName).Name;
                            var folder = ActiveProject.CreateFolder(relativeFolder);

                            var file = new Model.Files.File(folder, restoredFileName);
                            file.Content = _repositoryServices.BuildReference(file);

                            NotifyDocumentCreated(file);
                        };
                        undoDeleteUI.RunOnUi(false);
                    }

                    // A result whose Success is false still completes the task normally. The
                    // caller has to check Success, because no fault is raised.
                    completion.SetResult(undoDeleteResult.Result);
                };
                undoDeleteUITask.ContinueWith(r);
            }
            catch (Exception ex)
            {
                this.NotifyUndoDeleteEnded();
                completion.SetException(ex);
            }

            return completion.Task;
        } 
        #endregion //UndoDelete

        #region RenameFolder

        /// <summary>
        /// Rebuilds the folder hierarchy of sourceFolder under targetFolder, creating folders only
        /// and no files. With includeSelf a folder named after the source is created, given a
        /// reference and registered in the repository, and the children go inside it. Without
        /// includeSelf the children are placed directly in targetFolder. The method then recurses
        /// into every child folder of the source.
        /// </summary>
        private void CreateSubFolders(IFolder targetFolder, Folder sourceFolder, bool includeSelf = true)
        {
            IFolder currentFolder = null;
            if (includeSelf)
            {
                // When the target is the project itself, the folder is created through
                // ActiveProject so that it lands at project level. Otherwise it is created through
                // the target folder.
                var folder = targetFolder == this.ActiveProject ?
                    ActiveProject.CreateFolder(sourceFolder.Name) as Folder :
                    targetFolder.CreateFolder(sourceFolder.Name) as Folder;

                if (folder != null)
                {
                    folder.Content = this.BuildReference(folder);
                    _repositoryServices.CreateNewFolder(folder);
                    currentFolder = folder;
                }
            }
            else
            {
                currentFolder = targetFolder;
            }

            // The child folders are copied into a list before the recursion, so the loop does not
            // enumerate a live collection.
            var innerFolders = sourceFolder.Files.OfType<Folder>().ToList();
            foreach (var folderItem in innerFolders)
            {
                CreateSubFolders(currentFolder, folderItem, true);
            }
        }

        /// <summary>
        /// Maps a file inside originalFolder to the same relative place under newFolder by
        /// replacing the folder path inside the file path. It then walks the segments of the
        /// resulting directory after the newFolder prefix, creating each folder and building its
        /// reference, and finally builds a new File there that copies IsNew and IsRecovered.
        /// </summary>
        private File GetTargetFileForRenamedFolder(Folder originalFolder, Folder newFolder, File originalFile)
        {
            FileInfo originalFileInfo = new FileInfo(originalFile.FullName.Replace(originalFolder.FullName, newFolder.FullName));
            var f = originalFileInfo.DirectoryName.Replace(newFolder.FullName, string.Empty).Split(System.Convert.ToChar(FileExtensions.Separator));

            foreach (string s in f)
            {
                newFolder = newFolder.CreateFolder(s) as Folder;
                newFolder.Content = BuildReference(newFolder);
            }

            var file = new File(newFolder, originalFile.Name);
            file.IsNew = originalFile.IsNew;
            file.IsRecovered = originalFile.IsRecovered;
            file.Content = BuildReference(file);
            return file;
        }

        /// <summary>
        /// Moves or renames a folder and returns a task with the combined result. The destination
        /// becomes ActiveProject itself when the target path equals the project root, so folders
        /// are created at project level. After CreateSubFolders has built the tree, the files are
        /// moved one at a time. Each continuation starts the next move, and the last one deletes
        /// the source folder and completes the task.
        /// </summary>
        private Task<MoveFolderResult> MoveFolderInternal(Folder sourceFolder, Folder targetFolder)
        {
            var destinationFolder = ActiveProject.ProjectFile.RootFolder.FullName != targetFolder.FullName
                ? targetFolder
                : ActiveProject as IFolder;

            var completionSource = new TaskCompletionSource<MoveFolderResult>();

            //validation
            //when rename results in file with same name then exit early without doing anything.
            if (destinationFolder.Files.FirstOrDefault(f => f.Name == sourceFolder.Name) != null
                || _repositoryServices.IsExistingFolder(targetFolder, sourceFolder.Name))
            {
                // If the destination already holds an item with the source folder's name, or the
                // repository reports the folder as existing, the task completes with
                // FolderAlreadyExists and nothing is created or moved.
                var result = new MoveFolderResult { FolderAlreadyExists = true };
                completionSource.SetResult(result);
                return completionSource.Task;
            }

            // The whole folder tree is created before any file moves, so every target folder
            // exists and empty subfolders are carried over as well.
            CreateSubFolders(destinationFolder, sourceFolder);

            var renameFolderResult = new MoveFolderResult();

            var allFolderFiles = sourceFolder.GetAllFiles().ToList();
            // The reference to the original folder is built before any file leaves it. It is used
            // afterwards to delete the original folder in the repository.
            var originalFolderReference = _repositoryServices.BuildReference(sourceFolder);

            // A folder with no files needs no move chain. It is deleted and removed right away,
            // and an empty successful result is returned.
            if (!allFolderFiles.Any())
            {
                _repositoryServices.Delete(originalFolderReference);
                ActiveProject.RemoveFolder(sourceFolder);
                completionSource.SetResult(renameFolderResult);
                return completionSource.Task;
            }

            // The delegate is declared as null first so that the lambda can pass itself to
            // ContinueWith for the next file.
            Action<Task<MoveResult>> nextRenameFolderTask = null;

            // The index is shared by every step of the chain. Only one move is in flight at a
            // time, so it moves forward once per finished file. For example, with 3 files the
            // moves run for indexes 0, 1 and 2. After the third move the index reaches 3, which
            // equals Count, so the folder is deleted and the result is set.
            int currentFileIndex = 0;
            nextRenameFolderTask = moveResult =>
            {
                if (moveResult.Result.Succeeded)
                {
                    // Each successful move is merged into the running result, so the final result
                    // lists every moved document.
                    renameFolderResult.Merge(moveResult.Result);
                    currentFileIndex++;

                    //Only when there are files to rename
                    if (currentFileIndex < allFolderFiles.Count)
                    {
                        var sourceFile = allFolderFiles[currentFileIndex];

                        var targetFile = GetTargetFileForMovedFolder(sourceFolder, destinationFolder, sourceFile);

                        MoveFile(sourceFile, targetFile, false).ContinueWith(nextRenameFolderTask);
                    }
                    else
                    {
                        //When all files are successfully renamed - try to remove the folder again.
                        _repositoryServices.Delete(originalFolderReference);
                        ActiveProject.RemoveFolder(sourceFolder);
                        //and set the Task as complete successfully.
                        completionSource.SetResult(renameFolderResult);
                    }

                }
                else // Failed Move
                {
                    // Only the first failed document's exception is inspected to decide whether
                    // the chain may continue.
                    var refactorException = moveResult.Result.FailedDocuments.Select(f => f.Item2).FirstOrDefault();
                    // A DocumentAlreadyExists failure skips that file. It is not recorded as
                    // succeeded, the chain continues, and the source folder is still deleted at
                    // the end.
                    if (refactorException != null &&
                    refactorException.Message == ServiceError.DocumentAlreadyExists.ToString())
                    {
                        currentFileIndex++;

                        if (currentFileIndex < allFolderFiles.Count)
                        {
                            var sourceFile = allFolderFiles[currentFileIndex];
                            var targetFile = GetTargetFileForMovedFolder(sourceFolder, destinationFolder, sourceFile);
                            MoveFile(sourceFile, targetFile, false).ContinueWith(nextRenameFolderTask);
                        }
                        else
                        {
                            //When all files are successfully renamed - try to remove the folder again.
                            _repositoryServices.Delete(originalFolderReference);
                            ActiveProject.RemoveFolder(sourceFolder);
                            //and set the Task as complete successfully.
                            completionSource.SetResult(renameFolderResult);
                        }
                    }
                    else
                    {
                        //Fail with the current failed file.
                        var failedResult = new MoveFolderResult();
                        // Any other failure ends the chain. The returned result holds only this
                        // failed move and none of the earlier successes, and the source folder is
                        // left in place.
                        failedResult.Merge(moveResult.Result);
                        completionSource.SetResult(failedResult);
                    }
                }
            };
            // Starts the chain with the first file. Every later move is started by
            // nextRenameFolderTask after the previous one has finished.
            MoveFile(allFolderFiles[0], GetTargetFileForMovedFolder(sourceFolder, destinationFolder, allFolderFiles[0]),
                     false).ContinueWith(nextRenameFolderTask);
            return completionSource.Task;
        }

        /// <summary>
        /// Works out where a file lands when movedFolder is placed inside newFolder, creating the
        /// folders on the way and returning a new File that copies IsNew and IsRecovered. Example,
        /// with the separator written as "/": movedFolder "root/A", newFolder "root/Z" and file
        /// "root/A/s/f.xml" become "root/Z/A/s/f.xml". The directory with "root/Z" removed is
        /// "/A/s", which splits into "", "A" and "s". The empty segment is skipped, folders A and
        /// then s are created one inside the other, and the file goes into s.
        /// </summary>
        private File GetTargetFileForMovedFolder(Folder movedFolder, IFolder newFolder, File originalFile)
        {
            // When the destination is the project, the root folder's path stands in as the base
            // path, because the project object is not a Folder with its own FullName.
            string projectPath = this.ActiveProject == newFolder
                                     ? this.ActiveProject.ProjectFile.RootFolder.FullName
                                     : ((newFolder as Folder).FullName);

            FileInfo originalFileInfo = new FileInfo(originalFile.FullName.Replace(movedFolder.FullName, Path.Combine(projectPath, movedFolder.Name)));
            var f = originalFileInfo.DirectoryName.Replace(projectPath, string.Empty).Split(System.Convert.ToChar(FileExtensions.Separator));
            Folder newCreatedFolder = null;
            foreach (string s in f)
            {
                if (!string.IsNullOrEmpty(s))
                {
                    newFolder = newFolder.CreateFolder(s);
                    newCreatedFolder = newFolder as Folder;
                    newCreatedFolder.Content = BuildReference(newCreatedFolder);
                }
            }

            var file = new File(newCreatedFolder, originalFile.Name);
            file.IsNew = originalFile.IsNew;
            file.IsRecovered = originalFile.IsRecovered;
            file.Content = BuildReference(file);
            return file;
        }

        #endregion //RenameFolder

        #region RenameFile
        /// <summary>
        /// Moves one file in the repository and completes the returned task with a MoveResult. It
        /// does not throw a failure to the caller. With applyRefactorAfterMove set, references to
        /// the old location are renamed before the open item is updated. Folder moves pass false.
        /// </summary>
        private Task<MoveResult> MoveFile(File sourceFile, File targetFile, bool applyRefactorAfterMove = true)
        {
            var completion = new TaskCompletionSource<MoveResult>();
            var moveResult = new MoveResult();

            // the next condition usually happens when we move a file into a folder because
            // we let the user rename the file to a destination file
            if (sourceFile.Content == targetFile.Content)
            {
                moveResult.AddSucceededDocument(sourceFile.Content, targetFile.Content);
                completion.SetResult(moveResult);
                return completion.Task;
            }

            // The open item is captured before the move, matched with == against sourceFile, so it
            // can be pointed at targetFile afterwards.
            var currentOpenItem = OpenDocuments.FirstOrDefault(x => x.File == sourceFile);
            _repositoryServices.Move(sourceFile, targetFile, delegate(AsyncResult<File> moveRepositoryResult)
            {
                if (moveRepositoryResult.Succeeded)
                {
                    if (moveRepositoryResult.Data.WasOverwritten)
                    {
                        // The target existed and was overwritten, so the screenparts categories
                        // that list source or target have to be reconciled.
                        MergeScreenpartsCategoriesAfterMove(sourceFile, targetFile);
                    }

                    if (applyRefactorAfterMove)
                    {
                        NotifyReferenceRefactorStarted();

                        // The result of the reference rename is never examined. Whether the
                        // refactoring faults or succeeds, the continuation goes on, and the
                        // outcome depends only on the repository move.
                        Task<RenameResult> renameResult = this.ReferenceRefactorServices.Rename(sourceFile.Content, targetFile.Content);
                        Action<Task<RenameResult>> r = delegate(Task<RenameResult> refactoringResult)
                        {
                            Action refactorUI = delegate
                            {
                                if (moveRepositoryResult.Succeeded)
                                {
                                    if (currentOpenItem != null)
                                    {
                                        currentOpenItem.File = targetFile;
                                        // The open item is registered again for autorecover under
                                        // its new file, and a backup is run at once.
                                        this._repositoryServices.AutoRecoverServices.AddItemToBackup(currentOpenItem);
                                        this._repositoryServices.AutoRecoverServices.Backup();
                                    }

                                    moveResult.AddSucceededDocument(sourceFile.Content, targetFile.Content);
                                    completion.SetResult(moveResult);
                                }
                                else
                                {
                                    moveResult.AddFailedDocument(sourceFile.Content, moveRepositoryResult.Exception);
                                    completion.SetResult(moveResult);
                                }
                            };
                            refactorUI.RunOnUi(false);
                        };
                        renameResult.ContinueWith(r);
                    }
                    else
                    {
                        Action notify = () =>
                                            {
                                                if (currentOpenItem != null)
                                                {
                                                    currentOpenItem.File = targetFile;
                                                    this._repositoryServices.AutoRecoverServices.AddItemToBackup(currentOpenItem);
                                                    this._repositoryServices.AutoRecoverServices.Backup();
                                                } 
                                            };
                        notify.RunOnUi(false);

                        moveResult.AddSucceededDocument(sourceFile.Content, targetFile.Content);
                        completion.SetResult(moveResult);
                    }
                }
                else
                {
                    // On failure the MoveResult is built from the repository result.
                    // MoveFolderInternal reads its FailedDocuments to tell whether the failure was
                    // DocumentAlreadyExists.
                    completion.SetResult(new MoveResult(sourceFile, moveRepositoryResult));
                }
            });

            return completion.Task;
        }

        /// <summary>
        /// Fixes screenparts category membership after a move has overwritten the target. A
        /// category that lists the source drops it and gains the target unless it already lists the
        /// target, so the target never appears twice. A category that lists only the target drops
        /// it. The project reference is saved only when something changed and the project is not
        /// new.
        /// </summary>
        private void MergeScreenpartsCategoriesAfterMove(File sourceFile, File targetFile)
        {
            var saveChanges = false;
            foreach (var category in this.ActiveProject.ScreenpartsCategories)
            {
                var containsSourceFileReference = category.Screenparts.FirstOrDefault(x => x == sourceFile.Content) != null;
                var containsTargetFileReference = category.Screenparts.FirstOrDefault(x => x == targetFile.Content) != null;
                if (containsSourceFileReference)
                {
                    category.Screenparts.Remove(sourceFile.Content);
                    saveChanges = true;
                    if (!containsTargetFileReference)
                    {
                        category.Screenparts.Add(targetFile.Content);
                        saveChanges = true;
                    }
                }
                else if (containsTargetFileReference)
                {
                    category.Screenparts.Remove(targetFile.Content);
                    saveChanges = true;
                }
            }

            if (saveChanges && !this.ActiveProject.IsNew) 
                this.SaveReference(this.ActiveProject.ProjectFile.Content, this.ActiveProject);
        }

        #endregion //RenameFile
        
        #region Close
        /// <summary>
        /// Makes a name that is not yet taken by appending a counter after the cleaned base name,
        /// with no separator in between. For example, base "Screen" with ".xml", when Screen.xml
        /// and Screen1.xml exist, gives Screen2.xml. With a null parent no check is made and base
        /// plus extension is returned.
        /// </summary>
        private static string GetNewFileName(IFolder parent, string baseName, string @extension, bool checkNameInSubFolders = true)
        {
            baseName = baseName.FixInvalidFileNameChars();

            if (parent == null)
                return string.Format("{0}{1}", baseName, @extension);

            var index = 0;
            while (true)
            {
                string fileName = baseName + (index == 0 ? string.Empty : index.ToString(CultureInfo.InvariantCulture)) + @extension;

                // checkNameInSubFolders is passed to GetFile, so with true a name used anywhere
                // below the parent also counts as taken.
                if (!parent.GetFile(fileName, checkNameInSubFolders))
                    return fileName;

                index++;
            }
        }

        /// <summary>
        /// Builds "&lt;name&gt; - Duplicate&lt;ext&gt;", and if that is taken "&lt;name&gt; -
        /// Duplicate1&lt;ext&gt;", "&lt;name&gt; - Duplicate2&lt;ext&gt;" and so on. Only the files
        /// directly in the parent folder are checked, compared by Name.
        /// </summary>
        private static string GetDuplicateFileName(File file)
        {
            var rootFileName = file.NameWithoutExtension + " - Duplicate";
            var parent = file.ParentFolder;
            var index = 0;
            while (true)
            {
                var fileName = rootFileName + (index == 0 ? string.Empty : index.ToString(CultureInfo.InvariantCulture)) + file.Extension;
                if (!parent.Files.Contains(f => f.Name == fileName))
                    return fileName;
                index++;
            }
        }

        /// <summary>
        /// Duplicates an existing file in the same folder using the asset content provided. 
        /// </summary>
        private File Duplicate(File file, DataObject content, RepositoryOptions options, string duplicateName = "")
        {
            // The duplicate receives a clone of content, not the DataObject that was passed in, so
            // edits to one do not reach the other.
            DataContract.NotNull(file, "file");
            DataContract.NotNull(content, "content");

            // indicates whether the content should be the same as existing file or different one.
            content = content.Clone(true);
            
            // Any extension is stripped and then appended again, so the name ends with exactly one
            // copy of the source extension. For example, with ".xml", both "Copy.xml" and "Copy"
            // become "Copy.xml".
            string fileName = (string.IsNullOrEmpty(duplicateName) ? GetDuplicateFileName(file) : duplicateName).Replace(file.Extension,string.Empty) + file.Extension;

            var duplicate = new File
            {
                Name = fileName,
                Created = DateTime.UtcNow,
                IsNew = true,
                IsDuplicate = true,
            };

            Project project = file.GetProject();
            // A file from a loose-files project is not added to that project. A new project is
            // created to hold the duplicate and is announced as the active project.
            if (project.IsForLooseFiles)
            {
                var copyProject = this.CreateNewProject();
                copyProject.Files.Add(duplicate);
                this.NotifyActiveProjectChanged(copyProject);
            }
            else file.ParentFolder.Files.Add(duplicate);
            // The duplicate is added to the model before the repository creates it, and its
            // Content is set only from the reference that Create returns.
            duplicate.Content = _repositoryServices.Create(duplicate, options, content);
            return duplicate;
        }

        /// <summary>
        /// Closes the document in the repository and then removes every open item for that
        /// reference, since one file can be open in several views. Each removed item is announced
        /// before and after removal. New items and items of loose-files projects are also removed
        /// from their project's file list.
        /// </summary>
        private void Close(DocRef reference, bool changesDiscarded)
        {
            DataContract.NotNull(reference, "reference");

            _repositoryServices.Close(reference, true);

            // id we have multiple views for the same file we should close them all
            for (int i = _workspace.OpenItems.Count - 1; i >= 0; --i)
            {
                var file = _workspace.OpenItems[i].File;
                if (reference == file.Content)
                {
                    var @item = _workspace.OpenItems[i];
                    NotifyDocumentBeforeClosed(@item);

                    _workspace.OpenItems.RemoveAt(i);

                    if (@item.IsNew || (@item.Project != null && @item.Project.IsForLooseFiles))
                    {
                        Project fileProject = file.GetProject();
                        if (fileProject != null)
                            fileProject.RemoveFile(file);
                    }

                    NotifyDocumentClosed(@item, changesDiscarded, true);
                }
            }
        }

        private IEnumerable<OpenItem> GetProjectUncommitedItems(Project project)
        {
            // The query is lazy and matches projects by ==, so it reflects UncommitedItems at the
            // time it is enumerated.
            return UncommitedItems.Select(x => x).Where(x => x.Project == project);
        }

        #endregion //Close

        #region OpenAndActivate

        /// <summary>
        /// Opens a file and makes it active in one of two ways. If there is no active project, or
        /// loading is forced, the parent project of the file's reference is loaded, the file is
        /// added to it when missing, and the item is opened. On success the project is announced,
        /// and on failure the reference is dropped from the recently used list. Otherwise the file
        /// is looked up in the active project. If it is not there, the method calls itself once
        /// with forceLoadParentProject set, and that forced path does not recurse again.
        /// </summary>
        private void OpenAndActivateInternal(File file, AsyncCallback<DataObject> callback, bool forceLoadParentProject = false, object parameter = null, bool setAsActive = true, bool setAsModified = false)
        {
            if (ActiveProject == null || forceLoadParentProject)
            {
                var reference = BuildReference(file);
                LoadParentProject(reference, delegate(AsyncResult<Project> result)
                {
                    if (result.Succeeded)
                    {
                        file.Content = reference;

                        var project = result.Data;
                        if (project.IsForLooseFiles)
                        {
                            var looseFile = new File(project, file.Content.FullName);
                            looseFile.Content = file.Content;
                        }

                        // If the loaded project does not list the file, it is added through the
                        // repository and looked up again. If it is still missing, the caller gets
                        // DocumentDoesNotExist.
                        var existingFile = project.GetFile(file.Content, false);

                        if (existingFile == null)
                        {
                            _repositoryServices.AddFile(project, file);
                            existingFile = project.GetFile(file.Content, false);
                        }

                        if (existingFile != null)
                        {
                            OpenAndActivateItem(existingFile, delegate(AsyncResult<DataObject> openFileResult)
                            {
                                if (openFileResult.Succeeded)
                                {
                                    NotifyProjectOpened(project, setAsActive);
                                }
                                else
                                {
                                    //If error during loading the actual file - remove it from the recently used references
                                    RemoveRecentlyUsedReference(project.Reference, existingFile.Content);
                                }

                                callback.Invoke(openFileResult);
                            }, parameter, setAsActive, setAsModified);

                            return;
                        }
                        callback.Error(ServiceError.DocumentDoesNotExist);
                        return;
                    }
                    // A failed project load is passed to the caller unchanged.
                    callback.Error(result);
                });

                return;
            }

            file.Content = BuildReference(file);
            // The original File object is kept because the next line replaces file with the active
            // project's instance, which may be null.
            var unresolvedFile = file;

            file = ActiveProject.GetFile(file.Content, false);
            if (file != null)
            {
                OpenAndActivateItem(file, delegate(AsyncResult<DataObject> openFileResult)
                 {
                     if (!openFileResult.Succeeded)
                     {
                         //If error during loading the actual file - remove it from the recently used references
                         RemoveRecentlyUsedReference(ActiveProject.Reference, file.Content);
                     }
                     callback.Invoke(openFileResult);
                 }, parameter, setAsActive, setAsModified);

                return;
            }

            // Not finding the file in the active project means it belongs elsewhere, so the parent
            // project is loaded through the forced path.
            OpenAndActivateInternal(unresolvedFile, callback, true, parameter, setAsActive, setAsModified);
        }

        #endregion // OpenAndActivate

        /// <summary>
        /// Keeps the assets folder of the active project in step with file-system monitor events.
        /// The event is ignored when there is no active project or assets folder. Only files whose
        /// directory is the assets folder itself count, so files in subfolders are skipped. Change
        /// types other than Add and Delete are ignored.
        /// </summary>
        private void ImageServicesImageChanged(object sender, ChangeFileEventArgs e)
        {
            if (this.ActiveProject == null || this.ActiveProject.AssetsFolder == null)
            {
                return;
            }

            switch (e.ChangeFile.ChangeType)
            {
                case Services.FileSystem.ChangeType.Add:
                    var addedFileName = e.ChangeFile.FileInfo.FullName;
                    var addedFolder = Path.GetDirectoryName(addedFileName);
                    if (this._imageServices.EqualFiles(addedFolder, this.ActiveProject.AssetsFolderPath))
                    {
                        Action asyncOperation = () =>
                                                    {
                                                        // An image is added only when no file in the assets
                                                        // folder already matches the path, so an event for a
                                                        // listed file does not create a second entry.
                                                        if (!this.ActiveProject.AssetsFolder.Files.Any(f => this._imageServices.EqualFiles(f.FullName, addedFileName)))
                                                        {
                                                            _Log.Debug("FileSystemMonitor added image to project {0}", addedFileName);
                                                            var addedImage =
                                                                new Image(this.ActiveProject.AssetsFolder,
                                                                          Path.GetFileName(addedFileName));
                                                        }
                                                    };
                        asyncOperation.RunOnUi(true);
                        
                    }
                    break;
                case Services.FileSystem.ChangeType.Delete:
                    var removedFileName = e.ChangeFile.FileInfo.FullName;
                    var removedFolder = Path.GetDirectoryName(removedFileName);
                    if (this._imageServices.EqualFiles(removedFolder, this.ActiveProject.AssetsFolderPath))
                    {
                        _Log.Debug("FileSystemMonitor deleted image from project {0}", removedFileName);
                        Action asynOperation = () =>
                        {
                            // Every assets entry that matches the deleted path is removed, and the
                            // change runs through RunOnUi as the add does.
                            this.ActiveProject.AssetsFolder.Files.RemoveWhere(f => this._imageServices.EqualFiles(f.FullName, removedFileName));
                        };
                        asynOperation.RunOnUi(true);
                    }
                    break;
            }
        }

        #region SaveProject
        /// <summary>
        /// Saves a project through one of two flows. A saved project that is not being closed with
        /// the environment, and that has no new open items, goes through ShowUpdateScreensDialog,
        /// which saves its open items. Any other case shows the unsaved-documents window for the
        /// uncommitted items. A null project does nothing and never invokes the callback.
        /// </summary>
        private void SaveProject(Project project, AsyncCallback<SaveResult> callback, bool closingEnvironment)
        {
            if (project != null)
            {
                var saveItemsToBeRefactored = GetProjectOpenItems(project).ToList();
                if (!project.IsNew && !closingEnvironment)
                {
                    // the refactoring doesn't work when refactoring a new project
                    if (!saveItemsToBeRefactored.Any(x => x.IsNew))
                    {
                        // The outcome of the screens step is turned into SaveResult.Saved on
                        // success, or passed on as an error.
                        ShowUpdateScreensDialog(saveItemsToBeRefactored, result =>
                        {
                            if (result.Succeeded)
                                callback.Ok(SaveResult.Saved);
                            else
                                callback.Error(result);
                        }, invokedFromSaveDialog: true);
                        return;
                    }
                }
                
                ShowUnsavedDocumentsWindow(project, GetProjectUncommitedItems(project), callback, false, closingEnvironment, false);
            }
        }

        /// <summary>
        /// Counts references for the screenpart items when there are any and then runs one action.
        /// invokedFromSaveDialog saves all items, otherwise invokedFromCloseAction closes them, and
        /// if neither flag is set the callback gets NoReferencesResolved. The save flag wins when
        /// both are set.
        /// </summary>
        private void ShowUpdateScreensDialog(IEnumerable<OpenItem> items, AsyncCallback<UpdateScreensResult> callback, bool invokedFromSaveDialog = false, bool invokedFromCloseAction = false)
        {
            var screenParts = items.Where(x => x.File.IsScreenPart);
            bool hasScreenParts = screenParts.Any();

            var saveAllItemsAction = new Action(() =>
                {
                    //If has no screenparts save items and continue.
                    if (invokedFromSaveDialog) this.SaveAll(items, callback);
                    else if (invokedFromCloseAction) this.CloseAll(items, callback);
                    else callback.Ok(UpdateScreensResult.NoReferencesResolved);
                });

            if (hasScreenParts)
            {
                // The counting result is not examined, so the save or close goes ahead even when
                // counting faulted. It runs in the continuation, not on the calling thread.
                this.ReferenceRefactorServices.CountReferences(screenParts.Select(x => x.File.Content).ToList()).ContinueWith(countResult =>
                {
                    saveAllItemsAction();
                });
            }
            else
            {
                saveAllItemsAction();
            }
        }
        #endregion

        #region Helpers

        private IEnumerable<OpenItem> GetProjectOpenItems(Project project)
        {
            // The query is lazy and matches open documents to the project by ==. SaveProject calls
            // ToList on it to take a snapshot.
            return OpenDocuments.Select(x => x).Where(x => x.Project == project);
        }

        #endregion
    }
}
