/*
 * Extends standard selection-change event data with a user-made flag and a test for a fresh single
 * pick.
 */
using System.Collections.Generic;
using System.Collections;
using System.Windows.Controls;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.Timeline
{
	public class SelectedControlsChangedEventArgs : SelectionChangedEventArgs
	{
		public SelectedControlsChangedEventArgs(IList removedItems, IList addedItems) :
			base(System.Windows.Controls.Primitives.Selector.SelectionChangedEvent, removedItems, addedItems)
		{
		}

		public bool SelectionChangedByUser { get; set; }

		/// <summary>
		/// True only when nothing was removed (null or empty), exactly one item was added, and
		/// SelectionChangedByUser is set.
		/// </summary>
		public bool NewSelection()
		{
			return ((RemovedItems == null || RemovedItems.Count == 0) && 
				(AddedItems != null && AddedItems.Count == 1)) &&
				SelectionChangedByUser;

		}
	}
}
