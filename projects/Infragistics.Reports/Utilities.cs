namespace Infragistics.Reports
{
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Media;

    /// <summary>
    /// Helpers shared by the engine, its exporters and the viewer.
    /// </summary>
    internal static class Utilities
    {
        /// <summary>
        /// Returns the visual (or, past the visual tree, logical) parents of an element, nearest first.
        /// </summary>
        internal static IEnumerable<DependencyObject> Parents(DependencyObject element)
        {
            DependencyObject parent = Parent(element);
            while (parent != null)
            {
                yield return parent;
                parent = Parent(parent);
            }
        }

        private static DependencyObject Parent(DependencyObject element)
        {
            return (element is Visual ? VisualTreeHelper.GetParent(element) : null) ?? LogicalTreeHelper.GetParent(element);
        }
    }
}
