/*
 * A panel that places children as a Canvas does, at their Canvas.Left and Canvas.Top offsets, but
 * reports a desired size that covers them. MeasureOverride gives every child unlimited space and
 * returns the largest right and bottom edges, and ArrangeOverride places each child at its offset
 * with its desired size.
 */
#pragma warning disable 1591

namespace Infragistics.Prototypes.Controls
{
    using System.Windows;
    using System.Windows.Controls;

    public class CanvasBox : Panel
    {
        #region Private methods

        protected override Size MeasureOverride(Size constraint)
        {
            // The parent's constraint is ignored, so each child takes its natural size.
            Size startingSize = new Size(double.PositiveInfinity, double.PositiveInfinity);
            double maxWidth = 0;
            double maxHeight = 0;

            foreach (UIElement child in Children)
            {
                if (child != null)
                {
                    child.Measure(startingSize);
                    Size desiredSize = child.DesiredSize;

                    var childLeft = Canvas.GetLeft(child);
                    double left = 0;
                    // An unset offset reads as NaN and counts as 0. Example: a 50-wide child at
                    // Left 10 and a 40-wide child with no Left give a width of 60.
                    if (!double.IsNaN(childLeft))
                    {
                        left = childLeft;
                    }

                    double top = 0;
                    var childTop = Canvas.GetTop(child);
                    if (!double.IsNaN(childTop))
                    {
                        top = childTop;
                    }

                    if (desiredSize.Width + left > maxWidth)
                    {
                        maxWidth = desiredSize.Width + left;
                    }

                    if (desiredSize.Height + top > maxHeight)
                    {
                        maxHeight = desiredSize.Height + top;
                    }
                }
            }

            return new Size(maxWidth, maxHeight);
        }

        protected override Size ArrangeOverride(Size arrangeSize)
        {
            foreach (UIElement child in Children)
            {
                if (child != null)
                {
                    double x = 0;
                    double y = 0;

                    var childLeft = Canvas.GetLeft(child);
                    if (!double.IsNaN(childLeft))
                    {
                        x = childLeft;
                    }

                    var childTop = Canvas.GetTop(child);
                    if (!double.IsNaN(childTop))
                    {
                        y = childTop;
                    }

                    child.Arrange(new Rect(new Point(x, y), child.DesiredSize));
                }
            }

            // Returns the full size offered rather than the children's extent.
            return arrangeSize;
        }

        #endregion
    }
}

#pragma warning restore 1591
