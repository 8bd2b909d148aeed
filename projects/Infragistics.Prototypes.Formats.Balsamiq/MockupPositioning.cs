/*
 * Shifts a mockup's controls so the smallest left and top among them become zero, then drops
 * controls that have no size. The bounding rectangle is taken over all controls before any is
 * removed, so a zero-sized control can still set the offset that the others are shifted by.
 */
using System.Linq;
using System.Windows;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Primitives;

namespace Infragistics.Prototypes.Formats.Balsamiq
{
    /// <summary>
    /// The default implementation for adjusting the control positions of a mockup.
    /// Adjusts the control positions to the top left corner.
    /// </summary>
    public class MockupPositioning : IMockupPositioning
    {
        public void AdjustControlPosition(DataCollection<Control> dataCollection, Dimensions screenSize)
        {
            AdjustPositionToTopLeft(dataCollection);
            RemoveInvisibleControls(dataCollection);
        }

        private static void RemoveInvisibleControls(DataCollection<Control> dataCollection)
        {
            // Iterates over a copy because controls are removed from the collection during the
            // loop.
            foreach (var control in dataCollection.ToArray())
            {
                var rect = control.GetBounds();
                if ((rect.Height == 0) || (rect.Width == 0))
                {
                    // A control with zero width or height is kept if either of its dimensions
                    // sizes itself automatically.
                    if (!rect.AutoHeight && !rect.AutoWidth)
                    {
                        dataCollection.Remove(control);
                    }
                }
            }
        }

        private static void AdjustPositionToTopLeft(DataCollection<Control> dataCollection)
        {
            // For example, controls at (120, 80) and (200, 50) give a rectangle with left 120 and
            // top 50, so they move to (0, 30) and (80, 0).
            var controlRectangle = CalculateControlRectangle(dataCollection);

            foreach (var control in dataCollection)
            {
                var controlBounds = control.GetBounds();

                // Only the position changes, with the new coordinates truncated to int. Size
                // limits and auto-size flags are copied over unchanged.
                control.SetBounds(Bounds.Create(
                    (int)(controlBounds.Left - controlRectangle.Left),
                    (int)(controlBounds.Top - controlRectangle.Top),
                    controlBounds.Width, controlBounds.Height, controlBounds.MinWidth,
                    controlBounds.MaxWidth, controlBounds.MinHeight, controlBounds.MaxHeight,
                    autoWidth: controlBounds.AutoWidth, autoHeight: controlBounds.AutoHeight));
            }
        }

        private static Rect CalculateControlRectangle(System.Collections.Generic.IEnumerable<Control> dataCollection)
        {
            // Starts from extreme values so the first control sets every edge. With an empty
            // collection the result is never used, because AdjustPositionToTopLeft then has
            // nothing to move.
            var p1 = new Point(double.MaxValue, double.MaxValue);
            var p2 = new Point(double.MinValue, double.MinValue);

            foreach (var bounds in dataCollection.Select(c => c.GetBounds()))
            {
                if (p1.X > bounds.Left)
                {
                    p1.X = bounds.Left;
                }
                if (p1.Y > bounds.Top)
                {
                    p1.Y = bounds.Top;
                }
                if (p2.X < bounds.Right)
                {
                    p2.X = bounds.Right;
                }
                if (p2.Y < bounds.Bottom)
                {
                    p2.Y = bounds.Bottom;
                }
            }
            return new Rect(p1, p2);
        }
    }
}
