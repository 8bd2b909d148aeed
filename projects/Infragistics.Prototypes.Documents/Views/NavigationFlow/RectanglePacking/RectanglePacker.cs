using System.Windows;

namespace Infragistics.Prototypes.Documents.Views.NavigationFlow.RectanglePacking
{
    /// <summary>
    /// Places rectangles one by one inside a fixed packing area.
    /// </summary>
    public abstract class RectanglePacker
    {
        protected RectanglePacker(int packingAreaWidth, int packingAreaHeight)
        {
            PackingAreaWidth = packingAreaWidth;
            PackingAreaHeight = packingAreaHeight;
        }

        public int PackingAreaWidth { get; private set; }

        public int PackingAreaHeight { get; private set; }

        /// <summary>
        /// Places a rectangle, or throws <see cref="OutOfSpaceException"/> when it no longer fits.
        /// </summary>
        public Point Pack(int rectangleWidth, int rectangleHeight)
        {
            Point placement;
            if (!TryPack(rectangleWidth, rectangleHeight, out placement))
                throw new OutOfSpaceException("Rectangle does not fit in packing area");
            return placement;
        }

        public abstract bool TryPack(int rectangleWidth, int rectangleHeight, out Point placement);
    }
}
