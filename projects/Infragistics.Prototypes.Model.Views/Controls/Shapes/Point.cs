using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;


namespace Infragistics.Prototypes.Model.Views.Controls.Shapes
{
    /// <summary>A point of a shape (a polyline's start, a segment's end or control point), edited in place.</summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class Point : ViewElement
    {
        public static new readonly DataType DataTypeInstance;
        public static readonly DataProperty XProperty;
        public static readonly DataProperty YProperty;
        private double _x;
        private double _y;

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 2;
            collection.Add(XProperty);
            collection.Add(YProperty);
        }

        static Point()
        {
            DataTypeInstance = new DataType(
                "Infragistics.Prototypes.Model.Views.Controls.Shapes", "Point",
                DataTypeKind.CompositeType, typeof(Point), typeof(ViewElement),
                null,
                t => new Point(),
                LoadTypeMembers
                );
            XProperty = DataProperty.Create(DataTypeInstance, "X", typeof(double), 0.0);
            YProperty = DataProperty.Create(DataTypeInstance, "Y", typeof(double), 0.0);
        }

        public Point()
        {
        }

        public Point(double x, double y)
        {
            X = x;
            Y = y;
        }

        /// <summary>A point at the same place with an Id of its own (PolylineEditAdornerTask's copies of points
        /// that stay in the shape; the generic copy would keep the source's Id, as Point is a ViewElement).</summary>
        public Point Clone()
        {
            return new Point(X, Y);
        }

        public double X
        {
            get { return _x; }
            set { if (_x != value) DataObjectImpl.SetValue(this, XProperty, value, null, ref _x); }
        }

        public double Y
        {
            get { return _y; }
            set { if (_y != value) DataObjectImpl.SetValue(this, YProperty, value, null, ref _y); }
        }

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteDouble(XProperty, _x);
            writer.WriteDouble(YProperty, _y);
            base.WriteValues(writer);
        }

        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            if (object.ReferenceEquals(prop, XProperty)) return X;
            if (object.ReferenceEquals(prop, YProperty)) return Y;
            return base.GetValue(prop, createDefaultInstance);
        }

        protected override void SetValue(DataProperty prop, object value)
        {
            if (object.ReferenceEquals(prop, XProperty)) { X = (double)value; return; }
            if (object.ReferenceEquals(prop, YProperty)) { Y = (double)value; return; }
            base.SetValue(prop, value);
        }
    }
}
