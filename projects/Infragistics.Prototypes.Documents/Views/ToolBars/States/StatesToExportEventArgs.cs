using System;
using System.Collections;
using System.Collections.Generic;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.States
{
    /// <summary>
    /// Carries the items that are to be exported.
    /// </summary>
    public class StatesToExportEventArgs : EventArgs
    {
        private readonly IList<object> _itemsToExport;

        /// <summary>
        /// Creates a new instance holding a copy of the given items.
        /// </summary>
        public StatesToExportEventArgs(IList itemsToExport)
        {
            // Takes a snapshot of the list as it is now, so later changes to the caller's list are
            // not seen through ItemsToExport. The argument must not be null.
            var items = new object[itemsToExport.Count];
            itemsToExport.CopyTo(items, 0);
            _itemsToExport = new List<object>(items);
        }

        /// <summary>
        /// Gets the items to export.
        /// </summary>
        public IEnumerable<object> ItemsToExport
        {
            get { return _itemsToExport; }
        }
    }
}
