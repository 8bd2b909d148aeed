/*
 * Data holder for one icon in the picker list. Its Name becomes the selected Icon's CatalogId; it
 * also carries a path, categories, keywords and a double-click command.
 */
using System.Collections.ObjectModel;

namespace Infragistics.Prototypes.Controls.Design.Editors
{
    public class IconViewModel
    {
        public string Name { get; set; }
        public string Path { get; set; }

        public bool IsSelected { get; set; }

        public ObservableCollection<string> Categories { get; set; }
        public ObservableCollection<string> Keywords { get; set; }

        public ListBoxCommand ItemDoubleClicked { get; set; }
    }
}
