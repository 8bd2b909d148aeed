/*
 * Formats a double millisecond value as localized seconds text for one-way binding. For example,
 * 1500 is passed on as 1.5 seconds, and exactly zero uses its own string. ConvertBack returns
 * null.
 */
using System;
using System.Windows.Data;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.Timeline
{
    public class TimeMillisecondsConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The unboxing cast needs a boxed double; an int or a null value throws here.
            var milliseconds = (double)value;

            if (milliseconds != 0)
                return SR.TimeInSeconds(milliseconds / 1000.0);
            else
                return SR.ZeroSeconds;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }

        #endregion
    }
}
