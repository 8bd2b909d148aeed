/*
 * Event data that carries the project passed to its constructor, exposed as a read-only Project
 * property.
 */
using System;
using System.ComponentModel.Composition;

namespace Infragistics.Prototypes.Services.Events
{
	public class ActiveProjectChangedEventArgs : EventArgs
	{
		private readonly Model.Project _project;
		public ActiveProjectChangedEventArgs( Model.Project project ) 
		{
			this._project = project;
		}

		public Model.Project Project
		{
		 get { return this._project; }
		}
	}
}
