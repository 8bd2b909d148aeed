/*
 * Builds, on first use, the binding group that ties a prototype TextArea model to a
 * WatermarkedTextBox control, and caches it in a static field. Each of the eleven property
 * definitions pairs a model reader with a control reader and a control writer. The model reader
 * registers the model property it reads as a dependency, and the writer registers the control
 * property it sets as bound. The generic arguments give the model value type and the control value
 * type, such as a Color on the model and a Brush on the control. Two more definitions map the
 * model's focus and release-focus actions onto calls made through an invoker on the control, with
 * a matching callback that drops those invokers.
 */
namespace Infragistics.Prototypes.IOS.Design
{
    using global::Infragistics.Models.Data;
    using global::Infragistics.Models.Data.Bindings;
    using global::Infragistics.Models.Data.Bindings.Evaluation;
    using global::Infragistics.Models.PropertyEditor;
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using global::System.Text;
    using global::System.Windows;
    using global::Infragistics.Prototypes.IOS.Model;
    using global::Infragistics.Prototypes.Controls;
    /// <summary>
    /// Represents bindings that can be automatically applied to a generated prototype model descriptor.
    /// </summary>
    public static partial class Bindings
    {
        /// <summary>
        /// Gets the binding group for binding the TextArea model.
        /// </summary>
        public static DataBindingGroup<Infragistics.Prototypes.IOS.Model.TextArea, Infragistics.Prototypes.Controls.WatermarkedTextBox> TextAreaContent
        {
            // All the work happens in this getter. The first call builds and stores the group, and
            // every later call returns that same instance without rebuilding it.
            get
            {
                // A null field means no group has been built yet. Nothing in this getter sets it
                // back to null, so once it is assigned the whole block below is skipped.
                if (_textAreaContent == null)
                {
                    // The size 13 must equal the highest index written below plus one. Indices 0
                    // to 10 hold the property bindings and 11 and 12 hold the two actions. Adding
                    // a binding means raising this size and giving the new entry the next free
                    // index. Otherwise the write goes past the end of the array and throws.
                    DataBindingDefinition[] definitions = new DataBindingDefinition[13];
                    // The array is passed to the group and the field is assigned before any entry
                    // is written. The definitions are then stored into that same array object in
                    // index order, 0 through 12. Each model reader names the model property it
                    // registers, which is not always the one the comment above it names. For
                    // example, the TextAlignment entry reads the model's Align property, and the
                    // Border entry writes the control's BorderBrush.
                    _textAreaContent = new DataBindingGroup<Infragistics.Prototypes.IOS.Model.TextArea, Infragistics.Prototypes.Controls.WatermarkedTextBox>(definitions);
                    // Binding for the Style
                    definitions[0] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.TextArea, Infragistics.Prototypes.Controls.WatermarkedTextBox, string, global::System.Windows.Style>(null, null,
                        (o, e) => { return e.RegisterDependency(o, "Style").Style; },
                        (o) => { return o.Style; },
                        (o, e, v) => { e.RegisterBoundProperty(o, null, "Style").Style = v; },
                        null
                    );
                    // Binding for the Text
                    definitions[1] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.TextArea, Infragistics.Prototypes.Controls.WatermarkedTextBox, string, string>(null, null,
                        (o, e) => { return e.RegisterDependency(o, "Text").Text; },
                        (o) => { return o.Text; },
                        (o, e, v) => { e.RegisterBoundProperty(o, null, "Text").Text = v; },
                        null
                    );
                    // Binding for the Watermark
                    definitions[2] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.TextArea, Infragistics.Prototypes.Controls.WatermarkedTextBox, string, object>(null, null,
                        (o, e) => { return e.RegisterDependency(o, "WatermarkText").WatermarkText; },
                        (o) => { return o.WatermarkText; },
                        (o, e, v) => { e.RegisterBoundProperty(o, null, "WatermarkText").WatermarkText = v; },
                        null
                    );
                    // Binding for the Foreground
                    definitions[3] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.TextArea, Infragistics.Prototypes.Controls.WatermarkedTextBox, global::System.Windows.Media.Color, global::System.Windows.Media.Brush>(null, null,
                        (o, e) => { return e.RegisterDependency(o, "Foreground").Foreground; },
                        (o) => { return o.Foreground; },
                        (o, e, v) => { e.RegisterBoundProperty(o, null, "Foreground").Foreground = v; },
                        null
                    );
                    // Binding for the Background
                    definitions[4] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.TextArea, Infragistics.Prototypes.Controls.WatermarkedTextBox, global::System.Windows.Media.Color, global::System.Windows.Media.Brush>(null, null,
                        (o, e) => { return e.RegisterDependency(o, "Background").Background; },
                        (o) => { return o.Background; },
                        (o, e, v) => { e.RegisterBoundProperty(o, null, "Background").Background = v; },
                        null
                    );
                    // Binding for the FontSize
                    definitions[5] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.TextArea, Infragistics.Prototypes.Controls.WatermarkedTextBox, double, double>(null, null,
                        (o, e) => { return e.RegisterDependency(o, "FontSize").FontSize; },
                        (o) => { return o.FontSize; },
                        (o, e, v) => { e.RegisterBoundProperty(o, null, "FontSize").FontSize = v; },
                        null
                    );
                    // Binding for the FontFamily
                    definitions[6] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.TextArea, Infragistics.Prototypes.Controls.WatermarkedTextBox, string, global::System.Windows.Media.FontFamily>(null, null,
                        (o, e) => { return e.RegisterDependency(o, "FontFamily").FontFamily; },
                        (o) => { return o.FontFamily; },
                        (o, e, v) => { e.RegisterBoundProperty(o, null, "FontFamily").FontFamily = v; },
                        null
                    );
                    // Binding for the FontWeight
                    definitions[7] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.TextArea, Infragistics.Prototypes.Controls.WatermarkedTextBox, global::Infragistics.Prototypes.Model.Views.Controls.FontStyle, global::System.Windows.FontWeight>(null, null,
                        (o, e) => { return e.RegisterDependency(o, "FontStyle").FontStyle; },
                        (o) => { return o.FontWeight; },
                        (o, e, v) => { e.RegisterBoundProperty(o, null, "FontWeight").FontWeight = v; },
                        null
                    );
                    // Binding for the FontStyle
                    definitions[8] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.TextArea, Infragistics.Prototypes.Controls.WatermarkedTextBox, global::Infragistics.Prototypes.Model.Views.Controls.FontStyle, global::System.Windows.FontStyle>(null, null,
                        (o, e) => { return e.RegisterDependency(o, "FontStyle").FontStyle; },
                        (o) => { return o.FontStyle; },
                        (o, e, v) => { e.RegisterBoundProperty(o, null, "FontStyle").FontStyle = v; },
                        null
                    );
                    // Binding for the TextAlignment
                    definitions[9] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.TextArea, Infragistics.Prototypes.Controls.WatermarkedTextBox, global::System.Windows.TextAlignment, global::System.Windows.TextAlignment>(null, null,
                        (o, e) => { return e.RegisterDependency(o, "Align").Align; },
                        (o) => { return o.TextAlignment; },
                        (o, e, v) => { e.RegisterBoundProperty(o, null, "TextAlignment").TextAlignment = v; },
                        null
                    );
                    // Binding for the Border
                    definitions[10] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.TextArea, Infragistics.Prototypes.Controls.WatermarkedTextBox, global::System.Windows.Media.Color, global::System.Windows.Media.Brush>(null, null,
                        (o, e) => { return e.RegisterDependency(o, "Border").Border; },
                        (o) => { return o.BorderBrush; },
                        (o, e, v) => { e.RegisterBoundProperty(o, null, "BorderBrush").BorderBrush = v; },
                        null
                    );

                    // Action for Focus on Infragistics.Prototypes.IOS.Model.TextArea.
                    definitions[11] = DataBindingDefinition.SourceAction<Infragistics.Prototypes.Controls.WatermarkedTextBox>(global::Infragistics.Prototypes.Model.Views.Controls.TextBox.FocusAction,
                        (o, i) => { i.Invoke(o, () => { o.Focus(); }); },
                        (o, i) => { o.DropActionInvokers(i); }
                    );
                    // Action for ReleaseFocus on Infragistics.Prototypes.IOS.Model.TextArea.
                    definitions[12] = DataBindingDefinition.SourceAction<Infragistics.Prototypes.Controls.WatermarkedTextBox>(global::Infragistics.Prototypes.Model.Views.Controls.TextBox.ReleaseFocusAction,
                        (o, i) => { i.Invoke(o, () => { o.ReleaseFocus(); }); },
                        (o, i) => { o.DropActionInvokers(i); }
                    );
                }
                // Returns the cached group. On the first call this is the group just created, with
                // all thirteen entries of its array written.
                return _textAreaContent;
            }
        }
    }
}
