/*
 * GraphicsPath carries a fill mode, a point count, a byte array of point types and an array of
 * points, each as a plain settable property with no validation. The figure-building calls
 * AddEllipse, StartFigure, AddLine, AddBezier and CloseFigure each throw an Exception instead of
 * adding geometry. Path data can therefore reach an instance only through the property setters.
 */
namespace System.Drawing.Drawing2D
{
    public class GraphicsPath
    {
        private FillMode _fillMode;

        internal FillMode FillMode
        {
            get
            {
                return _fillMode;
            }
            set
            {
                _fillMode = value;
            }
        }

        /// <summary>
        /// PointCount is stored on its own and is not computed from PathPoints, so the two agree
        /// only if callers set both.
        /// </summary>
        private int _pointCount;

        internal int PointCount
        {
            get
            {
                return _pointCount;
            }
            set
            {
                _pointCount = value;
            }
        }

        /// <summary>
        /// Stored by reference, so later edits to the caller's array show through this path.
        /// </summary>
        private byte[] _pathTypes;

        internal byte[] PathTypes
        {
            get
            {
                return _pathTypes;
            }
            set
            {
                _pathTypes = value;
            }
        }

        private PointF[] _pathPoints;

        internal PointF[] PathPoints
        {
            get
            {
                return _pathPoints;
            }
            set
            {
                _pathPoints = value;
            }
        }

        internal void AddEllipse(RectangleF rect)
        {
            throw new Exception("Silverlight incompatible");
        }

        internal void StartFigure()
        {
            throw new Exception("Silverlight incompatible");
        }

        internal void AddLine(float x, float y, float p, float p_4)
        {
            throw new Exception("Silverlight incompatible");
        }

        internal void AddBezier(float x, float y, float p, float p_4, float p_5, float p_6, float p_7, float p_8)
        {
            throw new Exception("Silverlight incompatible");
        }

        internal void CloseFigure()
        {
            throw new Exception("Silverlight incompatible");
        }
    }
}
