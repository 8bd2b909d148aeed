using System;

namespace Infragistics.Documents.Reports.Report
{
    /// <summary>
    /// A conditional section. It is laid out only while Active is set, and otherwise ends at once
    /// with Ok, taking no space. Reset clears Active again.
    /// </summary>
    internal class Condition : Element, ICondition
    {
        #region Member Variables

        Container _container;
        bool _fit;
        bool _active;
        ElementCollection _content;
        int _marker;

        #endregion Member Variables

        #region Construction

        /// <summary>
        /// Initializes a new instance of the Condition class.
        /// </summary>
        /// <param name="report">
        /// Report element that this instance of condition will belong to.
        /// </param>
        /// <param name="container">
        /// Container for which this instance of condition applies.
        /// </param>
        internal Condition(Report report, Container container, bool fit) : base(report)
        {
            _container = container;
            _fit = fit;
            _content = new ElementCollection();
        }
        #endregion Construction

        #region Properties

        #region Active

        /// <summary>
        /// Gets or sets whether the current instance of Condition will be executed.
        /// </summary>
        public bool Active
        {
            get
            {
                return _active;
            }
            set
            {
                _active = value;
            }
        }
        #endregion Active
        #region Container

        /// <summary>
        /// Gets <see cref="Container"/> for with this condition applies.
        /// </summary>
        public Container Container
        {
            get
            {
                return _container;
            }
        }
        #endregion Container

        #region Fit

        /// <summary>
        /// Gets whether the container should fit the content.
        /// </summary>
        public bool Fit
        {
            get
            {
                return _fit;
            }
        }
        #endregion Fit
        #endregion Properties

        #region Methods

        #region AddBand
        /// <summary>
        /// Adds a new configurable, measurable object to the collection of container content elements.
        /// </summary>
        public Band.IBand AddBand()
        {
            Band.Band band = new Band.Band(_report);
            _content.Add(band);
            band.InitializeParent(this);

            return band;
        }
        #endregion AddBand
        #region AddCanvas
        /// <summary>
        /// Adds a new configurable, measurable object to the collection of container content elements.
        /// </summary>
        public ICanvas AddCanvas()
        {
            Canvas canvas = new Canvas(_report);
            _content.Add(canvas);
            canvas.InitializeParent(this);

            return canvas;
        }
        #endregion AddCanvas
        #region AddChain
        /// <summary>
        /// Adds a new configurable, measurable object to the collection of container content elements.
        /// </summary>
        public IChain AddChain()
        {
            Chain chain = new Chain(_report);
            _content.Add(chain);
            chain.InitializeParent(this);

            return chain;
        }
        #endregion AddChain
        #region AddCondition
        /// <summary>
        /// Adds a new configurable, measurable object to the collection of container content elements.
        /// </summary>
        /// <param name="container">
        /// A <see cref="Report.Container"/> associated with the <see cref="Report.Condition"/> instance to add.
        /// </param>
        /// <param name="fit">Whether to fit the content on one page.</param>
        public ICondition AddCondition(IContainer container, bool fit)
        {
            if (container == null)
                throw new ArgumentNullException("container");
            // The cast assumes the library's own Container. Any other IContainer throws
            // InvalidCastException.
            Container containerElement = (Container)container;

            Condition condition = new Condition(_report, containerElement, fit);
            // The new condition is registered with the container it targets and is also nested in
            // this content. InitializeParent is not called here.
            containerElement.Conditions.Add(condition);
            _content.Add(condition);

            return condition;
        }
        #endregion AddCondition
        #region AddContainer
        /// <summary>
        /// Adds a new configurable, measurable object to the collection of container content elements.
        /// </summary>
        /// <param name="name">The name of the new container.</param>
        public IContainer AddContainer(string name)
        {
            if (name == null)
                throw new ArgumentNullException("name");

            Container container = new Container(_report, name);
            _content.Add(container);
            container.InitializeParent(this);

            return container;
        }
        #endregion AddContainer
        #region AddFlow
        /// <summary>
        /// Adds a new configurable, measurable object to the collection of container content elements.
        /// </summary>
        public Flow.IFlow AddFlow()
        {
            Flow.Flow flow = new Flow.Flow(_report);
            _content.Add(flow);
            flow.InitializeParent(this);

            return flow;
        }
        #endregion AddFlow
        #region AddGap
        /// <summary>
        /// Adds a new configurable, measurable object to the collection of container content elements.
        /// </summary>
        public IGap AddGap()
        {
            Gap gap = new Gap(_report);
            _content.Add(gap);

            return gap;
        }
        #endregion AddGap
        #region AddGrid
        /// <summary>
        /// Adds a new configurable, measurable object to the collection of container content elements.
        /// </summary>
        public Grid.IGrid AddGrid()
        {
            Grid.Grid grid = new Grid.Grid(_report);
            _content.Add(grid);
            grid.InitializeParent(this);

            return grid;
        }
        #endregion AddGrid
        #region AddGroup
        /// <summary>
        /// Adds a new configurable, measurable object to the collection of container content elements.
        /// </summary>
        public IGroup AddGroup()
        {
            Group group = new Group(_report);
            _content.Add(group);
            group.InitializeParent(this);

            return group;
        }
        #endregion AddGroup
        #region AddImage
        /// <summary>
        /// Adds a new configurable, measurable object to the collection of container content elements.
        /// </summary>
        /// <param name="image">A <see cref="Graphics.Image"/></param>
        public IImage AddImage(Graphics.Image image)
        {
            if (image == null)
                throw new ArgumentNullException("image");
            Image img = new Image(_report, image);

            _content.Add(img);
            img.InitializeParent(this);

            return img;
        }
        #endregion AddImage
        #region AddIndex
        /// <summary>
        /// Adds a new configurable, measurable object to the collection of container content elements.
        /// </summary>
        public Index.IIndex AddIndex()
        {
            Index.Index index = new Index.Index(_report);
            // A report holds only one index. Later calls return a new Index that is never added to
            // the content.
            if (_report.Index == null)
            {
                _content.Add(index);
                _report.Index = index;
            }

            return index;
        }
        #endregion AddIndex
        #region AddList
        /// <summary>
        /// Adds a new configurable, measurable object to the collection of container content elements.
        /// </summary>
        public List.IList AddList()
        {
            List.List list = new List.List(_report);
            _content.Add(list);
            list.InitializeParent(this);

            return list;
        }
        #endregion AddList
        #region AddMetafile
        /// <summary>
        /// Adds a new configurable, measurable object to the collection of container content elements.
        /// </summary>
        /// <param name="metafile">A <see cref="Graphics.Metafile"/>.</param>
        public IMetafile AddMetafile(Graphics.Metafile metafile)
        {
            if (metafile == null)
                throw new ArgumentNullException("metafile");
            Metafile metaf = new Metafile(_report, metafile);
            _content.Add(metaf);

            return metaf;
        }
        #endregion AddMetafile
        #region AddQuickImage
        /// <summary>
        /// Adds a new configurable, measurable object to the collection of container content elements.
        /// </summary>
        /// <param name="image">A <see cref="Graphics.Image"/>.</param>
        public IQuickImage AddQuickImage(Graphics.Image image)
        {
            if (image == null)
                throw new ArgumentNullException("image");
            QuickImage quickImage = new QuickImage(_report, image);
            _content.Add(quickImage);
            quickImage.InitializeParent(this);

            return quickImage;
        }
        #endregion AddQuickImage
        #region AddQuickList
        /// <summary>
        /// Adds a new configurable, measurable object to the collection of container content elements.
        /// </summary>
        public QuickList.IQuickList AddQuickList()
        {
            QuickList.QuickList quickList = new QuickList.QuickList(_report);
            _content.Add(quickList);
            quickList.InitializeParent(this);

            return quickList;
        }
        #endregion AddQuickList
        #region AddQuickTable
        /// <summary>
        /// Adds a new configurable, measurable object to the collection of container content elements.
        /// </summary>
        public QuickTable.IQuickTable AddQuickTable()
        {
            QuickTable.QuickTable quickTable = new QuickTable.QuickTable(_report);
            _content.Add(quickTable);
            quickTable.InitializeParent(this);

            return quickTable;
        }
        #endregion AddQuickTable
        #region AddQuickText
        /// <summary>
        /// Adds a new configurable, measurable object to the collection of container content elements.
        /// </summary>
        /// <param name="text">The QuickText string value.</param>
        public QuickText.IQuickText AddQuickText(string text)
        {
            if (text == null)
                throw new ArgumentNullException("text");
            QuickText.QuickText quickText = new QuickText.QuickText(_report, text);
            _content.Add(quickText);
            quickText.InitializeParent(this);

            return quickText;
        }
        #endregion AddQuickText
        #region AddPageBreak
        /// <summary>
        /// Adds a new configurable, measurable object to the collection of container content elements.
        /// </summary>
        public void AddPageBreak()
        {
            _content.Add(new PageBreak(_report));
        }
        #endregion AddPageBreak
        #region AddRotator
        /// <summary>
        /// Adds a new configurable, measurable object to the collection of container content elements.
        /// </summary>
        public IRotator AddRotator()
        {
            Rotator rotator = new Rotator(_report);
            _content.Add(rotator);
            rotator.InitializeParent(this);

            return rotator;
        }
        #endregion AddRotator
        #region AddRule
        /// <summary>
        /// Adds a new configurable, measurable object to the collection of container content elements.
        /// </summary>
        public IRule AddRule()
        {
            Rule rule = new Rule(_report);
            _content.Add(rule);

            return rule;
        }
        #endregion AddRule
        #region AddSite
        /// <summary>
        /// Adds a new configurable, measurable object to the collection of container content elements.
        /// </summary>
        public ISite AddSite()
        {
            Site site = new Site(_report);
            _content.Add(site);
            site.InitializeParent(this);

            return site;
        }
        #endregion AddSite
        #region AddStretcher
        /// <summary>
        /// Adds a new configurable, measurable object to the collection of container content elements.
        /// </summary>
        public IStretcher AddStretcher()
        {
            Stretcher stretcher = new Stretcher(_report);
            _content.Add(stretcher);

            return stretcher;
        }
        #endregion AddStretcher
        #region AddTable
        /// <summary>
        /// Adds a new configurable, measurable object to the collection of container content elements.
        /// </summary>
        public Table.ITable AddTable()
        {
            Table.Table table = new Table.Table(_report);
            _content.Add(table);
            table.InitializeParent(this);

            return table;
        }
        #endregion AddTable
        #region AddText
        /// <summary>
        /// Adds a new configurable, measurable object to the collection of container content elements.
        /// </summary>
        public Text.IText AddText()
        {
            Text.Text text = new Text.Text(_report);
            _content.Add(text);
            text.InitializeParent(this);

            return text;
        }
        #endregion AddText
        #region AddTOC
        /// <summary>
        /// Adds a new configurable, measurable object to the collection of container content elements.
        /// </summary>
        public TOC.ITOC AddTOC()
        {
            TOC.TOC toc = new TOC.TOC(_report);
            // As with the index, only the first TOC is added. Later calls return a TOC that is not
            // attached to the content.
            if (_report.TOC == null)
            {
                _content.Add(toc);
                _report.TOC = toc;
            }

            return toc;
        }
        #endregion AddTOC
        #region AddTree
        /// <summary>
        /// Adds a new configurable, measurable object to the collection of container content elements.
        /// </summary>
        public Tree.ITree AddTree()
        {
            Tree.Tree tree = new Tree.Tree(_report);
            _content.Add(tree);
            tree.InitializeParent(this);

            return tree;
        }
        #endregion AddTree
        #endregion Methods

        #region Internals

        #region Methods

        #region Measure
        public override MeasureResult Measure(Projection.Composition composition, Graphics.IGraphics graphics, MeasureMode mode)
        {
            Projection.Composition content = null;

            // An inactive condition goes straight to End and returns Ok without touching the
            // composition.
            if (!_active)
                _state = MeasureState.End;

            while (true)
            {
                switch (_state)
                {

                    #region MeasureState.Start

                    case MeasureState.Start:
                        _freshBreak = false;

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
                    #endregion MeasureState.Start
                    #region MeasureState.FreshBreak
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
                    #endregion MeasureState.FreshBreak
                    #region MeasureState.CheckOffset
                    case MeasureState.CheckOffset:
                        // Only negative room breaks before, so an area with exactly 0 left is
                        // still tried.
                        if (composition.ResidualHeight < 0)
                        {
                            _state = MeasureState.FreshBreak;
                            return MeasureResult.BreakBefore;
                        }
                        _state = MeasureState.Create;
                        break;
                    #endregion MeasureState.CheckOffset
                    #region MeasureState.Create
                    case MeasureState.Create:
                        content = new Projection.Composition();
                        // The wrapper is Fake and has no margins; the Fake flag is read by code
                        // outside this block.
                        content.Fake = true;
                        content.Parent = composition;
                        content.Left = composition.Scene.Left;
                        content.Top = composition.Scene.Top + composition.ActiveHeight;
                        content.Width = composition.Scene.Width;
                        content.Height = composition.ResidualHeight;
                        content.ResetScene();

                        if (mode == MeasureMode.Normal)
                            _state = MeasureState.Layout;
                        else
                            _state = MeasureState.Flush;
                        break;
                    #endregion MeasureState.Create
                    #region MeasureState.Layout

                    case MeasureState.Layout:
                        bool isBreak = false;
                        bool freshBreak = _freshBreak;
                        int index = _marker;
                        int count = _content.Count;

                        while (isBreak == false && index < count)
                        {
                            Element element = _content[index];
                            MeasureResult result = element.Measure(content, graphics, MeasureMode.Normal);

                            if (result != MeasureResult.Ok)
                            {
                                // On a fresh area an element that does not fit is flushed, so that
                                // progress is made.
                                if (freshBreak == true && result == MeasureResult.BreakBefore)
                                {
                                    element.Measure(content, graphics, MeasureMode.Flush);

                                    index++;
                                    if (index < count)
                                        isBreak = true;
                                }
                                else
                                {
                                    if (_marker == index)
                                    {
                                        if (result == MeasureResult.BreakBefore)
                                        {
                                            _state = MeasureState.FreshBreak;
                                            return MeasureResult.BreakBefore;
                                        }
                                    }

                                    // A page break counts as used up, so on resume layout goes on
                                    // with the next element, not the break again.
                                    if (result == MeasureResult.PageBreak)
                                        index++;

                                    isBreak = true;
                                }
                            }
                            else
                            {
                                index++;
                                freshBreak = false;
                            }
                        }

                        bool isEmpty = (content.Content.Count == 0);

                        if (!isEmpty)
                        {
                            composition.Content.Add(content);
                            // Cut to the height used, the same as for quick lists.
                            if (content.ResidualHeight > 0)
                                content.Height -= content.ResidualHeight;
                            composition.ActiveHeight += content.Height;
                        }

                        _marker = index;

                        if (isBreak == true)
                        {
                            _state = MeasureState.FreshBreak;
                            return MeasureResult.ContentBreak;
                        }

                        _state = MeasureState.End;
                        break;
                    #endregion MeasureState.Layout
                    #region MeasureState.Flush

                    case MeasureState.Flush:
                        index = _marker;
                        count = _content.Count;

                        while (index < count)
                        {
                            Element element = _content[index];
                            element.Measure(content, graphics, MeasureMode.MasterFlush);
                            index++;
                        }

                        composition.Content.Add(content);

                        if (content.ResidualHeight > 0)
                            content.Height -= content.ResidualHeight;
                        composition.ActiveHeight += content.Height;
                        _marker = index;
                        _state = MeasureState.End;
                        break;
                    #endregion MeasureState.Flush
                    #region MeasureState.End
                    case MeasureState.End:
                        return MeasureResult.Ok;
                        #endregion MeasureState.End
                }
            }
        }
                #endregion Measure
        #region Process

        public override void Process(Visitor visitor)
        {
            visitor.Process(this);
            foreach (Element item in _content)
                item.Process(visitor);
            visitor.Exit(this);
        }
        #endregion Process
        #region Reset

        public override void Reset()
        {
            foreach (Element item in _content)
                item.Reset();

            // Reset also switches the condition off, so each layout must turn it on again.
            _active = false;
            _marker = 0;

            base.Reset();
        }
        #endregion Reset

        #endregion Methods

        #region Properties

        #region Type

        public override ElementType Type
        {
            get
            {
                return ElementType.Condition;
            }
        }
        #endregion Type

        #endregion Properties

        #endregion Internals
    }
}
