/*
 * Represents a list block whose items are measured and laid out inside one child composition per
 * page area. GetBounds reports the list's minimum and maximum width for the chosen width type.
 * Measure works as a resumable state machine over _state: each call runs states until it returns,
 * and after a BreakBefore or ContentBreak it leaves _state at FreshBreak and _marker at the first
 * item not yet placed, so the next call continues from there on a new area. Process visits the
 * list, then each item in order; Reset clears every item and the marker.
 */
using System;
using System.Collections;

using Infragistics.Documents.Reports.Report.List;

namespace Infragistics.Documents.Reports.Report.List
{
	/// <summary>
	/// A list.
	/// </summary>
	internal class List : DecoratedBlock, IList
	{
		#region Constructor

		/// <summary>
		/// Defaults are a new Bullets, numbering that starts at 1, a gap of 5 between items and an
		/// empty item collection.
		/// </summary>
		public List(Report report)
			: base(report)
		{
			_bullets = new Bullets();
			_startNumber = 1;
			_interval = 5;
			_items = new ItemCollection();
		}

		#endregion

		#region Bullets

		private Bullets _bullets;

		/// <summary>
		/// The appearance of bullets.
		/// </summary>
		public Bullets Bullets
		{
			get { return _bullets; }
			set
			{
				// Null is rejected because GetBounds reads _bullets.Indent without a null check.
				if (null == value)
					throw new ArgumentNullException();
				_bullets = value;
			}
		}

		#endregion

		#region StartNumber

		private int _startNumber;

		/// <summary>
		/// The begin of the numbering.
		/// </summary>
		public int StartNumber
		{
			get { return _startNumber; }
			set { _startNumber = value; }
		}

		#endregion

		#region Interval

		/// <summary>
		/// In Measure this gap is added to the child composition's ActiveHeight only between two
		/// consecutive items, never after the last one.
		/// </summary>
		private float _interval;

		/// <summary>
		/// The interval between the items.
		/// </summary>
		public float Interval
		{
			get { return _interval; }
			set { _interval = value; }
		}

		#endregion

		#region Items

		private ItemCollection _items;
		/// <summary>
		/// Index of the first item that has not yet been laid out. Measure resumes from it after a
		/// break, and Reset sets it back to 0.
		/// </summary>
		private int _marker;

		/// <summary>
		/// Adds an item to the end of the list.
		/// </summary>
		public IListItem AddItem()
		{
			// The item is only appended here; its Index is assigned each time Measure lays it out.
			ListItem item = new ListItem(_report, this);
			_items.Add(item);
			return item;
		}

		#endregion

		#region KeepSolid

		private bool _keepSolid;

		/// <summary>
		/// Indicates if the list is kept undivided.
		/// </summary>
		public bool KeepSolid
		{
			get { return _keepSolid; }
			set { _keepSolid = value; }
		}

		#endregion

		#region Pattern

		private ListPattern _pattern;

		/// <summary>
		/// The pattern with foramtting properties of the list.
		/// </summary>
		public ListPattern Pattern
		{
			get { return _pattern; }
		}

		/// <summary>
		/// Applyes the pattern to the list.
		/// </summary>
		public void ApplyPattern(ListPattern pattern)
		{
			// A null pattern is stored but changes nothing on the list. Otherwise the pattern
			// copies its bullets, numbering, interval, borders, margins, paddings and background
			// onto this list.
			_pattern = pattern;
			if (null != _pattern)
				_pattern.Apply(this);
		}

		#endregion

		#region Parent

		private object parent;

		/// <summary>
		/// The parent object of the list.
		/// </summary>
		public object Parent
		{
			get { return parent; }
		}

		/// <summary>
		/// Sets the parent of the list.
		/// </summary>
		public void InitializeParent(object parent)
		{
			// A null parent throws, and this is the only place the parent is set.
			if (null == parent)
				throw new ArgumentNullException("parent");
			this.parent = parent;
		}

		#endregion

		#region GetBounds

		/// <summary>
		/// Calculates the min and max width of the list.
		/// </summary>
		public override Bounds GetBounds(Infragistics.Documents.Reports.Report.Projection.Composition composition,
            Infragistics.Documents.Reports.Graphics.IGraphics graphics)
		{
			// smp holds the horizontal space added to both bounds and starts as the left plus
			// right margins. Worked example for a relative width: scene 500, margins 10+10 and
			// value 50 give max = (500-20)*50/100 = 240, so the result is (20, 260).
			float min = 0;
			float max = 0;
			float smp = null != _margins ? _margins.Left + _margins.Right : 0;
			switch (_width.Type)
			{
				case WidthType.Fixed:
					min = ((FixedWidth)_width).Value;
					max = min;
					break;

				case WidthType.Relative:
					RelativeWidth relWidth = (RelativeWidth)_width;
					max = composition.Scene.Width - smp;
					max *= relWidth.Value / 100;
					if (null != relWidth.Constraint)
					{
						// min is still 0 here, so after this call the minimum is just whatever the
						// constraint returns for 0.
						min = relWidth.Constraint.Apply(min);
						max = relWidth.Constraint.Apply(max);
					}
					break;

				// For Max, min stays 0 and only max takes the scene width less the margins.
				case WidthType.Max:
					max = composition.Scene.Width - smp;
					break;

				// For Auto, the bounds are the widest min and widest max over all items, plus
				// paddings, half of each border pen width and the bullet indent when the list has
				// items. With an empty list only the margins, paddings and borders count.
				case WidthType.Auto:
					foreach (ListItem item in _items)
					{
						Bounds bounds = item.GetBounds(composition, graphics);
						if (min < bounds.Min)
							min = bounds.Min;
						if (max < bounds.Max)
							max = bounds.Max;
					}

					if (null != _paddings)
						smp += _paddings.Left + _paddings.Right;
					if (BordersResolved.HasLeft && null != BordersResolved.Left.Pen)
						smp += BordersResolved.Left.Pen.Width / 2;
					if (BordersResolved.HasRight && null != BordersResolved.Right.Pen)
						smp += BordersResolved.Right.Pen.Width / 2;

					if (_items.Count > 0)
						smp += _bullets.Indent;
					break;
			}
			return new Bounds(min + smp, max + smp);
		}

		#endregion

		#region Measure

		/// <summary>
		/// Calculates the geometric objects of the block.
		/// </summary>
		public override MeasureResult Measure(Infragistics.Documents.Reports.Report.Projection.Composition composition,
            Infragistics.Documents.Reports.Graphics.IGraphics graphics, MeasureMode mode)
		{
			// Width and minimum height are recomputed on every call, before the state loop runs.
			Projection.Composition lcomposer = null;
			float width = 0;

			RelativeWidth relW;
			RelativeHeight relH;

			// calculating the fix width
			switch (_width.Type)
			{
				case WidthType.Fixed:
					width = ((FixedWidth)_width).Value;
					break;

				case WidthType.Relative:
					relW = ((RelativeWidth)_width);
					width = composition.Scene.Width;

					if (null != _margins)
						width -= _margins.Left + _margins.Right;
					width *= relW.Value / 100;

					if (null != relW.Constraint)
						width = relW.Constraint.Apply(width);
					break;

				case WidthType.Max:
					width = composition.Scene.Width;
					if (null != _margins)
						width -= _margins.Left + _margins.Right;
					break;

				case WidthType.Auto:
					// GetBounds already includes the margins, so they are subtracted again to get
					// the inner width.
					width = GetBounds(composition, graphics).Fit(composition.Scene.Width);
					if (null != _margins)
						width -= _margins.Left + _margins.Right;
					break;
			}
			// Width should be inside a reasonable range
			if (width < 0)
				width = 0;

			// This initial value stays in place only for an Auto height in MasterFlush mode; every
			// other case overwrites it below.
			float minHeight = 65535f;

			// calculating the fix height
			switch (_height.Type)
			{
				case HeightType.Fixed:
					minHeight = ((FixedHeight)_height).Value;
					break;

				case HeightType.Relative:
					relH = ((RelativeHeight)_height);
					minHeight = composition.ResidualHeight;
					if (null != _margins)
						minHeight -= _margins.Top + _margins.Bottom;
					minHeight *= relH.Value / 100;
					if (null != relH.Constraint)
						minHeight = relH.Constraint.Apply(minHeight);
					break;

				case HeightType.Max:
					minHeight = composition.ResidualHeight;
					if (null != _margins)
						minHeight -= _margins.Top + _margins.Bottom;
					break;

				case HeightType.Auto:
					// For Auto height in Normal or Flush mode the items may fill the residual
					// height less the vertical margins; any unused part is trimmed off after
					// layout.
					if (MeasureMode.MasterFlush != mode)
					{
						minHeight = composition.ResidualHeight;
						if (null != _margins)
							minHeight -= _margins.Top + _margins.Bottom;
					}
					break;
			}
			// MinHeight should be inside an reasonable range
			if (minHeight < 0)
				minHeight = 0;

			for (;;)
			{
				switch (_state)
				{
					// Start and FreshBreak lead to the same next states and differ only in
					// _freshBreak. FreshBreak is the state left behind by every break return, so
					// the next call knows it is starting on an empty area.
					case MeasureState.Start:
						_freshBreak = false;
						switch (mode)
						{
							case MeasureMode.Normal:
								_state = MeasureState.CheckOffset;
								break;

							case MeasureMode.Flush:
								// In Flush mode with no height left, nothing is created and the
								// call ends with Ok.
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

					case MeasureState.FreshBreak:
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

					case MeasureState.CheckOffset:
						// An Auto height needs only its margins to start, while other heights need
						// their margins plus minHeight. Example: margins 5+5, fixed height 100 and
						// residual 80 give 110 > 80, so the list returns BreakBefore.
						float estimatedHeight = null != _margins ? _margins.Top
							+ _margins.Bottom : 0;
						if (_height.Type != HeightType.Auto)
							estimatedHeight += minHeight;
						if (composition.ResidualHeight < estimatedHeight)
						{
							_state = MeasureState.FreshBreak;
							return MeasureResult.BreakBefore;
						}
						_state = MeasureState.Create;
						break;

					case MeasureState.Create:
						// creates the composition for the list
						lcomposer = new Projection.Composition();
						lcomposer.Parent = composition;
						lcomposer.Left = composition.Scene.Left;
						lcomposer.Top = composition.Scene.Top;
						lcomposer.Width = width;
						lcomposer.Height = minHeight;
						lcomposer.Borders = BordersResolved;
						lcomposer.Margins = _margins;
						lcomposer.Paddings = _paddings;
						lcomposer.Background = _background;
						if (null != _panel)
						{
							// Positioning
							PropertyCollection properties;
							properties = _panel.AttachedProperties[(Element)this];
							lcomposer.Left += properties.GetValue("Left", 0f);
							lcomposer.Top += properties.GetValue("Top", 0f);
							lcomposer.RotationAngle = properties.GetValue("Angle", 0f);
						}
						else
						{
							if (null != _margins)
							{
								lcomposer.Left += _margins.Left;
								lcomposer.Top += composition.ActiveHeight + _margins.Top;
							}
							else
								lcomposer.Top += composition.ActiveHeight;
						}

						// The scene is reset only after the geometry is set. Normal mode with Auto
						// height then goes to Layout, which may break. Every other case goes to
						// Flush, which places all remaining items without checking for breaks.
						lcomposer.ResetScene();

						// next iteration
						if (MeasureMode.Normal == mode && _height.Type == HeightType.Auto)
							_state = MeasureState.Layout;
						else
							_state = MeasureState.Flush;
						break;

					case MeasureState.Layout:
						// flag set at the end means items remain for the next area. i runs from
						// _marker over the items.
						bool flag = false;
						int i = _marker;
						int count = _items.Count;

						// With KeepSolid on a non-fresh area, any break resets the items from
						// _marker through i and moves the whole remainder to a new area. On a
						// fresh area, a BreakBefore on the first item is returned again, while a
						// ContentBreak, or a break on a later item, keeps what fit.
						if (_keepSolid) // all item go together - more or none
						{
							while (!flag && i < count)
							{
								ListItem item = _items[i];
								item.Index = i;
								// next measure
								MeasureResult itemResult = item.Measure(lcomposer, graphics, MeasureMode.Normal);
								if (itemResult == MeasureResult.BreakBefore || itemResult == MeasureResult.ContentBreak)
								{
									if (!_freshBreak)
									{
										// rollback
										for (int a = _marker; a <= i; a++)
										{
											item = _items[a];
											item.Reset();
										}
										// next iteration
										_state = MeasureState.FreshBreak;
										return MeasureResult.BreakBefore;
									}
									else if (_marker == i)
									{
										if (itemResult == MeasureResult.BreakBefore)
										{
											// next iteration
											_state = MeasureState.FreshBreak;
											return MeasureResult.BreakBefore;
										}
										else // MeasureResult.ContentBreak
										{
											flag = true;
										}
									}
									else
									{
										flag = true;
									}
								}
								else if (itemResult == MeasureResult.Ok)
								{
									i ++;
									if (i < count)
										lcomposer.ActiveHeight += _interval;
								}
							}
						}
						else // normal list
						{
							// The local copy is true only until the first item fits on this area.
							bool freshBreak = _freshBreak;
							int lastStartKeepWithNext = -1;
							while (!flag && i < count)
							{
								// next measure
								ListItem item = _items[i];
								item.Index = i;
								// Starts a keep-with-next run: the run's first index is remembered
								// and the composer is marked, so a later rollback can restore it.
								if (!freshBreak && item.KeepWithNext && lastStartKeepWithNext == -1)
								{
									lastStartKeepWithNext = i;
									lcomposer.Mark();
								}
								MeasureResult itemResult = item.Measure(lcomposer, graphics, MeasureMode.Normal);
								if (MeasureResult.Ok != itemResult)
								{
									// On a fresh area an item that still reports BreakBefore is
									// forced in with Flush mode and counted as placed. If items
									// remain, flag sends them to the next area; if it was the last
									// item, the loop ends with flag false.
									if (freshBreak && itemResult == MeasureResult.BreakBefore)
									{
										item.Measure(lcomposer, graphics, MeasureMode.Flush);
										lastStartKeepWithNext = -1;
										i ++;
										if (i < count)
										{
											lcomposer.ActiveHeight += _interval;
											flag = true;
										}
									}
									else
									{
										// If the very first item of this call breaks before,
										// nothing is placed and the whole list moves on.
										if (_marker == i)
										{
											if (itemResult == MeasureResult.BreakBefore)
											{
												// next iteration
												_state = MeasureState.FreshBreak;
												return MeasureResult.BreakBefore;
											}
										}
										if (itemResult == MeasureResult.BreakBefore || itemResult == MeasureResult.ContentBreak)
										{
											// Example: items 2 and 3 have KeepWithNext and item 4
											// breaks before. The composer rolls back to the mark,
											// items 2 to 4 are reset, and i becomes 2, so the next
											// area starts at item 2.
											if (lastStartKeepWithNext >= 0)
											{
												// rollback
												if (item.KeepWithNext || itemResult == MeasureResult.BreakBefore)
												{
													lcomposer.Rollback();
													for (int a = lastStartKeepWithNext; a <= i; a++)
													{
														item = _items[a];
														item.Reset();
													}
													i = lastStartKeepWithNext;
													lastStartKeepWithNext = -1;
												}
											}
										}
										else
										{
											// Any other non-Ok result ends the current
											// keep-with-next run without a rollback.
											lastStartKeepWithNext = -1;
										}
										flag = true;
									}
								}
								else
								{
									i ++;
									if (i < count)
										lcomposer.ActiveHeight += _interval;
									freshBreak = false;
								}
								// A run stops after any item without KeepWithNext.
								if (!item.KeepWithNext)
									lastStartKeepWithNext = -1;
							}
						}

						// An empty child composition is not added and does not advance the
						// parent's height.
						bool doCompose = 0 != lcomposer.Content.Count;

						// add the current composition
						if (doCompose)
						{
							// Once added, the composition is shrunk by its unused residual height
							// so it only covers what was placed.
							composition.Content.Add(lcomposer);
							// residual height? > 0
							if (lcomposer.ResidualHeight > 0)
								lcomposer.Height -= lcomposer.ResidualHeight;
						}

						// advance the active height
						if (doCompose && null == _panel)
						{
							// Lists positioned by a panel do not advance the parent's
							// ActiveHeight.
							composition.ActiveHeight += lcomposer.Height;
							if (null != _margins)
								composition.ActiveHeight += _margins.Top + _margins.Bottom;
						}

						// The marker is stored before returning so the next call resumes at the
						// first unplaced item, which may be the start of a rolled-back run.
						_marker = i; // set the marker to current item

						if (flag)
						{
							// next iteration
							_state = MeasureState.FreshBreak;
							return MeasureResult.ContentBreak;
						}
						else
						{
							_state = MeasureState.End;
						}
						break;

					case MeasureState.Flush:
						// Flush places every remaining item with MasterFlush and no break checks.
						// The composition is always added, even when empty, and its height is
						// trimmed only for an Auto height.
						i = _marker;
						count = _items.Count;

						while (i < count)
						{
							ListItem item = _items[i];
							item.Index = i;
							item.Measure(lcomposer, graphics, MeasureMode.MasterFlush);
							i ++;
							if (i < count)
								lcomposer.ActiveHeight += _interval;
						}

						composition.Content.Add(lcomposer);

						// adapt the height
						if (_height.Type == HeightType.Auto && lcomposer.ResidualHeight > 0)
							lcomposer.Height -= lcomposer.ResidualHeight;

						if (null == _panel)
						{
							composition.ActiveHeight += lcomposer.Height;
							if (null != _margins)
								composition.ActiveHeight += _margins.Top + _margins.Bottom;
						}

						_marker = i;
						// next iteration
						_state = MeasureState.End;
						break;

					case MeasureState.End:
						return MeasureResult.Ok;
				} // switch
			} // for
		} // Measure

		#endregion

		#region Process

		/// <summary>
		/// Processes an visitor.
		/// </summary>
		public override void Process(Visitor visitor)
		{
			// Process and Exit bracket the items' visits, so a visitor sees the list open, then
			// every item in order, then the list close.
			visitor.Process(this);
			foreach (ListItem item in _items)
			{
				item.Process(visitor);
			}
			visitor.Exit(this);
		}

		#endregion

		#region Reset

		/// <summary>
		/// Resets the block.
		/// </summary>
		public override void Reset()
		{
			foreach (ListItem item in _items)
			{
				item.Reset();
			}
			// Clearing the marker makes the next layout start again from the first item.
			_marker = 0;
			base.Reset ();
		}

		#endregion

		#region Type

		/// <summary>
		/// Returns the type of the block.
		/// </summary>
		public override ElementType Type
		{
			get { return ElementType.List; }
		}

		#endregion
	}
}
