using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Primitives;

namespace Infragistics.Prototypes.Formats.Balsamiq
{
  /// <summary>
  /// Class BalsamiqPropertyConverter.
  /// </summary>
  internal abstract class BalsamiqPropertyConverter
  {
    /// <summary>
    /// Converts and assigns the specified target object.
    /// </summary>
    /// <param name="targetObject">The target object.</param>
    /// <param name="value">The value.</param>
    public abstract void ConvertAndAssign(Control targetObject, object value);
  }

  /// <summary>
  /// Class ListBoxBorderStyleConverter.
  /// </summary>
  internal class ListBoxBorderStyleConverter : BalsamiqPropertyConverter
  {
    /// <summary>
    /// Converts and assigns the specified target object.
    /// </summary>
    /// <param name="targetObject">The target object.</param>
    /// <param name="value">The value.</param>
    public override void ConvertAndAssign(Control targetObject, object value)
    {
      // A null value throws NullReferenceException here.
      var s = value.ToString();
      var listBox = targetObject as ListBox;

      // Only "none" (thickness 0) and "square" (thickness 1) are accepted. Any other value throws
      // ArgumentException carrying that value. The target must be a ListBox.
      switch (s)
      {
        case "none":
          listBox.BorderThickness = new Thickness(0);
          break;
        case "square":
          listBox.BorderThickness = new Thickness(1);
          break;
        default:
          throw new System.ArgumentException("borderStyle : " + s);
      }
    }
  }
}
