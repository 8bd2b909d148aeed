/*
 * Records drawing calls as a byte stream of one-byte opcodes, each followed by its operands, in a
 * MemoryStream that the nested Reader can decode, while also acting as a report block that is
 * measured and placed on the page. Fonts, brushes, pens and images are not serialized inline: each
 * is registered once in report-wide index tables and referenced by its integer index. The canvas
 * tracks its own graphics state (current font, brush, pen, transform, character spacing, fill
 * rule) and a stack of saved states, and its setters write a record only when a value actually
 * changes. Text calls advance a current text position using TrueType glyph widths. GetBounds and
 * Measure size the canvas against the composition's scene and residual height and emit a
 * CanvasArea that carries the recorded stream into layout.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Security;
using System.Security.Permissions;
using System.Collections.Generic;
using Infragistics.Documents.Reports.Graphics;
using TTFont = Infragistics.Documents.Reports.TTF.Font;
using TTFontHashKey = Infragistics.Documents.Reports.TTF.FontHashKey;
using Infragistics.Documents.Reports.TTF;
using Infragistics.Documents.Reports.Utils;
using Infragistics.Documents.Reports.Report.Projection;
using Infragistics.Documents.Reports.Report.Projection.Canvas;
using Point = Infragistics.Documents.Reports.Graphics.Point;

namespace Infragistics.Documents.Reports.Report
{
	internal class Canvas : DecoratedBlock, ICanvas, Graphics.IGraphics
	{
		#region Functions
		
		/// <summary>
		/// Opcode bytes written before each record; the operands that follow each opcode are fixed
		/// by the Canvas method that writes it, so a reader must consume them in the same order.
		/// </summary>
		public static class Functions
		{
			public const			byte				Font                = 1;
			public const			byte				ResetFont           = 2;
			public const			byte				Brush               = 3;
			public const			byte				ResetBrush          = 4;
			public const			byte				Pen                 = 5;
			public const			byte				ResetPen            = 6;
			public const			byte				TextPosition        = 7;
			public const			byte				CharSpacing         = 8;
			public const			byte				AlternateFill       = 9;
			public const			byte				SaveClip            = 10;
			public const			byte				RestoreClip         = 11;
			public const			byte				SaveState           = 12;
			public const			byte				RestoreState        = 13;
			public const			byte				Transform           = 14;
			public const			byte				StartHyperlink      = 15;
			public const			byte				StartHyperlink2     = 16;
			public const			byte				PauseHyperlink      = 17;
			public const			byte				ResumeHyperlink     = 18;
			public const			byte				EndHyperlink        = 19;
			public const			byte				HyperlinkArea       = 20;
			public const			byte				DrawString          = 21;
			public const			byte				DrawSpacing         = 22;
			public const			byte				DrawRectangle       = 23;
			public const			byte				DrawRoundRect       = 24;
			public const			byte				DrawLine            = 25;
			public const			byte				DrawLines           = 26;
			public const			byte				DrawPolygon         = 27;
			public const			byte				DrawEllipse         = 28;
			public const			byte				DrawArc             = 29;
			public const			byte				DrawPie             = 30;
			public const			byte				DrawChord           = 31;
			public const			byte				DrawCurve           = 32;
			public const			byte				DrawClosedCurve     = 33;
			public const			byte				DrawBezier          = 34;
			public const			byte				DrawBeziers         = 35;
			public const			byte				StartShape          = 36;
			public const			byte				MoveTo              = 37;
			public const			byte				LineTo              = 38;
			public const			byte				CurveTo             = 39;
			public const			byte				ClosePath           = 40;
			public const			byte				EndShape            = 41;
			public const			byte				DrawImage           = 42;
		}
		
		#endregion Functions

		#region State
		
		/// <summary>
		/// Snapshot pushed by SaveState and SaveClip and restored by PopState.
		/// </summary>
		class State
		{
			#region Fields

			private			Graphics.Font				_font;
			private			Brush						_brush;
			private			Pen							_pen;
			private			Matrix						_matrix;
			private			float						_charSpacing;
			private			bool						_alternateFill;

			#endregion Fields

			#region Properties

			public bool AlternateFill
			{
				get { return _alternateFill; }
				set { _alternateFill = value; }
			}
			
			public Brush Brush
			{
				get { return _brush; }
				set { _brush = value; }
			}

			public float CharSpacing
			{
				get { return _charSpacing; }
				set { _charSpacing = value; }
			}
			
			public Graphics.Font Font
			{
				get { return _font; }
				set { _font = value; }
			}
			
			public Matrix Matrix
			{
				get { return _matrix; }
				set { _matrix = value; }
			}
			
			public Pen Pen
			{
				get { return _pen; }
				set { _pen = value; }
			}
			
			#endregion Properties
		}
		
		#endregion State

		#region Reader
		
		/// <summary>
		/// Decodes the primitives Writer produces. Each method consumes exactly as many bytes as
		/// its Writer counterpart emits, so calls must follow the record layout exactly.
		/// </summary>
		public class Reader
		{
			#region Fields

			private				Stream					_stream;
			
			#endregion Fields

			#region Constructor

			public Reader(Stream stream)
			{
				_stream = stream;
			}
			
			#endregion Constructor

			#region Properties

			public Stream Stream
			{
				get { return _stream; }
			}
			
			#endregion Properties

			#region Methods

			/// <summary>
			/// Any nonzero byte counts as true, including -1, which Stream.ReadByte returns at end
			/// of stream.
			/// </summary>
			public bool ReadBoolean()
			{
				int b = _stream.ReadByte();
				if (b != 0) return true;
				else        return false;
			}
			
			public int ReadByte()
			{
				return _stream.ReadByte();
			}
			
			public Color ReadColor()
			{
				byte r = (byte)_stream.ReadByte();
				byte g = (byte)_stream.ReadByte();
				byte b = (byte)_stream.ReadByte();
				byte a = (byte)_stream.ReadByte();
				return new Color(r, g, b, a);
			}
			
			/// <summary>
			/// The bytes are handed to BitConverter in the order read, matching
			/// Writer.Write(float), which takes them from BitConverter.GetBytes without reordering.
			/// </summary>
			public float ReadFloat()
			{
				byte[] bytes = new byte[4];
				bytes[0] = (byte)_stream.ReadByte();
				bytes[1] = (byte)_stream.ReadByte();
				bytes[2] = (byte)_stream.ReadByte();
				bytes[3] = (byte)_stream.ReadByte();
				return BitConverter.ToSingle(bytes, 0);
			}

			/// <summary>
			/// Big-endian: the first byte becomes the most significant. For example, bytes 0, 0, 1,
			/// 2 give 258.
			/// </summary>
			public int ReadInt()
			{
				int b1 = _stream.ReadByte();
				int b2 = _stream.ReadByte();
				int b3 = _stream.ReadByte();
				int b4 = _stream.ReadByte();

				b1 = (int)b1 << 24;
				b2 = (int)b2 << 16;
				b3 = (int)b3 << 8;
            
				return b1 | b2 | b3 | b4;
			}
			
			/// <summary>
			/// Layout is an int count followed by count pairs of x, y floats; a count of zero
			/// yields an empty array.
			/// </summary>
			public Point[] ReadPoints()
			{
				int index = 0;
				int count = ReadInt();
                Point [] points;
				points = new Point[count];
				while (index < count)
				{
					float x = ReadFloat();
					float y = ReadFloat();
					points[index] = new Point(x, y);
					index++;
				}
				return points;
			}
			
			/// <summary>
			/// Layout is an int character count followed by two bytes per character, high byte
			/// first, the inverse of Writer.Write(string).
			/// </summary>
			public string ReadString()
			{
				int index = 0;
				int count = ReadInt();

				CharBuffer sb = new CharBuffer();
				
				while (index < count)
				{	                 
                    int b1 = _stream.ReadByte();
					int b2 = _stream.ReadByte();
					sb.Add((char)(((int)b1 << 8) | (int)b2));                    
					index++;
				}
				return sb.ToString();
			}
			
			#endregion Methods
		}
		
		#endregion Reader
		
		#region Writer
		
		/// <summary>
		/// Encodes primitives into the canvas stream; the layouts here define what Reader must read
		/// back.
		/// </summary>
		public class Writer
		{
			#region Fields
			
			private				Stream					_stream;
			
			#endregion Fields

			#region Constructor

			public Writer(Stream stream)
			{
				_stream = stream;
			}
			
			#endregion Constructor

			#region Methods

			public void Write(byte b)
			{
				_stream.WriteByte(b);
			}
			
			/// <summary>
			/// Writes the int big-endian, most significant byte first. For example, 258 is written
			/// as 0, 0, 1, 2.
			/// </summary>
			public void Write(int value)
			{
				byte b1 = (byte)(value >> 24);
				byte b2 = (byte)(value >> 16);
				byte b3 = (byte)(value >> 8);
				byte b4 = (byte)value;
				
				_stream.WriteByte(b1);
				_stream.WriteByte(b2);
				_stream.WriteByte(b3);
				_stream.WriteByte(b4);
            }

			/// <summary>
			/// Float bytes are written in BitConverter's machine order rather than being swapped to
			/// a fixed order as ints are.
			/// </summary>
			public void Write(float value)
			{
                byte[] bytes = BitConverter.GetBytes(value);
				
				_stream.WriteByte(bytes[0]);
				_stream.WriteByte(bytes[1]);
				_stream.WriteByte(bytes[2]);
				_stream.WriteByte(bytes[3]);
			}
			
			public void Write(bool value)
			{
				if (value) _stream.WriteByte(1);
				else       _stream.WriteByte(0);
			}

			/// <summary>
			/// Writes four bytes in the order A, R, G, B.
			/// </summary>
			public void Write(Color color)
			{
				_stream.WriteByte(color.A);
				_stream.WriteByte(color.R);
				_stream.WriteByte(color.G);
				_stream.WriteByte(color.B);
			}

			/// <summary>
			/// Six floats: the four matrix coefficients followed by the two offsets.
			/// </summary>
			public void Write(Matrix matrix)
			{
				Write(matrix.M11);
				Write(matrix.M12);
				Write(matrix.M21);
				Write(matrix.M22);
				Write(matrix.OffsetX);
				Write(matrix.OffsetY);
			}

			/// <summary>
			/// The length is the count of UTF-16 code units, and each unit is split into a high
			/// byte and a low byte.
			/// </summary>
			public void Write(string text)
			{
				Write(text.Length);
				char ch;
				byte b1, b2;
				foreach (char c in text)
				{
					ch = c;
					b1 = (byte)(ch >> 8);
					b2 = (byte)(ch);
					Write(b1);
					Write(b2);
				}
			}

			/// <summary>
			/// Count first, then the coordinates of each point in order.
			/// </summary>
			public void Write(Point[] points)
			{
				Write(points.Length);
				foreach (Point p in points)
				{
					Write(p.X);
					Write(p.Y);
				}
			}
			
			#endregion Methods
		}
		
		#endregion Writer
		
		#region Fields
		
		/// <summary>
		/// Holds every record written so far; it is exposed through the Stream property.
		/// </summary>
		private				MemoryStream				_stream;
		private				Writer						_writer;
		/// <summary>
		/// The transform accumulated by Transform and its helpers; it is used only for state save
		/// and restore and for the Transformation property.
		/// </summary>
		private				Matrix						_matrix;
		
		/// <summary>
		/// Saved states from SaveState and SaveClip. RestoreState and RestoreClip both pop from
		/// this single stack.
		/// </summary>
		private				Stack<State>				_states;
		
		/// <summary>
		/// Resolved TrueType font used for measuring text; when it is null, character widths are 0.
		/// </summary>
		private				TTFont						_ttFont;
		private				Graphics.Font				_font;
		private				Graphics.Brush				_brush;
		private				Pen							_pen;

		/// <summary>
		/// Metrics cached from the last non-null Font assignment, already scaled by the font size.
		/// </summary>
		private				float						_fontSize;
		private				float						_fontAscent;
		private				float						_fontDescent;
		private				float						_fontHeight;
		/// <summary>
		/// Multiplier applied to glyph widths: 1.15 when bold is requested but the resolved font
		/// face is not bold, otherwise 1.
		/// </summary>
		private				float						_boldFactor;

		private				bool						_hyperlinkStarted;
		private				bool						_hyperlinkPaused;

		/// <summary>
		/// Current text position, advanced by DrawString and DrawSpacing.
		/// </summary>
		private				float						_posX;
		private				float						_posY;
		private				float						_charSpacing;

		private				bool						_alternateFill;
					
		private				object						parent;
		#endregion Fields

		#region Constructor
		
		// Internal
		public Canvas(Report report) : base(report)
		{
			// Alternate fill starts as true and no record is written for it, so assigning true
			// before any other value is absorbed by the setter's change check.
			_stream    = new MemoryStream();
			_writer    = new Writer(_stream);
			_matrix    = new Matrix();
			_states    = new Stack<State>();
			
			_alternateFill = true;
		}
		
		#endregion Constructor

		#region Properties
		
		// Public
		public bool AlternateFill
		{
			get
			{
				return _alternateFill;
			}
			set
			{
				// Emits the AlternateFill opcode followed by a bool, only when the value differs
				// from the current one.
				if (_alternateFill != value)
				{
					_alternateFill = value;
					_writer.Write(Functions.AlternateFill);
					_writer.Write(_alternateFill);
				}
			}
		}
		
		// Public
		public Graphics.Brush Brush
		{
			get
			{
				return _brush;
			}
			set
			{
				// The casts to object force a reference comparison, so assigning a different but
				// equal-looking brush still emits a record.
				if ((object)_brush != (object)value)
				{
					_brush = value;
					
					if (_brush != null)
					{
						// A brush already seen in this report reuses its index; a new brush gets
						// the next index, which equals the count before insertion, and is appended
						// to Brushes at the same time. For example, with two brushes registered, a
						// third gets index 2.
						if (_report.BrushIndexes.ContainsKey(_brush))
						{
							_writer.Write(Functions.Brush);
							_writer.Write(_report.BrushIndexes[_brush]);
						}
						else
						{
							int index = _report.BrushIndexes.Count;
							_report.BrushIndexes.Add(_brush, index);
							_report.Brushes.Add(_brush);
							
							_writer.Write(Functions.Brush);
							_writer.Write(index);
						}
					}
					else
					{
						// Assigning null writes ResetBrush with no operand.
						_writer.Write(Functions.ResetBrush);
					}
				}
			}
		}
		
		// Public
		public float CharSpacing
		{
			get
			{
				return _charSpacing;
			}
			set
			{
				// Emits CharSpacing followed by a float when the value changes; GetCharWidth also
				// adds this spacing to every character it measures.
				if (_charSpacing != value)
				{
					_charSpacing = value;
					_writer.Write(Functions.CharSpacing);
					_writer.Write(_charSpacing);
				}
			}
		}
		
		// Public
		public Graphics.Font Font
		{
			get
			{
				return _font;
			}
			set
			{
				// Reference comparison, as with Brush. Besides writing a Font or ResetFont record,
				// this setter resolves the TrueType font and recomputes every cached metric that
				// text measurement depends on.
				if ((object)_font != (object)value)
				{
					_font = value;
					if (_font != null)
					{
						int index = 0;
						if (_report.FontIndexes.ContainsKey(_font))
						{
							_writer.Write(Functions.Font);
							_writer.Write(_report.FontIndexes[_font]);
						}
						else
						{
							index = _report.FontIndexes.Count;
							_report.FontIndexes.Add(_font, index);
							_report.Fonts.Add(_font);
							
							_writer.Write(Functions.Font);
							_writer.Write(index);
						}

						// TrueType fonts are cached report-wide by name and style, so FontFactory
						// runs once per name and style pair.
						TTFontHashKey key = new TTFontHashKey(_font.Name, _font.Style);
						if (_report.TTFonts.ContainsKey(key))
						{
							_ttFont = _report.TTFonts[key];
						}
						else
						{
							_ttFont = FontFactory.CreateFont(_font);
							_report.TTFonts.Add(key, _ttFont);
						}

						// Set font metrics						
						_fontSize = _font.Size;
						// Metrics of the TrueType font are multiplied by the point size. For
						// example, size 10 with an ascent of 0.9 gives a _fontAscent of 9.
						_fontAscent = _fontSize * _ttFont.Ascent;
						_fontDescent = _fontSize * _ttFont.Descent;
						_fontHeight = _fontSize * _ttFont.Height;

						// Compares the requested style with the style of the face actually loaded,
						// to decide whether widths should be widened.
						bool reqBold = ((_font.Style & FontStyle.Bold) == FontStyle.Bold);
						bool hasBold = ((_ttFont.Style & FontStyle.Bold) == FontStyle.Bold);
						
						if (reqBold && !hasBold) _boldFactor = 1.15f;
						else                     _boldFactor = 1.0f;
					}
					else
					{
						// After a reset, _ttFont is null, so widths measure 0 and DrawString no
						// longer advances the position; the cached metrics keep their previous
						// values.
						_writer.Write(Functions.ResetFont);
						
						_ttFont = null;
					}
				}
			}
		}

		// Public
		public FontMetrics FontMetrics
		{
			get
			{
				// Built from the values cached by the last non-null Font assignment; before any
				// font is set, all three are 0.
				return new FontMetrics(_fontAscent, _fontDescent, _fontHeight);
			}
		}

		// Public
		public bool HyperlinkStarted
		{
			get
			{
				return _hyperlinkStarted;
			}
		}

		// Public
		public bool HyperlinkPaused
		{
			get
			{
				return _hyperlinkPaused;
			}
		}
		
		// Public
		public object Parent
		{
			get
			{
				return parent;
			}
		}
		
		// Public
		public Pen Pen
		{
			get
			{
				return _pen;
			}
			set
			{
				if ((object)_pen != (object)value)
				{
					_pen = value;
					if (_pen != null)
					{
						if (_report.PenIndexes.ContainsKey(_pen))
						{
							_writer.Write(Functions.Pen);
							_writer.Write(_report.PenIndexes[_pen]);
						}
						else
						{
							int index = _report.PenIndexes.Count;
							_report.PenIndexes.Add(_pen, index);
							_report.Pens.Add(_pen);
							
							_writer.Write(Functions.Pen);
							_writer.Write(index);
						}
					}
					else
					{
						_writer.Write(Functions.ResetPen);
					}
				}
			}
		}

		// Internal
		public MemoryStream Stream
		{
			get
			{
				return _stream;
			}
		}
		
		// Public
		public Point TextPosition
		{
			get
			{
				return new Point(_posX, _posY);
			}
			set
			{
				// The record is always written, but the tracked position changes only if
				// SetTextPosition sees a large enough difference.
				if (value == null) throw new ArgumentNullException();
				_writer.Write(Functions.TextPosition);
				_writer.Write(value.X);
				_writer.Write(value.Y);
				SetTextPosition(value.X, value.Y);
			}
		}
		
		// Public
		public Matrix Transformation
		{
			get
			{
				// Returns the result of Clone rather than the field itself, so callers do not hold
				// the matrix that Transform multiplies in place.
				return _matrix.Clone();
			}
		}
		
		#endregion Properties
		
		#region Methods

		/// <summary>
		/// Font, Brush and Pen are restored through their setters, so a record is written for each
		/// one that differs from the current value. Matrix, spacing and fill rule are assigned to
		/// fields directly, and no record is written for them.
		/// </summary>
		private void PopState()
		{
			State state = _states.Pop();
			Font          = state.Font;
			Brush         = state.Brush;
			Pen           = state.Pen;
			_matrix       = state.Matrix;
			_charSpacing  = state.CharSpacing;
			_alternateFill = state.AlternateFill;
		}
		
		/// <summary>
		/// The matrix is saved through Clone because Transform later changes _matrix in place with
		/// Multiply.
		/// </summary>
		private void PushState()
		{
			State state = new State();
			state.Font           = _font;
			state.Brush          = _brush;
			state.Pen            = _pen;
			state.Matrix         = _matrix.Clone();
			state.CharSpacing    = _charSpacing;
			state.AlternateFill  = _alternateFill;
			
			_states.Push(state);
		}
		
		/// <summary>
		/// Positions are compared in hundredths, truncated to ints, and updated only when either
		/// axis differs by more than one hundredth. For example, with _posX at 10.00 (1000), moving
		/// to 10.01 (1001) differs by 1 and is ignored, while 10.02 (1002) differs by 2 and is
		/// applied.
		/// </summary>
		private void SetTextPosition(float x, float y)
		{
			int x1 = (int)(_posX * 100.0F);
			int x2 = (int)(x * 100.0F);
			
			int y1 = (int)(_posY * 100.0F);
			int y2 = (int)(y * 100.0F);
			
			if (Math.Abs(x1 - x2) > 1 || Math.Abs(y1 - y2) > 1)
			{
				_posX = x;
				_posY = y;
			}
		}
		
		// Public
		public void AddHyperlinkArea(float x, float y, float width, float height)
		{
			// Writes a rectangle that a reader can associate with the active hyperlink; no
			// hyperlink flag is checked here.
			_writer.Write(Functions.HyperlinkArea);
			_writer.Write(x);
			_writer.Write(y);
			_writer.Write(width);
			_writer.Write(height);
		}

		// Public
		public void ClipArc(float x, float y,
							float width, float height,
							float startAngle, float endAngle)
		{
			// Each Clip method reuses the matching Draw method with PaintMode.Clip, so clip
			// records share the opcode and layout of the drawing records and differ only in the
			// trailing mode byte.
			DrawArc(x, y, width, height, startAngle, endAngle, PaintMode.Clip);
		}
		
		// Public
		public void ClipBeziers(Point[] points)
		{
			DrawBeziers(points, PaintMode.Clip);
		}

		// Public
		public void ClipClosedCurve(Point[] points, float tension)
		{
			DrawClosedCurve(points, tension, PaintMode.Clip);
		}
		
		// Public
		public void ClipChord(float x, float y,
							  float width, float height,
							  float startAngle, float endAngle)
		{
			DrawChord(x, y, width, height, startAngle, endAngle, PaintMode.Clip);
		}

		// Public
		public void ClipEllipse(float x, float y, float width, float height)
		{
			DrawEllipse(x, y, width, height, PaintMode.Clip);
		}
		
		// Public
		public void ClipPie(float x, float y,
							float width, float height,
							float startAngle, float endAngle)
		{
			DrawPie(x, y, width, height, startAngle, endAngle, PaintMode.Clip);
		}
		
		// Public
		public void ClipPolygon(Point[] points)
		{
			DrawPolygon(points, PaintMode.Clip);
		}
		
		// Public
		public void ClipRectangle(float x, float y, float width, float height)
		{
			DrawRectangle(x, y, width, height, PaintMode.Clip);
		}
		
		// Public
		public void ClipRoundedRect(float x, float y,
									float width, float height,
									float ew, float eh)
		{
			DrawRoundedRect(x, y, width, height, ew, eh, PaintMode.Clip);
		}

		// Public
		public void ClosePath()
		{
			_writer.Write(Functions.ClosePath);
		}
		
		// Public
		public System.Drawing.Graphics CreateGraphics()
		{
			try
			{
				#pragma warning suppress 56902

				// Asserts the Infrastructure permission before creating the proxy; if a
				// SecurityException is raised, the method returns null, so callers must handle a
				// null Graphics.
				SecurityPermission sp = new SecurityPermission(SecurityPermissionFlag.Infrastructure);
				sp.Assert();
				return GraphicsProxyFactory.CreateGraphics(this);
			}
			catch (SecurityException)
			{
				return null;
			}
		}
		
		// Public
		public void CurveTo(float x1, float y1,
							float x2, float y2,
							float x3, float y3)
		{
			// Path segments written by MoveTo, LineTo, CurveTo and ClosePath carry no mode byte;
			// the mode comes from the preceding StartShape record.
			_writer.Write(Functions.CurveTo);
			_writer.Write(x1);
			_writer.Write(y1);
			_writer.Write(x2);
			_writer.Write(y2);
			_writer.Write(x3);
			_writer.Write(y3);
		}
		
		// Public
		public void DrawArc(float x, float y,
							float width, float height,
							float startAngle, float endAngle)
		{
			DrawArc(x, y, width, height, startAngle, endAngle, PaintMode.Stroke);
		}
		
		// Public
		public void DrawArc(float x, float y,
							float width, float height,
							float startAngle, float endAngle,
							PaintMode mode)
		{
			_writer.Write(Functions.DrawArc);
			_writer.Write(x);
			_writer.Write(y);
			_writer.Write(width);
			_writer.Write(height);
			_writer.Write(startAngle);
			_writer.Write(endAngle);
			_writer.Write((byte)mode);
		}
		
		// Public
		public void DrawBezier(float x1, float y1,
							   float x2, float y2,
							   float x3, float y3,
							   float x4, float y4)
		{
			_writer.Write(Functions.DrawBezier);
			_writer.Write(x1);
			_writer.Write(y1);
			_writer.Write(x2);
			_writer.Write(y2);
			_writer.Write(x3);
			_writer.Write(y3);
			_writer.Write(x4);
			_writer.Write(y4);
		}
		
		// Public
		public void DrawBeziers(Point[] points)
		{
			if (points == null) throw new ArgumentNullException("points");
			int length = points.Length;
			// Accepts one start point plus three points per segment: 4, 7, 10 and so on. For
			// example, 7 passes because (7 - 1) % 3 is 0, while 6 fails.
			if (length < 4 || ((length-1) % 3) != 0) throw new ArgumentOutOfRangeException("points", "[4, ...] AND MOD 3");
			DrawBeziers(points, PaintMode.Stroke);
		}
		
		// Public
		public void DrawBeziers(Point[] points, PaintMode mode)
		{
			_writer.Write(Functions.DrawBeziers);
			_writer.Write(points);
			_writer.Write((byte)mode);
		}

		// Public
		public void DrawChord(float x, float y,
							  float width, float height,
							  float startAngle, float endAngle)
		{
			DrawChord(x, y, width, height, startAngle, endAngle, PaintMode.Stroke);
		}

		// Public
		public void DrawChord(float x, float y,
							  float width, float height,
							  float startAngle, float endAngle,
							  PaintMode mode)
		{
			_writer.Write(Functions.DrawChord);
			_writer.Write(x);
			_writer.Write(y);
			_writer.Write(width);
			_writer.Write(height);
			_writer.Write(startAngle);
			_writer.Write(endAngle);
			_writer.Write((byte)mode);
		}
		
		// Public
		public void DrawClosedCurve(Point[] points, float tension)
		{
			DrawClosedCurve(points, tension, PaintMode.Stroke);
		}

		// Public
		public void DrawClosedCurve(Point[] points, float tension, PaintMode mode)
		{
			if (points == null) throw new ArgumentNullException("points");
			// Both DrawClosedCurve and DrawCurve require at least four points. Tension is written
			// after the points, and closed curves add the mode byte.
			if (points.Length < 4) throw new ArgumentOutOfRangeException("points", "[4, ...]");
			
			_writer.Write(Functions.DrawClosedCurve);
			_writer.Write(points);
			_writer.Write(tension);
			_writer.Write((byte)mode);
		}

		// Public
		public void DrawCurve(Point[] points, float tension)
		{
			if (points == null) throw new ArgumentNullException("points");
			if (points.Length < 4) throw new ArgumentOutOfRangeException("points", "[4, ...]");
			
			_writer.Write(Functions.DrawCurve);
			_writer.Write(points);
			_writer.Write(tension);
		}

		// Public
		public void DrawEllipse(float x, float y,
								float width, float height)
		{
			DrawEllipse(x, y, width, height, PaintMode.Stroke);
		}
		
		// Public
		public void DrawEllipse(float x, float y,
								float width, float height,
								PaintMode mode)
		{
			_writer.Write(Functions.DrawEllipse);
			_writer.Write(x);
			_writer.Write(y);
			_writer.Write(width);
			_writer.Write(height);
			_writer.Write((byte)mode);
		}


		// Public
		public void DrawImage(Graphics.Image image,
							  float x, float y,
							  float width, float height)
		{
			DrawImage(image, x, y, width, height, null, 1.0F);
		}

		// Public
		public void DrawImage(Graphics.Image image,
							  float x, float y,
							  float width, float height,
							  Color transparentColor)
		{
			DrawImage(image, x, y, width, height, transparentColor, 1.0F);
		}
		

		// Public
		public void DrawImage(Graphics.Image image,
							  float x, float y,
							  float width, float height,
							  float alpha)
		{
			DrawImage(image, x, y, width, height, null, alpha);
		}

		// Public
		public void DrawImage(Graphics.Image image,
							  float x, float y,
							  float width, float height,
							  Color transparentColor,
							  float alpha)
		{
			// An alpha of zero or below returns before any byte is written, so a fully transparent
			// image leaves no record and does not register the image.
			if (image == null) throw new ArgumentNullException("image");
			if (alpha <= 0.0F) return;
			
			_writer.Write(Functions.DrawImage);

			// Images are indexed the same way as brushes: the first use appends to both
			// ImageIndexes and Images, and later uses write the existing index.
			if (_report.ImageIndexes.ContainsKey(image))
			{
				_writer.Write(_report.ImageIndexes[image]);
			}
			else
			{
				int index = _report.ImageIndexes.Count;
				_report.ImageIndexes.Add(image, index);
				_report.Images.Add(image);
				_writer.Write(index);
			}
			
			_writer.Write(x);
			_writer.Write(y);
			_writer.Write(width);
			_writer.Write(height);
			
			// A bool flag tells the reader whether color bytes follow, so the record is four bytes
			// shorter when there is no transparent color.
			if (transparentColor != null)
			{
                _writer.Write(true);
				_writer.Write(transparentColor);
			}
			else
			{
				_writer.Write(false);
			}
			
			_writer.Write(alpha);
		}
		
		// Public
		public void DrawLine(float x1, float y1, float x2, float y2)
		{
			_writer.Write(Functions.DrawLine);
			_writer.Write(x1);
			_writer.Write(y1);
			_writer.Write(x2);
			_writer.Write(y2);
		}

		// Public
		public void DrawLines(Point[] points)
		{
			if (points == null) throw new ArgumentNullException("points");
			// A polyline needs at least two points and carries no mode byte.
			if (points.Length < 2) throw new ArgumentOutOfRangeException("points", "[2, ...]");
			
			_writer.Write(Functions.DrawLines);
			_writer.Write(points);
		}

		// Public
		public void DrawPie(float x, float y,
							float width, float height,
							float startAngle, float endAngle)
		{
			DrawPie(x, y, width, height, startAngle, endAngle, PaintMode.Stroke);
		}
		
		// Public
		public void DrawPie(float x, float y,
							float width, float height,
							float startAngle, float endAngle,
							PaintMode mode)
		{
			_writer.Write(Functions.DrawPie);
			_writer.Write(x);
			_writer.Write(y);
			_writer.Write(width);
			_writer.Write(height);
			_writer.Write(startAngle);
			_writer.Write(endAngle);
			_writer.Write((byte)mode);
		}
		
		// Public
		public void DrawPolygon(Point[] points)
		{
			DrawPolygon(points, PaintMode.Stroke);
		}

		// Public
		public void DrawPolygon(Point[] points, PaintMode mode)
		{
			if (points == null) throw new ArgumentNullException("points");
			// A polygon needs at least three points.
			if (points.Length < 3) throw new ArgumentOutOfRangeException("points", "[3, ...]");
			
			_writer.Write(Functions.DrawPolygon);
			_writer.Write(points);
			_writer.Write((byte)mode);
		}

		// Public
		public void DrawRectangle(float x, float y, float width, float height)
		{
			DrawRectangle(x, y, width, height, PaintMode.Stroke);
		}

		// Public
		public void DrawRectangle(float x, float y,
								  float width, float height,
								  PaintMode mode)
		{
			_writer.Write(Functions.DrawRectangle);
			_writer.Write(x);
			_writer.Write(y);
			_writer.Write(width);
			_writer.Write(height);
			_writer.Write((byte)mode);
		}

		// Public
		public void DrawRoundedRect(float x, float y,
									float width, float height,
									float ew, float eh)
		{
			DrawRoundedRect(x, y, width, height, ew, eh, PaintMode.Stroke);
		}

		// Public
		public void DrawRoundedRect(float x, float y,
									float width, float height,
									float ew, float eh,
									PaintMode mode)
		{
			_writer.Write(Functions.DrawRoundRect);
			_writer.Write(x);
			_writer.Write(y);
			_writer.Write(width);
			_writer.Write(height);
			_writer.Write(ew);
			_writer.Write(eh);
			_writer.Write((byte)mode);
		}

		// Public
		public void DrawSpacing(float width)
		{
			_writer.Write(Functions.DrawSpacing);
			_writer.Write(width);
			// Advances the text position directly by width, without the hundredths threshold used
			// by SetTextPosition.
			_posX += width;
		}
	
		// Public
		public void DrawString(string text)
		{
			// Draws at the tracked position, so consecutive calls continue where the previous text
			// ended.
			DrawString(_posX, _posY, text);
		}

		// Public
		public void DrawString(float x, float y, string text)
		{
			if (text == null) throw new ArgumentNullException("text");
			
			_writer.Write(Functions.DrawString);
			_writer.Write(x);
			_writer.Write(y);
			_writer.Write(text);
			
			// The position is first moved to the start point and then, when a font is available,
			// replaced by the end of the text.
			SetTextPosition(x, y);

			if (_ttFont == null) return;
			
			// For example, text drawn at x = 50 with a width of 30 leaves _posX at 80 and _posY
			// unchanged.
			float w = GetStringWidth(text);
			_posX = x + w;
			_posY = y;
		}
		
		// Public
		public void EndHyperlink()
		{
			_writer.Write(Functions.EndHyperlink);
						
			// Clears only the started flag; the paused flag keeps whatever value it had.
			_hyperlinkStarted = false;
		}
		
		// Public
		public void EndShape()
		{
			_writer.Write(Functions.EndShape);
		}

		// Public
		public void FillArc(float x, float y,
							float width, float height,
							float startAngle, float endAngle)
		{
			DrawArc(x, y, width, height, startAngle, endAngle, PaintMode.Fill);
		}

		// Public
		public void FillBeziers(Point[] points)
		{
			DrawBeziers(points, PaintMode.Fill);
		}
		
		// Public
		public void FillChord(float x, float y,
							  float width, float height,
							  float startAngle, float endAngle)
		{
			DrawChord(x, y, width, height, startAngle, endAngle, PaintMode.Fill);
		}

		// Public
		public void FillClosedCurve(Point[] points, float tension)
		{
			DrawClosedCurve(points, tension, PaintMode.Fill);
		}
		
		// Public
		public void FillEllipse(float x, float y, float width, float height)
		{
			DrawEllipse(x, y, width, height, PaintMode.Fill);
		}
		
		// Public
		public void FillPie(float x, float y,
							float width, float height,
							float startAngle, float endAngle)
		{
			DrawPie(x, y, width, height, startAngle, endAngle, PaintMode.Fill);
		}
		
		// Public
		public void FillPolygon(Point[] points)
		{
			DrawPolygon(points, PaintMode.Fill);
		}

		// Public
		public void FillRectangle(float x, float y, float width, float height)
		{
			DrawRectangle(x, y, width, height, PaintMode.Fill);
		}
		
		// Public
		public void FillRoundedRect(float x, float y,
									float width, float height,
									float ew, float eh)
		{
			DrawRoundedRect(x, y, width, height, ew, eh, PaintMode.Fill);
		}
		

		// Public
		public void Flush()
		{
		}

		// Public
		public float GetCharWidth(char ch)
		{
			float w;
			if (_ttFont != null)
			{
				// Glyph width is scaled by size and bold factor, divided by 1000, and then
				// character spacing is added. For example, a size of 10, a factor of 1, a glyph
				// width of 500 and a spacing of 0 give 5.
				w = _fontSize * _boldFactor * _ttFont.GlyphWidth(ch);
				w /= 1000.0F;
				w += _charSpacing;
				return w;
			}
			else
			{
				return 0.0F;
			}
		}

		// Public
		public float GetStringWidth(string text)
		{
			float w = 0.0F;
			foreach (char ch in text)
			{
				// Control characters below space are measured as a space. Spacing is added per
				// character, so a string of n characters includes n times the spacing.
				char c = (ch < ' ') ? (' ') : (ch);
				w += GetCharWidth(c);
			}
			return w;
		}

		// Public
		public void InitializeParent(object parent)
		{
			// Stores the object exposed by Parent; null is rejected.
			if (parent == null) throw new ArgumentNullException("parent");
			this.parent = parent;
		}
		
		// Public
		public void LineTo(float x, float y)
		{
			_writer.Write(Functions.LineTo);
			_writer.Write(x);
			_writer.Write(y);
		}

		// Public
		public void MoveTo(float x, float y)
		{
			_writer.Write(Functions.MoveTo);
			_writer.Write(x);
			_writer.Write(y);
		}
		
		// Public
		public void PauseHyperlink()
		{
			_writer.Write(Functions.PauseHyperlink);
			// Only sets the flag and writes the record; nothing here checks that a hyperlink was
			// started.
			_hyperlinkPaused = true;
		}
		
		// Public
		public void RestoreClip()
		{
			// With an empty stack, the call is ignored and no record is written. This pops the
			// same stack as RestoreState, so clip and state saves must be restored in reverse
			// order of saving.
			if (_states.Count > 0)
			{
				_writer.Write(Functions.RestoreClip);
				PopState();
			}
		}

		// Public
		public void RestoreState()
		{
			// Restoring with nothing saved writes nothing, which keeps save and restore records
			// balanced in the stream.
			if (_states.Count > 0)
			{
				_writer.Write(Functions.RestoreState);
				PopState();
			}
		}
		
		// Public
		public void ResumeHyperlink()
		{
			_writer.Write(Functions.ResumeHyperlink);
			_hyperlinkPaused = false;
		}

		// Public
		public void Rotate(float centerX, float centerY, float angle)
		{
			// Rotate, Scale, Shear, Skew and Translate each build a fresh matrix and route it
			// through Transform, so every helper produces a single Transform record.
			Matrix m = new Matrix();
			m.RotateAt(angle, new Point(centerX, centerY), MatrixOrder.Append);
            Transform(m);
		}
		
		// Public
		public void SaveClip(float x, float y, float width, float height)
		{
			_writer.Write(Functions.SaveClip);
			_writer.Write(x);
			_writer.Write(y);
			_writer.Write(width);
			_writer.Write(height);
			
			// The state is pushed after the clip rectangle is written, so the matching RestoreClip
			// pops the state saved here.
			PushState();
		}
		
		// Public
		public void Scale(float scaleX, float scaleY)
		{
			Matrix m = new Matrix();
			m.Scale(scaleX, scaleY, MatrixOrder.Append);
			Transform(m);
		}

		// Public
		public void Shear(float shearX, float shearY)
		{
			Matrix m = new Matrix();
			m.Shear(shearX, shearY, MatrixOrder.Append);
			Transform(m);
		}

		// Public
		public void Skew(float skewX, float skewY)
		{
			Matrix m = new Matrix();
			m.Skew(skewX, skewY, MatrixOrder.Append);
			Transform(m);
		}

		// Public
		public void SaveState()
		{
			_writer.Write(Functions.SaveState);
			// The opcode is written before the state is pushed, matching RestoreState, which
			// writes its opcode before popping.
			PushState();
		}
		
		// Public
		public void StartHyperlink(string reference)
		{
			// A null reference is ignored silently: no record is written and the started flag does
			// not change.
			if (reference != null)
			{
				_writer.Write(Functions.StartHyperlink);
				_writer.Write(reference);
				
				_hyperlinkStarted = true;
			}
		}
		
		// Public
		public void StartHyperlink(int pageIndex, float x, float y)
		{
			_writer.Write(Functions.StartHyperlink2);
			_writer.Write(pageIndex);
			_writer.Write(x);
			_writer.Write(y);
			
			_hyperlinkStarted = true;
		}
		
		// Public
		public void StartShape(PaintMode mode)
		{
			_writer.Write(Functions.StartShape);
			_writer.Write((byte)mode);
		}

		// Internal
		public void StartShape(PaintMode mode, bool isRect)
		{
			// The isRect argument is not used; the record is the same as for StartShape(mode).
			StartShape(mode);
		}

		// Public
		public void Transform(Matrix matrix)
		{
			if (matrix == null) throw new ArgumentNullException("matrix");
			
			_writer.Write(Functions.Transform);
			_writer.Write(matrix);
			// Appends the matrix to the accumulated transform, so each new transform applies after
			// the earlier ones.
			_matrix.Multiply(matrix, MatrixOrder.Append);
		}
		
		// Public
		public void Translate(float offsetX, float offsetY)
		{
			Matrix m = new Matrix();
			m.Translate(offsetX, offsetY, MatrixOrder.Append);
			Transform(m);
		}
		
		#region Report

		// Internal override
		public override Bounds GetBounds(Composition composition, Graphics.IGraphics graphics)
		{
			// Abstract width is the fixed requirement, and physical width is the width the canvas
			// would take in the current scene; margins are added to both.
			float abstractWidth = 0.0F;
			float physicalWidth = 0.0F;
			float boundsWidth = 0.0F;

			// A null _margins contributes zero.
			if (_margins != null)		boundsWidth += _margins.Left + _margins.Right;

			switch (_width.Type)
			{
				case WidthType.Fixed:
					abstractWidth = ((FixedWidth)_width).Value;
					physicalWidth = abstractWidth;
					break;
				// For example, a scene width of 500, margins of 10 and 10, and 50 percent give a
				// physical width of (500 - 20) * 0.5 = 240. The abstract width stays 0 unless a
				// constraint changes it, so without a constraint the result is (20, 260).
				case WidthType.Relative:
					RelativeWidth width = (RelativeWidth)_width;
					physicalWidth = composition.Scene.Width - boundsWidth;
					physicalWidth *= width.Value / 100.0F;
					if (width.Constraint != null)
					{
						abstractWidth = width.Constraint.Apply(abstractWidth);
						physicalWidth = width.Constraint.Apply(physicalWidth);
					}
					break;
				case WidthType.Max:
				case WidthType.Auto:
					physicalWidth = composition.Scene.Width - boundsWidth;
					break;
			}

			return new Bounds(abstractWidth + boundsWidth,
							  physicalWidth + boundsWidth);
		}

		// Internal override
		public override MeasureResult Measure(Composition composition,
											  Graphics.IGraphics graphics,
											  MeasureMode mode)
		{
			CanvasArea area = null;
			
			// Width

			float width = 0.0F;

			// Width here excludes margins and is clamped to zero below.
			switch (_width.Type)
			{
				case WidthType.Fixed:
					width = ((FixedWidth)_width).Value;
					break;
				case WidthType.Relative:
					RelativeWidth wt = (RelativeWidth)_width;
					width = composition.Scene.Width;
					if (_margins != null) width -= _margins.Left + _margins.Right;
					width *= wt.Value / 100.0F;
					if (wt.Constraint != null) width = wt.Constraint.Apply(width);
					break;
				case WidthType.Max:
				case WidthType.Auto:
					width = composition.Scene.Width;
					if (_margins != null) width -= _margins.Left + _margins.Right;
					break;
			}

			if (width < 0.0F) width = 0.0F;

			// Height
			
			float height = 65535.0F;
			
			// 65535 is kept as the height only when no case replaces it, which happens for Auto in
			// MasterFlush mode.
			switch (_height.Type)
			{
				case HeightType.Fixed:
					height = ((FixedHeight)_height).Value;
					break;
				case HeightType.Relative:
					RelativeHeight ht = (RelativeHeight)_height;
					height = composition.ResidualHeight;
					if (_margins != null) height -= _margins.Top + _margins.Bottom;
					height *= ht.Value / 100.0F;
					if (ht.Constraint != null) height = ht.Constraint.Apply(height);
					break;
				case HeightType.Max:
					height = composition.ResidualHeight;
					if (_margins != null) height -= _margins.Top + _margins.Bottom;
					break;
				// Auto height takes all remaining residual height, except in MasterFlush mode.
				case HeightType.Auto:
					if (mode != MeasureMode.MasterFlush)
					{
						height = composition.ResidualHeight;
						if (_margins != null) height -= _margins.Top + _margins.Bottom;
					}
					break;
			}

			if (height < 0.0F) height = 0.0F;
			
			// Measuring
			
			while (true)
			{
				// _state persists between calls, so after a BreakBefore the next call resumes at
				// FreshBreak instead of Start. Once End is reached, calls return Ok without adding
				// an area for as long as _state stays End.
				switch (_state)
				{
					case MeasureState.Start:
						_freshBreak = false;
						switch (mode)
						{
							case MeasureMode.Normal:
								_state = MeasureState.CheckOffset;
								break;
							// In Flush mode, with no residual height, the state goes straight to
							// End and no area is produced.
							case MeasureMode.Flush:
								if (composition.ResidualHeight > 0.0F)
									_state = MeasureState.Create;
								else
									_state = MeasureState.End;
								break;
							case MeasureMode.MasterFlush:
								_state = MeasureState.Create;
								break;
						}
						break;
					// Entered after a break, so _freshBreak records that this attempt follows a
					// break; in all other respects it routes like Start.
					case MeasureState.FreshBreak:
						_freshBreak = true;
						switch (mode)
						{
							case MeasureMode.Normal:
								_state = MeasureState.CheckOffset;
								break;
							case MeasureMode.Flush:
								if (composition.ResidualHeight > 0.0F)
									_state = MeasureState.Create;
								else
									_state = MeasureState.End;
								break;
							case MeasureMode.MasterFlush:
								_state = MeasureState.Create;
								break;
						}
						break;
					// Margins are added temporarily for the fit test. For example, a height of 100
					// with margins of 5 and 5 needs 110, so a residual of 105 breaks before the
					// canvas.
					case MeasureState.CheckOffset:
						float oldHeight = height;
						if (_margins != null) height += _margins.Top + _margins.Bottom;
						if (composition.ResidualHeight < height)
						{
							_state = MeasureState.FreshBreak;
							return MeasureResult.BreakBefore;
						}
						height = oldHeight;
						_state = MeasureState.Create;
						break;
					// The area starts at the scene origin and is then offset below the content
					// already laid out, or positioned by the panel.
					case MeasureState.Create:
						area = new CanvasArea(this);
						area.Parent = composition;
						area.Left   = composition.Scene.Left;
						area.Top    = composition.Scene.Top;
						area.Width  = width;
						area.Height = height;
						area.Borders = BordersResolved;
						area.Margins = _margins;
						area.Paddings = _paddings;
						area.Background = _background;

						if (_panel == null)
						{
							if (_margins != null)
							{
								area.Left += _margins.Left;
								area.Top += composition.ActiveHeight + _margins.Top;
							}
							else
							{
								area.Top += composition.ActiveHeight;
							}
						}
						else
						{
							// Inside a panel, position and rotation come from the attached Left,
							// Top and Angle properties, each defaulting to 0.
							PropertyCollection properties = _panel.AttachedProperties[this];
							area.Left += properties.GetValue("Left", 0.0F);
							area.Top += properties.GetValue("Top", 0.0F);
							area.RotationAngle = properties.GetValue("Angle", 0.0F);
						}

						area.ResetScene();
						
						_state = MeasureState.Layout;
						break;
					// ActiveHeight advances only outside a panel, so canvases placed by a panel do
					// not push later content down.
					case MeasureState.Layout:
						composition.Content.Add(area);
						if (_panel == null)
						{
							composition.ActiveHeight += height;
							if (_margins != null)
								composition.ActiveHeight += _margins.Top + _margins.Bottom;
						}
						_state = MeasureState.End;
						break;
					case MeasureState.End:
						return MeasureResult.Ok;
				}
			}
		}
		
		// Internal override
		public override void Process(Visitor visitor)
		{
			// Calls Process and then Exit on the visitor, with no child elements in between.
			visitor.Process(this);
			visitor.Exit(this);
		}

		// Internal override
		public override ElementType Type
		{
			get { return ElementType.Canvas; }
		}		

		#endregion Report
		#endregion Methods
	}
}
