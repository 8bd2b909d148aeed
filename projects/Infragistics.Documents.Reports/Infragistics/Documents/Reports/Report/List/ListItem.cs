/*
 * A single list entry that owns an ordered collection of child elements and lays them out inside
 * an ItemComposition. The Add methods create a child and append it to _content, and for most kinds
 * they make this item its parent; the order of the calls is the order of layout. Measure is a
 * resumable state machine. It places children starting at _marker, returns BreakBefore or
 * ContentBreak when space runs out, and continues where it stopped on the next call. It marks the
 * first non-empty composition to show the bullet. Reset rewinds the children, the marker and the
 * bullet flag.
 */
using System;
using System.Collections;
using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Report.Band;
using Infragistics.Documents.Reports.Report.Index;
using Infragistics.Documents.Reports.Report.QuickList;
using Infragistics.Documents.Reports.Report.QuickTable;
using Infragistics.Documents.Reports.Report.QuickText;
using Infragistics.Documents.Reports.Report.TOC;
using Infragistics.Documents.Reports.Report.Flow;
using Infragistics.Documents.Reports.Report.Grid;
using Infragistics.Documents.Reports.Report.Table;
using Infragistics.Documents.Reports.Report.Projection.List;
using Infragistics.Documents.Reports.Report.Text;
using Infragistics.Documents.Reports.Report.Tree;

namespace Infragistics.Documents.Reports.Report.List
{
	internal class ListItem : Element, IListItem
	{
		private List _list;
		private ElementCollection _content;
		private bool _keepSolid;
		private bool _keepWithNext;
		private int _index;
		/// <summary>
		/// Stays true until a composition of this item has shown the bullet, so only the first
		/// non-empty piece of a split item carries it.
		/// </summary>
		private bool _showBullet;
		/// <summary>
		/// Index into _content of the first child not yet fully laid out; Measure resumes from here
		/// after a break.
		/// </summary>
		private int _marker;

		public ListItem(Infragistics.Documents.Reports.Report.Report report, List list)
			: base(report)
		{
			_list = list;
			_content = new ElementCollection();
			_showBullet = true;
		}

		#region IListItem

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


		#endregion

		#region Internal members

		public int Index
		{
			get { return _index; }
			set { _index = value; }
		}

		public List List
		{
			get{ return _list; }
		}

		public IList Parent
		{
			get { return List; }
		}

		#endregion

		#region IListItem Members


		public IBand AddBand()
		{
			Band.Band band = new Band.Band(_report);
			this._content.Add(band);
			band.InitializeParent(this);
			return band;
		}

		public ICanvas AddCanvas()
		{
			Canvas canvas = new Canvas(_report);
			this._content.Add(canvas);
			canvas.InitializeParent(this);
			return canvas;
		}

		public IChain AddChain()
		{
			Chain chain = new Chain(_report);
			_content.Add(chain);
			chain.InitializeParent(this);
			return chain;
		}

		/// <summary>
		/// The container must be a Container instance, since the cast throws otherwise. The
		/// condition is registered both with that container and as a child here, but this item is
		/// not made its parent.
		/// </summary>
		public ICondition AddCondition(IContainer container, bool fit)
		{
			if (container == null) throw new ArgumentNullException("container");
			Container containerElement = (Container)container;
			Condition condition = new Condition(_report, containerElement, fit);
			containerElement.Conditions.Add(condition);
			_content.Add(condition);
			return condition;
		}

		public IContainer AddContainer(string name)
		{
			if (name == null) throw new ArgumentNullException("name");
			Container container = new Container(_report, name);
			_content.Add(container);
			container.InitializeParent(this);
			return container;
		}

		public void AddDummy()
		{
			this._content.Add(new Dummy(_report));
		}

		public IFlow AddFlow()
		{
			Infragistics.Documents.Reports.Report.Flow.Flow flow = new Infragistics.Documents.Reports.Report.Flow.Flow(_report);
			_content.Add(flow);
			flow.InitializeParent(this);
			return flow;
		}

		/// <summary>
		/// Gaps, metafiles, rules, stretchers, dummies and page breaks are added without
		/// InitializeParent.
		/// </summary>
		public IGap AddGap()
		{
			Gap gap = new Gap(_report);
			_content.Add(gap);
			return gap;
		}

		public IGrid AddGrid()
		{
			Grid.Grid grid = new Infragistics.Documents.Reports.Report.Grid.Grid(_report);
			_content.Add(grid);
			grid.InitializeParent(this);
			return grid;
		}

		public IGroup AddGroup()
		{
			Group group = new Group(_report);
			this._content.Add(group);
			group.InitializeParent(this);
			return group;
		}

		public IImage AddImage(Infragistics.Documents.Reports.Graphics.Image image)
		{
			if (image == null) throw new System.ArgumentNullException("image");
			Image im = new Image(_report, image);
			_content.Add(im);
			im.InitializeParent(this);
			return im;
		}

		/// <summary>
		/// Only the report's first index is added. If the report already has one, the new Index is
		/// still returned, but it is not part of this item's content and is not registered with the
		/// report; AddTOC follows the same rule.
		/// </summary>
		public IIndex AddIndex()
		{
			Infragistics.Documents.Reports.Report.Index.Index index = new Infragistics.Documents.Reports.Report.Index.Index(_report);
			if (_report.Index == null)
			{
				this._content.Add(index);
				_report.Index = index;
			}
			return index;
		}

		public IList AddList()
		{
			List list = new List(_report);
			this._content.Add(list);
			list.InitializeParent(this);
			return list;
		}

		public IMetafile AddMetafile(Infragistics.Documents.Reports.Graphics.Metafile metafile)
		{
			if (metafile == null) throw new System.ArgumentNullException("metafile");
			Metafile mf = new Metafile(_report, metafile);
			_content.Add(mf);
			return mf;
		}

		public IQuickImage AddQuickImage(Infragistics.Documents.Reports.Graphics.Image image)
		{
			if (image == null) throw new ArgumentNullException("image");
			QuickImage im = new QuickImage(_report, image);
			_content.Add(im);
			im.InitializeParent(this);
			return im;
		}

		public IQuickList AddQuickList()
		{
			Infragistics.Documents.Reports.Report.QuickList.QuickList list = new Infragistics.Documents.Reports.Report.QuickList.QuickList(_report);
			this._content.Add(list);
			list.InitializeParent(this);
			return list;
		}

		public IQuickTable AddQuickTable()
		{
			Infragistics.Documents.Reports.Report.QuickTable.QuickTable table = new Infragistics.Documents.Reports.Report.QuickTable.QuickTable(_report);
			this._content.Add(table);
			table.InitializeParent(this);
			return table;
		}

		public IQuickText AddQuickText(string text)
		{
			if (text == null) throw new ArgumentNullException("text");
			Infragistics.Documents.Reports.Report.QuickText.QuickText qtext = new QuickText.QuickText(_report, text);
			_content.Add(qtext);
			qtext.InitializeParent(this);
			return qtext;
		}

		public void AddPageBreak()
		{
			this._content.Add(new PageBreak(_report));
		}

		public IRotator AddRotator()
		{
			Rotator rotator = new Rotator(_report);
			_content.Add(rotator);
			rotator.InitializeParent(this);
			return rotator;
		}

		public IRule AddRule()
		{
			Rule rule = new Rule(_report);
			_content.Add(rule);
			return rule;
		}

		public ISite AddSite()
		{
			Site site = new Site(_report);
			_content.Add(site);
			site.InitializeParent(this);
			return site;
		}

		public IStretcher AddStretcher()
		{
			Stretcher stretcher = new Stretcher(_report);
			_content.Add(stretcher);
			return stretcher;
		}

		public ITable AddTable()
		{
			Infragistics.Documents.Reports.Report.Table.Table table = new Infragistics.Documents.Reports.Report.Table.Table(_report);
			_content.Add(table);
			table.InitializeParent(this);
			return table;
		}

		public IText AddText()
		{
			Infragistics.Documents.Reports.Report.Text.Text text = new Infragistics.Documents.Reports.Report.Text.Text(_report);
			_content.Add(text);
			text.InitializeParent(this);
			return text;
		}

		public ITOC AddTOC()
		{
			Infragistics.Documents.Reports.Report.TOC.TOC toc = new Infragistics.Documents.Reports.Report.TOC.TOC(_report);
			if (_report.TOC == null)
			{
				_content.Add(toc);
				_report.TOC = toc;
			}
			return toc;
		}

		public ITree AddTree()
		{
			Infragistics.Documents.Reports.Report.Tree.Tree tree = new Infragistics.Documents.Reports.Report.Tree.Tree(_report);
			_content.Add(tree);
			tree.InitializeParent(this);
			return tree;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Both bounds are maxima over the children, starting at zero. Children with bounds (10,
		/// 50) and (30, 40) give (30, 50), and an item with no content gives (0, 0).
		/// </summary>
		public override Bounds GetBounds(Projection.Composition composition, IGraphics graphics)
		{
			float min = 0.0f;
			float max = 0.0f;
			Bounds b;
			foreach (Element element in _content)
			{
				b = element.GetBounds(composition, graphics);
				if (min < b.Min) min = b.Min;
				if (max < b.Max) max = b.Max;
			}
			return new Bounds(min, max);
		}

		public override MeasureResult Measure(Projection.Composition composition, IGraphics graphics, MeasureMode mode)
		{
			Projection.List.ItemComposition item = null;
			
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
						// Reached on the call after this item returned a break. _freshBreak
						// records that, which lets Layout place a child that still reports
						// BreakBefore instead of breaking again.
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
					case MeasureState.CheckOffset:
						// A negative residual means earlier siblings already overflowed, so the
						// item asks to move to the next area before building anything.
						if (composition.ResidualHeight < 0.0f)
						{
							_state = MeasureState.FreshBreak;
							return MeasureResult.BreakBefore;
						}
						_state = MeasureState.Create;
						break;
					case MeasureState.Create:
						item = new ItemComposition(this);
						item.Parent = composition;
						item.Left = composition.Scene.Left;
						item.Top = composition.Scene.Top + composition.ActiveHeight;
						item.Width = composition.Scene.Width;
						// The composition first gets all remaining height; the unused part is
						// trimmed after its children are placed.
						item.Height = composition.ResidualHeight;
						item.ResetScene();
						if (mode == MeasureMode.Normal) _state = MeasureState.Layout;
						else _state = MeasureState.Flush;
						break;
					case MeasureState.Layout:
						bool found = false;
						int i = _marker;
						int j = _content.Count;
						Element element;
						// In keep-solid mode the item tries to move as a whole. On a first pass,
						// any break from a child resets the children measured so far and sends the
						// entire item to the next area. After such a move, it keeps what fits and
						// splits.
						if (_keepSolid)
						{
							while (!found && i < j)
							{
								element = _content[i];
								MeasureResult result = element.Measure(item, graphics, MeasureMode.Normal);
								if (result == MeasureResult.BreakBefore || result == MeasureResult.ContentBreak)
								{
									if (_freshBreak == false)
									{
										// Resetting from _marker through i, inclusive, lets the
										// moved item measure those children again from scratch.
										for (int i2 = _marker; i2 <= i; i2++)
										{
											element = _content[i2];
											element.Reset();
										}
										_state = MeasureState.FreshBreak;
										return MeasureResult.BreakBefore;
									}
									else
									{
										// After a move, a first child that still reports
										// BreakBefore makes the item break again. A ContentBreak,
										// or a break further down, keeps the partial content and
										// leaves i on the unfinished child.
										if (_marker == i)
										{
											if (result == MeasureResult.BreakBefore)
											{
												_state = MeasureState.FreshBreak;
												return MeasureResult.BreakBefore;
											}
										}
										found = true;
									}
								}
								else if (result == MeasureResult.Ok || result == MeasureResult.PageBreak)
								{
									// A PageBreak from a child counts as finished here, so layout
									// goes on with the next child in the same composition.
									i++;
								}
							}
						}
						else
						{
							// freshBreakTest stays true only until a child fits, so forcing
							// applies only to the first child measured after a break.
							bool freshBreakTest = _freshBreak;
							while (!found && i < j)
							{
								element = _content[i];
								MeasureResult result = element.Measure(item, graphics, MeasureMode.Normal);
								if (result == MeasureResult.Ok)
								{
									i++;
									freshBreakTest = false;
								}
								else
								{
									if (freshBreakTest == true && result == MeasureResult.BreakBefore)
									{
										// The child did not fit even at the start of a fresh area,
										// so it is measured again in Flush mode and stepped past.
										// If children remain, the item then reports a content
										// break.
										element.Measure(item, graphics, MeasureMode.Flush);
										i++;
										if (i < j) found = true;
									}
									else
									{
										// Otherwise, a first child reporting BreakBefore moves the
										// whole item. Any other non-Ok result ends this
										// composition, and a PageBreak child is also stepped past
										// so it is not measured again.
										if (_marker == i)
										{
											if (result == MeasureResult.BreakBefore)
											{
												_state = MeasureState.FreshBreak;
												return MeasureResult.BreakBefore;
											}
										}
										if (result == MeasureResult.PageBreak)
										{
											i++;
										}
										found = true;
									}
								}
							}
						}
						// A composition that received no children is dropped, so a break does not
						// leave an empty piece in the parent.
						bool isEmpty = (item.Content.Count == 0);
						if (!isEmpty)
						{
							composition.Content.Add(item);
							if (_showBullet && !item.Empty)
							{
								item.ShowBullet = true;
								_showBullet = false;
							}
							// The unused height is trimmed so that siblings follow directly: a
							// 300-high composition with 120 left becomes 180 high, and the
							// parent's active height grows by 180.
							if (item.ResidualHeight > 0.0f) item.Height -= item.ResidualHeight;
							composition.ActiveHeight += item.Height;
						}
						// _marker only advances here and in Flush. The BreakBefore returns above
						// leave it where it was, so the same children are measured on the next
						// call.
						_marker = i;
						if (found)
						{
							_state = MeasureState.FreshBreak;
							return MeasureResult.ContentBreak;
						}
						_state = MeasureState.End;
						break;
					case MeasureState.Flush:
						// Flush places every remaining child in MasterFlush mode and adds the
						// composition even when it is empty, then applies the same bullet and
						// height rules as Layout.
						i = _marker;
						j = _content.Count;
						while (i < j)
						{
							element = _content[i];
							element.Measure(item, graphics, MeasureMode.MasterFlush);
							i++;
						}
						composition.Content.Add(item);
						if (_showBullet && !item.Empty)
						{
							item.ShowBullet = true;
							_showBullet = false;
						}
						if (item.ResidualHeight > 0.0f) item.Height -= item.ResidualHeight;
						composition.ActiveHeight += item.Height;
						_marker = i;
						_state = MeasureState.End;
						break;
					case MeasureState.End:
						return MeasureResult.Ok;
				}
			}
		}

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
		/// Children are reset first, then the bullet flag and marker, so the next pass starts from
		/// the first child with the bullet available again.
		/// </summary>
		public override void Reset()
		{
			foreach (Element element in _content)
			{
				element.Reset();
			}
			_showBullet = true;
			_marker = 0;
			base.Reset();
		}

		#endregion

		#region Properties

		public override ElementType Type
		{
			get
            {
                return ElementType.ListItem;
            }
		}

		#endregion
	}
}
