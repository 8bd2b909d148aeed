/*
 * Draws a model polyline by mirroring it into two template Path elements, "Path" and "CopyPath".
 * Each geometry holds one figure with a start point and one native line or Bezier segment per
 * model segment. Setting SourcePolyline hooks the model's segment collection, its points and its
 * cubic segments. _pointPositions maps each model point to its position: start point 0, end of
 * segment i at i + 1, which is figure segment index position - 1. Point moves, control point
 * changes and single segment adds or removes are applied in place to both geometries, while other
 * collection changes and template application rebuild them. Applied changes raise PathChanged,
 * with null arguments for full rebuilds and open/close toggles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views.Controls.Shapes;
using Point = Infragistics.Prototypes.Model.Views.Controls.Shapes.Point;
using Color = System.Windows.Media.Color;

namespace Infragistics.Prototypes.Controls
{
    public class Polyline : Control
    {
        public static readonly DependencyProperty ColorProperty = DependencyProperty.Register("Color", typeof(Color), typeof(Polyline), new PropertyMetadata(OnColorChanged));
        public static readonly DependencyProperty StrokeThicknessProperty = DependencyProperty.Register("StrokeThickness", typeof(double), typeof(Polyline), new PropertyMetadata(OnStrokeThicknessChanged));
        public static readonly DependencyProperty IsClosedProperty = DependencyProperty.Register("IsClosed", typeof(bool), typeof(Polyline), new PropertyMetadata(OnIsClosedChanged));

        /// <summary>
        /// Maps each hooked model point to its position. RefreshPointsBindings recomputes it after
        /// the segment list changes, because positions shift.
        /// </summary>
        private readonly Dictionary<Point, int> _pointPositions;

        private Model.Views.Controls.Shapes.Polyline _sourcePolyline;
        private Path _path;
        /// <summary>
        /// Drawn from a separate copy of the same geometry, so every edit is applied to the figures
        /// of both paths in step.
        /// </summary>
        private Path _tolerancePath;

        public Polyline()
        {
            DefaultStyleKey = typeof(Polyline);

            _pointPositions = new Dictionary<Point, int>();

            Unloaded += OnUnload;
            Loaded += OnLoad;
        }

        public Color Color
        {
            get
            {
                return (Color)GetValue(ColorProperty);
            }
            set
            {
                SetValue(ColorProperty, value);
            }
        }

        public double StrokeThickness
        {
            get
            {
                return (double)GetValue(StrokeThicknessProperty);
            }
            set
            {
                SetValue(StrokeThicknessProperty, value);
            }
        }

        public Model.Views.Controls.Shapes.Polyline SourcePolyline
        {
            get
            {
                return _sourcePolyline;
            }
            set
            {
                // The old source's collection and point handlers are removed and the map is
                // cleared before the new source is stored, so the old model no longer reaches this
                // control. OnUnload ignores its arguments and is reused here.
                DeinitializeSource();
                OnUnload(this, null);
                _pointPositions.Clear();
                _sourcePolyline = value;

                if (_sourcePolyline != null)
                {
                    InitializeSource();
                    RefreshPointsBindings();
                    // Refresh does nothing until the template is applied; OnApplyTemplate then
                    // builds the geometry.
                    Refresh();
                }
            }
        }

        public bool IsClosed
        {
            get
            {
                return (bool)GetValue(IsClosedProperty);
            }

            set
            {
                SetValue(IsClosedProperty, value);
            }
        }

		public event EventHandler<DataCollectionChangedEventArgs> PathChanged;

        /// <summary>
        /// Converts a model segment to a native one and inserts it at a segment index: a
        /// BezierSegment for a cubic, otherwise a LineSegment to its end point. Positions past the
        /// end are ignored; with 2 segments, position 2 appends and position 3 adds nothing.
        /// </summary>
        public static void AddSegment(PathFigure figure, Segment newSegment, int position)
        {
            CubicBezierSegment cubic = newSegment as CubicBezierSegment;
            PathSegment newNativeSegment;

            if (cubic != null)
            {
                newNativeSegment = new BezierSegment
                {
                    Point1 = cubic.ControlPoint1.ToNative(),
                    Point2 = cubic.ControlPoint2.ToNative(),
                    Point3 = cubic.EndPoint.ToNative()
                };
            }
            else
            {
                newNativeSegment = new LineSegment {Point = newSegment.EndPoint.ToNative()};
            }

            if (figure.Segments.Count < position)
            {
                return;
            }

            figure.Segments.Insert(position, newNativeSegment);
        }


        /// <summary>
        /// Moves the point at a point position. Position 0 is the figure's start point, reassigned
        /// only when X or Y differs. Position p is the end of segment p - 1, so position 2 edits
        /// Segments[1]. A position beyond the last segment is ignored.
        /// </summary>
        public static void UpdatePoint(PathFigure figure, Point newPoint, int position)
        {
            if (position == 0)
            {
                if (figure.StartPoint.X != newPoint.X ||
                    figure.StartPoint.Y != newPoint.Y)
                {
                    figure.StartPoint = new System.Windows.Point(newPoint.X, newPoint.Y);
                }
            }
            else
            {
                if (figure.Segments.Count < position)
                {
                    return;
                }

                BezierSegment seg = figure.Segments[position - 1] as BezierSegment;
                if (seg != null)
                {
                    seg.Point3 = new System.Windows.Point(newPoint.X, newPoint.Y);
                }
                else
                {
                    ((LineSegment)figure.Segments[position - 1]).Point = new System.Windows.Point(newPoint.X, newPoint.Y);
                }
            }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // A missing "Path" part leaves _path null, and the handlers that check it then do
            // nothing.
            _path = GetTemplateChild("Path") as Path;
            _tolerancePath = GetTemplateChild("CopyPath") as Path;

            if (_path != null)
            {
                // Color and thickness set before the template was applied reach the path here,
                // because the change callbacks skip a null _path.
                _path.Stroke = new SolidColorBrush(((Color)GetValue(ColorProperty)));
                _path.StrokeThickness = (double)GetValue(StrokeThicknessProperty);
            }

            Refresh();
        }

        /// <summary>
        /// Handles changes to the model's segment collection, and only the first new or old item is
        /// read. An added segment without an end point is ignored entirely, with no redraw and no
        /// PathChanged.
        /// </summary>
        public void UpdatePath(object sender, DataCollectionChangedEventArgs eventArgs)
        {
            if (_path == null)
            {
                return;
            }

            PathGeometry geometry = (PathGeometry)_path.Data;
            PathGeometry tolerance = (PathGeometry)_tolerancePath.Data;

            if (eventArgs.Action == DataCollectionChangedAction.Add)
            {
                Segment segment = (Segment)eventArgs.NewItems[0];
                if (segment.EndPoint == null)
                {
                    return;
                }

                // The new end point is hooked so that moving it updates the figures.
                // RefreshPointsBindings below removes and re-adds this handler, leaving one
                // subscription, and also hooks a cubic segment's own changes.
                segment.EndPoint.PropertyChanged += UpdatePoint;

                AddSegment(geometry.Figures[0], segment, eventArgs.NewStartingIndex);
                AddSegment(tolerance.Figures[0], segment, eventArgs.NewStartingIndex);
            }
            else if (eventArgs.Action == DataCollectionChangedAction.Remove)
            {
                // The segment index plus one is the removed end point's position. Removing model
                // segment 1 gives position 2, which drops Segments[1] of each figure.
                RemovePoint(geometry.Figures[0], ((Segment)eventArgs.OldItems[0]).EndPoint, eventArgs.OldStartingIndex + 1);
                RemovePoint(tolerance.Figures[0], ((Segment)eventArgs.OldItems[0]).EndPoint, eventArgs.OldStartingIndex + 1);
                _pointPositions.Remove(((Segment)eventArgs.OldItems[0]).EndPoint);
            }
            else
            {
                // Replace, reset or any other action rebuilds both geometries from the model.
                geometry = Convert();
                tolerance = Clone(geometry);
            }

            _path.Data = geometry;
            _tolerancePath.Data = tolerance;

            // Positions after an inserted or removed segment shift by one, so the map is
            // recomputed. With segments a, b, c, removing b moves c's end point from position 3 to
            // 2.
            RefreshPointsBindings();

            if (PathChanged != null)
            {
                PathChanged(this, eventArgs);
            }
        }

        /// <summary>
        /// Unhooks the removed point and removes its segment from the figure. At position 0, the
        /// first segment's end becomes the start point before that segment is removed. At position
        /// p, segment p - 1 is removed.
        /// </summary>
        public void RemovePoint(PathFigure figure, Point removedPoint, int position)
        {
            removedPoint.PropertyChanged -= UpdatePoint;

            if (position == 0)
            {
                BezierSegment seg = figure.Segments[0] as BezierSegment;
                if (seg != null)
                {
                    var point = seg.Point3;
                    figure.StartPoint = new System.Windows.Point(point.X, point.Y);
                }
                else
                {
                    var point = ((LineSegment)figure.Segments[0]).Point;
                    figure.StartPoint = new System.Windows.Point(point.X, point.Y);
                }

                figure.Segments.RemoveAt(position);
            }
            else
            {
                figure.Segments.RemoveAt(position - 1);
            }
        }

        private static void OnColorChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            if (((Polyline)sender)._path != null)
            {
                ((Polyline)sender)._path.Stroke = new SolidColorBrush((Color)args.NewValue);
            }
        }

        private static void OnStrokeThicknessChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            if (((Polyline)sender)._path != null)
            {
                ((Polyline)sender)._path.StrokeThickness = (double)args.NewValue;
            }
        }

        private static void OnIsClosedChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            // Without a path there is no geometry to change; Convert reads IsClosed when the
            // geometry is built later.
            if (((Polyline)sender)._path != null)
            {
                Polyline polyline = (Polyline)sender;
                polyline.OpenClosePath((bool)args.NewValue);
            }
        }

        /// <summary>
        /// Copies the first figure's start point and the points of each line or Bezier segment into
        /// a new one-figure geometry. The two paths therefore hold separate segment objects, and
        /// each edit has to be made on both.
        /// </summary>
        private static PathGeometry Clone(PathGeometry geometry)
        {
            PathGeometry result = new PathGeometry();
            PathFigure figure = new PathFigure();
            result.Figures.Add(figure);
            figure.StartPoint = new System.Windows.Point(geometry.Figures[0].StartPoint.X, geometry.Figures[0].StartPoint.Y);
            for (int i = 0; i < geometry.Figures[0].Segments.Count; i++)
            {
                BezierSegment seg = geometry.Figures[0].Segments[i] as BezierSegment;
                if (seg != null)
                {
                    figure.Segments.Add(new BezierSegment()
                    {
                        Point1 = new System.Windows.Point(seg.Point1.X, seg.Point1.Y),
                        Point2 = new System.Windows.Point(seg.Point2.X, seg.Point2.Y),
                        Point3 = new System.Windows.Point(seg.Point3.X, seg.Point3.Y)
                    });
                }
                else
                {
                    System.Windows.Point point = ((LineSegment)geometry.Figures[0].Segments[i]).Point;
                    figure.Segments.Add(new LineSegment
                                            {
                                                Point = new System.Windows.Point(point.X, point.Y)
                                            });
                }
            }

            return result;
        }

        /// <summary>
        /// Position is the point position of the segment's end. An existing BezierSegment gets its
        /// control points and end, which may be a replaced point. A LineSegment in that slot is
        /// replaced by a BezierSegment at the same index.
        /// </summary>
        private static void UpdateSegment(PathFigure figure, CubicBezierSegment segment, int position)
        {
            // Position p addresses Segments[p - 1], so p is at least 1; positions beyond the last
            // segment are ignored.
            if (figure.Segments.Count < position)
            {
                return;
            }

            BezierSegment seg = figure.Segments[position - 1] as BezierSegment;
            if (seg != null)
            {
                seg.Point1 = segment.ControlPoint1.ToNative();
                seg.Point2 = segment.ControlPoint2.ToNative();
                seg.Point3 = segment.EndPoint.ToNative();
            }
            else
            {
                figure.Segments.RemoveAt(position - 1);
                figure.Segments.Insert(position - 1, new BezierSegment
                                        {
                                            Point1 = segment.ControlPoint1.ToNative(),
                                            Point2 = segment.ControlPoint2.ToNative(),
                                            Point3 = segment.EndPoint.ToNative()
                                        });
            }
        }

        /// <summary>
        /// Sets closing on both figures in place. Both paths must already hold geometry from
        /// Refresh or UpdatePath.
        /// </summary>
        private void OpenClosePath(bool isClosed)
        {
            PathGeometry geometry = (PathGeometry)_path.Data;
            PathGeometry tolerance = (PathGeometry)_tolerancePath.Data;

            geometry.Figures[0].IsClosed = isClosed;
            tolerance.Figures[0].IsClosed = isClosed;

            if (PathChanged != null)
            {
                PathChanged(this, null);
            }
        }

        /// <summary>
        /// Detaches the start point, end point, cubic segment and collection handlers, so an
        /// unloaded control stops following the model. The point map is kept; OnLoad hooks
        /// everything again from the current source.
        /// </summary>
        private void OnUnload(object sender, RoutedEventArgs e)
        {
            if (SourcePolyline == null)
            {
                return;
            }

            if (SourcePolyline.StartPoint != null)
            {
                SourcePolyline.StartPoint.PropertyChanged -= UpdatePoint;
            }
            for (int i = 0; i < SourcePolyline.Segments.Count; i++)
            {
                Segment segment = SourcePolyline.Segments[i];
                segment.EndPoint.PropertyChanged -= UpdatePoint;
                CubicBezierSegment cubic = segment as CubicBezierSegment;
                if (cubic != null)
                {
                    cubic.PropertyChanged -= UpdateSegment;
                }
            }

            DeinitializeSource();
        }

        /// <summary>
        /// InitializeSource and RefreshPointsBindings remove handlers before adding them, so
        /// repeated loads, or a load after the setter, leave one subscription each.
        /// </summary>
        private void OnLoad(object sender, RoutedEventArgs e)
        {
            InitializeSource();
            RefreshPointsBindings();
        }

        private void InitializeSource()
        {
            if (SourcePolyline != null)
            {
                // Removing first keeps a single collection handler even when both the setter and
                // Loaded run this.
                SourcePolyline.Segments.CollectionChanged -= UpdatePath;
                SourcePolyline.Segments.CollectionChanged += UpdatePath;
            }
        }

        private void DeinitializeSource()
        {
            if (SourcePolyline != null)
            {
                SourcePolyline.Segments.CollectionChanged -= UpdatePath;
            }
        }

        private void UpdatePoint(object sender, DataPropertyChangedEventArgs dataPropertyChangedEventArgs)
        {
            // Only changes of properties owned by the model point type can move the drawing.
            if (dataPropertyChangedEventArgs.Property.OwnerDataType != Point.DataTypeInstance)
            {
                return;
            }

            if (_path == null)
            {
                return;
            }

            Point point = (Point)sender;
            int position;
            // Points missing from the map, such as a removed segment's end point, are ignored.
            if (!_pointPositions.TryGetValue(point, out position))
            {
                return;
            }
            PathGeometry geometry = (PathGeometry)_path.Data;
            PathGeometry tolerance = (PathGeometry)_tolerancePath.Data;
            UpdatePoint(geometry.Figures[0], point, position);
            UpdatePoint(tolerance.Figures[0], point, position);

            if (PathChanged != null)
            {
                // Reports a Replace with the point as the new item at segment index position - 1,
                // so moving the start point reports index -1.
                PathChanged(this, new DataCollectionChangedEventArgs(DataCollectionChangedAction.Replace, DataPool.Empty<object>(), 0, new object[] { point }, position - 1));
            }
        }

        private void UpdateSegment(object sender, DataPropertyChangedEventArgs dataPropertyChangedEventArgs)
        {
            if (_path == null)
            {
                return;
            }

            // Only the two control points and the end point change the drawn curve.
            if (dataPropertyChangedEventArgs.Property != CubicBezierSegment.ControlPoint1Property &&
                dataPropertyChangedEventArgs.Property != CubicBezierSegment.ControlPoint2Property &&
                dataPropertyChangedEventArgs.Property != Segment.EndPointProperty)
            {
                return;
            }

            CubicBezierSegment segment = (CubicBezierSegment)sender;
            // A segment with a missing point or no ParentElement is skipped.
            if (segment.ControlPoint1 == null ||
                segment.ControlPoint2 == null ||
                segment.EndPoint == null ||
                segment.ParentElement == null)
            {
                return;
            }

            // A replaced end point is mapped and hooked first, so the indexer finds it.
            if (dataPropertyChangedEventArgs.Property == Segment.EndPointProperty)
            {
                RefreshPointsBindings();
            }
            int position = _pointPositions[segment.EndPoint];

            PathGeometry geometry = (PathGeometry)_path.Data;
            PathGeometry tolerance = (PathGeometry)_tolerancePath.Data;
            UpdateSegment(geometry.Figures[0], segment, position);
            UpdateSegment(tolerance.Figures[0], segment, position);

            if (PathChanged != null)
            {
                // The old items hold the changed property's name and the new items the segment, at
                // segment index position - 1.
                PathChanged(this, new DataCollectionChangedEventArgs(DataCollectionChangedAction.Replace, new object[] { dataPropertyChangedEventArgs.Property.Name }, 0, new object[] { segment }, position - 1));
            }
        }

        /// <summary>
        /// Rebuilds both geometries from the model once both the template and a source are present.
        /// The setter and OnApplyTemplate both call this, and whichever runs last does the work.
        /// </summary>
        private void Refresh()
        {
            if (_path != null && SourcePolyline != null)
            {
                PathGeometry geometry = Convert();
                _path.Data = geometry;
                _tolerancePath.Data = Clone(geometry);
                if (PathChanged != null)
                {
                    PathChanged(this, null);
                }
            }
        }

        private void RefreshPointsBindings()
        {
            // Without a source or start point nothing is mapped or hooked, including the segment end points.
            if (SourcePolyline == null || SourcePolyline.StartPoint == null)
            {
                return;
            }

            SourcePolyline.StartPoint.PropertyChanged -= UpdatePoint;
            SourcePolyline.StartPoint.PropertyChanged += UpdatePoint;
            // Indexer assignment overwrites a point's earlier position, so reindexing after a
            // shift needs no clearing first.
            _pointPositions[SourcePolyline.StartPoint] = 0;
            for (int i = 0; i < SourcePolyline.Segments.Count; i++)
            {
                Segment segment = SourcePolyline.Segments[i];
                _pointPositions[segment.EndPoint] = i + 1;
                // Removing before adding keeps exactly one handler per point, however often this
                // runs.
                segment.EndPoint.PropertyChanged -= UpdatePoint;
                segment.EndPoint.PropertyChanged += UpdatePoint;
                CubicBezierSegment cubic = segment as CubicBezierSegment;
                if (cubic != null)
                {
                    cubic.PropertyChanged -= UpdateSegment;
                    cubic.PropertyChanged += UpdateSegment;
                }
            }
        }

        /// <summary>
        /// Builds a fresh geometry from the model with a Nonzero fill rule and one figure, closed
        /// as IsClosed says. It starts at the model's start point and adds a BezierSegment for each
        /// cubic and a LineSegment for any other segment, in model order.
        /// </summary>
        private PathGeometry Convert()
        {
            PathGeometry result = new PathGeometry { FillRule = FillRule.Nonzero };
            var figure = new PathFigure {IsClosed = IsClosed};
            result.Figures.Add(figure);
            figure.StartPoint = new System.Windows.Point(SourcePolyline.StartPoint.X, SourcePolyline.StartPoint.Y);
            PathSegment segment;
            CubicBezierSegment cubic;
            // Enumerates a copy of the segment list taken with ToArray rather than the model
            // collection itself.
            foreach (Segment seg in SourcePolyline.Segments.ToArray())
            {
                cubic = seg as CubicBezierSegment;
                if (cubic != null)
                {
                    segment = new BezierSegment
                                  {
                                      Point1 = cubic.ControlPoint1.ToNative(),
                                      Point2 = cubic.ControlPoint2.ToNative(),
                                      Point3 = cubic.EndPoint.ToNative()
                                  };
                }
                else
                {
                    segment = new LineSegment
                                  {
                                      Point = seg.EndPoint.ToNative()
                                  };
                }

                figure.Segments.Add(segment);
            }

            return result;
        }
    }
}
