using System;

namespace Infragistics.Designers
{
    /// <summary>
    /// Provides contract for classes that are capable of dispatching user gestures.
    /// </summary>
    public interface IGestureDispatchManager
    {
        /// <summary>
        /// Occurs before a new user gesture is raised up the designer's subsystems.
        /// </summary>
        event EventHandler<Input.UserInputEventArgs> BeforeProcessingNewGesture;

        /// <summary>
        /// Occurs after a user gesture has been processed by the designer's subsystems.
        /// </summary>
        event EventHandler<Input.UserInputEventArgs> AfterNewGestureProcessed;
    }
}
