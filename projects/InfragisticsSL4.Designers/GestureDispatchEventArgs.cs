/*
 * Event data that carries a single GestureData, given at construction and exposed read-only, with
 * no check on the value passed in, so null passes through to handlers.
 */
using System;
using Infragistics.Designers.Input;

namespace Infragistics.Designers
{
    public class GestureDispatchEventArgs : EventArgs
    {
        #region Member Variables

        private readonly GestureData _gesture;

        #endregion // Member Variables

        #region Constructor

        public GestureDispatchEventArgs(GestureData gesture)
        {
            this._gesture = gesture;
        }

        #endregion // Constructor
        #region Properties

        public GestureData Gesture
        {
            get { return this._gesture; }
        }

        #endregion // Properties
    }
}
