/*
 * Container element that holds an ordered list of child elements and lays them out either stacked
 * top to bottom or side by side, inside a nested Composition it builds while measuring. Each Add
 * method creates a child for the same report, appends it to Content and in most cases makes this
 * group its parent. GetBounds estimates the group's minimum and maximum width. Measure is a
 * resumable state machine: it can return BreakBefore or ContentBreak so the caller starts a new
 * page and calls again, resuming from _state, _marker and _freshBreak. Reset clears that progress
 * in all children.
 */
using System;
using Infragistics.Documents.Reports.Report.Band;
using Infragistics.Documents.Reports.Report.Grid;
using Infragistics.Documents.Reports.Report.Projection;
using Infragistics.Documents.Reports.Report.Flow;
using Infragistics.Documents.Reports.Report.List;
using Infragistics.Documents.Reports.Report.QuickList;
using Infragistics.Documents.Reports.Report.QuickTable;
using Infragistics.Documents.Reports.Report.QuickText;
using Infragistics.Documents.Reports.Report.Index;
using Infragistics.Documents.Reports.Report.Table;
using Infragistics.Documents.Reports.Report.TOC;
using Infragistics.Documents.Reports.Report.Text;
using Infragistics.Documents.Reports.Report.Tree;
using Infragistics.Documents.Reports.Graphics;

namespace Infragistics.Documents.Reports.Report
{
    internal class Group : DecoratedBlock, IGroup
    {
        #region Variables

        /// <summary>
        /// Shared instance handed out by AlignmentResolved when no alignment was set, so layout
        /// does not allocate one per group; changing it would change every group that has no
        /// alignment of its own.
        /// </summary>
        private static ContentAlignment DefaultAlignment = new ContentAlignment();

        #region protected

        /// <summary>
        /// Vertical unless changed, as set in the constructor; it picks stacking or side-by-side
        /// placement in both GetBounds and Measure.
        /// </summary>
        protected Layout _layout;
        protected ContentAlignment _alignment;
        /// <summary>
        /// Children in insertion order; layout walks them in this order and _marker indexes into
        /// this list.
        /// </summary>
        protected ElementCollection _content;
        /// <summary>
        /// In vertical layout, when true, a break on a page that is not fresh undoes every child
        /// measured in the current pass and moves the whole remainder to the next page; in
        /// horizontal layout a ContentBreak on such a page is turned into BreakBefore.
        /// </summary>
        protected bool _keepSolid;

        /// <summary>
        /// Index of the first child not yet placed in vertical layout. It is kept between Measure
        /// calls so a later call resumes there after a break, and Reset sets it back to 0.
        /// Horizontal layout does not use it and always walks from the first child.
        /// </summary>
        protected int _marker;

        #endregion protected

        #region private

        /// <summary>
        /// Set by InitializeParent and null until then; the Add methods of a parent group set it to
        /// that group.
        /// </summary>
        private Object parent;

        #endregion private

        #endregion Variables

        #region Construction

        public Group( Report report ) : base( report ) {

            _layout = Layout.Vertical;

            _content = new ElementCollection();
        }

        #endregion Construction

        #region Properties

        #region public

        #region IGroup Members

        /// <summary>
        /// The getter creates and stores an alignment on first read, so merely reading it gives the
        /// group its own instance; layout reads AlignmentResolved instead so that it never does
        /// this.
        /// </summary>
        public ContentAlignment Alignment {
            get {

                if( _alignment == null )
                    _alignment = new ContentAlignment();

                return _alignment;
            }

            set {

                _alignment = value;
            }
        }

        internal ContentAlignment AlignmentResolved {
            get {

                return (_alignment == null ? DefaultAlignment : _alignment);
            }
        }

        public ElementCollection Content {
            get {

                return _content;
            }
        }

        public bool KeepSolid {
            get {

                return _keepSolid;
            }

            set {

                _keepSolid = value;
            }
        }

        public Layout Layout {
            get {

                return _layout;
            }

            set {

                _layout = value;
            }
        }

        public Object Parent {
            get {

                return parent;
            }
        }

        #endregion

        #endregion public

        #endregion Properties

        #region Methods

        #region public

        #region IGroup Members

        /// <summary>
        /// Each Add method for a laid-out child follows this order: create it with the group's
        /// report, append it to the end of Content, call InitializeParent(this), and return it so
        /// the caller can configure it.
        /// </summary>
        public Band.IBand AddBand() {

            Band.Band value = new Band.Band( _report );

            _content.Add( value );

            value.InitializeParent( this );

            return value;
        }

        public ICanvas AddCanvas() {

            Canvas value = new Canvas( _report );

            _content.Add( value );

            value.InitializeParent( this );

            return value;
        }

        public IChain AddChain() {

            Chain value = new Chain( _report );

            _content.Add( value );

            value.InitializeParent( this );

            return value;
        }

        /// <summary>
        /// The container must be non-null and of the concrete Container type, otherwise the cast
        /// throws. The condition is registered in that container's Conditions and also appended
        /// here, but no parent is set on it.
        /// </summary>
        public ICondition AddCondition( IContainer container, bool fit ) {

            if( container == null )
                throw new ArgumentNullException( "container" );

            Container cont = (Container)container;

            Condition value = new Condition( _report, cont, fit );

            cont.Conditions.Add( value );

            _content.Add( value );

            return value;
        }

        /// <summary>
        /// A null name throws ArgumentNullException before anything is created or added.
        /// </summary>
        public IContainer AddContainer( String name ) {

            if( name == null )
                throw new ArgumentNullException( "name" );

            Container value = new Container( _report, name );

            _content.Add( value );

            value.InitializeParent( this );

            return value;
        }

        /// <summary>
        /// Appends a Dummy element without setting its parent and returns nothing, so it cannot be
        /// configured afterwards.
        /// </summary>
        public void AddDummy() {

            _content.Add( new Dummy( _report ) );
        }

        public Flow.IFlow AddFlow() {

            Flow.Flow value = new Flow.Flow( _report );

            _content.Add( value );

            value.InitializeParent( this );

            return value;
        }

        /// <summary>
        /// Gaps, metafiles, rules and stretchers are appended without InitializeParent, so this
        /// group does not become their parent.
        /// </summary>
        public IGap AddGap() {

            Gap value = new Gap( _report );

            _content.Add( value );

            return value;
        }

        public Grid.IGrid AddGrid() {

            Grid.Grid value = new Grid.Grid( _report );

            _content.Add( value );

            value.InitializeParent( this );

            return value;
        }

        public IGroup AddGroup() {

            Group value = new Group( _report );

            _content.Add( value );

            value.InitializeParent( this );

            return value;
        }

        public IImage AddImage( Graphics.Image image ) {

            if( image == null )
                throw new ArgumentNullException( "image" );

            Image value = new Image( _report, image );

            _content.Add( value );

            value.InitializeParent( this );

            return value;
        }

        /// <summary>
        /// Only the first index in a report is placed. If the report already has one, the newly
        /// built index is still returned, but it is neither appended here nor stored on the report.
        /// In both cases no parent is set.
        /// </summary>
        public Index.IIndex AddIndex() {

            Index.Index value = new Index.Index( _report );

            if( _report.Index == null ) {

                _content.Add( value );

                _report.Index = value;
            }

            return value;
        }

        public List.IList AddList() {

            List.List value = new List.List( _report );

            _content.Add( value );

            value.InitializeParent( this );

            return value;
        }

        public IMetafile AddMetafile( Infragistics.Documents.Reports.Graphics.Metafile metafile ) {

            if( metafile == null )
                throw new ArgumentNullException( "metafile" );

            Metafile value = new Metafile( _report, metafile );

            _content.Add( value );

            return value;
        }

        public IQuickImage AddQuickImage( Infragistics.Documents.Reports.Graphics.Image image ) {

            if( image == null )
                throw new ArgumentNullException( "image" );

            QuickImage value = new QuickImage( _report, image );

            _content.Add( value );

            value.InitializeParent( this );

            return value;
        }

        public QuickList.IQuickList AddQuickList() {

            QuickList.QuickList value = new QuickList.QuickList( _report );

            _content.Add( value );

            value.InitializeParent( this );

            return value;
        }

        public QuickTable.IQuickTable AddQuickTable() {

            QuickTable.QuickTable value = new QuickTable.QuickTable( _report );

            _content.Add( value );

            value.InitializeParent( this );

            return value;
        }

        public QuickText.IQuickText AddQuickText( String text ) {

            if( text == null )
                throw new ArgumentNullException( "text" );

            QuickText.QuickText value = new QuickText.QuickText( _report, text );

            _content.Add( value );

            value.InitializeParent( this );

            return value;
        }

        /// <summary>
        /// In horizontal layout Measure skips PageBreak children; in vertical layout without
        /// KeepSolid a PageBreak result steps past the element and ends the current page.
        /// </summary>
        public void AddPageBreak() {

            _content.Add( new PageBreak( _report ) );
        }

        public IRotator AddRotator() {

            Rotator value = new Rotator( _report );

            _content.Add( value );

            value.InitializeParent( this );

            return value;
        }

        public IRule AddRule() {

            Rule value = new Rule( _report );

            _content.Add( value );

            return value;
        }

        public ISite AddSite() {

            Site value = new Site( _report );

            _content.Add( value );

            value.InitializeParent( this );

            return value;
        }

        public IStretcher AddStretcher() {

            Stretcher value = new Stretcher( _report );

            _content.Add( value );

            return value;
        }

        public Table.ITable AddTable() {

            Table.Table value = new Table.Table( _report );

            _content.Add( value );

            value.InitializeParent( this );

            return value;
        }

        public Text.IText AddText() {

            Text.Text value = new Text.Text( _report );

            _content.Add( value );

            value.InitializeParent( this );

            return value;
        }

        /// <summary>
        /// Same single-instance rule as AddIndex: a second TOC in one report is returned but is
        /// added neither to this content nor to the report.
        /// </summary>
        public TOC.ITOC AddTOC() {

            TOC.TOC value = new TOC.TOC( _report );

            if( _report.TOC == null ) {

                _content.Add( value );

                _report.TOC = value;
            }

            return value;
        }

        public Tree.ITree AddTree() {

            Tree.Tree value = new Tree.Tree( _report );

            _content.Add( value );

            value.InitializeParent( this );

            return value;
        }

        /// <summary>
        /// Throws on null; a later call replaces the previous parent.
        /// </summary>
        public void InitializeParent( Object parent ) {

            if( parent == null )
                throw new ArgumentNullException( "parent" );

            this.parent = parent;
        }

        #endregion IGroup Members

        #region Block Members

        /// <summary>
        /// Returns Bounds(minimum, maximum) widths with the horizontal margins added to both, and
        /// for Auto also the paddings and half of each side border's pen. Fixed gives the same
        /// value twice, Max spans the scene, Relative takes a percentage of the scene, and Auto
        /// combines the children: the widest child for vertical layout, the sum for horizontal.
        /// Example: Fixed 100 with margins 5 and 5 gives (110, 110).
        /// </summary>
        public override Bounds GetBounds( Composition composition, Infragistics.Documents.Reports.Graphics.IGraphics graphics ) {

            float width = 0;
            float height = 0;
            // Starts as the horizontal margins; for Auto, paddings and border halves are added
            // below. It is added to both results at the end.
            float boundable = _margins == null ? 0 : _margins.Left + _margins.Right;

            switch( _width.Type ) {

                case WidthType.Fixed:
                    width = ( (FixedWidth)_width ).Value;
                    height = width;
                    break;

                // Only the maximum is scaled; the minimum stays 0 unless the constraint changes
                // it. Example: scene 600, margins 10 and 10, 50% gives a maximum of 290, which
                // becomes 310 with the margins added back, and a minimum of 20.
                case WidthType.Relative:

                    RelativeWidth rw = (RelativeWidth)_width;

                    height = composition.Scene.Width - boundable;
                    height *= rw.Value / 100;

                    if( rw.Constraint != null ) {

                        width = rw.Constraint.Apply( width );
                        height = rw.Constraint.Apply( height );
                    }

                    break;

                case WidthType.Max:
                    height = composition.Scene.Width - boundable;
                    break;

                case WidthType.Auto:

                    // Stacked children need the largest child minimum and maximum; side-by-side
                    // children need the sums. Example: child bounds (30, 80) and (50, 60) give
                    // (50, 80) vertically and (80, 140) horizontally, before margins, paddings and
                    // borders.
                    if( _layout == Layout.Vertical ) {

                        foreach( Element element in _content ) {

                            Element e = element;

                            Bounds bounds = e.GetBounds( composition, graphics );

                            if( width < bounds.Min )
                                width = bounds.Min;

                            if( height < bounds.Max )
                                height = bounds.Max;
                        }
                    }
                    else {

                        foreach( Element element in _content ) {

                            Element e = element;

                            Bounds bounds = e.GetBounds( composition, graphics );

                            width += bounds.Min;
                            height += bounds.Max;
                        }
                    }

                    if( _paddings != null )
                        boundable += _paddings.Left + _paddings.Right;

                    // Only half of each side border's pen width is counted, and only when that
                    // side is present and has a pen.
                    if( BordersResolved.HasLeft && BordersResolved.Left.Pen != null )
                        boundable += BordersResolved.Left.Pen.Width / 2;

                    if( BordersResolved.HasRight && BordersResolved.Right.Pen != null )
                        boundable += BordersResolved.Right.Pen.Width / 2;

                    break;
            }

            return new Bounds( width + boundable, height + boundable );
        }

        /// <summary>
        /// Places the group into composition and returns Ok when done, or BreakBefore or
        /// ContentBreak when the caller must start a new page and call again. It first computes the
        /// box width and height. Then it runs a state loop: Start or FreshBreak picks the path by
        /// mode, CheckOffset tests the space left, Create builds the child composition, Layout
        /// measures children with break handling, Flush forces every remaining child in, and End
        /// returns Ok. _state keeps the current step between calls.
        /// </summary>
        public override MeasureResult Measure( Composition composition, Infragistics.Documents.Reports.Graphics.IGraphics graphics, MeasureMode mode ) {

            Composition implantant = null;

            float width = 0;

            // The width excludes the margins. Example: Relative 50% on a scene 600 wide with
            // margins 10 and 10 gives (600 - 20) * 0.5 = 290; Max gives 580.
            switch( _width.Type ) {

                case WidthType.Fixed:
                    width = ( (FixedWidth)_width ).Value;
                    break;

                case WidthType.Relative:

                    RelativeWidth rw = (RelativeWidth)_width;

                    width = composition.Scene.Width;

                    if( _margins != null )
                        width -= _margins.Left + _margins.Right;

                    width *= rw.Value / 100;

                    if( rw.Constraint != null )
                        width = rw.Constraint.Apply( width );

                    break;

                case WidthType.Max:

                    width = composition.Scene.Width;

                    if( _margins != null )
                        width -= _margins.Left + _margins.Right;

                    break;

                case WidthType.Auto:

                    // Auto fits the group's own bounds to the scene width. GetBounds already
                    // includes the margins, so they are taken off again here.
                    width = GetBounds( composition, graphics ).Fit( composition.Scene.Width );

                    if( _margins != null )
                        width -= _margins.Left + _margins.Right;

                    break;
            }

            // Negative widths, such as margins wider than the scene, are clamped to 0.
            if( width < 0 )
                width = 0;

            // This starting value survives only for Auto height in MasterFlush mode, so flushed
            // content is not limited by the height left on the page; every other case overwrites
            // it.
            float height = 65535;

            switch( _height.Type ) {

                case HeightType.Fixed:
                    height = ( (FixedHeight)_height ).Value;
                    break;

                // Relative and Max heights are taken from the height left on the current page, not
                // the full page, minus the vertical margins.
                case HeightType.Relative:

                    RelativeHeight rh = (RelativeHeight)_height;

                    height = composition.ResidualHeight;

                    if( _margins != null )
                        height -= _margins.Top + _margins.Bottom;

                    height *= rh.Value / 100;

                    if( rh.Constraint != null )
                        height = rh.Constraint.Apply( height );

                    break;

                case HeightType.Max:

                    height = composition.ResidualHeight;

                    if( _margins != null )
                        height -= _margins.Top + _margins.Bottom;

                    break;

                case HeightType.Auto:

                    // Passing Auto height in MasterFlush mode - using 65535 as default

                    if( mode != MeasureMode.MasterFlush ) {

                        // In Normal and Flush modes an Auto group may use whatever is left of the
                        // page; once layout is done, the box is shrunk to the height actually
                        // used.
                        height = composition.ResidualHeight;

                        if( _margins != null )
                            height -= _margins.Top + _margins.Bottom;
                    }

                    break;
            }

            if( height < 0 )
                height = 0;

            for( ; ; ) {

                switch( _state ) {

                    // Start is a first attempt, and _freshBreak false records that the group did
                    // not just return a break. In Flush mode the group ends with Ok and adds
                    // nothing when no height is left.
                    case MeasureState.Start:

                        _freshBreak = false;

                        switch( mode ) {

                            case MeasureMode.Normal:
                                _state = MeasureState.CheckOffset;
                                break;

                            case MeasureMode.Flush:

                                if( composition.ResidualHeight > 0 )
                                    _state = MeasureState.Create;
                                else
                                    _state = MeasureState.End;

                                break;

                            case MeasureMode.MasterFlush:
                                _state = MeasureState.Create;
                                break;
                        }

                        break;

                    // Entered on the call after this group returned a break; _freshBreak true lets
                    // Layout force in or keep a partial fit instead of breaking again at once.
                    case MeasureState.FreshBreak:

                        _freshBreak = true;

                        switch( mode ) {

                            case MeasureMode.Normal:
                                _state = MeasureState.CheckOffset;
                                break;

                            case MeasureMode.Flush:

                                if( composition.ResidualHeight > 0 )
                                    _state = MeasureState.Create;
                                else
                                    _state = MeasureState.End;

                                break;

                            case MeasureMode.MasterFlush:
                                _state = MeasureState.Create;
                                break;
                        }
                        break;

                    // Checks that the vertical margins fit in the space left, plus the full box
                    // height when the height is not Auto. Example: margins 5 and 5, Fixed height
                    // 100, 90 left: 110 > 90, so BreakBefore is returned. The next call enters
                    // through FreshBreak, which in Normal mode runs this check again.
                    case MeasureState.CheckOffset:

                        #region CheckOffset

                        float offset = ( _margins == null ? 0 : _margins.Top + _margins.Bottom );

                        if( _height.Type != HeightType.Auto )
                            offset += height;

                        if( composition.ResidualHeight < offset ) {

                            _state = MeasureState.FreshBreak;

                            return MeasureResult.BreakBefore;
                        }

                        _state = MeasureState.Create;

                        break;

                    #endregion CheckOffset

                    case MeasureState.Create:

                        #region Create

                        // The group's own composition: sized to the computed width and height,
                        // carrying the group's borders, margins, paddings and background, and
                        // linked to the outer composition as its parent.
                        implantant = new Composition();

                        implantant.Parent = composition;

                        implantant.Left = composition.Scene.Left;
                        implantant.Top = composition.Scene.Top;
                        implantant.Width = width;
                        implantant.Height = height;

                        implantant.Borders = BordersResolved;
                        implantant.Margins = _margins;
                        implantant.Paddings = _paddings;
                        implantant.Background = _background;

                        // Without a panel the box starts below the content already placed in the
                        // outer composition (ActiveHeight) plus the top margin, and is indented by
                        // the left margin.
                        if( _panel == null ) {

                            if( _margins != null ) {

                                implantant.Left += _margins.Left;
                                implantant.Top += composition.ActiveHeight + _margins.Top;
                            }
                            else
                                implantant.Top += composition.ActiveHeight;
                        }
                        else {

                            // Panel attached properties overwrite margins and have
                            // higher order of precedence if specified

                            PropertyCollection attachedProperties = _panel.AttachedProperties[this];

                            // Missing attached values default to 0, so a child of a panel with no
                            // position sits at the scene's top-left and is not rotated.
                            implantant.Left += attachedProperties.GetValue( "Left", 0f );
                            implantant.Top += attachedProperties.GetValue( "Top", 0f );

                            implantant.RotationAngle = attachedProperties.GetValue( "Angle", 0f );
                        }

                        // Called once position and size are set; it is called again below whenever
                        // Height changes.
                        implantant.ResetScene();

                        // Only an Auto-height group in Normal mode can be split across pages. A
                        // fixed, relative or max height, or either flush mode, forces every
                        // remaining child into the box at once.
                        if( mode == MeasureMode.Normal && _height.Type == HeightType.Auto )
                            _state = MeasureState.Layout;
                        else
                            _state = MeasureState.Flush;

                        break;

                    #endregion Create

                    case MeasureState.Layout:

                        if( _layout == Layout.Vertical ) {

                            bool @break = false;

                            // Resumes from the first child not placed by an earlier call.
                            int marker = _marker;
                            int limit = _content.Count;

                            if( _keepSolid ) {

                                while( !@break && marker < limit ) {

                                    Element element = _content[marker];

                                    MeasureResult measureResult = element.Measure( implantant, graphics, MeasureMode.Normal );

                                    if( measureResult == MeasureResult.BreakBefore || measureResult == MeasureResult.ContentBreak ) {

                                        // Not on a fresh page: every child measured in this pass
                                        // is reset, including the one that broke, and the whole
                                        // remainder is asked to move to the next page.
                                        if( !_freshBreak ) {

                                            for( int t = _marker; t <= marker; t++ ) {

                                                Element el = _content[t];

                                                el.Reset();
                                            }

                                            _state = MeasureState.FreshBreak;

                                            return MeasureResult.BreakBefore;
                                        }

                                        // On a fresh page, if the first child of the pass still
                                        // cannot start, the break is passed up. Otherwise the
                                        // children that fit are kept and the page ends with marker
                                        // left on the breaking child, so the next call continues
                                        // it.
                                        if( _marker == marker ) {

                                            if( measureResult == MeasureResult.BreakBefore ) {

                                                _state = MeasureState.FreshBreak;

                                                return MeasureResult.BreakBefore;
                                            }
                                        }

                                        @break = true;
                                    }
                                    else if( measureResult == MeasureResult.Ok || measureResult == MeasureResult.PageBreak ) {

                                        marker++;
                                    }
                                } //while()
                            }
                            else {

                                // Local copy cleared after the first child that fits, so the
                                // forced flush below only applies to the first child measured on a
                                // fresh page.
                                bool freshBreak = _freshBreak;

                                while( !@break && marker < limit ) {

                                    Element element = _content[marker];

                                    MeasureResult measureResult = element.Measure( implantant, graphics, MeasureMode.Normal );

                                    // If BreakBefore is thrown after the FreshBreak we break out and let user to decide what
                                    // further steps are more suitable - possibly Flush the element...

                                    if( measureResult != MeasureResult.Ok ) {

                                        // The first child on a fresh page still asks for a new
                                        // page, so it is flushed in and placed rather than broken
                                        // again. It then counts as placed, and the page ends after
                                        // it if more children remain.
                                        if( freshBreak && measureResult == MeasureResult.BreakBefore ) {

                                            // Flush it...

                                            element.Measure( implantant, graphics, MeasureMode.Flush );

                                            marker++;

                                            if( marker < limit )
                                                @break = true;
                                        }
                                        else {

                                            // Any other non-Ok result: a BreakBefore from the
                                            // first child of this pass is passed up; a PageBreak
                                            // is stepped over and ends the page; otherwise the
                                            // page ends with marker on the breaking child, so the
                                            // next call starts or continues it there.
                                            if( _marker == marker ) {

                                                if( measureResult == MeasureResult.BreakBefore ) {

                                                    _state = MeasureState.FreshBreak;

                                                    return MeasureResult.BreakBefore;
                                                }
                                            }

                                            if( measureResult == MeasureResult.PageBreak )
                                                marker++;

                                            @break = true;
                                        }
                                    }
                                    else {

                                        marker++;

                                        freshBreak = false;
                                    }
                                } //while()
                            }

                            bool processNext = implantant.Content.Count == 0;

                            // Only a composition that received areas is attached; an empty one is
                            // dropped.
                            if( !processNext ) {

                                composition.Content.Add( implantant );

                                // If there is some space left - we need to set
                                // implantant final height ...

                                if( implantant.ResidualHeight > 0 ) {

                                    // The box was created as tall as the space left, so it is
                                    // shrunk to the height used. Example: created 500 tall with
                                    // 120 left unused gives a final height of 380.
                                    implantant.Height -= implantant.ResidualHeight;

                                    implantant.ResetScene();
                                }

                                if( _panel == null ) {

                                    // When panel is behind - we do this in Panel

                                    composition.ActiveHeight += implantant.Height;

                                    if( _margins != null )
                                        composition.ActiveHeight += _margins.Top + _margins.Bottom;
                                }

                                // Children are aligned only after the final height is known.
                                Composition.AlignHorizontal( implantant, AlignmentResolved, Layout.Vertical );
                                Composition.AlignVertical( implantant, AlignmentResolved, Layout.Vertical );
                            }

                            // Saved even on a break so the next call resumes at the first unplaced
                            // child.
                            _marker = marker;

                            // A partial fit returns ContentBreak; the next call enters through
                            // FreshBreak and continues from _marker.
                            if( @break ) {

                                _state = MeasureState.FreshBreak;

                                return MeasureResult.ContentBreak;
                            }

                            _state = MeasureState.End;
                        }
                        else {

                            // Horizontal layout: children sit side by side, each starting at the
                            // top of the box. Every pass walks all children from the first.
                            // Children already Measured get an empty area of their fitted width
                            // instead of being measured again.
                            bool breakBefore = false;

                            bool @break = false;

                            // Despite its name, this holds the tallest child height including
                            // vertical margins, which becomes the box height.
                            float activeWidth = 0;

                            bool empty = true;

                            int marker = 0;
                            int limit = _content.Count;

                            while( !breakBefore && marker < limit ) {

                                Element element = _content[marker];

                                // PageBreak elements take no room side by side and are skipped.
                                if( element.Type == ElementType.PageBreak ) {

                                    marker++;

                                    continue;
                                }

                                IBlock block = null;

                                if( element is IBlock )
                                    block = (IBlock)element;

                                float residual = 0;

                                // The child's slot width is its bounds fitted to the group width
                                // minus its own horizontal margins; once the child is measured,
                                // the real area width replaces it.
                                if( block != null )
                                    residual = block.GetBounds( implantant, graphics ).Fit( width ) - block.MarginsResolved.Left - block.MarginsResolved.Right;

                                if( !element.Measured ) {

                                    MeasureResult measureResult = element.Measure( implantant, graphics, MeasureMode.Normal );

                                    // BreakBefore stops the walk. ContentBreak is remembered, but
                                    // the remaining children are still measured, so every column
                                    // gets its first part on this page.
                                    switch( measureResult ) {

                                        case MeasureResult.BreakBefore:
                                            breakBefore = true;
                                            break;

                                        case MeasureResult.ContentBreak:
                                            @break = true;
                                            break;
                                    }

                                    // This is last measured area...

                                    if( !breakBefore ) {

                                        // The child's area is taken as the last one in the
                                        // composition; its height with margins feeds the
                                        // tallest-child height. Example: area height 40 with
                                        // margins 2 and 3 counts as 45.
                                        Area area = implantant.Content[implantant.Content.Count - 1];

                                        if( !area.Empty ) {

                                            residual = area.Width;

                                            float activeHeight = area.Height + area.MarginsResolved.Top + area.MarginsResolved.Bottom;

                                            if( activeWidth < activeHeight )
                                                activeWidth = activeHeight;

                                            empty = false;
                                        }
                                    }
                                }
                                else {

                                    // Measured blocks have 0 ActiveHeight - specify explicit...

                                    Area area = new Area();

                                    area.Left = implantant.Scene.Left;
                                    area.Top = implantant.Scene.Top;
                                    area.Width = residual;

                                    if( block != null ) {

                                        area.Left += block.MarginsResolved.Left;
                                        area.Top += block.MarginsResolved.Top;
                                        area.Margins = block.MarginsResolved;
                                    }

                                    implantant.Content.Add( area );

                                    area.Parent = implantant;
                                }

                                // increment width with implantant content residual width

                                implantant.Scene.Left += residual;

                                // The next child starts right of this one's width plus its
                                // margins, and ActiveHeight is then zeroed so it starts at the
                                // top. Example: widths 100 and 150 with margins 5 on each side put
                                // the second child at +110 and a third at +270.
                                if( block != null )
                                    implantant.Scene.Left += block.MarginsResolved.Left + block.MarginsResolved.Right;

                                // Reset ActiveHeight ...

                                implantant.ActiveHeight = 0;

                                // Increment marker...

                                marker++;
                            }

                            // If the content is breaked and must be kept solid - reset current composition and swap to
                            // FreshBreak state in order to call Flush(), Fit() or some other elements

                            if( !_freshBreak && _keepSolid && @break )
                                breakBefore = true;

                            // A BreakBefore, or a ContentBreak with KeepSolid off a fresh page,
                            // discards this pass: Reset rewinds all children and the marker, and
                            // the box is emptied. Off a fresh page the group asks to move; on a
                            // fresh page it goes to Flush, which forces every child in.
                            if( breakBefore ) {

                                // re-Create. We need all content to be processed...

                                Reset();
                                implantant.Content.Clear();
                                implantant.ResetScene();

                                if( !_freshBreak ) {

                                    _state = MeasureState.FreshBreak;

                                    return MeasureResult.BreakBefore;
                                }

                                _state = MeasureState.Flush;
                            }
                            else {

                                // Box height is the tallest child plus the vertical paddings plus
                                // half of the top and bottom border pens. Example: tallest 40,
                                // paddings 3 and 3, pens 2 and 2 give 48. A row where every area
                                // is empty is not attached.
                                if( !empty ) {

                                    if( _paddings != null )
                                        activeWidth += _paddings.Top + _paddings.Bottom;

                                    if( BordersResolved.HasTop && BordersResolved.Top.Pen != null )
                                        activeWidth += BordersResolved.Top.Pen.Width / 2;

                                    if( BordersResolved.HasBottom && BordersResolved.Bottom.Pen != null )
                                        activeWidth += BordersResolved.Bottom.Pen.Width / 2;

                                    implantant.Height = activeWidth;

                                    // We need again to update implantant scene as we need ResidualHeight

                                    implantant.ResetScene();

                                    composition.Content.Add( implantant );

                                    if( _panel == null ) {

                                        composition.ActiveHeight += implantant.Height;

                                        if( _margins != null )
                                            composition.ActiveHeight += _margins.Top + _margins.Bottom;
                                    }

                                    Composition.AlignHorizontal( implantant, AlignmentResolved, Layout.Horizontal );
                                    Composition.AlignVertical( implantant, AlignmentResolved, Layout.Horizontal );
                                }

                                // Some child split, so the row is kept and ContentBreak returned;
                                // the next call enters through FreshBreak and walks the children
                                // again from the first.
                                if( @break ) {

                                    _state = MeasureState.FreshBreak;

                                    return MeasureResult.ContentBreak;
                                }

                                _state = MeasureState.End;
                            }
                        }

                        break;

                    // Forces the remaining children in with MasterFlush and ignores their results,
                    // so this step never returns a break.
                    case MeasureState.Flush:

                        if( _layout == Layout.Vertical ) {

                            // Vertical: every child from _marker on is placed. Only an Auto-height
                            // box is shrunk to the height used; a fixed, relative or max box keeps
                            // its size.
                            int marker = _marker;
                            int limit = _content.Count;

                            while( marker < limit ) {

                                Element element = _content[marker];

                                element.Measure( implantant, graphics, MeasureMode.MasterFlush );

                                marker++;
                            }

                            composition.Content.Add( implantant );

                            if( _height.Type == HeightType.Auto && implantant.ResidualHeight > 0 ) {

                                implantant.Height -= implantant.ResidualHeight;

                                implantant.ResetScene();
                            }

                            if( _panel == null ) {

                                composition.ActiveHeight += implantant.Height;

                                if( _margins != null )
                                    composition.ActiveHeight += _margins.Top + _margins.Bottom;
                            }

                            Composition.AlignHorizontal( implantant, AlignmentResolved, Layout.Vertical );
                            Composition.AlignVertical( implantant, AlignmentResolved, Layout.Vertical );

                            // _marker ends at Content.Count, marking every child as placed.
                            _marker = marker;
                        }
                        else {

                            float activeWidth = 0;

                            bool empty = true;

                            int marker = 0;
                            int limit = _content.Count;

                            while( marker < limit ) {

                                Element element = _content[marker];

                                if( element.Type == ElementType.PageBreak ) {

                                    marker++;

                                    continue;
                                }

                                IBlock block = null;

                                if( element is IBlock )
                                    block = (IBlock)element;

                                float residual = 0;

                                if( block != null )
                                    residual = block.GetBounds( implantant, graphics ).Fit( width ) - block.MarginsResolved.Left - block.MarginsResolved.Right;

                                bool doIt = true;

                                if( !element.Measured ) {

                                    // Comparing the area count before and after tells whether the
                                    // child produced an area. If it did not, or the child was
                                    // already Measured, an empty slot of the fitted width is added
                                    // instead.
                                    int aIn = implantant.Content.Count;

                                    element.Measure( implantant, graphics, MeasureMode.MasterFlush );

                                    int aOut = implantant.Content.Count;

                                    if( aIn < aOut ) {

                                        // This is last measured area...

                                        Area area = implantant.Content[implantant.Content.Count - 1];

                                        if( !area.Empty ) {

                                            residual = area.Width;

                                            float activeHeight = area.Height + area.MarginsResolved.Top + area.MarginsResolved.Bottom;

                                            if( activeWidth < activeHeight )
                                                activeWidth = activeHeight;

                                            empty = false;
                                        }

                                        doIt = false;
                                    }
                                }

                                if( doIt ) {

                                    // Measured blocks have 0 ActiveHeight - specify explicit...

                                    Area area = new Area();

                                    area.Left = implantant.Scene.Left;
                                    area.Top = implantant.Scene.Top;
                                    area.Width = residual;

                                    if( block != null ) {

                                        area.Left += block.MarginsResolved.Left;
                                        area.Top += block.MarginsResolved.Top;
                                        area.Margins = block.MarginsResolved;
                                    }

                                    implantant.Content.Add( area );

                                    area.Parent = implantant;
                                }

                                // increment width with implantant content residual width

                                implantant.Scene.Left += residual;

                                if( block != null )
                                    implantant.Scene.Left += block.MarginsResolved.Left + block.MarginsResolved.Right;

                                // Reset ActiveHeight ...

                                implantant.ActiveHeight = 0;

                                // Increment marker...

                                marker++;
                            }

                            // Nothing is attached when every child produced an empty area.
                            if( !empty ) {

                                // A non-Auto height keeps the computed box height; only Auto adds
                                // up the tallest child, the paddings and the border halves.
                                if( _height.Type != HeightType.Auto ) {

                                    activeWidth = height;
                                }
                                else {

                                    if( _paddings != null )
                                        activeWidth += _paddings.Top + _paddings.Bottom;

                                    if( BordersResolved.HasTop && BordersResolved.Top.Pen != null )
                                        activeWidth += BordersResolved.Top.Pen.Width / 2;

                                    if( BordersResolved.HasBottom && BordersResolved.Bottom.Pen != null )
                                        activeWidth += BordersResolved.Bottom.Pen.Width / 2;
                                }

                                implantant.Height = activeWidth;

                                // We need again to update implantant scene as we need ResidualHeight

                                implantant.ResetScene();

                                composition.Content.Add( implantant );

                                if( _panel == null ) {

                                    composition.ActiveHeight += implantant.Height;

                                    if( _margins != null )
                                        composition.ActiveHeight += _margins.Top + _margins.Bottom;
                                }

                                Composition.AlignHorizontal( implantant, AlignmentResolved, Layout.Horizontal );
                                Composition.AlignVertical( implantant, AlignmentResolved, Layout.Horizontal );
                            }
                        }

                        // Both layouts finish after a flush, so the next loop turn returns Ok.
                        _state = MeasureState.End;

                        break;

                    // While _state stays End, any further call returns Ok at once without placing
                    // anything.
                    case MeasureState.End:
                        return MeasureResult.Ok;

                } // switch...
            } // for...
        }

        /// <summary>
        /// Enter, then the children in order, then exit, so the children's visits are nested
        /// between Process and Exit for this group.
        /// </summary>
        public override void Process( Visitor visitor ) {

            visitor.Process( this );

            foreach( Element element in _content ) {

                element.Process( visitor );
            }

            visitor.Exit( this );
        }

        /// <summary>
        /// Resets every child first, then rewinds _marker to the first child, then the base state;
        /// horizontal Layout calls this to discard a whole pass.
        /// </summary>
        public override void Reset() {

            foreach( Element element in _content ) {

                element.Reset();
            }

            _marker = 0;

            base.Reset();
        }

        public override ElementType Type {
            get {

                return ElementType.Group;
            }
        }

        #endregion Block Members

        #endregion public

        #endregion Methods
    }
}
