namespace Infragistics.Prototypes.Model.Views.Controls.Shapes
{
    using System;
    using Infragistics.Prototypes.Model.Views;
    /// <summary>
    /// Provides extension methods for the ILine interface
    /// </summary>
    public static class ILineExtensions
    {
       /// <summary>
       /// Calculates the correct Angle property the target line should have for it to point toward the source 
       /// </summary>
       /// <returns>The calculated Angle for the target line</returns>
       /// <param name="line">The targeting line.</param>
       public static Double CalculateAngle(this ILine line)
        {
            Point midPoint = new Point((line.GetStart().X + line.GetEnd().X) / 2, (line.GetStart().Y + line.GetEnd().Y) / 2);
            // A reference point 100 units along Y from the midpoint, which is the vertex of the
            // measured angle.
            Point newVector = new Point(midPoint.X, midPoint.Y + 100);
            Point linePoint = line.GetEnd();       
            return BezierUtils.GetAngle(linePoint, newVector, midPoint); 
        }

        /// <summary>
        /// Gets the relative x position from the top left point of this line's parent computations
        /// </summary>
        /// <returns>The relative position x coordinate</returns>
        /// <param name="line">Line.</param>
        /// <param name="position">The position number to get the coordinate for</param>
        public static Double GetRelativePositionX(this ILine line, Int32 position)
        {
            Point parentOrigin = line.GetTopLeft();
            // Any position other than the start position selects the end point, so an unknown
            // position number is treated as the end.
            Point childOrigin = position == line.GetStartPosition() ? line.GetStart() : line.GetEnd();
            // Never negative, because the top-left takes the smaller X. Example: start (40,10),
            // end (10,30) gives top-left (10,10), so the start is at 30 and the end at 0.
            return childOrigin.X - parentOrigin.X;
        }

        /// <summary>
        /// Gets the relative y position from the top left point of this line's parent computations
        /// </summary>
        /// <returns>The relative position y coordinate</returns>
        /// <param name="line">Line.</param>
        /// <param name="position">The position number to get the coordinate for</param>
        public static Double GetRelativePositionY(this ILine line, Int32 position)
        {
            Point parentOrigin = line.GetTopLeft();
            Point childOrigin = position == line.GetStartPosition() ? line.GetStart() : line.GetEnd();
            return childOrigin.Y - parentOrigin.Y;
        }

        /// <summary>
        /// Gets the top left point.
        /// </summary>
        /// <returns>The top left point.</returns>
        /// <param name="line">Line.</param>
        public static Point GetTopLeft(this ILine line)
        {
            // Each axis takes its minimum separately, so the corner can be neither endpoint: start
            // (0,20), end (10,0) gives (0,0).
            return new Point(Math.Min(line.GetStart().X, line.GetEnd().X), Math.Min(line.GetStart().Y, line.GetEnd().Y));
        }

    }
}
