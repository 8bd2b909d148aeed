/*
 * Adds an attached Brush property with no change handling. It also adds helpers that walk an
 * element's ancestors and measure an element's bounds in another element's coordinates.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace Infragistics.Prototypes
{
    /// <summary>
    /// Contains various framework element extensions.
    /// </summary>
    public static class FrameworkElementExtensions
    {

        #region AttachedBrush

        public static readonly DependencyProperty AttachedBrushProperty = DependencyProperty.RegisterAttached("AttachedBrush", typeof(Brush), typeof(FrameworkElementExtensions), null);

        public static Brush GetAttachedBrush(DependencyObject obj)
        {
            return (Brush)obj.GetValue(AttachedBrushProperty);
        }

        public static void SetAttachedBrush(DependencyObject obj, Brush value)
        {
            obj.SetValue(AttachedBrushProperty, value);
        }

        #endregion // AttachedBrush

        #region GetVisualAncestors

        /// <summary>
        /// Get an enumerator of the preceding FrameworkElements.
        /// </summary>
        /// <param name="initial">The starting <see cref="FrameworkElement"/>.</param>
        /// <returns></returns>
        public static IEnumerable<FrameworkElement> GetVisualAncestors(this FrameworkElement initial)
        {
            return initial.GetVisualAncestors(false);
        }

        /// <summary>
        /// This is a lazy iterator, so nothing is read until enumeration. It yields the element
        /// itself when requested, then its Popup parent if it has one, then the visual parents
        /// upward.
        /// </summary>
        public static IEnumerable<FrameworkElement> GetVisualAncestors(this FrameworkElement initial, bool includeSelf)
        {
            if (includeSelf)
            {
                yield return initial;
            }

            var parent = initial.Parent as Popup;
            if (parent != null)
            {
                yield return parent;
            }

            var element = VisualTreeHelper.GetParent(initial) as FrameworkElement;
            while (element != null)
            {
                yield return element;
                // When the visual parent is missing or not a FrameworkElement, the logical Parent
                // is used instead. The first step from initial has no such fallback.
                element = (VisualTreeHelper.GetParent(element) as FrameworkElement) ?? element.Parent as FrameworkElement;
            }
        }

        #endregion // GetVisualAncestors

        public static Rect GetBounds(this FrameworkElement targetElement, UIElement relativeTo)
        {
            // A null target gives Rect.Empty instead of throwing.
            if (targetElement != null)
            {
                var transform = targetElement.TransformToVisual(relativeTo);
                // The element's own rectangle, sized by its ActualWidth and ActualHeight, is
                // mapped through the transform. For example, a 100 by 50 element offset by (10,
                // 20) with no scaling yields Rect(10, 20, 100, 50).
                return transform.TransformBounds(
                    new Rect(0, 0, targetElement.ActualWidth, targetElement.ActualHeight));
            }

            return Rect.Empty;
        }

        public static Rect GetBounds(this FrameworkElement targetElement)
        {
            return targetElement.GetBounds(UIElementExtensions.RootVisual);
        }
    }
}
