/*
 * Lazily builds and caches a group of twelve one-way binding definitions that carry properties
 * from the iOS 7 date picker model onto the design-surface date picker control. Each definition
 * pairs a source reader on the model with a reader and a writer on the control, and registers the
 * property names involved through the evaluation object passed to each lambda. Several model
 * values have a different type from the control property they feed, such as string to Style or
 * Color to Brush, and the type arguments of each definition name the two types separately.
 */
namespace Infragistics.Prototypes.IOS.Design {
    using System;
    using System.Windows;
    using System.Windows.Media;
    using Infragistics.Models.Data.Bindings;
    using Infragistics.Models.Data.Bindings.Evaluation;
    using DatePicker = Infragistics.Prototypes.IOS.Model.IOS7.DatePicker;
    using ctl = Infragistics.Prototypes.IOS.Design.Controls;
    public static partial class BindingsIOS7 {
        public static DataBindingGroup<DatePicker, ctl::DatePicker> DatePickerContent {
            get {
                // The group is built only while the cached field still holds its default value, so
                // every later read returns the same instance.
                if (default(DataBindingGroup<DatePicker, ctl::DatePicker>) == _datePickerContent) {
                    var definitions = new DataBindingDefinition[12];
                    // The group is constructed before any slot is filled; the assignments below go
                    // into the same array object handed to it here.
                    _datePickerContent = new DataBindingGroup<DatePicker, ctl::DatePicker>(definitions);
                    // In each definition the source lambda registers the named model property as a
                    // dependency before reading it. The setter registers the named control
                    // property as bound before writing v. The two leading null arguments are the
                    // same in all twelve definitions.
                    definitions[0] = DataBindingDefinition.SourceToTarget<DatePicker, ctl::DatePicker, string, Style>(null, null, (o, e) => e.RegisterDependency(o, "Style").Style, (t) => t.Style, (o, e, v) => e.RegisterBoundProperty(o, null, "Style").Style = v);
                    definitions[1] = DataBindingDefinition.SourceToTarget<DatePicker, ctl::DatePicker, string, string>(null, null, (o, e) => e.RegisterDependency(o, "Text").Text, (t) => t.Text, (o, e, v) => e.RegisterBoundProperty(o, null, "Text").Text = v);
                    definitions[2] = DataBindingDefinition.SourceToTarget<DatePicker, ctl::DatePicker, System.Windows.Media.Color, Brush>(null, null, (o, e) => e.RegisterDependency(o, "Foreground").Foreground, (t) => t.Foreground, (o, e, v) => e.RegisterBoundProperty(o, null, "Foreground").Foreground = v);
                    definitions[3] = DataBindingDefinition.SourceToTarget<DatePicker, ctl::DatePicker, double, double>(null, null, (o, e) => e.RegisterDependency(o, "FontSize").FontSize, (t) => t.FontSize, (o, e, v) => e.RegisterBoundProperty(o, null, "FontSize").FontSize = v);
                    definitions[4] = DataBindingDefinition.SourceToTarget<DatePicker, ctl::DatePicker, string, FontFamily>(null, null, (o, e) => e.RegisterDependency(o, "FontFamily").FontFamily, (t) => t.FontFamily, (o, e, v) => e.RegisterBoundProperty(o, null, "FontFamily").FontFamily = v);
                    // Definitions 5 to 7 all read the one model FontStyle value. They feed three
                    // separate control properties: FontWeight, FontStyle and TextDecorations.
                    definitions[5] = DataBindingDefinition.SourceToTarget<DatePicker, ctl::DatePicker, Infragistics.Prototypes.Model.Views.Controls.FontStyle, FontWeight>(null, null, (o, e) => e.RegisterDependency(o, "FontStyle").FontStyle, (t) => t.FontWeight, (o, e, v) => e.RegisterBoundProperty(o, null, "FontWeight").FontWeight = v);
                    definitions[6] = DataBindingDefinition.SourceToTarget<DatePicker, ctl::DatePicker, Infragistics.Prototypes.Model.Views.Controls.FontStyle, FontStyle>(null, null, (o, e) => e.RegisterDependency(o, "FontStyle").FontStyle, (t) => t.FontStyle, (o, e, v) => e.RegisterBoundProperty(o, null, "FontStyle").FontStyle = v);
                    definitions[7] = DataBindingDefinition.SourceToTarget<DatePicker, ctl::DatePicker, Infragistics.Prototypes.Model.Views.Controls.FontStyle, TextDecorationCollection>(null, null, (o, e) => e.RegisterDependency(o, "FontStyle").FontStyle, (t) => t.TextDecorations, (o, e, v) => e.RegisterBoundProperty(o, null, "TextDecorations").TextDecorations = v);
                    // The model property is named Align, but the registered target name is
                    // TextAlignment; each side registers its own property name.
                    definitions[8] = DataBindingDefinition.SourceToTarget<DatePicker, ctl::DatePicker, System.Windows.TextAlignment, TextAlignment>(null, null, (o, e) => e.RegisterDependency(o, "Align").Align, (t) => t.TextAlignment, (o, e, v) => e.RegisterBoundProperty(o, null, "TextAlignment").TextAlignment = v);
                    definitions[9] = DataBindingDefinition.SourceToTarget<DatePicker, ctl::DatePicker, bool, bool>(null, null, (o, e) => e.RegisterDependency(o, "DisplayCurrentDate").DisplayCurrentDate, (t) => t.DisplayCurrentDate, (o, e, v) => e.RegisterBoundProperty(o, null, "DisplayCurrentDate").DisplayCurrentDate = v);
                    definitions[10] = DataBindingDefinition.SourceToTarget<DatePicker, ctl::DatePicker, Infragistics.Prototypes.IOS.Model.DatePickerFormat, Infragistics.Prototypes.IOS.Model.DatePickerFormat>(null, null, (o, e) => e.RegisterDependency(o, "Format").Format, (t) => t.Format, (o, e, v) => e.RegisterBoundProperty(o, null, "Format").Format = v);
                    definitions[11] = DataBindingDefinition.SourceToTarget<DatePicker, ctl::DatePicker, DateTime, DateTime>(null, null, (o, e) => e.RegisterDependency(o, "DateTime").DateTime, (t) => t.DateTime, (o, e, v) => e.RegisterBoundProperty(o, null, "DateTime").DateTime = v);
                }
                // The same cached group is returned whether it was just built or already existed.
                return _datePickerContent;
            }
        }
    }

}
