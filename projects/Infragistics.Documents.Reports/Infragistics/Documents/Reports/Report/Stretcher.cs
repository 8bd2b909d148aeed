/*
 * A Stretcher takes up the remaining height of the composition it is measured into, leaving only
 * Clearance free below it. Measure runs a state machine held in the inherited _state field. In
 * Normal mode it first checks that at least Clearance remains, then creates an Area from the
 * current bottom of content down to Clearance above the end, adds the Area to the composition and
 * advances ActiveHeight by its height. If less than Clearance remains, it returns BreakBefore, so
 * the caller opens a new page and measures it again.
 */
using System;
using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Report.Projection;

namespace Infragistics.Documents.Reports.Report
	{
    /// <summary>
    /// Represents an element that distributes available vertical space (hence preventing any other element to occupy it).
    /// </summary>
	internal class Stretcher : Element, IStretcher
        {
        // INITIALIZERS ---------------------------------------------------------

        #region Stretcher

        public Stretcher(Report report) : base(report)
            {
            }

        #endregion

        // PROPERTIES -----------------------------------------------------------

        #region Clearance

        /// <summary>
        /// A space to always leave clear at the bottom of area, this will be included into the vertical space distribution (not added at the end of area as well). Must not be negative. Default value is zero.
        /// </summary>
        public Single Clearance
            {
            get
                {
                return this._clearance;
                }
            set
                {
                if (value < 0.0F)
                    throw new ArgumentOutOfRangeException(null, "[0.0, ...]");

                this._clearance = value;
                }
            }

        #endregion

        // FIELDS ---------------------------------------------------------------

        private Single _clearance;

        // MEASURE METHODS ------------------------------------------------------

        #region Measure

        public override MeasureResult Measure(Infragistics.Documents.Reports.Report.Projection.Composition composition, IGraphics graphics, MeasureMode mode)
            {
            // Created in the Create state and added in the next loop pass by Layout, so it must
            // live outside the loop.
            Area area = null;

            // Each case sets the next state and leaves only the switch. The loop runs until End
            // returns Ok or CheckOffset returns BreakBefore.
            for (; ; )
                {
                switch (this._state)
                    {
                    #region Start

                    case MeasureState.Start:
                        // Start and FreshBreak differ only in the value they give _freshBreak.
                        // FreshBreak is the state left behind by a BreakBefore.
                        this._freshBreak = false;
                        switch (mode)
                            {
                            case MeasureMode.Normal:
                                this._state = MeasureState.CheckOffset;
                                break;
                            case MeasureMode.Flush:
                                // Flush creates an area only if some height is left. MasterFlush
                                // always creates one. Normal checks the clearance first.
                                if (composition.ResidualHeight > 0.0F)
                                    this._state = MeasureState.Create;
                                else
                                    this._state = MeasureState.End;
                                break;
                            case MeasureMode.MasterFlush:
                                this._state = MeasureState.Create;
                                break;
                            }
                        break;

                    #endregion
                    #region FreshBreak

                    case MeasureState.FreshBreak:
                        this._freshBreak = true;
                        switch (mode)
                            {
                            case MeasureMode.Normal:
                                this._state = MeasureState.CheckOffset;
                                break;
                            case MeasureMode.Flush:
                                if (composition.ResidualHeight > 0.0F)
                                    this._state = MeasureState.Create;
                                else
                                    this._state = MeasureState.End;
                                break;
                            case MeasureMode.MasterFlush:
                                this._state = MeasureState.Create;
                                break;
                            }
                        break;

                    #endregion

                    #region CheckOffset

                    case MeasureState.CheckOffset:
                        // Example: with Clearance 20 and 15 remaining, this returns BreakBefore
                        // and moves to FreshBreak, so the next call, made on a new page, passes
                        // through that state.
                        if (composition.ResidualHeight < this._clearance)
                            {
                            this._state = MeasureState.FreshBreak;
                            return MeasureResult.BreakBefore;
                            }

                        this._state = MeasureState.Create;
                        break;

                    #endregion
                    #region Create

                    case MeasureState.Create:
                        area = new Area();
                        area.Parent = composition;
                        area.Fake = true;
                        area.Left = composition.Scene.Left;
                        // The area starts where existing content ends (Scene.Top + ActiveHeight)
                        // and spans the full scene width.
                        area.Top = composition.Scene.Top + composition.ActiveHeight;
                        area.Width = composition.Scene.Width;
                        // Example: ResidualHeight 300 and Clearance 20 give an area 280 high,
                        // leaving 20 free after Layout.
                        area.Height = composition.ResidualHeight - this._clearance;
                        area.ResetScene();
                        this._state = MeasureState.Layout;
                        break;

                    #endregion
                    #region Layout

                    case MeasureState.Layout:
                        composition.Content.Add(area);
                        // Advancing ActiveHeight by the whole area height is what keeps later
                        // elements out of the stretched space.
                        composition.ActiveHeight += area.Height;
                        this._state = MeasureState.End;
                        break;

                    #endregion

                    #region End

                    case MeasureState.End:
                        // The state stays End, so a further call made while _state is still End
                        // returns Ok without adding another area.
                        return MeasureResult.Ok;

                    #endregion
                    }
                }
            }

        #endregion

        // PROCESS METHODS ------------------------------------------------------

        #region Process

        public override void Process(Visitor visitor)
            {
            visitor.Process(this);
            visitor.Exit(this);
            }

        #endregion

        // IDENTIFICATION METHODS -----------------------------------------------

        #region Type

        public override ElementType Type
            {
            get { return ElementType.Stretcher; }
            }

        #endregion
		}
	}
