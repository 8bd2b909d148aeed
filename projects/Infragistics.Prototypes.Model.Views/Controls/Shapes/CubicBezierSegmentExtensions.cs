

/*
 * Finds the point at parameter t on a cubic Bezier segment, with the curve's start point supplied
 * by the caller.
 */
namespace Infragistics.Prototypes.Model.Views.Controls.Shapes
{
	public static class CubicBezierSegmentExtensions
	{
		public static Point PointAt( this CubicBezierSegment bezierSegment, Point startPoint, double t )
		{
			// Each axis is computed separately from the same t.
			double x = BezierUtils.BezierSpline( startPoint.X, bezierSegment.ControlPoint1.X, bezierSegment.ControlPoint2.X, bezierSegment.EndPoint.X, t );
			double y = BezierUtils.BezierSpline( startPoint.Y, bezierSegment.ControlPoint1.Y, bezierSegment.ControlPoint2.Y, bezierSegment.EndPoint.Y, t );

			return new Point( x, y );
		}
	}
}
