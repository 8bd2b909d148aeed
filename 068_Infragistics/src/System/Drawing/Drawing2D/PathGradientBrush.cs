/*
 * PathGradientBrush is a sealed Brush describing a gradient through a center point and center
 * color, an array of surrounding colors, a bounding rectangle, a transform and an optional
 * ColorBlend. Each of these is a plain settable property. Nothing links them: CenterPoint is not
 * checked against Rectangle, and SurroundColors is not matched against any point count.
 */
namespace System.Drawing.Drawing2D
{
    public sealed class PathGradientBrush : Brush
    {
        /// <summary>
        /// Held by reference, so edits to the ColorBlend's arrays after assignment show through
        /// this brush.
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

        private PointF _centerPoint;

        internal PointF CenterPoint
        {
            get
            {
                return _centerPoint;
            }
            set
            {
                _centerPoint = value;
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

        /// <summary>
        /// Null until assigned, because Color is a reference type.
        /// </summary>
        private Color _centerColor;

        internal Color CenterColor
        {
            get
            {
                return _centerColor;
            }
            set
            {
                _centerColor = value;
            }
        }

        /// <summary>
        /// The array is kept by reference, so changing an element after assignment changes this
        /// brush's colors too.
        /// </summary>
        private Color[] _surroundColors;

        internal Color[] SurroundColors
        {
            get
            {
                return _surroundColors;
            }
            set
            {
                _surroundColors = value;
            }
        }

        internal PathGradientBrush(GraphicsPath path)
        {

        }
    }
}
