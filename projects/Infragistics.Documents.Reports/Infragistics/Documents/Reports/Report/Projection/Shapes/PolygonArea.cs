/*
 * Draws a filled and stroked polygon from a shape's points, shifted into view coordinates.
 */
using Infragistics.Documents.Reports.Graphics;

namespace Infragistics.Documents.Reports.Report.Projection.Shapes
{
    internal class PolygonArea : Area
    {
        private Infragistics.Documents.Reports.Report.Shapes.Polygon _polygon;

        #region PolygonArea()

        public PolygonArea(Infragistics.Documents.Reports.Report.Shapes.Polygon polygon)
        {
            _polygon = polygon;
        }

        #endregion //PolygonArea

        #region Draw(graphics)

        public override void Draw(IGraphics graphics)
        {
            if (_width <= 0 || _height <= 0)
                return;

            Point pt = this.ClientToView(0, 0);
            float x = pt.X + _scene.Left;
            float y = pt.Y + _scene.Top;

            // Points are copied into a new array with the offset added, so the shape's own Points
            // stay unchanged. For example, (10, 5) with an offset of (100, 50) becomes (110, 55).
            int l = _polygon.Points.Length;
            Point[] points = new Point[l];
            for (int i = 0; i < l; i++)
            {
                Point pp = _polygon.Points[i];
                points[i] = new Point(x + pp.X, y + pp.Y); 
            }
            
            graphics.Pen = _polygon.Pen;
            graphics.Brush = _polygon.Brush;
            graphics.DrawPolygon(points, PaintMode.PaintFill);
        }

        #endregion //Draw
    }
}
