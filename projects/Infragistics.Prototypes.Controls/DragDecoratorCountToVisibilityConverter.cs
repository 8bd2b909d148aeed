using System;
using System.Windows;
using System.Windows.Data;

namespace Infragistics.Prototypes.Controls
{
    /// <summary>
    /// We have to have a value converter here because binding the Visibility of the framework to the SelectedItemsCount in the ExtendedDragDecorator was a problem
    /// due to the framework allowing the developer to specify a style, and it being minorly difficult to reference the ExtendedDragDecorator in the Style and have
    /// a Visibility setter that was constant among the silverlight data templates used in the effects framework...
    /// </summary>
    public class DragDecoratorCountToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Non-int values, including null, and counts of 0 or 1 all give Collapsed, so a single
            // dragged item shows no count.
            if (value is int)
            {
                var numberOfItems = (int)value;
                if (numberOfItems > 1)
                {
                    return Visibility.Visible;
                }
            }
            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // One-way only; the value is passed back unchanged.
            return value;
        }
    }
}
