/*
 * Derives a WPF FontWeight from the model's flag-based font style, one way only, since ConvertBack
 * throws NotSupportedException.
 */
using System;
using System.Windows;
using Infragistics.Models.Data.Bindings;
using Infragistics.Prototypes.Model.Views.Controls;
using FontStyle = Infragistics.Prototypes.Model.Views.Controls.FontStyle;

namespace Infragistics.Prototypes.Controls.Views.Bindings.Converters
{
    /// <summary>
    /// Reads only the Bold flag, so a combined Bold|Italic value still gives FontWeights.Bold.
    /// </summary>
    public class FontStyleFontWeightConverter : DataConverter<FontStyle, FontWeight>
    {
        public override FontWeight Convert(FontStyle value, IConvertContext context)
        {
            // HasFlag does the same mask-and-compare test as the italic converter; Italic or
            // Underline alone lacks Bold and yields FontWeights.Normal.
            return value.HasFlag(FontStyle.Bold) ? FontWeights.Bold : FontWeights.Normal;
        }

        public override FontStyle ConvertBack(FontWeight value, IConvertContext context)
        {
            throw new NotSupportedException();
        }
    }
}
