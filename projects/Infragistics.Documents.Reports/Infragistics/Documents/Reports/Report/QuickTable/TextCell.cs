/*
 * Provides a quick-table cell holding a plain string, drawn in Arial and black unless Font or
 * Brush is set. Measure splits the string into units once, then lays them into new
 * QuickTextComposition areas through QuickText.ComposeBody. Between calls _marker holds the index
 * of the next unplaced unit, so the text can continue across several areas after ContentBreak or
 * BreakBefore. Align later applies the cell's alignment to each area and, when the report has a
 * FileBuffer, moves the area's lines into that buffer. Reset clears the units and the marker so
 * measuring starts over.
 */
using System;
using System.Windows;
using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Report;
using Infragistics.Documents.Reports.Report.Projection.QuickText;

namespace Infragistics.Documents.Reports.Report.QuickTable
{
    internal class TextCell : QuickTableCell, ITextCell
    {

        #region Fields

        string _content;
        Font _font;
        Brush _brush;
        float _indent;
        float _interval;
        QuickText.UnitCollection _units;
        /// <summary>
        /// Index into _units of the first unit not yet placed in an area; 0 means nothing has been
        /// placed.
        /// </summary>
        int _marker;
		IQuickTableRow parent;

        #endregion

        public TextCell(Report report, string content)
            : base(report)
        {
            this._font = Graphics.Fonts.Arial;
            this._brush = Graphics.Brushes.Black;
            this._content = content;
        }

        public Brush Brush
        {
            get { return this._brush; }
            set
            {
                if (value == null) throw new ArgumentNullException();
                this._brush = value;
            }
        }

        public string Content
        {
            get { return _content; }
        }

        public Font Font
        {
            get { return this._font; }
            set
            {
                if (value == null) throw new ArgumentNullException();
                this._font = value;
            }
        }

        public float Indent
        {
            get { return _indent; }
            set { _indent = value; }
        }

        public float Interval
        {
            get { return _interval; }
            set { _interval = value; }
        }

		public IQuickTableRow Parent
		{
			get { return parent; }
		}

		public void InitializeParent(IQuickTableRow parent)
		{
			if (parent == null)
				throw new ArgumentNullException("parent");
			this.parent = parent;
		}

        public override void Align(Projection.Area area)
        {
            if (area is Projection.QuickText.QuickTextComposition)
            {
                Projection.QuickText.QuickTextComposition composition = (Projection.QuickText.QuickTextComposition)area;
                // The area's First and Last flags let the aligner treat the opening and closing
                // pieces of split text differently.
                QuickText.QuickText.Align(composition, this._indent, this._interval, this.AlignmentResolved.Horizontal, this.AlignmentResolved.Vertical, composition.First, composition.Last);

                // Attach must come after Align: once attached, the area's lines are rebuilt from
                // the buffer on each read, so later edits to them would be lost.
                if (this._report.FileBuffer != null)
                    composition.Attach(this._report.FileBuffer);
            }
        }

        public override MeasureResult Measure(Projection.Composition composition, Reports.Graphics.IGraphics graphics, MeasureMode mode)
        {
            Projection.QuickText.QuickTextComposition area = null;

            // The cell's font is set on graphics before the units are composed from it below.
            graphics.Font = _font;
            graphics.CharSpacing = 0f;

            while (true)
            {
                switch (this._state)
                {
                    case MeasureState.Start:
                        this._freshBreak = false;
                        switch (mode)
                        {
                            case MeasureMode.Normal:
                                this._state = MeasureState.CheckOffset;
                                break;
                            case MeasureMode.Flush:
                            case MeasureMode.MasterFlush:
                                this._state = MeasureState.Create;
                                break;
                        }

						// Units are composed only once and kept across breaks, so _marker keeps
						// indexing the same collection; End and Reset clear them.
						if (_units == null)
							_units = QuickText.QuickText.ComposeUnits(_content, graphics);
                        break;
                    case MeasureState.FreshBreak:
                        this._freshBreak = true;
                        switch (mode)
                        {
                            case MeasureMode.Normal:
                                this._state = MeasureState.CheckOffset;
                                break;
                            case MeasureMode.Flush:
                            case MeasureMode.MasterFlush:
                                this._state = MeasureState.Create;
                                break;
                        }
                        break;
                    case MeasureState.CheckOffset:
                        // Only the margins are tested here, because the text's height is not known
                        // until ComposeBody runs in Layout.
                        float offset = MarginsResolved.Top + MarginsResolved.Bottom;

                        // check for vertical bound limit
                        if (composition.Scene.Height < offset)
                        {
                            this._state = MeasureState.FreshBreak;
                            return MeasureResult.BreakBefore;
                        }

                        this._state = MeasureState.Create;
                        break;
                    case MeasureState.Create:
                        area = new QuickTextComposition(_font, _brush);
                        area.Parent = composition;
                        area.Left = composition.Scene.Left + MarginsResolved.Left;
                        area.Top = composition.Scene.Top + MarginsResolved.Top;
                        area.Width = _activeWidth - MarginsResolved.Left - MarginsResolved.Right;
                        // The area first gets all the remaining height; once the lines are
                        // composed it is shrunk by ResidualHeight.
                        area.Height = composition.Scene.Height - MarginsResolved.Top - MarginsResolved.Bottom;
                        area.Borders = _borders;
                        area.Margins = MarginsResolved;
                        area.Paddings = _paddings;
                        area.Background = _background;
                        
                        area.ResetScene();

                        // Normal mode may break in Layout, while the flush modes go straight to
                        // Flush.
                        if (mode == MeasureMode.Normal)
                            _state = MeasureState.Layout;
                        else
							_state = MeasureState.Flush;

                        break;
                    case MeasureState.Layout:
						bool contBreak = false;
                        // Working on a copy leaves _marker untouched when BreakBefore is returned,
                        // so the retry starts again from the same unit.
                        int fillMarker = _marker;
                        
                        MeasureResult mr = QuickText.QuickText.ComposeBody(area, graphics, _units, _indent, _interval, ref fillMarker, false);
                        if (mr != MeasureResult.Ok)
                        {
                            // A BreakBefore right after a fresh break means nothing fits even in
                            // new space, so the area is cleared and composed again with the final
                            // argument true, as Flush does.
                            if (_freshBreak && mr == MeasureResult.BreakBefore)
                            {
                                area.Lines.Clear();
                                QuickText.QuickText.ComposeBody(area, graphics, _units, _indent, _interval, ref fillMarker, true);
                            }
                            else
                            {
                                // A first BreakBefore asks the caller for new space and resumes
                                // from FreshBreak.
                                if (mr == MeasureResult.BreakBefore)
                                {
                                    _state = MeasureState.FreshBreak;
                                    return MeasureResult.BreakBefore;
                                }

                                // Any other non-Ok result keeps what fit: the area is added and
                                // ContentBreak is returned.
                                contBreak = true;
                            }
                        }

                        composition.Content.Add(area);
                        
                        // Height the lines did not use is given back, so the area is only as tall
                        // as its text.
                        if (area.ResidualHeight > 0f)
                            area.Height -= area.ResidualHeight;
                        
                        area.ResetScene();
                        // With 20 units, a first area taking 12 gets First true and Last false,
                        // and _marker becomes 12. A second area taking the remaining 8 gets First
                        // false and Last true.
                        area.First = (_marker == 0);
						area.Last = (fillMarker == _units.Count);
                        _marker = fillMarker;

                        if (contBreak)
                        {
                            _state = MeasureState.FreshBreak;
                            return MeasureResult.ContentBreak;
                        }

                        this._state = MeasureState.End;
                        break;
                    
					// Flush always composes with the final argument true and never returns a
					// break.
					case MeasureState.Flush:
                        {
                            int marker = _marker;
                            QuickText.QuickText.ComposeBody(area, graphics, _units, _indent, _interval, ref marker, true);

							composition.Content.Add(area);

							if (area.ResidualHeight > 0f)
								area.Height -= area.ResidualHeight;

                            area.ResetScene();
                            area.First = (_marker == 0);
                            area.Last = (marker == _units.Count);
                            _marker = marker;

                            _state = MeasureState.End;
                        }

                        break;
                    case MeasureState.End:
						// Units are dropped so the next Measure composes them again; _marker is
						// left as is and only Reset returns it to 0.
						_units = null;

                        return MeasureResult.Ok;
                }
            }
        }

		public override void Process(Visitor visitor)
		{
			visitor.Process(this);
			visitor.Exit(this);
		}

		/// <summary>
		/// Clears the composed units and the marker so the next Measure starts from the beginning
		/// of the text.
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
				return ElementType.QuickTableTextCell;
			}
		}

    }
}
