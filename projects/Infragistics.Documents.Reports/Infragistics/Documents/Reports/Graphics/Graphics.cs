using System;
using System.Collections.Generic;
using System.IO;
using SDColor = System.Drawing.Color;
using SDFont = System.Drawing.Font;
using SDFontStyle = System.Drawing.FontStyle;
using SDGraphicsState = System.Drawing.Drawing2D.GraphicsState;
using SDMatrix = System.Drawing.Drawing2D.Matrix;
using SDStringFormat = System.Drawing.StringFormat;


namespace Infragistics.Documents.Reports.Graphics
{
/// <summary>
/// Represents the graphical environment for drawing content.
/// </summary>
public class Graphics : IGraphics
{
	private System.Drawing.Graphics _nativeGraphics;

	private Stack< State >	_states;
    private Stack< SDGraphicsState > _nativeStates;
	
	// caching variables
    private Dictionary< char, float > _cw;
	private Dictionary< Font, Dictionary< char, float > > _fcw;
	
	// context information
	private Font		_font;
	private Brush		_brush;
	private IndirectBrush _indirectBrush;
	private Pen			_pen;

	private SDFont		_nativeFont;
	private System.Drawing.Brush _nativeBrush;
	private System.Drawing.Pen _nativePen;

	// path information
	private Path		_path;
	private PaintMode	_paintMode;

	// additional information
	private float		_fontSize;
	private float		_fontAscent;
	private float		_fontDescent;
	private float		_fontHeight;

	private bool		_hyperlinkStarted;
	private bool		_hyperlinkPaused;

	private bool		_underlineStarted;
	private bool		_strikeoutStarted;

	private float		_underlineX;
	private float		_underlineY;
	private float		_strikeoutX;
	private float		_strikeoutY;

	// state information
	private float		_posX;
	private float		_posY;
	private float		_charSpacing;
	private bool		_alternateFill;

	private SDStringFormat _sf;

	/// <summary>
	/// Indicates whether a clip shape clips to its bounding rectangle.
	/// </summary>
	private bool _clipToBounds;
    #region Constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="Graphics"/> class.
    /// </summary>
    /// <param name="graphics">The Native Graphics</param>
    public Graphics(System.Drawing.Graphics graphics)
		: this(graphics, Quality.High)
	{
	}

    /// <summary>
    /// Initializes a new instance of the <see cref="Graphics"/> class.
    /// </summary>
    /// <param name="graphics">The Native Graphics</param>
    /// <param name="quality">The Quality</param>
    public Graphics(System.Drawing.Graphics graphics, Quality quality)
	{
		if ( null == graphics )
			throw new ArgumentNullException( "graphics" );

		_nativeGraphics = graphics;
		// All coordinates given to this class are in points, whatever the device resolution.
		_nativeGraphics.PageUnit = System.Drawing.GraphicsUnit.Point;
		
		switch ( quality )
		{
			case Quality.High:
				_nativeGraphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
				_nativeGraphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
				_nativeGraphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
				break;
			case Quality.Medium:
				_nativeGraphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.AssumeLinear;
				_nativeGraphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
				_nativeGraphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
				break;

			case Quality.Low:
				_nativeGraphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighSpeed;
				_nativeGraphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighSpeed;
				_nativeGraphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SystemDefault;
				break;
		}

		// The canvas starts white, so the page background is opaque.
		_nativeGraphics.Clear( SDColor.White );

		_states = new Stack< State >();
		_nativeStates = new Stack< SDGraphicsState >();
		_fcw = new Dictionary< Font, Dictionary< char, float > >();
		_alternateFill = true;
		
		_sf = SDStringFormat.GenericTypographic;

		// No wrapping or clipping, and trailing spaces measured, so the width of a single
		// character, including a space, matches its advance.
		_sf.FormatFlags |= System.Drawing.StringFormatFlags.NoWrap;
		_sf.FormatFlags |= System.Drawing.StringFormatFlags.NoClip;
		_sf.FormatFlags |= System.Drawing.StringFormatFlags.MeasureTrailingSpaces;
	}
	#endregion Constructor

	#region Properties
    #region AlternateFill

    /// <summary>
    /// Gets or sets the alternate fill.
    /// </summary>
    /// <value>The alternate fill.</value>
    public bool AlternateFill
	{
		get
		{
			return _alternateFill;
		}
		set
		{
			_alternateFill = value;
		}
	}
	#endregion AlternateFill

    #region Brush

    /// <summary>
    /// Gets or sets the brush.
    /// </summary>
    /// <value>The brush.</value>
    public Brush Brush
	{
		get
		{
			return _brush;
		}
		set
		{
			if ( _brush == value )
				return;

			// A pending underline or strikeout is drawn in the old brush colour, then restarted
			// here, so the rest of the run takes the new colour.
			if ( _underlineStarted )
			{
				EndUnderline();
				StartUnderline();
			}
			if ( _strikeoutStarted )
			{
				EndStrikeout();
				StartStrikeout();
			}

			_nativeBrush = null;
			_indirectBrush = null;

			_brush = value;

			if ( null != _brush )
			{
                if (_brush is IndirectBrush)
                    _indirectBrush = (IndirectBrush)_brush;
                else
                    _nativeBrush = _brush.ToNative();
			}
		}
	}
	#endregion Brush

    #region CharSpacing

    /// <summary>
    /// Gets or sets the char spacing.
    /// </summary>
    /// <value>The char spacing.</value>
    public float CharSpacing
	{
		get
		{
			return _charSpacing;
		}
		set
		{
			_charSpacing = value;
		}
	}
	#endregion CharSpacing

    #region Font

    /// <summary>
    /// Gets or sets the font.
    /// </summary>
    /// <value>The font.</value>
    public Font Font
	{
		get
		{
			return _font;
		}
		set
		{
			if ( _font == value )
				return;

			// Any pending decoration is finished with the old font's size and style. It restarts
			// below only if the new font carries the style.
			if ( _underlineStarted )
				EndUnderline();
			if ( _strikeoutStarted )
				EndStrikeout();

			_font = value;

			if ( _font != null )
			{
				_nativeFont = _font.ToNative();
																 
				_fontSize = _nativeFont.SizeInPoints;

				int ascent = _nativeFont.FontFamily.GetCellAscent( _nativeFont.Style );
				int descent = _nativeFont.FontFamily.GetCellDescent( _nativeFont.Style );
				int lineSpacing = ascent + descent;
				int emHeight = _nativeFont.FontFamily.GetEmHeight( _nativeFont.Style );
				
				// fraction formats ...
				_fontAscent		= _fontSize * ascent / emHeight;
				_fontDescent	= _fontSize * descent / emHeight;
				_fontHeight		= _fontSize * lineSpacing / emHeight;

				if ( ( FontStyle.Underline == ( _font.Style & FontStyle.Underline ) ) || 
					 ( FontStyle.DoubleUnderline == ( _font.Style & FontStyle.DoubleUnderline ) ) )
				{
					StartUnderline();
				}

				if ( ( FontStyle.Strikeout == ( _font.Style & FontStyle.Strikeout ) ) || 
					 ( FontStyle.DoubleStrikeout == ( _font.Style & FontStyle.DoubleStrikeout ) ) )
				{
					StartStrikeout();
				}

				// Widths are cached per font, so switching back to an earlier font reuses its
				// measurements. The cache lives until Flush.
				if ( _fcw.ContainsKey( _font ) )
				{
					_cw = _fcw[ _font ];
				}
				else
				{
					_cw = new Dictionary< char, float >( 256 );
					_fcw.Add( _font, _cw );
				}

			}
			else
			{
				// With no font, width lookups return 0, and DrawString only updates the position.
				_nativeFont = null;
				_cw = null;
			}
		}
	}
	#endregion Font

    #region FontMetrics

    /// <summary>
    /// Gets the font metrics.
    /// </summary>
    /// <value>The font metrics.</value>
    public FontMetrics FontMetrics
	{
		get
		{
			return new FontMetrics( _fontAscent, _fontDescent, _fontHeight );
		}
	}
	#endregion FontMetrics

    #region HyperlinkPaused

    /// <summary>
    /// Gets a value indicating whether [hyperlink paused].
    /// </summary>
    /// <value><c>true</c> if [hyperlink paused]; otherwise, <c>false</c>.</value>
    public bool HyperlinkPaused
	{
		get
		{
			return _hyperlinkPaused;
		}
	}
	#endregion HyperlinkPaused

    #region HyperlinkStarted

    /// <summary>
    /// Gets a value indicating whether [hyperlink started].
    /// </summary>
    /// <value><c>true</c> if [hyperlink started]; otherwise, <c>false</c>.</value>
    public bool HyperlinkStarted
	{
		get
		{
			return _hyperlinkStarted;
		}
	}
	#endregion HyperlinkStarted

    #region Pen

    /// <summary>
    /// Gets or sets the pen.
    /// </summary>
    /// <value>The pen.</value>
    public Pen Pen
	{
		get
		{
			return _pen;
		}
		set
		{
			if ( _pen == value )
				return;

			_pen = value;

			if ( null != _pen )
				_nativePen = _pen.ToNative();
			else
				_nativePen = null;
		}
	}
	#endregion Pen

    #region TextPosition

    /// <summary>
    /// Gets or sets the text position.
    /// </summary>
    /// <value>The text position.</value>
    public Point TextPosition
	{
		get
		{
			return new Point( _posX, _posY );
		}
		set
		{
			// Point is a reference type here, so a null value is rejected before its coordinates
			// are read.
			if ( null == value )
				throw new ArgumentNullException();

			SetTextPosition( value.X, value.Y );
		}
	}
	#endregion TextPosition

    #region Transformation

    /// <summary>
    /// Gets the transformation.
    /// </summary>
    /// <value>The transformation.</value>
    public Matrix Transformation
	{
		get
		{
			return new Matrix( _nativeGraphics.Transform );
		}
	}
	#endregion Transformation
	#endregion Properties

	#region Methods
	#region BoundIndirectBrush

	private void BoundIndirectBrush( Rectangle rectangle )
	{
        // An empty or inverted box leaves the previous native brush in place, not one built from
        // degenerate bounds.
        if (rectangle.Width <= 0 || rectangle.Height <= 0)
            return;

		// Decorations are drawn with the current brush colour before the brush is rebuilt for new
		// bounds.
		if ( _underlineStarted )
		{
			EndUnderline();
			StartUnderline();
		}
		if ( _strikeoutStarted )
		{
			EndStrikeout();
			StartStrikeout();
		}

		// The indirect brush is resolved against the shape's own bounds, so a gradient spans each
		// shape separately.
		_nativeBrush = _indirectBrush.SetBounds( rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height ).ToNative();
	}
	#endregion BoundIndirectBrush

	#region EndStrikeout

	private void EndStrikeout()
	{
		if ( _strikeoutStarted )
		{
			_strikeoutStarted = false;
			// Positions are compared in hundredths of a point, so a span under about 0.02 pt draws
			// no line. For example, start 10.004 and end 10.01 give 1000 and 1001, a difference of
			// 1, and nothing is drawn.
			int sx = (int)( _strikeoutX * 100 );
			int ex = (int)( _posX * 100 );

			if ( Math.Abs( sx - ex ) > 1 )
			{
				// The caller's pen is kept and restored through the property, so the temporary
				// line pen does not outlive this call.
				Pen pen = _pen;

				// Line thickness scales with the font: 12 pt text gives a 1.2 pt strikeout. Double
				// strikeout halves it to 0.6 pt per line and spaces the two lines by 2.5 times
				// that.
				float offset = _fontSize / 10f;

				Color color = Colors.Black;

				// Only a solid brush lends its colour to the line; any other brush type draws it
				// in black.
				if ( _brush.Type == BrushType.SolidColor )
					color = ((SolidColorBrush)_brush).Color;

				if ( FontStyle.DoubleStrikeout == ( _font.Style & FontStyle.DoubleStrikeout ) )
				{
					offset /= 2;
					Pen = new Pen( color, offset );
					// The line stops one char spacing short of the pen position, because the
					// position already includes spacing after the last glyph.
					DrawLine( _strikeoutX, _strikeoutY - offset, _posX - _charSpacing, _strikeoutY - offset );
					DrawLine( _strikeoutX, _strikeoutY + ( offset * 1.5f ), _posX - _charSpacing, _strikeoutY + ( offset * 1.5f ) );
				}
				else
				{
					Pen = new Pen( color, offset );
					DrawLine( _strikeoutX, _strikeoutY, _posX - _charSpacing, _strikeoutY );
				}

				// The pen is restored through the setter so its native pen is rebuilt as well.
				Pen = pen;
			}

			_strikeoutX = 0;
			_strikeoutY = 0;
		}
	}
	#endregion EndStrikeout

	#region EndUnderline

	private void EndUnderline()
	{
		if ( _underlineStarted )
		{
			_underlineStarted = false;
			int sx = (int)( _underlineX * 100 );
			int ex = (int)( _posX * 100 );

            if ( Math.Abs( sx - ex ) > 1 )
			{
				Pen pen = _pen;

				float offset = _fontSize / 10f;

				Color color = Colors.Black;

				if ( _brush.Type == BrushType.SolidColor )
					color = ((SolidColorBrush)_brush).Color;

				// Double underline places one thin line above the single-underline position and
				// one just below it. At 12 pt each line is 0.6 pt, set 1.2 pt above and 0.3 pt
				// below the base.
				if ( FontStyle.DoubleUnderline == ( _font.Style & FontStyle.DoubleUnderline ) )
				{
					offset /= 2;
					Pen = new Pen( color, offset );
					DrawLine( _underlineX, _underlineY - ( offset * 2 ), _posX - _charSpacing, _underlineY - ( offset * 2 ) );
					DrawLine( _underlineX, _underlineY + ( offset / 2 ), _posX - _charSpacing, _underlineY + ( offset / 2 ) );
				}
				else
				{
					Pen = new Pen( color, offset );
					DrawLine( _underlineX, _underlineY, _posX - _charSpacing, _underlineY );
				}

				Pen = pen;
			}

			_underlineX = 0;
			_underlineY = 0;
		}
	}
	#endregion EndUnderline

	#region PopState

	/// <summary>
	/// Values are restored through the property setters, so native font, brush and pen are rebuilt
	/// and decoration runs are ended or started. Char spacing and fill mode are set directly.
	/// </summary>
	private void PopState()
	{
		State state = _states.Pop();
		this.Font = state.Font;
		this.Brush = state.Brush;
		this.Pen = state.Pen;
		_nativeGraphics.Transform = state.Matrix.ToNative();
		_charSpacing = state.CharSpacing;
		_alternateFill = state.AlternateFill;
	}
	#endregion PopState

	#region PushState

	private void PushState()
	{
		State state = new State();
		state.Font = _font;
		state.Brush = _brush;
		state.Pen = _pen;
		// The transform is copied, so later changes to the native transform do not alter the saved
		// one.
		state.Matrix = new Matrix( _nativeGraphics.Transform );
		state.CharSpacing = _charSpacing;
		state.AlternateFill = _alternateFill;
		_states.Push( state );
	}
	#endregion PushState

	#region SetTextPosition

	private void SetTextPosition( float x, float y )
	{
		int psx = (int)( _posX * 100 );
		int nsx = (int)( x * 100 );
		int psy = (int)( _posY * 100 );
		int nsy = (int)( y * 100 );

        // The position only counts as moved when it shifts by more than 0.01 pt on either axis.
        // Smaller changes are ignored entirely, including the assignment.
        if ( Math.Abs( psx - nsx ) > 1 || Math.Abs( psy - nsy ) > 1 )
        {
			// Only runs that were active are restarted, now at the new position, so one logical
			// underline becomes separate segments across a jump.
			bool underline = false;
			bool strikeout = false;
			if ( _underlineStarted )
			{
				underline = true;
				EndUnderline();
			}
			if ( _strikeoutStarted )
			{
				strikeout = true;
				EndStrikeout();
			}

			_posX = x;
			_posY = y;

			if ( underline )
				StartUnderline();
			if ( strikeout )
				StartStrikeout();
		}
	}
	#endregion SetTextPosition

	#region StartStrikeout

	private void StartStrikeout()
	{
		if ( !_strikeoutStarted )
		{
			_strikeoutStarted = true;
			_strikeoutX = _posX;
			// The strikeout sits a third of the font size above the baseline. For 12 pt with a 9.4
			// pt ascent, that is 4 pt above the baseline, at y + 5.4.
			_strikeoutY = _posY + _fontAscent - ( _fontSize / 3 );
		}
	}
	#endregion StartStrikeout

	#region StartUnderline

	private void StartUnderline()
	{
		if ( !_underlineStarted )
		{
			_underlineStarted = true;
			_underlineX = _posX;
			// The underline sits a sixth of the font size below the baseline. At 12 pt that is 2
			// pt under it.
			_underlineY = _posY + _fontAscent + ( _fontSize / 6 );
		}
	}
	#endregion StartUnderline

	#region AddHyperlinkArea

    /// <summary>
    /// Adds the hyperlink area.
    /// </summary>
    /// <param name="x">The X.</param>
    /// <param name="y">The Y.</param>
    /// <param name="width">The Width.</param>
    /// <param name="height">The Height.</param>
    public void AddHyperlinkArea( float x, float y, float width, float height )
	{
	}
	#endregion AddHyperlinkArea

	#region GetCharWidth

	/// <summary>
	/// Gets the width of a character.
	/// </summary>
	/// <remarks>
    /// Computes the width of the specified character using the current font
    /// and any applied character spacing.
	/// </remarks>
	/// <param name="ch">The character.</param>
	/// <returns>Width in points.</returns>
	public float GetCharWidth( char ch )
	{
        if (_nativeFont == null)
			return 0;

        // Each character is measured once per font, and later calls read the cache.
        if (_cw.ContainsKey(ch) == false)
		{
            float width =
                _nativeGraphics.MeasureString(
                    Char.ToString(ch), _nativeFont, 0, _sf).Width;
			
			_cw.Add( ch, width );
		}

		// Char spacing is added on every call, not stored, so changing CharSpacing needs no cache
		// reset. For example, a 6 pt glyph with 0.5 spacing returns 6.5.
		return _cw[ ch ] + _charSpacing;
	}
	#endregion GetCharWidth

	#region ClipArc

    /// <summary>
    /// Clips the arc.
    /// </summary>
    /// <param name="x">The X.</param>
    /// <param name="y">The Y.</param>
    /// <param name="width">The Width.</param>
    /// <param name="height">The Height.</param>
    /// <param name="startAngle">The start angle.</param>
    /// <param name="endAngle">The end angle.</param>
    public void ClipArc( float x, float y, float width, float height, float startAngle, float endAngle )
	{
		DrawArc( x, y, width, height, startAngle, endAngle, PaintMode.Clip );
	}
	#endregion ClipArc

	#region ClipBeziers

    /// <summary>
    /// Clips the beziers.
    /// </summary>
    /// <param name="points">The points.</param>
    public void ClipBeziers( Point[] points )
	{
		DrawBeziers( points, PaintMode.Clip );
	}
	#endregion ClipBeziers

	#region ClipChord

    /// <summary>
    /// Clips the chord.
    /// </summary>
    /// <param name="x">The X.</param>
    /// <param name="y">The Y.</param>
    /// <param name="width">The Width.</param>
    /// <param name="height">The Height.</param>
    /// <param name="startAngle">The start angle.</param>
    /// <param name="endAngle">The end angle.</param>
    public void ClipChord( float x, float y, float width, float height, float startAngle, float endAngle )
	{
		DrawChord( x, y, width, height, startAngle, endAngle, PaintMode.Clip );
	}
	#endregion ClipChord

	#region ClipClosedCurve

    /// <summary>
    /// Clips the closed curve.
    /// </summary>
    /// <param name="points">The points.</param>
    /// <param name="tension">The tension.</param>
    public void ClipClosedCurve( Point[] points, float tension )
	{
		DrawClosedCurve( points, tension, PaintMode.Clip );
	}
	#endregion ClipClosedCurve

	#region ClipEllipse

    /// <summary>
    /// Clips the ellipse.
    /// </summary>
    /// <param name="x">The X.</param>
    /// <param name="y">The Y.</param>
    /// <param name="width">The Width.</param>
    /// <param name="height">The Height.</param>
    public void ClipEllipse( float x, float y, float width, float height )
	{
		DrawEllipse( x, y, width, height, PaintMode.Clip );
	}
	#endregion ClipEllipse

	#region ClipPie

    /// <summary>
    /// Clips the pie.
    /// </summary>
    /// <param name="x">The X.</param>
    /// <param name="y">The Y.</param>
    /// <param name="width">The Width.</param>
    /// <param name="height">The Height.</param>
    /// <param name="startAngle">The start angle.</param>
    /// <param name="endAngle">The end angle.</param>
    public void ClipPie( float x, float y, float width, float height, float startAngle, float endAngle )
	{
		DrawPie( x, y, width, height, startAngle, endAngle, PaintMode.Clip );
	}
	#endregion ClipPie

	#region ClipPolygon

    /// <summary>
    /// Clips the polygon.
    /// </summary>
    /// <param name="points">The points.</param>
    public void ClipPolygon( Point[] points )
	{
		DrawPolygon( points, PaintMode.Clip );
	}
	#endregion ClipPolygon

	#region ClipRectangle

    /// <summary>
    /// Clips the rectangle.
    /// </summary>
    /// <param name="x">The X.</param>
    /// <param name="y">The Y.</param>
    /// <param name="width">The Width.</param>
    /// <param name="height">The Height.</param>
    public void ClipRectangle( float x, float y, float width, float height )
	{
		DrawRectangle( x, y, width, height, PaintMode.Clip );
	}
	#endregion ClipRectangle

	#region ClipRoundedRect

    /// <summary>
    /// Clips the rounded rect.
    /// </summary>
    /// <param name="x">The X.</param>
    /// <param name="y">The Y.</param>
    /// <param name="width">The Width.</param>
    /// <param name="height">The Height.</param>
    /// <param name="ew">The ew.</param>
    /// <param name="eh">The eh.</param>
    public void ClipRoundedRect( float x, float y, float width, float height, float ew, float eh )
	{
		DrawRoundedRect( x, y, width, height, ew, eh, PaintMode.Clip );
	}
	#endregion ClipRoundedRect

	#region ClosePath

    /// <summary>
    /// Closes the path.
    /// </summary>
    public void ClosePath()
	{
		if ( _path != null )
			_path.ClosePath();
	}
	#endregion ClosePath

	#region CurveTo

    /// <summary>
    /// Draws the curve to.
    /// </summary>
    /// <param name="x1">The x1.</param>
    /// <param name="y1">The y1.</param>
    /// <param name="x2">The x2.</param>
    /// <param name="y2">The y2.</param>
    /// <param name="x3">The x3.</param>
    /// <param name="y3">The y3.</param>
    public void CurveTo( float x1, float y1, float x2, float y2, float x3, float y3 )
	{
		if ( _path != null )
			_path.CurveTo( x1, y1, x2, y2, x3, y3 );
	}
	#endregion CurveTo

	#region DrawArc

    /// <summary>
    /// Draws the arc.
    /// </summary>
    /// <param name="x">The X.</param>
    /// <param name="y">The Y.</param>
    /// <param name="width">The Width.</param>
    /// <param name="height">The Height.</param>
    /// <param name="startAngle">The start angle.</param>
    /// <param name="endAngle">The end angle.</param>
    public void DrawArc( float x, float y, float width, float height, float startAngle, float endAngle )
	{
		DrawArc( x, y, width, height, startAngle, endAngle, PaintMode.Stroke );
	}

    /// <summary>
    /// Draws the arc.
    /// </summary>
    /// <param name="x">The X.</param>
    /// <param name="y">The Y.</param>
    /// <param name="width">The Width.</param>
    /// <param name="height">The Height.</param>
    /// <param name="startAngle">The start angle.</param>
    /// <param name="endAngle">The end angle.</param>
    /// <param name="mode">The Mode.</param>
    public void DrawArc( float x, float y, float width, float height, float startAngle, float endAngle, PaintMode mode )
	{
        if (width <= 0 || height <= 0)
            return;

		// go ahead to 360 as necessary
		while ( endAngle < startAngle )
		{
			endAngle += 360f;
		}

		if ( startAngle == endAngle )
			return;
		
		bool endPath = false;

		// When no shape is open, this call owns a fresh path and paints it before returning. When
		// a shape was opened by StartShape, the curves are only appended, and painting waits for
		// EndShape under the shape's mode, not the mode passed here.
		if ( _path == null )
		{
			_path = new Path();
			_paintMode = mode;
			endPath = true;
		}

		float hw = width / 2f;
		float hh = height / 2f;
		float cx = x + hw;
		float cy = y + hh;

		// In fill, fill-stroke and clip modes the path begins at the centre, and the first arc
		// point is joined by a line. Closing the path then yields a pie wedge rather than the
		// chord an open arc would fill. Stroke mode leaves the arc open.
		if ( PaintMode.Stroke != mode )
			_path.MoveTo( cx, cy );

		float rangle1, rangle2;

		bool first = true;

		while ( startAngle < endAngle )
		{
			// The sweep is cut into segments of at most 90° because one cubic Bezier drifts
			// visibly from an ellipse beyond that. A 200° arc becomes 90° + 90° + 20°.
			if ( ( endAngle - startAngle ) < 90f )
			{
				rangle1 = startAngle;
				rangle2 = endAngle;
			}
			else
			{
				rangle1 = startAngle;
				rangle2 = rangle1 + 90f;
			}

			rangle1 = (float)( rangle1 * ( Math.PI / 180 ) );
			rangle2 = (float)( rangle2 * ( Math.PI / 180 ) );

			float sina1 = (float)Math.Sin( rangle1 );
			float cosa1 = (float)Math.Cos( rangle1 );
			float sina2 = (float)Math.Sin( rangle2 );
			float cosa2 = (float)Math.Cos( rangle2 );

			// Each segment is approximated by one cubic Bezier whose control points sit kappa
			// times the radius along the tangent. The value is 4/3 times (1 - cos(θ/2)) /
			// sin(θ/2), for a segment spanning θ. For θ = 90° that gives 4/3 × (1 - 0.7071) /
			// 0.7071 ≈ 0.5523. Smaller final segments get a smaller kappa.
			float kappa = ( 4 * (float)( 1 - Math.Cos( ( rangle2 - rangle1 ) / 2 ) ) ) / (float)Math.Sin( ( rangle2 - rangle1 ) / 2 ) / 3;

			float op1x = hw * cosa1 + cx;
			float op1y = hh * sina1 + cy;
			float cp1x = hw * ( cosa1 - kappa * sina1 ) + cx;
			float cp1y = hh * ( sina1 + kappa * cosa1 ) + cy;
			float cp2x = hw * ( cosa2 + kappa * sina2 ) + cx;
			float cp2y = hh * ( sina2 - kappa * cosa2 ) + cy;
			float op2x = hw * cosa2 + cx;
			float op2y = hh * sina2 + cy;

			if ( first )
			{
				first = false;

				// The first arc point is a move in stroke mode, so no line is drawn from anywhere
				// else. In other modes it is a line from the centre point added above.
				if ( PaintMode.Stroke == mode )
					_path.MoveTo( op1x, op1y );
				else
					_path.LineTo( op1x, op1y );
			}

			_path.CurveTo( cp1x, cp1y, cp2x, cp2y, op2x, op2y );

			startAngle += 90f;
		}

		if ( endPath )
		{
			// Only a path this call opened is closed here, so an arc appended to an open shape
			// stays open for further segments.
			if ( PaintMode.Stroke != _paintMode )
				_path.ClosePath();

			// The fill rule is read at paint time, so changing AlternateFill between StartShape
			// and EndShape affects the whole shape.
			if ( _alternateFill )
				_path.Mode = FillMode.Alternate;
			else
				_path.Mode = FillMode.Winding;

			System.Drawing.Drawing2D.GraphicsPath nativePath = _path.ToNative();
			
			switch ( _paintMode )
			{
				case PaintMode.Fill:
					if ( null != _indirectBrush )
						BoundIndirectBrush( _path.GetBounds() );
					if ( null != _nativeBrush )
						_nativeGraphics.FillPath( _nativeBrush, nativePath );
					break;
				case PaintMode.Stroke:
					if ( null != _nativePen )
						_nativeGraphics.DrawPath( _nativePen, nativePath );
					break;
				case PaintMode.FillStroke:
					if ( null != _indirectBrush )
						BoundIndirectBrush( _path.GetBounds() );
					if ( null != _nativeBrush )
						_nativeGraphics.FillPath( _nativeBrush, nativePath );
					if ( null != _nativePen )
						_nativeGraphics.DrawPath( _nativePen, nativePath );
					break;
				case PaintMode.Clip:
					_nativeGraphics.SetClip( nativePath, System.Drawing.Drawing2D.CombineMode.Intersect );
					break;
			}

			_path = null;
		}
	}
	#endregion DrawArc

	#region DrawBezier

    /// <summary>
    /// Draws the bezier.
    /// </summary>
    /// <param name="x1">The x1.</param>
    /// <param name="y1">The y1.</param>
    /// <param name="x2">The x2.</param>
    /// <param name="y2">The y2.</param>
    /// <param name="x3">The x3.</param>
    /// <param name="y3">The y3.</param>
    /// <param name="x4">The x4.</param>
    /// <param name="y4">The y4.</param>
    public void DrawBezier( float x1, float y1, float x2, float y2, float x3, float y3, float x4, float y4 )
	{
		bool endPath = false;
		if ( null == _path )
		{
			_path = new Path();
			_paintMode = PaintMode.Stroke;
			endPath = true;
		}
		
		_path.MoveTo( x1, y1 );
		_path.CurveTo( x2, y2, x3, y3, x4, y4 );
		
		if ( endPath )
		{
			if ( null != _nativePen )
				_nativeGraphics.DrawPath( _nativePen, _path.ToNative() );

			_path = null;
		}
	}
	#endregion DrawBezier

	#region DrawBeziers
	
    /// <summary>
    /// Draws the beziers.
    /// </summary>
    /// <param name="points">The points.</param>
    public void DrawBeziers( Point[] points )
	{
		DrawBeziers( points, PaintMode.Stroke );
	}
	
    /// <summary>
    /// Draws the beziers.
    /// </summary>
    /// <param name="points">The points.</param>
    /// <param name="mode">The Mode.</param>
    public void DrawBeziers( Point[] points, PaintMode mode )
	{
		if ( null == points )
			throw new ArgumentNullException( "points" );

		int iStop = points.Length;
		// A Bezier run needs one start point plus three points per segment, so valid counts are 4,
		// 7, 10 and so on. Five points, for instance, is rejected.
		if ( ( iStop < 4 ) || ( ( ( iStop - 1 ) % 3 ) != 0 ) )
			throw new ArgumentOutOfRangeException( "points", "[4, ...] AND MOD 3" );

		bool endPath = false;
		if ( _path == null )
		{
			_path = new Path();
			_paintMode = mode;
			endPath = true;
		}

		float sx = points[ 0 ].X;
		float sy = points[ 0 ].Y;

		_path.MoveTo( sx, sy );

		// The loop bound leaves room to read i + 1 and i + 2. With 7 points, iStop becomes 5 and i
		// takes 1 and 4, reading points 1 to 6.
		iStop -= 2;
		float ex, ey, cx, cy, dx, dy;

		for ( int i = 1; i < iStop; i += 3 )
		{
			ex = points[ i ].X;
			ey = points[ i].Y;
			cx = points[ i + 1 ].X;
			cy = points[ i + 1 ].Y;
			dx = points[ i + 2 ].X;
			dy = points[ i + 2 ].Y;
		
			_path.CurveTo( ex, ey, cx, cy, dx, dy );
		}
		
		if ( endPath )
		{
			if ( _alternateFill )
				_path.Mode = FillMode.Alternate;
			else
				_path.Mode = FillMode.Winding;

			System.Drawing.Drawing2D.GraphicsPath nativePath = _path.ToNative();

			switch ( _paintMode )
			{
				case PaintMode.Fill:
					if ( null != _indirectBrush )
						BoundIndirectBrush( _path.GetBounds() );
					if ( null != _nativeBrush )
						_nativeGraphics.FillPath( _nativeBrush, nativePath );
					break;
				case PaintMode.Stroke:
					if ( null != _nativePen )
						_nativeGraphics.DrawPath( _nativePen, nativePath );
					break;
				case PaintMode.FillStroke:
					if ( null != _indirectBrush )
						BoundIndirectBrush( _path.GetBounds() );
					if ( null != _nativeBrush )
						_nativeGraphics.FillPath( _nativeBrush, nativePath );
					if ( null != _nativePen )
						_nativeGraphics.DrawPath( _nativePen, nativePath );
					break;
				case PaintMode.Clip:
					_nativeGraphics.SetClip( nativePath, System.Drawing.Drawing2D.CombineMode.Intersect );
					break;
			}

			_path = null;
		}
	}
	#endregion DrawBeziers
	
	#region DrawChord

    /// <summary>
    /// Draws the chord.
    /// </summary>
    /// <param name="x">The X.</param>
    /// <param name="y">The Y.</param>
    /// <param name="width">The Width.</param>
    /// <param name="height">The Height.</param>
    /// <param name="startAngle">The start angle.</param>
    /// <param name="endAngle">The end angle.</param>
    public void DrawChord( float x, float y, float width, float height, float startAngle, float endAngle )
	{
		DrawChord( x, y, width, height, startAngle, endAngle, PaintMode.Stroke );
	}
	
    /// <summary>
    /// Draws the chord.
    /// </summary>
    /// <param name="x">The X.</param>
    /// <param name="y">The Y.</param>
    /// <param name="width">The Width.</param>
    /// <param name="height">The Height.</param>
    /// <param name="startAngle">The start angle.</param>
    /// <param name="endAngle">The end angle.</param>
    /// <param name="mode">The Mode.</param>
    public void DrawChord( float x, float y, float width, float height, float startAngle, float endAngle, PaintMode mode )
	{
        if (width <= 0 || height <= 0)
            return;

		// go ahead to 360 as necessary
		while ( endAngle < startAngle )
		{
			endAngle += 360f;
		}

		if ( startAngle == endAngle )
			return;
		
		bool endPath = false;

		if ( _path == null )
		{
			_path = new Path();
			_paintMode = mode;
			endPath = true;
		}

		float hw = width / 2f;
		float hh = height / 2f;
		float cx = x + hw;
		float cy = y + hh;
		float rangle1, rangle2;

		bool first = true;

		while ( startAngle < endAngle )
		{
			if ( ( endAngle - startAngle ) < 90f )
			{
				rangle1 = startAngle;
				rangle2 = endAngle;
			}
			else
			{
				rangle1 = startAngle;
				rangle2 = rangle1 + 90f;
			}

			rangle1 = (float)( rangle1 * ( Math.PI / 180 ) );
			rangle2 = (float)( rangle2 * ( Math.PI / 180 ) );

			float sina1 = (float)Math.Sin( rangle1 );
			float cosa1 = (float)Math.Cos( rangle1 );
			float sina2 = (float)Math.Sin( rangle2 );
			float cosa2 = (float)Math.Cos( rangle2 );

			float kappa = ( 4 * (float)( 1 - Math.Cos( ( rangle2 - rangle1 ) / 2 ) ) ) / (float)Math.Sin( ( rangle2 - rangle1 ) / 2 ) / 3;

			float op1x = hw * cosa1 + cx;
			float op1y = hh * sina1 + cy;
			float cp1x = hw * ( cosa1 - kappa * sina1 ) + cx;
			float cp1y = hh * ( sina1 + kappa * cosa1 ) + cy;
			float cp2x = hw * ( cosa2 + kappa * sina2 ) + cx;
			float cp2y = hh * ( sina2 - kappa * cosa2 ) + cy;
			float op2x = hw * cosa2 + cx;
			float op2y = hh * sina2 + cy;

			if ( first )
			{
				first = false;
				_path.MoveTo( op1x, op1y );
			}

			_path.CurveTo( cp1x, cp1y, cp2x, cp2y, op2x, op2y );

			startAngle += 90f;
		}

		// set for ending chord, regardless if going to end path
		_path.ClosePath();	

		if ( endPath )
		{
			if ( _alternateFill )
				_path.Mode = FillMode.Alternate;
			else
				_path.Mode = FillMode.Winding;

			System.Drawing.Drawing2D.GraphicsPath nativePath = _path.ToNative();
			
			switch ( _paintMode )
			{
				case PaintMode.Fill:
					if ( null != _indirectBrush )
						BoundIndirectBrush( _path.GetBounds() );
					if ( null != _nativeBrush )
						_nativeGraphics.FillPath( _nativeBrush, nativePath );
					break;
				case PaintMode.Stroke:
					if ( null != _nativePen )
						_nativeGraphics.DrawPath( _nativePen, nativePath );
					break;
				case PaintMode.FillStroke:
					if ( null != _indirectBrush )
						BoundIndirectBrush( _path.GetBounds() );
					if ( null != _nativeBrush )
						_nativeGraphics.FillPath( _nativeBrush, nativePath );
					if ( null != _nativePen )
						_nativeGraphics.DrawPath( _nativePen, nativePath );
					break;
				case PaintMode.Clip:
					_nativeGraphics.SetClip( nativePath, System.Drawing.Drawing2D.CombineMode.Intersect );
					break;
			}

			_path = null;
		}
	}
	#endregion DrawChord

	#region DrawClosedCurve
	
    /// <summary>
    /// Draws the closed curve.
    /// </summary>
    /// <param name="points">The points.</param>
    /// <param name="tension">The tension.</param>
    public void DrawClosedCurve( Point[] points, float tension )
	{
		DrawClosedCurve( points, tension, PaintMode.Stroke );
	}
	
    /// <summary>
    /// Draws the closed curve.
    /// </summary>
    /// <param name="points">The points.</param>
    /// <param name="tension">The tension.</param>
    /// <param name="mode">The Mode.</param>
    public void DrawClosedCurve( Point[] points, float tension, PaintMode mode )
	{
		if ( null == points )
			throw new ArgumentNullException( "points" );
		// At least four points are required, even though the wrap-around indexing alone would work
		// with fewer.
		if ( points.Length < 4 )
			throw new ArgumentOutOfRangeException( "points", "[4, ...]" );

		bool endPath = false;
		if ( _path == null )
		{
			_path = new Path();
			_paintMode = mode;
			endPath = true;
		}

		float x1, y1, x2, y2, x3, y3, x4, y4, x5, y5, x6, y6;

		int length = points.Length;

		// This builds a closed cardinal spline with one Bezier per input point, from that point to
		// the next. Indices wrap, so the last segment returns to point 0.
		for (int i = 0; i < length; i++ )
		{
			if ( i == 0 )
			{
				x1 = points[ length - 1 ].X;
				y1 = points[ length - 1 ].Y;
			}
			else
			{
				x1 = points[ i - 1 ].X;
				y1 = points[ i - 1 ].Y;
			}

			x2 = points[ i ].X;
			y2 = points[ i ].Y;

			int index2 = i + 1;
			int index3 = i + 2;
			// The neighbour indices wrap around the array. With 4 points, i = 2 uses indices 3 and
			// 0, and i = 3 uses indices 0 and 1.
			if ( index3 >= length )
				index3 = 0;
			if( index2 >= length )
			{
				index2 = 0;
				index3 = 1;
			}

			x3 = points[ index2 ].X;
			y3 = points[ index2 ].Y;
			x4 = points[ index3 ].X;
			y4 = points[ index3 ].Y;
			// Each control point lies along the tangent at its end point, which is tension times
			// half the difference of that point's two neighbours. Tension 0 gives straight
			// segments; tension 1 pulls the control points a full half-chord out.
			x5 = x2 + tension * ( ( x3 - x1 ) / 2 );
			y5 = y2 + tension * ( ( y3 - y1 ) / 2 );
			x6 = x3 - tension *( ( x4 - x2 ) / 2 );
			y6 = y3 - tension *( ( y4 - y2 ) / 2 );

			// The move happens once, at point 0, so every later segment continues the same
			// subpath.
			if(i==0)
				_path.MoveTo( x2, y2 );

			_path.CurveTo( x5, y5, x6, y6, x3, y3 );
		}

		if ( endPath )
		{
			if ( _alternateFill )
				_path.Mode = FillMode.Alternate;
			else
				_path.Mode = FillMode.Winding;

			System.Drawing.Drawing2D.GraphicsPath nativePath = _path.ToNative();
			
			switch ( _paintMode )
			{
				case PaintMode.Fill:
					if ( null != _indirectBrush )
						BoundIndirectBrush( _path.GetBounds() );
					if ( null != _nativeBrush )
						_nativeGraphics.FillPath( _nativeBrush, nativePath );
					break;
				case PaintMode.Stroke:
					if ( null != _nativePen )
						_nativeGraphics.DrawPath( _nativePen, nativePath );
					break;
				case PaintMode.FillStroke:
					if ( null != _indirectBrush )
						BoundIndirectBrush( _path.GetBounds() );
					if ( null != _nativeBrush )
						_nativeGraphics.FillPath( _nativeBrush, nativePath );
					if ( null != _nativePen )
						_nativeGraphics.DrawPath( _nativePen, nativePath );
					break;
				case PaintMode.Clip:
					_nativeGraphics.SetClip( nativePath, System.Drawing.Drawing2D.CombineMode.Intersect );
					break;
			}

			_path = null;
		}
	}
	#endregion DrawClosedCurve

	#region DrawCurve

    /// <summary>
    /// Draws the curve.
    /// </summary>
    /// <param name="points">The points.</param>
    /// <param name="tension">The tension.</param>
    public void DrawCurve( Point[] points, float tension )
	{
		if ( null == points )
			throw new ArgumentNullException( "points" );
		if ( points.Length < 4 )
			throw new ArgumentOutOfRangeException( "points", "[4, ...]" );

		bool endPath = false;
		if ( null == _path )
		{
			_path = new Path();
			_paintMode = PaintMode.Stroke;
			endPath = true;
		}

		float x1 = points[ 0 ].X;
		float y1 = points[ 0 ].Y;
		float x2 = points[ 1 ].X;
		float y2 = points[ 1 ].Y;
		float x3 = points[ 2 ].X;
		float y3 = points[ 2 ].Y;

		float x4, y4, x5, y5, x6, y6;
		// The first segment has no point before point 0, so point 0 stands in as its own
		// predecessor when its tangent is formed.
		float x7 = x1 + tension * ( ( x2 - x1 ) / 2 );
		float y7 = y1 + tension * ( ( y2 - y1 ) / 2 );
		float x8 = x2 - tension * ( ( x3 - x1 ) / 2 );
		float y8 = y2 - tension * ( ( y3 - y1 ) / 2 );
		
		_path.MoveTo( x1, y1 );
		_path.CurveTo( x7, y7, x8, y8, x2, y2 );

		// The loop covers the interior segments. Each needs a point before and after its span, so
		// it stops two short of the end. With 5 points, it draws segments 1→2 and 2→3.
		int count = points.Length - 2;

		for ( int i = 1; i < count; i++ )
		{
			x1 = points[ i - 1 ].X;
			y1 = points[ i - 1 ].Y;
			x2 = points[ i ].X;
			y2 = points[ i ].Y;
			x3 = points[ i + 1 ].X;
			y3 = points[ i + 1 ].Y;
			x4 = points[ i + 2 ].X;
			y4 = points[ i + 2 ].Y;

			x5 = x2 + tension * ( ( x3 - x1 ) / 2 );
			y5 = y2 + tension * ( ( y3 - y1 ) / 2 );
			x6 = x3 - tension * ( ( x4 - x2 ) / 2 );
			y6 = y3 - tension * ( ( y4 - y2 ) / 2 );

			_path.CurveTo( x5, y5, x6, y6, x3, y3 );
		}

		// The final segment is built separately, because point count - 1 has no successor. Its own
		// coordinates stand in for the missing next point.
		count += 2;
		x2 = points[ count - 3 ].X;
		y2 = points[ count - 3 ].Y;
		x3 = points[ count - 2 ].X;
		y3 = points[ count - 2 ].Y;
		x4 = points[ count - 1 ].X;
		y4 = points[ count - 1 ].Y;

		x5 = x3 + tension * ( ( x4 - x2 ) / 2 );
		y5 = y3 + tension * ( ( y4 - y2 ) / 2 );
		// The last control point is pulled back along the final chord only, since no later point
		// exists.
		x6 = x4 - tension * ( ( x4 - x3 ) / 2 );
		y6 = y4 - tension * ( ( y4 - y3 ) / 2 );
		
		_path.CurveTo( x5, y5, x6, y6, x4, y4 );

		if ( endPath )
		{
			if ( null != _nativePen )
				_nativeGraphics.DrawPath( _nativePen, _path.ToNative() );

			_path = null;
		}
	}
	#endregion DrawCurve

	#region DrawEllipse

    /// <summary>
    /// Draws the ellipse.
    /// </summary>
    /// <param name="x">The X.</param>
    /// <param name="y">The Y.</param>
    /// <param name="width">The Width.</param>
    /// <param name="height">The Height.</param>
    public void DrawEllipse( float x, float y, float width, float height )
	{
		DrawEllipse( x, y, width, height, PaintMode.Stroke );
	}
	
    /// <summary>
    /// Draws the ellipse.
    /// </summary>
    /// <param name="x">The X.</param>
    /// <param name="y">The Y.</param>
    /// <param name="width">The Width.</param>
    /// <param name="height">The Height.</param>
    /// <param name="mode">The Mode.</param>
    public void DrawEllipse( float x, float y, float width, float height, PaintMode mode )
	{
        if (width <= 0 || height <= 0)
            return;

		bool endPath = false;
		if ( _path == null )
		{
			_path = new Path();
			_paintMode = mode;
			endPath = true;
		}

		float hw = width / 2f;
		float hh = height / 2f;
		float cx = x + hw;
		float cy = y + hh;
		float startangle = 0;
		float endangle = 360;
		float rangle1, rangle2;
		bool first = true;

		while ( startangle < endangle )
		{
			if ( ( endangle - startangle ) < 90 )
			{
				rangle1 = startangle;
				rangle2 = endangle;
			}
			else
			{
				rangle1 = startangle;
				rangle2 = rangle1 + 90;
			}

			rangle1 = (float)( rangle1 * ( Math.PI / 180 ) );
			rangle2 = (float)( rangle2 * ( Math.PI / 180 ) );

			float sina1 = (float)Math.Sin( rangle1 );
			float cosa1 = (float)Math.Cos( rangle1 );
			float sina2 = (float)Math.Sin( rangle2 );
			float cosa2 = (float)Math.Cos( rangle2 );

			float kappa = ( 4 * (float)( 1 - Math.Cos( ( rangle2 - rangle1 ) / 2 ) ) ) / (float)Math.Sin( ( rangle2 - rangle1 ) / 2 ) / 3;

			float op1x = hw * cosa1 + cx;
			float op1y = hh * sina1 + cy;
			float cp1x = hw * ( cosa1 - kappa * sina1 ) + cx;
			float cp1y = hh * ( sina1 + kappa * cosa1 ) + cy;
			float cp2x = hw * ( cosa2 + kappa * sina2 ) + cx;
			float cp2y = hh * ( sina2 - kappa * cosa2 ) + cy;
			float op2x = hw * cosa2 + cx;
			float op2y = hh * sina2 + cy;

			if ( first )
			{
				first = false;
				_path.MoveTo( op1x, op1y );
			}

			_path.CurveTo( cp1x, cp1y, cp2x, cp2y, op2x, op2y );

			startangle += 90;
		}

		_path.ClosePath();

		if ( endPath )
		{
			if ( _alternateFill )
				_path.Mode = FillMode.Alternate;
			else
				_path.Mode = FillMode.Winding;

			System.Drawing.Drawing2D.GraphicsPath nativePath = _path.ToNative();
			
			switch ( _paintMode )
			{
				case PaintMode.Fill:
					if ( null != _indirectBrush )
						BoundIndirectBrush( _path.GetBounds() );
					if ( null != _nativeBrush )
						_nativeGraphics.FillPath( _nativeBrush, nativePath );
					break;
				case PaintMode.Stroke:
					if ( null != _nativePen )
						_nativeGraphics.DrawPath( _nativePen, nativePath );
					break;
				case PaintMode.FillStroke:
					if ( null != _indirectBrush )
						BoundIndirectBrush( _path.GetBounds() );
					if ( null != _nativeBrush )
						_nativeGraphics.FillPath( _nativeBrush, nativePath );
					if ( null != _nativePen )
						_nativeGraphics.DrawPath( _nativePen, nativePath );
					break;
				case PaintMode.Clip:
					_nativeGraphics.SetClip( nativePath, System.Drawing.Drawing2D.CombineMode.Intersect );
					break;
			}

			_path = null;
		}
	}
	#endregion DrawEllipse

	#region DrawImage

    /// <summary>
    /// Draws the image.
    /// </summary>
    /// <param name="image">The Image</param>
    /// <param name="x">The X.</param>
    /// <param name="y">The Y.</param>
    /// <param name="width">The Width.</param>
    /// <param name="height">The Height.</param>
    public void DrawImage( Image image, float x, float y, float width, float height )
	{
		DrawImage( image, x, y, width, height, null, 1f );
	}
	
    /// <summary>
    /// Draws the image.
    /// </summary>
    /// <param name="image">The Image</param>
    /// <param name="x">The X.</param>
    /// <param name="y">The Y.</param>
    /// <param name="width">The Width.</param>
    /// <param name="height">The Height.</param>
    /// <param name="transparentColor">The transparent color.</param>
    public void DrawImage( Image image, float x, float y, float width, float height, Color transparentColor )
	{
		DrawImage( image, x, y, width, height, transparentColor, 1f );
	}
	
    /// <summary>
    /// Draws the image.
    /// </summary>
    /// <param name="image">The Image</param>
    /// <param name="x">The X.</param>
    /// <param name="y">The Y.</param>
    /// <param name="width">The Width.</param>
    /// <param name="height">The Height.</param>
    /// <param name="alpha">The Alpha</param>
    public void DrawImage( Image image, float x, float y, float width, float height, float alpha )
	{
		DrawImage( image, x, y, width, height, null, alpha );
	}

    /// <summary>
    /// Draws the image.
    /// </summary>
    /// <param name="image">The Image</param>
    /// <param name="x">The X.</param>
    /// <param name="y">The Y.</param>
    /// <param name="width">The Width.</param>
    /// <param name="height">The Height.</param>
    /// <param name="transparentColor">The transparent color.</param>
    /// <param name="alpha">The Alpha</param>
    public void DrawImage( Image image, float x, float y, float width, float height, Color transparentColor, float alpha )
	{
		if ( null == image )
			throw new ArgumentNullException( "image" );

		if ( alpha < 0f || alpha > 1f )
			throw new ArgumentOutOfRangeException( "alpha", "[0.0, 1.0]" );

		// Fully transparent images return before any native image is fetched.
		if ( alpha == 0f )
			return;

		System.Drawing.Bitmap drawImage;

		System.Drawing.Image nativeImage = image.ToNative();

		bool bDispose = false;

		try
		{
			// If the native image is not already a bitmap, the cast throws and a bitmap copy is
			// made. Only that copy is disposed afterwards.
			drawImage = (System.Drawing.Bitmap)nativeImage;
		}
		catch
		{
			drawImage = new System.Drawing.Bitmap( nativeImage );
			bDispose = true;
		}

		// Sizes are raised to at least half a point so tiny images still leave a mark.
		if ( width < 0.5f )
			width = 0.5f;
		if ( height < 0.5f )
			height = 0.5f;

		if ( null != transparentColor )
			drawImage.MakeTransparent( transparentColor.ToNative() );

		if ( alpha < 1f )
		{
			// define a color transformation matrix
			System.Drawing.Imaging.ColorMatrix cm = new System.Drawing.Imaging.ColorMatrix();
			
			cm.Matrix00 = 1f;
			cm.Matrix11 = 1f;
			cm.Matrix22 = 1f;
			// The colour matrix keeps RGB and multiplies alpha by the given factor. At 0.5, a
			// pixel of alpha 255 draws at about 128.
			cm.Matrix33 = (float)alpha;
			cm.Matrix44 = 1f;
			
			// create image attribute referencing color transformation matrix
			System.Drawing.Imaging.ImageAttributes ia = new System.Drawing.Imaging.ImageAttributes();
			
			ia.SetColorMatrix( cm, System.Drawing.Imaging.ColorMatrixFlag.Default, System.Drawing.Imaging.ColorAdjustType.Bitmap );
			
			// GDI+ takes the destination as a parallelogram given by its upper-left, upper-right
			// and lower-left corners, which here form an axis-aligned box.
			System.Drawing.PointF origin1 = new System.Drawing.PointF( x, y );
			System.Drawing.PointF origin2 = new System.Drawing.PointF( x + width, y );
			System.Drawing.PointF origin3 = new System.Drawing.PointF( x, y + height );
			
			System.Drawing.PointF[] origins = 
				new System.Drawing.PointF[] { origin1, origin2, origin3 };

			_nativeGraphics.DrawImage(
				drawImage, 
				origins,
				new System.Drawing.RectangleF( 0f, 0f, drawImage.Width, drawImage.Height ),
				System.Drawing.GraphicsUnit.Pixel,
				ia );
		}
		else
		{
			_nativeGraphics.DrawImage( drawImage, x, y, width, height );
		}

		if ( bDispose )
			drawImage.Dispose();
	}
	#endregion DrawImage

	#region DrawLine

    /// <summary>
    /// Draws the line.
    /// </summary>
    /// <param name="x1">The x1.</param>
    /// <param name="y1">The y1.</param>
    /// <param name="x2">The x2.</param>
    /// <param name="y2">The y2.</param>
    public void DrawLine( float x1, float y1, float x2, float y2 )
	{
		bool endPath = false;
		if ( _path == null )
		{
			_path = new Path();
			_paintMode = PaintMode.Stroke;
			endPath = true;
		}

		_path.MoveTo( x1, y1 );
		_path.LineTo( x2, y2 );

		if ( endPath )
		{
			if ( null != _nativePen )
				_nativeGraphics.DrawPath( _nativePen, _path.ToNative() );

			_path = null;
		}
	}
	#endregion DrawLine

	#region DrawLines

    /// <summary>
    /// Draws the lines.
    /// </summary>
    /// <param name="points">The points.</param>
    public void DrawLines( Point[] points )
	{
		if ( null == points )
			throw new ArgumentNullException( "points" );
		// A polyline needs at least two points to draw one segment.
		if ( points.Length < 2 )
			throw new ArgumentOutOfRangeException( "points", "[2, ...]" );

		bool endPath = false;
		if ( _path == null )
		{
			_path = new Path();
			_paintMode = PaintMode.Stroke;
			endPath = true;
		}

		_path.MoveTo( points[ 0 ].X, points[ 0 ].Y );
		int length = points.Length;
		for ( int i = 1; i < length; i++ )
		{
			_path.LineTo( points[ i ].X, points[ i ].Y );
		}

		if ( endPath )
		{
			if ( null != _nativePen )
				_nativeGraphics.DrawPath( _nativePen, _path.ToNative() );

			_path = null;
		}
	}
	#endregion DrawLines

	#region DrawPie

    /// <summary>
    /// Draws the pie.
    /// </summary>
    /// <param name="x">The X.</param>
    /// <param name="y">The Y.</param>
    /// <param name="width">The Width.</param>
    /// <param name="height">The Height.</param>
    /// <param name="startAngle">The start angle.</param>
    /// <param name="endAngle">The end angle.</param>
    public void DrawPie( float x, float y, float width, float height, float startAngle, float endAngle )
	{
		DrawPie( x, y, width, height, startAngle, endAngle, PaintMode.Stroke );
	}
	
    /// <summary>
    /// Draws the pie.
    /// </summary>
    /// <param name="x">The X.</param>
    /// <param name="y">The Y.</param>
    /// <param name="width">The Width.</param>
    /// <param name="height">The Height.</param>
    /// <param name="startAngle">The start angle.</param>
    /// <param name="endAngle">The end angle.</param>
    /// <param name="mode">The Mode.</param>
    public void DrawPie( float x, float y, float width, float height, float startAngle, float endAngle, PaintMode mode )
	{
        if (width <= 0 || height <= 0)
            return;

		// go ahead to 360 as necessary
		while ( endAngle < startAngle )
		{
			endAngle += 360f;
		}

		if ( startAngle == endAngle )
			return;
		
		bool endPath = false;

		if ( _path == null )
		{
			_path = new Path();
			_paintMode = mode;
			endPath = true;
		}

		float hw = width / 2f;
		float hh = height / 2f;
		float cx = x + hw;
		float cy = y + hh;

		// A pie always starts at the centre, in every mode, so even a stroked pie shows both
		// radii.
		_path.MoveTo( cx, cy );

		float rangle1, rangle2;
		bool first = true;

		while ( startAngle < endAngle )
		{
			if ( ( endAngle - startAngle ) < 90f )
			{
				rangle1 = startAngle;
				rangle2 = endAngle;
			}
			else
			{
				rangle1 = startAngle;
				rangle2 = rangle1 + 90f;
			}

			rangle1 = (float)( rangle1 * ( Math.PI / 180 ) );
			rangle2 = (float)( rangle2 * ( Math.PI / 180 ) );

			float sina1 = (float)Math.Sin( rangle1 );
			float cosa1 = (float)Math.Cos( rangle1 );
			float sina2 = (float)Math.Sin( rangle2 );
			float cosa2 = (float)Math.Cos( rangle2 );

			float kappa = ( 4 * (float)( 1 - Math.Cos( ( rangle2 - rangle1 ) / 2 ) ) ) / (float)Math.Sin( ( rangle2 - rangle1 ) / 2 ) / 3;

			float op1x = hw * cosa1 + cx;
			float op1y = hh * sina1 + cy;
			float cp1x = hw * ( cosa1 - kappa * sina1 ) + cx;
			float cp1y = hh * ( sina1 + kappa * cosa1 ) + cy;
			float cp2x = hw * ( cosa2 + kappa * sina2 ) + cx;
			float cp2y = hh * ( sina2 - kappa * cosa2 ) + cy;
			float op2x = hw * cosa2 + cx;
			float op2y = hh * sina2 + cy;

			if ( first )
			{
				first = false;
				_path.LineTo( op1x, op1y );
			}

			_path.CurveTo( cp1x, cp1y, cp2x, cp2y, op2x, op2y );

			startAngle += 90f;
		}

		// set for ending chord, regardless if going to end path
		_path.ClosePath();	

		if ( endPath )
		{
			if ( _alternateFill )
				_path.Mode = FillMode.Alternate;
			else
				_path.Mode = FillMode.Winding;

			System.Drawing.Drawing2D.GraphicsPath nativePath = _path.ToNative();
			
			switch ( _paintMode )
			{
				case PaintMode.Fill:
					if ( null != _indirectBrush )
						BoundIndirectBrush( _path.GetBounds() );
					if ( null != _nativeBrush )
						_nativeGraphics.FillPath( _nativeBrush, nativePath );
					break;
				case PaintMode.Stroke:
					if ( null != _nativePen )
						_nativeGraphics.DrawPath( _nativePen, nativePath );
					break;
				case PaintMode.FillStroke:
					if ( null != _indirectBrush )
						BoundIndirectBrush( _path.GetBounds() );
					if ( null != _nativeBrush )
						_nativeGraphics.FillPath( _nativeBrush, nativePath );
					if ( null != _nativePen )
						_nativeGraphics.DrawPath( _nativePen, nativePath );
					break;
				case PaintMode.Clip:
					_nativeGraphics.SetClip( nativePath, System.Drawing.Drawing2D.CombineMode.Intersect );
					break;
			}

			_path = null;
		}
	}
	#endregion DrawPie

	#region DrawPolygon

    /// <summary>
    /// Draws the polygon.
    /// </summary>
    /// <param name="points">The points.</param>
    public void DrawPolygon( Point[] points )
	{
		DrawPolygon( points, PaintMode.Stroke );
	}
	
    /// <summary>
    /// Draws the polygon.
    /// </summary>
    /// <param name="points">The points.</param>
    /// <param name="mode">The Mode.</param>
    public void DrawPolygon( Point[] points, PaintMode mode )
	{
		if ( null == points )
			throw new ArgumentNullException( "points" );
		// A polygon needs three points to enclose an area.
		if ( points.Length < 3 )
			throw new ArgumentOutOfRangeException( "points", "[3, ...]" );

		bool endPath = false;
		if ( _path == null )
		{
			_path = new Path();
			_paintMode = mode;
			endPath = true;
		}

		_path.MoveTo( points[ 0 ].X, points[ 0 ].Y );
		int length = points.Length;
		for ( int i = 1; i < length; i++ )
		{
			_path.LineTo( points[ i ].X, points[ i ].Y );
		}

		_path.ClosePath();

		if ( endPath )
		{
			if ( _alternateFill )
				_path.Mode = FillMode.Alternate;
			else
				_path.Mode = FillMode.Winding;

			System.Drawing.Drawing2D.GraphicsPath nativePath = _path.ToNative();

			switch ( _paintMode )
			{
				case PaintMode.Fill:
					if ( null != _indirectBrush )
						BoundIndirectBrush( _path.GetBounds() );
					if ( null != _nativeBrush )
						_nativeGraphics.FillPath( _nativeBrush, nativePath );
					break;
				case PaintMode.Stroke:
					if ( null != _nativePen )
						_nativeGraphics.DrawPath( _nativePen, nativePath );
					break;
				case PaintMode.FillStroke:
					if ( null != _indirectBrush )
						BoundIndirectBrush( _path.GetBounds() );
					if ( null != _nativeBrush )
						_nativeGraphics.FillPath( _nativeBrush, nativePath );
					if ( null != _nativePen )
						_nativeGraphics.DrawPath( _nativePen, nativePath );
					break;
				case PaintMode.Clip:
					_nativeGraphics.SetClip( nativePath, System.Drawing.Drawing2D.CombineMode.Intersect );
					break;
			}

			_path = null;
		}
	}
	#endregion DrawPolygon

	#region DrawRectangle

    /// <summary>
    /// Draws the rectangle.
    /// </summary>
    /// <param name="x">The X.</param>
    /// <param name="y">The Y.</param>
    /// <param name="width">The Width.</param>
    /// <param name="height">The Height.</param>
    public void DrawRectangle( float x, float y, float width, float height )
	{
		DrawRectangle( x, y, width, height, PaintMode.Stroke );
	}
	
    /// <summary>
    /// Draws the rectangle.
    /// </summary>
    /// <param name="x">The X.</param>
    /// <param name="y">The Y.</param>
    /// <param name="width">The Width.</param>
    /// <param name="height">The Height.</param>
    /// <param name="mode">The Mode.</param>
    public void DrawRectangle( float x, float y, float width, float height, PaintMode mode )
	{
        if (width <= 0 || height <= 0)
            return;

		bool endPath = false;
		if ( _path == null )
		{
			_path = new Path();
			_paintMode = mode;
			endPath = true;
		}

		float x1 = x;
		float y1 = y;
		float x2 = x1 + width;
		float y2 = y1 + height;

		_path.MoveTo( x1, y1 );
		_path.LineTo( x2, y1 );
		_path.LineTo( x2, y2 );
		_path.LineTo( x1, y2 );
		_path.ClosePath();

		if ( endPath )
        {
			if ( _alternateFill )
				_path.Mode = FillMode.Alternate;
			else
				_path.Mode = FillMode.Winding;

			System.Drawing.Drawing2D.GraphicsPath nativePath = _path.ToNative();
			
			switch ( _paintMode )
			{
				case PaintMode.Fill:
					if ( null != _indirectBrush )
						BoundIndirectBrush( _path.GetBounds() );
					if ( null != _nativeBrush )
						_nativeGraphics.FillPath( _nativeBrush, nativePath );
					break;
				case PaintMode.Stroke:
					if ( null != _nativePen )
						_nativeGraphics.DrawPath( _nativePen, nativePath );
					break;
				case PaintMode.FillStroke:
					if ( null != _indirectBrush )
						BoundIndirectBrush( _path.GetBounds() );
					if ( null != _nativeBrush )
						_nativeGraphics.FillPath( _nativeBrush, nativePath );
					if ( null != _nativePen )
						_nativeGraphics.DrawPath( _nativePen, nativePath );
					break;
				case PaintMode.Clip:
					_nativeGraphics.SetClip( nativePath, System.Drawing.Drawing2D.CombineMode.Intersect );
					break;
			}

			_path = null;
		}
	}
	#endregion DrawRectangle

	#region DrawRoundedRect

    /// <summary>
    /// Draws the rounded rect.
    /// </summary>
    /// <param name="x">The X.</param>
    /// <param name="y">The Y.</param>
    /// <param name="width">The Width.</param>
    /// <param name="height">The Height.</param>
    /// <param name="ew">The ew.</param>
    /// <param name="eh">The eh.</param>
    public void DrawRoundedRect( float x, float y, float width, float height, float ew, float eh )
	{
		DrawRoundedRect( x, y, width, height, ew, eh, PaintMode.Stroke );
	}

    /// <summary>
    /// Draws the rounded rect.
    /// </summary>
    /// <param name="x">The X.</param>
    /// <param name="y">The Y.</param>
    /// <param name="width">The Width.</param>
    /// <param name="height">The Height.</param>
    /// <param name="ew">The ew.</param>
    /// <param name="eh">The eh.</param>
    /// <param name="mode">The Mode.</param>
    public void DrawRoundedRect( float x, float y, float width, float height, float ew, float eh, PaintMode mode )
	{
        // Zero corner sizes are allowed and give a plain rectangle with degenerate curves.
        // Negative ones draw nothing.
        if (width <= 0 || height <= 0 || ew < 0 || eh < 0)
            return;

		bool endPath = false;
		if ( _path == null )
		{
			_path = new Path();
			_paintMode = mode;
			endPath = true;
		}

		// ew and eh are the full width and height of the corner ellipse, so each corner radius is
		// half of them. For example, ew 10 gives 5 pt rounded corners.
		float hw = ew / 2f;
		float hh = eh / 2f;

		float nx0 = x + hw;
		float ny0 = y;
		float nx1 = x + width - hw;
		float ny1 = y;
		float nx2 = x + width;
		float ny2 = y + hh;
		float nx3 = x + width;
		float ny3 = y + height - hh;
		float nx4 = x + width - hw;
		float ny4 = y + height;
		float nx5 = x + hw;
		float ny5 = y + height;
		float nx6 = x;
		float ny6 = y + height - hh;
		float nx7 = x;
		float ny7 = y + hh;

        float rangle1 = 0;
        float rangle2 = (float)(Math.PI / 2);

		float sina1 = (float)Math.Sin ( rangle1 );
		float cosa1 = (float)Math.Cos ( rangle1 );
		float sina2 = (float)Math.Sin ( rangle2 );
		float cosa2 = (float)Math.Cos ( rangle2 );

		float kappa =
            (4 * (float)(1 - Math.Cos((rangle2 - rangle1) / 2)))
                / (float)Math.Sin((rangle2 - rangle1) / 2) / 3;

        // The corner control points come from the same quarter-ellipse kappa as the arcs. The y
        // terms are negated because page y grows downward, and then they are offset to each
        // corner's centre.
        float cp1x0 = hw * (cosa2 + kappa * sina2);
        float cp1y0 = -hh * (sina2 - kappa * cosa2);
        float cp2x0 = hw * (cosa1 - kappa * sina1);
        float cp2y0 = -hh * (sina1 + kappa * cosa1);

        cp1x0 += nx1;
        cp1y0 += ny2;
        cp2x0 += nx1;
        cp2y0 += ny2;

		rangle1 = (float)( 3 * Math.PI / 2 );
		rangle2 = (float)( 2 * Math.PI );

		sina1 = (float)Math.Sin ( rangle1 );
		cosa1 = (float)Math.Cos ( rangle1 );
		sina2 = (float)Math.Sin ( rangle2 );
		cosa2 = (float)Math.Cos ( rangle2 );

		kappa =
            (4 * (float)(1 - Math.Cos((rangle2 - rangle1) / 2)))
                / (float)Math.Sin((rangle2 - rangle1) / 2) / 3;

        float cp1x1 = hw * (cosa2 + kappa * sina2);
        float cp1y1 = -hh * (sina2 - kappa * cosa2);
  		float cp2x1 = hw * (cosa1 - kappa * sina1);
        float cp2y1 = -hh * (sina1 + kappa * cosa1);

        cp1x1 += nx4;
        cp1y1 += ny3;
        cp2x1 += nx4;
        cp2y1 += ny3;

		rangle1 = (float)( Math.PI );
		rangle2 = (float)( 3 * Math.PI / 2 );

		sina1 = (float)Math.Sin ( rangle1 );
		cosa1 = (float)Math.Cos ( rangle1 );
		sina2 = (float)Math.Sin ( rangle2 );
		cosa2 = (float)Math.Cos ( rangle2 );

		kappa =
            (4 * (float)(1 - Math.Cos((rangle2 - rangle1) / 2))) 
                / (float)Math.Sin((rangle2 - rangle1) / 2) / 3;

        float cp1x2 = hw * (cosa2 + kappa * sina2);
		float cp1y2 = -hh * (sina2 - kappa * cosa2);
		float cp2x2 = hw * (cosa1 - kappa * sina1);
		float cp2y2 = -hh * (sina1 + kappa * cosa1);

        cp1x2 += nx5;
        cp1y2 += ny6;
        cp2x2 += nx5;
        cp2y2 += ny6;

		rangle1 = (float)( Math.PI / 2 );
		rangle2 = (float)( Math.PI );

		sina1 = (float)Math.Sin ( rangle1 );
		cosa1 = (float)Math.Cos ( rangle1 );
		sina2 = (float)Math.Sin ( rangle2 );
		cosa2 = (float)Math.Cos ( rangle2 );

		kappa =
            (4 * (float)(1 - Math.Cos((rangle2 - rangle1) / 2)))
                / (float)Math.Sin((rangle2 - rangle1) / 2) / 3;

        float cp1x3 = hw * (cosa2 + kappa * sina2);
		float cp1y3 = -hh * (sina2 - kappa * cosa2);
		float cp2x3 = hw * (cosa1 - kappa * sina1);
		float cp2y3 = -hh * (sina1 + kappa * cosa1);

        cp1x3 += nx0;
        cp1y3 += ny7;
        cp2x3 += nx0;
        cp2y3 += ny7;

		// The outline runs clockwise from the end of the top-left corner: top edge, top-right
		// corner, right edge, and so on around back to the start.
		_path.MoveTo( nx0, ny0 );
		_path.LineTo( nx1, ny1 );
		_path.CurveTo( cp1x0, cp1y0, cp2x0, cp2y0, nx2, ny2 );
		_path.LineTo( nx3, ny3 );
		_path.CurveTo( cp1x1, cp1y1, cp2x1, cp2y1, nx4, ny4 );
		_path.LineTo( nx5, ny5 );
		_path.CurveTo( cp1x2, cp1y2, cp2x2, cp2y2, nx6, ny6 );
		_path.LineTo( nx7, ny7 );
		_path.CurveTo( cp1x3, cp1y3, cp2x3, cp2y3, nx0, ny0 );
		_path.ClosePath();

		if ( endPath )
		{
			if ( _alternateFill )
				_path.Mode = FillMode.Alternate;
			else
				_path.Mode = FillMode.Winding;

			System.Drawing.Drawing2D.GraphicsPath nativePath = _path.ToNative();

			switch ( _paintMode )
			{
				case PaintMode.Fill:
					if ( null != _indirectBrush )
						BoundIndirectBrush( _path.GetBounds() );
					if ( null != _nativeBrush )
						_nativeGraphics.FillPath( _nativeBrush, nativePath );
					break;
				case PaintMode.Stroke:
					if ( null != _nativePen )
						_nativeGraphics.DrawPath( _nativePen, nativePath );
					break;
				case PaintMode.FillStroke:
					if ( null != _indirectBrush )
						BoundIndirectBrush( _path.GetBounds() );
					if ( null != _nativeBrush )
						_nativeGraphics.FillPath( _nativeBrush, nativePath );
					if ( null != _nativePen )
						_nativeGraphics.DrawPath( _nativePen, nativePath );
					break;
				case PaintMode.Clip:
					_nativeGraphics.SetClip( nativePath, System.Drawing.Drawing2D.CombineMode.Intersect );
					break;
			}

			_path = null;
		}
	}
	#endregion DrawRoundedRect

	#region DrawSpacing

    /// <summary>
    /// Draws the spacing.
    /// </summary>
    /// <param name="width">The Width.</param>
    public void DrawSpacing( float width )
	{
		// The position moves without ending decorations, so an underline or strikeout continues
		// under the gap.
		_posX += width;
	}
	#endregion DrawSpacing

	#region DrawString

    /// <summary>
    /// Draws the string.
    /// </summary>
    /// <param name="text">The Text.</param>
    public void DrawString( string text )
	{
		DrawString( _posX, _posY, text );
	}

    /// <summary>
    /// Draws the string.
    /// </summary>
    /// <param name="x">The X.</param>
    /// <param name="y">The Y.</param>
    /// <param name="text">The Text.</param>
    public void DrawString( float x, float y, string text )
	{
		if ( null == text )
			throw new ArgumentNullException( "text" );

		// The position is applied first so a jump ends and restarts any decoration run. This
		// happens even when no font is set and nothing is drawn.
		SetTextPosition( x, y );

		if ( null == _nativeFont )
			return;

		float width = GetStringWidth( text );

		// The pen advances by the full width, trailing spacing included, so the next DrawString
		// continues where this one ended.
		_posX = x + width;
		_posY = y;

		// Hyperlink areas are only recorded while a link is started and not paused.
		if ( _hyperlinkStarted && !_hyperlinkPaused )
		{
			// A negative char spacing has shrunk the width by one spacing too many at the end.
			// Subtracting it widens the hyperlink area back. For example, a width of 20 with
			// spacing -1 gives 21.
			if ( _charSpacing < 0f )
				width -= _charSpacing;

			AddHyperlinkArea( x, y, width, _fontHeight );
		}

		if ( null != _indirectBrush )
		{
			// Italic glyphs lean past their advance, so the brush bounds are widened by 15% of the
			// line height. At a 14 pt height that is 2.1 pt.
			if ( _nativeFont.Italic )
				BoundIndirectBrush( new Rectangle( x, y, width + ( _fontHeight * 0.15f ), _fontHeight ) );
			else
				BoundIndirectBrush( new Rectangle( x, y, width, _fontHeight ) );
		}

		// An indirect brush that was never bounded, or a null brush, leaves no native brush, and
		// the text is skipped while the position still advances.
		if ( null == _nativeBrush )
			return;

		// With zero spacing, the whole string goes to GDI+ in one call. Otherwise each glyph is
		// placed at its own advance, because GDI+ has no spacing setting of its own.
		if ( 0 == _charSpacing )
		{
			char[] chars = text.ToCharArray();
			int stop = chars.Length;

			for ( int i = 0; i < stop; i++ )
			{
				// Control characters are replaced by spaces so the drawn text lines up with the
				// width computed above.
				if ( chars[ i ] < ' ' )
					chars[ i ] = ' ';
			}

			_nativeGraphics.DrawString( new string( chars ), _nativeFont, _nativeBrush, x, y, _sf );
		}
		else
		{
			int stop = text.Length;

			for ( int i = 0; i < stop; i++ )
			{
				char ch = text[ i ];

				if ( ch < ' ' )
					ch = ' ';

				_nativeGraphics.DrawString( Char.ToString( ch ), _nativeFont, _nativeBrush, x, y, _sf );

				x += GetCharWidth( ch );
			}
		}
	}
	#endregion DrawString

	#region EndHyperlink

    /// <summary>
    /// Ends the hyperlink.
    /// </summary>
    public void EndHyperlink()
	{
		_hyperlinkStarted = false;
	}
	#endregion EndHyperlink

	#region EndShape

    /// <summary>
    /// Ends the shape.
    /// </summary>
    public void EndShape()
	{
		if ( _path != null )
		{
			if ( _alternateFill )
				_path.Mode = FillMode.Alternate;
			else
				_path.Mode = FillMode.Winding;

			System.Drawing.Drawing2D.GraphicsPath nativePath = _path.ToNative();

			switch ( _paintMode )
			{
				case PaintMode.Fill:
					if ( null != _indirectBrush )
						BoundIndirectBrush( _path.GetBounds() );
					if ( null != _nativeBrush )
						_nativeGraphics.FillPath( _nativeBrush, nativePath );
					break;
				case PaintMode.Stroke:
					if ( null != _nativePen )
						_nativeGraphics.DrawPath( _nativePen, nativePath );
					break;
				case PaintMode.FillStroke:
					if ( null != _indirectBrush )
						BoundIndirectBrush( _path.GetBounds() );
					if ( null != _nativeBrush )
						_nativeGraphics.FillPath( _nativeBrush, nativePath );
					if ( null != _nativePen )
						_nativeGraphics.DrawPath( _nativePen, nativePath );
					break;
				case PaintMode.Clip:
					// With clip-to-bounds, the clip is the shape's bounding box rather than its
					// outline.
					if ( _clipToBounds )
						_nativeGraphics.IntersectClip( _path.GetBounds().ToNative() );
					else
						_nativeGraphics.SetClip( nativePath, System.Drawing.Drawing2D.CombineMode.Intersect );

					break;
			}

			// The path is dropped after painting, so the next Draw call opens a new shape.
			_path = null;
		}
	}
	#endregion EndShape

	#region FillArc

    /// <summary>
    /// Fills the arc.
    /// </summary>
    /// <param name="x">The X.</param>
    /// <param name="y">The Y.</param>
    /// <param name="width">The Width.</param>
    /// <param name="height">The Height.</param>
    /// <param name="startAngle">The start angle.</param>
    /// <param name="endAngle">The end angle.</param>
    public void FillArc( float x, float y, float width, float height, float startAngle, float endAngle )
	{
		DrawArc( x, y, width, height, startAngle, endAngle, PaintMode.Fill );
	}
	#endregion FillArc

	#region FillBeziers

    /// <summary>
    /// Fills the beziers.
    /// </summary>
    /// <param name="points">The points.</param>
    public void FillBeziers( Point[] points )
	{
		DrawBeziers( points, PaintMode.Fill );
	}
	#endregion FillBeziers

	#region FillChord

    /// <summary>
    /// Fills the chord.
    /// </summary>
    /// <param name="x">The X.</param>
    /// <param name="y">The Y.</param>
    /// <param name="width">The Width.</param>
    /// <param name="height">The Height.</param>
    /// <param name="startAngle">The start angle.</param>
    /// <param name="endAngle">The end angle.</param>
    public void FillChord( float x, float y, float width, float height, float startAngle, float endAngle )
	{
		DrawChord( x, y, width, height, startAngle, endAngle, PaintMode.Fill );
	}
	#endregion FillChord

	#region FillClosedCurve

    /// <summary>
    /// Fills the closed curve.
    /// </summary>
    /// <param name="points">The points.</param>
    /// <param name="tension">The tension.</param>
    public void FillClosedCurve( Point[] points, float tension )
	{
		DrawClosedCurve( points, tension, PaintMode.Fill );
	}
	#endregion FillClosedCurve

	#region FillEllipse

    /// <summary>
    /// Fills the ellipse.
    /// </summary>
    /// <param name="x">The X.</param>
    /// <param name="y">The Y.</param>
    /// <param name="width">The Width.</param>
    /// <param name="height">The Height.</param>
    public void FillEllipse( float x, float y, float width, float height )
	{
		DrawEllipse( x, y, width, height, PaintMode.Fill );
	}
	#endregion FillEllipse

	#region FillPie

    /// <summary>
    /// Fills the pie.
    /// </summary>
    /// <param name="x">The X.</param>
    /// <param name="y">The Y.</param>
    /// <param name="width">The Width.</param>
    /// <param name="height">The Height.</param>
    /// <param name="startAngle">The start angle.</param>
    /// <param name="endAngle">The end angle.</param>
    public void FillPie( float x, float y, float width, float height, float startAngle, float endAngle )
	{
		DrawPie( x, y, width, height, startAngle, endAngle, PaintMode.Fill );
	}
	#endregion FillPie

	#region FillPolygon

    /// <summary>
    /// Fills the polygon.
    /// </summary>
    /// <param name="points">The points.</param>
    public void FillPolygon( Point[] points )
	{
		DrawPolygon( points, PaintMode.Fill );
	}
	#endregion FillPolygon

	#region FillRectangle

    /// <summary>
    /// Fills the rectangle.
    /// </summary>
    /// <param name="x">The X.</param>
    /// <param name="y">The Y.</param>
    /// <param name="width">The Width.</param>
    /// <param name="height">The Height.</param>
    public void FillRectangle( float x, float y, float width, float height )
	{
		DrawRectangle( x, y, width, height, PaintMode.Fill );
	}
	#endregion FillRectangle

	#region FillRoundedRect

    /// <summary>
    /// Fills the rounded rect.
    /// </summary>
    /// <param name="x">The X.</param>
    /// <param name="y">The Y.</param>
    /// <param name="width">The Width.</param>
    /// <param name="height">The Height.</param>
    /// <param name="ew">The ew.</param>
    /// <param name="eh">The eh.</param>
    public void FillRoundedRect( float x, float y, float width, float height, float ew, float eh )
	{
		DrawRoundedRect( x, y, width, height, ew, eh, PaintMode.Fill );
	}
	#endregion FillRoundedRect

	#region Flush

    /// <summary>
    /// Flushes this instance.
    /// </summary>
    public void Flush()
	{
		if ( _underlineStarted )
			EndUnderline();
		if ( _strikeoutStarted )
			EndStrikeout();

		// Resetting through the setters ends decoration runs and drops the native objects.
		// Clearing the width cache then frees all per-font tables.
		Pen =   null;
		Brush = null;
		Font =  null;

		_fcw.Clear();

		_nativeGraphics.Flush();
	}
	#endregion Flush

	#region LineTo

    /// <summary>
    /// Lines to.
    /// </summary>
    /// <param name="x">The X.</param>
    /// <param name="y">The Y.</param>
    public void LineTo( float x, float y )
	{
		if ( _path != null )
			_path.LineTo( x, y );
	}
	#endregion LineTo

	#region MoveTo

    /// <summary>
    /// Moves to.
    /// </summary>
    /// <param name="x">The X.</param>
    /// <param name="y">The Y.</param>
    public void MoveTo( float x, float y )
	{
		if ( _path != null )
			_path.MoveTo( x, y );
	}
	#endregion MoveTo

	#region PauseHyperlink

    /// <summary>
    /// Pauses the hyperlink.
    /// </summary>
    public void PauseHyperlink()
	{
		_hyperlinkPaused = true;
	}
	#endregion PauseHyperlink

	#region RestoreClip

    /// <summary>
    /// Restores the clip.
    /// </summary>
    public void RestoreClip()
	{
		// Both stacks are pushed together by SaveClip and SaveState, so one pop from each keeps
		// them paired. The count checks make an extra restore a no-op.
		if ( _states.Count > 0 )
			PopState();
		if ( _nativeStates.Count > 0 )
			_nativeGraphics.Restore( _nativeStates.Pop() );
	}
	#endregion RestoreClip

	#region RestoreState

    /// <summary>
    /// Restores the state.
    /// </summary>
    public void RestoreState()
	{
		if ( _states.Count > 0 )
			PopState();
		if ( _nativeStates.Count > 0 )
			_nativeGraphics.Restore( _nativeStates.Pop() );
	}
	#endregion RestoreState

	#region ResumeHyperlink

    /// <summary>
    /// Resumes the hyperlink.
    /// </summary>
    public void ResumeHyperlink()
	{
		_hyperlinkPaused = false;
	}
	#endregion ResumeHyperlink

	#region Rotate

    /// <summary>
    /// Rotates the specified center X.
    /// </summary>
    /// <param name="centerX">The Center X.</param>
    /// <param name="centerY">The Center Y.</param>
    /// <param name="angle">The angle.</param>
    public void Rotate( float centerX, float centerY, float angle )
	{
		Matrix m = new Matrix();
		m.RotateAt( angle, new Point( centerX, centerY ), MatrixOrder.Append );
		Transform( m );
	}
	#endregion Rotate

	#region SaveClip

    /// <summary>
    /// Saves the clip.
    /// </summary>
    /// <param name="x">The X.</param>
    /// <param name="y">The Y.</param>
    /// <param name="width">The Width.</param>
    /// <param name="height">The Height.</param>
    public void SaveClip( float x, float y, float width, float height )
	{
		PushState();
		// The native save captures clip and transform. It is pushed alongside the managed state so
		// RestoreClip and RestoreState undo the clip too.
		_nativeStates.Push( _nativeGraphics.Save() );
		// The new clip is intersected with the current one, so nested clips only ever shrink the
		// drawable area.
		_nativeGraphics.SetClip( new System.Drawing.RectangleF( x, y, width, height ), System.Drawing.Drawing2D.CombineMode.Intersect );
	}
	#endregion SaveClip

	#region SaveState

    /// <summary>
    /// Saves the state.
    /// </summary>
    public void SaveState()
	{
		PushState();
		_nativeStates.Push( _nativeGraphics.Save() );
	}
	#endregion SaveState

	#region Scale

    /// <summary>
    /// Scales the specified scale X.
    /// </summary>
    /// <param name="scaleX">The scale X.</param>
    /// <param name="scaleY">The scale Y.</param>
    public void Scale( float scaleX, float scaleY )
	{
		Matrix m = new Matrix();
		m.Scale( scaleX, scaleY, MatrixOrder.Append );
		Transform( m );
	}
	#endregion Scale
	
	#region Shear

    /// <summary>
    /// Shears the specified shear X.
    /// </summary>
    /// <param name="shearX">The shear X.</param>
    /// <param name="shearY">The shear Y.</param>
    public void Shear( float shearX, float shearY )
	{
		Matrix m = new Matrix();
		m.Shear( shearX, shearY, MatrixOrder.Append );
		Transform( m );
	}
	#endregion Shear
	
	#region Skew

    /// <summary>
    /// Skews the specified skew X.
    /// </summary>
    /// <param name="skewX">The skew X.</param>
    /// <param name="skewY">The skew Y.</param>
    public void Skew( float skewX, float skewY )
	{
		Matrix m = new Matrix();
		m.Skew( skewX, skewY, MatrixOrder.Append );
		Transform( m );
	}
	#endregion Skew
	
	#region StartHyperlink

    /// <summary>
    /// Starts the hyperlink.
    /// </summary>
    /// <param name="reference">The Reference.</param>
    public void StartHyperlink( string reference )
	{
		// A null reference leaves the hyperlink state unchanged.
		if ( null != reference )
			_hyperlinkStarted = true;
	}

    /// <summary>
    /// Starts the hyperlink.
    /// </summary>
    /// <param name="pageIndex">The Page Index</param>
    /// <param name="x">The X.</param>
    /// <param name="y">The Y.</param>
    public void StartHyperlink( int pageIndex, float x, float y )
	{
		_hyperlinkStarted = true;
	}
	#endregion StartHyperlink
	
	#region StartShape

    /// <summary>
    /// Starts the shape.
    /// </summary>
    /// <param name="mode">The Mode.</param>
    public void StartShape( PaintMode mode )
	{
		StartShape( mode, false );
	}

    /// <summary>
    /// Starts the shape.
    /// </summary>
    /// <param name="mode">The Mode.</param>
    /// <param name="clipToBounds">if set to <c>true</c> [clip to bounds].</param>
    public void StartShape( PaintMode mode, bool clipToBounds )
	{
		// A second StartShape while a shape is open is ignored. The first mode and clip-to-bounds
		// setting stay in effect.
		if ( null == _path )
		{
			_path = new Path();
			_paintMode = mode;
			_clipToBounds = clipToBounds;
        }
    }
    #endregion
    #endregion Methods

    #region GetStringWidth

    /// <summary>
    /// The string width is the sum of the per-character widths, char spacing included. A null text
    /// throws on the Length access.
    /// </summary>
    public float GetStringWidth( string text )
	{
		float width = 0;
		
		int stop = text.Length;

		for ( int i = 0; i < stop; i++ )
		{
			char ch = text[ i ];

			// Control characters are measured as spaces, the same substitution DrawString makes
			// when drawing, so the advance matches what is painted.
			if ( ch < ' ' )
				ch = ' ';

			width += GetCharWidth( ch );
		}

		return width;
	}
	#endregion GetStringWidth

	#region Transform

    /// <summary>
    /// Transforms the specified matrix.
    /// </summary>
    /// <param name="matrix">The Matrix</param>
    public void Transform( Matrix matrix )
	{
		if ( null == matrix )
			throw new ArgumentNullException( "matrix" );

		SDMatrix m = _nativeGraphics.Transform;
		// Prepending means the new matrix acts on coordinates before the existing transform. So a
		// later Translate moves in the already-rotated or already-scaled space.
		m.Multiply( matrix.ToNative(), System.Drawing.Drawing2D.MatrixOrder.Prepend );
		_nativeGraphics.Transform = m;
	}
	#endregion Transform

	#region Translate

    /// <summary>
    /// Translates the specified offset X.
    /// </summary>
    /// <param name="offsetX">The offset X.</param>
    /// <param name="offsetY">The offset Y.</param>
    public void Translate( float offsetX, float offsetY )
	{
		Matrix m = new Matrix();
		m.Translate( offsetX, offsetY, MatrixOrder.Append );
		Transform( m );
	}
	#endregion Translate

    #region Types
    #region State
	/// <summary>
	/// This is a snapshot of the managed drawing settings pushed by SaveState and SaveClip. The
	/// clip and native state are kept separately on a parallel stack.
	/// </summary>
	private class State
	{
		#region Members
		private Font _font;
		private Brush _brush;
		private Pen _pen;
		private Matrix _matrix;
		private float _charSpacing;
		private bool _alternateFill;
		#endregion Members
		
		#region Properties
		#region AlternateFill
		public bool AlternateFill
		{
			get
			{
				return _alternateFill;
			}
			set
			{
				_alternateFill = value;
			}
		}
		#endregion AlternateFill

		#region Brush
		public Brush Brush
		{
			get
			{
				return _brush;
			}
			set
			{
				_brush = value;
			}
		}
		#endregion Brush
		
		#region CharSpacing
		public float CharSpacing
		{
			get
			{
				return _charSpacing;
			}
			set
			{
				_charSpacing = value;
			}
		}
		#endregion CharSpacing

		#region Font
		public Font Font
		{
			get
			{
				return _font;
			}
			set
			{
				_font = value;
			}
		}
		#endregion Font

		#region Matrix
		public Matrix Matrix
		{
			get
			{
				return _matrix;
			}
			set
			{
				_matrix = value;
			}
		}
		#endregion Matrix
	
		#region Pen
		public Pen Pen
		{
			get
			{
				return _pen;
			}
			set
			{
				_pen = value;
			}
		}
		#endregion Pen
	
		#endregion Properties
	}
	#endregion State
    #endregion Types
}
}
