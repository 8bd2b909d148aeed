using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views.Design;


namespace Infragistics.Prototypes.Model.Views.Controls.Shapes
{
    /// <summary>
    /// A straight line from its start point to the end point of its one segment.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class Line : Polyline
    {
        public static new readonly DataType DataTypeInstance;

        static Line()
        {
            DataTypeInstance = new DataType(
                "Infragistics.Prototypes.Model.Views.Controls.Shapes", "Line",
                DataTypeKind.CompositeType, typeof(Line), typeof(Polyline),
                null,
                t => new Line(),
                null
                );

            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            DataObjectImpl.AddMetadata(DataTypeInstance, new ControlDesignMetadata {
                Width = 100, Height = 100,
                Index = 5,
                Category = ControlCategory.Shapes,
                ControlName = "Line",
                LoadDefault = LoadDefault
            });
        }

        public Line()
        {
            this.Type = ShapeType.Line;
        }

        public Line(bool doLoad) : base(doLoad)
        {
            this.Type = ShapeType.Line;
        }

        /// <summary>
        /// The toolbox default: the shape's points in a 100 x 100 box.
        /// </summary>
        private static void LoadDefault(DataObject obj)
        {
            var target = (Line)obj;
            var points = new[] { 0.0, 0, 100, 100 };
            target.StartPoint = new Point(points[0], points[1]);
            for (int i = 2; i < points.Length; i += 2)
                target.Segments.Add(new Segment(new Point(points[i], points[i + 1])));
            target.IsClosed = false;
        }

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }
    }
}
