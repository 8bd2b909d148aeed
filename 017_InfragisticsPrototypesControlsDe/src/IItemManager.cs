using System.Windows;
using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.Controls.Design
{
    /// <summary>
    /// Used to allow cell managers to work with ItemsControls/items.
    /// </summary>
    public interface IItemManager
    {
        /// <summary>
        /// Copies the item at the given index to return a new item.
        /// </summary>
        /// <param name="index">The 0-based index at which to fetch the item.</param>
        IItem CopyItem(int index);

        /// <summary>
        /// Gets the bounds of the items panel.
        /// </summary>
        Rect GetItemPanelBounds();
    }
}
