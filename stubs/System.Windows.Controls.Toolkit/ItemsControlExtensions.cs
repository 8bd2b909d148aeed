// Stands in for the Silverlight Toolkit's System.Windows.Controls.ItemsControlExtensions (GetScrollHost).
using System.Windows.Media;

namespace System.Windows.Controls
{
    public static class ItemsControlExtensions
    {
        /// <summary>The ScrollViewer in the control's template that scrolls its items (null before the template is applied).</summary>
        public static ScrollViewer GetScrollHost(this ItemsControl control)
        {
            return FindScrollViewer(control);
        }

        private static ScrollViewer FindScrollViewer(DependencyObject parent)
        {
            for (var i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                var found = child as ScrollViewer ?? FindScrollViewer(child);
                if (found != null) return found;
            }
            return null;
        }
    }
}
