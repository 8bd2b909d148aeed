/*
 * Event arguments for a finished export, holding the project, the target folder and an optional
 * error message, plus the MEF-exported composite event that carries them.
 */
using System;
using System.ComponentModel.Composition;
using Infragistics.Prototypes.Extensions.Events;
using Infragistics.Prototypes.Model;

namespace Infragistics.Prototypes.Services.Events
{
    public class ExportFinishedEventArgs : EventArgs
    {
        private readonly string _folder;
        private readonly string _error;

        public ExportFinishedEventArgs(Project activeProject, string folder, string error = null)
        {
            _folder = folder;
            CurrentProject = activeProject;
            _error = error;
        }

        /// <summary>
        /// Settable after construction, unlike the folder and error, which only the constructor
        /// fixes.
        /// </summary>
        public Project CurrentProject { get; set; }

        public string ExportFolder
        {
            get { return _folder; }
        }

        /// <summary>
        /// True for any non-empty error text; null or empty means success.
        /// </summary>
        public bool IsError
        {
            get
            {
                return !String.IsNullOrEmpty(_error);
            }
        }

        public string Error
        {
            get
            {
                return _error;
            }
        }
    }


	[Export(typeof(ExportFinishedEvent))]
	public class ExportFinishedEvent : CompositePresentationEvent<ExportFinishedEventArgs>
    {
	}
}
