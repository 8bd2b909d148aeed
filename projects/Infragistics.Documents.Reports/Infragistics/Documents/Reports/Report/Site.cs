/*
 * Lays out a block container that places its child elements inside a new sub-composition of the
 * composition being measured. GetBounds reports minimum and maximum widths from the width setting
 * and the margins. Measure resolves a width and a height limit, then steps through a state machine
 * kept in _state. That machine may ask for a break before the block, creates the child composition
 * below earlier content or at a panel-attached position, measures each child into it with
 * MasterFlush, and adds it to the parent composition. Borders, margins, paddings and background
 * are created lazily on first read, while the Resolved getters return shared defaults without
 * allocating.
 */
using System;
using System.Windows;
using Infragistics.Documents.Reports.Report.Table;
using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Utils;
using Infragistics.Documents.Reports.Report.Grid;
using Infragistics.Documents.Reports.Report.List;
using System.Diagnostics;

namespace Infragistics.Documents.Reports.Report
{
    internal class Site : Panel, IBlock, ISite
    {
        /// <summary>
        /// These instances are shared by every site whose field is unset, so a change made through
        /// the Resolved getters would affect all of them.
        /// </summary>
        private static Margins DefaultMargins = new Margins();
        private static Borders DefaultBorders = new Borders();
        private Width _width;
        private Height _height;
        private Borders _borders;
        private Margins _margins;
        private Paddings _paddings;
        private Background _background;
        private object parent;

        public Site(Report report)
            : base(report)
        {
            // New sites take the full available width and height by default.
            _width = MaxWidth.Instance;
            _height = MaxHeight.Instance;
        }

        public Background Background
        {
            get
            {
                // The getter creates a Background on first read, so it never returns null; the
                // setter accepts null, which brings back lazy creation.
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
                // Borders, Height and Width reject null, unlike Background, Paddings and Margins.
                if (value == null)
                    throw new ArgumentNullException();
                _borders = value;
            }
        }

        internal Borders BordersResolved
        {
            get
            {
                // Returns the shared default instead of creating one, so reading resolved borders
                // does not allocate.
                if (_borders == null)
                    return DefaultBorders;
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
            set { _paddings = value; }
        }

        /// <summary>
        /// Parent is only set through InitializeParent, which refuses null.
        /// </summary>
        public object Parent
        {
            get { return parent; }
        }

        public Margins Margins
        {
            get
            {
                if (_margins == null)
                    _margins = new Margins();
                return _margins;
            }
            set { _margins = value; }
        }

        public Margins MarginsResolved
        {
            get
            {
                // Returns the shared default instead of creating one.
                if (_margins == null)
                    return DefaultMargins;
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

        public void InitializeParent(object parent)
        {
            if (parent == null)
                throw new ArgumentNullException("parent");
            this.parent = parent;
        }

        public override Bounds GetBounds(Projection.Composition composition, IGraphics graphics)
        {
            float width = 0;
            float maxWidth = 0;
            // Margins are read from the field, not the property, so an unset margin counts as zero
            // without creating one.
            float marginsX = _margins != null ? _margins.Left + _margins.Right : 0;
            switch (_width.Type)
            {
                // A fixed width makes the minimum and maximum both equal to the fixed value.
                case WidthType.Fixed:
                    width = ((FixedWidth)_width).Value;
                    maxWidth = width;
                    break;
                case WidthType.Relative:
                    // A relative width is a percentage of the scene width less the horizontal
                    // margins, and the minimum stays 0 before the constraint; e.g. scene 500,
                    // margins 10+10 and 50% give bounds (20, 260).
                    RelativeWidth rw = (RelativeWidth)_width;
                    maxWidth = composition.Scene.Width - marginsX;
                    maxWidth *= rw.Value / 100.0f;
                    if (rw.Constraint != null)
                    {
                        width = rw.Constraint.Apply(width);
                        maxWidth = rw.Constraint.Apply(maxWidth);
                    }
                    break;
                case WidthType.Max:
                // Max and Auto have no minimum beyond the margins and may expand to the scene
                // width less the margins.
                case WidthType.Auto:
                    maxWidth = composition.Scene.Width - marginsX;
                    break;
            }
            // Both bounds include the horizontal margins.
            return new Bounds(width + marginsX, maxWidth + marginsX);
        }

        public override MeasureResult Measure(Projection.Composition composition, IGraphics graphics, MeasureMode mode)
        {
            Projection.Composition site = null;
            float websize = 0;

            //
            // Calculate width and maximum height.
            //         
            switch (_width.Type)
            {
                // Unlike GetBounds, this width computation produces one width, and the relative
                // case applies the constraint to that single value.
                case WidthType.Fixed:
                    websize = ((FixedWidth)_width).Value;
                    break;
                case WidthType.Relative:
                    var rw = (RelativeWidth)_width;
                    websize = composition.Scene.Width;
                    if (_margins != null)
                        websize -= _margins.Left + _margins.Right;
                    websize *= rw.Value / 100.0f;
                    if (rw.Constraint != null)
                        websize = rw.Constraint.Apply(websize);
                    break;
                case WidthType.Auto:
                case WidthType.Max:
                    websize = composition.Scene.Width;
                    if (_margins != null)
                        websize -= _margins.Left + _margins.Right;
                    break;
            }
            // A negative width, e.g. when the margins exceed the scene width, is clamped to zero.
            if (websize < 0)
                websize = 0;
            // 65535 is the fallback limit kept when no case below replaces it, which happens for
            // Auto height during MasterFlush.
            float maxHeight = 65535.0f;
            switch (_height.Type)
            {
                case HeightType.Fixed:
                    maxHeight = ((FixedHeight)_height).Value;
                    break;
                case HeightType.Relative:
                    var rh = (RelativeHeight)_height;
                    // A relative height is a percentage of the composition's remaining height less
                    // the vertical margins, e.g. 400 remaining, margins 10+10 and 50% give 190.
                    maxHeight = composition.ResidualHeight;
                    if (_margins != null)
                        maxHeight -= _margins.Top + _margins.Bottom;
                    maxHeight *= rh.Value / 100.0f;
                    if (rh.Constraint != null)
                        maxHeight = rh.Constraint.Apply(maxHeight);
                    break;
                case HeightType.Auto:
                    // Auto height uses the remaining height, except in MasterFlush, where the
                    // 65535 fallback stays.
                    if (!(mode == MeasureMode.MasterFlush))
                    {
                        maxHeight = composition.ResidualHeight;
                        if (_margins != null)
                            maxHeight -= _margins.Top + _margins.Bottom;
                    }
                    break;
                case HeightType.Max:
                    maxHeight = composition.ResidualHeight;
                    if (_margins != null)
                        maxHeight -= _margins.Top + _margins.Bottom;
                    break;
            }
            // A negative limit, e.g. when the margins exceed the remaining height, is clamped to
            // zero.
            if (maxHeight < 0)
                maxHeight = 0;
            MeasureResult result = MeasureResult.Ok;
            // Each continue re-dispatches on the new _state, and a break inside the switch falls
            // to the break after it, which ends the loop and returns result.
            while (true)
            {
                switch (_state)
                {
                    // Start and FreshBreak differ only in the _freshBreak flag. In Normal mode
                    // both go to the fit check. Flush and MasterFlush create the block directly if
                    // any height remains and otherwise finish with Ok.
                    case MeasureState.Start:
                        this._freshBreak = false;
                        switch (mode)
                        {
                            case MeasureMode.Normal:
                                this._state = MeasureState.CheckOffset;
                                break;
                            case MeasureMode.Flush:
                            case MeasureMode.MasterFlush:
                                if (composition.ResidualHeight > 0)
                                {
                                    this._state = MeasureState.Create;
                                }
                                else
                                {
                                    this._state = MeasureState.End;
                                }
                                break;
                        }
                        continue;
                    // This state is entered on the call after CheckOffset returned BreakBefore. In
                    // Normal mode it checks the fit again, so a block that still does not fit
                    // returns BreakBefore again.
                    case MeasureState.FreshBreak:
                        this._freshBreak = true;
                        switch (mode)
                        {
                            case MeasureMode.Normal:
                                this._state = MeasureState.CheckOffset;
                                break;
                            case MeasureMode.Flush:
                            case MeasureMode.MasterFlush:
                                if (composition.ResidualHeight > 0)
                                {
                                    this._state = MeasureState.Create;
                                }
                                else
                                {
                                    this._state = MeasureState.End;
                                }
                                break;
                        }
                        continue;
                    case MeasureState.CheckOffset:
                        {
                            // The fit check adds the vertical margins back to the limit; e.g. a
                            // fixed height of 300 with margins 10+10 needs at least 320 remaining.
                            // For Auto and Max heights the limit came from the remaining height,
                            // so this check fails only when the margins alone exceed it.
                            var height = maxHeight;
                            if (_margins != null)
                                height += _margins.Top + _margins.Bottom;
                            if (composition.ResidualHeight < height)
                            {
                                this._state = MeasureState.FreshBreak;
                                result = MeasureResult.BreakBefore;
                                break;
                            }
                            this._state = MeasureState.Create;
                        }
                        continue;
                    case MeasureState.Create:
                        // The child composition is given the full height limit, not the height its
                        // children end up using.
                        site = new Projection.Composition();
                        site.Parent = composition;
                        site.Left = composition.Scene.Left;
                        site.Top = composition.Scene.Top;
                        site.Width = websize;
                        site.Height = maxHeight;
                        site.Borders = _borders;
                        site.Margins = _margins;
                        site.Paddings = _paddings;
                        site.Background = _background;
                        // Without a panel, the site is stacked below the parent's content so far;
                        // e.g. ActiveHeight 100 and a top margin of 10 put it 110 below the scene
                        // top.
                        if (_panel == null)
                        {
                            if (_margins != null)
                            {
                                site.Left += _margins.Left;
                                site.Top += composition.ActiveHeight + _margins.Top;
                            }
                            else
                                site.Top += composition.ActiveHeight;
                        }
                        else
                        {
                            // Inside a panel, position and rotation come from the properties the
                            // panel attached to this site, each defaulting to 0, and margins are
                            // not added.
                            PropertyCollection props = _panel.AttachedProperties[this];
                            site.Left += props.GetValue("Left", 0.0f);
                            site.Top += props.GetValue("Top", 0.0f);
                            site.RotationAngle = props.GetValue("Angle", 0.0f);
                        }
                        site.ResetScene();
                        this._state = MeasureState.Layout;
                        continue;
                    case MeasureState.Layout:
                        foreach (Element childElement in _content)
                        {
                            // Each child is measured once in MasterFlush mode against the child
                            // composition, and the returned results are not examined here.
                            childElement.Measure(site, graphics, MeasureMode.MasterFlush);
                        }

                        composition.Content.Add(site);

                        if (_panel == null)
                        {
                            // Stacked sites advance the parent's ActiveHeight by the full limit
                            // plus the vertical margins, so the next sibling starts below this
                            // one; panel-placed sites leave it unchanged.
                            composition.ActiveHeight += maxHeight;
                            if (_margins != null)
                                composition.ActiveHeight += _margins.Top + _margins.Bottom;
                        }
                        // While _state stays End, a later Measure call returns Ok at once without
                        // creating another composition.
                        this._state = MeasureState.End;
                        continue;
                    case MeasureState.End:
                        result = MeasureResult.Ok;
                        break;
                }
                break;
            }
            return result;
        }

        /// <summary>
        /// The visitor sees the site, then each child in order, then the exit for the site, so
        /// child visits fall between Process and Exit.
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

        public override ElementType Type
        {
            get { return ElementType.Site; }
        }
    }
}
