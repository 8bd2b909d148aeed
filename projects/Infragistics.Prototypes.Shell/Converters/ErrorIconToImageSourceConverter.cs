/*
 * Maps an ErrorIcon value to an image resource for error dialogs. It names a static resource after
 * the icon and looks it up from the application's root visual. Conversion works in one direction
 * only.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Infragistics.Prototypes.Services.Errors;
using Infragistics.UX.Logging;

namespace Infragistics.Prototypes.Shell.Converters
{
    [LocalizationRequired(false)]
    public class ErrorIconToImageSourceConverter : IValueConverter
    {
        #region Implementation of IValueConverter

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var icon = (ErrorIcon) value;
            // An icon whose string form is X gives the key X_error_dialog_icon.
            var resourceKey = icon + "_error_dialog_icon";
            return Application.Current.RootVisual.FindStaticResource<object>(resourceKey, true);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
