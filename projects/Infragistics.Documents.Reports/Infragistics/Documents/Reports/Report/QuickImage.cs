/*
 * Places a single image as a report block. GetBounds reports a fixed width plus horizontal
 * margins. Measure derives width and height, keeping the image's aspect ratio, and then runs a
 * state machine whose state persists between calls: Start or FreshBreak routes by mode,
 * CheckOffset refuses when the image plus vertical margins does not fit, Create builds an
 * ImageArea at the current offset, and Layout adds it and advances the parent's used height. The
 * image is never split; it is either placed whole or deferred with BreakBefore.
 */
using System;
using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Report.Projection;
using Infragistics.Documents.Reports.Report.Projection.Image;
using Infragistics.Documents.Reports.Utils;

namespace Infragistics.Documents.Reports.Report
{
    #region QuickImage

    internal class QuickImage : Block, IQuickImage
	{
        #region Member Variables

        Graphics.Image _value;
		Color _transparentColor;
		/// <summary>
		/// Set to 1.0 by the constructor. The setter accepts only the inclusive range 0 to 1.
		/// </summary>
		float _alpha;
		bool _stretch;
        /// <summary>
        /// Null until InitializeParent is called, which is the only place that assigns it.
        /// </summary>
        object parent;
        #endregion Member Variables

        #region Construction

        internal QuickImage(Report report, Graphics.Image value) : base(report)
		{
			_value = value;
			_alpha = 1.0f;
		}

		#endregion Construction

        #region Properties

        #region Alpha

        /// <summary>
        /// Gets or sets an amount of transoparency for this instance of QuickImage.
        /// </summary>
        public float Alpha
		{
			get
			{
				return _alpha;
			}
			set
			{
                // Both ends are allowed: 0 and 1 pass, while 1.01 or -0.1 throw.
                if (value < 0f || value > 1f)
                    throw new ArgumentOutOfRangeException(null, "[0.0, 1.0]");
				_alpha = value;
			}
		}
        #endregion Alpha
        #region Parent
        /// <summary>
        /// Gets an instance of <see cref="Header"/> or <see cref="Footer"/> 
        /// associated with the current instance.
        /// </summary>
        public object Parent
        {
            get { return parent; }
        }
        #endregion Parent
        #region Stretch

        /// <summary>
        /// Gets or sets whether the image will scalled.
        /// </summary>
        public bool Stretch
		{
			get
			{
				return _stretch;
			}
			set
			{
				_stretch = value;
			}
		}
        #endregion Stretch
        #region TransparentColor

        /// <summary>
        /// Gets or sets a <see cref="Color"/> which specifies the transparent color for this image.
        /// </summary>
        public Color TransparentColor
		{
			get
			{
				return _transparentColor;
			}
			set
			{
				_transparentColor = value;
			}
		}
        #endregion TransparentColor
        #region Value

        /// <summary>
        /// Gets a <see cref="Graphics.Image"/> stored by this instance of image content block.
        /// </summary>
        public Graphics.Image Value
		{
			get
			{
				return _value;
			}
        }
        #endregion Value
        #endregion Properties

        #region Methods

        #region InitializeParent
        /// <summary>
        /// Initializes a new instance of the <see cref="QuickImage"/> class.
        /// </summary>
        /// <param name="parent">
        /// The <see cref="Header"/> or <see cref="Footer"/> or related to the current instance.
        /// </param>
        public void InitializeParent(object parent)
        {
            if (parent == null)
                throw new ArgumentNullException("parent");
            this.parent = parent;
        }
        #endregion InitializeParent
        #region SetTransparentColor

        /// <summary>
        /// Sets the transparent color as a string value for this instance.
        /// </summary>
        /// <param name="value">
        /// The transparent color as text with possible values:
        /// <list type="bullet">
        /// <item><description>Auto</description></item>
        /// <item><description>Color</description></item> 
        /// </list>
        /// </param>
        public void SetTransparentColor(string value)
        {
            if (value == null)
                throw new ArgumentNullException("value");
            // The comparison is case-sensitive. "Auto" takes the image's top-left pixel as the
            // transparent color, and any other text is handed to Color.Parse.
            if (value == "Auto")
                _transparentColor = _value.GetPixel(0, 0);
            else
                _transparentColor = Color.Parse(value);
        }
        #endregion SetTransparentColor

        #endregion Methods

        #region Internals

        #region Properties

        #region Type

        public override ElementType Type
		{
			get
			{
				return ElementType.QuickImage;
			}
		}
        #endregion Type
        #endregion Properties

        #region Methods

        #region GetBounds

        /// <summary>
        /// Min and max are equal, so the block's width is fixed. For a stretched image with a scene
        /// width of 500 and margins of 10 and 10, the width is 480 and both bounds are 500.
        /// </summary>
        public override Bounds GetBounds(Composition composition, IGraphics graphics)
		{
			float width;
			float marginsWidth = (_margins != null) ? _margins.Left + _margins.Right : 0;

			if(_stretch == false)
				width = Converter.PixelsToPoints(_value.Width);
			else
				width = composition.Scene.Width - marginsWidth;

			return new Bounds(width + marginsWidth, width + marginsWidth);
		}
        #endregion GetBounds
        #region Measure

        public override MeasureResult Measure(Composition composition, IGraphics graphics, MeasureMode mode)
		{
			ImageArea area = null;

			float width = 0;

			// When stretched, the width is the scene width minus the horizontal margins. The clamp
			// below keeps a negative result at 0.
			if(_stretch == true)
			{ 
				width = composition.Scene.Width;
				if (_margins != null)
					width -= _margins.Left + _margins.Right;
			}
			else width = Converter.PixelsToPoints(_value.Width);

			if(width < 0)
				width = 0;

			float height = 0;

			// Height follows the pixel aspect ratio. A 200x100 pixel image stretched to 400 points
			// is 100/200*400 = 200 points tall. A zero pixel width skips the division and falls
			// back to the converted pixel height.
			if(_value.Width != 0)
                height = (float)_value.Height / (float)_value.Width * width;
			else
				height = Converter.PixelsToPoints(_value.Height);

			if(height < 0)
				height = 0;

			while(true)
			{
				switch(_state)
				{

				#region MeasureState.Start

				// Normal mode checks the fit first. Flush creates only when space remains.
				// MasterFlush creates unconditionally.
				case MeasureState.Start:

					_freshBreak = false;
					switch(mode)
					{
					case MeasureMode.Normal:
						_state = MeasureState.CheckOffset;
						break;
					case MeasureMode.Flush:
						if(composition.ResidualHeight > 0)
							_state = MeasureState.Create;
						else
							_state = MeasureState.End;
						break;
					case MeasureMode.MasterFlush:
						_state = MeasureState.Create;
						break;
					}
					break;

				#endregion MeasureState.Start

				#region MeasureState.FreshBreak

				// Reached on the call after a BreakBefore. It sets _freshBreak and then routes by
				// mode exactly as Start does.
				case MeasureState.FreshBreak:

					_freshBreak = true;
					switch(mode)
					{
					case MeasureMode.Normal:
						_state = MeasureState.CheckOffset;
						break;
					case MeasureMode.Flush:
						if(composition.ResidualHeight > 0)
							_state = MeasureState.Create;
						else
							_state = MeasureState.End;
						break;
					case MeasureMode.MasterFlush:
						_state = MeasureState.Create;
						break;
					}
					break;

				#endregion MeasureState.FreshBreak

				#region MeasureState.CheckOffset

				case MeasureState.CheckOffset:

					float h = height;

					if(_margins != null)
						h += _margins.Top + _margins.Bottom;
					
					// The test uses the image height plus the vertical margins. With 100
					// remaining, a height of 80 and margins of 10 and 15, h is 105, so the method
					// returns BreakBefore. Condition responds on a fresh page by measuring again
					// with Flush, which skips this check.
					if(composition.ResidualHeight < h)
					{
						_state = MeasureState.FreshBreak;
						return MeasureResult.BreakBefore;
					}
					_state = MeasureState.Create;
					break;

				#endregion MeasureState.CheckOffset
					
				#region MeasureState.Create

				case MeasureState.Create:

					// Positioned at the parent's current fill line and shifted by the left and top
					// margins.
					area = new ImageArea(_value, _transparentColor, _alpha, false);
					area.Fake = true;
					area.Parent = composition;
					area.Left = composition.Scene.Left;
					area.Top = composition.Scene.Top + composition.ActiveHeight;

					if (_margins != null)
					{
						area.Left += _margins.Left;
						area.Top += _margins.Top;
					}

					area.Width = width;
					area.Height = height;

					area.Margins = _margins;
					area.ResetScene();

					_state = MeasureState.Layout;
					break;

				#endregion MeasureState.Create

				#region MeasureState.Layout
 
				case MeasureState.Layout:
					// The parent's used height grows by the same height-plus-margins amount that
					// CheckOffset tested. In Flush and MasterFlush modes the area is added even if
					// it overruns the remaining space.
					composition.Content.Add(area);
					composition.ActiveHeight += height;

					if(_margins != null)
						composition.ActiveHeight += _margins.Top + _margins.Bottom;

					_state = MeasureState.End;
					break;

				#endregion MeasureState.Layout

				// State stays at End, so later calls return Ok without adding another area.
				case MeasureState.End:

					return MeasureResult.Ok;

				}
			}
		}
        #endregion Measure
        #region Process

        /// <summary>
        /// The image has no children, so the visitor sees only this block between Process and Exit.
        /// </summary>
        public override void Process(Visitor visitor)
		{
			visitor.Process(this);
			visitor.Exit(this);
		}
        #endregion Process

        #endregion Methods

        #endregion Internals
    }
    #endregion QuickImage
}
