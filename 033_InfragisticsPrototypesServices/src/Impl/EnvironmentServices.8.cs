/*
 * Carries one save operation's state through its asynchronous stages: the screen-update dialog,
 * reference renames, per-document saves or discards, and the final commit work.
 * SaveAndLoadDocuments compares actionCount with totalActionCount and reports success only when
 * every action has finished and failedCount is still zero. The flags savingInOtherProject,
 * invokedFromCloseAction and allDiscarded, along with project, finalProject and bqw, are shared by
 * every stage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Clone;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Ide;
using Infragistics.Prototypes.Services.Events;

namespace Infragistics.Prototypes.Services.Impl
{
	public partial class EnvironmentServices : IEnvironmentServices, IProfileServices, IDisposable
	{
		private sealed partial class CallbackState
		{
			public void CommitChanges()
			{
				// For a new project, folders for which GetAllFiles returns nothing are created
				// explicitly through the repository services.
				if (this.savingNewProject)
				{
					var allFolders = from folder in this.project.GetAllFolders()
									 where !folder.GetAllFiles().Any()
									 select folder;
					foreach (var folder in allFolders)
					{
						this.bqw._repositoryServices.CreateNewFolder(folder);
					}
				}
				if (this.savingInOtherProject)
				{
					// Reopens the items that the final project's preferences mark as opened,
					// walking the recently used list in reverse and ignoring each open result.
					ProjectPreferences prefs = this.bqw.UserRoot.Profile.GetPreferences(this.finalProject);
					if (prefs != null && prefs.RecentlyUsedItems != null)
					{
						foreach (RecentlyUsedReference recentlyUsedReference in 
								from x in prefs.RecentlyUsedItems.Reverse<RecentlyUsedReference>()
								where x.IsOpened 
								select x)
						{
							this.bqw.OpenAndActivate(this.bqw._repositoryServices.BuildFile(recentlyUsedReference.Reference),
								openResult => { return; }
							);
						}
					}
				}
				// Save As skips refreshing the document references of new unsaved items.
				if (!this.invokedFromSaveAsAction)
				{
					this.bqw.UpdatedNewUnsavedItemsDocRefs(this.project);
				}
				// The event is published only when a close saved something (allDiscarded is false)
				// and no project remains open.
				if (this.invokedFromCloseAction && !this.allDiscarded && !this.bqw.OpenProjects.Any())
				{
					this.bqw._eventAggregator
						.GetEvent<LastProjectClosedAfterSaveEvent>().Publish(new ProjectActionEventArgs(this.finalProject));
				}
				this.bqw.NotifyProjectSaved(this.finalProject);
			}

			public void SaveAndLoadDocuments()
			{
				// Contents are cloned in a separate pass, before any discard closes an item or any
				// save runs.
				Dictionary<OpenItem, DataObject> cloneDictionary = new Dictionary<OpenItem, DataObject>();
				foreach (var action in this.result.DocumentActions)
				{
					if (!action.Discard)
					{
						if (this.savingInOtherProject)
						{
							cloneDictionary.Add(action.Item, action.Item.Content.Clone(true));
						}
					}
				}
				// With no actions, the callback reports Saved here, and the loop below does
				// nothing because totalActionCount is 0.
				if (!this.result.DocumentActions.Any())
				{
					this.callback.Ok(SaveResult.Saved);
				}
				this.totalActionCount = this.result.DocumentActions.Count;
				foreach (var action in this.result.DocumentActions)
				{
					File file;
					DataObject content;
					// Discards finish synchronously and count like saves. For example, one discard
					// and two saves give a total of 3, and whichever action brings the count to 3
					// reports completion. The result is NotSaved only if every action is a
					// discard.
					if (action.Discard)
					{
						this.bqw.CloseConfirmed(action.Item, true);
						actionCount++;
						if (this.actionCount == this.totalActionCount && this.failedCount == 0)
						{
							if (!this.allDiscarded)
							{
								this.afterSaveAction();
							}
							this.callback.Ok(
								this.result.DocumentActions.All(x=>x.Discard) ? SaveResult.NotSaved : SaveResult.Saved
							);
						}
						continue;
					}
					file = action.File;
					content = action.Item.Content;
					// The cloned content goes to a new tracked file in the same relative folder of
					// finalProject.
					if (this.savingInOtherProject)
					{
						content = cloneDictionary[action.Item];
						file = this.bqw.CreateNewVersionableFile(
							this.finalProject.CreateFolder(file.RelativeFolder),
							action.File.Name,
							content,
							RepositoryOptions.Tracked
						);

						this.bqw.ImageServices.CopyImagesToDestinyFolder(
							this.originalProject, this.finalProject, this.imagesInUnsavedDocuments
						);
					}
					// The project file is saved before each document save, and its result is not
					// checked.
					this.bqw.SaveProject(
						this.project,
						this.result.ProjectAction.File,
						saveProjectResult => { return; }
					);
								
					this.bqw.Save(
						action.Item,
						content,
						file,
						saveResult =>
						{
							if (saveResult.Succeeded)
							{
								if (this.invokedFromCloseAction)
								{
									this.bqw.CloseConfirmed(action.Item, false);
								}
								if (this.savingInOtherProject)
								{
									this.bqw.OpenAndActivate(action.Item.File,
										openResult => { return; }
									);
								}
								this.actionCount++;
								if (this.actionCount == this.totalActionCount && this.failedCount == 0)
								{
									// This runs when the last action to finish is a save. A
									// discard that finishes last runs it in its own branch.
									this.afterSaveAction();
									this.callback.Ok(SaveResult.Saved);
								}
							}
							else
							{
								// A failed save does not increment actionCount, so the final
								// success report can no longer fire.
								this.failedCount++;
								this.callback.Invoke(saveResult);
							}
						},
						finalProject
					);
				}
			}

			public void ClosePendingChanges(UpdateScreensResult updateScreensResult)
			{
				if (updateScreensResult.IsDontUpdateScreens)
				{
					this.result.RemoveModifiedScreenParts();
				}

				// The continuation is scheduled on the synchronization context that is current at
				// this call, so finishSave runs there after the refactor-ended notification.
				if (this.renameChanges.Any())
				{
					this.bqw.NotifyReferenceRefactorStarted();
					if (this.savingInOtherProject)
					{
						this.bqw.ReferenceRefactorServices.Rename(this.result.ItemsToSave, this.renameChanges)
							.ContinueWith(renameResult =>
							{
								this.bqw.NotifyReferenceRefactorEnded(renameResult.Result);
								this.finishSave();
							}, TaskScheduler.FromCurrentSynchronizationContext());
					}
					else
					{
						this.bqw.ReferenceRefactorServices.Rename(this.renameChanges)
							.ContinueWith(renameResult =>
							{
								this.bqw.NotifyReferenceRefactorEnded(renameResult.Result);
								this.finishSave();
							}, TaskScheduler.FromCurrentSynchronizationContext());
					}
				}
				else
				{
					this.finishSave();
				}
			}

			public void ShowUpdateScreensDialog(AsyncResult<UpdateScreensResult> updateScreensDialogResult)
			{
				var updateScreensResult = updateScreensDialogResult.Data;
				// Canceling ends the operation with SaveResult.Canceled.
				if (updateScreensResult.IsCanceled)
				{
					this.callback.Ok(SaveResult.Canceled);
				}
				else
				{
					this.afterUpdateScreensDialogAction(updateScreensResult);
				}
			}
		}
	}
}
