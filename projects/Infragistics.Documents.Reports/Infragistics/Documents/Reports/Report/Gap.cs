/*
 * Inserts vertical blank space into a composition. Measure turns the Height setting into a length,
 * then appends an empty Area flagged Fake of that height below the content already placed, and
 * advances the composition's active height. Progress is kept in the inherited _state, so once End
 * is reached, later calls return Ok without adding another area until _state is set back. Measure
 * never reports a break.
 */
using System;
using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Report.Band;
using Infragistics.Documents.Reports.Report.Projection.List;

namespace Infragistics.Documents.Reports.Report
{

    internal class Gap : Element, IGap
    {
        private Height _height;

        #region Constructor

        public Gap(Report report)
            : base(report)
        {
			// A new gap takes all remaining height unless Height is set.
			_height = MaxHeight.Instance;
        }

        #endregion

        #region IGap

        public Height Height
        {
            get { return _height; }
            set
            {
                if (value == null) throw new ArgumentNullException();
                _height = value;
            }
        }

        #endregion

        #region Methods

		public override MeasureResult Measure(Projection.Composition composition, IGraphics graphics, MeasureMode mode)
        {
            Projection.Area area = null;

			// width carries the gap's vertical size; the 65535 start value survives only for Auto
			// height in MasterFlush mode or for a type not listed in the switch.
			float width = 65535.0f;
			switch (_height.Type)
			{
				case HeightType.Fixed:
					width = ((FixedHeight)_height).Value;
					break;
				case HeightType.Relative:
					RelativeHeight r = (RelativeHeight)_height;
					// Relative heights are percentages of the space left: with 200 units residual
					// and Value 25, width is 50 before any constraint is applied.
					width = composition.ResidualHeight * r.Value / 100.0f;
					if (r.Constraint != null) width = r.Constraint.Apply(width);
					break;
				case HeightType.Max:
					width = composition.ResidualHeight;
					break;
				case HeightType.Auto:
					if (mode != MeasureMode.MasterFlush) width = composition.ResidualHeight;
					break;
			}
			// Residual height can be negative once earlier content overflows, so the length is
			// floored at zero.
			if (width < 0.0f) width = 0.0f;

            while (true)
            {
                switch (_state)
                {
                    case MeasureState.Start:
                        _freshBreak = false;
						switch (mode)
						{
							case MeasureMode.Normal:
                                _state = MeasureState.Create;
                                break;
							case MeasureMode.Flush:
                                // In Flush mode, a gap with no space left adds nothing and ends at
                                // once.
                                if (composition.ResidualHeight > 0.0f) _state = MeasureState.Create;
                                else _state = MeasureState.End;
								break;
							case MeasureMode.MasterFlush:
                                _state = MeasureState.Create;
								break;
						}


                        break;
                    case MeasureState.Create:
                        area = new Projection.Area();
                        area.Parent = composition;
                        area.Fake = true;
                        area.Left = composition.Scene.Left;
                        area.Top = composition.Scene.Top + composition.ActiveHeight;
                        area.Width = composition.Scene.Width;
                        area.Height = width;
                        area.ResetScene();
                        _state = MeasureState.Layout;
                        break;
                    case MeasureState.Layout:
                        composition.Content.Add(area);
                        composition.ActiveHeight += width;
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
			visitor.Exit(this);
		}

		#endregion

		#region Properties

		public override ElementType Type
		{
			get
            {
                return ElementType.Gap;
            }
		}

		#endregion
    }
}
