using Infragistics.Prototypes.Model.Views.Primitives;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Model.Views.Controls
{
    public partial class Text
    {
        /// <summary>
        /// Assigning the current value skips DataObjectImpl.SetValue, so only real changes reach
        /// it.
        /// </summary>
        public Primitives.Color Foreground
        {
            get { return _foreground; }
            set
            {
                if (_foreground != value)
                    DataObjectImpl.SetValue(this, ForegroundProperty, value, null, ref _foreground);
            }
        }

        /// <summary>
        /// Gets or sets the font size to use when displaying the text.
        /// </summary>
        public double FontSize 
        {
            get { return _fontSize; }
            set { 
                // NaN never equals itself under double comparison, so assigning NaN always goes
                // through.
                if (_fontSize != value) 
                    DataObjectImpl.SetValue(this, FontSizeProperty, value, null, ref _fontSize);
            }
        }


        /// <summary>
        /// Gets or sets the font family to use when displaying the text.
        /// </summary>
        public string FontFamily
        {
            get { return this._fontFamily; }
            set
            {
                if (this._fontFamily != value)
                {
                    // Validation runs only on a changed value; Initialize sets Open Sans, matching
                    // the registered default.
                    DataObjectImpl.ValidateStringValue(value, "FontFamily");
                    DataObjectImpl.SetValue(this, FontFamilyProperty, value, null, ref this._fontFamily);
                }
            }
        }
    }
}
