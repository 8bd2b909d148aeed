using System.Windows;
using System.Windows.Media;

namespace Infragistics.Designers
{
    /// <summary>
    /// The static class <see cref="GeneralExtensions"/> provides extension methods organized by <see cref="Point"/>, <see cref="Rect"/> and <see cref="Matrix"/>.
    /// </summary>
    public static class GeneralExtensions
    {
        /// <summary>
        /// <para>Calculates the arithmetic operation -<paramref name="vector"/>.</para>
        /// <para>Returns the inverted <paramref name="vector"/>.</para>
        /// </summary>
        public static Point Invert(this Point vector)
        {
            return new Point(-vector.X, -vector.Y);
        }

        /// <summary>
        /// <para>Calculates the arithmetic operation <paramref name="destination"/> - <paramref name="origin"/>.</para>
        /// <para>Returns the resultant vector.</para>
        /// </summary>
        public static Point VectorTo(this Point origin, Point destination)
        {
            return new Point(destination.X - origin.X, destination.Y - origin.Y);
        }

        /// <summary>
        /// <para>Calculates (<paramref name="destination"/> - <paramref name="origin"/>) / |(<paramref name="destination"/> - <paramref name="origin"/>)|.</para>
        /// <para>Returns the unite vector or the 0 vector.</para>
        /// </summary>
        public static Point UnitVectorTo(this Point origin, Point destination)
        {
            // A zero distance would divide by zero and give NaN coordinates, so coincident points
            // return the zero vector instead.
            double distance = MathHelper.Distance(origin, destination);
            if(distance != 0)
                return new Point((destination.X - origin.X) / distance, (destination.Y - origin.Y) / distance);
            return new Point(0, 0);
        }
        /// <summary>
        /// <para>Calculates the arithmetical operation <paramref name="origin"/> + <paramref name="vector"/>.</para>
        /// <para>Returns the resulting point.</para>
        /// </summary>
        public static Point MoveBy(this Point origin, Point vector)
        {
            return new Point(origin.X + vector.X, origin.Y + vector.Y);
        }

        /// <summary>
        /// <para>Calculates the arithmetical operation <paramref name="first"/> + <paramref name="second"/>.</para>
        /// <para>Returns the resulting point.</para>
        /// </summary>
        public static Point Plus(this Point first, Point second)
        {
                return new Point(first.X + second.X, first.Y + second.Y);
        }

        /// <summary>
        /// <para>Calculates the arithmetical operation <paramref name="first"/> - <paramref name="second"/>.</para>
        /// <para>Returns the resulting point.</para>
        /// </summary>
        public static Point Minus(this Point first, Point second)
        {
            return new Point(first.X - second.X, first.Y - second.Y);
        }

        /// <summary>
        /// <para>Scales the X coordinate of <paramref name="point"/> by <paramref name="factor"/>.</para>
        /// <para>Returns the resulting point.</para>
        /// </summary>
        public static Point ScaleX(this Point point, double factor)
        {
            return new Point(point.X * factor, point.Y);
        }

        /// <summary>
        /// <para>Scales the Y coordinate of <paramref name="point"/> by <paramref name="factor"/>.</para>
        /// <para>Returns the resulting point.</para>
        /// </summary>
        public static Point ScaleY(this Point point, double factor)
        {
            return new Point(point.X, point.Y * factor);
        }

        /// <summary>
        /// <para>Calculates the arithmetical operation <paramref name="point"/> * <paramref name="factor"/>.</para>
        /// <para>Returns the resulting point.</para>
        /// </summary>
        public static Point Scale(this Point point, double factor)
        {
            return new Point(point.X * factor, point.Y * factor);
        }

        /// <summary>
        /// <para>Calculates the arithmetical operation <paramref name="point"/> * (<paramref name="factorX"/>, <paramref name="factorY"/>).</para>
        /// <para>Returns the resulting point.</para>
        /// </summary>
        public static Point Scale(this Point point, double factorX, double factorY)
        {
            return new Point(point.X * factorX, point.Y * factorY);
        }

        /// <summary>
        /// <para>Converts the <paramref name="point"/> to an integer point.</para>
        /// <para>Returns the integer <see cref="Point"/>.</para>
        /// </summary>
        public static Point ToIntegerPoint(this Point point)
        {
            // The int casts truncate toward zero rather than rounding: (2.7, -2.7) becomes (2,
            // -2).
            return new Point((int)point.X, (int)point.Y);
        }

        /// <summary>
        /// <para>Converts the <paramref name="rect"/> to an integer rect.</para>
        /// <para>Returns the integer <see cref="Rect"/>.</para>
        /// </summary>
        public static Rect ToIntegerRect(this Rect rect)
        {
            // Left and top are truncated separately from width and height, so the right edge can
            // move; a rect at 0.6 with width 1.6 becomes 0 with width 1, shifting the right edge
            // from 2.2 to 1.
            return new Rect((int)rect.Left, (int)rect.Top, (int)rect.Width, (int)rect.Height);
        }

        /// <summary>
        /// <para>Multiplies two <see cref="Matrix"/>.</para>
        /// <para>Returns a new <see cref="Matrix"/> containing the multiplication of <paramref name="left"/> and <paramref name="right"/>.</para>
        /// </summary>
        public static Matrix Multiply(this Matrix left, Matrix right)
        {
            // This uses row-vector order, so the result applies left first and right second;
            // swapping the arguments changes the result for any non-commuting pair such as
            // rotation and translation.
            return new Matrix(
                (left.M11 * right.M11) + (left.M12 * right.M21),
                (left.M11 * right.M12) + (left.M12 * right.M22),
                (left.M21 * right.M11) + (left.M22 * right.M21),
                (left.M21 * right.M12) + (left.M22 * right.M22),
                (left.OffsetX * right.M11) + (left.OffsetY * right.M21) + right.OffsetX,
                (left.OffsetX * right.M12) + (left.OffsetY * right.M22) + right.OffsetY);
        }

        /// <summary>
        /// <para>Gets the left-top coordinates of the rectangle in a point.</para>
        /// <para>Returns the left-top coordinates of <paramref name="rect"/>.</para>
        /// </summary>
        public static Point GetTopLeftPosition(this Rect rect)
        {
            return new Point(rect.Left, rect.Top);
        }

        /// <summary>
        /// <para>Gets the right-top coordinates of the rectangle in a point.</para>
        /// <para>Returns the right-top coordinates of <paramref name="rect"/>.</para>
        /// </summary>
        public static Point GetTopRightPosition(this Rect rect)
        {
            return new Point(rect.Right, rect.Top);
        }

        /// <summary>
        /// <para>Gets the left-bottom coordinates of the rectangle in a point.</para>
        /// <para>Returns the left-bottom coordinates of <paramref name="rect"/>.</para>
        /// </summary>
        public static Point GetBottomLeftPosition(this Rect rect)
        {
            return new Point(rect.Left, rect.Bottom);
        }

        /// <summary>
        /// <para>Gets the right-bottom coordinates of the rectangle in a point.</para>
        /// <para>Returns the right-bottom coordinates of <paramref name="rect"/>.</para>
        /// </summary>
        public static Point GetBottomRightPosition(this Rect rect)
        {
            return new Point(rect.Right, rect.Bottom);
        }

        /// <summary>
        /// <para>Gets the center coordinates of the rectangle in a point.</para>
        /// <para>Returns the coordinates of the center point of <paramref name="rect"/>.</para>
        /// </summary>
        public static Point GetCenterPosition(this Rect rect)
        {
            return new Point(rect.Left + rect.Width / 2, rect.Top + rect.Height / 2);
        }

        /// <summary>
        /// <para>Gets the coordinates of the middle point on the right segment of the rectangle in a point.</para>
        /// <para>Returns the coordinates of the middle point on the right segment of <paramref name="rect"/>.</para>
        /// </summary>
        public static Point GetCenterRightPosition(this Rect rect)
        {
            return new Point(rect.Right, rect.Top + rect.Height / 2);
        }

        /// <summary>
        /// <para>Gets the coordinates of the middle point on the left segment of the rectangle in a point.</para>
        /// <para>Returns the coordinates of the middle point on the left segment of <paramref name="rect"/>.</para>
        /// </summary>
        public static Point GetCenterLeftPosition(this Rect rect)
        {
            return new Point(rect.Left, rect.Top + rect.Height / 2);
        }

        /// <summary>
        /// <para>Determines the intersection of <paramref name="rect"/> with <paramref name="otherRect"/>.</para>
        /// <para>Returns true if the intersection results in a non-empty rectangle; otherwise, false.</para>
        /// </summary>
        public static bool DoIntersect(this Rect rect, Rect otherRect)
        {
            // Rect is a struct, so Intersect works on the local copy and the caller's otherRect
            // stays unchanged.
            otherRect.Intersect(rect);
            return !otherRect.IsEmpty; 
        }

        /// <summary>
        /// <para>Determines if the outer rectangle contains in all the points the inner rectangle.</para>
        /// <para>Returns true if the inner rectangle is contained in the outer rectangle in all the points; otherwise, false.</para>
        /// </summary>
        public static bool Contains(this Rect outer, Rect inner)
        {
            // Only X, Y, Width and Height are compared, with inclusive edges, so a rectangle
            // always contains itself.
            return  outer.X <= inner.X &&
                    outer.Y <= inner.Y && 
                    outer.X + outer.Width >= inner.X + inner.Width &&
                    outer.Y + outer.Height >= inner.Y + inner.Height;
        }
    }
}
