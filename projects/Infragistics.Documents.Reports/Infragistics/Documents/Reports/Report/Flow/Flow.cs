/*
 * Builds and lays out a flow: an ordered sequence of child report elements, optionally spread
 * across side-by-side columns. The Add methods create each child for the same report and append it
 * to the content list in call order, and most of them also link the child back to this flow as its
 * parent. Measure is a resumable state machine. It works out the width and height, creates a body
 * composition inside the parent composition, then places children starting from the saved content
 * index until content runs out or a break stops it. The result it returns tells the caller whether
 * to call again on a fresh area. Without columns, ComposeRows packs children left to right into
 * rows; with columns, each column body is filled in turn. Reset rewinds the columns, the children
 * and the saved index so the flow can be measured again from the start.
 */
#region Using directives

using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Report.Band;
using Infragistics.Documents.Reports.Report.Grid;
using Infragistics.Documents.Reports.Report.Index;
using Infragistics.Documents.Reports.Report.List;
using Infragistics.Documents.Reports.Report.Projection;
using Infragistics.Documents.Reports.Report.QuickList;
using Infragistics.Documents.Reports.Report.QuickTable;
using Infragistics.Documents.Reports.Report.QuickText;
using Infragistics.Documents.Reports.Report.Table;
using Infragistics.Documents.Reports.Report.Text;
using Infragistics.Documents.Reports.Report.TOC;
using Infragistics.Documents.Reports.Report.Tree;

using System;

#endregion // Using directives

namespace Infragistics.Documents.Reports.Report.Flow
{

	#region Flow

	/// <summary>
	/// Class Flow.
	/// </summary>
	class Flow : DecoratedBlock, IFlow
	{
		#region Members

		/// <summary>
		/// Shared instance that AlignmentResolved returns while no alignment has been set or read,
		/// so resolving alignment does not create a per-flow object.
		/// </summary>
		private static ContentAlignment DefaultAlignment = new ContentAlignment();

		// Public
		private ContentAlignment _alignment;
		/// <summary>
		/// Created once in the constructor and never replaced; a non-empty collection switches
		/// Measure from row layout to column layout.
		/// </summary>
		private FlowColumnCollection _columns;
		/// <summary>
		/// Children in insertion order; Measure walks this list by index and records in _marker how
		/// far it got.
		/// </summary>
		private ElementCollection _content;
		private bool _keepSolid;
		/// <summary>
		/// Set only by ApplyPattern; while it is non-null, AddColumn copies the pattern's column
		/// settings onto each new column.
		/// </summary>
		private FlowPattern _pattern;

		// Internal
		private int _marker;

		// Private
		private object parent;

		#endregion // Members

		#region Constructor

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="report"></param>
		public Flow(Report report)
			: base(report)
		{
			_columns = new FlowColumnCollection();
			_content = new ElementCollection();
		}

		#endregion // Constructor

		#region Properties

		#region Type

		/// <summary></summary>
		public override ElementType Type
		{
			get { return ElementType.Flow; }
		}

		#endregion // Type

		#region Alignment

		/// <summary></summary>
		public ContentAlignment Alignment
		{
			get
			{
				// Created on first read so callers can change sub-properties in place; from then
				// on, AlignmentResolved returns this instance instead of the shared default.
				if (_alignment == null)
					_alignment = new ContentAlignment();

				return _alignment;
			}
			set
			{
				_alignment = value;
			}
		}

		internal ContentAlignment AlignmentResolved
		{
			get
			{
				// Read-only path used by layout; it does not create an instance, so measuring
				// never turns the default into a per-flow alignment.
				if (_alignment == null)
					return DefaultAlignment;
				else
					return _alignment;
			}
		}

		#endregion // Alignment

		#region Columns

		/// <summary></summary>
		public FlowColumnCollection Columns
		{
			get { return _columns; }
		}

		#endregion // Columns

		#region KeepSolid

		/// <summary></summary>
		public bool KeepSolid
		{
			get { return _keepSolid; }
			set { _keepSolid = value; }
		}

		#endregion // KeepSolid

		#region Parent

		/// <summary></summary>
		public object Parent
		{
			// Null until InitializeParent runs, which happens when this flow is created through
			// another flow's AddFlow.
			get { return parent; }
		}

		#endregion // Parent

		#region Pattern

		/// <summary></summary>
		public FlowPattern Pattern
		{
			// Null until ApplyPattern is called with a non-null pattern.
			get { return _pattern; }
		}

		#endregion // Pattern

		#endregion // Properties

		#region Methods

		#region IFlow Members

		#region AddBand

		/// <summary></summary>
		/// <returns></returns>
		public IBand AddBand()
		{
			// Each Add method follows the same order: construct the child against the owning
			// report, append it to the end of the content list so it is measured after everything
			// added earlier, and then link it back to this flow.
			var band = new Band.Band(_report);
			_content.Add(band);

			band.InitializeParent(this);

			return band;
		}

		#endregion // AddBand

		#region AddCanvas

		/// <summary></summary>
		public ICanvas AddCanvas()
		{
			var canvas = new Canvas(_report);
			_content.Add(canvas);

			canvas.InitializeParent(this);

			return canvas;
		}

		#endregion // AddCanvas

		#region AddChain

		/// <summary></summary>
		/// <returns></returns>
		public IChain AddChain()
		{
			var chain = new Chain(_report);
			_content.Add(chain);

			chain.InitializeParent(this);

			return chain;
		}

		#endregion // AddChain

		#region AddColumn

		/// <summary></summary>
		/// <returns></returns>
		public IFlowColumn AddColumn()
		{
			// A pattern's column settings reach only columns added after ApplyPattern; columns
			// that already exist do not go through this step.
			var column = new FlowColumn(_report, this);

			if(_pattern != null)
				_pattern.Column.Apply(column);

			_columns.Add(column);

			return column;
		}

		#endregion // AddColumn

		#region AddColumnBreak

		/// <summary></summary>
		public void AddColumnBreak()
		{
			// The break is only a marker in the content list. The column layout in Measure
			// recognises it by its type and moves on to the next column, and it gets no parent
			// link.
			var columnBreak = new FlowColumnBreak(_report);
			_content.Add(columnBreak);
		}

		#endregion // AddColumnBreak

		#region AddCondition

		/// <summary></summary>
		/// <param name="container"></param>
		/// <param name="fit"></param>
		/// <returns></returns>
		public ICondition AddCondition(IContainer container, bool fit)
		{
			if (container == null)
				throw new ArgumentNullException("container");

			// The cast means the argument must be this library's Container; any other IContainer
			// implementation raises InvalidCastException here.
			var cont = (Container)container;
			var condition = new Condition(_report, cont, fit);

			// The condition is registered on the container and also takes a position in this
			// flow's content, so where it is measured depends on the call order.
			cont.Conditions.Add(condition);

			_content.Add(condition);

			return condition;
		}

		#endregion // AddCondition

		#region AddContainer

		/// <summary></summary>
		/// <param name="name"></param>
		/// <returns></returns>
		public IContainer AddContainer(string name)
		{
			if (name == null)
				throw new ArgumentNullException("name");

			var container = new Container(_report, name);
			_content.Add(container);

			container.InitializeParent(this);

			return container;
		}

		#endregion // AddContainer

		#region AddDummy

		/// <summary></summary>
		public void AddDummy()
		{
			// A dummy takes a slot in the content list but is not given a parent and is not
			// returned.
			_content.Add(new Dummy(_report));
		}

		#endregion // AddDummy

		#region AddFlow

		/// <summary></summary>
		/// <returns></returns>
		public IFlow AddFlow()
		{
			var flow = new Flow(_report);
			_content.Add(flow);

			// Linking the nested flow to this one fills its Parent property.
			flow.InitializeParent(this);

			return flow;
		}

		#endregion // AddFlow

		#region AddGap

		/// <summary></summary>
		public IGap AddGap()
		{
			// Unlike most Add methods, the gap is appended without a parent link; AddMetafile,
			// AddRule and AddStretcher do the same.
			var gap = new Gap(_report);
			_content.Add(gap);

			return gap;
		}

		#endregion // AddGap

		#region AddGrid

		/// <summary></summary>
		/// <returns></returns>
		public IGrid AddGrid()
		{
			var grid = new Grid.Grid(_report);
			_content.Add(grid);

			grid.InitializeParent(this);

			return grid;
		}

		#endregion // AddGrid

		#region AddGroup

		/// <summary></summary>
		/// <returns></returns>
		public IGroup AddGroup()
		{
			var group = new Group(_report);
			_content.Add(group);

			group.InitializeParent(this);

			return group;
		}

		#endregion // AddGroup

		#region AddImage

		/// <summary></summary>
		/// <param name="image"></param>
		/// <returns></returns>
		public IImage AddImage(Infragistics.Documents.Reports.Graphics.Image image)
		{
			if (image == null)
				throw new ArgumentNullException("image");

			var imageElement = new Image(_report, image);
			_content.Add(imageElement);

			imageElement.InitializeParent(this);

			return imageElement;
		}

		#endregion // AddImage

		#region AddIndex

		/// <summary></summary>
		/// <returns></returns>
		public IIndex AddIndex()
		{
			var index = new Index.Index(_report);
			// Only the first index per report is appended and stored on the report. Later calls
			// still return a new index, but it is neither in this flow's content nor assigned to
			// the report.
			if (_report.Index == null)
			{
				_content.Add(index);
				_report.Index = index;
			}

			return index;
		}

		#endregion // AddIndex

		#region AddList

		/// <summary></summary>
		/// <returns></returns>
		public IList AddList()
		{
			var list = new List.List(_report);
			_content.Add(list);

			list.InitializeParent(this);

			return list;
		}

		#endregion // AddList

		#region AddMetafile

		/// <summary></summary>
		/// <param name="metafile"></param>
		public IMetafile AddMetafile(Infragistics.Documents.Reports.Graphics.Metafile metafile)
		{
			if (metafile == null)
				throw new ArgumentNullException("metafile");

			var metafileElement = new Metafile(_report, metafile);
			_content.Add(metafileElement);

			return metafileElement;
		}

		#endregion // AddMetafile

		#region AddPageBreak

		/// <summary></summary>
		public void AddPageBreak()
		{
			_content.Add(new PageBreak(_report));
		}

		#endregion // AddPageBreak

		#region AddRotator

		/// <summary></summary>
		/// <returns></returns>
		public IRotator AddRotator()
		{
			var rotator = new Rotator(_report);
			_content.Add(rotator);

			rotator.InitializeParent(this);

			return rotator;
		}

		#endregion // AddRotator

		#region AddRowBreak

		/// <summary></summary>
		public void AddRowBreak()
		{
			// ComposeRows closes the current row when it reaches this marker, so the elements
			// after it start a new row.
			var rowBreak = new RowBreak(_report);
			_content.Add(rowBreak);
		}

		#endregion // AddRowBreak

		#region AddQuickText

		/// <summary></summary>
		/// <param name="text"></param>
		/// <returns></returns>
		public IQuickText AddQuickText(string text)
		{
			if (text == null)
				throw new ArgumentNullException("text");

			var quickText = new QuickText.QuickText(_report, text);
			_content.Add(quickText);

			quickText.InitializeParent(this);

			return quickText;
		}

		#endregion // AddQuickText

		#region AddQuickImage

		/// <summary></summary>
		/// <param name="image"></param>
		/// <returns></returns>
		public IQuickImage AddQuickImage(Infragistics.Documents.Reports.Graphics.Image image)
		{
			if (image == null)
				throw new ArgumentNullException("image");

			var quickImage = new QuickImage(_report, image);
			_content.Add(quickImage);

			quickImage.InitializeParent(this);

			return quickImage;
		}

		#endregion // AddQuickImage

		#region AddQuickList

		/// <summary></summary>
		/// <returns></returns>
		public IQuickList AddQuickList()
		{
			var quickList = new QuickList.QuickList(_report);
			_content.Add(quickList);

			quickList.InitializeParent(this);

			return quickList;
		}

		#endregion // AddQuickList

		#region AddQuickTable

		/// <summary></summary>
		/// <returns></returns>
		public IQuickTable AddQuickTable()
		{
			var quickTable = new QuickTable.QuickTable(_report);
			_content.Add(quickTable);

			quickTable.InitializeParent(this);

			return quickTable;
		}

		#endregion // AddQuickTable

		#region AddRule

		/// <summary></summary>
		public IRule AddRule()
		{
			var rule = new Rule(_report);
			_content.Add(rule);

			return rule;
		}

		#endregion // AddRule

		#region AddSite

		/// <summary></summary>
		public ISite AddSite()
		{
			var site = new Site(_report);
			_content.Add(site);

			site.InitializeParent(this);

			return site;
		}

		#endregion // AddSite

		#region AddStretcher

		/// <summary></summary>
		public IStretcher AddStretcher()
		{
			var stretcher = new Stretcher(_report);
			_content.Add(stretcher);

			return stretcher;
		}

		#endregion // AddStretcher

		#region AddTable

		/// <summary></summary>
		/// <returns></returns>
		public ITable AddTable()
		{
			var table = new Table.Table(_report);
			_content.Add(table);

			table.InitializeParent(this);

			return table;
		}

		#endregion // AddTable

		#region AddText

		/// <summary></summary>
		/// <returns></returns>
		public IText AddText()
		{
			var text = new Text.Text(_report);
			_content.Add(text);

			text.InitializeParent(this);

			return text;
		}

		#endregion // AddText

		#region AddTOC

		/// <summary></summary>
		/// <returns></returns>
		public ITOC AddTOC()
		{
			var toc = new TOC.TOC(_report);
			// Same single-instance rule as AddIndex: only the first table of contents per report
			// is placed in content and stored on the report.
			if (_report.TOC == null)
			{
				_content.Add(toc);
				_report.TOC = toc;
			}

			return toc;
		}

		#endregion // AddTOC

		#region AddTree

		/// <summary></summary>
		/// <returns></returns>
		public ITree AddTree()
		{
			var tree = new Tree.Tree(_report);
			_content.Add(tree);

			tree.InitializeParent(this);

			return tree;
		}

		#endregion // AddTree

		#region ApplyPattern

		/// <summary></summary>
		/// <param name="pattern"></param>
		public void ApplyPattern(FlowPattern pattern)
		{
			// The field is stored before Apply runs, so Apply and any later AddColumn call can see
			// it. Passing null clears the field without undoing settings that were already
			// applied.
			_pattern = pattern;

			if (_pattern != null)
				_pattern.Apply(this);
		}

		#endregion // ApplyPattern

		#endregion // IFlow Members

		#region InitializeParent

		/// <summary></summary>
		/// <param name="parent"></param>
		public void InitializeParent(object parent)
		{
			// A null parent is rejected, so once set, Parent is never cleared through this method.
			if (parent == null)
				throw new ArgumentNullException("parent");

			this.parent = parent;
		}

		#endregion // InitializeParent

		#region GetBounds

		/// <summary>Gets default width.</summary>
		/// <param name="composition"></param>
		/// <param name="graphics"></param>
		/// <returns></returns>
		public override Bounds GetBounds(Projection.Composition composition, IGraphics graphics)
		{
			// The result is a minimum and maximum width that already includes the horizontal
			// margins. Fixed gives min = max = value. Max gives min 0 and max equal to the scene
			// width. Relative example: scene 500, margins 10+10, 50% gives max (500-20)*0.5 = 240,
			// so the result is (20, 260). Any constraint is applied to both ends, including the
			// min of 0.
			float min = 0;
			float max = 0;
			float inset = _margins != null ? _margins.Left + _margins.Right : 0;

			switch (_width.Type)
			{
				case WidthType.Fixed:
				{
					min = ((FixedWidth)_width).Value;
					max = min;
					break;
				}
				case WidthType.Relative:
				{
					var relativeWidth = (RelativeWidth)_width;

					max = composition.Scene.Width - inset;
					max *= relativeWidth.Value / 100.0f;

					if (relativeWidth.Constraint != null)
					{
						min = relativeWidth.Constraint.Apply(min);
						max = relativeWidth.Constraint.Apply(max);
					}

					break;
				}
				case WidthType.Max:
				{
					max = composition.Scene.Width - inset;
					break;
				}
				case WidthType.Auto:
				{
					// Auto width takes the largest child minimum and the largest child maximum,
					// then widens both by the paddings and half of each side border's pen width.
					foreach (Element element in _content)
					{
						var childBounds = element.GetBounds(composition, graphics);

						if (min < childBounds.Min)
							min = childBounds.Min;

						if (max < childBounds.Max)
							max = childBounds.Max;
					}

					if (_paddings != null)
						inset += _paddings.Left + _paddings.Right;

					if (BordersResolved.HasLeft
						&& BordersResolved.Left.Pen != null)
						inset += BordersResolved.Left.Pen.Width / 2;

					if (BordersResolved.HasRight
						&& BordersResolved.Right.Pen != null)
						inset += BordersResolved.Right.Pen.Width / 2;

					break;
				}
			}

			return new Bounds(min + inset, max + inset);
		}

		#endregion // GetBounds

		#region Measure

		/// <summary>Measures element.</summary>
		/// <param name="composition"></param>
		/// <param name="graphics"></param>
		/// <param name="mode"></param>
		/// <returns></returns>
		public override MeasureResult Measure(Projection.Composition composition, IGraphics graphics, MeasureMode mode)
		{
			// Width comes first. Relative and Max are taken from the parent scene minus the
			// margins, and Auto fits the bounds to the scene and then removes the margins that
			// GetBounds included. A negative result is clamped to 0.
			Composition body = null;
			Bounds bounds = null;

			float width = 0;

			switch (_width.Type)
			{
				case WidthType.Fixed:
				{
					width = ((FixedWidth)_width).Value;
					break;
				}
				case WidthType.Relative:
				{
					var relativeWidth = (RelativeWidth)_width;

					width = composition.Scene.Width;

					if (_margins != null)
						width -= _margins.Left + _margins.Right;

					width *= relativeWidth.Value / 100.0f;

					if (relativeWidth.Constraint != null)
						width = relativeWidth.Constraint.Apply(width);

					break;
				}
				case WidthType.Max:
				{
					width = composition.Scene.Width;

					if (_margins != null)
						width -= _margins.Left + _margins.Right;

					break;
				}
				case WidthType.Auto:
				{
					bounds = GetBounds(composition, graphics);
					width = bounds.Fit(composition.Scene.Width);

					if (_margins != null)
						width -= _margins.Left + _margins.Right;

					break;
				}
			}

			if (width < 0)
				width = 0;

			// Large placeholder height. It is kept when an auto-height flow is measured in
			// MasterFlush mode, because none of the cases below assign a height then.
			float height = 65535f;

			switch (_height.Type)
			{
				case HeightType.Fixed:
				{
					height = ((FixedHeight)_height).Value;
					break;
				}
				case HeightType.Relative:
				{
					var relativeHeight = (RelativeHeight)_height;

					// Relative and Max heights are based on the space still free in the parent
					// (ResidualHeight), not on its total height.
					height = composition.ResidualHeight;

					if (_margins != null)
						height -= _margins.Top + _margins.Bottom;

					height *= relativeHeight.Value / 100.0f;

					if (relativeHeight.Constraint != null)
						height = relativeHeight.Constraint.Apply(height);

					break;
				}
				case HeightType.Max:
				{
					height = composition.ResidualHeight;

					if (_margins != null)
						height -= _margins.Top + _margins.Bottom;

					break;
				}
				case HeightType.Auto:
				{
					if (mode != MeasureMode.MasterFlush)
					{
						height = composition.ResidualHeight;

						if (_margins != null)
							height -= _margins.Top + _margins.Bottom;
					}

					break;
				}
			}

			if (height < 0)
				height = 0;

			// Each state either moves to the next state or returns. The state is kept between
			// calls, so a call that returned a break resumes from the state set just before that
			// return.
			for (; true;)
			{
				switch (_state)
				{
					// Normal mode first checks that the flow fits. Flush creates a body only if
					// the parent has space left. MasterFlush always creates one.
					case MeasureState.Start:
					{
						_freshBreak = false;

						switch (mode)
						{
							case MeasureMode.Normal:
							{
								_state = MeasureState.CheckOffset;
							}
							break;

							case MeasureMode.Flush:
							{
								if (composition.ResidualHeight > 0)
									_state = MeasureState.Create;
								else
									_state = MeasureState.End;
							}
							break;

							case MeasureMode.MasterFlush:
							{
								_state = MeasureState.Create;
							}
							break;
						}
					}
					break;

					case MeasureState.FreshBreak:
					{
						// Marks that this measurement follows a break, so the flow starts on a
						// fresh area. Layout uses this to decide whether content that still does
						// not fit should be rolled back or forced.
						_freshBreak = true;

						switch (mode)
						{
							case MeasureMode.Normal:
							{
								_state = MeasureState.CheckOffset;
							}
							break;

							case MeasureMode.Flush:
							{
								if (composition.ResidualHeight > 0)
									_state = MeasureState.Create;
								else
									_state = MeasureState.End;
							}
							break;

							case MeasureMode.MasterFlush:
							{
								_state = MeasureState.Create;
							}
							break;
						}
					}
					break;

					case MeasureState.CheckOffset:
					{
						// Required space is the vertical margins plus the explicit height; auto
						// height adds nothing here. Example: fixed height 100, margins 5+5,
						// residual 80 gives 110 > 80, so the flow breaks before itself and resumes
						// in FreshBreak.
						float heightSum = _margins != null ? _margins.Top + _margins.Bottom : 0;

						if (_height.Type != HeightType.Auto)
							heightSum += height;

						if (composition.ResidualHeight < heightSum)
						{
							_state = MeasureState.FreshBreak;
							return MeasureResult.BreakBefore;
						}
						
						_state = MeasureState.Create;
					}
					break;

					case MeasureState.Create:
					{
						// The body starts at the parent scene's origin. Without a panel it is
						// pushed below the parent's used height and inset by the margins; with a
						// panel, the Left, Top and Angle attached to this flow position it
						// instead.
						body = new Composition();

						// Relationships.
						body.Parent = composition;

						// Bounds.
						body.Left = composition.Scene.Left;
						body.Top = composition.Scene.Top;

						// Size.
						body.Width = width;
						body.Height = height;

						// Decoration.
						body.Borders = BordersResolved;
						body.Margins = _margins;
						body.Paddings = _paddings;
						body.Background = _background;

						// Place.
						if (_panel == null)
						{
							if (_margins != null)
							{
								body.Left += _margins.Left;
								body.Top += composition.ActiveHeight + _margins.Top;
							}
							else
							{
								body.Top += composition.ActiveHeight;
							}
						}
						else
						{
							PropertyCollection props = _panel.AttachedProperties[this];

							body.Left += props.GetValue("Left", 0f);
							body.Top += props.GetValue("Top", 0f);

							body.RotationAngle = props.GetValue("Angle", 0f);
						}

						// Reset
						body.ResetScene();

						#region Composing

						// Column widths are worked out in two passes. The first pass sums the
						// fixed columns and the preferred widths of the flexible columns. The
						// second pass sizes each flexible column to its share of the space that is
						// left once the fixed columns are taken out.
						if (_columns.Count > 0)
						{
							float fixedSummaryWidth = 0;
							float relativeSummaryWidth = 0;

							foreach (FlowColumn column in _columns)
							{
								FlowColumn col = column;

								float insets = col.MarginsResolved.Left + col.MarginsResolved.Right;

								switch (col.Width.Type)
								{
									case WidthType.Fixed:
									{
										fixedSummaryWidth += ((FixedWidth)col.Width).Value + insets;
										break;
									}
									case WidthType.Relative:
									{
										var relativeWidth = (RelativeWidth)col.Width;

										float colWidth = (composition.Scene.Width - insets) * relativeWidth.Value / 100.0f;

										if (relativeWidth.Constraint != null)
											colWidth = relativeWidth.Constraint.Apply(colWidth);

										relativeSummaryWidth += colWidth + insets;

										break;
									}
									case WidthType.Max:
									{
										relativeSummaryWidth += composition.Scene.Width;
										break;
									}
									case WidthType.Auto:
									{
										// Every auto column uses this flow's own maximum bound, so
										// all auto columns get the same preferred width.
										if (bounds == null)
											bounds = GetBounds(composition, graphics);

										relativeSummaryWidth += bounds.Max;
										break;
									}
								}
							}

							// Example: body scene 600, one fixed column of 100, two 50% columns on
							// a parent scene of 600, no column margins. The flexible sum is 600
							// and free is 500, so each relative column gets 300*500/600 = 250.
							float freeWidth = body.Scene.Width - fixedSummaryWidth;
							if (freeWidth < 0)
								freeWidth = 0;

							// Assignment of a width for flexible columns.
							foreach (FlowColumn column in _columns)
							{
								FlowColumn col = column;

								float insets = col.MarginsResolved.Left + col.MarginsResolved.Right;

								switch (col.Width.Type)
								{
									case WidthType.Fixed:
									{
										col.ActiveWidth = ((FixedWidth)col.Width).Value;
										break;
									}
									case WidthType.Relative:
									{
										// Guards the division. When the flexible sum is 0,
										// ActiveWidth keeps whatever value the column already had.
										if (relativeSummaryWidth > 0)
										{
											var relativeWidth = (RelativeWidth)col.Width;

											float colWidth = (composition.Scene.Width - insets) * relativeWidth.Value / 100.0f;

											if (relativeWidth.Constraint != null)
												colWidth = relativeWidth.Constraint.Apply(colWidth);

											float relWidth = colWidth + insets;

											col.ActiveWidth = relWidth * freeWidth / relativeSummaryWidth - insets;
										}

										break;
									}
									case WidthType.Max:
									{
										if (relativeSummaryWidth > 0)
											col.ActiveWidth = composition.Scene.Width * freeWidth / relativeSummaryWidth - insets;
										break;
									}
									case WidthType.Auto:
									{
										if (relativeSummaryWidth > 0)
											col.ActiveWidth = bounds.Max * freeWidth / relativeSummaryWidth - insets;
										break;
									}
								}
							}
						}

						#endregion // Composing

						// Only normal-mode auto-height flows go through Layout, which can stop at
						// breaks. Explicit heights and the flush modes go to Flush, which places
						// all remaining content in this one body.
						if (mode == MeasureMode.Normal
							&& _height.Type == HeightType.Auto)
							_state = MeasureState.Layout;
						else
							_state = MeasureState.Flush;
					}
					break;

					case MeasureState.Layout:
					{
						bool stop = false;

						if (_columns.Count > 0)
						{
							bool flowBreak = false;

							// Works on a local copy, so _marker is changed only when the layout is
							// kept. A keep-solid rollback returns with _marker still at the first
							// element of this attempt.
							int marker = _marker;
							int upper = _content.Count;

							int j = 0;
							int length = _columns.Count;

							FlowColumn column = _columns[j];
							// Creating the column body also appends it to the body's content, so
							// every column created here takes part in the height pass below.
							Composition columnBody = CreateColumnBody(body, column);

							if (_keepSolid)
							{
								while (!stop && marker < upper)
								{
									var element = _content[marker];
									if (element.Type == ElementType.FlowColumnBreak)
										flowBreak = true;
									else
										flowBreak = false;

									var result = element.Measure(columnBody, graphics, MeasureMode.Normal);
									if (flowBreak || result == MeasureResult.BreakBefore || result == MeasureResult.ContentBreak)
									{
										// When a keep-solid flow hits a break in its last column
										// on an area that is not fresh, every element from _marker
										// up to the current one is reset, and the whole flow is
										// moved to the next area.
										if (!_freshBreak && j == length - 1)
										{
											int i = _marker;
											for (; i <= marker; i++)
											{
												element = _content[i];
												element.Reset();
											}

											_state = MeasureState.FreshBreak;
											return MeasureResult.BreakBefore;
										}

										// A column break is used up by the switch to the next
										// column; any other element stays at marker, so it is
										// measured again in that column.
										if (flowBreak)
											marker++;

										stop = true;

										if (++j < length)
										{
											// Moves the scene past the finished column, including
											// its margins, so the next column body starts to its
											// right.
											body.Scene.Left += column.ActiveWidth + column.MarginsResolved.Left + column.MarginsResolved.Right;

											column = _columns[j];
											columnBody = CreateColumnBody(body, column);

											stop = false;

											// An element that broke before itself is reset so it
											// is measured from the start in the new column; one
											// that broke partway keeps its state and continues
											// there.
											if (result == MeasureResult.BreakBefore)
												element.Reset();
										}
									}
									else
									{
										if (result == MeasureResult.Ok ||
										    result == MeasureResult.PageBreak)
										{
											marker++;
										}
									}
								}
							}
							else
							{
								// Stays true only until the first element fits, so the forcing
								// rule below applies only to the first element on a fresh area.
								bool breakBefore = _freshBreak;

								while (!stop && marker < upper)
								{
									var element = _content[marker];
									if (element.Type == ElementType.FlowColumnBreak)
										flowBreak = true;
									else
										flowBreak = false;

									var result = element.Measure(columnBody, graphics, MeasureMode.Normal);
									if (flowBreak || result != MeasureResult.Ok)
									{
										// Empty fresh page to identify a blank element.
										if (breakBefore
										    && result == MeasureResult.BreakBefore
										    && j == length - 1)
										{
											// The element does not fit even on a fresh area in the
											// last column, so it is flushed here and skipped.
											// Without this, it would break before itself on every
											// area.
											element.Measure(columnBody, graphics, MeasureMode.Flush);
											marker++;

											if (_content.Count > marker)
												stop = true;
										}
										else
										{
											// A page break is used up, and it stops the layout
											// without moving to another column.
											if (flowBreak ||
											    result == MeasureResult.PageBreak)
												marker++;

											stop = true;

											if (result != MeasureResult.PageBreak)
											{
												if (++j < length)
												{
													body.Scene.Left += column.ActiveWidth + column.MarginsResolved.Left + column.MarginsResolved.Right;

													column = _columns[j];
													columnBody = CreateColumnBody(body, column);

													stop = false;

													if (result == MeasureResult.BreakBefore)
														element.Reset();
												}
											}
										}
									}
									else
									{
										marker++;
										breakBefore = false;
									}
								}
							}

							bool empty = true;

							// Creates bodies for any columns not yet reached, so body.Content
							// holds one composition per column in order; the alignment loop relies
							// on this when it pairs each composition with _columns[j].
							j++;
							for (; j < length; j++)
							{
								body.Scene.Left += column.ActiveWidth + column.MarginsResolved.Left + column.MarginsResolved.Right;

								column = _columns[j];
								columnBody = CreateColumnBody(body, column);
							}

							// Column state
							float maxSize = 0;

							// Each column shrinks to its used height, and the tallest column plus
							// its vertical margins sets the height of the whole band. Example:
							// columns using 120 and 80 with no margins give maxSize 120.
							foreach (Area area in body.Content)
							{
								Area column2 = area;

								if (column2 is Composition)
									column2.Height -= ((Composition)column2).ResidualHeight;

								if (!column2.Empty)
									empty = false;

								float sizeSum = column2.Height + column2.MarginsResolved.Top + column2.MarginsResolved.Bottom;

								if (maxSize < sizeSum)
									maxSize = sizeSum;
							}

							body.ActiveHeight += maxSize;

							j = 0;
							foreach (Area area in body.Content)
							{
								Area column2 = area;
								// Every column is then stretched to that shared height, so column
								// borders and backgrounds line up before alignment is applied
								// inside each column.
								column2.Height = maxSize - column2.MarginsResolved.Top - column2.MarginsResolved.Bottom;

								if (column2 is Composition)
								{
									column2.ResetScene();

									FlowColumn c = _columns[j];
									var compToAlign = (Composition)column2;

									Infragistics.Documents.Reports.Report.Projection.Composition.AlignHorizontal(compToAlign, c.AlignmentResolved, Layout.Vertical);
									Infragistics.Documents.Reports.Report.Projection.Composition.AlignVertical(compToAlign, c.AlignmentResolved, Layout.Vertical);

									j++;
								}
							}

							// If no column received content, the body is dropped and the parent's
							// used height is left unchanged.
							if (!empty)
							{
								composition.Content.Add(body);

								if (body.ResidualHeight > 0)
									body.Height -= body.ResidualHeight;

								// A panel positions the flow itself, so only a flow without a
								// panel takes up vertical space in the parent.
								if (_panel == null)
								{
									composition.ActiveHeight += body.Height;

									if (_margins != null)
										composition.ActiveHeight += _margins.Top + _margins.Bottom;
								}

								body.ResetScene();
								Infragistics.Documents.Reports.Report.Projection.Composition.AlignHorizontal(body, AlignmentResolved, Layout.Horizontal);
							}

							_marker = marker;
						}
						else
						{
							int marker = _marker;

							if (_keepSolid)
							{
								// Keep-solid row layout: BreakBefore from ComposeRows means no row
								// was completed, so the whole flow moves to the next area.
								MeasureResult result = ComposeRows(body, graphics, _content, ref marker, MeasureMode.Normal);

								if (result == MeasureResult.BreakBefore)
								{
									_state = MeasureState.FreshBreak;
									return MeasureResult.BreakBefore;
								}

								if (result == MeasureResult.ContentBreak)
								{
									if (!_freshBreak)
									{
										int i = _marker;
										// marker can already point past the last element after a
										// trailing page break, so the bound check keeps the reset
										// loop inside the list.
										for (; i <= marker && i < _content.Count; i++)
										{
											var element = _content[i];
											element.Reset();
										}

										_state = MeasureState.FreshBreak;
										return MeasureResult.BreakBefore;
									}

									// On a fresh area, the partial rows are kept and the rest
									// continues on the next area, because moving again would not
									// give more space.
									stop = true;
								}
							}
							else
							{
								var result = ComposeRows(body, graphics, _content, ref marker, MeasureMode.Normal);
								if (result != MeasureResult.Ok)
								{
									if (_freshBreak
									    && result == MeasureResult.BreakBefore)
									{
										// Nothing fits even on a fresh area, so the rows are
										// discarded and built again from the same marker in Flush
										// mode, which places the content anyway.
										body.Content.Clear();

										ComposeRows(body, graphics, _content, ref marker, MeasureMode.Flush);
									}
									else
									{
										if (result == MeasureResult.BreakBefore)
										{
											_state = MeasureState.FreshBreak;
											return MeasureResult.BreakBefore;
										}

										// A content or page break keeps the rows already built and
										// asks the caller to continue on a fresh area.
										stop = true;
									}
								}
							}

							bool empty = body.Content.Count == 0;
							if (!empty)
							{
								composition.Content.Add(body);

								if (body.ResidualHeight > 0)
									body.Height -= body.ResidualHeight;

								if (_panel == null)
								{
									composition.ActiveHeight += body.Height;

									if (_margins != null)
										composition.ActiveHeight += _margins.Top + _margins.Bottom;
								}

								body.ResetScene();

								foreach (Area area in body.Content)
								{
									Area element = area;

									if (element is Composition)
									{
										element.ResetScene();
										Infragistics.Documents.Reports.Report.Projection.Composition.AlignHorizontal((Composition)element, AlignmentResolved, Layout.Horizontal);
										Infragistics.Documents.Reports.Report.Projection.Composition.AlignVertical((Composition)element, AlignmentResolved, Layout.Horizontal);
									}
								}
							}

							_marker = marker;
						}

						// Resuming in FreshBreak makes the next call start from the saved marker,
						// treating that area as fresh.
						if (stop)
						{
							_state = MeasureState.FreshBreak;
							return MeasureResult.ContentBreak;
						}
						
						_state = MeasureState.End;
					}
					break;

					case MeasureState.Flush:
					{
						// Flush places all remaining content without returning a break. Once the
						// last column is used up, the remaining elements are measured in
						// MasterFlush mode inside it.
						if (_columns.Count > 0)
						{
							int marker = _marker;
							int upper = _content.Count;

							int j = 0;
							int length = _columns.Count;

							FlowColumn column = _columns[j];
							Composition columnBody = CreateColumnBody(body, column);

							bool flowBreak = false;
							MeasureMode measureMode = MeasureMode.Normal;

							while (marker < upper)
							{
								var element = _content[marker];
								if (element.Type == ElementType.FlowColumnBreak)
									flowBreak = true;
								else
									flowBreak = false;

								var result = element.Measure(columnBody, graphics, measureMode);
								if (flowBreak || result != MeasureResult.Ok)
								{
									if (flowBreak ||
									    result == MeasureResult.PageBreak)
									{
										marker++;
									}

									if (result != MeasureResult.PageBreak)
									{
										if (++j < length)
										{
											body.Scene.Left += column.ActiveWidth + column.MarginsResolved.Left + column.MarginsResolved.Right;

											column = _columns[j];
											columnBody = CreateColumnBody(body, column);
										}
										else
										{
											measureMode = MeasureMode.MasterFlush;
										}
									}
								}
								else
								{
									marker++;
								}
							}

							j++;
							for (; j < length; j++)
							{
								body.Scene.Left += column.ActiveWidth + column.MarginsResolved.Left + column.MarginsResolved.Right;

								column = _columns[j];
								columnBody = CreateColumnBody(body, column);
							}

							// Column state
							float maxSize = 0;

							// With an explicit height, columns fill the inner height. Example:
							// body 200, paddings 10+10, top and bottom pens 2 gives 200-20-1-1 =
							// 178.
							if (_height.Type != HeightType.Auto)
							{
								maxSize = body.Height;

								if (_paddings != null)
									maxSize -= _paddings.Top + _paddings.Bottom;

								if (BordersResolved != null)
								{
									if (BordersResolved.HasTop
									    && BordersResolved.Top.Pen != null)
										maxSize -= BordersResolved.Top.Pen.Width / 2;

									if (BordersResolved.HasBottom
									    && BordersResolved.Bottom.Pen != null)
										maxSize -= BordersResolved.Bottom.Pen.Width / 2;
								}
							}
							else
							{
								foreach (Area area in body.Content)
								{
									Area column2 = area;

									if (column2 is Composition)
										column2.Height -= ((Composition)column2).ResidualHeight;

									float sizeSum = column2.Height + column2.MarginsResolved.Top + column2.MarginsResolved.Bottom;

									if (maxSize < sizeSum)
										maxSize = sizeSum;
								}
							}

							body.ActiveHeight += maxSize;

							j = 0;
							foreach (Area area in body.Content)
							{
								Area column2 = area;
								column2.Height = maxSize - column2.MarginsResolved.Top - column2.MarginsResolved.Bottom;

								if (column2 is Composition)
								{
									column2.ResetScene();

									FlowColumn c = _columns[j];
									var compToAlign = (Composition)column2;

									Infragistics.Documents.Reports.Report.Projection.Composition.AlignHorizontal(compToAlign, c.AlignmentResolved, Layout.Vertical);
									Infragistics.Documents.Reports.Report.Projection.Composition.AlignVertical(compToAlign, c.AlignmentResolved, Layout.Vertical);

									j++;
								}
							}

							// Final composition stuff
							composition.Content.Add(body);

							// Only an auto-height body is trimmed to its used height; an explicit
							// height is kept even if content ends early.
							if (_height.Type == HeightType.Auto)
							{
								if (body.ResidualHeight > 0)
									body.Height -= body.ResidualHeight;
							}

							if (_panel == null)
							{
								composition.ActiveHeight += body.Height;

								if (_margins != null)
									composition.ActiveHeight += _margins.Top + _margins.Bottom;
							}

							body.ResetScene();
							Infragistics.Documents.Reports.Report.Projection.Composition.AlignHorizontal(body, AlignmentResolved, Layout.Horizontal);

							_marker = marker;
						}
						else
						{
							int marker = _marker;

							// MasterFlush makes ComposeRows treat page breaks as row breaks and
							// place every remaining element.
							ComposeRows(body, graphics, _content, ref marker, MeasureMode.MasterFlush);

							composition.Content.Add(body);

							if (_height.Type == HeightType.Auto)
							{
								if (body.ResidualHeight > 0)
									body.Height -= body.ResidualHeight;
							}

							if (_panel == null)
							{
								composition.ActiveHeight += body.Height;

								if (_margins != null)
									composition.ActiveHeight += _margins.Top + _margins.Bottom;
							}

							body.ResetScene();

							foreach (Area area in body.Content)
							{
								Area element = area;

								if (element is Composition)
								{
									element.ResetScene();

									Infragistics.Documents.Reports.Report.Projection.Composition.AlignHorizontal((Composition)element, AlignmentResolved, Layout.Horizontal);
									Infragistics.Documents.Reports.Report.Projection.Composition.AlignVertical((Composition)element, AlignmentResolved, Layout.Horizontal);
								}
							}

							_marker = marker;
						}

						_state = MeasureState.End;
					}
					break;

					case MeasureState.End:
					{
						return MeasureResult.Ok;
					}
				}
			}
		}

		#endregion // Measure

		#region Process

		/// <summary>Processes local elements.</summary>
		/// <param name="visitor"></param>
		public override void Process(Visitor visitor)
		{
			// The visitor sees this flow first, then its columns, then the content in order, and
			// finally the exit call.
			visitor.Process(this);

			foreach (FlowColumn column in _columns)
				column.Process(visitor);

			foreach (Element element in _content)
				element.Process(visitor);

			visitor.Exit(this);
		}

		#endregion // Process

		#region Reset

		/// <summary></summary>
		public override void Reset()
		{
			foreach (FlowColumn column in _columns)
				column.Reset();

			foreach (Element element in _content)
				element.Reset();

			// Rewinding the marker makes the next measurement start again from the first child.
			_marker = 0;

			base.Reset();
		}

		#endregion // Reset

		#region Private

		#region ComposeRows

		/// <summary>
		/// Packs elements left to right into rows as wide as the body. An element that would push
		/// the running width past the body width starts a new row, unless it is the first in its
		/// row; an oversized element therefore gets a row of its own instead of never being placed.
		/// marker moves only when a row is completed or a break is passed, so the current row is
		/// all-or-nothing. Example: width 300 and three elements 120 wide fit two per row, because
		/// the third brings the sum to 360.
		/// </summary>
		private static MeasureResult ComposeRows(Composition body, IGraphics graphics, ElementCollection content, ref int marker, MeasureMode mode)
		{
			float width = body.Scene.Width;

			float summaryWidth = 0;
			float rowHeight = 0;

			// The row is appended to the body as soon as it is created, which is why an empty row
			// has to be removed explicitly later.
			Composition row = CreateRowBody(body);

			int ordinal = 0;

			int k = marker;
			int upper = content.Count;
			while (k < upper)
			{
				var element = content[k];

				if (element.Type == ElementType.FlowRowBreak
				    || element.Type == ElementType.PageBreak)
				{
					if (row.Content.Count > 0)
					{
						row.Height = rowHeight;
						body.ActiveHeight += rowHeight;
					}
					else
					{
						body.Content.RemoveAt(body.Content.Count - 1);
					}

					k++;
					marker = k;

					// In normal mode a page break ends the composition with marker already past
					// it, so it is not met again. In flush modes it only ends the row.
					if (mode == MeasureMode.Normal
					    && element.Type == ElementType.PageBreak)
						return MeasureResult.ContentBreak;

					ordinal = 0;
					summaryWidth = 0;
					rowHeight = 0;

					row = CreateRowBody(body);
				}
				else
				{
					// Snippet width.
					IBlock block = null;
					if (element is IBlock)
						block = (IBlock)element;

					float elementWidth = 0;
					// Width comes from the element's fitted bounds minus its margins; elements
					// that are not blocks count as zero width.
					if (block != null)
						elementWidth = block.GetBounds(body, graphics).Fit(width) - block.MarginsResolved.Left - block.MarginsResolved.Right;

					summaryWidth += elementWidth;

					// Actual width.
					if (block != null)
						summaryWidth += block.MarginsResolved.Left + block.MarginsResolved.Right;

					if (summaryWidth <= width
					    || ordinal == 0)
					{
						switch (element.Measure(row, graphics, mode))
						{
							case MeasureResult.Ok:
							{
								if (rowHeight < row.ActiveHeight)
									rowHeight = row.ActiveHeight;

								row.Scene.Left += elementWidth;

								if (block != null)
									row.Scene.Left += block.MarginsResolved.Left + block.MarginsResolved.Right;

								// Clearing the row's used height makes each element's measurement
								// start at the row top, so rowHeight tracks the tallest element
								// rather than a stack of them.
								row.ActiveHeight = 0;

								k++;
								ordinal++;
							}
							break;

							case MeasureResult.BreakBefore:
							case MeasureResult.ContentBreak:
							{
								// The unfinished row is removed and the elements in it are reset,
								// from marker through k. If no earlier row survives, nothing was
								// placed and the result is BreakBefore.
								body.Content.RemoveAt(body.Content.Count - 1);

								int i = marker;
								for (; i <= k; i++)
								{
									element = content[i];
									element.Reset();
								}

								if (body.Content.Count == 0)
									return MeasureResult.BreakBefore;
								return MeasureResult.ContentBreak;
							}
						}
					}
					else
					{
						// The row closes without advancing k, so the element that overflowed is
						// tried again as the first element of the next row.
						row.Height = rowHeight;
						body.ActiveHeight += rowHeight;

						marker = k;

						ordinal = 0;
						summaryWidth = 0;
						rowHeight = 0;

						row = CreateRowBody(body);
					}
				}
			}

			if (row.Content.Count > 0)
			{
				row.Height = rowHeight;
				body.ActiveHeight += rowHeight;
			}
			else
			{
				body.Content.RemoveAt(body.Content.Count - 1);
			}

			marker = k;
			return MeasureResult.Ok;
		}

		#endregion // ComposeRows

		#region CreateColumnBody

		/// <summary></summary>
		/// <param name="composition"></param>
		/// <param name="column"></param>
		/// <returns></returns>
		private static Composition CreateColumnBody(Composition composition, FlowColumn column)
		{
			// The column body starts below the used height of the flow body and is inset by the
			// column margins. Its left edge follows the scene's Left, which Measure moves forward
			// for each column.
			Composition body = new Composition();

			body.Left = composition.Scene.Left + column.MarginsResolved.Left;
			body.Top = composition.Scene.Top + composition.ActiveHeight + column.MarginsResolved.Top;
			body.Width = column.ActiveWidth;
			body.Height = composition.ResidualHeight - column.MarginsResolved.Top - column.MarginsResolved.Bottom;

			body.Borders = column.Borders;
			body.Margins = column.MarginsResolved;
			body.Paddings = column.Paddings;
			body.Background = column.Background;

			body.ResetScene();

			composition.Content.Add(body);
			body.Parent = composition;

			return body;
		}

		#endregion // CreateColumnBody

		#region CreateRowBody

		/// <summary></summary>
		/// <param name="composition"></param>
		/// <returns></returns>
		private static Composition CreateRowBody(Composition composition)
		{
			Composition body = new Composition();

			// Each row is marked fake and spans the full body width from the current used height.
			// It is appended immediately, so callers must remove it if it stays empty.
			body.Fake = true;

			body.Left = composition.Scene.Left;
			body.Top = composition.Scene.Top + composition.ActiveHeight;
			body.Width = composition.Scene.Width;
			body.Height = composition.ResidualHeight;

			body.ResetScene();

			composition.Content.Add(body);
			body.Parent = composition;

			return body;
		}

		#endregion // CreateRowBody

		#endregion // Private

		#endregion // Methods
	}

	#endregion // Flow
}
