/*
 * Holds an ordered list of report elements together with header, footer and divider sections, and
 * lays them out vertically across pages. The Add methods create child elements on the band's
 * report, append them to the content list and usually link them back to the band as their parent.
 * GetBounds reports the band's minimum and maximum width, and Process walks a visitor through the
 * band, its three sections and then its children. Measure is a resumable state machine: each call
 * places as much remaining content as fits, records where it stopped and returns a break result so
 * the caller can call again on a fresh page; Reset rewinds that progress.
 */
using System;
using Infragistics.Documents.Reports.Graphics;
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
using Infragistics.Documents.Reports.Report.Tree;

namespace Infragistics.Documents.Reports.Report.Band
{
    /// <summary>
    /// A class that represents a band element that is part of the report object model.
    /// Serves as a container for other elements. Partitioning is provided through header, 
    /// footer and divider sections.
    /// </summary>
    class Band : DecoratedBlock, IBand
    {
        #region Fields

        /// <summary>
        /// Stays null until Alignment is read or assigned; while null, AlignmentResolved falls back
        /// to the shared DefaultAlignment instead of allocating.
        /// </summary>
        private ContentAlignment 
            _alignment;

        /// <summary>
        /// Child elements in the order they were added; Measure places them in this order, and
        /// _marker is an index into this list.
        /// </summary>
        private ElementCollection 
            _content;
        
        /// <summary>
        /// One instance shared by every band that has no alignment of its own; AlignmentResolved
        /// hands it out but never changes it.
        /// </summary>
        private static ContentAlignment
            DefaultAlignment = new ContentAlignment();
        
        /// <summary>
        /// Created in the constructor and never reassigned, so Measure, GetBounds and Process use
        /// the header without a null check; the footer and divider below follow the same rule.
        /// </summary>
        private BandHeader 
            _header;
        
        private BandFooter 
            _footer;
        
        private BandDivider 
            _divider;
        
        private bool    // KeepSolid property value.
            _keepSolid;
        
        private bool    // Stretch property value.
            _stretch;
        
        /// <summary>
        /// Number of outer compositions the band has emitted since the last Reset. Zero means the
        /// band is on its first piece, which is the only piece that gets a non-repeating header.
        /// </summary>
        private int 
            _bodyCounter;
        
        /// <summary>
        /// Index of the first content item not yet placed. Layout and Flush start from it, so a
        /// call that follows a break resumes where the previous one stopped; Reset sets it back to
        /// 0.
        /// </summary>
        private int
            _marker; // The marker pointing to the all items that have been measured.

        /// <summary>
        /// Set only through InitializeParent and null until then; the band itself never reads it,
        /// it is only returned through Parent.
        /// </summary>
        private object
            parent;
        
        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new band element with empty header, footer and divider sections.
        /// </summary>
        public Band(Report report) : base(report)
        {
            // The three sections are built on the same report as the band and start empty. Measure
            // and GetBounds skip a section whose Content count is zero.
            _content = new ElementCollection();
            _header = new BandHeader(_report);
            _footer = new BandFooter(_report);
            _divider = new BandDivider(_report);
        }

        #endregion

        #region Public Interface

        #region Properties

        /// <summary>
        /// Gets or sets a value that specifies the content alignment.
        /// </summary>
        public ContentAlignment Alignment
        {
            get
            {
                // Creates an alignment on first read so the caller can change it in place. After
                // that read, AlignmentResolved returns this instance instead of the shared
                // default.
                if (_alignment == null) _alignment = new ContentAlignment();
                return _alignment;
            }
            set
            {
                // Assigning null makes AlignmentResolved fall back to the shared default again,
                // and the next read of Alignment creates a fresh instance.
                _alignment = value;
            }
        }

        internal ContentAlignment AlignmentResolved
        {
            get
            {
                // Unlike the public getter, this never allocates, so Measure can read an alignment
                // without creating one on every band.
                if (_alignment == null) return DefaultAlignment;
                return _alignment;
            }
        }
        
        /// <summary>
        /// Gets the divider that serves as a section within the band.
        /// </summary>
        public IBandDivider Divider
        {
            get
            {
                // The divider, footer and header are exposed only through their interfaces.
                // Callers fill their content, and Measure decides when each one is placed.
                return _divider;
            }
        }

        /// <summary>
        /// Gets the footer section that serves as a section within the band.
        /// </summary>
        public IBandFooter Footer
        {
            get
            {
                return _footer;
            }
        }

        /// <summary>
        /// Gets the header section that serves as a section within the band.
        /// </summary>
        public IBandHeader Header
        {
            get
            {
                return _header;
            }
        }

        /// <summary>
        /// Gets or sets a value; if true, the band tries to keep its content
        /// together and moves it to a fresh page when it does not fit.
        /// </summary>
        public bool KeepSolid
        {
            get
            {
                // Read in Measure's Layout state. When true, a break that happens before the band
                // has moved to a fresh page resets every item placed in the current call and
                // pushes the whole run to the next page.
                return _keepSolid;
            }
            set
            {
                _keepSolid = value;
            }
        }

        /// <summary>
        /// Gets the parent object.
        /// </summary>
        public object Parent
        {
            get 
            {
                return parent;
            }
        }
        
        /// <summary>
        /// Gets or sets a value; if true, the band body keeps
        /// the residual height instead of shrinking to its content.
        /// </summary>
        public bool Stretch
        {
            get
            {
                // Read in Measure's compose step. When false the body is trimmed to the height its
                // content used; when true it keeps its reserved height.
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
        /// Adds a nested band element to the band.
        /// </summary>
        public IBand AddBand()
        {
            // Every Add method that returns a child follows this order: create it on the band's
            // report, append it to _content, then link it to this band. The new child is measured
            // after all existing content.
            Band band = new Band(_report);
            _content.Add(band);
            band.InitializeParent(this);
            return band;
        }

        /// <summary>
        /// Creates a canvas element inside band.
        /// </summary>
        public ICanvas AddCanvas()
        {
            Canvas canvas = new Canvas(_report);
            _content.Add(canvas);
            canvas.InitializeParent(this);
            return canvas;
        }

        /// <summary>
        /// Creates chain element and adds it to the band.
        /// </summary>
        public IChain AddChain()
        {
            Chain chain = new Chain(_report);
            _content.Add(chain);
            chain.InitializeParent(this);
            return chain;
        }

        /// <summary>
        /// Creates a condition element inside band.
        /// </summary>
        public ICondition AddCondition(IContainer container, bool fit)
        {
            // A null container is rejected before the cast. An object that implements IContainer
            // but is not a Container makes the cast throw.
            if (container == null) throw new ArgumentNullException("container");
            Container cont = (Container)container;
            // The condition is registered in the container's Conditions and also appended to this
            // band's content. No parent is set on it, and the container does not have to belong to
            // this band.
            Condition cond = new Condition(_report, cont, fit);
            cont.Conditions.Add(cond);
            _content.Add(cond);
            return cond;
        }

        /// <summary>
        /// Creates a container element inside band.
        /// </summary>
        public IContainer AddContainer(string name)
        {
            // Only a null name is rejected. An empty name or a name already used by another
            // container is accepted as is.
            if (name == null) throw new ArgumentNullException("name");
            Container container = new Container(_report, name);
            _content.Add(container);
            container.InitializeParent(this);
            return container;
        }

        /// <summary>
        /// Adds dummy element to the band.
        /// </summary>
        public void AddDummy()
        {
            // The dummy is appended with no reference kept and no parent set, so nothing else can
            // be done with it after this call.
            _content.Add(new Dummy(_report));
        }

        /// <summary>
        /// Creates flow element and adds it to the band.
        /// </summary>
        public IFlow AddFlow()
        {
            Flow.Flow flow = new Flow.Flow(_report);
            _content.Add(flow);
            flow.InitializeParent(this);
            return flow;
        }

        /// <summary>
        /// Adds gap element to the band.
        /// </summary>
        public IGap AddGap()
        {
            // Unlike most Add methods, the gap gets no parent link. The same is true of rules,
            // stretchers, metafiles, page breaks, conditions, indexes and TOCs.
            Gap gap = new Gap(_report);
            _content.Add(gap);
            return gap;
        }

        /// <summary>
        /// Creates grid element and adds it to the band.
        /// </summary>
        public IGrid AddGrid()
        {
            Grid.Grid grid = new Grid.Grid(_report);
            _content.Add(grid);
            grid.InitializeParent(this);
            return grid;
        }
        
        /// <summary>
        /// Creates a group element inside band.
        /// </summary>
        public IGroup AddGroup()
        {
            Group group = new Group(_report);
            _content.Add(group);
            group.InitializeParent(this);
            return group;
        }
        
        /// <summary>
        /// Creates an image element inside band.
        /// </summary>
        /// <param name="image">Image that will be shown in that element.</param>
        public IImage AddImage(Infragistics.Documents.Reports.Graphics.Image image)
        {
            if (image == null) throw new ArgumentNullException("image");
            Image img = new Image(_report, image);
            _content.Add(img);
            img.InitializeParent(this);
            return img;
        }

        /// <summary>
        /// Adds index element to the band.
        /// </summary>
        public IIndex AddIndex()
        {
            // A new Index is always created, but only the first index in the report is added to
            // this band and recorded on the report. Later calls return an object that is neither
            // placed in any band nor registered.
            Index.Index index = new Index.Index(_report);
            if (_report.Index == null)
            {
                _content.Add(index);
                _report.Index = index;
            }
            return index;
        }

        /// <summary>
        /// Adds list element to the band.
        /// </summary>
        public IList AddList()
        {
            List.List list = new List.List(_report);
            _content.Add(list);
            list.InitializeParent(this);
            return list;
        }

        /// <summary>
        /// Creates a metafile element inside band.
        /// </summary>
        /// <param name="metafile">Metafile that will be shown in that element.</param>
        public IMetafile AddMetafile(Infragistics.Documents.Reports.Graphics.Metafile metafile)
        {
            // A null metafile throws before anything is created. Otherwise the element is appended
            // without a parent link.
            if (metafile == null) throw new ArgumentNullException("metafile");
            Metafile mtfl = new Metafile(_report, metafile);
            _content.Add(mtfl);
            return mtfl;
        }
        
        /// <summary>
        /// Creates a quick image element inside band.
        /// </summary>
        /// <param name="image">Image that will be shown in that element.</param>
        public IQuickImage AddQuickImage(Infragistics.Documents.Reports.Graphics.Image image)
        {
            if (image == null) throw new ArgumentNullException("image");
            QuickImage quick = new QuickImage(_report, image);
            _content.Add(quick);
            quick.InitializeParent(this);
            return quick;
        }

        /// <summary>
        /// Creates quick list element and adds it to the band.
        /// </summary>
        public IQuickList AddQuickList()
        {
            QuickList.QuickList quick = new QuickList.QuickList(_report);
            _content.Add(quick);
            quick.InitializeParent(this);
            return quick;
        }

        /// <summary>
        /// Creates a quick table element inside band and adds its to the collection.
        /// </summary>
        public IQuickTable AddQuickTable()
        {
            QuickTable.QuickTable table = new QuickTable.QuickTable(_report);
            _content.Add(table);
            table.InitializeParent(this);
            return table;
        }

        /// <summary>
        /// Adds quick text element to the band.
        /// </summary>
        /// <param name="text">A text that will be shown in that element.</param>
        public IQuickText AddQuickText(string text)
        {
            // Only null text is rejected; an empty string produces a normal quick text element.
            if (text == null) throw new ArgumentNullException("text");
            QuickText.QuickText qt = new QuickText.QuickText(_report, text);
            _content.Add(qt);
            qt.InitializeParent(this);
            return qt;
        }

        /// <summary>
        /// Adds a page break element to the band.
        /// </summary>
        public void AddPageBreak()
        {
            // The page break is placed like any other item. In Layout, a PageBreak result advances
            // past it and ends the current piece of the band.
            _content.Add(new PageBreak(_report));
        }

        /// <summary>
        /// Creates a rotator element inside band.
        /// </summary>
        public IRotator AddRotator()
        {
            // The rotator, site, table, text and tree methods below follow the same create, append
            // and link order as AddBand.
            Rotator rotator = new Rotator(_report);
            _content.Add(rotator);
            rotator.InitializeParent(this);
            return rotator;
        }

        /// <summary>
        /// Creates a rule element inside band.
        /// </summary>
        public IRule AddRule()
        {
            Rule rule = new Rule(_report);
            _content.Add(rule);
            return rule;
        }
        
        /// <summary>
        /// Creates site element and adds it to the band.
        /// </summary>
        public ISite AddSite()
        {
            Site site = new Site(_report);
            _content.Add(site);
            site.InitializeParent(this);
            return site;
        }

        /// <summary>
        /// Adds stretcher element to the band.
        /// </summary>
        public IStretcher AddStretcher()
        {
            Stretcher stretcher = new Stretcher(_report);
            _content.Add(stretcher);
            return stretcher;
        }

        /// <summary>
        /// Creates a table element inside band.
        /// </summary>
        public ITable AddTable()
        {
            Table.Table table = new Table.Table(_report);
            _content.Add(table);
            table.InitializeParent(this);
            return table;
        }

        /// <summary>
        /// Creates a text element inside band.
        /// </summary>
        public IText AddText()
        {
            Text.Text text = new Text.Text(_report);
            _content.Add(text);
            text.InitializeParent(this);
            return text;
        }

        /// <summary>
        /// Adds TOC element to the band.
        /// </summary>
        public Infragistics.Documents.Reports.Report.TOC.ITOC AddTOC()
        {
            Infragistics.Documents.Reports.Report.TOC.TOC toc = new Infragistics.Documents.Reports.Report.TOC.TOC(_report);
            // Same rule as AddIndex: only the first TOC in the report is placed here and stored on
            // the report. Later calls return an unplaced TOC object.
            if (_report.TOC == null)
            {
                _content.Add(toc);
                _report.TOC = toc;
            }
            return toc;
        }

        /// <summary>
        /// Adds tree element to the band.
        /// </summary>
        public ITree AddTree()
        {
            Tree.Tree tree = new Tree.Tree(_report);
            _content.Add(tree);
            tree.InitializeParent(this);
            return tree;
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Initializes the parent object for internal use.
        /// </summary>
        public void InitializeParent(object parent)
        {
            // Public even though it sits under the internal methods region. A null parent throws,
            // so the parent, once set, can be replaced but never cleared.
            if (parent == null)
                throw new ArgumentNullException("parent");

            this.parent = parent;
        }

        #endregion

        #endregion

        #region Element Overrides
       
        /// <summary>
        /// Gets an element's type.
        /// </summary>
        public override ElementType Type
        {
            // Always Band, whatever the content is; callers can use it to tell a band from other
            // elements.
            get { return ElementType.Band; }
        }

        /// <summary>
        /// Calculates minimum/maximum width of the element.
        /// </summary>
        public override Bounds GetBounds(Composition composition, IGraphics graphics)
        {
            // width collects the horizontal space outside the content: the margins for every width
            // type, plus paddings and half of each side border pen in the Auto case. It is added
            // to both bounds at the end.
            float min = 0, max = 0;
            float width = _margins != null ? _margins.Left + _margins.Right : 0;
            switch (_width.Type)
            {
                case WidthType.Fixed:
                    // A fixed width gives equal minimum and maximum, so the band cannot flex. The
                    // margins are still added on return.
                    min = ((FixedWidth)_width).Value;
                    max = min;
                    break;
                case WidthType.Relative:
                    RelativeWidth rw = (RelativeWidth)_width;
                    // Example: a 500-wide scene, margins of 10 and 10 and a 50 percent width give
                    // max = 480 × 0.5 = 240 and min = 0, which returns bounds of 20 and 260 once
                    // the margins are added back.
                    max = composition.Scene.Width - width;
                    max *= rw.Value / 100.0f;
                    if (rw.Constraint != null)
                    {
                        // The constraint is applied to both ends, so a constraint with a lower
                        // limit can raise the minimum above 0.
                        min = rw.Constraint.Apply(min);
                        max = rw.Constraint.Apply(max);
                    }
                    break;
                case WidthType.Max:
                    // Minimum stays 0 and maximum is the scene width without margins. After the
                    // margins are added back, the maximum equals the full scene width.
                    max = composition.Scene.Width - width;
                    break;
                case WidthType.Auto:
                    Bounds bounds = null;
                    Width previous = null;
                    // Each non-empty section is measured as if it were auto-sized. Its own width
                    // setting is swapped for AutoWidth during the call and restored right after,
                    // so the section keeps its configured width afterwards.
                    Width target = AutoWidth.Instance;

                    // Header
                    if (_header.Content.Count > 0)
                    {
                        previous = _header.Width;
                        _header.Width = target;
                        bounds = _header.GetBounds(composition, graphics);
                        // The band takes the largest minimum and the largest maximum over the
                        // sections and children. Example: header bounds of 50 and 120 and a child
                        // with 80 and 100 give min 80 and max 120.
                        if (min < bounds.Min) min = bounds.Min;
                        if (max < bounds.Max) max = bounds.Max;
                        _header.Width = previous;
                    }

                    // Footer
                    if (_footer.Content.Count > 0)
                    {
                        previous = _footer.Width;
                        _footer.Width = target;
                        bounds = _footer.GetBounds(composition, graphics);
                        if (min < bounds.Min) min = bounds.Min;
                        if (max < bounds.Max) max = bounds.Max;
                        _footer.Width = previous;
                    }

                    // Divider
                    if (_divider.Content.Count > 0)
                    {
                        previous = _divider.Width;
                        _divider.Width = target;
                        bounds = _divider.GetBounds(composition, graphics);
                        if (min < bounds.Min) min = bounds.Min;
                        if (max < bounds.Max) max = bounds.Max;
                        _divider.Width = previous;
                    }

                    // Content
                    foreach (Element item in _content)
                    {
                        // Children are asked with their own width settings. Nothing here changes a
                        // child's width, unlike the sections above.
                        bounds = item.GetBounds(composition, graphics);
                        if (min < bounds.Min) min = bounds.Min;
                        if (max < bounds.Max) max = bounds.Max;
                    }

                    // Borders and Padding
                    if (_paddings != null) width += _paddings.Left + _paddings.Right;
                    // Only half of each side border pen is counted, and only when that side is
                    // present and has a pen.
                    if (BordersResolved.HasLeft && BordersResolved.Left.Pen != null)
                        width += BordersResolved.Left.Pen.Width / 2;
                    if (BordersResolved.HasRight && BordersResolved.Right.Pen != null)
                        width += BordersResolved.Right.Pen.Width / 2;
                    break;
            }

            // The same extra width is added to both ends, so the gap between minimum and maximum
            // comes only from the content or the width rule.
            return new Bounds(min + width, max + width);
        }

        /// <summary>
        /// Process is a method which is called for specific instance of a 
        /// visitor interface when traversing object model structure. 
        /// </summary>
        /// <param name="visitor">Visitor interface.</param>
        public override void Process(Visitor visitor)
        {
            // The visitor sees the band first, then the header, footer and divider sections
            // whether or not they are empty, then each child in content order, and finally Exit
            // for the band. This gives visitors a nested enter and exit pair around everything the
            // band owns.
            visitor.Process(this);

            // Header
            _header.Process(visitor);

            // Footer
            _footer.Process(visitor);

            // Divider
            _divider.Process(visitor);

            // Content
            foreach (Element item in _content)
            {
                item.Process(visitor);
            }

            visitor.Exit(this);
        }

        /// <summary>
        /// Resets internal variables to favor another solution.
        /// </summary>
        public override void Reset()
        {
            // Children are reset first so a new measuring pass starts every item from the
            // beginning, not only the band itself.
            foreach (Element item in _content)
            {
                item.Reset();
            }

            _bodyCounter = 0;
            // With the marker at 0 and the counter at 0, the next Measure call starts at the first
            // item and treats the band as being on its first piece, so a non-repeating header is
            // shown again.
            _marker = 0;

            // The base reset runs last, after the band's own progress has been cleared.
            base.Reset();
        }
        
        /// <summary>
        /// Measures an element by calling another implemenation.
        /// </summary>
        public override MeasureResult Measure(Composition composition, IGraphics graphics, MeasureMode mode)
        {
            // These compositions are local to one call. Create builds them and then always moves
            // straight on to Layout or Flush in the same loop, so those states can use them
            // without null checks.
            Composition body = null;
            Composition header = null;
            Composition footer = null;
            Composition divider = null;
            Composition outer = null;

            // Stage 1a - Transform Width.
            float width = 0;
            switch (_width.Type)
            {
                case WidthType.Fixed:
                    // A fixed value is used as the outer width directly; the margins are not taken
                    // off.
                    width = ((FixedWidth)_width).Value;
                    break;
                case WidthType.Relative:
                    RelativeWidth rw = (RelativeWidth)_width;
                    width = composition.Scene.Width;
                    if (_margins != null) 
                        width -= _margins.Left + _margins.Right;
                    // Example: a 600-wide scene, margins of 20 and 20 and a 25 percent width give
                    // (600 − 40) × 0.25 = 140.
                    width *= rw.Value / 100.0f;
                    if (rw.Constraint != null) 
                        width = rw.Constraint.Apply(width);
                    break;
                case WidthType.Max:
                    width = composition.Scene.Width;
                    if (_margins != null) 
                        width -= _margins.Left + _margins.Right;
                    break;
                case WidthType.Auto:
                    // GetBounds already counts the margins, so they are taken off again here to
                    // get the width inside them.
                    width = GetBounds(composition, graphics).Fit(composition.Scene.Width);
                    if (_margins != null)
                        width -= _margins.Left + _margins.Right;
                    break;
            }
            // A negative width, for example when margins are wider than the scene, becomes 0 so
            // later subtractions start from a valid size.
            if (width < 0) width = 0;
            
            // Stage 1b - Transform Height.
            float height = 0x0000ffff;
            switch (_height.Type)
            {
                case HeightType.Fixed:
                    height = ((FixedHeight)_height).Value;
                    break;
                case HeightType.Relative:
                    RelativeHeight rh = (RelativeHeight)_height;
                    height = composition.ResidualHeight;
                    if (_margins != null) 
                        height -= _margins.Top + _margins.Bottom;
                    // Example: a residual height of 400, margins of 10 and 10 and a 50 percent
                    // height give (400 − 20) × 0.5 = 190.
                    height *= rh.Value / 100.0f;
                    if (rh.Constraint != null) 
                        height = rh.Constraint.Apply(height);
                    break;
                case HeightType.Max:
                    height = composition.ResidualHeight;
                    if (_margins != null) 
                        height -= _margins.Top + _margins.Bottom;
                    break;
                case HeightType.Auto:
                    // In Normal and Flush modes an auto-height band may use whatever height is
                    // left on the page. In MasterFlush mode it keeps the large default height.
                    if (mode != MeasureMode.MasterFlush)
                    {
                        height = composition.ResidualHeight;
                        if (_margins != null) height -= _margins.Top + _margins.Bottom;
                    }
                    break;
            }
            if (height < 0) height = 0;

            // Stage 2 - Measure It.
            bool done = false;
            while (!done)
            {
                // _state is a field, so the machine carries on across calls. A call that returns a
                // break leaves it at FreshBreak, and the loop only ends through a return.
                switch (_state)
                {
                    case MeasureState.Start:
                        // Start and FreshBreak differ only in this flag. It tells Layout whether
                        // the band is already on a fresh page after a break, which decides whether
                        // a break can still move content forward.
                        _freshBreak = false;
                        switch (mode)
                        {
                            case MeasureMode.Normal:
                                _state = MeasureState.CheckOffset;
                                break;
                            case MeasureMode.Flush:
                                // In Flush mode, a page with no height left skips straight to End
                                // and returns Ok without emitting anything.
                                _state = composition.ResidualHeight > 0 ? MeasureState.Create : MeasureState.End;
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
                                _state = composition.ResidualHeight > 0 ? MeasureState.Create : MeasureState.End;
                                break;
                            case MeasureMode.MasterFlush:
                                _state = MeasureState.Create;
                                break;
                        }
                        break;
                    case MeasureState.CheckOffset:
                        // The space needed up front is the vertical margins plus the height,
                        // except for auto height, where the content decides. Example: margins of 5
                        // and 5, a fixed height of 100 and a residual of 90 need 110, so the call
                        // returns BreakBefore.
                        float offset = _margins != null ? _margins.Top + _margins.Bottom : 0f;
                        if (_height.Type != HeightType.Auto) offset += height;
                        if (composition.ResidualHeight < offset)
                        {
                            // Switching to FreshBreak before returning makes the next call, on the
                            // new page, go through CheckOffset again with the flag set.
                            _state = MeasureState.FreshBreak;
                            return MeasureResult.BreakBefore;
                        }
                        _state = MeasureState.Create;
                        break;
                    case MeasureState.Create:
                        outer = new Composition();
                        outer.Parent = composition;
                        // The outer composition starts at the parent's scene origin and has the
                        // width and height worked out in stage 1. It carries the band's borders,
                        // margins, paddings and background.
                        outer.Left = composition.Scene.Left;
                        outer.Top = composition.Scene.Top;
                        outer.Width = width;
                        outer.Height = height;
                        outer.Borders = BordersResolved;
                        outer.Margins = _margins;
                        outer.Paddings = _paddings;
                        outer.Background = _background;
                        if (_panel == null)
                        {
                            if (_margins != null)
                            {
                                outer.Left += _margins.Left;
                                // Without a panel the band stacks below whatever the parent has
                                // already filled (ActiveHeight), shifted by the left and top
                                // margins.
                                outer.Top += composition.ActiveHeight + _margins.Top;
                            }
                            else outer.Top += composition.ActiveHeight;
                        }
                        else
                        {
                            // Inside a panel, the position and rotation come from the properties
                            // attached to this band, each defaulting to 0. The parent's active
                            // height is not used here.
                            PropertyCollection p = _panel.AttachedProperties[this];
                            outer.Left += p.GetValue("Left", 0f);
                            outer.Top += p.GetValue("Top", 0f);
                            outer.RotationAngle = p.GetValue("Angle", 0f);
                        }
                        // The sections and the body below are sized from outer.Scene, so the scene
                        // is reset here after the position and size have been set.
                        outer.ResetScene();
                        // The next state is chosen before the sections are measured, because the
                        // footer and divider checks below read _state. Only Normal mode with auto
                        // height lays out item by item; every other case flushes the remaining
                        // content.
                        _state = mode == MeasureMode.Normal && _height.Type == HeightType.Auto ? MeasureState.Layout : MeasureState.Flush;

                        // The body starts with the whole inner scene. Each section that is shown
                        // takes its height away from it.
                        body = new Composition();
                        body.Parent = outer;
                        body.Left = outer.Scene.Left;
                        body.Top = outer.Scene.Top;
                        body.Width = outer.Scene.Width;
                        body.Height = outer.Scene.Height;
                        if (_header.Content.Count > 0)
                        {
                            // A non-repeating header is only shown on the band's first piece, when
                            // _bodyCounter is still 0.
                            if (_header.Repeat || _bodyCounter == 0)
                            {
                                header = new Composition();
                                header.Parent = outer;
                                // Sections are measured in Fake compositions with MasterFlush, so
                                // they are always laid out in full. They are only added to the
                                // output in the compose step.
                                header.Fake = true;
                                header.Left = outer.Scene.Left;
                                header.Top = outer.Scene.Top;
                                header.Width = outer.Scene.Width;
                                header.Height = outer.Scene.Height;
                                header.ResetScene();
                                _header.Reset();
                                _header.Measure(header, graphics, MeasureMode.MasterFlush);
                                // Trimming by the residual leaves the height the header actually
                                // used. Example: a 500-high composition where the header leaves
                                // 460 unused gives a header 40 high, and the body loses 40.
                                if (header.ResidualHeight > 0) header.Height -= header.ResidualHeight;
                                body.Height -= header.Height;
                            }
                        }
                        if (_footer.Content.Count > 0)
                        {
                            // A repeating footer is reserved on every piece. A non-repeating
                            // footer is reserved here only in Flush, since Flush places everything
                            // at once; in Layout it is reserved when the last item is reached.
                            if (_footer.Repeat || _state == MeasureState.Flush)
                            {
                                footer = new Composition();
                                footer.Parent = outer;
                                footer.Fake = true;
                                footer.Left = outer.Scene.Left;
                                footer.Top = outer.Scene.Top;
                                footer.Width = outer.Scene.Width;
                                footer.Height = outer.Scene.Height;
                                footer.ResetScene();
                                _footer.Reset();
                                _footer.Measure(footer, graphics, MeasureMode.MasterFlush);
                                if (footer.ResidualHeight > 0) footer.Height -= footer.ResidualHeight;
                                body.Height -= footer.Height;
                            }
                        }
                        // The divider is only measured for item-by-item layout. Its space is
                        // reserved up front because it is placed when the band continues on
                        // another page.
                        if (_divider.Content.Count > 0 && _state == MeasureState.Layout)
                        {
                            divider = new Composition();
                            divider.Parent = outer;
                            divider.Fake = true;
                            divider.Left = outer.Scene.Left;
                            divider.Top = outer.Scene.Top;
                            divider.Width = outer.Scene.Width;
                            divider.Height = outer.Scene.Height;
                            divider.ResetScene();
                            _divider.Reset();
                            _divider.Measure(divider, graphics, MeasureMode.MasterFlush);
                            if (divider.ResidualHeight > 0) divider.Height -= divider.ResidualHeight;
                            body.Height -= divider.Height;
                        }
                        // The body's scene is reset only after every section has taken its height,
                        // so items are measured against the space that is really left.
                        body.ResetScene();
                        break;
                    case MeasureState.Layout:
                        
                        bool over = false;
                        // Layout resumes from the marker. applied records that a non-repeating
                        // footer was reserved and kept, which forces the band to be emitted even
                        // if its body stays empty.
                        int i = _marker;
                        int count = _content.Count;
                        bool applied = false;
                        if (_keepSolid)
                        {
                            while (!over && i < count)
                            {
                                Element item = _content[i];
                                // Footer (if current element is the last and a footer exists in band).
                                if (i == count - 1)
                                {
                                    // The footer is reserved just before the last item is
                                    // measured, so that item must fit together with the footer.
                                    // The body's scene was already reset, so its scene height is
                                    // reduced as well and both are clamped at 0.
                                    if (_footer.Content.Count > 0 && !_footer.Repeat)
                                    {
                                        footer = new Composition();
                                        footer.Parent = outer;
                                        footer.Fake = true;
                                        footer.Left = outer.Scene.Left;
                                        footer.Top = outer.Scene.Top;
                                        footer.Width = outer.Scene.Width;
                                        footer.Height = outer.Scene.Height;
                                        footer.ResetScene();
                                        _footer.Reset();
                                        _footer.Measure(footer, graphics, MeasureMode.MasterFlush);
                                        if (footer.ResidualHeight > 0) footer.Height -= footer.ResidualHeight;
                                        body.Height -= footer.Height;
                                        body.Scene.Height -= footer.Height;
                                        if (body.Height < 0) body.Height = 0;
                                        if (body.Scene.Height < 0) body.Scene.Height = 0;
                                    }
                                }
                                MeasureResult result = item.Measure(body, graphics, MeasureMode.Normal);
                                if (result == MeasureResult.BreakBefore || result == MeasureResult.ContentBreak)
                                {
                                    // When the band is not yet on a fresh page, any break resets
                                    // every item from the marker up to this one and moves the
                                    // whole run to the next page. This is what keeps the content
                                    // together.
                                    if (!_freshBreak)
                                    {
                                        int j = _marker;
                                        while (j <= i)
                                        {
                                            item = _content[j];
                                            item.Reset();
                                            j++;
                                        }
                                        _state = MeasureState.FreshBreak;
                                        return MeasureResult.BreakBefore;
                                    }
                                    // On a fresh page, if the first item of this call still breaks
                                    // before it is placed, the band asks for another page. A
                                    // ContentBreak here instead places the part that fit.
                                    if (_marker == i)
                                    {
                                        if (result == MeasureResult.BreakBefore)
                                        {
                                            _state = MeasureState.FreshBreak;
                                            return MeasureResult.BreakBefore;
                                        }
                                    }
                                    over = true;
                                }
                                else
                                {
                                    // Ok and PageBreak both move on to the next item; a PageBreak
                                    // result does not end the loop in this branch.
                                    if (result == MeasureResult.Ok || result == MeasureResult.PageBreak)
                                    {
                                        i++;
                                    }
                                }
                            }
                        }
                        else // Usual
                        {
                            bool prevFreshBreak = _freshBreak;
                            while (!over && i < count)
                            {
                                Element item = _content[i];
                                // The body heights are saved before a footer is reserved, so they
                                // can be restored if the last item does not fit together with the
                                // footer.
                                float cachedAreaHeight = body.Height;
                                float cachedSceneHeight = body.Scene.Height;
                                bool footerApplied = false;
                                // Footer (if current element is the last and a footer exists in band).
                                if (i == count - 1)
                                {
                                    if (_footer.Content.Count > 0 && !_footer.Repeat)
                                    {
                                        footerApplied = true;
                                        applied = true;
                                        footer = new Composition();
                                        footer.Parent = outer;
                                        footer.Fake = true;
                                        footer.Left = outer.Scene.Left;
                                        footer.Top = outer.Scene.Top;
                                        footer.Width = outer.Scene.Width;
                                        footer.Height = outer.Scene.Height;
                                        footer.ResetScene();
                                        _footer.Reset();
                                        _footer.Measure(footer, graphics, MeasureMode.MasterFlush);
                                        if (footer.ResidualHeight > 0) footer.Height -= footer.ResidualHeight;
                                        body.Height -= footer.Height;
                                        body.Scene.Height -= footer.Height;
                                        if (body.Height < 0) body.Height = 0;
                                        if (body.Scene.Height < 0) body.Scene.Height = 0;
                                    }
                                }
                                MeasureResult result = item.Measure(body, graphics, MeasureMode.Normal);
                                if (result != MeasureResult.Ok)
                                {
                                    // On a fresh page, an item that breaks before it is placed
                                    // would never fit, so it is forced in with Flush and skipped.
                                    // If more items remain, the band breaks to continue them.
                                    if (prevFreshBreak && result == MeasureResult.BreakBefore)
                                    {
                                        item.Measure(body, graphics, MeasureMode.Flush);
                                        i++;
                                        if (i < count) over = true;
                                    }
                                    else
                                    {
                                        // If the first item of this call breaks before it is
                                        // placed (and the page is not fresh), nothing from this
                                        // call is emitted and the caller is asked for a new page.
                                        if (_marker == i)
                                        {
                                            if (result == MeasureResult.BreakBefore)
                                            {
                                                _state = MeasureState.FreshBreak;
                                                return MeasureResult.BreakBefore;
                                            }
                                        }
                                        // A page break counts as placed, so the next call resumes
                                        // after it instead of hitting it again.
                                        if (result == MeasureResult.PageBreak) i++;
                                        if (footerApplied)
                                        {
                                            // The item failed with the footer reserved, so the
                                            // footer's space is given back and the item is
                                            // measured again without it. The footer is then
                                            // dropped from this piece, since the band is not
                                            // finished.
                                            body.Height = cachedAreaHeight;
                                            body.Scene.Height = cachedSceneHeight;
                                            item.Measure(body, graphics, MeasureMode.Normal);
                                            applied = false;
                                        }
                                        over = true;
                                    }
                                }
                                else
                                {
                                    i++;
                                    prevFreshBreak = false;
                                }
                            }
                        }

                        // Stage 3 - Compose
                        bool noContent = body.Content.Count == 0;
                        
                        // A condition for a footer to be empty but present.
                        if (applied) noContent = false; 
                        if (!noContent)
                        {
                            // The band is emitted in this order: outer added to the parent, then
                            // the header, body, inner divider, footer and outer divider, each
                            // stacked below the previous one through outer.ActiveHeight.
                            composition.Content.Add(outer);
                            _bodyCounter++;
                            if (header != null)
                            {
                                outer.Content.Add(header);
                                header.Parent = outer;
                                header.Top = outer.Scene.Top + outer.ActiveHeight;
                                outer.ActiveHeight += header.Height;
                            }
                            outer.Content.Add(body);
                            body.Parent = outer;
                            if (!_stretch)
                            {
                                // Without Stretch the body shrinks to the height its items used.
                                if (body.ResidualHeight > 0) body.Height -= body.ResidualHeight;
                            }
                            else
                            {
                                // With Stretch, once the band has finished the divider is not
                                // placed, so its reserved height goes back to the body.
                                if (divider != null && !over)
                                    body.Height += divider.Height;
                            }
                            body.Top = outer.Scene.Top + outer.ActiveHeight;
                            outer.ActiveHeight += body.Height;
                            body.ResetScene();
                            
                            // inner align
                            Composition.AlignHorizontal(body, AlignmentResolved, Layout.Vertical);
                            Composition.AlignVertical(body, AlignmentResolved, Layout.Vertical);

                            // inner divider
                            if (_divider.Inner)
                            {
                                // Dividers are only placed when the band continues on another page
                                // (over is true). Inner dividers come before the footer and outer
                                // dividers after it.
                                if (divider != null && over)
                                {
                                    outer.Content.Add(divider);
                                    divider.Parent = outer;
                                    divider.Top = outer.Scene.Top + outer.ActiveHeight;
                                    outer.ActiveHeight += divider.Height;
                                }
                            }
                            
                            // applied footer
                            if (footer != null)
                            {
                                // A repeating footer appears on every piece. A non-repeating one
                                // appears only when the band has finished.
                                if (_footer.Repeat || !over)
                                {
                                    outer.Content.Add(footer);
                                    footer.Parent = outer;
                                    footer.Top = outer.Scene.Top + outer.ActiveHeight;
                                    outer.ActiveHeight += footer.Height;
                                }
                            }

                            // outer divider
                            if (!_divider.Inner)
                            {
                                if (divider != null && over)
                                {
                                    outer.Content.Add(divider);
                                    divider.Parent = outer;
                                    divider.Top = outer.Scene.Top + outer.ActiveHeight;
                                    outer.ActiveHeight += divider.Height;
                                }
                            }

                            // The outer composition shrinks to what was stacked in it. Without a
                            // panel, the parent's active height then grows by that height plus the
                            // vertical margins, so the next sibling starts below this band.
                            if (outer.ResidualHeight > 0) outer.Height -= outer.ResidualHeight;
                            if (_panel == null)
                            {
                                composition.ActiveHeight += outer.Height;
                                if (_margins != null)
                                    composition.ActiveHeight += _margins.Top + _margins.Bottom;
                            }
                        }
                        // The marker is saved even when nothing was emitted. With over set, the
                        // state becomes FreshBreak and the call returns ContentBreak, so the next
                        // call continues at the marker on a new page.
                        _marker = i;
                        if (over)
                        {
                            _state = MeasureState.FreshBreak;
                            return MeasureResult.ContentBreak;
                        }
                        _state = MeasureState.End;
                        break;
                    case MeasureState.Flush:
                        // Flush lays out all remaining items in MasterFlush mode in one pass.
                        // Unlike Layout, the outer composition is always emitted here, even when
                        // the body ends up empty.
                        i = _marker;
                        count = _content.Count;
                        while (i < count)
                        {
                            Element item = _content[i];
                            item.Measure(body, graphics, MeasureMode.MasterFlush);
                            i++;
                        }
                        composition.Content.Add(outer);
                        _bodyCounter++;
                        if (header != null)
                        {
                            outer.Content.Add(header);
                            header.Parent = outer;
                            header.Top = outer.Scene.Top + outer.ActiveHeight;
                            outer.ActiveHeight += header.Height;
                        }
                        if (_height.Type == HeightType.Auto)
                        {
                            // Auto height trims the body to what its items used. A fixed, relative
                            // or max height instead stretches the body over the outer's remaining
                            // space, less the footer.
                            if (body.ResidualHeight > 0) body.Height -= body.ResidualHeight;
                        }
                        else
                        {
                            if (footer != null) body.Height = outer.ResidualHeight - footer.Height;
                            else body.Height = outer.ResidualHeight;
                        }
                        // A body with no positive height is left out, but the header and footer
                        // are still placed.
                        if (body.Height > 0)
                        {
                            outer.Content.Add(body);
                            body.Parent = outer;
                            body.Top = outer.Scene.Top + outer.ActiveHeight;
                            outer.ActiveHeight += body.Height;
                            body.ResetScene();

                            // inner align
                            Composition.AlignHorizontal(body, AlignmentResolved, Layout.Vertical);
                            Composition.AlignVertical(body, AlignmentResolved, Layout.Vertical);
                        }
                        if (footer != null)
                        {
                            outer.Content.Add(footer);
                            footer.Parent = outer;
                            footer.Top = outer.Scene.Top + outer.ActiveHeight;
                            outer.ActiveHeight += footer.Height;
                        }
                        // Only an auto-height outer is trimmed; other height types keep the height
                        // worked out in stage 1.
                        if (_height.Type == HeightType.Auto)
                            if (outer.ResidualHeight > 0) outer.Height -= outer.ResidualHeight;
                        if (_panel == null)
                        {
                            composition.ActiveHeight += outer.Height;
                            if (_margins != null)
                                composition.ActiveHeight += _margins.Top + _margins.Bottom;
                        }
                        // After a flush the marker equals the item count, so every item counts as
                        // placed until Reset.
                        _marker = i;
                        _state = MeasureState.End;
                        break;
                    case MeasureState.End:
                        // The only way a finished band answers. Later calls keep returning Ok
                        // until Reset runs.
                        return MeasureResult.Ok;
                }
            }
            return MeasureResult.Ok;
        }

        #endregion
    }
}
