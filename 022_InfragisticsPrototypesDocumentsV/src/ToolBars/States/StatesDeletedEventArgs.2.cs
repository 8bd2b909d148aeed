/*
 * Event data for deleted states that copies the removed items into its own list, so later changes
 * to the caller's list do not show through.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.States{
	public class StatesDeletedEventArgs : EventArgs{
		private readonly IList<Object> _removedItems;
		public StatesDeletedEventArgs(IList removedItems){
			var array = new Object[removedItems.Count];
			removedItems.CopyTo(array, 0);
			this._removedItems = new List<Object>(array);
		}
		public IEnumerable<Object> RemovedItems { get { return this._removedItems; } }
	}
}
