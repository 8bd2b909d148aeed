/*
 * Handles saving, opening, restoring and refreshing for the environment's projects and documents,
 * and keeps the user profile's recently used and selected entries in step with them. Saves and
 * loads go through the repository service with asynchronous callbacks. When a save meets an
 * external change, the user decides whether to overwrite. Opening a tracked project loads its
 * screen parts in parallel, imports their categories, passes a version gate and then reopens
 * documents on the caller's synchronization context. The profile, NextProjectNumber and
 * _dontAskTheUserToMigrateProjects are state shared across these paths, and the profile writers do
 * nothing while the environment is restoring or closing.
 */
namespace Infragistics.Prototypes.Services.Impl
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Threading.Tasks;
    using Infragistics.Models.Data;
    using Infragistics.Prototypes.Extensions;
    using Infragistics.Prototypes.Extensions.Events;
    using Infragistics.Prototypes.Model;
    using Infragistics.Prototypes.Model.Files;
    using Infragistics.Prototypes.Model.Ide;
    using Infragistics.Prototypes.Services.Events;
    using Infragistics.UX.Logging;
    
    #region Environment file management
    
    partial class EnvironmentServices
    {
        /// <summary>
        /// Writes content through the repository, passing the overwrite flag along. On success it
        /// refreshes thumbnails, closes the content if asked, and reports Saved. If the repository
        /// reports DocumentWasModified, the user is asked whether to overwrite. Yes retries, No
        /// yields NotSaved and Cancel yields Canceled, and Cancel is offered only when enableCancel
        /// is set. Every other failure is handed unchanged to callback.Error.
        /// </summary>
        void Save(File file, DataObject content, bool closeAfterSave, bool overwrite, bool enableCancel, AsyncCallback<SaveResult> callback)
        {
            _repositoryServices.Save(file, content, overwrite,
                result =>
                {
                    if (result.Succeeded)
                    {
                        // The thumbnail service is optional; when it is null, the save still
                        // completes without updating thumbnails.
                        if (_thumbnailServices != null)
                            _thumbnailServices.UpdateThumbnails(file.Content);

                        // Closing happens only after a successful save, so a failed or declined
                        // save leaves the document open.
                        if (closeAfterSave)
                            Close(file.Content, false);

                        callback.Ok(SaveResult.Saved);
                    }
                    else
                        if (result.Is(ServiceError.DocumentWasModified))
                        {
                            _notificationServices.Show(enableCancel ? NotificationType.YesNoCancel : NotificationType.YesNo
                                                        , SR.TheDesignHasBeenModifiedExternallyDoYouWantToOverwriteTheChanges
                                                        , reply =>
                                                        {
                                                            if (reply.IsYes)
                                                                Save(file, closeAfterSave, true, enableCancel, callback);
                                                            else if (reply.IsNo)
                                                                callback.Ok(SaveResult.NotSaved);
                                                            else if (reply.IsCancel)
                                                                callback.Ok(SaveResult.Canceled);
                                                        });
                        }
                        else
                            callback.Error(result);
                });
        }
    
        DocRef BuildReference(File file)
        {
            return _repositoryServices.BuildReference(file);
        }
    
        /// <summary>
        /// A content reference already stored on the open item takes precedence. The repository
        /// builds one from the item's file only when none is stored.
        /// </summary>
        DocRef BuildReference(OpenItem item)
        {
            if (item.ContentReference != null)
                return item.ContentReference;

            return _repositoryServices.BuildReference(item.File);
        }
    }
    
    #endregion
    
    #region Environment project management
    
    partial class EnvironmentServices
    {
        /// <summary>
        /// Post-increment: with NextProjectNumber at 3, this returns "Project3" and leaves the
        /// counter at 4. AdjustNewProjectCounter resets the counter from the names of the open new
        /// projects.
        /// </summary>
        string GetNewProjectName()
        {
            return "Project" + NextProjectNumber++;
        }
    
        void UpdateProfileRecentlyUsedInfo(Project project, DateTime? lastOpened = null)
        {
            // Like every profile writer below, this is a no-op while the environment is restoring
            // or closing. The opened and selected entries that RecoverExistingProjects reads are
            // therefore not reordered or removed by the opens and closes done during those phases.
            if (IsRestoringEnvironment || IsClosingEnvironment)
                return;
    
            UserRoot.Profile.UpdateRecentlyUsedInfo(project, lastOpened);
            // Each profile change is saved to the user root at once; the string passed only labels
            // which update caused the save.
            _repositoryServices.SaveUserRoot("UpdateRecentlyUsedInfo");
        }
    
        void UpdateProfileRecentlyUsedInfo(OpenItem item, DateTime? lastOpened = null)
        {
            if (IsRestoringEnvironment || IsClosingEnvironment)
                return;
    
            // Unlike the project overload, this records the specific file and whether the item is
            // currently active.
            UserRoot.Profile.UpdateRecentlyUsedInfo(item.Project, item.File, lastOpened, item.IsActive);
            _repositoryServices.SaveUserRoot("UpdateRecentlyUsedInfo");
        }
    
        void UpdateProfileSelectedDocument(Project project, File file)
        {
            if (IsRestoringEnvironment || IsClosingEnvironment)
                return;
    
            // A null project or file makes this a silent no-op rather than an error.
            if (project != null && file != null)
            {
                UserRoot.Profile.UpdateSelectedDocument(project, file);
                _repositoryServices.SaveUserRoot("UpdateSelectedDocument");
            }
        }
    
        void RemoveProfileSelectedDocument(Project project, File file)
        {
            if (IsRestoringEnvironment || IsClosingEnvironment)
                return;
    
            if (project != null && file != null)
            {
                UserRoot.Profile.RemoveSelectedDocument(project, file);
                _repositoryServices.SaveUserRoot("RemoveSelectedDocument");
            }
        }
    
        void RemoveProfileSelectedProject(Project project)
        {
            if (IsRestoringEnvironment || IsClosingEnvironment)
                return;
    
            if (project != null)
            {
                UserRoot.Profile.RemoveSelectedProject(project.ProjectFile);
                _repositoryServices.SaveUserRoot("RemoveSelectedProject");
            }
        }
    
        void RemoveProfileOpenedProject(Project project)
        {
            if (IsRestoringEnvironment || IsClosingEnvironment)
                return;
    
            if (project != null)
            {
                UserRoot.Profile.RemoveOpenedProject(project.ProjectFile);
                _repositoryServices.SaveUserRoot("RemoveOpenedProject");
            }
        }
    
        void UpdateProfileSelectedProject(Project project)
        {
            if (IsRestoringEnvironment || IsClosingEnvironment)
                return;
    
            if (project != null)
            {
                UserRoot.Profile.UpdateSelectedProject(project.ProjectFile);
                _repositoryServices.SaveUserRoot("UpdateSelectedProject");
            }
        }
    
        /// <summary>
        /// Saves the given projects one after another.
        /// </summary>
        void SaveProjects(IEnumerable<Project> projects, AsyncCallback<SaveResult> callback, bool closingEnvironment = false)
        {
            // Starts from SaveResult.Saved and runs SaveProject for each project in turn. The
            // predicate is false only for a successful result whose data is canceled, which is how
            // a user cancel differs from a plain failure or success.
            Infragistics.Models.Data.DataContract.NotNull(callback, "callback");
    
            callback.CallAfter(SaveResult.Saved, projects,
                    (result, index) => !result.Succeeded || !result.Data.IsCanceled,
                    (project, saveCallback) => SaveProject(project, saveCallback, closingEnvironment));
        }
    
        /// <summary>
        /// Opens a project along one of two paths. The loose path uses the shared LooseFilesProject
        /// with no load, announces it, and reopens its remembered documents by building files from
        /// their references. The tracked path loads the project file, gathers export info from
        /// every screen part in parallel and imports their categories. It then passes the version
        /// gate, announces the project, and reopens remembered and recovered documents. Both null
        /// checks run first, so the loose path also requires a non-null projectFile even though it
        /// never uses it.
        /// </summary>
        void OpenProjectInternal(File projectFile, AsyncCallback<Project> callback, bool isLoose = false, bool shouldOpenDocuments = true, bool checkIndigoProjectVersion = false)
        {
            Models.Data.DataContract.NotNull(projectFile, "projectFile");
            Models.Data.DataContract.NotNull(callback, "callback");
    
            if (isLoose)
            {
                Project project = LooseFilesProject;
                NotifyProjectOpened(project, true);
                ProjectPreferences preferences = UserRoot.Profile.GetPreferences(project);
    
                if (shouldOpenDocuments)
                {
                    // keep currently active file at the front of the queue
                    var openDocs = preferences.RecentlyUsedItems
                                                .Reverse()
                                                .Where(x => x.IsOpened)
                                                .Select(item =>
                                                            {
                                                                // A reference that no longer resolves yields a null
                                                                // file; the Where below drops it instead of
                                                                // attempting to open it.
                                                                var file = _repositoryServices.BuildFile(item.Reference);
                                                                return new Tuple<File, string>(file, string.Empty);
                                                            })
                                                            .Where(t => t.Item1 != null)
                                                            .ToList();
    
                    // Each remaining file goes through OpenAndActivate, and the project is the
                    // value handed on to callback.
                    callback.OkAfterParallel(project, openDocs,
                      (Tuple<File, string> item, AsyncCallback<DataObject> openCallback) => OpenAndActivate(item.Item1, openCallback));
    
                    // The return ends the loose path. When shouldOpenDocuments is false, the else
                    // branch reports the project directly without opening any document.
                    return;
                }
                else
                    callback.Ok(project);
            }
            else
            {
                // The project file is loaded tracked, while screen parts below are loaded detached
                // only to read their export info.
                _repositoryServices.Load(projectFile, RepositoryOptions.Tracked, result =>
                {
                    if (result.Succeeded)
                    {
                        LoadResult data = result.Data;
                        if (!data.IsCanceled)
                        {
                            var project = data.DataObject as Project;
                            // The resolved instance is the one used from here on for preferences,
                            // category import, announcement and document lookup.
                            project = ResolveProject(project);
    
                            var preferences = UserRoot.Profile.GetPreferences(project);
                            // This dictionary is filled from task continuations that may run
                            // concurrently, which is why writes to it take the lock.
                            var importedCategories = new Dictionary<File, Export>();
    
                            var importTasks = new List<Task>();
                            foreach (var screenpart in project.EnumerateFiles(file => file.IsScreenPart))
                            {
                                var task = _repositoryServices.LoadAsync(screenpart, RepositoryOptions.Detached)
                                                              .ContinueWith(loadResult =>
                                                                            {
                                                                                // Only loads that ran to completion contribute.
                                                                                // Faulted or canceled screen-part loads are skipped
                                                                                // silently and do not stop the project from opening.
                                                                                if (loadResult.Status == TaskStatus.RanToCompletion)
                                                                                {
                                                                                    // GetInfo returns null for content without export
                                                                                    // info, and such screen parts add no entry.
                                                                                    var info = Export.GetInfo(loadResult.Result.DataObject);
                                                                                    if (info != null)
                                                                                        lock (importedCategories)
                                                                                            importedCategories[screenpart] = info;
                                                                                }
                                                                            });
    
                                importTasks.Add(task);
                            }
    
    
                            // ContinueWith has no options, so this runs even when a load task
                            // faulted. Categories are then imported from whatever entries were
                            // collected. It runs on the caller's (the UI's) synchronization context:
                            // the opened project is announced to views.
                            Task.WhenAll(importTasks)
                                .ContinueWith(x =>
                                              {
                                                  // Categories are imported before the version gate. A
                                                  // project whose migration is refused has still had
                                                  // its categories merged, and they may already be
                                                  // saved when the project is not new.
                                                  ImportCategories(importedCategories, project);
                                                  // The action runs only if the gate passes. If it
                                                  // fails, callback receives
                                                  // ProjectVersionMigrationRequired and the project is
                                                  // never announced.
                                                  HandleProjectLoadedIndigoVersionCompatibility(project, callback, () =>
                                                  {
                                                      // Read before the project is announced, which adds it to
                                                      // the open projects.
                                                      var wasOpenAlready = OpenProjects.Contains(project);
                                                      // The project is announced and activated before any
                                                      // document opens.
                                                      NotifyProjectOpened(project, true);
    
                                                      if (shouldOpenDocuments)
                                                      {
                                                          // keep currently active file at the front of the queue
                                                          var openDocs = preferences.RecentlyUsedItems
                                                                                    .Reverse()
                                                                                    .Where(item => item.IsOpened)
                                                                                    .Select(item =>
                                                                                            {
                                                                                                // Here remembered items are looked up inside the
                                                                                                // loaded project; those no longer in it become null
                                                                                                // and are filtered out.
                                                                                                var file = project.GetFile(item.Reference);
                                                                                                if (file != null)
                                                                                                    return new Tuple<File, string>(file, string.Empty);
    
                                                                                                return null;
                                                                                            })
                                                                                    .Where(t => t != null)
                                                                                    .ToList();

                                                          // Files with recovered changes open with them, once each;
                                                          // the recovery notice shows when the project was not open yet.
                                                          var recoveredDocs = project.GetAllFiles().Where(file => file.IsRecovered).ToList();
                                                          if (recoveredDocs.Count > 0 && !wasOpenAlready)
                                                              NotifyDocumentsRecovered();
                                                          // Recovered files already in the list are skipped by
                                                          // reference comparison, and the rest are appended
                                                          // after the remembered ones. For example, remembered
                                                          // [A, B] and recovered [B, C] give [A, B, C].
                                                          openDocs.AddRange(recoveredDocs.Where(file => !openDocs.Any(t => t.Item1 == file))
                                                                                         .Select(file => new Tuple<File, string>(file, string.Empty)));
    
                                                          callback.OkAfterParallel(project, openDocs,
                                                            (Tuple<File, string> item, AsyncCallback<DataObject> openCallback) => OpenAndActivate(item.Item1, openCallback));
                                                      }
                                                      else
                                                      {
                                                          callback.Ok(project);
                                                      }
                                                  },
                                                  checkIndigoProjectVersion);
                                              }, TaskScheduler.FromCurrentSynchronizationContext());
                        }
                        else
                        {
                            // In case of cancel just trigger the project opened event.
                            // otherwise it happens before the documents open.
                            NotifyProjectOpened(data.DataObject as Project, false);
                            // A canceled load still announces the project, with false, and
                            // completes the callback with a null project rather than an error.
                            callback.Ok(null);
                        }
                    }
                    else
                        callback.Error(result);
                });
            }
        }
    
        /// <summary>
        /// Merges screen-part categories from export info into the project. Only exports whose Id
        /// is not yet in project.Imports count. Their category names are grouped
        /// case-insensitively, so "Buttons" from one file and "buttons" from another form one
        /// category holding both screen parts. Groups matching an existing project category are
        /// merged into it and the rest are appended. The new ids are recorded so the same exports
        /// are not imported again on the next open.
        /// </summary>
        private void ImportCategories(Dictionary<File, Export> importedCategories, Project project)
        {
            // With no collected exports, nothing is changed and nothing is saved.
            if (importedCategories.Count == 0)
                return;
    
            var importedScreenpartCategories = new Dictionary<string, ScreenpartsCategory>(StringComparer.InvariantCultureIgnoreCase);
            var newImports = new HashSet<string>();
            foreach (var item in importedCategories)
            {
                // The check is against the project's existing imports only. Two files sharing an
                // Id both contribute, and the HashSet keeps that Id once.
                if (!project.Imports.Contains(item.Value.Id))
                {
                    newImports.Add(item.Value.Id);
                    foreach (string name in item.Value.ScreenpartCategories)
                    {
                        ScreenpartsCategory category;
                        if (!importedScreenpartCategories.TryGetValue(name, out category))
                        {
                            category = new ScreenpartsCategory { Name = name };
                            importedScreenpartCategories[name] = category;
                        }
    
                        // The screen part's content reference is what a category lists, not the
                        // File itself.
                        category.Screenparts.Add(item.Key.Content);
                    }
                }
            }
    
            // Merge screeparts categories in local categories
            foreach (var category in project.ScreenpartsCategories)
            {
                ScreenpartsCategory sourceCategory;
                if (importedScreenpartCategories.TryGetValue(category.Name, out sourceCategory))
                {
                    category.MergeWith(sourceCategory);
                    // Removing a merged name leaves only unmatched names for the append loop
                    // below.
                    importedScreenpartCategories.Remove(category.Name);
                }
            }
    
            newImports.ForEach(i => project.Imports.Add(i));
    
            // The remaining categories
            foreach (var item in importedScreenpartCategories)
                project.ScreenpartsCategories.Add(item.Value);
    
            // Try to store the categories in the project file
            try
            {
                // New projects are not written here. A save failure is logged and swallowed, so
                // the in-memory merge stays even if the project file was not updated.
                if (!project.IsNew)
                    SaveReference(project.ProjectFile.Content, project);
            }
            catch (Exception e)
            {
                _Log.Error("Couldn't store screenparts categirues imported from files on project file.", e);
            }
        }
    
        /// <summary>
        /// Loads every screen part detached through OkAfterParallel and records the export info of
        /// those that have it, keyed by file. A failed load is reported through that file's
        /// loadCallback. Exceptions thrown while enumerating or starting the loads are logged and
        /// passed to callback.Error.
        /// </summary>
        private void ExatractScreenpartCategoriesFromExportInfoInFiles(Project project, AsyncCallback<Dictionary<File, Export>> callback)
        {
            IEnumerable<File> screenparts;
            try
            {
                screenparts = project.EnumerateFiles(f => f.IsScreenPart);
                var exports = new Dictionary<File, Export>();
                callback.OkAfterParallel(exports, screenparts,
                    (File file, AsyncCallback<object> loadCallback) =>
                    {
                        _repositoryServices.Load(file, RepositoryOptions.Detached, loadResult =>
                        {
                            if (loadResult.Succeeded)
                            {
                                Export export = Export.GetInfo(loadResult.Data.DataObject);
                                if (export != null)
                                    exports[file] = export;
    
                                loadCallback.Ok(null);
                            }
                            else
                                loadCallback.Error(loadResult);
                        });
                    });
            }
            catch (Exception e)
            {
                _Log.Error("Error while trying to read screenpart categories from export info. ", e);
                callback.Error(e);
            }
        }
    
        /// <summary>
        /// Runs action directly unless all of these hold: the check is enabled, it was requested,
        /// and the project has an older major version. With _DisableVersionCompatibilityCheck
        /// initialized to true, action always runs directly. When the check does apply,
        /// _dontAskTheUserToMigrateProjects turns it into an immediate
        /// ProjectVersionMigrationRequired error. Otherwise a dialog lets the user migrate, or
        /// decline and get that error.
        /// </summary>
        private void HandleProjectLoadedIndigoVersionCompatibility(Project project, AsyncCallback<Project> callback, Action action, bool performVersionCheck)
        {
            if (!_DisableVersionCompatibilityCheck && performVersionCheck && DoesProjectBelongToOlderVersion(project))
            {
                if (_dontAskTheUserToMigrateProjects)
                    callback.Error(ServiceError.ProjectVersionMigrationRequired);
                else
                {
                    // On confirmation, the version is updated before action runs, so the project
                    // is announced already carrying the current major version.
                    _shellDialogServices.ShowOpenProjectVersionWarningWindow(() =>
                    {
                        UpdateProjectVersion(project);
                        action();
                    }, () => callback.Error(ServiceError.ProjectVersionMigrationRequired));
                }
            }
            else
            {
                action();
            }
        }
    
        private bool DoesProjectBelongToOlderVersion(Project project)
        {
            // The comparison is between the project's stored version string and the running
            // features' major version.
            var result = Activation.Features.IsOlderMajorVersion(project.IndigoVersion);
            return result;
        }
    
        /// <summary>
        /// Stamps the project with the current major version and saves it. If the save throws, the
        /// old version string is restored in memory and the error is only logged, so the caller
        /// still proceeds with the open.
        /// </summary>
        private void UpdateProjectVersion(Project project)
        {
            string value = project.IndigoVersion;
            project.IndigoVersion = Activation.Features.GetMajorVersion();
            try
            {
                SaveReference(project.ProjectFile.Content, project);
            }
            catch (Exception ex)
            {
                project.IndigoVersion = value;
                _Log.Error("Couldn't write project indigo version", ex);
            }
        }
    
        private void AdjustNewProjectCounter()
        {
            // Only new open projects whose file name starts with "Project" are considered.
            // "Project" and the project extension are stripped, and the remainder must parse as an
            // integer.
            var ndexes = OpenProjects.Where(x => x.IsNew && x.ProjectFile != null && x.ProjectFile.Name.StartsWith("Project"))
                                     .Select(x => x.ProjectFile.Name.Replace("Project", string.Empty).Replace(Project.FileExtension, string.Empty));
            int index = 0;
            foreach (var item in ndexes)
            {
                int curr;
                // Starting from 0 and keeping the maximum means names like "ProjectDraft" or
                // non-positive numbers are ignored. Files Project2 and Project7 give a next number
                // of 8, and no matches give 1.
                if (int.TryParse(item, NumberStyles.Integer, CultureInfo.InvariantCulture, out curr) && curr > index)
                    index = curr;
            }
    
            NextProjectNumber = index + 1;
        }
    
        private void ShowFirstTimeIntroIfNeeded()
        {
            // The intro is requested only until the profile records that it was dismissed.
            if (!UserRoot.Profile.FirstTimeIntroWasDismissed)
            {
                _eventAggregator.GetEvent<FirstTimeIntroEvent>()
                                .Publish(new FirstTimeIntroEventArgs { Required = true });
            }
        }
    
        /// <summary>
        /// Reopens the projects the profile marks as opened and remembers which project and
        /// document were selected. Each project is opened on its own, so an exception from one is
        /// logged and the rest are still tried. It then schedules the selection on the UI thread
        /// and returns how many opened-project entries were found.
        /// </summary>
        private int RecoverExistingProjects()
        {
            var openProjectsPreferences = UserRoot.Profile
                                                    .ProjectPreferences
                                                    .Reverse()
                                                    .Where(x => x.Project.IsOpened)
                                                    .ToList();
    
            File projectFileToSelect = null;
            DocRef documentToSelect = null;
            openProjectsPreferences.ForEach(pref =>
            {
                var projectFile = _repositoryServices.BuildFile(pref.Project.Reference);
    
                // Preferences are processed in reverse order. If several are marked selected, the
                // one earliest in the profile's own list is processed last and wins.
                if (pref.Project.IsSelected)
                {
                    projectFileToSelect = projectFile;
                    var ruu = pref.RecentlyUsedItems.FirstOrDefault(x => x.IsSelected);
                    if (ruu != null)
                        documentToSelect = ruu.Reference;
                }
    
                if (projectFile != null)
                {
                    try
                    {
                        // The open result is ignored here; only exceptions thrown synchronously by
                        // the call reach the catch.
                        OpenProjectIfNotFromOldVersion(projectFile, result => { }, isLoose: pref.Project.IsLoose);
                    }
                    catch (Exception e)
                    {
                        _Log.Error(e, "Project {0} could not be restored while restoring the environment", projectFile.FullName);
                    }
                }
            });
    
            try
            {
                // Selection falls back in order: the selected document, then the selected project,
                // then the project at the end of the filtered list.
                Action openSilverlight = delegate ()
                                            {
                                                if (documentToSelect != null)
                                                {
                                                    var activeDoc = _repositoryServices.BuildFile(documentToSelect);
                                                    OpenAndActivate(activeDoc, r => { });
                                                }
                                                else if (projectFileToSelect != null)
                                                {
                                                    OpenProject(projectFileToSelect, result => { }, false);
                                                }
                                                else if (openProjectsPreferences.Any())
                                                {
                                                    // Because the list was reversed, Last() is the first
                                                    // opened project in the profile's own order.
                                                    var lastProjFile = _repositoryServices.BuildFile(openProjectsPreferences.Last().Project.Reference);
                                                    OpenProject(lastProjFile, result => { }, false);
                                                }
    
                                                // Setting this back to false makes later version
                                                // checks show the migration dialog instead of
                                                // failing straight away.
                                                _dontAskTheUserToMigrateProjects = false;
                                            };
    
                UIElementExtensions.RunOnUi(openSilverlight, true);
            }
            catch (Exception e)
            {
                _Log.Error(e, "Could not set default selection while restoring the environment");
            }
    
            // The count includes entries whose file could not be built or whose open failed, since
            // it is taken from the preferences list.
            return openProjectsPreferences.Count;
        }
    
        private int RecoverNewProjects()
        {
            // New projects come from the auto-recover service; each is opened as a tracked,
            // non-loose project.
            var newProjectsToRecover = _repositoryServices.AutoRecoverServices.RecoverNewProjects();
            foreach (var projectFile in newProjectsToRecover)
            {
                // The local copy gives each callback its own variable to capture.
                var file = projectFile;

                OpenProject(file, openProjectResult =>
                {
                    if (openProjectResult.Succeeded)
                    {
                        var project = openProjectResult.Data;

                        // open all project docs
                        foreach (var doc in project.GetAllFiles())
                        {
                            var localDoc = doc;
                            // NotifyDocumentsRecovered runs on each document's completion whatever
                            // the result, so it may fire once per document.
                            UIElementExtensions.RunOnUi(() => OpenAndActivate(localDoc, x => NotifyDocumentsRecovered()), false);
                        }
                    }
                }, isLoose: false);
            }

            // The return value is the number of project files the recover service handed back, not
            // the number that opened successfully.
            return newProjectsToRecover.Count();
        }
    
        #endregion
    }
    
    #region Environment Operations
    
    partial class EnvironmentServices
    {
        /// <summary>
        /// Always ends the home operation first. A faulted or canceled refresh task stops there,
        /// with no refresh-ended notification.
        /// </summary>
        private void OnRefreshFinished(Task<RefreshResult> res)
        {
            NotifyHomeOperationEnded();
    
            if (!res.IsFaulted && !res.IsCanceled)
            {
                // A result that did not succeed still sends the ended notification before the
                // conflicts are handled and the dialog is shown.
                if (!res.Result.Succeeded)
                {
                    NotifyRefreshRepositoryEnded(res.Result);
    
                    foreach (var conflictedDoc in res.Result.ConflictedDocuments)
                    {
                        // Only deleted conflicts flag their open item at this point; other
                        // conflicted documents are left untouched until the dialog reply.
                        if(conflictedDoc.IsDeleted)
                        {
                            // Open items are matched to conflicts by comparing their content
                            // reference with the conflict's DocRef.
                            var openItem = _workspace.OpenItems.FirstOrDefault(x => x.ContentReference == conflictedDoc.DocRef);
    
                            if (openItem != null)
                            {
                                openItem.IsModifiedWithNonUndoableOperation = true;
                            }
                        }
                    }
    
                    _shellDialogServices.ShowRefreshConflicts(
                        res.Result,
                        dialogResult =>
                        {
                            // Any reply other than discard-and-refresh leaves the open documents
                            // and the repository state as they are.
                            if (dialogResult.IsDiscardAndRefresh)
                            {
                                UIElementExtensions.RunOnUi(() =>
                                {
                                    // Every conflicted document that is open gets closed, not just
                                    // the deleted ones, and then the active project is refreshed.
                                    foreach (var conflictedDoc in res.Result.ConflictedDocuments)
                                    {
                                        var openItem = _workspace.OpenItems.FirstOrDefault(x => x.ContentReference == conflictedDoc.DocRef);
    
                                        if (openItem != null)
                                        {
                                            this.CloseConfirmed(openItem, true);
                                        }
                                    }
                                }, false);
    
                                this.RefreshActiveProject();
                            }
                        });
                }
                else
                {
                    NotifyRefreshRepositoryEnded(res.Result);
                }
            }
        }
    }
    
    #endregion
    
    partial class EnvironmentServices
    {
        /// <summary>
        /// Being static readonly and true, this makes HandleProjectLoadedIndigoVersionCompatibility
        /// skip the version check for every project.
        /// </summary>
        static readonly bool _DisableVersionCompatibilityCheck = true;
        /// <summary>
        /// One logger for the whole class, used by every partial declaration.
        /// </summary>
        static readonly ILog _Log = LogFactory.GetLogger(typeof(EnvironmentServices));
    }
}
