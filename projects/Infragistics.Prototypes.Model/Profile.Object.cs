/*
 * Keeps a user profile's persisted settings and an ordered list of recently used projects, each
 * with its own ordered list of recently used documents. The recently-used methods put the newest
 * entry at index 0. Before inserting, they trim the oldest unopened entries once a list holds 15
 * projects or 25 documents, and they track IsOpened and IsSelected on each entry. A private flag
 * is raised while document entries are rearranged, and RemoveProjectReference and
 * RemoveDocumentReference ignore any call made meanwhile. The rest registers the 40 data
 * properties through LoadTypeMembers, writes them in that order, maps property descriptors to
 * properties in GetValue and SetValue, and sets defaults at construction.
 */
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Primitives;
using System;
using System.Linq;
namespace Infragistics.Prototypes.Model
{
    public partial class Profile : DataObject
    {
        /// <summary>
        /// Cap used by AdjustRecentlyProjectLimits. Once ProjectPreferences holds 15 or more
        /// entries, unopened ones are dropped from the end until 14 remain, if enough unopened
        /// entries exist. This leaves room for the entry about to be inserted at the front.
        /// </summary>
        public const int MaxRecentlyUsedProjectEntries = 15;
        /// <summary>
        /// The matching cap for each project's RecentlyUsedItems, applied by
        /// AdjustRecentlyItemsLimit. With 25 or more items, unopened ones are dropped from the end
        /// until 24 remain; that method never drops an opened item.
        /// </summary>
        public const int MaxRecentlyUsedDocumentsEntries = 25;
        /// <summary>
        /// Raised by the document overload of UpdateRecentlyUsedInfo, by RenameRecentlyUsedItem and
        /// by AdjustRecentlyItemsLimit, and lowered as each finishes. While it is true,
        /// RemoveProjectReference and RemoveDocumentReference return without changing anything.
        /// WriteValues does not write this field.
        /// </summary>
        private bool _isModifyingRecentlyItem = false;
        /// <summary>
        /// Type descriptor shared by every Profile. CreateInstance builds a profile through the
        /// public constructor, so Initialize's defaults apply, and LoadMembers points at
        /// LoadTypeMembers, which lists the 40 data properties. GetDataType returns this same
        /// instance, and each DataProperty in the other part of this class is created against it.
        /// </summary>
        public static readonly DataType DataTypeInstance = new DataType(/* Namespace = */ "Infragistics.Prototypes.Model", /* Name = */ "Profile", /* Kind = */ DataTypeKind.Class, /* ClrType = */ typeof(Profile), /* BaseDataType = */ typeof(DataObject), /* FullMemberSetBaseType = */ null, /* CreateInstance = */ t => new Profile(), /* LoadMembers = */ LoadTypeMembers, /* CodeDomSerializer = */ null);
        /// <summary>
        /// Returns the ProjectPreferences entry whose Project.Reference equals the project's
        /// Reference, or null when the profile has no entry for it; if there are duplicates, the
        /// one at the lowest index wins. Every method here that takes a Project checks it for null
        /// before calling this.
        /// </summary>
        public ProjectPreferences GetPreferences(Infragistics.Prototypes.Model.Project project)
        {
            Infragistics.Prototypes.Model.ProjectPreferences preferences = this.ProjectPreferences.FirstOrDefault(p => p.Project.Reference == project.Reference);
            return preferences;
        }
        /// <summary>
        /// Moves the project's entry to the front of ProjectPreferences, creating it if absent,
        /// while keeping its document list. The entry is rebuilt as a new ProjectPreferences rather
        /// than moved, and it is marked IsOpened. Its LastOpened is chosen in three steps: the
        /// previous entry's time if that entry was still opened, else the lastOpened argument, else
        /// the project file's Created time.
        /// </summary>
        public void UpdateRecentlyUsedInfo(Infragistics.Prototypes.Model.Project project, System.Nullable<System.DateTime> lastOpened)
        {
            if (project == null)
            {
                return;
            }
            Infragistics.Prototypes.Model.ProjectPreferences preferences = this.GetPreferences(project);
            // Starts empty so that a project seen for the first time gets no documents. When an
            // old entry exists, this is replaced by that entry's document collection, whose items
            // are copied into the new entry below.
            Infragistics.Models.Data.DataCollection<Infragistics.Prototypes.Model.RecentlyUsedReference> list = new Infragistics.Models.Data.DataCollection<Infragistics.Prototypes.Model.RecentlyUsedReference>();
            if (preferences != null)
            {
                list = preferences.RecentlyUsedItems;
                // The old entry is taken out before trimming, so it is not counted against the cap
                // and cannot be removed by the trim; the rebuilt entry is added back at the end of
                // the method.
                this.ProjectPreferences.Remove(preferences);
            }
            // Example: with 15 entries and this project absent, the trim drops the unopened entry
            // nearest the end to reach 14, and the insert below brings the count back to 15. With
            // this project among the 15, the removal above already gives 14 and the trim does
            // nothing. If every remaining entry is opened, nothing is dropped and the list can
            // grow past 15.
            this.AdjustRecentlyProjectLimits();
            // Reads the flags of the removed entry, which is still reachable through the local
            // variable. An entry still marked opened keeps its earlier LastOpened instead of
            // taking the caller's value.
            if ((preferences != null) && preferences.Project.IsOpened)
            {
                lastOpened = new System.Nullable<System.DateTime>(preferences.Project.LastOpened);
            }
            // IsSelected is not set on the new reference, so a selection flag on the old Project
            // entry is not carried over. IsLoose mirrors the project's IsForLooseFiles, which
            // EnsureRootPathReferences later uses to skip loose projects.
            Infragistics.Prototypes.Model.ProjectPreferences reference = new Infragistics.Prototypes.Model.ProjectPreferences { Project = new Infragistics.Prototypes.Model.RecentlyUsedReference { Reference = project.Reference, LastOpened = lastOpened.HasValue ? lastOpened.Value : project.ProjectFile.Created, IsOpened = true, IsLoose = project.IsForLooseFiles } };
            // Copies the old document entries one by one, in order, into the new entry's own
            // RecentlyUsedItems, so the document history survives the rebuild.
            foreach (Infragistics.Prototypes.Model.RecentlyUsedReference recentlyUsedItem in list)
            {
                reference.RecentlyUsedItems.Add(recentlyUsedItem);
            }
            // Index 0 marks the most recently used project, and the trim in
            // AdjustRecentlyProjectLimits works from the other end.
            this.ProjectPreferences.Insert(0, reference);
        }
        /// <summary>
        /// Records that a document of the project was used. It ensures the project has an entry,
        /// removes every existing entry for the document, trims the list, and inserts a fresh entry
        /// at the front marked IsOpened and carrying the given IsSelected. An existing entry counts
        /// as the same document when its Reference equals the file's Content or its
        /// Reference.FullName equals the file's FullName.
        /// </summary>
        public void UpdateRecentlyUsedInfo(Infragistics.Prototypes.Model.Project project, Infragistics.Prototypes.Model.Files.File item, System.Nullable<System.DateTime> lastOpened, bool isSelected)
        {
            if (project == null)
            {
                return;
            }
            // item is read before the try block, so a null item raises an exception to the caller
            // instead of being swallowed. Files whose IsNew is true are not recorded.
            if (item.IsNew)
            {
                return;
            }
            // Raised before any change, so RemoveProjectReference and RemoveDocumentReference
            // ignore calls made while entries are being removed and reinserted.
            this._isModifyingRecentlyItem = true;
            // The empty catch swallows any exception raised inside this block. The method then
            // returns normally even if the update stopped part way, and the flag is still lowered
            // afterwards.
            try
            {
                Infragistics.Prototypes.Model.ProjectPreferences preferences = this.GetPreferences(project);
                // When the project has no entry, the project overload creates one at the front of
                // ProjectPreferences with the same lastOpened argument. A project that already has
                // an entry keeps its position.
                if (preferences == null)
                {
                    this.UpdateRecentlyUsedInfo(project, lastOpened);
                }
                // Looked up again because the call above may have just created the entry.
                preferences = this.GetPreferences(project);
                // ToList takes a snapshot, so the loop below can remove matches from
                // RecentlyUsedItems without disturbing the sequence it walks.
                System.Collections.Generic.IEnumerable<Infragistics.Prototypes.Model.RecentlyUsedReference> recentItems = preferences.RecentlyUsedItems.Where(x => (x.Reference == item.Content) || (x.Reference.FullName == item.FullName)).ToList();
                System.Nullable<System.DateTime> lastOpenedAsReference = default(System.Nullable<System.DateTime>);
                // When several matches are opened, the last one in list order supplies the
                // LastOpened value carried forward. Unopened matches are only removed.
                foreach (Infragistics.Prototypes.Model.RecentlyUsedReference recentItem in recentItems)
                {
                    if (recentItem.IsOpened)
                    {
                        lastOpenedAsReference = recentItem.LastOpened;
                    }
                    preferences.RecentlyUsedItems.Remove(recentItem);
                }
                // Trims after the removals, so the document being re-added does not count against
                // the 25-item cap. Example: with 25 items, the last one unopened and this document
                // absent, the trim drops that last item to reach 24, and the insert below restores
                // 25.
                this.AdjustRecentlyItemsLimit(preferences);
                // A time taken from an opened previous entry wins over the caller's lastOpened,
                // the same rule the project overload applies.
                if (lastOpenedAsReference.HasValue)
                {
                    lastOpened = lastOpenedAsReference;
                }
                // When no time was carried forward and the caller passed null, the file's Created
                // time is used. IsLoose again copies the project's IsForLooseFiles.
                preferences.RecentlyUsedItems.Insert(0, new Infragistics.Prototypes.Model.RecentlyUsedReference { Reference = item.Content, LastOpened = lastOpened.HasValue ? lastOpened.Value : item.Created, IsOpened = true, IsLoose = project.IsForLooseFiles, IsSelected = isSelected });
            }
            catch
            {
            }
            // Runs whether or not the block above threw, because the catch swallows every
            // exception.
            this._isModifyingRecentlyItem = false;
        }
        /// <summary>
        /// Replaces the document entry for oldItem's Content with one for newItem's Content at the
        /// front of the list, keeping the old LastOpened and marking it opened. Only the Reference
        /// comparison is used here, not the FullName match. If no entry matches, the code below
        /// fails on the null result and the empty catch swallows the exception, so nothing is
        /// inserted. IsSelected is not copied from the old entry.
        /// </summary>
        public void RenameRecentlyUsedItem(Infragistics.Prototypes.Model.Project project, Infragistics.Prototypes.Model.Files.File oldItem, Infragistics.Prototypes.Model.Files.File newItem)
        {
            if (project == null)
            {
                return;
            }
            // newItem is read before the try block, so a null newItem throws to the caller; a file
            // whose IsNew is true is not recorded.
            if (newItem.IsNew)
            {
                return;
            }
            // Covers the remove-then-insert pair, so RemoveProjectReference and
            // RemoveDocumentReference ignore calls made in between.
            this._isModifyingRecentlyItem = true;
            try
            {
                Infragistics.Prototypes.Model.ProjectPreferences preferences = this.GetPreferences(project);
                if (preferences != null)
                {
                    Infragistics.Prototypes.Model.RecentlyUsedReference recentlyUsedItem = preferences.RecentlyUsedItems.FirstOrDefault(x => (x.Reference == oldItem.Content));
                    // One entry is removed and one is inserted, so the count is unchanged and no
                    // trim is needed here.
                    preferences.RecentlyUsedItems.Remove(recentlyUsedItem);
                    preferences.RecentlyUsedItems.Insert(0, new Infragistics.Prototypes.Model.RecentlyUsedReference { Reference = newItem.Content, LastOpened = recentlyUsedItem.LastOpened, IsOpened = true, IsLoose = project.IsForLooseFiles });
                }
            }
            catch
            {
            }
            this._isModifyingRecentlyItem = false;
        }
        /// <summary>
        /// Marks the project entry as selected and sets IsSelected on each of its documents to
        /// whether it matches the file, by Reference or FullName as in the document overload of
        /// UpdateRecentlyUsedInfo. Other projects' entries, including their Project.IsSelected, are
        /// left as they are. Nothing happens when the project has no entry.
        /// </summary>
        public void UpdateSelectedDocument(Infragistics.Prototypes.Model.Project project, Infragistics.Prototypes.Model.Files.File item)
        {
            if ((project == null) || (item == null))
            {
                return;
            }
            Infragistics.Prototypes.Model.ProjectPreferences preferences = this.GetPreferences(project);
            if (preferences != null)
            {
                preferences.Project.IsSelected = true;
                foreach (Infragistics.Prototypes.Model.RecentlyUsedReference recentlyUsedItem in preferences.RecentlyUsedItems)
                {
                    // Assigns true or false to every item, so an earlier selection in the same
                    // project is cleared. Example: for items A, B and C with A selected and a file
                    // matching B, the result is A false, B true, C false.
                    recentlyUsedItem.IsSelected = (recentlyUsedItem.Reference == item.Content) || (recentlyUsedItem.Reference.FullName == item.FullName);
                }
            }
        }
        /// <summary>
        /// Clears IsSelected only on entries whose Reference equals the file's Content. Unlike
        /// UpdateSelectedDocument, it does not also match on FullName, and it leaves the project's
        /// own IsSelected and all non-matching items unchanged.
        /// </summary>
        public void RemoveSelectedDocument(Infragistics.Prototypes.Model.Project project, Infragistics.Prototypes.Model.Files.File item)
        {
            if ((project == null) || (item == null))
            {
                return;
            }
            Infragistics.Prototypes.Model.ProjectPreferences preferences = this.GetPreferences(project);
            if (preferences != null)
            {
                foreach (Infragistics.Prototypes.Model.RecentlyUsedReference recentlyUsedItem in preferences.RecentlyUsedItems)
                {
                    if (recentlyUsedItem.Reference == item.Content)
                    {
                        recentlyUsedItem.IsSelected = false;
                    }
                }
            }
        }
        /// <summary>
        /// Sets every entry's Project.IsSelected from whether its Reference equals the file's
        /// Content, so a selection on any other project is cleared. Document selections inside each
        /// entry are not touched.
        /// </summary>
        public void UpdateSelectedProject(Infragistics.Prototypes.Model.Files.File projectFile)
        {
            foreach (Infragistics.Prototypes.Model.ProjectPreferences projectPreference in this.ProjectPreferences)
            {
                // Example: with entries for files P1, P2 and P3 and P2 passed in, P1 and P3 end
                // false and P2 ends true, whatever they held before.
                projectPreference.Project.IsSelected = projectPreference.Project.Reference == projectFile.Content;
            }
        }
        /// <summary>
        /// Clears Project.IsSelected only on the matching entries. Unlike UpdateSelectedProject,
        /// the other entries keep their values.
        /// </summary>
        public void RemoveSelectedProject(Infragistics.Prototypes.Model.Files.File projectFile)
        {
            foreach (Infragistics.Prototypes.Model.ProjectPreferences projectPreference in this.ProjectPreferences)
            {
                if (projectPreference.Project.Reference == projectFile.Content)
                {
                    projectPreference.Project.IsSelected = false;
                }
            }
        }
        /// <summary>
        /// Clears Project.IsOpened on every entry for the file, which makes that entry eligible for
        /// removal by AdjustRecentlyProjectLimits. The IsOpened flags of the documents inside it
        /// are left unchanged.
        /// </summary>
        public void RemoveOpenedProject(Infragistics.Prototypes.Model.Files.File projectFile)
        {
            foreach (Infragistics.Prototypes.Model.ProjectPreferences projectPreference in this.ProjectPreferences)
            {
                if (projectPreference.Project.Reference == projectFile.Content)
                {
                    projectPreference.Project.IsOpened = false;
                }
            }
        }
        /// <summary>
        /// Moves a project's entry from an old reference to the new project's reference, keeping
        /// LastOpened, IsOpened and the document list. The rebuilt entry is appended at the end of
        /// ProjectPreferences rather than put back at its old index, so if it is not opened it is
        /// the first candidate for trimming. IsSelected is not copied. Nothing changes when no
        /// entry has oldReference, and null or new projects are ignored.
        /// </summary>
        public void RenameRecentlyUsedProject(Infragistics.Prototypes.Model.DocRef oldReference, Infragistics.Prototypes.Model.Project newProject)
        {
            if (newProject == null)
            {
                return;
            }
            if (newProject.IsNew)
            {
                return;
            }
            // Only the first entry with oldReference is handled; any further duplicates stay as
            // they are.
            Infragistics.Prototypes.Model.ProjectPreferences prefToRemove = this.ProjectPreferences.FirstOrDefault(p => p.Project.Reference == oldReference);
            if (prefToRemove != null)
            {
                this.ProjectPreferences.Remove(prefToRemove);
                // IsLoose comes from the new project, while the time and the opened state come
                // from the removed entry.
                Infragistics.Prototypes.Model.ProjectPreferences newProjectPreferences = new Infragistics.Prototypes.Model.ProjectPreferences { Project = new Infragistics.Prototypes.Model.RecentlyUsedReference { Reference = newProject.Reference, LastOpened = prefToRemove.Project.LastOpened, IsOpened = prefToRemove.Project.IsOpened, IsLoose = newProject.IsForLooseFiles } };
                foreach (Infragistics.Prototypes.Model.RecentlyUsedReference recentlyUsedItem in prefToRemove.RecentlyUsedItems)
                {
                    newProjectPreferences.RecentlyUsedItems.Add(recentlyUsedItem);
                }
                // One entry removed and one added leaves the count unchanged, so no trim runs
                // here.
                this.ProjectPreferences.Add(newProjectPreferences);
            }
        }
        /// <summary>
        /// Clears Project.IsOpened on the project's entry, the same flag MarkAllRecentlyAsClosed
        /// clears for all entries. The entry's documents keep their own flags.
        /// </summary>
        public void ClearRestoreFlag(Infragistics.Prototypes.Model.Project project)
        {
            if (project == null)
            {
                return;
            }
            Infragistics.Prototypes.Model.ProjectPreferences preferences = this.GetPreferences(project);
            if (preferences != null)
            {
                preferences.Project.IsOpened = false;
            }
        }
        /// <summary>
        /// Clears IsOpened on the first document entry that matches the file by Reference or
        /// FullName. The document overload of UpdateRecentlyUsedInfo removes every match, but here
        /// only one entry changes, so a second matching entry keeps its flag.
        /// </summary>
        public void ClearRestoreFlag(Infragistics.Prototypes.Model.Project project, Infragistics.Prototypes.Model.Files.File item)
        {
            if (project == null)
            {
                return;
            }
            Infragistics.Prototypes.Model.ProjectPreferences preferences = this.GetPreferences(project);
            if (preferences != null)
            {
                Infragistics.Prototypes.Model.RecentlyUsedReference preferenceItem = preferences.RecentlyUsedItems.FirstOrDefault(x => (x.Reference == item.Content) || (x.Reference.FullName == item.FullName));
                if (preferenceItem != null)
                {
                    preferenceItem.IsOpened = false;
                }
            }
        }
        /// <summary>
        /// Sets RootPath on every document reference of each non-loose project to the directory
        /// part of the project's own Reference.FullName, as returned by
        /// Infragistics.UX.IO.Path.GetDirectoryName. Entries of loose projects, whose IsLoose came
        /// from IsForLooseFiles, are skipped and keep whatever RootPath they had.
        /// </summary>
        public void EnsureRootPathReferences()
        {
            foreach (Infragistics.Prototypes.Model.ProjectPreferences preferences in this.ProjectPreferences)
            {
                if (!preferences.Project.IsLoose)
                {
                    // Computed once per project and shared by all of its documents.
                    string rootPath = Infragistics.UX.IO.Path.GetDirectoryName(preferences.Project.Reference.FullName);
                    foreach (Infragistics.Prototypes.Model.RecentlyUsedReference recentlyUsedItem in preferences.RecentlyUsedItems)
                    {
                        // Overwrites any RootPath the reference held before.
                        recentlyUsedItem.Reference.RootPath = rootPath;
                    }
                }
            }
        }
        /// <summary>
        /// Removes the first project entry whose Reference equals the given one, together with its
        /// document list. It does nothing when no entry matches, or while _isModifyingRecentlyItem
        /// is raised by one of the document update methods.
        /// </summary>
        public void RemoveProjectReference(Infragistics.Prototypes.Model.DocRef projectPreference)
        {
            if (this._isModifyingRecentlyItem)
            {
                return;
            }
            // Only the first matching entry is removed; a duplicate for the same reference would
            // stay.
            Infragistics.Prototypes.Model.ProjectPreferences preference = this.ProjectPreferences.FirstOrDefault(x => x.Project.Reference == projectPreference);
            if (preference != null)
            {
                this.ProjectPreferences.Remove(preference);
            }
        }
        /// <summary>
        /// Removes the first document entry equal to reference from the first project entry whose
        /// Project.Reference equals projectPreference, which is a DocRef. The call is ignored while
        /// _isModifyingRecentlyItem is raised, and it changes nothing when either lookup finds no
        /// match.
        /// </summary>
        public void RemoveDocumentReference(Infragistics.Prototypes.Model.DocRef projectPreference, Infragistics.Prototypes.Model.DocRef reference)
        {
            if (this._isModifyingRecentlyItem)
            {
                return;
            }
            Infragistics.Prototypes.Model.ProjectPreferences preference = this.ProjectPreferences.FirstOrDefault(x => x.Project.Reference == projectPreference);
            if (preference != null)
            {
                Infragistics.Prototypes.Model.RecentlyUsedReference preferenceItem = preference.RecentlyUsedItems.FirstOrDefault(x => x.Reference == reference);
                if (preferenceItem != null)
                {
                    preference.RecentlyUsedItems.Remove(preferenceItem);
                }
            }
        }
        /// <summary>
        /// Clears IsOpened on every project entry and every document entry, after which both trims
        /// treat all entries as removable. It also resets IsEnvironmentUnstable, a persisted
        /// property that WriteValues writes.
        /// </summary>
        public void MarkAllRecentlyAsClosed()
        {
            foreach (Infragistics.Prototypes.Model.ProjectPreferences preferences in this.ProjectPreferences)
            {
                preferences.Project.IsOpened = false;
                foreach (Infragistics.Prototypes.Model.RecentlyUsedReference recentlyUsedItem in preferences.RecentlyUsedItems)
                {
                    recentlyUsedItem.IsOpened = false;
                }
            }
            this.IsEnvironmentUnstable = false;
        }
        /// <summary>
        /// Makes room for one more project entry. When the count is at least 15, it walks the
        /// entries from the end, the oldest, toward the front, removing unopened ones while 15 or
        /// more remain. Example: 16 entries whose last two are unopened lose both and end at 14; if
        /// all are opened, none are removed and the count stays 16.
        /// </summary>
        private void AdjustRecentlyProjectLimits()
        {
            // With fewer than 15 entries nothing is removed and no snapshot is built.
            if (this.ProjectPreferences.Count >= Infragistics.Prototypes.Model.Profile.MaxRecentlyUsedProjectEntries)
            {
                // The walk is over a reversed array snapshot, so removing from the live collection
                // does not disturb the iteration.
                Infragistics.Prototypes.Model.ProjectPreferences[] entries = System.Linq.Enumerable.Reverse(this.ProjectPreferences).ToArray();
                foreach (Infragistics.Prototypes.Model.ProjectPreferences entry in entries)
                {
                    // The count is checked again for each entry, so removal stops once 14 entries
                    // remain, even if further unopened entries closer to the front follow.
                    if (!entry.Project.IsOpened && (this.ProjectPreferences.Count >= Infragistics.Prototypes.Model.Profile.MaxRecentlyUsedProjectEntries))
                    {
                        this.ProjectPreferences.Remove(entry);
                    }
                }
            }
        }
        /// <summary>
        /// Applies the same trimming as AdjustRecentlyProjectLimits to one project's document list,
        /// with the 25-item cap: unopened items are removed from the end while 25 or more remain.
        /// It raises _isModifyingRecentlyItem itself, lowers it when done and swallows any
        /// exception, so a failed trim leaves the list as far as it got without reporting an error.
        /// </summary>
        private void AdjustRecentlyItemsLimit(Infragistics.Prototypes.Model.ProjectPreferences projectPreferences)
        {
            this._isModifyingRecentlyItem = true;
            try
            {
                if (projectPreferences.RecentlyUsedItems.Count >= Infragistics.Prototypes.Model.Profile.MaxRecentlyUsedDocumentsEntries)
                {
                    // Items are always inserted at index 0, so those nearer the end were used less
                    // recently and are considered first.
                    Infragistics.Prototypes.Model.RecentlyUsedReference[] entries = System.Linq.Enumerable.Reverse(projectPreferences.RecentlyUsedItems).ToArray();
                    foreach (Infragistics.Prototypes.Model.RecentlyUsedReference entry in entries)
                    {
                        if (!entry.IsOpened && (projectPreferences.RecentlyUsedItems.Count >= Infragistics.Prototypes.Model.Profile.MaxRecentlyUsedDocumentsEntries))
                        {
                            projectPreferences.RecentlyUsedItems.Remove(entry);
                        }
                    }
                }
            }
            catch
            {
            }
            this._isModifyingRecentlyItem = false;
        }
        /// <summary>
        /// Runs Initialize so a new profile holds the defaults its DataProperty declarations state.
        /// DataTypeInstance's CreateInstance also goes through this constructor.
        /// </summary>
        public Profile()
        {
            this.Initialize();
        }
        /// <summary>
        /// Called through DataTypeInstance's LoadMembers to list the type's data members. The 40
        /// entries here, the 40 writes in WriteValues and the branches of GetValue and SetValue all
        /// cover the same properties, and WriteValues uses the same order as this list.
        /// </summary>
        private static void LoadTypeMembers(Infragistics.Models.Data.DataType type, Infragistics.Models.Data.DataCollection<Infragistics.Models.Data.DataMember> collection)
        {
            // Matches the 40 properties added below.
            collection.Capacity = 40;
            collection.Add(Infragistics.Prototypes.Model.Profile.ProjectPreferencesProperty);
            collection.Add(Infragistics.Prototypes.Model.Profile.ControlsUsageProperty);
            collection.Add(Infragistics.Prototypes.Model.Profile.IsEnvironmentUnstableProperty);
            collection.Add(Infragistics.Prototypes.Model.Profile.LastScreenBoundsProperty);
            collection.Add(Infragistics.Prototypes.Model.Profile.CollectInfoProperty);
            collection.Add(Infragistics.Prototypes.Model.Profile.CheckForUpdatesOnStartupProperty);
            collection.Add(Infragistics.Prototypes.Model.Profile.IsInitalizedProperty);
            collection.Add(Infragistics.Prototypes.Model.Profile.DisplayPropertyEditorOnRightClickOnlyProperty);
            collection.Add(Infragistics.Prototypes.Model.Profile.DefaultAddInteractionOptionProperty);
            collection.Add(Infragistics.Prototypes.Model.Profile.ViewDesignerToolboxOpenedProperty);
            collection.Add(Infragistics.Prototypes.Model.Profile.FlowDesignerToolboxOpenedProperty);
            collection.Add(Infragistics.Prototypes.Model.Profile.IsFirstTimeIntroShowedProperty);
            collection.Add(Infragistics.Prototypes.Model.Profile.IsStatesExplorerLegendVisibleProperty);
            collection.Add(Infragistics.Prototypes.Model.Profile.SampleProjectsFoldersProperty);
            collection.Add(Infragistics.Prototypes.Model.Profile.StatesFlowPreviewMinimizedProperty);
            collection.Add(Infragistics.Prototypes.Model.Profile.LicenseAgreementVersionAcceptedProperty);
            collection.Add(Infragistics.Prototypes.Model.Profile.FirstTimeIntroWasDismissedProperty);
            collection.Add(Infragistics.Prototypes.Model.Profile.HighlightInteractionsProperty);
            collection.Add(Infragistics.Prototypes.Model.Profile.ShowNotesProperty);
            collection.Add(Infragistics.Prototypes.Model.Profile.ShowThumbnailsOnInteractionExplorerProperty);
            collection.Add(Infragistics.Prototypes.Model.Profile.DisableCloudShareProperty);
            collection.Add(Infragistics.Prototypes.Model.Profile.UseSilverlightPlayerProperty);
            collection.Add(Infragistics.Prototypes.Model.Profile.LocalShareFolderProperty);
            collection.Add(Infragistics.Prototypes.Model.Profile.LocalShareDoNotAskToOverwriteProperty);
            collection.Add(Infragistics.Prototypes.Model.Profile.EnableThumbnailsProperty);
            collection.Add(Infragistics.Prototypes.Model.Profile.EnableServerThumbnailsProperty);
            collection.Add(Infragistics.Prototypes.Model.Profile.EnableThumbnailCacheProperty);
            collection.Add(Infragistics.Prototypes.Model.Profile.ShowContainerEditionTipsProperty);
            collection.Add(Infragistics.Prototypes.Model.Profile.ShowItemTemplateEditionTipsProperty);
            collection.Add(Infragistics.Prototypes.Model.Profile.ShowScreenPartInstanceEditionTipsProperty);
            collection.Add(Infragistics.Prototypes.Model.Profile.ShowCopyPasteCrossScreenTipsProperty);
            collection.Add(Infragistics.Prototypes.Model.Profile.HasCreatedAScreenPartProperty);
            collection.Add(Infragistics.Prototypes.Model.Profile.LogLevelProperty);
            collection.Add(Infragistics.Prototypes.Model.Profile.AutomaticallyApplyMaintenanceUpdatesProperty);
            collection.Add(Infragistics.Prototypes.Model.Profile.ShowRetinaEditionTipsProperty);
            collection.Add(Infragistics.Prototypes.Model.Profile.PromotionsProperty);
            collection.Add(Infragistics.Prototypes.Model.Profile.SortImagesByProperty);
            collection.Add(Infragistics.Prototypes.Model.Profile.ShareServerUrlProperty);
            collection.Add(Infragistics.Prototypes.Model.Profile.ShowWhySignInInfoProperty);
            collection.Add(Infragistics.Prototypes.Model.Profile.ScreenpartLibraryFolderProperty);
        }
        /// <summary>
        /// Returns the shared descriptor rather than building one for each object.
        /// </summary>
        public override Infragistics.Models.Data.DataType GetDataType()
        {
            return Infragistics.Prototypes.Model.Profile.DataTypeInstance;
        }
        /// <summary>
        /// Writes all 40 properties in LoadTypeMembers order, then lets the base class write its
        /// own values. Collections are read through their public getters, which create and keep an
        /// empty collection on first access, so writing a fresh profile leaves empty collections
        /// attached. Scalar values are read straight from the backing fields.
        /// </summary>
        protected override void WriteValues(Infragistics.Models.Data.Serialization.IDataPropertyWriter writer)
        {
            writer.WriteCollection(Infragistics.Prototypes.Model.Profile.ProjectPreferencesProperty, this.ProjectPreferences);
            writer.WriteCollection(Infragistics.Prototypes.Model.Profile.ControlsUsageProperty, this.ControlsUsage);
            writer.WriteBool(Infragistics.Prototypes.Model.Profile.IsEnvironmentUnstableProperty, _isEnvironmentUnstable);
            writer.WriteObject(Infragistics.Prototypes.Model.Profile.LastScreenBoundsProperty, _lastScreenBounds);
            writer.WriteBool(Infragistics.Prototypes.Model.Profile.CollectInfoProperty, _collectInfo);
            writer.WriteBool(Infragistics.Prototypes.Model.Profile.CheckForUpdatesOnStartupProperty, _checkForUpdatesOnStartup);
            writer.WriteBool(Infragistics.Prototypes.Model.Profile.IsInitalizedProperty, _isInitalized);
            writer.WriteBool(Infragistics.Prototypes.Model.Profile.DisplayPropertyEditorOnRightClickOnlyProperty, _displayPropertyEditorOnRightClickOnly);
            // The enum is written together with the Flags value of its
            // AddInteractionOptionDataType descriptor.
            writer.WriteEnum(Infragistics.Prototypes.Model.Profile.DefaultAddInteractionOptionProperty, _defaultAddInteractionOption, Infragistics.Prototypes.Model.AddInteractionOptionDataType.Instance.Flags);
            writer.WriteBool(Infragistics.Prototypes.Model.Profile.ViewDesignerToolboxOpenedProperty, _viewDesignerToolboxOpened);
            writer.WriteBool(Infragistics.Prototypes.Model.Profile.FlowDesignerToolboxOpenedProperty, _flowDesignerToolboxOpened);
            writer.WriteBool(Infragistics.Prototypes.Model.Profile.IsFirstTimeIntroShowedProperty, _isFirstTimeIntroShowed);
            writer.WriteBool(Infragistics.Prototypes.Model.Profile.IsStatesExplorerLegendVisibleProperty, _isStatesExplorerLegendVisible);
            writer.WriteCollection(Infragistics.Prototypes.Model.Profile.SampleProjectsFoldersProperty, this.SampleProjectsFolders);
            writer.WriteBool(Infragistics.Prototypes.Model.Profile.StatesFlowPreviewMinimizedProperty, _statesFlowPreviewMinimized);
            writer.WriteInt(Infragistics.Prototypes.Model.Profile.LicenseAgreementVersionAcceptedProperty, _licenseAgreementVersionAccepted);
            writer.WriteBool(Infragistics.Prototypes.Model.Profile.FirstTimeIntroWasDismissedProperty, _firstTimeIntroWasDismissed);
            writer.WriteBool(Infragistics.Prototypes.Model.Profile.HighlightInteractionsProperty, _highlightInteractions);
            writer.WriteBool(Infragistics.Prototypes.Model.Profile.ShowNotesProperty, _showNotes);
            writer.WriteBool(Infragistics.Prototypes.Model.Profile.ShowThumbnailsOnInteractionExplorerProperty, _showThumbnailsOnInteractionExplorer);
            writer.WriteBool(Infragistics.Prototypes.Model.Profile.DisableCloudShareProperty, _disableCloudShare);
            writer.WriteBool(Infragistics.Prototypes.Model.Profile.UseSilverlightPlayerProperty, _useSilverlightPlayer);
            writer.WriteString(Infragistics.Prototypes.Model.Profile.LocalShareFolderProperty, _localShareFolder);
            writer.WriteBool(Infragistics.Prototypes.Model.Profile.LocalShareDoNotAskToOverwriteProperty, _localShareDoNotAskToOverwrite);
            writer.WriteBool(Infragistics.Prototypes.Model.Profile.EnableThumbnailsProperty, _enableThumbnails);
            writer.WriteBool(Infragistics.Prototypes.Model.Profile.EnableServerThumbnailsProperty, _enableServerThumbnails);
            writer.WriteBool(Infragistics.Prototypes.Model.Profile.EnableThumbnailCacheProperty, _enableThumbnailCache);
            writer.WriteBool(Infragistics.Prototypes.Model.Profile.ShowContainerEditionTipsProperty, _showContainerEditionTips);
            writer.WriteBool(Infragistics.Prototypes.Model.Profile.ShowItemTemplateEditionTipsProperty, _showItemTemplateEditionTips);
            writer.WriteBool(Infragistics.Prototypes.Model.Profile.ShowScreenPartInstanceEditionTipsProperty, _showScreenPartInstanceEditionTips);
            writer.WriteBool(Infragistics.Prototypes.Model.Profile.ShowCopyPasteCrossScreenTipsProperty, _showCopyPasteCrossScreenTips);
            writer.WriteBool(Infragistics.Prototypes.Model.Profile.HasCreatedAScreenPartProperty, _hasCreatedAScreenPart);
            writer.WriteString(Infragistics.Prototypes.Model.Profile.LogLevelProperty, _logLevel);
            writer.WriteBool(Infragistics.Prototypes.Model.Profile.AutomaticallyApplyMaintenanceUpdatesProperty, _automaticallyApplyMaintenanceUpdates);
            writer.WriteBool(Infragistics.Prototypes.Model.Profile.ShowRetinaEditionTipsProperty, _showRetinaEditionTips);
            writer.WriteCollection(Infragistics.Prototypes.Model.Profile.PromotionsProperty, this.Promotions);
            writer.WriteString(Infragistics.Prototypes.Model.Profile.SortImagesByProperty, _sortImagesBy);
            writer.WriteString(Infragistics.Prototypes.Model.Profile.ShareServerUrlProperty, _shareServerUrl);
            writer.WriteBool(Infragistics.Prototypes.Model.Profile.ShowWhySignInInfoProperty, _showWhySignInInfo);
            writer.WriteString(Infragistics.Prototypes.Model.Profile.ScreenpartLibraryFolderProperty, _screenpartLibraryFolder);
            base.WriteValues(writer);
        }
        /// <summary>
        /// Maps a property descriptor to this object's value. The switch on the member name's
        /// length only narrows the candidates, and the == test against each static property
        /// decides. Example: LogLevelProperty, named "LogLevel" with 8 characters, lands in case 8
        /// and returns LogLevel; any other property with an 8-character name fails the test and
        /// falls through to the base call. A renamed property must move to the case for its new
        /// length. createDefaultInstance is used only by the base call.
        /// </summary>
        protected override object GetValue(Infragistics.Models.Data.DataProperty prop, bool createDefaultInstance)
        {
            // Name lengths in use run from 8 to 37; a length with no case goes straight to the
            // base call.
            switch (((Infragistics.Models.Data.DataMember)(prop)).Name.Length)
            {
                case 8:
                    if (prop == Infragistics.Prototypes.Model.Profile.LogLevelProperty)
                    {
                        return this.LogLevel;
                    }
                    break;
                case 9:
                    if (prop == Infragistics.Prototypes.Model.Profile.ShowNotesProperty)
                    {
                        return this.ShowNotes;
                    }
                    break;
                case 10:
                    if (prop == Infragistics.Prototypes.Model.Profile.PromotionsProperty)
                    {
                        // Collection properties return their getter's lazily created collection,
                        // so reading one here never yields null.
                        return this.Promotions;
                    }
                    break;
                case 11:
                    if (prop == Infragistics.Prototypes.Model.Profile.CollectInfoProperty)
                    {
                        return this.CollectInfo;
                    }
                    break;
                case 12:
                    if (prop == Infragistics.Prototypes.Model.Profile.IsInitalizedProperty)
                    {
                        return this.IsInitalized;
                    }
                    if (prop == Infragistics.Prototypes.Model.Profile.SortImagesByProperty)
                    {
                        return this.SortImagesBy;
                    }
                    break;
                case 13:
                    if (prop == Infragistics.Prototypes.Model.Profile.ControlsUsageProperty)
                    {
                        return this.ControlsUsage;
                    }
                    break;
                case 14:
                    if (prop == Infragistics.Prototypes.Model.Profile.ShareServerUrlProperty)
                    {
                        return this.ShareServerUrl;
                    }
                    break;
                case 16:
                    if (prop == Infragistics.Prototypes.Model.Profile.LastScreenBoundsProperty)
                    {
                        return this.LastScreenBounds;
                    }
                    if (prop == Infragistics.Prototypes.Model.Profile.LocalShareFolderProperty)
                    {
                        return this.LocalShareFolder;
                    }
                    if (prop == Infragistics.Prototypes.Model.Profile.EnableThumbnailsProperty)
                    {
                        return this.EnableThumbnails;
                    }
                    break;
                case 17:
                    if (prop == Infragistics.Prototypes.Model.Profile.DisableCloudShareProperty)
                    {
                        return this.DisableCloudShare;
                    }
                    if (prop == Infragistics.Prototypes.Model.Profile.ShowWhySignInInfoProperty)
                    {
                        return this.ShowWhySignInInfo;
                    }
                    break;
                case 18:
                    if (prop == Infragistics.Prototypes.Model.Profile.ProjectPreferencesProperty)
                    {
                        return this.ProjectPreferences;
                    }
                    break;
                case 20:
                    if (prop == Infragistics.Prototypes.Model.Profile.UseSilverlightPlayerProperty)
                    {
                        return this.UseSilverlightPlayer;
                    }
                    if (prop == Infragistics.Prototypes.Model.Profile.EnableThumbnailCacheProperty)
                    {
                        return this.EnableThumbnailCache;
                    }
                    break;
                case 21:
                    // Five properties share the 21-character length, so this case tests them one
                    // after another.
                    if (prop == Infragistics.Prototypes.Model.Profile.IsEnvironmentUnstableProperty)
                    {
                        return this.IsEnvironmentUnstable;
                    }
                    if (prop == Infragistics.Prototypes.Model.Profile.SampleProjectsFoldersProperty)
                    {
                        return this.SampleProjectsFolders;
                    }
                    if (prop == Infragistics.Prototypes.Model.Profile.HighlightInteractionsProperty)
                    {
                        return this.HighlightInteractions;
                    }
                    if (prop == Infragistics.Prototypes.Model.Profile.HasCreatedAScreenPartProperty)
                    {
                        return this.HasCreatedAScreenPart;
                    }
                    if (prop == Infragistics.Prototypes.Model.Profile.ShowRetinaEditionTipsProperty)
                    {
                        return this.ShowRetinaEditionTips;
                    }
                    break;
                case 22:
                    if (prop == Infragistics.Prototypes.Model.Profile.IsFirstTimeIntroShowedProperty)
                    {
                        return this.IsFirstTimeIntroShowed;
                    }
                    if (prop == Infragistics.Prototypes.Model.Profile.EnableServerThumbnailsProperty)
                    {
                        return this.EnableServerThumbnails;
                    }
                    break;
                case 23:
                    if (prop == Infragistics.Prototypes.Model.Profile.ScreenpartLibraryFolderProperty)
                    {
                        return this.ScreenpartLibraryFolder;
                    }
                    break;
                case 24:
                    if (prop == Infragistics.Prototypes.Model.Profile.CheckForUpdatesOnStartupProperty)
                    {
                        return this.CheckForUpdatesOnStartup;
                    }
                    if (prop == Infragistics.Prototypes.Model.Profile.ShowContainerEditionTipsProperty)
                    {
                        return this.ShowContainerEditionTips;
                    }
                    break;
                case 25:
                    if (prop == Infragistics.Prototypes.Model.Profile.ViewDesignerToolboxOpenedProperty)
                    {
                        return this.ViewDesignerToolboxOpened;
                    }
                    if (prop == Infragistics.Prototypes.Model.Profile.FlowDesignerToolboxOpenedProperty)
                    {
                        return this.FlowDesignerToolboxOpened;
                    }
                    break;
                case 26:
                    if (prop == Infragistics.Prototypes.Model.Profile.StatesFlowPreviewMinimizedProperty)
                    {
                        return this.StatesFlowPreviewMinimized;
                    }
                    if (prop == Infragistics.Prototypes.Model.Profile.FirstTimeIntroWasDismissedProperty)
                    {
                        return this.FirstTimeIntroWasDismissed;
                    }
                    break;
                case 27:
                    if (prop == Infragistics.Prototypes.Model.Profile.DefaultAddInteractionOptionProperty)
                    {
                        return this.DefaultAddInteractionOption;
                    }
                    if (prop == Infragistics.Prototypes.Model.Profile.ShowItemTemplateEditionTipsProperty)
                    {
                        return this.ShowItemTemplateEditionTips;
                    }
                    break;
                case 28:
                    if (prop == Infragistics.Prototypes.Model.Profile.ShowCopyPasteCrossScreenTipsProperty)
                    {
                        return this.ShowCopyPasteCrossScreenTips;
                    }
                    break;
                case 29:
                    if (prop == Infragistics.Prototypes.Model.Profile.IsStatesExplorerLegendVisibleProperty)
                    {
                        return this.IsStatesExplorerLegendVisible;
                    }
                    if (prop == Infragistics.Prototypes.Model.Profile.LocalShareDoNotAskToOverwriteProperty)
                    {
                        return this.LocalShareDoNotAskToOverwrite;
                    }
                    break;
                case 31:
                    if (prop == Infragistics.Prototypes.Model.Profile.LicenseAgreementVersionAcceptedProperty)
                    {
                        return this.LicenseAgreementVersionAccepted;
                    }
                    break;
                case 33:
                    if (prop == Infragistics.Prototypes.Model.Profile.ShowScreenPartInstanceEditionTipsProperty)
                    {
                        return this.ShowScreenPartInstanceEditionTips;
                    }
                    break;
                case 35:
                    if (prop == Infragistics.Prototypes.Model.Profile.ShowThumbnailsOnInteractionExplorerProperty)
                    {
                        return this.ShowThumbnailsOnInteractionExplorer;
                    }
                    break;
                case 36:
                    if (prop == Infragistics.Prototypes.Model.Profile.AutomaticallyApplyMaintenanceUpdatesProperty)
                    {
                        return this.AutomaticallyApplyMaintenanceUpdates;
                    }
                    break;
                case 37:
                    if (prop == Infragistics.Prototypes.Model.Profile.DisplayPropertyEditorOnRightClickOnlyProperty)
                    {
                        return this.DisplayPropertyEditorOnRightClickOnly;
                    }
                    break;
            }
            // Reached for every property not matched above.
            return base.GetValue(prop, createDefaultInstance);
        }
        /// <summary>
        /// Assigns through the public property setters, so each setter's equality check, string
        /// validation and DataObjectImpl.SetValue call all run; dispatch uses the same name-length
        /// switch as GetValue. A null value for a bool or int property, or a value of another type,
        /// makes the cast throw.
        /// </summary>
        protected override void SetValue(Infragistics.Models.Data.DataProperty prop, object value)
        {
            switch (((Infragistics.Models.Data.DataMember)(prop)).Name.Length)
            {
                case 8:
                    if (prop == Infragistics.Prototypes.Model.Profile.LogLevelProperty)
                    {
                        // A string cast accepts null, which then reaches ValidateStringValue in
                        // the setter.
                        this.LogLevel = ((string)(value));
                        return;
                    }
                    break;
                case 9:
                    if (prop == Infragistics.Prototypes.Model.Profile.ShowNotesProperty)
                    {
                        this.ShowNotes = ((bool)(value));
                        return;
                    }
                    break;
                case 10:
                    if (prop == Infragistics.Prototypes.Model.Profile.PromotionsProperty)
                    {
                        // Collection-valued properties are not assigned here. The call is handed
                        // to ThrowCannotSetCollectionProperty with the property name, and their
                        // contents are edited through the collection the getter returns.
                        Infragistics.Models.Data.DataObjectImpl.ThrowCannotSetCollectionProperty("Promotions");
                    }
                    break;
                case 11:
                    if (prop == Infragistics.Prototypes.Model.Profile.CollectInfoProperty)
                    {
                        this.CollectInfo = ((bool)(value));
                        return;
                    }
                    break;
                case 12:
                    if (prop == Infragistics.Prototypes.Model.Profile.IsInitalizedProperty)
                    {
                        this.IsInitalized = ((bool)(value));
                        return;
                    }
                    if (prop == Infragistics.Prototypes.Model.Profile.SortImagesByProperty)
                    {
                        this.SortImagesBy = ((string)(value));
                        return;
                    }
                    break;
                case 13:
                    if (prop == Infragistics.Prototypes.Model.Profile.ControlsUsageProperty)
                    {
                        Infragistics.Models.Data.DataObjectImpl.ThrowCannotSetCollectionProperty("ControlsUsage");
                    }
                    break;
                case 14:
                    if (prop == Infragistics.Prototypes.Model.Profile.ShareServerUrlProperty)
                    {
                        this.ShareServerUrl = ((string)(value));
                        return;
                    }
                    break;
                case 16:
                    if (prop == Infragistics.Prototypes.Model.Profile.LastScreenBoundsProperty)
                    {
                        this.LastScreenBounds = ((Infragistics.Prototypes.Model.Primitives.Bounds)(value));
                        return;
                    }
                    if (prop == Infragistics.Prototypes.Model.Profile.LocalShareFolderProperty)
                    {
                        this.LocalShareFolder = ((string)(value));
                        return;
                    }
                    if (prop == Infragistics.Prototypes.Model.Profile.EnableThumbnailsProperty)
                    {
                        this.EnableThumbnails = ((bool)(value));
                        return;
                    }
                    break;
                case 17:
                    if (prop == Infragistics.Prototypes.Model.Profile.DisableCloudShareProperty)
                    {
                        this.DisableCloudShare = ((bool)(value));
                        return;
                    }
                    if (prop == Infragistics.Prototypes.Model.Profile.ShowWhySignInInfoProperty)
                    {
                        this.ShowWhySignInInfo = ((bool)(value));
                        return;
                    }
                    break;
                case 18:
                    if (prop == Infragistics.Prototypes.Model.Profile.ProjectPreferencesProperty)
                    {
                        Infragistics.Models.Data.DataObjectImpl.ThrowCannotSetCollectionProperty("ProjectPreferences");
                    }
                    break;
                case 20:
                    if (prop == Infragistics.Prototypes.Model.Profile.UseSilverlightPlayerProperty)
                    {
                        this.UseSilverlightPlayer = ((bool)(value));
                        return;
                    }
                    if (prop == Infragistics.Prototypes.Model.Profile.EnableThumbnailCacheProperty)
                    {
                        this.EnableThumbnailCache = ((bool)(value));
                        return;
                    }
                    break;
                case 21:
                    if (prop == Infragistics.Prototypes.Model.Profile.IsEnvironmentUnstableProperty)
                    {
                        this.IsEnvironmentUnstable = ((bool)(value));
                        return;
                    }
                    if (prop == Infragistics.Prototypes.Model.Profile.SampleProjectsFoldersProperty)
                    {
                        Infragistics.Models.Data.DataObjectImpl.ThrowCannotSetCollectionProperty("SampleProjectsFolders");
                    }
                    if (prop == Infragistics.Prototypes.Model.Profile.HighlightInteractionsProperty)
                    {
                        this.HighlightInteractions = ((bool)(value));
                        return;
                    }
                    if (prop == Infragistics.Prototypes.Model.Profile.HasCreatedAScreenPartProperty)
                    {
                        this.HasCreatedAScreenPart = ((bool)(value));
                        return;
                    }
                    if (prop == Infragistics.Prototypes.Model.Profile.ShowRetinaEditionTipsProperty)
                    {
                        this.ShowRetinaEditionTips = ((bool)(value));
                        return;
                    }
                    break;
                case 22:
                    if (prop == Infragistics.Prototypes.Model.Profile.IsFirstTimeIntroShowedProperty)
                    {
                        this.IsFirstTimeIntroShowed = ((bool)(value));
                        return;
                    }
                    if (prop == Infragistics.Prototypes.Model.Profile.EnableServerThumbnailsProperty)
                    {
                        this.EnableServerThumbnails = ((bool)(value));
                        return;
                    }
                    break;
                case 23:
                    if (prop == Infragistics.Prototypes.Model.Profile.ScreenpartLibraryFolderProperty)
                    {
                        this.ScreenpartLibraryFolder = ((string)(value));
                        return;
                    }
                    break;
                case 24:
                    if (prop == Infragistics.Prototypes.Model.Profile.CheckForUpdatesOnStartupProperty)
                    {
                        this.CheckForUpdatesOnStartup = ((bool)(value));
                        return;
                    }
                    if (prop == Infragistics.Prototypes.Model.Profile.ShowContainerEditionTipsProperty)
                    {
                        this.ShowContainerEditionTips = ((bool)(value));
                        return;
                    }
                    break;
                case 25:
                    if (prop == Infragistics.Prototypes.Model.Profile.ViewDesignerToolboxOpenedProperty)
                    {
                        this.ViewDesignerToolboxOpened = ((bool)(value));
                        return;
                    }
                    if (prop == Infragistics.Prototypes.Model.Profile.FlowDesignerToolboxOpenedProperty)
                    {
                        this.FlowDesignerToolboxOpened = ((bool)(value));
                        return;
                    }
                    break;
                case 26:
                    if (prop == Infragistics.Prototypes.Model.Profile.StatesFlowPreviewMinimizedProperty)
                    {
                        this.StatesFlowPreviewMinimized = ((bool)(value));
                        return;
                    }
                    if (prop == Infragistics.Prototypes.Model.Profile.FirstTimeIntroWasDismissedProperty)
                    {
                        this.FirstTimeIntroWasDismissed = ((bool)(value));
                        return;
                    }
                    break;
                case 27:
                    if (prop == Infragistics.Prototypes.Model.Profile.DefaultAddInteractionOptionProperty)
                    {
                        this.DefaultAddInteractionOption = ((Infragistics.Prototypes.Model.AddInteractionOption)(value));
                        return;
                    }
                    if (prop == Infragistics.Prototypes.Model.Profile.ShowItemTemplateEditionTipsProperty)
                    {
                        this.ShowItemTemplateEditionTips = ((bool)(value));
                        return;
                    }
                    break;

                case 28:
                    if (prop == Infragistics.Prototypes.Model.Profile.ShowCopyPasteCrossScreenTipsProperty)
                    {
                        this.ShowCopyPasteCrossScreenTips = ((bool)(value));
                        return;
                    }
                    break;
                case 29:
                    if (prop == Infragistics.Prototypes.Model.Profile.IsStatesExplorerLegendVisibleProperty)
                    {
                        this.IsStatesExplorerLegendVisible = ((bool)(value));
                        return;
                    }
                    if (prop == Infragistics.Prototypes.Model.Profile.LocalShareDoNotAskToOverwriteProperty)
                    {
                        this.LocalShareDoNotAskToOverwrite = ((bool)(value));
                        return;
                    }
                    break;
                case 31:
                    if (prop == Infragistics.Prototypes.Model.Profile.LicenseAgreementVersionAcceptedProperty)
                    {
                        this.LicenseAgreementVersionAccepted = ((int)(value));
                        return;
                    }
                    break;
                case 33:
                    if (prop == Infragistics.Prototypes.Model.Profile.ShowScreenPartInstanceEditionTipsProperty)
                    {
                        this.ShowScreenPartInstanceEditionTips = ((bool)(value));
                        return;
                    }
                    break;
                case 35:
                    if (prop == Infragistics.Prototypes.Model.Profile.ShowThumbnailsOnInteractionExplorerProperty)
                    {
                        this.ShowThumbnailsOnInteractionExplorer = ((bool)(value));
                        return;
                    }
                    break;
                case 36:
                    if (prop == Infragistics.Prototypes.Model.Profile.AutomaticallyApplyMaintenanceUpdatesProperty)
                    {
                        this.AutomaticallyApplyMaintenanceUpdates = ((bool)(value));
                        return;
                    }
                    break;
                case 37:
                    if (prop == Infragistics.Prototypes.Model.Profile.DisplayPropertyEditorOnRightClickOnlyProperty)
                    {
                        this.DisplayPropertyEditorOnRightClickOnly = ((bool)(value));
                        return;
                    }
                    break;
            }
            // Falls back to the base class for every property not handled above.
            base.SetValue(prop, value);
        }
        /// <summary>
        /// Gives each property the default its DataProperty declaration states. The backing fields
        /// start as false or null, while many declarations name true or an empty string, so without
        /// these assignments a new profile would not match its declared defaults. Each assignment
        /// goes through the setter and therefore through DataObjectImpl.SetValue.
        /// </summary>
        private void Initialize()
        {
            // Set to the declared defaults Bounds.Zero and None. The setters skip the write when
            // the field already holds that value.
            this.LastScreenBounds = Infragistics.Prototypes.Model.Primitives.Bounds.Zero;
            this.DefaultAddInteractionOption = Infragistics.Prototypes.Model.AddInteractionOption.None;
            // Each boolean set to true in this method is declared with a default of true while its
            // field starts false, so each of these assignments changes the value.
            this.ViewDesignerToolboxOpened = true;
            this.FlowDesignerToolboxOpened = true;
            this.IsStatesExplorerLegendVisible = true;
            this.StatesFlowPreviewMinimized = true;
            this.HighlightInteractions = true;
            this.ShowNotes = true;
            this.ShowThumbnailsOnInteractionExplorer = true;
            // The string fields start as null and are declared with string.Empty as their default,
            // so setting them here replaces null with an empty string.
            this.LocalShareFolder = System.String.Empty;
            this.EnableThumbnails = true;
            this.EnableThumbnailCache = true;
            this.ShowContainerEditionTips = true;
            this.ShowItemTemplateEditionTips = true;
            this.ShowScreenPartInstanceEditionTips = true;
            this.ShowCopyPasteCrossScreenTips = true;
            this.LogLevel = System.String.Empty;
            this.AutomaticallyApplyMaintenanceUpdates = true;
            this.ShowRetinaEditionTips = true;
            this.SortImagesBy = System.String.Empty;
            this.ShareServerUrl = System.String.Empty;
            this.ShowWhySignInInfo = true;
            this.ScreenpartLibraryFolder = System.String.Empty;
        }
    }
}
