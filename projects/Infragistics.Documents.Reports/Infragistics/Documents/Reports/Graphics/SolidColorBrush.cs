using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using Infragistics.Documents.Reports.Utils;

// Make sure the file is only compiled once (affects .NET classes previously defined by Infragistics)
#if SILVERLIGHT_5 || SILVERLIGHT_4 || SILVERLIGHT_2_0 || SILVERLIGHT_STANDALONE
namespace Infragistics.Documents.Reports.Graphics
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
    [SuppressMessage("Microsoft.Maintainability", "CA1501:AvoidExcessiveInheritance")]
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public class SolidColorBrush : DirectBrush
    {
        #region Members

        private Color _color;
		private WeakReference _nativeBrush;

        #endregion // Members

        #region Constructor
        
        /// <summary>
        /// Initializes a new instance of the <see cref="SolidColorBrush"/> class.
        /// </summary>
        /// <param name="color">The color of the brush.</param>
        public SolidColorBrush(Color color)
        {
            if (color == null)
                throw new ArgumentNullException("color");

            _color = color;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref= "SolidColorBrush"/> class from a <see cref="System.Drawing.SolidBrush"/> object.
        /// </summary>
        /// <param name="brush">The native solid color brush.</param>
        public SolidColorBrush(System.Drawing.SolidBrush brush)
        {
            if (brush == null)
                throw new ArgumentNullException("brush");

            _color = new Color(brush.Color);
        }
        #endregion // Constructor

        #region Base Class Overrides

        #region Clone

        /// <summary>
        /// Clones this solid brush.
        /// </summary>
        public override Brush Clone()
        {
            return new SolidColorBrush(this.Color);
        }
        #endregion // Clone
        
        #region ToNative

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        internal override System.Drawing.Brush ToNative()
        {
			object nativeBrush = Utilities.GetWeakReferenceTarget( _nativeBrush );
			if ( nativeBrush != null )
				return (System.Drawing.Brush)nativeBrush;

			System.Drawing.Brush brush = new System.Drawing.SolidBrush( _color.ToNative() );
			_nativeBrush = new WeakReference( brush );

			return brush;
        }
        #endregion // ToNative

        #endregion // Base Class Overrides

        #region Properties

        /// <summary>
		/// Gets the brush type.
        /// </summary>
		/// <value>Always returns <see cref="BrushType.SolidColor"/>.</value>
		public override BrushType Type
		{
			get
			{
				return BrushType.SolidColor;
			}
		}

        /// <summary>
        /// Gets or sets the color.
        /// </summary>
        public Color Color
        {
            get
            {
                return _color;
            }
            set
            {
                VerifyNotSealed(this);

                if ( value == null)
                    throw new ArgumentNullException();

                _color = value;
				_nativeBrush = null;
            }
        }

        #endregion // Properties

    }
}
#endif
