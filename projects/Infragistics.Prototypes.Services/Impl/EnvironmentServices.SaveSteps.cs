using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Ide;
using File = Infragistics.Prototypes.Model.Files.File;

namespace Infragistics.Prototypes.Services.Impl
{
    /// <summary>
    /// The save steps the update-screens dialog and the unsaved-documents window continue with.
    /// </summary>
    public partial class EnvironmentServices
    {
        /// <summary>
        /// Saves every item in place; reports UpdateAllScreens once all are saved, or the first failure.
        /// </summary>
        private void SaveAll(IEnumerable<OpenItem> items, AsyncCallback<UpdateScreensResult> callback)
        {
            callback.OkAfterParallel(UpdateScreensResult.UpdateAllScreens, items.ToList(),
                (OpenItem item, AsyncCallback<SaveResult> saveCallback) => this.Save(item, item.Content, item.File, saveCallback));
        }

        /// <summary>
        /// Saves the items, then closes them; a failed save leaves every item open.
        /// </summary>
        private void CloseAll(IEnumerable<OpenItem> items, AsyncCallback<UpdateScreensResult> callback)
        {
            var itemList = items.ToList();
            this.SaveAll(itemList, result =>
            {
                if (result.Succeeded)
                {
                    itemList.ForEach(item => this.CloseConfirmed(item, false));
                }
                callback(result);
            });
        }

        /// <summary>
        /// Moves the pairs one after the other, collecting their results; the home operation the
        /// move started ends with the last one, or with the first move that faults.
        /// </summary>
        private void PerformMoveFilesOperations(IEnumerable<MovePair> moveSet, TaskCompletionSource<MoveResult> moveTask)
        {
            var pairs = moveSet.ToList();
            var moveResult = new MoveResult();
            Action<int> moveNext = null;
            moveNext = index =>
            {
                if (index == pairs.Count)
                {
                    this.NotifyHomeOperationEnded();
                    moveTask.SetResult(moveResult);
                    return;
                }

                this.MoveFile(pairs[index].SourceFile, pairs[index].TargetFile).ContinueWith(move =>
                {
                    if (move.IsFaulted)
                    {
                        this.NotifyHomeOperationEnded();
                        moveTask.SetException(move.Exception);
                        return;
                    }

                    moveResult.Merge(move.Result);
                    moveNext(index + 1);
                });
            };
            moveNext(0);
        }

        /// <summary>
        /// Renames the references to the renamed documents, then continues on the UI thread.
        /// </summary>
        private void SaveRenameChangesAndContinueWith(List<RenamePair> renameChanges, AsyncCallback<SaveResult> continueWith)
        {
            if (renameChanges.Count == 0)
            {
                continueWith.Ok(SaveResult.Saved);
                return;
            }

            this.NotifyReferenceRefactorStarted();
            this.ReferenceRefactorServices.Rename(renameChanges).ContinueWith(rename =>
            {
                UIElementExtensions.RunOnUi(() =>
                {
                    if (rename.IsFaulted)
                    {
                        continueWith.Error(rename.Exception.GetBaseException());
                        return;
                    }

                    this.NotifyReferenceRefactorEnded(rename.Result);
                    continueWith.Ok(SaveResult.Saved);
                }, false);
            });
        }

        /// <summary>
        /// Documents saved into another project first get their saved file copied to the target
        /// path, so the target exists before the save writes the current content over it.
        /// </summary>
        private void CopyFilesFromOtherArea(Project finalProject, IEnumerable<UnsavedDocumentResultAction> documentActions, AsyncCallback<SaveResult> callback)
        {
            try
            {
                foreach (var action in documentActions.Where(a => !a.Discard && a.File != null && !a.Item.IsNew))
                {
                    var source = action.Item.File.FullName;
                    var target = action.File.FullName;
                    if (System.IO.File.Exists(source) && !System.IO.File.Exists(target))
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(target));
                        System.IO.File.Copy(source, target);
                    }
                }

                callback.Ok(SaveResult.Saved);
            }
            catch (Exception ex)
            {
                callback.Error(ex);
            }
        }

        /// <summary>
        /// The images the saved documents use are added to the target project's images folder when
        /// they lie outside it.
        /// </summary>
        private void ResolveImageReferences(Project finalProject, IList<string> images, IEnumerable<OpenItem> items, List<RenamePair> renameChanges, AsyncCallback<SaveResult> callback)
        {
            try
            {
                foreach (var image in images.Where(System.IO.File.Exists))
                {
                    if (!string.Equals(Path.GetDirectoryName(image), finalProject.AssetsFolderPath, StringComparison.OrdinalIgnoreCase))
                    {
                        this._imageServices.AddNewImageToImagesFolder(new FileInfo(image), finalProject);
                    }
                }

                callback.Ok(SaveResult.Saved);
            }
            catch (Exception ex)
            {
                callback.Error(ex);
            }
        }

        /// <summary>
        /// When the documents go to another project, its folders are created there too and, with
        /// updateImages, the images of the original project's assets folder are copied to it.
        /// </summary>
        private void MergeUpdatedFileStructure(Project originalProject, Project finalProject, bool updateImages, AsyncCallback<Project> callback)
        {
            try
            {
                if (originalProject != finalProject && finalProject != null)
                {
                    foreach (var folder in originalProject.GetAllFolders().Where(f => f != originalProject.AssetsFolder).ToList())
                    {
                        var created = finalProject.CreateFolder(folder.RelativePath) as Folder;
                        if (created != null && created.Content == null)
                        {
                            created.Content = this.BuildReference(created);
                        }
                    }

                    if (updateImages && Directory.Exists(originalProject.AssetsFolderPath)
                        && !string.Equals(originalProject.AssetsFolderPath, finalProject.AssetsFolderPath, StringComparison.OrdinalIgnoreCase))
                    {
                        Directory.CreateDirectory(finalProject.AssetsFolderPath);
                        foreach (var image in Directory.GetFiles(originalProject.AssetsFolderPath))
                        {
                            var target = Path.Combine(finalProject.AssetsFolderPath, Path.GetFileName(image));
                            if (!System.IO.File.Exists(target))
                            {
                                System.IO.File.Copy(image, target);
                            }
                        }
                    }
                }

                callback.Ok(finalProject);
            }
            catch (Exception ex)
            {
                callback.Error(ex);
            }
        }
    }
}
