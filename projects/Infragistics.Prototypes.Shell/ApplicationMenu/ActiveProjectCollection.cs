/*
 * Holds the projects offered for selection, each wrapped in an ActiveProject, and tracks the
 * selected entry together with the one selected before it. Populate rebuilds the list and picks an
 * initial selection. SelectProject and AddNewProject change the selection afterwards. Every change
 * to SelectedItem raises PropertyChanged through NotifyPropertyChanged. AddNewProject with null
 * relies on the remembered previous selection to revert.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Infragistics.Prototypes.Model;
using Infragistics.UX.Logging;

namespace Infragistics.Prototypes.Shell.ApplicationMenu
{
    public class ActiveProjectCollection : ObservableCollection<ActiveProject>, INotifyPropertyChanged
    {
        private ActiveProject _selectedItem;
        private ActiveProject _previousSelectedItem;

        public ActiveProject SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                // Every assignment shifts the current item into the previous slot, even when the
                // value is unchanged. Selecting A and then B leaves A remembered, so a later
                // AddNewProject(null) restores A.
                _previousSelectedItem = SelectedItem;
                _selectedItem = value;
                NotifyPropertyChanged("SelectedItem");
            }
        }

        public void Populate(IEnumerable<Project> projects, Project projectToSelect, bool addNewOption = false)
        {
            Clear();

            if(projects != null)
            {
                foreach (var p in projects)
                {
                    // Null entries and loose-file projects never get an entry in the list.
                    if(p != null && !p.IsForLooseFiles)
                        Add(
                        new ActiveProject
                        {
                            Project = p
                        });
                }
            }

            if(addNewOption)
            {
                Insert(0,
                       new ActiveProject
                       {
                           IsNewProject = true,
                           Name = SR.NewDesign_NewProject
                       });
            }

            var projectToSelectFromProjects = Items.FirstOrDefault(x => x.Project == projectToSelect);
            // With no matching entry, the new-project entry at index 0 is selected if it was
            // added; otherwise the selection is cleared. For example, with addNewOption true and
            // an unlisted project, the new entry becomes selected.
            SelectedItem = projectToSelectFromProjects ?? (addNewOption ? this[0] : null);
        }

        public void SelectProject(Project project)
        {
            // The project must not be null, because IsForLooseFiles is read first. A project with
            // no entry in the list sets SelectedItem to null.
            if (project.IsForLooseFiles)
                return;

            SelectedItem = this.FirstOrDefault(activeProject => activeProject.Project == project);
        }



        public void AddNewProject(Project projectToAdd)
        {
            if (projectToAdd == null)
            {
                SelectedItem = _previousSelectedItem;
                return;
            }
                
            
            Add(
                        new ActiveProject
                        {
                            Project = projectToAdd
                        });

            // The entry just appended is last, so it becomes the selection. No check is made for
            // an entry already holding the same project.
            SelectedItem = this[Count - 1];
        }

        [LocalizationRequired(false)]
        private void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged == null)
                return;

            PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public new event PropertyChangedEventHandler PropertyChanged;
    }
}
