/*
 * Axis-aligned rectangle stored as two corners, with (X1, Y1) as left/top and (X2, Y2) as
 * right/bottom. Every position, edge and size property maps onto those four fields. Sizes are
 * derived as X2 - X1 and Y2 - Y1, so setting a position moves only the first corner, and callers
 * that want to keep the size must restore it afterwards, as MoveTo and MoveBy do. Points and
 * containment treat edges as inside, but overlap does not.
 */
namespace Infragistics.Reports.Engine
{
    internal class Rectangle
    {
        public double X1 { get; set; }
        public double X2 { get; set; }

        public double Y1 { get; set; }
        public double Y2 { get; set; }

        public double HorizontalPosition
        {
            get { return X1; }
            set { X1 = value; }
        }

        public double VerticalPosition
        {
            get { return Y1; }
            set { Y1 = value; }
        }

        public double Left
        {
            get { return X1; }
            set { X1 = value; }
        }

        public double Right
        {
            get { return X2; }
            set { X2 = value; }
        }

        public double Top
        {
            get { return Y1; }
            set { Y1 = value; }
        }

        public double Bottom
        {
            get { return Y2; }
            set { Y2 = value; }
        }

        public double Width
        {
            get { return X2 - X1; }
            // Setting a width keeps the left edge fixed and moves the right edge; e.g. X1 = 5 with
            // Width = 10 gives X2 = 15.
            set { X2 = X1 + value; }
        }

        public double Height
        {
            get { return Y2 - Y1; }
            set { Y2 = Y1 + value; }
        }

        public System.Windows.Rect Rect
        {
            // Requires Right >= Left and Bottom >= Top, since a Rect cannot be built with a
            // negative width or height.
            get { return new System.Windows.Rect(this.Left, this.Top, this.Width, this.Height); }
        }

        public double HorizontalSize
        {
            get { return X2 - X1; }
            set { X2 = X1 + value; }
        }

        public double VerticalSize
        {
            get { return Y2 - Y1; }
            set { Y2 = Y1 + value; }
        }

        public void MoveTo(double horizontalPosition, double verticalPosition)
        {
            // Sizes are captured first because moving X1 and Y1 alone would change them; e.g.
            // 0..10 moved to 5 would read width 5 until X2 is reset to 15.
            double hs = this.HorizontalSize;
            double vs = this.VerticalSize;
            this.HorizontalPosition = horizontalPosition;
            this.VerticalPosition = verticalPosition;
            this.HorizontalSize = hs;
            this.VerticalSize = vs;
        }

        public void ResizeTo(double horizontalSize, double verticalSize)
        {
            this.HorizontalSize = horizontalSize;
            this.VerticalSize = verticalSize;
        }

        public void MoveBy(double horizontalAmount, double verticalAmount)
        {
            // Shifting the first corner shrinks the derived size by the same amount, so adding the
            // amount to the size restores it. E.g. X1 = 0, X2 = 10, amount 5: X1 becomes 5, the
            // size reads 5, plus 5 gives 10, so X2 = 15.
            this.HorizontalPosition += horizontalAmount;
            this.VerticalPosition += verticalAmount;
            this.HorizontalSize += horizontalAmount;
            this.VerticalSize += verticalAmount;
        }

        public void ResizeBy(double horizontalAmount, double verticalAmount)
        {
            this.HorizontalSize += horizontalAmount;
            this.VerticalSize += verticalAmount;
        }

        public bool ContainsPoint(double x, double y)
        {
            // Edges count as inside, so a corner point returns true.
            return (this.Left <= x && x <= this.Right && this.Top <= y && y <= this.Bottom);
        }

        public bool CrossVertically(double x)
        {
            return (this.Left <= x && x <= this.Right);
        }

        public bool CrossHorizontally(double y)
        {
            return (this.Top <= y && y <= this.Bottom);
        }

        public bool Overlaps(Rectangle r)
        {
            if (r == null)
            {
                return false;
            }
            // Uses strict comparison, so rectangles that only share an edge (e.g. 0..10 and
            // 10..20) do not overlap, and a zero-width rectangle never overlaps anything.
            return System.Math.Max(this.Left, r.Left) < System.Math.Min(this.Right, r.Right) && System.Math.Max(this.Top, r.Top) < System.Math.Min(this.Bottom, r.Bottom);
        }

        public bool OverlapsHorizontally(Rectangle r)
        {
            if (r == null)
            {
                return false;
            }
            return System.Math.Max(this.Left, r.Left) < System.Math.Min(this.Right, r.Right);
        }

        public bool OverlapsVertically(Rectangle r)
        {
            if (r == null)
            {
                return false;
            }
            return System.Math.Max(this.Top, r.Top) < System.Math.Min(this.Bottom, r.Bottom);
        }

        public bool FullyContains(Rectangle r)
        {
            if (r == null)
            {
                return false;
            }
            // Inclusive on all sides, so a rectangle fully contains itself and any equal
            // rectangle.
            return this.Left <= r.Left && r.Right <= this.Right && this.Top <= r.Top && r.Bottom <= this.Bottom;
        }

        public bool Starts(Rectangle r)
        {
            if (r == null)
            {
                return false;
            }
            // True when r's top-left corner lies inside or on the edge of this rectangle.
            return this.ContainsPoint(r.Left, r.Top);
        }

        public bool Ends(Rectangle r)
        {
            if (r == null)
            {
                return false;
            }
            // Same test as Starts but with r's bottom-right corner.
            return this.ContainsPoint(r.Right, r.Bottom);
        }

        public void Assign(Rectangle r)
        {
            if (r == null)
            {
                // A null source leaves this rectangle unchanged.
                return;
            }
            this.Left = r.Left;
            this.Top = r.Top;
            this.Right = r.Right;
            this.Bottom = r.Bottom;
        }

        public Rectangle Clone()
        {
            Rectangle result = new Rectangle
            {
                Left = this.Left,
                Top = this.Top,
                Right = this.Right,
                Bottom = this.Bottom
            };
            return result;
        }

        public Rectangle Intersect(Rectangle r)
        {
            if (!this.Overlaps(r))
            {
                // No overlap yields a rectangle with all four coordinates zero. This includes a
                // null r and an r that only touches an edge.
                return new Rectangle();
            }
            // Overlap is guaranteed here, so r is non-null and the result has positive width and
            // height.
            return new Rectangle { Left = System.Math.Max(this.Left, r.Left), Top = System.Math.Max(this.Top, r.Top), Right = System.Math.Min(this.Right, r.Right), Bottom = System.Math.Min(this.Bottom, r.Bottom) };
        }
    }
}
