// Stands in for the Silverlight Toolkit's System.Windows.Controls.TreeViewExtensions (helpers over TreeView and TreeViewItem).
using System.Windows.Media;

namespace System.Windows.Controls
{
    public static class TreeViewExtensions
    {
        /// <summary>The TreeView that holds an element (null when none does).</summary>
        public static TreeView GetParentTreeView(this DependencyObject element)
        {
            // A null element returns null here, whereas the Toolkit's method throws
            // ArgumentNullException.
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

        /// <summary>Selects the item's container, searching nested items; null clears the selection.</summary>
        public static void SelectItem(this TreeView view, object item)
        {
            // A null view fails here with NullReferenceException, where the Toolkit's method
            // throws ArgumentNullException.
            var container = FindContainer(view, item ?? view.SelectedItem);
            if (container != null) container.IsSelected = item != null;
        }

        private static TreeViewItem FindContainer(ItemsControl parent, object item)
        {
            if (item == null) return null;
            var container = parent.ItemContainerGenerator.ContainerFromItem(item) as TreeViewItem;
            if (container != null) return container;
            foreach (var child in parent.Items)
            {
                var childContainer = parent.ItemContainerGenerator.ContainerFromItem(child) as ItemsControl;
                var found = childContainer == null ? null : FindContainer(childContainer, item);
                if (found != null) return found;
            }
            return null;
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
