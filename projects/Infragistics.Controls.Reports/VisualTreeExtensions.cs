namespace Infragistics.Controls.Reports
{
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Media;

    /// <summary>
    /// Walks the visual tree under an element.
    /// </summary>
    internal static class VisualTreeExtensions
    {
        /// <summary>
        /// The descendants of the element of type T, depth first.
        /// </summary>
        internal static IEnumerable<T> FindVisualChildren<T>(this DependencyObject parent) where T : DependencyObject
        {
            if (parent == null) yield break;
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                var found = child as T;
                if (found != null) yield return found;
                foreach (var descendant in child.FindVisualChildren<T>()) yield return descendant;
            }
        }
    }
}
