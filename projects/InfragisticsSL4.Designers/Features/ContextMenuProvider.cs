using System.Collections.Generic;
using Infragistics.Models.Data;

namespace Infragistics.Designers.Features
{
    /// <summary>
    /// ContextMenu activity will execute for either 
    /// 1) a designer/designer peer as requested by the adorner controller registry
    /// 2) controller (via direct request or in relation to a focused designer
    /// </summary>
    public abstract class ContextMenuProvider : FeatureProvider
    {
        protected ContextMenuProvider()
        {
            // Items always start as an empty list that subclasses fill; the property cannot be
            // replaced from outside.
            Items = new List<MenuItem>();
        }

        /// <summary>
        /// Toggles activity in the ContextMenu - will be automatically called by the owner
        /// typically when the ContextMenu UI is created.  
        /// </summary>
        public virtual void Activate(IEnumerable<DataObject> associatedModels)
        {
            // Overrides should call the base so IsActive and AssociatedModels stay in step with
            // the owner's calls.
            IsActive = true;
            // The sequence is kept as passed, possibly null, and is not cleared by Deactivate.
            AssociatedModels = associatedModels;
        }

        /// <summary>
        /// Deactivates this activity - will be called by the owner typically when the context menu UI
        /// is destroyed. 
        /// </summary>
        public virtual void Deactivate()
        {
            // Only clears the flag; AssociatedModels still holds the last activated models.
            IsActive = false;
        }

        /// <summary>
        /// Requests to this activity that any UI elements should update their status before being presented.  
        /// Typically this is called at the time of ContextMenu presentation.  Passes in a list of MenuItems that are
        /// currently part of the same menu so it may provide a one for one match to the UI.   This will always be the 
        /// same set of MenuItems that were returned by the Menu call
        /// </summary>
        public virtual void UpdateItemsStatus(IEnumerable<MenuItem> items)
        {
        }

        /// <summary>
        /// Returns the items collection for the menu.
        /// </summary>
        public IList<MenuItem> Items { get; private set; }

        /// <summary>
        /// Returns a status if the activity is in an active state (i.e. between calls to Activate and Deactivate)
        /// </summary>
        public bool IsActive { get; set; }

        /// <summary>
        /// Returns a list of DataObjects (IModel) that represent the context of the activity
        /// </summary>
        public IEnumerable<DataObject> AssociatedModels { get; private set; }
    }
}
