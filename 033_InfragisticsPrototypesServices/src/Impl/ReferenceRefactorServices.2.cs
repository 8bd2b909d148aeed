/*
 * Updates every reference to a document when that document's reference changes. For each old/new
 * pair, RenameInternal first renames the open document in the repository and rewrites the open
 * documents and the open project on the UI thread. It then moves to a background task to rewrite
 * the user root and every matching file on disk under the new root. Per-document outcomes go into
 * a RenameResult, and other errors are stored in its UnhandledException rather than faulting the
 * task. Multi-pair renames run strictly one pair after another through continuations. Auto-recover
 * backup is taken and stopped before a run and restarted once the run's task finishes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Infragistics.Models.Data.Visitors;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Ide;
using Infragistics.Models.Data;
using Infragistics.UX.Logging;

namespace Infragistics.Prototypes.Services.Impl
{
    public class ReferenceRefactorServices : IReferenceRefactorServices
    {
        private readonly IDocumentTypeServices _documentTypeServices;
        private readonly IEnvironmentServices _environmentServices;
        private readonly IRepositoryServices _repositoryServices;
        private readonly IAutoRecoverServices _autoRecoverServices;

        private static readonly ILog _Log = LogFactory.GetLogger(typeof(ReferenceRefactorServices));

        public ReferenceRefactorServices(IRepositoryServices repositoryServices, IEnvironmentServices environmentServices, 
            IAutoRecoverServices autoRecoverServices, IDocumentTypeServices documentTypeServices)
        {
            _documentTypeServices = documentTypeServices;
            _autoRecoverServices = autoRecoverServices;
            _repositoryServices = repositoryServices;
            _environmentServices = environmentServices;
        }

        /// <summary>
        /// The list is materialised so the pairs can be reached by index. For example, with three
        /// pairs, pair 0 starts here, and each continuation merges its result and starts the next
        /// pair. After pair 2 is merged, currentPair equals 2 (Count - 1), so the combined result
        /// is set.
        /// </summary>
        public Task<RenameResult> Rename(IEnumerable<RenamePair> renameSet)
        {
            _autoRecoverServices.Backup();
            _autoRecoverServices.StopBackup();
            var renameList = renameSet.ToList();
            var completionSource = new TaskCompletionSource<RenameResult>();
            var renameResult = new RenameResult();
            Action<Task<RenameResult>> nextTask = null;
            var currentPair = 0;

            // Declared as null first so the lambda can capture itself and chain the next step.
            nextTask = r =>
                {
                    // A faulted or canceled step ends the whole run. Later pairs are not renamed,
                    // and the results merged so far are not returned.
                    if (r.IsFaulted)
                    {
                        completionSource.SetException(r.Exception);
                        return;
                    }

                    if (r.IsCanceled)
                    {
                        completionSource.SetCanceled();
                        return;
                    }

                    renameResult.Merge(r.Result);
                    if (currentPair == renameList.Count() - 1)
                    {
                        completionSource.SetResult(renameResult);
                        
                        return;
                    }

                    currentPair++;
                    RenameInternal(renameList[currentPair].OldRef, renameList[currentPair].NewRef).ContinueWith(nextTask);
                };

            // Backup restarts once the whole run has completed.
            RenameInternal(renameList[0].OldRef, renameList[0].NewRef).ContinueWith(nextTask);
            // This continuation has no options, so backup restarts whether the run succeeded,
            // faulted or was canceled.
            completionSource.Task.ContinueWith((Task result) =>
            {
                _autoRecoverServices.StartBackup();
            });

            return completionSource.Task;
        }

        /// <summary>
        /// Equal references return at once, before backup is touched, so the backup state stays as
        /// it was.
        /// </summary>
        public Task<RenameResult> Rename(DocRef oldRef, DocRef newRef)
        {
            if (oldRef == newRef)
            {
                return TaskEx.CompletedTask(new RenameResult());
            }
            _autoRecoverServices.Backup();
            _autoRecoverServices.StopBackup();

            // Backup restarts inside the continuation, after RenameInternal's task finishes.
            return RenameInternal(oldRef, newRef).ContinueWithTask(r =>
            {
                _autoRecoverServices.StartBackup();
                return r;
            });
        }

        /// <summary>
        /// Rewrites only the given open items in memory. It does not touch the repository, the
        /// project, the disk or auto-recover backup. Every pair is tried against every item, so 2
        /// pairs and 3 items mean 6 attempts, and an item is recorded once for each pair that
        /// changed it.
        /// </summary>
        public Task<RenameResult> Rename(IEnumerable<OpenItem> itemsToAffect, IEnumerable<RenamePair> renameSet)
        {
            var completion = new TaskCompletionSource<RenameResult>();
            UIElementExtensions.RunOnUi(() =>
                {
                    var renameResult = new RenameResult();
                    try
                    {
                        foreach (var pair in renameSet)
                        {
                            foreach (var item in itemsToAffect)
                            {
                                try
                                {
                                    var affected = ReplaceDocumentReferences(item.Content,
                                     pair.OldRef, pair.NewRef);
                                    if (affected)
                                    {
                                        renameResult.AddSucceededDocument(item.File.Content, pair.NewRef);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // A failure is recorded against the item, and the loops go on
                                    // to the remaining items and pairs.
                                    renameResult.AddFailedDocument(item.File.Content, ex);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Only errors outside the per-item try end up here, such as a failure
                        // while enumerating the sequences; they stop the remaining pairs.
                        renameResult.UnhandledException = ex;
                    }

                    // Reached on both paths, so the task always completes with a result and never
                    // faults.
                    completion.SetResult(renameResult);
                }, false);
            return completion.Task;
        }

        /// <summary>
        /// Works in two phases. The repository and in-memory updates run on the UI thread; the user
        /// root and disk rewrite then runs on a thread-pool task. Every exit path ends in
        /// SetResult.
        /// </summary>
        private Task<RenameResult> RenameInternal(DocRef oldRef, DocRef newRef)
        {
            if (oldRef == newRef)
            {
                return TaskEx.CompletedTask(new RenameResult());
            }
            var completion = new TaskCompletionSource<RenameResult>();
            UIElementExtensions.RunOnUi(() =>
                {
                    var renameResult = new RenameResult();
                    try
                    {
                        // The repository rename comes first, so the catch block below can reverse
                        // it by renaming back from newRef to oldRef.
                        _repositoryServices.RenameOpenDocument(oldRef, newRef);
                        ReplaceInMemoryDocumentReferences(oldRef, newRef, renameResult);
                        ReplaceInMemoryProjectReferences(oldRef, newRef, renameResult);

                    }
                    catch (Exception ex)
                    {
                        _repositoryServices.RenameOpenDocument(newRef, oldRef);
                        renameResult.UnhandledException = ex;
                        // A failure in the UI phase returns before any user root or disk work
                        // starts.
                        completion.SetResult(renameResult);
                        return;
                    }

                    // The user root and file work runs off the UI thread, so the UI thread is free
                    // again once this task is queued.
                    Task.Factory.StartNew(() =>
                    {
                        try
                        {
                            // The user root is rewritten and flushed before the files on disk are
                            // scanned.
                            ReplaceUserRootReferences(oldRef, newRef, renameResult);
                            ReplaceDiskReferences(oldRef, newRef, renameResult);
                            completion.SetResult(renameResult);
                        }
                        catch (Exception ex)
                        {
                            renameResult.UnhandledException = ex;
                            completion.SetResult(renameResult);
                        }
                    });
                }, false);
            return completion.Task;
        }

        private void ReplaceUserRootReferences(DocRef oldRef, DocRef newRef, RenameResult renameResult)
        {
            // The user root is treated as one more data object to rewrite. Flush(true) then
            // persists the repository state.
            ReplaceDocumentReferences(_environmentServices.UserRoot, oldRef, newRef);
            _repositoryServices.Flush(true);
        }

        private void ReplaceDiskReferences(DocRef oldRef, DocRef newRef, RenameResult renameResult)
        {
            try
            {
                // Files are searched under the new root. If that directory does not exist, nothing
                // is scanned and the result is left unchanged.
                var directory = newRef.RootPath;
                if (!Directory.Exists(directory))
                {
                    return;
                }
                var directoryInfo = new DirectoryInfo(directory);
                // Searches all subdirectories for every file matching the allowed document types.
                var files = directoryInfo.FindAccessableFiles(_documentTypeServices.AllowedTypesSearchPattern, SearchOption.AllDirectories);

                foreach (var fileInfo in files)
                {
                    // The reference is built before the try, so a failure while loading or saving
                    // can still be recorded against that file.
                    var reference = _repositoryServices.BuildReference(Model.Files.File.Create(fileInfo));
                    try
                    {
                        // Auto-recover copies are skipped, so they keep their old references.
                        if (fileInfo.FullName.Contains(".autoRecover"))
                        {
                            continue;
                        }
                        var document = _repositoryServices.LoadDataObject(fileInfo, directory);
                        // A project has only the references held directly on the Project object
                        // rewritten; any other document has every writable DocRef rewritten.
                        var project = document as Project;
                        if (project != null)
                        {
                            var affected = ReplaceProjectReferences(project, oldRef, newRef);
                            if (affected)
                            {
                                renameResult.AddSucceededDocument(reference, newRef);
                            }
                        }
                        else
                        {
                            var affected = ReplaceDocumentReferences(document, oldRef, newRef);
                            if (affected)
                            {
                                renameResult.AddSucceededDocument(reference, newRef);
                            }
                        }
                        // Every loaded file is saved, whether or not any reference in it changed.
                        _repositoryServices.SaveDataObject(fileInfo, document);
                    }
                    catch (Exception ex)
                    {
                        renameResult.AddFailedDocument(reference, ex);
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure outside the per-file try, such as listing the directory, ends the
                // scan; results already recorded are kept.
                renameResult.UnhandledException = ex;
            }
        }

        private void ReplaceInMemoryProjectReferences(DocRef oldRef, DocRef newRef, RenameResult renameResult)
        {
            // Picks the first open project whose root matches either path; if none matches,
            // there is no in-memory project to update.
            var project =
            _environmentServices.OpenProjects.FirstOrDefault(
            x => x.ProjectFile.RootFolder.FullName == oldRef.RootPath || x.ProjectFile.RootFolder.FullName == newRef.RootPath);
            if (project == null)
            {
                return;
            }

            try
            {
                // The return value is ignored, so a changed in-memory project is never added to
                // the succeeded list.
                ReplaceProjectReferences(project, oldRef, newRef);
            }
            catch (Exception ex)
            {
                renameResult.AddFailedDocument(project.ProjectFile.Content, ex);
            }
        }

        private void ReplaceInMemoryDocumentReferences(DocRef oldRef, DocRef newRef, RenameResult renameResult)
        {
            // Matches documents under either the old or the new root, so a document is found
            // whether or not its file already reports the renamed root.
            var itemsToAffect = _environmentServices.OpenDocuments.Where(
                    x => x.File.Content.RootPath == oldRef.RootPath || x.File.Content.RootPath == newRef.RootPath);

            foreach (var item in itemsToAffect)
            {
                try
                {
                    var affected = ReplaceDocumentReferences(item.Content,
                     oldRef, newRef);
                    if (affected)
                    {
                        renameResult.AddSucceededDocument(item.File.Content, newRef);
                    }
                }
                catch (Exception ex)
                {
                    renameResult.AddFailedDocument(item.File.Content, ex);
                }
            }
        }

        private bool ReplaceDocumentReferences(DataObject document, DocRef oldRef, DocRef newRef)
        {
            // The first lambda picks writable properties that hold a DocRef; the second wraps each
            // match for ReplaceMemoryReferences.
            var referencesToUpdate = document.Filter((dataObject, property, value) =>
                    (value is DocRef) && !property.IsReadOnly,
                 (dataObject, property, value) => new ReferenceToUpdate(dataObject,
                     property, (DocRef)value));

            return ReplaceMemoryReferences(referencesToUpdate, oldRef, newRef);
        }

        private bool ReplaceProjectReferences(Project project, DocRef oldRef, DocRef newRef)
        {
            // Adds a condition that the owner must be the Project itself, so references inside the
            // project's child objects are left alone.
            var referencesToUpdate = project.Filter((dataObject, property, value) =>
                       (value is DocRef) && dataObject is Project && !property.IsReadOnly,
                       (dataObject, property, value) => new ReferenceToUpdate(dataObject,
                           property, (DocRef)value));

            return ReplaceMemoryReferences(referencesToUpdate, oldRef, newRef);
        }

        /// <summary>
        /// Returns true if at least one replaced reference sits in a property other than
        /// DocumentIdExtensionProperty. For example, a single match on that ID property gives
        /// false, while one match on any other property gives true. Callers count a document as
        /// succeeded only when this is true.
        /// </summary>
        private bool ReplaceMemoryReferences(IEnumerable<ReferenceToUpdate> referencesToUpdate,
            DocRef oldRef, DocRef newRef)
        {
            var isIDUpdateRequired = false;
            foreach (var reference in referencesToUpdate)
            {
                var obj = reference.DataObject;
                var prop = reference.DataProperty;
                var docRef = reference.DocRef;
                // Only references equal to oldRef are replaced; all others are skipped.
                if (docRef != oldRef)
                {
                    continue;
                }
                isIDUpdateRequired = isIDUpdateRequired || (prop.Name != DocRefDataType.DocumentIdExtensionProperty.Name);
                // A collection keeps its order because the new reference goes in at the old one's
                // index. For example, [A, old, B] becomes [A, new, B].
                if (prop.Type.IsCollection)
                {
                    var collection = prop.GetValue(obj) as IDataCollection;
                    var index = collection.IndexOf(docRef);
                    collection.RemoveAt(index);
                    collection.Insert(index, newRef);
                }
                else
                {
                    prop.SetValue(obj, newRef);

                }
            }
            return isIDUpdateRequired;
        }

        /// <summary>
        /// Remembers where a matching reference was found (the owner, the property and the value),
        /// so the replacement can be written back afterwards.
        /// </summary>
        private class ReferenceToUpdate
        {
            public ReferenceToUpdate(DataObject dataObject, DataProperty property, DocRef docRef)
            {
                DataObject = dataObject;
                DataProperty = property;
                DocRef = docRef;
            }

            public DataObject DataObject { get; set; }
            public DataProperty DataProperty { get; set; }
            public DocRef DocRef { get; set; }
        }
    }
}
