using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace Infragistics.Prototypes.Controls.Views.Bindings.Converters
{
    /// <summary>
    /// Converts a font name, as the model stores it, to the FontFamily that shows it; a FontFamily passes through,
    /// and no name gives null (the control's inherited font).
    /// </summary>
    public class EmbedFontFamilyConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var name = value as string;
            if (string.IsNullOrWhiteSpace(name))
                return value as FontFamily;

            return new FontFamily(name);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var family = value as FontFamily;
            return family == null ? null : family.Source;
        }
    }
}
