/*
 * Geometry helpers for cubic Bézier curves, each given as a separate start point plus a
 * CubicBezierSegment's two control points and end point. The bounding box comes from solving each
 * axis's quadratic derivative and evaluating the curve at the roots inside [0,1]. The
 * nearest-point search rewrites the distance problem as a fifth-degree polynomial in Bézier form
 * (ToBezierForm). It then finds that polynomial's roots by recursive halving, using CrossingCount,
 * IsControlPolygonLinear, ComputeXIntercept and Subdivide. DivideBezier and Subdivide split curves
 * by repeated linear interpolation, and GetAngle with GetShiftPoint snaps a direction to
 * horizontal, vertical or 45° diagonal. All members are static and keep no per-call state in
 * fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Prototypes.Model.Views.Controls.Shapes {
    public class BezierUtils {

        #region Static members

        /// <summary>
        /// Weights used only by ToBezierForm, indexed [hodograph vector, control point]: three rows
        /// for the three derivative vectors of a cubic and four columns for its four control
        /// points.
        /// </summary>
        private static readonly double[,] _ZArray = {
                     {1.0, 0.6, 0.3, 0.1},
                     {0.4, 0.6, 0.6, 0.4},
                     {0.1, 0.3, 0.6, 1.0}
                 };
        /// <summary>
        /// Recursion limit for FindRoots; at this depth a single-crossing interval is accepted
        /// without further halving.
        /// </summary>
        private const int MAXDEPTH = 32;
        private const int DEGREE = 3;
        /// <summary>
        /// DEGREE is the cubic's degree and WDEGREE the degree of the distance polynomial built by
        /// ToBezierForm (3 + 2), so Bézier-form arrays hold WDEGREE + 1 = 6 points.
        /// </summary>
        private const int WDEGREE = 5;
        /// <summary>
        /// 2^-33, the flatness tolerance IsControlPolygonLinear compares against.
        /// </summary>
        private static readonly double _EPSILON = (1.0 * Math.Pow(2.0, -33));
        private delegate TResult Func<in T1, in T2, in T3, in T4, in T5, out TResult>(T1 arg1, T2 arg2, T3 arg3, T4 arg4, T5 arg5);

        /// <summary>
        /// Cubic Bézier in expanded power form for one coordinate; t = 0 yields p0 and t = 1 yields
        /// p3.
        /// </summary>
        private static Func<double, double, double, double, double, double> _BezierSpline = (p0, p1, p2, p3, t) =>
            (p3 - 3 * p2 + 3 * p1 - p0) * Math.Pow(t, 3) + (3 * p2 - 6 * p1 + 3 * p0) * Math.Pow(t, 2) + (3 * p1 - 3 * p0) * t + p0;

        /// <summary>
        /// _A, _B and _C are the coefficients of the curve's derivative a·t² + b·t + c for one
        /// axis, whose roots are where that coordinate stops rising or falling.
        /// </summary>
        private static Func<double, double, double, double, double> _A = (p0, p1, p2, p3) => 3 * p3 - 9 * p2 + 9 * p1 - 3 * p0;
        private static Func<double, double, double, double> _B = (p0, p1, p2) => 6 * p2 - 12 * p1 + 6 * p0;
        private static Func<double, double, double> _C = (p0, p1) => 3 * p1 - 3 * p0;

        private static Func<double, double, double, double> _Determinant = (a, b, c) => Math.Pow(b, 2) - 4 * a * c;
        /// <summary>
        /// Returns the real roots of a·t² + b·t + c as an array of zero, one or two values.
        /// </summary>
        private static Func<double, double, double, double[]> _Solve = (a, b, c) =>
        {
            Func<double, double, double, bool, double> getSolution = (a_, b_, c_, s) => (-b_ + Math.Sqrt(b_*b_ - 4*a_*c_) * (s ? 1d : -1d)) / (2*a_);
            var d = _Determinant(a, b, c);
            // The discriminant test comes first; when a is 0 the discriminant is b², which is
            // never negative, so the linear branch is still reached.
            if (d < 0) return new double[0];            // Not defined in R (Real), no Solution           
            // When a and b are both 0 this yields an infinity or NaN, and both are later dropped
            // by GetBoundingBox's [0,1] filter.
            if (a == 0) return new[]{-c/b};        // Only first degree, 1 real solution            
            if (d == 0) return new[]{getSolution(a,b,c,true)};   // 1 real solution
            return new[] { getSolution(a, b, c, true), getSolution(a, b, c, false) };     // d is a positive number, 2 real solutions
        };

        #endregion

        #region Public methods

        /// <summary>
        /// Example: start (0,0), controls (0,10) and (10,10), end (10,0) give X roots {0, 1} and Y
        /// root {0.5}; t = 0.5 evaluates to (5, 7.5), so the result is x 0, y 0, width 10, height
        /// 7.
        /// </summary>
        public static Bounds GetBoundingBox(Point p1, CubicBezierSegment bezierSegment) {

            var a = bezierSegment.ControlPoint1;
            var b = bezierSegment.ControlPoint2;
            var c = bezierSegment.EndPoint;

            // X
            var aXCoord = _A(p1.X, a.X, b.X, c.X);
            var bXCoord = _B(p1.X, a.X, b.X);
            var cXCoord = _C(p1.X, a.X);

            // Y
            var aYCoord = _A(p1.Y, a.Y, b.Y, c.Y);
            var bYCoord = _B(p1.Y, a.Y, b.Y);
            var cYCoord = _C(p1.Y, a.Y);


            // Only roots inside the segment's parameter range can be extremes of this segment.
            var tValuesX = _Solve(aXCoord, bXCoord, cXCoord).Where(t => t >= 0 && t <= 1);
            var tValuesY = _Solve(aYCoord, bYCoord, cYCoord).Where(t => t >= 0 && t <= 1);
            // The endpoints are always candidates because an extreme may lie at t = 0 or t = 1
            // rather than at a derivative root.
            var extremumPoints = new List<Point>{ p1, c };
            // Union drops duplicate t values found on both axes.
            foreach (var t in tValuesX.Union(tValuesY)) {
                var ptx = _BezierSpline(p1.X, a.X, b.X, c.X, t);
                var pty = _BezierSpline(p1.Y, a.Y, b.Y, c.Y, t);
                var potency = new Point((float)ptx, (float)pty);
                extremumPoints.Add(potency);
            }
            float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
            foreach (var extremumPoint in extremumPoints) {
                minX = Math.Min((float)extremumPoint.X, minX);
                minY = Math.Min((float)extremumPoint.Y, minY);
                maxX = Math.Max((float)extremumPoint.X, maxX);
                maxY = Math.Max((float)extremumPoint.Y, maxY);
            }
            // The int casts truncate toward zero, so fractional edges are cut, as 7.5 becomes 7 in
            // the example above.
            return Bounds.Create((int)minX, (int)minY, (int)(maxX - minX), (int)(maxY - minY));
        }


        /// <summary>
        /// Public wrapper over _BezierSpline: four control values for one axis, then the parameter.
        /// </summary>
        public static double BezierSpline(double d, double d1, double d2, double d3, double d4)
        {
            return _BezierSpline(d, d1, d2, d3, d4);
        }

        /// <summary>
        /// Returns the smallest distance from point to the curve, with the closest point and its
        /// parameter. The distances to both endpoints seed the minimum, and then each root in [0,1]
        /// of the Bézier-form polynomial is tested.
        /// </summary>
        public static double DistancePointToBezier(Point startPoint, CubicBezierSegment bezierSegment, Point point, out Point closestPoint, out double tPosition) {
            var dx = startPoint.X - point.X;
            var dy = startPoint.Y - point.Y;
            var minDistance = Math.Sqrt(dx*dx + dy*dy);
           
            dx = bezierSegment.EndPoint.X - point.X;
            dy = bezierSegment.EndPoint.Y - point.Y;
            var d = Math.Sqrt(dx * dx + dy * dy);

            var controlPoints = new Point[4];
            controlPoints[0] = startPoint;
            controlPoints[1] = bezierSegment.ControlPoint1;
            controlPoints[2] = bezierSegment.ControlPoint2;
            controlPoints[3] = bezierSegment.EndPoint;
            // The roots of this polynomial are the parameters where the vector from point to the
            // curve is perpendicular to the curve's tangent, so every interior closest point is
            // among them.
            var bezierForm = ToBezierForm(point, controlPoints);
            var roots = FindRoots(bezierForm, WDEGREE, 0);
            // On a tie between the endpoints the end point wins, giving tPosition 1.
            if (minDistance < d) {
                tPosition = 0;
            }
            else {
                tPosition = 1;
                minDistance = d;
            }
            closestPoint = tPosition == 0 ? startPoint.Clone() : bezierSegment.EndPoint.Clone();
          
            foreach (var r in roots) {
                if (r < 0 || r > 1) continue;
                var p = bezierSegment.PointAt(startPoint, r);            
                dx = p.X - point.X;
                dy = p.Y - point.Y;
                var distance = Math.Sqrt(dx*dx + dy*dy);
                // Strict comparison: a root only replaces the current best when it is strictly
                // closer, so on equal distances the endpoint or earlier root is kept.
                if (!(distance < minDistance)) continue;
                minDistance = distance;
                closestPoint = p;
                tPosition = r;
            }
            return minDistance;
        }

        /// <summary>
        /// Splits the curve at t by de Casteljau interpolation. The left half keeps startPoint, and
        /// the right half starts at the split point, which is also the left half's EndPoint.
        /// Example: t = 0.5 makes each new point the midpoint of its two parents.
        /// </summary>
        public static void DivideBezier(CubicBezierSegment bezier, Point startPoint, double t, out Point startLeft, out CubicBezierSegment left, out Point startRight, out CubicBezierSegment right) {
            Point firstAndSecondC = new Point((1 - t) * startPoint.X + t * bezier.ControlPoint1.X, (1 - t) * startPoint.Y + t * bezier.ControlPoint1.Y);
            Point secondAndThirdC = new Point((1 - t) * bezier.ControlPoint1.X + t * bezier.ControlPoint2.X, (1 - t) * bezier.ControlPoint1.Y + t * bezier.ControlPoint2.Y);
            Point thirdAndEndC    = new Point((1 - t) * bezier.ControlPoint2.X + t * bezier.EndPoint.X       , (1 - t) * bezier.ControlPoint2.Y + t * bezier.EndPoint.Y);
	        Point middle1C        = new Point((1 - t) * firstAndSecondC.X + t * secondAndThirdC.X             , (1 - t) * firstAndSecondC.Y + t * secondAndThirdC.Y);
	        Point middle2C        = new Point((1 - t) * secondAndThirdC.X + t * thirdAndEndC.X                , (1 - t) * secondAndThirdC.Y + t * thirdAndEndC.Y);
	        // Third interpolation level: the point on the curve at t.
	        Point fincalPoint     = new Point((1 - t) * middle1C.X + t * middle2C.X                           , (1 - t) * middle1C.Y + t * middle2C.Y);
       
            startLeft = startPoint;
            left = new CubicBezierSegment {ControlPoint1 = firstAndSecondC, ControlPoint2 = middle1C, EndPoint = fincalPoint};
            startRight = fincalPoint;
            right = new CubicBezierSegment {ControlPoint1 = middle2C, ControlPoint2 = thirdAndEndC, EndPoint = bezier.EndPoint};
        }

        /// <summary>
        /// General de Casteljau split of a Bézier of the given degree. Row i of workCpts holds the
        /// points after i interpolation rounds, so row degree has one point, the split point.
        /// </summary>
        public static void Subdivide(Point[] controlPointsBezier, int degree, double tPosition, out Point[] controlPointsLeft, out Point[] controlPointsRight) {
            // The table is sized for WDEGREE, so degree must be at most 5.
            var workCpts = new Point[WDEGREE+1, WDEGREE+1];

            // Copy control points from bezier web.
            for (int j = 0; j <= degree; j++)
            {
                // Row 0 reuses the caller's Point objects rather than copies, so the left and
                // right arrays share their first and last entries with the input.
                workCpts[0, j] = controlPointsBezier[j];
            }

            for (int i = 1; i <= degree; i++)
            {
                for (int j = 0; j <= degree-i; j++)
                {
                    workCpts[i, j] = new Point { 
                        X = (1.0 - tPosition) * workCpts[i - 1, j].X + tPosition * workCpts[i - 1, j + 1].X, 
                        Y = (1.0 - tPosition) * workCpts[i - 1, j].Y + tPosition * workCpts[i - 1, j + 1].Y 
                    };
                }
            }

            controlPointsLeft = new Point[degree + 1];
            for (int j = 0; j <= degree; j++) {
                // Left control points.
                controlPointsLeft[j] = workCpts[j, 0];
            }
            // Right points run down the diagonal from the split point (row degree) back to the
            // original last point (row 0), which keeps them in curve order.
            controlPointsRight = new Point[degree + 1];
            for (int j = 0; j <= degree; j++) {
                // Right control points.
                controlPointsRight[j] = workCpts[degree - j, j];
            }            
        }

        /// <summary>
        /// Snaps the direction from startPoint to endPoint into 22.5° sectors. Sectors 0, 7, 8, 15
        /// and 16 give a horizontal target, 3, 4, 11 and 12 a vertical one, and the rest a 45°
        /// diagonal whose vertical offset equals |deltaX|.
        /// </summary>
        public static Point GetShiftPoint(Point startPoint, Point endPoint)
        {
            var angle = BezierUtils.GetAngle(startPoint, endPoint);

            var deltaX = endPoint.X - startPoint.X;
            // Example: an angle of 30° gives 1.333, rounded to 1.3 and cast to 1, so the diagonal
            // branch with Y decreased by |deltaX| is taken. An angle of 359.99° rounds to 16.0 and
            // stays horizontal.
            var test = (int)Decimal.Round((decimal)(angle / 22.5), 1);
            switch (test) {
                case 0:
                case 7:
                case 8:
                case 15:
                case 16:
                    return new Point(endPoint.X,startPoint.Y);
                case 3:
                case 4:
                case 11:
                case 12:
                    return new Point(startPoint.X, endPoint.Y);
                case 1:
                case 2:
                case 5:
                case 6:
                    return new Point(endPoint.X, startPoint.Y - Math.Abs(deltaX));
                case 9:
                case 10:
                case 13:
                case 14:
                    return new Point(endPoint.X, startPoint.Y + Math.Abs(deltaX));
                // GetAngle yields degrees in (0, 360], so the sector value lies in 0 to 16 for
                // finite input.
                default:
                    throw new ArgumentException();
            }
        }

        /// <summary>
        /// Angle at pointC between the rays to pointB and pointA, as the difference of two atan2
        /// values in degrees; it is signed and can range over (-360, 360).
        /// </summary>
        public static double GetAngle(Point pointA, Point pointB, Point pointC)
        {
            var ab_x = pointB.X - pointC.X; 
            var ab_y = pointB.Y - pointC.Y;
            var cb_x = pointA.X - pointC.X;
            var cb_y = pointA.Y - pointC.Y;
            // compute the angle of the vectors relative to the x-y-axes, 
            // and take the difference of those two angles as the subtended angle 
            var res = Math.Atan2(ab_x, ab_y) - Math.Atan2(cb_x, cb_y);
            // Multiplying by 180/π turns radians into degrees.
            res = res * 57.29577951308232;  
            return res;
        }

        /// <summary>
        /// Negative atan2 results become their absolute value and non-negative ones become 2π minus
        /// the angle, which mirrors the angle across the x-axis into (0, 2π]. Example: a direction
        /// of atan2 = 0 maps to 2π, that is 360°.
        /// </summary>
        public static double GetAngle(Point startPoint, Point endPoint) {
            var deltaX = endPoint.X - startPoint.X;
            var deltaY = endPoint.Y - startPoint.Y;
            var angle = Math.Atan2(deltaY, deltaX);
         
            if (angle < 0) angle = Math.Abs(angle);
            else angle = (2 * Math.PI) - angle;
            // Despite its name, the helper multiplies by 180/π, so the return value is in degrees.
            return DegreeToRadian(angle);
        }

        private static double DegreeToRadian(double angle)
        {
            return 180.0 * angle / Math.PI;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Builds the six control points of the fifth-degree polynomial (curve(t) -
        /// point)·curve'(t). X holds the evenly spaced parameters 0, 0.2 … 1 and Y holds the
        /// polynomial's Bernstein coefficients.
        /// </summary>
        private static Point[] ToBezierForm(Point point, Point[] controlPoints) {
            // The computed cubic polynomial must be expressed in Bernstein-Bezier form, and the roots of the equation yield the parameter of the closest point on the curve. 

            // Convert problem to 5th-degree Bezier form
            var ctrlPoly = new Point[4]; // Control points relative to the given point.
            var te = new Point[3]; // Hodograph (vectors pointing to control points) of Bezier curve
            var ef = new Point[WDEGREE+1];
            int i;
            for (i = 0; i <= DEGREE; i++)
            {
                var vectorDistance = controlPoints[i];
                // Vectors from the query point to each control point.
                ctrlPoly[i] = new Point(vectorDistance.X - point.X, vectorDistance.Y - point.Y);
            }

            for (i = 0; i <= DEGREE - 1; i++ )
            {
                var p1 = controlPoints[i];
                var p2 = controlPoints[i + 1];
                // Control vectors of the derivative: 3 × (P[i+1] - P[i]).
                te[i] = new Point(DEGREE * (p2.X - p1.X), 
                    DEGREE * (p2.Y - p1.Y));
            }

            // Compute the dot products of each control polygon {Vi} with the hodograph {Ei}.            
            var pXe = new double[DEGREE, DEGREE + 1];
            for (i = 0; i <= DEGREE - 1; i++)
            {
                var p = te[i];
                for (var j = 0; j <= DEGREE; j++)
                {
                    pXe[i, j] = p.X * ctrlPoly[j].X + p.Y * ctrlPoly[j].Y;
                }
            }

            // Spread the parameters evenly from 0 to 1.
            for (i = 0; i <= WDEGREE; i++)
            {
                // Y starts at 0 and is filled by the accumulation below.
                ef[i] = new Point(i / 5.0, 0.0);
                
            }

            var cz = _ZArray;
            for (var k = 0; k <= WDEGREE; k++)
            {                

                // For output index k, j runs over control indices so that row = k - j stays in
                // 0..2. Example: k = 0 uses only (row 0, j 0), and k = 5 uses only (row 2, j 3).
                var lowerBorder = Math.Max(0, k - (WDEGREE - DEGREE));
                var upperBorder = Math.Min(k, DEGREE);

                // Sum along the diagonals of Info[i][j] times z[k-j][j].
                for (var j = lowerBorder; j <= upperBorder; j++)
                {
                    var row = k - j;
                    // col always equals k, so each output coefficient collects the weighted
                    // products whose indices sum to k.
                    var col = j+row;

                    ef[col].Y = ef[col].Y + pXe[row, j] * cz[row, j];
                }

            }
            return ef;
        }

        /// <param name="w">a Bezier curve.</param>
        /// <param name="degree">current degree.</param>
        /// <param name="depth">use it when there is a problem to find roots.</param>
        private static double[] FindRoots(Point[] w, int degree, int depth) {
            double[] roots = new double[1];
            // The number of sign changes in the control polygon's Y values bounds the number of
            // roots in this interval: zero means none, one allows a direct answer, and more forces
            // halving.
            switch (CrossingCount(w, degree)) 
            {
                case 0:
                { 
                    // No solution.
                    return new double[0];
                }
                case 1:
                {
                    // Unique solution.
                    // Stop recursion when the tree is deeper than depthLimit.
                    if (depth >= MAXDEPTH) {
                        // At the depth limit the interval is already tiny, so its midpoint in X is
                        // taken as the root.
                        roots[0] = (w[0].X + w[WDEGREE].X) / 2.0;
                        return roots;
                    }
                    // When the control polygon is almost a straight line, the chord's x-axis
                    // crossing is an accurate enough root.
                    if (IsControlPolygonLinear(w, degree)) {
                        roots[0] = ComputeXIntercept(w, degree);
                        return roots;
                    }
                    break;                
                }
            }
           

            /* Otherwise, solve recursively after
             * subdividing control polygon.
            */

            Point[] left, right;
            // Halving at 0.5 and recursing on both halves; each half's X values cover half the
            // parent's parameter range.
            Subdivide(w, degree, 0.5, out left, out  right);

            var leftRoots = FindRoots(left, degree, depth + 1);
            var rightRoots = FindRoots(right, degree, depth + 1);

            // Left roots come before right roots, so the result is ordered by parameter.
            roots = new double[leftRoots.Length + rightRoots.Length];

            for (int i = 0; i < leftRoots.Length; i++)
            {
                roots[i] = leftRoots[i];
            }
            for (int i = 0; i < rightRoots.Length; i++)
            {
                roots[i + leftRoots.Length] = rightRoots[i];
            }

            return roots;
        }

        // Compute the number of times the curve crosses the x-axis.
        private static int CrossingCount(Point[] v, int degree) {
            int nCrossings = 0;
            // Number of zero-crossings.
            int oldSign, sign;

            // A Y of exactly zero counts as positive, so touching the axis without changing sign
            // adds no crossing.
            if (v[0].Y < 0) oldSign = -1;
            else oldSign = 1;

            for (int i = 1; i <= degree; i++) {
                if (v[i].Y < 0) sign = -1;
                else sign = 1;
                if (sign != oldSign) nCrossings++;
                oldSign = sign;
            }
            return nCrossings;
        }

        /// <summary>
        /// Measures how far the inner control points stray from the chord between the first and
        /// last points. It returns true when the band they occupy crosses the x-axis over a width
        /// below _EPSILON.
        /// </summary>
        private static bool IsControlPolygonLinear(Point[] v, int degree) {
            double[] d = new double[degree]; // Distances of each control points from line.
            // abx + aby + c     = 0
            var a = v[0].Y - v[degree].Y;
            var b = v[degree].X - v[0].X;
            var c = v[0].X * v[degree].Y - v[degree].X * v[0].Y;
            // Normalization of a, b, c.
            var factor = a * a + b * b;
            // Distance of the control points to a straight line.
            for (int i = 1; i < degree; i++) {
                // Signed squared distance of control point i from the chord line a·x + b·y + c =
                // 0, scaled by a² + b²; d[0] is never set or read.
                d[i] = a * v[i].X + (b * v[i].Y + c);
                if (d[i] > 0.0) d[i] = d[i] * d[i] / factor;
                if (d[i] < 0.0) d[i] = -(d[i] * d[i] / factor);
            }
            // This is less accurate.
            double aInter = 0.0, bInter = 0.0;
            // aInter keeps the largest positive offset and bInter the most negative, the two sides
            // of the band around the chord.
            for (int i = 1; i < degree; i++) {
                if (d[i] < 0.0) {
                    bInter = Math.Min(bInter, d[i]);
                }
                if (d[i] > 0.0) {
                    aInter = Math.Max(aInter, d[i]);
                }
            }

            // Find the intersection of the hull with the x axis.
            // Intersection of the line with the hull (top).
            double aCoeff = a, bCoeff = b, cCoeff = c + aInter;
            // Intersecting each offset line with y = 0 reduces to x = (c + offset) / -a, which is
            // why det equals -a.
            var det = bCoeff * 0 - aCoeff * 1;
            var detInv = 1 / det;
            var aInter2 = (cCoeff * 1 - bCoeff * 0) * detInv;

            // Intersection of the line with the hull (bottom).
            bCoeff = b; cCoeff = c + bInter;
            var bInter2 =  (cCoeff * 1 - bCoeff * 0) * detInv;

            // The control polygon itself is degenerated.
            var dInter = Math.Min(aInter2, bInter2);
            var eInter = Math.Max(aInter2, bInter2);
            // Half the width of the band's x-axis intersection; below 2^-33 the polygon counts as
            // flat.
            var fMax = 0.5 * (eInter - dInter);
            return fMax < _EPSILON;
        }

        /// <summary>
        /// X where the chord from v[0] to v[degree] meets y = 0.
        /// </summary>
        private static double ComputeXIntercept(Point[] v, int degree) {
            var a = v[degree].X - v[0].X;
            var b = v[degree].Y - v[0].Y;
            var c = v[0].X;
            var d = v[0].Y;

            var aInv = -1d / b;
            // Equals v[0].X - v[0].Y·(Δx/Δy). Example: v[0] = (0,-1) and v[degree] = (1,1) give
            // (1·-1 - 2·0)·-0.5 = 0.5.
            return (a * d - b * c) * aInv;
        }
        #endregion
    }
}
