/*
 * Lays out view content by measuring every child against the available space and placing each at
 * the top-left corner at its desired size. When the space is unbounded, the enclosing
 * ViewContent's configured content size is used instead.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Infragistics.Prototypes.Controls
{
    public class ViewContentPanel : Panel
    {
        /// <summary>
        /// Walks visual parents and returns the nearest ViewContent, or null.
        /// </summary>
        public ViewContent GetViewContent()
        {
            for (var parent = VisualTreeHelper.GetParent(this); parent != null; parent = VisualTreeHelper.GetParent(parent))
            {
                var viewContent = parent as ViewContent;
                if (viewContent != null)
                    return viewContent;
            }

            return null;
        }

        /// <summary>
        /// When width or height is unbounded, for example inside a scroll viewer, the configured content
        /// size is used instead; this assumes a ViewContent ancestor exists.
        /// </summary>
        protected override Size MeasureOverride(Size availableSize)
        {
            // Either dimension unbounded replaces both. Example: available 800 by infinity, with
            // content 1024 by 768, measures the children at 1024 by 768.
            if (double.IsInfinity(availableSize.Width) || double.IsInfinity(availableSize.Height))
            {
                var viewContent = GetViewContent();
                availableSize = new Size(viewContent.ContentWidth, viewContent.ContentHeight);
            }

            for (int i = 0; i < Children.Count; i++)
            {
                Children[i].Measure(availableSize);
            }

            // The desired size is the available size itself, not the children's extent.
            return availableSize;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            Point location = new Point(0, 0);

            for (int i = 0; i < Children.Count; i++)
            {
                // All children share the origin and keep their desired size, so they overlap.
                Children[i].Arrange(new Rect(location, Children[i].DesiredSize));
            }

            return finalSize;
        }
    }
}
