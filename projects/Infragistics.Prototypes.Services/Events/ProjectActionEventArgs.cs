/*
 * Holds the event data for an action on a project. The project is stored as given, with no null
 * check.
 */
using System;

using Infragistics.Prototypes.Model;

namespace Infragistics.Prototypes.Services.Events
{
    public class ProjectActionEventArgs : EventArgs
    {
        private readonly Project _project;

        public ProjectActionEventArgs(Project project)
        {
            _project = project;
        }

        public Project Project
        {
            get { return _project; }
        }
    }
}
