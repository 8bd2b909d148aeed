/*
 * Gives the corners of a bounds box as points relative to its own bottom-left origin, with Y
 * growing upward. Only Width and Height are used, and X and Y are ignored.
 */
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views.Controls.Shapes;

namespace Infragistics.Prototypes.Formats.Balsamiq
{
    public static class BoundsExtensions
    {
        /// <summary>
        /// The top-left corner sits at X 0 and Y equal to the height, so a 40 by 20 box gives (0,
        /// 20).
        /// </summary>
        public static Point GetTopLeft(this Bounds bounds)
        {
            return new Point() { X = 0, Y = bounds.Height };
        }

        public static Point GetBottomRight(this Bounds bounds)
        {
            return new Point() { X = bounds.Width, Y = 0 };
        }

        public static Point GetBottomLeft(this Bounds bounds)
        {
            return new Point() { X = 0, Y = 0 };
        }

        public static Point GetTopRight(this Bounds bounds)
        {
            return new Point() { X = bounds.Width, Y = bounds.Height };
        }
    }
}
