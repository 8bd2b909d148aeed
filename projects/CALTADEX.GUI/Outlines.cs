/*
 * Builds vector outlines as Path shapes. ThinArrow returns a right-pointing arrow with no stroke
 * set, so the caller must give it a brush.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;

namespace CALTADEX.GUI
{
    public static class Outlines
    {
        public static Path ThinArrow()
        {   // 0.5, 0.5 - offset to ignore aliasing:
            Path Arrow = new Path();
            const int ShaftLength = 10;
            const int ArrowLength = 4;
            const int ArrowHalfWidth = 3;
            PathGeometry PGeom = new PathGeometry();
            // Shaft: a straight line along +X from (0.5, 0.5) to (10.5, 0.5).
            PathFigure PFigure0 = new PathFigure { StartPoint = new Point(0.5, 0.5) };
            PFigure0.Segments.Add(new LineSegment { Point = new Point(ShaftLength + 0.5, 0.5) });
            PGeom.Figures.Add(PFigure0);
            // Head: an open polyline from (6.5, −2.5) to the tip at (10.5, 0.5) and out to (6.5,
            // 3.5). It is 4 pixels long and reaches 3 pixels to each side of the shaft.
            PathFigure PFigure1 = new PathFigure { StartPoint = new Point(ShaftLength - ArrowLength + 0.5, -ArrowHalfWidth + 0.5) };
            PFigure1.Segments.Add(new LineSegment { Point = new Point(ShaftLength + 0.5, 0.5) });
            PFigure1.Segments.Add(new LineSegment { Point = new Point(ShaftLength - ArrowLength + 0.5, ArrowHalfWidth + 0.5) });
            PGeom.Figures.Add(PFigure1);
            Arrow.Data = PGeom;
            return Arrow;
        }
    }
}
