/*
 * Converts a DateTime tick count into the milliseconds elapsed since a start time fixed at
 * construction, returned as a double; converting back throws NotSupportedException.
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

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value must be a boxed long counting 100-nanosecond ticks.
            long ticks = (long)value;
            var currentDateTime = new DateTime(ticks);
            // Example: a start at tick 0 and a value of 15,000,000 ticks give 1500.0. Times before
            // the start give negative results.
            return currentDateTime.Subtract(_startDateTime).TotalMilliseconds;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
