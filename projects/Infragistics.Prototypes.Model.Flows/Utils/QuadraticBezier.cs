using System;
using System.Windows;

namespace Infragistics.Prototypes.Model.Flows.Utils
{
    /// <summary>
    /// A quadratic Bezier curve from Start to End pulled towards Control.
    /// </summary>
    public class QuadraticBezier
    {
        public QuadraticBezier(Point start, Point control, Point end)
        {
            this.Start = start;
            this.Control = control;
            this.End = end;
        }

        public Point Start { get; private set; }

        public Point Control { get; private set; }

        public Point End { get; private set; }

        /// <summary>
        /// The curve from start to end that passes through middle at its half.
        /// </summary>
        public static QuadraticBezier InterpolateBezier(Point start, Point middle, Point end)
        {
            return new QuadraticBezier(start, new Point(2 * middle.X - (start.X + end.X) / 2, 2 * middle.Y - (start.Y + end.Y) / 2), end);
        }

        public Point GetPoint(double t)
        {
            double u = 1 - t;
            return new Point(u * u * this.Start.X + 2 * u * t * this.Control.X + t * t * this.End.X,
                             u * u * this.Start.Y + 2 * u * t * this.Control.Y + t * t * this.End.Y);
        }

        /// <summary>
        /// Splits the curve into as many straight segments as the array holds.
        /// </summary>
        public void Flatten(Segment[] segments)
        {
            Point previous = this.Start;
            for (int i = 0; i < segments.Length; i++)
            {
                Point next = this.GetPoint((i + 1) / (double)segments.Length);
                segments[i] = new Segment(previous.X, previous.Y, next.X, next.Y);
                previous = next;
            }
        }

        /// <summary>
        /// Finds where the flattened curve leaves the rectangle (from the start), or enters it (from the end
        /// when <paramref name="fromEnd"/> is true); gives the crossing point and the segment it lies on.
        /// </summary>
        public bool Intersect(Rect bounds, out Point point, out Segment segment, Segment[] segments, bool fromEnd)
        {
            for (int n = 0; n < segments.Length; n++)
            {
                Segment candidate = segments[fromEnd ? segments.Length - 1 - n : n];
                double x, y;
                if (candidate.IntersectRect(bounds, out x, out y, fromEnd))
                {
                    point = new Point(x, y);
                    segment = candidate;
                    return true;
                }
            }
            point = fromEnd ? this.End : this.Start;
            segment = default(Segment);
            return false;
        }
    }
}
