using System;

namespace Infragistics.Documents.Reports.Report.Grid {
	/// <summary>
	/// Lays out a table as a resumable state machine: Measure may return BreakBefore or
	/// ContentBreak and is called again on the next page, carrying on from _marker with the span
	/// manager state kept between calls.
	/// </summary>
	internal class Grid : DecoratedBlock, IGrid {

		#region Insertion

		private GridHeader _header;

		private GridFooter _footer;

		private GridDivider _divider;

		private GridColumnCollection _columns;

		private RowCollection _rows;

		private bool _keepSolid;

		private bool _stretch;

		private GridPattern _pattern;

		private SpanManager _spanManager;

		/// <summary>
		/// Counts body blocks emitted so far; a non-repeating header is measured only while this is
		/// zero, so it appears on the first block only.
		/// </summary>
		private int _bodyCounter;

		/// <summary>
		/// Index of the first row not yet placed; the next page resumes layout from here, and Reset
		/// sets it back to zero.
		/// </summary>
		private int _marker;

		#endregion

		public Grid(Report report)
			: base(report) {
			_columns = new GridColumnCollection();
			_rows = new RowCollection();
		}

		#region Properties

		public GridColumnCollection Columns {
			get { return _columns; }
		}

		/// <summary>
		/// Lazily created, so reading this property makes HasDivider true even if no cells are ever
		/// added.
		/// </summary>
		public IGridDivider Divider {
			get {
				if (_divider == null)
					_divider = new GridDivider(_report, this);
				return _divider;
			}
		}

		/// <summary>
		/// Lazily created, so reading this property makes HasFooter true; layout still ignores a
		/// footer with no cells.
		/// </summary>
		public IGridFooter Footer {
			get {
				if (_footer == null)
					_footer = new GridFooter(_report, this);
				return _footer;
			}
		}

		internal bool HasDivider {
			get { return _divider != null; }
		}

		internal bool HasFooter {
			get { return _footer != null; }
		}

		internal bool HasHeader {
			get { return _header != null; }
		}

		/// <summary>
		/// Lazily created, so reading this property makes HasHeader true; layout still ignores a
		/// header with no cells.
		/// </summary>
		public IGridHeader Header {
			get {
				if (_header == null)
					_header = new GridHeader(_report, this);
				return _header;
			}
		}

		public bool KeepSolid {
			get { return _keepSolid; }
			set { _keepSolid = value; }
		}

		private object parent;

		public object Parent {
			get { return parent; }
		}

		public GridPattern Pattern {
			get { return _pattern; }
		}

		public RowCollection Rows {
			get { return _rows; }
		}

		public bool Stretch {
			get { return _stretch; }
			set { _stretch = value; }
		}

		#endregion

		/// <summary>
		/// Collects column bounds from header, footer, divider and rows.
		/// </summary>
		private void AdjustBounds(Projection.Composition composition, Graphics.IGraphics graphics, BoundsManager boundsManager) {
			//Adjust header bounds if it is visible.
			if (HasHeader && _header.Cells.Count > 0) {
				// The manager is reset after each of header, footer and divider, so their bounds
				// do not carry over into the row positions that follow.
				_header.AdjustBounds(composition, graphics, boundsManager);
				//Reset bounds manager.
				boundsManager.Reset();
			}
			//Adjust footer bounds if it is visible.
			if (HasFooter && _footer.Cells.Count > 0) {
				_footer.AdjustBounds(composition, graphics, boundsManager);
				//Reset bounds manager.
				boundsManager.Reset();
			}
			//Adjust divider bounds if it is visible.
			if (HasDivider && _divider.Cells.Count > 0) {
				_divider.AdjustBounds(composition, graphics, boundsManager);
				//Reset bounds manager.
				boundsManager.Reset();
			}
			//Adjust rows bounds.
			foreach (GridRow row in _rows) {
				// Next advances the manager after every row so spans and bounds line up per row;
				// skipping it would merge rows.
				row.AdjustBounds(composition, graphics, boundsManager);
				//Skip to the next position in the manager.
				boundsManager.Next();
			}
		}

		/// <summary>
		/// Appends a column.
		/// </summary>
		/// <returns></returns>
		public IGridColumn AddColumn() {
			GridColumn column = new GridColumn(_report, this);
			// The pattern is applied before the column joins the collection, so later pattern
			// changes do not touch it unless ApplyPattern is called again.
			if (_pattern != null)
				_pattern.Column.Apply(column);
			_columns.Add(column);
			column.InitializeParent(this);
			return column;
		}

		/// <summary>
		/// Appends a row.
		/// </summary>
		/// <returns></returns>
		public IGridRow AddRow() {
			GridRow row = new GridRow(_report, this);
			if (_pattern != null)
				_pattern.Row.Apply(row);
			_rows.Add(row);
			row.InitializeParent(this);
			return row;
		}

		/// <summary>
		/// Applies style pattern to the grid and all it entries.
		/// </summary>
		public void ApplyPattern(GridPattern pattern) {
			// Passing null clears the stored pattern but leaves styles already applied to existing
			// columns and rows as they are.
			_pattern = pattern;
			if (_pattern != null)
				_pattern.Apply(this);
		}

		public void InitializeParent(object parent) {
			if (parent == null)
				throw new ArgumentNullException("parent");
			this.parent = parent;
		}

		public override Bounds GetBounds(Projection.Composition composition, Graphics.IGraphics graphics) {
			// A fresh manager per call keeps bounds from a previous measure from leaking into this
			// one.
			return GetBounds(composition, graphics, new BoundsManager(_columns.Count));
		}

		private Bounds GetBounds(Projection.Composition composition, Graphics.IGraphics graphics, BoundsManager boundsManager) {
			float min = 0;
			float max = 0;

			// Margins are excluded from the available width and then added back into the result,
			// so the returned bounds include them.
			float offset = (_margins != null) ? _margins.Left + _margins.Right : 0;

			//Calculate grid bounds depending on grid width type.
			switch (_width.Type) {
				case WidthType.Fixed:
					min = ((FixedWidth)_width).Value;
					max = min;
					break;
				case WidthType.Relative:
					RelativeWidth relativeWidth = (RelativeWidth)_width;
					max = composition.Scene.Width - offset;
					// Value is a percentage, for example a 400 wide scene, 20 of margins and Value
					// 50 give max (400 - 20) * 50 / 100 = 190.
					max *= relativeWidth.Value / 100;
					if (relativeWidth.Constraint != null) {
						// min stays 0 before the constraint, so only the constraint can raise the
						// lower bound.
						min = relativeWidth.Constraint.Apply(min);
						max = relativeWidth.Constraint.Apply(max);
					}
					break;
				case WidthType.Max:
					max = composition.Scene.Width - offset;
					break;
				case WidthType.Auto:
					// Auto width is the sum of the per column minimum and maximum, plus paddings
					// and half of each side border's pen width.
					AdjustBounds(composition, graphics, boundsManager);
					for (int i = 0, n = _columns.Count; i < n; i++) {
						BoundsManager.Entry manager = boundsManager[i];
						min += manager.Min;
						max += manager.Max;
					}
					if (_paddings != null)
						offset += _paddings.Left + _paddings.Right;
					if (BordersResolved.HasLeft)
						if (BordersResolved.Left.Pen != null)
							offset += BordersResolved.Left.Pen.Width / 2;
					if (BordersResolved.HasRight)
						if (BordersResolved.Right.Pen != null)
							offset += BordersResolved.Right.Pen.Width / 2;
					break;
			}
			return new Bounds(min + offset, max + offset);
		}

		public override MeasureResult Measure(Projection.Composition composition, Graphics.IGraphics graphics, MeasureMode mode) {
			Projection.Composition tmp = null;
			Projection.Composition body = null;
			Projection.Composition header = null;
			Projection.Composition footer = null;
			Projection.Composition divider = null;

			BoundsManager boundsManager = new BoundsManager(_columns.Count);

			//Calculate grid width depending on grid width type.
			float width = 0.0f;
			switch (_width.Type) {
				case WidthType.Fixed:
					width = ((FixedWidth)_width).Value;
					AdjustBounds(composition, graphics, boundsManager);
					break;
				case WidthType.Relative:
					RelativeWidth relativeWidth = (RelativeWidth)_width;
					width = composition.Scene.Width;
					if (_margins != null)
						width -= _margins.Left + _margins.Right;
					width *= relativeWidth.Value / 100;
					if (relativeWidth.Constraint != null)
						width = relativeWidth.Constraint.Apply(width);
					AdjustBounds(composition, graphics, boundsManager);
					break;
				case WidthType.Max:
					width = composition.Scene.Width;
					if (_margins != null)
						width -= _margins.Left + _margins.Right;
					AdjustBounds(composition, graphics, boundsManager);
					break;
				case WidthType.Auto:
					// Fit picks a width between the auto bounds that fits the scene; margins are
					// then taken off because the bounds included them.
					width = GetBounds(composition, graphics, boundsManager).Fit(composition.Scene.Width);
					if (_margins != null)
						width -= _margins.Left + _margins.Right;
					break;
			}

			// Clamped so that margins wider than the scene cannot produce a negative grid width.
			if (width < 0)
				width = 0;

			//Calculate grid height depending on grid height type.
			float height = 65535f;
			switch (_height.Type) {
				case HeightType.Fixed:
					height = ((FixedHeight)_height).Value;
					break;
				case HeightType.Relative:
					RelativeHeight relativeHeight = (RelativeHeight)_height;
					height = composition.ResidualHeight;
					if (_margins != null)
						height -= _margins.Top + _margins.Bottom;
					height *= relativeHeight.Value / 100;
					if (relativeHeight.Constraint != null)
						height = relativeHeight.Constraint.Apply(height);
					break;
				case HeightType.Max:
					height = composition.ResidualHeight;
					if (_margins != null)
						height -= _margins.Top + _margins.Bottom;
					break;
				case HeightType.Auto:
					if (mode != MeasureMode.MasterFlush) {
						height = composition.ResidualHeight;
						if (_margins != null)
							height -= _margins.Top + _margins.Bottom;
					}
					break;
			}
			if (height < 0)
				height = 0;

			while (true) {
				switch (_state) {
					case MeasureState.Start:
						_freshBreak = false;
						switch (mode) {
							case MeasureMode.Normal:
								_state = MeasureState.CheckOffset;
								break;
							case MeasureMode.Flush:
								_state = (composition.ResidualHeight > 0) ? MeasureState.Create : MeasureState.End;
								break;
							case MeasureMode.MasterFlush:
								_state = MeasureState.Create;
								break;
						}
						continue;
					// Entered after a page break; _freshBreak tells later steps that the grid now
					// starts at the top of a fresh page.
					case MeasureState.FreshBreak:
						_freshBreak = true;
						switch (mode) {
							case MeasureMode.Normal:
								_state = MeasureState.CheckOffset;
								break;
							case MeasureMode.Flush:
								_state = (composition.ResidualHeight > 0) ? MeasureState.Create : MeasureState.End;
								break;
							case MeasureMode.MasterFlush:
								_state = MeasureState.Create;
								break;
						}
						continue;
					case MeasureState.CheckOffset:
						// A fixed, relative or max height must fit whole together with margins; an
						// Auto grid only needs room for its margins.
						float requiredHeight = (_margins != null) ? _margins.Top + _margins.Bottom : 0;
						if (_height.Type != HeightType.Auto)
							requiredHeight += height;
						if (composition.ResidualHeight < requiredHeight) {
							_state = MeasureState.FreshBreak;
							// State is set to FreshBreak before returning, so the next call on a
							// new page does not loop on this check again.
							return MeasureResult.BreakBefore;
						}
						_state = MeasureState.Create;
						continue;
					case MeasureState.Create:
						tmp = new Projection.Composition();
						tmp.Parent = composition;
						tmp.Left = composition.Scene.Left;
						tmp.Top = composition.Scene.Top;
						tmp.Width = width;
						tmp.Height = height;
						tmp.Borders = BordersResolved;
						tmp.Margins = _margins;
						tmp.Paddings = _paddings;
						tmp.Background = _background;

						//Initialize grid composition position.
						if (_panel == null) {
							if (_margins != null) {
								tmp.Left += _margins.Left;
								tmp.Top += composition.ActiveHeight + _margins.Top;
							}
							else
								tmp.Top += composition.ActiveHeight;
						}
						else {
							//If grid was added to a panel we have to apply attached properties.
							PropertyCollection attachedProperties = _panel.AttachedProperties[this];
							// Inside a panel, position and rotation come from attached properties
							// and the flow offset of the composition is ignored.
							tmp.Left += (float)attachedProperties.GetValue("Left", 0f);
							tmp.Top += (float)attachedProperties.GetValue("Top", 0f);
							tmp.RotationAngle = attachedProperties.GetValue("Angle", 0f);
						}

						tmp.ResetScene();

						//Create span manager.
						if (_spanManager == null)
							_spanManager = new SpanManager(_columns.Count);

						//Recalculate explicit columns widths and accumulate related widths.
						float explicitWidthTotal = 0;
						float relatedWidthTotal = 0;
						int column = 0;
						foreach (GridColumn item in _columns) {
							var manager = boundsManager[column];
							switch (item.Width.Type) {
								case WidthType.Fixed:
									explicitWidthTotal += manager.Max;
									break;
								case WidthType.Relative:
								case WidthType.Max:
								case WidthType.Auto:
									relatedWidthTotal += manager.Max;
									break;
							}
							column++;
						}
						// Fixed columns take their width first and the rest is shared out among
						// the others, never below zero.
						float residualWidth = tmp.Scene.Width - explicitWidthTotal;
						if (residualWidth < 0)
							residualWidth = 0;
						column = 0;
						foreach (GridColumn item in _columns) {
							var manager = boundsManager[column];
							switch (item.Width.Type) {
								case WidthType.Fixed:
									item.ActiveWidth = ((FixedWidth)item.Width).Value;
									break;
								case WidthType.Relative:
								case WidthType.Max:
								case WidthType.Auto:
									if (relatedWidthTotal > 0)
										item.ActiveWidth = manager.Max * residualWidth / relatedWidthTotal - item.MarginsResolved.Left - item.MarginsResolved.Right;
									break;
							}
							column++;
						}

						//Create body.
						body = new Projection.Composition();
						body.Parent = tmp;
						body.Left = tmp.Scene.Left;
						body.Top = tmp.Scene.Top;
						body.Width = tmp.Scene.Width;
						body.Height = tmp.Scene.Height;

						//Select the next state.
						if ((mode == MeasureMode.Normal) && _height.Type == HeightType.Auto)
							_state = MeasureState.Layout;
						else
							_state = MeasureState.Flush;

						//Create header.
						if (HasHeader && _header.Cells.Count > 0) {
							// header, footer and divider compositions are Fake and measured with
							// MasterFlush only to learn their height, which is then taken off the
							// body.
							if (_header.Repeat || _bodyCounter == 0) {
								header = new Projection.Composition();
								header.Parent = tmp;
								header.Fake = true;
								header.Left = tmp.Scene.Left;
								header.Top = tmp.Scene.Top;
								header.Width = tmp.Scene.Width;
								header.Height = tmp.Scene.Height;
								header.ResetScene();
								//Reset measure state.
								_header.Reset();
								//Measure header.
								_header.Measure(header, graphics, MeasureMode.MasterFlush);
								//Recalculate header height and actual and residual dimensions.
								header.Height = _header.ActiveHeight + _header.MarginsResolved.Top + _header.MarginsResolved.Bottom;
								//Recalculate body height and actual and residual dimensions.
								body.Height -= header.Height;
							}
						}

						//Create footer.
						if (HasFooter && _footer.Cells.Count > 0) {
							// A non-repeating footer is reserved only in Flush, where all rows
							// land in one block; in Layout it is reserved when the last row is
							// reached.
							if (_footer.Repeat || _state == MeasureState.Flush) {
								footer = new Projection.Composition();
								footer.Parent = tmp;
								footer.Fake = true;
								footer.Left = tmp.Scene.Left;
								footer.Top = tmp.Scene.Top;
								footer.Width = tmp.Scene.Width;
								footer.Height = tmp.Scene.Height;
								footer.ResetScene();
								//Reset measure state.
								_footer.Reset();
								//Measure footer.
								_footer.Measure(footer, graphics, MeasureMode.MasterFlush);
								//Recalculate footer height and actual and residual dimensions.
								footer.Height = _footer.ActiveHeight + _footer.MarginsResolved.Top + _footer.MarginsResolved.Bottom;
								//Recalculate body height and actual and residual dimensions.
								body.Height -= footer.Height;
							}
						}

						//Create divider.
						if (HasDivider && _divider.Cells.Count > 0 && _state == MeasureState.Layout) {
							divider = new Projection.Composition();
							divider.Parent = tmp;
							divider.Fake = true;
							divider.Left = tmp.Scene.Left;
							divider.Top = tmp.Scene.Top;
							divider.Width = tmp.Scene.Width;
							divider.Height = tmp.Scene.Height;
							divider.ResetScene();
							//Reset measure state.
							_divider.Reset();
							//Measure divider.
							_divider.Measure(divider, graphics, MeasureMode.MasterFlush);
							//Recalculate divider height and actual and residual dimensions.
							divider.Height = _divider.ActiveHeight + _divider.MarginsResolved.Top + _divider.MarginsResolved.Bottom;
							//Recalculate body height and actual and residual dimensions.
							body.Height -= divider.Height;
						}

						body.ResetScene();

						continue;
					case MeasureState.Layout:
						//Initialize main loop variables.
						bool exit = false;
						bool rowMeasured = false;
						int i = _marker;
						int count = _rows.Count;
						int columnCount = _columns.Count;

						//Mark span manager.
						_spanManager.Mark();

						// KeepSolid path: a row that does not fit on a page it did not start sends
						// the whole page's rows to the next page.
						if (_keepSolid) {
							while (!exit && i < count) {
								GridRow row = _rows[i];

								//Last row, layout footer if it is displayed.
								if (i == count - 1)
									if (HasFooter && _footer.Cells.Count > 0 && !_footer.Repeat) {
										footer = new Projection.Composition();
										footer.Parent = tmp;
										footer.Fake = true;
										footer.Left = tmp.Scene.Left;
										footer.Top = tmp.Scene.Top;
										footer.Width = tmp.Scene.Width;
										footer.Height = tmp.Scene.Height;
										footer.ResetScene();
										//Reset measure state.
										_footer.Reset();
										//Measure footer.
										_footer.Measure(footer, graphics, MeasureMode.MasterFlush);
										//Recalculate footer height and actual and residual dimensions.
										footer.Height = _footer.ActiveHeight + _footer.MarginsResolved.Top + _footer.MarginsResolved.Bottom;
										//Recalculate body height and actual and residual dimensions.
										body.Height -= footer.Height;
										// Both the outer height and the scene are reduced, since
										// the body scene was already reset before layout began.
										body.Scene.Height -= footer.Height;
										//Crop negarite values.
										if (body.Height < 0)
											body.Height = 0;
										if (body.Scene.Height < 0)
											body.Scene.Height = 0;
									}

								//Measure row.
								var result = row.Measure(body, graphics, MeasureMode.Normal, _spanManager);
								_spanManager.FreshBreak = false;

								//BreakBefore or content break.
								if (result == MeasureResult.BreakBefore || result == MeasureResult.ContentBreak) {
									//Break body measure cycle.
									exit = true;
									_spanManager.BreakAhead = false;
									//If row have not being measured normaly (form the first attempt).
									if (!_freshBreak) {
										//Reset all measured rows.
										for (int j = _marker; j <= i; j++) {
											row = _rows[j];
											row.Reset();
										}
										//Reset spanmanager to the row state it was during the mark.
										_spanManager.Rollback();
										//Update spanmanager and measure state to start the next page.
										_spanManager.FreshBreak = true;
										_state = MeasureState.FreshBreak;
										return MeasureResult.BreakBefore;
									}
									//If first row does not fit even on the fresh page.
									if (_marker == i)
										//If BreakBefore
										if (result == MeasureResult.BreakBefore) {
											//Reset spanmanager to the row state it was during the mark.
											_spanManager.Rollback();
											//Update spanmanager and measure state to start the next page.
											_spanManager.FreshBreak = true;
											_state = MeasureState.FreshBreak;
											return MeasureResult.BreakBefore;
										}
									//If content break due to the support for vertical spaces.
									if (result == MeasureResult.ContentBreak) {
										int s = 0;
										bool skip = false;
										while (!skip && s < columnCount) {
											//Skip column if it is not complete.
											var manager = _spanManager[s];
											// SkipCounter 1 means a spanned cell ends in this row;
											// if it is not yet fully measured the page must stop
											// here.
											if (manager.SkipCounter == 1) {
												var cell = manager.Cell;
												if (cell != null && !cell.Measured)
													skip = true;
											}
											s++;
										}
										//If vertical spaces do not require redrawing.
										if (!skip) {
											//Proceed to the next row.
											i++;
											exit = false;
											_spanManager.BreakAhead = true;
											_spanManager.Next();
										}
									}
									//If row has height it means that not all its cells were measured succesfully
									//and the above loop was making re-measures and is not ready yet to create row.
									if (row.Height != null)
										rowMeasured = true;
								}
								//Ok, proceed to the next row.
								else {
									if (result == MeasureResult.Ok) {
										int j = 0;
										bool skip = false;
										while (!skip && j < columnCount) {
											//Skip column if it is not complete.
											var manager = _spanManager[j];
											// A cell still spanning further rows but not complete
											// flags BreakAhead so the span manager knows a break
											// is pending.
											if (manager.SkipCounter > 1) {
												var cell = manager.Cell;
												if (cell != null && !cell.Measured)
													skip = true;
											}
											j++;
										}
										if (skip)
											_spanManager.BreakAhead = true;
										i++;
										_spanManager.Next();
									}
								}

								//If row was measured or row was not measured (masked) but does not contain masked cells
								//it is ready to create visual areas.
								float offset = 0;
								if (!rowMeasured && row.Height != null)
									offset = body.Scene.Top + body.ActiveHeight + row.MarginsResolved.Top + row.ActiveHeight;

								//Go through columns (spaces) and layout cells and spaces.
								bool autoChildLayout = (row.Height.Type == HeightType.Auto) ? true : rowMeasured;

								//Recalculate offset for related layout.
								for (int j = 0; j < columnCount; j++) {
									var manager = _spanManager[j];
									if (manager.Cell != null && manager.Area != null) {
										if (autoChildLayout || (!autoChildLayout && manager.Cell.RowSpan > 1))
											if (exit || manager.SkipCounter == 0) {
												var childArea = manager.Area;
												var childOffset = childArea.Top + childArea.Height;
												if (offset < childOffset)
													offset = childOffset;
											}
									}
								}

								//Layout cells and spaces.
								for (int j = 0; j < columnCount; j++) {
									var manager = _spanManager[j];
									if (manager.Cell != null && manager.Area != null) {
										if (exit || manager.SkipCounter == 0) {
											var cell = manager.Cell;
											var area = manager.Area;
											// Every completed cell area is extended to the common
											// bottom so borders line up before the content is
											// aligned.
											area.Height = offset - area.Top;
											if (area is Projection.Composition) {
												area.ResetScene();
												var array = (Projection.Composition)area;
												Projection.Composition.AlignHorizontal(array, cell.AlignmentResolved, Layout.Vertical);
												Projection.Composition.AlignVertical(array, cell.AlignmentResolved, Layout.Vertical);
											}
										}
									}
								}
								body.ActiveHeight = offset - body.Scene.Top + row.MarginsResolved.Bottom;
							}
						}
						else {
							//Save data in the case of fresh break.
							bool freshBreak = _freshBreak;
							//Mark 0.
							int mark = -1;
							while (!exit && i < count) {
								GridRow row = _rows[i];

								//Last row, layout footer if it is displayed.
								if (i == count - 1)
									if (HasFooter && _footer.Cells.Count > 0 && !_footer.Repeat) {
										footer = new Projection.Composition();
										footer.Parent = tmp;
										footer.Fake = true;
										footer.Left = tmp.Scene.Left;
										footer.Top = tmp.Scene.Top;
										footer.Width = tmp.Scene.Width;
										footer.Height = tmp.Scene.Height;
										footer.ResetScene();
										//Reset measure state.
										_footer.Reset();
										//Measure footer.
										_footer.Measure(footer, graphics, MeasureMode.MasterFlush);
										//Recalculate footer height and actual and residual dimensions.
										footer.Height = _footer.ActiveHeight + _footer.MarginsResolved.Top + _footer.MarginsResolved.Bottom;
										//Recalculate body height and actual and residual dimensions.
										body.Height -= footer.Height;
										body.Scene.Height -= footer.Height;
										//Crop negarite values.
										if (body.Height < 0)
											body.Height = 0;
										if (body.Scene.Height < 0)
											body.Scene.Height = 0;
									}

								// Chains are not marked right after a page break, so a chain
								// taller than a page cannot bounce between pages forever.
								if (!freshBreak && row.KeepWithNext && mark == -1) {
									mark = i;
									body.Mark();
									_spanManager.Mark();
								}

								//Measure row.
								MeasureResult result = row.Measure(body, graphics, MeasureMode.Normal, _spanManager);
								_spanManager.FreshBreak = false;

								//Content break.
								if (result != MeasureResult.Ok) {
									// On a fresh page a row that still does not fit is forced in
									// with Flush to guarantee progress.
									if (freshBreak && result == MeasureResult.BreakBefore) {
										row.Measure(body, graphics, MeasureMode.Flush, _spanManager);
										mark = -1;
										i++;
										if (i < count)
											exit = true;
									}
									else {
										//If BreakBefore.
										if (_marker == i)
											if (result == MeasureResult.BreakBefore) {
												//Reset spanmanager to the row state it was during the mark.
												_spanManager.Rollback();
												//Update spanmanager and measure state to start the next page.
												_spanManager.FreshBreak = true;
												_spanManager.BreakAhead = false;
												_state = MeasureState.FreshBreak;
												return MeasureResult.BreakBefore;
											}
										bool rollback = false;
										if (result == MeasureResult.BreakBefore || result == MeasureResult.ContentBreak) {
											//If mark was made - rollback.
											if (mark >= 0) {
												//If invokes row break before.
												if (row.KeepWithNext || result == MeasureResult.BreakBefore) {
													body.Rollback();
													_spanManager.Rollback();
													rollback = true;
													//Reset all measured rows.
													for (int j = mark; j <= i; j++) {
														row = _rows[j];
														row.Reset();
													}
													i = mark;
													mark = -1;
												}
											}
										}
										else {
											mark = -1;
										}
										exit = true;
										_spanManager.BreakAhead = false;
										if (!rollback) {
											if (result == MeasureResult.ContentBreak) {
												int j = 0;
												bool skip = false;
												while (!skip && j < columnCount) {
													//Skip column if it is not complete.
													var manager = _spanManager[j];
													if (manager.SkipCounter == 1) {
														var cell = manager.Cell;
														if (cell != null && !cell.Measured)
															skip = true;
													}
													j++;
												}
												//If vertical spaces do not require redrawing.
												if (!skip) {
													//Proceed to the next row.
													i++;
													freshBreak = false;
													exit = false;
													_spanManager.BreakAhead = true;
													_spanManager.Next();
												}
											}
										}
										//If row has height it means that not all its cells were measured succesfully
										//and the above loop was making re-measures and is not ready yet to create row.
										if (row.Height != null)
											rowMeasured = true;
									}
								}
								//Ok, proceed to the next row.
								else {
									int j = 0;
									bool skip = false;
									while (!skip && j < columnCount) {
										//Skip column if it is not complete.
										var manager = _spanManager[j];
										if (manager.SkipCounter > 1) {
											var cell = manager.Cell;
											if (cell != null && !cell.Measured)
												skip = true;
										}
										j++;
									}
									if (skip)
										_spanManager.BreakAhead = true;
									i++;
									freshBreak = false;
									_spanManager.Next();
								}

								//If row was measured or row was not measured (masked) but does not contain masked cells
								//it is ready to create visual areas.
								float offset = body.Scene.Top;
								if (!rowMeasured && row.Height != null)
									offset += body.ActiveHeight + row.ActiveHeight + row.MarginsResolved.Top;

								//Go through columns (spaces) and layout cells and spaces.
								bool autoChildLayout = (row.Height.Type == HeightType.Auto) ? true : rowMeasured;

								//Recalculate offset for related layout.
								for (int j = 0; j < columnCount; j++) {
									var manager = _spanManager[j];
									if (manager.Cell != null && manager.Area != null) {
										if (autoChildLayout || (!autoChildLayout && manager.Cell.RowSpan > 1))
											if (exit || manager.SkipCounter == 0) {
												var childArea = manager.Area;
												var childOffset = childArea.Top + childArea.Height;
												if (offset < childOffset)
													offset = childOffset;
											}
									}
								}

								//Layout cells and spaces.
								for (int j = 0; j < columnCount; j++) {
									var manager = _spanManager[j];
									if (manager.Cell != null && manager.Area != null) {
										if (exit || manager.SkipCounter == 0) {
											var cell = manager.Cell;
											var area = manager.Area;
											area.Height = offset - area.Top;
											if (area is Projection.Composition) {
												area.ResetScene();
												Projection.Composition.AlignHorizontal((Projection.Composition)area, cell.AlignmentResolved, Layout.Vertical);
												Projection.Composition.AlignVertical((Projection.Composition)area, cell.AlignmentResolved, Layout.Vertical);
											}
										}
									}
								}
								body.ActiveHeight = offset - body.Scene.Top + row.MarginsResolved.Bottom;

								if (!row.KeepWithNext)
									mark = -1;
							}
						}

						//If anything was layed out.
						bool isEmpty = body.Content.Count == 0;

						//If there is something to add.
						if (!isEmpty) {
							composition.Content.Add(tmp);

							//Increase body measure counter.
							_bodyCounter++;

							//Create header.
							if (header != null) {
								tmp.Content.Add(header);
								header.Parent = tmp;
								header.Top = tmp.Scene.Top + tmp.ActiveHeight;
								tmp.ActiveHeight += header.Height;
							}

							//Create body.
							tmp.Content.Add(body);
							body.Parent = tmp;
							if (_stretch) {
								// With Stretch the divider space reserved but unused at the real
								// end is given back to the body; cells then fill down to the body
								// bottom.
								if (divider != null && !exit) {
									body.Height += divider.Height;
									body.Scene.Height += divider.Height;
								}
								float offset = body.Scene.Top + body.Scene.Height;

								//Go through columns (spaces) and layout cells and spaces.
								for (int j = 0; j < columnCount; j++) {
									var manager = _spanManager[j];
									if (manager.Cell != null && manager.Area != null) {
										if (exit || manager.SkipCounter == 0) {
											var cell = manager.Cell;
											var area = manager.Area;

											area.Height = offset - area.Top;

											if (area is Projection.Composition) {
												area.ResetScene();
												Projection.Composition.AlignHorizontal((Projection.Composition)area, cell.AlignmentResolved, Layout.Vertical);
												Projection.Composition.AlignVertical((Projection.Composition)area, cell.AlignmentResolved, Layout.Vertical);
											}
										}
									}
								}
							}
							else {
								//Corrections.
								if (body.ResidualHeight > 0)
									body.Height -= body.ResidualHeight;
							}
							body.Top = tmp.Scene.Top + tmp.ActiveHeight;
							tmp.ActiveHeight += body.Height;
							body.ResetScene();

							//Create divider.
							if (HasDivider && _divider.Inner) {
								if (divider != null && exit) {
									tmp.Content.Add(divider);
									divider.Parent = tmp;
									divider.Top = tmp.Scene.Top + tmp.ActiveHeight;
									tmp.ActiveHeight += divider.Height;
								}
							}

							//Create footer.
							if (footer != null) {
								// A non-repeating footer is drawn only on the block that ends the
								// grid, when exit is false.
								if (HasFooter && _footer.Repeat || !exit) {
									tmp.Content.Add(footer);
									footer.Parent = tmp;
									footer.Top = tmp.Scene.Top + tmp.ActiveHeight;
									tmp.ActiveHeight += footer.Height;
								}
							}

							if (!HasDivider || !_divider.Inner) {
								if (divider != null && exit) {
									tmp.Content.Add(divider);
									divider.Parent = tmp;
									divider.Top = tmp.Scene.Top + tmp.ActiveHeight;
									tmp.ActiveHeight += divider.Height;
								}
							}

							//Corrections.
							if (tmp.ResidualHeight > 0)
								tmp.Height -= tmp.ResidualHeight;

							//Update composition alignment.
							if (_panel == null) {
								// Inside a panel the grid is positioned absolutely and does not
								// advance the composition's flow height.
								composition.ActiveHeight += tmp.Height;
								if (_margins != null)
									composition.ActiveHeight += _margins.Top + _margins.Bottom;
							}
						}

						//Save row marker for the next page.
						_marker = i;

						if (exit) {
							_spanManager.FreshBreak = true;
							_spanManager.BreakAhead = false;
							_state = MeasureState.FreshBreak;
							// FreshBreak is set so that the next call on the new page skips the
							// fit check and keeps spans flagged as a fresh break.
							return MeasureResult.ContentBreak;
						}
						_state = MeasureState.End;
						continue;
					case MeasureState.Flush:
						i = _marker;
						count = _rows.Count;
						for (; i < count; i++) {
							var row = _rows[i];
							row.Measure(body, graphics, MeasureMode.MasterFlush, _spanManager);
							_spanManager.Next();
						}
						composition.Content.Add(tmp);

						//Increase body measure counter.
						_bodyCounter++;

						//Create header.
						if (header != null) {
							tmp.Content.Add(header);
							header.Parent = tmp;
							header.Top = tmp.Scene.Top + tmp.ActiveHeight;
							tmp.ActiveHeight += header.Height;
						}

						//Corrections.
						if (_height.Type == HeightType.Auto) {
							if (body.ResidualHeight > 0)
								body.Height -= body.ResidualHeight;
						}
						else {
							if (footer != null) {
								// A non-auto height fills the remaining space, leaving room for
								// the footer.
								body.Height = tmp.ResidualHeight - footer.Height;
							}
							else
								body.Height = tmp.ResidualHeight;
						}

						// A body with no height is left out entirely instead of being added empty.
						if (body.Height > 0) {
							tmp.Content.Add(body);
							body.Parent = tmp;
							body.Top = tmp.Scene.Top + tmp.ActiveHeight;
							tmp.ActiveHeight += body.Height;
							body.ResetScene();
						}

						//Create footer.
						if (footer != null) {
							tmp.Content.Add(footer);
							footer.Parent = tmp;
							footer.Top = tmp.Scene.Top + tmp.ActiveHeight;
							tmp.ActiveHeight += footer.Height;
						}

						//Corrections.
						if (_height.Type == HeightType.Auto)
							if (tmp.ResidualHeight > 0)
								tmp.Height -= tmp.ResidualHeight;

						//Update composition alignment.
						if (_panel == null) {
							composition.ActiveHeight += tmp.Height;
							if (_margins != null)
								composition.ActiveHeight += _margins.Top + _margins.Bottom;
						}

						_marker = i;

						_state = MeasureState.End;
						continue;
					case MeasureState.End:
						return MeasureResult.Ok;
				}
			}
		}

		public override void Process(Visitor visitor) {
			//Process entries.
			visitor.Process(this);

			//Columns.
			foreach (GridColumn column in _columns) {
				column.Process(visitor);
			}

			//Header.
			if (HasHeader)
				_header.Process(visitor);

			//Footer.
			if (HasFooter)
				_footer.Process(visitor);

			//Divider.
			if (HasDivider)
				_divider.Process(visitor);

			//Rows.
			foreach (GridRow row in _rows) {
				row.Process(visitor);
			}

			//Process entries.
			visitor.Exit(this);
		}

		public override void Reset() {
			//Columns.
			foreach (GridColumn column in _columns) {
				column.Reset();
			}

			//Rows.
			foreach (GridRow row in _rows) {
				row.Reset();
			}

			//Table state.
			_spanManager = null;
			_bodyCounter = 0;
			_marker = 0;

			//Root state.
			base.Reset();
		}

		public override ElementType Type {
			get { return ElementType.Grid; }
		}
	}
}
