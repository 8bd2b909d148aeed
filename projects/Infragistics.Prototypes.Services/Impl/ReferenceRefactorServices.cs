/*
 * Renames DocRef values wherever they appear: in open documents, the open project, the user root
 * and project files on disk. It also counts which documents link to given references. Each rename
 * runs in two phases: in-memory state is changed inside an action passed to
 * UIElementExtensions.RunOnUi, then the user-root and disk work runs on a background task. The
 * caller gets a TaskCompletionSource whose task is completed with a result object, even when work
 * fails. Reference discovery uses DataObject.Filter to pick writable DocRef properties, and
 * ReplaceMemoryReferences writes the replacements back in place. Around each rename, the
 * auto-recover service gets Backup, then StopBackup, then StartBackup once the work has finished.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Infragistics.Models.Data.Visitors;
using Infragistics.Prototypes.Model;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Ide;
using Infragistics.UX.Logging;
using System.IO;

namespace Infragistics.Prototypes.Services.Impl
{
    
	/// <summary>
	/// Holds only the four injected services and a static logger. Every call builds its own result
	/// object, so calls share no per-call state through fields.
	/// </summary>
	public class ReferenceRefactorServices : IReferenceRefactorServices
	{
		public ReferenceRefactorServices(IRepositoryServices repositoryServices, IEnvironmentServices environmentServices, IAutoRecoverServices autoRecoverServices, IDocumentTypeServices documentTypeServices)
		{
            _documentTypeServices = documentTypeServices;
            _autoRecoverServices = autoRecoverServices;
			_repositoryServices = repositoryServices;
			_environmentServices = environmentServices;
        }

        #region Public renaming methods

        /// <summary>
        /// Pairs run strictly one after another: each RenameInternal task is chained to the next by
        /// the nextTask continuation. An empty set completes at once with an empty result and makes
        /// no backup calls. With three pairs, currentPair goes 0, 1, 2, and the third completion
        /// sees currentPair equal to Count - 1, so it sets the final merged result.
        /// </summary>
        public Task<RenameResult> Rename(IEnumerable<RenamePair> renameSet)
        {
            var completionSource = new TaskCompletionSource<RenameResult>();
            var renameResult = new RenameResult();

            if (!renameSet.Any())
            {
                completionSource.SetResult(renameResult);
                return completionSource.Task;
            }

            _autoRecoverServices.Backup();

            // StopBackup runs before the first rename starts. StartBackup is attached as a plain
            // ContinueWith on the final task, so it runs whether that task completes, faults or is
            // canceled.
            _autoRecoverServices.StopBackup();
            var renameList = renameSet.ToList();
            // The delegate is declared as null first so the lambda can pass itself to ContinueWith
            // when it starts the next pair.
            Action<Task<RenameResult>> nextTask = null;
            int currentPair = 0;
            nextTask = r =>
            {
                // A faulted or canceled step ends the chain, so later pairs are never renamed. The
                // results merged from earlier pairs are not returned.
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

                // Each step's RenameResult is merged into one shared result before the code
                // decides whether to stop or continue.
                renameResult.Merge(r.Result);

                if (currentPair == renameList.Count() - 1)
                {
                    completionSource.SetResult(renameResult);
                    return;
                }
                currentPair++;

                RenameInternal(renameList[currentPair].OldRef, renameList[currentPair].NewRef)
                    .ContinueWith(nextTask);
            };

            RenameInternal(renameList[0].OldRef, renameList[0].NewRef)
                .ContinueWith(nextTask);
            completionSource.Task.ContinueWith((result) =>
                {
                    _autoRecoverServices.StartBackup();
                });
            return completionSource.Task;
        }

        /// <summary>
        /// Equal references complete at once with an empty result and no backup calls. Otherwise
        /// StartBackup runs in the continuation, and the original result is passed through
        /// unchanged.
        /// </summary>
        public Task<RenameResult> Rename(DocRef oldRef, DocRef newRef)
        {

            if (oldRef == newRef)
            {
                return TaskEx.CompletedTask(new RenameResult());
            }

            _autoRecoverServices.Backup();

            _autoRecoverServices.StopBackup();
            return RenameInternal(oldRef, newRef).ContinueWithTask(r =>
            {
                _autoRecoverServices.StartBackup();
                return r;
            });
        }

        /// <summary>
        /// Applies every pair to the content of each given open item only; nothing is saved to disk
        /// and there are no backup calls. An exception for one item records it as a failed document
        /// and the loop goes on. The task always completes with a result rather than faulting.
        /// </summary>
        public Task<RenameResult> Rename(IEnumerable<OpenItem> itemsToAffect, IEnumerable<RenamePair> renameSet)
        {
            var completion = new TaskCompletionSource<RenameResult>();
            Action action = () =>
            {
                var renameResult = new RenameResult();
                try
                {
                    foreach (var document in itemsToAffect)
                    {
                        try
                        {
                            HashSet<DocRef> renamedSet = ReplaceDocumentReferences(document.Content, renameSet);
                            // One success entry is recorded per distinct new reference actually
                            // written into this document.
                            renamedSet.ForEach(docRef => renameResult.AddSucceededDocument(document.File.Content, docRef));
                        }
                        catch (Exception e)
                        {
                            renameResult.AddFailedDocument(document.File.Content, e);
                        }
                    }
                }
                catch (Exception e)
                {
                    renameResult.UnhandledException = e;
                }
                
                completion.SetResult(renameResult);
            };

            UIElementExtensions.RunOnUi(action, false);

            return completion.Task;
        }

        /// <summary>
        /// In phase one, the repository's open-document rename is applied first, then open
        /// documents, then the open project. Any exception there calls RenameOpenDocument with the
        /// references swapped to undo the first step, stores the exception and skips phase two.
        /// Both phases report failures through the result, so this task is always completed with
        /// SetResult.
        /// </summary>
        private Task<RenameResult> RenameInternal(DocRef oldRef, DocRef newRef)
        {
            if (oldRef == newRef)
            {
                return TaskEx.CompletedTask(new RenameResult());
            }

            var completion = new TaskCompletionSource<RenameResult>();

            Action action = () =>
            {
                var renameResult = new RenameResult();

                try
                {
                    _repositoryServices.RenameOpenDocument(oldRef, newRef);
                    ReplaceInMemoryDocumentReferences(oldRef, newRef, renameResult);
                    ReplaceInMemoryProjectReferences(oldRef, newRef, renameResult);
                }
                catch (Exception e)
                {
                    //Revert rename
                    _repositoryServices.RenameOpenDocument(newRef, oldRef);
                    renameResult.UnhandledException = e;
                    completion.SetResult(renameResult);
                    return;
                }
                // Phase two continues filling the same renameResult that phase one used, but runs
                // off the UI action, so user-root and disk work does not block it.
                System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                    try
                    {
                        ReplaceUserRootReferences(oldRef, newRef, renameResult);
                        ReplaceDiskReferences(oldRef, newRef, renameResult);
                        completion.SetResult(renameResult);
                    }
                    catch (Exception e)
                    {
                        renameResult.UnhandledException = e;
                        completion.SetResult(renameResult);
                    }
                });
            };
            UIElementExtensions.RunOnUi(action, false);

            return completion.Task;
        }

        /// <summary>
        /// Rewrites matching references in the environment's user root. It then saves the user root
        /// with the given label, whether or not anything changed.
        /// </summary>
        private void ReplaceUserRootReferences(DocRef oldRef, DocRef newRef, RenameResult renameResult)
        {
            ReplaceDocumentReferences(_environmentServices.UserRoot, BuildRenames(oldRef, newRef));
            _repositoryServices.SaveUserRoot("ReplaceDocumentReferences");
        }

        /// <summary>
        /// Scans newRef.RootPath, the root after the rename, recursively for document-type files
        /// and project files. A missing directory returns without recording anything. Project files
        /// only have references on Project and ScreenpartsCategory objects rewritten. A file is
        /// saved only when at least one reference was replaced. Per-file errors are recorded as
        /// failed documents; an error while enumerating sets UnhandledException.
        /// </summary>
        private void ReplaceDiskReferences(DocRef oldRef, DocRef newRef, RenameResult renameResult)
        {
            try
            {
                string projectRootPath = newRef.RootPath;

                if (!Directory.Exists(projectRootPath))
                {
                    return;
                }

                var directoryInfo = new DirectoryInfo(projectRootPath);
                IEnumerable<FileInfo> files = directoryInfo.FindAccessableFiles(
                    _documentTypeServices.DocumentSearchPattern.Concat("*" + Project.FileExtension).ToList(),
                    SearchOption.AllDirectories);

                foreach (var file in files)
                {
                    // The reference is built before the try so that a failure inside can still
                    // name the file in the result.
                    DocRef docRef = _repositoryServices.BuildReference(CreateFile(file));
                    try
                    {
                        // Any path containing ".autoRecover", in any letter case, is skipped
                        // entirely.
                        if (file.FullName.IndexOf(".autoRecover", StringComparison.OrdinalIgnoreCase) == -1)
                        {
                            var document = _repositoryServices.LoadDataObject(file.FullName, projectRootPath);

                            var project = document as Project;
                            if (project != null)
                            {
                                if (ReplaceProjectReferences(project, BuildRenames(oldRef, newRef)).Count > 0)
                                {
                                    renameResult.AddSucceededDocument(docRef, newRef);
                                    _repositoryServices.SaveDataObject(file.FullName, document);
                                }
                            }
                            else
                            {
                                if (ReplaceDocumentReferences(document, BuildRenames(oldRef, newRef)).Count > 0)
                                {
                                    renameResult.AddSucceededDocument(docRef, newRef);
                                    _repositoryServices.SaveDataObject(file.FullName, document);
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        renameResult.AddFailedDocument(docRef, e);
                    }
                }
            }
            catch (Exception e)
            {
                renameResult.UnhandledException = e;
            }
        }

        /// <summary>
        /// Works on a caller-supplied list of files instead of scanning a directory, and applies no
        /// ".autoRecover" filter. The DocRef for each file is built directly from its path rather
        /// than through the repository. Exceptions are not caught here, so a failing file faults
        /// the returned task and stops the remaining files.
        /// </summary>
        public async Task<RenameResult> ReplaceDiskReferences(string projectRootPath, IEnumerable<string> affectedFiles, IEnumerable<RenamePair> renameSet)
        {
            RenameResult renameResult = new RenameResult();
            await System.Threading.Tasks.Task.Run(() =>
            {
                foreach (var file in affectedFiles)
                {
                    DataObject document = _repositoryServices.LoadDataObject(file, projectRootPath);
                    var project = document as Project;
                    var docRef = new DocRef(file);
                    if (project != null)
                    {
                        HashSet<DocRef> renamedSet = ReplaceProjectReferences(project, renameSet);
                        if (renamedSet.Count > 0)
                        {
                            renamedSet.ForEach(newRef => renameResult.AddSucceededDocument(docRef, newRef));
                            _repositoryServices.SaveDataObject(file, document);
                        }
                    }
                    else
                    {
                        HashSet<DocRef> renamedSet = ReplaceDocumentReferences(document, renameSet);
                        if (renamedSet.Count > 0)
                        {
                            renamedSet.ForEach(newRef => renameResult.AddSucceededDocument(docRef, newRef));
                            _repositoryServices.SaveDataObject(file, document);
                        }
                    }
                }
            });
            return renameResult;
        }

        /// <summary>
        /// Only the first open project whose root folder matches either the old or the new root
        /// path is updated. A success here records nothing; only a failure is recorded, against the
        /// project file.
        /// </summary>
        private void ReplaceInMemoryProjectReferences(DocRef oldRef, DocRef newRef, RenameResult renameResult)
        {
            Project project = _environmentServices.OpenProjects.FirstOrDefault(x => x.ProjectFile.RootFolder.FullName == oldRef.RootPath || x.ProjectFile.RootFolder.FullName == newRef.RootPath);
            if (project == null)
            {
                return;
            }
            try
            {
                ReplaceProjectReferences(project, BuildRenames(oldRef, newRef));
            }
            catch (Exception e)
            {
                renameResult.AddFailedDocument(project.ProjectFile.Content, e);
            }




        }
        #endregion

        #region Find in files
        /// <summary>
        /// A null or empty list completes at once with an empty result. Otherwise it follows the
        /// same two-phase pattern as RenameInternal: open documents are checked in the UI action,
        /// then disk files on a background task. The task is always completed with a result.
        /// </summary>
        public Task<ReferenceCountResult> CountReferences(List<DocRef> sourceDocRefs)
        {
            if (sourceDocRefs == null || sourceDocRefs.Count == 0)
            {
                return TaskEx.CompletedTask(new ReferenceCountResult());
            }

            var completion = new TaskCompletionSource<ReferenceCountResult>();

            Action action = () =>
            {
                var referenceCountResult = new ReferenceCountResult();

                try
                {
                    CountInMemoryDocumentReferences(sourceDocRefs, referenceCountResult);
                }
                catch (Exception e)
                {
                    referenceCountResult.UnhandledException = e;
                    completion.SetResult(referenceCountResult);
                    return;
                }
                System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                    try
                    {
                        CountDiskReferences(sourceDocRefs, referenceCountResult);
                        completion.SetResult(referenceCountResult);
                    }
                    catch (Exception e)
                    {
                        referenceCountResult.UnhandledException = e;
                        completion.SetResult(referenceCountResult);
                    }

                });
            };
            UIElementExtensions.RunOnUi(action, false);

            return completion.Task;
        }

        /// <summary>
        /// Splits a FileInfo into directory, name and extension. For example,
        /// "C:\proj\home.page.xml" gives "C:\proj", "home.page" and ".xml", because only the last
        /// extension is removed.
        /// </summary>
        private static Infragistics.Prototypes.Model.Files.File CreateFile(FileInfo file)
        {
            return Infragistics.Prototypes.Model.Files.File.Create(file.Directory.FullName, 
            Path.GetFileNameWithoutExtension(file.Name), file.Extension);
        }
        #endregion

        /// <summary>
        /// For each reference, only open documents under the same RootPath are checked, and a
        /// document is recorded once per reference it contains. Failures are logged rather than
        /// added to the result.
        /// </summary>
        private void CountInMemoryDocumentReferences(List<DocRef> docRefs,
            ReferenceCountResult referenceCountResult)
        {
            foreach (var docRef in docRefs)
            {
                IEnumerable<OpenItem> openDocuments = _environmentServices.OpenDocuments.Where(
                    x => x.File.Content.RootPath == docRef.RootPath);

                foreach (var document in openDocuments)
                {
                    try
                    {
                        if (DocumentContainsReference(document.Content, docRef))
                        {
                            referenceCountResult.AddDocumentWithLinksToReference(
                                document.File.Content, docRef);
                        }
                    }
                    catch (Exception e)
                    {
                        _Log.Error(e, "CountInMemoryDocumentReferences failed for document {0}", document.Content);
                    }
                }
            }
        }

        /// <summary>
        /// Unlike the rename disk scan, the search pattern here leaves out project files. Paths
        /// containing ".autoRecover" or the project archive folder name are also skipped. A source
        /// reference whose root directory does not exist is passed over and the loop continues.
        /// </summary>
        private void CountDiskReferences(List<DocRef> sourceDocRefs, ReferenceCountResult referenceCountResult)
        {
            try
            {
                foreach (var sourceDocRef in sourceDocRefs)
                {
                    string projectRootPath = sourceDocRef.RootPath;

                    if (!Directory.Exists(projectRootPath))
                    {
                        continue;
                    }

                    var directoryInfo = new DirectoryInfo(projectRootPath);
                    IEnumerable<FileInfo> files = directoryInfo.FindAccessableFiles(
                        _documentTypeServices.DocumentSearchPattern.ToList(),
                        SearchOption.AllDirectories);

                    foreach (var file in files)
                    {
                        DocRef docRef = _repositoryServices.BuildReference(CreateFile(file));
                        try
                        {
                            if (file.FullName.IndexOf(".autoRecover", StringComparison.OrdinalIgnoreCase) == -1
                                && file.FullName.IndexOf(Project.ArchiveFolderName, StringComparison.OrdinalIgnoreCase) == -1)
                            {
                                DataObject document = _repositoryServices.LoadDataObject(file.FullName,
                                                                                         projectRootPath);
                                if (DocumentContainsReference(document, sourceDocRef))
                                {
                                    referenceCountResult.AddDocumentWithLinksToReference(docRef, sourceDocRef);
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            // A failure for one file is only logged, so counting continues with
                            // the next file.
                            _Log.Error(e, "CountInMemoryDocumentReferences failed for file " + file.FullName);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                referenceCountResult.UnhandledException = e;
            }
        }

        /// <summary>
        /// Returns true at the first writable DocRef value equal to the reference. The document-id
        /// extension property is excluded from the search, so a match there alone does not count as
        /// a link.
        /// </summary>
        private bool DocumentContainsReference(DataObject document, DocRef reference)
        {
            var referencesToUpdate = document.Filter((dataObject, property, value) =>
               value is DocRef
               && !property.IsReadOnly
               && property.Name != DocRefDataType.DocumentIdExtensionProperty.Name,
               (dataObject, property, value) =>
               {
                   return (DocRef)value;
               });

            foreach (var docRef in referencesToUpdate)
            {
                if (docRef == reference)
                {
                    return true;
                }
            }
            return false;
        }



        /// <summary>
        /// Open documents under either the old or the new root path are updated. Each document that
        /// had at least one replacement is recorded once as succeeded, with newRef.
        /// </summary>
        private void ReplaceInMemoryDocumentReferences(DocRef oldRef, DocRef newRef, RenameResult renameResult)
        {
            IEnumerable<OpenItem> openDocuments = _environmentServices.OpenDocuments.Where(
                x => x.File.Content.RootPath == oldRef.RootPath || x.File.Content.RootPath == newRef.RootPath);

            foreach (var document in openDocuments)
            {
                try
                {
                    if (ReplaceDocumentReferences(document.Content, BuildRenames(oldRef, newRef)).Count > 0)
                    {
                        renameResult.AddSucceededDocument(document.File.Content, newRef);
                    }
                }
                catch (Exception e)
                {
                    renameResult.AddFailedDocument(document.File.Content, e);
                }
            }
        }

        /// <summary>
        /// Wraps a single old/new pair so the single-rename paths can reuse the set-based
        /// replacement methods.
        /// </summary>
        private IEnumerable<RenamePair> BuildRenames(DocRef oldRef, DocRef newRef)
        {
            return new[] { new RenamePair(oldRef, newRef) };
        }

        /// <summary>
        /// Unlike DocumentContainsReference, this filter includes the document-id extension
        /// property, so that value is rewritten too. ReplaceMemoryReferences leaves it out of the
        /// returned set, so a document whose only match is that property is changed in memory but
        /// reports a count of zero, and the disk paths then do not save it.
        /// </summary>
        private HashSet<DocRef> ReplaceDocumentReferences(DataObject document, IEnumerable<RenamePair> renames)
        {
            var referencesToUpdate = document.Filter((dataObject, property, value) =>
               value is DocRef
               && !property.IsReadOnly,
               (dataObject, property, value) =>
               {
                   return new ReferenceToUpdate(dataObject, property, (DocRef)value);
               });

            return ReplaceMemoryReferences(referencesToUpdate, renames);
        }

        /// <summary>
        /// Same as ReplaceDocumentReferences, except that only DocRef properties owned by Project
        /// or ScreenpartsCategory objects are considered.
        /// </summary>
        private HashSet<DocRef> ReplaceProjectReferences(Project project, IEnumerable<RenamePair> renames)
        {
            var referencesToUpdate = project.Filter((dataObject, property, value) =>
               value is DocRef
                && (dataObject is Project || dataObject is ScreenpartsCategory)
                && !property.IsReadOnly,
               (dataObject, property, value) =>
               {
                   return new ReferenceToUpdate(dataObject, property, (DocRef)value);
               });

            return ReplaceMemoryReferences(referencesToUpdate, renames);
        }

        /// <summary>
        /// For each found reference, the first pair whose OldRef equals it wins, and the inner loop
        /// breaks. The returned set holds each distinct NewRef once. Collection values are replaced
        /// by removing the element at IndexOf and inserting the new reference at the same index,
        /// which keeps the order. If a list holds the old reference twice, the first replacement
        /// removes the first copy, so the next IndexOf finds the second copy.
        /// </summary>
        private HashSet<DocRef> ReplaceMemoryReferences(IEnumerable<ReferenceToUpdate> referencesToUpdate, IEnumerable<RenamePair> renames)
        {
            var renamedSet = new HashSet<DocRef>();
            foreach (var referenceToUpdate in referencesToUpdate)
            {
                var dataObject = referenceToUpdate.DataObject;
                var property = referenceToUpdate.DataProperty;
                var docRef = referenceToUpdate.DocRef;

                foreach (var renamePair in renames)
                {
                    if (docRef == renamePair.OldRef)
                    {
                        if (property.Name != DocRefDataType.DocumentIdExtensionProperty.Name)
                        {
                            renamedSet.Add(renamePair.NewRef);
                        }

                        if (property.Type.IsCollection)
                        {
                            var dataCollection = property.GetValue(dataObject) as IList;
                            int index = dataCollection.IndexOf(docRef);
                            dataCollection.RemoveAt(index);
                            dataCollection.Insert(index, renamePair.NewRef);
                        }
                        else
                        {
                            property.SetValue(dataObject, renamePair.NewRef);
                        }
                        break;
                    }
                }

            }
            return renamedSet;
        }

        #region Private classes

        /// <summary>
        /// Keeps the owning object, the property and the found value together so the value can be
        /// written back after filtering.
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


        /// <summary>
        /// Used only by the counting methods, which log failures instead of putting them into the
        /// result.
        /// </summary>
        private static readonly ILog _Log = LogFactory.GetLogger(typeof(ReferenceRefactorServices));
        private readonly IDocumentTypeServices _documentTypeServices;
        private readonly IEnvironmentServices _environmentServices;
        private readonly IRepositoryServices _repositoryServices;
        private readonly IAutoRecoverServices _autoRecoverServices;
        #endregion
    }
}
