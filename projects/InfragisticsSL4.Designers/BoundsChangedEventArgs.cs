/*
 * Event data describing a move or resize of an adorner: it keeps the old and new rectangles and
 * works out once, in the constructor, whether the position, the size, or both differ, so handlers
 * can read cheap flags instead of comparing rectangles.
 */
using System;
using System.Windows;

namespace Infragistics.Designers
{
    /// <summary>
    /// Indicates the bounds of an adorner have changed and need to be updated.
    /// </summary>
    public class BoundsChangedEventArgs : EventArgs
    {
        #region Member Variables

        private readonly bool _isPositionChanged;
        private readonly bool _isSizeChanged;
        private readonly Rect _oldBounds;
        private readonly Rect _newBounds;

        #endregion // Member Variables
        #region Constructor

        public BoundsChangedEventArgs(Rect oldBounds, Rect newBounds)
        {
            this._oldBounds = oldBounds;
            this._newBounds = newBounds;
            // Uses exact double comparison; moving from (0,0,10,10) to (5,0,10,10) sets only
            // IsPositionChanged, while growing to (0,0,12,10) sets only IsSizeChanged.
            this._isPositionChanged = oldBounds.X != newBounds.X || oldBounds.Y != newBounds.Y;
            this._isSizeChanged = oldBounds.Width != newBounds.Width || oldBounds.Height != newBounds.Height;
        }

        #endregion // Constructor
        #region Properties

        public Rect OldBounds
        {
            get { return this._oldBounds; }
        }

        public Rect NewBounds
        {
            get { return this._newBounds; }
        }

        public bool IsPositionChanged
        {
            get { return this._isPositionChanged; }
        }

        public bool IsSizeChanged
        {
            get { return this._isSizeChanged; }
        }

        #endregion // Properties
    }
}
