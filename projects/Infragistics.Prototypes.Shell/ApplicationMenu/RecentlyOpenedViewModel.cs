/*
 * Keeps the application menu's recently opened list, wrapping projects and their designs in view
 * models held in sorted collections. The list is loaded once from the environment's recent-project
 * preferences and then kept in step through that collection's change events. The selection tracks
 * a chosen project, and a second property holds the selected-or-hovered project, falling back to
 * the selection. Opening a project or design goes through the shell services. If the open fails,
 * the entry is dropped and the user sees either the not-found dialog or the general error handler.
 * Each removal records the selection at that moment, so that a project added again can be selected
 * again.
 */
using Infragistics.Models.Data;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Services;
using System.Collections.Generic;
using System.Linq;
 
namespace Infragistics.Prototypes.Shell.ApplicationMenu
{
    public class RecentlyOpenedViewModel : ViewModelBase
    {
        private RecentlyOpenedProjectViewModel _selectedProject;
        /// <summary>
        /// Set by every RemoveProject call. It is read when preferences are added, to decide
        /// whether to drop a duplicate entry and whether to move the selection onto the new entry.
        /// </summary>
        private RecentlyOpenedItemViewModel _selectedProjectBeforeRemove;
        private RecentlyOpenedProjectViewModel _selectedOrHoveredProject;

        public RecentlyOpenedViewModel(IShellServices services)
        {
            Services = services;
            RecentlyOpenedProjects = new SortedObservableCollection<RecentlyOpenedProjectViewModel>(new RecentlyOpenedItemComparer());
            RecentlyOpenedDesigns = new SortedObservableCollection<RecentlyOpenedItemViewModel>(new RecentlyOpenedItemComparer());
            LoadProjects(services.EnvironmentServices.GetRecentlyUsedProjects());
            // Selects the first project in sort order, or null when the list is empty.
            SelectedProject = RecentlyOpenedProjects.FirstOrDefault();
        }

        public RecentlyOpenedProjectViewModel SelectedProject
        {
            get
            {
                return _selectedProject;
            }
            set
            {
                // Only a different, non-null project triggers FilterDesigns. Null is still stored
                // and passed on to SelectedOrHoveredProject.
                if (_selectedProject != value && value != null)
                {
                    _selectedProject = value;
                    _selectedProject.FilterDesigns();
                }
                _selectedProject = value;

                SelectedOrHoveredProject = value;
                RaisePropertyChanged("SelectedProject");
            }
        }

        public RecentlyOpenedProjectViewModel SelectedOrHoveredProject
        {
            get
            {
                return _selectedOrHoveredProject;
            }
            set
            {
                // A null value means hovering has ended, so the property goes back to
                // SelectedProject. Setting the same non-null value changes nothing but still
                // raises the change notification.
                if (_selectedOrHoveredProject != value && value != null)
                {
                    _selectedOrHoveredProject = value;
                }
                else if(value == null)
                {
                    _selectedOrHoveredProject = _selectedProject;
                }
                RaisePropertyChanged("SelectedOrHoveredProject");
            }
        }

        public SortedObservableCollection<RecentlyOpenedProjectViewModel> RecentlyOpenedProjects { get; private set; }
        public SortedObservableCollection<RecentlyOpenedItemViewModel> RecentlyOpenedDesigns { get; private set; }

        internal IShellServices Services { get; private set; }

        /// <summary>
        /// Goes through the selected project, so SelectedProject must be non-null here.
        /// </summary>
        public void DeleteDesign(RecentlyOpenedItemViewModel recentlyOpenedItem)
        {
            SelectedProject.RemoveDesign(recentlyOpenedItem);
        }

        /// <summary>
        /// Only asks the environment to drop the reference. The list itself changes only through
        /// OnProjectPreferencesCollectionChanged, when the preferences collection reports the
        /// removal.
        /// </summary>
        public void DeleteProject(RecentlyOpenedProjectViewModel recentlyOpenedProject)
        {
            Services.EnvironmentServices.RemoveRecentlyUsedReference(recentlyOpenedProject.Reference);
        }

        internal void OpenSelectedProject()
        {
            OpenProject(SelectedProject);
        }

        internal void OpenProject(RecentlyOpenedProjectViewModel project)
        {
            if (project != null)
            {
                // The callback receives the open result. On failure, the project is removed from
                // the list. FilePathNotFound shows the not-found dialog with a no-op callback, and
                // any other error goes to HandleOpenError.
                Services.OpenAndActivate(project.File, x => {
                    if (!x.Succeeded)
                    {
                        RemoveProject(project.Reference);
                        if (x.Is(ServiceError.FilePathNotFound))
                        {
                            RecentlyOpenedNotFound.ShowDialog(Services, () => { });
                        }
                        else
                        {
                            Services.HandleOpenError(x);
                        }
                    }
                });
            }
        }

        internal void OpenSelectedDesign()
        {
            // SelectedProject must be non-null. A null SelectedDesign is ignored by OpenDesign.
            OpenDesign(SelectedProject.SelectedDesign);
        }

        internal void OpenDesign(RecentlyOpenedItemViewModel design)
        {
            if (design != null)
            {
                // The reference and project are captured now, so the callback removes the design
                // from the project that was selected when the open began, even if the selection
                // changes before it runs.
                DocRef selectedReference = design.Reference;
                RecentlyOpenedProjectViewModel selectedProject = SelectedProject;

                Services.OpenAndActivate(design.File, x => {
                    if (!x.Succeeded)
                    {
                        selectedProject.RemoveDesign(selectedReference);
                        if (x.Is(ServiceError.FilePathNotFound))
                        {
                            RecentlyOpenedNotFound.ShowDialog(Services, () => {});
                        }
                        else
                        {
                            Services.HandleOpenError(x);
                        }
                    }
                });
            }
        }

        private void LoadProjects(DataCollection<ProjectPreferences> projectPreferences)
        {
            // The handler is subscribed before loading, so later additions and removals are
            // mirrored. The loop walks a copy because RemoveRecentlyUsedReference inside it may
            // change the source collection.
            projectPreferences.CollectionChanged += OnProjectPreferencesCollectionChanged;
            List<ProjectPreferences> projectPreferencesCollection = projectPreferences.ToList();
            foreach (ProjectPreferences preferences in projectPreferencesCollection)
            {
                RecentlyOpenedProjectViewModel recentlyOpenedProjectViewModel = new RecentlyOpenedProjectViewModel(Services)
                {
                    IsLoose = preferences.Project.IsLoose,
                    Reference = preferences.Project.Reference,
                    LastOpened = preferences.Project.LastOpened
                };

                // Loose projects are kept even when no file exists on disk. A non-loose project
                // whose file is missing is removed from the environment's recent list instead of
                // being shown.
                if (System.IO.File.Exists(recentlyOpenedProjectViewModel.File.FullName) || preferences.Project.IsLoose)
                {
                    RecentlyOpenedProjects.Add(recentlyOpenedProjectViewModel);
                    recentlyOpenedProjectViewModel.LoadDesigns(preferences.RecentlyUsedItems);
                }
                else
                {
                    Services.EnvironmentServices.RemoveRecentlyUsedReference(recentlyOpenedProjectViewModel.Reference);
                }
            }
        }
        
        /// <summary>
        /// Only the first element of NewItems and of OldItems is handled.
        /// </summary>
        private void OnProjectPreferencesCollectionChanged(object sender, DataCollectionChangedEventArgs e)
        {
            if (e.NewItems != null && e.NewItems.Length > 0)
            {
                ProjectPreferences projectPreferences = e.NewItems[0] as ProjectPreferences;
                if (projectPreferences != null)
                {
                    // An entry with the new preferences' reference is removed before adding, but
                    // only when a project was captured at an earlier removal and that project is
                    // still listed. This call also captures the current selection again.
                    if (_selectedProjectBeforeRemove != null)
                    {
                        if (RecentlyOpenedProjects.FirstOrDefault(x => x.Reference == _selectedProjectBeforeRemove.Reference) != null)
                        {
                            RemoveProject(projectPreferences);
                        }
                    }
                    RecentlyOpenedProjectViewModel recentlyOpenedProject = new RecentlyOpenedProjectViewModel(Services)
                    {
                        IsLoose = projectPreferences.Project.IsLoose,
                        Reference = projectPreferences.Project.Reference,
                        LastOpened = projectPreferences.Project.LastOpened
                    };
                    RecentlyOpenedProjects.Add(recentlyOpenedProject);
                    recentlyOpenedProject.LoadDesigns(projectPreferences.RecentlyUsedItems);
                }

                if (projectPreferences != null && _selectedProjectBeforeRemove != null)
                {
                    // The new entry is selected when the captured project's root folder equals the
                    // absolute path of the added reference, so the selection follows a project
                    // that was removed and added back.
                    if (_selectedProjectBeforeRemove.File.RootFolder.FullName == FileExtensions.GetAbsolutePath(projectPreferences.Project.Reference.FullName))
                    {
                        SelectedProject = RecentlyOpenedProjects.FirstOrDefault(x => x.Reference == projectPreferences.Project.Reference);
                    }
                }
            }

            if (e.OldItems != null && e.OldItems.Length > 0)
            {
                // Mirrors a removal from the environment: the matching entry is dropped and the
                // current selection is captured.
                ProjectPreferences projectPreferences = e.OldItems[0] as ProjectPreferences;
                RemoveProject(projectPreferences);
            }
        }

        /// <summary>
        /// Records the current selection first, then drops the first entry whose Reference equals
        /// the given one. A null argument or no match only updates the captured selection.
        /// </summary>
        private void RemoveProject(ProjectPreferences projectPreferences)
        {
            _selectedProjectBeforeRemove = SelectedProject;
            if (projectPreferences != null)
            {
                RecentlyOpenedProjectViewModel project = RecentlyOpenedProjects.FirstOrDefault(x=>x.Reference == projectPreferences.Project.Reference);
                if (project != null)
                {
                    RecentlyOpenedProjects.Remove(project);
                }
            }
        }

        /// <summary>
        /// Used after a failed open. Unlike DeleteProject, it leaves the environment's recent list
        /// untouched.
        /// </summary>
        private void RemoveProject(DocRef reference)
        {
            _selectedProjectBeforeRemove = SelectedProject;
            if (reference != null)
            {
                RecentlyOpenedProjectViewModel project = RecentlyOpenedProjects.FirstOrDefault(x => x.Reference == reference);
                if (project != null)
                {
                    RecentlyOpenedProjects.Remove(project);
                }
            }
        }
    }
}
