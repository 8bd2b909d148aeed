/*
 * Draws a filled pie slice from its bounding box and start and end angles inside an area's scene,
 * rotating about the pie's center when its angle is non-zero.
 */
using Infragistics.Documents.Reports.Graphics;

namespace Infragistics.Documents.Reports.Report.Projection.Shapes
{
    internal class PieArea : Area
    {
        private Infragistics.Documents.Reports.Report.Shapes.Pie _pie;

        #region PieArea()

        public PieArea(Infragistics.Documents.Reports.Report.Shapes.Pie pie)
        {
            _pie = pie;
        }

        #endregion //PieArea

        #region Draw(graphics)

        public override void Draw(IGraphics graphics)
        {
            if (_width <= 0 || _height <= 0)
                return;

            Point pt = this.ClientToView(0, 0);
            float x = pt.X + _scene.Left;
            float y = pt.Y + _scene.Top;

            graphics.Pen = _pie.Pen;
            graphics.Brush = _pie.Brush;

            // At angle zero the pie is drawn directly. Otherwise the rotation is wrapped in
            // SaveState and RestoreState so it does not carry over to later drawing.
            if (_pie.Angle == 0)
            {
                graphics.DrawPie(x + _pie.X, y + _pie.Y, _pie.Width, _pie.Height, _pie.StartAngle, _pie.EndAngle, PaintMode.PaintFill);
            }
            else
            {
                Point px = _pie.GetCenter();
                graphics.SaveState();
                graphics.Rotate(x + px.X, y + px.Y, _pie.Angle);
                graphics.DrawPie(x + _pie.X, y + _pie.Y, _pie.Width, _pie.Height, _pie.StartAngle, _pie.EndAngle, PaintMode.PaintFill);
                graphics.RestoreState();
            }
        }

        #endregion //Draw
    }
}
