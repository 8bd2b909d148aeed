/*
 * Lays out a report table. It computes the table's width range, then spreads the header, body
 * rows, divider and footer across areas, one area for each call to Measure. Measure is a resumable
 * state machine driven by the inherited _state. Each call places as many rows as fit and returns
 * ContentBreak, asks for a fresh area with BreakBefore, or finishes with Ok. _marker and
 * _bodyCounter carry progress from one call to the next, and Reset clears them together with every
 * row. A pattern stored by ApplyPattern styles the sections and the rows already present, and
 * AddRow applies its row part to each row added later.
 */
using System;

using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Report.Projection;

namespace Infragistics.Documents.Reports.Report.Table
{
  /// <summary>
  /// Implements ITable on top of DecoratedBlock, whose width, height, margins, paddings,
  /// background, panel and report fields drive the layout below.
  /// </summary>
  class Table : DecoratedBlock, ITable
  {
    #region Members

    /// <summary>
    /// Header, footer and divider stay null until their public getter is first read; the HasHeader,
    /// HasFooter and HasDivider checks read these fields so layout can test for a section without
    /// creating it.
    /// </summary>
    private TableHeader _header;
    private TableFooter _footer;
    private TableDivider _divider;
    private TableRowCollection _rows;
    private bool _keepSolid;
    private bool _stretch;
    private TablePattern _pattern;
    /// <summary>
    /// Number of body areas Measure has already attached; while it is 0 the next area is the
    /// table's first, the only one that gets a non-repeating header.
    /// </summary>
    private int _bodyCounter;
    /// <summary>
    /// Index of the first row not yet placed; Layout and Flush start from it and store where they
    /// stopped.
    /// </summary>
    private int _marker;
    /// <summary>
    /// Owner set through InitializeParent; null until that call.
    /// </summary>
    private object parent;

    #endregion Members


    #region Constructors

    public Table(Report report)
      : base(report)
    {
      _rows = new TableRowCollection();
    }

    #endregion Constructors


    #region Properties

    /// <summary>
    /// Reading this creates the divider on first use, so layout code tests HasDivider instead.
    /// </summary>
    public ITableDivider Divider
    {
      get
      {
        if (_divider == null)
          _divider = new TableDivider(_report, this);
        return _divider;
      }
    }

    public ITableFooter Footer
    {
      get
      {
        if (_footer == null)
          _footer = new TableFooter(_report, this);
        return _footer;
      }
    }

    internal bool HasDivider
    {
      get
      {
        return !(_divider == null);
      }
    }

    internal bool HasFooter
    {
      get
      {
        return !(_footer == null);
      }
    }

    internal bool HasHeader
    {
      get
      {
        return !(_header == null);
      }
    }

    public ITableHeader Header
    {
      get
      {
        if (_header == null)
          _header = new TableHeader(_report, this);
        return _header;
      }
    }

    public bool KeepSolid
    {
      get
      {
        return _keepSolid;
      }
      set
      {
        _keepSolid = value;
      }
    }

    public object Parent
    {
      get
      {
        return parent;
      }
    }

    public TablePattern Pattern
    {
      get
      {
        return _pattern;
      }
    }

    public TableRowCollection Rows
    {
      get
      {
        return _rows;
      }
    }

    public bool Stretch
    {
      get
      {
        return _stretch;
      }
      set
      {
        _stretch = value;
      }
    }

    #endregion Properties


    #region Methods

    /// <summary>
    /// Creates a row owned by this table, styles it with the stored pattern's row settings if there
    /// is one, appends it after all existing rows and only then sets its parent.
    /// </summary>
    public ITableRow AddRow()
    {
      TableRow row = new TableRow(_report, this);

      if (_pattern != null)
        _pattern.Row.Apply(row);

      _rows.Add(row);
      row.InitializeParent(this);
      return row;
    }

    /// <summary>
    /// Stores the pattern and applies it at once to the header, footer, divider and current rows;
    /// AddRow reuses it for later rows. Passing null clears the stored pattern but leaves earlier
    /// styling in place.
    /// </summary>
    public void ApplyPattern(TablePattern pattern)
    {
      _pattern = pattern;
      if (_pattern != null)
        _pattern.Apply(this);
    }

    /// <summary>
    /// Rejects null with ArgumentNullException, so once set, Parent cannot be cleared through this
    /// method.
    /// </summary>
    public void InitializeParent(object parent)
    {
      if (parent == null)
        throw new ArgumentNullException("parent");

      this.parent = parent;
    }

    #endregion Methods


    #region Base Class Overrides

    /// <summary>
    /// Returns the narrowest and widest widths the table can take, with horizontal margins added to
    /// both ends. For Relative, 50 percent of a 500 wide scene with margins 10 and 10 gives max =
    /// (500 - 20) * 0.5 = 240, and the result is (20, 260).
    /// </summary>
    public override Bounds GetBounds(Composition composition, IGraphics graphics)
    {
      float min = 0;
      float max = 0;

      // Sum of left and right margins; the Auto case adds paddings and half of each side border's
      // pen width before the total is applied.
      float margins = _margins != null ? _margins.Left + _margins.Right : 0;

      switch (_width.Type)
      {
        case WidthType.Fixed:
          min = ((FixedWidth)_width).Value;
          max = min;
          break;
        // Min stays 0 unless the constraint raises it; the constraint bounds both ends.
        case WidthType.Relative:
          RelativeWidth rw = (RelativeWidth)_width;
          max = composition.Scene.Width - margins;
          max *= rw.Value / 100;
          if (rw.Constraint != null)
          {
            min = rw.Constraint.Apply(min);
            max = rw.Constraint.Apply(max);
          }
          break;
        // Max fills the scene less margins and leaves min at 0.
        case WidthType.Max:
          max = composition.Scene.Width - margins;
          break;
        // Auto takes the largest min and the largest max reported by the header, footer, divider
        // and each row; sections with no cells are skipped.
        case WidthType.Auto:
          Bounds bounds = null;

          if (HasHeader && _header.Cells.Count > 0)
          {
            bounds = _header.GetBounds(composition, graphics);
            min = bounds.Min;
            max = bounds.Max;
          }

          if (HasFooter && _footer.Cells.Count > 0)
          {
            bounds = _footer.GetBounds(composition, graphics);
            if (min < bounds.Min)
              min = bounds.Min;
            if (max < bounds.Max)
              max = bounds.Max;
          }

          if (HasDivider && _divider.Cells.Count > 0)
          {
            bounds = _divider.GetBounds(composition, graphics);
            if (min < bounds.Min)
              min = bounds.Min;
            if (max < bounds.Max)
              max = bounds.Max;
          }

          foreach (TableRow row in _rows)
          {
            bounds = row.GetBounds(composition, graphics);
            if (min < bounds.Min)
              min = bounds.Min;
            if (max < bounds.Max)
              max = bounds.Max;
          }

          if (_paddings != null)
            margins += _paddings.Left + _paddings.Right;

          if (BordersResolved.HasLeft && BordersResolved.Left.Pen != null)
            margins += (BordersResolved.Left.Pen.Width / 2);
          
          if (BordersResolved.HasRight && BordersResolved.Right.Pen != null)
            margins += (BordersResolved.Right.Pen.Width / 2);
          break;
      }
      return new Bounds(min + margins, max + margins);
    }

    /// <summary>
    /// Lays out the table into composition one area at a time, resuming from _state. It returns
    /// BreakBefore when nothing was placed and the caller should retry in a fresh area,
    /// ContentBreak when rows were placed and more remain, and Ok when the table is done. Flush
    /// places everything if any residual height is left, and MasterFlush places everything
    /// unconditionally.
    /// </summary>
    public override MeasureResult Measure(Composition composition, IGraphics graphics, MeasureMode mode)
    {
      Composition earea = null;
      Composition harea = null;
      Composition tarea = null;
      Composition farea = null;
      Composition darea = null;

      // Width of the outer area: a fixed value, a percentage of the scene less margins then
      // constrained, the whole scene less margins, or for Auto the width range fitted to the scene
      // less margins. Negative results are clamped to 0.
      float width = 0;
      switch (_width.Type)
      {
        case WidthType.Fixed:
          width = ((FixedWidth)_width).Value;
          break;
        case WidthType.Relative:
          RelativeWidth rw = (RelativeWidth)_width;
          width = composition.Scene.Width;
          if(_margins != null)
            width -= _margins.Left + _margins.Right;
          width *= rw.Value / 100;
          if (rw.Constraint != null)
            width = rw.Constraint.Apply(width);
          break;
        case WidthType.Max:
          width = composition.Scene.Width;
          if(_margins != null)
            width -= _margins.Left + _margins.Right;
          break;
        case WidthType.Auto:
          width = GetBounds(composition, graphics).Fit(composition.Scene.Width);
          if(_margins != null)
            width -= _margins.Left + _margins.Right;
          break;
      }
      if (width < 0)
        width = 0;

      // Height of the outer area. Auto keeps the initial 65535 in MasterFlush mode, so a fully
      // flushed table is not cut to the residual height; in other modes Auto takes the residual
      // height less vertical margins.
      float height = 65535;
      switch (_height.Type)
      {
        case HeightType.Fixed:
          height = ((FixedHeight)_height).Value;
          break;
        // With 50 percent, a residual height of 400 and margins 20 and 20, this gives (400 - 40) *
        // 0.5 = 180 before the constraint.
        case HeightType.Relative:
          RelativeHeight rh = (RelativeHeight)_height;
          height = composition.ResidualHeight;
          if(_margins != null)
            height -= _margins.Top + _margins.Bottom;
          height *= rh.Value / 100;
          if (rh.Constraint != null)
            height = rh.Constraint.Apply(height);
          break;
        case HeightType.Max:
          height = composition.ResidualHeight;
          if(_margins != null)
            height -= _margins.Top + _margins.Bottom;
          break;
        case HeightType.Auto:
          if (!(mode == MeasureMode.MasterFlush))
          {
            height = composition.ResidualHeight;
            if(_margins != null)
              height -= _margins.Top + _margins.Bottom;
          }
          break;
      }
      if (height < 0)
        height = 0;

      // Loops until a state returns; states that only choose the next state go round again.
      while (true)
      {
        switch (_state)
        {
          // Start begins the table at the current position. FreshBreak below does the same but
          // records that the area was just started after a break, which changes how Layout treats
          // rows that do not fit.
          case MeasureState.Start:
            {
              _freshBreak = false;

              switch (mode)
              {
                case MeasureMode.Normal:
                  _state = MeasureState.CheckOffset;
                  break;
                // Flush with no residual height goes straight to End, placing nothing and
                // returning Ok.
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
            }
            break;

          case MeasureState.FreshBreak:
            {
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
            }
            break;

          // Needs room for the vertical margins, plus the table height when that is not Auto;
          // margins 10 and 10 with a fixed 100 need 120, so a residual of 80 returns BreakBefore
          // and the next call resumes through FreshBreak.
          case MeasureState.CheckOffset:
            {
              float min = _margins != null ? _margins.Top + _margins.Bottom : 0;
              if (!(_height.Type == HeightType.Auto))
                min += height;
              if (composition.ResidualHeight < min)
              {
                _state = MeasureState.FreshBreak;
                return MeasureResult.BreakBefore;
              }
              _state = MeasureState.Create;
            }
            break;

          // Builds the outer area earea and the body area harea inside it, then measures the
          // header, footer and divider in areas flagged Fake so their heights can be reserved out
          // of the body. Nothing is attached to composition here; Layout or Flush does that.
          case MeasureState.Create:
            {
              earea = new Composition();
              earea.Parent = composition;
              earea.Left = composition.Scene.Left;
              earea.Top = composition.Scene.Top;
              earea.Width = width;
              earea.Height = height;
              earea.Borders = BordersResolved;
              earea.Margins = _margins;
              earea.Paddings = _paddings;
              earea.Background = _background;

              // In the normal flow the area sits below what the composition already holds plus the
              // top margin. Inside a panel the panel's attached Left, Top and Angle values
              // position and rotate it instead.
              if (_panel == null)
              {
                if (_margins != null) 
                {
                  earea.Left += _margins.Left;
                  earea.Top += composition.ActiveHeight + _margins.Top;
                }
                else
                  earea.Top += composition.ActiveHeight;
              }
              else
              {
                PropertyCollection props = _panel.AttachedProperties[this];
                earea.Left += props.GetValue("Left", 0);
                earea.Top += props.GetValue("Top", 0);
                earea.RotationAngle = props.GetValue("Angle", 0);
              }
              
              earea.ResetScene();

              harea = new Composition();
              harea.Parent = earea;
              harea.Left = earea.Scene.Left;
              harea.Top = earea.Scene.Top;
              harea.Width = earea.Scene.Width;
              harea.Height = earea.Scene.Height;

              // Only Normal mode with Auto height lays rows out with breaks; every other case
              // flushes all remaining rows into this single area.
              if (mode == MeasureMode.Normal && _height.Type == HeightType.Auto)
                _state = MeasureState.Layout;
              else
                _state = MeasureState.Flush;

              //------- create header

              if (HasHeader && _header.Cells.Count > 0)
              {
                // A non-repeating header is built only while _bodyCounter is 0, that is for the
                // first body area.
                if (_header.Repeat || _bodyCounter == 0)
                {
                  tarea = new Composition();
                  tarea.Parent = earea;
                  tarea.Fake = true;
                  tarea.Left = earea.Scene.Left;
                  tarea.Top = earea.Scene.Top;
                  tarea.Width = earea.Scene.Width;
                  tarea.Height = earea.Scene.Height;
                  tarea.ResetScene();

                  _header.Reset();
                  _header.Measure(tarea, graphics, MeasureMode.MasterFlush);

                  // Reserved height is the header's measured content plus its resolved top and
                  // bottom margins.
                  tarea.Height = _header.ActiveHeight + _header.MarginsResolved.Top + _header.MarginsResolved.Bottom;
                  harea.Height -= tarea.Height;
                }
              }

              //-------- create footer

              if (HasFooter && _footer.Cells.Count > 0)
              {
                // A repeating footer is reserved in every area. In Flush the table ends in this
                // area, so a non-repeating footer is reserved too; in Layout a non-repeating
                // footer is reserved later, when the last row is reached.
                if (_footer.Repeat || _state == MeasureState.Flush)
                {
                  farea = new Composition();
                  farea.Parent = earea;
                  farea.Fake = true;
                  farea.Left = earea.Scene.Left;
                  farea.Top = earea.Scene.Top;
                  farea.Width = earea.Scene.Width;
                  farea.Height = earea.Scene.Height;
                  farea.ResetScene();

                  _footer.Reset();
                  _footer.Measure(farea, graphics, MeasureMode.MasterFlush);

                  farea.Height = _footer.ActiveHeight + _footer.MarginsResolved.Top + _footer.MarginsResolved.Bottom;
                  harea.Height -= farea.Height;
                }
              }

              //--------- create divider

              if (HasDivider && _divider.Cells.Count > 0 && _state == MeasureState.Layout)
              {
                darea = new Composition();
                darea.Parent = earea;
                darea.Fake = true;
                darea.Left = earea.Scene.Left;
                darea.Top = earea.Scene.Top;
                darea.Width = earea.Scene.Width;
                darea.Height = earea.Scene.Height;
                darea.ResetScene();

                _divider.Reset();
                _divider.Measure(darea, graphics, MeasureMode.MasterFlush);

                darea.Height = _divider.ActiveHeight + _divider.MarginsResolved.Top + _divider.MarginsResolved.Bottom;
                harea.Height -= darea.Height;
              }

              harea.ResetScene();
            }
            break;

          // Places rows from _marker into harea until one does not fit, then attaches the areas
          // and either returns ContentBreak to continue in a new area or moves to End.
          case MeasureState.Layout:
            {
              // doBreak turns true when rows remain that this area cannot hold; lastRow tracks the
              // last row that placed content, for stretching.
              bool doBreak = false;
              TableRow lastRow = null;
              int i = _marker;
              int j = _rows.Count;

              // KeepSolid: the remaining rows must start together. If a row does not fit in an
              // area that was not freshly started, every row tried so far is reset and the table
              // asks for a new area; only in a fresh area may it split.
              if (_keepSolid)
              {
                while (!doBreak && i < j)
                {
                  TableRow row = _rows[i];

                  // On the last row a non-repeating footer is measured and its height taken from
                  // both the body height and its scene, each clamped at 0, so the last row must
                  // fit beside the footer: a body of 300 with a footer of 40 leaves 260.
                  if (i == j - 1)
                  {
                    if (HasFooter && _footer.Cells.Count > 0 && !_footer.Repeat)
                    {
                      farea = new Composition();
                      farea.Parent = earea;
                      farea.Fake = true;
                      farea.Left = earea.Scene.Left;
                      farea.Top = earea.Scene.Top;
                      farea.Width = earea.Scene.Width;
                      farea.Height = earea.Scene.Height;
                      farea.ResetScene();

                      _footer.Reset();
                      _footer.Measure(farea, graphics, MeasureMode.MasterFlush);

                      farea.Height = _footer.ActiveHeight + _footer.MarginsResolved.Top + _footer.MarginsResolved.Bottom;

                      harea.Height -= farea.Height;
                      harea.Scene.Height -= farea.Height; 
                      if (harea.Height < 0)
                        harea.Height = 0;
                      if (harea.Scene.Height < 0)
                        harea.Scene.Height = 0;
                    }
                  }
                  
                  MeasureResult result = row.Measure(harea, graphics, MeasureMode.Normal);
                  if (result != MeasureResult.BreakBefore)
                    lastRow = row;
                  
                  if (result == MeasureResult.BreakBefore || result == MeasureResult.ContentBreak)
                  {
                    if (!_freshBreak)
                    {
                      for (int k = _marker; k <= i; k++)
                      {
                        row = _rows[k];
                        row.Reset();
                      }
                      _state = MeasureState.FreshBreak;
                      return MeasureResult.BreakBefore;
                    }
                    else
                    {
                      // In a fresh area, if even the first remaining row breaks before, the table
                      // asks for yet another area; otherwise the rows placed so far stay and the
                      // rest wait for the next call.
                      if (_marker == i && result == MeasureResult.BreakBefore)
                      {
                        _state = MeasureState.FreshBreak;
                        return MeasureResult.BreakBefore;
                      }
                      else
                        doBreak = true;
                    }
                  }
                  else /* result == MeasureResult.Ok || result == MeasureResult.Ignore */
                  {
                    // Ignore does not advance i, so the same row is measured again.
                    if (result == MeasureResult.Ok)
                      i++;
                  }
                }
              }
              else
              {
                // insideFreshBreak stays true until a row measures Ok. mark holds the first row of
                // a run of KeepWithNext rows, and harea.Mark saves a point to roll back to.
                bool insideFreshBreak = _freshBreak;
                int mark = -1;

                while (!doBreak && i < j)
                {
                  TableRow row = _rows[i];

                  if (i == j - 1)
                  {
                    if (HasFooter && _footer.Cells.Count > 0 && !_footer.Repeat)
                    {
                      farea = new Composition();
                      farea.Parent = earea;
                      farea.Fake = true;
                      farea.Left = earea.Scene.Left;
                      farea.Top = earea.Scene.Top;
                      farea.Width = earea.Scene.Width;
                      farea.Height = earea.Scene.Height;
                      farea.ResetScene();

                      _footer.Reset();
                      _footer.Measure(farea, graphics, MeasureMode.MasterFlush);

                      farea.Height = _footer.ActiveHeight + _footer.MarginsResolved.Top + _footer.MarginsResolved.Bottom;

                      harea.Height -= farea.Height;
                      harea.Scene.Height -= farea.Height;
                      if (harea.Height < 0)
                        harea.Height = 0;
                      if (harea.Scene.Height < 0)
                        harea.Scene.Height = 0;  
                    }
                  }

                  // No mark is set while still at the top of a fresh area, so a run of
                  // KeepWithNext rows there is never rolled back.
                  if (!insideFreshBreak && row.KeepWithNext && mark == -1)
                  {
                    mark = i;
                    harea.Mark();
                  }

                  MeasureResult result = row.Measure(harea, graphics, MeasureMode.Normal);
                  if (result != MeasureResult.BreakBefore)
                    lastRow = row;

                  if (result != MeasureResult.Ok)
                  {
                    // A row that cannot start even at the top of a fresh area is forced in with
                    // Flush mode, so i always advances; a break is asked for only if rows remain
                    // after it.
                    if (insideFreshBreak && result == MeasureResult.BreakBefore)
                    {
                      row.Measure(harea, graphics, MeasureMode.Flush);
                      mark = -1;
                      i++;
                      if (i < j)
                        doBreak = true;
                    }
                    else
                    {
                      // The first row tried in this call breaks before, so nothing was placed and
                      // the whole table asks for a new area.
                      if (_marker == i && result == MeasureResult.BreakBefore)
                      {
                        _state = MeasureState.FreshBreak;
                        return MeasureResult.BreakBefore;
                      }

                      if (result == MeasureResult.BreakBefore || result == MeasureResult.ContentBreak)
                      {
                        // With a run open, if the breaking row keeps with next or could not start
                        // at all, harea rolls back to the mark and the run's rows are reset.
                        // Example: rows 3 and 4 keep with next and row 5 breaks before; rows 3 to
                        // 5 are reset, i returns to 3 and lastRow becomes row 2.
                        if (mark >= 0)
                        {
                          if (row.KeepWithNext || result == MeasureResult.BreakBefore)
                          {
                            harea.Rollback();
                            for (int k = mark; k <= i; k++)
                            {
                              row = _rows[k];
                              row.Reset();
                            }
                            
                            i = mark;
                            mark = -1;
                            
                            if (i > 0)
                              lastRow = _rows[i - 1];
                            else
                              lastRow = null;
                          }
                        }
                      }
                      else /* result == MeasureResult.Ignore */
                      {
                        // Ignore closes any open run before the break.
                        mark = -1;
                      }

                      doBreak = true;
                    }
                  }
                  else /* result == MeasureResult.Ok */
                  {
                    // Once a row fits, the area is no longer fresh, so later rows that do not fit
                    // take the normal break path.
                    i++;
                    insideFreshBreak = false;
                  }

                  // A row without KeepWithNext ends the run, so the next such row starts a new
                  // mark.
                  if (!row.KeepWithNext)
                    mark = -1;
                }
              }

              // create is true when no row placed content; then no area is attached, and only
              // _marker and the state change.
              bool create = harea.Content.Count == 0;
              if (!create)
              {
                // Areas stack top to bottom by advancing earea.ActiveHeight: header, body, then
                // divider and footer in an order set by the divider's Inner flag.
                composition.Content.Add(earea);
                _bodyCounter++;

                if (tarea != null)
                {
                  earea.Content.Add(tarea);
                  tarea.Parent = earea;
                  tarea.Top = earea.Scene.Top + earea.ActiveHeight;
                  earea.ActiveHeight += tarea.Height;
                }

                earea.Content.Add(harea);
                harea.Parent = earea;

                // Without Stretch the body shrinks to its content. With Stretch the last placed
                // row is stretched to fill the body; if the table ended here, the reserved divider
                // space goes back to the body first.
                if (!_stretch)
                {
                  if (harea.ResidualHeight > 0)
                    harea.Height -= harea.ResidualHeight;
                }
                else
                {
                  if (lastRow != null)
                  {
                    if (darea != null && !doBreak)
                    {
                      harea.Height += darea.Height;
                      harea.Scene.Height += darea.Height;
                    }
                    lastRow.Stretch(harea);
                  }
                }

                harea.Top = earea.Scene.Top + earea.ActiveHeight;
                earea.ActiveHeight += harea.Height;
                harea.ResetScene();

                // An inner divider goes above the footer when the area ends in a break; otherwise
                // it goes below the footer.
                if (HasDivider && _divider.Inner)
                {
                  if (darea != null && doBreak)
                  {
                    earea.Content.Add(darea);
                    darea.Parent = earea;
                    darea.Top = earea.Scene.Top + earea.ActiveHeight;
                    earea.ActiveHeight += darea.Height;
                  }
                }

                if (farea != null)
                {
                  // A non-repeating footer appears only in the area where the table ends.
                  if ((HasFooter && _footer.Repeat) || !doBreak)
                  {
                    earea.Content.Add(farea);
                    farea.Parent = earea;
                    farea.Top = earea.Scene.Top + earea.ActiveHeight;
                    earea.ActiveHeight += farea.Height;
                  }
                }

                if (!HasDivider || !_divider.Inner)
                {
                  if (darea != null && doBreak)
                  {
                    earea.Content.Add(darea);
                    darea.Parent = earea;
                    darea.Top = earea.Scene.Top + earea.ActiveHeight;
                    earea.ActiveHeight += darea.Height;
                  }
                }

                // Trims the outer area to what was stacked, then advances the parent's
                // ActiveHeight by it and the vertical margins unless a panel positions the table.
                if (earea.ResidualHeight > 0)
                  earea.Height -= earea.ResidualHeight;

                if (_panel == null)
                {
                  composition.ActiveHeight += earea.Height;
                  if (_margins != null)
                    composition.ActiveHeight += _margins.Top + _margins.Bottom;
                }
              }
              // Saves progress so the next call resumes at the first unplaced row.
              _marker = i;

              if (doBreak)
              {
                _state = MeasureState.FreshBreak;
                return MeasureResult.ContentBreak;
              }
              _state = MeasureState.End; 
            }
            break;

          // Measures every remaining row with MasterFlush and attaches the areas in one piece.
          // With Auto height the body and outer area shrink to content. Otherwise the body takes
          // the outer area's remaining height less the footer, and is left out when that is not
          // positive.
          case MeasureState.Flush:
            {
              int i = _marker;
              int j = _rows.Count;

              while (i < j)
              {
                TableRow row = _rows[i];
                row.Measure(harea, graphics, MeasureMode.MasterFlush);
                i++;
              }

              composition.Content.Add(earea);
              _bodyCounter++;

              if (tarea != null)
              {
                earea.Content.Add(tarea);
                tarea.Parent = earea;
                tarea.Top = earea.Scene.Top + earea.ActiveHeight;
                earea.ActiveHeight += tarea.Height;
              }

              if (_height.Type == HeightType.Auto)
              {
                if (harea.ResidualHeight > 0)
                  harea.Height -= harea.ResidualHeight;
              }
              else
              {
                if (farea != null)
                  harea.Height = earea.ResidualHeight - farea.Height;
                else
                  harea.Height = earea.ResidualHeight;
              }

              if (harea.Height > 0)
              {
                earea.Content.Add(harea);
                harea.Parent = earea;
                harea.Top = earea.Scene.Top + earea.ActiveHeight;
                earea.ActiveHeight += harea.Height;
                harea.ResetScene();
              }

              if (farea != null)
              {
                earea.Content.Add(farea);
                farea.Parent = earea;
                farea.Top = earea.Scene.Top + earea.ActiveHeight;
                earea.ActiveHeight += farea.Height;
              }

              if (_height.Type == HeightType.Auto)
              {
                if (earea.ResidualHeight > 0)
                  earea.Height -= earea.ResidualHeight;
              }

              if (_panel == null)
              {
                composition.ActiveHeight += earea.Height;
                if (_margins != null)
                  composition.ActiveHeight += _margins.Top + _margins.Bottom;
              }
              // Leaves _marker at the row count, so a later Layout or Flush pass finds no rows.
              _marker = i;
              _state = MeasureState.End;
            }
            break;

          // End returns Ok on every later call until _state is set again.
          case MeasureState.End:
            return MeasureResult.Ok;
        }
      }
    }

    /// <summary>
    /// Visits the table, then the header, footer and divider where they exist, then each row, and
    /// closes with Exit; the Has checks keep the visit from creating sections.
    /// </summary>
    public override void Process(Visitor visitor)
    {
      visitor.Process(this);
      if (HasHeader)
        _header.Process(visitor);
      if (HasFooter)
        _footer.Process(visitor);
      if (HasDivider)
        _divider.Process(visitor);
      foreach (TableRow row in _rows)
        row.Process(visitor);
      visitor.Exit(this);
    }

    /// <summary>
    /// Resets every row and both progress counters so the table can be measured again from its
    /// first row with its first-area header; the base reset runs last.
    /// </summary>
    public override void Reset()
    {
      foreach (TableRow row in _rows)
        row.Reset();
      _bodyCounter = 0;
      _marker = 0;
      base.Reset();
    }

    public override ElementType Type
    {
      get
      {
        return ElementType.Table;
      }
    }

    #endregion Base Class Overrides
  }
}
