using System;

namespace Infragistics.Prototypes.Controls
{
    /// <summary>
    /// Provides a set of properties and methods required for the editing of a control's text.
    /// </summary>
    public interface IEditableText
    {
        /// <summary>
        /// Gets or sets the editable text of the control.
        /// </summary>
        string EditableText { get; set; }

        /// <summary>
        /// Gets a value indicating whether this object can be renamed.
        /// </summary>
        bool IsRenamable { get; }

        /// <summary>
        /// Gets a validiated text based on the given text.
        /// </summary>
        /// <param name="text">The text to be validated.</param>
        /// <returns>The validated text.</returns>
        string ValidateEditableText(string text);

        /// <summary>
        /// Occurs when the validation of the <see cref="EditableText"/> has failed.
        /// </summary>
        event EventHandler<EditableTextValidationFailedEventArgs> EditableTextAlternativeValidationFailed;
    }
}
