using System.Collections.Generic;
using System.Windows;

namespace Infragistics.Prototypes.Documents.Views.NavigationFlow.RectanglePacking
{
    /// <summary>
    /// Skyline packer: keeps the top edge of the packed rectangles as height slices and puts each
    /// new rectangle where its top ends lowest (leftmost on ties), raising the slices it covers.
    /// </summary>
    public class CygonRectanglePacker : RectanglePacker
    {
        // Slice i starts at X and runs to the next slice's X (or the area's width) at height Y.
        private readonly List<Point> _slices = new List<Point> { new Point(0, 0) };

        public CygonRectanglePacker(int packingAreaWidth, int packingAreaHeight) : base(packingAreaWidth, packingAreaHeight)
        {
        }

        public override bool TryPack(int rectangleWidth, int rectangleHeight, out Point placement)
        {
            placement = new Point(0, 0);
            int best = -1;
            double bestTop = double.MaxValue;
            for (int i = 0; i < _slices.Count; i++)
            {
                double left = _slices[i].X;
                if (left + rectangleWidth > PackingAreaWidth)
                    break;
                // The rectangle rests on the highest slice under its width.
                double top = 0;
                for (int j = i; j < _slices.Count && _slices[j].X < left + rectangleWidth; j++)
                    if (_slices[j].Y > top)
                        top = _slices[j].Y;
                if (top + rectangleHeight <= PackingAreaHeight && top < bestTop)
                {
                    best = i;
                    bestTop = top;
                }
            }
            if (best < 0)
                return false;

            placement = new Point(_slices[best].X, bestTop);
            double right = placement.X + rectangleWidth;
            // The height of the area right of the rectangle stays what it was at that point.
            double heightAfter = 0;
            while (best < _slices.Count && _slices[best].X < right)
            {
                heightAfter = _slices[best].Y;
                _slices.RemoveAt(best);
            }
            _slices.Insert(best, new Point(placement.X, bestTop + rectangleHeight));
            if (right < PackingAreaWidth && (best + 1 >= _slices.Count || _slices[best + 1].X > right))
                _slices.Insert(best + 1, new Point(right, heightAfter));
            return true;
        }
    }
}
