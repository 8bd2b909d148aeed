/*
 * Passes removed actions, typed only as objects, to handlers; the property starts null.
 */
using System;
using System.Collections.Generic;
namespace Infragistics.Prototypes.Documents.Views.ToolBars.Timeline
{
	public class SelectedActionsRemovedEventArgs : EventArgs
	{
		public IEnumerable<object> RemovedActions { get; set; }
	}
}
