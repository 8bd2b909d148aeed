/*
 * Holds one table row's cells and lays them into a composition as a resumable state machine whose
 * position is kept in _state between calls. Measure first works out the row's height from its
 * Height kind. It then goes from Start or FreshBreak through CheckOffset and Create. From there it
 * enters Layout, where each unfinished cell is measured in Normal mode and may cause a BreakBefore
 * or ContentBreak, or Flush, where cells are measured in MasterFlush mode and the row is finished
 * on this call. Both paths give every cell one area, size those areas to a common height, and
 * advance composition.ActiveHeight by it. The cells get their widths from the table's column list,
 * in the order they were added.
 */
using System;
using System.Windows;
using Infragistics.Documents.Reports.Graphics;

namespace Infragistics.Documents.Reports.Report.QuickTable
{
    /// <summary>
    /// One table row; its cells are laid out side by side and stretched to the tallest.
    /// </summary>
    internal class QuickTableRow: Element, IQuickTableRow
	{

        #region Fields

        /// <summary>
        /// Source of the column widths that Measure adds up for each cell's span.
        /// </summary>
        protected QuickTable _table;
        /// <summary>
        /// Starts as AutoHeight.Instance, so the row takes its tallest cell's height unless another
        /// Height is set.
        /// </summary>
        protected Height _height;
		protected QuickTableCellCollection _cells;
        protected bool _keepSolid;
        protected bool _keepWithNext;
        /// <summary>
        /// Final row height from the last Measure, including cell margins; it is 0 when no cell
        /// produced content, and Reset sets it back to 0.
        /// </summary>
        protected float _activeHeight;

        #endregion

        public QuickTableRow(Report report, QuickTable table) : base(report)
        {
            this._table = table;
            this._height = AutoHeight.Instance;
			this._cells = new QuickTableCellCollection();
        }

        public float ActiveHeight
        {
            get { return this._activeHeight; }
        }

		public QuickTableCellCollection Cells
        {
            get { return this._cells; }
        }

        public Height Height
        {
            get { return this._height; }
            set
            {
                // Measure switches on _height.Type, so a null height is never allowed in.
                if (value == null) throw new ArgumentNullException();
                this._height = value;
            }
        }

        public bool KeepSolid
        {
            get { return this._keepSolid; }
            // Read only in Layout, where it turns a partial fit into a break before the row.
            set { this._keepSolid = value; }
        }

        public bool KeepWithNext
        {
            get { return this._keepWithNext; }
            set { this._keepWithNext = value; }
        }

		public IQuickTable Parent
		{
			get { return Table; }
		}


        public QuickTable Table
        {
            get { return this._table; }
        }

		/// <summary>
		/// Each AddCell overload appends and then sets the parent, so the order of calls decides
		/// which columns each cell covers during Measure.
		/// </summary>
		public IContainerCell AddCell()
		{
			ContainerCell cell = new ContainerCell(_report);
            _cells.Add(cell);
			cell.InitializeParent(this);
			
			return cell;
		}

		public ITextCell AddCell(string text)
		{
			if (text == null)
				throw new ArgumentNullException("text");

			TextCell cell = new TextCell(_report, text);
            _cells.Add(cell);
			cell.InitializeParent(this);

			return cell;
		}

        public IImageCell AddCell(Graphics.Image image)
        {
            // Rejected here, before the cell is built, so every ImageCell in the row has an image.
            if (image == null)
                throw new ArgumentNullException("image");

            ImageCell cell = new ImageCell(_report, image);
            _cells.Add(cell);
            cell.InitializeParent(this);

            return cell;
        }

        #region Stretch

        /// <summary>
        /// Expects the row's areas to be the last entries of Content, one per cell, and extends
        /// each down to the scene bottom.
        /// </summary>
        public void Stretch(Projection.Composition composition)
        {
            float bottom = composition.Scene.Top + composition.Scene.Height;
            // This assumes the row's areas are the last Content entries, one per cell, as Layout
            // and Flush leave them.
            int start = composition.Content.Count - _cells.Count;

            foreach (QuickTableCell cell in _cells)
            {
                Projection.Area area = composition.Content[start];

                // E.g. a scene with top 100 and height 500 gives a bottom of 600; an area at top
                // 120 with a bottom margin of 5 becomes 475 high.
                area.Height = bottom - area.Top - area.MarginsResolved.Bottom;
                area.ResetScene();
                cell.Align(area);

                start++;
            }
        }

        #endregion

        #region Measure

        /// <summary>
        /// The height is computed afresh on every call, so relative and max heights follow the
        /// residual height at the moment of the call, also when a call resumes after a break.
        /// </summary>
        public override MeasureResult Measure(Projection.Composition composition, Reports.Graphics.IGraphics graphics, MeasureMode mode)
        {
            float activeHeight = 0f;
            switch (this._height.Type)
            {
                case HeightType.Fixed:
                    activeHeight = ((FixedHeight)_height).Value;
                    break;
                case HeightType.Relative:
                    RelativeHeight relativeHeight = (RelativeHeight)_height;
                    // A percent of the remaining height, e.g. 25 with 400 left gives 100, then
                    // clamped by any constraint.
                    activeHeight = composition.ResidualHeight * relativeHeight.Value / 100f;
                    if (relativeHeight.Constraint != null)
                        activeHeight = relativeHeight.Constraint.Apply(activeHeight);
                    break;
                case HeightType.Max:
                    // Max takes all the height left in the composition.
                    activeHeight = composition.ResidualHeight;
                    break;
            }

            // A negative residual height or constraint result is clamped to zero here.
            if (activeHeight < 0f)
                activeHeight = 0f;

            // The loop ends only by a return; each pass moves _state one step.
            while (true)
            {
                switch (this._state)
                {
                    // Start and FreshBreak differ only in _freshBreak, which tells the later steps
                    // whether this attempt already follows a break.
                    case MeasureState.Start:
                        this._freshBreak = false;
                        switch (mode)
                        {
                            // Only Normal mode checks the fit; the flush modes go straight to
                            // Create.
                            case MeasureMode.Normal:
                                this._state = MeasureState.CheckOffset;
                                break;
                            case MeasureMode.Flush:
                            case MeasureMode.MasterFlush:
                                this._state = MeasureState.Create;
                                break;
                        }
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
                        // E.g. a fixed height of 50 with 30 points left gives a BreakBefore; an
                        // auto row offsets 0 and always passes.
                        float offset = 0f;
                        // Auto rows have no known height yet, so only fixed sizes are checked up
                        // front.
                        if (_height.Type != HeightType.Auto)
                            offset += activeHeight;

                        // check for vertical bound limit
                        if (composition.ResidualHeight < offset)
                        {
                            this._state = MeasureState.FreshBreak;
                            return MeasureResult.BreakBefore;
                        }

                        this._state = MeasureState.Create;
                        break;
                    case MeasureState.Create:
                        // Saved scene is restored on every path out of Layout and Flush, so the
                        // row's column shifts do not leak.
                        composition.SaveScene();
                        // The scene is moved below the height the composition has already used,
                        // and limited to what is left, so the row starts under the earlier rows.
                        composition.Scene.Top += composition.ActiveHeight;
                        composition.Scene.Height = composition.ResidualHeight;

                        // Fixed, relative and max heights skip Layout and are always flushed at
                        // their computed height.
                        if ((mode == MeasureMode.Normal) && (_height.Type == HeightType.Auto))
                            _state = MeasureState.Layout;
                        else
                            _state = MeasureState.Flush;

                        break;
                    case MeasureState.Layout:

                        // The first Content index owned by this row, used to remove or resize only
                        // this row's areas.
                        int start = composition.Content.Count;
                        bool bbreak = false;
                        bool cbreak = false;
                        float maxHeight = 0f;
                        bool empty = true;

                        // index walks the table columns across all cells, so each span starts
                        // where the previous cell ended.
                        int index = 0, colCount = _table.Columns.Count;
                        int i = 0, count = _cells.Count;
                        // Measuring stops at the first BreakBefore; later cells are not touched on
                        // this pass.
                        while (!bbreak && i < count)
                        {
                            QuickTableCell cell = _cells[i];

                            // Cells already finished on an earlier page get an empty bordered area
                            // so the row keeps its grid look.
                            if (!cell.Measured)
                            {
                                float cellActive = 0f;
                                int j = 0, end = cell.ColSpan;
                                // A span is the sum of its columns; it stops at the last column if
                                // ColSpan runs past.
                                while (j < end && index < colCount)
                                {
                                    // E.g. columns 100, 80 and 60: a first cell with ColSpan 1
                                    // gets 100 and a second with ColSpan 2 gets 80 + 60 = 140.
                                    cellActive += _table.Columns[index];

                                    index++;
                                    j++;
                                }
                                cell.ActiveWidth = cellActive;

                                // Results other than BreakBefore and ContentBreak count as a full
                                // fit.
                                switch (cell.Measure(composition, graphics, MeasureMode.Normal))
                                {
                                    case MeasureResult.BreakBefore:
                                        bbreak = true;
                                        break;
                                    case MeasureResult.ContentBreak:
                                        cbreak = true;
                                        break;
                                }

                                if (!bbreak)
                                {
                                    // The cell's area is taken as the last Content entry; its
                                    // height plus margins is the slot height compared for the
                                    // tallest.
                                    Projection.Area area = composition.Content[composition.Content.Count - 1];
                                    if (!area.Empty)
                                    {
                                        float height = area.Height + area.MarginsResolved.Top + area.MarginsResolved.Bottom;
                                        if (maxHeight < height)
                                            maxHeight = height;

                                        empty = false;
                                    }
                                }
                            }
                            else
                            {
                                // Skipping the finished cell's columns keeps the following cells
                                // on their own columns; the filler uses the ActiveWidth already
                                // stored on the cell.
                                index += cell.ColSpan;

                                Projection.Area emptyArea = new Projection.Area();
                                emptyArea.Left = composition.Scene.Left + cell.MarginsResolved.Left;
                                emptyArea.Top = composition.Scene.Top + cell.MarginsResolved.Top;
                                emptyArea.Width = cell.ActiveWidth - cell.MarginsResolved.Left - cell.MarginsResolved.Right;

                                emptyArea.Borders = cell.BordersResolved;
                                emptyArea.Margins = cell.MarginsResolved;
                                emptyArea.Paddings = cell.Paddings;
                                emptyArea.Background = cell.Background;

                                composition.Content.Add(emptyArea);
                                emptyArea.Parent = composition;
                            }

                            // Moves the next cell one span to the right; RestoreScene later undoes
                            // this shift.
                            composition.Scene.Left += cell.ActiveWidth;
                            i++;
                        }

                        // KeepSolid turns a partial fit into a break before, so the row moves
                        // whole to the next page, unless the page is already fresh.
                        if (!_freshBreak && _keepSolid && cbreak)
                            bbreak = true;

                        if (bbreak)
                        {
                            // Clears every cell's progress and removes this row's areas so it can
                            // be measured again from scratch.
                            Reset();

                            // Only the areas added since start are removed, so earlier rows'
                            // content stays.
                            composition.Content.RemoveRange(start, composition.Content.Count - start);
                            // Undoes the SaveScene from Create, so the scene is as it was before
                            // this row.
                            composition.RestoreScene();

                            // The first failure returns BreakBefore and leaves the state so the
                            // next call counts as fresh.
                            if (!_freshBreak)
                            {
                                _state = MeasureState.FreshBreak;
                                return MeasureResult.BreakBefore;
                            }

                            // Already on a fresh page: force the row through Flush instead of
                            // breaking again.
                            composition.SaveScene();
                            // RestoreScene just undid Create's setup, so the same save and scene
                            // shift are repeated before Flush.
                            composition.Scene.Top += composition.ActiveHeight;
                            composition.Scene.Height = composition.ResidualHeight;
                            _state = MeasureState.Flush;
                        }
                        else
                        {
                            if (empty)
                            {
                                // No cell produced content, so the row adds nothing and no height.
                                composition.Content.RemoveRange(start, composition.Content.Count - start);
                            }
                            else
                            {
                                // Every area is set to the tallest slot so the cells line up; e.g.
                                // slots of 44 and 64 with 2-point top and bottom margins both
                                // become areas 60 high.
                                i = start;
                                count = composition.Content.Count;
                                while (i < count)
                                {
                                    // Content index minus start gives the cell index; this relies
                                    // on exactly one area per cell.
                                    QuickTableCell cell = _cells[i - start];

                                    Projection.Area area = composition.Content[i];
                                    area.Height = maxHeight - area.MarginsResolved.Top - area.MarginsResolved.Bottom;
                                    area.ResetScene();
                                    cell.Align(area);

                                    i++;
                                }

                                // Advances the composition so the next element starts below this
                                // row.
                                composition.ActiveHeight += maxHeight;
                            }

                            // Recorded even for an empty row, where it is 0.
                            this._activeHeight = maxHeight;
                            composition.RestoreScene();


                            // Part of the row is placed; the next call resumes from FreshBreak,
                            // and cells that already finished get empty bordered areas.
                            if (cbreak)
                            {
                                this._state = MeasureState.FreshBreak;
                                return MeasureResult.ContentBreak;
                            }

                            this._state = MeasureState.End;
                        }

                        break;
                    // Flush measures each unfinished cell once in MasterFlush mode and ignores the
                    // results, so it reaches End on this call.
                    case MeasureState.Flush:
                        // These locals were declared in the Layout case; C# switch sections share
                        // one scope, so they are reused here.
                        start = composition.Content.Count;
                        maxHeight = 0f;
                        empty = true;

                        index = 0;
                        colCount = _table.Columns.Count;
                        i = 0;
                        count = _cells.Count;
                        while (i < count)
                        {
                            QuickTableCell cell = _cells[i];
							// Stays true when the cell was already measured or added no area; in
							// both cases a filler area keeps the row's one-area-per-cell layout.
							bool visible = true;

                            if (!cell.Measured)
                            {
                                float cellActive = 0f;
                                int j = 0, end = cell.ColSpan;
                                while (j < end && index < colCount)
                                {
                                    cellActive += _table.Columns[index];

                                    index++;
                                    j++;
                                }
                                cell.ActiveWidth = cellActive;

                                // A growth of Content means the cell added its own area, so no
                                // empty filler is needed.
                                int w = composition.Content.Count;
                                // The result is not read; growth of Content is the only sign that
                                // the cell placed something.
                                cell.Measure(composition, graphics, MeasureMode.MasterFlush);
                                int x = composition.Content.Count;
                                
                                if (w < x)
                                {
                                    Projection.Area area = composition.Content[composition.Content.Count - 1];
                                    if (!area.Empty)
                                    {
                                        float height = area.Height + area.MarginsResolved.Top + area.MarginsResolved.Bottom;
                                        if (maxHeight < height)
                                            maxHeight = height;

                                        empty = false;
                                    }

									// Cleared whenever the cell added an area, even an empty one,
									// so no filler is added on top of it.
									visible = false;
                                }
                            }
                            else
                            {
                                index += cell.ColSpan;
                            }

							if (visible)
							{
								Projection.Area emptyArea = new Projection.Area();
								emptyArea.Left = composition.Scene.Left + cell.MarginsResolved.Left;
								emptyArea.Top = composition.Scene.Top + cell.MarginsResolved.Top;
								emptyArea.Width = cell.ActiveWidth - cell.MarginsResolved.Left - cell.MarginsResolved.Right;

								emptyArea.Borders = cell.BordersResolved;
								emptyArea.Margins = cell.MarginsResolved;
								emptyArea.Paddings = cell.Paddings;
								emptyArea.Background = cell.Background;

								composition.Content.Add(emptyArea);
								emptyArea.Parent = composition;
							}

                            composition.Scene.Left += cell.ActiveWidth;
                            i++;
                        }

                        // With no content at all, the filler areas are dropped too and the row
                        // adds no height.
                        if (empty)
                        {
                            composition.Content.RemoveRange(start, composition.Content.Count - start);
                        }
                        else
                        {
                            // Fixed-size rows use their given height, not the tallest cell.
                            if (this._height.Type != HeightType.Auto)
                                maxHeight = activeHeight;

                            i = start;
                            count = composition.Content.Count;
                            while (i < count)
                            {
                                // Each cell added either its own area or a filler, so the Content
                                // offset from start matches the cell index.
                                QuickTableCell cell = _cells[i - start];

                                Projection.Area area = composition.Content[i];
                                area.Height = maxHeight - area.MarginsResolved.Top - area.MarginsResolved.Bottom;
                                area.ResetScene();
                                cell.Align(area);

                                i++;
                            }

                            // Fixed, relative and max rows advance by their computed height, auto
                            // rows by their tallest cell.
                            composition.ActiveHeight += maxHeight;
                        }

                        this._activeHeight = maxHeight;
                        composition.RestoreScene();

                        // Flush never returns a break, so the row is finished after this step.
                        this._state = MeasureState.End;
                        break;
                    case MeasureState.End:
                        return MeasureResult.Ok;
                }
            }
        }

        #endregion

        public override void Process(Visitor visitor)
		{
			// The visitor sees the row, then each cell in order, then the row's Exit, so cell
			// visits nest inside the row.
			visitor.Process(this);

            foreach (QuickTableCell cell in this._cells)
            {
                cell.Process(visitor);
            }

			visitor.Exit(this);
		}

        /// <summary>
        /// Cells reset first so the whole row can be measured again from the start.
        /// </summary>
        public override void Reset()
        {
            foreach (QuickTableCell cell in _cells)
            {
                cell.Reset();
            }
            // Cleared so ActiveHeight shows no stale height after a rollback.
            _activeHeight = 0f;
            
            base.Reset();
        }

		public override ElementType Type
		{
			get
			{
				return ElementType.QuickTableRow;
			}
		}

    }
}
