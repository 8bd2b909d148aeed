/*
 * Builds two cached groups of binding definitions that copy properties from iOS design-model
 * objects onto the controls that draw them: a Picker onto a Label, and a model ProgressView onto
 * the design ProgressView control. Each property getter builds its group once, on the first read,
 * and returns the stored group on every later read. Each definition pairs a source reader with a
 * target reader and a target writer. The reader and writer also call methods on the evaluation
 * context that name the property being read or written. Every definition passes null for the
 * remaining optional arguments.
 */
namespace Infragistics.Prototypes.IOS.Design
{
    using Infragistics;
    using Infragistics.Models.Data.Bindings;
    using Infragistics.Models.Data.Bindings.Evaluation;
    using Infragistics.Prototypes.Controls;
    using Infragistics.Prototypes.IOS.Design.Controls;
    using Infragistics.Prototypes.IOS.Model;
    using Infragistics.Prototypes.Model.Views;
    using Infragistics.Prototypes.Model.Views.Controls;
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Media;
    
    public static partial class Bindings
    {
        /// <summary>
        /// Group that shows a Picker's selected item as a Label's text and carries the Picker's
        /// style, colour, font and alignment over to that Label.
        /// </summary>
        public static DataBindingGroup<Infragistics.Prototypes.IOS.Model.Picker, Infragistics.Prototypes.Controls.Label> PickerContent
        {
            get
            {
                // Builds the group only while the cached field is null, so every later read
                // returns the same instance.
                if (_pickerContent == null)
                {
                    // The array size must match the number of slots filled below: eight, indexed 0
                    // to 7.
                    Infragistics.Models.Data.Bindings.DataBindingDefinition[] bindings = new Infragistics.Models.Data.Bindings.DataBindingDefinition[8];
                    // The field is set to the new group before the slots are filled, but the
                    // getter only returns after all eight slots are assigned.
                    _pickerContent = new Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.Picker, Infragistics.Prototypes.Controls.Label>(bindings);
                    // The source value is typed as a string and the target as a Style. No
                    // conversion appears in these lambdas, so any translation between the two
                    // types happens outside them.
                    bindings[0] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.Picker, Infragistics.Prototypes.Controls.Label, System.String, System.Windows.Style>(null, null,
                        (o, e) => e.RegisterDependency<Infragistics.Prototypes.IOS.Model.Picker>(o, "Style").Style,
                        o => o.Style,
                        (o, e, v) => { e.RegisterBoundProperty<Infragistics.Prototypes.Controls.Label>(o, null, "Style").Style = v; },
                        null, null);
                    // Text comes from the selected item rather than from the Picker. The condition
                    // short-circuits, so when the Picker is null, SelectedItem is not read and no
                    // dependency on it is registered. The projection runs only when the condition
                    // holds, and then it also registers the item's own Text as a dependency. A
                    // later change to the item's text is therefore tracked, as well as a change in
                    // which item is selected.
                    bindings[1] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.Picker, Infragistics.Prototypes.Controls.Label, System.String, System.String>(null, null,
                        (o, e) => e.Validate<Infragistics.Prototypes.IOS.Model.Picker, System.String>(
                            o != null && e.RegisterDependency<Infragistics.Prototypes.IOS.Model.Picker>(o, "SelectedItem").SelectedItem != null,
                            o,
                            (picker, context) => context.RegisterDependency<Infragistics.Prototypes.IOS.Model.PickerItem>(picker.SelectedItem, "Text").Text),
                        o => o.Text,
                        (o, e, v) => { e.RegisterBoundProperty<Infragistics.Prototypes.Controls.Label>(o, null, "Text").Text = v; },
                        null, null);
                    // Source value is a Color and target value is a Brush. The same pairing is
                    // used for the ProgressView's foreground, progress and track colours.
                    bindings[2] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.Picker, Infragistics.Prototypes.Controls.Label, System.Windows.Media.Color, System.Windows.Media.Brush>(null, null,
                        (o, e) => e.RegisterDependency<Infragistics.Prototypes.IOS.Model.Picker>(o, "Foreground").Foreground,
                        o => o.Foreground,
                        (o, e, v) => { e.RegisterBoundProperty<Infragistics.Prototypes.Controls.Label>(o, null, "Foreground").Foreground = v; },
                        null, null);
                    // Font size passes through with the same type, double, on both sides.
                    bindings[3] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.Picker, Infragistics.Prototypes.Controls.Label, System.Double, System.Double>(null, null,
                        (o, e) => e.RegisterDependency<Infragistics.Prototypes.IOS.Model.Picker>(o, "FontSize").FontSize,
                        o => o.FontSize,
                        (o, e, v) => { e.RegisterBoundProperty<Infragistics.Prototypes.Controls.Label>(o, null, "FontSize").FontSize = v; },
                        null, null);
                    // The font family is read as a string and written as a FontFamily.
                    bindings[4] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.Picker, Infragistics.Prototypes.Controls.Label, System.String, System.Windows.Media.FontFamily>(null, null,
                        (o, e) => e.RegisterDependency<Infragistics.Prototypes.IOS.Model.Picker>(o, "FontFamily").FontFamily,
                        o => o.FontFamily,
                        (o, e, v) => { e.RegisterBoundProperty<Infragistics.Prototypes.Controls.Label>(o, null, "FontFamily").FontFamily = v; },
                        null, null);
                    // Reads the model's FontStyle but writes the Label's FontWeight. The target
                    // name given to RegisterBoundProperty is FontWeight, matching the property
                    // actually written.
                    bindings[5] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.Picker, Infragistics.Prototypes.Controls.Label, Infragistics.Prototypes.Model.Views.Controls.FontStyle, System.Windows.FontWeight>(null, null,
                        (o, e) => e.RegisterDependency<Infragistics.Prototypes.IOS.Model.Picker>(o, "FontStyle").FontStyle,
                        o => o.FontWeight,
                        (o, e, v) => { e.RegisterBoundProperty<Infragistics.Prototypes.Controls.Label>(o, null, "FontWeight").FontWeight = v; },
                        null, null);
                    // Reads the same model FontStyle property as the previous slot, so one model
                    // value drives two Label properties: weight and style.
                    bindings[6] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.Picker, Infragistics.Prototypes.Controls.Label, Infragistics.Prototypes.Model.Views.Controls.FontStyle, System.Windows.FontStyle>(null, null,
                        (o, e) => e.RegisterDependency<Infragistics.Prototypes.IOS.Model.Picker>(o, "FontStyle").FontStyle,
                        o => o.FontStyle,
                        (o, e, v) => { e.RegisterBoundProperty<Infragistics.Prototypes.Controls.Label>(o, null, "FontStyle").FontStyle = v; },
                        null, null);
                    // Maps the model's Align property to TextAlignment. Both sides use
                    // TextAlignment, so the source and target types are the same.
                    bindings[7] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.Picker, Infragistics.Prototypes.Controls.Label, System.Windows.TextAlignment, System.Windows.TextAlignment>(null, null,
                        (o, e) => e.RegisterDependency<Infragistics.Prototypes.IOS.Model.Picker>(o, "Align").Align,
                        o => o.TextAlignment,
                        (o, e, v) => { e.RegisterBoundProperty<Infragistics.Prototypes.Controls.Label>(o, null, "TextAlignment").TextAlignment = v; },
                        null, null);
                }
                // Returns the cached group, which was either built just above or built on an
                // earlier call.
                return _pickerContent;
            }
        }
        /// <summary>
        /// Group that binds a model ProgressView to the design ProgressView control: style,
        /// foreground, value, progress colour and track colour.
        /// </summary>
        public static DataBindingGroup<Infragistics.Prototypes.IOS.Model.ProgressView, Infragistics.Prototypes.IOS.Design.Controls.ProgressView> ProgressViewContent
        {
            get
            {
                // Same lazy pattern as PickerContent. The group is created once and kept in its
                // field.
                if (_progressViewContent == null)
                {
                    // Five definitions are built. Only slot 2 is two-way; all the others copy from
                    // model to control.
                    Infragistics.Models.Data.Bindings.DataBindingDefinition[] bindings = new Infragistics.Models.Data.Bindings.DataBindingDefinition[5];
                    _progressViewContent = new Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.ProgressView, Infragistics.Prototypes.IOS.Design.Controls.ProgressView>(bindings);
                    // Style is read from the model as a string and written to the control as a
                    // Style.
                    bindings[0] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.ProgressView, Infragistics.Prototypes.IOS.Design.Controls.ProgressView, System.String, System.Windows.Style>(null, null,
                        (o, e) => e.RegisterDependency<Infragistics.Prototypes.IOS.Model.ProgressView>(o, "Style").Style,
                        o => o.Style,
                        (o, e, v) => { e.RegisterBoundProperty<Infragistics.Prototypes.IOS.Design.Controls.ProgressView>(o, null, "Style").Style = v; },
                        null, null);
                    bindings[1] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.ProgressView, Infragistics.Prototypes.IOS.Design.Controls.ProgressView, System.Windows.Media.Color, System.Windows.Media.Brush>(null, null,
                        (o, e) => e.RegisterDependency<Infragistics.Prototypes.IOS.Model.ProgressView>(o, "Foreground").Foreground,
                        o => o.Foreground,
                        (o, e, v) => { e.RegisterBoundProperty<Infragistics.Prototypes.IOS.Design.Controls.ProgressView>(o, null, "Foreground").Foreground = v; },
                        null, null);
                    // Value is a double on both sides, and this definition can carry it in either
                    // direction. Each setter first registers a dependency on the object's Value
                    // and then registers the same object as the bound Value property before
                    // assigning. This differs from the one-way slots, whose setters register only
                    // the bound property.
                    bindings[2] = DataBindingDefinition.TwoWay<Infragistics.Prototypes.IOS.Model.ProgressView, Infragistics.Prototypes.IOS.Design.Controls.ProgressView, System.Double, System.Double>(null, null,
                        (o, e) => e.RegisterDependency<Infragistics.Prototypes.IOS.Model.ProgressView>(o, "Value").Value,
                        (o, e) => e.RegisterDependency<Infragistics.Prototypes.IOS.Design.Controls.ProgressView>(o, "Value").Value,
                        (o, e, v) => { e.RegisterBoundProperty<Infragistics.Prototypes.IOS.Model.ProgressView>(e.RegisterDependency<Infragistics.Prototypes.IOS.Model.ProgressView>(o, "Value"), null, "Value").Value = v; },
                        (o, e, v) => { e.RegisterBoundProperty<Infragistics.Prototypes.IOS.Design.Controls.ProgressView>(e.RegisterDependency<Infragistics.Prototypes.IOS.Design.Controls.ProgressView>(o, "Value"), null, "Value").Value = v; },
                        null, null);
                    // The model's ProgressColor feeds the control's ProgressBrush. The property
                    // names differ on the two sides, so the name passed to each register call must
                    // match the side it is used on.
                    bindings[3] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.ProgressView, Infragistics.Prototypes.IOS.Design.Controls.ProgressView, System.Windows.Media.Color, System.Windows.Media.Brush>(null, null,
                        (o, e) => e.RegisterDependency<Infragistics.Prototypes.IOS.Model.ProgressView>(o, "ProgressColor").ProgressColor,
                        o => o.ProgressBrush,
                        (o, e, v) => { e.RegisterBoundProperty<Infragistics.Prototypes.IOS.Design.Controls.ProgressView>(o, null, "ProgressBrush").ProgressBrush = v; },
                        null, null);
                    // TrackColor on the model becomes TrackBrush on the control, following the
                    // same Color-to-Brush pattern as the foreground and progress colours.
                    bindings[4] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.ProgressView, Infragistics.Prototypes.IOS.Design.Controls.ProgressView, System.Windows.Media.Color, System.Windows.Media.Brush>(null, null,
                        (o, e) => e.RegisterDependency<Infragistics.Prototypes.IOS.Model.ProgressView>(o, "TrackColor").TrackColor,
                        o => o.TrackBrush,
                        (o, e, v) => { e.RegisterBoundProperty<Infragistics.Prototypes.IOS.Design.Controls.ProgressView>(o, null, "TrackBrush").TrackBrush = v; },
                        null, null);
                }
                // Returns the cached group, which was either built just above or built on an
                // earlier call.
                return _progressViewContent;
            }
        }
    }
}
