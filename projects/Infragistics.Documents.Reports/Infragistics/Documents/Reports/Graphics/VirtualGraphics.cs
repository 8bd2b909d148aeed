using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Collections.Generic;

namespace Infragistics.Documents.Reports.Graphics
{
	/// <summary>
	/// Extends <see cref="IGraphics"/> interface for handling Virtual Document Graphic Operators.
	/// </summary>
	internal class VirtualGraphics : IGraphics
	{
		/// <summary>
		/// Graphics surface that draws nothing: it only tracks font, position, transform and
		/// hyperlink state so text can be measured for layout. Every shape, clip and image call is
		/// a no-op.
		/// </summary>
		private Matrix _matrix;
		private Stack<State> _states;
		/// <summary>
		/// Shared font cache keyed by name and style; passing the same dictionary to several
		/// instances lets them reuse loaded fonts.
		/// </summary>
		private Dictionary<Reports.TTF.FontHashKey, Reports.TTF.Font> _fontHash;
		private Reports.TTF.Font _ttFont;
		private Font _font;
		private Brush _brush;
		private Pen _pen;
		private float _fontSize;
		private float _fontAscent, _fontDescent, _fontHeight;
		private float _boldFactor;
		private bool _hyperlinkStarted;
		private bool _hyperlinkPaused;
		private float _posX, _posY;
		private float _charSpacing;
		private bool _alternateFill;

		#region Constructor

		public VirtualGraphics()
			: this(new Dictionary<Reports.TTF.FontHashKey, Reports.TTF.Font>(100))
		{
		}

		/// <summary>
		/// The caller owns the dictionary; fonts created here are added to it and stay there after
		/// this instance is gone.
		/// </summary>
		public VirtualGraphics(Dictionary<Reports.TTF.FontHashKey, Reports.TTF.Font> activeFonts)
		{
			_matrix = new Matrix();
			_states = new Stack<State>();
			_fontHash = activeFonts;
			_alternateFill = true;
		}
		#endregion //Constructor

		#region Properties

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="VirtualGraphics"/> uses alternate (XOR) fill rule.
		/// </summary>
		/// <value><c>true</c> if alternate fill is used, otherwise - <c>false</c>.</value>
		public bool AlternateFill
		{
			get { return _alternateFill; }
			set { _alternateFill = value; }
		}

		/// <summary>
		/// Gets or sets the brush.
		/// </summary>
		/// <value>The brush.</value>
		public Brush Brush
		{
			get { return _brush; }
			set { _brush = value; }
		}

		/// <summary>
		/// Gets or sets the character spacing.
		/// </summary>
		public float CharSpacing
		{
			get { return _charSpacing; }
			set { _charSpacing = value; }
		}

		/// <summary>
		/// Gets or sets the font.
		/// </summary>
		/// <value>The font.</value>
		public Font Font
		{
			get { return _font; }
			set
			{
				// Reassigning the same Font object skips the cache lookup and metric
				// recalculation.
				if (!object.ReferenceEquals(_font, value))
				{
					_font = value;
					if (_font != null)
					{
						// Size is not part of the key, so one cached font serves every size of a
						// given name and style.
						Reports.TTF.FontHashKey key = new Reports.TTF.FontHashKey(_font.Name, _font.Style);

						if (_fontHash.ContainsKey(key))
						{
							_ttFont = _fontHash[key];
						}
						else
						{
							_ttFont = Reports.TTF.FontFactory.CreateFont(_font);
							_fontHash.Add(key, _ttFont);
						}

						// Font metrics are stored per unit of size; scaling by the point size here
						// gives, for example, 12pt * 0.9 ascent = 10.8.
						_fontSize = _font.Size;
						_fontAscent = _fontSize * _ttFont.Ascent;
						_fontDescent = _fontSize * _ttFont.Descent;
						_fontHeight = _fontSize * _ttFont.Height;

						bool fontBold = (_font.Style & FontStyle.Bold) == FontStyle.Bold;
						bool ttFontBold = (_ttFont.Style & FontStyle.Bold) == FontStyle.Bold;

						// When bold is requested but the cached font is not itself bold, widths
						// are widened by 15% to approximate synthetic bolding.
						if (fontBold && !ttFontBold)
							_boldFactor = (float)1.15;
						else
							_boldFactor = 1f;
					}
					else
					{
						// Metrics and size keep their previous values; only the null font makes
						// widths zero and DrawString skip advancing.
						_ttFont = null;
					}
				}
			}
		}

		public FontMetrics FontMetrics
		{
			// A new value is built on each call, so changes made to it do not reach this object.
			get { return new FontMetrics(_fontAscent, _fontDescent, _fontHeight); }
		}

		/// <summary>
		/// Gets a value indicating whether this <see cref="VirtualGraphics"/> has hyperlink paused.
		/// </summary>
		/// <value><c>true</c> if hyperlink is paused, otherwise - <c>false</c>.</value>
		public bool HyperlinkPaused
		{
			get { return _hyperlinkPaused; }
		}

		/// <summary>
		/// Gets a value indicating whether this <see cref="VirtualGraphics"/> has hyperlink started.
		/// </summary>
		/// <value><c>true</c> if hyperlink is started, otherwise - <c>false</c>.</value>
		public bool HyperlinkStarted
		{
			get { return _hyperlinkStarted; }
		}

		/// <summary>
		/// Gets or sets the pen.
		/// </summary>
		/// <value>The pen.</value>
		public Pen Pen
		{
			get { return _pen; }
			set { _pen = value; }
		}

		/// <summary>
		/// Gets or sets the text position.
		/// </summary>
		/// <value>The text position.</value>
		public Point TextPosition
		{
			get { return new Point(_posX, _posY); }
			set
			{
				if (value == null) throw new ArgumentNullException();
				SetTextPosition(value.X, value.Y);
			}
		}

		/// <summary>
		/// Gets the transformation.
		/// </summary>
		/// <value>The transformation.</value>
		public Matrix Transformation
		{
			// A copy is returned so callers cannot change the current transform without going
			// through Transform.
			get { return _matrix.Clone(); }
		}
		#endregion //Properties

		#region Methods

		/// <summary>
		/// Font is restored through the property setter so the font cache and metrics are
		/// recomputed for the restored font.
		/// </summary>
		private void PopState()
		{
			State state = _states.Pop();
			this.Font = state.Font;
			this.Brush = state.Brush;
			this.Pen = state.Pen;
			// The stored matrix is adopted as-is; PushState cloned it, so later transforms cannot
			// alter saved states.
			_matrix = state.Matrix;
			_charSpacing = state.CharSpacing;
			_alternateFill = state.AlternateFill;
		}

		/// <summary>
		/// Text position and hyperlink flags are not saved, so they survive a restore.
		/// </summary>
		private void PushState()
		{
			State state = new State();
			state.Font = _font;
			state.Brush = _brush;
			state.Pen = _pen;
			state.Matrix = _matrix.Clone();
			state.CharSpacing = _charSpacing;
			state.AlternateFill = _alternateFill;
			_states.Push(state);
		}

		/// <summary>
		/// Moves smaller than about 0.01 units on both axes are ignored. Positions are truncated to
		/// hundredths, so 10.004 to 10.012 gives 1000 vs 1001, a difference of 1, and the old
		/// position is kept.
		/// </summary>
		private void SetTextPosition(float x, float y)
		{
			int ox = (int)(_posX * 100);
			int nx = (int)(x * 100);
			int oy = (int)(_posY * 100);
			int ny = (int)(y * 100);
			if (Math.Abs(ox - nx) > 1 || Math.Abs(oy - ny) > 1)
			{
				_posX = x;
				_posY = y;
			}
		}

		#endregion //Methods

		#region IGraphics Members

		public void AddHyperlinkArea(float x, float y, float width, float height)
		{
		}

		public void ClipArc(float x, float y, float width, float height, float startAngle, float endAngle)
		{
		}

		public void ClipBeziers(Point[] points)
		{
		}

		public void ClipChord(float x, float y, float width, float height, float startAngle, float endAngle)
		{
		}

		public void ClipClosedCurve(Point[] points, float tension)
		{
		}

		public void ClipEllipse(float x, float y, float width, float height)
		{
		}

		public void ClipPie(float x, float y, float width, float height, float startAngle, float endAngle)
		{
		}

		public void ClipPolygon(Point[] points)
		{
		}

		public void ClipRectangle(float x, float y, float width, float height)
		{
		}

		public void ClipRoundedRect(float x, float y, float width, float height, float ew, float eh)
		{
		}

		public void ClosePath()
		{
		}

		public void CurveTo(float x1, float y1, float x2, float y2, float x3, float y3)
		{
		}
		
		public void DrawArc(float x, float y, float width, float height, float startAngle, float endAngle)
		{
		}

		public void DrawArc(float x, float y, float width, float height, float startAngle, float endAngle, PaintMode mode)
		{
		}

		public void DrawBezier(float x1, float y1, float x2, float y2, float x3, float y3, float x4, float y4)
		{
		}

		public void DrawBeziers(Point[] points)
		{
		}

		public void DrawBeziers(Point[] points, PaintMode mode)
		{
		}

		public void DrawChord(float x, float y, float width, float height, float startAngle, float endAngle)
		{
		}

		public void DrawChord(float x, float y, float width, float height, float startAngle, float endAngle, PaintMode mode)
		{
		}

		public void DrawClosedCurve(Point[] points, float tension)
		{
		}

		public void DrawClosedCurve(Point[] points, float tension, PaintMode mode)
		{
		}

		public void DrawCurve(Point[] points, float tension)
		{
		}

		public void DrawEllipse(float x, float y, float width, float height)
		{
		}

		public void DrawEllipse(float x, float y, float width, float height, PaintMode mode)
		{
		}

		public void DrawImage(Image image, float x, float y, float width, float height)
		{
		}

		public void DrawImage(Image image, float x, float y, float width, float height, Color transparentColor)
		{
		}

		public void DrawImage(Image image, float x, float y, float width, float height, float alpha)
		{
		}

		public void DrawImage(Image image, float x, float y, float width, float height, Color transparentColor, float alpha)
		{
		}

		public void DrawLine(float x1, float y1, float x2, float y2)
		{
		}

		public void DrawLines(Point[] points)
		{
		}

		public void DrawPie(float x, float y, float width, float height, float startAngle, float endAngle)
		{
		}

		public void DrawPie(float x, float y, float width, float height, float startAngle, float endAngle, PaintMode mode)
		{
		}

		public void DrawPolygon(Point[] points)
		{
		}

		public void DrawPolygon(Point[] points, PaintMode mode)
		{
		}

		public void DrawRectangle(float x, float y, float width, float height)
		{
		}

		public void DrawRectangle(float x, float y, float width, float height, PaintMode mode)
		{
		}

		public void DrawRoundedRect(float x, float y, float width, float height, float ew, float eh)
		{
		}

		public void DrawRoundedRect(float x, float y, float width, float height, float ew, float eh, PaintMode mode)
		{
		}

		/// <summary>
		/// Draws a white space.
		/// </summary>
		/// <param name="width">Space to draw.</param>
		public void DrawSpacing(float width)
		{
			// Advances the pen exactly, bypassing the small-move threshold in SetTextPosition.
			_posX += width;
		}

		/// <summary>
		/// Draws a text at the current position.
		/// </summary>
		public void DrawString(string text)
		{
			DrawString(_posX, _posY, text);
		}

		/// <summary>
		/// Draws a text at the specified position.
		/// </summary>
		/// <param name="x">Text position along x-axis.</param>
		/// <param name="y">Text position along y-axis.</param>
		/// <param name="text">Text to draw.</param>
		public void DrawString(float x, float y, string text)
		{
			// Checked before any state changes, so a null text leaves the position untouched.
			if (text == null) throw new ArgumentNullException("text");
			SetTextPosition(x, y);
			// Without a font only the position is set and no width is added.
			if (_ttFont == null)
				return;
			float tw = GetStringWidth(text);
			// After measuring, the position is assigned directly to x + width, so the next
			// DrawString(text) continues right after this text.
			_posX = x + tw;
			_posY = y;
		}

		/// <summary>
		/// End a previously created hyperlink annotation.
		/// </summary>
		public void EndHyperlink()
		{
			_hyperlinkStarted = false;
		}

		public void EndShape()
		{
		}

		public void FillArc(float x, float y, float width, float height, float startAngle, float endAngle)
		{
		}

		public void FillBeziers(Point[] points)
		{
		}

		public void FillChord(float x, float y, float width, float height, float startAngle, float endAngle)
		{
		}

		public void FillClosedCurve(Point[] points, float tension)
		{
		}

		public void FillEllipse(float x, float y, float width, float height)
		{
		}

		public void FillPie(float x, float y, float width, float height, float startAngle, float endAngle)
		{
		}

		public void FillPolygon(Point[] points)
		{
		}

		public void FillRectangle(float x, float y, float width, float height)
		{
		}

		public void FillRoundedRect(float x, float y, float width, float height, float ew, float eh)
		{
		}

		/// <summary>
		/// Flushes this page context, i.e. nulls all output state variables.
		/// </summary>
		public void Flush()
		{
			this.Pen = null;
			this.Brush = null;
			this.Font = null;
		}

		/// <summary>
		/// Returns the width of a character depending on the current font.
		/// </summary>
		/// <param name="ch">Character.</param>
		/// <returns>Character width.</returns>
		public float GetCharWidth(char ch)
		{
			// Glyph widths are in thousandths of the em: 12pt * 500 / 1000 = 6 units, plus
			// character spacing added for every character.
			if (_ttFont != null)
				return _fontSize * _boldFactor * _ttFont.GlyphWidth(ch) / 1000 + _charSpacing;
			else
				return 0;
		}

		/// <summary>
		/// Returns the width of a string depending on the current font.
		/// </summary>
		/// <param name="text">Text string.</param>
		/// <returns>Text string width.</returns>
		public float GetStringWidth(string text)
		{
			float tw = 0;
			int len = text.Length;
			for (int i = 0; i < len; i++)
			{
				char ch = text[i];
				// Control characters are measured as spaces so tabs and line breaks still take up
				// width.
				if (ch < 32) ch = (char)32;
				tw += GetCharWidth(ch);
			}
			return tw;
		}

		public void LineTo(float x, float y)
		{
		}

		public void MoveTo(float x, float y)
		{
		}

		/// <summary>
		/// Pauses hyperlink added through <see cref="StartHyperlink"/> method.
		/// </summary>
		public void PauseHyperlink()
		{
			_hyperlinkPaused = true;
		}

		/// <summary>
		/// Restores the previously saved graphics clip.
		/// </summary>
		public void RestoreClip()
		{
			// Clip and state share one stack, so RestoreClip pops a full state that SaveClip or
			// SaveState pushed. An empty stack is ignored.
			if (_states.Count > 0)
				PopState();
		}

		/// <summary>
		/// Restores saved graphics state.
		/// </summary>
		public void RestoreState()
		{
			if (_states.Count > 0)
				PopState();
		}

		/// <summary>
		/// Resumes hyperlink added through <see cref="StartHyperlink"/> method.
		/// </summary>
		public void ResumeHyperlink()
		{
			_hyperlinkPaused = false;
		}

		/// <summary>
		/// Rotates the current graphics context.
		/// </summary>
		/// <param name="centerX">X-coordinate of the rotation center.</param>
		/// <param name="centerY">Y-coordinate of the rotation center.</param>
		/// <param name="angle">Rotation angle.</param>
		public void Rotate(float centerX, float centerY, float angle)
		{
			Matrix transform = new Matrix();
			// Each helper appends its matrix, so later transforms apply after earlier ones.
			transform.RotateAt(angle, new Point(centerX, centerY), MatrixOrder.Append);
			Transform(transform);
		}

		/// <summary>
		/// Saves the specified graphics clip.
		/// </summary>
		/// <param name="x">X-coordinate of the clip origin.</param>
		/// <param name="y">Y-coordinate of the clip origin.</param>
		/// <param name="width">Width of the clip.</param>
		/// <param name="height">Height of the clip.</param>
		public void SaveClip(float x, float y, float width, float height)
		{
			// The clip rectangle is not stored; only the current state is saved so the later
			// RestoreClip stays balanced.
			PushState();
		}

		/// <summary>
		/// Saves the current graphics state.
		/// </summary>
		public void SaveState()
		{
			PushState();
		}

		/// <summary>
		/// Scales the current graphics context.
		/// </summary>
		/// <param name="scaleX">Scale value along x-axis.</param>
		/// <param name="scaleY">Scale value along y-axis.</param>
		public void Scale(float scaleX, float scaleY)
		{
			Matrix transform = new Matrix();
			transform.Scale(scaleX, scaleY, MatrixOrder.Append);
			Transform(transform);
		}

		/// <summary>
		/// Shears the current graphics context.
		/// </summary>
		/// <param name="shearX">Shear value along x-axis.</param>
		/// <param name="shearY">Shear value along y-axis.</param>
		public void Shear(float shearX, float shearY)
		{
			Matrix transform = new Matrix();
			transform.Shear(shearX, shearY, MatrixOrder.Append);
			Transform(transform);
		}

		/// <summary>
		/// Skews the current graphics context.
		/// </summary>
		/// <param name="skewX">Skew angle around x-axis.</param>
		/// <param name="skewY">Skew angle around y-axis.</param>
		public void Skew(float skewX, float skewY)
		{
			Matrix transform = new Matrix();
			transform.Skew(skewX, skewY, MatrixOrder.Append);
			Transform(transform);
		}

		/// <summary>
		/// [PDF] Create hyperlink annotation.
		/// </summary>
		public void StartHyperlink(string reference)
		{
			// A null reference does not start a hyperlink, so HyperlinkStarted stays false.
			if (reference != null)
				_hyperlinkStarted = true;
		}

		/// <summary>
		/// [PDF] Create hyperlink annotation.
		/// </summary>
		public void StartHyperlink(int pageIndex, float x, float y)
		{
			_hyperlinkStarted = true;
		}

		public void StartShape(PaintMode mode)
		{
		}

		public void StartShape(PaintMode mode, bool isRect)
		{
		}

		/// <summary>
		/// Concatenates specified matrix with the current transformation matrix.
		/// </summary>
		/// <param name="matrix">Transformation matrix.</param>
		public void Transform(Matrix matrix)
		{
			if (matrix == null)
				throw new ArgumentNullException("matrix");
			// Appended: the new matrix is applied after the existing transform.
			_matrix.Multiply(matrix, MatrixOrder.Append);
		}

		/// <summary>
		/// Translates the current graphics context along the specified axes.
		/// </summary>
		/// <param name="offsetX">Displacement along x-axis.</param>
		/// <param name="offsetY">Displacement along y-axis.</param>
		public void Translate(float offsetX, float offsetY)
		{
			Matrix transform = new Matrix();
			transform.Translate(offsetX, offsetY, MatrixOrder.Append);
			Transform(transform);
		}
		#endregion //IGraphics Members

		#region State class

		private class State
		{
			private Font _font;
			private Brush _brush;
			private Pen _pen;
			private Matrix _matrix;
			private float _charSpacing;
			private bool _alternateFill;

			/// <summary>
			/// Gets or sets the alternate (XOR) fill rule.
			/// </summary>
			/// <value><c>true</c> if alternate fill is used, otherwise - <c>false</c>.</value>
			public bool AlternateFill
			{
				get { return _alternateFill; }
				set { _alternateFill = value; }
			}

			/// <summary>
			/// Gets or sets the <see cref="Brush"/> object.
			/// </summary>
			/// <value>The <see cref="Brush"/> object.</value>
			public Brush Brush 
			{
				get { return _brush; } 
				set { _brush = value; } 
			}

			/// <summary>
			/// Gets or sets the character spacing.
			/// </summary>
			public float CharSpacing
			{
				get { return _charSpacing; }
				set { _charSpacing = value; }
			}

			/// <summary>
			/// Gets or sets the <see cref="Font"/> object.
			/// </summary>
			/// <value>The <see cref="Font"/> object.</value>
			public Font Font 
			{
				get { return _font; } 
				set { _font = value; } 
			}

			/// <summary>
			/// Gets or sets the matrix.
			/// </summary>
			/// <value>The matrix.</value>
			public Matrix Matrix 
			{
				get { return _matrix; } 
				set { _matrix = value; } 
			}

			/// <summary>
			/// Gets or sets the <see cref="Pen"/> object.
			/// </summary>
			/// <value>The <see cref="Pen"/> object.</value>
			public Pen Pen 
			{
				get { return _pen; } 
				set { _pen = value; } 
			}
		}

		#endregion //State class
	}
}
