// Stands in for Silverlight's VisualTreeHelper members: FindElementsInHostCoordinates and GetOpenPopups.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

// Extension members in the global namespace, as a type's own members are: no using is needed to reach them.
public static class VisualTreeHelperMembers
{
    extension(VisualTreeHelper)
    {
        /// <summary>The UIElements of <paramref name="subtree"/> under a point given relative to the root visual (Application.RootVisual), topmost first, each hit followed by its ancestors; then those in the open popups placed in it (WPF's hit test does not enter popups).</summary>
        public static IEnumerable<UIElement> FindElementsInHostCoordinates(Point intersectingPoint, UIElement subtree)
        {
            if (subtree == null) return Enumerable.Empty<UIElement>();
            return Hits(subtree, new PointHitTestParameters(ToSubtree(intersectingPoint, subtree))).Concat(VisualTreeHelper.GetOpenPopups()
                .Where(p => p.Child != null && p.IsDescendantOf(subtree)).SelectMany(p => Hits(p.Child, new PointHitTestParameters(ToSubtree(intersectingPoint, p.Child))))).ToList();
        }

        public static IEnumerable<UIElement> FindElementsInHostCoordinates(Rect intersectingRect, UIElement subtree)
        {
            if (subtree == null) return Enumerable.Empty<UIElement>();
            var rect = new Rect(ToSubtree(intersectingRect.TopLeft, subtree), ToSubtree(intersectingRect.BottomRight, subtree));
            return Hits(subtree, new GeometryHitTestParameters(new RectangleGeometry(rect)));
        }

        /// <summary>The popups that are open now (each popup shows in its own presentation source).</summary>
        public static IEnumerable<Popup> GetOpenPopups()
        {
            return PresentationSource.CurrentSources.OfType<PresentationSource>()
                .Select(s => s.RootVisual == null ? null : LogicalTreeHelper.GetParent(s.RootVisual) as Popup ?? VisualTreeHelper.GetParent(s.RootVisual) as Popup)
                .Where(p => p != null && p.IsOpen).ToList();
        }

        public static IEnumerable<Popup> GetOpenPopups(Window window)
        {
            return VisualTreeHelper.GetOpenPopups();
        }
    }

    /// <summary>
    /// Host coordinates are the root visual's, popups included (Silverlight drew them on the same surface; WPF shows
    /// each popup in a presentation source of its own): through the screen when both are shown, else from the subtree's root.
    /// </summary>
    private static Point ToSubtree(Point hostPoint, UIElement subtree)
    {
        var host = Application.Current == null ? null : Application.Current.RootVisual;
        if (host != null && PresentationSource.FromVisual(host) != null && PresentationSource.FromVisual(subtree) != null)
            return subtree.PointFromScreen(host.PointToScreen(hostPoint));
        var local = Root(subtree).TransformToDescendant(subtree);
        return local == null ? hostPoint : local.Transform(hostPoint);
    }

    private static Visual Root(Visual visual)
    {
        DependencyObject current = visual;
        while (VisualTreeHelper.GetParent(current) is Visual parent) current = parent;
        return (Visual)current;
    }

    private static IEnumerable<UIElement> Hits(UIElement subtree, HitTestParameters parameters)
    {
        var result = new List<UIElement>();
        VisualTreeHelper.HitTest(subtree, null, hit =>
        {
            for (var current = hit.VisualHit; current != null; current = current == subtree ? null : VisualTreeHelper.GetParent(current))
            {
                var element = current as UIElement;
                if (element != null && !result.Contains(element)) result.Add(element);
            }
            return HitTestResultBehavior.Continue;
        }, parameters);
        return result;
    }
}
