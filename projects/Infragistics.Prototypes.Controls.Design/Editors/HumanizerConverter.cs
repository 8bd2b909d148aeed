using System;
using System.Windows.Data;
using System.Globalization;
using Humanizer;

namespace Infragistics.Prototypes.Controls.Design.Editors
{
    /// <summary>
    /// HumanizerConverter takes a date and returns a readable version.
    /// </summary>
    public class HumanizerConverter : IValueConverter
    {
        /// <summary>
        /// Converts the specified value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns></returns>
        public object Convert(object value, Type targetType,
          object parameter, CultureInfo culture)
        {
            // Anything that is not a DateTime, including null, passes through unchanged.
            if (value is DateTime)
            {
                // Humanized text is upper-cased, for example "TODAY" or "3 DAYS AGO".
                return Humanize((DateTime)value).ToUpper();
            }
            else
            {
                return value;
            }
        }

        /// <summary>
        /// The ConvertBack method is not used and just returns the original object.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns></returns>
        public object ConvertBack(object value, Type targetType,
          object parameter, CultureInfo culture)
        {
            return value;
        }

        /// <summary>
        /// Humanizes the specified date time.
        /// </summary>
        /// <param name="dateTime">The date time to humanize.</param>
        /// <returns></returns>
        private static string Humanize(DateTime dateTime)
        {
            var dateTimeNow = DateTime.Now;
            var dateTimeToday = dateTimeNow.Date;
            // Local calendar days are compared, so the time of day never matters for today and
            // yesterday.
            var dateTimeArg = dateTime.ToLocalTime().Date;

            if (dateTimeArg == dateTimeToday)
            {
                return "today";
            }
            else if (dateTimeArg == dateTimeToday.AddDays(-1))
            {
                return "yesterday";
            }
            else
            {
                // Older or future dates go to Humanizer with utcDate set to true; the invariant
                // culture keeps the wording in its default language.
                return dateTime.Humanize(true, culture: CultureInfo.InvariantCulture);
            }
        }
    }
}
