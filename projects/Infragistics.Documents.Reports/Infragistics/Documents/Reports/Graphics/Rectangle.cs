using System;

namespace Infragistics.Documents.Reports.Graphics
{
    /// <summary>
    /// Stores a set of four float coordinates that represent the location and size of a rectangle
    /// </summary>
    public class Rectangle : SealableBase
    {
        #region Members

        /// <summary>
        /// The rectangle is held as an origin plus a size. Nothing keeps width and height
        /// non-negative, and the methods below assume they are not negative.
        /// </summary>
        private float _x;
        private float _y;
        private float _width;
        private float _height;

        #endregion Members

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="T:Infragistics.Documents.Reports.Graphics.Rectangle"/> class.
        /// </summary>
        public Rectangle( )
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:Infragistics.Documents.Reports.Graphics.Rectangle"/> class.
        /// </summary>
        public Rectangle( Point point, Size size )
            : this( point.X, point.Y, size.Width, size.Height )
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:Infragistics.Documents.Reports.Graphics.Rectangle"/> class.
        /// </summary>
        public Rectangle( float x, float y, float width, float height )
        {
            // Values are stored as given, with no check on sign or range.
            this._x = x;
            this._y = y;
            this._width = width;
            this._height = height;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Rectangle"/> class.
        /// </summary>
        /// <param name="rectangle">The native rectangle.</param>
        public Rectangle( System.Drawing.RectangleF rectangle )
        {
            this._x = rectangle.X;
            this._y = rectangle.Y;
            this._width = rectangle.Width;
            this._height = rectangle.Height;
        }

        #endregion Constructor

        #region Properties

        #region Height

        /// <summary>
        /// Gets or sets the height dimension of the <see cref="T:Infragistics.Documents.Reports.Graphics.Rectangle"/> structure.
        /// </summary>
        public float Height
        {
            get
            {
                return _height;
            }
            set
            {
                VerifyNotSealed(this);

                _height = value;
            }
        }

        #endregion Height

        #region IsEmpty

        /// <summary>
        /// Returns a value indicating if the rectangle is empty.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
				// Empty means all four values are zero. A zero-size rectangle at a nonzero
				// location is not empty.
				if (_x == 0 && _y == 0 && _width == 0 && _height == 0)
                    return true;
                else
                    return false;
            }
        }

        #endregion IsEmpty

        #region Position

        /// <summary>
        /// Gets or sets the location of the <see cref="T:Infragistics.Documents.Reports.Graphics.Rectangle"/> structure.
        /// </summary>
        public Point Location
        {
            get
            {
                // Each read returns a new Point holding copies of _x and _y. Changing the returned
                // Point does not move the rectangle.
                return new Point(_x, _y);
            }
            set
            {
                VerifyNotSealed( this );

                // The seal is checked before null, so a sealed rectangle always throws for a seal
                // violation.
                if ( value == null )
                    throw new ArgumentNullException( );

                _x = value.X;
                _y = value.Y;
            }
        }

        #endregion Position

        #region Size

        /// <summary>
        /// Gets or sets the size of the <see cref="T:Infragistics.Documents.Reports.Graphics.Rectangle"/> structure.
        /// </summary>
        public Size Size
        {
            get
            {
                // Each read returns a new Size. Editing the result does not resize the rectangle.
                return new Size(_width, _height);
            }
            set
            {
                VerifyNotSealed( this );

                if ( value == null )
                    throw new ArgumentNullException( );

                _width = value.Width;
                _height = value.Height;
            }
        }

        #endregion Size

        #region Width

        /// <summary>
        /// Gets or sets the width dimension of the <see cref="T:Infragistics.Documents.Reports.Graphics.Rectangle"/> structure.
        /// </summary>
        public float Width
        {
            get
            {
                return _width;
            }
            set
            {
                VerifyNotSealed(this);

                _width = value;
            }
        }

        #endregion Width

		#region X

        /// <summary>
		/// Gets or sets the x-coordinate of the upper-left corner of the <see cref="T:Infragistics.Documents.Reports.Graphics.Rectangle"/> structure. 
        /// </summary>
		public float X
		{
			get
			{
				return this._x;
			}
			set
			{
				VerifyNotSealed( this );

				this._x = value;
			}
		}

		#endregion X

		#region Y

        /// <summary>
		/// Gets or sets the y-coordinate of the upper-left corner of the <see cref="T:Infragistics.Documents.Reports.Graphics.Rectangle"/> structure. 
        /// </summary>
		public float Y
		{
			get
			{
				return this._y;
			}
			set
			{
				VerifyNotSealed( this );

				this._y = value;
			}
		}

		#endregion Y

        #endregion Properties

        #region Methods

        #region ToNative

        /// <summary>
        /// Converts this <see cref="T:Infragistics.Documents.Reports.Graphics.Rectangle"/> object to a native <see cref="System.Drawing.RectangleF"/> object
        /// </summary>
        /// <returns>Returns the converted <see cref="System.Drawing.RectangleF"/> object.</returns>
        internal System.Drawing.RectangleF ToNative()
        {
			// This is a value copy. The native struct does not follow later changes.
			return new System.Drawing.RectangleF( this._x, this._y, this._width, this._height );
        }

        #endregion ToNative

        #region Clone

        /// <summary>
        /// Creates an identical copy of this <see cref="T:Infragistics.Documents.Reports.Graphics.Rectangle"/> object.
        /// </summary>
        /// <returns>The new <see cref="T:Infragistics.Documents.Reports.Graphics.Rectangle"/> object.</returns>
        public Rectangle Clone()
        {
			// The clone is never sealed, even when this rectangle is.
			return new Rectangle( this._x, this._y, this._width, this._height );
        }

        #endregion Clone

        #region Equals

        /// <summary>
        /// Tests whether the obj parameter is a Rectangle structure with the same X, Y, width, and height values as the Rectangle structure.
        /// </summary>
        /// <param name="rectangle">The <see cref="T:Infragistics.Documents.Reports.Graphics.Rectangle"/> structure to test.</param>
        /// <returns>Returns TRUE to indicate the obj parameter is a Rectangle structure and has the same X, Y, width, and height values as this Rectangle structure; otherwise, false.</returns>
        public bool Equals(Rectangle rectangle)
        {
            if (rectangle == null)
                return false;

            if (Object.ReferenceEquals(rectangle, this))
                return true;

			// Exact float comparison is used, so values that differ only by rounding make the
			// rectangles unequal.
			if ( this._x == rectangle.X &&
				this._y == rectangle.Y &&
				this._width == rectangle.Width &&
                this._height == rectangle.Height )
                return true;

            return false;
        }

        #endregion Equals

        #region Intersection

        /// <summary>
        /// Calculates the intersection of the given rectangle with this rectangle
        /// </summary>
        /// <param name="x">The x coordinate of the given rectangle.</param>
        /// <param name="y">The y coordinate of the given rectangle.</param>
        /// <param name="width">The width of the given rectangle.</param>
        /// <param name="height">The height of the given rectangle.</param>
        /// <returns><see cref="Rectangle"/>Intersection rectangle or null.</returns>
        public Rectangle Intersection(float x, float y, float width, float height)
        {
            // Rectangles that only share an edge do not intersect, so they give null rather than a
            // rectangle of zero width or height.
            if (Intersects(x, y, width, height))
            {
                var minNewRectangleCorner1X = this._x;
                var minNewRectangleCorner1Y = this._y;
                var minNewRectangleCorner2X = minNewRectangleCorner1X + this._width;
                var minNewRectangleCorner2Y = minNewRectangleCorner1Y + this._height;

                var xInside = x;
                var yInside = y;
                var xPlusWidthInside = xInside + width;
                var yPlusHeightInside = yInside + height;

                // The later left and top edges and the earlier right and bottom edges give the
                // overlap. For example, (0, 0, 10, 10) and (5, 5, 10, 10) give (5, 5, 5, 5).
                if (minNewRectangleCorner1X < xInside)
                    minNewRectangleCorner1X = xInside;
                if (minNewRectangleCorner1Y < yInside)
                    minNewRectangleCorner1Y = yInside;

                if (minNewRectangleCorner2X > xPlusWidthInside)
                    minNewRectangleCorner2X = xPlusWidthInside;
                if (minNewRectangleCorner2Y > yPlusHeightInside)
                    minNewRectangleCorner2Y = yPlusHeightInside;


                // The result is a new, unsealed rectangle. Neither input is changed.
                return new Rectangle(minNewRectangleCorner1X, minNewRectangleCorner1Y, minNewRectangleCorner2X - minNewRectangleCorner1X, minNewRectangleCorner2Y - minNewRectangleCorner1Y);
            }
            else
                return null;

        }

        /// <summary>
        /// Calculates the intersection of the given rectangle with this rectangle
        /// </summary>
        /// <param name="rectangle">The given rectangle.</param>
        /// <returns><see cref="Rectangle"/>Intersection rectangle or null.</returns>
        public Rectangle Intersection(Rectangle rectangle)
        {
            if (rectangle == null)
                throw new ArgumentNullException("rectangle");

            return Intersection(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
        }

        #endregion Intersection

        #region Intersects

        /// <summary>
        /// Determines if this rectangle intersects with the given rectangle.
        /// </summary>
        /// <param name="x">The x coordinate of the given rectangle.</param>
        /// <param name="y">The y coordinate of the given rectangle.</param>
        /// <param name="width">The width of the given rectangle.</param>
        /// <param name="height">The height of the given rectangle.</param>
        /// <returns>Returns TRUE to indicate the rectangles intersect; otherwise false.</returns>
        public bool Intersects(float x, float y, float width, float height)
        {
            // The test uses separating edges with strict overlap. A right edge equal to the other
            // rectangle's left edge counts as no overlap.
            if (x + width <= this._x || y + height <= this._y || x >= this._x + this._width || y >= this._y + this._height)
                return false;
            else
                return true;
        }

        /// <summary>
        /// Determines if this rectangle intersects with the given rectangle.
        /// </summary>
        /// <param name="rectangle">The given rectangle.</param>
        /// <returns>Returns TRUE to indicate the rectangles intersect; otherwise false.</returns>
        public bool Intersects(Rectangle rectangle)
        {
            if (rectangle == null)
                throw new ArgumentNullException("rectangle");

            return Intersects(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
        }

        #endregion Intersects

        #region PointInside

        /// <summary>
        /// Checks whether or not the given coordinates lie within this shape's bounding rectangle
        /// </summary>
        /// <param name="x">The x coordinate.</param>
        /// <param name="y">The y coordinate.</param>
        /// <returns>Returns TRUE to indicate the point was inside the rectangle; otherwise false.</returns>
        public bool IsPointInside( float x, float y )
        {
            // The left and top edges are inside and the right and bottom edges are outside. For
            // (0, 0, 10, 10), the point (0, 0) is inside and (10, 5) is not. A zero width or
            // height contains no points.
            if ( x >= this._x && x - this._x < this._width && y >= this._y && y - this._y < this._height )
                return true;
            else
                return false;
        }

        /// <summary>
        /// Checks whether or not the given point lies within this shape's bounding rectangle
        /// </summary>
        /// <param name="point">The original point.</param>
        /// <returns><see cref="Point"/>returns whether the given point lies within this shape's bounding rectangle</returns>
        public bool PointInside(Point point)
        {
            if (point == null)
                throw new ArgumentNullException("point");

            return IsPointInside(point.X, point.Y);
        }

        #endregion PointInside

		#region Seal

		/// <summary>
		/// Prevents further modification to the object and its properties
		/// </summary>
		public override void Seal()
		{
			// The rectangle itself is sealed first, so its X, Y, Width, Height, Location and Size
			// setters throw from here on.
			base.Seal();

			if ( Location != null )
				Location.Seal();

			if ( this.Size != null )
				this.Size.Seal();
		}

		#endregion Seal

		#region Union

        /// <summary>
        ///  Calculates the union of this rectangle and the given rectangle
        /// </summary>
        /// <param name="x">The x coordinate of the given rectangle</param>
        /// <param name="y">The y coordinate of the given rectangle</param>
        /// <param name="width">The width of the given rectangle</param>
        /// <param name="height">The height of the given rectangle</param>
        /// <returns><see cref="Rectangle"/>Union rectangle</returns>
        public Rectangle Union(float x, float y, float width, float height)
        {
            // The union is the smallest box covering both rectangles. For example, (0, 0, 2, 2)
            // and (5, 5, 1, 1) give (0, 0, 6, 6). An empty rectangle at the origin still pulls the
            // result towards (0, 0).
            var minNewRectangleCorner1X = Math.Min(this._x, x);
            var minNewRectangleCorner1Y = Math.Min(this._y, y);
            var minNewRectangleCorner2X = Math.Max(this._x + this._width, x + width);
            var minNewRectangleCorner2Y = Math.Max(this._y + this._height, y + height);

            return new Rectangle(minNewRectangleCorner1X, minNewRectangleCorner1Y, minNewRectangleCorner2X - minNewRectangleCorner1X, minNewRectangleCorner2Y - minNewRectangleCorner1Y);

        }

        /// <summary>
        ///  Calculates the union of this rectangle and the given rectangle
        /// </summary>
        /// <param name="rectangle">The given rectangle</param>
        /// <returns><see cref="Rectangle"/>Union rectangle</returns>
        public Rectangle Union(Rectangle rectangle)
        {
            if (rectangle == null)
                throw new ArgumentNullException("rectangle");

            return Union(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
        }

        /// <summary>
        /// Calculates the union of this rectangle and the coordinates of the given point
        /// </summary>
        /// <param name="x">The x coordinate of the given rectangle</param>
        /// <param name="y">The y coordinate of the given rectangle</param>
        /// <returns><see cref="Rectangle"/>Union rectangle</returns>
        public Rectangle Union(float x, float y)
        {

            // The point is treated as a zero-size box. A point on the far edge widens the result
            // so that the point lies on its right or bottom boundary, which IsPointInside counts
            // as outside.
            var minNewRectangleCorner1X = Math.Min(this._x, x);
            var minNewRectangleCorner1Y = Math.Min(this._y, y);
            var minNewRectangleCorner2X = Math.Max(this._x + this._width, x);
            var minNewRectangleCorner2Y = Math.Max(this._y + this._height, y);

            return new Rectangle(minNewRectangleCorner1X, minNewRectangleCorner1Y, minNewRectangleCorner2X - minNewRectangleCorner1X, minNewRectangleCorner2Y - minNewRectangleCorner1Y);
        }

        /// <summary>
        /// Calculates the union of this rectangle and the given point
        /// </summary>
        /// <param name="point">The given point</param>
        /// <returns><see cref="Rectangle"/>Union rectangle</returns>
        public Rectangle Union(Point point)
        {
            if (point == null)
                throw new ArgumentNullException("point");

            return Union(point.X, point.Y);
        }

        #endregion Union

        #endregion Methods

    }
}
