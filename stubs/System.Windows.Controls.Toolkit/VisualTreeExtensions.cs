// Stands in for the Silverlight Toolkit's System.Windows.Controls.Primitives.VisualTreeExtensions (walks over the visual tree).
using System.Collections.Generic;
using System.Windows.Media;

namespace System.Windows.Controls.Primitives
{
    public static class VisualTreeExtensions
    {
        /// <summary>The element's visual parents, nearest first.</summary>
        public static IEnumerable<DependencyObject> GetVisualAncestors(this DependencyObject element)
        {
            for (var parent = VisualTreeHelper.GetParent(element); parent != null; parent = VisualTreeHelper.GetParent(parent))
                yield return parent;
        }

        /// <summary>The element's direct visual children.</summary>
        public static IEnumerable<DependencyObject> GetVisualChildren(this DependencyObject element)
        {
            var count = VisualTreeHelper.GetChildrenCount(element);
            for (var i = 0; i < count; i++) yield return VisualTreeHelper.GetChild(element, i);
        }

        /// <summary>All the element's visual descendants, breadth first.</summary>
        public static IEnumerable<DependencyObject> GetVisualDescendants(this DependencyObject element)
        {
            var queue = new Queue<DependencyObject>(element.GetVisualChildren());
            while (queue.Count > 0)
            {
                var child = queue.Dequeue();
                yield return child;
                foreach (var grandChild in child.GetVisualChildren()) queue.Enqueue(grandChild);
            }
        }
    }
}
