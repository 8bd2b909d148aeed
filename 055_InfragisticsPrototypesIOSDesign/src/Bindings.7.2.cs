/*
 * Builds and caches, as part of the static partial Bindings class, one group of twelve binding
 * definitions that pair a model-side DatePicker with a design-side DatePicker control. The
 * DatePickerContent property creates the group on its first read and stores it in a static field.
 * Later reads return that stored group instead of building another. Each definition supplies the
 * source and target types, then three lambdas: one registers a named dependency and reads a value,
 * one reads a value directly from its argument, and one registers a bound property and assigns a
 * value. The last two arguments of every definition are null.
 */
namespace Infragistics.Prototypes.IOS.Design
{
    using Infragistics.Models.Data.Bindings;
    
    public static partial class Bindings
    {
        /// <summary>
        /// The definitions appear in a fixed order: Style, Text, Foreground, FontSize, FontFamily,
        /// FontWeight, FontStyle, TextDecorations, TextAlignment, DisplayCurrentDate, Format,
        /// DateTime. Every property name passed to RegisterDependency or RegisterBoundProperty is
        /// written with nameof, so renaming a referenced member updates the string, and removing
        /// one stops the build. When adding a definition, copy an existing one so that the
        /// dependency name, the getter and the setter name stay in step.
        /// </summary>
        public static DataBindingGroup<Infragistics.Prototypes.IOS.Model.DatePicker, Infragistics.Prototypes.IOS.Design.Controls.DatePicker> DatePickerContent
        {
            // The getter has no arguments and no other side effect besides filling the static
            // field on the first read.
            get
            {
                // The null test is the only thing that decides whether to build. Once the field
                // holds a group, this branch is skipped and construction cost is paid again only
                // if something sets the field back to null.
                if (_datePickerContent == null)
                {
                    // In each SourceToTarget call, the two default(...) arguments carry only their
                    // types, which fix the source and target generic types. The third argument
                    // calls e.RegisterDependency with o and a property name, then reads that
                    // property from the returned object. The fourth reads the same kind of value
                    // straight from o. The fifth calls e.RegisterBoundProperty with o, a null
                    // second argument and a property name, then assigns v to that property on the
                    // returned object. For example, in the Format entry, the dependency name and
                    // the bound-property name both resolve to "Format", the plain getter reads
                    // o.Format, and the setter writes Format = v. The group constructor receives
                    // all twelve definitions in one call.
                    _datePickerContent = new DataBindingGroup<Infragistics.Prototypes.IOS.Model.DatePicker, Infragistics.Prototypes.IOS.Design.Controls.DatePicker>(
                        DataBindingDefinition.SourceToTarget(
                            default(Infragistics.Prototypes.IOS.Model.DatePicker),
                            default(Infragistics.Prototypes.IOS.Design.Controls.DatePicker),
                            (o, e) => e.RegisterDependency(o, nameof(Infragistics.Prototypes.Model.Views.Control.Style)).Style,
                            (o) => o.Style,
                            (o, e, v) => e.RegisterBoundProperty(o, null, nameof(Infragistics.Prototypes.Model.Views.Control.Style)).Style = v,
                            null,
                            null),
                        DataBindingDefinition.SourceToTarget(
                            default(Infragistics.Prototypes.IOS.Model.DatePicker),
                            default(Infragistics.Prototypes.IOS.Design.Controls.DatePicker),
                            (o, e) => e.RegisterDependency(o, nameof(Infragistics.Prototypes.Model.Views.Controls.Label.Text)).Text,
                            (o) => o.Text,
                            (o, e, v) => e.RegisterBoundProperty(o, null, nameof(Infragistics.Prototypes.Model.Views.Controls.Label.Text)).Text = v,
                            null,
                            null),
                        DataBindingDefinition.SourceToTarget(
                            default(Infragistics.Prototypes.IOS.Model.DatePicker),
                            default(Infragistics.Prototypes.IOS.Design.Controls.DatePicker),
                            (o, e) => e.RegisterDependency(o, nameof(Infragistics.Prototypes.Model.Views.Controls.Text.Foreground)).Foreground,
                            (o) => o.Foreground,
                            (o, e, v) => e.RegisterBoundProperty(o, null, nameof(Infragistics.Prototypes.Model.Views.Controls.Text.Foreground)).Foreground = v,
                            null,
                            null),
                        DataBindingDefinition.SourceToTarget(
                            default(Infragistics.Prototypes.IOS.Model.DatePicker),
                            default(Infragistics.Prototypes.IOS.Design.Controls.DatePicker),
                            (o, e) => e.RegisterDependency(o, nameof(Infragistics.Prototypes.Model.Views.Controls.Text.FontSize)).FontSize,
                            (o) => o.FontSize,
                            (o, e, v) => e.RegisterBoundProperty(o, null, nameof(Infragistics.Prototypes.Model.Views.Controls.Text.FontSize)).FontSize = v,
                            null,
                            null),
                        DataBindingDefinition.SourceToTarget(
                            default(Infragistics.Prototypes.IOS.Model.DatePicker),
                            default(Infragistics.Prototypes.IOS.Design.Controls.DatePicker),
                            (o, e) => e.RegisterDependency(o, nameof(Infragistics.Prototypes.Model.Views.Controls.Text.FontFamily)).FontFamily,
                            (o) => o.FontFamily,
                            (o, e, v) => e.RegisterBoundProperty(o, null, nameof(Infragistics.Prototypes.Model.Views.Controls.Text.FontFamily)).FontFamily = v,
                            null,
                            null),
                        DataBindingDefinition.SourceToTarget(
                            default(Infragistics.Prototypes.IOS.Model.DatePicker),
                            default(Infragistics.Prototypes.IOS.Design.Controls.DatePicker),
                            (o, e) => e.RegisterDependency(o, nameof(Infragistics.Prototypes.Model.Views.Controls.Text.FontStyle)).FontStyle,
                            (o) => o.FontWeight,
                            (o, e, v) => e.RegisterBoundProperty(o, null, nameof(Infragistics.Prototypes.IOS.Design.Controls.DatePicker.FontWeight)).FontWeight = v,
                            null,
                            null),
                        DataBindingDefinition.SourceToTarget(
                            default(Infragistics.Prototypes.IOS.Model.DatePicker),
                            default(Infragistics.Prototypes.IOS.Design.Controls.DatePicker),
                            (o, e) => e.RegisterDependency(o, nameof(Infragistics.Prototypes.Model.Views.Controls.Text.FontStyle)).FontStyle,
                            (o) => o.FontStyle,
                            (o, e, v) => e.RegisterBoundProperty(o, null, nameof(Infragistics.Prototypes.Model.Views.Controls.Text.FontStyle)).FontStyle = v,
                            null,
                            null),
                        DataBindingDefinition.SourceToTarget(
                            default(Infragistics.Prototypes.IOS.Model.DatePicker),
                            default(Infragistics.Prototypes.IOS.Design.Controls.DatePicker),
                            (o, e) => e.RegisterDependency(o, nameof(Infragistics.Prototypes.Model.Views.Controls.Text.FontStyle)).FontStyle,
                            (o) => o.TextDecorations,
                            (o, e, v) => e.RegisterBoundProperty(o, null, nameof(Infragistics.Prototypes.IOS.Design.Controls.DatePicker.TextDecorations)).TextDecorations = v,
                            null,
                            null),
                        DataBindingDefinition.SourceToTarget(
                            default(Infragistics.Prototypes.IOS.Model.DatePicker),
                            default(Infragistics.Prototypes.IOS.Design.Controls.DatePicker),
                            (o, e) => e.RegisterDependency(o, nameof(Infragistics.Prototypes.Model.Views.Controls.Label.Align)).Align,
                            (o) => o.TextAlignment,
                            (o, e, v) => e.RegisterBoundProperty(o, null, nameof(Infragistics.Prototypes.IOS.Design.Controls.DatePicker.TextAlignment)).TextAlignment = v,
                            null,
                            null),
                        DataBindingDefinition.SourceToTarget(
                            default(Infragistics.Prototypes.IOS.Model.DatePicker),
                            default(Infragistics.Prototypes.IOS.Design.Controls.DatePicker),
                            (o, e) => e.RegisterDependency(o, nameof(Infragistics.Prototypes.IOS.Model.DatePicker.DisplayCurrentDate)).DisplayCurrentDate,
                            (o) => o.DisplayCurrentDate,
                            (o, e, v) => e.RegisterBoundProperty(o, null, nameof(Infragistics.Prototypes.IOS.Design.Controls.DatePicker.DisplayCurrentDate)).DisplayCurrentDate = v,
                            null,
                            null),
                        DataBindingDefinition.SourceToTarget(
                            default(Infragistics.Prototypes.IOS.Model.DatePicker),
                            default(Infragistics.Prototypes.IOS.Design.Controls.DatePicker),
                            (o, e) => e.RegisterDependency(o, nameof(Infragistics.Prototypes.IOS.Model.DatePicker.Format)).Format,
                            (o) => o.Format,
                            (o, e, v) => e.RegisterBoundProperty(o, null, nameof(Infragistics.Prototypes.IOS.Design.Controls.DatePicker.Format)).Format = v,
                            null,
                            null),
                        DataBindingDefinition.SourceToTarget(
                            default(Infragistics.Prototypes.IOS.Model.DatePicker),
                            default(Infragistics.Prototypes.IOS.Design.Controls.DatePicker),
                            (o, e) => e.RegisterDependency(o, nameof(Infragistics.Prototypes.IOS.Model.DatePicker.DateTime)).DateTime,
                            (o) => o.DateTime,
                            (o, e, v) => e.RegisterBoundProperty(o, null, nameof(Infragistics.Prototypes.IOS.Design.Controls.DatePicker.DateTime)).DateTime = v,
                            null,
                            null)
                    );
                }
                // Callers receive the stored group reference rather than a fresh group, so all
                // readers after the first share the object built above.
                return _datePickerContent;
            }
        }
    }
}
