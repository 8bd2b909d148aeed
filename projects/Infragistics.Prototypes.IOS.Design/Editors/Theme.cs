/*
 * Pairs a display color with the key that ThemeEditor stores as the value.
 */
using System.Windows.Media;

namespace Infragistics.Prototypes.IOS.Design.Editors
{
    public class Theme
    {
        public Color Color { get; set; }

        public string Key { get; set; }
    }
}
