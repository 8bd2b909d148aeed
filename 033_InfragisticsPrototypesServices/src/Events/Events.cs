/*
 * Event argument classes that hand either a project or an open IDE item to event subscribers. Each
 * one stores the value passed to its constructor in a read-only field and exposes it through a
 * getter-only property, so a handler cannot replace the payload.
 */
using System;
using Infragistics.Prototypes.Services.Events;
using Infragistics.Prototypes.Model;

namespace Infragistics.Prototypes.Services.Events
{
    /// <summary>
    /// Project actions event args.
    /// </summary>
    public class ProjectActionEventArgs : EventArgs
    {
        private readonly Project _project;

        /// <summary>
        /// The argument is not checked, so a null project is stored and returned as is.
        /// </summary>
        public ProjectActionEventArgs(Project project)
        {
            _project = project;
        }

        public Project Project
        {
            get
            {
                return _project;
            }
        }
    }

    /// <summary>
    /// Document action event args.
    /// </summary>
    public class DocumentActionEventArgs : EventArgs
    {
        private readonly Infragistics.Prototypes.Model.Ide.OpenItem _document;

        public DocumentActionEventArgs(Infragistics.Prototypes.Model.Ide.OpenItem document)
        {
            _document = document;
        }

        public Infragistics.Prototypes.Model.Ide.OpenItem Document
        {
            get
            {
                return _document;
            }
        }
    }
}
