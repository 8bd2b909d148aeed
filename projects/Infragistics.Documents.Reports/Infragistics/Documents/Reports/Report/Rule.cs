/*
 * Measures a rule line for page layout. Measure is a resumable state machine driven by the _state
 * field, which keeps its value between calls. It checks that the pen width plus the vertical
 * margins fit in the composition's residual height and asks for a break before the rule when they
 * don't. Otherwise it builds one RuleArea and appends it to the composition's content. Process
 * hands the rule to a visitor, and Pen and Margins hold the drawing settings.
 */
namespace Infragistics.Documents.Reports.Report
{
    using System;
    using System.Diagnostics;

    internal class Rule : Element, IRule
    {
        /// <summary>
        /// The pen's Width is the rule's height in layout. It starts as black, and the setter
        /// rejects null.
        /// </summary>
        private Graphics.Pen _pen;
        /// <summary>
        /// Space added above and below the line. The setter rejects null, so Layout can read it
        /// without a check.
        /// </summary>
        private VerticalMargins _margins;

        public Rule(Report report)
            : base(report)
        {
            _pen = Graphics.Pens.Black;
            _margins = new VerticalMargins();
        }

        #region IRule Members

        public Graphics.Pen Pen
        {
            get
            {
                return _pen;
            }
            set
            {
                if (value == null) throw new ArgumentNullException();
                _pen = value;
            }
        }

        public VerticalMargins Margins
        {
            get
            {
                return _margins;
            }
            set
            {
                if (value == null) throw new ArgumentNullException();
                _margins = value;
            }
        }
        #endregion

        #region Element members
        /// <summary>
        /// Each call runs states until one returns. After BreakBefore, the next call starts at
        /// FreshBreak; after End, further calls return Ok at once. ra is local, so Create and
        /// Layout must run in the same call, which the loop ensures.
        /// </summary>
        public override MeasureResult Measure(Projection.Composition composition, Graphics.IGraphics graphics, MeasureMode mode)
        {
            Projection.Rule.RuleArea ra = null;
            #region Measure state machine
            while (true)
            {
                switch (_state)
                {
                    case MeasureState.Start:
                        // _freshBreak records whether this pass follows a break that this rule
                        // requested.
                        _freshBreak = false;
                        switch (mode)
                        {
                            case MeasureMode.Normal:
                                _state = MeasureState.CheckOffset;
                                break;
                            // Flush emits the rule only if some height remains, while MasterFlush
                            // emits it regardless.
                            case MeasureMode.Flush:
                                if (composition.ResidualHeight > 0.0f) _state = MeasureState.Create;
                                else _state = MeasureState.End;
                                break;
                            case MeasureMode.MasterFlush:
                                _state = MeasureState.Create;
                                break;
                        }
                        break;
                    // Reached only after CheckOffset returned BreakBefore. In Normal mode the fit
                    // check runs again on the next area.
                    case MeasureState.FreshBreak:
                        _freshBreak = true;
                        switch (mode)
                        {
                            case MeasureMode.Normal:
                                _state = MeasureState.CheckOffset;
                                break;
                            case MeasureMode.Flush:
                                if (composition.ResidualHeight > 0.0f) _state = MeasureState.Create;
                                else _state = MeasureState.End;
                                break;
                            case MeasureMode.MasterFlush:
                                _state = MeasureState.Create;
                                break;
                        }
                        break;
                    case MeasureState.CheckOffset:
                        {
                            // Example: pen width 1, top margin 2 and bottom margin 3 give 6. With
                            // 5 left the rule breaks before; with 6 left it fits.
                            float height = _pen.Width;
                            if (_margins != null)
                                height += _margins.Top + _margins.Bottom;
                            if (composition.ResidualHeight < height)
                            {
                                _state = MeasureState.FreshBreak;
                                return MeasureResult.BreakBefore;
                            }
                            _state = MeasureState.Create;
                        }
                        break;
                    case MeasureState.Create:
                        ra = new Projection.Rule.RuleArea(this);
                        ra.Parent = composition;
                        // The area spans the full scene width and is as tall as the pen. Margins
                        // are set on the area only when one of them is nonzero.
                        ra.Left = composition.Scene.Left;
                        ra.Top = composition.Scene.Top;
                        ra.Width = composition.Scene.Width;
                        ra.Height = _pen.Width;

                        if (_margins != null
                            && (_margins.Top > 0f || _margins.Bottom > 0f))
                            ra.Margins = new Margins(0f, 0f, _margins.Top, _margins.Bottom);

                        // Without a panel, the rule flows below content already placed and is
                        // shifted down by the top margin. Inside a panel, it is placed by the
                        // panel's attached Left, Top and Angle values, each defaulting to 0.
                        if (_panel == null)
                        {
                            ra.Top += composition.ActiveHeight;
                            if (_margins != null) ra.Top += _margins.Top;
                        }
                        else
                        {
                            PropertyCollection pc = _panel.AttachedProperties[this];
                            ra.Left += pc.GetValue("Left", 0f);
                            ra.Top += pc.GetValue("Top", 0f);
                            ra.RotationAngle = pc.GetValue("Angle", 0f);
                        }

                        ra.ResetScene();
                        _state = MeasureState.Layout;
                        break;
                    // Only flowing rules advance ActiveHeight, by the same pen-plus-margins sum
                    // that CheckOffset tested, so the next element starts below the bottom margin.
                    case MeasureState.Layout:
                        composition.Content.Add(ra);

                        if (_panel == null)
                            composition.ActiveHeight += _pen.Width + _margins.Top + _margins.Bottom;

                        _state = MeasureState.End;
                        break;
                    case MeasureState.End:
                        return MeasureResult.Ok;
                }
            }
            #endregion
        }

        /// <summary>
        /// Process and Exit bracket the visit; a rule has no children to walk.
        /// </summary>
        public override void Process(Visitor visitor)
        {
            visitor.Process(this);
            visitor.Exit(this);
        }

        public override ElementType Type
        {
            get
            {
                return ElementType.Rule;
            }
        }
        #endregion
    }
}
