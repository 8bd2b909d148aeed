/*
 * Turns the model's flag-based font style into a WPF FontStyle for a one-way binding; ConvertBack
 * throws NotSupportedException, so nothing flows back to the model.
 */
using System;
using System.Windows;
using Infragistics.Models.Data.Bindings;
using Infragistics.Prototypes.Model.Views.Controls;
using FontStyle = Infragistics.Prototypes.Model.Views.Controls.FontStyle;

namespace Infragistics.Prototypes.Controls.Views.Bindings.Converters
{
    /// <summary>
    /// Maps only the Italic flag of the model FontStyle; every other flag yields FontStyles.Normal.
    /// </summary>
    public class FontStyleConverter : DataConverter<FontStyle, System.Windows.FontStyle>
    {
        public override System.Windows.FontStyle Convert(FontStyle value, IConvertContext context)
        {
            // Masking before comparing means a combined value such as Bold|Italic still equals
            // Italic after the AND and gives FontStyles.Italic.
            return (value & FontStyle.Italic) == FontStyle.Italic ? FontStyles.Italic : FontStyles.Normal;
        }

        public override FontStyle ConvertBack(System.Windows.FontStyle value, IConvertContext context)
        {
            throw new NotSupportedException();
        }
    }
}
