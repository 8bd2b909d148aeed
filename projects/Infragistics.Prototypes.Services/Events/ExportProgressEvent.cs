/*
 * Event arguments for export progress: the project, a current count, the target folder and an
 * optional error. All of these are fixed at construction except the settable project. A derived
 * class for the start of an export adds a progress-bar flag and two message resource keys.
 */
using System;
using System.ComponentModel.Composition;
using Infragistics.Prototypes.Extensions.Events;
using Infragistics.Prototypes.Model;

namespace Infragistics.Prototypes.Services.Events
{
	public class ExportProgressEventArgs : EventArgs
	{
	    private readonly int _current;
	    private readonly string _folder;
		private readonly string _error;

		public ExportProgressEventArgs(Project activeProject, int current, string folder, string error = null)
		{
		    _current = current;
		    _folder = folder;
	        CurrentProject = activeProject;
			_error = error;
		}

        public Project CurrentProject { get; set; }

		public string ExportFolder
		{
		    get { return _folder; }
		}

		public int Current
		{
		    get { return _current; }
		}

		/// <summary>
		/// Any non-empty error counts; null or empty means no error.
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

	/// <summary>
	/// UseProgressBar is fixed by the constructor and defaults to false; both message keys stay
	/// null until set afterwards.
	/// </summary>
	public class ExportStartedEventArgs : ExportProgressEventArgs
    {
		public ExportStartedEventArgs(Project activeProject, int current, string folder, bool showProgressBar = false, string error = null)
            :base(activeProject, current, folder, error)
        {
            UseProgressBar = showProgressBar;
        }

        public bool UseProgressBar { get; private set; }

        public string FinishedMessageResourceKey { get; set; }

        public string ExportingMessageResourceKey { get; set; }
	}
}
