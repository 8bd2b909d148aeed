/*
 * Converts a DateTime tick count into the milliseconds elapsed since the start time fixed at
 * construction, producing values on a millisecond timeline. It works one way only; ConvertBack
 * throws.
 */
using System;
using System.Windows.Data;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.Timeline
{
    public class TimelineScrubberTicksConverter : IValueConverter
    {
        private readonly DateTime _startDateTime;
        public TimelineScrubberTicksConverter(DateTime startDateTime)
        {
            _startDateTime = startDateTime;
        }
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value must be a boxed long. Example: a value 15,000,000 ticks (1.5 s) after the
            // start gives 1500, and a value earlier than the start gives a negative result.
            var ticks = (long)value;

            var newDateTime = new DateTime(ticks);

            return newDateTime.Subtract(_startDateTime).TotalMilliseconds;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
