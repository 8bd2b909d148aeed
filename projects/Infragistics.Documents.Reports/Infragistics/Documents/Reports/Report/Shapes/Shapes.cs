/*
 * Defines four shape elements, line, pie, polyline and rectangle, that hold drawing settings such
 * as pen, brush, coordinates and angles. Each Measure ignores the mode and the remaining height.
 * It creates one projection area covering the composition's whole scene, adds it to the content
 * and returns Ok, never asking for a break. Process visits each shape as a leaf.
 */
using System;
using Infragistics.Documents.Reports;
using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Report;
using Visitor = Infragistics.Documents.Reports.Report.Visitor;

namespace Infragistics.Documents.Reports.Report.Shapes
{
  /// <summary>
  /// Stores two end points and a pen; none of the setters check their values, so Pen stays null
  /// until set.
  /// </summary>
  class Line : Element, ILine
  {
    #region Fields
    Pen _pen;
    float _x1;
    float _y1;
    float _x2;
    float _y2;
    #endregion

    #region Constructors
    public Line(Report report) : base(report)
    {
    }
    #endregion

    #region Properties
    public Pen Pen { get { return _pen; } set { _pen = value; } }
    public float X1 { get { return _x1; } set { _x1 = value; } }
    public float X2 { get { return _x2; } set { _x2 = value; } }
    public float Y1 { get { return _y1; } set { _y1 = value; } }
    public float Y2 { get { return _y2; } set { _y2 = value; } }
    #endregion

    #region Methods
    /// <summary>
    /// Runs Start, Create, Layout and End within one call. The area's bounds come from the
    /// composition's scene, not from X1..Y2.
    /// </summary>
    public override MeasureResult Measure(Projection.Composition composition, Graphics.IGraphics graphics, MeasureMode mode)
    {
      Projection.Shapes.LineArea area = null;
      // _state persists between calls, so once End is reached, later calls return Ok at once
      // without adding another area.
      while (true)
      {
        switch (_state)
        {
          case MeasureState.Start:
            _state = MeasureState.Create;
            break;

          case MeasureState.Create:
            {
              area = new Projection.Shapes.LineArea(this);
              area.Parent = composition;
              area.Left = composition.Scene.Left;
              area.Top = composition.Scene.Top;
              area.Width = composition.Scene.Width;
              area.Height = composition.Scene.Height;
              area.ResetScene();
              _state = MeasureState.Layout;
              break;
            }

          case MeasureState.Layout:
            // Unlike a flowing block, this never advances ActiveHeight, so content placed
            // afterwards starts at the same height.
            composition.Content.Add(area);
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
    public override ElementType Type { get { return ElementType.ShapesLine; } }
    #endregion
  }

  /// <summary>
  /// A pie within the box X, Y, Width, Height, with StartAngle, EndAngle and Angle; only Width and
  /// Height are validated.
  /// </summary>
  class Pie : Element, IPie
  {
    #region Fields
    Pen _pen;
    Brush _brush;
    float _x;
    float _y;
    float _width;
    float _height;
    float _startAngle;
    float _endAngle;
    float _angle;
    #endregion

    #region Constructors
    public Pie(Report report)
      : base(report)
    {
    }
    #endregion

    #region Properties
    public float Angle { get { return _angle; } set { _angle = value; } }
    public Brush Brush { get { return _brush; } set { _brush = value; } }
    public float EndAngle { get { return _endAngle; } set { _endAngle = value; } }
    /// <summary>
    /// Rejects negatives but allows zero; the exception message shows the accepted range.
    /// </summary>
    public float Height { get { return _height; } set { if (value < 0) throw new ArgumentOutOfRangeException(null, "[0.0, ...]"); _height = value; } }
    public Pen Pen { get { return _pen; } set { _pen = value; } }
    /// <summary>
    /// The angles take any value, including negatives or values past 360.
    /// </summary>
    public float StartAngle { get { return _startAngle; } set { _startAngle = value; } }
    public float Width { get { return _width; } set { if (value < 0) throw new ArgumentOutOfRangeException(null, "[0.0, ...]"); _width = value; } }
    public float X { get { return _x; } set { _x = value; } }
    public float Y { get { return _y; } set { _y = value; } }
    #endregion

    #region Methods
    /// <summary>
    /// Center of the bounding box: X = 10, Width = 40, Y = 0, Height = 20 gives (30, 10).
    /// </summary>
    public Graphics.Point GetCenter()
    {
      float x = _x + _width / 2;
      float y = _y + _height / 2;
      return new Graphics.Point(x, y);
    }

    /// <summary>
    /// Uses the same single-call sequence as Line: a PieArea sized to the whole scene is added,
    /// then Ok is returned.
    /// </summary>
    public override MeasureResult Measure(Projection.Composition composition, Graphics.IGraphics graphics, MeasureMode mode)
    {
      Projection.Shapes.PieArea area = null;
      while (true)
      {
        switch (_state)
        {
          case MeasureState.Start:
            _state = MeasureState.Create;
            break;

          case MeasureState.Create:
            {
              area = new Projection.Shapes.PieArea(this);
              area.Parent = composition;
              area.Left = composition.Scene.Left;
              area.Top = composition.Scene.Top;
              area.Width = composition.Scene.Width;
              area.Height = composition.Scene.Height;
              area.ResetScene();
              _state = MeasureState.Layout;
              break;
            }

          case MeasureState.Layout:
            composition.Content.Add(area);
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
    public override ElementType Type { get { return ElementType.ShapesPie; } }
    #endregion
  }

  /// <summary>
  /// A chain of points drawn with a pen; Points stays null until it is set.
  /// </summary>
  class Polyline : Element, IPolyline
  {
    #region Fields
    Pen _pen;
    Point[] _points;
    #endregion

    #region Constructors
    public Polyline(Report report) : base(report)
    {
    }
    #endregion

    #region Properties
    public Pen Pen { get { return _pen; } set { _pen = value; } }
    /// <summary>
    /// Rejects null and arrays with fewer than two points. The array reference is stored as given,
    /// so later edits to its elements show through.
    /// </summary>
    public Point[] Points { get { return _points; } set { if (value == null) throw new ArgumentNullException(); if (value.Length < 2) throw new ArgumentOutOfRangeException(null, "[2, ...]"); _points = value; } }
    #endregion
    
    #region Methods
    /// <summary>
    /// Measures like Line, wrapping the element in a PolylineArea that covers the scene.
    /// </summary>
    public override MeasureResult Measure(Projection.Composition composition, Graphics.IGraphics graphics, MeasureMode mode)
    {
      Projection.Shapes.PolylineArea area = null;
      while (true)
      {
        switch (_state)
        {
          case MeasureState.Start:
            _state = MeasureState.Create;
            break;

          case MeasureState.Create:
            {
              area = new Projection.Shapes.PolylineArea(this);
              area.Parent = composition;
              area.Left = composition.Scene.Left;
              area.Top = composition.Scene.Top;
              area.Width = composition.Scene.Width;
              area.Height = composition.Scene.Height;
              area.ResetScene();
              _state = MeasureState.Layout;
              break;
            }

          case MeasureState.Layout:
            composition.Content.Add(area);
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
    public override ElementType Type { get { return ElementType.ShapesPolyline; } }
    #endregion
  }

  /// <summary>
  /// A box at X, Y with Width, Height, a Radius and an Angle, filled with Brush and outlined with
  /// Pen.
  /// </summary>
  class Rectangle : Element, IRectangle
  {
    #region Fields
    Pen _pen;
    Brush _brush;
    float _x;
    float _y;
    float _width;
    float _height;
    float _radius;
    float _angle;
    #endregion

    #region Constructors
    public Rectangle(Report report)
      : base(report)
    {
    }
    #endregion

    #region Properties
    public float Angle { get { return _angle; } set { _angle = value; } }
    public Brush Brush { get { return _brush; } set { _brush = value; } }
    public float Height { get { return _height; } set { if (value < 0) throw new ArgumentOutOfRangeException(null, "[0.0, ...]"); _height = value; } }
    public Pen Pen { get { return _pen; } set { _pen = value; } }
    /// <summary>
    /// Radius, Width and Height reject negative values and accept zero.
    /// </summary>
    public float Radius { get { return _radius; } set { if (value < 0) throw new ArgumentOutOfRangeException(null, "[0.0, ...]"); _radius = value; } }
    public float Width { get { return _width; } set { if (value < 0) throw new ArgumentOutOfRangeException(null, "[0.0, ...]"); _width = value; } }
    public float X { get { return _x; } set { _x = value; } }
    public float Y { get { return _y; } set { _y = value; } }
    #endregion

    #region Methods
    /// <summary>
    /// Same center rule as Pie: X + Width / 2 and Y + Height / 2.
    /// </summary>
    public Graphics.Point GetCenter()
    {
      float x = _x + _width / 2;
      float y = _y + _height / 2;
      return new Graphics.Point(x, y);
    }

    /// <summary>
    /// Measures like the other shapes: one RectangleArea over the whole scene, returning Ok in a
    /// single call whatever the mode.
    /// </summary>
    public override MeasureResult Measure(Projection.Composition composition, Graphics.IGraphics graphics, MeasureMode mode)
    {
      Projection.Shapes.RectangleArea area = null;
      while (true)
      {
        switch (_state)
        {
          case MeasureState.Start:
            _state = MeasureState.Create;
            break;

          case MeasureState.Create:
            {
              area = new Projection.Shapes.RectangleArea(this);
              area.Parent = composition;
              area.Left = composition.Scene.Left;
              area.Top = composition.Scene.Top;
              area.Width = composition.Scene.Width;
              area.Height = composition.Scene.Height;
              area.ResetScene();
              _state = MeasureState.Layout;
              break;
            }

          case MeasureState.Layout:
            composition.Content.Add(area);
            _state = MeasureState.End;
            break;

          case MeasureState.End:
            return MeasureResult.Ok;
        }
      }
    }

    /// <summary>
    /// Leaf element: Process, then Exit, with nothing between them.
    /// </summary>
    public override void Process(Visitor visitor)
    {
      visitor.Process(this);
      visitor.Exit(this);
    }
    #endregion

    #region Properties
    public override ElementType Type { get { return ElementType.ShapesRectangle; } }
    #endregion
  }
}
