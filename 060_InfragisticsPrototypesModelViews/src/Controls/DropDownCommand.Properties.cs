/*
 * Exposes Text, which is backed by _text. Every write goes through the data-model helpers rather
 * than assigning the field directly.
 */
namespace Infragistics.Prototypes.Model.Views.Controls
{
    using System.CodeDom.Compiler;
    using Infragistics.Models.Data;

    public partial class DropDownCommand
    {
        /// <summary>
        /// Gets or sets the Text.
        /// </summary>
        public string Text
        {
            get
            {
                return this._text;
            }
            set
            {
                // Strings compare by value, so assigning the current text does nothing. Otherwise
                // the value is validated and the field is passed by ref to SetValue with no change
                // callback.
                if (this._text != value)
                {
                    DataObjectImpl.ValidateStringValue(value, "Text");
                    DataObjectImpl.SetValue(this, DropDownCommand.TextProperty, value, null, ref this._text);
                }
            }
        }

        #region Fields
        private string _text;
        #endregion
    }
}
