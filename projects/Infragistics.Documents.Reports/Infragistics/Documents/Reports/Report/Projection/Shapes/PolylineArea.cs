/*
 * Draws a chain of line segments through a shape's points using only its pen, with no brush and no
 * fill.
 */
using Infragistics.Documents.Reports.Graphics;

namespace Infragistics.Documents.Reports.Report.Projection.Shapes
{
    internal class PolylineArea : Area
    {
        private Infragistics.Documents.Reports.Report.Shapes.Polyline _polyline;

        #region PolylineArea()

        public PolylineArea(Infragistics.Documents.Reports.Report.Shapes.Polyline polyline)
        {
            _polyline = polyline;
        }

        #endregion //PolylineArea

        #region Draw(graphics)

        public override void Draw(IGraphics graphics) 
        {
            if (_width <= 0 || _height <= 0)
                return;

            Point pt = this.ClientToView(0, 0);
            float x = pt.X + _scene.Left;
            float y = pt.Y + _scene.Top;

            // Each point is copied with the view origin and scene offset added, leaving the
            // shape's stored points untouched for later renderings.
            int l = _polyline.Points.Length;
            Point[] points = new Point[l];
            for (int i = 0; i < l; i++)
            {
                Point pp = _polyline.Points[i];
                points[i] = new Point(x + pp.X, y + pp.Y);
            }
            
            graphics.Pen = _polyline.Pen;
            graphics.DrawLines(points);
        }

        #endregion //Draw
    }
}
