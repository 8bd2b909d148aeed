using System.Collections.Generic;
using Infragistics.Prototypes.Extensions.Commands;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Shell.Controls;
using Infragistics.UX.Logging;

namespace Infragistics.Prototypes.Shell.ApplicationTabs
{
    /// <summary>
    ///   ViewModel for managing open projects, displayed as tabbed children.
    /// </summary>
    public class ApplicationTabsSampleViewModel : ApplicationTabsViewModel
    {
        /// <summary>
        /// Per project, the last document number handed out, so sample document names keep counting
        /// up.
        /// </summary>
        private readonly Dictionary<ProjectTabViewModel, int> _lastDocNumber;
        /// <summary>
        /// Per project, its 1-based project number used in document names.
        /// </summary>
        private readonly Dictionary<ProjectTabViewModel, int> _projectIndex;
        private int _lastProject;

        /// <summary>
        ///   Initializes a new instance of the ApplicationTabsSampleViewModel class.
        /// </summary>
        public ApplicationTabsSampleViewModel()
        {
            this._lastDocNumber = new Dictionary<ProjectTabViewModel, int>();
            this._projectIndex = new Dictionary<ProjectTabViewModel, int>();
            // Seeds the sample with Project 1 holding Doc 1.1 to 1.3 and Project 2 holding Doc 2.1
            // to 2.4.
            ProjectTabViewModel project1 = this.AddProject();
            AddDocumentToProject(project1);
            AddDocumentToProject(project1);
            AddDocumentToProject(project1);

            ProjectTabViewModel project2 = this.AddProject();
            AddDocumentToProject(project2);
            AddDocumentToProject(project2);
            AddDocumentToProject(project2);
            AddDocumentToProject(project2);
        }

        /// <summary>
        ///   Adds a project to the sample application.
        /// </summary>
        [LocalizationRequired(false)]
        public ProjectTabViewModel AddProject()
        {
            // Increment before use so numbering starts at 1.
            this._lastProject++;

            var projectTabViewModel = new ProjectTabViewModel("Project " + this._lastProject, this.OnProjectTabClose, this);
            // Both dictionaries are filled here; AddDocumentToProject throws KeyNotFoundException
            // for a tab not created by AddProject.
            this._lastDocNumber.Add(projectTabViewModel, 0);
            this._projectIndex.Add(projectTabViewModel, this._lastProject);
            base.Add(projectTabViewModel);

            return projectTabViewModel;
        }

        /// <summary>
        ///   Adds a document to the sample application.
        /// </summary>
        /// <param name = "project"></param>
        [LocalizationRequired(false)]
        public void AddDocumentToProject(ProjectTabViewModel project)
        {
            this._lastDocNumber[project]++;
            // For example, the third document of the second project is named "Doc 2.3".
            project.AddDocument("Doc " + this._projectIndex[project] + "." + this._lastDocNumber[project]);
        }

        /// <summary>
        ///   Adds a document to the currently selected project in the sample application.
        /// </summary>
        public void AddDocumentToCurrentProject()
        {
            foreach (ProjectTabViewModel projectTabItem in this.Items)
            {
                // TabItem must already be attached by the view, or this dereference fails.
                if (projectTabItem.TabItem.IsSelected)
                {
                    AddDocumentToProject(projectTabItem);
                }
            }
        }
    }
}
