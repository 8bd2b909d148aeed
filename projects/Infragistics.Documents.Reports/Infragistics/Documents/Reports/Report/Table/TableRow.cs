/*
 * Represents a table row that owns its cells and lays them out side by side in the table's
 * composition. AddCell creates each cell, styles it from the table pattern through the overridable
 * ApplyPattern, and registers the row as the cell's parent. Measure splits the scene width between
 * the cells, with fixed cells served first and the rest sharing what remains in proportion to
 * their maximum bounds. It then measures each cell into its own area and gives every area the
 * height of the tallest one. The scene is saved and restored around this work, and the row's areas
 * are removed again when the row must move.
 */
using System;
using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Report.Projection;

namespace Infragistics.Documents.Reports.Report.Table
{
	internal class TableRow : Element, ITableRow
	{
		/// <summary>
		/// Table whose pattern styles new cells in ApplyPattern.
		/// </summary>
		protected Table _table;
		protected Height _height;
		protected VerticalMargins _margins;
		protected TableCellCollection _cells;

		protected bool _keepSolid;
		protected bool _keepWithNext;

		// Fixed width
		protected float _fw;

		// Dynamic width
		protected float _dw;

		// Sum of width
		protected float _sw;

		/// <summary>
		/// Height of the tallest non-empty cell from the last measure, or the fixed row height in
		/// Flush, without the vertical margins; Reset sets it back to 0.
		/// </summary>
		protected float _activeHeight;

		/// <summary>
		/// Shared fallback returned by MarginsResolved when the row has no margins of its own.
		/// </summary>
		private static VerticalMargins DefaultMargins = new VerticalMargins();

		private ITable parent;

		public TableRow(Report report, Table table)
			: base(report)
		{
			_table = table;
			_height = AutoHeight.Instance;
			_cells = new TableCellCollection();
		}

		public float ActiveHeight
		{
			get { return this._activeHeight; }
		}

		public TableCellCollection Cells
		{
			get { return _cells; }
		}

		public Height Height
		{
			get { return _height; }
			set
			{
				if (value == null)
					throw new System.ArgumentNullException();
				_height = value;
			}
		}

		public bool KeepSolid
		{
			get { return _keepSolid; }
			set { _keepSolid = value; }
		}

		public bool KeepWithNext
		{
			get { return _keepWithNext; }
			set { _keepWithNext = value; }
		}

		public ITable Parent 
		{
			get { return parent; }
		}

		public VerticalMargins Margins
		{
			get
			{
				if (_margins == null)
					_margins = new VerticalMargins();
				return _margins;
			}
			set
			{
				if (value == null)
					throw new ArgumentNullException();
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

		public Table Table
		{
			get { return _table; }
		}

		/// <summary>
		/// ApplyPattern runs before the cell joins the list and before the caller receives it, so
		/// any property the caller sets afterwards overrides the pattern.
		/// </summary>
		public ITableCell AddCell()
		{
			TableCell cell = new TableCell(_report, this);

			ApplyPattern(cell);
			
			_cells.Add(cell);

			//set the row as my parent
			cell.InitializeParent(this);

			return cell;
		}

		public void InitializeParent(ITable parent)
		{
			if (parent == null)
				throw new ArgumentNullException("parent");

			this.parent = parent;
		}

		/// <summary>
		/// Extends this row's cell areas down to the bottom of the composition's scene and realigns
		/// their contents. It assumes the row's areas are the last _cells.Count entries of
		/// composition.Content, in cell order; for example, 7 entries and 3 cells start at index 4.
		/// </summary>
		public void Stretch(Composition composition)
		{
			float bottom = composition.Scene.Top + composition.Scene.Height;
			int cellCount = composition.Content.Count - _cells.Count;
			foreach (TableCell cell in _cells)
			{
				Area area = composition.Content[cellCount];
				area.Height = bottom - area.Top;
				if (area is Composition)
				{
					area.ResetScene();
					Composition composition2 = (Composition)area;
					Composition.AlignHorizontal(composition2, cell.AlignmentResolved, Layout.Vertical);
					Composition.AlignVertical(composition2, cell.AlignmentResolved, Layout.Vertical);
				}
				cellCount++;
			}
		}

		/// <summary>
		/// Header, footer and divider rows override this to use their own part of the pattern; with
		/// no pattern, the cell keeps its defaults.
		/// </summary>
		virtual protected void ApplyPattern(ITableCell cell)
		{
			if (_table.Pattern != null)
				_table.Pattern.Row.Cell.Apply(cell);
		}

		/// <summary>
		/// Sums the cells' bounds because the cells sit side by side; for example, cells of 50 to
		/// 120 and 30 to 80 give 80 to 200.
		/// </summary>
		public override Bounds GetBounds(Composition composition, Graphics.IGraphics graphics)
		{
			float minWidth = 0.0F;
			float maxWidth = 0.0F;

			foreach (TableCell cell in _cells)
			{
				Bounds bounds = cell.GetBounds(composition, graphics);
				minWidth += bounds.Min;
				maxWidth += bounds.Max;
			}

			return new Bounds(minWidth, maxWidth);
		}

		/// <summary>
		/// Works as a state machine like the cell's. It returns BreakBefore when the row must move,
		/// ContentBreak when some cell has content left for the next call, and Ok when the row is
		/// done.
		/// </summary>
		public override MeasureResult Measure(Composition composition, Graphics.IGraphics graphics, MeasureMode mode)
		{
			float height = 0.0F;
			// Relative takes a percentage of the residual height less the vertical margins; for
			// example, a residual of 600, margins of 10 and 10 and 50% give 290. An Auto height
			// stays 0 and comes from the cells instead.
			switch (_height.Type)
			{
				case HeightType.Fixed:
					height = ((FixedHeight)_height).Value;
					break;
				case HeightType.Relative:
					RelativeHeight rh = (RelativeHeight)_height;
					height = composition.ResidualHeight - MarginsResolved.Top - MarginsResolved.Bottom;
					height *= rh.Value / 100f;
					if (rh.Constraint != null)
						height = rh.Constraint.Apply(height);
					break;
				case HeightType.Max:
					height = composition.ResidualHeight - MarginsResolved.Top - MarginsResolved.Bottom;
					break;
			}
			if (height < 0.0F)
				height = 0.0F;

			while (true)
			{
				switch (_state)
				{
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

					case MeasureState.FreshBreak:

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

					// The row moves before this area unless its vertical margins plus any non-Auto
					// height fit in the residual height; margins of 5 and 5 with a Fixed height of
					// 100 need 110.
					case MeasureState.CheckOffset:

						float fixHeight = 0.0F;
						if (_height.Type != HeightType.Auto)
							fixHeight += height;

						float heightWithMarginPlusSizeRequiredForLayout = MarginsResolved.Top + MarginsResolved.Bottom + fixHeight;
						if (composition.ResidualHeight < heightWithMarginPlusSizeRequiredForLayout)
						{
							_state = MeasureState.FreshBreak;
							return MeasureResult.BreakBefore;
						}

						_state = MeasureState.Create;

						break;

					case MeasureState.Create:

						// The scene is saved and moved down below the height already used plus the
						// top margin, and each later path restores it before leaving.
						composition.SaveScene();
						composition.Scene.Top += composition.ActiveHeight + MarginsResolved.Top;
						composition.Scene.Height = composition.ResidualHeight - MarginsResolved.Top - MarginsResolved.Bottom;
						// _fw sums the maximum bounds of the fixed cells and _sw those of the
						// other cells, and _dw is the width left for the others, never below 0; a
						// scene of 600 with 200 of fixed cells leaves 400 to share.
						_fw = 0;
						_sw = 0;
						Bounds bounds = null;
						//Loop through each cell
						foreach (TableCell current in _cells)
						{
							switch (current.Width.Type)
							{
								case WidthType.Fixed:
									bounds = current.GetBounds(composition, graphics);
									_fw += bounds.Max;
									break;
								case WidthType.Relative:
								case WidthType.Max:
								case WidthType.Auto:
									bounds = current.GetBounds(composition, graphics);
									_sw += bounds.Max;
									break;
							}
						}
						_dw = composition.Scene.Width - _fw;
						if (_dw < 0)
							_dw = 0;
						if (mode == MeasureMode.Normal && _height.Type == HeightType.Auto)
							_state = MeasureState.Layout;
						else
							_state = MeasureState.Flush;
						break;

					//This case does the actual measuring
					case MeasureState.Layout:
						// x records where this row's areas start in the composition content, so
						// they can be removed or resized as a block. b0 means the row must move,
						// b1 that a cell has content left, c that every cell area is still empty,
						// and m is the tallest cell height.
						int x = composition.Content.Count;
						bool b0 = false;
						bool b1 = false;

						float a=0.0F;
						bool c=true;
						int j=0;
						float m=0.0F;
						MeasureResult result = MeasureResult.Ok;
						TableCell cell = null;
						//Loop through each cell
						int cellCount = _cells.Count;
						while (!b0 && j < cellCount)
						{
							cell = _cells[j];
							//Determine the width of the cell
							if (!cell.Measured)
							{
								switch (cell.Width.Type)
								{
									case WidthType.Fixed:
										cell.ActiveWidth = ((FixedWidth)(cell.Width)).Value;
										break;
									case WidthType.Relative:
									case WidthType.Max:
									case WidthType.Auto:
										// A proportional cell gets its share of _dw by its maximum
										// bound, less its own margins; _dw 400, _sw 500, a bound
										// of 250 and margins of 5 and 5 give 190. When _sw is 0,
										// the active width keeps its previous value.
										if (_sw > 0)
										{
											bounds = cell.GetBounds(composition, graphics);
											cell.ActiveWidth = bounds.Max * _dw / _sw - cell.MarginsResolved.Left - cell.MarginsResolved.Right;
										}
										break;
								}
							}

							//This line actually does the measuring (measures the contents of the cell)
							if (!cell.Measured)
							{
								// A cell refusing to start here makes the whole row move, while a
								// content break is only noted and the loop continues so the other
								// cells still get their areas.
								result = cell.Measure(composition, graphics, MeasureMode.Normal);

								switch (result)
								{
									case MeasureResult.BreakBefore:
										b0 = true;
										break;
									case MeasureResult.ContentBreak:
										b1 = true;
										break;
								}

								if (!b0)
								{
									// The last area added belongs to this cell, and only a
									// non-empty area counts toward the row height.
									Area s = composition.Content[composition.Content.Count - 1];
									if (!s.Empty)
									{
										a = s.Height;
										if (m < a)
											m = a;
										c = false;
									}
								}
							}
							else
							{
								// A cell already finished in an earlier call gets a bare area
								// carrying its frame and background, so every column still has an
								// area in this part of the row.
								Area s = new Area();

								s.Left = composition.Scene.Left + cell.MarginsResolved.Left;
								s.Top = composition.Scene.Top;
								s.Width = cell.ActiveWidth;
								s.Borders = cell.BordersResolved;

								if (cell.MarginsResolved.Left > 0 || cell.MarginsResolved.Right > 0)
									s.Margins = new Margins(cell.MarginsResolved.Left, cell.MarginsResolved.Right, 0f, 0f);

								s.Paddings = cell.Paddings;
								s.Background = cell.Background;
								composition.Content.Add(s);
								s.Parent = composition;
							}
							// Advances the scene past this cell's width and margins so the next
							// cell starts to its right; this happens for every cell, measured or
							// not.
							composition.Scene.Left += cell.ActiveWidth + cell.MarginsResolved.Left + cell.MarginsResolved.Right;
							j++;
						}

						// A KeepSolid row that would be split is moved whole instead, unless it is
						// already on a fresh area, where moving again would not help.
						if (!_freshBreak && _keepSolid && b1)
							b0 = true;


						if (b0)
						{
							// On a move, the row resets its cells, drops the areas it added and
							// restores the scene. On a fresh area it cannot move again, so it
							// reopens the scene and goes to Flush to force every cell in.
							Reset();
							composition.Content.RemoveRange(x, composition.Content.Count - x);
							composition.RestoreScene();
							if (!_freshBreak)
							{
								_state = MeasureState.FreshBreak;
								return MeasureResult.BreakBefore;
							}
							else
							{
								composition.SaveScene();
								composition.Scene.Top += composition.ActiveHeight + MarginsResolved.Top;
								composition.Scene.Height = composition.ResidualHeight - MarginsResolved.Top - MarginsResolved.Bottom;
								_state = MeasureState.Flush;
							}
						}
						else
						{
							// When every cell area is empty, the row adds nothing. Otherwise each
							// of its areas gets the tallest height and has its content realigned,
							// and the used height grows by that height plus the vertical margins;
							// a tallest cell of 40 with margins of 2 and 3 adds 45.
							if (c)
							{
								composition.Content.RemoveRange(x, composition.Content.Count - x);
							}
							else
							{
								j = x;
								cellCount = composition.Content.Count;
								while (j < cellCount)
								{
									// Areas from x onward map to cells by position, so the areas
									// must follow the same order as the cells.
									cell = _cells[j - x];
									Area s = composition.Content[j];
									s.Height = m;
									if (s is Composition)
									{
										s.ResetScene();
										Composition composition2 = (Composition)s;
										Composition.AlignHorizontal(composition2, cell.AlignmentResolved, Layout.Vertical);
										Composition.AlignVertical(composition2, cell.AlignmentResolved, Layout.Vertical);
									}
									j++;
								}
								composition.ActiveHeight += m + MarginsResolved.Top + MarginsResolved.Bottom;
							}

							_activeHeight = m;
							composition.RestoreScene();

							if (b1)
							{
								_state = MeasureState.FreshBreak;
								return MeasureResult.ContentBreak;
							}

							_state = MeasureState.End;
						}
						break;

					case MeasureState.Flush:

						// Flush places every cell in MasterFlush mode without any break checks and
						// always ends in End.
						x = composition.Content.Count;
						m = 0;
						c = true;
						cellCount = _cells.Count;

						for (j = 0; j < cellCount; j++)
						{
							cell = _cells[j];

							bool temp = true;
							if (!cell.Measured) 
							{
								switch (cell.Width.Type)
								{
									case WidthType.Fixed:
										cell.ActiveWidth = ((FixedWidth)(cell.Width)).Value;
										break;
									case WidthType.Relative:
									case WidthType.Max:
									case WidthType.Auto:
										if (_sw > 0)
										{
											bounds = cell.GetBounds(composition, graphics);
											cell.ActiveWidth = bounds.Max * _dw / _sw - cell.MarginsResolved.Left - cell.MarginsResolved.Right;
										}
										break;
								}
								// A cell that is already measured, or that adds no area, gets a
								// bare area below instead, so every column keeps its place.
								int countBefore = composition.Content.Count;
								cell.Measure(composition, graphics, MeasureMode.MasterFlush);

								if (countBefore < composition.Content.Count)
								{
									Area s = composition.Content[composition.Content.Count - 1];
									if (!s.Empty)
									{
										a = s.Height;
										if (m < a)
											m = a;
										c = false;
									}
									temp = false;
								}
							}

							if (temp)
							{
								Area s = new Area();

								s.Left = composition.Scene.Left + cell.MarginsResolved.Left;
								s.Top = composition.Scene.Top;
								s.Width = cell.ActiveWidth;
								s.Borders = cell.BordersResolved;

								if (cell.MarginsResolved.Left > 0 || cell.MarginsResolved.Right > 0)
									s.Margins = new Margins(cell.MarginsResolved.Left, cell.MarginsResolved.Right, 0f, 0f);

								s.Paddings = cell.Paddings;
								s.Background = cell.Background;
								composition.Content.Add(s);
								s.Parent = composition;
							}

							composition.Scene.Left += cell.ActiveWidth + cell.MarginsResolved.Left + cell.MarginsResolved.Right;
						}

						if (c)
						{
							composition.Content.RemoveRange(x, composition.Content.Count - x);
						}
						else
						{
							// A non-Auto row gives all its cell areas its computed height instead
							// of the tallest cell's height.
							if (_height.Type != HeightType.Auto)
								m = height;

							j = x;
							cellCount = composition.Content.Count;

							for (; j < cellCount; j++)
							{
								cell = _cells[j - x];
								Area s = composition.Content[j];
								s.Height = m;
								if (s is Composition)
								{
									s.ResetScene();
									Composition composition2 = (Composition)s;
									Composition.AlignHorizontal(composition2, cell.AlignmentResolved, Layout.Vertical);
									Composition.AlignVertical(composition2, cell.AlignmentResolved, Layout.Vertical);
								}
							}
							composition.ActiveHeight += m + MarginsResolved.Top + MarginsResolved.Bottom;
						}
						_activeHeight = m;

						composition.RestoreScene();
						_state = MeasureState.End;
						break;

					case MeasureState.End:

						return MeasureResult.Ok;
				}
			}
		}

		/// <summary>
		/// Visits the row, then each cell in order, then calls Exit, so a visitor sees the cells
		/// nested inside the row.
		/// </summary>
		public override void Process(Visitor visitor)
		{
			visitor.Process(this);

			foreach (TableCell cell in _cells)
			{
				cell.Process(visitor);
			}

			visitor.Exit(this);
		}

		/// <summary>
		/// Resetting every cell as well means that a row moved to a fresh area measures all its
		/// cells again from their first child.
		/// </summary>
		public override void Reset()
		{
			foreach (TableCell cell in _cells)
			{
				cell.Reset();
			}
			_activeHeight = 0.0F;
			base.Reset();
		}

		public override ElementType Type
		{
			get { return ElementType.TableRow; }
		}
	}
}
