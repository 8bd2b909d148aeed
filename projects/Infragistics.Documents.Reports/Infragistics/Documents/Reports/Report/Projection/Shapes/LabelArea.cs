/*
 * Draws a label's text with its font and brush at the label's position in the area's scene,
 * rotated around that same position when an angle is set.
 */
using Infragistics.Documents.Reports.Graphics;

namespace Infragistics.Documents.Reports.Report.Projection.Shapes
{
    internal class LabelArea : Area
    {
        private Infragistics.Documents.Reports.Report.Shapes.Label _label;

        #region LabelArea()

        public LabelArea(Infragistics.Documents.Reports.Report.Shapes.Label label)
        {
            _label = label;
        }

        #endregion //LabelArea

        #region Draw(graphics)

        public override void Draw(IGraphics graphics)
        {
            if (_width <= 0 || _height <= 0)
                return;
            
            // Null or empty text returns before any font, brush or state change is made.
            if (string.IsNullOrEmpty(_label.Text))
                return;
            
            Point pt = this.ClientToView(0, 0);
            float x = pt.X + _scene.Left;
            float y = pt.Y + _scene.Top;

            graphics.Font = _label.Font;
            graphics.Brush = _label.Brush;

            if (_label.Angle == 0)
            {
                graphics.DrawString(x + _label.X, y + _label.Y, _label.Text);
            }
            else
            {
                graphics.SaveState();
                // Unlike the other shapes, the pivot here is the text's drawing point rather than
                // a center, so rotated text turns around the point passed to DrawString.
                graphics.Rotate(x + _label.X, y + _label.Y, _label.Angle);
                graphics.DrawString(x + _label.X, y + _label.Y, _label.Text);
                graphics.RestoreState();
            }
        }

        #endregion //Draw
    }
}
