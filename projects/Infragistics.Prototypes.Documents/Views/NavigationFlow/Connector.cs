/*
 * Models one arrow between two screens in a navigation flow. It stores raw, unscaled coordinates
 * and multiplies them by the current zoom factor each time they are read. Its arrow Geometry is
 * rebuilt on every read, relative to the start point (X, Y), using the arrowhead size from the
 * source screen's Flow. Setters, Translate, Zoom and Update raise change notifications so bound
 * views re-read the position and the shape. Because Geometry reads SourceScreen.Flow, SourceScreen
 * must be set before Geometry is read, and Dispose clears it.
 */
namespace Infragistics.Prototypes.Documents.Views.NavigationFlow
{
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Media;
    using Infragistics.Models.Data;
    using Infragistics.Prototypes.Documents.Views.ToolBars.States;
    using Infragistics.Prototypes.Extensions;

    public class Connector : ViewModelBase, IEdge, INavigationFlowItem, IFlowItem, IRenderedElement, System.IDisposable
    {
        /// <summary>
        /// These points are only drawn in the straight-arrow branch of LoadGeometry, where they are
        /// used as-is relative to the start point and are not scaled.
        /// </summary>
        readonly List<Point> _intermediatePoints;
        int _x, _y, _endX, _endY;
        /// <summary>
        /// The scale is applied on read: with _x = 101 and scale 0.5, X returns (int)50.5 = 50,
        /// because the cast truncates.
        /// </summary>
        double _scale = 1d;
        bool _isVisible;
        HighlightKind _highlightKind;

        public Connector()
        {
            _intermediatePoints = new List<Point>();
            _isVisible = true;
        }

        /// <summary>
        /// A highlighted connector reports 2 and others report 0, so highlighted arrows sit above
        /// normal ones; the HighlightKind setter also raises ZIndex.
        /// </summary>
        public virtual int ZIndex
        {
            get
            {
                return HighlightKind != HighlightKind.None
                           ? 2
                           : 0;
            }
        }

        public virtual bool IsSecondary { get; set; }

        INode IEdge.Source { get { return SourceScreen; } }
        INode IEdge.Target { get { return TargetScreen; } }

        public ScreenViewModel SourceScreen { get; set; }
        public ScreenViewModel TargetScreen { get; set; }
        /// <summary>
        /// Reading this dereferences SourceScreen, so it throws while SourceScreen is null, for
        /// example after Dispose.
        /// </summary>
        public NavigationFlowViewModel Flow { get { return this.SourceScreen.Flow; } }
        public ArrowSource ArrowSource { get; set; }
        public ArrowType ArrowType { get; set; }

        /// <summary>
        /// The setter stores the value as an unscaled coordinate, while the getter returns it
        /// multiplied by the current scale.
        /// </summary>
        public int X { get { return (int)(_x * _scale); } set { SetValue(ref _x, value, () => X, () => Geometry); } }
        public int Y { get { return (int)(_y * _scale); } set { SetValue(ref _y, value, () => Y, () => Geometry); } }

        public bool IsVisible { get { return _isVisible; } set { SetValue(ref _isVisible, value, () => IsVisible); } }

        public List<Point> IntermediatePoints { get { return _intermediatePoints; } }

        public bool IsSelectable { get { return false; } }

        /// <summary>
        /// Width is the absolute horizontal span; setting it places EndX that many units to the
        /// right of X.
        /// </summary>
        public int Width { get { return System.Math.Abs(EndX - X); } set { EndX = X + value; } }

        public int Height { get { return System.Math.Abs(EndY - Y); } set { EndY = Y + value; } }
        public Geometry Geometry { get { return this.LoadGeometry(); } }

        public int EndY { get { return (int)(_endY * _scale); } set { SetValue(ref _endY, value, () => EndY, () => Geometry); } }
        public int EndX { get { return (int)(_endX * _scale); } set { SetValue(ref _endX, value, () => EndX, () => Geometry); } }

        public HighlightKind HighlightKind { get { return _highlightKind; } set { SetValue(ref _highlightKind, value, () => HighlightKind, () => ZIndex); } }

        /// <summary>
        /// The deltas are added to the raw fields, so at scale 2 a deltaX of 10 moves the reported
        /// X by 20. Geometry is not re-raised because both ends move together and the shape is
        /// drawn relative to the start point.
        /// </summary>
        public void Translate(int deltaX, int deltaY)
        {
            this._x += deltaX;
            this._y += deltaY;
            this._endX += deltaX;
            this._endY += deltaY;

            RaisePropertyChanged(() => X, () => Y, () => EndX, () => EndY);
        }

        /// <summary>
        /// The scale replaces the previous one rather than multiplying it, so Zoom(2) twice still
        /// gives scale 2.
        /// </summary>
        public void Zoom(double scale)
        {
            _scale = scale;

            RaisePropertyChanged(() => X, () => Y, () => EndX, () => EndY, () => Geometry);
        }

        /// <summary>
        /// WPF y grows downward, so a back connector is one whose end lies above its start.
        /// </summary>
        public bool IsBackConnector()
        {
            return EndY < Y;
        }

        public virtual void Dispose()
        {
            IntermediatePoints.Clear();
            SourceScreen = null;
            TargetScreen = null;
        }

        /// <summary>
        /// Only the screens and arrow settings are copied. Coordinates, intermediate points, scale,
        /// visibility and highlight start at their defaults.
        /// </summary>
        public Connector Clone()
        {
            return new Connector
            {
                SourceScreen = this.SourceScreen,
                TargetScreen = this.TargetScreen,
                ArrowSource = this.ArrowSource,
                ArrowType = this.ArrowType,
            };
        }

        internal virtual void Update()
        {
            RaisePropertyChanged(() => Geometry, () => Height, () => Width, () => X, () => Y, () => EndX, () => EndY);
        }

        /// <summary>
        /// All returned coordinates are relative to (X, Y). With dx = 30 and dy = 40, the tip lies
        /// at (30, 40) from the start.
        /// </summary>
        private Geometry LoadGeometry()
        {
            var x1 = X;
            var y1 = Y;
            var x2 = EndX;
            var y2 = EndY;
            var w = Flow.ArrowWidth;
            var h = Flow.ArrowHeight;
            var dx = x2 - x1;
            var dy = y2 - y1;
            var adx = System.Math.Abs(dx);
            var ady = System.Math.Abs(dy);

            // A straight arrow is drawn when straight is requested or when the ends are within 1
            // unit vertically, even if the type is elbowed.
            if (ArrowType == ArrowType.Straight || System.Math.Abs(y1 - y2) < 2)
            {
                // The arrow is first laid along the x-axis with length d. For dx = 30, dy = 40 and
                // w = 9, d = 50 and the arrowhead base is at x = 41, with wings at y = ±h.
                var d = System.Math.Sqrt(((adx * adx) + (ady * ady)));
                var p1 = new Point(d - w, 0);
                var p2 = new Point(d - w, -h);
                var p3 = new Point(d - w, h);
                var theta = System.Math.Atan2(y2 - y1, x2 - x1);
                var ctheta = System.Math.Cos(theta);
                var stheta = System.Math.Sin(theta);

                // This rotates each arrowhead point by theta with the standard 2D rotation matrix,
                // so the head points along the real direction of the line.
                p1 = new Point((p1.X * ctheta) - (p1.Y * stheta), (p1.X * stheta) + (p1.Y * ctheta));
                p2 = new Point((p2.X * ctheta) - (p2.Y * stheta), (p2.X * stheta) + (p2.Y * ctheta));
                p3 = new Point((p3.X * ctheta) - (p3.Y * stheta), (p3.X * stheta) + (p3.Y * ctheta));

                var pathFigure = new PathFigure
                    {
                        StartPoint = new Point(0, 0),
                        IsFilled = true,
                        Segments = new PathSegmentCollection(),
                    };

                pathFigure.Segments.Add(new LineSegment { Point = new Point(0, 0) });

                foreach (var point in this.IntermediatePoints)
                {
                    pathFigure.Segments.Add(new LineSegment { Point = new Point(point.X, point.Y) });
                }

                // After the intermediate points, the path goes to the head's base, out to one
                // wing, to the tip, to the other wing and back to the base, so the filled head
                // closes into a triangle.
                pathFigure.Segments.Add(new LineSegment { Point = p1 });
                pathFigure.Segments.Add(new LineSegment { Point = p2 });
                pathFigure.Segments.Add(new LineSegment { Point = new Point(dx, dy) });
                pathFigure.Segments.Add(new LineSegment { Point = p3 });
                pathFigure.Segments.Add(new LineSegment { Point = p1 });

                var g = new PathGeometry();
                g.Figures.Add(pathFigure);

                return g;
            }

            switch (ArrowSource)
            {
                // This draws an elbow that goes down by ady and then right by adx. Because
                // absolute values are used, it is always drawn down and to the right, whatever the
                // real direction.
                case ArrowSource.Bottom:
                    PathGeometry pathGeometry = new PathGeometry();
                    pathGeometry.Figures.Add(new PathFigure
                    {
                        StartPoint = new Point(0, 0),
                        IsFilled = true,
                        Segments =
                        {
                            new LineSegment { Point = new Point(0, ady) },
                            new LineSegment { Point = new Point(adx - w, ady) },
                            new LineSegment { Point = new Point(adx - w, ady - h) },
                            new LineSegment { Point = new Point(adx, ady) },
                            new LineSegment { Point = new Point(adx - w, ady + h) },
                            new LineSegment { Point = new Point(adx - w, ady) },
                            new LineSegment { Point = new Point(0, ady) },
                        },
                    });
                    return pathGeometry;
                case ArrowSource.Top:
                    var cgeometry = new PathGeometry();
                    // dx is an int, so this is integer division: dx = 101 gives cx = 50. The path
                    // runs across to cx, vertically to dy, then across to the tip, and retraces to
                    // close the fill.
                    double cx = dx / 2;
                    cgeometry.Figures.Add(new PathFigure
                    {
                        StartPoint = new Point(0, 0),
                        IsFilled = true,
                        Segments =
                        {
                            new LineSegment { Point = new Point(cx, 0) },
                            new LineSegment { Point = new Point(cx, dy) },
                            new LineSegment { Point = new Point(dx - w, dy) },
                            new LineSegment { Point = new Point(dx - w, dy - h) },
                            new LineSegment { Point = new Point(dx, dy) },
                            new LineSegment { Point = new Point(dx - w, dy + h) },
                            new LineSegment { Point = new Point(dx - w, dy) },
                            new LineSegment { Point = new Point(cx, dy) },
                            new LineSegment { Point = new Point(cx, 0) },
                        },
                    });
                    return cgeometry;
                default:
                    // Any ArrowSource other than Bottom or Top fails here rather than producing an
                    // empty shape.
                    throw DataContract.RaiseUnexpectedEnumValue(ArrowSource);
            }
        }

        #region IFlowItem Members

        /// <summary>
        /// These explicit IFlowItem members forward to the base class's Bind and Unbind.
        /// </summary>
        void ToolBars.States.IFlowItem.Bind()
        {
            base.Bind();
        }

        void ToolBars.States.IFlowItem.Unbind()
        {
            base.Unbind();
        }

        #endregion IFlowItem Members
    }
}
