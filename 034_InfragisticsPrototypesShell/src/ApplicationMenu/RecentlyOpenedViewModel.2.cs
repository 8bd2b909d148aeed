/*
 * Top-level view model for the recent-items menu, holding the newest-first list of recent
 * projects, the selected project and a selected-or-hovered project used for display. The
 * constructor loads projects from the environment's recently used projects and subscribes to that
 * collection, so later additions and removals there are copied into RecentlyOpenedProjects. Open
 * requests go through Services.OpenAndActivate. If an open fails, the entry is removed locally and
 * then either the not-found dialog is shown or the error goes to HandleOpenError. Removing a
 * project records the current selection first, so the change handler can reselect the project when
 * it is added again.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Commands;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Services;

namespace Infragistics.Prototypes.Shell.ApplicationMenu
{
    public class RecentlyOpenedViewModel : ViewModelBase
    {

        private RecentlyOpenedProjectViewModel _selectedProject;
        /// <summary>
        /// Snapshot of SelectedProject taken by both RemoveProject overloads; the CollectionChanged
        /// handler reads it to decide whether to replace an existing entry and whether to reselect
        /// the project that was added again.
        /// </summary>
        private RecentlyOpenedItemViewModel _selectedProjectBeforeRemove;
        /// <summary>
        /// The project shown for hover or selection; setting it to null makes it fall back to
        /// SelectedProject.
        /// </summary>
        private RecentlyOpenedProjectViewModel _selectedOrHoveredProject;

        public RecentlyOpenedViewModel(IShellServices services)
        {
            this.Services = services;

            RecentlyOpenedProjects = new SortedObservableCollection<RecentlyOpenedProjectViewModel>(new RecentlyOpenedItemComparer());
            RecentlyOpenedDesigns = new SortedObservableCollection<RecentlyOpenedItemViewModel>(new RecentlyOpenedItemComparer());
            
            // Must run after both collections are created and Services is set, because
            // LoadProjects builds project view models with Services.
            LoadProjects(services.EnvironmentServices.GetRecentlyUsedProjects());

            // The first entry is the newest because of the sort order; the selection is null when
            // there are no projects.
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
                // A different, non-null project has its designs checked against the disk each time
                // it becomes selected; selecting the same instance again, or setting null, skips
                // that check.
                if (_selectedProject != value && value != null )
                {
                    _selectedProject = value;
                    _selectedProject.FilterDesigns();
                } 
                // Assigned again so that null also clears the selection; the chosen project also
                // becomes the selected-or-hovered one.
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
                
                // Null means hovering ended, so the value reverts to _selectedProject; setting the
                // same value changes nothing but still raises the notification.
                if (_selectedOrHoveredProject != value && value != null )
                {
                    _selectedOrHoveredProject = value;
                } else if( value == null )
                {
                    _selectedOrHoveredProject = _selectedProject;
                }
                RaisePropertyChanged("SelectedOrHoveredProject");
            }
        }

        public SortedObservableCollection<RecentlyOpenedProjectViewModel> RecentlyOpenedProjects
        {
            get;
            private set;
        }

        public SortedObservableCollection<RecentlyOpenedItemViewModel> RecentlyOpenedDesigns
        {
            get;
            private set;
        }

        internal IShellServices Services { get; private set; }

        public void DeleteDesign( RecentlyOpenedItemViewModel recentlyOpenedItem )
        {
            // The argument's static type picks the RemoveDesign overload that also removes the
            // reference from the environment; the design is removed from the currently selected
            // project.
            SelectedProject.RemoveDesign( recentlyOpenedItem );
        }

        public void DeleteProject(RecentlyOpenedProjectViewModel recentlyOpenedProject)
        {
            // Only the environment entry is removed here; the local list changes in
            // OnProjectPreferencesCollectionChanged if the source collection reports the removal.
            this.Services.EnvironmentServices.RemoveRecentlyUsedReference(recentlyOpenedProject.Reference);
        }      
     
        internal void OpenSelectedProject()
        {
            OpenProject(SelectedProject);       
        }

        internal void OpenProject(RecentlyOpenedProjectViewModel project)
        {
            if (project == null)
            {
                return;
            }

            // On failure, the project is removed from the local list by its reference; a missing
            // document shows the not-found dialog with an empty callback, and any other error goes
            // to HandleOpenError. A successful open does nothing here.
            Services.OpenAndActivate(project.File, x => {if(!x.Succeeded){RemoveProject(project.Reference);if(x.Is(ServiceError.DocumentDoesNotExist)){RecentlyOpenedNotFound.ShowDialog(this.Services,()=>{});}else{this.Services.HandleOpenError(x);}} });
        }

        internal void OpenSelectedDesign()
        {
            OpenDesign(SelectedProject.SelectedDesign);
        }

        internal void OpenDesign(RecentlyOpenedItemViewModel design)
        {
            if (design != null)
            {
                // Copied into locals so the callback uses the project that was selected when
                // OpenDesign ran, not whatever SelectedProject holds when the callback runs.
                DocRef selectedReference = design.Reference;
                
                RecentlyOpenedProjectViewModel selectedProject = SelectedProject;
                Services.OpenAndActivate(
                    design.File, 
                    result => 
                        {
                            if (!result.Succeeded)
                            {
                                // The DocRef overload removes the design only from the local list,
                                // not from the environment.
                                selectedProject.RemoveDesign(selectedReference);

                                if(result.Is(ServiceError.DocumentDoesNotExist))
                                {
                                    RecentlyOpenedNotFound.ShowDialog(this.Services,()=>{});
                                }else
                                {
                                    this.Services.HandleOpenError(result);
                                }
                            }
                        }
                );
            }
        }

        private void LoadProjects(DataCollection<ProjectPreferences> projectPreferences)
        {
            // The handler is subscribed first so later changes are copied across; iterating over a
            // copy keeps the loop valid if RemoveRecentlyUsedReference changes the source
            // collection.
            projectPreferences.CollectionChanged += OnProjectPreferencesCollectionChanged;

            List<ProjectPreferences> projectPrefs = projectPreferences.ToList();

            foreach (ProjectPreferences projectPreference in projectPrefs)
            {
                var recentlyOpenedProject = 
                    new RecentlyOpenedProjectViewModel(Services)
                    {
                        IsLoose = projectPreference.Project.IsLoose,
                        Reference = projectPreference.Project.Reference,                        
                        LastOpened = projectPreference.Project.LastOpened
                    };


                // Loose projects are kept even when no file exists; a non-loose project whose file
                // is missing is removed from the environment's list instead of being shown, and
                // its designs are not loaded.
                if (System.IO.File.Exists(recentlyOpenedProject.File.FullName) || projectPreference.Project.IsLoose)
                {
                    RecentlyOpenedProjects.Add(recentlyOpenedProject);
                    recentlyOpenedProject.LoadDesigns(projectPreference.RecentlyUsedItems);
                }
                else 
                {
                    Services.EnvironmentServices.RemoveRecentlyUsedReference(recentlyOpenedProject.Reference);
                }
            }
        }

        private void OnProjectPreferencesCollectionChanged(object sender, DataCollectionChangedEventArgs e)
        {
            // Only the first new item and the first old item are processed.
            if (e.NewItems != null && e.NewItems.Length > 0)
            {
                var projectPreferences = e.NewItems[0] as ProjectPreferences;
                if (projectPreferences != null)
                {
                    // If an earlier removal left a snapshot whose project is still listed, the
                    // existing entry with the added project's reference is dropped, so the added
                    // project replaces it instead of appearing twice. This call also overwrites
                    // the snapshot with the current SelectedProject before the reselection check
                    // below.
                    if (_selectedProjectBeforeRemove != null)
                    {
                        if (RecentlyOpenedProjects.FirstOrDefault(x => x.Reference == _selectedProjectBeforeRemove.Reference) != null)
                        {                            
                            RemoveProject(projectPreferences);
                        }
                    }

                    var recentlyOpenedProject = new RecentlyOpenedProjectViewModel(Services)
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
                    // Reselects the new entry when the snapshot project's root folder path equals
                    // the absolute form of the added project's reference path.
                    if(_selectedProjectBeforeRemove.File.RootFolder.FullName == projectPreferences.Project.Reference.FullName.GetAbsolutePath())
                    {
                        SelectedProject = RecentlyOpenedProjects.FirstOrDefault(x => x.Reference == projectPreferences.Project.Reference);
                    }
                }
            }

            if (e.OldItems != null && e.OldItems.Length > 0)
            {
                var projectPreferences = e.OldItems[0] as ProjectPreferences;
                // A removal in the source collection removes the local entry whose reference
                // matches the old item's project.
                RemoveProject(projectPreferences);
            }
        }
        
        
        private void RemoveProject(ProjectPreferences projectPreferences)
        {
            // The snapshot is taken before the removal, even when nothing matches.
            _selectedProjectBeforeRemove = SelectedProject;

            if (projectPreferences != null)
            {
                RecentlyOpenedProjectViewModel toBeRemovedProject = RecentlyOpenedProjects.FirstOrDefault(x => x.Reference == projectPreferences.Project.Reference);

                if (toBeRemovedProject != null)
                {
                    RecentlyOpenedProjects.Remove(toBeRemovedProject);
                }
            }
        }

        private void RemoveProject(DocRef reference)
        {
            // Same snapshot and removal as the overload above, keyed by a DocRef; OpenProject's
            // failure path uses this one.
            _selectedProjectBeforeRemove = SelectedProject;

            if (reference != null)
            {
                RecentlyOpenedProjectViewModel toBeRemovedProject = RecentlyOpenedProjects.FirstOrDefault(x => x.Reference == reference);

                if (toBeRemovedProject != null)
                {
                    RecentlyOpenedProjects.Remove(toBeRemovedProject);
                }
            }
        }
    }
}
