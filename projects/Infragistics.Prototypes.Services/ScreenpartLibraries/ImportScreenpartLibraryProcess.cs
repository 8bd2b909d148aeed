/*
 * Imports a packed screenpart library into a target project and can later reverse that import.
 * Import unpacks the library into a temp folder and loads it once to check its version. It then
 * prepares a rebased copy, loads that copy, and merges it: files are moved into the target folder
 * and assets folder, and categories are merged. Every moved file is recorded with its checksum,
 * and every added category or reference is recorded too. The process object is returned as the
 * undo handle, so TryUndoImport is only meaningful after a successful Import on the same instance.
 */
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using Infragistics.UX.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Infragistics.Prototypes.Extensions;
using File = Infragistics.Prototypes.Model.Files.File;

namespace Infragistics.Prototypes.Services.ScreenpartLibraries
{
    public class ImportScreenpartLibraryProcess : IImportScreenpartLibraryUndo
    {
        private static readonly ILog _Log = LogFactory.GetLogger(typeof(ImportScreenpartLibraryProcess));

        /// <summary>
        /// Each list pairs an imported file with the checksum taken right after it was moved, so
        /// undo deletes only files that are still unchanged.
        /// </summary>
        private readonly IRepositoryServices _repositoryServices;
        private readonly Project _targetProject;
        private readonly File _libraryFile;
        private readonly string _targetRelativeFolderPath;
        private readonly string _tempFolder;
        private readonly IReferenceRefactorServices _referenceRefactorServices;

        private List<Tuple<File, string>> _importedScreenparts;
        private List<Tuple<Image, string>> _importedAssets;
        private List<ScreenpartsCategory> _importedCategories;
        /// <summary>
        /// Records only the references added to categories that already existed in the target, so
        /// undo can remove exactly those and keep the rest.
        /// </summary>
        private List<Tuple<ScreenpartsCategory, List<DocRef>>> _importedRefsInExistingCategories;

        
        /// <summary>
        /// Set at the start of the merge so undo can remove the folder from the project.
        /// </summary>
        private Folder _importedFolder;

        public ImportScreenpartLibraryProcess(
            IRepositoryServices repositoryServices, 
            IReferenceRefactorServices referenceRefactorServices,
            Project targetProject, 
            File libraryFile, 
            Folder targetFolderUnderProject,
            string tempFolder)
        {
            _repositoryServices = repositoryServices;
            _referenceRefactorServices = referenceRefactorServices;
            _targetProject = targetProject;
            _libraryFile = libraryFile;
            _tempFolder = tempFolder;

            // Path of the target folder relative to the project folder; the preparer and both
            // folder lookups use this same path.
            _targetRelativeFolderPath = 
                _targetProject.ProjectFolder.FullName.MakeRelativePath(targetFolderUnderProject.FullName);
        }

        public async Task<ImportResult> Import()
        {
            // Tracking lists are reset on each call, so the undo state reflects only the latest
            // import.
            _importedScreenparts = new List<Tuple<File, string>>();
            _importedAssets = new List<Tuple<Image, string>>();
            _importedCategories = new List<ScreenpartsCategory>();
            _importedRefsInExistingCategories = new List<Tuple<ScreenpartsCategory, List<DocRef>>>();

            using (var unpacker = new LibraryUnpacker(_tempFolder))
            {
                if (!unpacker.TryUnpackLibrary(_libraryFile.FullName))
                {
                    // Failure causes are checked in order: a missing project file name wins over a
                    // zero screenpart count, and anything else is a generic unpacking error.
                    if (string.IsNullOrEmpty(unpacker.ProjectFileName))
                        return ImportResult.CreateError(ImportResultStatus.NoProjectFileFound);

                    if (unpacker.ScreenpartFileCount == 0)
                        return ImportResult.CreateError(ImportResultStatus.NoScreenpartsFound);

                    return ImportResult.CreateError(ImportResultStatus.UnpackingError);
                }

                // This first load only checks that the library project is readable and not newer
                // than the app before any preparation is done.
                var result = await LoadProject(unpacker.WorkingDirectory, unpacker.ProjectFileName);
                if (result.Project == null)
                {
                    return ImportResult.CreateError(result.IsUnsupportedProjectVersion
                        ? ImportResultStatus.LibraryIsNewerVersionThanApp
                        : ImportResultStatus.LoadProjectError);
                }

                using (var libPrepper = new LibraryPreparer(_referenceRefactorServices, _tempFolder, _libraryFile.FullName))
                {
                    if (!await libPrepper.TryPrepareForImport(result.Project, _targetRelativeFolderPath, _targetProject.AssetsFolder))
                    {
                        return ImportResult.CreateError(
                            libPrepper.UnsupportedDocumentVersionInsideLibrary
                                ? ImportResultStatus.LibraryContentIsNewerVersionThanApp
                                : ImportResultStatus.PrepareLibraryError);
                    }

                     // Reloads from the preparer's working directory, reusing the project file
                     // name found by the unpacker, so the merge uses the prepared copy.
                     result = await LoadProject(libPrepper.WorkingDirectory, unpacker.ProjectFileName);
                    if (result.Project == null)
                    {
                        return ImportResult.CreateError(ImportResultStatus.PreparedLibraryLoadError);
                    }

                    if (!TryMergeIntoTargetProject(result.Project))
                    {
                        return ImportResult.CreateError(ImportResultStatus.ProjectMergeError);
                    }
                }
            }

            // The count covers only non-image files recorded during replication; moved images are
            // tracked as assets and not counted.
            return ImportResult.CreateSucceed(this, _importedScreenparts.Count);
        }

       
        /// <summary>
        /// Reverses categories first, then assets, then screenpart files. The result reflects only
        /// screenpart cleanup, and any exception is logged and reported as false.
        /// </summary>
        public bool TryUndoImport()
        {
            try
            {
                CleanCateogries();

                CleanAssets();

                return CleanScreenparts();
            }
            catch (Exception e)
            {
                _Log.Error(e, "Error when undoing library import. Library file: " + _libraryFile.FullName);
                return false;
            }
        }

        private bool CleanScreenparts()
        {
            var undoSucceed = true;
            foreach (var sp in _importedScreenparts)
            {
                // Files that no longer exist are skipped without affecting the result.
                if (System.IO.File.Exists(sp.Item1.FullName))
                {
                    var checksum = sp.Item1.FullName.GetCheckSum();
                    // A changed checksum means the file was edited after import, so it is kept and
                    // the whole undo reports failure.
                    if (checksum == sp.Item2)
                        System.IO.File.Delete(sp.Item1.FullName);
                    else
                    {
                        undoSucceed = false;
                        _Log.Debug("Undo import found a file with with content different than the expeted, it was not deleted: " + sp.Item1.FullName);
                    }
                }
            }

            if (undoSucceed)
            {
                // The folder is deleted from disk only when no files remain anywhere beneath it,
                // but it is removed from the project model whenever every checksum matched.
                var files = new DirectoryInfo(_importedFolder.FullName).EnumerateFilesSafe(SearchOption.AllDirectories, "*");

                if (!files.Any())
                    Directory.Delete(_importedFolder.FullName, true);

                _targetProject.RemoveFolder(_importedFolder);
            }

            return undoSucceed;
        }

        private void CleanAssets()
        {
            // Works like screenpart cleanup, but mismatched assets only log and never make the
            // undo fail, and the assets folder itself is left in place.
            foreach (var asset in _importedAssets)
            {
                if (System.IO.File.Exists(asset.Item1.FullName))
                {
                    var checksum = asset.Item1.FullName.GetCheckSum();
                    if (checksum == asset.Item2)
                        System.IO.File.Delete(asset.Item1.FullName);
                    else
                    {
                        _Log.Debug("Undo import found an asset file with content different than the expeted, it was not deleted: " + asset.Item1.FullName);
                    }
                }
            }  
        }

        private void CleanCateogries()
        {
            // The project is saved only when the import actually added categories or references.
            if (_importedCategories.Count > 0 || _importedRefsInExistingCategories.Count > 0)
            {
                // New categories are removed whole, while existing categories lose only the
                // references this import added to them.
                _targetProject.ScreenpartsCategories.RemoveRange(_importedCategories);

                foreach (var refsInExistingCategory in _importedRefsInExistingCategories)
                {
                    refsInExistingCategory.Item1.Screenparts.RemoveRange(refsInExistingCategory.Item2);
                }

                _repositoryServices.Save(_targetProject.ProjectFile.Content, _targetProject);
            }
        }

        /// <summary>
        /// Wraps the callback-based repository load in a task that completes when the callback
        /// runs. On failure Project stays null, and IsUnsupportedProjectVersion tells a too-new
        /// document apart from other errors.
        /// </summary>
        private Task<OpenProjectResult> LoadProject(string projectFolder, string projectFileName)
        {
            var completionSource = new TaskCompletionSource<OpenProjectResult>();
            _repositoryServices.Load(
                new DocRef(FileExtensions.Separator + projectFileName, projectFolder),
                RepositoryOptions.Detached, 
                x =>
                {
                    if (x.Succeeded)
                    {
                        completionSource.SetResult(
                            new OpenProjectResult { Project = (Project)x.Data.DataObject });
                        return;
                    }

                    // Ignore the loaded object because we don't care about exceptions and references
                    completionSource.SetResult(new OpenProjectResult { IsUnsupportedProjectVersion = x.Is<ServiceError>(ServiceError.DocumentVersionNotSupported) });
                });

            return completionSource.Task;
        }

        /// <summary>
        /// Returns false on any exception after logging it. Work done before the exception, such as
        /// files already moved, stays in place.
        /// </summary>
        private bool TryMergeIntoTargetProject(Project libraryProject)
        {
            try
            {
                _importedFolder = GetOrCreateFolder(_targetProject, _targetRelativeFolderPath, true);
                // The library folder is looked up without creation. If the library has no such
                // path, null is passed to ReplicateFolder and the resulting exception makes the
                // merge fail.
                var libraryFolder = GetOrCreateFolder(libraryProject, _targetRelativeFolderPath, false);
                ReplicateFolder(libraryFolder, _importedFolder);

                CopyCategories(libraryProject);
                MoveAssets(libraryProject);

                return true;
            }
            catch (Exception e)
            {
                _Log.Error(e, "Error when merging library content into project. Library file: " + _libraryFile.FullName);
                return false;
            }
        }

        /// <summary>
        /// Categories are matched by name, ignoring case. For example, if library "Forms" holds A
        /// and B and target "forms" already holds A, only B is added and recorded. Unmatched
        /// categories are copied as new ones. Every copied reference keeps its Source but is
        /// resolved against the target project folder. The target project is saved once if the
        /// library has any categories.
        /// </summary>
        private void CopyCategories(Project libraryProject)
        {
            if (libraryProject.ScreenpartsCategories.Count > 0)
            {
                foreach (var cat in libraryProject.ScreenpartsCategories)
                {
                    var targetCat = _targetProject.ScreenpartsCategories.FirstOrDefault(c =>
                        string.Compare(c.Name, cat.Name, StringComparison.OrdinalIgnoreCase) == 0);
                    if (targetCat != null)
                    {
                        var refsInExistingCategory = new List<DocRef>();
                        foreach (var sp in cat.Screenparts.Select(docRef => new DocRef(docRef.Source, _targetProject.ProjectFolder.FullName)))
                        {
                            // Avoids duplicates in the existing category, judged by the DocRef's
                            // Contains equality.
                            if (!targetCat.Screenparts.Contains(sp))
                            {
                                targetCat.Screenparts.Add(sp);
                                refsInExistingCategory.Add(sp);
                            }
                        }

                        if (refsInExistingCategory.Count > 0)
                        {
                            _importedRefsInExistingCategories.Add(Tuple.Create(targetCat, refsInExistingCategory));
                        }
                    }
                    else
                    {
                        targetCat = new ScreenpartsCategory { Name = cat.Name };
                        cat.Screenparts.ForEach(docRef => targetCat.Screenparts.Add(new DocRef(docRef.Source, _targetProject.ProjectFolder.FullName)));

                        _targetProject.ScreenpartsCategories.Add(targetCat);
                        _importedCategories.Add(targetCat);
                    }
                }

                _repositoryServices.Save(_targetProject.ProjectFile.Content, _targetProject);
            }
        }

        /// <summary>
        /// Assets are moved, not copied, from the library's assets folder into the target's; a
        /// target assets folder is created only when the library actually has one.
        /// </summary>
        private void MoveAssets(Project libraryProject)
        {
            if (libraryProject.AssetsFolder == null)
                return;
            
            if (_targetProject.AssetsFolder == null)
                _targetProject.CreateAssetsFolder();

            ReplicateFolder((Folder)libraryProject.AssetsFolder, (Folder)_targetProject.AssetsFolder);
        }


        /// <summary>
        /// Walks the source recursively and builds matching subfolders. Each file is moved to the
        /// same name under the target and rebuilt as a model file with a fresh repository
        /// reference. A file counts as an asset if it is an Image and as a screenpart otherwise,
        /// whichever folder is being replicated.
        /// </summary>
        private void ReplicateFolder(Folder sourceFolder, Folder targetFolder)
        {
            foreach (var el in sourceFolder.Files)
            {
                var subFolder = el as Folder;
                if (subFolder != null)
                {
                    var newFolder = _repositoryServices.BuildFolder(targetFolder, subFolder.Name);
                    ReplicateFolder(subFolder, newFolder);
                }
                else
                {
                    var newFilePath = Path.Combine(targetFolder.FullName, el.Name);
                    // Ensures the physical directory exists before the move; CreateDirectory does
                    // nothing if it already exists.
                    Directory.CreateDirectory(targetFolder.FullName);
                    // File.Move throws if a file with that name already exists at the target,
                    // which the merge reports as a failure.
                    System.IO.File.Move(el.FullName, newFilePath);

                    File importedFile;
                    if (el is Image)
                    {
                        var image = new Image(targetFolder, el.Name);
                        // The checksum is taken after the move, from the file's new location.
                        _importedAssets.Add(Tuple.Create(image, newFilePath.GetCheckSum()));
                        importedFile = image;
                    }
                    else
                    {
                        importedFile = new Model.Files.File(targetFolder, el.Name);
                        _importedScreenparts.Add(Tuple.Create(importedFile, newFilePath.GetCheckSum()));
                    }

                    importedFile.Content = _repositoryServices.BuildReference(importedFile);
                }
            }
        }

        /// <summary>
        /// Walks the path one segment at a time; for example, "A/B" looks up A under the project
        /// and then B under A. A missing segment is either built or makes the method return null,
        /// depending on allowCreation. An empty path returns the project itself.
        /// </summary>
        private Folder GetOrCreateFolder(Project project, string relativePath, bool allowCreation)
        {
            IFolder parent = project;
            // RemoveEmptyEntries drops empty segments, so leading, trailing or doubled separators
            // do not add levels.
            var relativeNames = relativePath.Split(FileExtensions.Separator.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            foreach (var name in relativeNames)
            {
                var child = parent.GetFolder(name, false);
                if (child == null)
                {
                    if (allowCreation)
                    {
                        child = _repositoryServices.BuildFolder(parent, name);
                    }
                    else
                    {
                        return null;
                    }
                }

                parent = child;                
            }

            return (Folder)parent;
        }        

        private class OpenProjectResult
        {
            public Project Project { get; set; }
            public bool IsUnsupportedProjectVersion { get; set; }
        }
    }
}
