/*
 * Maps true to Visible and false to Collapsed, and maps back Visible to true and anything else to
 * false.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace CALTADEX.GUI {
  public class BooleanToVisibilityConverter : IValueConverter {
    /// <summary>
    /// A value that is not a bool throws on the cast.
    /// </summary>
    public object? Convert(object? value, Type targetType, object? parameter, System.Globalization.CultureInfo? culture) => (bool)value! ? Visibility.Visible : Visibility.Collapsed;
    public object? ConvertBack(object? value, Type targetType, object? parameter, System.Globalization.CultureInfo? culture) => (Visibility)value! == Visibility.Visible;
  }
}
