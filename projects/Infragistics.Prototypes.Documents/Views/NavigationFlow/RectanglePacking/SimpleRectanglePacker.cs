/*
 * Packs rectangles in rows from left to right, tracking a column cursor, the current row's top and
 * its tallest height. TryPack returns false when a rectangle is larger than the area or the row
 * lacks vertical room.
 */
using System.Windows;

namespace Infragistics.Prototypes.Documents.Views.NavigationFlow.RectanglePacking
{
    public class SimpleRectanglePacker : RectanglePacker
    {
        #region Private fields
        private int _currentLine, _lineHeight, _column;
        #endregion

        #region Constructor
        public SimpleRectanglePacker(int packingAreaWidth, int packingAreaHeight) : base(packingAreaWidth, packingAreaHeight) 
        { 
        }
        #endregion

        #region Overrides of RectanglePacker
        public override bool TryPack(int rectangleWidth, int rectangleHeight, out Point placement)
        {
            if (rectangleWidth > PackingAreaWidth || rectangleHeight > PackingAreaHeight)
            {
                placement = new Point(0, 0);
                return false;
            }

            // In a 100 by 100 area, after 60x30 at (0,0), a 50x20 rectangle wraps to (0,30). The
            // wrap stays even if the height check below fails.
            if (_column + rectangleWidth > PackingAreaWidth)
            {
                _currentLine += _lineHeight;
                _lineHeight = 0;
                _column = 0;
            }

            if (_currentLine + rectangleHeight > PackingAreaHeight)
            {
                placement = new Point(0, 0);
                return false;
            }

            placement = new Point(_column, _currentLine);

            _column += rectangleWidth;

            if (rectangleHeight > _lineHeight)
            {
                _lineHeight = rectangleHeight;
            }

            return true;
        }
        #endregion
    }
}
