using System;

namespace Infragistics.Prototypes.Controls
{
    /// <summary>
    /// Contains data for the EditableTextValidationFailed event.
    /// </summary>
    public class EditableTextValidationFailedEventArgs : EventArgs
    {
        /// <summary>
        /// Stored exactly as passed, null included, and fixed after construction.
        /// </summary>
        private readonly string _message;

        /// <summary>
        /// Initializes a new instance of the EditableTextValidationFailedEventArgs class.
        /// </summary>
        /// <param name="message">The message of the EditableTextValidationFailedEventArgs event.</param>
        public EditableTextValidationFailedEventArgs(string message)
        {
            this._message = message;
        }

        /// <summary>
        /// Gets the message.
        /// </summary>
        public string Message
        {
            get
            {
                return this._message;
            }
        }
    }
}
