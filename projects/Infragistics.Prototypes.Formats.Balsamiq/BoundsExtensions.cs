/*
 * Returns corner points relative to the box itself, ignoring Left and Top. Bottom-left is (0,0)
 * and the "top" corners carry y = Height, so a 100×40 box has top-right (100,40) and bottom-right
 * (100,0).
 */
using Infragistics.Prototypes.Model.Primitives;
using Point = Infragistics.Prototypes.Model.Views.Controls.Shapes.Point;

namespace Infragistics.Prototypes.Formats.Balsamiq
{
    public static class BoundsExtensions
    {
        public static Point GetTopLeft(this Bounds bounds)
        {
            return new Point(0, bounds.Height);
        }

        public static Point GetBottomRight(this Bounds bounds)
        {
            return new Point(bounds.Width, 0);
        }

        public static Point GetBottomLeft(this Bounds bounds)
        {
            return new Point(0, 0);
        }

        public static Point GetTopRight(this Bounds bounds)
        {
            return new Point(bounds.Width, bounds.Height);
        }
    }
}
