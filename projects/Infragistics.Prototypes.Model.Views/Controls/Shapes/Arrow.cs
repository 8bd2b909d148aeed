using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views.Design;


namespace Infragistics.Prototypes.Model.Views.Controls.Shapes
{
    /// <summary>
    /// A line with an arrow head at its end, drawn as a closed outline of seven points: the start (0), the head's base (1),
    /// one barb (2), the tip (3, the end), the other barb (4), the base again (5) and the start again (6).
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class Arrow : Polyline
    {
        public static new readonly DataType DataTypeInstance;

        static Arrow()
        {
            DataTypeInstance = new DataType(
                "Infragistics.Prototypes.Model.Views.Controls.Shapes", "Arrow",
                DataTypeKind.CompositeType, typeof(Arrow), typeof(Polyline),
                null,
                t => new Arrow(),
                null
                );

            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            DataObjectImpl.AddMetadata(DataTypeInstance, new ControlDesignMetadata {
                Width = 100, Height = 100,
                Index = 7,
                Category = ControlCategory.Shapes,
                ControlName = "Arrow",
                LoadDefault = LoadDefault
            });
        }

        public Arrow()
        {
            this.Type = ShapeType.Arrow;
        }

        public Arrow(bool doLoad) : base(doLoad)
        {
            this.Type = ShapeType.Arrow;
        }

        /// <summary>
        /// The toolbox default: the shape's points in a 100 x 100 box.
        /// </summary>
        private static void LoadDefault(DataObject obj)
        {
            var target = (Arrow)obj;
            var points = new[] { 0.0, 50, 0, 50, 0, 50, 0, 50, 0, 50, 0, 50, 0, 50 };
            target.StartPoint = new Point(points[0], points[1]);
            for (int i = 2; i < points.Length; i += 2)
                target.Segments.Add(new Segment(new Point(points[i], points[i + 1])));
            target.IsClosed = true;
            target.MoveArrowEnd(100, 50);
        }

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        public override int GetEndPosition()
        {
            return 3;
        }

        /// <summary>
        /// Moves the tip to the given point and lays the outline out from the start to it.
        /// </summary>
        public void MoveArrowEnd(double x, double y)
        {
            MovePointTo(3, x, y);
        }

        /// <summary>
        /// Moves the point; after the start or the tip moved, the head is laid out again.
        /// </summary>
        public override void MovePointTo(int position, double valueX, double valueY)
        {
            base.MovePointTo(position, valueX, valueY);
            if (position == 0 || position == GetEndPosition())
                SetRotationAngle();
        }

        /// <summary>
        /// After an end moved, lays the head's base and barbs out along the line from the start to the tip.
        /// </summary>
        public override void SetRotationAngle()
        {
            if (Segments.Count < 6 || StartPoint == null || Segments[2].EndPoint == null)
                return;

            var start = StartPoint;
            var tip = Segments[2].EndPoint;
            double dx = tip.X - start.X, dy = tip.Y - start.Y;
            double length = System.Math.Sqrt(dx * dx + dy * dy);
            double ux = length == 0 ? 1 : dx / length, uy = length == 0 ? 0 : dy / length;
            double head = System.Math.Min(BarbLength, length);
            double baseX = tip.X - ux * head, baseY = tip.Y - uy * head;
            MovePointTo(1, baseX, baseY);
            MovePointTo(2, baseX - uy * BarbWidth, baseY + ux * BarbWidth);
            MovePointTo(4, baseX + uy * BarbWidth, baseY - ux * BarbWidth);
            MovePointTo(5, baseX, baseY);
            MovePointTo(6, start.X, start.Y);
        }

        private const double BarbLength = 20;
        private const double BarbWidth = 10;
    }
}
