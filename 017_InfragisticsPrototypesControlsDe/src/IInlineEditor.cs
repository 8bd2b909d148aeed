using Infragistics.Prototypes.Controls.Design.Editors;

namespace Infragistics.Prototypes.Controls.Design
{
    /// <summary>
    /// Base interface for inline editors.
    /// </summary>
    public interface IInlineEditor
    {
        /// <summary>
        /// Gets or sets the value of this editor as display text.
        /// </summary>
        string Value
        {
            // The value is the text as displayed; any conversion to and from the model value
            // happens inside the editor.
            get; set;
        }

        /// <summary>
        /// Indicates whether this editor accepts newlines.
        /// </summary>
        bool AcceptsReturn
        {
            get;
        }

        /// <summary>
        /// Indicates whether the editor allows newlines on shift + return.
        /// </summary>
        bool AcceptsReturnOnShift
        {
            get;
        }

        /// <summary>
        /// Gets or sets whether the control should mask the value.
        /// </summary>
        bool IsPassword
        {
            get; set;
        }

        /// <summary>
        /// Gets a value and returns true if editing was successfully started.
        /// </summary>
        /// <param name="textBoxUsedForInput">Uses textbox to get current text, scale, size.</param>
        /// <returns>True if editing was started successfully.</returns>
        bool TryBeginEdit(ITextElement textBoxUsedForInput);

        /// <summary>
        /// Gets a value and ends the editing process.
        /// </summary>
        /// <param name="propagateValueToModel">True if the value modifications should be propagated to the editor model.</param>
        void EndEdit(bool propagateValueToModel);
    }
}
