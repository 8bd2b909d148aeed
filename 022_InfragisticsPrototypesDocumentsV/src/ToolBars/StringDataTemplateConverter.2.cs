/*
 * Converts a string key into a DataTemplate looked up in the application resources; it only works
 * one way.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace Infragistics.Prototypes.Documents.Views.ToolBars
{
    public class StringDataTemplateConverter : IValueConverter
    {
        public ResourceDictionary ResourceDictionary { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }
            // Returns null for a null value, for a missing key or for a resource that is not a
            // DataTemplate.
            return Application.Current.Resources[value.ToString()] as DataTemplate;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only one-way bindings are supported; ConvertBack always throws.
            throw new NotSupportedException();
        }
    }
}
