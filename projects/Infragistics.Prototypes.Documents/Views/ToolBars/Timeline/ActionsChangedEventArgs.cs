/*
 * Carries the timeline action bars that one change added and removed to an event handler.
 */
using System;
using System.Collections.Generic;
namespace Infragistics.Prototypes.Documents.Views.ToolBars.Timeline
{
	public class ActionsChangedEventArgs : EventArgs
	{
		public ActionsChangedEventArgs(IList<TimelineActionBar> added, IList<TimelineActionBar> removed)
		{
			// Both lists are kept by reference as given, and neither is checked for null.
			this.Added = added;
			this.Removed = removed;
		}
		public IList<TimelineActionBar> Added { get; private set; }
		public IList<TimelineActionBar> Removed { get; private set; }
	}
}
