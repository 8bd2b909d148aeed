using System;

namespace Infragistics.Documents.Reports.Graphics
{
    /// <summary>
    /// Stores an ordered pair of floating point values, typically named width and height, that specify height and width
    /// </summary>
    public class Size : SealableBase
    {
        #region Members

        /// <summary>
        /// The values can be any float. Nothing prevents negative or zero sizes.
        /// </summary>
        private float _width;
        private float _height;

        #endregion Members

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="T:Infragistics.Documents.Reports.Graphics.Size"/> class.
        /// </summary>
        public Size( )
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:Infragistics.Documents.Reports.Graphics.Size"/> class.
        /// </summary>
        public Size(float width, float height)
        {
            // Values are stored as given, with no range check.
            this._width = width;
            this._height = height;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Size"/> class.
        /// </summary>
        /// <param name="size">The native size.</param>
        public Size(System.Drawing.SizeF size)
        {
            // The native size is copied by value, so later changes to it do not affect this Size.
            this._width = size.Width;
            this._height = size.Height;
        }
        #endregion Constructor

        #region Properties

        #region Public

        #region Height

        /// <summary>
        /// Gets or sets the height dimension of the <see cref="T:Infragistics.Documents.Reports.Graphics.Size"/> structure.
        /// </summary>
        public float Height
        {
            get
            {
                return _height;
            }
            set
            {
                // Setters throw once the size is sealed.
                VerifyNotSealed( this );

                _height = value;
            }
        }

        #endregion Height

        #region IsEmpty

        /// <summary>
        /// Returns a value indicating if the size is empty.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
				// Empty requires both dimensions to be exactly zero. A size with a width of 0 and
				// a height of 5 is not empty.
				if ( this._width == 0 && this._height == 0 )
                    return true;
                else
                    return false;
            }
        }

        #endregion IsEmpty

        #region Width

        /// <summary>
        /// Gets or sets the width dimension of the <see cref="T:Infragistics.Documents.Reports.Graphics.Size"/> structure.
        /// </summary>
        public float Width
        {
            get
            {
                return this._width;
            }
            set
            {
                VerifyNotSealed( this );

                this._width = value;
            }
        }

        #endregion Width

        #endregion Public

        #endregion Properties

        #region Methods

        #region Clone

        /// <summary>
        /// Creates an identical copy of this <see cref="Infragistics.Documents.Reports.Graphics.Size"/> object.
        /// </summary>
        /// <returns>The new <see cref="Infragistics.Documents.Reports.Graphics.Size"/> object.</returns>
        public Size Clone()
        {
            // The clone is unsealed, so it can be changed even when the source is sealed.
            return new Size(this._width, this._height);
        }

        #endregion Clone

        #region Equals

        /// <summary>
        /// Tests whether the obj parameter is a Size structure with the same width and height as the Size structure.
        /// </summary>
        /// <param name="size">The <see cref="Size"/> structure to test.</param>
        /// <returns><see cref="bool"/> true to indicate the obj parameter is a Size structure and has the same width and height as this Size structure; otherwise, false.</returns>
        public bool Equals(Size size)
        {
            if (size == null)
                return false;

            if (Object.ReferenceEquals(size, this))
                return true;

            // Exact float comparison is used, so rounding differences make sizes unequal.
            if (this._width == size.Width && this._height == size.Height)
                return true;

            return false;
        }
        #endregion Equals

        #region ToNative

        /// <summary>
        /// Converts this <see cref="Infragistics.Documents.Reports.Graphics.Size"/> object to a native <see cref="System.Drawing.SizeF"/> object.
        /// </summary>
        /// <returns>Returns the converted <see cref="System.Drawing.SizeF"/> object.</returns>
        public System.Drawing.SizeF ToNative()
        {
            // The result is a value copy that does not follow later changes.
            return new System.Drawing.SizeF(this._width, this._height);
        }

        #endregion ToNative

        #endregion Methods
    }
}
