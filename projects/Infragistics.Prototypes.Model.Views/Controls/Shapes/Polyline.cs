using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Primitives;

namespace Infragistics.Prototypes.Model.Views.Controls.Shapes
{
    /// <summary>
    /// A shape drawn from a start point through a list of segments, open or closed.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class Polyline : Shape, ILine
    {
        public static new readonly DataType DataTypeInstance;

        public static readonly DataProperty ThicknessProperty;
        public static readonly DataProperty TypeProperty;
        public static readonly DataProperty StartPointProperty;
        public static readonly DataProperty SegmentsProperty;
        public static readonly DataProperty IsClosedProperty;

        private double _thickness;
        private ShapeType _type;
        private Point _startPoint;
        private DataCollection<Segment> _segments;
        private bool _isClosed;

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 5;
            collection.Add(ThicknessProperty);
            collection.Add(TypeProperty);
            collection.Add(StartPointProperty);
            collection.Add(SegmentsProperty);
            collection.Add(IsClosedProperty);
        }

        static Polyline()
        {
            DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Views.Controls.Shapes", "Polyline",
                DataTypeKind.CompositeType, typeof(Polyline), typeof(Shape), null, t => new Polyline(), LoadTypeMembers);
            ThicknessProperty = DataProperty.Create(DataTypeInstance, "Thickness", typeof(double), 1.0, DataPropertyFlags.None);
            TypeProperty = DataProperty.Create(DataTypeInstance, "Type", typeof(ShapeType), ShapeType.Custom, DataPropertyFlags.None);
            StartPointProperty = DataProperty.Create(DataTypeInstance, "StartPoint", typeof(Point), default(Point), DataPropertyFlags.None);
            SegmentsProperty = DataProperty.Create(DataTypeInstance, "Segments", typeof(DataCollection<Segment>));
            IsClosedProperty = DataProperty.Create(DataTypeInstance, "IsClosed", typeof(bool), false, DataPropertyFlags.None);

            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);

            var designMetadata = new Design.ControlDesignMetadata {
                Width = 100, Height = 100,
                Index = 8,
                Category = Design.ControlCategory.Shapes,
                ControlName = "Polyline",
                LoadDefault = LoadDefault
            };
            designMetadata.SearchTerms.Capacity = 4;
            designMetadata.SearchTerms.Add("Polyline");
            designMetadata.SearchTerms.Add("Pen");
            designMetadata.SearchTerms.Add("Draw");
            designMetadata.SearchTerms.Add("Shape");
            DataObjectImpl.AddMetadata(DataTypeInstance, designMetadata);

            DataObjectImpl.SetMetadataCapacity(ThicknessProperty, 1);
            DataObjectImpl.AddMetadata(ThicknessProperty, new Design.PropertyDesignMetadata { Description = SR.BorderThickness });
        }

        public Polyline()
        {
            this.Thickness = 1;
            this.Type = ShapeType.Custom;
        }

        /// <summary>
        /// With doLoad, the shape starts as its toolbox default.
        /// </summary>
        public Polyline(bool doLoad) : this()
        {
            var metadata = this.GetDataType().GetMetadata<Design.ControlDesignMetadata>();
            if (doLoad && metadata != null && metadata.LoadDefault != null)
                metadata.LoadDefault(this);
        }

        /// <summary>
        /// The toolbox default: a start point and one zero-length segment there, from which the points are drawn.
        /// </summary>
        private static void LoadDefault(DataObject obj)
        {
            var target = (Polyline)obj;
            target.Type = ShapeType.Polyline;
            target.StartPoint = new Point(0, 0);
            target.Segments.Add(new Segment(new Point(0, 0)));
        }

        public double Thickness
        {
            get { return _thickness; }
            set { if (_thickness != value) DataObjectImpl.SetValue(this, ThicknessProperty, value, null, ref _thickness); }
        }

        public ShapeType Type
        {
            get { return _type; }
            set { if (_type != value) DataObjectImpl.SetValue(this, TypeProperty, value, null, ref _type); }
        }

        public Point StartPoint
        {
            get { return _startPoint; }
            set { if (_startPoint != value) DataObjectImpl.SetValue(this, StartPointProperty, value, null, ref _startPoint); }
        }

        public DataCollection<Segment> Segments
        {
            get
            {
                if (_segments == null)
                {
                    _segments = new DataCollection<Segment>(this, SegmentsProperty);
                    DataObjectImpl.NotifyCollectionCreated(this, SegmentsProperty, _segments);
                }
                return _segments;
            }
        }

        public bool IsClosed
        {
            get { return _isClosed; }
            set { if (_isClosed != value) DataObjectImpl.SetValue(this, IsClosedProperty, value, null, ref _isClosed); }
        }

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        // Points are indexed from the start: 0 is StartPoint and k (k >= 1) is Segments[k - 1].EndPoint.
        public Point GetStart()
        {
            return StartPoint;
        }

        public Point GetEnd()
        {
            int position = GetEndPosition();
            return position == 0 ? StartPoint : Segments[position - 1].EndPoint;
        }

        public int GetStartPosition()
        {
            return 0;
        }

        public virtual int GetEndPosition()
        {
            return Segments.Count;
        }

        /// <summary>
        /// Brings the points that follow the line's direction up to date after an end moved; a plain polyline has none.
        /// </summary>
        public virtual void SetRotationAngle()
        {
        }

        /// <summary>
        /// Whether the designer edits the shape by its two ends (a line or an arrow) rather than by its bounds.
        /// </summary>
        public bool IsEditedAsLine()
        {
            return Type == ShapeType.Line || Type == ShapeType.Arrow;
        }

        public static double Distance(Point a, Point b)
        {
            double dx = b.X - a.X, dy = b.Y - a.Y;
            return System.Math.Sqrt(dx * dx + dy * dy);
        }

        public virtual void MovePointTo(int position, double valueX, double valueY)
        {
            var point = position == 0 ? StartPoint : Segments[position - 1].EndPoint;
            if (point == null)
            {
                point = new Point();
                if (position == 0) StartPoint = point;
                else Segments[position - 1].EndPoint = point;
            }
            point.X = valueX;
            point.Y = valueY;
        }

        /// <summary>
        /// Moves the points at the positions to the points given for them, pair by pair.
        /// </summary>
        public void MovePointsTo(IList<int> positions, IList<Point> points)
        {
            for (int i = 0; i < positions.Count; i++)
            {
                MovePointTo(positions[i], points[i].X, points[i].Y);
                KeepClosedAt(positions[i]);
            }
        }

        /// <summary>
        /// Moves the point at the position by dx and dy.
        /// </summary>
        public void MovePointBy(int position, double dx, double dy)
        {
            var point = position == 0 ? StartPoint : Segments[position - 1].EndPoint;
            MovePointTo(position, point.X + dx, point.Y + dy);
            KeepClosedAt(position);
        }

        /// <summary>
        /// Removes the point with the segment that ends at it; without its start point the polyline starts
        /// where its first segment ended. The last point of a closed polyline is its start point.
        /// </summary>
        public void RemovePoint(int position)
        {
            if (IsClosed && position == Segments.Count)
                position = 0;
            if (position == 0)
            {
                MovePointTo(0, Segments[0].EndPoint.X, Segments[0].EndPoint.Y);
                Segments.RemoveAt(0);
                KeepClosedAt(0);
            }
            else
            {
                Segments.RemoveAt(position - 1);
            }
        }

        /// <summary>
        /// Closes the figure. A closed polyline ends on its start point, so a segment back to it is added
        /// when the last point lies elsewhere.
        /// </summary>
        public void Close()
        {
            var last = Segments.Count == 0 ? StartPoint : Segments[Segments.Count - 1].EndPoint;
            if (last.X != StartPoint.X || last.Y != StartPoint.Y)
                Segments.Add(new Segment(new Point(StartPoint.X, StartPoint.Y)));
            IsClosed = true;
        }

        /// <summary>
        /// The extent of the drawn figure in point coordinates, whole units: its points and, for a curved
        /// segment, as far as the curve reaches. A shape edited as a line is measured by its two ends, as the
        /// line edit task places them (ILineExtensions.GetTopLeft); an arrow's head around its tip is left out.
        /// </summary>
        public static void GetLimits(Polyline polyline, ref int left, ref int top, ref int right, ref int bottom)
        {
            var previous = polyline.StartPoint;
            double minX = previous.X, minY = previous.Y, maxX = previous.X, maxY = previous.Y;
            foreach (var segment in polyline.IsEditedAsLine() ? polyline.Segments.Skip(polyline.GetEndPosition() - 1).Take(1) : polyline.Segments)
            {
                var bezier = segment as CubicBezierSegment;
                if (bezier != null)
                {
                    var box = BezierUtils.GetBoundingBox(previous, bezier);
                    minX = System.Math.Min(minX, box.Left);
                    minY = System.Math.Min(minY, box.Top);
                    maxX = System.Math.Max(maxX, box.Right);
                    maxY = System.Math.Max(maxY, box.Bottom);
                }
                minX = System.Math.Min(minX, segment.EndPoint.X);
                minY = System.Math.Min(minY, segment.EndPoint.Y);
                maxX = System.Math.Max(maxX, segment.EndPoint.X);
                maxY = System.Math.Max(maxY, segment.EndPoint.Y);
                previous = segment.EndPoint;
            }
            left = (int)System.Math.Floor(minX);
            top = (int)System.Math.Floor(minY);
            right = (int)System.Math.Ceiling(maxX);
            bottom = (int)System.Math.Ceiling(maxY);
        }

        /// <summary>
        /// The bounds of the polyline after its points moved away from the initial polyline's: shifted by how
        /// far its limits moved and sized to its extent, relationX and relationY giving the bounds units per
        /// point unit.
        /// </summary>
        public static Bounds CalculateNewBounds(Bounds initialBounds, Polyline initialPolyline, Polyline polyline, double relationX, double relationY)
        {
            int initialLeft = 0, initialTop = 0, initialRight = 0, initialBottom = 0;
            int left = 0, top = 0, right = 0, bottom = 0;
            GetLimits(initialPolyline, ref initialLeft, ref initialTop, ref initialRight, ref initialBottom);
            GetLimits(polyline, ref left, ref top, ref right, ref bottom);
            return Bounds.Create(initialBounds.Left + (int)System.Math.Round((left - initialLeft) * relationX),
                                 initialBounds.Top + (int)System.Math.Round((top - initialTop) * relationY),
                                 (int)System.Math.Round((right - left) * relationX),
                                 (int)System.Math.Round((bottom - top) * relationY));
        }

        /// <summary>
        /// A closed polyline's last point stays on its start point when either of them moved.
        /// </summary>
        private void KeepClosedAt(int position)
        {
            if (!IsClosed || Segments.Count == 0)
                return;
            if (position == 0)
                MovePointTo(Segments.Count, StartPoint.X, StartPoint.Y);
            else if (position == Segments.Count)
                MovePointTo(0, Segments[position - 1].EndPoint.X, Segments[position - 1].EndPoint.Y);
        }

        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteDouble(ThicknessProperty, _thickness);
            writer.WriteEnum(TypeProperty, _type, false);
            writer.WriteObject(StartPointProperty, _startPoint);
            writer.WriteCollection(SegmentsProperty, _segments);
            writer.WriteBool(IsClosedProperty, _isClosed);
            base.WriteValues(writer);
        }

        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            if (prop == ThicknessProperty) return Thickness;
            if (prop == TypeProperty) return Type;
            if (prop == StartPointProperty) return StartPoint;
            if (prop == SegmentsProperty) return Segments;
            if (prop == IsClosedProperty) return IsClosed;
            return base.GetValue(prop, createDefaultInstance);
        }

        protected override void SetValue(DataProperty prop, object value)
        {
            if (prop == ThicknessProperty) { Thickness = (double)value; return; }
            if (prop == TypeProperty) { Type = (ShapeType)value; return; }
            if (prop == StartPointProperty) { StartPoint = (Point)value; return; }
            if (prop == IsClosedProperty) { IsClosed = (bool)value; return; }
            base.SetValue(prop, value);
        }
    }
}
