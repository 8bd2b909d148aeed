/*
 * Keeps the recently-used history as the ProjectPreferences list, where each entry pairs one
 * project reference with its own list of recently used documents, newest at index 0. The update
 * methods remove any matching entry, trim the list to its limit, then insert a fresh entry at the
 * top, carrying over dates and document lists from the removed entry. IsOpened marks what was
 * open, for the restore flags, and IsSelected marks the current choice. While the document-list
 * updates run, _isModifyingRecentlyItem makes RemoveProjectReference and RemoveDocumentReference
 * return without acting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Model
{
    public partial class Profile
    {
        /// <summary>
        /// Trimming starts once the count reaches the limit and leaves room for one insert. For
        /// example, 15 projects with none opened are trimmed to 14, and the insert brings the count
        /// back to 15. Opened entries are never trimmed, so a list of all-opened entries can exceed
        /// the limit.
        /// </summary>
        public const int MaxRecentlyUsedProjectEntries = 15;
        public const int MaxRecentlyUsedDocumentsEntries = 25;

        /// <summary>
        /// True while the document-list update methods run; AdjustRecentlyItemsLimit also sets it
        /// and clears it on exit.
        /// </summary>
        private bool _isModifyingRecentlyItem;

        /// <summary>
        /// Returns the first entry whose project reference equals the project's Reference, or null
        /// if none matches.
        /// </summary>
        public ProjectPreferences GetPreferences(Project project)
        {
            var preferenceFound = this.ProjectPreferences.FirstOrDefault(p=>p.Project.Reference == project.Reference);

            return preferenceFound;
        }

        /// <summary>
        /// Moves or adds the project to the top of the list, keeping the recently used documents of
        /// any earlier entry for that project.
        /// </summary>
        public void UpdateRecentlyUsedInfo(Project project, DateTime? lastOpened)
        {
            if (project == null)
                return;

            var projectPreference = this.GetPreferences(project);
            // With no earlier entry this collection stays empty, so the copy loop below adds
            // nothing.
            DataCollection<RecentlyUsedReference> usedItems = new DataCollection<RecentlyUsedReference>();
            if (projectPreference != null)
            {
                usedItems = projectPreference.RecentlyUsedItems;
                this.ProjectPreferences.Remove(projectPreference);
            }

            // Runs after the old entry is removed and before the new one is inserted, so the
            // project being updated is never trimmed away.
            this.AdjustRecentlyProjectLimits();

            // Ensure we preserve this value for already opened projects
            if (projectPreference != null && projectPreference.Project.IsOpened)
                lastOpened = projectPreference.Project.LastOpened;

            // Add to the top of the list
            var prefs = new ProjectPreferences
            {
                Project = new RecentlyUsedReference
                {
                    Reference = project.Reference,
                    LastOpened = lastOpened.HasValue ? lastOpened.Value : project.ProjectFile.Created,
                    IsOpened = true,
                    IsLoose = project.IsForLooseFiles,
                }
            };

            // The documents are added one by one into the new entry's own RecentlyUsedItems
            // collection.
            foreach (var item in usedItems)
            {
                prefs.RecentlyUsedItems.Add(item);
            }

            // Index 0 is the most recent position, which the trimming loops rely on when they drop
            // entries from the end.
            this.ProjectPreferences.Insert(0, prefs);
        }

        /// <summary>
        /// Moves or adds a document to the top of its project's document list, creating the project
        /// entry first if needed. New, unsaved files are ignored.
        /// </summary>
        public void UpdateRecentlyUsedInfo(Project project, Files.File item, DateTime? lastOpened)
        {
            if (project == null)
                return;

            if (item.IsNew)
                return;

            this._isModifyingRecentlyItem = true;
            try
            {
                var preferences = this.GetPreferences(project);
                // Creates the project entry through the overload above, then looks it up again so
                // preferences is not null.
                if (preferences == null)
                    this.UpdateRecentlyUsedInfo(project, lastOpened);

                preferences = this.GetPreferences(project);
                DataCollection<RecentlyUsedReference> usedItems = preferences.RecentlyUsedItems;
                // Matches by content reference or by full name, so an earlier entry recorded under
                // either one is replaced rather than duplicated.
                var itemsToRemove = usedItems.Where(x => x.Reference == item.Content || x.Reference.FullName == item.FullName).ToList();
                DateTime? oldFileLastOpenedDate = null;
                // If a removed match was opened, its LastOpened date is kept. When several are
                // opened, the last one in list order wins.
                foreach (var removeItem in itemsToRemove)
                {
                    if (removeItem.IsOpened)
                        oldFileLastOpenedDate = removeItem.LastOpened;
                    preferences.RecentlyUsedItems.Remove(removeItem);
                }

                this.AdjustRecentlyItemsLimit(preferences);
                if (oldFileLastOpenedDate.HasValue)
                    lastOpened = oldFileLastOpenedDate;
                // Add to the top of the list
                preferences.RecentlyUsedItems.Insert(0, new RecentlyUsedReference
                {
                    Reference = item.Content,
                    LastOpened = lastOpened == null ? item.Created : lastOpened.Value,
                    IsOpened = true,
                    IsLoose = project.IsForLooseFiles
                });
            }
            catch
            {
            }
            // Any exception inside the try is swallowed by the empty catch, so this reset is
            // always reached.
            this._isModifyingRecentlyItem = false;
        }

        /// <summary>
        /// Replaces the old file's document entry with one for the new file at the top, keeping the
        /// old LastOpened date.
        /// </summary>
        public void RenameRecentlyUsedItem(Project project, Files.File oldItem, Files.File newItem)
        {
            if (project == null)
                return;

            if (newItem.IsNew)
                return;

            this._isModifyingRecentlyItem = true;
            try
            {
                var preferences = this.GetPreferences(project);
                if (preferences != null)
                {
                    // If nothing matches, existingItem is null. The exception this raises when
                    // LastOpened is read, at the latest, is swallowed, so nothing is inserted.
                    var existingItem = preferences.RecentlyUsedItems.FirstOrDefault(x => x.Reference == oldItem.Content);
                    preferences.RecentlyUsedItems.Remove(existingItem);
                    preferences.RecentlyUsedItems.Insert(0, new RecentlyUsedReference
                    {
                        Reference = newItem.Content,
                        LastOpened = existingItem.LastOpened,
                        IsOpened = true,
                        IsLoose = project.IsForLooseFiles
                    });
                }
            }
            catch
            {
            }

            this._isModifyingRecentlyItem = false;
        }

        /// <summary>
        /// Marks the project as selected, and marks each of its documents selected only when it
        /// matches the item by content or full name.
        /// </summary>
        public void UpdateSelectedDocument(Project project, Files.File item)
        {
            if (project == null || item == null)
                return;

            var preferences = this.GetPreferences(project);
            if (preferences != null)
            {
                preferences.Project.IsSelected = true;
                foreach (var recUsed in preferences.RecentlyUsedItems)
                    recUsed.IsSelected = recUsed.Reference == item.Content || recUsed.Reference.FullName == item.FullName;
            }
        }

        /// <summary>
        /// Clears selection only for entries that match by content reference; entries that match
        /// only by full name stay selected.
        /// </summary>
        public void RemoveSelectedDocument(Project project, Files.File item)
        {
            if (project == null || item == null)
                return;

            var preferences = this.GetPreferences(project);
            if (preferences != null)
            {
                foreach (var recUsed in preferences.RecentlyUsedItems)
                {
                    if (recUsed.Reference == item.Content)
                        recUsed.IsSelected = false;
                }
            }
        }

        /// <summary>
        /// Leaves exactly the entries whose reference equals the file's content selected and clears
        /// all others.
        /// </summary>
        public void UpdateSelectedProject(Files.File projectFile)
        {
            foreach (var item in this.ProjectPreferences)
            {
                item.Project.IsSelected = item.Project.Reference == projectFile.Content;
            }
        }

        public void RemoveSelectedProject(Files.File projectFile)
        {
            foreach (var item in this.ProjectPreferences)
            {
                if (item.Project.Reference == projectFile.Content)
                    item.Project.IsSelected = false;
            }
        }

        /// <summary>
        /// Rebuilds the entry under the new reference with the same date, open flag and documents.
        /// Add places it at the end of the list, not the top.
        /// </summary>
        public void RenameRecentlyUsedProject(DocRef oldReference, Project newProject)
        {
            if (newProject == null)
                return;

            if (newProject.IsNew)
                return;

            var oldItem = this.ProjectPreferences.FirstOrDefault(p => p.Project.Reference == oldReference);
            if (oldItem != null)
            {
                this.ProjectPreferences.Remove(oldItem);
                var prefs = new ProjectPreferences
                {
                    Project = new RecentlyUsedReference
                    {
                        Reference = newProject.Reference,
                        LastOpened = oldItem.Project.LastOpened,
                        IsOpened = oldItem.Project.IsOpened,
                        IsLoose = newProject.IsForLooseFiles
                    }
                };

                foreach (var item in oldItem.RecentlyUsedItems)
                {
                    prefs.RecentlyUsedItems.Add(item);
                }

                this.ProjectPreferences.Add(prefs);
            }
        }

        /// <summary>
        /// Clears the project's IsOpened flag. The entry itself stays in the history.
        /// </summary>
        public void ClearRestoreFlag(Project project)
        {
            if (project == null)
                return;

            var projectPreference = this.GetPreferences(project);
            if (projectPreference != null)
            {
                projectPreference.Project.IsOpened = false;
            }
        }

        /// <summary>
        /// Clears IsOpened on the first document entry that matches by content or full name.
        /// </summary>
        public void ClearRestoreFlag(Project project, Files.File item)
        {
            if (project == null)
                return;

            var projectPreference = this.GetPreferences(project);
            if (projectPreference != null)
            {
                var recItem = projectPreference.RecentlyUsedItems.FirstOrDefault(x => x.Reference == item.Content || x.Reference.FullName == item.FullName);
                if (recItem != null)
                    recItem.IsOpened = false;
            }
        }

        /// <summary>
        /// For each non-loose project, sets the RootPath of every document reference to the
        /// absolute path derived from the project reference's FullName.
        /// </summary>
        public void EnsureRootPathReferences()
        {
            // Update the path only for not "loose" projects
            foreach (var pref in this.ProjectPreferences)
            {
                if (!pref.Project.IsLoose)
                {
                    var rootPath = pref.Project.Reference.FullName.GetAbsolutePath();
                    foreach (var item in pref.RecentlyUsedItems)
                    {
                        item.Reference.RootPath = rootPath;
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing while a document-list update is in progress.
        /// </summary>
        public void RemoveProjectReference(DocRef projectPreference)
        {
            if (this._isModifyingRecentlyItem)
                return;

            // Remove the reference
            var projectItem = this.ProjectPreferences.FirstOrDefault(x => x.Project.Reference == projectPreference);
            if (projectItem != null)
                this.ProjectPreferences.Remove(projectItem);
        }

        /// <summary>
        /// Removes only the first document entry that equals the reference, and only while no
        /// update is in progress.
        /// </summary>
        public void RemoveDocumentReference(DocRef projectPreference, DocRef reference)
        {
            if (this._isModifyingRecentlyItem)
                return;

            // Remove the reference
            var projectItem = this.ProjectPreferences.FirstOrDefault(x => x.Project.Reference == projectPreference);
            if (projectItem != null)
            {
                // Remove from the recently used list
                var docRef = projectItem.RecentlyUsedItems.FirstOrDefault(x => x.Reference == reference);
                if (docRef != null)
                    projectItem.RecentlyUsedItems.Remove(docRef);
            }
        }

        /// <summary>
        /// Also resets IsEnvironmentUnstable, so after this call neither projects, documents nor
        /// the environment flag are marked open or unstable.
        /// </summary>
        public void MarkAllRecentlyAsClosed()
        {
            foreach (var item in this.ProjectPreferences)
            {
                // Project
                item.Project.IsOpened = false;

                //Items
                foreach (var subItem in item.RecentlyUsedItems)
                    subItem.IsOpened = false;
            }

            this.IsEnvironmentUnstable = false;
        }

        private void AdjustRecentlyProjectLimits()
        {
            if (this.ProjectPreferences.Count >= MaxRecentlyUsedProjectEntries)
            {
                // Walks a reversed snapshot of the list so removals don't disturb the enumeration
                // and the oldest entries go first. The count is rechecked on each step so trimming
                // stops at the limit minus one.
                ProjectPreferences[] projects = this.ProjectPreferences.Reverse().ToArray();
                foreach (var item in projects)
                {
                    if (!item.Project.IsOpened && this.ProjectPreferences.Count >= MaxRecentlyUsedProjectEntries)
                        this.ProjectPreferences.Remove(item);
                }
            }
        }

        private void AdjustRecentlyItemsLimit(ProjectPreferences projectPreferences)
        {
            // Sets the flag itself and clears it on exit, in the same way as the document-list
            // update methods.
            this._isModifyingRecentlyItem = true;
            try
            {
                if (projectPreferences.RecentlyUsedItems.Count >= MaxRecentlyUsedDocumentsEntries)
                {
                    // Same reversed-snapshot trimming as the project list, applied to one
                    // project's documents with the limit of 25.
                    RecentlyUsedReference[] items = projectPreferences.RecentlyUsedItems.Reverse().ToArray();
                    foreach (var item in items)
                    {
                        if (!item.IsOpened && projectPreferences.RecentlyUsedItems.Count >= MaxRecentlyUsedDocumentsEntries)
                            projectPreferences.RecentlyUsedItems.Remove(item);
                    }
                }
            }
            catch
            {
            }
            // The empty catch lets the reset run even when trimming fails.
            this._isModifyingRecentlyItem = false;
        }
    }
}
