/*
 * Tracks which project tab, and which document inside it, is active, and moves activation between
 * them. Each public activation runs inside Execute, which refuses re-entrant calls. The activation
 * then invokes the two owner-supplied change actions, sets the tab view models' flags and calls
 * UpdateActivation. UpdateActivation deactivates what was active before and tells the shell
 * services which open item or project file is now active. Initialize must be called and both
 * actions set before any activation, because they are used without null checks.
 */
using System;
using System.Linq;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Services;

namespace Infragistics.Prototypes.Shell.ApplicationTabs
{
    public class ActiveTabServices
    {
        private readonly IShellServices _shellServices;
        private ApplicationTabsViewModel _tabs;
        private ActiveInfo _activeInfo;
        /// <summary>
        /// Set while an activation runs, so a nested activation request made during it returns
        /// false instead of running.
        /// </summary>
        private bool _frozen;

        public ActiveTabServices(IShellServices shellServices)
        {
            _shellServices = shellServices;
        }

        public Action<ApplicationTabsViewModel, ProjectTabViewModel> ChangeActiveProjectAction { get; set; }
        public Action<ProjectTabViewModel, DocumentTabViewModel> ChangeActiveDocumentAction { get; set; }

        public void Initialize(ApplicationTabsViewModel tabs)
        {
            _tabs = tabs;
            ApplicationTabsViewModel.InitializeServices(this);
            ProjectTabViewModel.InitializeServices(this);
        }

        /// <summary>
        /// Null clears all activation, a project that has an active document reactivates that
        /// document, and any other project shows its home content. The result is false when the
        /// request was refused.
        /// </summary>
        public bool ActivateProject(ProjectTabViewModel project)
        {
            if (project == null)
            {
                return DeactivateEverything();
            }

            var activeDocument = project.Documents.FirstOrDefault(d => d.IsActive);
            if (activeDocument != null)
            {
                return ActivateDocument(activeDocument);
            }

            return ActivateHome(project);
        }

        public bool DeactivateEverything()
        {
            return Execute(() =>
                               {
                                   _tabs.ActiveProject = null;
                                   UpdateActivation(null);
                               });
        }

        public bool ActivateHome(ProjectTabViewModel project)
        {
            return Execute(() =>
                               {
                                   ChangeActiveProjectAction(_tabs, project);
                                   ChangeActiveDocumentAction(project, null);

                                   // Home content has no document, so the new ActiveInfo carries a
                                   // null document and UpdateActivation activates the project file
                                   // instead of an open item.
                                   project.IsHomeContentActive = true;
                                   project.IsActive = true;
                                   UpdateActivation(new ActiveInfo(project));
                               });
        }

        public bool ActivateDocument(DocumentTabViewModel document)
        {
            // A null document is refused without touching any state.
            return document == null ? false : Execute(() =>
                                 {
                                     ProjectTabViewModel project = document.ProjectTabViewModel;
                                     ChangeActiveProjectAction(_tabs, project);
                                     ChangeActiveDocumentAction(project, document);

                                     project.IsHomeContentActive = false;
                                     project.IsActive = true;
                                     document.IsActive = true;
                                     UpdateActivation(new ActiveInfo(document));
                                 });
        }

        /// <summary>
        /// The deactivate phase is skipped when the new state matches the old one by reference.
        /// Going to nothing clears the old document, deactivates its open item and clears the
        /// project. Switching projects only clears the old project's flag. Switching inside a
        /// project clears the old document and deactivates its open item only when the project goes
        /// to its home content.
        /// </summary>
        private void UpdateActivation(ActiveInfo newActiveInfo)
        {
            // deactivate
            if (_activeInfo != null && !_activeInfo.IsEqual(newActiveInfo))
            {
                if (newActiveInfo == null)
                {
                    if (_activeInfo.ActiveDocument != null)
                    {
                        _activeInfo.ActiveDocument.IsActive = false;
                        _shellServices.Deactivate(_activeInfo.ActiveDocument.OpenItem);
                    }
                    ChangeActiveDocumentAction(_activeInfo.ActiveProject, null);
                    _activeInfo.ActiveProject.IsActive = false;
                }
                else if (_activeInfo.ActiveProject != newActiveInfo.ActiveProject)
                {
                    _activeInfo.ActiveProject.IsActive = false;
                }
                else if (_activeInfo.ActiveDocument != null)
                {
                    _activeInfo.ActiveDocument.IsActive = false;
                    if (newActiveInfo.ActiveDocument == null)
                    {
                        _shellServices.Deactivate(_activeInfo.ActiveDocument.OpenItem);
                    }
                }
            }

            // activate
            if (newActiveInfo != null)
            {
                // Sets the flag on every document of the project so only the new document stays
                // active; for home content all of them end up inactive.
                newActiveInfo.ActiveProject.Documents.ForEach(d => d.IsActive = ReferenceEquals(d, newActiveInfo.ActiveDocument));
                if (newActiveInfo.ActiveDocument != null)
                {
                    _shellServices.Activate(newActiveInfo.ActiveDocument.OpenItem);
                }
                else
                {
                    _shellServices.Activate(newActiveInfo.ActiveProject.Project.ProjectFile);
                }
            }

            _activeInfo = newActiveInfo;
        }


        private bool Execute(Action action)
        {
            // A call made while another activation runs does nothing and reports false.
            if (_frozen)
            {
                return false;
            }

            try
            {
                _frozen = true;
                action();
            }
            finally
            {
                // Cleared in finally so an exception from the action does not leave all later
                // activations refused.
                _frozen = false;
            }
            return true;
        }

        /// <summary>
        /// Holds the active project and, unless home content is shown, the active document. Two
        /// snapshots match only when both point to the same view model objects.
        /// </summary>
        private class ActiveInfo
        {
            private readonly ProjectTabViewModel _activeProject;
            private readonly DocumentTabViewModel _activeDocument;

            public ActiveInfo(ProjectTabViewModel project)
            {
                _activeProject = project;
            }

            public ActiveInfo(DocumentTabViewModel document)
            {
                _activeDocument = document;
                _activeProject = document.ProjectTabViewModel;
            }

            public ProjectTabViewModel ActiveProject
            {
                get { return _activeProject; }
            }

            public DocumentTabViewModel ActiveDocument
            {
                get { return _activeDocument; }
            }

            public bool IsEqual(ActiveInfo newActiveInfo)
            {
                return
                    newActiveInfo != null &&
                    ReferenceEquals(newActiveInfo._activeDocument, _activeDocument) &&
                    ReferenceEquals(newActiveInfo._activeProject, _activeProject);
                    
            }
        }
    }
}
