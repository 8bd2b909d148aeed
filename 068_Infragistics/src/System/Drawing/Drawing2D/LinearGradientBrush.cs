/*
 * LinearGradientBrush is a Brush holding a rectangle, a color array, an optional ColorBlend and a
 * transform Matrix, each exposed as a plain settable property. LinearColors and
 * InterpolationColors are independent fields, so setting one neither clears nor updates the other.
 * Code reading the brush must decide which of the two applies.
 */
namespace System.Drawing.Drawing2D
{
    public class LinearGradientBrush : Brush
    {
        private RectangleF _rectangle;

        internal RectangleF Rectangle
        {
            get
            {
                return _rectangle;
            }
            set
            {
                _rectangle = value;
            }
        }

        private Color[] _linearColors;

        internal Color[] LinearColors
        {
            get
            {
                return _linearColors;
            }
            set
            {
                _linearColors = value;
            }
        }

        /// <summary>
        /// Null until assigned, since ColorBlend is a class, so readers must handle the no-blend
        /// case.
        /// </summary>
        private ColorBlend _interpolationColors;

        internal ColorBlend InterpolationColors
        {
            get
            {
                return _interpolationColors;
            }
            set
            {
                _interpolationColors = value;
            }
        }

        private Matrix _transform;

        internal Matrix Transform
        {
            get
            {
                return _transform;
            }
            set
            {
                _transform = value;
            }
        }

        internal LinearGradientBrush(RectangleF rect, Color color1, Color color2, float angle)
        {

        }
    }
}
