/*
 * Turns an integer count into a Visibility, so the bound element shows only when the count is more
 * than one.
 */
using System;
using System.Windows.Data;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.ElementsAndLayers
{
    public class AmountOfItemsVisibility :IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value must be a boxed int or the cast throws; for example 0 or 1 gives
            // Collapsed, while 2 or more gives Visible.
            int Amount = (int)value;
            return (Amount > 1 ? System.Windows.Visibility.Visible :System.Windows.Visibility.Collapsed);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
