using System;
using System.Globalization;
using System.Windows.Data;

namespace Infragistics.Prototypes.Documents.Adorners
{
    /// <summary>
    /// Only false with a parameter that parses gives the parameter value, for example "0.3" gives
    /// 0.3. True, null, non-bool or unparsable input all give 1. Parsing uses the current culture.
    /// </summary>
    public class BooleanToDoubleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            //If the converter is given False and also decided to define a value for "false" we'll give that value.
            double result;
            if(value is bool && (bool)value == false && parameter!=null && double.TryParse(parameter.ToString(), out result))
            {
                return result;
            }

            //otherwise by default return 1
            return 1;
        }
        

        /// <summary>
        /// ConvertBack passes the value through unchanged.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
