/*
 * Copies X and Y of the model's shape Point into a System.Windows Point.
 */
using System.Windows;
using ShapePoint = Infragistics.Prototypes.Model.Views.Controls.Shapes.Point;

namespace Infragistics.Prototypes.Controls
{
    static class PolylineExtensions
    {
        public static Point ToNative(this ShapePoint p)
        {
            return new Point(p.X, p.Y);
        }
    }
}
