// Stands in for the Silverlight Toolkit's System.Windows.Controls.TreeViewExtensions (helpers over TreeView and TreeViewItem).
using System.Windows.Media;

namespace System.Windows.Controls
{
    public static class TreeViewExtensions
    {
        /// <summary>The TreeView that holds an element (null when none does).</summary>
        public static TreeView GetParentTreeView(this DependencyObject element)
        {
            for (var current = element; current != null; current = VisualTreeHelper.GetParent(current) ?? LogicalTreeHelper.GetParent(current))
            {
                var tree = current as TreeView;
                if (tree != null && current != element) return tree;
            }
            return null;
        }

        /// <summary>The ScrollViewer in the tree's template that scrolls its items.</summary>
        public static ScrollViewer GetScrollHost(this TreeView view)
        {
            return FindScrollViewer(view);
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
