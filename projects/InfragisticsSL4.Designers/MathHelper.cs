using System;
using System.Windows;
using System.Windows.Media;
using Infragistics.Designers.Utilities;

namespace Infragistics.Designers
{
    /// <summary>
    /// <see cref="MathHelper"/> provides Math Services.
    /// </summary>
    public static class MathHelper
    {
        /// <summary>
        /// <para>Computes the Euclidian <see cref="Point"/> distance between <paramref name="first"/> and <paramref name="second"/>.</para>
        /// <para>Returns a double representing the distance.</para>
        /// </summary>
        public static double Distance(Point first, Point second)
        {
            double deltaX = second.X - first.X;
            double deltaY = second.Y - first.Y;
            return Math.Sqrt(Math.Pow(deltaX, 2) + Math.Pow(deltaY, 2));
        }

        /// <summary>
        /// <para>Computes the minimum rectangle that contains all the points in <paramref name="points"/> array.</para>
        /// <para>Returns the resulted <see cref="Rect"/>.</para>
        /// </summary>
        public static Rect GetBounds(Point[] points)
        {
            // Null or empty input gives Rect.Empty; a single point gives a zero-size rect at that
            // point.
            Rect bounds = Rect.Empty;
            if (points != null && points.Length > 0)
            {
                bounds = new Rect(points[0].X, points[0].Y, 0, 0);
                for (int i = 1; i < points.Length; i++ )
                    bounds.Union(points[i]);
            }
            return bounds;
        }

        /// <summary>
        /// <para>Computes the intersection of the segment defined by <paramref name="first"/> and <paramref name="second"/> with the rectangle defined by the <paramref name="region"/>.</para>
        /// <para>Returns true if the intersection results in a segment that includes a minimum of 2 points; otherwise, false.</para>
        /// </summary>
        public static bool DoIntersect(Point first, Point second, Rect region)
        {
            return DoIntersect(new[] { first, second }, region);
        }

        /// <summary>
        /// <para>Computes the intersection of region defined by the three vertices <paramref name="first"/>, <paramref name="second"/> and <paramref name="third"/>, with the rectangle defined by the <paramref name="region"/>.</para>
        /// <para>Returns true if the intersection results in a any geometry that includes a minimum of 2 points; otherwise, false.</para>
        /// </summary>
        public static bool DoIntersect(Point first, Point second, Point third, Rect region)
        {
            return DoIntersect(new[] { first, second, third }, region);
        }

        /// <summary>
        /// <para>Computes the intersection of the region defined by the four vertices <paramref name="first"/>, <paramref name="second"/>, <paramref name="third"/> and <paramref name="forth"/> with the rectangle defined by the <paramref name="region"/>.</para>
        /// <para>Returns true if the intersection results in a geometry that contains a minimum of 2 points; otherwise, false.</para>
        /// </summary>
        public static bool DoIntersect(Point first, Point second, Point third, Point forth, Rect region)
        {
            return DoIntersect(new[] { first, second, third, forth }, region);
        }

        /// <summary>
        /// <para>Computes the intersection of the region defined by the vertices given in the array <paramref name="vertices"/> with the rectangle defined by the <paramref name="region"/>.</para>
        /// <para>Returns true if the intersection results in a geometry that contains a minimum of 2 points; otherwise, false.</para>
        /// </summary>
        public static bool DoIntersect(Point[] vertices, Rect region)
        {
            if (vertices == null)
                throw new ArgumentNullException("vertices");
            // A region of zero width or height never counts as intersecting, even when a vertex
            // lies on it.
            if (region.Width == 0 || region.Height == 0 || vertices.Length == 0)
                return false;

            // The shift works on a copy, so the caller's array keeps its points.
            vertices = (Point[])vertices.Clone();
            for (int i = 0; i < vertices.Length; i++)
            {
                vertices[i].X -= region.X;
                vertices[i].Y -= region.Y;
            }

            bool allXVerticesRightOfRegion = true;
            bool allXVerticesLeftOfRegion = true;
            bool allYVerticesAboveRegion = true;
            bool allYVerticesBelowRegion = true;

            // A quick rejection: if every vertex lies strictly on one outer side of the region, no
            // edge can cross it.
            for (int i = 0; i < vertices.Length; i++)
            {
                allXVerticesRightOfRegion &= vertices[i].X > region.Width;
                allXVerticesLeftOfRegion &= vertices[i].X < 0;
                allYVerticesAboveRegion &= vertices[i].Y < 0;
                allYVerticesBelowRegion &= vertices[i].Y > region.Height;
            }

            if (allXVerticesRightOfRegion || allXVerticesLeftOfRegion || allYVerticesAboveRegion || allYVerticesBelowRegion)
            {
                return false;
            }

            bool allVerticesInRegion = true;
            // Vertices on the boundary count as inside, so a shape that touches the region only at
            // its edges still returns true here.
            for (int i = 0; i < vertices.Length; i++)
            {
                allVerticesInRegion &= (vertices[i].Y >= 0 && vertices[i].Y <= region.Height && vertices[i].X >= 0 && vertices[i].X <= region.Width);
            }

            if (allVerticesInRegion)
            {
                return true;
            }

            // The region corners are taken after the shift above, so the rectangle runs from (0,0)
            // to (Width,Height).
            Point[] rect = new Point[] { new Point(0, 0), new Point(region.Width, 0), new Point(region.Width, region.Height), new Point(0, region.Height) };

            for (int i = 0; i < rect.Length; i++)
            {
                var point1 = rect[i];
                var point2 = rect[i == rect.Length - 1 ? 0 : i + 1];
                // The last vertex wraps to index 0, so the vertices are treated as a closed
                // polygon; with two vertices the same segment is tested twice.
                for (int j = 0; j < vertices.Length; j++)
                {
                    if (DoSegmentsIntersect(point1, point2, vertices[j], vertices[j == vertices.Length - 1 ? 0 : j + 1]))
                        return true;
                }
            }

            return false;
        }

        /// <returns>Returns true if the two segments intersect; otherwise, false.</returns>
        /// This algorithm will work for segments that are perpendicular to the X-axis but not to the Y-axis
        /// and segments that are perpendicular to the Y-axis, but not to the X-axis.
        /// This algorithm will work for segments that are perpendicular to both the X-axis and the Y-axis if and only if
        /// all the vertices are in the rectangle and at this point there is no need to actually run this algorithm, because
        /// the earlier checks made should've already indicated that everything is fine.
        /// Performs the segment intersection using the vertical segments intersecting algorithm on transformed points
        public static bool DoSegmentsIntersect(Point segmentOnePointOne, Point segmentOnePointTwo, Point segmentTwoPointOne, Point segmentTwoPointTwo)
        {
            // Segment one is moved to start at the origin, then everything is rotated until
            // segment one lies along the X axis; segment two can only cross it where its rotated Y
            // changes sign.
            segmentOnePointTwo.X -= segmentOnePointOne.X;
            segmentOnePointTwo.Y -= segmentOnePointOne.Y;
            segmentTwoPointOne.X -= segmentOnePointOne.X;
            segmentTwoPointOne.Y -= segmentOnePointOne.Y;
            segmentTwoPointTwo.X -= segmentOnePointOne.X;
            segmentTwoPointTwo.Y -= segmentOnePointOne.Y;
            // A zero-length first segment has no angle, so it never intersects.
            double angle = CalculateAngle(segmentOnePointTwo.X, segmentOnePointTwo.Y);
            if (double.IsNaN(angle))
                return false;
            angle += 90;
            segmentOnePointTwo = PointCounterclockwiseRotation(segmentOnePointTwo, angle, 0, 0);
            segmentTwoPointOne = PointCounterclockwiseRotation(segmentTwoPointOne, angle, 0, 0);
            segmentTwoPointTwo = PointCounterclockwiseRotation(segmentTwoPointTwo, angle, 0, 0);
            // Both endpoints on the same side of the X axis means no crossing; a zero on the
            // second endpoint is let through so a touching endpoint still counts.
            if (Math.Sign(segmentTwoPointOne.Y) == Math.Sign(segmentTwoPointTwo.Y) && segmentTwoPointTwo.Y != 0)
                return false;
            // This is where segment two meets the X axis, by linear interpolation; if both rotated
            // Y values are 0 the divisor is zero.
            double crossdx = segmentTwoPointOne.X - (segmentTwoPointTwo.X - segmentTwoPointOne.X) / (segmentTwoPointTwo.Y - segmentTwoPointOne.Y) * segmentTwoPointOne.Y;
            // The rotated first segment may point toward negative X, so the range check is done in
            // whichever direction it points.
            if (segmentOnePointTwo.X < 0)
                return (crossdx <= 0) && (crossdx >= segmentOnePointTwo.X);
            else
                return (crossdx >= 0) && (crossdx <= segmentOnePointTwo.X);
        }

        /// <summary>
        /// Rotates the line <paramref name="point"/> between 0 and 360 degrees counterclockwise around the center <paramref name="centerX"/> and <paramref name="centerY"/>.
        /// </summary>
        public static Point PointCounterclockwiseRotation(Point point, double degrees, double centerX, double centerY)
        {
            double translatedX = point.X - centerX;
            double translatedY = point.Y - centerY;
            // The input is in degrees; for example 90 turns (1,0) about the origin into roughly
            // (0,1).
            double angle = degrees * Math.PI / 180.0;
            return new Point(translatedX * Math.Cos(angle) - translatedY * Math.Sin(angle) + centerX, translatedX * Math.Sin(angle) + translatedY * Math.Cos(angle) + centerY);
        }

        /// <summary>
        /// <para>Computes the Pythagorean <see cref="Point"/> distance between <paramref name="origin"/> and <paramref name="destination"/>.</para>
        /// <para>Returns a double representing the distance.</para>
        /// </summary>
        public static double CalculateDistanceBetween(Point origin, Point destination)
        {
            double deltaX = destination.X - origin.X;
            double deltaY = destination.Y - origin.Y;
            return Math.Sqrt(Math.Pow(deltaX, 2) + Math.Pow(deltaY, 2));
        }

        /// <summary>
        /// <para>Computes the rotation angle of the vector <paramref name="x"/>, <paramref name="y"/>.</para>
        /// <para>Returns a double representing the angle.</para>
        /// </summary>
        public static double CalculateAngle(double x, double y)
        {
            // The angle is measured clockwise from straight up (negative Y) in screen coordinates:
            // (0,-1) gives 0, (1,0) gives 90, (0,1) gives 180 and (-1,0) gives 270.
            if (x == 0 && y == 0)
                return Double.NaN;
            if (x == 0)
            {
                if (y < 0)
                    return 0;
                return 180;
            }
            else
            {
                double angle = (Math.Atan2(y, x)) * 180 / Math.PI;
                // Atan2 falls in (-180,180]; adding 450 when x and y are both negative keeps the
                // result in 0 to 360, so (-1,-1) goes -135 to 315 and (-1,0) goes 180 to 270.
                if (x < 0 && y < 0)
                    angle += 450;
                else
                    angle += 90;
                return angle;
            }
        }

        /// <summary>
        /// <para>Computes the rotation angle of the vector <paramref name="x"/>, <paramref name="y"/>.</para>
        /// <para>Returns a double representing the angle.</para>
        /// </summary>
        public static double CalculateAngleNullVector(double x, double y)
        {
            // Unlike CalculateAngle, the zero vector gives 0 here instead of NaN.
            if (x == 0 && y == 0)
                return 0;
            return CalculateAngle(x, y);
        }

        /// <summary>
        /// <para>Translates the controls with <paramref name="offsetX"/>, <paramref name="offsetY"/> pixels respective offset.</para>
        /// <para>Returns the transformed <see cref="Matrix"/>.</para>
        /// </summary>
        public static Matrix TranslationMatrix(double offsetX, double offsetY)
        {
            return new Matrix(1, 0, 0, 1, offsetX, offsetY);
        }

        /// <summary>
        /// <para>Gets the line parallel to <paramref name="original"/> that passes through <paramref name="point"/>.</para>
        /// <para>Returns the parallel line.</para>
        /// </summary>
        public static Line GetParalleLineThroughPoint(Line original, Point point)
        {
            return new Line() { M = original.M, B = point.Y - original.M * point.X };
        }

        /// <summary>
        /// <para>Gets the line perpendicular to <paramref name="original"/> that passes through <paramref name="point"/>.</para>
        /// <para>Returns the perpendicular line.</para>
        /// </summary>
        public static Line GetPerpendicularLineThroughPoint(Line original, Point point)
        {
            // A horizontal original line (M of 0) makes m infinite; vertical lines cannot be
            // expressed as a Line with only M and B.
            double m = -(1 / original.M);
            return new Line() { M = m, B = point.Y - m*point.X};
        }

        /// <summary>
        /// <para>Gets a point on the <paraml ref="line"/> at the <paramref name="distance"/> away form <paramref name="point"/>.</para>
        /// <para>Returns the the resulted point.</para>
        /// </summary>
        public static Point GetPointOnLineAtDistance(Line line, Point point, double distance, Point otherPoint)
        {
            // Steps of distance along the line correspond to an X change of distance divided by
            // sqrt(1+M²); with M=1 and distance √2 that is an X change of ±1.
            double x1 = point.X + distance / Math.Sqrt(1 + line.M * line.M);
            double x2 = point.X - distance / Math.Sqrt(1 + line.M * line.M);

            // Of the two candidates, the one farther from otherPoint is picked.
            double x = Distance(otherPoint, new Point(x1, line.Function(x1))) > Distance(otherPoint, new Point(x2, line.Function(x2))) ? x1 : x2;

            return new Point(x, line.Function(x));
        }
        /// <summary>
        /// <para>Gets a point on the <paraml ref="line"/> at the <paramref name="distance"/> away form <paramref name="point"/>, on the same plane with the <paramref name="samePlanePoint"/>.</para>
        /// <para>Returns the the resulted point.</para>
        /// </summary>
        public static Point GetPointOnLineAtDistanceOnSamePlane(Line line, Point point, double distance, Point samePlanePoint)
        {
            double x1 = point.X + distance / Math.Sqrt(1 + line.M * line.M);
            double x2 = point.X - distance / Math.Sqrt(1 + line.M * line.M);

            // Unlike GetPointOnLineAtDistance, this picks the candidate nearer to samePlanePoint,
            // keeping the result on its side.
            double x = Distance(samePlanePoint, new Point(x1, line.Function(x1))) > Distance(samePlanePoint, new Point(x2, line.Function(x2))) ? x2 : x1;

            return new Point(x, line.Function(x));
        }

        /// <summary>
        /// <para>Gets a point on the segment <paraml ref="pointA"/>-<paraml ref="pointB"/> at the <paramref name="distance"/> away form <paramref name="pointA"/>.</para>
        /// <para>Returns the the resulted point.</para>
        /// </summary>
        public static Point GetPointOnLineSegmentAtDistanceFromA(Point pointA, Point pointB, double distance)
        {
            Line line = new Line(pointA, pointB);

            double x1 = pointA.X + distance / Math.Sqrt(1 + line.M * line.M);
            double x2 = pointA.X - distance / Math.Sqrt(1 + line.M * line.M);

            // x1 is taken when its point is closer to pointB than pointA is; otherwise the step
            // goes the other way.
            double x = Distance(pointA, pointB) > Distance(pointB, new Point(x1, line.Function(x1))) ? x1 : x2;

            return new Point(x, line.Function(x));
        }

        /// <summary>
        /// <para>Computes the intersection point of the lines <paramref name="a"/> and <paramref name="b"/>.</para>
        /// <para>Returns the resulting point.</para>
        /// </summary>
        public static Point LinesInterection(Line a, Line b)
        {
            // Parallel lines make the divisor zero.
            double x = (b.B - a.B) / (a.M - b.M);
            return new Point(x, a.Function(x));
        }

        /// <summary>
        /// <para>Gets the point that together with the points <paramref name="A"/>, <paramref name="B"/> and <paramref name="C"/> forms a quadrilateral.</para>
        /// <para>Returns the opposite <see cref="Point"/>.</para>
        /// </summary>
        public static Point FindOppositePoint(Point A, Point B, Point C)
        {
            // Vertical and horizontal chords get their own branches, because a Line cannot
            // represent a vertical chord and its perpendicular would need an infinite slope.
            if (A.X == B.X)
            {
                double yOffset = C.Y - A.Y;
                return new Point(C.X, B.Y - yOffset);
            }

            if (A.Y == B.Y)
            {
                double xOffset = C.X - A.X;
                return new Point(B.X - xOffset, C.Y);
            }

            // C is reflected through the perpendicular bisector of AB while staying on the line
            // through C parallel to AB.
            Line segLine = new Line(A, B);
            Line paralelLine = GetParalleLineThroughPoint(segLine, C);

            Point mid = new Point((A.X + B.X) / 2, (A.Y + B.Y) / 2);
            Line perLine = GetPerpendicularLineThroughPoint(segLine, mid);

            Point interPoint = LinesInterection(paralelLine, perLine);

            return GetPointOnLineAtDistance(paralelLine, interPoint, Distance(interPoint, C), C);
        }

        /// <summary>
        /// <para>Aproximates a bezier arc from <paramref name="pointA"/> to <paramref name="pointB"/>.</para>
        /// <para>Returns the first control point and the second control point in <paramref name="controlPoint1"/> and <paramref name="controlPoint2"/>, respectively.</para>
        /// </summary>
        public static void AproximateCircleWithBeziers(Point pointA, Point pointB, Point currentControlPoint, out Point controlPoint1, out Point controlPoint2)
        {
            double diameter = Distance(pointA, pointB);
            double radius = diameter / 2;
            // Each control point sits 5% of the chord along it from A and 4/3 of the radius away
            // from it, with the bulge on currentControlPoint's side; for a chord of 10 that is 0.5
            // and about 6.67.
            double smallLength = diameter * 0.05;
            double bigLength = radius*4/3;
            if (pointA.X == pointB.X)
            {
                double controlXDirection = currentControlPoint.X - pointA.X;
                double controlYDirection = pointB.Y - pointA.Y;

                controlPoint1 = new Point(controlXDirection>0 ? pointA.X + bigLength : pointA.X-bigLength, controlYDirection > 0 ? pointA.Y+smallLength : pointA.Y-smallLength);
                // The second control point mirrors the first across the chord's perpendicular
                // bisector, so the curve is symmetric.
                controlPoint2 = FindOppositePoint(pointA, pointB, controlPoint1);
            }
            else if (pointA.Y == pointB.Y)
            {
                double controlXDirection =  pointB.X -pointA.X;
                double controlYDirection = currentControlPoint.Y - pointA.Y;

                controlPoint1 = new Point(controlXDirection > 0 ? pointA.X + smallLength : pointA.X - smallLength, controlYDirection > 0 ? pointA.Y + bigLength : pointA.Y - bigLength);
                controlPoint2 = FindOppositePoint(pointA, pointB, controlPoint1);
            }
            else
            {
                // Create the point on the chord that it at distance control length away from pointA
                Point pointOnChord = GetPointOnLineSegmentAtDistanceFromA(pointA, pointB, smallLength);
                // and at the constructed point, create a perpendicular line
                Line perp = GetPerpendicularLineThroughPoint(new Line(pointA, pointB), pointOnChord);
                // On the constructed line, create the first control point, at the same side of the control point that was passed in and
                // at distance bigLength from the point constructed at the second step.
                controlPoint1 = GetPointOnLineAtDistanceOnSamePlane(perp, pointOnChord, bigLength, currentControlPoint);
                // The second control point is the point computed that lies on the parallel through the origin
                // With the first control point and at distance bigLength away from the first control point.
                // Lucky is that we can use the FindOppositePoint method which is symmetric.
                controlPoint2 = FindOppositePoint(pointA, pointB, controlPoint1);
            }
        }

        /// <summary>
        /// <para>Translates <paramref name="degrees"/> around the point (<paramref name="centerX"/>, <paramref name="centerY"/>).</para>
        /// <para>Returns the new <see cref="Matrix"/>.</para>
        /// </summary>
        public static Matrix RotationMatrix(double degrees, double centerX, double centerY)
        {
            double angle = degrees * Math.PI / 180.0;
            Matrix toOriginTranslation = TranslationMatrix(-centerX, -centerY);
            Matrix rotationMatrix = new Matrix(Math.Cos(angle), Math.Sin(angle), -Math.Sin(angle), Math.Cos(angle), 0, 0);
            Matrix backFromOriginTranslation = TranslationMatrix(centerX, centerY);
            // The order is to translate the centre to the origin, rotate, then translate back,
            // because Multiply applies its left operand first.
            return toOriginTranslation.Multiply(rotationMatrix).Multiply(backFromOriginTranslation);
        }

        /// <summary>
        /// <para>Scales a <see cref="Matrix"/> around the point (<paramref name="centerX"/>, <paramref name="centerY"/>) with <paramref name="scaleX"/> on the X axis and <paramref name="scaleY"/> on the Y axis.</para>
        /// <para>Returns the new <see cref="Matrix"/>.</para>
        /// </summary>
        public static Matrix ScaleMatrix(double scaleX, double scaleY, double centerX, double centerY)
        {
            Matrix m = new Matrix(scaleX, 0, 0, scaleY, 0, 0);
            return MakeRelativeToCenterTransformation(centerX, centerY, m);

        }

        /// <summary>
        /// <para>Shears a <see cref="Matrix"/> around the point (<paramref name="centerX"/>, <paramref name="centerY"/>) with the <paramref name="factor"/> on the Y axis.</para>
        /// <para>Returns the new <see cref="Matrix"/>.</para>
        /// </summary>
        public static Matrix ShearYMatrix(double factor, double centerX, double centerY)
        {
            Matrix m = new Matrix(1, factor, 0, 1, 0, 0);
            return MakeRelativeToCenterTransformation(centerX, centerY, m);

        }

        /// <summary>
        /// <para>Shears a <see cref="Matrix"/> around the point (<paramref name="centerX"/>, <paramref name="centerY"/>) with the <paramref name="factor"/> on the X axis.</para>
        /// <para>Returns the new <see cref="Matrix"/>.</para>
        /// </summary>
        public static Matrix ShearXMatrix(double factor, double centerX, double centerY)
        {
            Matrix m = new Matrix(1, 0, factor, 1, 0, 0);
            return MakeRelativeToCenterTransformation(centerX, centerY, m);

        }

        /// <summary>
        /// Wraps <paramref name="m"/> so that it is applied around the point (<paramref name="centerX"/>, <paramref name="centerY"/>).
        /// </summary>
        private static Matrix MakeRelativeToCenterTransformation(double centerX, double centerY, Matrix m)
        {
            Matrix toOriginTranslation = TranslationMatrix(-centerX, -centerY);
            Matrix backFromOriginTranslation = TranslationMatrix(centerX, centerY);
            return toOriginTranslation.Multiply(m).Multiply(backFromOriginTranslation);
        }
    }
}
