using System;
using Infragistics.Documents.Reports.Report;
using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Report.Projection;

namespace Infragistics.Documents.Reports.Report.Grid
{
	/// <summary>
	/// Represents a row in a grid.
	/// </summary>
	internal class GridRow : Element, IGridRow
	{
		#region Private members

		/// <summary>
		/// The part of the table it belongs to.
		/// </summary>
		protected Grid _grid;

		/// <summary>
		/// The height of the row.
		/// </summary>
		protected Height _height;

		/// <summary>
		/// The cells in the row.
		/// </summary>
		protected GridCellCollection _cells;

		/// <summary>
		/// Determines whether the contents of the row should be flushed as a whole or not.
		/// </summary>
		protected bool _keepSolid;

		/// <summary>
		/// Determines whether a break is allowed between two consequtive rows.
		/// </summary>
		protected bool _keepWithNext;

		/// <summary>
		/// Set by the measure code, represents the height that was actually used.
		/// </summary>
		protected float _activeHeight;

        private IGrid parent;
		#endregion // Private members

		#region Constructor

		/// <summary>
		/// Initializes the GridRow.
		/// </summary>
		public GridRow(Report report, Grid grid) : base(report)
		{
			_grid = grid;
			_height = AutoHeight.Instance;
			_cells = new GridCellCollection();
		}

		#endregion // Constructor

		#region Properties

		#region ActiveHeight

		/// <summary>
		/// Gets the height of the item that resulted from a previous measure operation.
		/// </summary>
		public float ActiveHeight
		{
			get
			{
				return _activeHeight;
			}
		}

		#endregion // ActiveHeight

		#region Cells

		/// <summary>
		/// Returns the collections of cells in the row.
		/// </summary>
		public GridCellCollection Cells
		{
			get
			{
				return _cells;
			}
		}

		#endregion // Cells

		#region Grid

		/// <summary>
		/// Returns the parent table.
		/// </summary>
		public Grid Grid
		{
			get
			{
				return _grid;
			}
		}

		#endregion // Grid

		#region Height

		/// <summary>
		/// Returns/sets the height of the row.
		/// </summary>
		public Height Height
		{
			get
			{
				return _height;
			}
			set
			{
				// A null Height is rejected because Measure reads _height.Type unconditionally.
				if (value == null)
					throw new ArgumentNullException();
				_height = value;
			}
		}

		#endregion // Height

		#region KeepSolid

		/// <summary>
		/// Determines whether the contents of the row should be flushed as a whole or not.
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

		#endregion // KeepSolid

		#region KeepWithNext

		/// <summary>
		/// Determines whether a break is allowed between two consequtive rows.
		/// </summary>
		public bool KeepWithNext
		{
			get
			{
				return _keepWithNext;
			}
			set
			{
				_keepWithNext = value;
			}
		}

		#endregion // KeepWithNext

        #region Parent

        /// <summary>
        /// Gets the parent grid or null.
        /// </summary>
        public IGrid Parent
        {
            get
            {
                return parent;
            }
        }

        #endregion Parent

		#region Margins

		private VerticalMargins _margins;
		/// <summary>
		/// This instance is shared by every row, so it must not be modified.
		/// </summary>
		private static VerticalMargins DefaultMargins = new VerticalMargins();

		/// <summary>
		/// Gets or sets the top and bottom margins of the item.
		/// </summary>
		public VerticalMargins Margins
		{
			get
			{
				// The getter allocates margins on first read, while MarginsResolved reads defaults
				// without allocating.
				if (_margins == null)
					_margins = new VerticalMargins();
				return _margins;
			}
			set
			{
				_margins = value;
			}
		}

		internal VerticalMargins MarginsResolved
		{
			get
			{
				if (_margins == null)
					return DefaultMargins;
				else
					return _margins;
			}
		}

		#endregion // Margins

		#endregion // Properties

		#region Methods

		#region AddCell
		/// <summary>
		/// Adds new cell to the collection of cels this row contains.
		/// </summary>
		/// <returns>The new cell.</returns>
		public IGridCell AddCell()
		{
			GridCell cell = new GridCell(_report, this);
			// The grid's row pattern is applied before the cell is added, so values set on the
			// cell afterwards override the pattern.
			ApplyPattern(cell);
			_cells.Add(cell);
            cell.InitializeParent(this);
			return cell;
		}
		#endregion // AddCell

        /// <summary>
        /// Adjusts the horizontal bounds of the row based on the data the cells provide about themselves.
        /// Called by one of the parents during Composite composition until stabilization is reached.
        /// </summary>
        /// <param name="composition">The current composition.</param>
        /// <param name="graphics">The reference graphics.</param>
        /// <param name="boundsManager">The manager holding the bounds of the columns.</param>
        public void AdjustBounds(
            Composition composition,
            IGraphics graphics,
            BoundsManager boundsManager)
        {
            // Grows the per-column Min and Max entries in boundsManager to fit this row's cells.
            // Entries are only ever raised, so repeated calls across rows leave each column at the
            // widest requirement seen.
            GridColumnCollection cols = _grid.Columns;
            int cells_index = 0;
			int cells_len = _cells.Count;
			int cols_index = 0;
			int cols_len = cols.Count;

			while (cols_index < cols_len)
			{
				// cell is the new cell we are as going to get or search for
				GridCell cell = null;

				// col is the current column we're at since lastly creating any cell
				GridColumn col = cols[cols_index];

				// prev_info contains the info about the previous cell
				// with which the current column is connected
				BoundsManager.Entry prev_info = boundsManager[cols_index];

				// col_span_cell = colspan of the current cell
				// col_span_info = remaining colspan of the previous cell
				int col_span_cell = 1;
				int col_span_info = 1;

				// if colspan_info is more than 1 then should use this
				// cell, no matter whether are are at the end of the columns list
				if (prev_info.SkipCounter > 0 || cells_index >= cells_len)
				{
					cell = prev_info.Cell;
					// A column with no owning cell ends the pass, and the remaining columns keep
					// their current bounds.
					if (cell == null)
						return;

					col_span_cell = cell.ColSpan;
					col_span_info = prev_info.SkipCounter;
				}
				else
				{
					if (! (cells_index < cells_len))
						return;

					cell = _cells[cells_index];
					col_span_cell = cell.ColSpan;
					// The row span becomes the SkipCounter stored below, so the rows that follow
					// treat these columns as still taken by this cell.
					col_span_info = cell.RowSpan;
					cells_index++;
				}

				float min_width, max_width;
				float margin_width;
				RelativeWidth prc_width;

                if (col_span_cell == 1)
				{
					// Regular case: one cell spans one column

					min_width = 0;
					max_width = 0;
                    margin_width = col.MarginsResolved.Left + col.MarginsResolved.Right;

					switch (col.Width.Type)
					{
						case WidthType.Fixed:
							min_width = ((FixedWidth) col.Width).Value;
							max_width = min_width;
							break;
						case WidthType.Relative:
							prc_width = (RelativeWidth) col.Width;
							// For example, a scene 500 wide with 10 of column margins at 20% gives
							// (500 - 10) * 0.2 = 98, which becomes 108 once the margins are added
							// back below.
							max_width = composition.Scene.Width - margin_width;
							max_width *= prc_width.Value / 100;
							if (prc_width.Constraint != null)
							{
								min_width = prc_width.Constraint.Apply(min_width);
								max_width = prc_width.Constraint.Apply(max_width);
							}
							break;
						case WidthType.Max:
							max_width = composition.Scene.Width - margin_width;
							break;
						case WidthType.Auto:
							Bounds cell_bounds = cell.GetBounds(composition, graphics);
							min_width = cell_bounds.Min;
							max_width = cell_bounds.Max;
							break;
					}

					// Min and Max include the column's own left and right margins, so the stored
					// bounds are outer widths.
					min_width += margin_width;
					max_width += margin_width;

					prev_info.SkipCounter = col_span_info;
					prev_info.Cell = cell;

					// Bounds only widen. A narrower cell in a later row never shrinks a column
					// that another row needs wider.
					if (prev_info.Min < min_width)
						prev_info.Min = min_width;
					if (prev_info.Max < max_width)
						prev_info.Max = max_width;

					cols_index++;
				}
				else
				{
					// Spanning multiple columns

					float fixed_width = 0;
					float fixed_width_margins = 0;
					float auto_width = 0;
					int spanned = 0;
					int cols_end_end = cols_index;
					int auto_columns = 0;
					while (spanned < col_span_cell && cols_end_end < cols_len)
					{
						col = cols[cols_end_end];
                        margin_width = col.MarginsResolved.Left + col.MarginsResolved.Right;
						switch (col.Width.Type)
						{
							case WidthType.Fixed:
								fixed_width += ((FixedWidth) col.Width).Value + margin_width;
								break;
							case WidthType.Relative:
								prc_width = (RelativeWidth) col.Width;
								float pw = (composition.Scene.Width - margin_width) * prc_width.Value / 100;
								if (prc_width.Constraint != null)
									pw = prc_width.Constraint.Apply(pw);
								fixed_width += pw + margin_width;
								break;
							case WidthType.Max:
								// The full scene width is added here, without subtracting margins
								// as the single-column case does.
								fixed_width += composition.Scene.Width;
								break;
							case WidthType.Auto:
								auto_columns++;
								// For auto columns only the outer margins of the span count,
								// meaning the left margin of its first column and the right margin
								// of its last.
								if (spanned == 0)
									fixed_width_margins += col.MarginsResolved.Left;
								if (spanned == col_span_cell - 1)
									fixed_width_margins += col.MarginsResolved.Right;
								break;
						}
						cols_end_end++;
						spanned++;
					}
					if (auto_columns > 0)
						auto_width = (cell.GetBounds(composition, graphics).Max + fixed_width_margins - fixed_width) / auto_columns;
					// When fixed columns already cover the cell, the auto share is clamped to zero
					// instead of going negative.
					if (auto_width < 0)
						auto_width = 0;
					spanned = 0;
					while (spanned < col_span_cell && cols_index < cols_len)
					{
						col = cols[cols_index];
						prev_info = boundsManager[cols_index];

						min_width = 0;
						max_width = 0;
                        margin_width = col.MarginsResolved.Left + col.MarginsResolved.Right;
						switch (col.Width.Type)
						{
							case WidthType.Fixed:
								min_width = ((FixedWidth) col.Width).Value;
								max_width = min_width;
								break;
							case WidthType.Relative:
								prc_width = (RelativeWidth) col.Width;
								max_width = composition.Scene.Width - margin_width;
								max_width *= prc_width.Value / 100;
								if (prc_width.Constraint != null)
								{
									min_width = prc_width.Constraint.Apply(min_width);
									max_width = prc_width.Constraint.Apply(max_width);
								}
								break;
							case WidthType.Max:
								max_width = composition.Scene.Width - margin_width;
								break;
							case WidthType.Auto:
								// The margin is subtracted here and added back below, so an auto
								// column's Max ends up exactly equal to auto_width.
								max_width = auto_width - margin_width;
								break;
						}

						min_width += margin_width;
						max_width += margin_width;

						// Every column of the span records the same cell and remaining row span,
						// so later rows skip all of them.
						prev_info.SkipCounter = col_span_info;
						prev_info.Cell = cell;

						if (prev_info.Min < min_width)
							prev_info.Min = min_width;
						if (prev_info.Max < max_width)
							prev_info.Max = max_width;

						cols_index++;
						spanned++;
					}
				}
			}
		}

		#region InitializeParent
		/// <summary>
		/// Called when the element is added to the parent in order to set the parent properties of the element.
		/// </summary>
		/// <param name="parent">The parent of the element.</param>
		public void InitializeParent(
            IGrid parent)
		{
            if (parent == null )
                throw new ArgumentNullException( "parent" );
            this.parent = parent;
		}
		#endregion // InitializeParent

		#region Measure
		/// <summary>
		/// Measures the element and produces instruction on how to proceed.
		/// </summary>
		/// <param name="composition">The current composition the element is being processed in.</param>
		/// <param name="graphics">The reference graphics.</param>
		/// <param name="mode">Mode of operation.</param>
		/// <param name="spanManager">The manager for the items overlapped by previously created elements.</param>
		/// <returns>MeasureResult enumeration.</returns>
		public MeasureResult Measure(Composition composition, IGraphics graphics, MeasureMode mode, SpanManager spanManager)
		{
        
			// An Auto height leaves max_height at 0, and the real height then comes from the cells
			// during layout or flush.
			float max_height = 0;
		
			switch (_height.Type)
			{
				case HeightType.Fixed:
					max_height = ((FixedHeight) _height).Value;
					break;
				case HeightType.Relative:
					RelativeHeight rheight = (RelativeHeight) _height;
					max_height = composition.ResidualHeight - MarginsResolved.Top - MarginsResolved.Bottom;
					max_height *= rheight.Value / 100;
					if (rheight.Constraint != null)
						max_height = rheight.Constraint.Apply(max_height);
					break;
				case HeightType.Max:
					max_height = composition.ResidualHeight - MarginsResolved.Top - MarginsResolved.Bottom;
					break;
			}

			// Margins larger than the residual space would make the height negative, so it is
			// clamped to zero.
			if (max_height < 0)
				max_height = 0;

			// state-driven cycle
			while (true)
			{
				// The state persists between calls. After a BreakBefore return, the next call
				// resumes at FreshBreak on the new page.
				switch (_state)
				{
						// create
					case MeasureState.Start:
						_freshBreak = false;
						switch (mode)
						{
							case MeasureMode.Normal:
								_state = MeasureState.CheckOffset;
								break;
							case MeasureMode.Flush:
							case MeasureMode.MasterFlush:
								_state = MeasureState.Create;
								break;
						}
						break;

						// fresh break
					case MeasureState.FreshBreak:
						// This marks that a break has already happened for this row. A second
						// failure then flushes instead of asking for another break, which would
						// otherwise repeat forever.
						_freshBreak = true;
						switch (mode)
						{
							case MeasureMode.Normal:
								_state = MeasureState.CheckOffset;
								break;
							case MeasureMode.Flush:
							case MeasureMode.MasterFlush:
								_state = MeasureState.Create;
								break;
						}
						break;

						// check remaining space
					case MeasureState.CheckOffset:
						// Auto rows only need their margins up front, because their height is not
						// known until the cells are measured.
						float required_height = MarginsResolved.Top + MarginsResolved.Bottom;
						if (_height.Type != HeightType.Auto)
							required_height += max_height;
						if (composition.ResidualHeight < required_height)
						{
							_state = MeasureState.FreshBreak;
							return MeasureResult.BreakBefore;
						}
						_state = MeasureState.Create;
						break;

						// create
					case MeasureState.Create:
						// Every path out of Create reaches RestoreScene. The scene is narrowed
						// here to the space below the content already placed, less the row
						// margins.
						composition.SaveScene();
						composition.Scene.Top += composition.ActiveHeight + MarginsResolved.Top;
						composition.Scene.Height = composition.ResidualHeight - MarginsResolved.Top - MarginsResolved.Bottom;
						// Only Normal mode with Auto height does a trial layout. Fixed heights and
						// flush modes place content directly.
						if (mode == MeasureMode.Normal && _height.Type == HeightType.Auto)
							_state = MeasureState.Layout;
						else
							_state = MeasureState.Flush;
						break;

						// layout
					case MeasureState.Layout:
						{
							// Everything added after this count is removed again if the row has to
							// break before itself.
							int old_count = composition.Content.Count;

							bool break_before = false;
							bool content_break = false;
							bool content_empty = true;

							int cells_index = 0;
							int cells_len = _cells.Count;
							GridColumnCollection cols = _grid.Columns;
							int cols_index = 0;
							int cols_len = cols.Count;
							// The new span entries are collected here and written into spanManager
							// only after the row succeeds, so a rollback leaves the manager
							// untouched.
							SpanManager.Entry[] new_span_info = new SpanManager.Entry[cols_len];
							while (break_before == false && cols_index < cols_len)
							{

								// cell is the new cell we are as going to get or search for
								GridCell cell = null;

								// col is the current column we're at since lastly creating any cell
								GridColumn col = null;

								// prev_info contains the info about the previous cell with which the current column is connected
								SpanManager.Entry prev_info = null;
								if (spanManager != null)
									prev_info = spanManager[cols_index];

								// area contains the area in which the previous cell has been flushed to
								Area prev_area = null;

								// col_span_cell = colspan of the current cell
								// col_span_info = remaining colspan of the previous cell
								int col_span_cell = 1;
								int col_span_info = 1;

								// if an existing cell should be reprinted in this break, then should not measure it
								// but just use this cell, no matter whether we are at the end of the columns list
								// or if any of the logic above is satisfied
								bool cell_reprint = false;

								// if colspan_info is more than 1 then should use this
								// cell, no matter whether are are at the end of the columns list
								if (prev_info != null && (prev_info.SkipCounter > 0 || cells_index >= cells_len))
								{
									cell = prev_info.Cell;
									if (cell == null)
									{
										// table is erroneous ( colspan > remaining colnumber )
										break;
									}
									col_span_cell = cell.ColSpan;
									col_span_info = prev_info.SkipCounter;

									// it is needed to check whether the cell at the
									// start of the page has been already measured
									if (! (cell.Measured) && !spanManager.FreshBreak && prev_info.SkipCounter == 1)
									{
										// then it should be Restart
										content_break = true;
									}

									// if it is measured and we had no new page - skip it
									if ((cell.Measured && !spanManager.FreshBreak) || spanManager.BreakAhead)
									{
										cell_reprint = true;
										prev_area = prev_info.Area;
									}
								}
									// then get next cell from the collection
								else
								{
									if (! (cells_index < cells_len))
									{
										// table is erroneous ( trying to create new cell in an column that 
										// belongs to the next virtually added row )
										break;
									}

									cell = _cells[cells_index];
									col_span_cell = cell.ColSpan;
									col_span_info = cell.RowSpan;
									cells_index++;
								}

								// eliminate the info that if we had used it
								prev_info = null;
                            
								float cell_width = 0;

								for (int i = 0; i < col_span_cell && cols_index < cols_len ; i++, cols_index++)
								{
									col = cols[cols_index];

									if (prev_info == null)
									{
										prev_info = new SpanManager.Entry(col_span_info, cell, null);
										new_span_info[cols_index] = prev_info;
									}
									else
									{
										new_span_info[cols_index] = new SpanManager.Entry(col_span_info, cell, null);
									}

									// The scene shifts by the first column's left margin only.
									// Inner margins are counted into the width instead.
									if (i == 0)
										composition.Scene.Left += col.MarginsResolved.Left;

									// For example, columns 100 and 80 wide with margins of 5 on
									// each side give 100 + 5 + 5 + 80 = 190 for a two-column cell.
									cell_width += col.ActiveWidth;

									if (i < col_span_cell - 1)
										cell_width += col.MarginsResolved.Right;

									if (i > 0)
										cell_width += col.MarginsResolved.Left;
								}

								if (cell_reprint == false)
								{
									if (!cell.Measured)
									{
										cell.ActiveWidth = cell_width;
										switch (cell.Measure(composition, graphics, MeasureMode.Normal))
										{
											case MeasureResult.BreakBefore:
												break_before = true;
												break;
											case MeasureResult.ContentBreak:
												content_break = true;
												break;
										}

										if (!break_before)
										{
											// get the area the cell was rendered into
											prev_area = composition.Content[composition.Content.Count - 1];
											if (!prev_area.Empty)
												content_empty = false;
										}
									}
									else
									{
										// An already measured cell still gets an empty bordered
										// area in this row, so borders and background stay
										// continuous.
										prev_area = new Area();
										prev_area.Left = composition.Scene.Left;
										prev_area.Top = composition.Scene.Top;
										prev_area.Width = cell.ActiveWidth;
										prev_area.Borders = cell.BordersResolved;
										prev_area.Paddings = cell.Paddings;
										prev_area.Background = cell.Background;
										composition.Content.Add(prev_area);
										prev_area.Parent = composition;
									}
								}

								if (prev_info != null)
									prev_info.Area = prev_area;

								// get the next left position
								composition.Scene.Left += cell.ActiveWidth + col.MarginsResolved.Right;
							}

							// A KeepSolid row may not be split, unless it already starts on a
							// fresh page where splitting is the only option.
							if (!_freshBreak && _keepSolid && content_break)
							{
								break_before = true;
							}

							// A break that placed no visible content gains nothing, so the whole
							// row is moved to the next page instead.
							if (content_empty && content_break)
								break_before = true;

							if (break_before)
							{
								Reset();
								composition.Content.RemoveRange(old_count, composition.Content.Count - old_count);
								composition.RestoreScene();
								// If the row is already on a fresh page, it falls through to Flush
								// rather than breaking again.
								if (!_freshBreak)
								{
									_state = MeasureState.FreshBreak;
									return MeasureResult.BreakBefore;
								}
								composition.SaveScene();
								composition.Scene.Top += composition.ActiveHeight + MarginsResolved.Top;
								composition.Scene.Height = composition.ResidualHeight - MarginsResolved.Top - MarginsResolved.Bottom;
								_state = MeasureState.Flush;
							}
							else
							{
								if (content_empty)
								{
									composition.Content.RemoveRange(old_count, composition.Content.Count - old_count);
								}
								else
								{
									// When spanManager is given, span entries are committed here
									// and no vertical alignment is done in this method.
									if (spanManager != null)
									{
										int i = 0;
										foreach (SpanManager.Entry e in new_span_info)
										{
											if (e != null)
												spanManager[i] = e;
											i++;
										}
									}
									else
									{
										// align the areas vertically
										float row_bottom = composition.Scene.Top;
										foreach (SpanManager.Entry e in new_span_info)
										{
											if (e != null && e.Cell != null && e.Area != null)
											{
												Area a = e.Area;
												float a_bottom = a.Top + a.Height;
												if (row_bottom < a_bottom)
													row_bottom = a_bottom;
											}
										}
										foreach (SpanManager.Entry e in new_span_info)
										{
											if (e != null && e.Cell != null && e.Area != null)
											{
												GridCell cell = e.Cell;
												Area area = e.Area;
												area.Height = row_bottom - area.Top;

												if (area is Composition)
												{
													area.ResetScene();
													Composition composite = (Composition) area;
													Composition.AlignHorizontal(composite, cell.AlignmentResolved, Layout.Vertical);
													Composition.AlignVertical(composite, cell.AlignmentResolved, Layout.Vertical);
												}
											}
										}

										// The row's height is measured from the scene top, which
										// already includes the top margin.
										_activeHeight = row_bottom - composition.Scene.Top;
									}
								}

								composition.RestoreScene();
								if (content_break)
								{
									_state = MeasureState.FreshBreak;
									return MeasureResult.ContentBreak;
								}

								_state = MeasureState.End;
							}
							break;
						}

               
					case MeasureState.Flush:
						{
							int old_count = composition.Content.Count;

							bool content_empty = true;

							float maximal_height = 0;
							int cells_index = 0;
							int cells_len = _cells.Count;
							GridColumnCollection cols = _grid.Columns;
							int cols_index = 0;
							int cols_len = cols.Count;
							SpanManager.Entry[] new_span_info = new SpanManager.Entry[cols_len];
							while (cols_index < cols_len)
							{

								// cell is the new cell we are as going to get or search for
								GridCell cell = null;

								// col is the current column we're at since lastly creating any cell
								GridColumn col = null;

								// prev_info contains the info about the previous cell with which the current column is connected
								SpanManager.Entry prev_info = null;
								if (spanManager != null)
									prev_info = spanManager[cols_index];

								// area contains the area in which the previous cell has been flushed to
								Area prev_area = null;

								// col_span_cell = colspan of the current cell
								// col_span_info = remaining colspan of the previous cell
								int col_span_cell = 1;
								int col_span_info = 1;

								// if an existing cell should be reprinted in this break, then should not measure it
								// but just use this cell, no matter whether we are at the end of the columns list
								// or if any of the logic above is satisfied
								bool cell_reprint = false;

								// if colspan_info is more than 1 then should use this
								// cell, no matter whether are are at the end of the columns list
								if (prev_info != null && (prev_info.SkipCounter > 0 || cells_index >= cells_len))
								{
									cell = prev_info.Cell;
									if (cell == null)
									{
										// table is erroneous ( colspan > remaining colnumber )
										break;
									}
									col_span_cell = cell.ColSpan;
									col_span_info = prev_info.SkipCounter;

									if (mode == MeasureMode.MasterFlush ||
										((cell.Measured && !spanManager.FreshBreak) || spanManager.BreakAhead))
									{
										cell_reprint = true;
										prev_area = prev_info.Area;
									}
								}
									// then get next cell from the collection
								else
								{
									if (! (cells_index < cells_len))
									{
										// table is erroneous ( trying to create new cell in an column that 
										// belongs to the next virtually added row )
										break;
									}

									cell = _cells[cells_index];
									col_span_cell = cell.ColSpan;
									col_span_info = cell.RowSpan;
									cells_index++;
								}

								// eliminate the info that if we had used it
								prev_info = null;

								float cell_width = 0;

								for (int i = 0; i < col_span_cell && cols_index < cols_len ; i++, cols_index++)
								{
									col = cols[cols_index];

									if (prev_info == null)
									{
										prev_info = new SpanManager.Entry(col_span_info, cell, null);
										new_span_info[cols_index] = prev_info;
									}
									else
									{
										new_span_info[cols_index] = new SpanManager.Entry(col_span_info, cell, null);
									}

									if (i == 0)
										composition.Scene.Left += col.MarginsResolved.Left;

									cell_width += col.ActiveWidth;

									if (i < col_span_cell - 1)
										cell_width += col.MarginsResolved.Right;

									if (i > 0)
										cell_width += col.MarginsResolved.Left;
								}

								if (cell_reprint == false)
								{
                                    bool flow = true;
									if (! cell.Measured)
									{
										cell.ActiveWidth = cell_width;
                                        int before = composition.Content.Count;

                                        // Single-row cells, and every cell in MasterFlush mode,
                                        // are forced out whole. Row-spanning cells are still
                                        // measured normally so they can continue in later rows.
                                        if (mode == MeasureMode.MasterFlush || cell.RowSpan == 1)
                                            cell.Measure(composition, graphics, MeasureMode.MasterFlush);
                                        else
                                            cell.Measure(composition, graphics, MeasureMode.Normal);

                                        int after = composition.Content.Count;

                                        bool empty = true;

                                        // Only a cell that actually added an area contributes to
                                        // the row. Otherwise a placeholder is added below.
                                        if (before < after)
                                        {
										    // get the area the cell was rendered into
											prev_area = composition.Content[composition.Content.Count - 1];

                                            if (!prev_area.Empty)
                                            {
                                                // Cells that span rows are left out of this row's
                                                // height, because they may end in a later row.
                                                if (cell.RowSpan == 1)
                                                {
                                                    float area_height = prev_area.Height;

                                                    if (maximal_height < area_height)
                                                        maximal_height = area_height;
                                                }

                                                empty = false;
                                            }

                                            // The cell supplied its own area, so no placeholder
                                            // area is added for it.
                                            flow = false;
                                        }

                                        if (!empty)
                                            content_empty = false;
                                     }
									 
                                     if (flow)
									 {
										prev_area = new Area();
										prev_area.Left = composition.Scene.Left;
										prev_area.Top = composition.Scene.Top;
										prev_area.Width = cell.ActiveWidth;
										prev_area.Borders = cell.BordersResolved;
										prev_area.Paddings = cell.Paddings;
										prev_area.Background = cell.Background;
										composition.Content.Add(prev_area);
										prev_area.Parent = composition;
									}
								}

								if (prev_info != null)
									prev_info.Area = prev_area;

								// get the next left position
								composition.Scene.Left += cell.ActiveWidth + col.MarginsResolved.Right;
							}

							// Outside MasterFlush, an empty row is rolled back. When it is already
							// on a fresh page, it ends with nothing placed instead of breaking
							// again.
							if (mode != MeasureMode.MasterFlush && content_empty)
							{
								Reset();
								composition.Content.RemoveRange(old_count, composition.Content.Count - old_count);
								composition.RestoreScene();
								if (!_freshBreak)
								{
									_state = MeasureState.FreshBreak;
									return MeasureResult.BreakBefore;
								}
							}
							else
							{
								if (spanManager != null)
								{
									int i = 0;
									foreach (SpanManager.Entry e in new_span_info)
									{
										if (e != null)
											spanManager[i] = e;
										i++;
									}
								}

								// A fixed or relative height overrides the measured cells.
								if (! (_height.Type == HeightType.Auto))
									maximal_height = max_height;

								float row_bottom = composition.Scene.Top + maximal_height;

								// In MasterFlush mode the row also reaches down to any spanning
								// cell that ends in it (SkipCounter 1).
								if (mode == MeasureMode.MasterFlush)
								{
									foreach (SpanManager.Entry e in new_span_info)
									{
										if (e != null && e.Cell != null && e.Area != null)
										{
											if (_height.Type == HeightType.Auto || (_height.Type !=
												HeightType.Auto && e.Cell.RowSpan > 1))
											{
												if (e.SkipCounter == 1)
												{
													Area a = e.Area;
													float a_bottom = a.Top + a.Height;
													if (row_bottom < a_bottom)
														row_bottom = a_bottom;
												}
											}
										}
									}
									maximal_height = row_bottom - composition.Scene.Top;

								}

								foreach (SpanManager.Entry e in new_span_info)
								{
									if (e != null && e.Cell != null && e.Area != null)
									{
                                         // Because && binds tighter than ||, this is either a
                                         // master flush of a span's last row or any single-row
                                         // cell.
                                         if (mode == MeasureMode.MasterFlush && e.SkipCounter == 1 || 
                                            e.Cell.RowSpan == 1)
                                         {
                                  	        GridCell cell = e.Cell;
											Area area = e.Area;
											area.Height = row_bottom - area.Top;
											if (area is Composition)
											{
												area.ResetScene();
												Composition complex = (Composition) area;
												Composition.AlignHorizontal(complex, cell.AlignmentResolved, Layout.Vertical);
												Composition.AlignVertical(complex, cell.AlignmentResolved, Layout.Vertical);
											}
										}
									}
								}

								// Only MasterFlush advances the composition's used height. Other
								// modes leave that to the caller.
								if (mode == MeasureMode.MasterFlush)
									composition.ActiveHeight += maximal_height + MarginsResolved.Top + MarginsResolved.Bottom;

								_activeHeight = maximal_height;
								composition.RestoreScene();

							}
							_state = MeasureState.End;
							break;
						}

						// end
					case MeasureState.End:
						// The next measure starts at Create, skipping the space check and the
						// fresh-break reset.
						_state = MeasureState.Create;
						return MeasureResult.Ok;
				}
			}
		}


		/// <summary>
		/// Measures the element and produces instruction on how to proceed.
		/// </summary>
		/// <param name="composition">The current composition the element is being processed in.</param>
		/// <param name="graphics">The reference graphics.</param>
		/// <param name="mode">Mode of operation.</param>
		/// <returns>MeasureResult enumeration.</returns>
		public override MeasureResult Measure(Composition composition, IGraphics graphics, MeasureMode mode)
		{
			return this.Measure(composition, graphics, mode, null);
		}
		#endregion // Measure
		#region Process
		/// <summary>
		/// Processes the element through a visitor.
		/// </summary>
		/// <param name="visitor">The visitor.</param>
		public override void Process(Visitor visitor)
		{
			visitor.Process(this);
			foreach (GridCell cell in _cells)
			{
				cell.Process(visitor);
			}
			visitor.Exit(this);
		}
		#endregion // Process

		#region Reset
		/// <summary>
		/// Resets the element to immitate unvisited state.
		/// </summary>
		public override void Reset()
		{
			// Cells are reset along with the row, so a rolled-back row is measured from scratch
			// next time.
			foreach (GridCell cell in _cells)
			{
				cell.Reset();
			}
			_activeHeight = 0;
			base.Reset();
		}
		#endregion // Reset

		#endregion // Methods

		#region ApplyPattern

		/// <summary>
		/// Applies the pattern to a new cell.
		/// </summary>
		/// <param name="cell">The new cell.</param>
		protected virtual void ApplyPattern(IGridCell cell)
		{
			if (_grid.Pattern != null)
				_grid.Pattern.Row.Cell.Apply(cell);
		}

		#endregion // ApplyPattern

		#region Type

		/// <summary>
		/// Gets the element type. Serves to avoid reflection when type testing.
		/// </summary>
		public override ElementType Type
		{
			get
			{
				return ElementType.GridRow;
			}
		}

		#endregion // Type
	}
}
