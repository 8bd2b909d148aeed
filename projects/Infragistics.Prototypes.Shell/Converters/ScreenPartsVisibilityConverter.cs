/*
 * Returns a visibility for screen-part UI from a feature check, ignoring the bound value: Visible
 * when Features.SupportsScreenParts reports support, Collapsed otherwise. It works one way only,
 * and ConvertBack throws NotSupportedException.
 */
using System;
using System.Windows;
using System.Windows.Data;
using Infragistics.Prototypes.Activation;

namespace Infragistics.Prototypes.Shell.Converters
{
    public class ScreenPartsVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return Features.SupportsScreenParts() ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
