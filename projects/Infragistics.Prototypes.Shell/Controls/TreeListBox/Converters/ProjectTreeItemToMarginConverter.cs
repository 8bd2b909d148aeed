/*
 * Converts a ProjectTreeItemViewModel into a left margin proportional to its depth, which is the
 * number of Parent links up to the root. For example, an item with two ancestors and a parameter
 * of "16" gets Thickness(32, 0, 0, 0). It returns null when the value is not such an item or the
 * parameter does not parse as an integer.
 */
#region Using directives

using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;

#endregion

namespace Infragistics.Prototypes.Shell.Controls.TreeListBox.Converters
{
  public class ProjectTreeItemToMarginConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      ProjectTreeItemViewModel tree = value as ProjectTreeItemViewModel;

      int indentation;

      if (tree != null && int.TryParse(parameter.ToString(), out indentation))
      {
        int level = 0;

        while (tree.Parent != null)
        {
          level++;
          tree = tree.Parent;
        }
        return new Thickness(level * indentation, 0, 0, 0);
      }
      return null;
    }

    /// <summary>
    /// Returns the incoming value unchanged.
    /// </summary>
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      return value;
    }
  }
}
