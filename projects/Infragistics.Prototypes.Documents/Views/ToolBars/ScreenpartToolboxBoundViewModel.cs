/*
 * Builds and maintains the screenpart toolbox for one project. It shows a "not grouped" group plus
 * one group per stored category, and tracks selection, the context menu, a delayed hover detail
 * and the deleted-screenparts notice. Initialize wires the services, the project document events
 * and the event-aggregator subscriptions, then binds; OnUnbind releases them and sets _services to
 * null, so callbacks that may run later check for null. Most outside changes only set a dirty
 * flag, and Reload rebuilds through LoadControls when that flag is set or a rebuild is forced.
 * Group edits are reported to the environment services and then announced through
 * NotifyGroupsUpdated. Every group created here shares one ProjectFilesContentMonitor, which is
 * cleared on unbind.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Transactions;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Extensions.Commands;
using Infragistics.Prototypes.Extensions.Events;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.Events;
using Events_DeletedScreenpartsNoticeDismissedEvent = Infragistics.Prototypes.Services.Events.DeletedScreenpartsNoticeDismissedEvent;

namespace Infragistics.Prototypes.Documents.Views.ToolBars 
{
    public class ScreenpartToolboxBoundViewModel : ScreenpartToolboxViewModel
    {
        /// <summary>
        /// Creates the commands, the permanent ungrouped group and two hover timers. The 500 ms
        /// show timer delays the detail popup. The 200 ms clear timer keeps Detail set briefly
        /// after the popup hides, so moving straight onto another item can show it at once.
        /// </summary>
        public ScreenpartToolboxBoundViewModel()
        {
            SetDetail = new DelegateCommand<ScreenpartToolboxItemViewModel>(OnSetDetail);
            ClearDetail = new DelegateCommand(OnClearDetail);
            OpenContextMenu = new DelegateCommand<ScreenpartToolboxItemViewModel>(OnOpenContextMenu);
            CloseContextMenu = new DelegateCommand(OnCloseContextMenu);
            UpdateGroups = new DelegateCommand(OnUpdateGroups);
            RemoveGroup = new DelegateCommand<ScreenpartToolboxGroupViewModel>(OnRemoveGroup);
            EditSourceCommand = new DelegateCommand(OnEditSource);
            DeleteCommand = new DelegateCommand(OnDelete);
            OpenFolderCommand = new DelegateCommand(OnOpenFolder);
            RemoveFromGroupsCommand = new DelegateCommand(OnRemoveFromGroups);
            AddGroupCommand = new DelegateCommand(OnAddGroup);
            OpenArchiveFolderCommand = new RelayCommand(OnOpenArchiveFolder);
            UndoDeleteCommand = new RelayCommand(OnUndoDelete);
            CloseDeletedScreenpartsMessage += new DelegateCommand(OnCloseDeletedScreenpartsMessage);
            _currentlyOpenedItems = new List<ScreenpartToolboxItemViewModel>();
            IsEmpty = true;
            // Group names are keyed without regard to case, which matches the lower-cased name
            // comparison in AddCategorizedControl.
            _expandedState = new Dictionary<string, bool>(StringComparer.InvariantCultureIgnoreCase);
            _monitor = new ProjectFilesContentMonitor();
            UngroupedGroup = new ScreenpartToolboxGroupViewModel(SR.SP_Toolbox_NotGrouped, this, _monitor, false);
            AddValidation(()=> NewGroupName, ValidateNewGroupName );
            _showTimer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(500) };
            _showTimer.Tick += ShowTimerTick;
            _clearTimer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(200) };
            _clearTimer.Tick += ClearTimerTick;
        }

        /// <summary>
        /// Take(2) stops enumerating the selection after a second hit. The property returns the
        /// item only when exactly one is selected, and null for zero or for several.
        /// </summary>
        public override ScreenpartToolboxItemViewModel SingleSelection
        {
            get
            {
                var selection = GetSelectedControls().Take(2);
                var count = selection.Count();
                return count != 1 ? null : selection.First();
            }
        }

        public event EventHandler OnScreenpartsDeleted;

        /// <summary>
        /// Fetched lazily from _services, so it can only be used after Initialize has run and
        /// before OnUnbind.
        /// </summary>
        private IDocumentServices ScreenPartServices
        {
            get { return _screenPartServices ?? (_screenPartServices = _services.DocumentTypeServices.GetDocumentServices(DocumentType.Screenpart)); }
        }

        /// <summary>
        /// Rebuilds all groups from the project. Expanded flags are saved first so that
        /// AddGroupInternal can restore them for groups with the same name. Every screenpart starts
        /// in the ungrouped group, then each stored category pulls its files out into a group of
        /// its own. Clears the dirty flag.
        /// </summary>
        public void LoadControls()
        {
            SaveExpandedState();
            _currentlyOpenedItems.Clear();
            
            Groups.ForEach(g => g.Controls.Clear());
            Groups.Clear();

            Groups.Add(UngroupedGroup);
            IsEmpty = true;
            _dirty = false;

            // Each file is inserted at index 0, so the ungrouped list ends up in the reverse of
            // the enumeration order.
            foreach (var screenPart in GetActiveProjectScreenParts())
            {
                AddNewUncategorizedControl(screenPart);
            }
            
            // Each category is inserted at the top of Groups, so the last category in the project
            // list is shown first.
            foreach (var category  in _project.ScreenpartsCategories)
            {
                AddCategoryOnExistingControls(category.Name, category.Screenparts);
            }
        }
        
        public void AddNewUncategorizedControl(File file, bool highlight = false)
        {
            UngroupedGroup.Controls.Insert(0, CreateItem(file, highlight));
            IsEmpty = false;
        }

        /// <summary>
        /// Matches the group by lower-cased name. If no group matches, the file is not added, but
        /// IsEmpty is still cleared.
        /// </summary>
        public void AddCategorizedControl(File file, ScreenpartsCategory category, bool highlight = true)
        {
            var group = Groups.FirstOrDefault(g => g.Name.ToLower() == category.Name.ToLower());
            if (group != null) group.Controls.Add(CreateItem(file, highlight));
            IsEmpty = false;
        }

        /// <summary>
        /// Must run before any member that uses _services. Subscriptions come first, then the
        /// deleted-files notice state and the libraries, and Bind comes last.
        /// </summary>
        public void Initialize(ViewDesignerServices services, IShellServices shellServices, Project project)
        {
            _services = services;
            _project = project;
            
            _projectDocument = _services.EnvironmentServices.GetOwnerDocument(project);
            _projectDocument.DataObjectAttached += OnProjectObjectAttached;
            _projectDocument.DataObjectDetached += OnProjectObjectDetached;
            _services.UndoRedoServices.Ended += UndoRedoServicesTransactionEnded;
            IsResponsiveEnabled = _services.ResponsiveServices.IsResponsiveEnabled;
            _services.ResponsiveServices.IsResponsiveEnabledChanged += OnIsResponsiveEnabledChanged;
            IEventAggregator eventAggregator = _services.EnvironmentServices.EventAggregator;
            _activeDocumentChanged = eventAggregator.GetEvent<ActiveDocumentChangedEvent>()
                .Subscribe(OnActiveDocumentChanged);

            _referenceRefactorEnded = eventAggregator.GetEvent<ReferenceRefactorEndedEvent>()
                .Subscribe(OnReferenceRefactorEnded);

            _documentClosed = eventAggregator.GetEvent<DocumentClosedEvent>().Subscribe(OnDocumentClosed);
            _groupsUpdated = eventAggregator.GetEvent<ScreenPartGroupsUpdated>().Subscribe(OnGroupsUpdated);
            _projectSaved = eventAggregator.GetEvent<ProjectSavedEvent>().Subscribe(OnProjectSaved);
            _deleteStarted = eventAggregator.GetEvent<DeleteStartedEvent>().Subscribe(OnDeleteStartedEvent);
            _deleteEnded = eventAggregator.GetEvent<DeleteEndedEvent>().Subscribe(OnDeleteEndedEvent);
            _undoDeleted = eventAggregator.GetEvent<UndoDeleteEvent>().Subscribe(OnUndoDeleteEvent);
            _deletedScreenpartsNoticeDismissed = eventAggregator.GetEvent<Events_DeletedScreenpartsNoticeDismissedEvent>().Subscribe(OnDeletedScreenpartsNoticeDismissedEvent);

            // Projects opened as loose files disable creating screenparts.
            IsCreateScreenPartEnabled = !services.Project.IsForLooseFiles;
            
            UpdateDeletedFilesState();
            Libraries = new ScreenpartLibrariesViewModel(_project, _services, shellServices);
            Libraries.LibraryChanged += LibrariesChanged;
            Libraries.Bind();
            Bind();
        }

        /// <summary>
        /// Reports the rename against the active project, then announces the change to other
        /// listeners.
        /// </summary>
        public override void GroupRenamed(string oldName, string newName)
        {
            _services.EnvironmentServices.ScreenpartCategoryRenamed(oldName, newName, _services.EnvironmentServices.ActiveProject);
            NotifyGroupsUpdated();
        }
        
        public override void AddCurrentlyOpenedItem(ScreenpartToolboxItemViewModel screenpartToolboxItemViewModel)
        {
            _currentlyOpenedItems.Add(screenpartToolboxItemViewModel);
        }
        
        /// <summary>
        /// Folds the groups into a lazy union of their selected items, so IsSelected is read again
        /// on each enumeration. With flatten set, Distinct with the item Comparer keeps one entry
        /// per set of items the Comparer treats as equal. Without flatten, only Union's default
        /// equality applies, so each selected instance in each group is kept.
        /// </summary>
        public IEnumerable<ScreenpartToolboxItemViewModel> GetSelectedControls(bool flatten = true)
        {
            if (flatten)
            {
                return Groups.Aggregate((IEnumerable<ScreenpartToolboxItemViewModel>) new List<ScreenpartToolboxItemViewModel>(),
                    (result, group) => result.Union(group.Controls.Cast<ScreenpartToolboxItemViewModel>().Where(c => c.IsSelected)).Distinct(new ScreenpartToolboxItemViewModel.Comparer()));
            }

            return Groups.Aggregate((IEnumerable<ScreenpartToolboxItemViewModel>) new List<ScreenpartToolboxItemViewModel>(),
                (result, group) => result.Union(group.Controls.Cast<ScreenpartToolboxItemViewModel>().Where(c => c.IsSelected)));
        }
        
        public void ClearSelection()
        {
            GetSelectedControls().ForEach(c => c.IsSelected = false);
        }

        /// <summary>
        /// Subscriptions exist only once Initialize has set _services, so they are disposed only in
        /// that case.
        /// </summary>
        protected override void OnUnbind()
        {
            if (_services != null)
            {
                IEventAggregator eventAggregator = _services.EnvironmentServices.EventAggregator;
                _activeDocumentChanged.Dispose();
                _referenceRefactorEnded.Dispose();
                _groupsUpdated.Dispose();
                _documentClosed.Dispose();
                _projectSaved.Dispose();
                _deleteStarted.Dispose();
                _deleteEnded.Dispose();
                _undoDeleted.Dispose();
                _deletedScreenpartsNoticeDismissed.Dispose();
                _services.UndoRedoServices.Ended -= UndoRedoServicesTransactionEnded;
                _services.ResponsiveServices.IsResponsiveEnabledChanged -= OnIsResponsiveEnabledChanged;
            }

            if (_projectDocument != null)
            {
                _projectDocument.DataObjectAttached -= OnProjectObjectAttached;
                _projectDocument.DataObjectDetached -= OnProjectObjectDetached;
            }
            
            if (Libraries != null)
            {
                Libraries.LibraryChanged -= LibrariesChanged;
                Libraries.Unbind();
            }

            // Setting _services to null is what the pending callbacks in OnDelete and OnUndoDelete
            // test to detect that the view was unbound.
            _projectDocument = null;
            _services = null;
            _monitor.Clear();
            base.OnUnbind();
        }

        protected virtual void ScreenpartsDeleted()
        {
            if (OnScreenpartsDeleted != null) OnScreenpartsDeleted(this, EventArgs.Empty);
        }

        /// <summary>
        /// Copies the category references into a HashSet for fast lookup and matches items by
        /// ScreenPartFile.Content across all current groups. References with no matching item are
        /// ignored. Nothing is published, because the category is already stored in the project.
        /// </summary>
        private void AddCategoryOnExistingControls(string name, ICollection<DocRef> screenpartReferences)
        {
            var references = new HashSet<DocRef>();
            screenpartReferences.ForEach(r => references.Add(r));

            var controls = Groups.Aggregate((IEnumerable<ScreenpartToolboxItemViewModel>) new List<ScreenpartToolboxItemViewModel>(),
                (result, group) => result.Union(group.Controls.Cast<ScreenpartToolboxItemViewModel>().Where(c => references.Contains(c.ScreenPartFile.Content)))).Distinct(new ScreenpartToolboxItemViewModel.Comparer());

            AddGroupInternal(name, controls, false);
        }

        /// <summary>
        /// Only a dismissal for the active project hides the notice here.
        /// </summary>
        private void OnDeletedScreenpartsNoticeDismissedEvent(ProjectActionEventArgs args)
        {
            if (ReferenceEquals(_services.EnvironmentServices.ActiveProject, args.Project))
            {
                IsFinishedDeleting = false;
            }
        }

        /// <summary>
        /// Hides the notice and records the dismissal for the active project, so
        /// UpdateDeletedFilesState keeps it hidden afterwards.
        /// </summary>
        private void OnCloseDeletedScreenpartsMessage()
        {
            IsFinishedDeleting = false;
            _services.EnvironmentServices.FileUndoService.SetIsDeletedScreenpartsNoticeDismissed(_services.EnvironmentServices.ActiveProject, true);
        }

        /// <summary>
        /// Updates the notice only when every deleted entry's path ends in ".screenpart". A mixed
        /// list leaves IsFinishedDeleting and DeletedCount unchanged. An empty list passes All,
        /// which sets the count to 0 and hides the notice. Example: two deleted screenparts with no
        /// recorded dismissal show the notice with DeletedCount 2.
        /// </summary>
        private void UpdateDeletedFilesState()
        {
            var deletedFiles = _services.EnvironmentServices.FileUndoService.GetDeletedFiles(_services.EnvironmentServices.ActiveProject);
            var onlyScreenpartsDeleted = deletedFiles.All(f => f.Item2.EndsWith(".screenpart"));
            if (onlyScreenpartsDeleted)
            {
                IsFinishedDeleting = deletedFiles.Any() && !_services.EnvironmentServices.FileUndoService.GetIsDeletedScreenpartsNoticeDismissed(_services.EnvironmentServices.ActiveProject);
                DeletedCount = deletedFiles.Count;
            }
        }

        /// <summary>
        /// Ignores deletes in other projects. The state change is moved onto the UI thread. Deletes
        /// that are project actions hide the notice and clear the deleted list; other deletes
        /// refresh the notice from that list.
        /// </summary>
        private void OnDeleteEndedEvent(DeleteEndedEventArgs eventArgs)
        {
            if (ReferenceEquals(_project, eventArgs.Project))
            {
                UIElementExtensions.RunOnUi(() =>
                {
                    if (eventArgs.DeleteType == DeleteType.ProjectAction)
                    {
                        IsFinishedDeleting = false;
                        _services.EnvironmentServices.FileUndoService.ClearDeletedFiles(_services.EnvironmentServices.ActiveProject);
                    }
                    else
                    {
                        UpdateDeletedFilesState();
                    }
                });
            }
        }

        private void OnIsResponsiveEnabledChanged(object sender, EventArgs e)
        {
            IsResponsiveEnabled = _services.ResponsiveServices.IsResponsiveEnabled;
        }

        /// <summary>
        /// Detaching a screenpart file only marks the toolbox dirty; the rebuild waits for the next
        /// Reload.
        /// </summary>
        private void OnProjectObjectDetached(object sender, DataObjectDetachedEventArgs e)
        {
            var file = e.Object as File;
            if (file != null && file.IsScreenPart)
            {
                MarkAsDirty();
            }
        }

        /// <summary>
        /// Attaching a screenpart file only marks the toolbox dirty, like a detach.
        /// </summary>
        private void OnProjectObjectAttached(object sender, DataObjectAttachedEventArgs e)
        {
            var file = e.Object as File;
            if (file != null && file.IsScreenPart)
            {
                MarkAsDirty();
            }
        }

        /// <summary>
        /// Captures each group's IsExpanded by name. If two groups share a name, the later one's
        /// value wins.
        /// </summary>
        private void SaveExpandedState()
        {
            _expandedState.Clear();
            Groups.ForEach(g => _expandedState[g.Name] = g.IsExpanded);
        }

        /// <summary>
        /// Validation rule for NewGroupName that the constructor registers.
        /// </summary>
        private ValidateResult ValidateNewGroupName()
        {
            return ValidateGroupName(NewGroupName, true);
        }

        /// <summary>
        /// A forced reload runs even when the toolbox is not dirty, but only while this view is
        /// active.
        /// </summary>
        private void OnDocumentClosed(DocumentClosedEventArgs args)
        {
            if (_services.IsViewCurrentlyActive && args.Document.IsNew && args.ChangesDiscarded)
            {
                // If a new document is discarded, reload.
                Reload(true);
            }
        }

        /// <summary>
        /// Reload runs only when the toolbox is dirty, while thumbnails are refreshed on every
        /// change of the active view. The detail popup is hidden in every case.
        /// </summary>
        private void OnActiveDocumentChanged(ActiveDocumentChangedEventArgs obj)
        {
            if (_services.IsViewCurrentlyActive)
            {
                Reload();
                UpdateThumbnails();
            }

            ShowDetail = false;
        }

        private void UpdateThumbnails()
        {
            foreach (var item in Groups.SelectMany(g => g.Controls).OfType<ScreenpartToolboxItemViewModel>())
            {
                item.RefreshThumbnails();
            }
        }

        private void OnGroupRemoved(string groupName)
        {
            if (_ignoreEvents) return;

            MarkAsDirty();
        }

        private void OnGroupAdded(string groupName)
        {
            if (_ignoreEvents) return;

            MarkAsDirty();
        }

        private void OnReferenceRefactorEnded(ReferenceRefactorEndedEventArgs obj)
        {
            ReloadIfActiveOrMarkAsDirtyOtherwise();
        }

        /// <summary>
        /// Saves of other projects are ignored.
        /// </summary>
        private void OnProjectSaved(ProjectActionEventArgs args)
        {
            if (!ReferenceEquals(args.Project, _project))
            {
                return;
            }

            ReloadIfActiveOrMarkAsDirtyOtherwise();
        }

        /// <summary>
        /// Rebuilds now if the view is visible; otherwise it defers the rebuild by setting the
        /// dirty flag.
        /// </summary>
        private void ReloadIfActiveOrMarkAsDirtyOtherwise()
        {
            if (_services.IsViewCurrentlyActive)
            {
                Reload();
                UpdateThumbnails();
            }
            else
            {
                MarkAsDirty();
            }
        }

        /// <summary>
        /// Announcements made through NotifyGroupsUpdated are skipped when they arrive while
        /// _ignoreEvents is still set. Any other announcement marks the toolbox dirty.
        /// </summary>
        private void OnGroupsUpdated(EventArgs args)
        {
            if (_ignoreEvents) return;

            MarkAsDirty();
        }

        /// <summary>
        /// Acts on the first selected item only, and closes the context menu either way.
        /// </summary>
        private void OnOpenFolder()
        {
            var control = GetSelectedControls().FirstOrDefault();
            if (control != null)
            {
                control.ScreenPartFile.FullName.OpenFolder();
            }

            ContextMenuIsOpen = false;
        }

        private void OnEditSource()
        {
            var control = GetSelectedControls().FirstOrDefault();
            if (control != null)
            {
                _services.EnvironmentServices.OpenAndActivate(control.ScreenPartFile, x => { }, tryActivateFirst: true);
            }

            ContextMenuIsOpen = false;
        }

        /// <summary>
        /// If any selected item is currently open, the delete redirects to the project home and
        /// this toolbox does not reload here. Otherwise, after a delete that is neither cancelled
        /// nor faulted, it reloads on the UI thread and raises OnScreenpartsDeleted, unless the
        /// view was unbound while the delete ran.
        /// </summary>
        private void OnDelete()
        {
            var controls = GetSelectedControls().ToArray();
            if (controls != null && controls.Any())
            {
                var redirectToProjectHome = controls.Any(c => c.IsCurrentlyOpened);
                var files = controls.Select(c => c.ScreenPartFile);

                _services.EnvironmentServices.Delete(files, redirectToProjectHome)
                    .ContinueWith(result =>
                    {
                        if (!result.IsCanceled && !result.IsFaulted && !redirectToProjectHome)
                        {
                            UIElementExtensions.RunOnUi(() =>
                                        {
                                            if (_services != null)
                                            {
                                                LoadControls();
                                                ScreenpartsDeleted();
                                            }
                                        });
                        }
                    });
            }

            ContextMenuIsOpen = false;
        }

        private void OnCloseContextMenu()
        {
            ContextMenuIsOpen = false;
        }

        /// <summary>
        /// Setting ContextMenuIsOpen to false before true makes the value go through a change even
        /// when the menu was already open. The group list for the menu is built later on the
        /// dispatcher.
        /// </summary>
        private void OnOpenContextMenu(ScreenpartToolboxItemViewModel obj)
        {
            ShowDetail = false;
            ContextMenuIsOpen = false;
            ContextMenuIsOpen = true;
            NewGroupName = string.Empty;
            FirstGroupName = string.Empty;
            Deployment.Current.Dispatcher.BeginInvoke(() =>
            {
                // UserDefinedGroups receives every group except the ungrouped one. A group is
                // checked if it holds any item the Comparer matches to the selection. These checks
                // are what UpdateScreenPartGrouping later enforces.
                UserDefinedGroups.Clear();
                SelectionOnUserDefinedGroups = false;
                var selectedControls = GetSelectedControls();
                foreach (var group in Groups)
                {
                    if (group != UngroupedGroup) // exclude
                    {
                        SelectionOnUserDefinedGroups |= group.Controls.Any(c => c.IsSelected);
                        group.IsChecked = group.Controls.Cast<ScreenpartToolboxItemViewModel>().Intersect(selectedControls, new ScreenpartToolboxItemViewModel.Comparer()).Any();
                        UserDefinedGroups.Add(group);
                    }
                }
                // SingleSelection is computed, so its change is announced by hand together with
                // HasSingleSelection.
                RaisePropertyChanged("SingleSelection", "HasSingleSelection");
            });
        }

        /// <summary>
        /// Nothing happens while the menu is open or when the target is already Detail. If the
        /// clear timer is running, the popup was hidden less than 200 ms ago, so the new target
        /// shows at once. Otherwise the 500 ms show timer starts. Example: leaving item A and
        /// entering item B within 200 ms shows B immediately.
        /// </summary>
        private void OnSetDetail(ScreenpartToolboxItemViewModel target)
        {
            if (Detail != target && !ContextMenuIsOpen)
            {
                Detail = target;
                if (_clearTimer.IsEnabled)
                {
                    ShowDetail = true;
                    _clearTimer.Stop();
                }
                else if(!_showTimer.IsEnabled)
                {
                    _showTimer.Start();
                }
            }
        }

        /// <summary>
        /// Hides the popup at once but keeps Detail for 200 ms, so OnSetDetail can tell that the
        /// pointer just moved between items.
        /// </summary>
        private void OnClearDetail()
        {
            ShowDetail = false;
            _showTimer.Stop();
            _clearTimer.Start();
        }

        /// <summary>
        /// Stops first, so the tick fires only once per Start. The popup shows only if a target is
        /// still set and no menu has opened.
        /// </summary>
        private void ShowTimerTick(object sender, EventArgs e)
        {
            _showTimer.Stop();
            if (Detail != null && !ContextMenuIsOpen)
            {
                ShowDetail = true;
            }
        }

        /// <summary>
        /// The clear delay ran out without a new target, so the hovered item is forgotten.
        /// </summary>
        private void ClearTimerTick(object sender, EventArgs e)
        {
            Detail = null;
            _clearTimer.Stop();
        }

        /// <summary>
        /// The new group goes only into the menu's UserDefinedGroups, marked new and checked.
        /// UpdateGroupsInternal adds it to Groups later. An invalid name leaves everything
        /// unchanged.
        /// </summary>
        private void OnAddGroup()
        {
            var validation = ValidateGroupName(NewGroupName, false);
            if (validation.IsOk)
            {
                var newGroup = new ScreenpartToolboxGroupViewModel(NewGroupName, this, _monitor, true) { IsNew = true, IsChecked = true };
                UserDefinedGroups.Add(newGroup);
                NewGroupName = string.Empty;
            }
        }

        private void OnUndoDelete()
        {
            if (_services == null)
            {
                return;
            }
            // The deleted-file list is read for the active project, and undo runs only if it has
            // entries.
            var files = _services.EnvironmentServices.FileUndoService.GetDeletedFiles(_services.EnvironmentServices.ActiveProject);
            if (files.Count > 0)
            {
                _services.EnvironmentServices.UndoDelete(files)
                    .ContinueWith(x => UIElementExtensions.RunOnUi(() =>
                    {
                        // This runs whether the undo succeeded or failed, so the deleted-file list
                        // is always cleared afterwards, unless the view has been unbound.
                        if (_services != null)
                        {
                            _services.EnvironmentServices.FileUndoService.ClearDeletedFiles(_services.EnvironmentServices.ActiveProject);
                        }
                    }));
            }
        }

        /// <summary>
        /// An undo in this project hides the notice and empties the deleted-file list on the UI
        /// thread.
        /// </summary>
        private void OnUndoDeleteEvent(UndoDeleteEventArgs eventArgs)
        {
            if (ReferenceEquals(_project, eventArgs.Project))
            {
                UIElementExtensions.RunOnUi(() =>
                {
                    IsFinishedDeleting = false;
                    _services.EnvironmentServices.FileUndoService.ClearDeletedFiles(_services.EnvironmentServices.ActiveProject);
                });
            }
        }

        private void OnDeleteStartedEvent(DeleteStartedEventArgs eventArgs)
        {
            if (ReferenceEquals(_project, eventArgs.Project))
            {
                UIElementExtensions.RunOnUi(() =>
                {
                    IsFinishedDeleting = false;
                });
            }
        }

        /// <summary>
        /// Opens the active project's archive folder.
        /// </summary>
        private void OnOpenArchiveFolder()
        {
            NativeExtensions.OpenFolder(_services.EnvironmentServices.ActiveProject.ArchiveRecentFolderPath);
        }

        private void OnRemoveGroup(ScreenpartToolboxGroupViewModel group)
        {
            RemoveGroupInternal(group, true);
        }

        /// <summary>
        /// Snapshots every selected instance without flattening. Each one is removed from the first
        /// group whose collection contains it, and the removal is recorded.
        /// UpdateScreenPartGrouping then only adds it back to the ungrouped group if no
        /// user-defined group still holds it. Example: an item in groups A and B, selected in A,
        /// leaves A and stays out of the ungrouped group.
        /// </summary>
        private void OnRemoveFromGroups()
        {
            var controls = GetSelectedControls(false).ToList();
            var operationResult = new List<ScreenpartCategoriesUpdateResult>();
            controls.ForEach(c =>
            {
                var group = Groups.Where(x => x.Controls.Contains(c)).FirstOrDefault();
                if (group != null)
                {
                    group.Controls.Remove(c);
                    var result = new ScreenpartCategoriesUpdateResult(c.ScreenPartFile);
                    result.RemovedFromCategories.Add(group.Name);
                    operationResult.Add(result);
                }

                UpdateScreenPartGrouping(c, true);
            });

            _services.EnvironmentServices.ScreenpartCategoriesUpdated(operationResult, _services.EnvironmentServices.ActiveProject);
            NotifyGroupsUpdated();

            ContextMenuIsOpen = false;
        }

        /// <summary>
        /// A count of one means only the ungrouped group exists, so the selection becomes the first
        /// group, named by FirstGroupName. If that name is invalid, the method returns with the
        /// menu still open. Otherwise any pending NewGroupName is added and the checked states are
        /// applied.
        /// </summary>
        private void OnUpdateGroups()
        {
            if (Groups.Count == 1)
            {
                var groupNameValidation = ValidateGroupName(FirstGroupName, false);
                if (!groupNameValidation.IsOk)
                {
                    return;
                }

                AddGroupInternal(FirstGroupName, GetSelectedControls(), true);
                FirstGroupName = string.Empty;
            }
            else
            {
                OnAddGroup();
                UpdateGroupsInternal(GetSelectedControls(), true);
            }

            OnCloseContextMenu();
        }

        /// <summary>
        /// Removes the group from Groups first, so UpdateScreenPartGrouping no longer counts it.
        /// Each of its items then returns to the ungrouped group unless another user-defined group
        /// holds it.
        /// </summary>
        private void RemoveGroupInternal(ScreenpartToolboxGroupViewModel group, bool publishEvent)
        {
            Groups.Remove(group);
            group.Controls.ForEach(c => UpdateScreenPartGrouping(c, true));
            group.Controls.Clear();
            
            if (publishEvent)
            {
                _services.EnvironmentServices.ScreenpartCategoryRemoved(group.Name, _services.EnvironmentServices.ActiveProject);
                NotifyGroupsUpdated();
            }
        }

        /// <summary>
        /// Only new groups that are still checked are inserted, at the top. Unchecked new groups
        /// are dropped. Each selected item is reconciled against every group's check state.
        /// </summary>
        private void UpdateGroupsInternal(IEnumerable<ScreenpartToolboxItemViewModel> selectedControls, bool publishEvents)
        {
            // Add any new and selected NEW groups
            UserDefinedGroups.ForEach(g =>
            {
                if (g.IsNew && g.IsChecked)
                {
                    Groups.Insert(0, g);
                }
            });

            var operationResult = new List<ScreenpartCategoriesUpdateResult>();
            selectedControls.ToList().ForEach(c =>
            {
                operationResult.Add(UpdateScreenPartGrouping(c, false));
            });

            // Clearing IsNew afterwards makes later changes to these groups count as additions
            // rather than new categories.
            UserDefinedGroups.ForEach(g => g.IsNew = false);

            if (publishEvents)
            {
                _services.EnvironmentServices.ScreenpartCategoriesUpdated(operationResult, _services.EnvironmentServices.ActiveProject);
                NotifyGroupsUpdated();
            }
        }

        /// <summary>
        /// Restores a saved expanded state for this name. Each selected item is cloned into the new
        /// group and removed from the ungrouped group. Publishing is optional because LoadControls
        /// rebuilds groups that are already stored.
        /// </summary>
        private ScreenpartToolboxGroupViewModel AddGroupInternal(string newGroupName, IEnumerable<ScreenpartToolboxItemViewModel> selectedControls, bool publishEvents)
        {
            var filesCategorized = new List<File>();
            var ungroupedGroup = UngroupedGroup;
            var newGroup = new ScreenpartToolboxGroupViewModel(newGroupName, this, _monitor, true);
            bool isNewGroupExpanded;
            if (_expandedState.TryGetValue(newGroupName, out isNewGroupExpanded))
            {
                newGroup.IsExpanded = isNewGroupExpanded;
            }

            // ToList takes a snapshot first, because the lazy selection query reads the same group
            // collections that the loop changes.
            selectedControls.ToList().ForEach(c =>
            {
                filesCategorized.Add(c.ScreenPartFile);
                newGroup.Controls.Add(c.Clone());
                ungroupedGroup.RemoveControl(c);
            });

            Groups.Insert(0, newGroup);
            
            if (publishEvents)
            {
                _services.EnvironmentServices.ScreenpartCategoryCreated(newGroupName, filesCategorized, _services.EnvironmentServices.ActiveProject);
                NotifyGroupsUpdated();
            }
            
            return newGroup;
        }

        /// <summary>
        /// For each user-defined group, compares whether it holds the item with whether it is
        /// checked. If the two differ and a full update was asked for, it removes the item or adds
        /// a clone and records the change; new groups are listed under NewCategories.
        /// belongsToAnyGroup ends true when a pass keeps or adds the item in at least one group.
        /// </summary>
        private ScreenpartCategoriesUpdateResult UpdateScreenPartGrouping(ScreenpartToolboxItemViewModel screenPart, bool onlyUpdateUngroupedGroup)
        {
            var operationResult = new ScreenpartCategoriesUpdateResult(screenPart.ScreenPartFile);
            var ungroupedGroup = UngroupedGroup;
            var userDefinedGroups = Groups.Where(g => g.IsUserDefined);
            ScreenpartToolboxItemViewModel controlOnGroup = null;
            bool contains;
            var belongsToAnyGroup = false;
            // Check if "shouldBe" matches "is" state on each group...
            // if it belongs to a group, remove it and vice versa
            userDefinedGroups.ForEach(g =>
                                          {
                                              controlOnGroup = g.FindControl(screenPart);
                                              contains = controlOnGroup != null;
                                              if (!onlyUpdateUngroupedGroup && contains != g.IsChecked)
                                              {
                                                  if (contains)
                                                  {
                                                      // Is -> Should not
                                                      g.Controls.Remove(controlOnGroup);
                                                      operationResult.RemovedFromCategories.Add(g.Name);
                                                  }
                                                  else
                                                  {
                                                      // Should -> Ignore IsNew groups ( they belong to the same transaction )
                                                      if (g.IsNew)
                                                      {
                                                          operationResult.NewCategories.Add(g.Name);
                                                      }
                                                      else
                                                      {
                                                          operationResult.AddedToCategories.Add(g.Name);
                                                      }

                                                      // Should not -> Is
                                                      g.Controls.Add(screenPart.Clone());
                                                      belongsToAnyGroup = true;
                                                  }
                                              }
                                              else
                                              {
                                                  if (contains)
                                                  {
                                                      belongsToAnyGroup = true;
                                                  }
                                              }
                                          });

            // Ungrouped 
            controlOnGroup = ungroupedGroup.FindControl(screenPart);
            contains = (controlOnGroup != null);

            // Equal values mean the ungrouped group is wrong. Absent and in no group adds a clone;
            // present while in some group removes it. Example: an ungrouped item added to checked
            // group A is then removed from the ungrouped group.
            if (contains == belongsToAnyGroup)
            {
                if (!contains)
                {
                    ungroupedGroup.Controls.Add(screenPart.Clone());
                }
                else
                {
                    ungroupedGroup.Controls.Remove(controlOnGroup);
                }
            }

            return operationResult;
        }

        private void MarkAsDirty()
        {
            _dirty = true;
        }

        /// <summary>
        /// Rebuilds only when forced or when something has marked the toolbox dirty.
        /// </summary>
        private void Reload(bool forced = false)
        {
            if (forced || _dirty)
            {
                LoadControls();
            }
        }

        /// <summary>
        /// A file counts as a screenpart when its extension matches the screenpart document
        /// services' file extension.
        /// </summary>
        private IEnumerable<File> GetActiveProjectScreenParts()
        {
            return _project.EnumerateFiles(f => ScreenPartServices.FileExtension.Matches(f.Extension));
        }

        /// <summary>
        /// The item's search term and type name are both the file name without its extension.
        /// </summary>
        private ScreenpartToolboxItemViewModel CreateItem(File document, bool highlight)
        {
            return
                new ScreenpartToolboxItemViewModel(document, _services.ThumbnailServices,
                                                   _services.EnvironmentServices, this)
                {
                    SearchTerms = new System.Collections.ObjectModel.Collection<string>
                           {
                               document.NameWithoutExtension
                           },
                    TypeName = document.NameWithoutExtension,
                    Highlight = highlight
                };
        }

        /// <summary>
        /// _ignoreEvents stays set while Publish runs, so OnGroupsUpdated skips any delivery made
        /// during this call.
        /// </summary>
        private void NotifyGroupsUpdated()
        {
            _ignoreEvents = true;
            _services.EnvironmentServices.EventAggregator.GetEvent<ScreenPartGroupsUpdated>().Publish();
            _ignoreEvents = false;
        }

        private void LibrariesChanged(object sender, EventArgs e)
        {
            Reload(true);
        }

        /// <summary>
        /// After any undoable transaction, refreshes the thumbnails of the items registered through
        /// AddCurrentlyOpenedItem, passing a 500 delay to ToUiAction.
        /// </summary>
        private void UndoRedoServicesTransactionEnded(object sender, UndoableTransactionEndedEventArgs e)
        {
            if (_currentlyOpenedItems.Count > 0)
            {
                ActionExtensions.ToUiAction(() => _currentlyOpenedItems.ForEach(i => i.RefreshThumbnails()), 500);
            }
        }

        /// <summary>
        /// Shared with every group this view creates, and cleared on unbind.
        /// </summary>
        private readonly ProjectFilesContentMonitor _monitor;
        private readonly DispatcherTimer _showTimer;
        private readonly DispatcherTimer _clearTimer;
        private SubscriptionToken _activeDocumentChanged;
        private SubscriptionToken _referenceRefactorEnded;
        private SubscriptionToken _groupsUpdated;
        private SubscriptionToken _documentClosed;
        private SubscriptionToken _projectSaved;
        private SubscriptionToken _deleteStarted;
        private SubscriptionToken _deleteEnded;
        private SubscriptionToken _undoDeleted;
        private SubscriptionToken _deletedScreenpartsNoticeDismissed;
        private ViewDesignerServices _services;
        /// <summary>
        /// Set only while NotifyGroupsUpdated publishes.
        /// </summary>
        private bool _ignoreEvents;
        private DataDocument _projectDocument;
        private Project _project;
        private IDocumentServices _screenPartServices;
        /// <summary>
        /// Set by outside changes and cleared by LoadControls; Reload rebuilds only while it is set
        /// or when forced.
        /// </summary>
        private bool _dirty;
        /// <summary>
        /// Saved by LoadControls before it clears the groups, and read when the groups are rebuilt.
        /// </summary>
        private readonly Dictionary<string, bool> _expandedState;
        /// <summary>
        /// Emptied on every LoadControls, so registrations last until the next rebuild.
        /// </summary>
        private readonly List<ScreenpartToolboxItemViewModel> _currentlyOpenedItems; 
    }
}
