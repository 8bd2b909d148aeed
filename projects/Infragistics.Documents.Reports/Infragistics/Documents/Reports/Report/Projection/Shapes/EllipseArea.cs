/*
 * Draws an ellipse shape with its pen and brush inside an area's scene, rotating about the
 * ellipse's center when its angle is non-zero.
 */
using Infragistics.Documents.Reports.Graphics;

namespace Infragistics.Documents.Reports.Report.Projection.Shapes
{
    internal class EllipseArea : Area
    {
        private Infragistics.Documents.Reports.Report.Shapes.Ellipse _ellipse;

        #region EllipseArea()

        public EllipseArea(Infragistics.Documents.Reports.Report.Shapes.Ellipse ellipse)
        {
            _ellipse = ellipse;
        }

        #endregion //EllipseArea

        #region Draw(graphics)

        public override void Draw(IGraphics graphics)
        {
            if (_width <= 0 || _height <= 0)
                return;

            Point pt = this.ClientToView(0, 0);
            float x = pt.X + _scene.Left;
            float y = pt.Y + _scene.Top;

            graphics.Pen = _ellipse.Pen;
            graphics.Brush = _ellipse.Brush;

            // An angle of zero skips the state save and rotation entirely. Otherwise both branches
            // draw the same bounding box.
            if (_ellipse.Angle == 0)
            {
                graphics.DrawEllipse(x + _ellipse.X, y + _ellipse.Y, _ellipse.Width, _ellipse.Height, PaintMode.PaintFill);
            }
            else
            {
                // The rotation pivot is the shape-relative center shifted by the scene origin, and
                // RestoreState undoes the rotation before later areas draw.
                Point px = _ellipse.GetCenter();
                graphics.SaveState();
                graphics.Rotate(x + px.X, y + px.Y, _ellipse.Angle);
                graphics.DrawEllipse(x + _ellipse.X, y + _ellipse.Y, _ellipse.Width, _ellipse.Height, PaintMode.PaintFill);
                graphics.RestoreState();
            }
        }

        #endregion //Draw

    }
}
