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
        /// Built once on first read of TextAreaContent and kept for later reads. The check and
        /// assignment are not locked, so two threads reading the property together could each build
        /// their own group.
        /// </summary>
        private static DataBindingGroup<TextArea, WatermarkedTextBox> _textAreaContent;

        /// <summary>
        /// Lists how each property of a TextArea in the model is carried onto a WatermarkedTextBox.
        /// Every value binding runs from the model to the control and never back, so typing in the
        /// box does not write to the model through this group. The two action bindings pass
        /// requests to take or release focus on to the control.
        /// </summary>
        public static DataBindingGroup<TextArea, WatermarkedTextBox> TextAreaContent
        {
            get
            {
                if (_textAreaContent == null)
                {
                    // In each SourceToTarget definition the first lambda registers the model
                    // property as a dependency and reads it, so a change to that property re-runs
                    // the binding. The second lambda reads the current value on the control. The
                    // third registers the control property as bound and writes the value to it.
                    _textAreaContent = new DataBindingGroup<
                        TextArea, 
                        WatermarkedTextBox>(
                            // Style -> Style
                            DataBindingDefinition.SourceToTarget(
                                (o, e) => e.RegisterDependency(o, (p) => p.Style).Style, 
                                o => o.Style, 
                                (o, e, v) => e.RegisterBoundProperty(o).Style = v), 
                            // Text -> Text
                            DataBindingDefinition.SourceToTarget(
                                (o, e) => e.RegisterDependency(o, (p) => p.Text).Text, 
                                o => o.Text, 
                                (o, e, v) => e.RegisterBoundProperty(o).Text = v), 
                            DataBindingDefinition.SourceToTarget(
                                (o, e) => e.RegisterDependency(o, (p) => p.WatermarkText).WatermarkText, 
                                o => o.WatermarkText, 
                                (o, e, v) => e.RegisterBoundProperty(o).WatermarkText = v),
                            // Foreground -> Foreground
                            DataBindingDefinition.SourceToTarget(
                                (o, e) => e.RegisterDependency(o, (p) => p.Foreground).Foreground, 
                                o => o.Foreground, 
                                (o, e, v) => e.RegisterBoundProperty(o).Foreground = v), 
                            // Background -> Background
                            DataBindingDefinition.SourceToTarget(
                                (o, e) => e.RegisterDependency(o, (p) => p.Background).Background, 
                                o => o.Background, 
                                (o, e, v) => e.RegisterBoundProperty(o).Background = v), 
                            // FontSize -> FontSize
                            DataBindingDefinition.SourceToTarget(
                                (o, e) => e.RegisterDependency(o, (p) => p.FontSize).FontSize, 
                                o => o.FontSize, 
                                (o, e, v) => e.RegisterBoundProperty(o).FontSize = v), 
                            // FontFamily -> FontFamily
                            DataBindingDefinition.SourceToTarget(
                                (o, e) => e.RegisterDependency(o, (p) => p.FontFamily).FontFamily, 
                                o => o.FontFamily, 
                                (o, e, v) => e.RegisterBoundProperty(o).FontFamily = v), 
                            // FontStyle -> FontWeight
                            DataBindingDefinition.SourceToTarget(
                                (o, e) => e.RegisterDependency(o, (p) => p.FontStyle).FontStyle, 
                                o => o.FontWeight, 
                                (o, e, v) => e.RegisterBoundProperty(o).FontWeight = v), 
                            // FontStyle -> FontStyle
                            DataBindingDefinition.SourceToTarget(
                                (o, e) => e.RegisterDependency(o, (p) => p.FontStyle).FontStyle, 
                                o => o.FontStyle, 
                                (o, e, v) => e.RegisterBoundProperty(o).FontStyle = v), 
                            // Align -> TextAlignment
                            DataBindingDefinition.SourceToTarget(
                                (o, e) => e.RegisterDependency(o, (p) => p.Align).Align, 
                                o => o.TextAlignment, 
                                (o, e, v) => e.RegisterBoundProperty(o).TextAlignment = v), 
                            // Border -> BorderBrush
                            DataBindingDefinition.SourceToTarget(
                                (o, e) => e.RegisterDependency(o, (p) => p.Border).Border, 
                                o => o.BorderBrush, 
                                (o, e, v) => e.RegisterBoundProperty(o).BorderBrush = v), 
                            // Focus
                            DataBindingDefinition.SourceAction(
                                TextBox.FocusAction, 
                                (o, i) => i.InvokeAction(o), 
                                (o, i) => i.ReleaseAction(o)), 
                            // ReleaseFocus
                            DataBindingDefinition.SourceAction(
                                TextBox.ReleaseFocusAction, 
                                (o, i) => i.InvokeAction(o), 
                                (o, i) => i.ReleaseAction(o)));
                }
                // Every call returns the same group instance, so any change to it is seen by all
                // text areas that use these bindings.
                return _textAreaContent;
            }
        }
    }
}
