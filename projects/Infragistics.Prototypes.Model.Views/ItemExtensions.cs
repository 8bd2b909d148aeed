/*
 * Finds the outermost items control holding an item by climbing through items controls that are
 * themselves items, and compares two controls by that result.
 */
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Interactions;

namespace Infragistics.Prototypes.Model.Views
{
    public static class ItemExtensions
    {
        public static IItemsControl GetTopLevelItemsControl(this IItem item)
        {
            if (item != null)
            {
                var container = item.ParentContainer as IItemsControl;
                // The loop climbs while each container is also an item inside another items
                // control and returns the first container that is not an item; it gives null if
                // the chain ends at a container item with no items-control parent.
                while (container != null)
                {
                    var parentItem = container as IItem;
                    if (parentItem != null)
                    {
                        container = parentItem.ParentContainer as IItemsControl;
                    }
                    else
                    {
                        return container;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// A control that is not an item gives null, so two such controls count as the same.
        /// </summary>
        public static bool SameItemsControl(Control controlA, Control controlB)
        {
            var pivot = GetTopLevelItemsControl(controlA as IItem);
            var other = GetTopLevelItemsControl(controlB as IItem);
            return pivot == other;
        }
    }
}
