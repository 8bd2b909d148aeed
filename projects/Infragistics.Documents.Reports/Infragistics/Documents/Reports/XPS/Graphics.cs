/*
 * Turns drawing calls into XPS FixedPage markup, written through a Writer straight into the page's
 * stream. Shape calls either emit a Path element at once or, between StartShape and EndShape, add
 * to one shared path that is rendered at the end. Text is buffered as one run and written as a
 * Glyphs element by FlushText. For that reason almost every state change or drawing call flushes
 * first, so the output keeps the call order. SaveState, SaveClip, Transform and ClipPath open
 * nested Canvas elements that are tracked on a stack, and PopState closes them. Flush ends the
 * page: it closes the open elements and the FixedPage root, then calls Attach on the page.
 */
#region Using directives

using System;
using System.Collections;
using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Utils;

#endregion // Using directives

namespace Infragistics.Documents.Reports.XPS
{
	/// <summary>
	/// Represents the XPS Graphics Device.
	/// </summary>
	internal class Graphics : IXpsGraphics, IGraphics
	{
		#region Private fields

		#region Objects

		/// <summary>
		/// The target page. It supplies the output stream, the font and image resources, hyperlink
		/// registration and link targets.
		/// </summary>
		private XpsPage _page;
		/// <summary>
		/// Writes XML into the page stream. Its open elements must stay in step with _states: every
		/// Canvas it opens has one stack entry, and popping that entry closes the Canvas.
		/// </summary>
		private Writer _writer;
		/// <summary>
		/// Transform built up since the constructor reset it. The markup itself carries transforms
		/// as RenderTransform attributes, so this copy only feeds hyperlink rectangles and the
		/// Transformation property.
		/// </summary>
		private Matrix _matrix;
		//
		private TextState _textState;
		/// <summary>
		/// One entry per open Canvas element. PushState adds a RealState holding values to restore;
		/// Transform and ClipPath add a DummyState when they must open their own Canvas.
		/// </summary>
		private System.Collections.Generic.Stack<State> _states;

		#endregion // Objects

		#region States

		/// <summary>
		/// True only while the Canvas just opened by PushState has no child content. Transform and
		/// ClipPath can then put their attribute on that Canvas instead of opening another. Every
		/// method that writes a child element clears it.
		/// </summary>
		private bool _freshState;
		private Reports.Graphics.Font _font;
		private Brush _brush;
		/// <summary>
		/// Set only when the current brush is an IndirectBrush. Before each fill or text run, such
		/// a brush is turned into a concrete brush bounded to that shape or run.
		/// </summary>
		private IndirectBrush _indirectBrush;
		private Pen _pen;
		/// <summary>
		/// Shape being built. It is non-null between StartShape and EndShape, or briefly during one
		/// Draw/Fill/Clip call; while a caller owns it, drawing methods add to it instead of
		/// rendering.
		/// </summary>
		private Path _path;
		/// <summary>
		/// How _path is rendered once finished. Only whoever created the path sets it, so segments
		/// appended to a caller's shape use the caller's mode.
		/// </summary>
		private PaintMode _paintMode;

		/// <summary>
		/// Page-level font resource for _font. When it is null, DrawString draws nothing and does
		/// not move the pen.
		/// </summary>
		private Font _xpsFont;
		/// <summary>
		/// Link action given to the hyperlink areas of text runs while a hyperlink is open.
		/// EndHyperlink clears it.
		/// </summary>
		private Reports.XPS.Action _xpsAction;
		private float _fontSize;
		/// <summary>
		/// Ascent, descent and height are the font resource's ratios multiplied by the point size,
		/// so size 10 with an ascent ratio of 0.9 gives 9.
		/// </summary>
		private float _fontAscent;
		private float _fontDescent;
		private float _fontHeight;
		/// <summary>
		/// Horizontal stretch used as synthetic bold, either 1 or 1.15. It widens every measured
		/// glyph, and FlushText applies it through a RenderTransform.
		/// </summary>
		private float _boldFactor;
		/// <summary>
		/// Shear used as synthetic italic, either 0 or 0.35. FlushText applies it in the same
		/// matrix as the bold factor.
		/// </summary>
		private float _italicFactor;
		/// <summary>
		/// Started means an action is active. Paused keeps the action but stops FlushText from
		/// registering link areas until ResumeHyperlink.
		/// </summary>
		private bool _hyperlinkStarted;
		private bool _hyperlinkPaused;
		/// <summary>
		/// Underline and strikeout are drawn lazily. Start records where the line begins, and End
		/// draws from there to the current pen position.
		/// </summary>
		private bool _underlineStarted;
		private bool _strikeoutStarted;
		private float _underlineX;
		private float _underlineY;
		private float _strikeoutX;
		private float _strikeoutY;
		/// <summary>
		/// Text pen position, top of the line box. DrawString advances it by the string width, and
		/// DrawSpacing adds a gap.
		/// </summary>
		private float _posX;
		private float _posY;
		/// <summary>
		/// Extra width added to every character by GetCharWidth. It therefore affects measuring,
		/// run merging, Indices and the end of decoration lines.
		/// </summary>
		private float _charSpacing;
		/// <summary>
		/// Chooses FillMode.Alternate when true and FillMode.Winding when false. It is applied to
		/// each path when the path is rendered, not when it is started.
		/// </summary>
		private bool _alternateFill;
		private bool _clipToBounds;

		#endregion // States

		#endregion // Private fields

		#region Constructor and destructor

		/// <summary>
		/// Throws on a null page. Opens the FixedPage root, sized through PointsToPixels, which
		/// stays open until Flush.
		/// </summary>
		public Graphics(XpsPage page)
		{
			if (page == null) throw new ArgumentNullException("page");

			_page = page;

			_textState = new TextState();

			_writer = WriterFactory.CreateWriter(_page.Stream);
			_writer.StartElementWithNamespace("FixedPage", "http://schemas.microsoft.com/xps/2005/06");
			_writer.SetAttribute("Width", Converter.PointsToPixels(_page.Width));
			_writer.SetAttribute("Height", Converter.PointsToPixels(_page.Height));
			_writer.SetAttribute("xml:lang", "en-US");

			_matrix = new Matrix();
			_states = new System.Collections.Generic.Stack<State>();

			// New shapes default to the alternate fill rule.
			_alternateFill = true;
			// _freshState is still false here, so this opens a Canvas with a 1.333 RenderTransform
			// that wraps all later page content, and pushes a DummyState for it.
			this.Transform(new Matrix(1.333f, 0f, 0f, 1.333f, 0f, 0f));
			// The reset leaves _matrix at identity, so the page-level scale above is left out of
			// hyperlink rectangles and out of Transformation.
			_matrix.Reset();
		} // Graphics()

		#endregion // Constructor and destructor

		#region Public properties

		// IGraphics + internal
		public bool AlternateFill
		{
			get { return _alternateFill; }
			set { _alternateFill = value; }
		} // AlternateFill

		// IGraphics + internal
		public Brush Brush
		{
			get { return _brush; }
			set
			{
				// Setting the same brush again does nothing, so no flush and no decoration restart
				// happen.
				if (_brush != value)
				{
					// The buffered run was measured and is waiting to be drawn with the old brush,
					// so it is written before the change.
					this.FlushText();

					// EndUnderline takes its colour from the still-current old brush. The line
					// drawn so far keeps the old colour, and the restart from the pen position
					// draws the rest with the new one.
					if (_underlineStarted)
					{
						this.EndUnderline();
						this.StartUnderline();
					} // if

					if (_strikeoutStarted)
					{
						this.EndStrikeout();
						this.StartStrikeout();
					} // if

					_indirectBrush = null;
					_brush = value;
					// The type test is false for null, so _indirectBrush stays null when no brush
					// or a plain brush is set.
					if (_brush != null && _brush is IndirectBrush) _indirectBrush = (IndirectBrush)_brush;
				} // if
			} // set
		} // Brush

		// IGraphics + internal
		public float CharSpacing
		{
			get { return _charSpacing; }
			set
			{
				// A spacing change alters every later character width, so text measured with the
				// old spacing is flushed first.
				if (_charSpacing != value)
				{
					this.FlushText();
					_charSpacing = value;
				} // if
			} // set
		} // CharSpacing

		// IGraphics + internal
		public Reports.Graphics.Font Font
		{
			get { return _font; }
			set
			{
				// Reference inequality drives the update; assigning the same Font object again
				// does nothing.
				if (_font != value)
				{
					this.FlushText();

					// The decorations are ended before _font changes, because EndUnderline and
					// EndStrikeout read _font.Style and _fontSize for thickness and double-line
					// layout.
					if (_underlineStarted) this.EndUnderline();
					if (_strikeoutStarted) this.EndStrikeout();

					_font = value;

					if (_font != null)
					{
						// The page hands out the font resource; name, size and style are then
						// written onto it, so the object is shared with the page.
						_xpsFont = _page.GetFont(_font);

						_fontSize = _font.Size;
						_fontAscent = _fontSize * _xpsFont.Ascent;
						_fontDescent = _fontSize * _xpsFont.Descent;
						_fontHeight = _fontSize * _xpsFont.Height;

						_xpsFont.Name = _font.Name;
						_xpsFont.Size = _fontSize;
						_xpsFont.Style = _font.Style;

						bool bold = ((_xpsFont.Style & FontStyle.Bold) == FontStyle.Bold);
						bool boldEmbedded = ((_xpsFont.InternalStyle & FontStyle.Bold) == FontStyle.Bold);
						// Bold is synthesized only when the requested style has Bold and the font
						// resource's own InternalStyle lacks it, so an embedded bold face is not
						// widened twice.
						if (bold && !boldEmbedded) _boldFactor = 1.15f; else _boldFactor = 1f;

						bool italic = ((_xpsFont.Style & FontStyle.Italic) == FontStyle.Italic);
						bool italicEmbedded = ((_xpsFont.InternalStyle & FontStyle.Italic) == FontStyle.Italic);
						// Same test for italic: only a missing italic face gets the 0.35 shear.
						if (italic && !italicEmbedded) _italicFactor = 0.35f; else _italicFactor = 0f;

						// Single and double underline share one start point; EndUnderline later
						// reads the style to decide whether to draw two lines.
						if ((_font.Style & FontStyle.Underline) == FontStyle.Underline || (_font.Style & FontStyle.DoubleUnderline) == FontStyle.DoubleUnderline)
						{
							this.StartUnderline();
						} // if

						if ((_font.Style & FontStyle.Strikeout) == FontStyle.Strikeout || (_font.Style & FontStyle.DoubleStrikeout) == FontStyle.DoubleStrikeout)
						{
							this.StartStrikeout();
						} // if
					}
					else
					{
						// Metric fields keep the previous font's values; with _xpsFont null,
						// GetCharWidth returns 0 and DrawString returns early.
						_xpsFont = null;
					} // if
				} // if
			} // set
		} // Font

		// IGraphics + internal
		public FontMetrics FontMetrics
		{
			get { return new FontMetrics(_fontAscent, _fontDescent, _fontHeight); }
		} // FontMetrics

		// internal
		public bool HyperlinkPaused
		{
			get { return _hyperlinkPaused; }
		} // HyperlinkPaused

		// internal
		public bool HyperlinkStarted
		{
			get { return _hyperlinkStarted; }
		} // HyperlinkStarted

		// IXpsGraphics
		public IXpsPage Page
		{
			get { return _page; }
		} // Page

		// IGraphics + internal
		public Pen Pen
		{
			get { return _pen; }
			set
			{
				if (_pen != value)
				{
					this.FlushText();
					_pen = value;
				} // if
			} // set
		} // Pen

		// IGraphics + internal
		public Point TextPosition
		{
			get { return new Point(_posX, _posY); }
			set
			{
				// Throws on null. Otherwise the pen moves only when the new point differs by more
				// than 0.01 on some axis.
				if (value == null) throw new ArgumentNullException();
				this.SetTextPosition(value.X, value.Y);
			} // set
		} // TextPosition

		// IGraphics + internal
		public Matrix Transformation
		{
			// Returns a copy, so callers cannot change the internal matrix through it.
			get { return _matrix.Clone(); }
		} // Transformation

		#endregion // Public properties

		#region Public methods

		// internal
		public void AddHyperlinkArea(float x, float y, float width, float height)
		{
			// When FlushText calls this, its Flushing flag is set, so this FlushText returns at
			// once instead of recursing.
			this.FlushText();

			// Only scale and offset are applied, giving an axis-aligned rectangle; rotation and
			// shear terms are not used. For example, M11=2 and OffsetX=10 map x=5 to 20.
			float rectX = x * _matrix.M11 + _matrix.OffsetX;
			float rectY = y * _matrix.M22 + _matrix.OffsetY;
			float rectW = width * _matrix.M11;
			float rectH = height * _matrix.M22;

			_page.AddHyperlink(new Rectangle(rectX, rectY, rectW, rectH), _xpsAction);
		} // AddHyperlinkArea()

		// IGraphics
		public void ClipArc(
			float x,
			float y,
			float width,
			float height,
			float startAngle,
			float endAngle)
		{
			// The Clip variants reuse the shape builders with PaintMode.Clip. The finished path
			// becomes a Clip attribute on a Canvas, through ClipPath, instead of a Path element.
			this.DrawArc(x, y, width, height, startAngle, endAngle, PaintMode.Clip);
		} // ClipArc()

		// IGraphics
		public void ClipBeziers(
			Point[] points)
		{
			this.DrawBeziers(points, PaintMode.Clip);
		} // ClipBeziers()

		// IGraphics
		public void ClipChord(
			float x,
			float y,
			float width,
			float height,
			float startAngle,
			float endAngle)
		{
			this.DrawChord(x, y, width, height, startAngle, endAngle, PaintMode.Clip);
		} // ClipChord()

		// IGraphics
		public void ClipClosedCurve(
			Point[] points,
			float tension)
		{
			this.DrawClosedCurve(points, tension, PaintMode.Clip);
		} // ClipClosedCurve()

		// IGraphics
		public void ClipEllipse(
			float x,
			float y,
			float width,
			float height)
		{
			this.DrawEllipse(x, y, width, height, PaintMode.Clip);
		} // ClipEllipse()

		// IGraphics
		public void ClipPie(
			float x,
			float y,
			float width,
			float height,
			float startAngle,
			float endAngle)
		{
			this.DrawPie(x, y, width, height, startAngle, endAngle, PaintMode.Clip);
		} // ClipPie()

		// IGraphics + internal
		public void ClipPolygon(
			Point[] points)
		{
			this.DrawPolygon(points, PaintMode.Clip);
		} // ClipPolygon()

		// internal
		public void DrawPolygon(
			Point[] points,
			PaintMode mode)
		{
			// Needs at least three points; a null array or fewer points throws.
			if (points == null) throw new ArgumentNullException("points");
			if (points.Length < 3) throw new ArgumentOutOfRangeException("points", "[3, ...]");

			this.FlushText();

			// unblockable
			bool generateShape = false;
			// If no shape is open, this call owns a new path and renders it below. Otherwise the
			// polygon is appended to the caller's shape and drawn at EndShape with the caller's
			// mode.
			if (_path == null)
			{
				_path = new Path();
				_paintMode = mode;
				generateShape = true;
			} // if

			_path.MoveTo(points[0].X, points[0].Y);
			int len = points.Length;
			for (int i = 1; i < len; i++)
			{
				_path.LineTo(points[i].X, points[i].Y);
			} // for

			// The polygon is always closed, even when only stroked, so the outline returns to the
			// first point.
			_path.ClosePath();

			if (generateShape)
			{
				if (_alternateFill) _path.Mode = FillMode.Alternate;
				else _path.Mode = FillMode.Winding;
				switch (_paintMode)
				{
					case PaintMode.Fill:
						this.DrawPath(true, false);
						break;

					case PaintMode.Stroke:
						this.DrawPath(false, true);
						break;

					case PaintMode.FillStroke:
						this.DrawPath(true, true);
						break;

					case PaintMode.Clip:
						this.ClipPath();
						break;
				} // switch

				// Clearing _path ends ownership so the next drawing call starts its own shape.
				_path = null;
			} // if
		} // DrawPolygon()

		// IGraphics
		public void ClipRectangle(
			float x,
			float y,
			float width,
			float height)
		{
			this.DrawRectangle(x, y, width, height, PaintMode.Clip);
		} // ClipRectangle()

		// IGraphics
		public void ClipRoundedRect(
			float x,
			float y,
			float width,
			float height,
			float ew,
			float eh)
		{
			this.DrawRoundedRect(x, y, width, height, ew, eh, PaintMode.Clip);
		} // ClipRoundedRect()

		// IGraphics
		public void ClosePath()
		{
			// These path builders work only inside a StartShape/EndShape pair; with no open shape
			// they are ignored.
			if (_path != null) _path.ClosePath();
		} // ClosePath()

		// IGraphics
		public void CurveTo(
			float x1,
			float y1,
			float x2,
			float y2,
			float x3,
			float y3)
		{
			if (_path != null) _path.CurveTo(x1, y1, x2, y2, x3, y3);
		} // CurveTo()

		// IGraphics + internal
		public void DrawArc(
			float x,
			float y,
			float width,
			float height,
			float startAngle,
			float endAngle)
		{
			// The plain Draw variants stroke with the current pen.
			this.DrawArc(x, y, width, height, startAngle, endAngle, PaintMode.Stroke);
		} // DrawArc()

		// internal
		public void DrawArc(
			float x,
			float y,
			float width,
			float height,
			float startAngle,
			float endAngle,
			PaintMode mode)
		{
			// A zero or negative width or height draws nothing and does not flush text.
			if (width <= 0f || height <= 0f) return;

			this.FlushText();

			// Brings the end angle past the start, so the sweep always runs forward. For example,
			// start 300 and end 30 become 300 to 390, a 90-degree sweep across 0.
			while (endAngle < startAngle)
			{
				endAngle += 360f;
			} // while

			// Equal angles draw nothing. A full ring needs end = start + 360.
			if (startAngle == endAngle) return;

			// unblockable
			bool generateShape = false;
			if (_path == null)
			{
				_path = new Path();
				_paintMode = mode;
				generateShape = true;
			} // if

			float rx = width / 2f;
			float ry = height / 2f;
			float ax = x + rx;
			float ay = y + ry;
			// For fill or clip, the path starts at the centre and joins the arc with a line; the
			// close below then returns to the centre, so the filled area is a wedge.
			if (mode != PaintMode.Stroke) _path.MoveTo(ax, ay);
			float start, end;
			bool firstPoint = true;
			// The sweep is split into pieces of at most 90 degrees, each approximated by one cubic
			// Bezier. For example, 0 to 200 gives 0–90, 90–180 and 180–200.
			while (startAngle < endAngle)
			{
				if (endAngle - startAngle < 90f)
				{
					start = startAngle;
					end = endAngle;
				}
				else
				{
					start = startAngle;
					end = start + 90f;
				} // if

				// angles in rad
				start = (float)(start * (Math.PI / 180.0));
				end = (float)(end * (Math.PI / 180.0));

				float deltaStart = (float)Math.Sin(start);
				float deltaKappaStart = (float)Math.Cos(start);
				float deltaEnd = (float)Math.Sin(end);
				float deltaKappaEnd = (float)Math.Cos(end);

				// kappa is 4/3·(1−cos(θ/2))/sin(θ/2), which equals 4/3·tan(θ/4): the handle length
				// for a unit-circle arc of angle θ. For a 90-degree piece it is about 0.5523.
				float kappa = 4f * (float)(1d - Math.Cos((end - start) / 2f)) / (float)Math.Sin((end - start) / 2f) / 3f;

				// Points sit at (cos, sin) scaled by the radii around the centre. On the y-down
				// page, growing angles run clockwise; the handles lie kappa along the tangent at
				// each end.
				float rdeltastart_x = rx * deltaKappaStart;
				float rdeltastart_y = ry * deltaStart;

				float rdeltastart_kappa_x = rx * (deltaKappaStart - kappa * deltaStart);
				float rdeltastart_kappa_y = ry * (deltaStart + kappa * deltaKappaStart);

				float rdeltaend_kappa_x = rx * (deltaKappaEnd + kappa * deltaEnd);
				float rdeltaend_kappa_y = ry * (deltaEnd - kappa * deltaKappaEnd);

				float rdeltaend_x = rx * deltaKappaEnd;
				float rdeltaend_y = ry * deltaEnd;

				// Only the first piece needs its start point: a MoveTo when stroking, or a LineTo
				// from the centre when filling or clipping.
				if (firstPoint)
				{
					firstPoint = false;
					if (mode == PaintMode.Stroke) _path.MoveTo(ax + rdeltastart_x, ay + rdeltastart_y);
					else _path.LineTo(ax + rdeltastart_x, ay + rdeltastart_y);
				} // if

				_path.CurveTo(ax + rdeltastart_kappa_x, ay + rdeltastart_kappa_y,
							  ax + rdeltaend_kappa_x, ay + rdeltaend_kappa_y,
							  ax + rdeltaend_x, ay + rdeltaend_y);

				// The last, shorter piece pushes startAngle past endAngle, which ends the loop.
				startAngle += 90f;
			} // while

			if (generateShape)
			{
				// The close is added only when this call owns the path and does not stroke. An arc
				// appended to a caller's shape is left open.
				if (_paintMode != PaintMode.Stroke) _path.ClosePath();
				if (_alternateFill) _path.Mode = FillMode.Alternate;
				else _path.Mode = FillMode.Winding;
				switch (_paintMode)
				{
					case PaintMode.Fill:
						this.DrawPath(true, false);
						break;

					case PaintMode.Stroke:
						this.DrawPath(false, true);
						break;

					case PaintMode.FillStroke:
						this.DrawPath(true, true);
						break;

					case PaintMode.Clip:
						this.ClipPath();
						break;
				} // switch

				_path = null;
			} // if
		} // DrawArc()

		// IGraphics + internal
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
			// Always stroked. When a shape is open, the curve is added as a separate subpath
			// starting at the first point.
			this.FlushText();

			// unblockable
			bool generateShape = false;
			if (_path == null)
			{
				_path = new Path();
				_paintMode = PaintMode.Stroke;
				generateShape = true;
			} // if

			_path.MoveTo(x1, y1);
			_path.CurveTo(x2, y2, x3, y3, x4, y4);

			if (generateShape)
			{
				this.DrawPath(false, true);
				_path = null;
			} // if
		} // DrawBezier()

		// IGraphics + internal
		public void DrawBeziers(
			Point[] points)
		{
			this.DrawBeziers(points, PaintMode.Stroke);
		} // DrawBeziers()

		// internal
		public void DrawBeziers(
			Point[] points,
			PaintMode mode)
		{
			if (points == null) throw new ArgumentNullException("points");

			this.FlushText();

			int len = points.Length;
			// Needs 1 + 3n points with n ≥ 1: one start point, then three points per curve. For
			// example, 7 points give 2 curves, while 5 points throw.
			if (len < 4 || (len - 1) % 3 != 0) throw new ArgumentOutOfRangeException("points", "[4, ...] AND MOD 3");

			// unblockable
			bool generateShape = false;
			if (_path == null)
			{
				_path = new Path();
				_paintMode = mode;
				generateShape = true;
			} // if

			float x0 = points[0].X;
			float y0 = points[0].Y;
			_path.MoveTo(x0, y0);

			// Shrinking len by 2 keeps i+2 inside the array. With 7 points, len becomes 5 and the
			// loop runs for i = 1 and i = 4.
			len -= 2;
			float x1, y1, x2, y2, x3, y3;
			for (int i = 1; i < len; i += 3)
			{
				x1 = points[i].X;
				y1 = points[i].Y;
				x2 = points[i + 1].X;
				y2 = points[i + 1].Y;
				x3 = points[i + 2].X;
				y3 = points[i + 2].Y;

				_path.CurveTo(x1, y1, x2, y2, x3, y3);
			} // for

			if (generateShape)
			{
				if (_alternateFill) _path.Mode = FillMode.Alternate;
				else _path.Mode = FillMode.Winding;
				switch (_paintMode)
				{
					case PaintMode.Fill:
						this.DrawPath(true, false);
						break;

					case PaintMode.Stroke:
						this.DrawPath(false, true);
						break;

					case PaintMode.FillStroke:
						this.DrawPath(true, true);
						break;

					case PaintMode.Clip:
						this.ClipPath();
						break;
				} // switch

				_path = null;
			} // if
		} // DrawBeziers()

		// IGraphics + internal
		public void DrawChord(
			float x,
			float y,
			float width,
			float height,
			float startAngle,
			float endAngle)
		{
			this.DrawChord(x, y, width, height, startAngle, endAngle, PaintMode.Stroke);
		} // DrawChord()

		// internal
		public void DrawChord(
			float x,
			float y,
			float width,
			float height,
			float startAngle,
			float endAngle,
			PaintMode mode)
		{
			// Built like DrawArc, with two differences: it always moves to the first arc point,
			// and it always closes, so the straight chord is part of the outline even when
			// stroked.
			if (width <= 0f || height <= 0f) return;

			this.FlushText();

			while (endAngle < startAngle)
			{
				endAngle += 360f;
			} // while

			if (startAngle == endAngle) return;

			// unblockable
			bool generateShape = false;
			if (_path == null)
			{
				_path = new Path();
				_paintMode = mode;
				generateShape = true;
			} // if

			float rx = width / 2f;
			float ry = height / 2f;
			float ax = x + rx;
			float ay = y + ry;
			float start, end;
			bool firstPoint = true;
			while (startAngle < endAngle)
			{
				if (endAngle - startAngle < 90f)
				{
					start = startAngle;
					end = endAngle;
				}
				else
				{
					start = startAngle;
					end = start + 90f;
				} // if

				// angles in rad
				start = (float)(start * (Math.PI / 180.0));
				end = (float)(end * (Math.PI / 180.0));

				float deltaStart = (float)Math.Sin(start);
				float deltaKappaStart = (float)Math.Cos(start);
				float deltaEnd = (float)Math.Sin(end);
				float deltaKappaEnd = (float)Math.Cos(end);

				float kappa = 4f * (float)(1d - Math.Cos((end - start) / 2f)) / (float)Math.Sin((end - start) / 2f) / 3f;

				float rdeltastart_x = rx * deltaKappaStart;
				float rdeltastart_y = ry * deltaStart;

				float rdeltastart_kappa_x = rx * (deltaKappaStart - kappa * deltaStart);
				float rdeltastart_kappa_y = ry * (deltaStart + kappa * deltaKappaStart);

				float rdeltaend_kappa_x = rx * (deltaKappaEnd + kappa * deltaEnd);
				float rdeltaend_kappa_y = ry * (deltaEnd - kappa * deltaKappaEnd);

				float rdeltaend_x = rx * deltaKappaEnd;
				float rdeltaend_y = ry * deltaEnd;

				if (firstPoint)
				{
					firstPoint = false;
					_path.MoveTo(ax + rdeltastart_x, ay + rdeltastart_y);
				} // if

				_path.CurveTo(ax + rdeltastart_kappa_x, ay + rdeltastart_kappa_y,
							  ax + rdeltaend_kappa_x, ay + rdeltaend_kappa_y,
							  ax + rdeltaend_x, ay + rdeltaend_y);

				startAngle += 90f;
			} // while

			// The close runs even when appending to a caller's shape, unlike DrawArc, which closes
			// only its own shapes.
			_path.ClosePath();

			if (generateShape)
			{
				if (_alternateFill) _path.Mode = FillMode.Alternate;
				else _path.Mode = FillMode.Winding;
				switch (_paintMode)
				{
					case PaintMode.Fill:
						this.DrawPath(true, false);
						break;

					case PaintMode.Stroke:
						this.DrawPath(false, true);
						break;

					case PaintMode.FillStroke:
						this.DrawPath(true, true);
						break;

					case PaintMode.Clip:
						this.ClipPath();
						break;
				} // switch

				_path = null;
			} // if
		} // DrawChord()

		// IGraphics
		public void DrawClosedCurve(
			Point[] points,
			float tension)
		{
			this.DrawClosedCurve(points, tension, PaintMode.Stroke);
		} // DrawClosedCurve()

		// internal
		public void DrawClosedCurve(
			Point[] points,
			float tension,
			PaintMode mode)
		{
			if (points == null) throw new ArgumentNullException("points");
			// Needs at least four points, although the closed loop itself would work with fewer.
			if (points.Length < 4) throw new ArgumentOutOfRangeException("points", "[4, ...]");

			this.FlushText();

			// unblockable
			bool generateShape = false;
			if (_path == null)
			{
				_path = new Path();
				_paintMode = mode;
				generateShape = true;
			} // if

			float x0, y0, x1, y1, x2, y2, x3, y3, c1, c2, c3, c4;
			int len = points.Length;
			// One curve per point i, from P[i] to P[i+1] with wrap-around, so n points give n
			// curves and the last one ends back on P[0]. No ClosePath is added.
			for (int i = 0; i < len; i++)
			{
				if (i == 0)
				{
					x0 = points[len - 1].X;
					y0 = points[len - 1].Y;
				}
				else
				{
					x0 = points[i - 1].X;
					y0 = points[i - 1].Y;
				} // if

				x1 = points[i].X;
				y1 = points[i].Y;

				// Neighbour indices wrap. With 4 points, i=2 uses indices 3 and 0, and i=3 uses 0
				// and 1, so the final curve runs P3→P0 with P2 and P1 shaping it.
				int i1 = i + 1;
				int i2 = i + 2;
				if (i2 >= len) i2 = 0;
				if (i1 >= len)
				{
					i1 = 0;
					i2 = 1;
				} // if

				x2 = points[i1].X;
				y2 = points[i1].Y;

				x3 = points[i2].X;
				y3 = points[i2].Y;

				// Each handle follows the tangent at its end point: half the difference of that
				// point's neighbours, scaled by tension. Tension 0 collapses the handles onto the
				// points and gives straight segments.
				c1 = x1 + tension * ((x2 - x0) / 2f);
				c2 = y1 + tension * ((y2 - y0) / 2f);
				c3 = x2 - tension * ((x3 - x1) / 2f);
				c4 = y2 - tension * ((y3 - y1) / 2f);

				if (i == 0) _path.MoveTo(x1, y1);
				_path.CurveTo(c1, c2, c3, c4, x2, y2);
			} // for

			if (generateShape)
			{
				if (_alternateFill) _path.Mode = FillMode.Alternate;
				else _path.Mode = FillMode.Winding;
				switch (_paintMode)
				{
					case PaintMode.Fill:
						this.DrawPath(true, false);
						break;

					case PaintMode.Stroke:
						this.DrawPath(false, true);
						break;

					case PaintMode.FillStroke:
						this.DrawPath(true, true);
						break;

					case PaintMode.Clip:
						this.ClipPath();
						break;
				} // switch

				_path = null;
			} // if
		} // DrawClosedCurve()

		// IGraphics
		public void DrawCurve(
			Point[] points,
			float tension)
		{
			// Open curve, always stroked. Needs at least four points.
			if (points == null) throw new ArgumentNullException("points");
			if (points.Length < 4) throw new ArgumentOutOfRangeException("points", "[4, ...]");

			this.FlushText();

			// unblockable
			bool generateShape = false;
			if (_path == null)
			{
				_path = new Path();
				_paintMode = PaintMode.Stroke;
				generateShape = true;
			} // if

			float x0 = points[0].X;
			float y0 = points[0].Y;
			float x1 = points[1].X;
			float y1 = points[1].Y;
			float x2 = points[2].X;
			float y2 = points[2].Y;
			float x3, y3;

			// The first segment has no point before P0, so P0 stands in for its own predecessor
			// and the start tangent is (P1−P0)/2·tension.
			float c1 = x0 + tension * ((x1 - x0) / 2f);
			float c2 = y0 + tension * ((y1 - y0) / 2f);
			float c3 = x1 - tension * ((x2 - x0) / 2f);
			float c4 = y1 - tension * ((y2 - y0) / 2f);

			_path.MoveTo(x0, y0);
			_path.CurveTo(c1, c2, c3, c4, x1, y1);

			// The middle segments run P[i]→P[i+1] for i from 1 to n−3. With 4 points, the loop
			// draws only P1→P2.
			int len = points.Length - 2;
			for (int i = 1; i < len; i++)
			{
				x0 = points[i - 1].X;
				y0 = points[i - 1].Y;
				x1 = points[i].X;
				y1 = points[i].Y;
				x2 = points[i + 1].X;
				y2 = points[i + 1].Y;
				x3 = points[i + 2].X;
				y3 = points[i + 2].Y;

				c1 = x1 + tension * ((x2 - x0) / 2f);
				c2 = y1 + tension * ((y2 - y0) / 2f);
				c3 = x2 - tension * ((x3 - x1) / 2f);
				c4 = y2 - tension * ((y3 - y1) / 2f);

				_path.CurveTo(c1, c2, c3, c4, x2, y2);
			} // for

			// len returns to the point count, and the final segment P[n−2]→P[n−1] uses P[n−1] as
			// its own successor, mirroring the first segment.
			len += 2;
			x1 = points[len - 3].X;
			y1 = points[len - 3].Y;
			x2 = points[len - 2].X;
			y2 = points[len - 2].Y;
			x3 = points[len - 1].X;
			y3 = points[len - 1].Y;

			c1 = x2 + tension * ((x3 - x1) / 2f);
			c2 = y2 + tension * ((y3 - y1) / 2f);
			c3 = x3 - tension * ((x3 - x2) / 2f);
			c4 = y3 - tension * ((y3 - y2) / 2f);

			_path.CurveTo(c1, c2, c3, c4, x3, y3);

			if (generateShape)
			{
				this.DrawPath(false, true);
				_path = null;
			} // if
		} // DrawCurve()

		// IGraphics
		public void DrawEllipse(
			float x,
			float y,
			float width,
			float height)
		{
			this.DrawEllipse(x, y, width, height, PaintMode.Stroke);
		} // DrawEllipse()

		// internal
		public void DrawEllipse(
			float x,
			float y,
			float width,
			float height,
			PaintMode mode)
		{
			// Four 90-degree Beziers starting at angle 0, the rightmost point, then going
			// clockwise on the y-down page. The loop always runs exactly four times and uses the
			// same kappa, about 0.5523.
			if (width <= 0f || height <= 0f) return;

			this.FlushText();

			// unblockable
			bool generateShape = false;
			if (_path == null)
			{
				_path = new Path();
				_paintMode = mode;
				generateShape = true;
			} // if

			float rx = width / 2f;
			float ry = height / 2f;
			float ax = x + rx;
			float ay = y + ry;
			float start = 0f;
			float end = 360f;
			float deltaStart, deltaEnd, kappa;
			bool firstPoint = true;
			while (start < end)
			{
				if (end - start < 90f)
				{
					deltaStart = start;
					deltaEnd = end;
				}
				else
				{
					deltaStart = start;
					deltaEnd = deltaStart + 90f;
				} // if

				// angles in rad
				deltaStart = (float)(deltaStart * (Math.PI / 180.0));
				deltaEnd = (float)(deltaEnd * (Math.PI / 180.0));

				float sinStart = (float)Math.Sin(deltaStart);
				float cosStart = (float)Math.Cos(deltaStart);
				float sinEnd = (float)Math.Sin(deltaEnd);
				float cosEnd = (float)Math.Cos(deltaEnd);

				kappa = 4f * (float)(1d - Math.Cos((deltaEnd - deltaStart) / 2f)) / (float)Math.Sin((deltaEnd - deltaStart) / 2f) / 3f;

				if (firstPoint)
				{
					firstPoint = false;
					_path.MoveTo(ax + rx * cosStart, ay + ry * sinStart);
				} // if

				_path.CurveTo(ax + rx * (cosStart - kappa * sinStart), ay + ry * (sinStart + kappa * cosStart),
							  ax + rx * (cosEnd + kappa * sinEnd), ay + ry * (sinEnd - kappa * cosEnd),
							  ax + rx * cosEnd, ay + ry * sinEnd);

				start += 90f;
			} // while

			_path.ClosePath();

			if (generateShape)
			{
				if (_alternateFill) _path.Mode = FillMode.Alternate;
				else _path.Mode = FillMode.Winding;
				switch (_paintMode)
				{
					case PaintMode.Fill:
						this.DrawPath(true, false);
						break;

					case PaintMode.Stroke:
						this.DrawPath(false, true);
						break;

					case PaintMode.FillStroke:
						this.DrawPath(true, true);
						break;

					case PaintMode.Clip:
						this.ClipPath();
						break;
				} // switch

				_path = null;
			} // if
		} // DrawEllipse()

		// IGraphics + internal
		public void DrawImage(
			Reports.Graphics.Image image,
			float x,
			float y,
			float width,
			float height)
		{
			// These overloads fill in the defaults: no transparent colour and/or full opacity.
			this.DrawImage(image, x, y, width, height, null, 1f);
		} // DrawImage()

		// IGraphics + internal
		public void DrawImage(
			Reports.Graphics.Image image,
			float x,
			float y,
			float width,
			float height,
			Color transparentColor)
		{
			this.DrawImage(image, x, y, width, height, transparentColor, 1f);
		} // DrawImage()

		// internal
		public void DrawImage(
			Reports.Graphics.Image image,
			float x,
			float y,
			float width,
			float height,
			float alpha)
		{
			this.DrawImage(image, x, y, width, height, null, alpha);
		} // DrawImage()

		// internal
		public void DrawImage(
			Reports.Graphics.Image image,
			float x,
			float y,
			float width,
			float height,
			Color transparentColor,
			float alpha)
		{
			if (image == null) throw new ArgumentNullException("image");
			// Alpha outside 0 to 1 throws. Alpha 0 returns before anything is written or flushed.
			if (alpha < 0f || alpha > 1f) throw new ArgumentOutOfRangeException("alpha", "[0.0, 1.0]");
			if (alpha == 0f) return;

			this.FlushText();

			// The page supplies the image resource, keyed on the image and its transparent colour.
			Reports.XPS.Image xpsImage = _page.GetImage(image, transparentColor);

			// The image is drawn as a rectangle Path filled with an ImageBrush. No current pen,
			// brush or clip state is used apart from the Canvas it lands in.
			_writer.StartElement("Path");
			_freshState = false;

			Path path = new Path();
			// Sizes below 0.5 are raised to 0.5, so a tiny image still covers some area. The
			// raised values also feed the brush transform below.
			if (width < 0.5f) width = 0.5f;
			if (height < 0.5f) height = 0.5f;
			path.MoveTo(x, y);
			path.LineTo(x + width, y);
			path.LineTo(x + width, y + height);
			path.LineTo(x, y + height);
			path.ClosePath();
			_writer.SetAttribute("Data", Converter.ToString(path));

			_writer.StartElement("Path.Fill");

			_writer.StartElement("ImageBrush");
			_writer.SetAttribute("ImageSource", xpsImage.ResourceName(true));
			_writer.SetAttribute("TileMode", "None");
			_writer.SetAttribute("Opacity", Converter.ToString(alpha, 3));
			// Viewbox and Viewport both equal the image's own pixel size. The Transform then
			// scales and moves that box onto the target, so a 200×100 image drawn at 50×25 at (x,
			// y) gets scale 0.25, 0.25 and offset x, y.
			_writer.SetAttribute("Viewbox", "0, 0, " + Converter.ToString(image.Width) + ", " + Converter.ToString(image.Height));
			_writer.SetAttribute("ViewboxUnits", "Absolute");
			_writer.SetAttribute("Viewport", "0, 0, " + Converter.ToString(image.Width) + ", " + Converter.ToString(image.Height));
			_writer.SetAttribute("ViewportUnits", "Absolute");
			_writer.SetAttribute("Transform", Converter.ToString(new Matrix(width / image.Width, 0f, 0f, height / image.Height, x, y)));
			_writer.EndElement(); // ImageBrush

			_writer.EndElement(); // Path.Fill
			_writer.EndElement(); // Path
		} // DrawImage()

		// IGraphics + internal
		public void DrawLine(
			float x1,
			float y1,
			float x2,
			float y2)
		{
			// Stroked with the current pen. Inside an open shape, the segment is added as its own
			// subpath.
			this.FlushText();

			// unblockable
			bool generateShape = false;
			if (_path == null)
			{
				_path = new Path();
				_paintMode = PaintMode.Stroke;
				generateShape = true;
			} // if

			_path.MoveTo(x1, y1);
			_path.LineTo(x2, y2);

			if (generateShape)
			{
				this.DrawPath(false, true);
				_path = null;
			} // if
		} // DrawLine()

		// IGraphics + Internal
		public void DrawLines(
			Point[] points)
		{
			if (points == null) throw new ArgumentNullException("points");
			// Needs at least two points. The polyline is left open, unlike DrawPolygon.
			if (points.Length < 2) throw new ArgumentOutOfRangeException("points", "[2, ...]");

			this.FlushText();

			// unblockable
			bool generateShape = false;
			if (_path == null)
			{
				_path = new Path();
				_paintMode = PaintMode.Stroke;
				generateShape = true;
			} // if

			_path.MoveTo(points[0].X, points[0].Y);
			int len = points.Length;
			for (int i = 1; i < len; i++)
			{
				_path.LineTo(points[i].X, points[i].Y);
			} // for

			if (generateShape)
			{
				this.DrawPath(false, true);
				_path = null;
			} // if
		} // DrawLines()

		// IGraphics + internal
		public void DrawPie(
			float x,
			float y,
			float width,
			float height,
			float startAngle,
			float endAngle)
		{
			this.DrawPie(x, y, width, height, startAngle, endAngle, PaintMode.Stroke);
		} // DrawPie()

		// internal
		public void DrawPie(
			float x,
			float y,
			float width,
			float height,
			float startAngle,
			float endAngle,
			PaintMode mode)
		{
			// Like DrawArc, but it always starts at the centre and always closes. The stroked
			// outline therefore includes both radii as well as the arc.
			if (width <= 0f || height <= 0f) return;

			this.FlushText();

			while (endAngle < startAngle)
			{
				endAngle += 360f;
			} // while

			if (startAngle == endAngle) return;

			// unblockable
			bool generateShape = false;
			if (_path == null)
			{
				_path = new Path();
				_paintMode = mode;
				generateShape = true;
			} // if

			float rx = width / 2f;
			float ry = height / 2f;
			float ax = x + rx;
			float ay = y + ry;
			float start, end;
			_path.MoveTo(ax, ay);

			bool firstPoint = true;
			while (startAngle < endAngle)
			{
				if (endAngle - startAngle < 90f)
				{
					start = startAngle;
					end = endAngle;
				}
				else
				{
					start = startAngle;
					end = start + 90f;
				} // if

				// angles in rad
				start = (float)(start * (Math.PI / 180.0));
				end = (float)(end * (Math.PI / 180.0));

				float deltaStart = (float)Math.Sin(start);
				float deltaKappaStart = (float)Math.Cos(start);
				float deltaEnd = (float)Math.Sin(end);
				float deltaKappaEnd = (float)Math.Cos(end);

				float kappa = 4f * (float)(1d - Math.Cos((end - start) / 2f)) / (float)Math.Sin((end - start) / 2f) / 3f;

				float rdeltastart_x = rx * deltaKappaStart;
				float rdeltastart_y = ry * deltaStart;

				float rdeltastart_kappa_x = rx * (deltaKappaStart - kappa * deltaStart);
				float rdeltastart_kappa_y = ry * (deltaStart + kappa * deltaKappaStart);

				float rdeltaend_kappa_x = rx * (deltaKappaEnd + kappa * deltaEnd);
				float rdeltaend_kappa_y = ry * (deltaEnd - kappa * deltaKappaEnd);

				float rdeltaend_x = rx * deltaKappaEnd;
				float rdeltaend_y = ry * deltaEnd;

				if (firstPoint)
				{
					firstPoint = false;
					_path.LineTo(ax + rdeltastart_x, ay + rdeltastart_y);
				} // if

				_path.CurveTo(ax + rdeltastart_kappa_x, ay + rdeltastart_kappa_y,
							  ax + rdeltaend_kappa_x, ay + rdeltaend_kappa_y,
							  ax + rdeltaend_x, ay + rdeltaend_y);

				startAngle += 90f;
			} // while

			_path.ClosePath();

			if (generateShape)
			{
				if (_alternateFill) _path.Mode = FillMode.Alternate;
				else _path.Mode = FillMode.Winding;
				switch (_paintMode)
				{
					case PaintMode.Fill:
						this.DrawPath(true, false);
						break;

					case PaintMode.Stroke:
						this.DrawPath(false, true);
						break;

					case PaintMode.FillStroke:
						this.DrawPath(true, true);
						break;

					case PaintMode.Clip:
						this.ClipPath();
						break;
				} // switch

				_path = null;
			} // if
		} // DrawPie()

		// IGraphics + internal
		public void DrawPolygon(
			Point[] points)
		{
			this.DrawPolygon(points, PaintMode.Stroke);
		} // DrawPolygon()

		// IGraphics + internal
		public void DrawRectangle(
			float x,
			float y,
			float width,
			float height)
		{
			this.DrawRectangle(x, y, width, height, PaintMode.Stroke);
		} // DrawRectangle()

		// internal
		public void DrawRectangle(
			float x,
			float y,
			float width,
			float height,
			PaintMode mode)
		{
			if (width <= 0f || height <= 0f) return;

			this.FlushText();

			// unblockable
			bool generateShape = false;
			if (_path == null)
			{
				_path = new Path();
				_paintMode = mode;
				generateShape = true;
			} // if

			float lx = x;
			float ly = y;
			float hx = lx + width;
			float hy = ly + height;

			_path.MoveTo(lx, ly);
			_path.LineTo(hx, ly);
			_path.LineTo(hx, hy);
			_path.LineTo(lx, hy);
			_path.ClosePath();

			if (generateShape)
			{
				if (_alternateFill) _path.Mode = FillMode.Alternate;
				else _path.Mode = FillMode.Winding;
				switch (_paintMode)
				{
					case PaintMode.Fill:
						this.DrawPath(true, false);
						break;

					case PaintMode.Stroke:
						this.DrawPath(false, true);
						break;

					case PaintMode.FillStroke:
						this.DrawPath(true, true);
						break;

					case PaintMode.Clip:
						this.ClipPath();
						break;
				} // switch

				_path = null;
			} // if
		} // DrawRectangle()

		// IGraphics + internal
		public void DrawRoundedRect(
			float x,
			float y,
			float width,
			float height,
			float ew,
			float eh)
		{
			this.DrawRoundedRect(x, y, width, height, ew, eh, PaintMode.Stroke);
		} // DrawRoundedRect()

		// internal
		public void DrawRoundedRect(
			float x,
			float y,
			float width,
			float height,
			float ew,
			float eh,
			PaintMode mode)
		{
			// ew and eh are the full width and height of the corner ellipse, so the corner radii
			// are half of them. Negative values, or a zero or negative size, draw nothing.
			if (width <= 0f || height <= 0f || ew < 0f || eh < 0f) return;

			this.FlushText();

			// unblockable
			bool generateShape = false;
			if (_path == null)
			{
				_path = new Path();
				_paintMode = mode;
				generateShape = true;
			} // if

			// For x=0, y=0, width 100, height 50, ew 20 and eh 10, the radii are 10 and 5. The top
			// edge runs (10,0)→(90,0), and the top-right corner ends at (100,5).
			float rx = ew / 2f;
			float ry = eh / 2f;

			// point 1
			var i1x = x + rx;
			var i1y = y;
			// point 2
			var i2x = x + width - rx;
			var i2y = y;
			// point 2a
			var c2ax = x + width;
			var c2ay = y + ry;
			// point 2b
			var c2bx = x + width;
			var c2by = y + height - ry;
			// point 3
			var i3x = x + width - rx;
			var i3y = y + height;
			// point 4
			var i4x = x + rx;
			var i4y = y + height;
			// point 4a
			var c4ax = x;
			var c4ay = y + height - ry;
			// point 4b
			var c4bx = x;
			var c4by = y + ry;

			// angles in rad
			float start = 0f;
			float end = (float)(Math.PI / 2.0);

			float sinStart = (float)Math.Sin(start);
			float cosStart = (float)Math.Cos(start);
			float sinEnd = (float)Math.Sin(end);
			float cosEnd = (float)Math.Cos(end);

			// Every corner spans 90 degrees, so each kappa below has the same value, about 0.5523.
			float kappa = 4f * (float)(1d - Math.Cos((end - start) / 2f)) / (float)Math.Sin((end - start) / 2f) / 3f;

			// TR
			float c2vl1 = rx * (cosEnd + kappa * sinEnd);
			float c2vl2 = -ry * (sinEnd - kappa * cosEnd);
			float c2vr1 = rx * (cosStart - kappa * sinStart);
			float c2vr2 = -ry * (sinStart + kappa * cosStart);

			// The offsets are moved from the corner's ellipse centre to page coordinates.
			c2vl1 += i2x;
			c2vl2 += c2ay;
			c2vr1 += i2x;
			c2vr2 += c2ay;

			// BR
			start = (float)(3 * Math.PI / 2.0);
			end = (float)(2 * Math.PI);

			sinStart = (float)Math.Sin(start);
			cosStart = (float)Math.Cos(start);
			sinEnd = (float)Math.Sin(end);
			cosEnd = (float)Math.Cos(end);
			kappa = 4f * (float)(1d - Math.Cos((end - start) / 2f)) / (float)Math.Sin((end - start) / 2f) / 3f;

			// The path runs through this corner from the right edge to the bottom edge. The handle
			// from the end-angle formula therefore comes first and starts below c2b.
			float c3vl1 = rx * (cosEnd + kappa * sinEnd);
			float c3vl2 = -ry * (sinEnd - kappa * cosEnd);
			float c3vr1 = rx * (cosStart - kappa * sinStart);
			float c3vr2 = -ry * (sinStart + kappa * cosStart);

			c3vl1 += i3x;
			c3vl2 += c2by;
			c3vr1 += i3x;
			c3vr2 += c2by;

			// BL
			start = (float)Math.PI;
			end = (float)(3 * Math.PI / 2.0);

			sinStart = (float)Math.Sin(start);
			cosStart = (float)Math.Cos(start);
			sinEnd = (float)Math.Sin(end);
			cosEnd = (float)Math.Cos(end);
			kappa = 4f * (float)(1d - Math.Cos((end - start) / 2f)) / (float)Math.Sin((end - start) / 2f) / 3f;

			float c4vl1 = rx * (cosEnd + kappa * sinEnd);
			float c4vl2 = -ry * (sinEnd - kappa * cosEnd);
			float c4vr1 = rx * (cosStart - kappa * sinStart);
			float c4vr2 = -ry * (sinStart + kappa * cosStart);

			c4vl1 += i4x;
			c4vl2 += c4ay;
			c4vr1 += i4x;
			c4vr2 += c4ay;

			// TL
			start = (float)(Math.PI / 2.0);
			end = (float)Math.PI;

			sinStart = (float)Math.Sin(start);
			cosStart = (float)Math.Cos(start);
			sinEnd = (float)Math.Sin(end);
			cosEnd = (float)Math.Cos(end);
			kappa = 4f * (float)(1d - Math.Cos((end - start) / 2f)) / (float)Math.Sin((end - start) / 2f) / 3f;

			float c1vl1 = rx * (cosEnd + kappa * sinEnd);
			float c1vl2 = -ry * (sinEnd - kappa * cosEnd);
			float c1vr1 = rx * (cosStart - kappa * sinStart);
			float c1vr2 = -ry * (sinStart + kappa * cosStart);

			c1vl1 += i1x;
			c1vl2 += c4by;
			c1vr1 += i1x;
			c1vr2 += c4by;

			// setup...
			_path.MoveTo(i1x, i1y);
			_path.LineTo(i2x, i2y);
			_path.CurveTo(c2vl1, c2vl2, c2vr1, c2vr2, c2ax, c2ay);
			_path.LineTo(c2bx, c2by);
			_path.CurveTo(c3vl1, c3vl2, c3vr1, c3vr2, i3x, i3y);
			_path.LineTo(i4x, i4y);
			_path.CurveTo(c4vl1, c4vl2, c4vr1, c4vr2, c4ax, c4ay);
			_path.LineTo(c4bx, c4by);
			_path.CurveTo(c1vl1, c1vl2, c1vr1, c1vr2, i1x, i1y);
			_path.ClosePath();

			if (generateShape)
			{
				if (_alternateFill) _path.Mode = FillMode.Alternate;
				else _path.Mode = FillMode.Winding;
				switch (_paintMode)
				{
					case PaintMode.Fill:
						this.DrawPath(true, false);
						break;

					case PaintMode.Stroke:
						this.DrawPath(false, true);
						break;

					case PaintMode.FillStroke:
						this.DrawPath(true, true);
						break;

					case PaintMode.Clip:
						this.ClipPath();
						break;
				} // switch

				_path = null;
			} // if
		} // DrawRoundedRect()

		// internal
		public void DrawSpacing(float width)
		{
			// Moves the pen without buffering text. If the gap equals one space width, the next
			// DrawString still merges into the buffered run with a literal space.
			_posX += width;
		} // DrawSpacing()

		// IGraphics + internal
		public void DrawString(string text)
		{
			// Draws at the current pen position, which is where the previous string ended.
			this.DrawString(_posX, _posY, text);
		} // DrawString()

		// IGraphics + internal
		public void DrawString(float x, float y, string text)
		{
			if (text == null) throw new ArgumentNullException("text");

			// Without a font resource, nothing is drawn and the pen stays put.
			if (_xpsFont == null) return;

			// Positions are compared in hundredths, with a tolerance of one. A string merges into
			// the buffered run only if it starts one space width after the run's end on the same
			// line: a run at x=10 with width 30 and a space width of 2.5 merges a string at
			// x=42.5.
			if (_textState.Buffer.Count > 0)
			{
				int posX = (int)(x * 100f);
				int textX = (int)((_textState.X + _textState.Width + this.GetCharWidth(' ')) * 100f);

				int posY = (int)(y * 100f);
				int textY = (int)(_textState.Y * 100f);

				// A string that starts exactly at the run's end, with no gap, does not match here;
				// it flushes the run and starts a new one.
				if (Math.Abs(posX - textX) <= 1 && Math.Abs(posY - textY) <= 1)
				{
					_textState.Buffer.Add(' ');
				}
				else
				{
					this.FlushText();

					_textState.X = x;
					_textState.Y = y;
				} // if
			}
			else
			{
				_textState.X = x;
				_textState.Y = y;
			} // if

			// Runs before the pen is advanced, so any open underline or strikeout ends at the old
			// position and restarts at (x, y) when the text jumped.
			this.SetTextPosition(x, y);
			_posX = x + this.GetStringWidth(text);
			_posY = y;
			_textState.Buffer.Add(text);
			// The run width runs from its start to the new pen position, so it includes any space
			// inserted above.
			_textState.Width = _posX - _textState.X;
		} // DrawString()

		// IGraphics
		public void EndHyperlink()
		{
			// Flushes before clearing the action, so text buffered while the link was open still
			// gets its link area.
			this.FlushText();

			_hyperlinkStarted = false;
			_xpsAction = null;
		} // EndHyperlink()

		// IGraphics
		public void EndShape()
		{
			// Renders the shape opened by StartShape with the mode recorded then. With no open
			// shape it does nothing.
			if (_path != null)
			{
				if (_alternateFill) _path.Mode = FillMode.Alternate;
				else _path.Mode = FillMode.Winding;
				switch (_paintMode)
				{
					case PaintMode.Fill:
						this.DrawPath(true, false);
						break;

					case PaintMode.Stroke:
						this.DrawPath(false, true);
						break;

					case PaintMode.FillStroke:
						this.DrawPath(true, true);
						break;

					case PaintMode.Clip:
						this.ClipPath();
						break;
				} // switch

				_path = null;
			} // if
		} // EndShape()

		// IGraphics + internal
		public void FillArc(
			float x,
			float y,
			float width,
			float height,
			float startAngle,
			float endAngle)
		{
			// The Fill variants fill with the current brush and do not stroke.
			this.DrawArc(x, y, width, height, startAngle, endAngle, PaintMode.Fill);
		} // FillArc()

		// IGraphics + internal
		public void FillBeziers(
			Point[] points)
		{
			this.DrawBeziers(points, PaintMode.Fill);
		} // FillBeziers()

		// IGraphics + internal
		public void FillChord(
			float x,
			float y,
			float width,
			float height,
			float startAngle,
			float endAngle)
		{
			this.DrawChord(x, y, width, height, startAngle, endAngle, PaintMode.Fill);
		} // FillChord()

		// IGraphics
		public void FillClosedCurve(
			Point[] points,
			float tension)
		{
			this.DrawClosedCurve(points, tension, PaintMode.Fill);
		} // FillClosedCurve()

		// IGraphics + internal
		public void FillEllipse(
			float x,
			float y,
			float width,
			float height)
		{
			this.DrawEllipse(x, y, width, height, PaintMode.Fill);
		} // FillEllipse()

		// IGraphics + internal
		public void FillPie(
			float x,
			float y,
			float width,
			float height,
			float startAngle,
			float endAngle)
		{
			this.DrawPie(x, y, width, height, startAngle, endAngle, PaintMode.Fill);
		} // FillPie()

		// IGraphics
		public void FillPolygon(
			Point[] points)
		{
			this.DrawPolygon(points, PaintMode.Fill);
		} // FillPolygon()

		// IGraphics + internal
		public void FillRectangle(
			float x,
			float y,
			float width,
			float height)
		{
			this.DrawRectangle(x, y, width, height, PaintMode.Fill);
		} // FillRectangle()

		// IGraphics + internal
		public void FillRoundedRect(
			float x,
			float y,
			float width,
			float height,
			float ew,
			float eh)
		{
			this.DrawRoundedRect(x, y, width, height, ew, eh, PaintMode.Fill);
		} // FillRoundedRect()

		// IXpsGraphics
		public void Flush()
		{
			// Order matters here. Text and open decorations are written while font, pen and brush
			// are still set, and only then are the three cleared.
			this.FlushText();

			if (_underlineStarted) this.EndUnderline();
			if (_strikeoutStarted) this.EndStrikeout();

			this.Pen = null;
			this.Brush = null;
			this.Font = null;

			// If no saved state is still open, PopState closes every remaining Canvas, including
			// the one the constructor opened. The EndElement that follows then closes FixedPage.
			this.PopState();

			_writer.EndElement();
			_writer.Flush();
			_page.Attach();
		} // Flush()

		// IGraphics
		public float GetCharWidth(char ch)
		{
			// Glyph widths are per 1000 units of size. Size 12, a glyph width of 500, bold factor
			// 1.15 and spacing 0.5 give 12·1.15·500/1000 + 0.5 = 7.4.
			if (_xpsFont != null)
				return (_fontSize * _boldFactor * _xpsFont.GlyphWidth(ch) / 1000f + _charSpacing);
			else
				return 0f;
		} // GetCharWidth()

		// IGraphics + internal
		public float GetStringWidth(string text)
		{
			// Characters below a space are measured as spaces, matching FlushText, which writes
			// them as spaces.
			float w = 0f;
			int len = text.Length;
			char ch;
			for (int i = 0; i < len; i++)
			{
				ch = text[i];
				if (ch < ' ') ch = ' ';
				w += this.GetCharWidth(ch);
			} // for

			return w;
		} // GetStringWidth()

		// IGraphics
		public void LineTo(float x, float y)
		{
			if (_path != null) _path.LineTo(x, y);
		} // LineTo()

		// IGraphics
		public void MoveTo(float x, float y)
		{
			if (_path != null) _path.MoveTo(x, y);
		} // MoveTo()

		// internal
		public void PauseHyperlink()
		{
			// Flushes first so text before the pause still gets a link area. The action is kept
			// for ResumeHyperlink.
			this.FlushText();
			_hyperlinkPaused = true;
		} // PauseHyperlink()

		// IGraphics + internal
		public void RestoreClip()
		{
			// Behaves exactly like RestoreState. With no open states it does nothing and does not
			// flush.
			if (_states.Count > 0)
			{
				this.FlushText();

				if (_underlineStarted) this.EndUnderline();
				if (_strikeoutStarted) this.EndStrikeout();

				// Restoring the font through its setter can start a new underline or strikeout
				// when the restored style asks for one.
				this.PopState();
			} // if
		} // RestoreClip()

		// IGraphics + internal
		public void RestoreState()
		{
			if (_states.Count > 0)
			{
				this.FlushText();

				if (_underlineStarted) this.EndUnderline();
				if (_strikeoutStarted) this.EndStrikeout();

				this.PopState();
			} // if
		} // RestoreState()

		// internal
		public void ResumeHyperlink()
		{
			// Flushes first so buffered text from the paused stretch gets no link area.
			this.FlushText();
			_hyperlinkPaused = false;
		} // ResumeHyperlink()

		// IGraphics + internal
		public void Rotate(float centerX, float centerY, float angle)
		{
			// Rotation about the given centre, applied through Transform. Scale, Shear, Skew and
			// Translate below build their one-step matrices the same way.
			Matrix m = new Matrix();
			m.RotateAt(angle, new Point(centerX, centerY), MatrixOrder.Append);
			this.Transform(m);
		} // Rotate()

		// IGraphics + internal
		public void SaveClip(float x, float y, float width, float height)
		{
			// PushState opens a fresh Canvas, so the Clip attribute goes on it. RestoreClip or
			// RestoreState closes it and drops the clip.
			this.FlushText();
			this.PushState();

			// normilize
			float lx = x;
			float ly = y;
			float hx = lx + width;
			float hy = ly + height;

			Path path = new Path();
			path.MoveTo(lx, ly);
			path.LineTo(hx, ly);
			path.LineTo(hx, hy);
			path.LineTo(lx, hy);
			path.ClosePath();
			_writer.SetAttribute("Clip", Converter.ToString(path));
			// Clearing the flag makes a later Transform or ClipPath open its own nested Canvas
			// instead of adding attributes to this one.
			_freshState = false;
		} // SaveClip()

		// IGraphics + internal
		public void SaveState()
		{
			this.FlushText();
			this.PushState();
		} // SaveState()

		// IGraphics + internal
		public void Scale(
			float scaleX,
			float scaleY)
		{
			Matrix m = new Matrix();
			m.Scale(scaleX, scaleY, MatrixOrder.Append);
			this.Transform(m);
		} // Scale()

		// IGraphics + internal
		public void Shear(
			float shearX,
			float shearY)
		{
			Matrix m = new Matrix();
			m.Shear(shearX, shearY, MatrixOrder.Append);
			this.Transform(m);
		} // Shear()

		// IGraphics + internal
		public void Skew(
			float skewX,
			float skewY)
		{
			Matrix m = new Matrix();
			m.Skew(skewX, skewY, MatrixOrder.Append);
			this.Transform(m);
		} // Skew()

		// IGraphics
		public void StartHyperlink(string reference)
		{
			// A null reference is ignored; no hyperlink is started and no text is flushed.
			if (reference != null)
			{
				this.FlushText();
				_hyperlinkStarted = true;
				_xpsAction = new URIAction(reference);
			} // if
		} // StartHyperlink()

		// internal
		public void StartHyperlink(int pageIndex, float x, float y)
		{
			this.FlushText();

			// The link target is a point on another page, found by index in the document's page
			// list.
			XpsPage page = _page.Document.Pages[pageIndex];

			_hyperlinkStarted = true;
			_xpsAction = new GotoAction(page.GetTarget(x, y));
		} // StartHyperlink()

		// internal
		public void StartShape(PaintMode mode)
		{
			this.StartShape(mode, false);
		} // StartShape()

		// internal
		public void StartShape(PaintMode mode, bool clipToBounds)
		{
			// Only the first StartShape counts. While a shape is open, further calls are ignored
			// and the first mode stays.
			if (_path == null)
			{
				this.FlushText();
				_path = new Path();
				_paintMode = mode;
				_clipToBounds = clipToBounds;
			} // if
		} // StartShape()

		// IGraphics + internal
		public void Transform(Matrix matrix)
		{
			if (matrix == null) throw new ArgumentNullException("matrix");

			this.FlushText();

			// Prepend means the new matrix acts on coordinates before the existing transform,
			// keeping _matrix in step with the nested Canvas transforms.
			_matrix.Multiply(matrix, MatrixOrder.Prepend);

			// Only the new matrix is written. Nested Canvas RenderTransforms compose in XPS, so
			// together they match _matrix.
			if (_freshState)
			{
				_writer.SetAttribute("RenderTransform", matrix);
				_freshState = false;
			}
			else
			{
				// This Canvas encloses all later content until it is popped. The DummyState lets
				// the next PopState close it along with the saved state below it.
				_writer.StartElement("Canvas");
				_writer.SetAttribute("RenderTransform", matrix);

				_states.Push(new DummyState());
			} // if
		} // Transform()

		// IGraphics + internal
		public void Translate(float offsetX, float offsetY)
		{
			Matrix m = new Matrix();
			m.Translate(offsetX, offsetY, MatrixOrder.Append);
			this.Transform(m);
		} // Translate()

		#endregion // Public methods

		#region Private methods

		#region Pseudo-infragistics.documents.report methods

        //Indirect method to fill shapes 
		private Brush BoundIndirectBrush(Rectangle rectangle)
		{
			// An empty rectangle gives a null brush, and SaveBrush then writes no fill at all.
			if (rectangle.Width <= 0f || rectangle.Height <= 0f) return null;

			// Called from FlushText, the Flushing flag stops the DrawLine calls inside
			// EndUnderline and EndStrikeout from flushing text again.
			if (_underlineStarted)
			{
				this.EndUnderline();
				this.StartUnderline();
			} // if

			if (_strikeoutStarted)
			{
				this.EndStrikeout();
				this.StartStrikeout();
			} // if

			// The indirect brush returns a concrete brush fitted to this rectangle; the result is
			// what gets written.
			return _indirectBrush.SetBounds(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
		} // BoundIndirectBrush()
        
		private void ClipPath()
		{
			// Same fresh-state rule as Transform. The clip lasts until the Canvas that carries it
			// closes, and no Path element is written.
			if (_freshState)
			{
				_writer.SetAttribute("Clip", Converter.ToString(_path));
				_freshState = false;
			}
			else
			{
				_writer.StartElement("Canvas");
				_writer.SetAttribute("Clip", Converter.ToString(_path));

				_states.Push(new DummyState());
			} // if
		} // ClipPath()

		/// <summary>
		/// Writes one Path element for _path. The caller clears _path afterwards.
		/// </summary>
		private void DrawPath(bool fill, bool stroke)
		{
			_writer.StartElement("Path");
			_freshState = false;

			Brush brush = _brush;
			bool result = true;
			// With fill off, result stays true and no Fill is written, so the path has only its
			// stroke.
			if (fill)
			{
				if (_indirectBrush != null) brush = this.BoundIndirectBrush(_path.GetBounds());
				// Plain colours become a Fill attribute. Any other brush returns false, because it
				// needs a Path.Fill child element.
				result = this.SaveBrush(brush);
			} // if

			if (stroke) this.SavePen(_pen);

			_writer.SetAttribute("Data", Converter.ToString(_path));

			// The child element is written only after Stroke and Data, because attributes cannot
			// follow child content.
			if (!result)
			{
				// save brush below
				this.SaveBrush("Path.Fill", brush);
			} // if

			_writer.EndElement();
		} // DrawPath()

		private void EndStrikeout()
		{
			// Draws nothing when the line would be 0.01 units long or shorter. The start point is
			// reset either way.
			if (_strikeoutStarted)
			{
				_strikeoutStarted = false;

				int x = (int)(_strikeoutX * 100f);
				int posX = (int)(_posX * 100f);

				if (Math.Abs(x - posX) > 1)
				{
					Pen pen = _pen;

					// Thickness is a tenth of the font size. Colour comes from a solid brush,
					// otherwise black.
					float sw = (_fontSize / 10f);
					Color c = Colors.Black;
					if (_brush.Type == BrushType.SolidColor) c = ((SolidColorBrush)_brush).Color;

					// A double strikeout uses two half-thickness lines. At size 10, sw becomes 0.5
					// and the lines sit 0.5 above and 0.75 below the single-line position.
					if ((_font.Style & FontStyle.DoubleStrikeout) == FontStyle.DoubleStrikeout)
					{
						sw /= 2f;
						this.Pen = new Pen(c, sw);

						// The line stops at _posX − _charSpacing, leaving out the spacing added
						// after the last character.
						this.DrawLine(
							_strikeoutX,
							_strikeoutY - sw,
							_posX - _charSpacing,
							_strikeoutY - sw);

						this.DrawLine(_strikeoutX,
							_strikeoutY + (sw * 1.5f),
							_posX - _charSpacing,
							_strikeoutY + (sw * 1.5f));
					}
					else
					{
						this.Pen = new Pen(c, sw);

						this.DrawLine(
							_strikeoutX,
							_strikeoutY,
							_posX - _charSpacing,
							_strikeoutY);
					} // if

					// The caller's pen is restored through the setter; the temporary pen was only
					// for the decoration lines.
					this.Pen = pen;
				} // if

				_strikeoutX = 0f;
				_strikeoutY = 0f;
			} // if
		} // EndStrikeout()

		private void EndUnderline()
		{
			if (_underlineStarted)
			{
				_underlineStarted = false;

				int x = (int)(_underlineX * 100f);
				int posX = (int)(_posX * 100f);

				if (Math.Abs(x - posX) > 1)
				{
					Pen pen = _pen;

					// At size 10, a single underline is 1 unit thick. A double one uses 0.5-thick
					// lines at 1 above and 0.25 below the single position.
					float sw = _fontSize / 10f;
					Color c = Colors.Black;
					if (_brush.Type == BrushType.SolidColor) c = ((SolidColorBrush)_brush).Color;

					if ((_font.Style & FontStyle.DoubleUnderline) == FontStyle.DoubleUnderline)
					{
						sw /= 2f;
						this.Pen = new Pen(c, sw);

						this.DrawLine(
							_underlineX,
							_underlineY - (sw * 2f),
							_posX - _charSpacing,
							_underlineY - (sw * 2f));

						this.DrawLine(
							_underlineX,
							_underlineY + (sw / 2f),
							_posX - _charSpacing,
							_underlineY + (sw / 2f));
					}
					else
					{
						this.Pen = new Pen(c, sw);

						this.DrawLine(
							_underlineX,
							_underlineY,
							_posX - _charSpacing,
							_underlineY);
					} // if

					this.Pen = pen;
				} // if

				_underlineX = 0f;
				_underlineY = 0f;
			} // if
		} // EndUnderline()

		private void FlushText()
		{
			// Guards against re-entry. AddHyperlinkArea, BoundIndirectBrush and the decoration
			// drawing all call FlushText again while a run is being written. Reset clears the flag
			// on both exits below.
			if (_textState.Flushing) return;

			if (_textState.Buffer.Count > 0)
			{
				_textState.Flushing = true;
				float x = _textState.X;
				float y = _textState.Y;
				float w = _textState.Width;

				// char spacing is added to the hyperlink width
				if (_hyperlinkStarted && !_hyperlinkPaused)
				{
					// For example, a width of 50 with spacing −1 becomes 51.
					if (_charSpacing < 0f) w -= _charSpacing; // subtracting a negative value

					this.AddHyperlinkArea(x, y, w, _fontHeight);
				} // if

				// With no brush, the text is dropped after its hyperlink area has been registered.
				if (_brush == null)
				{
					_textState.Reset();
					return;
				} // if

				Brush tmpBrush = _brush;
				// For synthetic or real italic, the brush bounds grow by 0.15 of the font height
				// to cover the slanted glyphs.
				if (_indirectBrush != null)
				{
					if ((_xpsFont.Style & FontStyle.Italic) == FontStyle.Italic)
						tmpBrush = this.BoundIndirectBrush(new Rectangle(x, y, w + _fontHeight * 0.15f, _fontHeight));
					else
						tmpBrush = this.BoundIndirectBrush(new Rectangle(x, y, w, _fontHeight));
				} // if

				CharBuffer cb = new CharBuffer();
				CharBuffer indices = new CharBuffer();

				// In XPS markup, an attribute value starting with '{' must be prefixed with "{}"
				// so it is read as a literal string.
				if (_textState.Buffer[0] == '{') cb.Add("{}");

				// With no spacing, Indices is left out and the font's own advances apply.
				// Otherwise each character gets ",advance" in hundredths of the em, with ';'
				// between entries.
				if (_charSpacing == 0f)
				{
					foreach (char ch in _textState.Buffer)
					{
						if (ch < ' ') cb.Add(' ');
						else cb.Add(ch);
					} // foreach
				}
				else
				{
					int count = _textState.Buffer.Count;
					foreach (char ch in _textState.Buffer)
					{
						if (ch < ' ') cb.Add(' ');
						else cb.Add(ch);

						indices.Add(',');
						// The bold factor is divided out because the RenderTransform stretches it
						// back. At size 10, a glyph width of 500 and spacing 1, GetCharWidth gives
						// 6, written as 60.
						indices.Add(Converter.ToString((this.GetCharWidth(ch) * 100f) / _fontSize / _boldFactor, 3));
						count--;
						if (count > 0) indices.Add(';');
					} // foreach
				} // if

				_writer.StartElement("Glyphs");
				_freshState = false;

				// The buffered y is the top of the line box, while XPS OriginY is the baseline, so
				// the ascent is added.
				y += _fontAscent;

				if (_boldFactor != 1f || _italicFactor != 0f)
				{
					// The matrix maps x to b·x − i·y. Pre-setting x = (x0 + y·i)/b makes the
					// origin land back on x0 after the transform.
					x = (x + y * _italicFactor) / _boldFactor;
					_writer.SetAttribute("RenderTransform", new Matrix(_boldFactor, 0f, -_italicFactor, 1f, 0f, 0f));
				} // if

				_writer.SetAttribute("OriginX", x);
				_writer.SetAttribute("OriginY", y);
				_writer.SetAttribute("FontRenderingEmSize", _fontSize);
				_writer.SetAttribute("FontUri", _xpsFont.ResourceName(true));
				_writer.SetAttribute("UnicodeString", cb.ToString());

				if (indices.Count > 0) _writer.SetAttribute("Indices", indices.ToString());

				// Non-solid brushes go into a Glyphs.Fill child element, after all attributes, as
				// in DrawPath.
				if (!this.SaveBrush(tmpBrush))
				{
					// save brush below
					this.SaveBrush("Glyphs.Fill", tmpBrush);
				} // if

				_writer.EndElement();

				_textState.Reset();
			} // if
		} // FlushText()

		private void PushState()
		{
			// The new Canvas is marked fresh, so the next Transform, ClipPath or SaveClip can set
			// its attribute on it.
			_writer.StartElement("Canvas");
			_freshState = true;

			RealState state = new RealState();

			state.Font = _font;
			state.Brush = _brush;
			state.Pen = _pen;
			// The matrix is cloned because Transform changes _matrix in place; the copy keeps the
			// saved value.
			state.Matrix = _matrix.Clone();
			state.CharSpacing = _charSpacing;
			state.AlternateFill = _alternateFill;

			_states.Push(state);
		} // PushState()

		private void PopState()
		{
			// Each popped entry closes one Canvas. Dummy entries only close; the first RealState
			// restores its values and stops the loop. An empty stack does nothing.
			while (_states.Count > 0)
			{
                State state = _states.Pop();
				_writer.EndElement();
				_freshState = false;

				if (state.Type == StateType.Real)
				{
					RealState s = (RealState)state;

					// Font, brush and pen go through their setters, which flush, recompute metrics
					// and can restart decorations. The other values are assigned directly.
					this.Font = s.Font;
					this.Brush = s.Brush;
					this.Pen = s.Pen;
					_matrix = s.Matrix;
					_charSpacing = s.CharSpacing;
					_alternateFill = s.AlternateFill;
					break;
				} // if
			} // while
		} // PopState()

		/// <summary>
		/// Returns true when nothing more is needed, either for no brush or for a plain colour
		/// written as a Fill attribute. False tells the caller to write a child element.
		/// </summary>
		private bool SaveBrush(Brush brush)
		{
			if (brush == null) return true;

			if (brush.Type == BrushType.SolidColor)
			{
				_writer.SetAttribute("Fill", ((SolidColorBrush)brush).Color.ToHex());
				return true;
			}
			else
			{
				return false;
			} // if
		} // SaveBrush()

		/// <summary>
		/// Writes the child element named by tag. A brush type not handled below leaves that
		/// element empty.
		/// </summary>
		private void SaveBrush(string tag, Brush brush)
		{
			if (brush == null) return;

			_writer.StartElement(tag);

			switch (brush.Type)
			{
				case BrushType.LinearGradientDirect:
					LinearGradientDirectBrush lgdb = (LinearGradientDirectBrush)brush;

					_writer.StartElement("LinearGradientBrush");
					_writer.SetAttribute("MappingMode", "Absolute");
					// The gradient runs horizontally from the rectangle's left edge to its right
					// edge. Any other direction comes from the brush's Transform.
					_writer.SetAttribute("StartPoint", Converter.ToString(lgdb.Rectangle.X, 3) + ", 0");
					_writer.SetAttribute("EndPoint", Converter.ToString(lgdb.Rectangle.X + lgdb.Rectangle.Width, 3) + ", 0");
					_writer.SetAttribute("Transform", Converter.ToString(lgdb.Transform));

					_writer.StartElement("LinearGradientBrush.GradientStops");
					ColorBlend cb = lgdb.Blend.Complete();
					foreach (ColorBlendEntry cbe in cb)
					{
						_writer.StartElement("GradientStop");
						_writer.SetAttribute("Color", cbe.Color.ToHex());
						_writer.SetAttribute("Offset", cbe.Position);
						_writer.EndElement();
					} // foreach

					_writer.EndElement(); // LinearGradientBrush.GradientStops
					_writer.EndElement(); // LinearGradientBrush
					break;

				case BrushType.RadialGradientDirect:
					RadialGradientDirectBrush rgdb = (RadialGradientDirectBrush)brush;

					// Both XPS radii are set to the larger radius, so the brush is a circle. The
					// ellipse shape comes from scaling by rx and ry in the transform below.
					float radius = Math.Max(rgdb.RadiusX, rgdb.RadiusY);
					float rx = rgdb.RadiusX / radius;
					float ry = rgdb.RadiusY / radius;
					Point focus = rgdb.Focus.Clone();
					// The focus offset is divided by the same scale, so the scaling puts it back.
					// With RadiusX 40 and RadiusY 20, ry is 0.5 and a y offset of 5 is written as
					// 10.
					focus.X = rgdb.Center.X + (focus.X - rgdb.Center.X) / rx;
					focus.Y = rgdb.Center.Y + (focus.Y - rgdb.Center.Y) / ry;

					// The transform is built from translations by the centre, the rx/ry scale and
					// the brush's own Transform.
					Matrix m = new Matrix();
					m.Multiply(new Matrix(1f, 0f, 0f, 1f, -rgdb.Center.X, -rgdb.Center.Y), MatrixOrder.Prepend);
					m.Multiply(new Matrix(rx, 0f, 0f, ry, 0f, 0f), MatrixOrder.Prepend);
					m.Multiply(new Matrix(1f, 0f, 0f, 1f, rgdb.Center.X, rgdb.Center.Y), MatrixOrder.Prepend);
					m.Multiply(rgdb.Transform, MatrixOrder.Prepend);

					_writer.StartElement("RadialGradientBrush");
					_writer.SetAttribute("MappingMode", "Absolute");
					_writer.SetAttribute("Center", Converter.ToString(rgdb.Center.X, 3) + ", " + Converter.ToString(rgdb.Center.Y, 3));
					_writer.SetAttribute("GradientOrigin", Converter.ToString(focus.X, 3) + ", " + Converter.ToString(focus.Y, 3));

					_writer.SetAttribute("RadiusX", Converter.ToString(radius, 3));
					_writer.SetAttribute("RadiusY", Converter.ToString(radius, 3));
					_writer.SetAttribute("Transform", Converter.ToString(m));

					_writer.StartElement("RadialGradientBrush.GradientStops");
					// Stops are written last to first with mirrored offsets; a position of 0.25
					// becomes 0.75. Ascending positions therefore still give ascending offsets.
					cb = rgdb.Blend.Complete();
					int len = cb.Count;
					while (len > 0)
					{
						len--;
						ColorBlendEntry entry = cb[len];
						_writer.StartElement("GradientStop");
						_writer.SetAttribute("Color", entry.Color.ToHex());
						_writer.SetAttribute("Offset", 1f - entry.Position);
						_writer.EndElement();
					} // while

					_writer.EndElement(); // RadialGradientBrush.GradientStops
					_writer.EndElement(); // RadialGradientBrush
					break;

				case BrushType.TextureDirect:
					TextureDirectBrush tdb = (TextureDirectBrush)brush;
					// Textures tile at the image's own pixel size, then the brush's Transform is
					// applied.
					Reports.XPS.Image image = _page.GetImage(tdb.Image, null);

					_writer.StartElement("ImageBrush");
					_writer.SetAttribute("ImageSource", image.ResourceName(true));
					_writer.SetAttribute("TileMode", "Tile");
					_writer.SetAttribute("Viewbox", "0, 0, " + Converter.ToString(tdb.Image.Width) + ", " + Converter.ToString(tdb.Image.Height));
					_writer.SetAttribute("ViewboxUnits", "Absolute");
					_writer.SetAttribute("Viewport", "0, 0, " + Converter.ToString(tdb.Image.Width) + ", " + Converter.ToString(tdb.Image.Height));
					_writer.SetAttribute("ViewportUnits", "Absolute");
					_writer.SetAttribute("Transform", Converter.ToString(tdb.Transform));
					_writer.EndElement(); // ImageBrush
					break;

				case BrushType.Hatch:
					HatchBrush hb = (HatchBrush)brush;
					Color backColor = hb.BackColor;
					Color foreColor = hb.ForeColor;

					// Each pattern byte is one row, 8 pixels wide, with the high bit as the
					// leftmost pixel. Set bits use the fore colour and clear bits the back colour,
					// so 0x81 colours columns 0 and 7.
					byte[] pattern = hb.GetStylePattern();
					int s = pattern.Length;
					Reports.Graphics.Image bi = new Reports.Graphics.Image(8, s);
					bi.Preferences.Compressor = ImageCompressors.Flate;

					byte b;
					for (int j = 0; j < s; j++)
					{
						b = pattern[j];
						for (int i = 0; i < 8; i++)
						{
							if ((b & 0x80) == 0) bi.SetPixel(i, j, backColor);
							else bi.SetPixel(i, j, foreColor);
							b <<= 1;
						} // for
					} // for

					// The generated image becomes a page resource and is tiled without any
					// transform.
					image = _page.GetImage(bi, null);

					_writer.StartElement("ImageBrush");
					_writer.SetAttribute("ImageSource", image.ResourceName(true));
					_writer.SetAttribute("TileMode", "Tile");
					_writer.SetAttribute("Viewbox", "0, 0, " + Converter.ToString(bi.Width) + ", " + Converter.ToString(bi.Height));
					_writer.SetAttribute("ViewboxUnits", "Absolute");
					_writer.SetAttribute("Viewport", "0, 0, " + Converter.ToString(bi.Width) + ", " + Converter.ToString(bi.Height));
					_writer.SetAttribute("ViewportUnits", "Absolute");
					_writer.EndElement(); // ImageBrush
					break;
			} // switch

			_writer.EndElement();
		} // SaveBrush()

		/// <summary>
		/// Only non-default values are written: thickness 1, solid dash, flat caps, miter join and
		/// miter limit 10 are left out.
		/// </summary>
		private void SavePen(Pen pen)
		{
			if (pen == null) return;

			_writer.SetAttribute("Stroke", _pen.Color.ToHex());
			if (_pen.Width != 1f) _writer.SetAttribute("StrokeThickness", _pen.Width);

			if (_pen.Style != DashStyle.Solid)
			{
				float[] pattern = _pen.GetStylePattern();
				CharBuffer cb = new CharBuffer();
				int len = pattern.Length;
				for (int i = 0; i < len; i++)
				{
					// XPS dash lengths are multiples of the stroke thickness, so each pattern
					// entry is divided by the pen width before PointsToPixels.
					cb.Add(Converter.ToString(Converter.PointsToPixels(pattern[i] / _pen.Width), 3));
					if (i < len - 1) cb.Add(" ");
				} // for

				_writer.SetAttribute("StrokeDashArray", cb.ToString());
			} // if

			if (_pen.Cap != LineCap.Flat)
			{
				// The enum member name is used as the attribute value, for both the start and end
				// caps.
				string cap = (_pen.Cap).ToString();
				_writer.SetAttribute("StrokeStartLineCap", cap);
				_writer.SetAttribute("StrokeEndLineCap", cap);
			} // if

			if (_pen.Join != LineJoin.Miter) _writer.SetAttribute("StrokeLineJoin", (_pen.Join).ToString());
			if (_pen.MiterLimit != 10f) _writer.SetAttribute("StrokeMiterLimit", _pen.MiterLimit);
		} // SavePen()

		/// <summary>
		/// Positions are compared in truncated hundredths, so 10.005 and 10.012 (1000 and 1001)
		/// count as the same point and nothing changes.
		/// </summary>
		private void SetTextPosition(float x, float y)
		{
			int posX = (int)(_posX * 100f);
			int px = (int)(x * 100f);

			int posY = (int)(_posY * 100f);
			int py = (int)(y * 100f);

			// On a real move, open decorations are drawn up to the old position, then restarted at
			// the new one, so a jump never draws a line across the gap.
			if (Math.Abs(posX - px) > 1 || Math.Abs(posY - py) > 1)
			{
				bool underline = false;
				bool strikeout = false;

				if (_underlineStarted)
				{
					underline = true;
					this.EndUnderline();
				} // if

				if (_strikeoutStarted)
				{
					strikeout = true;
					this.EndStrikeout();
				} // if

				_posX = x;
				_posY = y;

				if (underline) this.StartUnderline();
				if (strikeout) this.StartStrikeout();
			} // if
		} // SetTextPosition()

		private void StartStrikeout()
		{
			if (!_strikeoutStarted)
			{
				_strikeoutStarted = true;

				_strikeoutX = _posX;
				// The strike line sits a third of the size above the baseline. A top of 100,
				// ascent 9 and size 10 give 105.67.
				_strikeoutY = _posY + _fontAscent - (_fontSize / 3f);
			} // if
		} // StartStrikeout()

		private void StartUnderline()
		{
			if (!_underlineStarted)
			{
				_underlineStarted = true;

				_underlineX = _posX;
				// The underline sits a sixth of the size below the baseline. The same numbers give
				// 110.67.
				_underlineY = _posY + _fontAscent + (_fontSize / 6f);
			} // if
		} // StartUnderline()

		#endregion // Pseudo-infragistics.documents.report methods

		#endregion // Private methods

		#region Private nested classes

		#region State nested classes

		/// <summary>
		/// Base type for the Canvas stack. Type tells PopState whether an entry has values to
		/// restore.
		/// </summary>
		private abstract class State
		{
			#region Constructor and destructor

			protected State()
			{
			} // State()

			#endregion // Constructor and destructor

			#region Public properties

			public abstract StateType Type
			{
				get;
			} // Type

			#endregion // Public properties
		} // State

		/// <summary>
		/// Snapshot taken by PushState and put back by PopState.
		/// </summary>
		private class RealState : State
		{
			#region Private fields

			private Reports.Graphics.Font _font;
			private Brush _brush;
			private Pen _pen;
			private Matrix _matrix;
			private float _charSpacing;
			private bool _alternateFill;

			#endregion // Private fields

			#region Public properties

			public override StateType Type
			{
				get { return StateType.Real; }
			} // Type

			public bool AlternateFill
			{
				get { return _alternateFill; }
				set { _alternateFill = value; }
			} // AlternateFill

			public Brush Brush
			{
				get { return _brush; }
				set { _brush = value; }
			} // Brush

			public float CharSpacing
			{
				get { return _charSpacing; }
				set { _charSpacing = value; }
			} // CharSpacing

			public Reports.Graphics.Font Font
			{
				get { return _font; }
				set { _font = value; }
			} // Font

			public Matrix Matrix
			{
				get { return _matrix; }
				set { _matrix = value; }
			} // Matrix

			public Pen Pen
			{
				get { return _pen; }
				set { _pen = value; }
			} // Pen

			#endregion // Public properties
		} // RealState

		/// <summary>
		/// Marks a Canvas opened by Transform or ClipPath. It has nothing to restore; popping it
		/// only closes the element.
		/// </summary>
		private class DummyState : State
		{
			#region Public propeties

			public override StateType Type
			{
				get { return StateType.Dummy; }
			} // Type

			#endregion
		} // DummyState

		#endregion // State nested classes

		#region TextState nested class

		/// <summary>
		/// The run being buffered: top-left X and Y, measured Width and its characters. Flushing
		/// guards FlushText against re-entry.
		/// </summary>
		private class TextState
		{
			#region Private fields

			private float _x;
			private float _y;
			private float _width;
			private bool _flushing;
			private CharBuffer _cb;

			#endregion // Private fields

			#region Constructor and destructor

			internal TextState()
			{
				_cb = new CharBuffer(250);
			} // TextState()

			#endregion // Constructor and destructor

			#region Public properties

			internal CharBuffer Buffer
			{
				get { return _cb; }
			} // Buffer

			internal bool Flushing
			{
				get { return _flushing; }
				set { _flushing = value; }
			} // Flushing

			internal float Width
			{
				get { return _width; }
				set { _width = value; }
			} // Width

			internal float X
			{
				get { return _x; }
				set { _x = value; }
			} // X

			internal float Y
			{
				get { return _y; }
				set { _y = value; }
			} // Y

			#endregion // Public properties

			#region Public methods

			/// <summary>
			/// Also clears Flushing, which FlushText depends on at the end of every flush.
			/// </summary>
			internal void Reset()
			{
				_x = 0f;
				_y = 0f;
				_width = 0f;
				_flushing = false;
				_cb.Clear();
			} // Reset()

			#endregion // Public methods
		} // TextState

		#endregion // TextState nested class

		#region StateType enumeration

		/// <summary>
		/// Real entries restore values; Dummy entries only close their Canvas.
		/// </summary>
		private enum StateType
		{
			Real,
			Dummy
		} // StateType

		#endregion // StateType enumeration

		#endregion // Private nested classes
	} // Graphics
} // Infragistics.Documents.Reports.XPS
