/*
 * Holds an ordered list of child report elements and lays them out vertically inside a
 * sub-composition offset by the margins. Each Add method creates one element tied to the same
 * report and appends it to _content, so children are measured and visited in insertion order.
 * Measure is a resumable state machine: _state and _marker survive between calls, so when space
 * runs out it returns BreakBefore or ContentBreak and the next call resumes at the first child not
 * yet placed. Conditions that point at this container are switched on according to whether its
 * content fit.
 */
namespace Infragistics.Documents.Reports.Report
{
  using System;
  using System.IO;
  using System.Xml;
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
  using Infragistics.Documents.Reports.Report.Table;
  using Infragistics.Documents.Reports.Report.TOC;
  using Infragistics.Documents.Reports.Report.Text;
  using Infragistics.Documents.Reports.Report.Tree;

  internal class Container : DecoratedBlock, IContainer
  {
    /// <summary>
    /// Left/Top alignment returned by AlignmentResolved when no alignment was set, so layout can
    /// read an alignment without creating one per container.
    /// </summary>
    private static ContentAlignment DefaultAlignment = new ContentAlignment();

    private string _name;
    private object parent;
    private ContentAlignment _alignment;
    private ConditionCollection _conditions;
    /// <summary>
    /// Children in insertion order; layout and visitor traversal both follow this order.
    /// </summary>
    protected ElementCollection _content;
    /// <summary>
    /// Index in _content of the first child not yet committed by Measure; Layout and Flush start
    /// from it, and Reset returns it to 0.
    /// </summary>
    private int _marker;

    public Container(Report report, string name)
      : base(report)
    {
      _name = name;
      _conditions = new ConditionCollection();
      _content = new ElementCollection();
    }

    public ContentAlignment Alignment
    {
      // Reading Alignment creates and keeps a Left/Top instance on first use, so after any read
      // AlignmentResolved returns that instance instead of the shared default.
      get
      {
        if (_alignment == null)
          _alignment = new ContentAlignment();
        return _alignment;
      }
      set { _alignment = value; }
    }

    internal ContentAlignment AlignmentResolved
    {
      get
      {
        if (_alignment == null)
          return DefaultAlignment;
        else
          return _alignment;
      }
    }

    public ConditionCollection Conditions
    {
      get { return _conditions; }
    }

    public string Name
    {
      get { return _name; }
    }

    public object Parent
    {
      get { return parent; }
    }

    /// <summary>
    /// Each factory builds the element for this container's report, appends it after the existing
    /// children and then links the child back to this container as its parent.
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
    /// The new condition is registered on the target container, which may differ from this one,
    /// while the condition element itself becomes a child here; container must be a Container
    /// instance or the cast throws InvalidCastException.
    /// </summary>
    public ICondition AddCondition(IContainer container, bool fit)
    {
      if (container == null)
        throw new ArgumentNullException("container");

      Container cont = (Container)container;
      Condition cond = new Condition(_report, cont, fit);
      cont.Conditions.Add(cond);
      _content.Add(cond);
      return cond;
    }

    public IContainer AddContainer(string name)
    {
      if (name == null)
        throw new ArgumentNullException("name");

      Container cont = new Container(_report, name);
      _content.Add(cont);
      cont.InitializeParent(this);
      return cont;
    }

    public IFlow AddFlow()
    {
      Flow.Flow flow = new Flow.Flow(_report);
      _content.Add(flow);
      flow.InitializeParent(this);
      return flow;
    }

    /// <summary>
    /// A gap is appended without a parent link, as are the metafiles, page breaks, rules and
    /// stretchers below.
    /// </summary>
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
    
    public IList AddList()
    {
      List.List list = new List.List(_report);
      _content.Add(list);
      list.InitializeParent(this);
      return list;
    }

    public IQuickImage AddQuickImage(Infragistics.Documents.Reports.Graphics.Image image)
    {
      if (image == null)
        throw new ArgumentNullException("image");

      QuickImage qimage = new QuickImage(_report, image);
      _content.Add(qimage);
      qimage.InitializeParent(this);
      return qimage;
    }

    public IQuickList AddQuickList()
    {
      QuickList.QuickList list = new QuickList.QuickList(_report);
      _content.Add(list);
      list.InitializeParent(this);
      return list;
    }

    public IQuickTable AddQuickTable()
    {
      QuickTable.QuickTable table = new QuickTable.QuickTable(_report);
      _content.Add(table);
      table.InitializeParent(this);
      return table;
    }

    public IQuickText AddQuickText(string text)
    {
      if (text == null)
        throw new ArgumentNullException("text");

      QuickText.QuickText qtext = new QuickText.QuickText(_report, text);
      _content.Add(qtext);
      qtext.InitializeParent(this);
      return qtext;
    }

    public IText AddText()
    {
      Text.Text text = new Text.Text(_report);
      _content.Add(text);
      text.InitializeParent(this);
      return text;
    }

    public IImage AddImage(Infragistics.Documents.Reports.Graphics.Image image)
    {
      if (image == null)
        throw new ArgumentNullException("image");

      Image qimage = new Image(_report, image);
      _content.Add(qimage);
      qimage.InitializeParent(this);
      return qimage;
    }

    /// <summary>
    /// Only the first index for a report is appended and stored on the report; once _report.Index
    /// is set, later calls return a fresh index that is neither added here nor recorded.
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

    public IMetafile AddMetafile(Infragistics.Documents.Reports.Graphics.Metafile metafile)
    {
      if (metafile == null)
        throw new ArgumentNullException("metafile");

      Metafile xmetafile = new Metafile(_report, metafile);
      _content.Add(xmetafile);
      return xmetafile;
    }

    public void AddPageBreak()
    {
      _content.Add(new PageBreak(_report));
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

    /// <summary>
    /// Same rule as AddIndex: the first TOC for the report becomes a child and _report.TOC, and
    /// later calls return an unattached TOC.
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

    /// <summary>
    /// Null is rejected with ArgumentNullException; a later call replaces the stored parent.
    /// </summary>
    public void InitializeParent(object parent)
    {
      if (parent == null)
        throw new ArgumentNullException("parent");

      this.parent = parent;
    }

    /// <summary>
    /// Each Load overload wraps its source in an XmlTextReader with XmlResolver set to null, so
    /// external resources referenced by the XML are not fetched, and closes that wrapper after
    /// parsing.
    /// </summary>
    public void Load(string fileName)
    {
      XmlTextReader reader = new XmlTextReader(fileName);
      reader.XmlResolver = null;
      Load(reader);
      reader.Close();
    }

    public void Load(Stream stream)
    {
      XmlTextReader reader = new XmlTextReader(stream);
      reader.XmlResolver = null;
      Load(reader);
      reader.Close();
    }

    public void Load(TextReader reader)
    {
      XmlTextReader xreader = new XmlTextReader(reader);
      xreader.XmlResolver = null;
      Load(xreader);
      xreader.Close();
    }

    /// <summary>
    /// Parsing is handed to an IO.XML.Reader built for this report and this container; this
    /// overload leaves closing the reader to the caller.
    /// </summary>
    public void Load(XmlTextReader reader)
    {
      IO.XML.Reader xreader = new IO.XML.Reader(_report, this);
      xreader.Read(reader);
    }

    /// <summary>
    /// Returns the minimum and maximum width this container can take; offset starts as the left
    /// plus right margins and is added to both values at the end.
    /// </summary>
    public override Bounds GetBounds(Composition composition, IGraphics graphics)
    {
      float outWidth = 0;
      float inWidth = 0;
      float offset = _margins != null ? _margins.Left + _margins.Right : 0;

      switch (_width.Type)
      {
        // Fixed width gives equal minimum and maximum, so the container can neither shrink nor
        // grow.
        case WidthType.Fixed:
          outWidth = ((FixedWidth)_width).Value;
          inWidth = outWidth;
          break;

        // Relative width takes r.Value/100 of the scene width left after margins as the maximum;
        // the minimum stays 0 until the constraint is applied.
        case WidthType.Relative:
          RelativeWidth r = (RelativeWidth)_width;
          inWidth = composition.Scene.Width - offset;
          inWidth *= r.Value / 100;
          if (r.Constraint != null)
          {
            outWidth = r.Constraint.Apply(outWidth);
            inWidth = r.Constraint.Apply(inWidth);
          }

          break;

        // Max uses the full scene width minus margins as the maximum and leaves the minimum at 0.
        case WidthType.Max:
          inWidth = composition.Scene.Width - offset;
          break;

        // Auto width takes the largest child minimum and the largest child maximum, then also adds
        // paddings and half of each side's border pen width, which the other cases leave out.
        // Example: child bounds (30, 100) and (50, 80), margins 5+5, paddings 2+2 and no borders
        // give offset 14 and bounds (64, 114).
        case WidthType.Auto:
          foreach (Element element in _content)
          {
            Bounds bounds = element.GetBounds(composition, graphics);
            if (outWidth < bounds.Min)
              outWidth = bounds.Min;
            if (inWidth < bounds.Max)
              inWidth = bounds.Max;
          }

          if (_paddings != null)
            offset += _paddings.Left + _paddings.Right;
          if (BordersResolved.HasLeft && BordersResolved.Left.Pen != null)
            offset += BordersResolved.Left.Pen.Width / 2;
          if (BordersResolved.HasRight && BordersResolved.Right.Pen != null)
            offset += BordersResolved.Right.Pen.Width / 2;

          break;
      }

      return new Bounds(outWidth + offset, inWidth + offset);
    }
    
    /// <summary>
    /// Lays out as much of the remaining content as fits in the space left in composition, adding a
    /// zone composition for it and advancing composition.ActiveHeight. The result tells the caller
    /// whether to break before this container, continue it in new space, or move on.
    /// </summary>
    public override MeasureResult Measure(Composition composition, IGraphics graphics, MeasureMode mode)
    {
      Composition zone = null;
      float width = 0;

      // Width is the space inside the margins; Relative and Max subtract margins from the scene
      // width, and Auto subtracts them from the fitted GetBounds result because GetBounds had
      // added them.
      switch (_width.Type)
      {
        case WidthType.Fixed:
          width = ((FixedWidth)_width).Value;
          break;

        case WidthType.Relative:
          RelativeWidth w = (RelativeWidth)_width;
          width = composition.Scene.Width;
          if (_margins != null)
            width -= _margins.Left + _margins.Right;
          width *= w.Value / 100;
          if (w.Constraint != null)
            width = w.Constraint.Apply(width);
          break;

        case WidthType.Max:
          width = composition.Scene.Width;
          if (_margins != null)
            width -= _margins.Left + _margins.Right;
          break;

        case WidthType.Auto:
          width = GetBounds(composition, graphics).Fit(composition.Scene.Width);
          if (_margins != null)
            width -= _margins.Left + _margins.Right;
          break;
      }

      // Clamped so that margins wider than the scene cannot give a negative zone width.
      if (width < 0)
        width = 0;

      // Height starts at 65535 and keeps that value only when no case below replaces it, such as
      // Auto height in MasterFlush mode, where content is laid out without the residual height as
      // a limit.
      float height = Decimal.ToInt32((decimal)65535);
      switch (_height.Type)
      {
        case HeightType.Fixed:
          height = ((FixedHeight)_height).Value;
          break;

        // Relative and Max heights come from the height still free in composition, not from the
        // full scene, after removing the top and bottom margins.
        case HeightType.Relative:
          RelativeHeight r = (RelativeHeight)_height;
          height = composition.ResidualHeight;
          if (_margins != null)
            height -= _margins.Top + _margins.Bottom;
          height *= r.Value / 100;
          if (r.Constraint != null)
            height = r.Constraint.Apply(height);
          break;

        case HeightType.Max:
          height = composition.ResidualHeight;
          if (_margins != null)
            height -= _margins.Top + _margins.Bottom;
          break;

        case HeightType.Auto:
          if (mode != MeasureMode.MasterFlush)
          {
            height = composition.ResidualHeight;
            if (_margins != null)
              height -= _margins.Top + _margins.Bottom;
          }

          break;
      }

      if (height < 0)
        height = 0;

      // Loops through states until one returns; _state is a field, so a state set before returning
      // is where the next call resumes.
      while (true)
      {
        switch (_state)
        {
          // A first pass clears _freshBreak. Normal mode checks for room first, Flush lays out
          // only when some height remains, and MasterFlush lays out unconditionally.
          case MeasureState.Start:
            {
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
            }

          // Reached on the call after a break was returned, so _freshBreak records that this pass
          // starts in new space; Layout uses it to force an oversized first child in rather than
          // breaking again and again.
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

              break;
            }

          // Requires the vertical margins, plus the explicit height when height is not Auto, to
          // fit in the residual height. Example: margins 10 and 10, fixed height 100 and residual
          // 90 give 120 > 90, so BreakBefore is returned and the next call starts at FreshBreak.
          case MeasureState.CheckOffset:
            {
              float offset = _margins != null ? _margins.Top + _margins.Bottom : 0;
              if (_height.Type != HeightType.Auto)
                offset += height;
              if (composition.ResidualHeight < offset)
              {
                _state = MeasureState.FreshBreak;
                return MeasureResult.BreakBefore;
              }

              _state = MeasureState.Create;
              break;
            }

          // The zone starts below what composition already holds (Scene.Top plus ActiveHeight),
          // shifted by the left and top margins, and takes this container's borders, paddings and
          // background.
          case MeasureState.Create:
            {
              zone = new Composition();
              zone.Parent = composition;
              if (_margins != null)
              {
                zone.Left = composition.Scene.Left + _margins.Left;
                zone.Top = composition.Scene.Top + composition.ActiveHeight + _margins.Top;
              }
              else
              {
                zone.Left = composition.Scene.Left;
                zone.Top = composition.Scene.Top + composition.ActiveHeight;
              }

              zone.Width = width;
              zone.Height = height;
              zone.Borders = BordersResolved;
              zone.Margins = _margins;
              zone.Paddings = _paddings;
              zone.Background = _background;
              zone.ResetScene();
              // Only Normal mode with Auto height lays children out incrementally and may break;
              // fixed, relative and max heights and both flush modes go to Flush, which places
              // every remaining child.
              if (mode == MeasureMode.Normal && _height.Type == HeightType.Auto)
                _state = MeasureState.Layout;
              else
                _state = MeasureState.Flush;

              break;
            }

          // Measures children from _marker in Normal mode until one does not return Ok or all are
          // placed; exit records that content remains for a later call.
          case MeasureState.Layout:
            {
              bool exit = false;
              bool freshBreak = _freshBreak;
              Int32 cursor = _marker;
              Int32 bound = _content.Count;
              while (!exit && cursor < bound)
              {
                Element element = _content[cursor];
                MeasureResult result = element.Measure(zone, graphics, MeasureMode.Normal);

                if (result != MeasureResult.Ok)
                {
                  // On fresh space, a child that still asks to break before is flushed in anyway
                  // and skipped, so it cannot break forever; if more children follow, the pass
                  // ends with a content break.
                  if (freshBreak && result == MeasureResult.BreakBefore)
                  {
                    element.Measure(zone, graphics, MeasureMode.Flush);
                    ++cursor;
                    if (cursor < bound)
                      exit = true;
                  }
                  else
                  {
                    // If the very first child of this pass wants to break before and the space is
                    // not fresh, the whole container breaks before and nothing from this pass is
                    // committed.
                    if (_marker == cursor)
                    {
                      if (result == MeasureResult.BreakBefore)
                      {
                        _state = MeasureState.FreshBreak;
                        return MeasureResult.BreakBefore;
                      }
                    }

                    // A page break result consumes the child, so the next call starts after it;
                    // other results such as ContentBreak leave cursor on the child so it continues
                    // next time.
                    if (result == MeasureResult.PageBreak)
                      ++cursor;

                    exit = true;
                  }
                }
                else
                {
                  ++cursor;
                  // Once any child fits, the space is no longer fresh, so a later BreakBefore ends
                  // the pass normally.
                  freshBreak = false;
                }
              }

              // Without conditions, whatever fit is committed. A zone with content is added and
              // shrunk to its used height, and composition.ActiveHeight grows by that height plus
              // the vertical margins before alignment.
              if (_conditions.Count == 0)
              {
                bool flag = zone.Content.Count == 0;
                if (!flag)
                {
                  composition.Content.Add(zone);
                  if (zone.ResidualHeight > 0)
                  {
                    zone.Height -= zone.ResidualHeight;
                    zone.ResetScene();
                  }

                  composition.ActiveHeight += zone.Height;
                  if (_margins != null)
                    composition.ActiveHeight += _margins.Top + _margins.Bottom;
                  Composition.AlignHorizontal(zone, AlignmentResolved, Layout.Vertical);
                  Composition.AlignVertical(zone, AlignmentResolved, Layout.Vertical);
                }

                // _marker advances to cursor even when the zone stayed empty and was not added.
                _marker = cursor;

                // Returns ContentBreak with _state set to FreshBreak, so the caller moves to new
                // space and the next call resumes at _marker.
                if (exit)
                {
                  _state = MeasureState.FreshBreak;
                  return MeasureResult.ContentBreak;
                }
              }
              else
              {
                // With conditions, the content is all or nothing: the zone is committed and the
                // marker moved only when every remaining child fit. Otherwise the zone is dropped,
                // _marker stays, and Ok is still returned.
                if (!exit)
                {
                  bool flag = zone.Content.Count == 0;
                  if (!flag)
                  {
                    composition.Content.Add(zone);
                    if (zone.ResidualHeight > 0)
                    {
                      zone.Height -= zone.ResidualHeight;
                      zone.ResetScene();
                    }

                    composition.ActiveHeight += zone.Height;
                    if (_margins != null)
                      composition.ActiveHeight += _margins.Top + _margins.Bottom;
                    Composition.AlignHorizontal(zone, AlignmentResolved, Layout.Vertical);
                    Composition.AlignVertical(zone, AlignmentResolved, Layout.Vertical);
                  }

                  _marker = cursor;
                }

                // A condition is activated when its Fit flag matches the outcome: Fit true when
                // all content fit, Fit false when some did not.
                foreach (Condition condition in _conditions)
                  if (condition.Fit != exit)
                    condition.Active = true;
              }

              _state = MeasureState.End;
              break;
            }

          // Measures every remaining child in MasterFlush mode and adds the zone even if it is
          // empty; only an Auto-height zone is shrunk to its used height, so explicit heights keep
          // their full size.
          case MeasureState.Flush:
            {
              Int32 cursor = _marker;
              Int32 bound = _content.Count;
              while (cursor < bound)
              {
                Element element = _content[cursor];
                element.Measure(zone, graphics, MeasureMode.MasterFlush);
                ++cursor;
              }

              composition.Content.Add(zone);
              if (_height.Type == HeightType.Auto && zone.ResidualHeight > 0)
              {
                zone.Height -= zone.ResidualHeight;
                zone.ResetScene();
              }

              composition.ActiveHeight += zone.Height;
              if (_margins != null)
                composition.ActiveHeight += _margins.Top + _margins.Bottom;
              Composition.AlignHorizontal(zone, AlignmentResolved, Layout.Vertical);
              Composition.AlignVertical(zone, AlignmentResolved, Layout.Vertical);

              _marker = cursor;

              // Flushing places all content, so only conditions whose Fit is true are activated.
              foreach (Condition condition in _conditions)
                if (condition.Fit)
                  condition.Active = true;

              _state = MeasureState.End;
              break;
            }

          // _state stays End, so further calls return Ok at once until something changes it.
          case MeasureState.End:
            return MeasureResult.Ok;
        }
      }
    }

    /// <summary>
    /// Visits this container, then each child in order, then calls Exit, so a visitor sees a
    /// pre-order walk with a matching exit for every container.
    /// </summary>
    public override void Process(Visitor visitor)
    {
      visitor.Process(this);
      foreach (Element element in _content)
        element.Process(visitor);
      visitor.Exit(this);
    }

    /// <summary>
    /// Deactivates this container's conditions, resets children recursively and rewinds _marker to
    /// the first child before the base reset, so the next Measure lays out from the start.
    /// </summary>
    public override void Reset()
    {
      foreach (Condition condition in _conditions)
        condition.Active = false;
      foreach (Element element in _content)
        element.Reset();
      _marker = 0;
      base.Reset();
    }

    public override ElementType Type
    {
      get { return ElementType.Container; }
    }
  }
}
