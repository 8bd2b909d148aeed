/*
 * Plane geometry helpers on Point values: Euclidean distance, the distance from a point to a
 * segment, the direction angle of a vector, segment intersection tests and the angle between two
 * rays. Every function is static and stateless. The segment-distance code builds on the point
 * distance. The intersection tests build on a signed-area orientation test. Zero is compared
 * exactly, so nearly degenerate input takes the general path.
 */
using System.Linq;
using System.Windows;
using System;

namespace CALTADEX.GUI
{
    public static class GeometryUtils
    {
        /// <summary>
        /// Plain Euclidean length. For example, (0,0) to (3,4) gives 5.
        /// </summary>
        public static double DistanceBetweenPoints(Point P1, Point P2)
        {
            return Math.Sqrt((P1.X - P2.X) * (P1.X - P2.X) + (P1.Y - P2.Y) * (P1.Y - P2.Y));
        }

        /// <summary>
        /// Projects T onto the infinite line through P1 and P2. If the foot of the perpendicular
        /// falls outside the segment's bounding ranges, the nearer endpoint is used instead.
        /// Example with P1=(0,0) and P2=(10,0): T=(5,3) has its foot at (5,0) and gives 3. T=(15,3)
        /// has its foot at x=15, which is past 10, so the result is the distance to P2, √34 ≈ 5.83.
        /// </summary>
        public static double DistanceBetweenPointAndSegment(Point P1, Point P2, Point T)
        {
            // The line through P1 and P2 is written as B·x + A·y + C = 0. Substituting P1 gives
            // zero, so (B, A) is a normal vector to the line.
            double A = P2.X - P1.X; 
            double B = P1.Y - P2.Y;
            double C = P1.X * (P2.Y - P1.Y) - P1.Y * (P2.X - P1.X);
            // Both endpoints coincide, so the segment is a single point. The projection below
            // would divide by zero in this case.
            if ((B == 0) && (A == 0))
                return DistanceBetweenPoints(P1, T);
            else
            {
                // Foot of the perpendicular from T: T minus the normal times (B·T.X + A·T.Y +
                // C)/(A²+B²), with the terms expanded.
                double YT = (B * B * T.Y - A * C - B * A * T.X) / (B * B + A * A);
                double XT = (A * A * T.X - B * C - B * A * T.Y) / (B * B + A * A);
                // Rejects a foot whose X lies outside the segment's X range. The two branches
                // differ only in which endpoint has the smaller X. A vertical segment takes the
                // else branch, and its foot X equals its own X, so it passes this check.
                if (P2.X > P1.X)
                {
                    if (XT < P1.X)
                        return Math.Min(DistanceBetweenPoints(P1, T), DistanceBetweenPoints(P2, T));
                    else
                        if (XT > P2.X)
                            return Math.Min(DistanceBetweenPoints(P1, T), DistanceBetweenPoints(P2, T));
                }
                else
                {
                    if (XT < P2.X)
                        return Math.Min(DistanceBetweenPoints(P1, T), DistanceBetweenPoints(P2, T));
                    else
                        if (XT > P1.X)
                            return Math.Min(DistanceBetweenPoints(P1, T), DistanceBetweenPoints(P2, T));
                }
                // The same range check on Y. For a vertical segment this is the test that decides.
                if (P2.Y > P1.Y)
                {
                    if (YT < P1.Y)
                        return Math.Min(DistanceBetweenPoints(P1, T), DistanceBetweenPoints(P2, T));
                    else
                        if (YT > P2.Y)
                            return Math.Min(DistanceBetweenPoints(P1, T), DistanceBetweenPoints(P2, T));
                }
                else
                {
                    if (YT < P2.Y)
                        return Math.Min(DistanceBetweenPoints(P1, T), DistanceBetweenPoints(P2, T));
                    else
                        if (YT > P1.Y)
                            return Math.Min(DistanceBetweenPoints(P1, T), DistanceBetweenPoints(P2, T));
                }
                // The foot lies within both ranges, so the perpendicular distance applies. The
                // foot coordinates are truncated to whole numbers before measuring.
                return DistanceBetweenPoints(new Point((int)XT, (int)YT), T);
            }
        }

        /// <summary>
        /// Direction of the vector P1→P2 in degrees, from 0 up to 360. Because the Y difference is
        /// taken as P1.Y − P2.Y, the angle is measured counter-clockwise as seen with screen Y
        /// growing downward. Example: P1=(0,0), P2=(0,10) gives cosine 0 and sine −1; Acos gives
        /// 90, so the result is 270.
        /// </summary>
        public static double AngleFromXAxis(Point P1, Point P2)
        {
            double Distance = Math.Sqrt((P2.X - P1.X) * (P2.X - P1.X) + (P2.Y - P1.Y) * (P2.Y - P1.Y));
            // These defaults apply when the two points coincide, which makes that case report 90
            // degrees.
            double SinA = 1, CosA = 0;
            if (Distance != 0)
            {
                CosA = (P2.X - P1.X) / Distance;
                SinA = (P1.Y - P2.Y) / Distance;
            }
            double Alpha = Math.Acos(CosA) * 180 / Math.PI;
            // Acos only covers 0 to 180, so a negative sine mirrors the angle into the other
            // half-turn.
            if (SinA < 0)
                Alpha = 360 - Alpha;
            return Alpha;
        }

        /// <summary>
        /// Returns twice the signed area of triangle abc, which is a cross product. Its sign shows
        /// the turn direction, and it is zero when the three points are collinear.
        /// </summary>
        private static double GetTriangleArea(Point a, Point b, Point c)
        {
            return a.X * (b.Y - c.Y) + b.X * (c.Y - a.Y) + c.X * (a.Y - b.Y);
        }

        /// <summary>
        /// True when the intervals [min(a,b), max(a,b)] and [min(c,d), max(c,d)] overlap. Intervals
        /// that merely share an endpoint count as overlapping.
        /// </summary>
        private static bool IsIntersection(double a, double b, double c, double d)
        {
            if (Math.Max(a, b) < Math.Min(c, d))
                return false;
            if (Math.Max(c, d) < Math.Min(a, b))
                return false;
            return true;
        }

        /// <summary>
        /// Each segment's endpoints must lie on opposite sides of the other segment's line, or on
        /// it. Using ≤ 0 for the products lets touching count as intersecting. Example a=(0,0),
        /// b=(2,2), c=(0,2), d=(2,0): the first two areas are 4 and −4, so their product is
        /// negative.
        /// </summary>
        public static bool IsSegmentsIntersect(Point a, Point b, Point c, Point d)
        {
            double triangleArea = GetTriangleArea(a, b, c);
            double triangleArea0 = GetTriangleArea(a, b, d);
            double triangleArea1 = GetTriangleArea(c, d, a);
            double triangleArea2 = GetTriangleArea(c, d, b);
            // When all four points are collinear, the orientation test cannot decide. The segments
            // then intersect only if both their X and their Y projections overlap.
            if (triangleArea == 0 && triangleArea0 == 0 && triangleArea1 == 0 && triangleArea2 == 0)
                return IsIntersection(a.X, b.X, c.X, d.X) && IsIntersection(a.Y, b.Y, c.Y, d.Y);
            return triangleArea * triangleArea0 <= 0 && triangleArea1 * triangleArea2 <= 0;
        }

        /// <summary>
        /// Any exactly shared endpoint makes this return false. An endpoint lying inside the other
        /// segment still counts as an intersection.
        /// </summary>
        public static bool IsSegmentsIntersectButNotTouch(Point a, Point b, Point c, Point d)
        {
            if ((a == c) || (a == d) || (b == c) || (b == d))
                return false;
            return IsSegmentsIntersect(a, b, c, d);
        }

        /// <summary>
        /// Angle at vertex a between the rays a→b and a→c, in radians from 0 to π, computed as the
        /// arccosine of the dot product over the product of the lengths. Returns NaN when either
        /// ray has zero length.
        /// </summary>
        public static double GetAngleBetweenSegments(Point a, Point b, Point c)
        {
            Point ba = new Point(b.X - a.X, b.Y - a.Y), ca = new Point(c.X - a.X, c.Y - a.Y);

            double dot_product = ba.X * ca.X + ba.Y * ca.Y;
            double abs_product = Math.Sqrt(ba.X * ba.X + ba.Y * ba.Y) * Math.Sqrt(ca.X * ca.X + ca.Y * ca.Y);
            if (abs_product == 0) return double.NaN;

            return Math.Acos(dot_product / abs_product);
        }
    }
}
