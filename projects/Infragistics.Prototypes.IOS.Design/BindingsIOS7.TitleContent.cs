/*
 * Builds, once, a shared data binding group that copies nine values from a Model.IOS7.Title model
 * onto a Prototypes.Controls.Label control, flowing only from source to target. Each definition
 * pairs a source value type with a target value type, such as Color with Brush or string with
 * FontFamily, and supplies three lambdas: one reads the model value, one reads the label's current
 * value, and one assigns the label property. The finished group is cached in the _titleContent
 * field and returned by the TitleContent getter. The model's FontStyle value feeds three label
 * properties: FontWeight, FontStyle and TextDecorations.
 */
using System.Windows;
namespace Infragistics.Prototypes.IOS.Design
{
using System.Windows;
using System.Windows.Media;
using Infragistics.Models.Data.Bindings;

    /// <summary>
    /// Represents a factory type that provides a way to create <see cref="DataBindingGroup"/> instances that can be used to define a common data binding for controls of a specific platform.
    /// </summary>
    public static partial class BindingsIOS7
    {
        /// <summary>
        /// Gets a <see cref="DataBindingGroup"/> instance that defines the data bindings for view instances of kind TitleContent.
        /// </summary>
        public static DataBindingGroup<Model.IOS7.Title, Prototypes.Controls.Label> TitleContent
        {
            // The first read builds the group; every later read returns that same cached instance.
            get
            {
                // An "is object" test is false only for null, so this branch runs only while the
                // field is still unset.
                if ((_titleContent is object) == false)
                {
                    // In each definition the third lambda registers the named model property with
                    // e before reading it, the fourth reads the label's current value, and the
                    // fifth registers the named label property with e before assigning v to it.
                    // The name strings are the only link between a lambda and its registration, so
                    // renaming a property on either side means updating the matching string by
                    // hand; for example, the source "Align" feeds the target "TextAlignment". The
                    // FontStyle dependency appears in three definitions, each writing a different
                    // label property.
                    _titleContent = new DataBindingGroup<Model.IOS7.Title, Prototypes.Controls.Label>(DataBindingDefinition.SourceToTarget<Model.IOS7.Title, Prototypes.Controls.Label, string, Style>(
                        null,
                        null,
                        (o, e) => e.RegisterDependency<Model.IOS7.Title>(o, @"Style").Style,
                        o => o.Style,
                        (o, e, v) => e.RegisterBoundProperty<Prototypes.Controls.Label>(o, null, @"Style").Style = v
                    ), DataBindingDefinition.SourceToTarget<Model.IOS7.Title, Prototypes.Controls.Label, string, string>(
                        null,
                        null,
                        (o, e) => e.RegisterDependency<Model.IOS7.Title>(o, @"Text").Text,
                        o => o.Text,
                        (o, e, v) => e.RegisterBoundProperty<Prototypes.Controls.Label>(o, null, @"Text").Text = v
                    ), DataBindingDefinition.SourceToTarget<Model.IOS7.Title, Prototypes.Controls.Label, Color, Brush>(
                        null,
                        null,
                        (o, e) => e.RegisterDependency<Model.IOS7.Title>(o, @"Foreground").Foreground,
                        o => o.Foreground,
                        (o, e, v) => e.RegisterBoundProperty<Prototypes.Controls.Label>(o, null, @"Foreground").Foreground = v
                    ), DataBindingDefinition.SourceToTarget<Model.IOS7.Title, Prototypes.Controls.Label, double, double>(
                        null,
                        null,
                        (o, e) => e.RegisterDependency<Model.IOS7.Title>(o, @"FontSize").FontSize,
                        o => o.FontSize,
                        (o, e, v) => e.RegisterBoundProperty<Prototypes.Controls.Label>(o, null, @"FontSize").FontSize = v
                    ), DataBindingDefinition.SourceToTarget<Model.IOS7.Title, Prototypes.Controls.Label, string, FontFamily>(
                        null,
                        null,
                        (o, e) => e.RegisterDependency<Model.IOS7.Title>(o, @"FontFamily").FontFamily,
                        o => o.FontFamily,
                        (o, e, v) => e.RegisterBoundProperty<Prototypes.Controls.Label>(o, null, @"FontFamily").FontFamily = v
                    ), DataBindingDefinition.SourceToTarget<Model.IOS7.Title, Prototypes.Controls.Label, Prototypes.Model.Views.Controls.FontStyle, FontWeight>(
                        null,
                        null,
                        (o, e) => e.RegisterDependency<Model.IOS7.Title>(o, @"FontStyle").FontStyle,
                        o => o.FontWeight,
                        (o, e, v) => e.RegisterBoundProperty<Prototypes.Controls.Label>(o, null, @"FontWeight").FontWeight = v
                    ), DataBindingDefinition.SourceToTarget<Model.IOS7.Title, Prototypes.Controls.Label, Prototypes.Model.Views.Controls.FontStyle, FontStyle>(
                        null,
                        null,
                        (o, e) => e.RegisterDependency<Model.IOS7.Title>(o, @"FontStyle").FontStyle,
                        o => o.FontStyle,
                        (o, e, v) => e.RegisterBoundProperty<Prototypes.Controls.Label>(o, null, @"FontStyle").FontStyle = v
                    ), DataBindingDefinition.SourceToTarget<Model.IOS7.Title, Prototypes.Controls.Label, Prototypes.Model.Views.Controls.FontStyle, TextDecorationCollection>(
                        null,
                        null,
                        (o, e) => e.RegisterDependency<Model.IOS7.Title>(o, @"FontStyle").FontStyle,
                        o => o.TextDecorations,
                        (o, e, v) => e.RegisterBoundProperty<Prototypes.Controls.Label>(o, null, @"TextDecorations").TextDecorations = v
                    ), DataBindingDefinition.SourceToTarget<Model.IOS7.Title, Prototypes.Controls.Label, TextAlignment, TextAlignment>(
                        null,
                        null,
                        (o, e) => e.RegisterDependency<Model.IOS7.Title>(o, @"Align").Align,
                        o => o.TextAlignment,
                        (o, e, v) => e.RegisterBoundProperty<Prototypes.Controls.Label>(o, null, @"TextAlignment").TextAlignment = v
                    ));
                }
                // All callers share this one group object, so any change made to it is seen
                // everywhere TitleContent is used.
                return _titleContent;
            }
        }
    }
}
