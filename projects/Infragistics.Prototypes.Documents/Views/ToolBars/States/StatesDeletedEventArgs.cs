/*
 * Event data listing removed items; the constructor copies the given list, so later changes to the
 * source list don't show through RemovedItems.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.States
{
    public class StatesDeletedEventArgs : EventArgs
    {
        private readonly List<object> _removedItems;

        public StatesDeletedEventArgs(IList removedItems)
        {
            var removedItemsArray = new object[removedItems.Count];
            removedItems.CopyTo(removedItemsArray, 0);

            _removedItems = new List<object>(removedItemsArray);
        }

        public IEnumerable<object> RemovedItems
        {
            get { return _removedItems; }
        }
    }
}
