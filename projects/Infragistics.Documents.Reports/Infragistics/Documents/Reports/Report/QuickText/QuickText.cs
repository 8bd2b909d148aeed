/*
 * Lays a plain string out as lines of text inside the space left in a report composition, and can
 * spread it over several calls when it does not fit. Measure is a resumable state machine. On the
 * first pass it splits the content into units with ComposeUnits. Each call then builds a
 * QuickTextComposition body in the free area, fills it from _marker with ComposeBody, positions
 * the lines with Align and adds the body to the composition. When space runs out, Measure returns
 * BreakBefore or ContentBreak and leaves _state at FreshBreak, so the next call resumes at the
 * saved marker. Reset rewinds this shared state.
 */
using System;
using Infragistics.Documents.Reports.Report;
using Infragistics.Documents.Reports.Report.Index;
using Infragistics.Documents.Reports.Report.Projection;
using Infragistics.Documents.Reports.Report.Projection.QuickText;
using Infragistics.Documents.Reports.Graphics;

namespace Infragistics.Documents.Reports.Report.QuickText
{
	internal class QuickText : Block, IQuickText
	{
		/// <summary>
		/// Defaults to Arial, a black brush and a new TextAlignment; the content is fixed here
		/// because Content has no setter.
		/// </summary>
		public QuickText(Report report, string content)
			: base(report)
		{
			_font = Fonts.Arial;
			_brush = Brushes.Black;
			_content = content;
			_alignment = new TextAlignment();
		}


		public TextAlignment Alignment
		{
			get
			{
				return _alignment;
			}
			set
			{
				// Null is rejected because Align reads Horizontal and Vertical from this object
				// without checking it.
				if (value == null) throw new ArgumentNullException();
				_alignment = value;
			}
		}

		public Graphics.Brush Brush
		{
			get
			{
				return _brush;
			}
			set
			{
				if (value == null) throw new ArgumentNullException();
				_brush = value;
			}
		}

		public string Content
		{
			get
			{
				return _content;
			}
		}

		public Graphics.Font Font
		{
			get
			{
				return _font;
			}
			set
			{
				if (value == null) throw new ArgumentNullException();
				_font = value;
			}
		}

		/// <summary>
		/// Indent is added to the width of the first line when composing starts at unit 0, and
		/// again to that line's Indent in Align.
		/// </summary>
		public float Indent
		{
			get
			{
				return _indent;
			}
			set
			{
				_indent = value;
			}
		}

		/// <summary>
		/// Interval is the vertical gap ComposeBody adds after each committed line, except after an
		/// EOL that ends the units.
		/// </summary>
		public float Interval
		{
			get
			{
				return _interval;
			}
			set
			{
				_interval = value;
			}
		}

		/// <summary>
		/// When true, Measure returns BreakBefore instead of splitting the text, unless the text
		/// already starts right after a break.
		/// </summary>
		public bool KeepSolid
		{
			get
			{
				return _keepSolid;
			}
			set
			{
				_keepSolid = value;
			}
		}

		public object Parent
		{
			get
			{
				return parent;
			}
		}

		public void InitializeParent(object parent)
		{
			if (parent == null) throw new ArgumentNullException("parent");
			this.parent = parent;
		}


		/// <summary>
		/// Each call runs states until one returns: BreakBefore when nothing fits here,
		/// ContentBreak when part was placed and more follows, Ok when done. The graphics font is
		/// set first because ComposeUnits and ComposeBody measure characters with it.
		/// </summary>
		public override MeasureResult Measure(Composition composition, Graphics.IGraphics graphics, MeasureMode mode)
		{
			QuickTextComposition body = null;

			graphics.Font = _font;
			graphics.CharSpacing = 0;

			#region STATE MACHINE

			while (true)
			{

				switch (_state)
				{
					#region MeasureState.Start

					case MeasureState.Start:
						{
							// A plain start is not a fresh break, so KeepSolid text that only
							// partly fits is pushed whole to the next area.
							_freshBreak = false;

							switch (mode)
							{
								case MeasureMode.Normal:
									_state = MeasureState.CheckOffset;
									break;
								case MeasureMode.Flush:
									// In Flush mode a body is made only if there is height left;
									// with none the text ends without output.
									if (composition.ResidualHeight > 0)
										_state = MeasureState.Create;
									else
										_state = MeasureState.End;
									break;
								case MeasureMode.MasterFlush:
									_state = MeasureState.Create;
									break;
							}

							// Units are built once per pass and kept across calls, because
							// ComposeBody rewrites the list when it splits words, and resuming at
							// _marker relies on those split pieces.
							if (_state != MeasureState.End && _units == null)
								#region Decompose the text into units

								_units = ComposeUnits(_content, graphics);

							#endregion

							break;
						}

					#endregion
					#region MeasureState.FreshBreak

					// Reached on the call after a break was returned; _freshBreak records that the
					// text now starts at the top of a new area.
					case MeasureState.FreshBreak:
						{
							_freshBreak = true;

							switch (mode)
							{
								case MeasureMode.Normal:
									_state = MeasureState.CheckOffset;
									break;
								case MeasureMode.Flush:
									if (composition.ResidualHeight > 0)
										_state = MeasureState.Create;
									else
										_state = MeasureState.End;
									break;
								case MeasureMode.MasterFlush:
									_state = MeasureState.Create;
									break;
							}

							break;
						}

					#endregion
					#region MeasureState.CheckOffset

					case MeasureState.CheckOffset:
						{
							// If the leftover height cannot hold even the margins, a break is
							// asked for: with Top 5 and Bottom 5, a ResidualHeight of 8 gives
							// BreakBefore.
							float vertical = _margins != null ? _margins.Top + _margins.Bottom : 0;

							if (composition.ResidualHeight < vertical)
							{
								_state = MeasureState.FreshBreak;
								return MeasureResult.BreakBefore;
							}

							_state = MeasureState.Create;
							break;
						}
					#endregion
					#region MeasureState.Create

					case MeasureState.Create:
						{
							// The body starts below what the composition has already used and is
							// inset by the margins: a scene at Left 0 and Width 500 with margins
							// Left 10 and Right 20 gives body Left 10 and Width 470.
							body = new QuickTextComposition(_font, _brush);

							body.Fake = true;
							body.Parent = composition;

							if (_margins != null)
							{
								body.Left = composition.Scene.Left + _margins.Left;
								body.Top = composition.Scene.Top + composition.ActiveHeight + _margins.Top;
								body.Width = composition.Scene.Width - _margins.Left - _margins.Right;
								body.Height = composition.ResidualHeight - _margins.Top - _margins.Bottom;
							}
							else
							{
								body.Left = composition.Scene.Left;
								body.Top = composition.Scene.Top + composition.ActiveHeight;
								body.Width = composition.Scene.Width;
								body.Height = composition.ResidualHeight;
							}

							body.Margins = _margins;

							body.ResetScene();

							if (mode == MeasureMode.Normal)
								_state = MeasureState.Layout;
							else
								_state = MeasureState.Flush;

							break;
						}
					#endregion
					#region MeasureState.Layout

					case MeasureState.Layout:
						{
							bool contentBreak = false;

							// A local copy is used so _marker moves only once the body is
							// committed; an early return leaves _marker at the start of this
							// chunk.
							int marker = _marker;

							if (_keepSolid)
							{
								// With KeepSolid, a partial fit is accepted only after a fresh
								// break, since the text then cannot fit whole in any area.
								MeasureResult result = ComposeBody(body, graphics, _units, _indent, _interval, ref marker, false);

								if (result == MeasureResult.BreakBefore)
								{
									_state = MeasureState.FreshBreak;
									return MeasureResult.BreakBefore;
								}
								else if (result == MeasureResult.ContentBreak)
								{
									if (!_freshBreak)
									{
										_state = MeasureState.FreshBreak;
										return MeasureResult.BreakBefore;
									}

									contentBreak = true;
								}
							}
							else
							{
								MeasureResult result = ComposeBody(body, graphics, _units, _indent, _interval, ref marker, false);

								if (result != MeasureResult.Ok)
								{
									// On a fresh area where not even one line fits, the chunk is
									// composed again with flush true, which forces the lines out
									// and stops the text from breaking without end.
									if (_freshBreak && result == MeasureResult.BreakBefore)
									{
										body.Lines.Clear();
										ComposeBody(body, graphics, _units, _indent, _interval, ref marker, true);
									}
									else
									{
										if (result == MeasureResult.BreakBefore)
										{
											_state = MeasureState.FreshBreak;
											return MeasureResult.BreakBefore;
										}
										else
											contentBreak = true;
									}
								}
							}

							composition.Content.Add(body);

							// The body shrinks to the height its lines used: a Height of 100 with
							// 40 left over becomes 60, and that is what ActiveHeight grows by.
							if (body.ResidualHeight > 0)
								body.Height -= body.ResidualHeight;

							body.ResetScene();

							// first means this chunk begins at unit 0, so the indent applies; last
							// means every unit is placed, so Justify leaves the final line
							// unstretched.
							bool first = (_marker == 0);
							bool last = (marker == _units.Count);

							Align(body, _indent, _interval, _alignment.Horizontal, _alignment.Vertical, first, last);

							composition.ActiveHeight += body.Height;

							if (_margins != null)
								composition.ActiveHeight += _margins.Top + _margins.Bottom;

							if (_report.FileBuffer != null)
								body.Attach(_report.FileBuffer);

							_marker = marker;

							// The state is left at FreshBreak so the next call goes on from the
							// saved _marker in the new area.
							if (contentBreak)
							{
								_state = MeasureState.FreshBreak;
								return MeasureResult.ContentBreak;
							}

							_state = MeasureState.End;
							break;
						}
					#endregion
					#region MeasureState.Flush

					// Flush places every remaining unit whatever the height, because flush true
					// turns off the height checks in ComposeBody.
					case MeasureState.Flush:
						{
							int marker = _marker;

							ComposeBody(body, graphics, _units, _indent, _interval, ref marker, true);
							composition.Content.Add(body);

							if (body.ResidualHeight > 0)
								body.Height -= body.ResidualHeight;

							body.ResetScene();

							bool first = (_marker == 0);
							bool last = (marker == _units.Count);

							Align(body, _indent, _interval, _alignment.Horizontal, _alignment.Vertical, first, last);

							composition.ActiveHeight += body.Height;

							if (_margins != null)
								composition.ActiveHeight += _margins.Top + _margins.Bottom;

							_marker = marker;

							if (_report.FileBuffer != null)
								body.Attach(_report.FileBuffer);

							_state = MeasureState.End;
							break;
						}
					#endregion
					#region MeasureState.End

					case MeasureState.End:
						{
							// Only the units are dropped here; _marker keeps its value until
							// Reset, and _state stays End, so later calls return Ok at once.
							_units = null;
							return MeasureResult.Ok;
						}
					#endregion 
				}
			}

			#endregion
		}

		/// <summary>
		/// Clears any earlier stretch, then sets each line's Indent for the horizontal alignment,
		/// adding indent to the first line only while first is true, and then applies the interval
		/// and the vertical offset. For Center, a width of 200 and a line ActiveWidth of 150 give
		/// an Indent of 25.
		/// </summary>
		public static void Align(QuickTextComposition body, float indent, float interval, Alignment h, Alignment v, bool first, bool last)
		{
			foreach (Line line in body.Lines)
				foreach (Unit unit in line.Units)
					unit.ExtraWidth = 0;

			float realWidth = body.Scene.Width;

			switch (h)
			{
				case Infragistics.Documents.Reports.Report.Alignment.Left:

					foreach (Line line in body.Lines)
					{
						line.Indent = 0;

						if (first)
						{
							line.Indent += indent;
							first = false;
						}
					}

					break;


				case Infragistics.Documents.Reports.Report.Alignment.Center:

					foreach (Line line in body.Lines)
					{
						line.Indent = (realWidth - line.ActiveWidth) / 2;

						if (first)
						{
							line.Indent += indent;
							first = false;
						}
					}

					break;


				case Infragistics.Documents.Reports.Report.Alignment.Right:

					foreach (Line line in body.Lines)
					{
						line.Indent = realWidth - line.ActiveWidth;

						if (first)
						{
							line.Indent += indent;
							first = false;
						}
					}

					break;

				case Infragistics.Documents.Reports.Report.Alignment.Justify:

					// Justify stretches only lines that did not end at an EOL, and skips the final
					// line when last is true. The free width is shared by the first ActiveCount -
					// 1 units: a width of 300, ActiveWidth 270 and ActiveCount 4 give 10 extra
					// each to units 0 to 2.
					int unfinished = body.Lines.Count;

					foreach (Line line in body.Lines)
					{
						unfinished--;

						if (!line.Wrapped && (!last || unfinished != 0))
						{
							UnitCollection units = line.Units;
							int spaceCount = line.ActiveCount - 1;

							if (spaceCount > 0)
							{
								float plus = (realWidth - line.ActiveWidth) / spaceCount;

								for (int i = 0; i < spaceCount; i++)
								{
									Unit unit = units[i];
									unit.ExtraWidth = plus;
								}
							}
						}

						line.Indent = 0;

						if (first)
						{
							line.Indent += indent;
							first = false;
						}
					}

					break;
			}

			body.Interval = interval;

			switch (v)
			{
				case Infragistics.Documents.Reports.Report.Alignment.Top:

					break;

				case Infragistics.Documents.Reports.Report.Alignment.Middle:
					// Middle moves the lines down by half the unused height; Bottom moves them
					// down by all of it.
					body.OffsetY = body.ResidualHeight / 2;
					break;

				case Infragistics.Documents.Reports.Report.Alignment.Bottom:
					body.OffsetY = body.ResidualHeight;
					break;

				case Infragistics.Documents.Reports.Report.Alignment.Justify:

					// Vertical Justify spreads lines over the scene height: a height of 100,
					// LineHeight 20 and 3 lines give an Interval of (100 - 60) / 2 = 20.
					int count = body.Lines.Count;

					if (count > 1)
						body.Interval = (body.Scene.Height - body.LineHeight * count) / (count - 1);

					break;
			}
		}

		/// <summary>
		/// Packs units from marker into lines no wider than the body scene, checking before each
		/// line is committed that the body still has LineHeight left. marker ends at the first unit
		/// not yet committed. The result is Ok when all units are placed, BreakBefore when no line
		/// fitted, and ContentBreak when some did; flush true skips the height checks. Words that
		/// are split are replaced in units.
		/// </summary>
		public static MeasureResult ComposeBody(QuickTextComposition body, Graphics.IGraphics graphics, UnitCollection units, float indent, float interval, ref int marker, bool flush)
		{
			#region Initialize variables

			float width = body.Scene.Width;

			Line line = new Line();
			float activeWidth = 0;

			// Every line is given the height of the current font, which Measure set on graphics
			// beforehand.
			float lineHeight = graphics.FontMetrics.Height;
			body.LineHeight = lineHeight;

			int unitCount = 0;

			int activeCount = 0;

			bool freshLine = true;

			#endregion

			#region First Unit Processing - Indent

			// The indent only takes space at the very start of the text, not on chunks that resume
			// after a break.
			if (marker == 0)
				activeWidth += indent;

			line.ActiveWidth = activeWidth;

			#endregion

			#region Main Loop - Compose Units

			int i = marker;
			int count = units.Count;

			while (i < count)
			{
				Unit unit = units[i];

				activeWidth += unit.Width;

				// Only words cause a wrap; spaces and EOLs may run past the width, so trailing
				// spaces never push text onto a new line.
				if (unit.Type == UnitType.Word)
				{
					if (activeWidth > width)
					{
						activeWidth -= unit.Width;

						bool recover = false;
						bool tail = false;

						// A word that is first on its line, or wider than a whole line, cannot be
						// helped by wrapping, so it is split. When it is first, SplitWord always
						// keeps at least one character, so every pass makes progress.
						if (unitCount == 0 || unit.Width > width)
						{
							Word word = (Word)unit;

							Word wordStart = new Word();
							Word wordEnd = new Word();

							SplitWord(graphics, word, wordStart, wordEnd, width - activeWidth, (unitCount == 0));

							if (wordStart.Width > 0)
							{
								line.Units.Add(wordStart);
								activeWidth += wordStart.Width;
								line.ActiveWidth = activeWidth;

								activeCount = unitCount;
							}

							units.RemoveAt(i);
							units.Insert(i, wordStart);

							if (wordEnd.Width > 0)
							{
								units.Insert(i + 1, wordEnd);
								count++;
								tail = true;
							}

							recover = true;
						}

						line.ActiveCount = activeCount + 1;

						if (!flush && body.ResidualHeight < lineHeight)
						{
							// If the line will not fit, the split is undone so units stays as it
							// was and the same word can be measured again after the break.
							if (recover)
							{
								units.RemoveAt(i);
								units.Insert(i, unit);

								if (tail)
								{
									units.RemoveAt(i + 1);
								}
							}

							if (freshLine)
								return MeasureResult.BreakBefore;

							return MeasureResult.ContentBreak;
						}

						// The full line is committed; the word that overflowed is not part of it.
						body.ActiveHeight += lineHeight + interval;
						body.Lines.Add(line);
						freshLine = false;
						line = new Line();

						activeWidth = 0;
						unitCount = 0;
						activeCount = 0;

						// The start of a split word is already on the committed line, so work
						// moves on to its tail, or to the next unit if there is no tail.
						if (recover)
						{
							line.ActiveWidth = activeWidth;
							i++;
							marker = i;
							continue;
						}

						// If the overflowing word will not fit even on the empty new line, the
						// same index is processed again without moving on, and with unitCount 0
						// the word is then split.
						if (activeWidth + unit.Width > width)
						{
							line.ActiveWidth = activeWidth;
							marker = i - 1;

							continue;
						}

						activeWidth += unit.Width;
						line.ActiveWidth = activeWidth;
						marker = i;
					}
					else
					{
						// activeCount holds this word's position in the line, so ActiveCount
						// counts units up to the last word that fits and leaves out trailing
						// spaces.
						line.ActiveWidth = activeWidth;
						activeCount = unitCount;
					}
				}

				line.Units.Add(unit);
				unitCount++;

				if (unit.Type == UnitType.EOL)
				{
					// Wrapped marks a hard line end so that Justify leaves the line unstretched.
					line.Wrapped = true;
					line.ActiveCount = activeCount + 1;

					if (!flush && body.ResidualHeight < lineHeight)
					{
						if (freshLine)
							return MeasureResult.BreakBefore;

						return MeasureResult.ContentBreak;
					}

					body.ActiveHeight += lineHeight;

					if (i < count - 1)
						body.ActiveHeight += interval;

					body.Lines.Add(line);

					freshLine = false;

					line = new Line();

					activeWidth = 0;

					marker = i + 1;
					unitCount = 0;
					activeCount = 0;
				}

				i++;
			}

			#endregion

			#region Final processing - Add last line

			// Any partly filled line left when the units run out is committed under the same
			// height rule.
			if (line.Units.Count > 0)
			{
				line.ActiveCount = activeCount + 1;

				if (!flush && body.ResidualHeight < lineHeight)
				{
					if (freshLine)
						return MeasureResult.BreakBefore;

					return MeasureResult.ContentBreak;
				}

				body.ActiveHeight += lineHeight;
				body.Lines.Add(line);
				freshLine = false;
			}

			#endregion

			marker = i;
			return MeasureResult.Ok;
		}

		/// <summary>
		/// Turns text into units. CRLF is first collapsed to CR so each pair gives one break. Tabs
		/// and spaces become Space units as wide as the character, CR and LF become EOL units with
		/// a fixed width of 10, and runs of other characters become Words. For example, "ab c"
		/// gives Word(ab), Space, Word(c).
		/// </summary>
		public static UnitCollection ComposeUnits(string content, Graphics.IGraphics graphics)
		{
			UnitCollection units = new UnitCollection();

			Word word = null;

			foreach (char c in content.Replace("\r\n", "\r"))
			{
				float width = graphics.GetCharWidth(c);

				switch (c)
				{
					case '\t':
					case ' ':

						Space space = new Space();
						space.Width = width;
						units.Add(space);
						word = null;

						break;

					case '\n':
					case '\r':

						EOL eol = new EOL();
						eol.Width = 10;
						units.Add(eol);
						word = null;

						break;

					default:

						if (word == null)
						{
							word = new Word();
							units.Add(word);
						}

						word.Width += width;
						word.Text.Add(c);

						break;
				}
			}

			// Empty content yields one empty Word, so the unit list is never empty and ComposeBody
			// still makes a line.
			if (units.Count == 0)
			{
				units.Add(new Word());
				return units;
			}

			return units;
		}

		/// <summary>
		/// Characters go into wordStart while the running width stays within width, and the rest go
		/// into wordEnd. With first set, the first character is taken even if it is too wide. For
		/// example, a width of 15 and characters of 6, 6 and 6 give a start of two characters (12)
		/// and an end of one.
		/// </summary>
		private static void SplitWord(Graphics.IGraphics graphics, Word word, Word wordStart, Word wordEnd, float width, bool first)
		{
			bool extreme = true;

			float sum = 0;

			foreach (char c in word.Text)
			{
				float charWidth = graphics.GetCharWidth(c);

				if (extreme)
				{
					sum += charWidth;

					if (sum <= width || first)
					{
						wordStart.Text.Add(c);
						wordStart.Width = sum;
						first = false;
					}
					else
					{
						extreme = false;
					}
				}

				if (!extreme)
				{
					wordEnd.Text.Add(c);
					wordEnd.Width += charWidth;
				}
			}
		}

		/// <summary>
		/// A quick text has no children, so the visitor processes it and then exits at once.
		/// </summary>
		public override void Process(Visitor visitor)
		{
			visitor.Process(this);
			visitor.Exit(this);
		}

		/// <summary>
		/// Dropping the units and rewinding the marker makes the next Measure decompose the content
		/// again and start from the first character.
		/// </summary>
		public override void Reset()
		{
			_units = null;
			_marker = 0;

			base.Reset();
		}

		public override ElementType Type
		{
			get
			{
				return ElementType.QuickText;
			}
		}

		private string _content;
		private Graphics.Font _font;
		private Graphics.Brush _brush;

		private TextAlignment _alignment;
		private float _indent;
		private float _interval;
		private bool _keepSolid;

		/// <summary>
		/// This is the unit list for the current pass; split words change it, and it is null
		/// between passes.
		/// </summary>
		private UnitCollection _units;

		/// <summary>
		/// _marker is the index in _units of the first unit not yet placed in a committed body.
		/// </summary>
		private int _marker;
		private object parent;
	}
}
