/*
 * Places a metafile image as a block element. GetBounds reports two widths for it, and Measure
 * scales the image to its chosen width and places it in the composition through a resumable state
 * machine. Both methods take the width from the Width setting (Fixed, Relative, Max or Auto). They
 * add paddings and half border widths only for Fixed and Auto. Measure keeps its scale in
 * _activeScale, which Reset sets back to 100. It keeps its progress in _state, so after a
 * BreakBefore the next call resumes at the fresh-break step.
 */
using System;
using Infragistics.Documents.Reports.Report;
using Infragistics.Documents.Reports.Graphics;
using Visitor = Infragistics.Documents.Reports.Report.Visitor;

namespace Infragistics.Documents.Reports.Report
{
  class Metafile : DecoratedBlock, IMetafile
  {
    #region Fields
    Graphics.Metafile _value;
		/// <summary>
		/// Percentage applied to the metafile height; 100 leaves it unscaled.
		/// </summary>
		float _activeScale;
    #endregion

    #region Constructors
		public Metafile(Report report, Graphics.Metafile value)
      : base(report)
    {
      // The null check reports the name "metafile", and a new element starts with AutoWidth.
      if (value == null) throw new ArgumentNullException("metafile");
			_width = AutoWidth.Instance;
      _value = value;
			_activeScale = 100;
    }
    #endregion

    #region Properties
		public float ActiveScale { get { return _activeScale; } }
    public Graphics.Metafile Value { get { return _value; } }
    #endregion

    #region Methods
    public override Bounds GetBounds(Projection.Composition composition, Graphics.IGraphics graphics)
    {
      // Both returned values include the horizontal margins. Example: Fixed 300 with margins 20+20
      // and paddings 5+5 gives (350, 350). Max in a 500-wide scene with margins 20+20 gives (40,
      // 500), because only the second value takes the scene width.
      float offsetW = 0;
      float offsetH = 0;
      float width = (_margins != null ? _margins.Left + _margins.Right : 0);

      switch (_width.Type)
      {
        case WidthType.Fixed:
          {
            offsetW = ((FixedWidth)_width).Value;
            offsetH = offsetW;
          }
          break;

        // The percentage applies to the scene width less margins, and a set constraint is applied
        // to both values.
        case WidthType.Relative:
          {
            RelativeWidth w = (RelativeWidth)_width;
            offsetH = composition.Scene.Width - width;
            offsetH *= w.Value / 100.0f;
            if (w.Constraint != null)
            {
              offsetW = w.Constraint.Apply(offsetW);
              offsetH = w.Constraint.Apply(offsetH);
            }
          }
          break;

        case WidthType.Max:
          {
            offsetH = composition.Scene.Width - width;
          }
          break;
        
        case WidthType.Auto:
          {
            Graphics.Size size = _value.GetSize();
            offsetW = size.Width;
            offsetH = offsetW;
          }
          break;
      }

      // Only Fixed and Auto results are widened by paddings and half of each border pen width.
      // Relative and Max keep the values computed from the scene.
      if (_width.Type == WidthType.Fixed || _width.Type == WidthType.Auto)
      {
        if (_paddings != null) width += _paddings.Left + _paddings.Right;
        if (BordersResolved.HasLeft && BordersResolved.Left.Pen != null) width += BordersResolved.Left.Pen.Width / 2;
        if (BordersResolved.HasRight && BordersResolved.Right.Pen != null) width += BordersResolved.Right.Pen.Width / 2;
      }

      return new Bounds(offsetW + width, offsetH + width);
    }

    public override MeasureResult Measure(Projection.Composition composition, Graphics.IGraphics graphics, MeasureMode mode)
    {
      Projection.Metafile.MetafileArea area = null;
      Graphics.Size size = _value.GetSize();

      // Auto uses this starting value, the metafile's own width, since no case below changes it.
      float width = size.Width;
      switch (_width.Type)
      {
        case WidthType.Fixed:
          {
            width = ((FixedWidth)_width).Value;
          }
          break;

        case WidthType.Relative:
          {
            RelativeWidth w = (RelativeWidth)_width;
            width = composition.Scene.Width;
            if (_margins != null) width -= _margins.Left + _margins.Right;
            width *= w.Value / 100.0f;
            if (w.Constraint != null) width = w.Constraint.Apply(width);
          }
          break;

        case WidthType.Max:
          {
            width = composition.Scene.Width;
            if (_margins != null) width -= _margins.Left + _margins.Right;
          }
          break;
      }

      // Example: a 200-wide metafile with Fixed width 300 and paddings 10+10 gets width 320 here.
      if (_width.Type == WidthType.Fixed || _width.Type == WidthType.Auto)
      {
        if (_paddings != null) width += _paddings.Left + _paddings.Right;
        if (BordersResolved.HasLeft && BordersResolved.Left.Pen != null) width += BordersResolved.Left.Pen.Width / 2;
        if (BordersResolved.HasRight && BordersResolved.Right.Pen != null) width += BordersResolved.Right.Pen.Width / 2;
      }

      if (width < 0) width = 0;
						
      float height = size.Height;

      // For a zero-width metafile, _activeScale keeps its previous value, which is 100 after
      // construction or Reset. Continuing the example, availableWidth is 320 - 20 = 300, so the
      // scale is 300 / 200 * 100 = 150.
      if (size.Width != 0)
      {
				float availableWidth = width;
				// For Relative and Max, paddings and border halves are subtracted here even though
				// they were not added above.
				if (_paddings != null) availableWidth -= _paddings.Left + _paddings.Right;
				if (BordersResolved.HasLeft && BordersResolved.Left.Pen != null) availableWidth -= BordersResolved.Left.Pen.Width / 2;
        if (BordersResolved.HasRight && BordersResolved.Right.Pen != null) availableWidth -= BordersResolved.Right.Pen.Width / 2;
        _activeScale = availableWidth / size.Width * 100;
      }

			// Height follows the same scale: a 100-high image at 150 becomes 150, then vertical
			// paddings and border halves are added.
			height *= _activeScale / 100;

      if (_paddings != null) height += _paddings.Top + _paddings.Bottom;
      if (BordersResolved.HasTop && BordersResolved.Top.Pen != null) height += BordersResolved.Top.Pen.Width / 2;
      if (BordersResolved.HasBottom && BordersResolved.Bottom.Pen != null) height += BordersResolved.Bottom.Pen.Width / 2;

      if (height < 0) height = 0;
						
			// Each pass handles one state. The loop ends only by returning Ok from End or
			// BreakBefore from CheckOffset.
			while (true)
			{
				switch (_state)
				{
					// Start and FreshBreak differ only in _freshBreak. Normal mode checks the
					// remaining height first. Flush places the image only if residual height is
					// left and otherwise ends without placing it. MasterFlush always places it.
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

					case MeasureState.CheckOffset:
						float heightTotal = height;
						if (_margins != null) heightTotal += _margins.Top + _margins.Bottom;
						// When the image plus its vertical margins do not fit, a break is
						// requested and the next call resumes at FreshBreak.
						if (composition.ResidualHeight < heightTotal)
						{
							_state = MeasureState.FreshBreak;
							return MeasureResult.BreakBefore;
						}
						_state = MeasureState.Create;
						break;

					case MeasureState.Create:
            {
              // area is a local, so Create and Layout must run in the same call; nothing returns
              // between them.
              area = new Projection.Metafile.MetafileArea(this);
              area.Parent = composition;
              area.Left = composition.Scene.Left;
              area.Top = composition.Scene.Top;
              area.Width = width;
              area.Height = height;
              area.Borders = this.BordersResolved;
              area.Margins = _margins;
              area.Paddings = _paddings;
              area.Background = _background;
              // Without a panel, the image flows below the content already placed, offset by its
              // margins. Inside a panel it takes the panel's attached Left, Top and Angle values
              // (read with 0 as the fallback argument), and margins are not applied.
              if (this._panel == null)
              {
                if (_margins != null)
                {
                  area.Left += _margins.Left;
                  area.Top += composition.ActiveHeight + _margins.Top;
                }
                else
                  area.Top += composition.ActiveHeight;
              }
              else
              {
                PropertyCollection properties = this._panel.AttachedProperties[this];
                area.Left += properties.GetValue("Left", 0f);
                area.Top += properties.GetValue("Top", 0f);
                area.RotationAngle = properties.GetValue("Angle", 0f);
              }
              
              area.ResetScene();

              _state = MeasureState.Layout;
              break;
            }

					case MeasureState.Layout:
            composition.Content.Add(area);
            
            // Only flowing images advance ActiveHeight, by the image height plus vertical margins;
            // panel children leave it unchanged.
            if (_panel == null)
            {
              composition.ActiveHeight += height;
              if (_margins != null) composition.ActiveHeight += _margins.Top + _margins.Bottom;
            }
            
            _state = MeasureState.End;
						break;

					case MeasureState.End:
            return MeasureResult.Ok;
				}
			}
		}

    /// <summary>
    /// The element has no children, so Exit follows Process directly.
    /// </summary>
    public override void Process(Visitor visitor)
    {
      visitor.Process(this);
      visitor.Exit(this);
    }

		public override void Reset() 
    {
			// Restores the construction-time scale of 100 before calling the base Reset.
			_activeScale = 100;
			base.Reset();
		}
    #endregion

    #region Properties
    public override ElementType Type { get { return ElementType.Metafile; } }
    #endregion
  }
}
