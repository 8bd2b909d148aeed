using System.Windows;
using System.Windows.Media;

namespace Infragistics.Prototypes.Controls.Design
{
    /// <summary>
    /// Visibility of the visuals that the design peers track.
    /// </summary>
    public static class FrameworkElementExtensions
    {
        /// <summary>
        /// Whether the element and its visual ancestors up to <paramref name="root"/> (the whole tree when null) are visible.
        /// </summary>
        public static bool IsVisible(this FrameworkElement element, FrameworkElement root)
        {
            for (DependencyObject current = element; current != null && current != root; current = VisualTreeHelper.GetParent(current))
            {
                var uiElement = current as UIElement;
                if (uiElement != null && uiElement.Visibility != Visibility.Visible)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
