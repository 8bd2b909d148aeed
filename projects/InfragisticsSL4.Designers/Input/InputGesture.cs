using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;

namespace Infragistics.Designers.Input
{
    /// <summary>
    /// A gesture that was performed by the user.
    /// </summary>
    public abstract class InputGesture
    {
        #region Constructor

        /// <summary>
        /// Constructs a new instance of <see cref="InputGesture"/>
        /// </summary>
        /// <param name="action">The action.</param>
        [SuppressMessage( "Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0" )]
        protected InputGesture( GestureAction action )
        {
            this.Action = action;
        }

        #endregion // Constructor

        #region Properties

        /// <summary>
        /// Gets the action that a user performed.
        /// </summary>
        public GestureAction Action { get; private set; }

        /// <summary>
        /// Gets or sets the keyboard modifiers associated with the gesture.
        /// </summary>
        public ModifierKeys Modifiers { get; set; }

        #endregion // Properties
    }
}
