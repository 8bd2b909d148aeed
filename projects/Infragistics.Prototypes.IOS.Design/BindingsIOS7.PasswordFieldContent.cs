/*
 * Lazily builds and caches the binding group that maps an IOS7 PasswordField model onto a WPF
 * PasswordBox, covering style, password, watermark, colors, fonts and border. Each definition uses
 * named arguments and gives only sourceFunc, targetFunc and targetAction, so the other parameters
 * take their defaults. Sources pass the model through e.RegisterDependency with a property name,
 * and targets assign through e.RegisterBoundProperty. The group is created on the first read of
 * PasswordFieldContent and reused afterwards.
 */
using System.CodeDom.Compiler;
using System.Windows.Controls;
using Infragistics.Models.Data.Bindings;
using Infragistics.Models.Data.Bindings.Evaluation;
using Infragistics.Prototypes.Controls.Design.Commons;
using Infragistics.Prototypes.Controls.Views.Bindings;
using Infragistics.Prototypes.IOS.Model.IOS7;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Primitives;
using FontStyle = Infragistics.Prototypes.Model.Views.Controls.FontStyle;

namespace Infragistics.Prototypes.IOS.Design {
  public static partial class BindingsIOS7 {

    /// <summary>
    /// Cache for the group, null until PasswordFieldContent is first read.
    /// </summary>
    private static DataBindingGroup<PasswordField, PasswordBox> _passwordFieldContent;

    public static DataBindingGroup<PasswordField, PasswordBox> PasswordFieldContent {
      get {
        if (_passwordFieldContent == null) {
          // Ten slots for definitions 0 to 9; the length must keep pace with the highest index
          // filled, and any unfilled slot stays null.
          var definitions = new DataBindingDefinition[10];
          // The group wraps the array before the definitions are assigned into it below.
          _passwordFieldContent = new DataBindingGroup<PasswordField, PasswordBox>(definitions);
          definitions[0] = DataBindingDefinition.SourceToTarget<PasswordField, PasswordBox, string, System.Windows.Style>(
              sourceFunc: (o, e) => e.RegisterDependency(o, "Style").Style,
              targetFunc: (o) => o.Style,
              targetAction: (o, e, v) => e.RegisterBoundProperty(o, null, "Style").Style = v
            );
          definitions[1] = DataBindingDefinition.SourceToTarget<PasswordField, PasswordBox, string, string>(
              sourceFunc: (o, e) => e.RegisterDependency(o, "Password").Password,
              targetFunc: (o) => o.Password,
              targetAction: (o, e, v) => e.RegisterBoundProperty(o, null, "Password").Password = v
            );
          // PasswordBox has no WatermarkText property of its own, so the value is read and written
          // through ViewsControlAttachedProperties, and RegisterBoundProperty receives that owner
          // type instead of null.
          definitions[2] = DataBindingDefinition.SourceToTarget<PasswordField, PasswordBox, string, string>(
              sourceFunc: (o, e) => e.RegisterDependency(o, "WatermarkText").WatermarkText,
              targetFunc: (o) => ViewsControlAttachedProperties.GetWatermarkText(o),
              targetAction: (o, e, v) => ViewsControlAttachedProperties.SetWatermarkText(e.RegisterBoundProperty(o, typeof(ViewsControlAttachedProperties), "WatermarkText"), v)
            );
          // The foreground Brush comes from BindingsHelper.CalculateBorderColor applied to the
          // registered IsEnabled and Foreground values, the same helper that definition 9 uses for
          // the border.
          definitions[3] = DataBindingDefinition.SourceToTarget<PasswordField, PasswordBox, Color, System.Windows.Media.Brush>(
              sourceFunc: (o, e) => BindingsHelper.CalculateBorderColor(e.RegisterDependency(o, "IsEnabled").IsEnabled, e.RegisterDependency(o, "Foreground").Foreground),
              targetFunc: (o) => o.Foreground,
              targetAction: (o, e, v) => e.RegisterBoundProperty(o, null, "Foreground").Foreground = v
            );
          definitions[4] = DataBindingDefinition.SourceToTarget<PasswordField, PasswordBox, Color, System.Windows.Media.Brush>(
              sourceFunc: (o, e) => e.RegisterDependency(o, "Background").Background,
              targetFunc: (o) => o.Background,
              targetAction: (o, e, v) => e.RegisterBoundProperty(o, null, "Background").Background = v
            );
          definitions[5] = DataBindingDefinition.SourceToTarget<PasswordField, PasswordBox, double, double>(
              sourceFunc: (o, e) => e.RegisterDependency(o, "FontSize").FontSize,
              targetFunc: (o) => o.FontSize,
              targetAction: (o, e, v) => e.RegisterBoundProperty(o, null, "FontSize").FontSize = v
            );
          definitions[6] = DataBindingDefinition.SourceToTarget<PasswordField, PasswordBox, string, System.Windows.Media.FontFamily>(
              sourceFunc: (o, e) => e.RegisterDependency(o, "FontFamily").FontFamily,
              targetFunc: (o) => o.FontFamily,
              targetAction: (o, e, v) => e.RegisterBoundProperty(o, null, "FontFamily").FontFamily = v
            );
          // The single model FontStyle is written to FontWeight here and to FontStyle in the next
          // definition.
          definitions[7] = DataBindingDefinition.SourceToTarget<PasswordField, PasswordBox, FontStyle, System.Windows.FontWeight>(
              sourceFunc: (o, e) => e.RegisterDependency(o, "FontStyle").FontStyle,
              targetFunc: (o) => o.FontWeight,
              targetAction: (o, e, v) => e.RegisterBoundProperty(o, null, "FontWeight").FontWeight = v
            );
          definitions[8] = DataBindingDefinition.SourceToTarget<PasswordField, PasswordBox, FontStyle, System.Windows.FontStyle>(
              sourceFunc: (o, e) => e.RegisterDependency(o, "FontStyle").FontStyle,
              targetFunc: (o) => o.FontStyle,
              targetAction: (o, e, v) => e.RegisterBoundProperty(o, null, "FontStyle").FontStyle = v
            );
          // Border color combines IsEnabled with the model's Border value, and the result goes to
          // BorderBrush, registered under that name.
          definitions[9] = DataBindingDefinition.SourceToTarget<PasswordField, PasswordBox, Color, System.Windows.Media.Brush>(
              sourceFunc: (o, e) => BindingsHelper.CalculateBorderColor(e.RegisterDependency(o, "IsEnabled").IsEnabled, e.RegisterDependency(o, "Border").Border),
              targetFunc: (o) => o.BorderBrush,
              targetAction: (o, e, v) => e.RegisterBoundProperty(o, null, "BorderBrush").BorderBrush = v
            );
        }
        // Returns the cached group; after the first call no definitions are rebuilt.
        return _passwordFieldContent;
      }
    }
  }
}
