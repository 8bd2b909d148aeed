using System.Windows;

namespace Infragistics.Designers.Utilities
{
    // One function of a line y = mx + b.
    public class Line
    {
        public double M { get; set; } // slope
        public double B { get; set; } // offset

        public Line()
        {
        }

        // The line passes through both points.
        public Line(Point a, Point b)
        {
            // A vertical line (equal X) divides by zero, giving an infinite or NaN slope and
            // offset rather than throwing.
            M = (b.Y - a.Y) / (b.X - a.X);
            // Intercept from the two points, e.g. (0,1) and (2,5) give M = 2 and B = (2*1 - 0*5)/2
            // = 1.
            B = (b.X * a.Y - a.X * b.Y) / (b.X - a.X);
        }

        // Evaluate the line.
        public double Function(double x)
        {
            return M * x + B;
        }
    }
}
