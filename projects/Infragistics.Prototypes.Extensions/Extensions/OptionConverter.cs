/*
 * Maps a bound value to a configured option, for use in XAML bindings; the options are filled as
 * the element's content, and only one-way conversion is supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace Infragistics.Prototypes.Extensions
{
    /// <summary>
    /// Converts a value to the option stored under it (or under its text), else to Default.
    /// </summary>
    [ContentProperty("Options")]
    public class OptionConverter : IValueConverter
    {
        private readonly Map _options = new Map();

        public Map Options
        {
            get { return _options; }
        }

        public object Default { get; set; }

        public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            object option;
            // Tries the value itself first and then its text, so a key written as text in XAML
            // still matches an enum value; a null value, or one with no match, gives Default.
            if (value != null && (_options.TryGetValue(value, out option) || _options.TryGetValue(value.ToString(), out option)))
                return option;
            return Default;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
