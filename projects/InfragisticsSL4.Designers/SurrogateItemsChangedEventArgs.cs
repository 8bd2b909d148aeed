using System;
using System.Collections.Generic;
using Infragistics.Models.Data;

namespace Infragistics.Designers
{
    /// <summary>
    /// Defines the event data for the surrogate items changed.
    /// </summary>
    public class SurrogateItemsChangedEventArgs : EventArgs
    {
        #region Public Properties

        /// <summary>
        /// Gets or sets the policy.
        /// </summary>
        /// <value>
        /// The policy.
        /// </value>
        public ItemPolicy Policy { get; set; }

        /// <summary>
        /// Gets or sets the model.
        /// </summary>
        /// <value>
        /// The model.
        /// </value>
        public DataObject Model { get; set; }

        /// <summary>
        /// Gets the added items.
        /// </summary>
        /// <value>
        /// The added items.
        /// </value>
        public IList<DataObject> AddedItems { get; private set; }

        /// <summary>
        /// Gets the removed items.
        /// </summary>
        /// <value>
        /// The removed items.
        /// </value>
        public IList<DataObject> RemovedItems { get; private set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SurrogateItemsChangedEventArgs"/> class.
        /// </summary>
        /// <param name="policy">The policy.</param>
        /// <param name="modelItem">The model item.</param>
        /// <param name="removedItems">The removed items.</param>
        /// <param name="addedItems">The added items.</param>
        public SurrogateItemsChangedEventArgs(ItemPolicy policy, DataObject modelItem, IList<DataObject> removedItems, IList<DataObject> addedItems)
        {
            // The lists are stored as given, not copied, so later changes by the caller show in
            // the event data; either may be null.
            Model = modelItem;
            Policy = policy;
            RemovedItems = removedItems;
            AddedItems = addedItems;
        }
        #endregion
    }
}
