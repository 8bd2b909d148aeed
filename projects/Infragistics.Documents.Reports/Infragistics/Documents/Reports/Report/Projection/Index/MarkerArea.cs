/*
 * Draws an index marker's single letter in the style of its index's alphabet, placed inside the
 * area's scene and aligned left, center or right.
 */
using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Report.Text;

namespace Infragistics.Documents.Reports.Report.Projection.Index
{
    internal class MarkerArea : Area
    {
        private Infragistics.Documents.Reports.Report.Index.Marker _marker;

        #region MarkerArea()

        public MarkerArea(Infragistics.Documents.Reports.Report.Index.Marker marker)
        {
            _marker = marker;
        }

        #endregion //MarkerArea

        #region Draw(graphics)

        public override void Draw(IGraphics graphics)
        {
            if (_width <= 0 || _height <= 0)
                return;

            // Font, brush and spacing are set before measuring, so GetCharWidth below measures the
            // letter in the same style it is drawn in.
            Style s = _marker.Index.Alphabet.Style;
            graphics.Font = s.Font;
            graphics.Brush = s.Brush;
            graphics.CharSpacing = s.CharSpacing;

            Point pt = this.ClientToView(0, 0);
            float x = pt.X + _scene.Left;
            float y = pt.Y + _scene.Top;

            // Alignments other than Center and Right leave x at the scene's left edge. For Center
            // with a scene width of 20 and a letter width of 8, x moves 6 to the right.
            switch (_marker.Index.Alphabet.Alignment)
            {
                case AlphabetAlignment.Center:
                    x += (_scene.Width - graphics.GetCharWidth(_marker.Letter)) / 2;
                    break;
                case AlphabetAlignment.Right:
                    x += _scene.Width - graphics.GetCharWidth(_marker.Letter);
                    break;
            }
            graphics.DrawString(x, y, _marker.Letter.ToString());
        }

        #endregion //Draw
    }
}
