/*
 * Lays out a text object's composed lines and floating frames and paints them onto a graphics
 * target, and can move the composed lines into a file buffer to free memory. Draw clips and fills
 * the area, then paints frames, then makes one pass over the lines for highlight rectangles and a
 * second pass for the text, separators, leaders, inline images and line numbers, so highlights sit
 * under the text. Hyperlinks are opened and closed on the graphics target whenever the link
 * changes between consecutive frames, units or bricks. Attach writes the lines with SaveLine and
 * drops the in-memory list; afterwards Lines and Draw rebuild them through GetLines and LoadLine,
 * so both methods must keep the same field order. Styles and hyperlinks are stored as indexes into
 * report-wide lists that SaveLine fills.
 */
using System;
using System.Collections.Generic;

using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Report.Text;
using Infragistics.Documents.Reports.Report.Text.Blocks;
using Infragistics.Documents.Reports.Utils;

namespace Infragistics.Documents.Reports.Report.Projection.Text
{
	/// <summary>
	/// Provides a text object representation for the projection.
	/// </summary>
	/// <remarks>
	/// <para class="note"><b>Note:</b>&#160;&#160;This class is for internal use only.</para>
	/// </remarks>
	internal class TextComposition : Composition
	{

		/// <summary>
		/// Source text object; supplies the report, resolved indents, line interval and line
		/// numbering used while drawing.
		/// </summary>
		private Infragistics.Documents.Reports.Report.Text.Text _text;
		/// <summary>
		/// Holds the lines only until Attach runs, which sets it to null, so other code reads lines
		/// through GetLines rather than this field.
		/// </summary>
		private LineCollection _lines;
		private FrameCollection _frames;
		/// <summary>
		/// Added to LineNumbering.First and the line's position in this composition to form each
		/// printed line number.
		/// </summary>
		private int _firstLineIndex;
		/// <summary>
		/// Vertical offset added below the scene top before frames and the first line are placed.
		/// </summary>
		private float _offsetY;
		/// <summary>
		/// Line count cached by Attach because _lines is null afterwards; Empty relies on it once
		/// the lines are stored.
		/// </summary>
		private int _linesCount;
		/// <summary>
		/// Images met while saving lines; the stream holds only their index here, so this
		/// collection must stay alive for LoadLine.
		/// </summary>
		private ImageCollection _images;
		/// <summary>
		/// Set by Attach; non-null means the lines live in the file buffer and must be read back
		/// through it.
		/// </summary>
		private IMarker _marker;

		/// <summary>
		/// Initilizes a new composition for a text object.
		/// </summary>
		/// <param name="text">Source text object.</param>
		public TextComposition( Infragistics.Documents.Reports.Report.Text.Text text )
		{
			this._text = text;
			this._lines = new LineCollection( );
			this._frames = new FrameCollection( );
		}

		/// <summary>
		/// Retrieves and stores index of the line the composition starts from.
		/// </summary>
		public int FirstLineIndex
		{
			get
			{
				return this._firstLineIndex;
			}

			set
			{
				this._firstLineIndex = value;
			}
		}

		/// <summary>
		/// Retrieves a collection of text frames in the text composition.
		/// </summary>
		public FrameCollection Frames
		{
			get
			{
				return this._frames;
			}
		}

		/// <summary>
		/// Retrieves a collection of text lines in the text composition.
		/// </summary>
		public LineCollection Lines
		{
			get
			{
				// Once attached, every read deserializes the lines again and returns a new
				// collection, so callers that need them repeatedly should keep the result.
				return this.GetLines( );
			}
		}

		/// <summary>
		/// Retrieves and stores initial line offset.
		/// </summary>
		public float OffsetY
		{
			get
			{
				return this._offsetY;
			}

			set
			{
				this._offsetY = value;
			}
		}

		/// <summary>
		/// Draws the composed text.
		/// </summary>
		/// <param name="graphics">Target graphics.</param>
		public override void Draw( Infragistics.Documents.Reports.Graphics.IGraphics graphics )
		{
			// A composition with no positive width or height draws nothing and does not touch the
			// graphics state.
			if ( this._width <= 0 || this._height <= 0 )
				return;

			// Paired with RestoreState at the end so the clip, font, brush and spacing changes
			// made below do not leak to later drawing.
			graphics.SaveState( );

			Infragistics.Documents.Reports.Graphics.Point point = this.ClientToView( 0, 0 );
			float x = point.X;
			float y = point.Y;
			Area.ClipBounds( graphics, x, y, this._width, this._height, this._borders );
			Area.DrawBackground( graphics, x, y, this._width, this._height, this._background );

			// These track what is currently applied to the graphics target, so font, brush and
			// link calls are made only when a frame, unit or brick differs; both carry over
			// between the frame loop and the line passes.
			Hyperlink hyperlink = null;
			Infragistics.Documents.Reports.Report.Text.Style style = null;

			// Content origin: the area's view position plus the scene offset, plus OffsetY
			// vertically. For example x = 10 and scene Left = 5 give tx = 15.
			float tx = x + this._scene.Left;
			float ty = y + this._scene.Top + this._offsetY;

			float fx, fy;

			// Frames are drawn before any line content, so line text paints over them where they
			// overlap.
			foreach ( Frame frame in this._frames )
			{
				// Any open link is ended before the next one starts; consecutive frames that share
				// one hyperlink keep the link already open.
				if ( hyperlink != frame.Hyperlink )
				{
					hyperlink = frame.Hyperlink;
					if ( graphics.HyperlinkStarted )
						graphics.EndHyperlink( );
					if ( hyperlink != null )
					{
						// References starting with '#' are internal: "#Page:..." jumps to a page
						// position, any other name is looked up as a report target; other
						// references are passed to the target unchanged.
						if ( hyperlink.Reference[ 0 ] == '#' )
						{
							string reference = hyperlink.Reference.Substring( 1 );
							if ( reference.StartsWith( "Page:" ) )
							{
								// The reference page is one-based while StartHyperlink takes a
								// zero-based index, so "#Page:3" starts a link to index 2 with
								// left and top 0. A part count other than 1 to 3 keeps page 1,
								// which becomes index 0.
								string[ ] parts = Converter.Split( reference.Substring( 5 ) );
								int page = 1;
								float left = 0, top = 0;
								switch ( parts.Length )
								{
									case 1: // "Page:Number"
										page = Converter.ToInt( parts[ 0 ] );
										break;
									case 2: // "Page:Number:Top"
										page = Converter.ToInt( parts[ 0 ] );
										top = Converter.ToPoints( parts[ 1 ] );
										break;
									case 3: // "Page:Number:Left:Top"
										page = Converter.ToInt( parts[ 0 ] );
										left = Converter.ToPoints( parts[ 1 ] );
										top = Converter.ToPoints( parts[ 2 ] );
										break;
								}
								graphics.StartHyperlink( page - 1, left, top );
							}
							else
							{
								// One link start is issued per target returned; a null result
								// starts no link, leaving the frame unlinked.
								List<Targets.ReportTarget> targets = this._text.Report.GetTarget( reference );
								if ( targets != null )
								{
									for ( int i = 0; i < targets.Count; i++ )
									{
										Targets.ReportTarget target = targets[ i ];
										graphics.StartHyperlink( target.Destination.Page.AbsoluteIndex, target.Destination.X, target.Destination.Y );
									}
								}
							}
						}
						else
						{
							graphics.StartHyperlink( hyperlink.Reference );
						}
					}
				}

				// Frames are either character frames or image frames; anything not of Char type is
				// cast to ImageFrame.
				if ( ( ( IFrame )frame ).Type == FrameType.Char )
				{
					CharFrame charFrame = ( CharFrame )frame;

					// Character frames sit at the text's resolved left indent plus their own
					// indents; the indents also shrink the box used for the highlight.
					fx = tx + charFrame.Indents.Left + this._text.IndentsResolved.Left;
					fy = ty + charFrame.Indents.Top;
					float fw = charFrame.Width - charFrame.Indents.Left - charFrame.Indents.Right;
					float fh = charFrame.Height - charFrame.Indents.Top - charFrame.Indents.Bottom;

					// Font, brush and spacing are reset only when the style object changes between
					// frames.
					if ( style != charFrame.Style )
					{
						style = charFrame.Style;
						graphics.Font = style.GetFont( );
						graphics.Brush = style.Brush;
						graphics.CharSpacing = style.CharSpacing;
					}

					// The highlight is filled with its own brush, then the style brush is put back
					// so the character is drawn in the text colour.
					if ( style.Highlight != null )
					{
						graphics.Brush = style.Highlight;
						graphics.FillRectangle( fx, fy, fw, fh );
						graphics.Brush = style.Brush;
					}

					graphics.DrawString( fx, fy, charFrame.Value.ToString( ) );
				}
				else
				{
					ImageFrame imageFrame = ( ImageFrame )frame;

					// Image frames use their own Y for vertical placement; horizontally they go to
					// the left indent or flush right. For example scene width 400, image width 100
					// and right indent 20 add 280 to fx.
					fx = tx + imageFrame.Indents.Left;
					fy = ty + imageFrame.Y + imageFrame.Indents.Top;
					float fw = imageFrame.Width - imageFrame.Indents.Left - imageFrame.Indents.Right;
					float fh = imageFrame.Height - imageFrame.Indents.Top - imageFrame.Indents.Bottom;

					if ( imageFrame.Alignment == FrameAlignment.Left )
						fx += this._text.IndentsResolved.Left;
					else
						fx += this._scene.Width - imageFrame.Width - this._text.IndentsResolved.Right;

					// After drawing, the image rectangle is registered as a clickable area for
					// whatever link is open at that moment.
					graphics.DrawImage( imageFrame.Value, fx, fy, fw, fh );

					// clickable image:
					// we don't use imageFrame.Hyperlink because we need an exact hyperlink
					if ( graphics.HyperlinkStarted )
						graphics.AddHyperlinkArea( fx, fy, fw, fh );
				}
			}

			// This first pass only fills highlight rectangles; the second pass below draws the
			// text over them. Both passes advance lx and ly the same way so the rectangles match
			// the glyphs.
			float lx = tx;
			float ly = ty;

			// Fetched once and shared by both passes, so attached lines are deserialized only once
			// per Draw.
			LineCollection lines = this.GetLines( );
			int k = 0;
			// Index of the last line; the interval is added only between lines, never after the
			// last one.
			int kLast = lines.Count - 1;

			foreach ( Line line in lines )
			{
				float lineAscent = line.Ascent;
				lx += line.Indent;

				int j = 0;
				foreach ( Unit unit in line.Units )
				{
					switch ( unit.Type )
					{
						case UnitType.Word:
							Word word = ( Word )unit;
							if ( word.Style.Highlight != null )
							{
								fx = lx;
								// ly plus the line ascent is the baseline, and subtracting the
								// word ascent gives its top. For example ly = 100, line ascent 12
								// and word ascent 10 give a rectangle top of 102.
								fy = ly + lineAscent;
								graphics.Brush = word.Style.Highlight;
								graphics.FillRectangle( fx, fy - word.Ascent, word.Width + word.ExtraWidth, word.Height );
							}
							break;

						case UnitType.MixedWord:
							MixedWord mixedWord = ( MixedWord )unit;
							fx = lx;
							fy = ly + lineAscent;
							// Counts down so the last brick is recognised when n reaches 0; only
							// that brick's highlight also covers the mixed word's extra width.
							int n = mixedWord.Bricks.Count;
							foreach ( MixedWord.Brick brick in mixedWord.Bricks )
							{
								n--;
								if ( brick.Style.Highlight != null )
								{
									graphics.Brush = brick.Style.Highlight;
									if ( n == 0 )
										graphics.FillRectangle( fx, fy - mixedWord.Ascent, brick.Width + mixedWord.ExtraWidth, mixedWord.Height );
									else
										graphics.FillRectangle( fx, fy - mixedWord.Ascent, brick.Width, mixedWord.Height );
								}
								fx += brick.Width;
							}
							break;

						case UnitType.Separator:
							Separator separator = ( Separator )unit;
							// Separators at positions from ActiveCount onward are neither
							// highlighted here nor drawn in the second pass.
							if ( j < line.ActiveCount && separator.Style.Highlight != null )
							{
								fx = lx;
								fy = ly + lineAscent - separator.Ascent;
								graphics.Brush = separator.Style.Highlight;
								graphics.FillRectangle( fx, fy, separator.Width + separator.ExtraWidth, separator.Height );
							}
							break;

						case UnitType.Leader:
							Leader leader = ( Leader )unit;
							// Leaders with no width are skipped entirely.
							if ( leader.Width > 0 && leader.Style.Highlight != null )
							{
								fx = lx;
								fy = ly + lineAscent - leader.Ascent;
								graphics.Brush = leader.Style.Highlight;
								graphics.FillRectangle( fx, fy, leader.Width, leader.Height );
							}
							break;
					}
					// Every unit, highlighted or not, advances the pen by its width plus its extra
					// width, the same step the text pass uses.
					lx += unit.Width;
					lx += unit.ExtraWidth;
					j++;
				}

				lx = tx;
				// For example three lines of height 14 with interval 2 start at ty, ty + 16 and ty
				// + 32.
				ly += line.Height;
				if ( k < kLast )
					ly += this._text.Interval;
				k++;
			}

			// Cleared so the first unit of the text pass reapplies font, brush and spacing, since
			// the highlight pass changed the brush.
			style = null;

			lx = tx;
			ly = ty;
			k = 0;

			foreach ( Line line in lines )
			{
				float lineAscent = line.Ascent;

				// An open link is ended and the tracker cleared so the number is not part of a
				// link and the next unit starts its link again.
				if ( this._text.LineNumbering != null )
				{
					if ( graphics.HyperlinkStarted )
					{
						graphics.EndHyperlink( );
						hyperlink = null;
					}

					TextLineNumbering lineNumbering = this._text.LineNumbering;
					if ( style != lineNumbering.Style )
					{
						style = lineNumbering.Style;
						graphics.Brush = style.Brush;
						graphics.CharSpacing = style.CharSpacing;
					}
					// The number is drawn with the style's Font; afterwards the font is replaced
					// by GetFont so it matches the style object now tracked for the units.
					graphics.Font = style.Font;

					float leftInset = this._paddings == null ? 0 : this._paddings.Left;

					// The number sits left of the content by OffsetX, pulled out by the left
					// padding and half the left border pen, and its font ascent is aligned to the
					// line baseline. For example lx 50, OffsetX -20, padding 5 and pen width 2
					// give fx = 24.
					fx = lx + lineNumbering.OffsetX - leftInset;
					fy = ly + lineAscent - graphics.FontMetrics.Ascent + lineNumbering.OffsetY;

					if ( this._borders.HasLeft && this._borders.Left.Pen != null )
						fx -= this._borders.Left.Pen.Width / 2;

					// For example First 1, third line (k = 2) and _firstLineIndex 10 print 13.
					int line_index = lineNumbering.First + k + this._firstLineIndex;

					graphics.DrawString( fx, fy, line_index.ToString( ) );

					graphics.Font = style.GetFont( );
				}

				lx += line.Indent;

				int j = 0;
				foreach ( Unit unit in line.Units )
				{
					// Same link switching as for frames, now per unit.
					if ( hyperlink != unit.Hyperlink )
					{
						hyperlink = unit.Hyperlink;
						if ( graphics.HyperlinkStarted )
							graphics.EndHyperlink( );
						if ( hyperlink != null )
						{
							if ( hyperlink.Reference[ 0 ] == '#' )
							{
								string reference = hyperlink.Reference.Substring( 1 );
								if ( reference.StartsWith( "Page:" ) )
								{
									string[ ] parts = Converter.Split( reference.Substring( 5 ) );
									int page = 1;
									float left = 0, top = 0;
									switch ( parts.Length )
									{
										case 1: // "Page:Number"
											page = Converter.ToInt( parts[ 0 ] );
											break;
										case 2: // "Page:Number:Top"
											page = Converter.ToInt( parts[ 0 ] );
											top = Converter.ToPoints( parts[ 1 ] );
											break;
										case 3: // "Page:Number:Left:Top"
											page = Converter.ToInt( parts[ 0 ] );
											left = Converter.ToPoints( parts[ 1 ] );
											top = Converter.ToPoints( parts[ 2 ] );
											break;
									}
									graphics.StartHyperlink( page - 1, left, top );
								}
								else
								{
									List<Targets.ReportTarget> targets = this._text.Report.GetTarget( reference );
									if ( targets != null )
									{
										for ( int i = 0; i < targets.Count; i++ )
										{
											Targets.ReportTarget target = targets[ i ];
											graphics.StartHyperlink( target.Destination.Page.AbsoluteIndex, target.Destination.X, target.Destination.Y );
										}
									}
								}
							}
							else
							{
								graphics.StartHyperlink( hyperlink.Reference );
							}
						}
					}

					// Style is applied per unit here and again per brick for mixed words.
					if ( style != unit.Style )
					{
						style = unit.Style;
						graphics.Font = style.GetFont( );
						graphics.Brush = style.Brush;
						graphics.CharSpacing = style.CharSpacing;
					}

					switch ( unit.Type )
					{
						case UnitType.Word:
							Word word = ( Word )unit;

							fx = lx;
							fy = ly + lineAscent;

							// Words are drawn from their top, found as baseline minus word ascent.
							graphics.DrawString( fx, fy - word.Ascent, word.Text.ToString( ) );

							// The extra width is drawn as spacing right after the word; it is
							// clickable only for active units while a link is open.
							if ( word.ExtraWidth > 0 )
							{
								fx += word.Width;
								fy -= word.Ascent;
								graphics.TextPosition = new Infragistics.Documents.Reports.Graphics.Point( fx, fy );
								graphics.DrawSpacing( word.ExtraWidth );

								// clickable spaces:
								if ( graphics.HyperlinkStarted )
									if ( j < line.ActiveCount )
										graphics.AddHyperlinkArea( fx, fy, word.ExtraWidth, word.Height );
							}
							break;

						case UnitType.MixedWord:
							MixedWord mixedWord = ( MixedWord )unit;

							fx = lx;
							fy = ly + lineAscent;
							// Counts down so only the last brick emits the mixed word's extra
							// spacing.
							int n = mixedWord.Bricks.Count;
							foreach ( MixedWord.Brick brick in mixedWord.Bricks )
							{
								n--;
								// Bricks may carry their own hyperlink and style, so both are
								// switched again per brick inside the word.
								if ( hyperlink != brick.Hyperlink )
								{
									hyperlink = brick.Hyperlink;
									if ( graphics.HyperlinkStarted )
										graphics.EndHyperlink( );
									if ( hyperlink != null )
									{
										if ( hyperlink.Reference[ 0 ] == '#' )
										{
											string reference = hyperlink.Reference.Substring( 1 );
											if ( reference.StartsWith( "Page:" ) )
											{
												string[ ] parts = Converter.Split( reference.Substring( 5 ) );
												int page = 1;
												float left = 0, top = 0;
												switch ( parts.Length )
												{
													case 1: // "Page:Number"
														page = Converter.ToInt( parts[ 0 ] );
														break;
													case 2: // "Page:Number:Top"
														page = Converter.ToInt( parts[ 0 ] );
														top = Converter.ToPoints( parts[ 1 ] );
														break;
													case 3: // "Page:Number:Left:Top"
														page = Converter.ToInt( parts[ 0 ] );
														left = Converter.ToPoints( parts[ 1 ] );
														top = Converter.ToPoints( parts[ 2 ] );
														break;
												}
												graphics.StartHyperlink( page - 1, left, top );
											}
											else
											{
												List<Targets.ReportTarget> targets = this._text.Report.GetTarget( reference );
												if ( targets != null )
												{
													for ( int i = 0; i < targets.Count; i++ )
													{
														Targets.ReportTarget target = targets[ i ];
														graphics.StartHyperlink( target.Destination.Page.AbsoluteIndex, target.Destination.X, target.Destination.Y );
													}
												}
											}
										}
										else
										{
											graphics.StartHyperlink( hyperlink.Reference );
										}
									}
								}

								if ( style != brick.Style )
								{
									style = brick.Style;
									graphics.Font = style.GetFont( );
									graphics.Brush = style.Brush;
									graphics.CharSpacing = style.CharSpacing;
								}

								graphics.DrawString( fx, fy - brick.Ascent, brick.Text.ToString( ) );
								fx += brick.Width;

								if ( n == 0 )
								{
									if ( mixedWord.ExtraWidth > 0 )
									{
										fy -= brick.Ascent;
										graphics.TextPosition = new Infragistics.Documents.Reports.Graphics.Point( fx, fy );
										graphics.DrawSpacing( mixedWord.ExtraWidth );
										if ( graphics.HyperlinkStarted )
											if ( j < line.ActiveCount )
												graphics.AddHyperlinkArea( fx, fy, mixedWord.ExtraWidth, brick.Height );
									}
								}
							}
							break;

						case UnitType.Separator:
							Separator separator = ( Separator )unit;

							// Tab separators draw a leader fill whenever they have width; other
							// separators draw spacing only when active.
							if ( ( ( ISeparator )separator ).Type == SeparatorType.Tab )
							{
								TabSeparator tabSeparator = ( TabSeparator )separator;
								if ( tabSeparator.Width > 0 )
								{
									CharBuffer cb = new CharBuffer( );
									char ch = ' ';
									switch ( tabSeparator.Leader )
									{
										case LeaderFormat.Dots:
											ch = '.';
											break;
										case LeaderFormat.Dashes:
											ch = '-';
											break;
										case LeaderFormat.Lines:
											ch = '_';
											break;
									}
									// Fills the tab with as many leader characters as fit and puts
									// the leftover as spacing before them. Width 20 with character
									// width 6 adds 3 characters, width ends at 24, spacing is 20 -
									// 24 + 6 = 2. Leader formats other than Dots, Dashes and Lines
									// fill with spaces.
									float cw = graphics.GetCharWidth( ch );
									float width = cw;
									while ( width <= tabSeparator.Width )
									{
										cb.Add( ch );
										width += cw;
									}

									fx = lx;
									fy = ly + lineAscent - tabSeparator.Ascent;

									graphics.TextPosition = new Infragistics.Documents.Reports.Graphics.Point( fx, fy );
									graphics.DrawSpacing( tabSeparator.Width - width + cw );
									graphics.DrawString( cb.ToString( ) );
								}
							}
							else
							{
								if ( j < line.ActiveCount )
								{
									fx = lx;
									fy = ly + lineAscent - separator.Ascent;

									graphics.TextPosition = new Infragistics.Documents.Reports.Graphics.Point( fx, fy );
									// Width and extra width are drawn as one spacing run and
									// registered as clickable while a link is open.
									graphics.DrawSpacing( separator.Width + separator.ExtraWidth );
									// clickable white spaces:
									if ( graphics.HyperlinkStarted )
										graphics.AddHyperlinkArea( fx, fy, separator.Width + separator.ExtraWidth, separator.Height );
								}
							}
							break;

						case UnitType.Image:
							Infragistics.Documents.Reports.Report.Text.Blocks.Image image = ( Infragistics.Documents.Reports.Report.Text.Blocks.Image )unit;

							// Inline images are placed vertically by adding their own ascent to
							// the line top, and their indents shrink the drawn rectangle.
							fx = lx + image.Indents.Left;
							fy = ly + image.Ascent + image.Indents.Top;
							float fw = image.Width - image.Indents.Left - image.Indents.Right;
							float fh = image.Height - image.Indents.Top - image.Indents.Bottom;

							graphics.DrawImage( image.Value, fx, fy, fw, fh );

							// clickable image:
							// we don't use image.Hyperlink because we need an exact hyperlink
							if ( graphics.HyperlinkStarted )
								graphics.AddHyperlinkArea( fx, fy, fw, fh );
							break;

						case UnitType.Leader:
							Leader leader = ( Leader )unit;

							if ( leader.Width > 0 )
							{
								// Same fill count as tab leaders but with the stored character
								// width and no leading spacing; width 20 and character width 6
								// give 3 characters.
								CharBuffer cb = new CharBuffer( );
								char ch = leader.Char;
								float cw = leader.CharWidth;
								float width = cw;

								while ( width <= leader.Width )
								{
									cb.Add( ch );
									width += cw;
								}

								fx = lx;
								fy = ly + lineAscent - leader.Ascent;

								graphics.DrawString( fx, fy, cb.ToString( ) );
							}
							break;
					}
					lx += unit.Width;
					lx += unit.ExtraWidth;
					j++;
				}

				lx = tx;
				ly += line.Height;
				if ( k < kLast )
					ly += this._text.Interval;
				k++;
			}

			// Closes a link still open after the last unit so it does not run into later drawing.
			if ( graphics.HyperlinkStarted )
				graphics.EndHyperlink( );

			// Borders are drawn last so they sit over the background and content.
			Area.DrawBorders( graphics, x, y, this._width, this._height, this._borders );

			graphics.RestoreState( );
		}

		public override bool Empty
		{
			get
			{
				// Before Attach the count is refreshed from the live lines; after it the cached
				// count is used. Since && binds tighter than ||, this returns true if the flag is
				// set or there are neither lines nor frames.
				if ( this._marker == null )
					this._linesCount = this._lines.Count;
				if ( this._empty || this._linesCount == 0 && this._frames.Count == 0 )
					return true;
				else
					return false;
			}

			set
			{
				// Setting false does not make a composition without lines and frames report
				// non-empty.
				this._empty = value;
			}
		}

		/// <summary>
		/// Runs only once; later calls do nothing because the marker is already set. The stream
		/// holds the line count followed by each line.
		/// </summary>
		public void Attach( FileBuffer fb )
		{
			if ( this._marker == null )
			{
				IWriter writer = fb.GetWriter( );

				// A fresh image list per attach; SaveLine appends images and writes their
				// positions.
				this._images = new ImageCollection( );

				this._linesCount = this._lines.Count;
				writer.WriteInt( this._linesCount );
				foreach ( Line line in this._lines )
				{
					SaveLine( this._text.Report, line, this._images, writer );
				}
				// Frees the lines; from here on every read goes through GetLines and the marker.
				this._lines = null;

				// The marker returned by Close is what GetLines uses to reopen the stored data.
				this._marker = writer.Close( );
			}
		}

		private LineCollection GetLines( )
		{
			if ( this._marker != null )
			{
				// Reads from the start of the stored data on every call, building new Line objects
				// while image units come from the shared _images.
				IReader reader = this._marker.FileBuffer.GetReader( this._marker );

				LineCollection lines = new LineCollection( );
				int lineCount = reader.ReadInt( );
				for ( int l = 0; l < lineCount; l++ )
				{
					Line line = new Line( );
					LoadLine( this._text.Report, line, this._images, reader );
					lines.Add( line );
				}

				return lines;
			}
			else
			{
				return this._lines;
			}
		}

		/// <summary>
		/// Reads one line in exactly the order SaveLine writes: line fields, unit count, then per
		/// unit the type, optional style and hyperlink indexes, type-specific data and four
		/// metrics.
		/// </summary>
		private static void LoadLine( Report report, Line line, ImageCollection images, IReader reader )
		{
			line.Width = reader.ReadFloat( );
			line.Height = reader.ReadFloat( );
			line.Ascent = reader.ReadFloat( );
			line.Indent = reader.ReadFloat( );
			line.Wrapped = reader.ReadBoolean( );
			line.ActiveWidth = reader.ReadFloat( );
			line.ActiveCount = reader.ReadInt( );
			line.LastTabIndex = reader.ReadInt( );
			int unitCount = reader.ReadInt( );
			for ( int u = 0; u < unitCount; u++ )
			{
				UnitType type = ( UnitType )reader.ReadInt( );
				Unit unit = null;
				Infragistics.Documents.Reports.Report.Text.Style style = null;
				Hyperlink hyperlink = null;

				// A true flag is followed by an index into the report-wide list that SaveLine
				// filled; a false flag has no index and leaves null.
				if ( reader.ReadBoolean( ) )
					style = report.Styles[ reader.ReadInt( ) ];
				if ( reader.ReadBoolean( ) )
					hyperlink = report.Hyperlinks[ reader.ReadInt( ) ];

				switch ( type )
				{
					case UnitType.Word:
						Word word = new Word( style, hyperlink );
						int wordLength = reader.ReadInt( );
						for ( int w = 0; w < wordLength; w++ )
						{
							word.Text.Add( reader.ReadChar( ) );
						}
						unit = word;
						break;

					case UnitType.MixedWord:
						// The variables for the mixed word's own style and link are reused per
						// brick; each brick's characters are added to both the brick and the word,
						// so the word text is all bricks joined.
						MixedWord mixedWord = new MixedWord( style, hyperlink );
						int brickCount = reader.ReadInt( );
						for ( int b = 0; b < brickCount; b++ )
						{
							style = null;
							hyperlink = null;
							if ( reader.ReadBoolean( ) )
								style = report.Styles[ reader.ReadInt( ) ];
							if ( reader.ReadBoolean( ) )
								hyperlink = report.Hyperlinks[ reader.ReadInt( ) ];
							MixedWord.Brick brick = new MixedWord.Brick( style, hyperlink );
							brick.Width = reader.ReadFloat( );
							brick.Height = reader.ReadFloat( );
							brick.Ascent = reader.ReadFloat( );
							int brickLength = reader.ReadInt( );
							for ( int w = 0; w < brickLength; w++ )
							{
								char ch = reader.ReadChar( );
								brick.Text.Add( ch );
								mixedWord.Text.Add( ch );
							}
							mixedWord.Bricks.Add( brick );
						}
						unit = mixedWord;
						break;

					case UnitType.Separator:
						SeparatorType separatorType = ( SeparatorType )reader.ReadInt( );
						switch ( separatorType )
						{
							case SeparatorType.Space:
								unit = new SpaceSeparator( style, hyperlink );
								break;
							case SeparatorType.Tab:
								// Only tab separators carry an extra value, the leader format.
								unit = new TabSeparator( style, hyperlink ) { Leader = ( LeaderFormat )reader.ReadInt( ) };
								break;
							case SeparatorType.EOL:
								unit = new EOLSeparator( style, hyperlink );
								break;
						}
						break;

					case UnitType.Leader:
						char leaderChar = reader.ReadChar( );
						float charWidth = reader.ReadFloat( );
						unit = new Leader( style, hyperlink, leaderChar, charWidth ) { FixedWidth = reader.ReadFloat( ) };
						break;

					case UnitType.Image:
						// Image units are not rebuilt; the saved object is reused and its metrics
						// are overwritten below.
						unit = images[ reader.ReadInt( ) ];
						break;
				}
				// The metrics common to all units come last, after the type-specific data.
				unit.Width = reader.ReadFloat( );
				unit.Height = reader.ReadFloat( );
				unit.Ascent = reader.ReadFloat( );
				unit.ExtraWidth = reader.ReadFloat( );
				line.Units.Add( unit );
			}
		}

		/// <summary>
		/// Writes one line in the format LoadLine reads; any change here must be mirrored there.
		/// </summary>
		private static void SaveLine( Report report, Line line, ImageCollection images, IWriter writer )
		{
			// line:
			writer.WriteFloat( line.Width );
			writer.WriteFloat( line.Height );
			writer.WriteFloat( line.Ascent );
			writer.WriteFloat( line.Indent );
			writer.WriteBoolean( line.Wrapped );
			writer.WriteFloat( line.ActiveWidth );
			writer.WriteInt( line.ActiveCount );
			writer.WriteInt( line.LastTabIndex );

			// units:
			writer.WriteInt( line.Units.Count );
			foreach ( Unit unit in line.Units )
			{
				writer.WriteInt( ( int )unit.Type );

				// Styles are deduplicated: a new one gets index equal to the current count and is
				// appended to Styles, so Styles[i] is the style with index i. A report holding 3
				// styles gives a new style index 3.
				if ( unit.Style != null )
				{
					writer.WriteBoolean( true );
					if ( report.StyleIndexes.ContainsKey( unit.Style ) )
					{
						writer.WriteInt( report.StyleIndexes[ unit.Style ] );
					}
					else
					{
						int index = report.StyleIndexes.Count;
						report.StyleIndexes.Add( unit.Style, index );
						report.Styles.Add( unit.Style );
						writer.WriteInt( index );
					}
				}
				else
				{
					writer.WriteBoolean( false );
				}

				// Same index scheme as styles, over the report's hyperlink lists.
				if ( unit.Hyperlink != null )
				{
					writer.WriteBoolean( true );
					if ( report.HyperlinkIndexes.ContainsKey( unit.Hyperlink ) )
					{
						writer.WriteInt( report.HyperlinkIndexes[ unit.Hyperlink ] );
					}
					else
					{
						int index = report.HyperlinkIndexes.Count;
						report.HyperlinkIndexes.Add( unit.Hyperlink, index );
						report.Hyperlinks.Add( unit.Hyperlink );
						writer.WriteInt( index );
					}
				}
				else
				{
					writer.WriteBoolean( false );
				}

				switch ( unit.Type )
				{
					case UnitType.Word:
						Word word = ( Word )unit;
						writer.WriteInt( word.Text.Count );
						foreach ( char ch in word.Text )
						{
							writer.WriteChar( ch );
						}
						break;

					case UnitType.MixedWord:
						MixedWord mixedWord = ( MixedWord )unit;
						writer.WriteInt( mixedWord.Bricks.Count );
						foreach ( MixedWord.Brick brick in mixedWord.Bricks )
						{
							// Bricks write their own style and link with the same shared index
							// scheme.
							if ( brick.Style != null )
							{
								writer.WriteBoolean( true );
								if ( report.StyleIndexes.ContainsKey( brick.Style ) )
								{
									writer.WriteInt( report.StyleIndexes[ brick.Style ] );
								}
								else
								{
									int index = report.StyleIndexes.Count;
									report.StyleIndexes.Add( brick.Style, index );
									report.Styles.Add( brick.Style );
									writer.WriteInt( index );
								}
							}
							else
							{
								writer.WriteBoolean( false );
							}
							if ( brick.Hyperlink != null )
							{
								writer.WriteBoolean( true );
								if ( report.HyperlinkIndexes.ContainsKey( brick.Hyperlink ) )
								{
									writer.WriteInt( report.HyperlinkIndexes[ brick.Hyperlink ] );
								}
								else
								{
									int index = report.HyperlinkIndexes.Count;
									report.HyperlinkIndexes.Add( brick.Hyperlink, index );
									report.Hyperlinks.Add( brick.Hyperlink );
									writer.WriteInt( index );
								}
							}
							else
							{
								writer.WriteBoolean( false );
							}
							writer.WriteFloat( brick.Width );
							writer.WriteFloat( brick.Height );
							writer.WriteFloat( brick.Ascent );
							writer.WriteInt( brick.Text.Count );
							foreach ( char ch in brick.Text )
							{
								writer.WriteChar( ch );
							}
						}
						break;

					case UnitType.Separator:
						Separator separator = ( Separator )unit;
						// The separator kind is always written; only Tab adds its leader format.
						SeparatorType separatorType = ( ( ISeparator )separator ).Type;
						writer.WriteInt( ( int )separatorType );
						if ( separatorType == SeparatorType.Tab )
						{
							TabSeparator tabSeparator = ( TabSeparator )separator;
							writer.WriteInt( ( int )tabSeparator.Leader );
						}
						break;

					case UnitType.Leader:
						Leader leader = ( Leader )unit;
						writer.WriteChar( leader.Char );
						writer.WriteFloat( leader.CharWidth );
						// FixedWidth is stored separately from the computed Width written below,
						// so both survive a reload.
						writer.WriteFloat( leader.FixedWidth );
						break;

					case UnitType.Image:
						Infragistics.Documents.Reports.Report.Text.Blocks.Image image = ( Infragistics.Documents.Reports.Report.Text.Blocks.Image )unit;
						// The index is written before adding, so it equals the image's position in
						// the list used by LoadLine.
						writer.WriteInt( images.Count );
						images.Add( image );
						break;
				}
				// Common metrics last for every unit, in the order LoadLine reads them.
				writer.WriteFloat( unit.Width );
				writer.WriteFloat( unit.Height );
				writer.WriteFloat( unit.Ascent );
				writer.WriteFloat( unit.ExtraWidth );

			}
		}
	}
}
