/*
 * Builds, on first request, one cached group of eight one-way bindings that copy values from a
 * Picker model onto a Label control. Each binding has three parts: a getter reads a Picker
 * property and registers it by name as a dependency, getProperty reads the matching Label
 * property, and setProperty registers the Label property by name before writing it. After the
 * first build, later reads return the same group instance.
 */
using System.Windows;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.IOS.Model.IOS7;

namespace Infragistics.Prototypes.IOS.Design
{
    public static partial class BindingsIOS7
    {
        /// <summary>
        /// Typed with Picker as source and Label as target, so every mapping in the group pairs a
        /// Picker read with a Label write.
        /// </summary>
        public static Infragistics.Models.Data.Bindings.DataBindingGroup<global::Infragistics.Prototypes.IOS.Model.IOS7.Picker, global::Infragistics.Prototypes.Controls.Label> PickerContent
        {
            get
            {
                // The group is built only while the backing field is null, so the eight
                // definitions are created once per type rather than once per access.
                if (_pickerContent == null)
                {
                    // The array size of eight must match the highest slot index plus one: slots 0
                    // to 7 are filled below, and adding a mapping needs a larger array.
                    var mappings =
                        new Infragistics.Models.Data.Bindings.DataBindingDefinition[8];
                    // The array is handed to the group before any of its slots are filled, and the
                    // field is assigned at this point too.
                    _pickerContent =
                        new Infragistics.Models.Data.Bindings.DataBindingGroup<global::Infragistics.Prototypes.IOS.Model.IOS7.Picker, global::Infragistics.Prototypes.Controls.Label>(
                            mappings
                        );
                    // Copies the Picker's string Style onto the Label's WPF Style property. No
                    // converter is supplied, and the same pattern holds for every mapping here.
                    mappings[0] =
                        Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<
                            global::Infragistics.Prototypes.IOS.Model.IOS7.Picker,
                            global::Infragistics.Prototypes.Controls.Label,
                            string, 
                            System.Windows.Style>(
                            sourceSample: null, 
                            targetSample: null, 
                            getter: (o, e) => (e.RegisterDependency(o, "Style").Style), 
                            getProperty: (o) => (o.Style), 
                            setProperty: (o, e, v) => (e.RegisterBoundProperty(o, null, "Style").Style = v), 
                            converter: null
                        );
                    // The condition checks that the picker and its SelectedItem are both non-null
                    // before the nested lambda reads SelectedItem.Text. The getter registers two
                    // dependencies: SelectedItem on the picker and Text on the selected item. If
                    // either is null, the nested read is not reached through this condition.
                    mappings[1] =
                        Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<
                            global::Infragistics.Prototypes.IOS.Model.IOS7.Picker,
                            global::Infragistics.Prototypes.Controls.Label,
                            string, 
                            string>(
                            sourceSample: null, 
                            targetSample: null, 
                            getter: (o, e) => (e.Validate(o != null && e.RegisterDependency(o, "SelectedItem").SelectedItem != null, o, (o2, e2) => (e2.RegisterDependency(o2.SelectedItem, "Text").Text))), 
                            getProperty: (o) => (o.Text), 
                            setProperty: (o, e, v) => (e.RegisterBoundProperty(o, null, "Text").Text = v), 
                            converter: null
                        );
                    // Pairs a source Color with a target Brush, so the source and target types
                    // differ here, as they do for Style and FontFamily.
                    mappings[2] =
                        Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<
                            global::Infragistics.Prototypes.IOS.Model.IOS7.Picker,
                            global::Infragistics.Prototypes.Controls.Label,
                            System.Windows.Media.Color, 
                            System.Windows.Media.Brush>(
                            sourceSample: null, 
                            targetSample: null, 
                            getter: (o, e) => (e.RegisterDependency(o, "Foreground").Foreground), 
                            getProperty: (o) => (o.Foreground), 
                            setProperty: (o, e, v) => (e.RegisterBoundProperty(o, null, "Foreground").Foreground = v), 
                            converter: null
                        );
                    // FontSize is a double on both sides, and the value passes straight through.
                    mappings[3] =
                        Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<
                            global::Infragistics.Prototypes.IOS.Model.IOS7.Picker,
                            global::Infragistics.Prototypes.Controls.Label,
                            double, 
                            double>(
                            sourceSample: null, 
                            targetSample: null, 
                            getter: (o, e) => (e.RegisterDependency(o, "FontSize").FontSize), 
                            getProperty: (o) => (o.FontSize), 
                            setProperty: (o, e, v) => (e.RegisterBoundProperty(o, null, "FontSize").FontSize = v), 
                            converter: null
                        );
                    // A string font family name from the Picker is bound to the Label's FontFamily
                    // object.
                    mappings[4] =
                        Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<
                            global::Infragistics.Prototypes.IOS.Model.IOS7.Picker,
                            global::Infragistics.Prototypes.Controls.Label,
                            string, 
                            System.Windows.Media.FontFamily>(
                            sourceSample: null, 
                            targetSample: null, 
                            getter: (o, e) => (e.RegisterDependency(o, "FontFamily").FontFamily), 
                            getProperty: (o) => (o.FontFamily), 
                            setProperty: (o, e, v) => (e.RegisterBoundProperty(o, null, "FontFamily").FontFamily = v), 
                            converter: null
                        );
                    // This getter reads the Picker's FontStyle, not a weight property, and writes
                    // the result to the Label's FontWeight. Slot 6 reads the same FontStyle
                    // source, so one source property feeds two target properties.
                    mappings[5] =
                        Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<
                            global::Infragistics.Prototypes.IOS.Model.IOS7.Picker,
                            global::Infragistics.Prototypes.Controls.Label,
                            Infragistics.Prototypes.Model.Views.Controls.FontStyle, 
                            System.Windows.FontWeight>(
                            sourceSample: null, 
                            targetSample: null, 
                            getter: (o, e) => (e.RegisterDependency(o, "FontStyle").FontStyle), 
                            getProperty: (o) => (o.FontWeight), 
                            setProperty: (o, e, v) => (e.RegisterBoundProperty(o, null, "FontWeight").FontWeight = v), 
                            converter: null
                        );
                    // Reads the same FontStyle source as slot 5, but writes the Label's WPF
                    // FontStyle property. The source and target types share a name but come from
                    // different namespaces.
                    mappings[6] =
                        Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<
                            global::Infragistics.Prototypes.IOS.Model.IOS7.Picker,
                            global::Infragistics.Prototypes.Controls.Label,
                            Infragistics.Prototypes.Model.Views.Controls.FontStyle, 
                            System.Windows.FontStyle>(
                            sourceSample: null, 
                            targetSample: null, 
                            getter: (o, e) => (e.RegisterDependency(o, "FontStyle").FontStyle), 
                            getProperty: (o) => (o.FontStyle), 
                            setProperty: (o, e, v) => (e.RegisterBoundProperty(o, null, "FontStyle").FontStyle = v), 
                            converter: null
                        );
                    // The source property is named Align and the target is TextAlignment. Both are
                    // System.Windows.TextAlignment, so the names differ while the value type is
                    // the same.
                    mappings[7] =
                        Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<
                            global::Infragistics.Prototypes.IOS.Model.IOS7.Picker,
                            global::Infragistics.Prototypes.Controls.Label,
                            System.Windows.TextAlignment, 
                            System.Windows.TextAlignment>(
                            sourceSample: null, 
                            targetSample: null, 
                            getter: (o, e) => (e.RegisterDependency(o, "Align").Align), 
                            getProperty: (o) => (o.TextAlignment), 
                            setProperty: (o, e, v) => (e.RegisterBoundProperty(o, null, "TextAlignment").TextAlignment = v), 
                            converter: null
                        );
                }
                // Returns the cached group, so every caller after the first gets the same instance
                // and the same eight definitions.
                return _pickerContent;
            }
        }
    }
}
