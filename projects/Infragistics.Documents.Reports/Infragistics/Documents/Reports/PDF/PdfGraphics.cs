/*
 * Renders drawing calls onto one PDF page by writing through four operators (text, path, image and
 * state) that share the page stream. A semaphore built on that stream decides which operator is
 * currently writing. Pen, brush, font, opacity and char spacing are kept as requested values. They
 * are written to the stream only when a paint needs them and they differ from what was last
 * written, or when a force flag has been set after a save, restore or clip. DrawString buffers
 * text into runs, and FlushText writes them out; nearly every state change or drawing call runs
 * FlushText first, so output keeps its order. Underline and strikeout are kept as start points and
 * drawn as lines when their segment ends, and between StartShape and EndShape the shape calls only
 * extend one path, which is painted once at EndShape.
 */
using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.PDF;
using Infragistics.Documents.Reports.PDF.Atoms;
using Infragistics.Documents.Reports.PDF.Operators;
using Infragistics.Documents.Reports.Utils;
using System;
using System.Collections.Generic;
namespace Infragistics.Documents.Reports.PDF
{
	/// <summary>
	/// Callers work in a top-down system: the constructor applies a y flip, so y grows downward
	/// from the top of the page, and all state here belongs to this one page.
	/// </summary>
	internal class PdfGraphics:
		IPdfGraphics
	{
		#region GraphicsState

		/// <summary>
		/// Snapshot pushed by SaveState and SaveClip and read back by PopState. Opacities default
		/// to 1, so a fresh snapshot means fully opaque.
		/// </summary>
		private class State
		{
			public State()
			{
				_fillOpacity = 1.0F;
				_strokeOpacity = 1.0F;
			}

			public Brush Brush
			{
				get { return _brush; }
				set { _brush = value; }
			}
			public Graphics.Font Font
			{
				get { return _font; }
				set { _font = value; }
			}
			public Pen Pen
			{
				get { return _pen; }
				set { _pen = value; }
			}
			public Matrix Matrix
			{
				get { return _matrix; }
				set { _matrix = value; }
			}
			public float CharSpacing
			{
				get { return _charSpacing; }
				set { _charSpacing = value; }
			}
			public float FillOpacity
			{
				get { return _fillOpacity; }
				set { _fillOpacity = value; }
			}
			public float StrokeOpacity
			{
				get { return _strokeOpacity; }
				set { _strokeOpacity = value; }
			}
			public bool AlternateFill
			{
				get { return _alternateFill; }
				set { _alternateFill = value; }
			}

			private Graphics.Font _font;
			private Brush _brush;
			private Pen _pen;
			private Matrix _matrix;
			private float _charSpacing;
			private float _fillOpacity;
			private float _strokeOpacity;
			private bool _alternateFill;
		}

		#endregion

		#region TextState

		/// <summary>
		/// Pending text run: the buffered characters, the top-left start point of the run and its
		/// width, all written out together by FlushText.
		/// </summary>
		private class TextState
		{
			public TextState()
			{
				_cb = new CharBuffer(250);
			}

			public float X
			{
				get { return _x; }
				set { _x = value; }
			}
			public float Y
			{
				get { return _y; }
				set { _y = value; }
			}
			public float Width
			{
				get { return _width; }
				set { _width = value; }
			}
			/// <summary>
			/// Set while FlushText is emitting. Nested FlushText calls, triggered through
			/// underline, hyperlink or brush handling, see it and return at once instead of writing
			/// the run twice.
			/// </summary>
			public bool Flushing
			{
				get { return _flushing; }
				set { _flushing = value; }
			}
			public CharBuffer Buffer
			{
				get { return _cb; }
			}

			/// <summary>
			/// Clears the run after it has been written or dropped, so the next DrawString starts a
			/// new run at its own position.
			/// </summary>
			public void Reset()
			{
				_x = 0.0F;
				_y = 0.0F;
				_width = 0.0F;
				_flushing = false;
				_cb.Clear();
			}

			private float _x;
			private float _y;
			private float _width;
			private bool _flushing;
			private CharBuffer _cb;
		}
		#endregion

		/// <summary>
		/// Selects which operator UpdateFill writes the fill color or pattern to.
		/// </summary>
		private enum Target
		{
			Text,
			Path
		}

		#region Members

		private PdfPage _page;
		/// <summary>
		/// Current transformation tracked here; Transform multiplies into this object in place,
		/// which is why PushState stores a clone rather than the reference.
		/// </summary>
		private Matrix _matrix;
		/// <summary>
		/// One snapshot per state-operator Save; RestoreState and RestoreClip pop one snapshot for
		/// each Restore they write.
		/// </summary>
		private Stack<State> _states;

		/// <summary>
		/// Decides which operator currently writes to the page stream. Drawing code selects an
		/// operator before emitting and selects null afterwards.
		/// </summary>
		private Semaphore _semaphore;
		private TextOperator _textOperator;
		private PathOperator _pathOperator;
		private ImageOperator _imageOperator;
		private StateOperator _stateOperator;
		private TextState _textState;

		private Graphics.Font _font;
		private Brush _brush;
		/// <summary>
		/// Set when the brush is an IndirectBrush. Its concrete color or pattern is then resolved
		/// per shape or text run in BoundIndirectBrush.
		/// </summary>
		private IndirectBrush _indirectBrush;
		private Pen _pen;

		private Font _pdfFont;
		/// <summary>
		/// Action attached to link annotations made by AddHyperlinkArea. StartHyperlink sets it and
		/// EndHyperlink clears it.
		/// </summary>
		private Action _pdfAction;

		/// <summary>
		/// Font metrics already multiplied by the point size; for example, size 12 with a unit
		/// ascent of 0.9 gives 10.8.
		/// </summary>
		private float _fontSize;
		private float _fontAscent;
		private float _fontDescent;
		private float _fontHeight;

		/// <summary>
		/// Requested fill derived from the brush. It is either a solid color with its alpha as
		/// opacity or a page pattern for any other brush type, and at most one of color and pattern
		/// is non-null.
		/// </summary>
		private Color _brushColor;
		private Pattern _brushPattern;
		private float _brushOpacity;

		/// <summary>
		/// Fill values last written to the stream. UpdateFill compares them by reference with the
		/// requested brush values to skip redundant output, and the apply flags force the next
		/// write regardless.
		/// </summary>
		private Color _fillColor;
		private Pattern _fillPattern;
		private float _fillOpacity;
		private bool _applyFillColor;
		private bool _applyFillPattern;

		/// <summary>
		/// Requested stroke values taken from the pen; cap and join hold PDF numeric codes.
		/// </summary>
		private Color _penColor;
		private float _penOpacity;
		private float _penWidth;
		private int _penCap;
		private float _penMiterLimit;
		private int _penJoin;
		private float[] _penPattern;

		/// <summary>
		/// Stroke values last written. UpdateStroke emits a setting only when it differs from the
		/// pen value or its apply flag is set.
		/// </summary>
		private Color _strokeColor;
		private float _strokeOpacity;
		private float _strokeWidth;
		private int _strokeCap;
		private float _strokeMiterLimit;
		private int _strokeJoin;
		private float[] _strokePattern;
		private bool _applyStrokeColor;
		private bool _applyStrokeWidth;
		private bool _applyStrokeCap;
		private bool _applyStrokeMiterLimit;
		private bool _applyStrokeJoin;
		private bool _applyStrokePattern;

		/// <summary>
		/// Hyperlink and decoration state. The X/Y pairs record where the current underline or
		/// strikeout segment began, in drawing coordinates.
		/// </summary>
		private bool _hyperlinkStarted;
		private bool _hyperlinkPaused;
		private bool _underlineStarted;
		private bool _strikeoutStarted;
		private float _underlineX;
		private float _underlineY;
		private float _strikeoutX;
		private float _strikeoutY;

		/// <summary>
		/// Current text position: the end of the last string drawn, moved further by DrawSpacing.
		/// </summary>
		private float _posX;
		private float _posY;
		private float _charSpacing;
		/// <summary>
		/// Set when char spacing changes; FlushText writes the spacing before the next run and then
		/// clears the flag.
		/// </summary>
		private bool _applyCharSpacing;
		private bool _alternateFill;

		/// <summary>
		/// Set between StartShape and EndShape. While it is set, shape methods only append to the
		/// path, and EndShape paints it with the stored mode.
		/// </summary>
		private bool _shapeStarted;
		private PaintMode _shapePaintMode;
		private bool _clipToBounds;

		#endregion

		#region Constructor

		/// <summary>
		/// Requires a page and creates every operator on the page's stream. The fill and stroke
		/// apply flags start true so the first paint writes all of them.
		/// </summary>
		public PdfGraphics(
			PdfPage page)
		{
			if (page == null)
				throw new ArgumentNullException("page");

			_page = page;
			_matrix = new Matrix();

			_states = new Stack<State>();
			_semaphore = new Semaphore(_page.Stream);
			_textOperator = new TextOperator();
			_pathOperator = new PathOperator();
			_imageOperator = new ImageOperator();
			_stateOperator = new StateOperator();

			// Forces the first text output to write its font and matrix even before anything has
			// changed.
			_textOperator.ForceApplyFont();
			_textOperator.ForceApplyMatrix();
			_textState = new TextState();

			_brushOpacity = 1.0F;
			_fillOpacity = 1.0F;
			_applyFillColor = true;
			_applyFillPattern = true;

			_penOpacity = 1.0F;
			_penMiterLimit = 10.0F;
			_penPattern = DashStylePattern.Solid;
			_strokeOpacity = 1.0F;
			_strokeMiterLimit = 10.0F;
			_strokePattern = DashStylePattern.Solid;
			_applyStrokeColor = true;
			_applyStrokeWidth = true;
			_applyStrokeCap = true;
			_applyStrokeMiterLimit = true;
			_applyStrokeJoin = true;
			_applyStrokePattern = true;

			_alternateFill = true;

			_shapePaintMode = PaintMode.Stroke;

			// Flips the y axis so a point (x, y) maps to (x, pageHeight - y). With a page height
			// of 792, y = 100 lands at 692, so callers measure y down from the top.
			Transform(new Matrix(1.0F, 0.0F, 0.0F, -1.0F, 0.0F, _page.Height));
		}

		#endregion

		#region IPdfGraphics Members

		public bool HyperlinkStarted
		{
			get { return _hyperlinkStarted; }
		}
		public bool HyperlinkPaused
		{
			get { return _hyperlinkPaused; }
		}
		public IPdfPage Page
		{
			get { return _page; }
		}

		#endregion

		/// <summary>
		/// Copied into the path operator's Alternate flag by UpdateFill and SaveClip. It takes
		/// effect on the next fill or clip rectangle, not at once.
		/// </summary>
		public bool AlternateFill
		{
			get { return _alternateFill; }
			set { _alternateFill = value; }
		}
		/// <summary>
		/// Assigning the same instance does nothing. Otherwise pending text is written with the old
		/// brush first. Any open underline or strikeout is ended and restarted, so the finished
		/// part keeps the old color and the rest uses the new one.
		/// </summary>
		public Brush Brush
		{
			get { return _brush; }
			set
			{
				if ((object)_brush == (object)value)
					return;

				FlushText();

				if (_underlineStarted)
				{
					EndUnderline();
					StartUnderline();
				}

				if (_strikeoutStarted)
				{
					EndStrikeout();
					StartStrikeout();
				}

				// Clears every derived fill value, so a null brush leaves nothing to fill:
				// FlushText then drops text, and paints skip the fill.
				_brushColor = null;
				_brushPattern = null;
				_brushOpacity = 1.0F;
				_indirectBrush = null;

				_brush = value;

				if (_brush != null)
				{
					// Indirect brushes leave color and pattern null here; BoundIndirectBrush
					// resolves them later from the bounds of each shape or run.
					if (_brush is IndirectBrush)
					{
						_indirectBrush = (IndirectBrush)_brush;
					}
					else
					{
						if (_brush.Type == BrushType.SolidColor)
						{
							_brushColor = ((SolidColorBrush)_brush).Color;
							// Alpha in 0-255 maps to opacity in 0-1; for example, A = 128 gives
							// about 0.502.
							_brushOpacity = _brushColor.A / 255f;
							// Forcing the pattern flag means a later pattern brush is written
							// again even if it is the same object as the last pattern written,
							// because this color will have replaced it in the stream.
							_applyFillPattern = true;
						}
						else
						{
							_brushPattern = _page.GetPattern(_brush);
							// Mirror case: the next solid color is written again even if it equals
							// the last color written, because the pattern replaced it in the
							// stream.
							_applyFillColor = true;
						}
					}
				}
			}
		}
		/// <summary>
		/// Equal values are ignored. A change flushes the current run so it keeps the old spacing,
		/// and the new spacing is written before the next run.
		/// </summary>
		public float CharSpacing
		{
			get { return _charSpacing; }
			set
			{
				if (_charSpacing == value)
					return;

				FlushText();
				_charSpacing = value;
				_applyCharSpacing = true;
			}
		}
		/// <summary>
		/// Ends open underline and strikeout with the old font's size and metrics before switching.
		/// A non-null font resolves a page font using its embedding preferences, scales the metrics
		/// by the point size and sets the font on the text operator. Underline or strikeout styles,
		/// single or double, start a decoration at the current position. A null font clears the PDF
		/// font, after which DrawString ignores text.
		/// </summary>
		public Graphics.Font Font
		{
			get { return _font; }
			set
			{
				if ((object)_font == (object)value)
					return;

				FlushText();

				if (_underlineStarted)
					EndUnderline();
				if (_strikeoutStarted)
					EndStrikeout();

				_font = value;

				if (_font != null)
				{
					_pdfFont = _page.GetFont(_font, _font.Preferences.Embed, _font.Preferences.Subset, _font.Preferences.EnableCIDFontRendering);

					_fontSize = _font.Size;
					_fontAscent = _fontSize * _pdfFont.Ascent;
					_fontDescent = _fontSize * _pdfFont.Descent;
					_fontHeight = _fontSize * _pdfFont.Height;

					// Copies name, size and style onto the returned page font object; FlushText
					// later reads its Style to widen the bounds of italic runs for indirect
					// brushes.
					_pdfFont.Name = _font.Name;
					_pdfFont.Size = _fontSize;
					_pdfFont.Style = _font.Style;

					_semaphore.Select(_textOperator);
					_textOperator.SetFont(_pdfFont);

					if ((_font.Style & FontStyle.Underline) == FontStyle.Underline ||
						(_font.Style & FontStyle.DoubleUnderline) == FontStyle.DoubleUnderline)
					{
						StartUnderline();
					}

					if ((_font.Style & FontStyle.Strikeout) == FontStyle.Strikeout ||
						(_font.Style & FontStyle.DoubleStrikeout) == FontStyle.DoubleStrikeout)
					{
						StartStrikeout();
					}
				}
				else
				{
					_pdfFont = null;
				}
			}
		}
		/// <summary>
		/// Built from the scaled values stored by the Font setter. They are zero until the first
		/// font is set, and setting a null font leaves the previous values in place.
		/// </summary>
		public FontMetrics FontMetrics
		{
			get { return new FontMetrics(_fontAscent, _fontDescent, _fontHeight); }
		}
		/// <summary>
		/// Assigning the same instance does nothing. Otherwise text is flushed, every requested
		/// stroke value is reset to its default and then filled in from the pen. A null pen leaves
		/// the color null, so strokes are skipped.
		/// </summary>
		public Pen Pen
		{
			get { return _pen; }
			set
			{
				if ((object)_pen == (object)value)
					return;

				FlushText();

				_penColor = null;
				_penOpacity = 1.0F;
				_penWidth = 0.0F;
				_penCap = 0;
				_penMiterLimit = 10.0F;
				_penJoin = 0;
				_penPattern = DashStylePattern.Solid;

				_pen = value;

				if (_pen != null)
				{
					_penColor = _pen.Color;
					_penOpacity = _penColor.A / 255f;
					_penWidth = _pen.Width;
					// Maps the cap to PDF line cap codes: 0 flat, 1 round, 2 square. Any other cap
					// value keeps 0.
					switch (_pen.Cap)
					{
						case LineCap.Flat:
							_penCap = 0;
							break;
						case LineCap.Round:
							_penCap = 1;
							break;
						case LineCap.Square:
							_penCap = 2;
							break;
					}
					_penMiterLimit = _pen.MiterLimit;
					// Maps the join to PDF line join codes: 0 miter, 1 round, 2 bevel. Any other
					// value keeps 0.
					switch (_pen.Join)
					{
						case LineJoin.Miter:
							_penJoin = 0;
							break;
						case LineJoin.Round:
							_penJoin = 1;
							break;
						case LineJoin.Bevel:
							_penJoin = 2;
							break;
					}
					_penPattern = _pen.GetStylePattern();
				}
			}
		}
		/// <summary>
		/// Setting goes through SetTextPosition, so open underline and strikeout are split at a
		/// jump; a null point throws.
		/// </summary>
		public Point TextPosition
		{
			get { return new Point(_posX, _posY); }
			set
			{
				if (value == null)
					throw new ArgumentNullException();

				SetTextPosition(value.X, value.Y);
			}
		}
		/// <summary>
		/// Returns a copy, so callers cannot change the tracked matrix; Transform and its helpers
		/// are the way to change it.
		/// </summary>
		public Matrix Transformation
		{
			get { return _matrix.Clone(); }
		}

		/// <summary>
		/// Resolves the indirect brush into a concrete color or pattern for the given bounds, the
		/// same way the Brush setter does for ordinary brushes. Empty or negative bounds leave the
		/// previously resolved values in place. Open decorations are ended and restarted first, so
		/// the finished segment keeps the old color.
		/// </summary>
		private void BoundIndirectBrush(
			Graphics.Rectangle rectangle)
		{
			if (rectangle.Width <= 0.0F || rectangle.Height <= 0.0F)
				return;

			if (_underlineStarted)
			{
				EndUnderline();
				StartUnderline();
			}

			if (_strikeoutStarted)
			{
				EndStrikeout();
				StartStrikeout();
			}

			_brushColor = null;
			_brushPattern = null;
			_brushOpacity = 1.0F;

			// The indirect brush receives the bounds of this shape or run and returns the brush to
			// use for it.
			Brush brush = _indirectBrush.SetBounds(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);

			if (brush.Type == BrushType.SolidColor)
			{
				_brushColor = ((SolidColorBrush)brush).Color;
				_brushOpacity = _brushColor.A / 255f;
				_applyFillPattern = true;
			}
			else
			{
				_brushPattern = _page.GetPattern(brush);
				_applyFillColor = true;
			}
		}
		/// <summary>
		/// Draws the strikeout from its start point to the current text position, minus the
		/// trailing char spacing. It draws only if the two x values, truncated to hundredths,
		/// differ by more than 1. The line width is font size times text matrix scale divided by
		/// 10; size 12 at scale 1 gives 1.2. It borrows the Pen property and then puts the caller's
		/// pen back; setting the pen also flushes pending text before the line is drawn.
		/// </summary>
		private void EndStrikeout()
		{
			if (_strikeoutStarted)
			{
				_strikeoutStarted = false;

				int startX = (int)(_strikeoutX * 100);
				int endX = (int)(_posX * 100);

				if (Math.Abs(startX - endX) > 1)
				{
					Pen tempPen = _pen;
					float strikeWidth = (_fontSize * _textOperator.Matrix.M11) / 10.0F;

					// Uses the solid brush color. It falls back to black for patterns, for an
					// indirect brush not yet bound, or when there is no brush.
					Color col = Colors.Black;
					if (_brushColor != null)
						col = _brushColor;

					// Double strikeout draws two lines at half width, 0.6 each for size 12, at the
					// start y minus 0.6 and the start y plus 0.9.
					if ((_font.Style & FontStyle.DoubleStrikeout) == FontStyle.DoubleStrikeout)
					{
						strikeWidth = strikeWidth / 2;
						Pen = new Pen(col, strikeWidth);
						DrawLine(_strikeoutX, _strikeoutY - strikeWidth, _posX - _charSpacing, _strikeoutY - strikeWidth);
						DrawLine(_strikeoutX, _strikeoutY + strikeWidth * 1.5F, _posX - _charSpacing, _strikeoutY + strikeWidth * 1.5F);
					}
					else
					{
						Pen = new Pen(col, strikeWidth);
						DrawLine(_strikeoutX, _strikeoutY, _posX - _charSpacing, _strikeoutY);
					}

					Pen = tempPen;
				}

				_strikeoutX = 0;
				_strikeoutY = 0;
			}
		}
		/// <summary>
		/// Follows the same rules as EndStrikeout. It draws a line from the underline start to the
		/// current position minus char spacing, and skips it when the x values are within 0.01. The
		/// width is size times text scale divided by 10, the color is the solid brush color or
		/// black, and the caller's pen is restored afterwards.
		/// </summary>
		private void EndUnderline()
		{
			if (_underlineStarted)
			{
				_underlineStarted = false;

				int startX = (int)(_underlineX * 100);
				int endX = (int)(_posX * 100);

				if (Math.Abs(startX - endX) > 1)
				{
					Pen tempPen = _pen;
					float underlineWidth = (_fontSize * _textOperator.Matrix.M11) / 10.0F;

					Color col = Colors.Black;
					if (_brushColor != null)
						col = _brushColor;

					// Double underline draws two half-width lines. For size 12 each is 0.6 wide,
					// placed 1.2 above and 0.3 below the single-underline position.
					if ((_font.Style & FontStyle.DoubleUnderline) == FontStyle.DoubleUnderline)
					{
						underlineWidth = underlineWidth / 2;
						Pen = new Pen(col, underlineWidth);
						DrawLine(_underlineX, _underlineY - underlineWidth * 2, _posX - _charSpacing, _underlineY - underlineWidth * 2);
						DrawLine(_underlineX, _underlineY + underlineWidth / 2, _posX - _charSpacing, _underlineY + underlineWidth / 2);
					}
					else
					{
						Pen = new Pen(col, underlineWidth);
						DrawLine(_underlineX, _underlineY, _posX - _charSpacing, _underlineY);
					}

					Pen = tempPen;
				}

				_underlineX = 0;
				_underlineY = 0;
			}
		}
		/// <summary>
		/// Writes the buffered run as one text object, guarded against reentry because bounding the
		/// brush or adding the link area can end decorations and set the Pen, which calls back
		/// here. While a hyperlink is active and not paused, the run's box becomes a link
		/// annotation. An indirect brush is bound to the run's box first. If no color or pattern
		/// results, the run is discarded. Otherwise opacity, position, fill and any pending char
		/// spacing are written before the characters, and the run is cleared.
		/// </summary>
		private void FlushText()
		{
			if (_textState.Flushing)
				return;

			if (_textState.Buffer.Count > 0)
			{
				_textState.Flushing = true;
				float x = _textState.X;
				float y = _textState.Y;
				float w = _textState.Width;

				if (_hyperlinkStarted && !_hyperlinkPaused)
				{
					// Negative spacing was already subtracted for every character, so the box is
					// widened by it once: width 40 with spacing -0.5 becomes 40.5.
					if (_charSpacing < 0)
						w -= _charSpacing;

					AddHyperlinkArea(x, y, w, _fontHeight);
				}

				if (_indirectBrush != null)
				{
					// Italic runs get bounds widened by 0.15 times the font height, for example
					// 1.8 for a height of 12.
					if ((_pdfFont.Style & FontStyle.Italic) == FontStyle.Italic)
						BoundIndirectBrush(new Graphics.Rectangle(x, y, w + (_fontHeight * 0.15F), _fontHeight));
					else
						BoundIndirectBrush(new Graphics.Rectangle(x, y, w, _fontHeight));
				}

				// With neither color nor pattern there is nothing to fill, so the run is dropped
				// and no text operator is selected.
				if (_brushColor == null && _brushPattern == null)
				{
					_textState.Reset();
					return;
				}

				UpdateOpacity();

				_semaphore.Select(_textOperator);

				// The run's Y is the top of the line, and adding the scaled ascent gives the
				// baseline: y 100 plus ascent 10.8 gives 110.8.
				_textOperator.SetPosition(x, y + _fontAscent);

				UpdateFill(Target.Text);

				if (_applyCharSpacing)
				{
					_textOperator.SetCharSpacing(_charSpacing);
					_applyCharSpacing = false;
				}

				_textOperator.OutText(_textState.Buffer.ToString());

				_textState.Reset();
			}
		}
		/// <summary>
		/// Snapshots the requested state. The matrix is cloned because Transform changes _matrix in
		/// place.
		/// </summary>
		private void PushState()
		{
			State state = new State();
			state.Font = _font;
			state.Brush = _brush;
			state.Pen = _pen;
			state.Matrix = _matrix.Clone();
			state.CharSpacing = _charSpacing;
			state.FillOpacity = _fillOpacity;
			state.StrokeOpacity = _strokeOpacity;
			state.AlternateFill = _alternateFill;

			_states.Push(state);
		}
		/// <summary>
		/// Moves the text position only when x or y changes by more than 0.01, compared as
		/// truncated hundredths. For example, 10.004 and 10.015 give 1000 and 1001, a difference of
		/// 1, so nothing moves. On a real move, open underline and strikeout are ended at the old
		/// position and restarted at the new one, so no decoration spans a jump.
		/// </summary>
		private void SetTextPosition(
			float x,
			float y)
		{
			int oldX = (int)(_posX * 100);
			int newX = (int)(x * 100);
			int oldY = (int)(_posY * 100);
			int newY = (int)(y * 100);

			if (Math.Abs(oldX - newX) > 1 || Math.Abs(oldY - newY) > 1)
			{
				bool underlineStarted = false;
				bool strikeoutStarted = false;

				if (_underlineStarted)
				{
					underlineStarted = true;
					EndUnderline();
				}

				if (_strikeoutStarted)
				{
					strikeoutStarted = true;
					EndStrikeout();
				}

				_posX = x;
				_posY = y;

				if (underlineStarted)
					StartUnderline();

				if (strikeoutStarted)
					StartStrikeout();
			}
		}
		/// <summary>
		/// Records the start point once per segment; a second call while one is open keeps the
		/// first start. Y is the baseline minus a third of the scaled size: posY 100, ascent 10.8
		/// and size 12 at scale 1 give 100 + 10.8 - 4 = 106.8.
		/// </summary>
		private void StartStrikeout()
		{
			if (!_strikeoutStarted)
			{
				_strikeoutStarted = true;

				_strikeoutX = _posX;
				_strikeoutY = _posY + _fontAscent - ((_fontSize * _textOperator.Matrix.M11) / 3.0F);
			}
		}
		/// <summary>
		/// Y sits below the baseline by a sixth of the scaled size: posY 100, ascent 10.8 and size
		/// 12 give 112.8.
		/// </summary>
		private void StartUnderline()
		{
			if (!_underlineStarted)
			{
				_underlineStarted = true;

				_underlineX = _posX;
				_underlineY = _posY + _fontAscent + ((_fontSize * _textOperator.Matrix.M11) / 6.0F);
			}
		}
		/// <summary>
		/// Writes the requested fill to the chosen operator when it differs by reference from the
		/// last written value, or when its apply flag is set. A pattern takes precedence over a
		/// color. With neither, the written color is cleared and the method returns early without
		/// touching the Alternate flag. Callers then read _fillColor and _fillPattern to decide
		/// whether to fill at all.
		/// </summary>
		private void UpdateFill(Target target)
		{
			if (_brushPattern != null)
			{
				if (_applyFillPattern || ((object)_fillPattern != (object)_brushPattern))
				{
					switch (target)
					{
						case Target.Text:
							_textOperator.SetFillPattern(_brushPattern);
							break;
						case Target.Path:
							_pathOperator.SetFillPattern(_brushPattern);
							break;
					}
					_fillPattern = _brushPattern;
					_applyFillPattern = false;
				}
			}
			else
			{
				if (_brushColor == null)
				{
					_fillColor = null;
					_applyFillColor = false;
					return;
				}

				if (_applyFillColor || ((object)_fillColor != (object)_brushColor))
				{
					// Components are scaled from 0-255 to 0-1, so 255 becomes 1.0 and 128 becomes
					// about 0.502.
					float r = _brushColor.R / 255f;
					float g = _brushColor.G / 255f;
					float b = _brushColor.B / 255f;

					switch (target)
					{
						case Target.Text:
							_textOperator.SetFillColor(r, g, b);
							break;
						case Target.Path:
							_pathOperator.SetFillColor(r, g, b);
							break;
					}

					_fillColor = _brushColor;
					_applyFillColor = false;
				}
			}

			// The Alternate flag is set on the path operator even when the target is text.
			if (_alternateFill)
				_pathOperator.Alternate = true;
			else
				_pathOperator.Alternate = false;
		}
		/// <summary>
		/// Brings the written opacities in line with the pen and brush alpha. When either differs,
		/// it fetches the page's graphics state object for that pair and applies it through the
		/// state operator. The text operator is then forced to write its font and matrix again. The
		/// tracked values are updated before the lookup, so they change even if the page returns
		/// null.
		/// </summary>
		private void UpdateOpacity()
		{
			if (_strokeOpacity != _penOpacity || _fillOpacity != _brushOpacity)
			{
				_strokeOpacity = _penOpacity;
				_fillOpacity = _brushOpacity;

				ExtGState extGState = _page.GetExtGState(_strokeOpacity, _fillOpacity);
				if (extGState != null)
				{
					_semaphore.Select(_stateOperator);
					_stateOperator.Apply(extGState);
					_semaphore.Select(null);

					_textOperator.ForceApplyFont();
					_textOperator.ForceApplyMatrix();
				}
			}
		}
		/// <summary>
		/// With no pen color nothing is written and _strokeColor becomes null, which callers read
		/// to skip the stroke. Otherwise color, width, cap, miter limit, join and dash pattern are
		/// each written only when changed or forced. The dash pattern is compared as an array
		/// reference, so a new array holding the same values is written again.
		/// </summary>
		private void UpdateStroke()
		{
			if (_penColor == null)
			{
				_strokeColor = null;
				_applyStrokeColor = false;
			}
			else
			{
				if (_applyStrokeColor || ((object)_strokeColor != (object)_penColor))
				{
					float r = _penColor.R / 255f;
					float g = _penColor.G / 255f;
					float b = _penColor.B / 255f;

					_pathOperator.SetStrokeColor(r, g, b);

					_strokeColor = _penColor;
					_applyStrokeColor = false;
				}
				if (_applyStrokeWidth || (_strokeWidth != _penWidth))
				{
					_pathOperator.SetLineWidth(_penWidth);

					_strokeWidth = _penWidth;
					_applyStrokeWidth = false;
				}
				if (_applyStrokeCap || (_strokeCap != _penCap))
				{
					_pathOperator.SetLineCap(_penCap);

					_strokeCap = _penCap;
					_applyStrokeCap = false;
				}
				if (_applyStrokeMiterLimit || (_strokeMiterLimit != _penMiterLimit))
				{
					_pathOperator.SetLineMiterLimit(_penMiterLimit);

					_strokeMiterLimit = _penMiterLimit;
					_applyStrokeMiterLimit = false;
				}
				if (_applyStrokeJoin || (_strokeJoin != _penJoin))
				{
					_pathOperator.SetLineJoin(_penJoin);

					_strokeJoin = _penJoin;
					_applyStrokeJoin = false;
				}
				if (_applyStrokePattern || (_strokePattern != _penPattern))
				{
					_pathOperator.SetLinePattern(_penPattern);

					_strokePattern = _penPattern;
					_applyStrokePattern = false;
				}
			}
		}
		/// <summary>
		/// Maps the box through only the scale and offset parts of the current matrix, then adds an
		/// annotation carrying the current action. With the initial y flip on a page 792 high, a
		/// box at y 100 with height 14 becomes y 692 with height -14, so the height can come out
		/// negative.
		/// </summary>
		public void AddHyperlinkArea(
			float x,
			float y,
			float width,
			float height)
		{
			// Flushing first keeps output in order; when this is called from FlushText, the
			// Flushing flag makes it do nothing.
			FlushText();

			float newX = (x * _matrix.M11) + _matrix.OffsetX;
			float newY = (y * _matrix.M22) + _matrix.OffsetY;
			float newWidth = width * _matrix.M11;
			float newHeight = height * _matrix.M22;

			_page.AddAnnot(new Graphics.Rectangle(newX, newY, newWidth, newHeight), _pdfAction);
		}
		/// <summary>
		/// Each Clip method reuses the matching Draw path builder in Clip mode, which intersects
		/// the path with the clip instead of painting it. Inside StartShape they only add to the
		/// shape path.
		/// </summary>
		public void ClipArc(
			float x,
			float y,
			float width,
			float height,
			float startAngle,
			float endAngle)
		{
			DrawArc(x, y, width, height, startAngle, endAngle, PaintMode.Clip);
		}
		public void ClipBeziers(
			Point[] points)
		{
			DrawBeziers(points, PaintMode.Clip);
		}
		public void ClipChord(
			float x,
			float y,
			float width,
			float height,
			float startAngle,
			float endAngle)
		{
			DrawChord(x, y, width, height, startAngle, endAngle, PaintMode.Clip);
		}
		public void ClipClosedCurve(
			Point[] points,
			float tension)
		{
			DrawClosedCurve(points, tension, PaintMode.Clip);
		}
		public void ClipEllipse(
			float x,
			float y,
			float width,
			float height)
		{
			DrawEllipse(x, y, width, height, PaintMode.Clip);
		}
		public void ClipPie(
			float x,
			float y,
			float width,
			float height,
			float startAngle,
			float endAngle)
		{
			DrawPie(x, y, width, height, startAngle, endAngle, PaintMode.Clip);
		}
		public void ClipPolygon(
			Point[] points)
		{
			DrawPolygon(points, PaintMode.Clip);
		}
		public void ClipRectangle(
			float x,
			float y,
			float width,
			float height)
		{
			DrawRectangle(x, y, width, height, PaintMode.Clip);
		}
		public void ClipRoundedRect(
			float x,
			float y,
			float width,
			float height,
			float ew,
			float eh)
		{
			DrawRoundedRect(x, y, width, height, ew, eh, PaintMode.Clip);
		}
		/// <summary>
		/// This and the other bare path edits act only between StartShape and EndShape; outside a
		/// shape they are ignored.
		/// </summary>
		public void ClosePath()
		{
			if (_shapeStarted)
				_pathOperator.ClosePath();
		}
		public void CurveTo(
			float x1,
			float y1,
			float x2,
			float y2,
			float x3,
			float y3)
		{
			if (_shapeStarted)
				_pathOperator.CurveTo(x1, y1, x2, y2, x3, y3);
		}
		/// <summary>
		/// Overload that uses Stroke mode.
		/// </summary>
		public void DrawArc(
			float x,
			float y,
			float width,
			float height,
			float startAngle,
			float endAngle)
		{
			DrawArc(x, y, width, height, startAngle, endAngle, PaintMode.Stroke);
		}
		/// <summary>
		/// Builds the arc as cubic Bezier segments of at most 90 degrees each, on the ellipse
		/// inside the box. Empty boxes and zero sweeps draw nothing. An end angle below the start
		/// is raised by 360, so start 300 and end 30 give 390, a 90-degree sweep. Fill, fill-stroke
		/// and clip start from the center and close back to it, while stroke starts on the arc
		/// itself. Outside a shape, the path is painted at once according to the mode.
		/// </summary>
		public void DrawArc(
			float x,
			float y,
			float width,
			float height,
			float startAngle,
			float endAngle,
			PaintMode mode)
		{
			if (width <= 0.0F || height <= 0.0F)
				return;

			FlushText();

			while (endAngle < startAngle)
			{
				endAngle += 360;
			}

			if (startAngle == endAngle)
				return;

			float xRadius = width / 2.0F;
			float yRadius = height / 2.0F;
			float xCenter = x + xRadius;
			float yCenter = y + yRadius;

			// Non-stroke modes anchor the path at the center, so the closed path forms a wedge.
			if (mode != PaintMode.Stroke)
				_pathOperator.MoveTo(xCenter, yCenter);

			float startAngleRad;
			float sweepAngleRad;
			bool lineTo = true;
			while (startAngle < endAngle)
			{
				// The last segment may be shorter: start 0 and end 135 give 0-90, then 90-135.
				// Here sweepAngleRad holds the segment's end angle, not its sweep.
				if (endAngle - startAngle < 90.0F)
				{
					startAngleRad = startAngle;
					sweepAngleRad = endAngle;
				}
				else
				{
					startAngleRad = startAngle;
					sweepAngleRad = startAngleRad + 90.0F;
				}
				startAngleRad = (float)(startAngleRad * Math.PI / 180.0);
				sweepAngleRad = (float)(sweepAngleRad * Math.PI / 180.0);

				float sinGA = (float)Math.Sin(startAngleRad);
				float cosGA = (float)Math.Cos(startAngleRad);
				float sinSA = (float)Math.Sin(sweepAngleRad);
				float cosSA = (float)Math.Cos(sweepAngleRad);

				// Handle factor 4/3 times (1 - cos(θ/2)) / sin(θ/2) for a segment of angle θ; for
				// 90 degrees this is about 0.5523 of the radius.
				float k = 4.0F * (float)(1.0 - Math.Cos((sweepAngleRad - startAngleRad) / 2.0F)) / (float)Math.Sin((sweepAngleRad - startAngleRad) / 2.0F) / 3.0F;

				// Start point, two control points along the tangents and the end point, each
				// scaled separately by the x and y radii.
				float xs = ((xRadius * cosGA) + xCenter);
				float ys = ((yRadius * sinGA) + yCenter);
				float x1 = ((xRadius * (cosGA - k * sinGA)) + xCenter);
				float y1 = ((yRadius * (sinGA + k * cosGA)) + yCenter);
				float x2 = ((xRadius * (cosSA + k * sinSA)) + xCenter);
				float y2 = ((yRadius * (sinSA - k * cosSA)) + yCenter);
				float xe = ((xRadius * cosSA) + xCenter);
				float ye = ((yRadius * sinSA) + yCenter);

				// Only the first segment positions the path; later segments continue from the
				// previous end.
				if (lineTo)
				{
					lineTo = false;

					if (mode == PaintMode.Stroke)
						_pathOperator.MoveTo(xs, ys);
					else
						_pathOperator.LineTo(xs, ys);
				}

				_pathOperator.CurveTo(x1, y1, x2, y2, xe, ye);

				// Advances by 90 even after a shorter last segment, which ends the loop.
				startAngle += 90;
			}

			if (!_shapeStarted)
			{
				switch (mode)
				{
					case PaintMode.Fill:
						// Indirect brushes are resolved from the path bounds before the fill is
						// written.
						if (_indirectBrush != null)
							BoundIndirectBrush(_pathOperator.Path.GetBounds());

						UpdateOpacity();
						_semaphore.Select(_pathOperator);
						UpdateFill(Target.Path);
						_pathOperator.ClosePath();
						// Fill is requested only if UpdateFill produced a color or pattern; with
						// no brush, the path is output without any painting.
						if (_fillColor != null || _fillPattern != null)
							_pathOperator.Fill = true;
						break;

					case PaintMode.Stroke:
						UpdateOpacity();
						_semaphore.Select(_pathOperator);
						UpdateStroke();
						if (_strokeColor != null)
							_pathOperator.Stroke = true;
						break;

					case PaintMode.FillStroke:
						if (_indirectBrush != null)
							BoundIndirectBrush(_pathOperator.Path.GetBounds());

						UpdateOpacity();
						_semaphore.Select(_pathOperator);
						UpdateFill(Target.Path);
						UpdateStroke();
						_pathOperator.ClosePath();
						if (_fillColor != null || _fillPattern != null)
							_pathOperator.Fill = true;
						if (_strokeColor != null)
							_pathOperator.Stroke = true;
						break;

					case PaintMode.Clip:
						_semaphore.Select(_pathOperator);
						_pathOperator.ClosePath();
						_pathOperator.Clip = true;
						break;
				}

				// Writes the path with the chosen paint flags, deselects the operator and forces
				// the text operator to write its matrix again before any later text.
				_pathOperator.OutPath();
				_semaphore.Select(null);
				_textOperator.ForceApplyMatrix();
			}
		}
		/// <summary>
		/// A single cubic from point 1 to point 4, stroked when drawn outside a shape; no size
		/// check is made.
		/// </summary>
		public void DrawBezier(
			float x1,
			float y1,
			float x2,
			float y2,
			float x3,
			float y3,
			float x4,
			float y4)
		{
			FlushText();
			_pathOperator.MoveTo(x1, y1);
			_pathOperator.CurveTo(x2, y2, x3, y3, x4, y4);

			if (!_shapeStarted)
			{
				UpdateOpacity();
				_semaphore.Select(_pathOperator);
				UpdateStroke();
				if (_strokeColor != null)
					_pathOperator.Stroke = true;
				_pathOperator.OutPath();
				_semaphore.Select(null);
				_textOperator.ForceApplyMatrix();
			}
		}
		public void DrawBeziers(
			Point[] points)
		{
			DrawBeziers(points, PaintMode.Stroke);
		}
		/// <summary>
		/// Needs 1 + 3k points (4, 7, 10 and so on). The first point starts the path, and each
		/// following triple is two control points and an end point.
		/// </summary>
		public void DrawBeziers(
			Point[] points,
			PaintMode mode)
		{
			if (points == null)
				throw new ArgumentNullException("points");

			FlushText();

			int n = points.Length;
			if (n < 4 || (n - 1) % 3 != 0)
				throw new ArgumentOutOfRangeException("points", "[4, ...] AND MOD 3");

			float x1 = points[0].X;
			float y1 = points[0].Y;
			_pathOperator.MoveTo(x1, y1);

			// The loop bound n - 2 stops before a partial triple; with 7 points it is 5, so the
			// loop runs at i = 1 and i = 4.
			n = n - 2;
			for (int i = 1; i < n; i += 3)
			{
				float x2 = points[i].X;
				float y2 = points[i].Y;
				float x3 = points[i + 1].X;
				float y3 = points[i + 1].Y;
				float x4 = points[i + 2].X;
				float y4 = points[i + 2].Y;

				_pathOperator.CurveTo(x2, y2, x3, y3, x4, y4);
			}

			if (!_shapeStarted)
			{
				// The indirect brush is bound here for every mode, and again inside the fill
				// cases.
				if (_indirectBrush != null)
					BoundIndirectBrush(_pathOperator.Path.GetBounds());

				switch (mode)
				{
					case PaintMode.Fill:
						if (_indirectBrush != null)
							BoundIndirectBrush(_pathOperator.Path.GetBounds());

						UpdateOpacity();
						_semaphore.Select(_pathOperator);
						UpdateFill(Target.Path);
						if (_fillColor != null || _fillPattern != null)
							_pathOperator.Fill = true;
						break;

					case PaintMode.Stroke:
						UpdateOpacity();
						_semaphore.Select(_pathOperator);
						UpdateStroke();
						if (_strokeColor != null)
							_pathOperator.Stroke = true;
						break;

					case PaintMode.FillStroke:
						if (_indirectBrush != null)
							BoundIndirectBrush(_pathOperator.Path.GetBounds());

						UpdateOpacity();
						_semaphore.Select(_pathOperator);
						UpdateFill(Target.Path);
						UpdateStroke();
						if (_fillColor != null || _fillPattern != null)
							_pathOperator.Fill = true;
						if (_strokeColor != null)
							_pathOperator.Stroke = true;
						break;

					case PaintMode.Clip:
						_semaphore.Select(_pathOperator);
						_pathOperator.Clip = true;
						break;
				}

				_pathOperator.OutPath();
				_semaphore.Select(null);
				_textOperator.ForceApplyMatrix();
			}
		}
		public void DrawChord(
			float x,
			float y,
			float width,
			float height,
			float startAngle,
			float endAngle)
		{
			DrawChord(x, y, width, height, startAngle, endAngle, PaintMode.Stroke);
		}
		/// <summary>
		/// Uses the same segment construction as DrawArc but always starts at the arc's first
		/// point. ClosePath then joins the arc's end straight back to its start, forming the chord.
		/// </summary>
		public void DrawChord(
			float x,
			float y,
			float width,
			float height,
			float startAngle,
			float endAngle,
			PaintMode mode)
		{
			if (width <= 0.0F || height <= 0.0F)
				return;

			FlushText();

			while (endAngle < startAngle)
			{
				endAngle += 360;
			}

			if (startAngle == endAngle)
				return;

			float xRadius = width / 2.0F;
			float yRadius = height / 2.0F;
			float xCenter = x + xRadius;
			float yCenter = y + yRadius;

			float startAngleRad;
			float sweepAngleRad;
			bool lineTo = true;
			while (startAngle < endAngle)
			{
				if (endAngle - startAngle < 90.0F)
				{
					startAngleRad = startAngle;
					sweepAngleRad = endAngle;
				}
				else
				{
					startAngleRad = startAngle;
					sweepAngleRad = startAngleRad + 90.0F;
				}
				startAngleRad = (float)(startAngleRad * Math.PI / 180.0);
				sweepAngleRad = (float)(sweepAngleRad * Math.PI / 180.0);

				float sinGA = (float)Math.Sin(startAngleRad);
				float cosGA = (float)Math.Cos(startAngleRad);
				float sinSA = (float)Math.Sin(sweepAngleRad);
				float cosSA = (float)Math.Cos(sweepAngleRad);

				float k = 4.0F * (float)(1.0 - Math.Cos((sweepAngleRad - startAngleRad) / 2.0F)) / (float)Math.Sin((sweepAngleRad - startAngleRad) / 2.0F) / 3.0F;

				float xs = ((xRadius * cosGA) + xCenter);
				float ys = ((yRadius * sinGA) + yCenter);
				float x1 = ((xRadius * (cosGA - k * sinGA)) + xCenter);
				float y1 = ((yRadius * (sinGA + k * cosGA)) + yCenter);
				float x2 = ((xRadius * (cosSA + k * sinSA)) + xCenter);
				float y2 = ((yRadius * (sinSA - k * cosSA)) + yCenter);
				float xe = ((xRadius * cosSA) + xCenter);
				float ye = ((yRadius * sinSA) + yCenter);

				if (lineTo)
				{
					lineTo = false;

					_pathOperator.MoveTo(xs, ys);
				}

				_pathOperator.CurveTo(x1, y1, x2, y2, xe, ye);

				startAngle += 90;
			}

			_pathOperator.ClosePath();

			if (!_shapeStarted)
			{
				switch (mode)
				{
					case PaintMode.Fill:
						if (_indirectBrush != null)
							BoundIndirectBrush(_pathOperator.Path.GetBounds());

						UpdateOpacity();
						_semaphore.Select(_pathOperator);
						UpdateFill(Target.Path);
						if (_fillColor != null || _fillPattern != null)
							_pathOperator.Fill = true;
						break;

					case PaintMode.Stroke:
						UpdateOpacity();
						_semaphore.Select(_pathOperator);
						UpdateStroke();
						if (_strokeColor != null)
							_pathOperator.Stroke = true;
						break;

					case PaintMode.FillStroke:
						if (_indirectBrush != null)
							BoundIndirectBrush(_pathOperator.Path.GetBounds());

						UpdateOpacity();
						_semaphore.Select(_pathOperator);
						UpdateFill(Target.Path);
						UpdateStroke();
						if (_fillColor != null || _fillPattern != null)
							_pathOperator.Fill = true;
						if (_strokeColor != null)
							_pathOperator.Stroke = true;
						break;

					case PaintMode.Clip:
						_semaphore.Select(_pathOperator);
						_pathOperator.Clip = true;
						break;
				}

				_pathOperator.OutPath();
				_semaphore.Select(null);
				_textOperator.ForceApplyMatrix();
			}
		}
		public void DrawClosedCurve(
			Point[] points,
			float tension)
		{
			DrawClosedCurve(points, tension, PaintMode.Stroke);
		}
		/// <summary>
		/// Draws a closed cardinal spline through all points, one cubic for each adjacent pair,
		/// including the pair from the last point back to the first. Each segment from p1 to p2
		/// uses neighbors p0 and p3 for control points p1 + t(p2 - p0)/2 and p2 - t(p3 - p1)/2.
		/// Tension 0 gives straight lines.
		/// </summary>
		public void DrawClosedCurve(
			Point[] points,
			float tension,
			PaintMode mode)
		{
			if (points == null)
				throw new ArgumentNullException("points");
			if (points.Length < 4)
				throw new ArgumentOutOfRangeException("points", "[4, ...]");

			FlushText();

			float x0;
			float y0;
			float x1;
			float y1;
			float x2;
			float y2;
			float x3;
			float y3;
			float c1;
			float c2;
			float k1;
			float l1;

			int n = points.Length;
			int i1;
			int i2;
			for (int i = 0; i < n; i++)
			{
				// The first segment's previous neighbor wraps around to the last point.
				if (i == 0)
				{
					x0 = points[n - 1].X;
					y0 = points[n - 1].Y;
				}
				else
				{
					x0 = points[i - 1].X;
					y0 = points[i - 1].Y;
				}

				x1 = points[i].X;
				y1 = points[i].Y;

				i1 = i + 1;
				i2 = i + 2;
				// Indices wrap past the end: for n = 5, i = 3 uses 4 and 0, and i = 4 uses 0 and
				// 1, which closes the loop.
				if (i2 >= n)
					i2 = 0;

				if (i1 >= n)
				{
					i1 = 0;
					i2 = 1;
				}

				x2 = points[i1].X;
				y2 = points[i1].Y;
				x3 = points[i2].X;
				y3 = points[i2].Y;

				c1 = ((x2 - x0) / 2);
				c2 = ((y2 - y0) / 2);
				k1 = ((x3 - x1) / 2);
				l1 = ((y3 - y1) / 2);

				// With tension 0.5 and x values 0, 10, 20, 30, c1 = 10 + 0.5 * 10 = 15 and k1 = 20
				// - 0.5 * 10 = 15.
				c1 = x1 + (tension * c1);
				c2 = y1 + (tension * c2);
				k1 = x2 - (tension * k1);
				l1 = y2 - (tension * l1);

				if (i == 0)
					_pathOperator.MoveTo(x1, y1);

				_pathOperator.CurveTo(c1, c2, k1, l1, x2, y2);
			}

			if (!_shapeStarted)
			{
				switch (mode)
				{
					case PaintMode.Fill:
						if (_indirectBrush != null)
							BoundIndirectBrush(_pathOperator.Path.GetBounds());

						UpdateOpacity();
						_semaphore.Select(_pathOperator);
						UpdateFill(Target.Path);
						if (_fillColor != null || _fillPattern != null)
							_pathOperator.Fill = true;
						break;

					case PaintMode.Stroke:
						UpdateOpacity();
						_semaphore.Select(_pathOperator);
						UpdateStroke();
						if (_strokeColor != null)
							_pathOperator.Stroke = true;
						break;

					case PaintMode.FillStroke:
						if (_indirectBrush != null)
							BoundIndirectBrush(_pathOperator.Path.GetBounds());

						UpdateOpacity();
						_semaphore.Select(_pathOperator);
						UpdateFill(Target.Path);
						UpdateStroke();
						if (_fillColor != null || _fillPattern != null)
							_pathOperator.Fill = true;
						if (_strokeColor != null)
							_pathOperator.Stroke = true;
						break;

					case PaintMode.Clip:
						_semaphore.Select(_pathOperator);
						_pathOperator.Clip = true;
						break;
				}

				_pathOperator.OutPath();
				_semaphore.Select(null);
				_textOperator.ForceApplyMatrix();
			}
		}
		/// <summary>
		/// Draws an open cardinal spline through the points, stroked when outside a shape; n points
		/// give n - 1 segments. The first and last segments use their own end point as the missing
		/// outer neighbor. The middle segments use both neighbors, as in DrawClosedCurve.
		/// </summary>
		public void DrawCurve(
			Point[] points,
			float tension)
		{
			if (points == null)
				throw new ArgumentNullException("points");
			if (points.Length < 4)
				throw new ArgumentOutOfRangeException("points", "[4, ...]");

			FlushText();

			float x0;
			float y0;
			float x1;
			float y1;
			float x2;
			float y2;
			float x3;
			float y3;
			float c1 = 0.0F;
			float c2 = 0.0F;
			float k1 = 0.0F;
			float l1 = 0.0F;

			// With 4 points n is 2, so the loop draws only segment 1→2, between the first segment
			// (0→1) and the last (2→3).
			int n = points.Length - 2;

			x0 = points[0].X;
			y0 = points[0].Y;
			x1 = points[1].X;
			y1 = points[1].Y;
			x2 = points[2].X;
			y2 = points[2].Y;

			c1 = ((x1 - x0) / 2);
			c2 = ((y1 - y0) / 2);
			k1 = ((x2 - x0) / 2);
			l1 = ((y2 - y0) / 2);

			c1 = x0 + (tension * c1);
			c2 = y0 + (tension * c2);
			k1 = x1 - (tension * k1);
			l1 = y1 - (tension * l1);

			_pathOperator.MoveTo(x0, y0);
			_pathOperator.CurveTo(c1, c2, k1, l1, x1, y1);

			for (int i = 1; i < n; i++)
			{
				x0 = points[i - 1].X;
				y0 = points[i - 1].Y;
				x1 = points[i].X;
				y1 = points[i].Y;
				x2 = points[i + 1].X;
				y2 = points[i + 1].Y;
				x3 = points[i + 2].X;
				y3 = points[i + 2].Y;

				c1 = ((x2 - x0) / 2);
				c2 = ((y2 - y0) / 2);
				k1 = ((x3 - x1) / 2);
				l1 = ((y3 - y1) / 2);

				c1 = x1 + (tension * c1);
				c2 = y1 + (tension * c2);
				k1 = x2 - (tension * k1);
				l1 = y2 - (tension * l1);

				_pathOperator.CurveTo(c1, c2, k1, l1, x2, y2);
			}

			// n is back to the point count here, so these are the last three points.
			n = n + 2;
			x1 = points[n - 3].X;
			y1 = points[n - 3].Y;
			x2 = points[n - 2].X;
			y2 = points[n - 2].Y;
			x3 = points[n - 1].X;
			y3 = points[n - 1].Y;

			c1 = ((x3 - x1) / 2);
			c2 = ((y3 - y1) / 2);
			k1 = ((x3 - x2) / 2);
			l1 = ((y3 - y2) / 2);

			c1 = x2 + (tension * c1);
			c2 = y2 + (tension * c2);
			k1 = x3 - (tension * k1);
			l1 = y3 - (tension * l1);

			_pathOperator.CurveTo(c1, c2, k1, l1, x3, y3);

			if (!_shapeStarted)
			{
				UpdateOpacity();
				_semaphore.Select(_pathOperator);
				UpdateStroke();
				if (_strokeColor != null)
					_pathOperator.Stroke = true;
				_pathOperator.OutPath();
				_semaphore.Select(null);
				_textOperator.ForceApplyMatrix();
			}
		}
		public void DrawEllipse(
			float x,
			float y,
			float width,
			float height)
		{
			DrawEllipse(x, y, width, height, PaintMode.Stroke);
		}
		/// <summary>
		/// Four 90-degree Bezier segments from angle 0 to 360, starting at the right-hand point
		/// (center x plus x radius, center y) and then closed. Empty boxes draw nothing.
		/// </summary>
		public void DrawEllipse(
			float x,
			float y,
			float width,
			float height,
			PaintMode mode)
		{
			if (width <= 0.0F || height <= 0.0F)
				return;

			FlushText();

			float xRadius = width / 2.0F;
			float yRadius = height / 2.0F;
			float xCenter = x + xRadius;
			float yCenter = y + yRadius;

			float startAngle = 0;
			float endAngle = 360;

			float startAngleRad;
			float sweepAngleRad;
			bool lineTo = true;
			while (startAngle < endAngle)
			{
				if (endAngle - startAngle < 90.0F)
				{
					startAngleRad = startAngle;
					sweepAngleRad = endAngle;
				}
				else
				{
					startAngleRad = startAngle;
					sweepAngleRad = startAngleRad + 90.0F;
				}
				startAngleRad = (float)(startAngleRad * Math.PI / 180.0);
				sweepAngleRad = (float)(sweepAngleRad * Math.PI / 180.0);

				float sinGA = (float)Math.Sin(startAngleRad);
				float cosGA = (float)Math.Cos(startAngleRad);
				float sinSA = (float)Math.Sin(sweepAngleRad);
				float cosSA = (float)Math.Cos(sweepAngleRad);

				float k = 4.0F * (float)(1.0 - Math.Cos((sweepAngleRad - startAngleRad) / 2.0F)) / (float)Math.Sin((sweepAngleRad - startAngleRad) / 2.0F) / 3.0F;

				float xs = ((xRadius * cosGA) + xCenter);
				float ys = ((yRadius * sinGA) + yCenter);
				float x1 = ((xRadius * (cosGA - k * sinGA)) + xCenter);
				float y1 = ((yRadius * (sinGA + k * cosGA)) + yCenter);
				float x2 = ((xRadius * (cosSA + k * sinSA)) + xCenter);
				float y2 = ((yRadius * (sinSA - k * cosSA)) + yCenter);
				float xe = ((xRadius * cosSA) + xCenter);
				float ye = ((yRadius * sinSA) + yCenter);

				if (lineTo)
				{
					lineTo = false;
					_pathOperator.MoveTo(xs, ys);
				}

				_pathOperator.CurveTo(x1, y1, x2, y2, xe, ye);

				startAngle += 90;
			}

			_pathOperator.ClosePath();

			if (!_shapeStarted)
			{
				switch (mode)
				{
					case PaintMode.Fill:
						if (_indirectBrush != null)
							BoundIndirectBrush(_pathOperator.Path.GetBounds());

						UpdateOpacity();
						_semaphore.Select(_pathOperator);
						UpdateFill(Target.Path);
						if (_fillColor != null || _fillPattern != null)
							_pathOperator.Fill = true;
						break;

					case PaintMode.Stroke:
						UpdateOpacity();
						_semaphore.Select(_pathOperator);
						UpdateStroke();
						if (_strokeColor != null)
							_pathOperator.Stroke = true;
						break;

					case PaintMode.FillStroke:
						if (_indirectBrush != null)
							BoundIndirectBrush(_pathOperator.Path.GetBounds());

						UpdateOpacity();
						_semaphore.Select(_pathOperator);
						UpdateFill(Target.Path);
						UpdateStroke();
						if (_fillColor != null || _fillPattern != null)
							_pathOperator.Fill = true;
						if (_strokeColor != null)
							_pathOperator.Stroke = true;
						break;

					case PaintMode.Clip:
						_semaphore.Select(_pathOperator);
						_pathOperator.Clip = true;
						break;
				}

				_pathOperator.OutPath();
				_semaphore.Select(null);
				_textOperator.ForceApplyMatrix();
			}
		}
		public void DrawImage(
			Graphics.Image image,
			float x,
			float y,
			float width,
			float height)
		{
			DrawImage(image, x, y, width, height, null, 1.0F);
		}
		public void DrawImage(
			Graphics.Image image,
			float x,
			float y,
			float width,
			float height,
			Color transparentColor)
		{
			DrawImage(image, x, y, width, height, transparentColor, 1.0F);
		}
		public void DrawImage(
			Graphics.Image image,
			float x,
			float y,
			float width,
			float height,
			float alpha)
		{
			DrawImage(image, x, y, width, height, null, alpha);
		}
		/// <summary>
		/// Alpha must lie in 0-1, and 0 draws nothing. The image is placed inside a saved state so
		/// the opacity change stays local. Pen and brush opacity are set to alpha just long enough
		/// for UpdateOpacity to write it, then put back. After the Restore, the tracked written
		/// opacities go back to their saved values to match the restored state. Sizes below 0.5 are
		/// raised to 0.5, so 0.2 by 10 becomes 0.5 by 10.
		/// </summary>
		public void DrawImage(
			Graphics.Image image,
			float x,
			float y,
			float width,
			float height,
			Color transparentColor,
			float alpha)
		{
			if (image == null)
				throw new ArgumentNullException("image");
			if (alpha < 0.0F || alpha > 1.0F)
				throw new ArgumentOutOfRangeException("alpha", "[0.0, 1.0]");

			if (alpha == 0.0F)
				return;

			FlushText();

			_semaphore.Select(_stateOperator);
			_stateOperator.Save();

			Image pdfImage = _page.GetImage(image);
			// Null, which the overloads without a color pass, is assigned as it is.
			pdfImage.TransparentColor = transparentColor;

			float savedStrokeOpacity = _strokeOpacity;
			float savedFillOpacity = _fillOpacity;
			// Skipped when both written opacities already equal alpha, for example alpha 1 with a
			// fully opaque state.
			if (alpha != _strokeOpacity || alpha != _fillOpacity)
			{
				float tempPenOpacity = _penOpacity;
				float tempBrushOpacity = _brushOpacity;
				_penOpacity = alpha;
				_brushOpacity = alpha;

				UpdateOpacity();

				_penOpacity = tempPenOpacity;
				_brushOpacity = tempBrushOpacity;
			}

			if (width < 0.5f)
				width = 0.5f;
			if (height < 0.5f)
				height = 0.5f;

			_semaphore.Select(_imageOperator);
			_imageOperator.SetPosition(x, y);
			_imageOperator.SetSize(width, height);
			_imageOperator.OutImage(pdfImage);

			_semaphore.Select(_stateOperator);
			_stateOperator.Restore();
			_strokeOpacity = savedStrokeOpacity;
			_fillOpacity = savedFillOpacity;

			_semaphore.Select(null);
			_textOperator.ForceApplyMatrix();
		}
		/// <summary>
		/// A straight segment, stroked when outside a shape; EndUnderline and EndStrikeout also
		/// draw through it.
		/// </summary>
		public void DrawLine(
			float x1,
			float y1,
			float x2,
			float y2)
		{
			FlushText();
			_pathOperator.MoveTo(x1, y1);
			_pathOperator.LineTo(x2, y2);

			if (!_shapeStarted)
			{
				UpdateOpacity();
				_semaphore.Select(_pathOperator);
				UpdateStroke();
				if (_strokeColor != null)
					_pathOperator.Stroke = true;
				_pathOperator.OutPath();
				_semaphore.Select(null);
				_textOperator.ForceApplyMatrix();
			}
		}
		/// <summary>
		/// An open polyline of two or more points, stroked when outside a shape.
		/// </summary>
		public void DrawLines(
			Point[] points)
		{
			if (points == null)
				throw new ArgumentNullException("points");
			if (points.Length < 2)
				throw new ArgumentOutOfRangeException("points", "[2, ...]");

			FlushText();

			_pathOperator.MoveTo(points[0].X, points[0].Y);
			int n = points.Length;
			for (int i = 1; i < n; i++)
			{
				_pathOperator.LineTo(points[i].X, points[i].Y);
			}

			if (!_shapeStarted)
			{
				UpdateOpacity();
				_semaphore.Select(_pathOperator);
				UpdateStroke();
				if (_strokeColor != null)
					_pathOperator.Stroke = true;
				_pathOperator.OutPath();
				_semaphore.Select(null);
				_textOperator.ForceApplyMatrix();
			}
		}
		public void DrawPie(
			float x,
			float y,
			float width,
			float height,
			float startAngle,
			float endAngle)
		{
			DrawPie(x, y, width, height, startAngle, endAngle, PaintMode.Stroke);
		}
		/// <summary>
		/// A wedge: it moves to the center, draws a line to the arc start, adds the arc segments as
		/// in DrawArc, then closes back to the center in every mode.
		/// </summary>
		public void DrawPie(
			float x,
			float y,
			float width,
			float height,
			float startAngle,
			float endAngle,
			PaintMode mode)
		{
			if (width <= 0.0F || height <= 0.0F)
				return;

			FlushText();

			while (endAngle < startAngle)
			{
				endAngle += 360;
			}

			if (startAngle == endAngle)
				return;

			float xRadius = width / 2.0F;
			float yRadius = height / 2.0F;
			float xCenter = x + xRadius;
			float yCenter = y + yRadius;

			_pathOperator.MoveTo(xCenter, yCenter);

			float startAngleRad;
			float sweepAngleRad;
			bool lineTo = true;
			while (startAngle < endAngle)
			{
				if (endAngle - startAngle < 90.0F)
				{
					startAngleRad = startAngle;
					sweepAngleRad = endAngle;
				}
				else
				{
					startAngleRad = startAngle;
					sweepAngleRad = startAngleRad + 90.0F;
				}
				startAngleRad = (float)(startAngleRad * Math.PI / 180.0);
				sweepAngleRad = (float)(sweepAngleRad * Math.PI / 180.0);

				float sinGA = (float)Math.Sin(startAngleRad);
				float cosGA = (float)Math.Cos(startAngleRad);
				float sinSA = (float)Math.Sin(sweepAngleRad);
				float cosSA = (float)Math.Cos(sweepAngleRad);

				float k = 4.0F * (float)(1.0 - Math.Cos((sweepAngleRad - startAngleRad) / 2.0F)) / (float)Math.Sin((sweepAngleRad - startAngleRad) / 2.0F) / 3.0F;

				float xs = ((xRadius * cosGA) + xCenter);
				float ys = ((yRadius * sinGA) + yCenter);
				float x1 = ((xRadius * (cosGA - k * sinGA)) + xCenter);
				float y1 = ((yRadius * (sinGA + k * cosGA)) + yCenter);
				float x2 = ((xRadius * (cosSA + k * sinSA)) + xCenter);
				float y2 = ((yRadius * (sinSA - k * cosSA)) + yCenter);
				float xe = ((xRadius * cosSA) + xCenter);
				float ye = ((yRadius * sinSA) + yCenter);

				if (lineTo)
				{
					lineTo = false;

					_pathOperator.LineTo(xs, ys);
				}

				_pathOperator.CurveTo(x1, y1, x2, y2, xe, ye);

				startAngle += 90;
			}

			_pathOperator.ClosePath();

			if (!_shapeStarted)
			{
				switch (mode)
				{
					case PaintMode.Fill:
						if (_indirectBrush != null)
							BoundIndirectBrush(_pathOperator.Path.GetBounds());

						UpdateOpacity();
						_semaphore.Select(_pathOperator);
						UpdateFill(Target.Path);
						if (_fillColor != null || _fillPattern != null)
							_pathOperator.Fill = true;
						break;

					case PaintMode.Stroke:
						UpdateOpacity();
						_semaphore.Select(_pathOperator);
						UpdateStroke();
						if (_strokeColor != null)
							_pathOperator.Stroke = true;
						break;

					case PaintMode.FillStroke:
						if (_indirectBrush != null)
							BoundIndirectBrush(_pathOperator.Path.GetBounds());

						UpdateOpacity();
						_semaphore.Select(_pathOperator);
						UpdateFill(Target.Path);
						UpdateStroke();
						if (_fillColor != null || _fillPattern != null)
							_pathOperator.Fill = true;
						if (_strokeColor != null)
							_pathOperator.Stroke = true;
						break;

					case PaintMode.Clip:
						_semaphore.Select(_pathOperator);
						_pathOperator.Clip = true;
						break;
				}

				_pathOperator.OutPath();
				_semaphore.Select(null);
				_textOperator.ForceApplyMatrix();
			}
		}
		public void DrawPolygon(
			Point[] points)
		{
			DrawPolygon(points, PaintMode.Stroke);
		}
		/// <summary>
		/// A closed polygon of three or more points; the closing edge comes from ClosePath.
		/// </summary>
		public void DrawPolygon(
			Point[] points,
			PaintMode mode)
		{
			if (points == null)
				throw new ArgumentNullException("points");
			if (points.Length < 3)
				throw new ArgumentOutOfRangeException("points", "[3, ...]");

			FlushText();

			_pathOperator.MoveTo(points[0].X, points[0].Y);
			int n = points.Length;
			for (int i = 1; i < n; i++)
			{
				_pathOperator.LineTo(points[i].X, points[i].Y);
			}

			_pathOperator.ClosePath();

			if (!_shapeStarted)
			{
				switch (mode)
				{
					case PaintMode.Fill:
						if (_indirectBrush != null)
							BoundIndirectBrush(_pathOperator.Path.GetBounds());

						UpdateOpacity();
						_semaphore.Select(_pathOperator);
						UpdateFill(Target.Path);
						if (_fillColor != null || _fillPattern != null)
							_pathOperator.Fill = true;
						break;

					case PaintMode.Stroke:
						UpdateOpacity();
						_semaphore.Select(_pathOperator);
						UpdateStroke();
						if (_strokeColor != null)
							_pathOperator.Stroke = true;
						break;

					case PaintMode.FillStroke:
						if (_indirectBrush != null)
							BoundIndirectBrush(_pathOperator.Path.GetBounds());

						UpdateOpacity();
						_semaphore.Select(_pathOperator);
						UpdateFill(Target.Path);
						UpdateStroke();
						if (_fillColor != null || _fillPattern != null)
							_pathOperator.Fill = true;
						if (_strokeColor != null)
							_pathOperator.Stroke = true;
						break;

					case PaintMode.Clip:
						_semaphore.Select(_pathOperator);
						_pathOperator.Clip = true;
						break;
				}

				_pathOperator.OutPath();
				_semaphore.Select(null);
				_textOperator.ForceApplyMatrix();
			}
		}
		public void DrawRectangle(
			float x,
			float y,
			float width,
			float height)
		{
			DrawRectangle(x, y, width, height, PaintMode.Stroke);
		}
		/// <summary>
		/// An axis-aligned rectangle path, closed; a width or height of zero or less draws nothing
		/// in any mode.
		/// </summary>
		public void DrawRectangle(
			float x,
			float y,
			float width,
			float height,
			PaintMode mode)
		{
			if (width <= 0.0F || height <= 0.0F)
				return;

			FlushText();

			float x1 = x;
			float y1 = y;
			float x2 = x1 + width;
			float y2 = y1 + height;

			_pathOperator.MoveTo(x1, y1);
			_pathOperator.LineTo(x2, y1);
			_pathOperator.LineTo(x2, y2);
			_pathOperator.LineTo(x1, y2);
			_pathOperator.ClosePath();

			if (!_shapeStarted)
			{
				switch (mode)
				{
					case PaintMode.Fill:
						if (_indirectBrush != null)
							BoundIndirectBrush(_pathOperator.Path.GetBounds());

						UpdateOpacity();
						_semaphore.Select(_pathOperator);
						UpdateFill(Target.Path);
						if (_fillColor != null || _fillPattern != null)
							_pathOperator.Fill = true;
						break;

					case PaintMode.Stroke:
						UpdateOpacity();
						_semaphore.Select(_pathOperator);
						UpdateStroke();
						if (_strokeColor != null)
							_pathOperator.Stroke = true;
						break;

					case PaintMode.FillStroke:
						if (_indirectBrush != null)
							BoundIndirectBrush(_pathOperator.Path.GetBounds());

						UpdateOpacity();
						_semaphore.Select(_pathOperator);
						UpdateFill(Target.Path);
						UpdateStroke();
						if (_fillColor != null || _fillPattern != null)
							_pathOperator.Fill = true;
						if (_strokeColor != null)
							_pathOperator.Stroke = true;
						break;

					case PaintMode.Clip:
						_semaphore.Select(_pathOperator);
						_pathOperator.Clip = true;
						break;
				}

				_pathOperator.OutPath();
				_semaphore.Select(null);
				_textOperator.ForceApplyMatrix();
			}
		}
		public void DrawRoundedRect(
			float x,
			float y,
			float width,
			float height,
			float ew,
			float eh)
		{
			DrawRoundedRect(x, y, width, height, ew, eh, PaintMode.Stroke);
		}
		/// <summary>
		/// A rectangle whose corners are quarter ellipses of size ew by eh. Negative corner sizes
		/// or an empty box draw nothing, and zero corners give square corners. The path runs
		/// clockwise on the page from the top edge: top, top-right corner, right, bottom-right,
		/// bottom, bottom-left, left, top-left.
		/// </summary>
		public void DrawRoundedRect(
			float x,
			float y,
			float width,
			float height,
			float ew,
			float eh,
			PaintMode mode)
		{
			if (width <= 0.0F ||
				height <= 0.0F ||
				ew < 0.0F ||
				eh < 0.0F)
			{
				return;
			}

			FlushText();

			float xRadius = ew / 2.0F;
			float yRadius = eh / 2.0F;

			// Edge end points: for x 0, width 100 and ew 20, the top edge runs from x 10 to x 90.
			float xCSP1 = x + xRadius;
			float yCSP1 = y;

			float xCSP2 = x + width - xRadius;
			float yCSP2 = y;

			float xCEP1 = x + width;
			float yCEP1 = y + yRadius;

			float xCEP2 = x + width;
			float yCEP2 = y + height - yRadius;

			float xCSP3 = x + width - xRadius;
			float yCSP3 = y + height;

			float xCSP4 = x + xRadius;
			float yCSP4 = y + height;

			float xCEP3 = x;
			float yCEP3 = y + height - yRadius;

			float xCEP4 = x;
			float yCEP4 = y + yRadius;

			float startAngleRad;
			float sweepAngleRad;
			float sinGA;
			float cosGA;
			float sinSA;
			float cosSA;
			float k;

			float xA1;
			float yA1;
			float xA2;
			float yA2;

			float xB1;
			float yB1;
			float xB2;
			float yB2;

			float xC1;
			float yC1;
			float xC2;
			float yC2;

			float xD1;
			float yD1;
			float xD2;
			float yD2;

			// Each corner uses one 90-degree segment with the same handle factor as DrawArc, about
			// 0.5523. y is negated because angle 90 must point up, and the result is then shifted
			// by the corner's center.
			startAngleRad = 0;
			sweepAngleRad = (float)(90 * Math.PI / 180.0);

			sinGA = (float)Math.Sin(startAngleRad);
			cosGA = (float)Math.Cos(startAngleRad);
			sinSA = (float)Math.Sin(sweepAngleRad);
			cosSA = (float)Math.Cos(sweepAngleRad);

			k = 4.0F * (float)(1.0 - Math.Cos((sweepAngleRad - startAngleRad) / 2.0F)) / (float)Math.Sin((sweepAngleRad - startAngleRad) / 2.0F) / 3.0F;

			// Top-right corner: the first control point (x + w - rx + 0.5523 rx, y) lies on the
			// top edge, and the second (x + w, y + ry - 0.5523 ry) lies on the right edge.
			xA1 = xRadius * (cosSA + k * sinSA);
			yA1 = yRadius * (sinSA - k * cosSA) * -1;
			xA2 = xRadius * (cosGA - k * sinGA);
			yA2 = yRadius * (sinGA + k * cosGA) * -1;
			xA1 = xA1 + xCSP2;
			yA1 = yA1 + yCEP1;
			xA2 = xA2 + xCSP2;
			yA2 = yA2 + yCEP1;

			startAngleRad = (float)(270 * Math.PI / 180.0);
			sweepAngleRad = (float)(360 * Math.PI / 180.0);

			sinGA = (float)Math.Sin(startAngleRad);
			cosGA = (float)Math.Cos(startAngleRad);
			sinSA = (float)Math.Sin(sweepAngleRad);
			cosSA = (float)Math.Cos(sweepAngleRad);

			k = 4.0F * (float)(1.0 - Math.Cos((sweepAngleRad - startAngleRad) / 2.0F)) / (float)Math.Sin((sweepAngleRad - startAngleRad) / 2.0F) / 3.0F;

			xB1 = xRadius * (cosSA + k * sinSA);
			yB1 = yRadius * (sinSA - k * cosSA) * -1;
			xB2 = xRadius * (cosGA - k * sinGA);
			yB2 = yRadius * (sinGA + k * cosGA) * -1;
			xB1 = xB1 + xCSP3;
			yB1 = yB1 + yCEP2;
			xB2 = xB2 + xCSP3;
			yB2 = yB2 + yCEP2;

			startAngleRad = (float)(180 * Math.PI / 180.0);
			sweepAngleRad = (float)(270 * Math.PI / 180.0);

			sinGA = (float)Math.Sin(startAngleRad);
			cosGA = (float)Math.Cos(startAngleRad);
			sinSA = (float)Math.Sin(sweepAngleRad);
			cosSA = (float)Math.Cos(sweepAngleRad);

			k = 4.0F * (float)(1.0 - Math.Cos((sweepAngleRad - startAngleRad) / 2.0F)) / (float)Math.Sin((sweepAngleRad - startAngleRad) / 2.0F) / 3.0F;

			xC1 = xRadius * (cosSA + k * sinSA);
			yC1 = yRadius * (sinSA - k * cosSA) * -1;
			xC2 = xRadius * (cosGA - k * sinGA);
			yC2 = yRadius * (sinGA + k * cosGA) * -1;
			xC1 = xC1 + xCSP4;
			yC1 = yC1 + yCEP3;
			xC2 = xC2 + xCSP4;
			yC2 = yC2 + yCEP3;

			startAngleRad = (float)(90 * Math.PI / 180.0);
			sweepAngleRad = (float)(180 * Math.PI / 180.0);

			sinGA = (float)Math.Sin(startAngleRad);
			cosGA = (float)Math.Cos(startAngleRad);
			sinSA = (float)Math.Sin(sweepAngleRad);
			cosSA = (float)Math.Cos(sweepAngleRad);

			k = 4.0F * (float)(1.0 - Math.Cos((sweepAngleRad - startAngleRad) / 2.0F)) / (float)Math.Sin((sweepAngleRad - startAngleRad) / 2.0F) / 3.0F;

			xD1 = xRadius * (cosSA + k * sinSA);
			yD1 = yRadius * (sinSA - k * cosSA) * -1;
			xD2 = xRadius * (cosGA - k * sinGA);
			yD2 = yRadius * (sinGA + k * cosGA) * -1;
			xD1 = xD1 + xCSP1;
			yD1 = yD1 + yCEP4;
			xD2 = xD2 + xCSP1;
			yD2 = yD2 + yCEP4;

			_pathOperator.MoveTo(xCSP1, yCSP1);
			_pathOperator.LineTo(xCSP2, yCSP2);
			_pathOperator.CurveTo(xA1, yA1, xA2, yA2, xCEP1, yCEP1);
			_pathOperator.LineTo(xCEP2, yCEP2);
			_pathOperator.CurveTo(xB1, yB1, xB2, yB2, xCSP3, yCSP3);
			_pathOperator.LineTo(xCSP4, yCSP4);
			_pathOperator.CurveTo(xC1, yC1, xC2, yC2, xCEP3, yCEP3);
			_pathOperator.LineTo(xCEP4, yCEP4);
			_pathOperator.CurveTo(xD1, yD1, xD2, yD2, xCSP1, yCSP1);
			_pathOperator.ClosePath();

			if (!_shapeStarted)
			{
				switch (mode)
				{
					case PaintMode.Fill:
						if (_indirectBrush != null)
							BoundIndirectBrush(_pathOperator.Path.GetBounds());

						UpdateOpacity();
						_semaphore.Select(_pathOperator);
						UpdateFill(Target.Path);
						if (_fillColor != null || _fillPattern != null)
							_pathOperator.Fill = true;
						break;

					case PaintMode.Stroke:
						UpdateOpacity();
						_semaphore.Select(_pathOperator);
						UpdateStroke();
						if (_strokeColor != null)
							_pathOperator.Stroke = true;
						break;

					case PaintMode.FillStroke:
						if (_indirectBrush != null)
							BoundIndirectBrush(_pathOperator.Path.GetBounds());

						UpdateOpacity();
						_semaphore.Select(_pathOperator);
						UpdateFill(Target.Path);
						UpdateStroke();
						if (_fillColor != null || _fillPattern != null)
							_pathOperator.Fill = true;
						if (_strokeColor != null)
							_pathOperator.Stroke = true;
						break;

					case PaintMode.Clip:
						_semaphore.Select(_pathOperator);
						_pathOperator.Clip = true;
						break;
				}

				_pathOperator.OutPath();
				_semaphore.Select(null);
				_textOperator.ForceApplyMatrix();
			}
		}
		/// <summary>
		/// Moves the text position forward without flushing or drawing; a following DrawString with
		/// no coordinates starts there.
		/// </summary>
		public void DrawSpacing(
			float width)
		{
			_posX += width;
		}
		/// <summary>
		/// Draws at the current text position, which the previous DrawString or DrawSpacing left at
		/// its end.
		/// </summary>
		public void DrawString(
			string text)
		{
			DrawString(_posX, _posY, text);
		}
		/// <summary>
		/// Appends text to the pending run when it starts where the run ends plus one space width,
		/// within 0.01, and adds that space to the buffer. So "Hello" at x 10 with width 30 and a
		/// space width of 3, followed by "World" at x 43, becomes one run "Hello World". Otherwise
		/// the run is flushed and a new one starts at (x, y). Without a font, the text is ignored.
		/// </summary>
		public void DrawString(
			float x,
			float y,
			string text)
		{
			if (text == null)
				throw new ArgumentNullException("text");

			if (_pdfFont == null)
				return;

			if (_textState.Buffer.Count > 0)
			{
				int sx = (int)(x * 100);
				int ex = (int)((_textState.X + _textState.Width + GetCharWidth(' ')) * 100);
				int sy = (int)(y * 100);
				int ey = (int)(_textState.Y * 100);
				if (Math.Abs(sx - ex) <= 1 && Math.Abs(sy - ey) <= 1)
				{
					_textState.Buffer.Add(' ');
				}
				else
				{
					FlushText();
					_textState.X = x;
					_textState.Y = y;
				}
			}
			else
			{
				_textState.X = x;
				_textState.Y = y;
			}

			// Splits decorations at a jump before the position moves past the new text.
			SetTextPosition(x, y);
			// The width includes char spacing for every character, so the run width matches what
			// GetCharWidth reports.
			_posX = x + GetStringWidth(text);
			_posY = y;
			_textState.Buffer.Add(text);
			_textState.Width = _posX - _textState.X;
		}
		/// <summary>
		/// Flushes first so the last run still gets its link area before the action is cleared.
		/// </summary>
		public void EndHyperlink()
		{
			FlushText();

			_hyperlinkStarted = false;
			_pdfAction = null;
		}
		/// <summary>
		/// Paints the path gathered since StartShape with the stored mode, using the same steps as
		/// the single Draw methods, and ends the shape. Without StartShape it does nothing.
		/// </summary>
		public void EndShape()
		{
			if (_shapeStarted)
			{
				switch (_shapePaintMode)
				{
					case PaintMode.Fill:
						if (_indirectBrush != null)
							BoundIndirectBrush(_pathOperator.Path.GetBounds());

						UpdateOpacity();
						_semaphore.Select(_pathOperator);
						UpdateFill(Target.Path);
						if (_fillColor != null || _fillPattern != null)
							_pathOperator.Fill = true;
						break;

					case PaintMode.Stroke:
						UpdateOpacity();
						_semaphore.Select(_pathOperator);
						UpdateStroke();
						if (_strokeColor != null)
							_pathOperator.Stroke = true;
						break;

					case PaintMode.FillStroke:
						if (_indirectBrush != null)
							BoundIndirectBrush(_pathOperator.Path.GetBounds());

						UpdateOpacity();
						_semaphore.Select(_pathOperator);
						UpdateFill(Target.Path);
						UpdateStroke();
						if (_fillColor != null || _fillPattern != null)
							_pathOperator.Fill = true;
						if (_strokeColor != null)
							_pathOperator.Stroke = true;
						break;

					case PaintMode.Clip:
						_semaphore.Select(_pathOperator);
						_pathOperator.Clip = true;
						break;
				}

				_pathOperator.OutPath();
				_semaphore.Select(null);
				_textOperator.ForceApplyMatrix();

				_shapeStarted = false;
			}
		}
		/// <summary>
		/// The Fill methods reuse the same path builders in Fill mode; the fill happens only if the
		/// brush yields a color or pattern.
		/// </summary>
		public void FillArc(
			float x,
			float y,
			float width,
			float height,
			float startAngle,
			float endAngle)
		{
			DrawArc(x, y, width, height, startAngle, endAngle, PaintMode.Fill);
		}
		public void FillBeziers(
			Point[] points)
		{
			DrawBeziers(points, PaintMode.Fill);
		}
		public void FillChord(
			float x,
			float y,
			float width,
			float height,
			float startAngle,
			float endAngle)
		{
			DrawChord(x, y, width, height, startAngle, endAngle, PaintMode.Fill);
		}
		public void FillClosedCurve(
			Point[] points,
			float tension)
		{
			DrawClosedCurve(points, tension, PaintMode.Fill);
		}
		public void FillEllipse(
			float x,
			float y,
			float width,
			float height)
		{
			DrawEllipse(x, y, width, height, PaintMode.Fill);
		}
		public void FillPie(
			float x,
			float y,
			float width,
			float height,
			float startAngle,
			float endAngle)
		{
			DrawPie(x, y, width, height, startAngle, endAngle, PaintMode.Fill);
		}
		public void FillPolygon(
			Point[] points)
		{
			DrawPolygon(points, PaintMode.Fill);
		}
		public void FillRectangle(
			float x,
			float y,
			float width,
			float height)
		{
			DrawRectangle(x, y, width, height, PaintMode.Fill);
		}
		public void FillRoundedRect(
			float x,
			float y,
			float width,
			float height,
			float ew,
			float eh)
		{
			DrawRoundedRect(x, y, width, height, ew, eh, PaintMode.Fill);
		}
		/// <summary>
		/// Finishes the page's output. Pending text and decorations are written first. Pen, brush
		/// and font are then cleared through their setters, and the page stream is attached to the
		/// document's file buffer. Afterwards pen, brush and font are all null.
		/// </summary>
		public void Flush()
		{
			FlushText();

			if (_underlineStarted)
				EndUnderline();
			if (_strikeoutStarted)
				EndStrikeout();
			
			Pen = null;
			Brush = null;
			Font = null;

			// Deselects the active operator before the stream is attached.
			_semaphore.Select(null);
			_page.Stream.Attach(_page.Document.FileBuffer);
		}
		/// <summary>
		/// Glyph widths are in thousandths of the font size: size 12, text scale 1 and a glyph
		/// width of 500 give 6, plus the char spacing. Without a font, every character measures 0.
		/// </summary>
		public float GetCharWidth(char ch)
		{
			if (_pdfFont != null)
				return ((_fontSize * _textOperator.Matrix.M11) * _pdfFont.GlyphWidth(ch) / 1000) + _charSpacing;
			else
				return 0.0F;
		}
		public float GetStringWidth(string text)
		{
			float width = 0.0F;
			int n = text.Length;
			for (int i = 0; i < n; i++)
			{
				char ch = text[i];
				// Control characters below 0x20 are measured as spaces.
				if (ch < 0x20)
					ch = ' ';

				width += GetCharWidth(ch);
			}
			return width;
		}
		public void LineTo(
			float x,
			float y)
		{
			if (_shapeStarted)
				_pathOperator.LineTo(x, y);
		}
		public void MoveTo(
			float x,
			float y)
		{
			if (_shapeStarted)
				_pathOperator.MoveTo(x, y);
		}
		/// <summary>
		/// Flushing first means the text drawn so far still gets its link; runs drawn while paused
		/// get no link area.
		/// </summary>
		public void PauseHyperlink()
		{
			FlushText();
			_hyperlinkPaused = true;
		}
		/// <summary>
		/// Restores the snapshot through the Font, Brush, Pen and CharSpacing setters, so their
		/// derived values, flushing and decoration handling run again. The matrix and written
		/// opacities are set directly to match the state that the stream Restore brings back. All
		/// apply flags are set because the restored stream state may not match what was last
		/// written.
		/// </summary>
		private void PopState()
		{
			State state = _states.Pop();
			Font = state.Font;
			Brush = state.Brush;
			Pen = state.Pen;
			CharSpacing = state.CharSpacing;
			_matrix = state.Matrix;
			_fillOpacity = state.FillOpacity;
			_strokeOpacity = state.StrokeOpacity;
			_alternateFill = state.AlternateFill;
			_applyFillColor = true;
			_applyFillPattern = true;
			_applyStrokeColor = true;
			_applyStrokeWidth = true;
			_applyStrokeCap = true;
			_applyStrokeMiterLimit = true;
			_applyStrokeJoin = true;
			_applyStrokePattern = true;
			_textOperator.ForceApplyFont();
			_textOperator.ForceApplyMatrix();
		}
		/// <summary>
		/// Does the same as RestoreState: it ends text and decorations, writes a Restore and pops
		/// the snapshot. Calls with no saved state are ignored, so extra restores do nothing.
		/// </summary>
		public void RestoreClip()
		{
			if (_states.Count > 0)
			{
				FlushText();

				if (_underlineStarted)
					EndUnderline();
				if (_strikeoutStarted)
					EndStrikeout();

				_semaphore.Select(_stateOperator);

				_stateOperator.Restore();

				_semaphore.Select(null);

				PopState();
			}
		}
		public void RestoreState()
		{
			if (_states.Count > 0)
			{
				FlushText();

				if (_underlineStarted)
					EndUnderline();
				if (_strikeoutStarted)
					EndStrikeout();

				_semaphore.Select(_stateOperator);

				_stateOperator.Restore();

				_semaphore.Select(null);

				PopState();
			}
		}
		public void ResumeHyperlink()
		{
			FlushText();
			_hyperlinkPaused = false;
		}
		/// <summary>
		/// Rotates by angle about (centerX, centerY), applied through Transform.
		/// </summary>
		public void Rotate(
			float centerX,
			float centerY,
			float angle)
		{
			Matrix matrix = new Matrix();
			matrix.RotateAt(angle, new Point(centerX, centerY), MatrixOrder.Append);
			Transform(matrix);
		}
		/// <summary>
		/// Pushes a snapshot, writes a Save, then writes a rectangle clip path that lasts until the
		/// matching RestoreClip or RestoreState. Afterwards every fill and stroke setting, and the
		/// text font and matrix, are forced to be written again.
		/// </summary>
		public void SaveClip(
			float x,
			float y,
			float width,
			float height)
		{
			FlushText();
			PushState();

			_semaphore.Select(_stateOperator);

			_stateOperator.Save();

			float x1 = x;
			float y1 = y;
			float x2 = x1 + width;
			float y2 = y1 + height;

			_semaphore.Select(_pathOperator);

			_pathOperator.MoveTo(x1, y1);
			_pathOperator.LineTo(x2, y1);
			_pathOperator.LineTo(x2, y2);
			_pathOperator.LineTo(x1, y2);
			_pathOperator.ClosePath();
			_pathOperator.Clip = true;
			_pathOperator.Alternate = _alternateFill;
			_pathOperator.OutPath();

			_semaphore.Select(null);

			_applyFillColor = true;
			_applyFillPattern = true;
			_applyStrokeColor = true;
			_applyStrokeWidth = true;
			_applyStrokeCap = true;
			_applyStrokeMiterLimit = true;
			_applyStrokeJoin = true;
			_applyStrokePattern = true;
			_textOperator.ForceApplyFont();
			_textOperator.ForceApplyMatrix();
		}
		/// <summary>
		/// Pushes a snapshot and writes a Save; each call pairs with one RestoreState.
		/// </summary>
		public void SaveState()
		{
			FlushText();
			PushState();

			_semaphore.Select(_stateOperator);

			_stateOperator.Save();

			_semaphore.Select(null);
			_textOperator.ForceApplyFont();
			_textOperator.ForceApplyMatrix();
		}
		/// <summary>
		/// Scale, Shear, Skew and Translate each build a one-step matrix and hand it to Transform,
		/// so it is prepended to the current matrix.
		/// </summary>
		public void Scale(
			float scaleX,
			float scaleY)
		{
			Matrix matrix = new Matrix();
			matrix.Scale(scaleX, scaleY, MatrixOrder.Append);
			Transform(matrix);
		}
		public void Shear(
			float shearX,
			float shearY)
		{
			Matrix matrix = new Matrix();
			matrix.Shear(shearX, shearY, MatrixOrder.Append);
			Transform(matrix);
		}
		public void Skew(
			float skewX,
			float skewY)
		{
			Matrix matrix = new Matrix();
			matrix.Skew(skewX, skewY, MatrixOrder.Append);
			Transform(matrix);
		}
		/// <summary>
		/// A null reference is ignored, and no hyperlink starts.
		/// </summary>
		public void StartHyperlink(
			string reference)
		{
			if (reference != null)
			{
				FlushText();

				_hyperlinkStarted = true;
				_pdfAction = _page.Document.GetURI(reference);
			}
		}
		/// <summary>
		/// Links to another page. The y value is flipped with the target page's height (height 792
		/// and y 100 give 692), matching the top-down coordinates used here. The action is
		/// registered with the document.
		/// </summary>
		public void StartHyperlink(
			int pageIndex,
			float x,
			float y)
		{
			FlushText();

			PdfPage page = _page.Document.Pages[pageIndex];

			_hyperlinkStarted = true;
			_pdfAction = new GotoAction(new Destination(page, x, page.Height - y));

			_page.Document.Add(_pdfAction);
		}
		public void StartShape(
			PaintMode mode)
		{
			StartShape(mode, false);
		}
		/// <summary>
		/// A second StartShape while one is open is ignored, so the first mode is kept.
		/// </summary>
		public void StartShape(
			PaintMode mode,
			bool clipToBounds)
		{
			if (!_shapeStarted)
			{
				FlushText();
				_shapeStarted = true;
				_shapePaintMode = mode;
				_clipToBounds = clipToBounds;
			}
		}
		/// <summary>
		/// Pending text is flushed first because it was laid out under the previous matrix.
		/// </summary>
		public void Transform(
			Matrix matrix)
		{
			if (matrix == null)
				throw new ArgumentNullException("matrix");

			FlushText();

			// The matrix is prepended to the tracked matrix and also emitted to the page, keeping
			// both in step.
			_matrix.Multiply(matrix, MatrixOrder.Prepend);

			_semaphore.Select(_stateOperator);
			_stateOperator.Transform(matrix);
			_semaphore.Select(null);
		}
		public void Translate(
			float offsetX,
			float offsetY)
		{
			Matrix matrix = new Matrix();
			matrix.Translate(offsetX, offsetY, MatrixOrder.Append);
			Transform(matrix);
		}
	}
}
