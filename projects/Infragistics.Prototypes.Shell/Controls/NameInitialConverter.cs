/*
 * Value converter that turns a bound value into its first character in upper case, for showing a
 * single initial; null or empty text yields null, and converting back is not supported.
 */
using System;
using System.Windows.Data;

namespace Infragistics.Prototypes.Shell.Controls
{
  public class NameInitialConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      var str = value == null ? null : value.ToString();
      if (String.IsNullOrEmpty(str))
      {
        return null;
      }
      return str.Substring(0, 1).ToUpper();
    }

    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      throw new NotImplementedException();
    }
  }
}
