/*
 * Holds child elements in _content and lays them out sideways on the page. Each Add method appends
 * one new element, and most of them also set this rotator as the element's parent. Measure first
 * works out the block's width and height from the _width and _height settings, with Auto height
 * taken from the children's bounds. It then runs the inherited _state machine: check that the
 * whole block fits, build an outer composition and an inner one with swapped sizes, measure every
 * child into the inner one, then place and turn the inner one and map the alignment. After a
 * BreakBefore, _state is left at FreshBreak, so the next call resumes from there.
 */
using System;
using Infragistics.Documents.Reports.Report.Index;
using Infragistics.Documents.Reports.Report;
using Infragistics.Documents.Reports.Report.Band;
using Infragistics.Documents.Reports.Report.Flow;
using Infragistics.Documents.Reports.Report.Grid;
using Infragistics.Documents.Reports.Report.List;
using Infragistics.Documents.Reports.Report.Projection;
using Infragistics.Documents.Reports.Report.Projection.QuickText;
using Infragistics.Documents.Reports.Report.QuickList;
using Infragistics.Documents.Reports.Report.QuickTable;
using Infragistics.Documents.Reports.Report.QuickText;
using Infragistics.Documents.Reports.Report.Table;
using Infragistics.Documents.Reports.Report.Text;
using Infragistics.Documents.Reports.Report.Tree;
using Infragistics.Documents.Reports.Graphics;

namespace Infragistics.Documents.Reports.Report
{
	/// <summary>
	/// Lays out its children in a frame turned a quarter turn. The children are measured with width
	/// and height swapped, then turned by +90 degrees when Backward is set, or by -90 degrees
	/// otherwise.
	/// </summary>
	internal class Rotator : DecoratedBlock, IRotator
	{
		public Rotator(Report report)
			: base(report)
		{
			_content = new ElementCollection();
		}


		/// <summary>
		/// Reading this property creates and stores a ContentAlignment the first time. Setting it
		/// to null brings back that behaviour, so the next read creates a fresh instance.
		/// </summary>
		public ContentAlignment Alignment
		{
			get
			{
				if (_alignment == null)
					_alignment = new ContentAlignment();

				return _alignment;
			}
			set
			{
				_alignment = value;
			}
		}

		/// <summary>
		/// Reads the alignment without creating it, unlike Alignment, which creates and stores one
		/// on first access.
		/// </summary>
		internal ContentAlignment AlignmentResolved
		{
			get
			{
				// DefaultAlignment is one static instance shared by every rotator, so a change to
				// it would affect all rotators that have no alignment of their own.
				if (_alignment == null) return DefaultAlignment;
				return _alignment;
			}
		}

		/// <summary>
		/// Measure reads this flag twice: once to choose the inner origin and rotation angle, and
		/// once to decide how the alignment is mapped.
		/// </summary>
		public bool Backward
		{
			get
			{
				return _backward;
			}
			set
			{
				_backward = value;
			}
		}

		public object Parent
		{
			get
			{
				return parent;
			}
		}

		/// <summary>
		/// Children are measured, visited and reset in the order they were added to _content.
		/// </summary>
		public IBand AddBand()
		{
			Band.Band element = new Band.Band(_report);
			_content.Add(element);
			element.InitializeParent(this);
			return element;
		}

		public ICanvas AddCanvas()
		{
			Canvas element = new Canvas(_report);
			_content.Add(element);
			element.InitializeParent(this);
			return element;
		}

		/// <summary>
		/// A condition is registered both with its container and in this content. No parent is set
		/// on it, unlike most other added elements.
		/// </summary>
		public ICondition AddCondition(IContainer container, bool fit)
		{
			if (container == null) throw new ArgumentNullException("container");

			// The explicit cast throws InvalidCastException if the IContainer passed in is not a
			// Container.
			Container realContainer = (Container)container;

			Condition element = new Condition(_report, realContainer, fit);
			realContainer.Conditions.Add(element);

			_content.Add(element);
			return element;
		}

		public IContainer AddContainer(string name)
		{
			if (name == null) throw new ArgumentNullException("name");

			Container element = new Container(_report, name);

			_content.Add(element);
			element.InitializeParent(this);

			return element;
		}

		public IFlow AddFlow()
		{
			Flow.Flow element = new Flow.Flow(_report);
			_content.Add(element);
			element.InitializeParent(this);
			return element;
		}

		/// <summary>
		/// Gap, Metafile, Rule, Stretcher and Condition are added without InitializeParent being
		/// called on them.
		/// </summary>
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
			element.InitializeParent(this);
			return element;
		}

		public IGroup AddGroup()
		{
			Group element = new Group(_report);
			_content.Add(element);
			element.InitializeParent(this);
			return element;
		}

		public IImage AddImage(Graphics.Image image)
		{
			if (image == null) throw new ArgumentNullException("image");

			Image element = new Image(_report, image);
			_content.Add(element);
			element.InitializeParent(this);
			return element;
		}

		public IList AddList()
		{
			List.List element = new List.List(_report);
			_content.Add(element);
			element.InitializeParent(this);
			return element;
		}

		public IMetafile AddMetafile(Graphics.Metafile metafile)
		{
			if (metafile == null) throw new ArgumentNullException("metafile");

			Metafile element = new Metafile(_report, metafile);
			_content.Add(element);
			return element;
		}

		public IQuickImage AddQuickImage(Graphics.Image image)
		{
			if (image == null) throw new ArgumentNullException("image");

			QuickImage element = new QuickImage(_report, image);
			_content.Add(element);
			element.InitializeParent(this);
			return element;
		}

		public QuickList.IQuickList AddQuickList()
		{
			QuickList.QuickList element = new QuickList.QuickList(_report);
			_content.Add(element);
			element.InitializeParent(this);
			return element;
		}

		public QuickTable.IQuickTable AddQuickTable()
		{
			QuickTable.QuickTable element = new QuickTable.QuickTable(_report);
			_content.Add(element);
			element.InitializeParent(this);
			return element;
		}

		public QuickText.IQuickText AddQuickText(string text)
		{
			if (text == null) throw new ArgumentNullException("text");

			QuickText.QuickText element = new QuickText.QuickText(_report, text);
			_content.Add(element);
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
			element.InitializeParent(this);
			return element;
		}

		public IStretcher AddStretcher()
		{
			Stretcher element = new Stretcher(_report);
			_content.Add(element);
			return element;
		}

		public Table.ITable AddTable()
		{
			Table.Table element = new Table.Table(_report);
			_content.Add(element);
			element.InitializeParent(this);
			return element;
		}

		public Text.IText AddText()
		{
			Text.Text element = new Text.Text(_report);
			_content.Add(element);
			element.InitializeParent(this);
			return element;
		}

		public Tree.ITree AddTree()
		{
			Tree.Tree element = new Tree.Tree(_report);
			_content.Add(element);
			element.InitializeParent(this);
			return element;
		}

		public void InitializeParent(object parent)
		{
			// Each call replaces the stored parent. Only null is rejected.
			if (parent == null) throw new ArgumentNullException("parent");
			this.parent = parent;
		}


		public override Bounds GetBounds(Composition composition, Graphics.IGraphics graphics)
		{
			#region Get Width

			float min = 0;
			float max = 0;

			float horizontal = _margins != null ? _margins.Left + _margins.Right : 0;

			// Any width type not listed here leaves both min and max at 0.
			switch (_width.Type)
			{
				case WidthType.Fixed:
					FixedWidth fw = (FixedWidth)_width;

					// A fixed width gives equal min and max, whatever the scene width.
					min = fw.Value;
					max = min;

					break;

				case WidthType.Relative:
					RelativeWidth rw = (RelativeWidth)_width;

					// For example, a Relative value of 50 with a scene width of 400 and margins of
					// 10 on each side gives max = 380 * 0.5 = 190. The result is then Bounds(20,
					// 210). The min stays 0 unless the constraint raises it.
					max = composition.Scene.Width - horizontal;
					max *= rw.Value / 100;

					if (rw.Constraint != null)
					{
						min = rw.Constraint.Apply(min);
						max = rw.Constraint.Apply(max);
					}

					break;

				case WidthType.Max:
				case WidthType.Auto:
					max = composition.Scene.Width - horizontal;
					break;
			}

			#endregion

			// Margins are added back, so the bounds cover the outer size. With Max or Auto, the
			// minimum is only the margins.
			return new Bounds(min + horizontal, max + horizontal);
		}

		/// <summary>
		/// Width and height are worked out again on every call, before the state machine runs. A
		/// retry after BreakBefore therefore uses the new page's scene width and residual height.
		/// </summary>
		public override MeasureResult Measure(Composition composition, Graphics.IGraphics graphics, MeasureMode mode)
		{
			Projection.Composition outer = null;
			Projection.Composition inner = null;

			#region Apply width constraints

			float width = 0;

			switch (_width.Type)
			{
				case WidthType.Fixed:
					FixedWidth fw = (FixedWidth)_width;
					width = fw.Value;

					break;

				case WidthType.Relative:
					RelativeWidth rw = (RelativeWidth)_width;

					width = composition.Scene.Width;

					if (_margins != null)
						width -= _margins.Left + _margins.Right;

					// For example, a scene width of 500 with margins of 20 and 30 and a value of
					// 50 gives (500 - 50) * 0.5 = 225, before any constraint is applied.
					width *= rw.Value / 100;

					if (rw.Constraint != null)
						width = rw.Constraint.Apply(width);

					break;

				case WidthType.Max:
				case WidthType.Auto:
					width = composition.Scene.Width;

					if (_margins != null)
						width -= _margins.Left + _margins.Right;

					break;
			}

			// A negative value can arise when margins exceed the scene width.
			if (width < 0)
				width = 0;

			#endregion

			#region Apply height constraints

			float height = 0;

			switch (_height.Type)
			{
				case HeightType.Fixed:
					FixedHeight fh = (FixedHeight)_height;
					height = fh.Value;
					break;

				case HeightType.Relative:
					RelativeHeight rh = (RelativeHeight)_height;

					// Relative height is a share of the height left on the page, not of the scene.
					// For example, a residual of 300 with margins of 10 and 10 at 50 gives 140.
					height = composition.ResidualHeight;

					if (_margins != null)
						height -= _margins.Top + _margins.Bottom;

					height *= rh.Value / 100;

					if (rh.Constraint != null)
						height = rh.Constraint.Apply(height);

					break;

				case HeightType.Max:
					// Max height plus the margins equals the residual height exactly, so
					// CheckOffset then lets the block through.
					height = composition.ResidualHeight;

					if (_margins != null)
						height -= _margins.Top + _margins.Bottom;

					break;

				// Auto height is the largest maximum width that any child reports, plus vertical
				// paddings and half of each border pen. The children run sideways, so their width
				// becomes this height.
				case HeightType.Auto:

					#region Get height

					float margin = 0;

					if (_paddings != null)
						margin += _paddings.Top + _paddings.Bottom;

					if (BordersResolved.HasTop && BordersResolved.Top.Pen != null)
						margin += BordersResolved.Top.Pen.Width / 2;

					if (BordersResolved.HasBottom && BordersResolved.Bottom.Pen != null)
						margin += BordersResolved.Bottom.Pen.Width / 2;

					// Bounds are taken against the outer composition, not the inner one. With no
					// children, Auto height stays 0 and the paddings and borders are not added.
					// For example, children with a max of 120 and 200 and a margin of 10 give a
					// height of 210.
					foreach (Element element in _content)
					{
						Bounds bounds = element.GetBounds(composition, graphics);

						if (height < bounds.Max + margin)
							height = bounds.Max + margin;
					}

					#endregion

					break;
			}

			if (height < 0)
				height = 0;

			#endregion

			// Each state either sets the next _state and breaks out to loop again, or returns to
			// the caller.
			while (true)
			{
				switch (_state)
				{
					#region MeasureState.Start
					case MeasureState.Start:

						_freshBreak = false;

						// Unlike QuickText, both flush modes skip placement when no height is
						// left.
						switch (mode)
						{
							case MeasureMode.Normal:
								_state = MeasureState.CheckOffset;
								break;
							case MeasureMode.Flush:
							case MeasureMode.MasterFlush:
								// When no height is left, End returns Ok and nothing is placed.
								if (composition.ResidualHeight > 0)
									_state = MeasureState.Create;
								else
									_state = MeasureState.End;
								break;
						}

						break;
					#endregion
					#region MeasureState.FreshBreak
					case MeasureState.FreshBreak:

						_freshBreak = true;

						switch (mode)
						{
							case MeasureMode.Normal:
								_state = MeasureState.CheckOffset;
								break;
							case MeasureMode.Flush:
							case MeasureMode.MasterFlush:
								if (composition.ResidualHeight > 0)
									_state = MeasureState.Create;
								else
									_state = MeasureState.End;
								break;
						}

						break;
					#endregion
					#region MeasureState.CheckOffset
					case MeasureState.CheckOffset:

						// For example, a height of 200 with margins of 5 and 5 needs 210. A
						// residual height of 205 therefore returns BreakBefore.
						float rotationHeight = height;

						if (_margins != null)
							rotationHeight += _margins.Top + _margins.Bottom;

						// The rotated block is never split. It either fits whole with its margins
						// or moves to a new page.
						if (composition.ResidualHeight < rotationHeight)
						{
							_state = MeasureState.FreshBreak;
							return MeasureResult.BreakBefore;
						}

						_state = MeasureState.Create;
						break;
					#endregion
					#region MeasureState.Create
					case MeasureState.Create:

						// The outer box starts at the parent's current active height and is offset
						// by the left and top margins. Its width is the computed width, so a Fixed
						// width can differ from the parent scene width.
						outer = new Projection.Composition();

						outer.Parent = composition;
						outer.Left = composition.Scene.Left;
						outer.Top = composition.Scene.Top + composition.ActiveHeight;

						if (_margins != null)
						{
							outer.Left += _margins.Left;
							outer.Top += _margins.Top;
						}

						outer.Width = width;
						outer.Height = height;

						// BordersResolved is the same source that the Auto size arithmetic reads,
						// so the drawn borders match the sizes that were reserved for them.
						outer.Borders = BordersResolved;
						outer.Margins = _margins;
						outer.Paddings = _paddings;
						outer.Background = _background;

						outer.ResetScene();


						// Left and Top of the inner composition are not set here. Layout sets them
						// after the children are measured, together with the rotation angle.
						inner = new Projection.Composition();

						inner.Fake = true;
						inner.Parent = outer;

						// The inner area swaps the outer scene's sizes, so children lay out as if
						// the page were turned.
						inner.Width = outer.Scene.Height;
						// For example, an outer scene 300 wide and 100 high gives an inner area
						// 100 wide and 300 high.
						inner.Height = outer.Scene.Width;

						inner.ResetScene();
						_state = MeasureState.Layout;
						break;
					#endregion
					#region MeasureState.Layout
					case MeasureState.Layout:

						// The MeasureResult of each child is not checked. Every child is measured
						// once into the same inner composition, one after another.
						foreach (Element element in _content)
						{
							Element ce = element;
							// Children are always flushed, so each places everything it can
							// without breaking across pages.
							ce.Measure(inner, graphics, MeasureMode.MasterFlush);
						}

						// With Auto width, the outer width shrinks to the height the children
						// actually used, plus paddings and half of each border pen.
						if (_width.Type == WidthType.Auto)
						{
							// The inner height is trimmed to the height the children used. For
							// example, 300 minus an unused 120 gives 180. That 180 becomes the
							// outer width before paddings and border halves are added.
							if (inner.ResidualHeight > 0)
							{
								inner.Height -= inner.ResidualHeight;
								inner.ResetScene();
							}

							outer.Width = inner.Height;

							if (_paddings != null)
								outer.Width += _paddings.Left + _paddings.Right;

							if (BordersResolved.HasLeft && BordersResolved.Left.Pen != null)
								outer.Width += BordersResolved.Left.Pen.Width / 2;

							if (BordersResolved.HasRight && BordersResolved.Right.Pen != null)
								outer.Width += BordersResolved.Right.Pen.Width / 2;

							outer.ResetScene();
						}

						// The boxes are attached only after any Auto resize, so the parent
						// receives the final outer size.
						outer.Content.Add(inner);
						composition.Content.Add(outer);

						// Margins are added separately from outer.Height, which matches the total
						// that CheckOffset required to fit.
						composition.ActiveHeight += outer.Height;

						if (_margins != null)
							composition.ActiveHeight += _margins.Top + _margins.Bottom;

						// The origin sits at the corner that becomes the inner top-left after
						// rotation. That is top-right for +90 degrees and bottom-left for -90
						// degrees.
						if (_backward)
						{
							// For example, an outer scene with left 50 and width 100 puts the
							// inner origin at x = 150.
							inner.Left = outer.Scene.Left + outer.Scene.Width;
							inner.Top = outer.Scene.Top;
							inner.RotationAngle = 90;
						}
						else
						{
							inner.Left = outer.Scene.Left;
							inner.Top = outer.Scene.Top + outer.Scene.Height;
							inner.RotationAngle = -90;
						}

						// The requested alignment is mapped into the inner, rotated frame. The
						// vertical setting becomes horizontal and the horizontal setting becomes
						// vertical, with the direction depending on the turn, so the content lands
						// where it was asked to on the page.
						ContentAlignment alignmentResolved = new ContentAlignment();

						// For example, with Backward false and an alignment of Top and Left, the
						// inner frame gets Right horizontally and Top vertically. Any value not
						// handled in a switch leaves that side at the default of a new
						// ContentAlignment.
						switch (AlignmentResolved.Vertical)
						{
							case Infragistics.Documents.Reports.Report.Alignment.Top:
								if (_backward)
									alignmentResolved.Horizontal = Infragistics.Documents.Reports.Report.Alignment.Left;
								else
									alignmentResolved.Horizontal = Infragistics.Documents.Reports.Report.Alignment.Right;
								break;
							case Infragistics.Documents.Reports.Report.Alignment.Middle:
								alignmentResolved.Horizontal = Infragistics.Documents.Reports.Report.Alignment.Center;
								break;
							case Infragistics.Documents.Reports.Report.Alignment.Bottom:
								if (_backward)
									alignmentResolved.Horizontal = Infragistics.Documents.Reports.Report.Alignment.Right;
								else
									alignmentResolved.Horizontal = Infragistics.Documents.Reports.Report.Alignment.Left;
								break;
							case Infragistics.Documents.Reports.Report.Alignment.Justify:
								alignmentResolved.Horizontal = Infragistics.Documents.Reports.Report.Alignment.Justify;
								break;
						}

						switch (AlignmentResolved.Horizontal)
						{
							case Infragistics.Documents.Reports.Report.Alignment.Left:
								if (_backward)
									alignmentResolved.Vertical = Infragistics.Documents.Reports.Report.Alignment.Bottom;
								else
									alignmentResolved.Vertical = Infragistics.Documents.Reports.Report.Alignment.Top;
								break;
							case Infragistics.Documents.Reports.Report.Alignment.Center:
								alignmentResolved.Vertical = Infragistics.Documents.Reports.Report.Alignment.Middle;
								break;
							case Infragistics.Documents.Reports.Report.Alignment.Right:
								if (_backward)
									alignmentResolved.Vertical = Infragistics.Documents.Reports.Report.Alignment.Top;
								else
									alignmentResolved.Vertical = Infragistics.Documents.Reports.Report.Alignment.Bottom;
								break;
							case Infragistics.Documents.Reports.Report.Alignment.Justify:
								alignmentResolved.Vertical = Infragistics.Documents.Reports.Report.Alignment.Justify;
								break;
						}

						// Both alignment calls run after the inner origin and rotation angle are
						// set, and they use the mapped alignment rather than the one the user
						// requested.
						Projection.Composition.AlignHorizontal(inner, alignmentResolved, Layout.Vertical);
						Projection.Composition.AlignVertical(inner, alignmentResolved, Layout.Vertical);

						_state = MeasureState.End;
						break;
					#endregion
					#region MeasureState.End
					// End does not change _state, so any further call goes straight to End and
					// returns Ok without laying out again.
					case MeasureState.End:

						return MeasureResult.Ok;
					#endregion
				}
			}
		}

		public override void Process(Visitor visitor)
		{
			visitor.Process(this);

			// Children are visited between Process and Exit, so the visitor sees them nested
			// inside this rotator.
			foreach (Element element in _content)
			{
				Element e = element;
				e.Process(visitor);
			}

			visitor.Exit(this);
		}

		public override void Reset()
		{
			// Every child is reset before the rotator's own base reset, so one call clears the
			// whole subtree.
			foreach (Element element in _content)
			{
				Element e = element;
				e.Reset();
			}

			base.Reset();
		}

		public override ElementType Type
		{
			get
			{
				return ElementType.Rotator;
			}
		}


		/// <summary>
		/// Stays null until Alignment is read or set. Until then, AlignmentResolved falls back to
		/// DefaultAlignment.
		/// </summary>
		private ContentAlignment _alignment;
		private bool _backward;

		private static ContentAlignment DefaultAlignment = new ContentAlignment();
		/// <summary>
		/// Created once in the constructor and only ever appended to by the Add methods.
		/// </summary>
		private ElementCollection _content;

		/// <summary>
		/// Null until InitializeParent is called. The Parent property exposes it.
		/// </summary>
		private object parent;
	}
}
