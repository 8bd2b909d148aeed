/*
 * Represents one table cell that owns a list of child elements and lays them out into a single
 * child composition of the row's composition. The Add methods append children to the content list
 * and usually register the cell as the child's parent. The row sets ActiveWidth before it calls
 * Measure. GetBounds reports the minimum and maximum width the cell needs. Measure runs a
 * resumable state machine that keeps its progress through the content list in _marker, so a
 * content break can continue on the next call; Reset clears the marker, the active width and every
 * child.
 */
using System;
using System.Collections.Generic;
using Infragistics.Documents.Reports.Report.Band;
using Infragistics.Documents.Reports.Report.Flow;
using Infragistics.Documents.Reports.Report.Grid;
using Infragistics.Documents.Reports.Report.List;
using Infragistics.Documents.Reports.Report.Projection;
using Infragistics.Documents.Reports.Report.QuickList;
using Infragistics.Documents.Reports.Report.QuickTable;
using Infragistics.Documents.Reports.Report.QuickText;
using Infragistics.Documents.Reports.Report.Text;
using Infragistics.Documents.Reports.Report.TOC;
using Infragistics.Documents.Reports.Report.Tree;
using Infragistics.Documents.Reports.Report.Index;
using Infragistics.Documents.Reports.Graphics;

namespace Infragistics.Documents.Reports.Report.Table
{
	/// <summary>
	/// The optional style objects (alignment, borders, margins, paddings, background) stay null
	/// until a public getter reads them, and the Resolved properties let layout code read defaults
	/// without allocating.
	/// </summary>
	internal class TableCell : Element, ITableCell
	{
		private TableRow _row;
		private ContentAlignment _alignment;
		private Width _width;
		private Height _height;
		private Borders _borders;
		private HorizontalMargins _margins;
		private Paddings _paddings; 
		private Background _background;
		/// <summary>
		/// Child elements in the order they were added; Measure and Process walk them in this
		/// order.
		/// </summary>
		private ElementCollection _content;
		/// <summary>
		/// Inner width the row assigns before measuring; Measure uses it as the width of the
		/// composition it creates, and Reset sets it back to 0.
		/// </summary>
		private float _activeWidth;

		/// <summary>
		/// Index of the first child not yet placed. It survives between Measure calls, so after a
		/// content break the next call resumes at that child instead of starting over.
		/// </summary>
		private int _marker;
		/// <summary>
		/// Set only through InitializeParent, independently of _row, which comes from the
		/// constructor.
		/// </summary>
		private ITableRow parent;

		/// <summary>
		/// Shared fallbacks returned by the Resolved properties when a cell has no instance of its
		/// own; every such cell reads the same object, so changing one would change them all.
		/// </summary>
		private static HorizontalMargins DefaultMargins = new HorizontalMargins();
		private static Borders DefaultBorders = new Borders();
		private static ContentAlignment DefaultAlignment = new ContentAlignment();

		public TableCell(Report report, TableRow row)
			: base(report)
		{
			_row = row;
			_content = new ElementCollection();
			// A new cell fills the available width and takes its height from its content until the
			// caller sets otherwise.
			_width = MaxWidth.Instance;
			_height = AutoHeight.Instance;
		}

		public float ActiveWidth
		{
			get { return _activeWidth; }
			set { _activeWidth = value; }
		}

		public ContentAlignment Alignment
		{
			get
			{
				// Created on first read so callers can set members directly; reading this getter
				// therefore attaches an alignment to the cell, unlike AlignmentResolved.
				if (_alignment == null)
					_alignment = new ContentAlignment();
				return _alignment;
			}
			set { _alignment = value; }
		}

		internal ContentAlignment AlignmentResolved
		{
			get
			{
				// Returns the shared default without storing it, so layout code can read the
				// alignment without allocating one for each cell.
				if (_alignment == null)
					return DefaultAlignment;
				else
					return _alignment;
			}
		}

		public Background Background
		{
			get
			{
				if (_background == null)
					_background = new Background();
				return _background;
			}
			set { _background = value; }
		}

		public Borders Borders
		{
			get
			{
				if (_borders == null)
					_borders = new Borders();
				return _borders;
			}
			set
			{
				// Unlike Alignment, Background, Paddings and Margins, a null value is rejected
				// here.
				if (value == null)
					throw new ArgumentNullException();
				_borders = value;
			}
		}

		internal Borders BordersResolved
		{
			get
			{
				if (_borders == null)
					return DefaultBorders;
				else
					return _borders;
			}
		}

		public Height Height
		{
			get { return _height; }
			set
			{
				if (value == null)
					throw new ArgumentNullException();
				_height = value;
			}
		}

		public Paddings Paddings
		{
			get
			{
				if (_paddings == null)
					_paddings = new Paddings();
				return _paddings;
			}
			// A null value is accepted; GetBounds then adds no padding, and Measure passes null to
			// the composition.
			set { _paddings = value; }
		}

		/// <summary>
		/// Returns the row given to InitializeParent, or null until that call.
		/// </summary>
		public ITableRow Parent 
		{
			get { return parent; }
		}

		public TableRow Row 
		{
			get { return _row; }
		}

		public HorizontalMargins Margins
		{
			get
			{
				if (_margins == null)
					_margins = new HorizontalMargins();
				return _margins;
			}
			set { _margins = value; }
		}

		internal HorizontalMargins MarginsResolved
		{
			get
			{
				if (_margins == null)
					return DefaultMargins;
				else
					return _margins;
			}
		}

		public Width Width
		{
			get { return _width; }
			set
			{
				if (value == null)
					throw new ArgumentNullException();
				_width = value;
			}
		}

		/// <summary>
		/// Each Add method builds its element for this cell's report, appends it to the content
		/// list so it is laid out after the earlier children, and returns it for the caller to
		/// fill.
		/// </summary>
		public IBand AddBand()
		{
			Band.Band element = new Band.Band(_report);
			_content.Add(element);

			//set the cell as my parent
			element.InitializeParent(this);

			return element;
		}

		public ICanvas AddCanvas()
		{
			Canvas element = new Canvas(_report);
			_content.Add(element);

			//set the cell as my parent
			element.InitializeParent(this);

			return element;
		}

		public IChain AddChain()
		{
			Chain element = new Chain(_report);
			_content.Add(element);

			//set the cell as my parent
			element.InitializeParent(this);

			return element;
		}

		public ICondition AddCondition(IContainer container, bool fit)
		{
			if (container == null)
				throw new ArgumentNullException("container");
			// The cast requires the concrete Container class, so any other IContainer
			// implementation throws InvalidCastException; the condition is registered both on the
			// container and in this cell's content.
			Container c = (Container)container;
			Condition element = new Condition(_report, c, fit);
			c.Conditions.Add(element);
			_content.Add(element);
			return element;
		}

		public IContainer AddContainer(string name)
		{
			if (name == null)
				throw new ArgumentNullException("name");
			Container element = new Container(_report, name);
			_content.Add(element);

			//set the cell as my parent
			element.InitializeParent(this);

			return element;
		}

		public void AddDummy()
		{ 
			_content.Add(new Dummy(_report));
		}

		public IFlow AddFlow()
		{
			Flow.Flow element = new Flow.Flow(_report);
			_content.Add(element);

			//set the cell as my parent
			element.InitializeParent(this);

			return element;
		}

		public IGap AddGap()
		{
			Gap element = new Gap(_report);
			_content.Add(element);
			return element;
		}

		public IGrid AddGrid()
		{
			Grid.Grid element = new Grid.Grid(_report);
			_content.Add(element);

			//set the cell as my parent
			element.InitializeParent(this);

			return element;
		}

		public IGroup AddGroup()
		{
			Group element = new Group(_report);
			_content.Add(element);

			//set the cell as my parent
			element.InitializeParent(this);

			return element;
		}

		public IImage AddImage(Graphics.Image image)
		{
			if (image == null)
				throw new ArgumentNullException("image");
			Image element = new Image(_report, image);
			_content.Add(element);

			//set the cell as my parent
			element.InitializeParent(this);

			return element;
		}

		public IIndex AddIndex()
		{
			Index.Index element = new Index.Index(_report);

			//The Index can only exist in one place in the report
			// so only add it if it's not already added.
			if (_report.Index == null)
			{
				_content.Add(element);
				_report.Index = element;
			}

			return element;
		}

		public IList AddList()
		{
			List.List element = new List.List(_report);
			_content.Add(element);

			//set the cell as my parent
			element.InitializeParent(this);

			return element;
		}

		public IMetafile AddMetafile(Graphics.Metafile metafile)
		{
			if (metafile == null)
				throw new ArgumentNullException("metafile");
			Metafile element = new Metafile(_report, metafile);
			_content.Add(element);

			return element;
		}

		public void AddPageBreak()
		{ 
			_content.Add(new PageBreak(_report));
		}

		public IQuickImage AddQuickImage(Graphics.Image image)
		{
			if (image == null)
				throw new ArgumentNullException("image");
			QuickImage element = new QuickImage(_report, image);
			_content.Add(element);

			//set the cell as my parent
			element.InitializeParent(this);

			return element;
		}

		public IQuickList AddQuickList()
		{
			QuickList.QuickList element = new QuickList.QuickList(_report);
			_content.Add(element);

			//set the cell as my parent
			element.InitializeParent(this);

			return element;
		}

		public IQuickTable AddQuickTable()
		{
			QuickTable.QuickTable element = new QuickTable.QuickTable(_report);
			_content.Add(element);

			//set the cell as my parent
			element.InitializeParent(this);

			return element;
		}

		public IQuickText AddQuickText(string text)
		{
			if (text == null)
				throw new ArgumentNullException("text");
			QuickText.QuickText element = new QuickText.QuickText(_report, text);
			_content.Add(element);

			//set the cell as my parent
			element.InitializeParent(this);

			return element;
		}

		public IRotator AddRotator()
		{
			Rotator element = new Rotator(_report);
			_content.Add(element);

			//set the cell as my parent
			element.InitializeParent(this);

			return element;
		}

		public IRule AddRule()
		{
			Rule element = new Rule(_report);
			_content.Add(element);
			return element;
		}

		public ISite AddSite()
		{
			Site element = new Site(_report);
			_content.Add(element);

			//set the cell as my parent
			element.InitializeParent(this);

			return element;
		}

		public IStretcher AddStretcher()
		{
			Stretcher element = new Stretcher(_report);
			_content.Add(element);

			return element;
		}

		public ITable AddTable()
		{
			Table element = new Table(_report);
			_content.Add(element);

			//set the cell as my parent
			element.InitializeParent(this);

			return element;
		}

		public IText AddText()
		{
			Text.Text element = new Text.Text(_report);
			_content.Add(element);

			//set the cell as my parent
			element.InitializeParent(this);

			return element;
		}

		public ITOC AddTOC()
		{
			TOC.TOC element = new TOC.TOC(_report);

			//The TOC can only exist in one place in the report
			// so only add it if it's not already added.
			if (_report.TOC == null)
			{
				_content.Add(element);
				_report.TOC = element;
			}

			return element;

		}

		public ITree AddTree()
		{
			Tree.Tree element = new Tree.Tree(_report);
			_content.Add(element);

			//set the cell as my parent
			element.InitializeParent(this);

			return element;
		}

		/// <summary>
		/// TableRow.AddCell calls this right after the cell joins the row's cell list.
		/// </summary>
		public void InitializeParent(ITableRow parent)
		{
			if (parent == null)
				throw new ArgumentNullException("parent");

			this.parent = parent;
		}

		/// <summary>
		/// Computes the minimum and maximum width the cell wants, margins included. Fixed uses the
		/// value for both bounds. Max uses 0 and the scene width less the margins. Auto takes the
		/// children's widest bounds plus the insets.
		/// </summary>
		public override Bounds GetBounds(Composition composition, Graphics.IGraphics graphics)
		{
			float l = 0.0F;
			float u = 0.0F;

			// Margins are taken off the scene width for Relative and Max, then added back to both
			// bounds in the return, so every result includes them.
			float m = MarginsResolved.Left + MarginsResolved.Right;

			switch (_width.Type)
			{
				case WidthType.Fixed:

					l = ((FixedWidth)_width).Value;
					u = l;

					break;

				case WidthType.Relative:

					RelativeWidth rw = (RelativeWidth)_width;

					// For example, a scene of 500, margins of 10 and 10 and a value of 40% give a
					// maximum of 480 × 0.4 = 192 and a minimum of 0, which become 212 and 20 once
					// the margins are added back.
					u = composition.Scene.Width - m;

					u *= rw.Value / 100f;

					if (rw.Constraint != null)
					{
						// The constraint is applied to both bounds, and the lower bound starts
						// from 0.
						l = rw.Constraint.Apply(l);
						u = rw.Constraint.Apply(u);
					}

					break;

				case WidthType.Max:

					u = composition.Scene.Width - m;

					break;

				case WidthType.Auto:

					// Takes the largest minimum and the largest maximum of any single child, not
					// their sums.
					foreach (Element element in _content)
					{
						Bounds b2 = element.GetBounds(composition, graphics);
						if (l < b2.Min) l = b2.Min;
						if (u < b2.Max) u = b2.Max;
					}

					if (_paddings != null)
						m += _paddings.Left + _paddings.Right;

					// Only half of each side border's pen width counts toward the cell width; for
					// example, 2-unit pens on both sides add 2 in total.
					if (BordersResolved.HasLeft && BordersResolved.Left.Pen != null)
						m += BordersResolved.Left.Pen.Width / 2f;

					if (BordersResolved.HasRight && BordersResolved.Right.Pen != null)
						m += BordersResolved.Right.Pen.Width / 2f;

					break;
			}

			return new Bounds(l + m, u + m);
		}
		
		/// <summary>
		/// Measures the cell into one composition added to the row's composition. It returns Ok
		/// when all children are placed, ContentBreak when some children are left for the next
		/// call, and BreakBefore when nothing could start here. The loop switches on _state until a
		/// case returns, so each case sets the next state before it breaks.
		/// </summary>
		public override MeasureResult Measure(Composition composition, Graphics.IGraphics graphics, MeasureMode mode)
		{
			Composition ac = null;

			float h = 0.0F;
			// Fixed uses its value, Relative uses a percentage of the scene height (25% of 800 is
			// 200) with an optional constraint, and Max and Auto take the whole scene height; an
			// Auto height is trimmed later to the height actually used.
			switch (_height.Type)
			{
				case HeightType.Fixed:
					h = ((FixedHeight)_height).Value;
					break;
				case HeightType.Relative:
					RelativeHeight rh = (RelativeHeight)_height;
					h = composition.Scene.Height * rh.Value / 100f;
					if (rh.Constraint != null)
						h = rh.Constraint.Apply(h);
					break;
				case HeightType.Max:
				case HeightType.Auto:
					h = composition.Scene.Height;
					break;
			}
			// A negative result is clamped, so the composition never gets a negative height.
			if (h < 0.0F)
				h = 0.0F;

			while (true)
			{
				switch (_state)
				{
					// A first call in Normal mode checks whether a fixed height fits; Flush and
					// MasterFlush skip the check and go straight to creating the area.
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

					// Entered after a break. It sets _freshBreak so that Layout knows this call
					// starts a new area and forces the first child in rather than rejecting it
					// again.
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

					// Only a non-Auto height is checked: a Fixed height of 300 in a scene of 250
					// makes the cell ask to move before this area, while an Auto height always
					// passes.
					case MeasureState.CheckOffset:

						float aheight = 0.0F;
						if (_height.Type != HeightType.Auto)
							aheight += h;

						if (composition.Scene.Height < aheight)
						{
							_state = MeasureState.FreshBreak;
							return MeasureResult.BreakBefore;
						}

						_state = MeasureState.Create;
						break;

					case MeasureState.Create:

						// The child composition starts at the scene's left edge plus the left
						// margin, uses the width the row assigned, and gets the resolved borders,
						// so the defaults are passed when the cell has none.
						ac = new Composition();
						ac.Parent = composition;
						ac.Left = composition.Scene.Left + MarginsResolved.Left;
						ac.Top = composition.Scene.Top;
						ac.Width = _activeWidth;
						ac.Height = h;
						ac.Borders = BordersResolved;

						if (MarginsResolved.Left > 0 || MarginsResolved.Right > 0)
							ac.Margins = new Margins(MarginsResolved.Left, MarginsResolved.Right, 0f, 0f);

						ac.Paddings = _paddings;
						ac.Background = _background;

						ac.ResetScene();

						// Only a Normal measure of an Auto-height cell lays children out step by
						// step; a cell with any other height, or a flush pass, places all
						// remaining children at once.
						if (mode == MeasureMode.Normal && _height.Type == HeightType.Auto)
							_state = MeasureState.Layout;
						else
							_state = MeasureState.Flush;

						break;

					case MeasureState.Layout:

						// Set when this area must end before all remaining children are placed.
						bool b = false;

						// Initialize - Copy those variable values to a temporary local variables.	
						int i0 = _marker;
						int i1 = _content.Count;
						bool fb = _freshBreak;

						//Loop and measure until we generated at least one Area or found a Content Break.
						while (!b && i0 < i1)
						{
							Element element = _content[i0];
							//measure the element.
							MeasureResult s = element.Measure(ac, graphics, MeasureMode.Normal);

							if (s != MeasureResult.Ok)
							{
								// On a fresh area, a child that still asks to break before is
								// forced in with Flush, since moving it again would not help; if
								// more children follow, the area ends with a content break.
								if (fb && s == MeasureResult.BreakBefore)
								{
									element.Measure(ac, graphics, MeasureMode.Flush);
									i0++;
									if (i0 < i1)
										b = true;
								}
								else
								{
									// The whole cell reports BreakBefore only when the first child
									// tried in this call refuses; nothing is added and _marker
									// stays unchanged, so the same child is retried.
									if (_marker == i0)
									{
										if (s == MeasureResult.BreakBefore)
										{
											_state = MeasureState.FreshBreak;
											return MeasureResult.BreakBefore;
										}
									}

									// A page break is consumed, so the next call resumes after it;
									// any other non-Ok result leaves the child at the marker to be
									// measured again.
									if (s == MeasureResult.PageBreak)
										i0++;

									b = true;
								}
							}
							else
							{
								// Once a child has been placed, later children are no longer on a
								// fresh area, so a BreakBefore from them ends this area instead of
								// being forced in.
								i0++;
								fb = false;
							}
						}

						//add the Area created by this function (the composition) to the parent
						composition.Content.Add(ac);

						// Shrinks the area to the height its children used; for example, a height
						// of 800 with a residual of 350 becomes 450.
						if (ac.ResidualHeight > 0f)
							ac.Height -= ac.ResidualHeight;

						// An area with no children is marked empty, and the row then ignores it
						// when it takes the tallest cell height.
						if (ac.Content.Count == 0)
							ac.Empty = true;

						//Update the _marker for this cell with the local marker value 
						_marker = i0;

						if (b)
						{
							_state = MeasureState.FreshBreak;
							return MeasureResult.ContentBreak;
						}

						//We now know that all the content fits within this area, so change the state to End
						_state = MeasureState.End;
						break;

					case MeasureState.Flush:

						// Flush places every remaining child in MasterFlush mode without any break
						// checks, so it always finishes the cell.
						i0 = _marker;
						i1 = _content.Count;

						while (i0 < i1)
						{
							Element element = _content[i0];
							element.Measure(ac, graphics, MeasureMode.MasterFlush);
							i0++;
						}

						//add the Area created by this function (the composition) to the parent
						composition.Content.Add(ac);

						// Only an Auto height is trimmed to the height used; Fixed, Relative and
						// Max keep the height computed above.
						if (_height.Type == HeightType.Auto)
						{
							if (ac.ResidualHeight > 0f)
								ac.Height -= ac.ResidualHeight;
						}

						if (ac.Content.Count == 0)
							ac.Empty = true;

						//Update the _marker for this cell with the local marker value 
						_marker = i0;

						//We now know that all the content fits within this area, so change the state to End
						_state = MeasureState.End;

						break;

					case MeasureState.End:

						return MeasureResult.Ok;
				}
			}
		}

		/// <summary>
		/// Visits the cell before its children and calls Exit after them, so a visitor can track
		/// nesting.
		/// </summary>
		public override void Process(Visitor visitor)
		{
			visitor.Process(this);

			foreach (Element element in _content)
			{
				element.Process(visitor);
			}

			visitor.Exit(this);
		}

		/// <summary>
		/// Children are reset first; clearing the width and the marker then makes the next layout
		/// start at the first child, and the base reset runs last.
		/// </summary>
		public override void Reset()
		{
			foreach (Element element in _content)
			{
				element.Reset();
			}
			_activeWidth = 0;
			_marker = 0;
			base.Reset();
		}

		public override ElementType Type
		{
			get { return ElementType.TableCell; }
		}
	}
}
