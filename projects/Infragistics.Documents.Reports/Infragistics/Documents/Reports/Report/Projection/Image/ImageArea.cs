/*
 * Draws an image inside a laid-out area. It clips to and fills the area's bounds, draws the image
 * at the scene offset shifted down by OffsetY, then draws the borders. Fake areas skip the clip,
 * background, borders and the save/restore of the graphics state, drawing only the image.
 */
using Infragistics.Documents.Reports.Graphics;

namespace Infragistics.Documents.Reports.Report.Projection.Image
{
    internal class ImageArea : Area
    {
        private Graphics.Image _image;
        private Color _transparentColor;
        private float _alpha;
        private bool _keepRatio;
        private float _offsetY;

        public ImageArea(Graphics.Image image, Color transparentColor, float alpha, bool keepRatio)
        {
            _image = image;
            _transparentColor = transparentColor;
            _alpha = alpha;
            _keepRatio = keepRatio;
        }

        public float OffsetY
        {
            get { return _offsetY; }
            set { _offsetY = value; }
        }

        public override void Draw(IGraphics graphics)
        {
            // An area with no positive width or height draws nothing, not even background or
            // borders.
            if (_width <= 0 || _height <= 0)
                return;
            var p = ClientToView(0.0f, 0.0f);
            float left = p.X;
            float top = p.Y;
            if (!_fake)
            {
                graphics.SaveState();
                ClipBounds(graphics, left, top, _width, _height, _borders);
                DrawBackground(graphics, left, top, _width, _height, _background);
            }
            // Images with a zero width or height are skipped, which also keeps the ratio division
            // below from dividing by zero.
            if(_image.Width > 0 && _image.Height > 0)
            {
                float x = left + _scene.Left;
                float y = top + _scene.Top;
                float width = _scene.Width;
                float height = _scene.Height;
                // With keepRatio, the scene height is ignored and recomputed from the width; e.g.
                // a 200x100 image in a 300-wide scene is drawn 150 high.
                if(_keepRatio)
                    height = (float)_image.Height / (float)_image.Width * width;
                // Only an alpha strictly between 0 and 1 uses the blended overload; 0, 1 and
                // out-of-range values take the plain overload.
                if (_alpha > 0 && _alpha < 1)
                    graphics.DrawImage(_image, x, y + _offsetY, width, height, _transparentColor, _alpha);
                else
                    graphics.DrawImage(_image, x, y + _offsetY, width, height, _transparentColor);
            }
            // RestoreState pairs with the SaveState above, so both must stay under the same !_fake
            // condition.
            if (!_fake)
            {
                DrawBorders(graphics, left, top, _width, _height, _borders);
                graphics.RestoreState();
            }
        }
    }
}
