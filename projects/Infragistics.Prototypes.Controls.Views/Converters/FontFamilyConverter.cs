/*
 * Turns a font name into a FontFamily for one-way bindings by passing it to a new
 * EmbedFontFamilyConverter on each call; ConvertBack throws NotSupportedException.
 */
using System;
using System.Windows.Media;
using Infragistics.Models.Data.Bindings;



namespace Infragistics.Prototypes.Controls.Views.Bindings.Converters
{
    public class FontFamilyConverter : DataConverter<string, FontFamily>
    {
        public override FontFamily Convert(string value, IConvertContext context)
        {
            return (FontFamily)new EmbedFontFamilyConverter().Convert(value, null, null, null);
        }

        public override string ConvertBack(FontFamily value, IConvertContext context)
        {
            throw new NotSupportedException();
        }
    }
}
