/*
 * Draws a straight line shape with its pen, shifting both end points by the area's view origin
 * plus the scene offset.
 */
using Infragistics.Documents.Reports.Graphics;

namespace Infragistics.Documents.Reports.Report.Projection.Shapes
{
    internal class LineArea : Area
    {
        private Infragistics.Documents.Reports.Report.Shapes.Line _line;

        #region LineArea()

        public LineArea(Infragistics.Documents.Reports.Report.Shapes.Line line)
        {
            _line = line;
        }

        #endregion //LineArea

        #region Draw(graphics)

        public override void Draw(IGraphics graphics)
        {
            if (_width <= 0 || _height <= 0)
                return;

            Point pt = this.ClientToView(0, 0);
            float x = pt.X + _scene.Left;
            float y = pt.Y + _scene.Top;

            graphics.Pen = _line.Pen;
            // No rotation or brush is applied here; the two end points are used as given, apart
            // from the offset.
            graphics.DrawLine(x + _line.X1, y + _line.Y1, x + _line.X2, y + _line.Y2);
        }

        #endregion //Draw
    }
}
