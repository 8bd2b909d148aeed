/*
 * Lays out children left to right in a single row. From the first child that would not fit onward,
 * it collapses every child rather than clipping or wrapping them. Measure decides which children
 * show and records the desired size of each child it hides, so a later, wider pass can bring that
 * child back, since a collapsed child measures as zero width. Arrange then places children
 * top-aligned at a running x offset and may collapse more of them against the final width.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Prototypes.Controls
{
    public class DiscreteHorizontalStackPanel : Panel
    {
        /// <summary>
        /// Keyed by child. Entries are added when a child is hidden and are never removed, so each
        /// one holds the size that child last had while it was visible.
        /// </summary>
        private readonly Dictionary<UIElement, Size> _calculatedSizeCached = new Dictionary<UIElement, Size>();

        protected override Size MeasureOverride(Size availableSize)
        {
            double totalWidth = 0;
            // MaxWidth defaults to infinity, so normally the available width is what limits the
            // row.
            double width = Math.Min(availableSize.Width, this.MaxWidth);
            bool overflowing = false;
            foreach (UIElement child in Children)
            {
                child.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                // Once one child overflows, all later ones are hidden too, even narrow ones, so
                // the visible children are always a leading run. Example with width 100 and
                // children 40, 40, 40: the first two total 80, the third would make 120, so it is
                // cached at 40 and collapsed.
                if (totalWidth + child.DesiredSize.Width > width || overflowing)
                {
                    this.AddDesiredSizeToCache(child);
                    child.Visibility = Visibility.Collapsed;
                    overflowing = true;
                }
                else
                {
                    totalWidth += child.DesiredSize.Width;
                }
            }
            // Check if we can reveal some of the stuff that overflowed.
            if (availableSize.Width > totalWidth && !overflowing)
            {
                // Work from the left to the right since the items are arranged that way
                foreach (UIElement child in Children)
                {
                    if (child.Visibility == Visibility.Collapsed)
                    {
                        // This reveal step runs only when nothing overflowed in this pass, and
                        // children hidden earlier counted as zero width above. Continuing the
                        // example with 130 available: totalWidth is 80, and 80 + 40 < 130, so the
                        // third child shows again and totalWidth becomes 120. The first cached
                        // child that does not fit stops the loop, so hidden children reappear in
                        // order.
                        if (this._calculatedSizeCached.ContainsKey(child))
                        {
                            // Check if it can be shown
                            if (totalWidth + this._calculatedSizeCached[child].Width < width)
                            {
                                child.Visibility = Visibility.Visible;
                                totalWidth += this._calculatedSizeCached[child].Width;
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                }
            }

            var visibleDesiredHeights = from UIElement child in Children
                          where child.Visibility == Visibility.Visible
                          select child.DesiredSize.Height;
            // Height is the tallest visible child, or 0 when none are visible. Width is the summed
            // width of the children counted as shown.
            var maxVisisbleHeight = visibleDesiredHeights.Count() > 0 ? visibleDesiredHeights.Max() : 0;

            return new Size(totalWidth, maxVisisbleHeight);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            double last = 0.0;
            if (Children.Count == 0)
            {
                return base.ArrangeOverride(finalSize);
            }
            for (int i = 0; i < Children.Count; i++)
            {
                var child = Children[i];
                if (i + 1 < Children.Count)
                {
                    // A child other than the last is collapsed when the offset plus the next
                    // child's width passes the final width. The last child is always arranged.
                    if (last + Children[i + 1].DesiredSize.Width > finalSize.Width)
                    {
                        child.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        child.Arrange(new Rect(last, 0, child.DesiredSize.Width, child.DesiredSize.Height));
                    }
                }
                else
                {
                    child.Arrange(new Rect(last, 0, child.DesiredSize.Width, child.DesiredSize.Height));
                }
                // The offset grows by every child's desired width, whether the child was arranged
                // or collapsed.
                last += child.DesiredSize.Width;
            }
            // We can't just claim we don't want the extra space since this control doesn't know about resizing the window.
            return base.ArrangeOverride(new Size(last, Children.Cast<UIElement>().Select(child => child.DesiredSize.Height).Max()));
        }

        private void AddDesiredSizeToCache(UIElement child)
        {
            if (!this._calculatedSizeCached.ContainsKey(child))
            {
                _calculatedSizeCached.Add(child, child.DesiredSize);
            }
            else if (child.Visibility != Visibility.Collapsed)
            {
                _calculatedSizeCached[child] = child.DesiredSize;
            }
        }
    }
}
