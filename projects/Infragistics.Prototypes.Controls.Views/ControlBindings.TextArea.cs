/*
 * Lazily builds and caches one binding group that carries values from a TextArea model to a
 * WatermarkedTextBox view. Each property definition pairs three lambdas: one reads the source
 * value through the evaluation object's RegisterDependency call, one reads the current target
 * property, and one assigns the target after RegisterBoundProperty is called with that property's
 * name. The source and target value types differ in several pairs, such as Color to Brush and
 * string to FontFamily. Two further entries tie the focus and release-focus actions to subscribe
 * and unsubscribe handlers.
 */
using System.Windows;
using System.Windows.Media;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Bindings;
using Infragistics.Models.Data.Bindings.Evaluation;

using Infragistics.Prototypes.Model.Views.Controls;

namespace Infragistics.Prototypes.Controls.Views.Bindings
{
    public static partial class ControlBindings
    {
        /// <summary>
        /// Backing field for TextAreaContent; it stays null until the getter first runs and then
        /// holds the one group that every later read returns.
        /// </summary>
        private static DataBindingGroup<TextArea, WatermarkedTextBox> _textAreaContent;

        /// <summary>
        /// Shared binding group for TextArea-to-WatermarkedTextBox content; callers receive the
        /// same instance on each access after the first, so changes made to the group are seen by
        /// every user of this property.
        /// </summary>
        public static DataBindingGroup<TextArea, WatermarkedTextBox> TextAreaContent
        {
            get
            {
                // Only the first read, while the field is still null, constructs the definitions
                // array; later reads skip straight to the return.
                if (_textAreaContent == null)
                {
                    // Each SourceToTarget call's generic arguments are source type, target type,
                    // source value type, then target value type, so a pair like Color to Brush
                    // names both sides explicitly. In every setter lambda, the string passed to
                    // RegisterBoundProperty matches the target property being assigned, so
                    // renaming one without the other breaks that match. The model's FontStyle is
                    // read twice, feeding both FontWeight and FontStyle on the text box. The final
                    // two entries are SourceAction definitions rather than property mappings and
                    // carry the focus actions with their handler pairs.
                    _textAreaContent = new DataBindingGroup<
                        TextArea, 
                        WatermarkedTextBox>(new DataBindingDefinition[] {
                            // Style -> Style
                            DataBindingDefinition.SourceToTarget<TextArea, WatermarkedTextBox, string, System.Windows.Style>(
                                (o, e) => e.RegisterDependency(o, (p) => p.Style).Style, 
                                o => o.Style, 
                                (o, e, v) => e.RegisterBoundProperty(o, null, "Style").Style = v), 
                            // Text -> Text
                            DataBindingDefinition.SourceToTarget<TextArea, WatermarkedTextBox, string, string>(
                                (o, e) => e.RegisterDependency(o, (p) => p.Text).Text, 
                                o => o.Text, 
                                (o, e, v) => e.RegisterBoundProperty(o, null, "Text").Text = v), 
                            DataBindingDefinition.SourceToTarget<TextArea, WatermarkedTextBox, string, object>(
                                (o, e) => e.RegisterDependency(o, (p) => p.WatermarkText).WatermarkText, 
                                o => o.WatermarkText, 
                                (o, e, v) => e.RegisterBoundProperty(o, null, "WatermarkText").WatermarkText = v),
                            // Foreground -> Foreground
                            DataBindingDefinition.SourceToTarget<TextArea, WatermarkedTextBox, System.Windows.Media.Color, System.Windows.Media.Brush>(
                                (o, e) => e.RegisterDependency(o, (p) => p.Foreground).Foreground, 
                                o => o.Foreground, 
                                (o, e, v) => e.RegisterBoundProperty(o, null, "Foreground").Foreground = v), 
                            // Background -> Background
                            DataBindingDefinition.SourceToTarget<TextArea, WatermarkedTextBox, System.Windows.Media.Color, System.Windows.Media.Brush>(
                                (o, e) => e.RegisterDependency(o, (p) => p.Background).Background, 
                                o => o.Background, 
                                (o, e, v) => e.RegisterBoundProperty(o, null, "Background").Background = v), 
                            // FontSize -> FontSize
                            DataBindingDefinition.SourceToTarget<TextArea, WatermarkedTextBox, double, double>(
                                (o, e) => e.RegisterDependency(o, (p) => p.FontSize).FontSize, 
                                o => o.FontSize, 
                                (o, e, v) => e.RegisterBoundProperty(o, null, "FontSize").FontSize = v), 
                            // FontFamily -> FontFamily
                            DataBindingDefinition.SourceToTarget<TextArea, WatermarkedTextBox, string, System.Windows.Media.FontFamily>(
                                (o, e) => e.RegisterDependency(o, (p) => p.FontFamily).FontFamily, 
                                o => o.FontFamily, 
                                (o, e, v) => e.RegisterBoundProperty(o, null, "FontFamily").FontFamily = v), 
                            // FontStyle -> FontWeight
                            DataBindingDefinition.SourceToTarget<TextArea, WatermarkedTextBox, Infragistics.Prototypes.Model.Views.Controls.FontStyle, System.Windows.FontWeight>(
                                (o, e) => e.RegisterDependency(o, (p) => p.FontStyle).FontStyle, 
                                o => o.FontWeight, 
                                (o, e, v) => e.RegisterBoundProperty(o, null, "FontWeight").FontWeight = v), 
                            // FontStyle -> FontStyle
                            DataBindingDefinition.SourceToTarget<TextArea, WatermarkedTextBox, Infragistics.Prototypes.Model.Views.Controls.FontStyle, System.Windows.FontStyle>(
                                (o, e) => e.RegisterDependency(o, (p) => p.FontStyle).FontStyle, 
                                o => o.FontStyle, 
                                (o, e, v) => e.RegisterBoundProperty(o, null, "FontStyle").FontStyle = v), 
                            // Align -> TextAlignment
                            DataBindingDefinition.SourceToTarget<TextArea, WatermarkedTextBox, System.Windows.TextAlignment, System.Windows.TextAlignment>(
                                (o, e) => e.RegisterDependency(o, (p) => p.Align).Align, 
                                o => o.TextAlignment, 
                                (o, e, v) => e.RegisterBoundProperty(o, null, "TextAlignment").TextAlignment = v), 
                            // Border -> BorderBrush
                            DataBindingDefinition.SourceToTarget<TextArea, WatermarkedTextBox, System.Windows.Media.Color, System.Windows.Media.Brush>(
                                (o, e) => e.RegisterDependency(o, (p) => p.Border).Border, 
                                o => o.BorderBrush, 
                                (o, e, v) => e.RegisterBoundProperty(o, null, "BorderBrush").BorderBrush = v), 
                            // Focus
                            DataBindingDefinition.SourceAction<WatermarkedTextBox>(
                                TextBox.FocusAction, 
                                SubscribeWatermarkedTextBoxGotFocus1, 
                                UnsubscribeWatermarkedTextBoxGotFocus1), 
                            // ReleaseFocus
                            DataBindingDefinition.SourceAction<WatermarkedTextBox>(
                                TextBox.ReleaseFocusAction, 
                                SubscribeWatermarkedTextBoxLostFocus1, 
                                UnsubscribeWatermarkedTextBoxLostFocus1) });
                }
                // Returns the cached group, which is the newly built one on the first call.
                return _textAreaContent;
            }
        }
    }
}
