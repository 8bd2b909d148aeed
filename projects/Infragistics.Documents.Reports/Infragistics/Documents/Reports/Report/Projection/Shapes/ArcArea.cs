/*
 * Strokes an arc shape inside an area, offset by the scene origin and rotated about the arc's
 * center when its angle is non-zero.
 */
using Infragistics.Documents.Reports.Graphics;

namespace Infragistics.Documents.Reports.Report.Projection.Shapes
{
    internal class ArcArea : Area
    {
        private Infragistics.Documents.Reports.Report.Shapes.Arc _arc;

        #region ArcArea()

        public ArcArea(Infragistics.Documents.Reports.Report.Shapes.Arc arc)
        {
            _arc = arc;
        }

        #endregion //ArcArea

        #region Draw(graphics)

        public override void Draw(IGraphics graphics)
        {
            if (_width <= 0 || _height <= 0)
                return;

            Point pt = this.ClientToView(0, 0);
            float x = pt.X + _scene.Left;
            float y = pt.Y + _scene.Top;

            // Only a pen is set and the arc uses PaintMode.Paint, so no brush is involved.
            graphics.Pen = _arc.Pen;

            if (_arc.Angle == 0)
            {
                graphics.DrawArc(x + _arc.X, y + _arc.Y, _arc.Width, _arc.Height, _arc.StartAngle, _arc.EndAngle, PaintMode.Paint);
            }
            else
            {
                // GetCenter is relative to the shape, so the scene origin is added before
                // rotating. SaveState and RestoreState keep the rotation from affecting later
                // drawing.
                Point px = _arc.GetCenter();
                graphics.SaveState();
                graphics.Rotate(x + px.X, y + px.Y, _arc.Angle);
                graphics.DrawArc(x + _arc.X, y + _arc.Y, _arc.Width, _arc.Height, _arc.StartAngle, _arc.EndAngle, PaintMode.Paint);
                graphics.RestoreState();
            }
        }

        #endregion //Draw
    }
}
