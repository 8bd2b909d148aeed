using System.Windows;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;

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

        public void MovePointTo(int position, double valueX, double valueY)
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
