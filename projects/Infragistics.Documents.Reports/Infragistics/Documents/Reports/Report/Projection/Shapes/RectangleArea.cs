/*
 * Draws a filled rectangle shape, switching to rounded corners when it has a radius and rotating
 * about its center when it has an angle.
 */
using Infragistics.Documents.Reports.Graphics;

namespace Infragistics.Documents.Reports.Report.Projection.Shapes
{
    internal class RectangleArea : Area
    {
        private Infragistics.Documents.Reports.Report.Shapes.Rectangle _rectangle;

        #region RectangleArea()

        public RectangleArea(Infragistics.Documents.Reports.Report.Shapes.Rectangle rectangle)
        {
            _rectangle = rectangle;
        }

        #endregion //RectangleArea

        #region Draw(graphics)

        public override void Draw(IGraphics graphics)
        {
            if (_width <= 0 || _height <= 0)
                return;

            Point pt = this.ClientToView(0, 0);
            float x = pt.X + _scene.Left;
            float y = pt.Y + _scene.Top;

            graphics.Pen = _rectangle.Pen;
            graphics.Brush = _rectangle.Brush;

            // The corner radius is doubled into a diameter and passed as both corner width and
            // height. A radius of 3 gives 6 by 6, while a radius of 0 selects the plain rectangle
            // call.
            float diameter;

            if (_rectangle.Angle == 0)
            {
                diameter = _rectangle.Radius * 2;
                if (diameter == 0)
                    graphics.DrawRectangle(x + _rectangle.X, y + _rectangle.Y, _rectangle.Width, _rectangle.Height, PaintMode.PaintFill);
                else
                    graphics.DrawRoundedRect(x + _rectangle.X, y + _rectangle.Y, _rectangle.Width, _rectangle.Height, diameter, diameter, PaintMode.PaintFill);
            }
            else
            {
                // The rotated branch repeats the same radius choice between SaveState and
                // RestoreState. The rotation about the offset center therefore applies to this
                // drawing only and ends with it.
                Point px = _rectangle.GetCenter();
                graphics.SaveState();
                graphics.Rotate(x + px.X, y + px.Y, _rectangle.Angle);
                diameter = _rectangle.Radius * 2;
                if (diameter == 0)
                    graphics.DrawRectangle(x + _rectangle.X, y + _rectangle.Y, _rectangle.Width, _rectangle.Height, PaintMode.PaintFill);
                else
                    graphics.DrawRoundedRect(x + _rectangle.X, y + _rectangle.Y, _rectangle.Width, _rectangle.Height, diameter, diameter, PaintMode.PaintFill);
                graphics.RestoreState();
            }
        }

        #endregion //Draw

    }
}
