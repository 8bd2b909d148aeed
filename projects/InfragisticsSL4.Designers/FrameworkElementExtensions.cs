using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace Infragistics.Designers {
    public static class FrameworkElementExtensions {
        /// <summary>
        /// Gets all ancestor elements on the element tree.
        /// </summary>
        /// <param name="initial">The start point.</param>
        /// <returns>An IEnumerable that traverses all the elements.</returns>
        public static IEnumerable<FrameworkElement> GetVisualAncestors(this FrameworkElement initial) {
            return GetVisualAncestors(initial, false);
        }

        /// <summary>
        /// Gets all ancestor elements on the element tree.
        /// </summary>
        /// <param name="includeSelf">True if <paramref name="initial"/> should be included in the returned IEnumerable.</param>
        /// <param name="initial">The start point.</param>
        /// <returns>An IEnumerable that traverses all the elements, optionally including the start element.</returns>
        public static IEnumerable<FrameworkElement> GetVisualAncestors(this FrameworkElement initial, bool includeSelf) {
            if (includeSelf) yield return initial;

            // Since the implicit logical tree does not include popups as true children of their hosts, 
            // visible state cannot propagate automatically. So it must be handled manually.
            Popup owner = initial.Parent as Popup;
            // The Popup owning the start element is yielded before any visual ancestor, so a
            // closed or hidden pop-up is seen first.
            if (owner != null) yield return owner;

            var parent = VisualTreeHelper.GetParent(initial) as FrameworkElement;
            while (parent != null) {
                yield return parent;
                // A pop-up's child has no visual parent, so when the visual chain ends the logical
                // Parent is tried, which lets the walk cross from pop-up content to the Popup and
                // continue above it.
                parent = VisualTreeHelper.GetParent(parent) as FrameworkElement ?? parent.Parent as FrameworkElement;
            }
        }
        /// <summary>
        /// Calculates a clip rect a rectangular clip.
        /// </summary>
        /// <param name="element">FrameworkElement to examine for clipping regions.</param>
        /// <param name="clip">Out rectangle of the combined clip.</param>
        /// <returns>True if any clipping was found.</returns>
        public static bool TryCalculateRectangularClip(this FrameworkElement element, out Rect clip) {
            if (element != null) {
                // Only rectangular clips are combined; any other geometry is treated as no clip.
                RectangleGeometry layoutClip = LayoutInformation.GetLayoutClip(element) as RectangleGeometry;
                RectangleGeometry geoClip = element.Clip as RectangleGeometry;
                if (layoutClip != null && geoClip != null) {
                    clip = layoutClip.Bounds;
                    // With both clips present, the result is their overlap. For example, a layout
                    // clip of (0,0,100,50) and a Clip of (20,10,200,200) give (20,10,80,40). If
                    // they do not overlap, the result is Rect.Empty but true is still returned.
                    clip.Intersect(geoClip.Bounds);
                    return true;
                }
                else if (layoutClip != null) {
                    clip = layoutClip.Bounds;
                    return true;
                }
                else if (geoClip != null) {
                    clip = geoClip.Bounds;
                    return true;
                }
            }
            // Also reached for a null element. The out value is then Rect.Empty.
            clip = Rect.Empty;
            return false;
        }
        /// <summary>
        /// Calculates if the element is visible taking into account parent visibility.
        /// </summary>
        /// <param name="element">Element to check visibility of.</param>
        public static bool IsVisible(this FrameworkElement element) {
            return element.IsVisible(-1);
        }
        /// <summary>
        /// Calculates if the element is visible taking into account root canvas visibility.
        /// </summary>
        /// <param name="element">Element to check visibility of.</param>
        /// <param name="opacityThreshold">Level at which elements are not considered visible if the opacity level is below.</param>
        public static bool IsVisible(this FrameworkElement element, double opacityThreshold) {
            FrameworkElement baseElement;
            return element.IsVisible(opacityThreshold, out baseElement);
        }
        /// <summary>
        /// Calculates if the element is visible taking into account parent visibility.
        /// </summary>
        /// <param name="element">Element to check visibility of.</param>
        /// <param name="opacityThreshold">Level at which elements are not considered visible if the opacity level is below.</param>
        /// <param name="baseElement">The root element that was reached in the ancestor path.</param>
        public static bool IsVisible(this FrameworkElement element, double opacityThreshold, out FrameworkElement baseElement) {
            bool val = false;
            // Starts as RootVisual and stays so unless a Popup is met on the path.
            baseElement = Application.Current.RootVisual as FrameworkElement;
            foreach (FrameworkElement current in GetVisualAncestors(element, true)) {
                // Collapsed or too-transparent anywhere on the path makes the element invisible.
                // The default threshold of -1 never trips, since opacity is never below zero.
                if (current.Visibility == Visibility.Collapsed || current.Opacity < opacityThreshold) return false;
                var popup = current as Popup;
                if (popup != null) {
                    baseElement = popup;
                    // A Popup ends the walk: its open state decides the result, and baseElement
                    // becomes the pop-up instead of RootVisual.
                    return popup.IsOpen;
                }
                // Only the last ancestor reached decides the result, so the element counts as
                // visible only if the chain ends exactly at RootVisual. An element detached from
                // the tree returns false.
                val = current == baseElement;
            }
            return val;
        }
        /// <summary>
        /// Gets element coordinates relative to the target element.
        /// </summary>
        /// <param name="targetElement">Target element.</param>
        /// <param name="sourceElement">Element to take coordinates from.</param>
        /// <returns>Coordinates of the source element relative to the target element.</returns>
        public static Point GetCoordinates(this UIElement targetElement, UIElement sourceElement) {
            if (targetElement != null) {
                // The transform maps from target space into source space, so the origin of
                // targetElement is returned in sourceElement's coordinates.
                GeneralTransform transform = targetElement.TransformToVisual(sourceElement);
                return transform.Transform(new Point(0, 0));
            }
            // A null target gives the origin, not an error.
            return new Point(0, 0);
        }

        /// <summary>
        /// Gets the bounding rectangle for an element relative to another element.
        /// </summary>
        /// <param name="targetElement">The element to generate the rectangle for.</param>
        /// <param name="relativeTo">The element to position and scale the target element against.</param>
        /// <returns>A Rectangle representing the bounds of the target element relative to another element.</returns>
        public static Rect GetBounds(this FrameworkElement targetElement, UIElement relativeTo) {
            // Only the position is transformed; the size is the unscaled ActualWidth and
            // ActualHeight, so a scaled ancestor between the two elements is not reflected.
            if (targetElement != null)
                return new Rect(targetElement.GetCoordinates(relativeTo),
                    new Size(targetElement.ActualWidth, targetElement.ActualHeight));
            return Rect.Empty;
        }

        /// <summary>
        /// Gets the bounding rectangle for an element relative to the root element.
        /// </summary>
        /// <param name="targetElement">The element to generate the rectangle for.</param>
        /// <returns>A Rectangle representing the bounds of the target element relative to the root element.</returns>
        public static Rect GetBounds(this FrameworkElement targetElement) {
            // Coordinates are relative to RootVisual. Content inside a pop-up is measured against
            // it as well.
            return GetBounds(targetElement, Application.Current.RootVisual);
        }
    }
}
