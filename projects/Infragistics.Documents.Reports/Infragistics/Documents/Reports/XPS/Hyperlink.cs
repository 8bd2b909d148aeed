/*
 * Pairs a clickable rectangle with the action it runs, and lets adjacent rectangles that share an
 * action grow into one.
 */
using System;

using Infragistics.Documents.Reports.Graphics;


namespace Infragistics.Documents.Reports.XPS
{
    internal class Hyperlink
    {
        #region Fields

        private Rectangle _rectangle;
        private Action _action;

        #endregion // Fields

        #region Constructor

        public Hyperlink(Rectangle rectangle, Action action)
        {
            if (rectangle == null)
                throw new ArgumentNullException("rectangle");
            if (action == null)
                throw new ArgumentNullException("action");

            _rectangle = rectangle;
            _action = action;
        }

        #endregion // Constructor

        #region Properties

        #region Public

        public Action Action
        {
            get { return _action; }
        }

        public Rectangle Rectangle
        {
            get { return _rectangle; }
        }

        #endregion // Public

        #endregion // Properties

        #region Methods

        #region Public

        /// <summary>
        /// Merges only when the action is the same instance and both rectangles have identical Y
        /// and Height. Horizontal edges are scaled by 1000 and truncated, with one unit of slack on
        /// each right edge, so rectangles that overlap or touch merge. For an existing span with X
        /// 10 and Width 5, a new one at X 15, Width 3 gives x1 18001, x2 10000, x3 15000 and x4
        /// 15001, and merges; one at X 15.01 gives x3 15010 and does not.
        /// </summary>
        public bool TryMerge(Rectangle rectangle, Action action)
        {
            if (rectangle == null)
                throw new ArgumentNullException("rectangle");
            if (action == null)
                throw new ArgumentNullException("action");

            if (_action == action)
            {
                if (_rectangle.Y == rectangle.Y && _rectangle.Height == rectangle.Height)
                {
                    int x1 = (int)((rectangle.X + rectangle.Width) * 1000f) + 1;
                    int x2 = (int)(_rectangle.X * 1000f);
                    int x3 = (int)(rectangle.X * 1000f);
                    int x4 = (int)((_rectangle.X + _rectangle.Width) * 1000f) + 1;
                    if (x1 >= x2 && x3 <= x4)
                    {
                        _rectangle = _rectangle.Union(rectangle);
                        return true;
                    }
                }
            }
            return false;
        }

        #endregion // Public

        #endregion // Methods
    }
}
