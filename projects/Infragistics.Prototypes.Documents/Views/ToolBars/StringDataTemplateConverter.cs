/*
 * One-way WPF converter that turns a value into the DataTemplate registered under that value's
 * string form.
 */
#region Using directives

using System;
using System.Windows;
using System.Windows.Data;

#endregion

namespace Infragistics.Prototypes.Documents.Views.ToolBars
{
    public class StringDataTemplateConverter : IValueConverter
    {
        public ResourceDictionary ResourceDictionary { get; set; }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }

            // The key is looked up in Application.Current.Resources. A missing key or a
            // non-DataTemplate resource yields null.
            return Application.Current.Resources[value.ToString()] as DataTemplate;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Converting back is not supported.
            throw new NotSupportedException();
        }
    }

}
