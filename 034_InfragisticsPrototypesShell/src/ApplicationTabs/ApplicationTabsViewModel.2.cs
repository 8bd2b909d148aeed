using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Ide;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.Events;

namespace Infragistics.Prototypes.Shell.ApplicationTabs
{
    /// <summary>
    ///   ViewModel for managing open projects, displayed as tabbed children.
    /// </summary>
    public class ApplicationTabsViewModel : ObservableCollection<ProjectTabViewModel>, IDisposable
    {
        private ProjectTabViewModel _closingProjectTabViewModel;
        private IShellServices _services;
        private ProjectTabViewModel _projectToExclude;

        /// <summary>
        ///   Gets or sets whether we are removing projects after closing the shell.
        /// </summary>
        internal bool IsDisposing { get; set; }

        /// <summary>
        ///   Disposes the ApplicationTabsViewModel.
        /// </summary>
        public void Dispose()
        {
            // Iterate over a snapshot because Unbind removes each child from this collection,
            // which would invalidate a live enumeration.
            var childrenCopy = this.ToList();
            foreach (ProjectTabViewModel child in childrenCopy)
            {
                this.IsDisposing = true;
                this.Unbind(child);
            }
        }

        /// <summary>
        ///   Adds a (empty) project to the view.
        /// </summary>
        /// <param name = "project"/>
        /// <param name="services"/>
        /// <returns>
        ///   <c>true</c> if succeeds; otherwise, <c>false</c>.
        /// </returns>
        internal bool Add(Project project, IShellServices services)
        {
            // A null project or one already shown as a tab is refused, so each project has at most
            // one tab.
            if (project == null || this.Any(x => x.Project == project))
            {
                return false; 
            }

            var projectViewModel = new ProjectTabViewModel(project, services, this.OnProjectTabClose, this);
            // The tab listens for ProjectClosedEvent; Unbind unsubscribes it, so every tab added
            // here must leave through Unbind or it stays subscribed.
            services.EventAggregator.GetEvent<ProjectClosedEvent>().Subscribe(projectViewModel.OnProjectClosed);
            base.Add(projectViewModel);

            return true;
        }

        /// <summary>
        ///   Adds a document to the view.
        /// </summary>
        /// <param name = "openItem"/>
        /// <param name="services"/>
        internal void Add(OpenItem openItem, IShellServices services)
        {
            // Services are only captured here, so CloseProjects and the unsubscribes in Unbind do
            // nothing until a document has been added at least once.
            this._services = services;
            ProjectTabViewModel projectTabViewModel = this.Items.FirstOrDefault(x => x.Project == openItem.Project);
            if (projectTabViewModel != null)
            {
                // add document to previously created project
                projectTabViewModel.AddDocument(openItem);
            }
            else
            {
                
                // create new project and add document
                projectTabViewModel = new ProjectTabViewModel(openItem.Project, services, this.OnProjectTabClose, this);
                services.EventAggregator.GetEvent<ProjectClosedEvent>().Subscribe(projectTabViewModel.OnProjectClosed);
                base.Add(projectTabViewModel);
                projectTabViewModel.AddDocument(openItem);
            }
        }

        /// <summary>
        ///   Switch to the next (or previous) recently used tab in the currently active project.
        /// </summary>
        /// <param name="direction">The navigation direction.</param>
        internal void GotoRecentlyUsedTab(System.Windows.FlowDirection direction)
        {
            // Every selected project with documents is handled, though normally only one project
            // tab is selected.
            foreach (ProjectTabViewModel projectTabControl in this.Items)
            {
                // find the selected project tab and appropriately select the recently used tab
                if (projectTabControl.TabItem.IsSelected && projectTabControl.Documents.Count > 0)
                {
                    // The tab control is flagged as in a Ctrl cycle before moving, and
                    // StopRecentlyUsedCycle clears the flag when the cycle ends.
                    projectTabControl.Documents[0].ParentTabControl.IsCtrlPressed = true;
                    projectTabControl.Documents[0].ParentTabControl.GotoRecentlyUsedTab(direction);
                }
            }
        }

        /// <summary>
        ///   Stop cycling through the recently used tabs in the currently active project.
        /// </summary>
        internal void StopRecentlyUsedCycle()
        {
            foreach (ProjectTabViewModel projectTabControl in this.Items)
            {
                // find the selected project tab and stop cycling through recently used tabs
                if (projectTabControl.TabItem.IsSelected && projectTabControl.Documents.Count > 0 &&
                    projectTabControl.Documents[0].ParentTabControl != null)
                {
                    projectTabControl.Documents[0].ParentTabControl.IsCtrlPressed = false;
                }
            }
        }

        /// <summary>
        ///   Answers whether the specified openItem is new (not already opened).
        /// </summary>
        /// <param name = "openItem"/>
        internal bool IsNewItem(OpenItem openItem)
        {
            // A project with no tab means the item cannot be open yet; otherwise the project tab
            // decides by its own documents.
            ProjectTabViewModel projectTabViewModel = this.Items.FirstOrDefault(x => x.Project == openItem.Project);
            if (projectTabViewModel == null)
            {
                return true;
            }

            DocumentTabViewModel documentTabViewModel = projectTabViewModel.FindDocument(openItem);
            return documentTabViewModel == null;
        }

        /// <summary>
        ///   Selects the specified openItem.
        /// </summary>
        /// <param name="openItem"/>
        internal void Select(OpenItem openItem)
        {
            ProjectTabViewModel projectTabViewModel = this.Items.FirstOrDefault(x => x.Project == openItem.Project);
            if (projectTabViewModel == null)
            {
                return;
            }

            DocumentTabViewModel documentTabViewModel = projectTabViewModel.Documents.FirstOrDefault(x => x.OpenItem == openItem);
            // The document's TabItem is null until a view has attached it, and selecting is
            // skipped in that case.
            if (documentTabViewModel != null && documentTabViewModel.TabItem != null)
            {
                documentTabViewModel.TabItem.IsSelected = true;
            }
        }

        /// <summary>
        ///   Closes all projects, besides the specified project to exclude.
        /// </summary>
        /// <param name = "projectToExclude"/>
        internal void CloseProjects(ProjectTabViewModel projectToExclude)
        {
            if (_services != null)
            {
                // The excluded tab is remembered so AfterConfirmCloseProjectAction can skip
                // removing it once confirmation returns.
                this._projectToExclude = projectToExclude;
                this._services.CloseProjects(this.Where(x => x != projectToExclude).Select(x => x.Project), this.AfterConfirmCloseProjectAction);                
            }
        }

        /// <summary>
        ///   Closes the specified project tab.
        /// </summary>
        /// <param name = "projectTabViewModel"/>
        internal void CloseProjectTab(ProjectTabViewModel projectTabViewModel)
        {
            if (projectTabViewModel != null)
            {
                // Remove first so the collection no longer holds the tab while its children close;
                // Unbind then calls Remove again, which is a no-op for a missing item.
                base.Remove(projectTabViewModel);
                projectTabViewModel.CloseChildren();
                this.Unbind(projectTabViewModel);
            }
        }

        /// <summary>
        ///   Occurs when a request to close the specified project was made.
        /// </summary>
        /// <param name = "projectTabViewModel"/>
        protected void OnProjectTabClose(ProjectTabViewModel projectTabViewModel)
        {
            // Only one pending close is tracked; a second request before the callback overwrites
            // the first.
            this._closingProjectTabViewModel = projectTabViewModel;
            projectTabViewModel.CloseProject(this.AfterConfirmCloseProjectAction);
        }

        private void AfterConfirmCloseProjectAction(SaveResult result)
        {
            // Callbacks that arrive with no pending tab, such as from CloseProjects without a
            // prior tab close request, are ignored.
            if (this._closingProjectTabViewModel == null)
            {
                return;
            }

            // The closing flag is cleared even on cancel so the tab can be closed again later.
            this._closingProjectTabViewModel.IsClosing = false;
            if (result.IsCanceled)
            {
                return;
            }

            if (this._closingProjectTabViewModel != this._projectToExclude)
            {
                this.CloseProjectTab(this._closingProjectTabViewModel);
            }

            // State is reset only on a confirmed close; after a cancel the pending tab and
            // exclusion remain set.
            this._projectToExclude = null;
            this._closingProjectTabViewModel = null;
        }

        private void Unbind(ProjectTabViewModel projectTabViewModel)
        {
            base.Remove(projectTabViewModel);

            // Without captured services there is nothing to unsubscribe from, but the tab is still
            // removed and unbound.
            if (_services != null)
            {
                this._services.EventAggregator.GetEvent<DocumentClosedEvent>().Unsubscribe(projectTabViewModel.OnDocumentClosed);
                this._services.EventAggregator.GetEvent<ActiveProjectChangedEvent>().Unsubscribe(projectTabViewModel.OnActiveProjectChanged);
                this._services.EventAggregator.GetEvent<ProjectSavedEvent>().Unsubscribe(projectTabViewModel.OnProjectSaved);
                this._services.EventAggregator.GetEvent<ProjectClosedEvent>().Unsubscribe(projectTabViewModel.OnProjectClosed);                
            }

            projectTabViewModel.Unbind();
        }
    }
}
