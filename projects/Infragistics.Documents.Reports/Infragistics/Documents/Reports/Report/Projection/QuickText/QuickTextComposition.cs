/*
 * Holds the laid-out lines of a quick-text block and draws them word by word, optionally preceded
 * by a bullet glyph or a number. The lines stay in memory until Attach writes them to a FileBuffer
 * and drops the in-memory collection. After that, each read of Lines and each Draw rebuilds a
 * fresh collection from the buffer through GetLines and LoadLine. SaveLine and LoadLine must
 * therefore write and read the same fields in the same order. Empty and ResetScene adapt the base
 * Composition: Empty falls back to a cached line count once the lines are attached, and ResetScene
 * narrows the scene by OffsetX.
 */
using System;
using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Report.Projection;
using Infragistics.Documents.Reports.Report.QuickText;
using Infragistics.Documents.Reports.Utils;

namespace Infragistics.Documents.Reports.Report.Projection.QuickText
{
	internal class QuickTextComposition: Composition
	{
        #region Fields

        Font _font;
        Brush _brush;
        LineCollection _lines;
        float _offsetX;
        float _offsetY;
		int _number;
		bool _showBullet;
		/// <summary>
		/// Cached by Attach, because _lines can no longer be counted after it has been released.
		/// </summary>
		int _linesCount;
		/// <summary>
		/// Null until Attach runs; once set, the line data lives only in the file buffer and _lines
		/// is null.
		/// </summary>
		IMarker _marker;

		bool _first;
		bool _last;
		float _interval;
		float _lineHeight;

        #endregion

		public QuickTextComposition(Font font, Brush brush)
        {
			// A negative number makes Draw show a filled circle instead of a numeral.
			_number = -1;
            _font = font;
            _brush = brush;
            _lines = new LineCollection();
        }

        public bool First
		{
			get { return _first; }
			set { _first = value; }
		}

		public float Interval
		{
			get { return _interval; }
			set { _interval = value; }
		}

		public bool Last
		{
			get { return _last; }
			set { _last = value; }
		}

		public float LineHeight
		{
			get { return _lineHeight; }
			set { _lineHeight = value; }
		}

        /// <summary>
        /// After Attach, each get deserializes a new collection, so changes made to the returned
        /// lines are not kept.
        /// </summary>
        public LineCollection Lines
        {
            get { return GetLines(); }
        }

		public int Number
		{
			set { _number = value; }
			get { return _number; }
		}

		public float OffsetX
        {
            set { _offsetX = value; }
            get { return _offsetX; }
        }

        public float OffsetY
        {
            set { _offsetY = value; }
            get { return _offsetY; }
        }

		public bool ShowBullet
		{
			get { return _showBullet; }
			set { _showBullet = value; }
		}

        public override void Draw(Reports.Graphics.IGraphics graphics)
        {
            // A zero or negative size draws nothing, not even the background or borders.
            if ((this._width <= 0f) || (this._height <= 0f))
                return;
            Point viewCoords = this.ClientToView(0f, 0f);
            float viewLeft = viewCoords.X;
            float viewTop = viewCoords.Y;

            // A fake composition skips the state save, clipping, background and borders, but its
            // text is still drawn.
            if (!_fake)
            {
                graphics.SaveState();

                Area.ClipBounds(graphics, viewLeft, viewTop, this._width, this._height, this._borders);
                Area.DrawBackground(graphics, viewLeft, viewTop, this._width, this._height, this._background);
            }

			// Text starts at the scene origin shifted down by OffsetY; the OffsetX shift is
			// already in _scene.Left through ResetScene.
			float wrapLeft = viewLeft + _scene.Left;
			float wrapTop = viewTop + _scene.Top + _offsetY;

			float left = wrapLeft;
			float top = wrapTop;

			graphics.Font = _font;
			graphics.Brush = _brush;
			graphics.CharSpacing = 0f;

			if (_showBullet)
			{
				// The bullet sits half a line height in from the view's left edge, at the first
				// line's top; with LineHeight 12 it is drawn 6 points in.
				float bulletLeft = viewLeft + _lineHeight / 2f;
				float bulletTop = viewTop + _scene.Top + _offsetY;

				// Number 3 draws "3."; the default of -1 draws a filled circle.
				if (_number < 0)
					graphics.DrawString(bulletLeft, bulletTop, '\u25CF'.ToString());
				else
					graphics.DrawString(bulletLeft, bulletTop, string.Format("{0}.", _number.ToString()));
			}

            LineCollection lines = GetLines();

			int i = 0;
			int lastIndex = lines.Count - 1;
            foreach (Line line in lines)
            {
				left += line.Indent;
				int unitIndex = 0;
				foreach (Unit unit in line.Units)
				{
					switch (unit.Type)
					{
						case UnitType.Word:
							Word word = (Word) unit;
							graphics.DrawString(left, top, word.Text.ToString());
							
							// Justification slack after a word is drawn as spacing just past the
							// word's own width.
							if (word.ExtraWidth > 0f)
							{
								graphics.TextPosition = new Point(left + word.Width, top);
								graphics.DrawSpacing(word.ExtraWidth);
							}

							break;
						case UnitType.Space:
							// Spaces at or past ActiveCount are not drawn, but they still advance
							// left below.
							if (unitIndex < line.ActiveCount)
							{
								graphics.TextPosition = new Point(left, top);
								graphics.DrawSpacing(unit.Width + unit.ExtraWidth);
							}

							break;
					}

					left += unit.Width + unit.ExtraWidth;
					unitIndex++;
				}

				// The interval is added only between lines: three lines of height 12 with interval
				// 2 start at tops 0, 14 and 28.
				left = wrapLeft;
				top += _lineHeight;
				if (i < lastIndex)
					top += _interval;
				i++;
            }

            if (!_fake)
            {
                Area.DrawBorders(graphics, viewLeft, viewTop, this._width, this._height, this._borders);

                graphics.RestoreState();
            }
        }

        public override bool Empty
        {
            get
            {
                // Before Attach the count is read live; afterwards the value cached by Attach is
                // used.
                if (_marker == null)
                    _linesCount = _lines.Count;

                if ((this._empty == true) || (_linesCount == 0))
                    return true;
                else
                    return false;
            }
            set { this._empty = value; }
        }

        public override void ResetScene()
        {
            base.ResetScene();

            // Moving the left edge right by OffsetX and shrinking the width by the same amount
            // keeps the right edge in place.
            _scene.Left += _offsetX;
            _scene.Width -= _offsetX;
        }

        #region File Buffer

        /// <summary>
        /// Runs only once: a second call finds _marker set and does nothing. The stream is the line
        /// count followed by each line in SaveLine's format.
        /// </summary>
        public void Attach(FileBuffer fb)
        {
            if (_marker == null)
            {
                IWriter w = fb.GetWriter();

                _linesCount = _lines.Count;
                
                // write
                w.WriteInt(_linesCount);
                foreach (Line line in _lines)
                {
                    SaveLine(line, w);
                }
                
                _lines = null;

                _marker = w.Close();
            }
        }

        LineCollection GetLines()
        {
            if (_marker != null)
            {
                // Reads back the count-then-lines stream that Attach wrote, starting at the saved
                // marker.
                IReader r = _marker.FileBuffer.GetReader(_marker);
                LineCollection lines = new LineCollection();

                // read
                int linesCount = r.ReadInt();
                
                for (int i = 0; i < linesCount; i++)
                {
                    Line line = new Line();
                    LoadLine(line, r);
                    lines.Add(line);
                }
                return lines;
            }
            else
            {
                return _lines;
            }
        }

		static void LoadLine(Line line, IReader reader)
		{
			// read
			line.Indent = reader.ReadFloat();
			line.Wrapped = reader.ReadBoolean();
			line.ActiveWidth = reader.ReadFloat();
			line.ActiveCount = reader.ReadInt();
			
			int unitsCount = reader.ReadInt();
			for (int j = 0; j < unitsCount; j++)
			{
				// The field order here must match SaveLine exactly, or every later value is read
				// out of place.
				UnitType type = (UnitType) reader.ReadInt();
				Unit unit = null;
				switch (type)
				{
					case UnitType.Word:
						Word word = new Word();
						int wordLen = reader.ReadInt();
						for (int k = 0; k < wordLen; k++)
						{
							word.Text.Add(reader.ReadChar());
						}

						unit = word;
						break;
					case UnitType.Space:
						unit = new Space();
						break;
					case UnitType.EOL:
						unit = new EOL();
						break;
				}

				// Every unit, whatever its type, ends with its width and extra width.
				unit.Width = reader.ReadFloat();
				unit.ExtraWidth = reader.ReadFloat();
				line.Units.Add(unit);
			}
		}

		static void SaveLine(Line line, IWriter writer)
		{
			writer.WriteFloat(line.Indent);
			writer.WriteBoolean(line.Wrapped);
			writer.WriteFloat(line.ActiveWidth);
			writer.WriteInt(line.ActiveCount);

			writer.WriteInt(line.Units.Count);
			foreach (Unit unit in line.Units)
			{
				writer.WriteInt((int)unit.Type);
				// Only words carry text, written as a length and then the characters; spaces and
				// EOL units write just their type and widths.
				if (unit.Type == UnitType.Word)
				{
					Word word = (Word)unit;
					writer.WriteInt(word.Text.Count);
					foreach (char c in word.Text)
					{
						writer.WriteChar(c);
					}
				}

				writer.WriteFloat(unit.Width);
				writer.WriteFloat(unit.ExtraWidth);
			}
		}

		#endregion

    }
}
