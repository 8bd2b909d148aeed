using System;
using System.Windows;

namespace Infragistics.Prototypes
{
    public static class RectExtensions
    {
        public static Point GetCenterPosition(this Rect rect)
        {
            return new Point(rect.Left + rect.Width / 2, rect.Top + rect.Height / 2);
        }

        /// <summary>
        /// Whether the size of <paramref name="source"/> is at most the size of <paramref name="target"/>
        /// </summary>
        public static bool CanFitIn(this Rect source, Rect target)
        {
            return !target.IsEmpty && source.Width <= target.Width && source.Height <= target.Height;
        }

        /// <summary>
        /// Return an <see cref="Rect"/> that's at the nearest possible area to the <paramref name="target"/>
        /// and fit inside it
        /// </summary>
        public static Rect MoveToFitIn(this Rect source, Rect target)
        {
            // Already inside
            if (target.Contains(source))
                return source;

            double deltaX = 0, deltaY = 0;

            // A rect taller than the target cannot fit, so the vertical shift becomes the vertical
            // offset between the two centres.
            if (source.Height > target.Height)
            {
                var distance = source.GetCenterPosition().GetDelta(target.GetCenterPosition());
                deltaY = distance.Y;
            }

            if (source.Width > target.Width)
            {
                var distance = source.GetCenterPosition().GetDelta(target.GetCenterPosition());
                deltaX = distance.X;
            }

            // The edge adjustment runs only when no shift was set above; bottom overflow is
            // checked before top.
            if (deltaY == 0)
            {
                if (source.Bottom > target.Bottom)
                {
                    // Example: source bottom 120, target bottom 100 gives deltaY -20, moving the
                    // rect up.
                    deltaY = target.Bottom - source.Bottom;
                }
                else if (source.Top < target.Top)
                {
                    deltaY = target.Top - source.Top;
                }
            }

            // Same rule horizontally: right overflow wins over left, and the shift is only as far
            // as needed.
            if (deltaX == 0)
            {
                if (source.Right > target.Right)
                {
                    deltaX = target.Right - source.Right;
                }
                else if (source.Left < target.Left)
                {
                    deltaX = target.Left - source.Left;
                }
            }

            return source.Move(deltaX, deltaY);
        }

        /// <summary>
        /// Returns <paramref name="viewport"/> unchanged
        /// </summary>
        public static Rect PanToContain(this Rect viewport, Rect target)
        {
            return viewport;
        }

        /// <summary>
        /// Returns the distance of the line made from connecting <paramref name="source"/> and <paramref name="point"/>
        /// </summary>
        public static double GetDistance(this Point source, Point point)
        {
            // Example: from (0,0) to (3,4) gives 5.
            var deltaX = point.X - source.X;
            var deltaY = point.Y - source.Y;
            return Math.Sqrt(deltaX * deltaX + deltaY * deltaY);
        }

        /// <summary>
        /// Returns the delta made when adding <paramref name="source"/> and the result Point
        /// </summary>
        public static Point GetDelta(this Point source, Point target)
        {
            // Example: from (1,1) to (4,5) gives (3,4); MoveBy of the source by this delta lands
            // on the target.
            var deltaX = target.X - source.X;
            var deltaY = target.Y - source.Y;
            return new Point(deltaX, deltaY);
        }

        /// <summary>
        /// Return an <see cref="Point"/> that is this instance moved by the specified <paramref name="delta"/>
        /// </summary>
        public static Point MoveBy(this Point source, Point delta)
        {
            return new Point(source.X + delta.X, source.Y + delta.Y);
        }

        /// <summary>
        /// Return an <see cref="Rect"/> that is this instance moved by the specified <paramref name="deltaX"/> and <paramref name="deltaY"/>
        /// </summary>
        public static Rect Move(this Rect rect, double deltaX, double deltaY)
        {
            return new Rect(rect.X + deltaX, rect.Y + deltaY, rect.Width, rect.Height);
        }

        /// <summary>
        /// Return an <see cref="Rect"/> that is this instance resized by the specified <paramref name="deltaWidth"/> and <paramref name="deltaHeight"/>
        /// </summary>
        public static Rect Resize(this Rect rect, double deltaWidth, double deltaHeight)
        {
            return new Rect(rect.X, rect.Y, rect.Width + deltaWidth, rect.Height + deltaHeight);
        }

        /// <summary>
        /// Return an <see cref="Rect"/> that is this instance moved to the specified <paramref name="newX"/> and <paramref name="newY"/>
        /// </summary>
        public static Rect MoveTo(this Rect rect, double newX, double newY)
        {
            return new Rect(newX, newY, rect.Width, rect.Height);
        }

        /// <summary>
        /// Return an <see cref="Rect"/> that is this instance resized to the specified <paramref name="newWidth"/> and <paramref name="newHeight"/>
        /// </summary>
        public static Rect ResizeTo(this Rect rect, double newWidth, double newHeight)
        {
            return new Rect(rect.X, rect.Y, newWidth, newHeight);
        }

        /// <summary>
        /// Whether <paramref name="rectA"/> is above <paramref name="rectB"/>
        /// </summary>
        public static bool IsUnder(Rect rectA, Rect rectB)
        {
            // True when B's bottom lies below A's top.
            return rectB.Bottom > rectA.Top;
        }

        /// <summary>
        /// Whether <paramref name="rectA"/> and <paramref name="rectB"/> overlap
        /// </summary>
        public static bool OverlapsWith(this Rect rectA, Rect rectB)
        {
            // Edges count: rects that only touch overlap; a negative width on either never does.
            return rectA.Width >= 0
                   && rectB.Width >= 0
                   && rectB.X <= rectA.X + rectA.Width
                   && rectB.X + rectB.Width >= rectA.X
                   && rectB.Y <= rectA.Y + rectA.Height
                   && rectB.Y + rectB.Height >= rectA.Y;
        }

        /// <summary>
        /// Whether any 2 Sides of <paramref name="rectA"/> and <paramref name="rectB"/> overlap
        /// </summary>
        public static bool PerimeterOverlapsWith(this Rect rectA, Rect rectB)
        {
            // Compares single sides only, so equal left edges count even when the rects are far
            // apart; exact double equality is used.
            return rectA.Left == rectB.Left
                   || rectA.Top == rectB.Top
                   || rectA.Right == rectB.Right
                   || rectA.Bottom == rectB.Bottom;
        }

        /// <summary>
        /// Whether <paramref name="rectA"/> contains <paramref name="rectB"/> as a whole
        /// </summary>
        public static bool Contains(this Rect rectA, Rect rectB)
        {
            // Edges that meet still count as contained, so a rect contains itself.
            return rectA.Left <= rectB.Left &&
                   rectA.Top <= rectB.Top &&
                   rectA.Right >= rectB.Right &&
                   rectA.Bottom >= rectB.Bottom;
        }
    }
}
