/*
 * Deleting, undoing deletes, moving and renaming project files and folders, and saving every open
 * document all run here as chains of asynchronous calls that finish through a
 * TaskCompletionSource. Multi-item operations walk a list one item at a time. A self-referencing
 * continuation checks the finished task. On a fault or cancellation it passes that outcome to the
 * completion source and stops; otherwise it advances a shared index and starts the next call with
 * itself as continuation, so items are handled strictly in order. Home-operation and delete
 * notifications are raised around this work in several methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Infragistics.Models.Data;
using Infragistics.PresentationModel;
using Infragistics.Prototypes.Conventions;
using Infragistics.Prototypes.Lineage;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Ide;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Services.Logging;
using File = Infragistics.Prototypes.Model.Files.File;
using Infragistics.Prototypes.Model.Logging;
using Infragistics.UX;
using Infragistics.Prototypes.Services.Extensibility;

#pragma warning disable InfragisticsDocMissingSummaryHeuristic

namespace Infragistics.Prototypes.Services.Impl
{
	public partial class EnvironmentServices : IEnvironmentServices, IProfileServices, IDisposable
	{
		/// <summary>
		/// Each pair is handed to the two-argument UndoDelete as (Item1, Item2), and the sequence
		/// needs at least one pair. An unsuccessful undo does not fault the returned task; its
		/// archived name is shown in an error dialog instead. Only a faulted or cancelled inner
		/// task changes the task's outcome.
		/// </summary>
		public Task<object> UndoDelete(IEnumerable<Tuple<string, string>> files)
		{
			var completionSource = new TaskCompletionSource<object>();
			NotifyHomeOperationStarted();

			// A single pair takes the direct path, which shows a one-name dialog; longer lists
			// collect failed names and show one dialog at the end.
			var count = files.Count();

			if (count == 1)
			{
				UndoDelete(files.First().Item1, files.First().Item2).ContinueWith(r =>
				{
					// The home operation ends before the completion source is settled, so
					// listeners see the end before awaiters resume.
					NotifyHomeOperationEnded();
					if (r.IsFaulted)
					{
						completionSource.SetException(r.Exception);
					}
					else if (r.IsCanceled)
					{
						completionSource.SetCanceled();
					}
					else
					{
						if (!r.Result.Success)
						{
							_shellDialogServices.ShowUndoDeleteErrorDialog(new List<string> { r.Result.ArchivedFullName });
						}

						completionSource.SetResult(new object());
					}
				});
			}
			else
			{
				var filesList = files.ToList();
				var faultedUndos = new List<string>();
				// Declared null first so the lambda assigned below can pass itself to
				// ContinueWith.
				Action<Task<UndoArchiveResult>> nextTask = null;
				int currentPair = 0;
				nextTask = r =>
				{
					if (r.IsFaulted)
					{
						NotifyHomeOperationEnded();
						completionSource.SetException(r.Exception);
					}
					else if (r.IsCanceled)
					{
						NotifyHomeOperationEnded();
						completionSource.SetCanceled();
					}
					else
					{
						if (!r.Result.Success)
						{
							faultedUndos.Add(r.Result.ArchivedFullName);
						}

						// For three pairs the indexes are 0, 1 and 2; when index 2 completes,
						// currentPair equals 3 - 1 and the chain finishes instead of advancing.
						if (currentPair == filesList.Count() - 1)
						{
							NotifyHomeOperationEnded();

							if (faultedUndos.Count > 0)
							{
								_shellDialogServices.ShowUndoDeleteErrorDialog(faultedUndos);
							}

							completionSource.SetResult(new object());
						}
						else
						{
							currentPair++;
							UndoDelete(filesList[currentPair].Item1, filesList[currentPair].Item2).ContinueWith(nextTask);
						}
					}
				};

				UndoDelete(filesList[currentPair].Item1, filesList[currentPair].Item2).ContinueWith(nextTask);
			}

			return completionSource.Task;
		}

		/// <summary>
		/// Each file's temporary archive path is worked out before any delete runs.
		/// UpdateDeletedFiles then receives (full name, archive path) pairs, the same shape the
		/// UndoDelete overload above takes. Those pairs are recorded only after the last delete
		/// succeeds; a fault or cancellation reports zero deleted files.
		/// </summary>
		public Task<object> DeleteFile(IEnumerable<Infragistics.Prototypes.Model.Files.File> files, bool redirectToProjectHome)
		{
			var completionSource = new TaskCompletionSource<object>();

			Action<Task> nextTask = null;
			int currentPair = 0;

			var filesList = files.ToList();
			var filesToBeDeleted = filesList.Select(f =>
			{
				var tempArchiveFilePath = GetTempFileFullName(f.FullName);
				return new Tuple<string, string>(f.FullName, tempArchiveFilePath);

			}).ToList();

			nextTask = r =>
			{
				if (r.IsFaulted)
				{
					NotifyDeleteFilesEnded(0);
					NotifyHomeOperationEnded();
					completionSource.SetException(r.Exception);
				}
				else if (r.IsCanceled)
				{
					NotifyDeleteFilesEnded(0);
					NotifyHomeOperationEnded();
					completionSource.SetCanceled();
				}
				else
				{
					if (currentPair == filesList.Count() - 1)
					{
						_fileUndoServices.UpdateDeletedFiles(ActiveProject, filesToBeDeleted);
						NotifyDeleteFilesEnded(files.Count());
						NotifyHomeOperationEnded();
						completionSource.SetResult(new object());
					}
					else
					{
						currentPair++;
						Delete(filesList[currentPair], redirectToProjectHome).ContinueWith(nextTask);
					}
				}
			};

			// Starts the chain at index 0, so the list must not be empty.
			Delete(filesList.ToList()[currentPair], redirectToProjectHome).ContinueWith(nextTask);

			return completionSource.Task;
		}
		/// <summary>
		/// Every included file is deleted in turn with redirect set. After that the folder is
		/// archived and then removed from the active project. A folder with no included files goes
		/// straight to archiving.
		/// </summary>
		public Task DeleteFolder(Folder folder)
		{
			var completionSource = new TaskCompletionSource<object>();

			var allFolderFiles = folder.GetIncludedFiles().ToList();

			if (allFolderFiles.Count == 0)
			{
				_repositoryServices.ArchiveFolder(folder).ContinueWith(archiveFolderResult =>
				{
					NotifyDeleteFolderEnded();
					ActiveProject.RemoveFolder(folder);
					NotifyHomeOperationEnded();
					completionSource.SetResult(new object());
				});
			}
			else
			{
				Action<Task> nextTask = null;
				int currentPair = 0;


				nextTask = r =>
				{
					if (r.IsFaulted)
					{
						NotifyDeleteFolderEnded();
						NotifyHomeOperationEnded();
						completionSource.SetException(r.Exception);
					}
					else if (r.IsCanceled)
					{
						NotifyDeleteFolderEnded();
						NotifyHomeOperationEnded();
						completionSource.SetCanceled();
					}
					else
					{
						if (currentPair == allFolderFiles.Count() - 1)
						{
							_repositoryServices.ArchiveFolder(folder).ContinueWith(archiveFolderResult =>
							{
								NotifyDeleteFolderEnded();
								ActiveProject.RemoveFolder(folder);
								NotifyHomeOperationEnded();
								completionSource.SetResult(new object());
							});
						}
						else
						{
							currentPair++;
							Delete(allFolderFiles[currentPair], true).ContinueWith(nextTask);
						}
					}
				};

				Delete(allFolderFiles[currentPair], true).ContinueWith(nextTask);
			}

			return completionSource.Task;
		}

		/// <summary>
		/// Both files must be non-null. The source counts as the active document when its FullName
		/// matches the open document's file, and MoveInternal is told this. The callback merges
		/// MoveInternal's data into a fresh MoveResult and completes the task with it.
		/// </summary>
		public Task<MoveResult> MoveFile(File sourceFile, File targetFile, bool allowReferenceRefactor)
		{
			if (sourceFile == null)
				throw new ArgumentNullException("sourceFile");

			if (targetFile == null)
				throw new ArgumentNullException("targetFile");

			var tcs = new TaskCompletionSource<MoveResult>();

			var isActiveFile = ActiveDocument.File != null && ActiveDocument.File.FullName == sourceFile.FullName;
			var result = new MoveResult();

			NotifyHomeOperationStarted();
			MoveInternal(
				sourceFile,
				targetFile,
				isActiveFile,
				new AsyncCallback<MoveResult>(r =>
				{
					result.Merge(r.Data);
					tcs.SetResult(result);
				}));

			return tcs.Task;
		}

		/// <summary>
		/// The folder's own segment is its path minus its parent's path, or the whole path when it
		/// has no parent. That segment and the file's remainder below the folder are appended to
		/// the destination. Example: parent "/a", folder "/a/b", file path "/a/b/c" and destination
		/// "/x" give "/x" + "/b" + "/c" = "/x/b/c". Name and FileType are copied unchanged.
		/// </summary>
		public File GetTargetFileForMovedFolder(Folder sourceFolder, IFolder destinationFolder, File source)
		{
			var lastPartOfSource = sourceFolder.Path.Substring(
				(sourceFolder.Parent != null ? sourceFolder.Parent.Path : "").Length,
				(sourceFolder.Path.Length) - (sourceFolder.Parent != null ? (sourceFolder.Parent.Path.Length) : 0));

			var intPath = destinationFolder.Path + lastPartOfSource + source.Path.Substring(sourceFolder.Path.Length);

			var target = new File
			{
				Name = source.Name,
				Parent = intPath.RelativeTo(ActiveProject.RootFolder),
				FileType = source.FileType
			};

			return target;
		}

		public Task<MoveFolderResult> MoveFolder(Folder sourceFolder, IFolder destinationFolder)
		{
			if (sourceFolder == null)
				throw new ArgumentNullException("sourceFolder");

			if (destinationFolder == null)
				throw new ArgumentNullException("destinationFolder");

			var renameFolderResult = new MoveFolderResult();
			var completionSource = new TaskCompletionSource<MoveFolderResult>();

			NotifyHomeOperationStarted();
			// The content reference is captured before any file moves, so the original folder can
			// still be deleted from the repository afterwards.
			var originalFolderReference = sourceFolder.Content;
			// Only files are moved one by one; subfolders are not moved as separate entries here.
			var allFolderFiles = sourceFolder.GetIncludedFiles().Where(f => !f.IsFolder).ToList();

			// A folder with no files needs no moves: its folders are made under the destination
			// and the source is removed straight away.
			if (allFolderFiles.Count == 0)
			{
				// With no files to move, the folder structure is rebuilt under the destination and
				// the source is deleted at once.
				CreateSubFolders(destinationFolder, sourceFolder);
				_repositoryServices.Delete(originalFolderReference);
				ActiveProject.RemoveFolder(sourceFolder);
				NotifyHomeOperationEnded();
				completionSource.SetResult(renameFolderResult);
				return completionSource.Task;
			}

			Action<Task<MoveResult>> nextRenameFolderTask = null;
			int currentFileIndex = 0;

			nextRenameFolderTask = renameFolderTask =>
			{
				if (renameFolderTask.IsFaulted)
				{
					completionSource.SetException(renameFolderTask.Exception);
				}
				else if (renameFolderTask.IsCanceled)
				{
					completionSource.SetCanceled();
				}
				else
				{
					// Results from every move are merged, so Succeeded and SucceededDocuments
					// cover the whole folder once the last file is done.
					renameFolderResult.Merge(renameFolderTask.Result);

					if (currentFileIndex == allFolderFiles.Count() - 1)
					{
						if (renameFolderResult.Succeeded)
						{
							// The moves run with reference refactoring off, so references are
							// renamed here in one batch from each succeeded (old, new) pair.
							var renameList = new List<RenamePair>();
							foreach (var item in renameFolderResult.SucceededDocuments)
							{
								renameList.Add(new RenamePair(item.Item1, item.Item2));
							}

							NotifyReferenceRefactorStarted();
							ReferenceRefactorServices.Rename(renameList).ContinueWith(renameSetResult =>
							{
								// The source folder is deleted and removed from the project only
								// after the reference rename finishes, and this runs on the UI
								// thread. If any move failed, the source stays in place and only
								// the merged result is returned.
								UIElementExtensions.RunOnUi(() =>
								{
									_repositoryServices.Delete(originalFolderReference);
									ActiveProject.RemoveFolder(sourceFolder);
									NotifyReferenceRefactorEnded(renameSetResult.Result);
									completionSource.SetResult(renameFolderResult);
								}, false);
							});
						}
						else
						{
							completionSource.SetResult(renameFolderResult);
						}
					}
					else
					{
						currentFileIndex++;
						MoveFile(allFolderFiles[currentFileIndex], GetTargetFileForMovedFolder(sourceFolder, destinationFolder, allFolderFiles[currentFileIndex]), false).ContinueWith(nextRenameFolderTask);
					}
				}
			};

			MoveFile(allFolderFiles[currentFileIndex], GetTargetFileForMovedFolder(sourceFolder, destinationFolder, allFolderFiles[currentFileIndex]), false).ContinueWith(nextRenameFolderTask);

			// This runs straight after the first move starts; the chain continues after the method
			// returns.
			NotifyHomeOperationEnded();

			return completionSource.Task;
		}

		public Task<MoveResult> MoveFile(File sourceFile, File targetFile)
		{
			return MoveFile(sourceFile, targetFile, false);
		}

		/// <summary>
		/// The original file is closed first, and the move, with reference refactoring allowed,
		/// starts whatever the close task's outcome. The move's result is wrapped into a
		/// RenameScreenResult for the caller.
		/// </summary>
		public Task<RenameScreenResult> RenameScreen(File originalFile, File updatedFile, bool updateMenusAndPageFlowsAndLinks, Project project, bool isScreenPart)
		{
			var result = new RenameScreenResult(originalFile, updatedFile);
			var task = new TaskCompletionSource<RenameScreenResult>();
			NotifyHomeOperationStarted();

			Action<Task<MoveResult>> finish = (r) =>
			{
				if (r.IsFaulted)
				{
					task.SetException(r.Exception);
				}
				else if (r.IsCanceled)
				{
					task.SetCanceled();
				}
				else
				{
					result.MoveResult = r.Result;
					task.SetResult(result);
				}
			};

			var finishTask = Close(originalFile, true, true).ContinueWith(_ =>
			{
				MoveFile(originalFile, updatedFile, true).ContinueWith(finish);
			});

			return task.Task;
		}

		private void InvokeSaveAll(IEnumerable<OpenItem> screenParts, AsyncCallback<UpdateScreensResult> callback, bool invokedFromSaveDialog, bool invokedFromCloseAction)
		{
			// Reference counts are looked up for the open documents' files. If any linked document
			// is not open, the update-screens dialog decides what gets saved; otherwise everything
			// is saved directly.
			var items = OpenDocuments;

			Action saveAllItemsAction = () =>
			{
				UIElementExtensions.RunOnUi(() =>
				{
					if (!invokedFromSaveDialog)
					{
						// allSucceeded is read right after the loop, so it reflects only the save
						// callbacks that have run by then. Each failure is also reported through
						// callback.Error.
						var allSucceeded = true;
						foreach (var item in items)
						{
							Save(item, item.Content, item.File, saveResult =>
							{
								if (!saveResult.Succeeded)
								{
									callback.Error(saveResult);
									allSucceeded = false;
								}
							}, null);
						}

						if (allSucceeded)
						{
							callback.Ok(UpdateScreensResult.UpdateAllScreens);
						}
					}
					else
					{
						callback.Ok(UpdateScreensResult.UpdateAllScreens);
					}
				}, false);
			};

			var referenceCountResult = FindReferenceCount(items.Select(i => i.File).ToList());
			referenceCountResult.ContinueWith(r =>
			{
				// If the reference lookup fails or is cancelled, the plain save path runs without
				// asking the user.
				if (r.IsCanceled || r.IsFaulted)
				{
					saveAllItemsAction();
					return;
				}

				// Linked documents are de-duplicated across all results, and the dialog is shown
				// when any of them is not open.
				var shouldShowUpdateScreensDialog = r.Result.Result.SelectMany(r1 => r1.LinkedDocuments).Distinct().Where(r2 => !IsOpen(r2)).Any();
				if (shouldShowUpdateScreensDialog)
				{
					_shellDialogServices.ShowUpdateScreensDialog(r.Result, updateScreenDialogResult =>
					{
						if (updateScreenDialogResult.IsDontUpdateScreens)
						{
							// Declining to update screens saves each screen part's content into a
							// new tracked duplicate, opened and activated first, and closes that
							// duplicate when this is part of a close.
							foreach (var part in screenParts)
							{
								var duplicateFile = Duplicate(part.File, RepositoryOptions.Tracked, "");
								OpenAndActivate(duplicateFile, new AsyncCallback<Infragistics.Models.Data.DataObject>(result =>
								{
									Save(ActiveDocument, result.Data, duplicateFile, x => { }, null);

									if (invokedFromCloseAction)
									{
										CloseConfirmed(ActiveDocument, true, null);
									}
								}), null, true, false);
							}
						}

						if (!invokedFromSaveDialog)
						{
							foreach (var file in items)
							{
								// Non-screen-part documents are always saved here. Screen parts
								// are saved only when the user chose to update all screens.
								if (updateScreenDialogResult.IsUpdateAllScreens || !file.File.IsScreenPart)
								{
									Save(file, file.Content, file.File, saveResult =>
									{
										if (!saveResult.Succeeded)
										{
											callback.Error(saveResult);
										}
									}, null);
								}
							}
						}

						if (invokedFromCloseAction && updateScreenDialogResult.IsDontUpdateScreens)
						{
							foreach (var item in items)
							{
								CloseConfirmed(item, true, null);
							}
						}

						callback.Ok(updateScreenDialogResult);
					});
				}
				else
				{
					saveAllItemsAction();
				}
			});
		}

		private void SaveProjectConfirmed(UnsavedDocumentsResultEventArgs result, Project project, bool invokedFromSaveAsAction, bool invokedFromCloseAction, AsyncCallback<SaveResult> callback)
		{
			// When closing, every open document is saved, then closed. After that the project is
			// marked closeable so the window can close.
			if (invokedFromCloseAction)
			{
				SaveAll(new AsyncCallback<UpdateScreensResult>(updateScreensResult =>
						{
							foreach (var item in OpenDocuments)
							{
								CloseConfirmed(item, true, null);
							}

							project.IsCloseable = true;
							ShellPresenter.CloseWindow();
						}));
			}
			else
			{
				var originalProject = project;
				var finalProject = project;
				var allDiscarded = false;

				var savingInOtherProject = project != null;
				var savingNewProject = savingInOtherProject && project.Project == null;
				var renameChanges = new List<RenamePair>();

				var failedCount = 0;
				var actionCount = 0;
				var totalActionCount = 0;

				Action afterSaveAction = () =>
				{
					SaveProjectItself(project, invokedFromSaveAsAction: invokedFromSaveAsAction, saveCompletedAction: saveProjectResult =>
					{
						if (saveProjectResult.Succeeded)
						{
							project.Name = result.ProjectAction.Name;
						}
						else
						{
							if (saveProjectResult.Is<ServiceError>(ServiceError.DocumentAlreadyExists) || saveProjectResult.Is<ServiceError>(ServiceError.CannotOverwriteOpenDocument))
							{
								savingInOtherProject = true;
							}
							else
							{
								callback(saveProjectResult);
							}
						}
					});
				};

				System.Action finishSave = null;
			}
		}

		/// <summary>
		/// Runs the same screen-update flow as saving, with the close flag set so documents are
		/// closed after they are handled.
		/// </summary>
		public void CloseAll(bool invokedFromCloseAllDocumentsDialog)
		{
			UpdateScreensForDocuments(OpenDocuments, invokedFromSaveDialog: false, invokedFromCloseAction: true);
		}

		public void SaveAllConfirmed(bool invokedFromCloseAction)
		{
			// The SaveAll callback closes every open document when invoked from a close, without
			// looking at the returned result.
			SaveAll(new AsyncCallback<UpdateScreensResult>(result =>
			{
				if (invokedFromCloseAction)
				{
					foreach (var item in OpenDocuments)
					{
						CloseConfirmed(item, true, null);
					}
				}
			}));
		}
	}
}
