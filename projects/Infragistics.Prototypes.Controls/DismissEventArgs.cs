using System;

namespace Infragistics.Prototypes.Controls
{
    /// <summary>
    /// Event arguments that are provided when an item is dismissed.
    /// </summary>
    public class DismissEventArgs : EventArgs
    {
        /// <summary>
        /// Constructs a new instance of the <see cref="DismissEventArgs"/> class.
        /// </summary>
        /// <param name="innerEventArgs">The arguments to pass through to the notification of dismissed item.</param>
        /// <param name="dismissAction">The type of action resulting in the dismissal.</param>
        public DismissEventArgs(EventArgs innerEventArgs, DismissAction dismissAction)
        {
            // InnerEventArgs carries the triggering key or mouse event. DismissAction says which
            // it was: EscPressed from OnKeyDown, or LeftButtonClick from the overlay.
            this.InnerEventArgs = innerEventArgs;
            this.DismissAction = dismissAction;
        }

        /// <summary>
        /// Gets the inner event arguments of the event to pass through to the notification of dismissed item.
        /// </summary>
        public EventArgs InnerEventArgs { get; private set; }

        /// <summary>
        /// Gets the action that resulted in the dismissal.
        /// </summary>
        public DismissAction DismissAction { get; private set; }

        /// <summary>
        /// Suppresses notification of dismissed if true;
        /// </summary>
        public bool Handled { get; set; }
    }
}
