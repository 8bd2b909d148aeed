/*
 * Copies an item by index and reports the item panel bounds.
 */
using System.Windows;
using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.Controls.Design
{
    public interface IItemManager
    {
	    IItem CopyItem(int index);

        Rect GetItemPanelBounds();
    }
}
