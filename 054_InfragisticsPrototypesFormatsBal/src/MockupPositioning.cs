/*
 * Normalizes a set of converted controls. It shifts every control so the top-left corner of their
 * combined bounding rectangle lands at the origin, then removes controls that have zero width or
 * height and no automatic sizing. The shift runs before the removal, so zero-size controls still
 * count toward the bounding rectangle.
 */
using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;


namespace Infragistics.Prototypes.Formats.Balsamiq
{
    public class MockupPositioning : IMockupPositioning
    {
        public void AdjustControlPosition(DataCollection<Infragistics.Prototypes.Model.Views.Control> dataCollection, Dimensions screenSize)
        {
            AdjustPositionToTopLeft(dataCollection);
            RemoveInvisibleControls(dataCollection);
        }

        private static void RemoveInvisibleControls(DataCollection<Infragistics.Prototypes.Model.Views.Control> dataCollection)
        {
            // Iterates a copy so controls can be removed from the collection during the loop. A
            // control with zero height or width is kept if either dimension is auto-sized.
            foreach (var control in dataCollection.ToArray())
            {
                var bounds = control.GetBounds();
                if (bounds.Height == 0 || bounds.Width == 0)
                {
                    if (!bounds.AutoHeight && !bounds.AutoWidth)
                    {
                        dataCollection.Remove(control);
                    }
                }
            }
        }

        private static void AdjustPositionToTopLeft(DataCollection<Infragistics.Prototypes.Model.Views.Control> dataCollection)
        {
            var controlRectangle = CalculateControlRectangle(dataCollection);
            foreach (var control in dataCollection)
            {
                var bounds = control.GetBounds();
                // Each control keeps its size, limits and auto flags, and only its position moves.
                // For example, controls at (40, 30) and (100, 200) end up at (0, 0) and (60, 170).
                control.SetBounds(Bounds.Create((int)(bounds.Left - controlRectangle.Left), (int)(bounds.Top - controlRectangle.Top), bounds.Width, bounds.Height, bounds.MinWidth, bounds.MaxWidth, bounds.MinHeight, bounds.MaxHeight, bounds.AutoWidth, bounds.AutoHeight));
            }
        }

        private static Rect CalculateControlRectangle(System.Collections.Generic.IEnumerable<Infragistics.Prototypes.Model.Views.Control> dataCollection)
        {
            // Starts from the extreme int values so the first control sets every edge. With no
            // controls the result keeps those extremes, but then nothing is shifted either.
            int minLeft = int.MaxValue, minTop = int.MaxValue, maxRight = int.MinValue, maxBottom = int.MinValue;
            foreach (var bounds in dataCollection.Select(c => c.GetBounds()))
            {
                if (minLeft > bounds.Left)
                {
                    minLeft = bounds.Left;
                }
                if (minTop > bounds.Top)
                {
                    minTop = bounds.Top;
                }
                if (maxRight < (bounds.Right))
                {
                    maxRight = bounds.Right;
                }
                if (maxBottom < bounds.Bottom)
                {
                    maxBottom = bounds.Bottom;
                }
            }
            return new Rect(new Position(minLeft, minTop), new Position(maxRight, maxBottom));
        }
    }
}
