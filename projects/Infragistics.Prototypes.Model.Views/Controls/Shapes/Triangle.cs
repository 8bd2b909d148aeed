using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views.Design;


namespace Infragistics.Prototypes.Model.Views.Controls.Shapes
{
    /// <summary>
    /// A closed three-sided shape.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class Triangle : Polyline
    {
        public static new readonly DataType DataTypeInstance;

        static Triangle()
        {
            DataTypeInstance = new DataType(
                "Infragistics.Prototypes.Model.Views.Controls.Shapes", "Triangle",
                DataTypeKind.CompositeType, typeof(Triangle), typeof(Polyline),
                null,
                t => new Triangle(),
                null
                );

            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            DataObjectImpl.AddMetadata(DataTypeInstance, new ControlDesignMetadata {
                Width = 100, Height = 100,
                Index = 6,
                Category = ControlCategory.Shapes,
                ControlName = "Triangle",
                LoadDefault = LoadDefault
            });
        }

        public Triangle()
        {
            this.Type = ShapeType.Triangle;
        }

        public Triangle(bool doLoad) : base(doLoad)
        {
            this.Type = ShapeType.Triangle;
        }

        /// <summary>
        /// The toolbox default: the shape's points in a 100 x 100 box.
        /// </summary>
        private static void LoadDefault(DataObject obj)
        {
            var target = (Triangle)obj;
            var points = new[] { 50.0, 0, 100, 100, 0, 100, 50, 0 };
            target.StartPoint = new Point(points[0], points[1]);
            for (int i = 2; i < points.Length; i += 2)
                target.Segments.Add(new Segment(new Point(points[i], points[i + 1])));
            target.IsClosed = true;
        }

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }
    }
}
