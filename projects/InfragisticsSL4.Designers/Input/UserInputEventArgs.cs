using System;

namespace Infragistics.Designers.Input
{
    /// <summary>
    ///  Provides data for all events caused by Silverlight user input that is associated with a gesture.
    /// </summary>
    public class UserInputEventArgs : EventArgs
    {
        /// <summary>
        /// Once this is true it stays true, because the Handled setter ignores writes after the
        /// first true.
        /// </summary>
        private bool _isHandled;

        /// <summary>
        /// Initializes a new instance of the <see cref="UserInputEventArgs" /> class, with a specified gesture.
        /// </summary>
        /// <param name="gesture">The gesture.</param>
        public UserInputEventArgs(InputGesture gesture)
        {
            Gesture = gesture;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="UserInputEventArgs"/> is handled.
        /// If Handled is set to true, the event does not bubble up and notify subscribers of its innerGestures.
        /// If Handled is set to true, the state cannot be reseted.
        /// </summary>
        /// <value>
        ///   <c>true</c> if handled; otherwise, <c>false</c>.
        /// </value>
        public bool Handled
        {
            get
            {
                return _isHandled;
            }
            // Once set, Handled can never go back to false, so one subscriber marking the gesture
            // handled cannot be undone by a later subscriber in the invocation list.
            set
            {
                if (!_isHandled)
                    _isHandled = value;
            }
        }

        /// <summary>
        /// Gets the gesture.
        /// </summary>
        /// <value>
        /// The gesture.
        /// </value>
        public InputGesture Gesture { get; private set; }
    }
}
