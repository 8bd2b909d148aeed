/*
 * One-way binding converter that picks a single entry out of a dictionary of property values,
 * using the converter parameter as the name of the property to look up.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace Infragistics.Prototypes.IOS.Design.EditableProperties
{

    public class ValueAssignmentConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object propertyName, CultureInfo culture)
        {
            var dictionary = (Dictionary<Infragistics.Models.Data.DataProperty, object>)value;
            // string.Equals(object) matches only when the parameter is a string ordinally equal to
            // the key's Name; with no match, FirstOrDefault yields the default key.
            var propertyInfo = dictionary.Keys.FirstOrDefault(p => p.Name.Equals(propertyName));
            return dictionary[propertyInfo];
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
