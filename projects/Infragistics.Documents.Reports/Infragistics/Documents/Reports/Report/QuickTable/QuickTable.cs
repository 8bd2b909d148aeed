/*
 * Lays out a table of fixed-width columns and rows into a report composition, splitting it across
 * areas when it does not fit. GetBounds adds up the column widths, margins, paddings and half
 * border widths. Measure is a resumable state machine: it builds an outer composition holding the
 * header, cells, divider and footer, measures rows from _marker onward, and returns BreakBefore,
 * ContentBreak or Ok so the caller can supply a new area and call again. _marker, _bodyCounter,
 * _state and _freshBreak carry progress between calls, and Reset rewinds the row state. Process
 * hands the table, its header, footer, divider and rows to a visitor.
 */
using System;
using System.Collections.Generic;
using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Report.Projection;
using Infragistics.Documents.Reports.Report.Text;

namespace Infragistics.Documents.Reports.Report.QuickTable
{
    internal class QuickTable : DecoratedBlock, IQuickTable
    {
        #region Private Members

        /// <summary>
        /// Header, footer and divider are rows built once in the constructor and measured again in
        /// their own compositions on each Create pass; they are never added to _rows.
        /// </summary>
        private QuickTableHeader _header;
        private QuickTableFooter _footer;
        private QuickTableDivider _divider;
        /// <summary>
        /// Column widths in the order they were added; GetBounds adds all of them into the table
        /// width, so an empty list leaves only margins, paddings and borders.
        /// </summary>
        private List<float> _columns;
        private QuickTableRowCollection _rows;
        /// <summary>
        /// When true, the Layout step moves every row from _marker onward to the next area if any
        /// of them breaks while the table is not on a fresh area.
        /// </summary>
        private bool _keepSolid;
        /// <summary>
        /// When true, the last placed row is stretched to fill the cells area; otherwise the cells
        /// area shrinks to its content.
        /// </summary>
        private bool _stretch;
        /// <summary>
        /// Number of outer compositions added to a parent so far; while it is zero, a header
        /// without Repeat is still measured and placed.
        /// </summary>
        private int _bodyCounter;
        /// <summary>
        /// Index of the first row not yet fully placed; Layout and Flush start from it and store
        /// where they stopped, so a split table resumes at the right row.
        /// </summary>
        private int _marker;
        /// <summary>
        /// Stays null until InitializeParent is called.
        /// </summary>
        private object parent;

        #endregion

        public QuickTable ( Report report )
            : base( report )
        {
            // Header, footer and divider are bound to this table and report, like ordinary rows.
            _header = new QuickTableHeader (_report, this);
            _footer = new QuickTableFooter (_report, this);
            _divider = new QuickTableDivider (_report, this);
            _columns = new List<float>();
            _rows = new QuickTableRowCollection();
        }

        #region Internal Interface

        public List<float> Columns
        {
            get
            {
                // Returns the live list, not a copy, so changes made through it alter the widths
                // that GetBounds adds up.
                return _columns;
            }
        }

        #endregion

        #region IQuickTable Members

        /// <summary>
        /// Returns divider element.
        /// </summary>
        public IQuickTableDivider Divider
        {
            get
            {
                return _divider;
            }
        }

        /// <summary>
        /// Returns footer element.
        /// </summary>
        public IQuickTableFooter Footer
        {
            get
            {
                return _footer;
            }
        }

        /// <summary>
        /// Returns header element.
        /// </summary>
        public IQuickTableHeader Header
        {
            get
            {
                return _header;
            }
        }

        /// <summary>
        /// Returns or sets flag that defines whether table's rows will be broken in the middle or not.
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

        /// <summary>
        /// Returns parent element.
        /// </summary>
        public Object Parent
        {
            get
            {
                return parent;
            }
        }

        /// <summary>
        /// Returns or sets flag that defines whether rows will be stretched to the bottom of the page or not.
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

        /// <summary>
        /// Adds a new column.
        /// </summary>
        /// <param name="width">Col width.</param>
        public void AddColumn ( float width )
        {
            // Widths are kept in call order and are not checked, so a zero or negative value adds
            // nothing to, or takes away from, the total width.
            _columns.Add(width);
        }

        /// <summary>
        /// Adds a new row.
        /// </summary>
        /// <returns></returns>
        public IQuickTableRow AddRow ()
        {
            // The row is bound to this table, appended after the existing rows and returned for
            // the caller to fill; Measure lays rows out in this list order.
            QuickTableRow row = new QuickTableRow (_report, this);
            _rows.Add(row);
            return row;
        }

        /// <summary>
        /// Initializes a parent element.
        /// </summary>
        /// <param name="parent"></param>
        public void InitializeParent ( Object parent )
        {
            // Parent can only be set through this method, and null is rejected before the field
            // changes.
            if (parent == null) 
                 throw new ArgumentNullException("parent");

            this.parent = parent;
        }

        #endregion

        #region Measure Members

        /// <summary>
        /// Returns actual width and height.
        /// </summary>
        /// <param name="composition"></param>
        /// <param name="graphics"></param>
        /// <returns></returns>
        public override Bounds GetBounds ( Composition composition, IGraphics graphics )
        {
            // width
            float max = _margins != null ?
                        _margins.Left + _margins.Right :
                        0F;

            // Width is horizontal margins plus horizontal paddings plus every column width plus
            // half of each resolved side border pen; e.g. margins 10+10, paddings 2+2, columns 100
            // and 50 and 1-unit pens give 20+4+150+0.5+0.5 = 175.
            if (_paddings != null)
                 max += _paddings.Left + _paddings.Right;

            float width;

            foreach (float column in _columns)
            {
                width = (float) column;
                max += width;
            }

            // A side adds half its pen width only when that side has a border with a pen.
            if (this.BordersResolved.HasLeft &&
                this.BordersResolved.Left.Pen != null)
                max += this.BordersResolved.Left.Pen.Width / 2;

            if (this.BordersResolved.HasRight &&
                this.BordersResolved.Right.Pen != null)
                max += this.BordersResolved.Right.Pen.Width / 2;

            // Both values of the Bounds get the same total; Create reads Max from it to size the
            // outer composition.
            return new Bounds(max, max);
        }

        /// <summary>
        /// Performs real layout operation.
        /// </summary>
        /// <param name="composition"></param>
        /// <param name="graphics"></param>
        /// <param name="mode"></param>
        /// <returns></returns>
        public override MeasureResult Measure ( Composition composition, IGraphics graphics, MeasureMode mode )
        {
            // These are locals, so they last only for one call; Layout and Flush are entered only
            // from Create in the same call, which builds them first.
            Composition c0 = null; // Primary composition
            Composition c1 = null; // Cells composition
            Composition c2 = null; // Header composition
            Composition c3 = null; // Footer composition
            Composition c4 = null; // Divider composition

            // Steps through states until one returns; each return leaves _state at FreshBreak or
            // End so the next call resumes at the right point.
            while (true)
            {
                switch (_state)
                {
                    case MeasureState.Start:
                        {
                            // Entering from Start marks the table as not being at the top of a
                            // fresh area, so keep-solid and keep-with-next moves stay allowed.
                            _freshBreak = false;

                            // Normal first checks that the margins fit; Flush creates content only
                            // if some height remains and otherwise ends; MasterFlush always
                            // creates content.
                            switch (mode)
                            {
                                case MeasureMode.Normal:
                                    _state = MeasureState.CheckOffset;
                                    break;

                                case MeasureMode.Flush:
                                    if (composition.ResidualHeight > 0.0F) // Sometimes residual height could be negative or zero. It is a wrong value.
                                         _state = MeasureState.Create;
                                    else
                                        _state = MeasureState.End;
                                    break;

                                case MeasureMode.MasterFlush:
                                    _state = MeasureState.Create;
                                    break;
                            }
                        }
                        break;

                    case MeasureState.FreshBreak:
                        {
                            // Reached on the call after a break was returned, when the caller has
                            // given a new area; Layout then lets rows split or forces them in
                            // rather than moving the whole group on again.
                            _freshBreak = true;

                            switch (mode)
                            {
                                case MeasureMode.Normal:
                                    _state = MeasureState.CheckOffset;
                                    break;

                                case MeasureMode.Flush:
                                    if (composition.ResidualHeight > 0.0F) // Sometimes residual height could be negative or zero. It is a wrong value.
                                         _state = MeasureState.Create;
                                    else
                                        _state = MeasureState.End;
                                    break;

                                case MeasureMode.MasterFlush:
                                    _state = MeasureState.Create;
                                    break;
                            }
                        }
                        break;

                    case MeasureState.CheckOffset:
                        {
                            var offsetHeight = _margins != null ?
                                                _margins.Top + _margins.Bottom :
                                                0F;

                            // Example: top and bottom margins of 5 with 8 units left gives 8 < 10,
                            // so BreakBefore is returned and the next call enters as FreshBreak.
                            if (composition.ResidualHeight < offsetHeight)
                            {
                                _state = MeasureState.FreshBreak;
                                return MeasureResult.BreakBefore; // Areas dont fit to decorated blocks height. Break required.
                            }

                            _state = MeasureState.Create;
                        }
                        break;

                    case MeasureState.Create:
                        {
                            // Code area
                            c0 = new Composition();
                            // c0 is the table's box in the parent: it starts below the parent's
                            // used height plus the top margin, is as wide as GetBounds minus the
                            // horizontal margins, and takes all remaining height, which is trimmed
                            // later.
                            c0.Parent = composition;

                            if (_margins != null)
                            {
                                c0.Left = composition.Scene.Left + _margins.Left;
                                c0.Top = composition.Scene.Top + composition.ActiveHeight + _margins.Top;
                                c0.Width = this.GetBounds(composition, graphics).Max - _margins.Left - _margins.Right;
                                c0.Height = composition.ResidualHeight - _margins.Top - _margins.Bottom;
                            }
                            else
                            {
                                c0.Left = composition.Scene.Left;
                                c0.Top = composition.Scene.Top + composition.ActiveHeight;
                                c0.Width = this.GetBounds(composition, graphics).Max;
                                c0.Height = composition.ResidualHeight;
                            }

                            c0.Borders = this.BordersResolved;
                            c0.Margins = this._margins;
                            c0.Paddings = this._paddings;
                            c0.Background = this._background;
                            // c1 and the header, footer and divider compositions copy c0.Scene, so
                            // it is reset after c0's box and decorations are set.
                            c0.ResetScene();

                            // Inner code area
                            c1 = new Composition();
                            c1.Parent = c0;
                            c1.Left = c0.Scene.Left;
                            c1.Top = c0.Scene.Top;
                            c1.Width = c0.Scene.Width;
                            c1.Height = c0.Scene.Height;

                            // _state is set before the footer check because that check reads it to
                            // include a footer without Repeat in flush mode.
                            if (mode == MeasureMode.Normal)
                                 _state = MeasureState.Layout;
                            else
                                _state = MeasureState.Flush;

                            if (this._header.Cells.Count > 0)
                            {
                                // A header without Repeat is measured only while no body has been
                                // emitted, so it appears in the first area that receives rows.
                                if (this._header.Repeat || _bodyCounter == 0)
                                {
                                    c2 = new Composition();
                                    c2.Parent = c0;
                                    // Header, footer and divider are each measured with
                                    // MasterFlush into a composition the size of c0.Scene, marked
                                    // Fake, only to learn their height, which is then taken off
                                    // c1.
                                    c2.Fake = true;
                                    c2.Left = c0.Scene.Left;
                                    c2.Top = c0.Scene.Top;
                                    c2.Width = c0.Scene.Width;
                                    c2.Height = c0.Scene.Height;
                                    c2.ResetScene();

                                    this._header.Reset();
                                    this._header.Measure(c2, graphics, MeasureMode.MasterFlush);
                                    c2.Height = this._header.ActiveHeight;
                                    c1.Height -= c2.Height;
                                }
                            }

                            if (_footer.Cells.Count > 0)
                            {
                                // Without Repeat, the footer is reserved here only in flush mode;
                                // in Layout it is reserved once the last row is reached.
                                if (_footer.Repeat || _state == MeasureState.Flush)
                                {
                                    c3 = new Composition();
                                    c3.Parent = c0;
                                    c3.Fake = true;
                                    c3.Left = c0.Scene.Left;
                                    c3.Top = c0.Scene.Top;
                                    c3.Width = c0.Scene.Width;
                                    c3.Height = c0.Scene.Height;
                                    c3.ResetScene();

                                    this._footer.Reset();
                                    this._footer.Measure(c3, graphics, MeasureMode.MasterFlush);
                                    c3.Height = this._footer.ActiveHeight;
                                    c1.Height -= c3.Height;
                                }
                            }

                            // The divider is reserved only in Layout, where the table may go on to
                            // another area; Flush places all rows and has no divider.
                            if (_divider.Cells.Count > 0 && _state == MeasureState.Layout)
                            {
                                c4 = new Composition();
                                c4.Parent = c0;
                                c4.Fake = true;
                                c4.Left = c0.Scene.Left;
                                c4.Top = c0.Scene.Top;
                                c4.Width = c0.Scene.Width;
                                c4.Height = c0.Scene.Height;
                                c4.ResetScene();

                                this._divider.Reset();
                                this._divider.Measure(c4, graphics, MeasureMode.MasterFlush);
                                c4.Height = this._divider.ActiveHeight;
                                c1.Height -= c4.Height;
                            }

                            // c1's scene is reset only after every reserved height is subtracted;
                            // any later reservation must lower Scene.Height by hand.
                            c1.ResetScene();
                        }
                        break;

                    case MeasureState.Layout:
                        {
                            bool ok = false;
                            QuickTableRow lastRow = null;
                            // Rows are taken from _marker on; ok becomes true when this area is
                            // full and rows remain, and lastRow tracks the last row that placed
                            // content, for stretching.
                            int index = _marker;
                            int count = _rows.Count;

                            if (_keepSolid)
                            {
                                while (!ok && index < count)
                                {
                                    var row = _rows[index];

                                    // At the last row a footer without Repeat is reserved; because
                                    // c1's scene was already reset, both its height and its scene
                                    // height are lowered and clamped at zero, e.g. 30 left and a
                                    // 40-high footer leaves 0, not -10.
                                    if (index == count - 1)
                                    {
                                        if (this._footer.Cells.Count > 0 && !this._footer.Repeat)
                                        {
                                            c3 = new Composition();
                                            c3.Parent = c0;
                                            c3.Fake = true;
                                            c3.Left = c0.Scene.Left;
                                            c3.Top = c0.Scene.Top;
                                            c3.Width = c0.Scene.Width;
                                            c3.Height = c0.Scene.Height;
                                            c3.ResetScene();

                                            this._footer.Reset();
                                            this._footer.Measure(c3, graphics, MeasureMode.MasterFlush);
                                            c3.Height = this._footer.ActiveHeight;
                                            c1.Height -= c3.Height;
                                            c1.Scene.Height -= c3.Height;

                                            if (c1.Height < 0.0F)
                                                 c1.Height = 0.0F;

                                            if (c1.Scene.Height < 0.0F)
                                                 c1.Scene.Height = 0.0F;
                                        }
                                    }

                                    // Each row is measured in Normal mode into the shared cells
                                    // composition c1.
                                    var current = row.Measure(c1, graphics, MeasureMode.Normal);

                                    if (current != MeasureResult.BreakBefore)
                                         lastRow = row;

                                    if (current == MeasureResult.BreakBefore || current == MeasureResult.ContentBreak)
                                    {
                                        // On an area that is not fresh, any break moves the whole
                                        // group: every row from _marker to index is reset and
                                        // BreakBefore is returned without adding anything to the
                                        // parent.
                                        if (_freshBreak == false)
                                        {
                                            var reset = _marker;

                                            while (reset <= index)
                                            {
                                                row = _rows[reset];
                                                row.Reset();
                                                reset++;
                                            }

                                            _state = MeasureState.FreshBreak;
                                            return MeasureResult.BreakBefore;
                                        }
                                        else
                                        {
                                            // On a fresh area only a first row that cannot start
                                            // returns BreakBefore again; otherwise the rows placed
                                            // so far are kept and the loop stops with ok set.
                                            if (_marker == index)
                                            {
                                                if (current == MeasureResult.BreakBefore)
                                                {
                                                    _state = MeasureState.FreshBreak;
                                                    return MeasureResult.BreakBefore;
                                                }
                                            }
                                        }

                                        ok = true;
                                    }
                                    else
                                    {
                                        // Only Ok moves on to the next row; a break ends the loop
                                        // through ok instead.
                                        if (current == MeasureResult.Ok)
                                             index++;
                                    }
                                }
                            }
                            else
                            {
                                // On a fresh area, keep-with-next grouping is skipped until the
                                // first row fits, so a group is not moved on again from the top of
                                // a new area.
                                var skipKheepWithNext = _freshBreak;
                                // Index of the first row of the open keep-with-next run, or -1; a
                                // run starts at a KeepWithNext row, goes on through the
                                // KeepWithNext rows after it and ends after the first row without
                                // the flag.
                                var lastKheepWithNextIndex = -1;

                                while (!ok && index < count)
                                {
                                    var row = _rows[index];

                                    if (index == count - 1)
                                    {
                                        if (this._footer.Cells.Count > 0 && !this._footer.Repeat)
                                        {
                                            c3 = new Composition();
                                            c3.Parent = c0;
                                            c3.Fake = true;
                                            c3.Left = c0.Scene.Left;
                                            c3.Top = c0.Scene.Top;
                                            c3.Width = c0.Scene.Width;
                                            c3.Height = c0.Scene.Height;
                                            c3.ResetScene();

                                            this._footer.Reset();
                                            this._footer.Measure(c3, graphics, MeasureMode.MasterFlush);
                                            c3.Height = this._footer.ActiveHeight;
                                            c1.Height -= c3.Height;
                                            c1.Scene.Height -= c3.Height;

                                            if (c1.Height < 0.0F)
                                                 c1.Height = 0.0F;

                                            if (c1.Scene.Height < 0.0F)
                                                 c1.Scene.Height = 0.0F;
                                        }
                                    }

                                    if (!skipKheepWithNext && row.KeepWithNext && lastKheepWithNextIndex == -1)
                                    {
                                        lastKheepWithNextIndex = index;
                                        // Mark saves c1 before the run's first row so that
                                        // Rollback can undo the whole run.
                                        c1.Mark();
                                    }

                                    var current = row.Measure(c1, graphics, MeasureMode.Normal);

                                    if (current != MeasureResult.BreakBefore)
                                        lastRow = row;

                                    if (current != MeasureResult.Ok)
                                    {
                                        // On a fresh area, a row that cannot even start is forced
                                        // in with Flush; the loop then stops if rows remain, so
                                        // the rest go to the next area, and if it was the last row
                                        // ok stays false and the table ends here.
                                        if (skipKheepWithNext == true && current == MeasureResult.BreakBefore)
                                        {
                                            row.Measure(c1, graphics, MeasureMode.Flush);
                                            lastKheepWithNextIndex = -1;
                                            index++;
                                            if (index < count) ok = true;
                                        }
                                        else
                                        {
                                            // If the first row of this chunk cannot start, nothing
                                            // is placed and BreakBefore asks the caller for a new
                                            // area.
                                            if (_marker == index)
                                            {
                                                if (current == MeasureResult.BreakBefore)
                                                {
                                                    _state = MeasureState.FreshBreak;
                                                    return MeasureResult.BreakBefore;
                                                }
                                            }

                                            if (current == MeasureResult.BreakBefore || current == MeasureResult.ContentBreak)
                                            {
                                                // A break inside an open run undoes the run when the
                                                // breaking row is itself KeepWithNext or could not
                                                // start: c1 is rolled back, the run's rows are reset
                                                // and index returns to the run start. Example: rows
                                                // 3 and 4 are KeepWithNext and row 5 gets
                                                // BreakBefore; rows 3 to 5 are reset and _marker
                                                // becomes 3.
                                                if (lastKheepWithNextIndex >= 0 && (row.KeepWithNext || current == MeasureResult.BreakBefore))
                                                {
                                                    c1.Rollback();

                                                    var reset = lastKheepWithNextIndex;

                                                    while (reset <= index)
                                                    {
                                                        row = _rows[reset];
                                                        row.Reset();
                                                        reset++;
                                                    }

                                                    index = lastKheepWithNextIndex;
                                                    lastKheepWithNextIndex = -1;

                                                    // lastRow falls back to the row just before the run,
                                                    // or to null when the run began at the first row.
                                                    if (index > 0)
                                                         lastRow = _rows[index - 1];
                                                    else
                                                        lastRow = null;
                                                }
                                            }
                                            else
                                            {
                                                // Results other than the two breaks close any open
                                                // run without rolling back.
                                                lastKheepWithNextIndex = -1;
                                            }

                                            ok = true;
                                        }
                                    }
                                    else
                                    {
                                        index++;
                                        skipKheepWithNext = false;
                                    }

                                    // A row without KeepWithNext closes the run only after it has
                                    // been measured, so the run includes that following row.
                                    if (!row.KeepWithNext)
                                         lastKheepWithNextIndex = -1;
                                }
                            }

                            // Update composition
                            bool skipCellsMove = c1.Content.Count == 0;

                            if (skipCellsMove == false)
                            {
                                composition.Content.Add(c0);
                                // Counting the emitted body here makes later Create passes skip a
                                // header without Repeat.
                                this._bodyCounter++;

                                // Header
                                if (c2 != null)
                                {
                                    c0.Content.Add(c2);
                                    c2.Parent = c0;
                                    // Each part is stacked by setting its Top to c0's scene top
                                    // plus the height used so far, then adding its own height to
                                    // that used height.
                                    c2.Top = c0.Scene.Top + c0.ActiveHeight;
                                    c0.ActiveHeight += c2.Height;
                                }

                                // Cells
                                c0.Content.Add(c1);
                                c1.Parent = c0;

                                if (_stretch == false)
                                {
                                    // Without Stretch, c1 shrinks to its content by dropping its
                                    // unused height.
                                    if (c1.ResidualHeight > 0.0F) c1.Height -= c1.ResidualHeight;
                                }
                                else
                                {
                                    if (lastRow != null)
                                    {
                                        // Glue divider
                                        if (c4 != null && ok == false)
                                        {
                                            c1.Height += c4.Height;
                                            c1.Scene.Height += c4.Height;
                                        }

                                        lastRow.Stretch(c1);
                                    }
                                }

                                c1.Top = c0.Scene.Top + c0.ActiveHeight;
                                c0.ActiveHeight += c1.Height;
                                c1.ResetScene();

                                // Divider
                                if (_divider.Inner)
                                {
                                    // An inner divider goes right below the cells, above the
                                    // footer, and is placed only when the table goes on (ok true).
                                    if (c4 != null && ok == true)
                                    {
                                        c0.Content.Add(c4);
                                        c4.Parent = c0;
                                        c4.Top = c0.Scene.Top + c0.ActiveHeight;
                                        c0.ActiveHeight += c4.Height;
                                    }
                                }

                                // Footer
                                if (c3 != null)
                                {
                                    // A footer with Repeat is placed in every area; one without
                                    // Repeat only where the table ends, even though its height was
                                    // reserved once the last row was reached.
                                    if (_footer.Repeat || ok == false)
                                    {
                                        c0.Content.Add(c3);
                                        c3.Parent = c0;
                                        c3.Top = c0.Scene.Top + c0.ActiveHeight;
                                        c0.ActiveHeight += c3.Height;
                                    }
                                }

                                // Divider
                                if (_divider.Inner == false)
                                {
                                    // An outer divider goes below the footer, again only when the
                                    // table goes on.
                                    if (c4 != null && ok == true)
                                    {
                                        c0.Content.Add(c4);
                                        c4.Parent = c0;
                                        c4.Top = c0.Scene.Top + c0.ActiveHeight;
                                        c0.ActiveHeight += c4.Height;
                                    }
                                }

                                // c0 drops its unused height so that the parent moves on only by
                                // what was placed.
                                if (c0.ResidualHeight > 0.0F) c0.Height -= c0.ResidualHeight;

                                // The parent's used height grows by c0 plus the vertical margins
                                // only when _panel is null.
                                if (_panel == null)
                                {
                                    composition.ActiveHeight += c0.Height;

                                    if (_margins != null) composition.ActiveHeight += _margins.Top + _margins.Bottom;
                                }
                            }

                            // Stored even when nothing was emitted, so the next call starts from
                            // the first row not yet placed.
                            _marker = index;

                            // ContentBreak tells the caller that the table goes on, and FreshBreak
                            // makes the next call treat its area as new.
                            if (ok == true)
                            {
                                _state = MeasureState.FreshBreak;
                                return MeasureResult.ContentBreak;
                            }

                            _state = MeasureState.End;
                        }
                        break;

                    case MeasureState.Flush:
                        {
                            // Flush places every remaining row with MasterFlush, whatever space is
                            // left, then marks all rows as done.
                            int index = _marker;
                            int count = _rows.Count;

                            while (index < count)
                            {
                                var row = _rows[index];
                                row.Measure(c1, graphics, MeasureMode.MasterFlush);
                                index++;
                            }

                            // Update composition
                            composition.Content.Add(c0);
                            _bodyCounter++;

                            // Header
                            if (c2 != null)
                            {
                                c0.Content.Add(c2);
                                c2.Parent = c0;
                                c2.Top = c0.Scene.Top + c0.ActiveHeight;
                                c0.ActiveHeight += c2.Height;
                            }

                            // Cells
                            if (this._height.Type == HeightType.Auto)
                            {
                                // With auto height, the cells shrink to their content.
                                if (c1.ResidualHeight > 0.0F) c1.Height -= c1.ResidualHeight;
                            }
                            else
                            {
                                // Any other height type makes the cells fill what c0 still has
                                // after the header, less the footer, e.g. 200 left and a 30-high
                                // footer gives 170.
                                if (c3 != null)
                                     c1.Height = c0.ResidualHeight - c3.Height;
                                else
                                    c1.Height = c0.ResidualHeight;
                            }
                
                            // Cells are placed only when their height is positive, so with no room
                            // left the header and footer stack directly on each other.
                            if (c1.Height > 0)
                            {
                                c0.Content.Add(c1);
                                c1.Parent = c0;
                                c1.Top = c0.Scene.Top + c0.ActiveHeight;
                                c0.ActiveHeight += c1.Height;
                                c1.ResetScene();
                            }

                            // Footer
                            if (c3 != null)
                            {
                                // In flush mode the footer is placed whenever it was measured,
                                // with or without Repeat.
                                c0.Content.Add(c3);
                                c3.Parent = c0;
                                c3.Top = c0.Scene.Top + c0.ActiveHeight;
                                c0.ActiveHeight += c3.Height;
                            }

                            // Only auto height trims c0; otherwise it keeps all of its remaining
                            // height.
                            if (_height.Type == HeightType.Auto)
                                 if (c0.ResidualHeight > 0.0F) c0.Height -= c0.ResidualHeight;

                            if (_panel == null)
                            {
                                composition.ActiveHeight += c0.Height;

                                if (_margins != null) composition.ActiveHeight += _margins.Top + _margins.Bottom;
                            }

                            // index now equals the row count, so every row counts as placed.
                            _marker = index;
                            _state = MeasureState.End;
                        }
                        break;

                    case MeasureState.End:
                        // _state stays End, so any further call returns Ok at once until the state
                        // changes.
                        return MeasureResult.Ok;
                }
            }
        }

        #endregion

        #region Render Members

        public override void Process ( Visitor visitor )
        {
            // Visiting order is the table, header, footer, divider, then the rows in list order,
            // closed by Exit; this order does not follow layout position.
            visitor.Process(this);

            this._header.Process(visitor);
            this._footer.Process(visitor);
            this._divider.Process(visitor);

            foreach (QuickTableRow row in this._rows)
                 row.Process(visitor);

            visitor.Exit(this);
        }

        #endregion

        #region State Members

        public override void Reset ()
        {
            // Header, footer and divider are not reset here; Create resets each one before
            // measuring it.
            foreach (QuickTableRow row in _rows)
                 row.Reset();

            // Zeroing these lets a new layout place a header without Repeat again and start from
            // the first row.
            _bodyCounter = 0;
            _marker = 0;

            base.Reset();
        }

        #endregion

        #region Element Members

        public override ElementType Type
        {
            get
            {
                return ElementType.QuickTable;
            }
        }

        #endregion
    }
}
