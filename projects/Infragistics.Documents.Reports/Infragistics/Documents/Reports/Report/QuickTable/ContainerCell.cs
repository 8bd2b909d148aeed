/*
 * Holds a table cell whose content is an ordered list of child report elements and lays them out
 * inside the cell's margins. The Add methods create each child with this cell's report, append it
 * to the content list and, in most cases, give it this cell as parent. Measure is a state machine
 * over the inherited state field. It builds a child composition sized from ActiveWidth and the
 * margins, then measures the children in order, starting from a saved index. It reports Ok,
 * BreakBefore or ContentBreak so the caller can continue the cell in a later area. Process and
 * Reset walk the children in list order.
 */
using System;
using System.Collections.Generic;
using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Report.Band;
using Infragistics.Documents.Reports.Report.Flow;
using Infragistics.Documents.Reports.Report.Grid;
using Infragistics.Documents.Reports.Report.Index;
using Infragistics.Documents.Reports.Report.List;
using Infragistics.Documents.Reports.Report.QuickList;
using Infragistics.Documents.Reports.Report.QuickText;
using Infragistics.Documents.Reports.Report.Projection;
using Infragistics.Documents.Reports.Report.TOC;
using Infragistics.Documents.Reports.Report.Table;
using Infragistics.Documents.Reports.Report.Text;
using Infragistics.Documents.Reports.Report.Tree;

namespace Infragistics.Documents.Reports.Report.QuickTable
{
    internal class ContainerCell : QuickTableCell, IContainerCell
    {
        // Fields
        ElementCollection _content;
        /// <summary>
        /// Index of the first child not yet fully laid out; it is kept between Measure calls while
        /// the cell is split and set back to zero by Reset.
        /// </summary>
        int _marker;
        /// <summary>
        /// Set through InitializeParent; null until then.
        /// </summary>
        IQuickTableRow parent;

        // Constructors
        public ContainerCell(Infragistics.Documents.Reports.Report.Report report)
            : base(report)
        {
            _content = new ElementCollection();
        }

        public IQuickTableRow Parent
        {
            get
            {
                return parent;
            }
        }


        #region Methods

        /// <summary>
        /// Most Add methods link the new child back to this cell. AddCondition, AddDummy, AddGap,
        /// AddIndex, AddMetafile, AddPageBreak, AddRule, AddStretcher and AddTOC do not.
        /// </summary>
        public IBand AddBand()
        {
            Band.Band band = new Band.Band(_report);
            _content.Add(band);

            band.InitializeParent(this);

            return band;
        }

        public ICanvas AddCanvas()
        {
            Canvas canvas = new Canvas(_report);
            _content.Add(canvas);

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
        /// The container must be the library's own Container type because it is cast directly. The
        /// condition is registered both on that container and in this cell's content, so it is laid
        /// out here.
        /// </summary>
        public ICondition AddCondition(IContainer container, bool fit)
        {
            if (container == null)
                throw new ArgumentNullException("container");

            Container c = (Container)container;
            Condition condition = new Condition(_report, c, fit);

            c.Conditions.Add(condition);
            _content.Add(condition);

            return condition;
        }

        public IContainer AddContainer(string name)
        {
            if (name == null)
                throw new ArgumentNullException("name");

            Container container = new Container(_report, name);
            _content.Add(container);

            container.InitializeParent(this);

            return container;
        }

        public void AddDummy()
        {
            Dummy dummy = new Dummy(_report);
            _content.Add(dummy);
        }

        public IFlow AddFlow()
        {
            Flow.Flow flow = new Flow.Flow(_report);
            _content.Add(flow);

            flow.InitializeParent(this);

            return flow;
        }

        public IGap AddGap()
        {
            Gap gap = new Gap(_report);
            _content.Add(gap);

            return gap;
        }

        public IGrid AddGrid()
        {
            Grid.Grid grid = new Grid.Grid(_report);
            _content.Add(grid);

            grid.InitializeParent(this);

            return grid;
        }

        public IGroup AddGroup()
        {
            Group group = new Group(_report);
            _content.Add(group);

            group.InitializeParent(this);

            return group;
        }

        public IImage AddImage(Infragistics.Documents.Reports.Graphics.Image image)
        {
            if (image == null)
                throw new ArgumentNullException("image");

            Image image1 = new Image(_report, image);
            _content.Add(image1);

            image1.InitializeParent(this);

            return image1;
        }

        /// <summary>
        /// Only the first index in the report is added and registered. When the report already has
        /// one, a new index object is still returned, but it stays outside both this cell and the
        /// report.
        /// </summary>
        public IIndex AddIndex()
        {
            Index.Index index = new Index.Index(_report);
            if (_report.Index == null)
            {
                _content.Add(index);
                _report.Index = index;
            }

            return index;
        }

        public IList AddList()
        {
            List.List list = new List.List(_report);
            _content.Add(list);

            list.InitializeParent(this);

            return list;
        }

        public IMetafile AddMetafile(Infragistics.Documents.Reports.Graphics.Metafile metafile)
        {
            if (metafile == null)
                throw new ArgumentNullException("metafile");

            Metafile mf = new Metafile(_report, metafile);
            _content.Add(mf);

            return mf;
        }

        public void AddPageBreak()
        {
            PageBreak pageBreak = new PageBreak(_report);
            _content.Add(pageBreak);
        }

        public IQuickList AddQuickList()
        {
            QuickList.QuickList list = new QuickList.QuickList(_report);
            _content.Add(list);

            list.InitializeParent(this);

            return list;
        }

        public IQuickImage AddQuickImage(Infragistics.Documents.Reports.Graphics.Image image)
        {
            if (image == null)
                throw new ArgumentNullException("image");

            QuickImage qi = new QuickImage(_report, image);
            _content.Add(qi);

            qi.InitializeParent(this);

            return qi;
        }

        public IQuickTable AddQuickTable()
        {
            QuickTable table = new QuickTable(_report);
            _content.Add(table);

            table.InitializeParent(this);

            return table;
        }

        public IQuickText AddQuickText(string text)
        {
            if (text == null)
                throw new ArgumentNullException("text");

            QuickText.QuickText qt = new QuickText.QuickText(_report, text);
            _content.Add(qt);

            qt.InitializeParent(this);

            return qt;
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
            Table.Table table = new Table.Table(_report);
            _content.Add(table);

            table.InitializeParent(this);

            return table;
        }

        public IText AddText()
        {
            Text.Text text = new Text.Text(_report);
            _content.Add(text);

            text.InitializeParent(this);

            return text;
        }

        /// <summary>
        /// Same rule as AddIndex: only the first table of contents in the report is placed in this
        /// cell and registered on the report.
        /// </summary>
        public ITOC AddTOC()
        {
            TOC.TOC toc = new TOC.TOC(_report);
            if (_report.TOC == null)
            {
                _content.Add(toc);
                _report.TOC = toc;
            }

            return toc;
        }

        public ITree AddTree()
        {
            Tree.Tree tree = new Tree.Tree(_report);
            _content.Add(tree);

            tree.InitializeParent(this);

            return tree;
        }

        #endregion

        /// <summary>
        /// Rejects null; calling it again replaces the parent.
        /// </summary>
        public void InitializeParent(IQuickTableRow parent)
        {
            if (parent == null) throw new ArgumentNullException("parent");
            this.parent = parent;
        }

        /// <summary>
        /// Only compositions are aligned. Both directions use the resolved alignment, so a cell
        /// without its own alignment uses the shared default.
        /// </summary>
        public override void Align(Area area)
        {
            if (area is Composition)
            {
                Composition composition = (Composition)area;
                Composition.AlignHorizontal(composition, AlignmentResolved, Layout.Vertical);
                Composition.AlignVertical(composition, AlignmentResolved, Layout.Vertical);
            }
        }

        /// <summary>
        /// Returns BreakBefore when nothing of the cell should be placed in this area, and
        /// ContentBreak when some children were placed and more remain. It returns Ok once the rest
        /// of the content has been laid out. Flush and MasterFlush skip the fit checks.
        /// </summary>
        public override MeasureResult Measure(Composition composition, Infragistics.Documents.Reports.Graphics.IGraphics graphics, MeasureMode mode)
        {
            // The child composition is local, so Layout and Flush are reached only after Create
            // within the same call.
            Composition container = null;

            while (true)
            {
                switch (_state)
                {
                    case MeasureState.Start:
                        {
                            // A plain start does not count as a fresh area, so a first child that
                            // asks to break moves the whole cell on.
                            _freshBreak = false;
                            switch (mode)
                            {
                                case MeasureMode.Normal:
                                    _state = MeasureState.CheckOffset;
                                    break;
                                case MeasureMode.Flush: goto case MeasureMode.MasterFlush;
                                case MeasureMode.MasterFlush:
                                    _state = MeasureState.Create;
                                    break;
                            }
                        }
                        break;
                    case MeasureState.FreshBreak:
                        {
                            // After a break the next area counts as fresh, which lets Layout force
                            // in a child that would otherwise ask to break before forever.
                            _freshBreak = true;
                            switch (mode)
                            {
                                case MeasureMode.Normal:
                                    _state = MeasureState.CheckOffset;
                                    break;
                                case MeasureMode.Flush: goto case MeasureMode.MasterFlush;
                                case MeasureMode.MasterFlush:
                                    _state = MeasureState.Create;
                                    break;
                            }
                        }
                        break;
                    case MeasureState.CheckOffset:
                        {
                            // The area must at least hold the top and bottom margins. With margins
                            // of 5 and 5, a scene height of 8 gives BreakBefore, while a height of
                            // 10 goes on to Create.
                            float offset = MarginsResolved.Top + MarginsResolved.Bottom;

                            if (composition.Scene.Height < offset)
                            {
                                _state = MeasureState.FreshBreak;
                                return MeasureResult.BreakBefore;
                            }
                            else
                                _state = MeasureState.Create;
                        }
                        break;
                    case MeasureState.Create:
                        {
                            container = new Projection.Composition();
                            container.Parent = composition;
                            // The child composition sits inside the margins. For an ActiveWidth of
                            // 100 and left and right margins of 5 and 5, it starts 5 units in and
                            // is 90 wide. ActiveWidth must therefore be set before measuring,
                            // because Reset sets it to zero.
                            container.Left = composition.Scene.Left + MarginsResolved.Left;
                            container.Top = composition.Scene.Top + MarginsResolved.Top;
                            container.Width = _activeWidth - MarginsResolved.Left - MarginsResolved.Right;
                            // The composition may use all remaining scene height; its height is
                            // trimmed to the used part after the children are laid out.
                            container.Height = composition.Scene.Height - MarginsResolved.Top - MarginsResolved.Bottom;
                            container.Borders = BordersResolved;
                            container.Margins = MarginsResolved;
                            container.Paddings = _paddings;
                            container.Background = _background;
                            container.ResetScene();

                            if (mode == MeasureMode.Normal)
                                _state = MeasureState.Layout;
                            else
                                _state = MeasureState.Flush;
                        }
                        break;
                    case MeasureState.Layout:
                        {
                            bool breakContent = false;
                            int i = _marker;
                            int count = _content.Count;
                            // This is a local copy, so only the first child tried in this call is
                            // treated as starting on a fresh area; any child that fits clears it.
                            bool freshBreak = _freshBreak;
                            while (!breakContent && (i < count))
                            {
                                Element element = _content[i];

                                // A child that returned ContentBreak keeps its own state, so
                                // measuring it again at the same index in the next area resumes
                                // it.
                                MeasureResult mr = element.Measure(container, graphics, MeasureMode.Normal);
                                if (mr != MeasureResult.Ok)
                                {
                                    // On a fresh area, a child that still wants to break before is
                                    // forced in with Flush. If more children follow, the cell
                                    // stops here with a content break so they go to the next area.
                                    if (freshBreak && (mr == MeasureResult.BreakBefore))
                                    {
                                        element.Measure(container, graphics, MeasureMode.Flush);
                                        if (++i < count) breakContent = true;
                                    }
                                    else
                                    {
                                        // The whole cell is moved on only when the very first
                                        // child tried in this call breaks before. The child
                                        // composition is then dropped without being added.
                                        if (_marker == i)
                                        {
                                            if (mr == MeasureResult.BreakBefore)
                                            {
                                                _state = MeasureState.FreshBreak;
                                                return MeasureResult.BreakBefore;
                                            }
                                        }
                                        // A page-break child is stepped over so it is not hit
                                        // again in the next area. Any other failure stops the loop
                                        // with the failing child next in line.
                                        if (mr == MeasureResult.PageBreak) ++i;
                                        breakContent = true;
                                    }
                                }
                                else
                                {
                                    ++i;
                                    freshBreak = false;
                                }
                            }

                            composition.Content.Add(container);
                            // Trim the composition to the height used, and mark it empty when no
                            // child added anything to it.
                            if (container.ResidualHeight > 0) container.Height -= container.ResidualHeight;
                            if (container.Content.Count == 0) container.Empty = true;

                            // The index is saved after the composition is added, so the next call
                            // starts at the first child not yet finished.
                            _marker = i;

                            if (breakContent)
                            {
                                // The next call, in a new area, then runs under fresh-break rules.
                                _state = MeasureState.FreshBreak;
                                return MeasureResult.ContentBreak;
                            }
                            else
                            {
                                _state = MeasureState.End;
                            }
                        }
                        break;

                    case MeasureState.Flush:
                        int ii = _marker;
                        int cc = _content.Count;

                        // Flush forces every remaining child in with MasterFlush and no fit
                        // checks, then finishes the cell.
                        while (ii < cc)
                        {
                            Element element = _content[ii];
                            element.Measure(container, graphics, MeasureMode.MasterFlush);
                            ++ii;
                        }

                        composition.Content.Add(container);
                        if (container.ResidualHeight > 0) container.Height -= container.ResidualHeight;
                        if (container.Content.Count == 0) container.Empty = true;

                        _marker = ii;

                        _state = MeasureState.End;
                        break;

                    case MeasureState.End:
                        return MeasureResult.Ok;
                }
            }
        }

        /// <summary>
        /// Visits the cell, then each child in content order, then leaves the cell.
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
        /// Resets every child, then the saved index, then the base element, so a new pass starts
        /// from the first child.
        /// </summary>
        public override void Reset()
        {
            foreach (Element element in _content)
            {
                element.Reset();
            }
            _marker = 0;

            base.Reset();
        }

        public override ElementType Type
        {
            get { return ElementType.QuickTableContainerCell; }
        }

    }
}
