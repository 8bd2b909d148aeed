/*
 * Holds one report section: its page defaults (size, orientation, margins, borders, paddings,
 * background, alignment), its headers, footers, stationeries and decorations, and an ordered list
 * of content elements filled by the Add methods. Measure walks the content in order and lays it
 * onto pages of a Projection, calling the private static AddPage each time a new page is needed.
 * AddPage builds the page's outer composition, measures stationery, header, footer and decorations
 * into it, and returns an inner composition that receives the content. The page counter
 * _lastPageNumber is advanced before each AddPage call, because AddPage reads LastPageNumber as
 * the new page's number. Process sends a Visitor through the section and then through each part it
 * owns.
 */
using System;
using System.Collections.Generic;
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
using Infragistics.Documents.Reports.Report.Segment;
using Infragistics.Documents.Reports.Report.Table;
using Infragistics.Documents.Reports.Report.Text;
using Infragistics.Documents.Reports.Report.TOC;
using Infragistics.Documents.Reports.Report.Tree;

namespace Infragistics.Documents.Reports.Report.Section
{
    class Section : ISection
    {
        // INITIALIZERS ---------------------------------------------------------

        public Section(Report report)
        {
            // Page size starts as Letter and orientation as Portrait. Every other page setting
            // stays null until its public property is read or set, and Measure falls back to the
            // shared static defaults through the Resolved properties.
            this._report = report;
            this._pageSize = PageSizes.Letter;
            this._pageOrientation = PageOrientation.Portrait;
            this._headers = new SectionHeaderCollection();
            this._footers = new SectionFooterCollection();
            this._stationeries = new StationeryCollection();
            this._decorations = new DecorationCollection();
            this._content = new ElementCollection();
            }

        // FIELDS ---------------------------------------------------------------

        private Boolean _flip;
        private PageSize _pageSize;
        private PageOrientation _pageOrientation;
        private ContentAlignment _pageAlignment;
        private Borders _pageBorders;
        /// <summary>
        /// Null until PageMargins is read or assigned. Default pages always go through
        /// PageMarginsResolved, while AddPage(width, height) copies this reference, possibly null,
        /// onto explicit pages.
        /// </summary>
        private Margins _pageMargins;
        private Paddings _pagePaddings;
        private Background _pageBackground;
        private PageNumbering _pageNumbering;
        private SectionLineNumbering _lineNumbering;
        /// <summary>
        /// These are the section's own lists. Measure works on copies of them, because AddPage
        /// appends repeating entries to whatever list it is handed.
        /// </summary>
        private SectionHeaderCollection _headers;
        private SectionFooterCollection _footers;
        private StationeryCollection _stationeries;
        private DecorationCollection _decorations;
        /// <summary>
        /// The order of this list is the order in which Measure lays elements onto pages. Explicit
        /// pages and page breaks are entries in it alongside ordinary elements.
        /// </summary>
        private ElementCollection _content;
        /// <summary>
        /// Starting numbers for the section's first page and first numbered text line; both are
        /// zero unless set.
        /// </summary>
        private Int32 _firstPageNumber;
        /// <summary>
        /// Written by Measure: the number of the most recently created page and of the last
        /// numbered line. They have no setter and describe only the last Measure call.
        /// </summary>
        private Int32 _lastPageNumber;
        private Int32 _firstLineNumber;
        private Int32 _lastLineNumber;

        // PROPERTIES -----------------------------------------------------------

        #region Content

        public System.Collections.IEnumerable Content
            {
            // Exposed only as a non-generic IEnumerable; elements are added through the Add
            // methods below.
            get { return this._content; }
            }

        #endregion

        #region Decorations

        public DecorationCollection Decorations
            {
            get { return this._decorations; }
            }

        #endregion
        #region FirstLineNumber

        /// <summary>
        /// Measure copies this into _lastLineNumber and into its running line counter at the start
        /// of each call, so a change affects the next Measure.
        /// </summary>
        public Int32 FirstLineNumber
            {
            get
                {
                return this._firstLineNumber;
                }
            set
                {
                this._firstLineNumber = value;
                }
            }

        #endregion
        #region FirstPageNumber

        public Int32 FirstPageNumber
            {
            get
                {
                return this._firstPageNumber;
                }
            set
                {
                this._firstPageNumber = value;
                }
            }

        #endregion
        #region Flip

        /// <summary>
        /// When true, AddPage mirrors the horizontal margins on every second page (pageIndex 1, 3,
        /// ...) by using the right margin as the left offset.
        /// </summary>
        public Boolean Flip
            {
            get
                {
                return this._flip;
                }
            set
                {
                this._flip = value;
                }
            }

        #endregion

        #region LastLineNumber

        /// <summary>
        /// Equals FirstLineNumber - 1 when no text line was numbered, because Measure stores the
        /// next unused line number minus one.
        /// </summary>
        public Int32 LastLineNumber
            {
            get { return this._lastLineNumber; }
            }

        #endregion
        #region LastPageNumber

        /// <summary>
        /// During Measure this already holds the number of the page being created, which AddPage
        /// copies into ProjectionPage.Number.
        /// </summary>
        public Int32 LastPageNumber
            {
            get { return this._lastPageNumber; }
            }

        #endregion
        #region LineNumbering

        /// <summary>
        /// When non-null, Measure gives every Text element in the content a new TextLineNumbering
        /// that continues from the previous text. When null, Measure leaves the numbering of Text
        /// elements untouched.
        /// </summary>
        public SectionLineNumbering LineNumbering
            {
            get
                {
                return this._lineNumbering;
                }
            set
                {
                this._lineNumbering = value;
                }
            }

        #endregion
        #region PageAlignment

        public ContentAlignment PageAlignment
            {
            get
                {
                // Even a read creates and stores a ContentAlignment, so after any read the section
                // carries its own instance.
                if (this._pageAlignment == null) this._pageAlignment = new ContentAlignment();
                return this._pageAlignment;
                }
            set
                {
                this._pageAlignment = value;
                }
            }

        /// <summary>
        /// A single instance shared by all sections and returned by PageAlignmentResolved when
        /// _pageAlignment is null. A change made through it would therefore reach every section
        /// without its own alignment.
        /// </summary>
        private static ContentAlignment DefaultAlignment = new ContentAlignment();

        /// <summary>
        /// Used by Measure so that aligning pages does not create _pageAlignment.
        /// </summary>
        internal ContentAlignment PageAlignmentResolved
            {
            get
                {
                if (this._pageAlignment == null) return Section.DefaultAlignment;
                else return this._pageAlignment;
                }
            }

        #endregion
        #region PageBackground

        public Background PageBackground
            {
            get
                {
                // A read creates the instance. Measure passes the raw field to AddPage, so a
                // background that was never touched stays null there.
                if (this._pageBackground == null) this._pageBackground = new Background();
                return this._pageBackground;
                }
            set
                {
                this._pageBackground = value;
                }
            }

        #endregion
        #region PageBorders

        public Borders PageBorders
            {
            get
                {
                if (this._pageBorders == null) this._pageBorders = new Borders();
                return this._pageBorders;
                }
            set
                {
                this._pageBorders = value;
                }
            }

        /// <summary>
        /// Shared default instance, returned by PageBordersResolved when no borders were created.
        /// </summary>
        private static Borders DefaultBorders = new Borders();

        internal Borders PageBordersResolved
            {
            get
                {
                if (this._pageBorders == null) return Section.DefaultBorders;
                else return this._pageBorders;
                }
            }

        #endregion
        #region PageNumbering

        public PageNumbering PageNumbering
            {
            get
                {
                if (this._pageNumbering == null) this._pageNumbering = new PageNumbering();
                return this._pageNumbering;
                }
            set
                {
                this._pageNumbering = value;
                }
            }

        #endregion

        #region PageOrientation

        /// <summary>
        /// Applied per page in AddPage: Landscape swaps width and height, so a 600 by 800 size
        /// becomes 800 by 600. Explicit pages are swapped as well.
        /// </summary>
        public PageOrientation PageOrientation
            {
            get
                {
                return this._pageOrientation;
                }
            set
                {
                this._pageOrientation = value;
                }
            }

        #endregion
        #region PagePaddings

        /// <summary>
        /// Passed raw to AddPage for both default and explicit pages. A null value means the
        /// content composition is not inset.
        /// </summary>
        public Paddings PagePaddings
            {
            get
                {
                if (this._pagePaddings == null) this._pagePaddings = new Paddings();
                return this._pagePaddings;
                }
            set
                {
                this._pagePaddings = value;
                }
            }

        #endregion
        #region PageSize

        public PageSize PageSize
            {
            get
                {
                return this._pageSize;
                }
            set
                {
                // Null is rejected because AddPage() and Measure read Width and Height from this
                // value without a check.
                if (value == null)
                    throw new ArgumentNullException();

                this._pageSize = value;
                }
            }

        #endregion
        #region PageSpacings

        /// <summary>
        /// AddPage uses these margins to inset the page composition from the page edges. A read
        /// creates an all-zero Margins.
        /// </summary>
        public Margins PageMargins
            {
            get
                {
                if (this._pageMargins == null) this._pageMargins = new Margins();
                return this._pageMargins;
                }
            set
                {
                this._pageMargins = value;
                }
            }

        /// <summary>
        /// Shared all-zero default, returned by PageMarginsResolved while _pageMargins is null.
        /// </summary>
        private static Margins DefaultMargins = new Margins();

        internal Margins PageMarginsResolved
            {
            get
                {
                if (this._pageMargins == null) return Section.DefaultMargins;
                else return this._pageMargins;
                }
            }

        #endregion

        #region Parent

        public Report Parent
            {
            get { return this.Report; }
            }

        #endregion
        #region Report

        public Report Report
            {
            get { return this._report; }
            }

        /// <summary>
        /// Set once in the constructor and passed to every element the Add methods create.
        /// </summary>
        private Report _report;

        #endregion

        // METHODS --------------------------------------------------------------

        #region AddBand

        public IBand AddBand()
            {
            // Pattern shared by most Add methods: build the element for this report, append it to
            // the content at the current end, link this section as its parent, and return it for
            // further setup.
            Band.Band band = new Band.Band(this._report);
            this._content.Add(band);
            band.InitializeParent(this);
            return band;
            }

        #endregion
        #region AddCanvas

        public ICanvas AddCanvas()
            {
            Canvas canvas = new Canvas(this._report);
            this._content.Add(canvas);
            canvas.InitializeParent(this);
            return canvas;
            }

        #endregion
        #region AddChain

        public IChain AddChain()
            {
            Chain chain = new Chain(this._report);
            this._content.Add(chain);
            chain.InitializeParent(this);
            return chain;
            }

        #endregion
        #region AddCondition

        public ICondition AddCondition(IContainer container, Boolean fit)
            {
            if (container == null)
                throw new ArgumentNullException("container");

            // The cast requires the argument to be this library's Container class. A different
            // IContainer implementation throws InvalidCastException.
            Container _container = (Container)container;

            Condition condition = new Condition(this._report, _container, fit);
            // The condition is registered with its container and is also placed in the section
            // content at the current position.
            _container.Conditions.Add(condition);
            this._content.Add(condition);
            return condition;
            }

        #endregion
        #region AddContainer

        public IContainer AddContainer(String name)
            {
            Container container = new Container(this._report, name);
            this._content.Add(container);
            container.InitializeParent(this);
            return container;
            }

        #endregion

        #region AddDecoration

        /// <summary>
        /// Decorations go to their own list, not to the content. AddPage measures each decoration
        /// whose InRange accepts the page index over the whole page.
        /// </summary>
        public IDecoration AddDecoration()
            {
            Decoration decoration = new Decoration(this._report);
            this._decorations.Add(decoration);
            return decoration;
            }

        #endregion

        #region AddFlow

        public IFlow AddFlow()
            {
            Flow.Flow flow = new Flow.Flow(this._report);
            this._content.Add(flow);
            flow.InitializeParent(this);
            return flow;
            }

        #endregion
        #region AddFooter

        /// <summary>
        /// Footers are matched to pages by index in AddPage: the entry at position n serves the
        /// page at index n, and a repeating entry is re-appended so that it is reached again at
        /// later indexes.
        /// </summary>
        public ISectionFooter AddFooter()
            {
            SectionFooter footer = new SectionFooter(this._report);
            this._footers.Add(footer);
            return footer;
            }

        #endregion
        #region AddGap

        public IGap AddGap()
            {
            Gap gap = new Gap(this._report);
            this._content.Add(gap);
            return gap;
            }

        #endregion
        #region AddGrid

        public IGrid AddGrid()
            {
            Grid.Grid grid = new Grid.Grid(this._report);
            this._content.Add(grid);
            grid.InitializeParent(this);
            return grid;
            }

        #endregion
        #region AddGroup

        public IGroup AddGroup()
            {
            Group group = new Group(this._report);
            this._content.Add(group);
            group.InitializeParent(this);
            return group;
            }

        #endregion

        #region AddHeader

        /// <summary>
        /// Headers are matched to pages the same way as footers.
        /// </summary>
        public ISectionHeader AddHeader()
            {
            SectionHeader header = new SectionHeader(this._report);
            this._headers.Add(header);
            return header;
            }

        #endregion
        #region AddImage

        public IImage AddImage(Infragistics.Documents.Reports.Graphics.Image image)
            {
            if (image == null)
                throw new ArgumentNullException("image");

            Image _image = new Image(this._report, image);
            this._content.Add(_image);
            _image.InitializeParent(this);
            return _image;
            }

        #endregion
        #region AddIndex

        /// <summary>
        /// Only the report's first index is placed in the content and registered on the Report. Any
        /// later call returns a new Index that is in no content list, so this section does not lay
        /// it out.
        /// </summary>
        public IIndex AddIndex()
            {
            Index.Index index = new Index.Index(this._report);
            if (this._report.Index == null)
                {
                this._content.Add(index);
                this._report.Index = index;
                }
            return index;
            }

        #endregion

        #region AddList

        public IList AddList()
            {
            List.List list = new List.List(this._report);
            this._content.Add(list);
            list.InitializeParent(this);
            return list;
            }

        #endregion
        #region AddMetafile

        public IMetafile AddMetafile(Infragistics.Documents.Reports.Graphics.Metafile metafile)
            {
            if (metafile == null)
                throw new ArgumentNullException("metafile");

            Metafile _metafile = new Metafile(this._report, metafile);
            this._content.Add(_metafile);
            return _metafile;
            }

        #endregion

        #region AddPage

        public ISectionPage AddPage()
            {
            // The size is read at this moment, so a later change to PageSize does not resize pages
            // that were already added.
            return this.AddPage(this._pageSize.Width, this._pageSize.Height);
            }

        public ISectionPage AddPage(PageSize size)
            {
            if (size == null)
                throw new ArgumentNullException("size");

            return this.AddPage(size.Width, size.Height);
            }

        /// <summary>
        /// Adds an explicit page. It starts a new page at its position in the content and carries
        /// its own size plus the section's current border, margin, padding and background
        /// references, which are null if those properties were never touched.
        /// </summary>
        public ISectionPage AddPage(Single width, Single height)
            {
            if (width < 0.0F)
                throw new ArgumentOutOfRangeException("width", "[0.0, ...]");

            if (height < 0.0F)
                throw new ArgumentOutOfRangeException("height", "[0.0, ...]");

            SectionPage page = new SectionPage(this._report);
            page.Width = width;
            page.Height = height;
            page.Borders = this._pageBorders;
            // Margins is a class, so the page shares the section's Margins object. Later edits to
            // its values show on this page, but assigning a new PageMargins does not.
            page.Margins = this._pageMargins;
            page.Paddings = this._pagePaddings;
            page.Background = this._pageBackground;
            this._content.Add(page);
            return page;
            }

        #endregion
        #region AddPageBreak

        public void AddPageBreak()
            {
            this._content.Add(new PageBreak(this._report));
            }

        #endregion

        #region AddQuickImage

        public IQuickImage AddQuickImage(Infragistics.Documents.Reports.Graphics.Image image)
            {
            if (image == null)
                throw new ArgumentNullException("image");

            QuickImage quickImage = new QuickImage(this._report, image);
            this._content.Add(quickImage);
            quickImage.InitializeParent(this);
            return quickImage;
            }

        #endregion
        #region AddQuickList

        public IQuickList AddQuickList()
            {
            QuickList.QuickList quickList = new QuickList.QuickList(this._report);
            this._content.Add(quickList);
            quickList.InitializeParent(this);
            return quickList;
            }

        #endregion
        #region AddQuickTable

        public IQuickTable AddQuickTable()
            {
            QuickTable.QuickTable quickTable = new QuickTable.QuickTable(this._report);
            this._content.Add(quickTable);
            quickTable.InitializeParent(this);
            return quickTable;
            }

        #endregion
        #region AddQuickText

        public IQuickText AddQuickText(String text)
            {
            if (text == null)
                throw new ArgumentNullException("text");

            QuickText.QuickText quickText = new QuickText.QuickText(this._report, text);
            this._content.Add(quickText);
            quickText.InitializeParent(this);
            return quickText;
            }

        #endregion

        #region AddRotator

        public IRotator AddRotator()
            {
            Rotator rotator = new Rotator(this._report);
            this._content.Add(rotator);
            rotator.InitializeParent(this);
            return rotator;
            }

        #endregion
        #region AddRule

        public IRule AddRule()
            {
            Rule rule = new Rule(this._report);
            this._content.Add(rule);
            return rule;
            }

        #endregion

        #region AddSegment

        public ISegment AddSegment()
            {
            Segment.Segment segment = new Segment.Segment(this._report);
            this._content.Add(segment);
            segment.InitializeParent(this);
            return segment;
            }

        #endregion
        #region AddSite

        public ISite AddSite()
            {
            Site site = new Site(this._report);
            this._content.Add(site);
            site.InitializeParent(this);
            return site;
            }

        #endregion
        #region AddStationery

        /// <summary>
        /// Stationeries are matched to pages by index, like headers. Repeat starts true, so a
        /// single stationery keeps re-appending itself and is reached at the following page
        /// indexes.
        /// </summary>
        public IStationery AddStationery()
            {
            Stationery stationery = new Stationery(this._report);
            this._stationeries.Add(stationery);
            return stationery;
            }

        #endregion
        #region AddStretcher

        public IStretcher AddStretcher()
            {
            Stretcher stretcher = new Stretcher(this._report);
            this._content.Add(stretcher);
            return stretcher;
            }

        #endregion

        #region AddTable

        public ITable AddTable()
            {
            Table.Table table = new Table.Table(this._report);
            this._content.Add(table);
            table.InitializeParent(this);
            return table;
            }

        #endregion
        #region AddText

        public IText AddText()
            {
            Text.Text text = new Text.Text(this._report);
            this._content.Add(text);
            text.InitializeParent(this);
            return text;
            }

        #endregion
        #region AddTOC

        /// <summary>
        /// As with AddIndex, only the report's first TOC is placed in the content and registered.
        /// Later calls return an unplaced TOC.
        /// </summary>
        public ITOC AddTOC()
            {
            TOC.TOC toc = new TOC.TOC(this._report);
            if (this._report.TOC == null)
                {
                this._content.Add(toc);
                this._report.TOC = toc;
                }
            return toc;
            }

        #endregion
        #region AddTree

        public ITree AddTree()
            {
            Tree.Tree tree = new Tree.Tree(this._report);
            this._content.Add(tree);
            tree.InitializeParent(this);
            return tree;
            }

        #endregion

        // MEASURE METHODS ------------------------------------------------------

        #region Measure

        public void Measure(Projection.Projection projection, IGraphics graphics)
            {
            // Copies are needed because AddPage appends repeating entries to these lists. Example:
            // one repeating header becomes [h, h] after page 0 and [h, h, h] after page 1, while
            // the section's own list stays [h] for the next Measure.
            SectionHeaderCollection headers = new SectionHeaderCollection();
            foreach (SectionHeader header in this._headers)
                headers.Add(header);

            SectionFooterCollection footers = new SectionFooterCollection();
            foreach (SectionFooter footer in this._footers)
                footers.Add(footer);

            StationeryCollection stationeries = new StationeryCollection();
            foreach (Stationery stationery in this._stationeries)
                stationeries.Add(stationery);

            // Zero-based count of pages created in this call. It selects the header, footer and
            // stationery entries, drives Flip, and is tested by decorations.
            Int32 pageIndex = 0;

            // composition is the content area of the current page. active is true only while that
            // page is a default page, because only default pages get PageAlignment applied.
            Composition composition = null;
            Boolean active = false;

            // GROUP WITH INITIAL COMPOSITION

            Boolean container = true;
            // When the first element is an explicit page, no default page is opened first, since
            // that page would receive no content.
            if (this._content.Count > 0)
                {
                Element element = this._content[0];
                if (element.Type == ElementType.Page)
                    container = false;
                }

            // Both counters start from the first values. When no initial page is opened, the page
            // counter steps back one so that the first explicit page, which adds one, gets
            // FirstPageNumber. Example: FirstPageNumber 1 with content [Page, Text] numbers the
            // Page 1 and the following default page 2.
            this._lastPageNumber = this._firstPageNumber;
            this._lastLineNumber = this._firstLineNumber;

            if (container == true)
                {
                // Default pages take borders and margins through the Resolved properties, but
                // paddings and background as raw and possibly null fields.
                composition = Section.AddPage(this, projection, graphics, headers, footers, stationeries, pageIndex,
                    this._pageSize.Width, this._pageSize.Height, this.PageBordersResolved, this.PageMarginsResolved, this._pagePaddings, this._pageBackground, false);
                active = true;
                pageIndex++;
                }
            else
                this._lastPageNumber--;

            // SECTION ELEMENTS

            MeasureMode mode = MeasureMode.Normal;
            // mode goes to the next element Measure call. freshBreak stays true until something
            // has measured Ok on the current page. detached is set right after an explicit page,
            // so that the next ordinary element opens a new default page.
            Boolean freshBreak = true;
            Boolean detached = false;

            // Line number that the next Text element starts at.
            Int32 originLineNumber = this._firstLineNumber;
            Int32 i = 0;
            Int32 count = this._content.Count;
            // i advances only after an Ok result, after an explicit page, or on a PageBreak
            // result. Any other result measures the same element again on a new page.
            while (i < count)
                {
                Element element = this._content[i]; // PAGE, CONTAINER OR OTHER ELEMENT
                if (element.Type == ElementType.Page)
                    {
                    SectionPage page = (SectionPage)element;

                    // The number is advanced before AddPage because AddPage reads it through
                    // LastPageNumber.
                    this._lastPageNumber++;

                    // ALIGN PAGE

                    if (active == true)
                        {
                        // Alignment is applied to the page being left, before composition is
                        // replaced.
                        Composition.AlignHorizontal(composition, this.PageAlignmentResolved, Layout.Vertical);
                        Composition.AlignVertical(composition, this.PageAlignmentResolved, Layout.Vertical);
                        }

                    // NEW PAGE
            
                    composition = Section.AddPage(this, projection, graphics, headers, footers, stationeries, pageIndex,
                        page.Width, page.Height, page.Borders, page.Margins, page.Paddings, page.Background, page.Blank);
                    // An explicit page is never aligned.
                    active = false;
                    pageIndex++;

                    // The page element is measured once with MasterFlush into its own page.
                    // Setting detached keeps the following ordinary elements off this page.
                    element.Measure(composition, graphics, MeasureMode.MasterFlush);
                    detached = true;

                    i++;
                    }

                // NON-PAGE ELEMENTS

                else
                    {
                    // DETACH NON-PAGE ELEMENTS

                    if (detached == true)
                        {
                        // Opens a default page after an explicit one. freshBreak is set so that a
                        // BreakBefore on this empty page is answered with Flush instead of yet
                        // another page.
                        this._lastPageNumber++;

                        // ALIGN PAGE

                        if (active == true)
                            {
                            Composition.AlignHorizontal(composition, this.PageAlignmentResolved, Layout.Vertical);
                            Composition.AlignVertical(composition, this.PageAlignmentResolved, Layout.Vertical);
                            }

                        // NEW PAGE
            
                        composition = Section.AddPage(this, projection, graphics, headers, footers, stationeries, pageIndex,
                            this._pageSize.Width, this._pageSize.Height, this.PageBordersResolved, this.PageMarginsResolved, this._pagePaddings, this._pageBackground, false);
                        active = true;
                        pageIndex++;

                        detached = false;
                        freshBreak = true;
                        }

                    // LINE NUMBERING

                    if (this._lineNumbering != null)
                        {
                        // This runs before every Measure of the element, including repeats after a
                        // break. Each run uses the same First, because originLineNumber moves only
                        // after an Ok result.
                        if (element.Type == ElementType.Text)
                            {
                            Text.Text text = (Text.Text)element;
                            text.LineNumbering = new TextLineNumbering();
                            text.LineNumbering.First = originLineNumber;
                            text.LineNumbering.OffsetX = this._lineNumbering.OffsetX;
                            text.LineNumbering.OffsetY = this._lineNumbering.OffsetY;
                            text.LineNumbering.Style = this._lineNumbering.Style;
                            }
                        }

                    MeasureResult result = element.Measure(composition, graphics, mode);

                    // RESULT NOT OK (PAGE BREAK, BREAK BEFORE OR BREAK INSIDE)

                    if (result != MeasureResult.Ok)
                        {
                        // MOVE TO NEXT ELEMENT

                        if (result == MeasureResult.PageBreak) i++;

                        // On any non-Ok result a PageBreak has just been consumed by the i++
                        // above, while BreakBefore and other results leave i so the element is
                        // tried again.
                        mode = MeasureMode.Normal;

                        // BREAK BEFORE (PAGE BREAK ALLOWED) WITH INITIAL COMPOSITION

                        if (freshBreak == true && result == MeasureResult.BreakBefore)
                            {
                            // The element asked for a new page, but this page is still fresh.
                            // Another page would offer the same empty space, so the element is
                            // measured again here with Flush, which forces it onto this page.
                            mode = MeasureMode.Flush;
                            }

                        // BREAK INSIDE (PAGE BREAK DISALLOWED) OR NOT INITIAL COMPOSITION

                        else
                            {
                            // In every other case a new default page is opened, and the same
                            // element (or the one after a PageBreak) is measured there in Normal
                            // mode.
                            this._lastPageNumber++;

                            // ALIGN PAGE

                            if (active == true)
                                {
                                Composition.AlignHorizontal(composition, this.PageAlignmentResolved, Layout.Vertical);
                                Composition.AlignVertical(composition, this.PageAlignmentResolved, Layout.Vertical);
                                }

                            // NEW PAGE

                            composition = Section.AddPage(this, projection, graphics, headers, footers, stationeries, pageIndex,
                                this._pageSize.Width, this._pageSize.Height, this.PageBordersResolved, this.PageMarginsResolved, this._pagePaddings, this._pageBackground, false);
                            active = true;
                            pageIndex++;

                            freshBreak = true;
                            }
                        }

                    // RESULT IS OK

                    else
                        {
                        // MOVE TO NEXT ELEMENT

                        i++;

                        mode = MeasureMode.Normal;
                        // The page now holds content, so a later BreakBefore on it leads to a new
                        // page.
                        freshBreak = false;

                        // LINE NUMBERING

                        if (this._lineNumbering != null)
                            {
                            if (element.Type == ElementType.Text)
                                {
                                Text.Text text = (Text.Text)element;
                                // Numbering continues from the text just measured: a text whose
                                // lines end at 10 makes the next text start at 11.
                                originLineNumber = text.LastLineNumber + 1;
                                }
                            }
                        }
                    }
                }

            // The last page is aligned here, because no further AddPage call would do it.
            if (active == true)
                {
                Composition.AlignHorizontal(composition, this.PageAlignmentResolved, Layout.Vertical);
                Composition.AlignVertical(composition, this.PageAlignmentResolved, Layout.Vertical);
                }

            this._lastLineNumber = originLineNumber - 1;
            }

        #endregion
        #region Reset

        /// <summary>
        /// Resets only the content elements. Headers, footers, stationeries and decorations are
        /// reset by AddPage each time they are placed on a page.
        /// </summary>
        public void Reset()
            {
            foreach (Element element in this._content)
                element.Reset();
            }

        #endregion
        #region AddPage

        /// <summary>
        /// Builds one projection page with its fixed parts and returns the inner composition that
        /// ordinary content is measured into. Callers must have set the section's LastPageNumber to
        /// this page's number beforehand.
        /// </summary>
        private static Composition AddPage(
            Section section, Projection.Projection projection, IGraphics graphics, SectionHeaderCollection headers, SectionFooterCollection footers, StationeryCollection stationeries, Int32 pageIndex, 
            Single width, Single height, Borders borders, Margins spacings, Paddings paddings, Background background, Boolean blank)
            {
            // ORIENTATION

            if (section.PageOrientation == PageOrientation.Landscape)
                {
                // The swap happens before margins are subtracted, so the margins apply to the
                // rotated sides.
                Single temp = width;
                width = height;
                height = temp;
                }

            // PROJECTION PAGE

            ProjectionPage projectionPage = projection.AddPage(width, height);
            projectionPage.Section = section;
            projectionPage.RelativeIndex = pageIndex;
            // The page number is taken from the counter, which the caller has already advanced.
            projectionPage.Number = section.LastPageNumber;

            // PAGE COMPOSITION

            Composition pageComposition = projectionPage.AddComposition();

            // Margins shrink the usable size and set the page composition's offset. Example: width
            // 600 with Left 50 and Right 30 leaves 520; the offset is 30 on pageIndex 1 with Flip,
            // and 50 otherwise.
            if (spacings != null)
                {
                width -= (spacings.Left + spacings.Right);
                height -= (spacings.Top + spacings.Bottom);
                if (section.Flip == true && (pageIndex + 1) % 2 == 0) pageComposition.Left = spacings.Right; else pageComposition.Left = spacings.Left;
                pageComposition.Top = spacings.Top;
                }
            else
                {
                // Without margins the page composition sits at the page corner with the full size.
                pageComposition.Left = 0.0F;
                pageComposition.Top = 0.0F;
                }
            pageComposition.Width = width;
            pageComposition.Height = height;
            pageComposition.ResetScene();

            // STATIONERY ELEMENTS

            Stationery stationery = null;
            // Blank pages get no stationery, header or footer. Otherwise the entry at pageIndex is
            // used, and a Repeat entry is appended so that it is found again at a later index.
            // Stationery is measured over the whole area inside the margins.
            if (blank == false && pageIndex < stationeries.Count)
                {
                stationery = stationeries[pageIndex];
                if (stationery.Repeat == true) stationeries.Add(stationery);
                stationery.Reset();
                stationery.Measure(pageComposition, graphics, MeasureMode.MasterFlush);
                }

            // HEADER COMPOSITIONS

            SectionHeader header = null;
            if (blank == false && pageIndex < headers.Count)
                {
                header = headers[pageIndex];
                if (header.Repeat == true) headers.Add(header);
                // The header is measured into a scene cut down to its own height at the top of the
                // page composition.
                pageComposition.Scene.Height = header.Height;
                header.Reset();
                header.Measure(pageComposition, graphics, MeasureMode.MasterFlush);
                }

            // FOOTER COMPOSITIONS

            SectionFooter footer = null;
            if (blank == false && pageIndex < footers.Count)
                {
                footer = footers[pageIndex];
                if (footer.Repeat == true) footers.Add(footer);
                pageComposition.ResetScene();
                // The scene is reset and then moved so that it ends at the bottom. Example: a
                // scene height of 700 with a 40-high footer moves the top down by 660 and leaves a
                // 40-high scene.
                pageComposition.Scene.Top += pageComposition.Scene.Height - footer.Height;
                pageComposition.Scene.Height = footer.Height;
                footer.Reset();
                footer.Measure(pageComposition, graphics, MeasureMode.MasterFlush);
                }

            // CONTENT COMPOSITION

            pageComposition.Borders = borders;
            pageComposition.Background = background;
            pageComposition.ResetScene();
            // The content composition is a child of the page composition, sized to the area inside
            // the margins and then shrunk by header, footer and paddings. Example: height 700,
            // header 50, footer 30 and paddings of 10 at top and bottom move Top down by 60 and
            // leave a Height of 600.
            Composition composition = new Composition();
            composition.Parent = pageComposition;
            composition.Width = width;
            composition.Height = height;
            if (blank == false && header != null)
                {
                composition.Top += header.Height;
                composition.Height -= header.Height;
                }
            // The footer reduces only the height, because it sits below the content.
            if (blank == false && footer != null) composition.Height -= footer.Height;
            if (paddings != null)
                {
                composition.Left += paddings.Left;
                composition.Top += paddings.Top;
                composition.Width -= (paddings.Left + paddings.Right);
                composition.Height -= (paddings.Top + paddings.Bottom);
                }
            composition.ResetScene();
            pageComposition.Content.Add(composition);

            // DECORATION COMPOSITIONS

            if (blank == false)
                {
                // Decorations are measured over the full projection page and ignore the margins.
                // Rear decorations are inserted at the front of the page's composition list; the
                // rest are appended after the page composition.
                foreach (Decoration decoration in section.Decorations)
                    {
                    if (decoration.InRange(pageIndex))
                        {
                        Composition decorationComposition = new Composition();
                        decorationComposition.Page = projectionPage;
                        if (decoration.Rear == true) projectionPage.Compositions.Insert(0, decorationComposition); else projectionPage.Compositions.Add(decorationComposition);
                        decorationComposition.Width = projectionPage.Width;
                        decorationComposition.Height = projectionPage.Height;
                        decorationComposition.ResetScene();
                        decoration.Reset();
                        decoration.Measure(decorationComposition, graphics, MeasureMode.MasterFlush);
                        }
                    }
                }

            // The returned composition becomes the target for the caller's following element
            // Measure calls.
            return composition;
            }

        #endregion

        // PROCESS METHODS ------------------------------------------------------

        #region Process

        internal void Process(Visitor visitor)
            {
            // Order of the visit: the section itself, then headers, footers, stationeries,
            // decorations and content, and finally Exit for the section.
            visitor.Process(this);

            foreach (SectionHeader header in this._headers)
                header.Process(visitor);

            foreach (SectionFooter footer in this._footers)
                footer.Process(visitor);

            foreach (Stationery stationery in this._stationeries)
                stationery.Process(visitor);

            foreach (Decoration decoration in this._decorations)
                decoration.Process(visitor);

            foreach (Element element in this._content)
                element.Process(visitor);

            visitor.Exit(this);
            }

        #endregion
        }
    }
