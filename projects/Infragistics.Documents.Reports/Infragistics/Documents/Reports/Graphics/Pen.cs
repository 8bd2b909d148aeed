using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using Infragistics.Documents.Reports.Utils;

// Make sure the file is only compiled once (affects .NET classes previously defined by Infragistics)
#if SILVERLIGHT_5 || SILVERLIGHT_4 || SILVERLIGHT_2_0 || SILVERLIGHT_STANDALONE
namespace Infragistics.Documents.Reports.Graphics
{
#pragma warning disable 1591
    [SuppressMessage( "Microsoft.Performance", "CA1815:OverrideEqualsAndOperatorEqualsOnValueTypes" )]
    [SuppressMessage( "Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling" )]
    [SuppressMessage( "Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity" )]
    public class Pen : SealableBase
    {
        #region Members

        Color _color;
        float _width;
        DashStyle _style;
        LineCap _cap;
        LineJoin _join;
        float _miterLimit;
		WeakReference _nativePen;

        #endregion Members

        #region Constructor

        public Pen( Color color )
            : this( color, 1, DashStyle.Solid )
        {
        }

        public Pen( Color color, float width )
            : this( color, width, DashStyle.Solid )
        {
        }

        public Pen( Color color, DashStyle style )
            : this( color, 1, style )
        {
        }

        public Pen( Color color, float width, DashStyle style )
        {
            if ( color == null )
                throw new ArgumentNullException( "color" );

            if ( width <= 0 )
                throw new ArgumentOutOfRangeException( "width", "(0.0, ...]" );

            _color = color;
            _width = width;
            _style = style;
            _cap = LineCap.Flat;
            _join = LineJoin.Miter;
            _miterLimit = 10;
        }


        public Pen( Color color, float width, DashStyle style, LineCap cap, LineJoin join, float miterLimit )
        {
            if ( color == null )
                throw new ArgumentNullException( "color" );

            if ( width <= 0 )
                throw new ArgumentOutOfRangeException( "width", "(0.0, ...]" );

            _color = color;
            _width = width;
            _style = style;
            _cap = cap;
            _join = join;
            _miterLimit = miterLimit;
        }

        public Pen( System.Drawing.Pen pen )
        {
            if ( pen == null )
                throw new ArgumentNullException( "pen" );

            _color = new Color( pen.Color );
            _width = pen.Width;

            switch ( pen.DashStyle )
            {
                case System.Drawing.Drawing2D.DashStyle.Solid:
                    _style = DashStyle.Solid;
                    break;
                case System.Drawing.Drawing2D.DashStyle.Dash:
                    _style = DashStyle.Dash;
                    break;
                case System.Drawing.Drawing2D.DashStyle.DashDot:
                    _style = DashStyle.DashDot;
                    break;
                case System.Drawing.Drawing2D.DashStyle.DashDotDot:
                    _style = DashStyle.DashDotDot;
                    break;
                case System.Drawing.Drawing2D.DashStyle.Dot:
                    _style = DashStyle.Dot;
                    break;
            }

            switch ( pen.StartCap )
            {
                case System.Drawing.Drawing2D.LineCap.Flat:
                    _cap = LineCap.Flat;
                    break;
                case System.Drawing.Drawing2D.LineCap.Round:
                    _cap = LineCap.Round;
                    break;
                case System.Drawing.Drawing2D.LineCap.Square:
                    _cap = LineCap.Square;
                    break;
            }

            switch ( pen.LineJoin )
            {
                case System.Drawing.Drawing2D.LineJoin.Miter:
                    _join = LineJoin.Miter;
                    break;
                case System.Drawing.Drawing2D.LineJoin.Round:
                    _join = LineJoin.Round;
                    break;
                case System.Drawing.Drawing2D.LineJoin.Bevel:
                    _join = LineJoin.Bevel;
                    break;
            }

            this._miterLimit = pen.MiterLimit;
        }


        #endregion Constructor

        #region Properties

        #region Public

        #region Cap

        /// <summary>
        /// Returns or sets the value that represents the style used for both ends of the line.
        /// </summary>
        public LineCap Cap
        {
            get
            {
                return this._cap;
            }
            set
            {
                VerifyNotSealed( this );

                this._cap = value;
				_nativePen = null;
            }
        }

        #endregion Cap

        #region Color

        /// <summary>
        /// Gets <see cref="T:Infragistics.Documents.Reports.Graphics.Color"/> structure defines the color of this pen.
        /// </summary>
        public Color Color
        {
            get
            {
                return this._color;
            }
            set
            {
                VerifyNotSealed( this );

                if ( value == null )
                    throw new ArgumentNullException();

                this._color = value;
				_nativePen = null;
            }
        }

        #endregion Color

		#region Join

        /// <summary>
        /// Gets or sets the types of lines used to join two line segments.
        /// </summary>
		public LineJoin Join
		{
			get
			{
				return this._join;
			}
			set
			{
				VerifyNotSealed( this );

				this._join = value;
				_nativePen = null;
			}
		}

		#endregion Join

		#region MiterLimit

        /// <summary>
        /// Gets or sets the maximum length of a join.
        /// </summary>
		public float MiterLimit
		{
			get
			{
				return this._miterLimit;
			}
			set
			{
				VerifyNotSealed( this );

				this._miterLimit = value;
				_nativePen = null;
			}
		}

		#endregion MiterLimit


		#region Style

        /// <summary>
        /// Gets or sets the dash style used by this <see cref="T:Infragistics.Documents.Reports.Graphics.Pen"/>.
        /// </summary>
        public DashStyle Style
        {
            get
            {
                return this._style;
            }
            set
            {
                VerifyNotSealed( this );

                this._style = value;
				_nativePen = null;
            }
        }

        #endregion Style

        #region Width

        /// <summary>
        /// Gets or sets the width of this Pen.
        /// </summary>
        /// <remarks>
        /// <p class="note"><b>Note: </b>The <see cref="Pen.Width"/> property has to be greater than zero.</p>
        /// </remarks>
        public float Width
        {
            get
            {
                return this._width;
            }
            set
            {
                VerifyNotSealed( this );

                if ( value <= 0 )
                    throw new ArgumentOutOfRangeException( null, "(0.0, ...]" );

                 this._width = value;
				_nativePen = null;
            }
        }

        #endregion Width

        #endregion Public

        #endregion Properties

        #region Methods

        #region Public

        #region Equals

        /// <summary>
        /// Specifies whether the given objects are equal. 
        /// </summary>
        /// <param name="pen">The <see cref="T:Pen"/> object to compare with the current <see cref="T:Pen"/> object</param>
        /// <returns><b>true</b> if the <see cref="Pen.Color"/>, <see cref="Pen.Width"/>, <see cref="Pen.Style"/>, <see cref="Pen.Cap"/>, <see cref="Pen.Join"/> and <see cref="Pen.MiterLimit"/> properties of the two <see cref="T:Pen"/> objects are equal; otherwise <b>false</b></returns>
        public bool Equals( Pen pen )
        {
            if ( pen == null )
                return false;

            if ( Object.ReferenceEquals( pen, this ) )
                return true;

            if ( this._color.Equals( pen.Color ) &&
                this._width == pen.Width &&
                this._style == pen.Style &&
                this._cap == pen.Cap &&
                this._join == pen.Join &&
                this._miterLimit == pen.MiterLimit )
                return true;

            return false;
        }

        #endregion Equals

        #endregion Public

        #region Internal

        #region GetStylePattern

        /// <summary>
        /// Gets array of floating point values that specify the distances between dashes and spaces in a custom dashed line. 
        /// </summary>
        internal float[] GetStylePattern( )
        {
            return GetStylePattern( this );
        }

        #endregion GetStylePattern

        #region ToNative

        internal System.Drawing.Pen ToNative( )
        {
			object nativePen = Utilities.GetWeakReferenceTarget( _nativePen );
			if ( nativePen != null )
				return (System.Drawing.Pen)nativePen;

			System.Drawing.Pen pen = new System.Drawing.Pen( this._color.ToNative( ), this._width );

            // set properties
            switch ( this._style )
            {
                case DashStyle.Solid:
                    pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
                    break;
                case 	DashStyle.Dash:
                    pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                    break;
                case 	DashStyle.DashDot:
                    pen.DashStyle = System.Drawing.Drawing2D.DashStyle.DashDot;
                    break;
                case 	DashStyle.DashDotDot:
                    pen.DashStyle = System.Drawing.Drawing2D.DashStyle.DashDotDot;
                    break;
                case 	DashStyle.Dot:
                    pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
                    break;
            }

			switch ( this._cap )
			{
				case LineCap.Flat:
					pen.StartCap = System.Drawing.Drawing2D.LineCap.Flat;
					pen.EndCap = System.Drawing.Drawing2D.LineCap.Flat;
					break;
				case LineCap.Round:
					pen.StartCap = System.Drawing.Drawing2D.LineCap.Round;
					pen.EndCap = System.Drawing.Drawing2D.LineCap.Round;
					break;
				case LineCap.Square:
					pen.StartCap = System.Drawing.Drawing2D.LineCap.Square;
					pen.EndCap = System.Drawing.Drawing2D.LineCap.Square;
					break;
			}


			switch ( this._join )
			{
				case LineJoin.Miter:
					pen.LineJoin = System.Drawing.Drawing2D.LineJoin.Miter;
					break;
				case LineJoin.Round:
					pen.LineJoin = System.Drawing.Drawing2D.LineJoin.Round;
					break;
				case LineJoin.Bevel:
					pen.LineJoin = System.Drawing.Drawing2D.LineJoin.Bevel;
					break;
			}

			pen.MiterLimit = this._miterLimit;

			_nativePen = new WeakReference( pen );

			return pen;
        }

        #endregion ToNative

        #endregion Internal

        #region Static

        #region Internal

        #region GetStylePattern

        /// <summary>
		/// Gets array of floating point values that specify the distances between dashes and spaces in a custom dashed line. 
        /// </summary>
        internal static float[] GetStylePattern( Pen pen )
        {
			float[] result = DashStylePattern.Solid;
            switch ( pen.Style )
            {
                case DashStyle.Solid:
					result = DashStylePattern.Solid;
                    break;
                case DashStyle.Dash:
					result = DashStylePattern.Dash;
                    break;
                case DashStyle.DashDot:
					result = DashStylePattern.DashDot;
                    break;
                case DashStyle.DashDotDot:
					result = DashStylePattern.DashDotDot;
                    break;
                case DashStyle.Dot:
					result = DashStylePattern.Dot;
                    break;
            }

			return result;
        }

        #endregion GetStylePattern

        #endregion Internal

        #endregion Static

        #endregion Methods

        #region Nested Data Structures

        internal class HashKey
        {
            Color _color;
            float _width;
            DashStyle _style;
            LineCap _cap;
            LineJoin _join;
            float _miterLimit;

            #region Constructor

            public HashKey( Color color, float width, DashStyle style, LineCap cap, LineJoin join, float miterLimit )
            {
                if ( color == null )
                    throw new ArgumentNullException( "color" );

                if ( width <= 0 )
                    throw new ArgumentOutOfRangeException( "width", "(0.0, ...]" );

                _color = color;
                _width = width;
                _style = style;
                _cap = cap;
                _join = join;
                _miterLimit = miterLimit;
            }

            #endregion Constructor

            #region Properties

			#region Cap

			/// <summary>
			/// Gets the <see cref="LineCap"/> used for this pen.
			/// </summary>
			public LineCap Cap
			{
				get
				{
					return this._cap;
				}
			}

			#endregion Cap

            #region Color

            public Color Color
            {
                get
                {
                    return this._color;
                }
            }

            #endregion Color

			#region Join

			/// <summary>
			/// Gets the <see cref="LineJoin"/> used for this pen.
			/// </summary>
			public LineJoin Join
			{
				get
				{
					return this._join;
				}
			}

			#endregion Join

			#region MiterLimit

			/// <summary>
			/// Gets the miter limit of this pen.
			/// </summary>
			public float MiterLimit
			{
				get
				{
					return this._miterLimit;
				}
			}

			#endregion MiterLimit

			#region Style

            public DashStyle Style
            {
                get
                {
                    return this._style;
                }
            }

            #endregion Style

            #region Width

            public float Width
            {
                get
                {
                    return this._width;
                }
            }

            #endregion Width

            #endregion Properties

            #region Methods

            public override bool Equals( object key )
            {
                if ( key == null )
                    return false;

                if ( Object.ReferenceEquals( key, this ) )
                    return true;

                if ( key is Pen.HashKey )
                {
                    HashKey hashKey = (HashKey)key;
                    if ( this._color.Equals( hashKey.Color ) &&
                        this._width == hashKey.Width &&
                        this._style == hashKey.Style &&
						this._cap == hashKey.Cap &&
						this._join == hashKey.Join &&
						this._miterLimit == hashKey.MiterLimit )
                        return true;
                }

                return false;
            }

            public override int GetHashCode( )
            {
                return (int)this._color.ToARGB( ) ^ this._width.GetHashCode( ) ^
                    this._style.GetHashCode( ) ^ this._cap.GetHashCode( ) ^
					this._join.GetHashCode( ) ^ this._miterLimit.GetHashCode( );
            }

            #endregion Methods
        }

        #endregion Nested Data Structures
    }
}
#endif
