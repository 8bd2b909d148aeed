using System;

namespace Infragistics.Documents.Reports.Graphics
{
    /// <summary>
    /// Stores an ordered pair of floating point values, typically named X and Y, that specify a point in a two-dimensional plane.
    /// </summary>
    public class Point : SealableBase
    {

        #region Members

        /// <summary>
        /// The coordinates can be any float value.
        /// </summary>
        private float _x;
        private float _y;

        #endregion Members

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="Infragistics.Documents.Reports.Graphics.Point"/> class
        /// </summary>
        public Point()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Infragistics.Documents.Reports.Graphics.Point"/> class with a specified coordinate
        /// </summary>
        /// <param name="x">The x-coordinate</param>
        /// <param name="y">The y-coordinate</param>
        public Point( float x, float y )
        {
            // Values are stored as given.
            this._x = x;
            this._y = y;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Point"/> class.
        /// </summary>
        /// <param name="point">The native point.</param>
        public Point(System.Drawing.PointF point)
        {
            // The native point is copied by value.
            this._x = point.X;
            this._y = point.Y;
        }
        #endregion Constructor

        #region Properties

        #region Public

        #region IsEmpty

        /// <summary>
        /// Gets a value indicating if the point is empty.
        /// </summary>
        /// <value>Returns TRUE if both X and Y are 0; otherwise, FALSE.</value>
        public bool IsEmpty
        {
            get
            {
                // Exact zero comparison is used. A point at (0, 0) is empty, even when it was set
                // on purpose.
                if (this._x == 0 && this._y == 0)
                    return true;
                else
                    return false;
            }
        }

        #endregion IsEmpty

        #region X

        /// <summary>
        /// Gets or sets the X coordinate of this <see cref="Infragistics.Documents.Reports.Graphics.Point"/>.
        /// </summary>
        public float X
        {
            get
            {
                return this._x;
            }
            set
            {
                // Setters throw once the point is sealed. Matrix.TransformPoints depends on these
                // setters, so a sealed point stops that loop.
                VerifyNotSealed( this );

                this._x = value;
            }
        }

        #endregion X

        #region Y

        /// <summary>
        /// Gets or sets the Y coordinate of this <see cref="Infragistics.Documents.Reports.Graphics.Point"/>.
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

        #endregion Public

        #endregion Properties

        #region Methods

        #region Public

        #region Clone

        /// <summary>
        /// Creates an identical copy of this <see cref="Infragistics.Documents.Reports.Graphics.Point"/> object.
        /// </summary>
        /// <returns>The new <see cref="Infragistics.Documents.Reports.Graphics.Point"/> object.</returns>
        public Point Clone()
        {
            // The clone is unsealed.
            return new Point(this._x, this._y );
        }

        #endregion Clone

        #region Equals

        /// <summary>
        /// Tests whether the obj parameter is a Point structure with the same x and y values as the Point structure.
        /// </summary>
        /// <param name="point">An object to test.</param>
		public bool Equals( Point point )
        {
            if (point == null)
                return false;
                
            if (Object.ReferenceEquals(point, this))
                return true;

            // Exact float comparison is used, so coordinates that differ only by rounding make the
            // points unequal.
            if ( this._x == point.X && this._y == point.Y )
                return true;

            return false;
        }

        #endregion Equals

		#region ToNative

		/// <summary>
		/// Converts this <see cref="T:Infragistics.Documents.Reports.Graphics.Point"/> object to a native <see cref="System.Drawing.PointF"/> object
		/// </summary>
		/// <returns>Returns the converted <see cref="System.Drawing.PointF"/> object.</returns>
		public System.Drawing.PointF ToNative()
		{
			// The result is a value copy that does not follow later changes.
			return new System.Drawing.PointF( this._x, this._y );
		}

		#endregion ToNative

        #endregion Public

        #endregion Methods
    }
}
