using System;
using System.Diagnostics;

using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Report.Band;
using Infragistics.Documents.Reports.Report.Flow;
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


namespace Infragistics.Documents.Reports.Report.Segment
{
	/// <summary>
	/// Represents a Segment element.
	/// </summary>
	/// <remarks>
	/// <p class="body">
	/// The purpose of the segment is to divide the report into smaller parts and be able to control and switch processes
	/// on that level, for instance background, borders, margins, ... 
	/// </p>
	/// <p class="body">
	/// This element is a container.
	/// </p>
	/// </remarks>
    /// <seealso cref="T:Infragistics.Documents.Reports.Report.Segment.ISegment"/>
    class Segment : DecoratedBlock, ISegment
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public Segment(Report report)
			: base(report)
		{
			// Headers and footers added by the caller are kept apart from the per-pass lists
			// filled during measuring, so Reset can clear the working lists without losing what
			// the caller added.
			_headers = new SegmentHeaderCollection();
			_footers = new SegmentFooterCollection();
			_content = new ElementCollection();
			// The body lists are copies built on each Start and extended by repeating entries;
			// index _bodyCounter picks the header and footer for the current page piece.
			_bodyHeaders = new SegmentHeaderCollection();
			_bodyFooters = new SegmentFooterCollection();
		}

		#region Fields

		private ContentAlignment	_alignment = null;

		bool						_stretch = false;

		SegmentHeaderCollection		_headers = null;
		SegmentFooterCollection		_footers = null;
		ElementCollection			_content = null;

		SegmentHeaderCollection		_bodyHeaders = null;
		SegmentFooterCollection		_bodyFooters = null;

		/// <summary>
		/// Counts the page pieces emitted so far; it indexes _bodyHeaders and _bodyFooters, so
		/// piece 0 gets the first header, piece 1 the second, and so on.
		/// </summary>
		int							_bodyCounter = 0;

		// processing
		int							_marker = 0;
		private object						parent = null;

		/// <summary>
		/// Shared by every segment that never set Alignment, so AlignmentResolved can read a
		/// default without allocating one per instance.
		/// </summary>
		private static ContentAlignment DefaultAlignment = new ContentAlignment();

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets element content alignment. Default is top, left.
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
		/// Unlike Alignment, this getter never creates and stores an instance, so reading it during
		/// layout leaves _alignment null.
		/// </summary>
		internal ContentAlignment AlignmentResolved
		{
			get
			{
				if (_alignment == null)
					return DefaultAlignment;
				else
					return _alignment;
			}
		}


        /// <summary>
        /// Returns a parent of this element.
        /// </summary>
        public object Parent
        {
            get
            {
                return parent;
            }
        }

        /// <summary>
		/// Indicates whether data in the segment stretches or not. Default is false.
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

		#endregion

		#region Methods

		/// <summary>
		/// Adds Band element to the segment.
		/// </summary>
		/// <returns>A newly created Band element.</returns>
		public IBand AddBand()
		{
			var band = new Band.Band(_report);
			_content.Add(band);
			band.InitializeParent(this);
			return band;
		}


		/// <summary>
		/// Adds Canvas element to the segment.
		/// </summary>
		/// <returns>A newly created Canvas element.</returns>
		public ICanvas AddCanvas()
		{
			var canvas = new Canvas(_report);
			_content.Add(canvas);
			canvas.InitializeParent(this);
			return canvas;
		}


		/// <summary>
		/// Adds Chain element to the segment.
		/// </summary>
		/// <returns>A newly created Chain element.</returns>
		public IChain AddChain()
		{
			var chain = new Chain(_report);
			_content.Add(chain);
			chain.InitializeParent(this);
			return chain;
		}


		/// <summary>
		/// Adds Condition element to the segment.
		/// </summary>
		/// <param name="container"></param>
		/// <param name="fit"></param>
		/// <returns>A newly created Condition element.</returns>
		public ICondition AddCondition(IContainer container, bool fit)
		{
			#region Check

			if (container == null)
				throw new ArgumentNullException("container");

			#endregion

			var cont = (Container)container;
			var condi = new Condition(_report, cont, fit);
			cont.Conditions.Add(condi);
			// The condition is registered both on the container and in this segment's content;
			// InitializeParent is not called for it here.
			_content.Add(condi);
			
			return condi;
		}


		/// <summary>
		/// Adds Container element to the segment.
		/// </summary>
		/// <param name="name">Name of the container.</param>
		/// <returns>A newly created Container element.</returns>
		public IContainer AddContainer(string name)
		{
			#region Check

			if (name == null)
				throw new ArgumentNullException("name");

			#endregion

			var container = new Container(_report, name);
			_content.Add(container);
			container.InitializeParent(this);
			return container;
		}


		/// <summary>
		/// Adds Dummy element to the segment.
		/// </summary>
		public void AddDummy()
		{
			_content.Add(new Dummy(_report));
		}


		/// <summary>
		/// Adds Flow element to the segment.
		/// </summary>
		/// <returns>A newly created Flow element.</returns>
		public IFlow AddFlow()
		{
			var flow = new Flow.Flow(_report);
			_content.Add(flow);
			flow.InitializeParent(this);
			return flow;
		}


		/// <summary>
		/// Adds SegmentFooter element to the segment.
		/// </summary>
		/// <returns>A newly created SegmentFooter element.</returns>
		public ISegmentFooter AddFooter()
		{
			var footer = new SegmentFooter(_report);
			_footers.Add(footer);
			return footer;
		}


		/// <summary>
		/// Adds Gap element to the segment.
		/// </summary>
		/// <returns>A newly created Gap element.</returns>
		public IGap AddGap()
		{
			var gap = new Gap(_report);
			_content.Add(gap);
			return gap;
		}


		/// <summary>
		/// Adds Grid element to the segment.
		/// </summary>
		/// <returns>A newly created Grid element.</returns>
		public IGrid AddGrid()
		{
			var grid = new Grid.Grid(_report);
			_content.Add(grid);
			grid.InitializeParent(this);
			return grid;
		}


		/// <summary>
		/// Adds Group element to the segment.
		/// </summary>
		/// <returns>A newly created Group element.</returns>
		public IGroup AddGroup()
		{
			var group = new Group(_report);
			_content.Add(group);
			group.InitializeParent(this);
			return group;
		}


		/// <summary>
		/// Adds SegmentHeader element to the segment.
		/// </summary>
		/// <returns>A newly created SegmentHeader element.</returns>
		public ISegmentHeader AddHeader()
		{
			var header = new SegmentHeader(_report);
			_headers.Add(header);
			return header;
		}


		/// <summary>
		/// Adds Image element to the segment.
		/// </summary>
		/// <param name="image">Image to be added to the document.</param>
		/// <returns>A newly created Image element.</returns>
		public IImage AddImage(Graphics.Image image)
		{
			#region Check

			if (image == null)
				throw new ArgumentNullException("image");

			#endregion

			var oimage = new Image(_report, image);
			_content.Add(oimage);
			oimage.InitializeParent(this);
			return oimage;
		}


		/// <summary>
		/// Adds Index element to the segment.
		/// </summary>
		/// <returns>A newly created Index element.</returns>
		public IIndex AddIndex()
		{
			var index = new Index.Index(_report);

			// Only the first index in the report is placed into content and recorded; later calls
			// return a new index that is neither added nor recorded.
			if (_report.Index == null)
			{
				_content.Add(index);
				_report.Index = index;
			}

			return index;
		}


		/// <summary>
		/// Adds List element to the segment.
		/// </summary>
		/// <returns>A newly created List element.</returns>
		public IList AddList()
		{
			var list = new List.List(_report);
			_content.Add(list);
			list.InitializeParent(this);
			return list;
		}


		/// <summary>
		/// Adds Metafile element to the segment.
		/// </summary>
		/// <param name="metafile">Metafile to be added to the document.</param>
		/// <returns>A newly created Metafile element.</returns>
		public IMetafile AddMetafile(Graphics.Metafile metafile)
		{
			#region Check

			if (metafile == null)
				throw new ArgumentNullException("metafile");

			#endregion

			var mfile = new Metafile(_report, metafile);
			_content.Add(mfile);
			return mfile;
		}


		/// <summary>
		/// Adds PageBreak element to the segment.
		/// </summary>
		public void AddPageBreak()
		{
			_content.Add(new PageBreak(_report));
		}
		

		/// <summary>
        /// Adds QuickList element to the segment. This is a helper container for creating quick
        /// lists with just a couple of code lines.
		/// </summary>
		/// <returns>QuickList element.</returns>
		public IQuickList AddQuickList()
		{
			var list = new QuickList.QuickList(_report);
			_content.Add(list);
			list.InitializeParent(this);
			return list;
		}


		/// <summary>
		/// Adds QuickImage element to the segment. This is a helper container for creating quick
		/// texts with just a couple of code lines.
		/// </summary>
		/// <param name="image">Image to be added to the document.</param>
		/// <returns>QuickImage element.</returns>
		public IQuickImage AddQuickImage(Graphics.Image image)
		{
			#region Check

			if (image == null)
				throw new ArgumentNullException("image");

			#endregion

			var oimage = new QuickImage(_report, image);
			_content.Add(oimage);
			oimage.InitializeParent(this);
			return oimage;
		}


		/// <summary>
		/// Adds QuickTable element to the segment. This is a helper container for creating quick
		/// tables with just a couple of code lines.
		/// </summary>
		/// <returns>QuickTable element.</returns>
		public IQuickTable AddQuickTable()
		{
			var table = new QuickTable.QuickTable(_report);
			_content.Add(table);
			table.InitializeParent(this);
			return table;
		}


		/// <summary>
		/// Adds QuickText element to the segment. This is a helper container for creating quick
		/// texts with just a couple of code lines.
		/// </summary>
		/// <param name="text">Text to be added to the document.</param>
		/// <returns>QuickText element.</returns>
		public IQuickText AddQuickText(string text)
		{
			#region Check

			if (text == null)
				throw new ArgumentNullException("text");

			#endregion

			var qtext = new QuickText.QuickText(_report, text);
			_content.Add(qtext);
			qtext.InitializeParent(this);
			return qtext;
		}


		/// <summary>
		/// Adds Rotator element to the segment.
		/// </summary>
		/// <returns>A newly created Rotator element.</returns>
		public IRotator AddRotator()
		{
			var rotator = new Rotator(_report);
			_content.Add(rotator);
			rotator.InitializeParent(this);
			return rotator;
		}


		/// <summary>
		/// Adds Rule element to the segment.
		/// </summary>
		/// <returns>A newly created Rule element.</returns>
		public IRule AddRule()
		{
			var rule = new Rule(_report);
			_content.Add(rule);
			return rule;
		}


        /// <summary>
        /// Adds a sub segment element to the segment.
        /// </summary>
        /// <returns>A newly created segment element.</returns>
        public ISegment AddSegment()
        {
            var segment = new Segment(_report);
            _content.Add(segment);
            segment.InitializeParent(this);
            return segment;
        }

		/// <summary>
		/// Adds Site element to the segment.
		/// </summary>
		/// <returns>A newly created Site element.</returns>
		public ISite AddSite()
		{
			var site = new Site(_report);
			_content.Add(site);
			site.InitializeParent(this);
			return site;
		}


		/// <summary>
		/// Adds Stretcher element to the segment.
		/// </summary>
		/// <returns>A newly created Stretcher element.</returns>
		public IStretcher AddStretcher()
		{
			var stretcher = new Stretcher(_report);
			_content.Add(stretcher);
			return stretcher;
		}


		/// <summary>
		/// Adds Table element to the segment.
		/// </summary>
		/// <returns>A newly created Table element.</returns>
		public ITable AddTable()
		{
			var table = new Table.Table(_report);
			_content.Add(table);
			table.InitializeParent(this);
			return table;
		}


		/// <summary>
		/// Adds Text element to the segment.
		/// </summary>
		/// <returns>A newly created Text element.</returns>
		public IText AddText()
		{
			var text = new Text.Text(_report);
			_content.Add(text);
			text.InitializeParent(this);
			return text;
		}


		/// <summary>
		/// Adds TOC element to the segment.
		/// </summary>
		/// <returns>A newly created TOC element.</returns>
		public ITOC AddTOC()
		{
			var toc = new TOC.TOC(_report);

			// Only the first TOC is placed into content and recorded on the report; later calls
			// return a detached TOC.
			if (_report.TOC == null)
			{
				_content.Add(toc);
				_report.TOC = toc;
			}

			return toc;
		}


		/// <summary>
		/// Adds Tree element to the document.
		/// </summary>
		/// <returns>A newly created Tree element.</returns>
		public ITree AddTree()
		{
			var tree = new Tree.Tree(_report);
			_content.Add(tree);
			tree.InitializeParent(this);
			return tree;
		}

        /// <summary>
        /// Initializes the parent control for the element.
        /// </summary>
        /// <param name="parent">A parent of this element instance.</param>
        /// <exception cref="ArgumentNullException">If parent is null.</exception>
        public void InitializeParent(object parent)
        {
            #region Check

            if (parent == null)
                throw new ArgumentNullException("parent");

            #endregion

            this.parent = parent;
        }

		#endregion

		#region Overrides

		/// <summary>
		/// Core method which covers the element.
		/// </summary>
		/// <param name="composition">Composition in which the element should be measured (and possibly later layouted).</param>
		/// <param name="graphics">Graphics used for measuring the elements.</param>
		/// <param name="mode">Measure mode.</param>
		/// <returns>Result of the measure process.</returns>
		public override MeasureResult Measure(Composition composition, IGraphics graphics, MeasureMode mode)
		{
			// The state machine below runs across several Measure calls; _state and _marker carry
			// progress between pages, while these compositions are rebuilt on each Create.
			Composition	cont = null;
			Composition	bhdr = null;
			Composition	body = null;
			Composition hftr = null;

			while (true)
			{
				switch (_state)
				{
					#region Start

					case MeasureState.Start:

					// Start copies the caller's headers and footers into the working lists; Reset
					// must run before the next Start or the lists would hold every entry twice.
					_freshBreak = false;

					foreach (SegmentHeader header in _headers)
					{
						_bodyHeaders.Add(header);
					}

					foreach (SegmentFooter footer in _footers)
					{
						_bodyFooters.Add(footer);
					}

					switch (mode)
					{
						case MeasureMode.Normal:
							_state = MeasureState.CheckOffset;
							break;
						case MeasureMode.Flush:
							// In Flush mode the segment is emitted only if space remains; with
							// zero residual height it ends without adding anything.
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

					#endregion

					#region FreshBreak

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

					#endregion

					#region CheckOffset

					case MeasureState.CheckOffset:

					float offset;
					// Example: top margin 10 and bottom margin 15 need at least 25 units left,
					// otherwise the segment asks to start on the next page.
					offset = (_margins != null) ? _margins.Top + _margins.Bottom : 0;

					if (composition.ResidualHeight < offset)
					{
						// FreshBreak marks that the next attempt starts on a fresh page, which
						// changes how a first BreakBefore from content is handled in Layout.
						_state = MeasureState.FreshBreak;
						return MeasureResult.BreakBefore;
					}
					else
					{
						_state = MeasureState.Create;
					}

					break;

					#endregion

					#region Create

					case MeasureState.Create:

					cont = new Composition();
					if (_margins != null)
					{
						cont.Left = composition.Scene.Left + _margins.Left;
						// The container starts below what the parent has already used
						// (ActiveHeight) and is inset by the margins; it is sized to all remaining
						// height and trimmed later.
						cont.Top = composition.Scene.Top + composition.ActiveHeight + _margins.Top;
						cont.Width = composition.Scene.Width - _margins.Left - _margins.Right;
						cont.Height = composition.ResidualHeight - _margins.Top - _margins.Bottom;
					}
					else
					{
						cont.Left = composition.Scene.Left;
						cont.Top = composition.Scene.Top + composition.ActiveHeight;
						cont.Width = composition.Scene.Width;
						cont.Height = composition.ResidualHeight;
					}
					cont.Parent = composition;
					cont.Borders = BordersResolved;
					cont.Margins = _margins;
					cont.Paddings = _paddings;
					cont.Background = _background;
					cont.ResetScene();
					if (mode == MeasureMode.Normal)
						_state = MeasureState.Layout;
					else
						_state = MeasureState.Flush;

					body = new Composition();
					body.Parent = cont;
					body.Left = cont.Scene.Left;
					body.Top = cont.Scene.Top;
					body.Width = cont.Scene.Width;
					body.Height = cont.Scene.Height;
					// Once _bodyCounter passes the list length, no header is drawn on this piece;
					// a header with Repeat set is appended again so later pieces still find one.
					if (_bodyCounter < _bodyHeaders.Count)
					{
						SegmentHeader header = _bodyHeaders[_bodyCounter];

						if (header.Content.Count > 0)
						{
							if (header.Repeat)
								_bodyHeaders.Add(header);

							bhdr = new Composition();
							bhdr.Parent = cont;
							// Header and footer are measured into fake compositions first only to
							// learn their height, so the body can be shrunk before content is laid
							// out.
							bhdr.Fake = true;
							bhdr.Left = cont.Scene.Left;
							bhdr.Top = cont.Scene.Top;
							bhdr.Width = cont.Scene.Width;
							bhdr.Height = cont.Scene.Height;
							bhdr.ResetScene();

							header.Reset();
							header.Measure(bhdr, graphics, MeasureMode.MasterFlush);

							// Trim the measured composition to its used height; example: scene
							// 500, residual 440, so the header occupies 60 and the body loses 60.
							if (bhdr.ResidualHeight > 0)
								bhdr.Height -= bhdr.ResidualHeight;

							body.Height -= bhdr.Height;
						}
					}

					if (_bodyCounter < _bodyFooters.Count)
					{
						SegmentFooter footer = _bodyFooters[_bodyCounter];

						if (footer.Content.Count > 0)
						{
							if (footer.Repeat)
								_bodyFooters.Add(footer);

							hftr = new Composition();
							hftr.Parent = cont;
							hftr.Fake = true;
							hftr.Left = cont.Scene.Left;
							hftr.Top = cont.Scene.Top;
							hftr.Width = cont.Scene.Width;
							hftr.Height = cont.Scene.Height;
							hftr.ResetScene();

							footer.Reset();
							footer.Measure(hftr, graphics, MeasureMode.MasterFlush);

							if (hftr.ResidualHeight > 0)
								hftr.Height -= hftr.ResidualHeight;

							body.Height -= hftr.Height;
						}
					}

					body.ResetScene();

					break;

					#endregion

					#region Layout

					case MeasureState.Layout:

					var freshBreak = _freshBreak;
					var size = _content.Count;

					// Work on a local copy of the marker so _marker still holds the starting index
					// when a BreakBefore on the first element must be reported.
					var @break = false;
					var marker = _marker;

					while (!@break && (marker < size))
					{
						var element = _content[marker];

						var val = element.Measure(body, graphics, MeasureMode.Normal);
						if (val != MeasureResult.Ok)
						{
							// On a fresh page an element that still wants to break before would
							// loop forever, so it is force-flushed onto this page and skipped.
							if (freshBreak && val == MeasureResult.BreakBefore)
							{
								element.Measure(body, graphics, MeasureMode.Flush);
								marker++;

								if (marker < size)
									@break = true;
							}
							else
							{
								// If the very first element refuses to start here, nothing is
								// emitted and the whole segment moves to the next page.
								if (_marker == marker && val == MeasureResult.BreakBefore)
								{
									_state = MeasureState.FreshBreak;
									return MeasureResult.BreakBefore;
								}

								// A page break element counts as consumed so the next pass does
								// not hit it again.
								if (val == MeasureResult.PageBreak)
									marker++;

								@break = true;
							}
						}
						else
						{
							marker++;
							freshBreak = false;
						}
					}

					// The container is only added when the body received content; an empty pass
					// adds nothing and does not advance _bodyCounter.
					if (body.Content.Count != 0)
					{
						// content
						composition.Content.Add(cont);
						_bodyCounter++;

						// bodyHeader
						if (bhdr != null)
						{
							cont.Content.Add(bhdr);
							// Header, body and footer are stacked by advancing cont.ActiveHeight,
							// so the order of these three blocks sets their vertical order.
							bhdr.Parent = cont;
							bhdr.Top = cont.Scene.Top + cont.ActiveHeight;
							cont.ActiveHeight += bhdr.Height;
						}

						// body
						cont.Content.Add(body);
						body.Parent = cont;

						// With Stretch set, the body keeps the full remaining height instead of
						// shrinking to its content.
						if (!_stretch)
						{
							if (body.ResidualHeight > 0)
								body.Height -= body.ResidualHeight;
						}

						body.Top = cont.Scene.Top + cont.ActiveHeight;
						cont.ActiveHeight += body.Height;
						body.ResetScene();
						Composition.AlignHorizontal(body, AlignmentResolved, Layout.Vertical);
						Composition.AlignVertical(body, AlignmentResolved, Layout.Vertical);

						// bodyFooter
						if (hftr != null)
						{
							cont.Content.Add(hftr);
							hftr.Parent = cont;
							hftr.Top = cont.Scene.Top + cont.ActiveHeight;
							cont.ActiveHeight += hftr.Height;
						}

						// decorators
						if (cont.ResidualHeight > 0)
							cont.Height -= cont.ResidualHeight;

						composition.ActiveHeight += cont.Height;
						// The parent's used height covers the margins too, since cont itself is
						// placed inside them.
						if (_margins != null)
							composition.ActiveHeight += _margins.Top + _margins.Bottom;
					}

					_marker = marker;
					if (@break)
					{
						// More content remains; the next call resumes at _marker on a fresh page.
						_state = MeasureState.FreshBreak;
						return MeasureResult.ContentBreak;
					}

					_state = MeasureState.End;
					break;

					#endregion

					#region Flush

					case MeasureState.Flush:

					size = _content.Count;
					// Flush modes place every remaining element without checking for breaks, so
					// all of it lands in this one piece.
					for (marker = _marker; marker < size; marker++)
					{
						var element = _content[marker];
						element.Measure(body, graphics, MeasureMode.MasterFlush);
					}

					// content
					composition.Content.Add(cont);
					_bodyCounter++;

					// bodyHeader
					if (bhdr != null)
					{
						cont.Content.Add(bhdr);
						bhdr.Parent = cont;
						bhdr.Top = cont.Scene.Top + cont.ActiveHeight;
						cont.ActiveHeight += bhdr.Height;
					}

					// body
					if (body.ResidualHeight > 0)
						body.Height -= body.ResidualHeight;

					// A body that took no height is left out of the container entirely.
					if (body.Height > 0)
					{
						cont.Content.Add(body);
						body.Parent = cont;
						body.Top = cont.Scene.Top + cont.ActiveHeight;
						cont.ActiveHeight += body.Height;
						body.ResetScene();
						Composition.AlignHorizontal(body, AlignmentResolved, Layout.Vertical);
						Composition.AlignVertical(body, AlignmentResolved, Layout.Vertical);
					}

					// bodyFooter
					if (hftr != null)
					{
						cont.Content.Add(hftr);
						hftr.Parent = cont;
						hftr.Top = cont.Scene.Top + cont.ActiveHeight;
						cont.ActiveHeight += hftr.Height;
					}

					// decorators
					if (cont.ResidualHeight > 0)
						cont.Height -= cont.ResidualHeight;

					// MarginsResolved is used here, unlike the null check in Layout, so margins
					// are added even when none are set.
					var decorators = MarginsResolved;
					composition.ActiveHeight += (cont.Height + decorators.Top + decorators.Bottom);
					_marker = marker;
					_state = MeasureState.End;
					break;

					#endregion

					#region End

					case MeasureState.End:

					return MeasureResult.Ok;

					#endregion
				}
			}
		}


		/// <summary>
		/// Accepts a visitor who can modify the element.
		/// </summary>
		/// <param name="visitor">Visitor to accept.</param>
		public override void Process(Visitor visitor)
		{
			visitor.Process(this);

			// Visits run headers, then footers, then content, between Process and Exit of the
			// segment itself.
			var headers = _headers;
			var hsize = headers.Count;
			for (var index = 0; index < hsize; index++)
			{
				var header = headers[index];
				header.Process(visitor);
			}

			var footers = _footers;
			var fsize = footers.Count;
			for (var index = 0; index < fsize; index++)
			{
				var footer = footers[index];
				footer.Process(visitor);
			}

			var content = _content;
			var size = content.Count;
			for (var index = 0; index < size; index++)
			{
				var element = content[index];
				element.Process(visitor);
			}

			visitor.Exit(this);
		}


		/// <summary>
		/// Resets the element and all its dependants.
		/// </summary>
		public override void Reset()
		{
			var size = _content.Count;
			for (var index = 0; index < size; index++)
			{
				var element = _content[index];
				element.Reset();
			}

			// Clearing the working lists and counters lets a new Measure start the page split from
			// the beginning.
			_bodyHeaders.Clear();
			_bodyFooters.Clear();

			_bodyCounter = 0;
			_marker = 0;

			base.Reset();
		}

		#endregion

        #region ElementType

        /// <summary>
        /// Returns type of this element.
        /// </summary>
        public override ElementType Type
        {
            get
            {
                return ElementType.Segment;
            }
        }

        #endregion
    }
}
