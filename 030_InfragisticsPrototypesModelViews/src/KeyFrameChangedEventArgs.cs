/*
 * Carries a key frame, an operation and an IsAdded flag as event data. All three values are set
 * once in the constructor and can only be read afterwards.
 */
using System;
using Infragistics.Prototypes.Model.Views.Operations;

namespace Infragistics.Prototypes.Model.Views.Interactions
{
    public class KeyFrameChangedEventArgs : EventArgs
    {
        private readonly KeyFrame _keyFrame;
        private readonly Operation _operation;
        private readonly bool _added;

        public KeyFrameChangedEventArgs(KeyFrame keyFrame, Operation operation, bool added)
        { 
            _keyFrame = keyFrame;
            _operation = operation;
            _added = added;
        }

        public KeyFrame KeyFrame { get { return _keyFrame; } }
        public Operation Operation { get { return _operation; } }
        /// <summary>
        /// Returns the added flag exactly as it was passed to the constructor.
        /// </summary>
        public bool IsAdded { get { return _added; } }
    }
}
