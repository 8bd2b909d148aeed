using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;


namespace Infragistics.Prototypes.Controls
{
    /// <summary>
    /// Represents a StackPanel Panel that will either REMOVE or HIDE children that do not fit horizontally in the panel
    /// </summary>
    public class DiscreteHorizontalStackPanel : Panel
    {
        #region Member Variables

        private readonly Dictionary<UIElement, Size> _calculatedSizeCached = new Dictionary<UIElement, Size>();

        #endregion // Member Variables

        #region Overrides
        /// <summary>
        /// Custom measure override method that measures individual items in the stack to determine
        /// how many items to display based on the availablewidth.
        /// </summary>
        /// <param name="availableSize">The available measurement space.</param>
        /// <returns>The calculated size based off of the collection of children.</returns>
        protected override Size MeasureOverride(Size availableSize)
        {
            double totalWidth = 0d;
            // MaxWidth defaults to infinity, so the available width applies unless MaxWidth is set
            // lower.
            double actualWidth = Math.Min(availableSize.Width, MaxWidth);
            bool hasOutOfBoundsChild = false;

            // Measure all children - hide, as necessary
            foreach (UIElement child in Children)
            {
                child.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));
                // Once one child overflows, every later child is hidden too, so the visible items
                // are always a leading run of Children. For example, with a width of 100 and
                // children 40, 40, 40, the first two stay visible (total 80) and the third is
                // hidden with 40 cached.
                if (totalWidth + child.DesiredSize.Width > actualWidth || hasOutOfBoundsChild)
                {
                    AddDesiredSizeToCache(child);
                    child.Visibility = Visibility.Collapsed;
                    hasOutOfBoundsChild = true;
                    continue;
                }
                totalWidth += child.DesiredSize.Width;
            }

            // If there is extra space, show previously hidden items
            if (availableSize.Width > totalWidth && !hasOutOfBoundsChild)
            {
                foreach (UIElement child in Children)
                {
                    if (child.Visibility == Visibility.Collapsed && _calculatedSizeCached.ContainsKey(child))
                    {
                        // Restores in child order and stops at the first cached child that does
                        // not fit. Using >= keeps hidden a child that would exactly fill the
                        // remaining width.
                        if (totalWidth + _calculatedSizeCached[child].Width >= actualWidth)
                        {
                            break;
                        }
                        child.Visibility = Visibility.Visible;
                        totalWidth += _calculatedSizeCached[child].Width;
                    }
                }
            }

            // Calculate max height of all visible children
            IEnumerable<double> heightCollection = Children
                .Where(child => child.Visibility == Visibility.Visible)
                .Select(child => child.DesiredSize.Height);

            // Max throws on an empty sequence, so the height is 0 when no child is visible.
            double maxHeight = heightCollection.Count() > 0 ? heightCollection.Max() : 0;

            // Reports the summed width of the visible children, not the available width.
            return new Size(totalWidth, maxHeight);
        }

        /// <summary>
        /// Custom arrangement override method to lay out all children at specific x, y coordinates based on size
        /// for all visible children.
        /// </summary>
        /// <param name="finalSize">The available arrangment space.</param>
        /// <returns>The calculated size.</returns>
        protected override Size ArrangeOverride(Size finalSize)
        {
            double posX = 0;

            if (Children.Count == 0)
            {
                return base.ArrangeOverride(finalSize);
            }

            for (int i = 0; i < Children.Count; i++)
            {
                UIElement child = Children[i];
                if (i + 1 < Children.Count)
                {
                    // COLLAPSE
                    if (posX + Children[i + 1].DesiredSize.Width > finalSize.Width)
                    {
                        child.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        //ARRANGE child
                        child.Arrange(new Rect(posX, 0, child.DesiredSize.Width, child.DesiredSize.Height));
                    }
                }
                else
                {
                    child.Arrange(new Rect(posX, 0, child.DesiredSize.Width, child.DesiredSize.Height));
                }
                posX += child.DesiredSize.Width;
            }

            // Children is non-empty here because of the early return above, so Max cannot throw.
            return base.ArrangeOverride(new Size(posX, Children.Select(child => child.DesiredSize.Height).Max()));
        }

        /// <summary>
        /// Add or replace, so the cache always holds the most recent overflow width measured while visible.
        /// </summary>
        private void AddDesiredSizeToCache(UIElement child)
        {
            if (!_calculatedSizeCached.ContainsKey(child))
            {
                _calculatedSizeCached.Add(child, child.DesiredSize);
            }
            else if (child.Visibility != Visibility.Collapsed)
            {
                _calculatedSizeCached[child] = child.DesiredSize;
            }
        }
        
        #endregion // Overrides
    }
}
