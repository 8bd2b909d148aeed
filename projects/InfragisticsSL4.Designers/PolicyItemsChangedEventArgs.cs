/*
 * Event data naming the ItemPolicy whose items changed and the data objects added to and removed
 * from it.
 */
using System;
using System.Collections.Generic;
using Infragistics.Models.Data;

namespace Infragistics.Designers
{
    /// <summary>
    /// Event arguments when items change in the <see cref="ItemPolicy"/>
    /// </summary>
    public class PolicyItemsChangedEventArgs : EventArgs
    {
        public PolicyItemsChangedEventArgs(ItemPolicy policy, IEnumerable<DataObject> itemsAdded, IEnumerable<DataObject> itemsRemoved)
        {
            // Only the policy is required; a null policy throws ArgumentNullException before
            // anything is stored.
            if (policy == null)
                throw new ArgumentNullException("policy");

            this.Policy = policy;
            this.ItemsAdded = itemsAdded;
            this.ItemsRemoved = itemsRemoved;

            // Null collections become empty arrays, so handlers can enumerate ItemsAdded and
            // ItemsRemoved without null checks.
            if (this.ItemsAdded == null)
                this.ItemsAdded = new DataObject[0];

            if (this.ItemsRemoved == null)
                this.ItemsRemoved = new DataObject[0];
        }

        #region Properties

        public IEnumerable<DataObject> ItemsAdded { get; private set; }

        public IEnumerable<DataObject> ItemsRemoved { get; private set; }

        public ItemPolicy Policy { get; private set; }

        #endregion // Properties
    }
}
