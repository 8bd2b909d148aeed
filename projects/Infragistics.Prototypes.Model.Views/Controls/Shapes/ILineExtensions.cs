using System;
using Windows = System.Windows;

namespace Infragistics.Prototypes.Model.Views.Controls.Shapes
{
    /// <summary>
    ///     Provides extension methods that assist with <see cref="ILine"/> interactions.
    /// </summary>
    public static class ILineExtensions
    {
        /// <summary>
        /// Calulates the angle in degrees between the two points.
        /// A vertical line will have an angle of 0 degrees, a horizontal line will have an angle of 90 degrees.
        /// </summary>
        /// <param name="line">The line to calculate the angle from.</param>
        /// <returns>A value in degrees representing the angle.</returns>
        public static double CalculateAngle( this ILine line )
        {
            // The midpoint is used as the vertex, so the result depends only on the line's
            // direction and length, not on where it sits.
            var center = new Point( ( line.GetStart().X + line.GetEnd().X ) / 2, ( line.GetStart().Y + line.GetEnd().Y ) / 2 );
            var pointBelowStart = new Point(center.X, center.Y + 100);
            var end = line.GetEnd();

            // The reference point sits straight below the midpoint, so the angle is measured from
            // the downward vertical through the centre to the end point; for a vertical line
            // running downward it is 0.
            return BezierUtils.GetAngle( end, pointBelowStart, center );
        }

        /// <summary>
        /// Gets the relative position in the X axis of the given point relative to the line.
        /// </summary>
        /// <param name="line">Line to check for position relative to its corner.</param>
        /// <param name="position">Start position the item might be in.</param>
        /// <returns>How far over it is horizontally relative to the line's corner.</returns>
        public static double GetRelativePositionX( this ILine line, int position )
        {
            var gridLocation = line.GetTopLeft();
            // Any position other than the start position resolves to the end point, so an unknown
            // value never fails and is treated as the end.
            var d = position == line.GetStartPosition() ? line.GetStart() : line.GetEnd();

            var relativeX = d.X - gridLocation.X;

            return relativeX;
        }

        /// <summary>
        /// Gets the relative position in the Y axis of the given point relative to the line.
        /// </summary>
        /// <param name="line">Line to check for position relative to its corner.</param>
        /// <param name="position">Start position the item might be in.</param>
        /// <returns>How far down it is vertically relative to the line's corner.</returns>
        public static double GetRelativePositionY( this ILine line, int position )
        {
            var gridLocation = line.GetTopLeft();
            // Same rule as the X variant: only an exact match with the start position picks the
            // start point.
            var d = position == line.GetStartPosition() ? line.GetStart() : line.GetEnd();

            var relativeY = d.Y - gridLocation.Y;

            return relativeY;
        }

        /// <summary>
        /// Gets the top left part of the line.
        /// </summary>
        /// <param name="line">Line to get location information from.</param>
        /// <returns>The point that represents the top, left-most corner of the line.</returns>
        public static Point GetTopLeft( this ILine line )
        {
            // The corner is taken per axis, so it is generally not one of the line's own points;
            // relative positions are therefore never negative.
            return new Point( Math.Min( line.GetStart().X, line.GetEnd().X ), Math.Min( line.GetStart().Y, line.GetEnd().Y ) );
        }
    }
}
