/*
 * Finds a context menu's XamMenuItem by name, comparing case-insensitively through ToLower, and
 * returns null when no item matches.
 */
namespace Infragistics.Prototypes.Documents.Views.Controls
{
    using System.Linq;
    using Infragistics.Controls.Menus;

    public static class ControlsExtensions
    {      
        public static XamMenuItem GetContextMenuItem(this XamContextMenu contextMenu, string option)
        {
            return contextMenu.Items.FirstOrDefault(x => x is XamMenuItem && (x as XamMenuItem).Name.ToLower() == option.ToLower()) as XamMenuItem;         
        }
    }
}
