/*
 * Turns a false value into a WPF DoubleCollection parsed from the converter parameter, for example
 * as a dash pattern; a true or non-bool value, or a missing parameter, gives null.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace Infragistics.Prototypes.Documents.Adorners
{
    public class BooleanToDoubleCollectionConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is bool && (bool)value == false && parameter != null)
            {
                var collection = new DoubleCollection();
                //converter param has this format "4 1"

                var strings = parameter.ToString().Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
                double result;
                foreach (string s in strings)
                {
                    // A token that fails to parse is skipped, so "4 x 1" still gives {4, 1}.
                    if(double.TryParse(s, out result))
                        collection.Add(result);
                }

                return collection;
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
