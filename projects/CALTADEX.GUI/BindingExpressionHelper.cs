/*
 * Follows a binding's dotted path by reflection from the bound data item to the final property.
 * Returns the description of that property's DisplayAttribute, or null when there is no data item
 * or no such attribute.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Reflection;
using System.ComponentModel.DataAnnotations;
using System.IO.IsolatedStorage;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows.Ink;

namespace CALTADEX.GUI {
  public static class BindingExpressionHelper {
    /// <summary>
    /// Возвращает текст, описывающий привязанное к свойству полю
    /// </summary>
    public static string? GetDescription(this BindingExpression Binding) {
      if (Binding.DataItem == null) return null;
      var names = Binding.ParentBinding.Path.Path.Split('.');

      var prop = Binding.DataItem.GetType().GetProperty(names[0])!;
      // Each segment is looked up on the declared type of the previous property. For
      // "Address.City", Address is found on the data item's type and City on Address's property
      // type.
      for (int i = 1; i < names.Length; i++) prop = prop.PropertyType.GetProperty(names[i])!;

      // Attributes are not inherited, and only the first match is used.
      var attrs = prop.GetCustomAttributes(typeof(DisplayAttribute), false);
      if (attrs.Length == 0) return null;

      return ((DisplayAttribute)attrs[0]).GetDescription();
    }
  }
}
