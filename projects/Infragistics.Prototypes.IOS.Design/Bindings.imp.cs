/*
 * Builds and caches two sets of binding definitions: one maps a model Picker onto a Label, the
 * other maps a model ProgressView onto the design ProgressView control. In each definition, one
 * delegate reads a source property while registering it as a dependency. Another delegate reads
 * the target value, and a setter registers the target property as bound before assigning it. Each
 * group is created on the first read of its property, then stored in a static field and reused.
 */
using Infragistics.Prototypes.IOS.Model;
using Infragistics.Models.Data.Bindings;
using Infragistics.Models.Data.Bindings.Evaluation;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.IOS.Design;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Primitives;
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Media;
using Color = System.Windows.Media.Color;
using FontStyle = Infragistics.Prototypes.Model.Views.Controls.FontStyle;
using TextAlignment = System.Windows.TextAlignment;
using Label = Infragistics.Prototypes.Controls.Label;

namespace Infragistics.Prototypes.IOS.Design
{
    public static partial class Bindings
    {
        /// <summary>
        /// Stays null until the first read of PickerContent and then holds the group for all later
        /// reads.
        /// </summary>
        private static DataBindingGroup<Picker, Label> _pickerContent;

        /// <summary>
        /// Stays null until the first read of ProgressViewContent and then holds that group.
        /// </summary>
        private static DataBindingGroup<ProgressView, global::Infragistics.Prototypes.IOS.Design.Controls.ProgressView> _progressViewContent;

        /// <summary>
        /// Gets the <see cref="DataBindingGroup{TSource, TTarget}"/> of bindings for the <see cref="Picker"/> type.
        /// </summary>
        public static DataBindingGroup<Picker, Label> PickerContent
        {
            get
            {
                // The definitions are built only when the cache is empty, so every later read
                // returns the same group instance.
                if (_pickerContent == null)
                {
                    // The last two type arguments of each definition give the source and target
                    // value types, such as a Color on the model and a Brush on the Label. The Text
                    // definition reads through Validate: only when the picker and its SelectedItem
                    // are both non-null does it read the item's Text. It registers dependencies on
                    // both SelectedItem and the item's Text, so a change to either one
                    // re-evaluates it. The single FontStyle source property feeds two targets,
                    // FontWeight and FontStyle, and Align feeds TextAlignment.
                    DataBindingDefinition[] definitions = new DataBindingDefinition[]
                    {
                       DataBindingDefinition.SourceToTarget<Picker, Label, string, Style>( null, null, (o, e) => e.RegisterDependency<Picker>( o, "Style" ).Style, o => o.Style, (o, e, v) => e.RegisterBoundProperty<Label>( o, null, "Style" ).Style = v ),

                       DataBindingDefinition.SourceToTarget<Picker, Label, string, string>( null, null, (o, e) => e.Validate( o != null && e.RegisterDependency<Picker>( o, "SelectedItem" ).SelectedItem != null, o, ( Picker o2, IConvertContext e2 ) => e2.RegisterDependency<PickerItem>( o2.SelectedItem, "Text" ).Text ), o => o.Text, (o, e, v) => e.RegisterBoundProperty<Label>( o, null, "Text" ).Text = v ),

                       DataBindingDefinition.SourceToTarget<Picker, Label, Color, Brush>( null, null, (o, e) => e.RegisterDependency<Picker>( o, "Foreground" ).Foreground, o => o.Foreground, (o, e, v) => e.RegisterBoundProperty<Label>( o, null, "Foreground" ).Foreground = v ),

                       DataBindingDefinition.SourceToTarget<Picker, Label, double, double>( null, null, (o, e) => e.RegisterDependency<Picker>( o, "FontSize" ).FontSize, o => o.FontSize, (o, e, v) => e.RegisterBoundProperty<Label>( o, null, "FontSize" ).FontSize = v ),

                       DataBindingDefinition.SourceToTarget<Picker, Label, string, System.Windows.Media.FontFamily>( null, null, (o, e) => e.RegisterDependency<Picker>( o, "FontFamily" ).FontFamily, o => o.FontFamily, (o, e, v) => e.RegisterBoundProperty<Label>( o, null, "FontFamily" ).FontFamily = v ),

                       DataBindingDefinition.SourceToTarget<Picker, Label, FontStyle, System.Windows.FontWeight>( null, null, (o, e) => e.RegisterDependency<Picker>( o, "FontStyle" ).FontStyle, o => o.FontWeight, (o, e, v) => e.RegisterBoundProperty<Label>( o, null, "FontWeight" ).FontWeight = v ),

                       DataBindingDefinition.SourceToTarget<Picker, Label, FontStyle, System.Windows.FontStyle>( null, null, (o, e) => e.RegisterDependency<Picker>( o, "FontStyle" ).FontStyle, o => o.FontStyle, (o, e, v) => e.RegisterBoundProperty<Label>( o, null, "FontStyle" ).FontStyle = v ),

                       DataBindingDefinition.SourceToTarget<Picker, Label, TextAlignment, System.Windows.TextAlignment>( null, null, (o, e) => e.RegisterDependency<Picker>( o, "Align" ).Align, o => o.TextAlignment, (o, e, v) => e.RegisterBoundProperty<Label>( o, null, "TextAlignment" ).TextAlignment = v ),

                    };
                   // The group is built from the array in the order listed above.
                   _pickerContent = new DataBindingGroup<Picker, Label>( definitions );
                }
               // Returns the cached group, whether it was just built or built on an earlier read.
               return _pickerContent;
            }
        }

        /// <summary>
        /// Gets the <see cref="DataBindingGroup{TSource, TTarget}"/> of bindings for the <see cref="ProgressView"/> type.
        /// </summary>
        public static DataBindingGroup<ProgressView, global::Infragistics.Prototypes.IOS.Design.Controls.ProgressView> ProgressViewContent
        {
            get
            {
                // Same lazy pattern as PickerContent: it is built once and then reused.
                if (_progressViewContent == null)
                {
                    // Value is the only TwoWay definition here. Both sides register a dependency
                    // on Value, and each setter registers and assigns Value on the opposite
                    // object, so a change on either side flows to the other. For example, setting
                    // the control's Value to 0.5 writes 0.5 into the model's Value. ProgressColor
                    // and TrackColor are one-way and land on ProgressBrush and TrackBrush, whose
                    // names differ from the source properties.
                    DataBindingDefinition[] definitions = new DataBindingDefinition[]
                    {
                        DataBindingDefinition.SourceToTarget<ProgressView, global::Infragistics.Prototypes.IOS.Design.Controls.ProgressView, string, Style>( null, null, (o, e) => e.RegisterDependency<ProgressView>( o, "Style" ).Style, o => o.Style, (o, e, v) => e.RegisterBoundProperty<global::Infragistics.Prototypes.IOS.Design.Controls.ProgressView>( o, null, "Style" ).Style = v ),

                        DataBindingDefinition.SourceToTarget<ProgressView, global::Infragistics.Prototypes.IOS.Design.Controls.ProgressView, Color, Brush>( null, null, (o, e) => e.RegisterDependency<ProgressView>( o, "Foreground" ).Foreground, o => o.Foreground, (o, e, v) => e.RegisterBoundProperty<global::Infragistics.Prototypes.IOS.Design.Controls.ProgressView>( o, null, "Foreground" ).Foreground = v ),

                        DataBindingDefinition.TwoWay<ProgressView, global::Infragistics.Prototypes.IOS.Design.Controls.ProgressView, double, double>( null, null, (o, e) => e.RegisterDependency<ProgressView>( o, "Value" ).Value, (o, e) => e.RegisterDependency<global::Infragistics.Prototypes.IOS.Design.Controls.ProgressView>( o, "Value" ).Value, (o, e, v) => e.RegisterBoundProperty<ProgressView>( e.RegisterDependency<ProgressView>( o, "Value" ), null, "Value" ).Value = v, (o, e, v) => e.RegisterBoundProperty<global::Infragistics.Prototypes.IOS.Design.Controls.ProgressView>( e.RegisterDependency<global::Infragistics.Prototypes.IOS.Design.Controls.ProgressView>( o, "Value" ), null, "Value" ).Value = v ),

                        DataBindingDefinition.SourceToTarget<ProgressView, global::Infragistics.Prototypes.IOS.Design.Controls.ProgressView, Color, Brush>( null, null, (o, e) => e.RegisterDependency<ProgressView>( o, "ProgressColor" ).ProgressColor, o => o.ProgressBrush, (o, e, v) => e.RegisterBoundProperty<global::Infragistics.Prototypes.IOS.Design.Controls.ProgressView>( o, null, "ProgressBrush" ).ProgressBrush = v ),

                        DataBindingDefinition.SourceToTarget<ProgressView, global::Infragistics.Prototypes.IOS.Design.Controls.ProgressView, Color, Brush>( null, null, (o, e) => e.RegisterDependency<ProgressView>( o, "TrackColor" ).TrackColor, o => o.TrackBrush, (o, e, v) => e.RegisterBoundProperty<global::Infragistics.Prototypes.IOS.Design.Controls.ProgressView>( o, null, "TrackBrush" ).TrackBrush = v ),
                    };
                    // Wraps the five definitions in one group typed on the model and control
                    // ProgressView types.
                    _progressViewContent = new DataBindingGroup<ProgressView, global::Infragistics.Prototypes.IOS.Design.Controls.ProgressView>( definitions );
                }
                // Later reads skip construction and return this same instance.
                return _progressViewContent;
            }
        }
    }
}
