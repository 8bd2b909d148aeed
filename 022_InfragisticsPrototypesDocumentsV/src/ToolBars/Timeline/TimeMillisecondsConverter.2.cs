/*
 * Turns an integer millisecond count into display text for a binding, using whole seconds for
 * non-zero values and a separate text for zero; converting back returns null.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.Timeline
{
    public class TimeMillisecondsConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The unboxing cast needs a boxed int; a long or null here throws.
            var milliseconds = (int)value;
            if (milliseconds != 0)
            {
                // Integer division truncates, so 1999 gives 1 second and 999 gives 0.
                return SR.TimeInSeconds(milliseconds / 1000);
            }
            else
            {
                return SR.ZeroSeconds;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
