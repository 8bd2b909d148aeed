using System;
using System.Windows;

namespace Infragistics.Prototypes.Model.Flows.Utils
{
    /// <summary>
    /// A straight line segment from (X1, Y1) to (X2, Y2).
    /// </summary>
    public struct Segment
    {
        public double X1;
        public double Y1;
        public double X2;
        public double Y2;

        public Segment(double x1, double y1, double x2, double y2)
        {
            this.X1 = x1;
            this.Y1 = y1;
            this.X2 = x2;
            this.Y2 = y2;
        }

        /// <summary>
        /// Finds where the segment crosses the border of the rectangle: the crossing nearest to the start
        /// when <paramref name="nearestToStart"/> is true, else the one nearest to the end. NaN when it doesn't cross.
        /// </summary>
        public bool IntersectRect(Rect rect, out double x, out double y, bool nearestToStart)
        {
            double best = double.NaN;
            if (!rect.IsEmpty)
            {
                foreach (var t in new[] { this.CrossX(rect.Left, rect), this.CrossX(rect.Right, rect), this.CrossY(rect.Top, rect), this.CrossY(rect.Bottom, rect) })
                {
                    if (!double.IsNaN(t) && (double.IsNaN(best) || (nearestToStart ? t < best : t > best)))
                    {
                        best = t;
                    }
                }
            }
            x = this.X1 + (this.X2 - this.X1) * best;
            y = this.Y1 + (this.Y2 - this.Y1) * best;
            return !double.IsNaN(best);
        }

        private double CrossX(double x, Rect rect)
        {
            if (this.X1 == this.X2) return double.NaN;
            double t = (x - this.X1) / (this.X2 - this.X1);
            double y = this.Y1 + (this.Y2 - this.Y1) * t;
            return t >= 0 && t <= 1 && y >= rect.Top && y <= rect.Bottom ? t : double.NaN;
        }

        private double CrossY(double y, Rect rect)
        {
            if (this.Y1 == this.Y2) return double.NaN;
            double t = (y - this.Y1) / (this.Y2 - this.Y1);
            double x = this.X1 + (this.X2 - this.X1) * t;
            return t >= 0 && t <= 1 && x >= rect.Left && x <= rect.Right ? t : double.NaN;
        }
    }
}
