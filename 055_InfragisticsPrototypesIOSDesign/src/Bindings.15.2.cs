/*
 * Lazily builds and caches a binding group that ties a TextField model to a WatermarkedTextBox
 * control. Eleven definitions each pair one model property with one control property: they read
 * the model through the evaluation so the read is registered as a dependency, and write the
 * control through RegisterBoundProperty. The last two definitions link the model's focus and
 * release-focus actions to the matching control methods. Later reads of the property return the
 * same cached group.
 */
namespace Infragistics.Prototypes.IOS.Design
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using Infragistics.Prototypes.Controls;
    using Infragistics.Prototypes.IOS.Model;
    using Infragistics.Prototypes.Model.Views.Controls;
    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Bindings;
    using Infragistics.Models.Data.Bindings.Evaluation;

    /// <summary>
    /// Contains bindings between transfer types and control types.
    /// </summary>
    public static partial class Bindings
    {
        /// <summary>
        /// Binds TextField to Control.
        /// </summary>
        public static DataBindingGroup<TextField, WatermarkedTextBox> TextFieldContent
        {
            // The group is created only while the cached field is null, so every call after the
            // first returns that same instance without rebuilding any definitions.
            get
            {
                if (_textFieldContent == null)
                {
                    // The array size has to equal the number of slots filled below, indices 0
                    // through 12. Adding a binding without raising this count throws
                    // IndexOutOfRangeException when the new slot is assigned.
                    DataBindingDefinition[] definitions = new DataBindingDefinition[13];
                    // The group is created and cached before any slot is assigned, and the
                    // definitions are then written into this same array.
                    _textFieldContent = new DataBindingGroup<TextField, WatermarkedTextBox>(definitions);
                    // In each SourceToTarget call, the third and fourth type arguments are the
                    // model-side and control-side value types, here string and Style. The first
                    // lambda reads the model, the second reads the control, and the third assigns
                    // the control. The string passed to RegisterDependency or
                    // RegisterBoundProperty names the property that each lambda actually reads or
                    // writes.
                    definitions[0] = DataBindingDefinition.SourceToTarget<TextField, WatermarkedTextBox, string, Style>(
                            null,
                            null,
                            (TextField o, DataEvaluation e) => e.RegisterDependency(o, "Style").Style,
                            o => o.Style,
                            (o, e, v) => e.RegisterBoundProperty(o, null, "Style").Style = v,
                            null,
                            null);
                    definitions[1] = DataBindingDefinition.SourceToTarget<TextField, WatermarkedTextBox, string, string>(
                            null,
                            null,
                            (TextField o, DataEvaluation e) => e.RegisterDependency(o, "Text").Text,
                            o => o.Text,
                            (o, e, v) => e.RegisterBoundProperty(o, null, "Text").Text = v,
                            null,
                            null);
                    definitions[2] = DataBindingDefinition.SourceToTarget<TextField, WatermarkedTextBox, string, object>(
                            null,
                            null,
                            (TextField o, DataEvaluation e) => e.RegisterDependency(o, "WatermarkText").WatermarkText,
                            o => o.WatermarkText,
                            (o, e, v) => e.RegisterBoundProperty(o, null, "WatermarkText").WatermarkText = v,
                            null,
                            null);
                    // Color values on the model side are paired with Brush on the control side, as
                    // are Background and Border below.
                    definitions[3] = DataBindingDefinition.SourceToTarget<TextField, WatermarkedTextBox, Color, Brush>(
                            null,
                            null,
                            (TextField o, DataEvaluation e) => e.RegisterDependency(o, "Foreground").Foreground,
                            o => o.Foreground,
                            (o, e, v) => e.RegisterBoundProperty(o, null, "Foreground").Foreground = v,
                            null,
                            null);
                    definitions[4] = DataBindingDefinition.SourceToTarget<TextField, WatermarkedTextBox, Color, Brush>(
                            null,
                            null,
                            (TextField o, DataEvaluation e) => e.RegisterDependency(o, "Background").Background,
                            o => o.Background,
                            (o, e, v) => e.RegisterBoundProperty(o, null, "Background").Background = v,
                            null,
                            null);
                    definitions[5] = DataBindingDefinition.SourceToTarget<TextField, WatermarkedTextBox, double, double>(
                            null,
                            null,
                            (TextField o, DataEvaluation e) => e.RegisterDependency(o, "FontSize").FontSize,
                            o => o.FontSize,
                            (o, e, v) => e.RegisterBoundProperty(o, null, "FontSize").FontSize = v,
                            null,
                            null);
                    definitions[6] = DataBindingDefinition.SourceToTarget<TextField, WatermarkedTextBox, string, FontFamily>(
                            null,
                            null,
                            (TextField o, DataEvaluation e) => e.RegisterDependency(o, "FontFamily").FontFamily,
                            o => o.FontFamily,
                            (o, e, v) => e.RegisterBoundProperty(o, null, "FontFamily").FontFamily = v,
                            null,
                            null);
                    // The model's FontStyle is read here but written to the control's FontWeight.
                    // The next definition reads the same model property again, so a single
                    // FontStyle value drives both weight and style on the control.
                    definitions[7] = DataBindingDefinition.SourceToTarget<TextField, WatermarkedTextBox, Infragistics.Prototypes.Model.Views.Controls.FontStyle, FontWeight>(
                            null,
                            null,
                            (TextField o, DataEvaluation e) => e.RegisterDependency(o, "FontStyle").FontStyle,
                            o => o.FontWeight,
                            (o, e, v) => e.RegisterBoundProperty(o, null, "FontWeight").FontWeight = v,
                            null,
                            null);
                    definitions[8] = DataBindingDefinition.SourceToTarget<TextField, WatermarkedTextBox, Infragistics.Prototypes.Model.Views.Controls.FontStyle, System.Windows.FontStyle>(
                            null,
                            null,
                            (TextField o, DataEvaluation e) => e.RegisterDependency(o, "FontStyle").FontStyle,
                            o => o.FontStyle,
                            (o, e, v) => e.RegisterBoundProperty(o, null, "FontStyle").FontStyle = v,
                            null,
                            null);
                    // The property names differ between the two sides: the model's Align is read
                    // and registered as "Align", while the control's TextAlignment is written and
                    // registered as "TextAlignment".
                    definitions[9] = DataBindingDefinition.SourceToTarget<TextField, WatermarkedTextBox, TextAlignment, TextAlignment>(
                            null,
                            null,
                            (TextField o, DataEvaluation e) => e.RegisterDependency(o, "Align").Align,
                            o => o.TextAlignment,
                            (o, e, v) => e.RegisterBoundProperty(o, null, "TextAlignment").TextAlignment = v,
                            null,
                            null);
                    // The model's Border colour becomes the control's BorderBrush, and each side
                    // registers under its own property name.
                    definitions[10] = DataBindingDefinition.SourceToTarget<TextField, WatermarkedTextBox, Color, Brush>(
                            null,
                            null,
                            (TextField o, DataEvaluation e) => e.RegisterDependency(o, "Border").Border,
                            o => o.BorderBrush,
                            (o, e, v) => e.RegisterBoundProperty(o, null, "BorderBrush").BorderBrush = v,
                            null,
                            null);
                    // Unlike the entries above, this one maps a model action rather than a
                    // property. When FocusAction is raised, the first delegate calls Focus on the
                    // control argument, and the second delegate does nothing.
                    definitions[11] = DataBindingDefinition.SourceAction<WatermarkedTextBox>(
                            Infragistics.Prototypes.Model.Views.Controls.TextBox.FocusAction,
                            (o, e) => e.Focus(),
                            (o, e) => { });
                    // This pairs ReleaseFocusAction with the control's ReleaseFocus method in the
                    // same way, again with an empty second delegate.
                    definitions[12] = DataBindingDefinition.SourceAction<WatermarkedTextBox>(
                            Infragistics.Prototypes.Model.Views.Controls.TextBox.ReleaseFocusAction,
                            (o, e) => e.ReleaseFocus(),
                            (o, e) => { });
                }

                // Because the field was assigned before the slots were filled, this returns the
                // fully populated cached group on the first call and on every later one.
                return _textFieldContent;
            }
        }
    }
}
