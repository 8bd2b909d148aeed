/*
 * Lazily builds and caches one shared group of nine one-way binding definitions that copy values
 * from a model Label to a Prototypes control Label. Each definition pairs a source reader, which
 * registers the read model property by name as a dependency, with a target reader and a target
 * writer, which registers the written control property by name before assigning it. Several pairs
 * have different source and target types, such as a Color source feeding a Brush target, and the
 * lambdas themselves do no conversion.
 */
using System;
using System.Windows;
using System.Windows.Media;
using Infragistics.Models.Data.Bindings;
using Infragistics.Models.Data.Bindings.Evaluation;
using Infragistics.Prototypes.IOS.Model;

namespace Infragistics.Prototypes.IOS.Design
{
    /// <summary>Contains static properties that generate binding definitions.</summary>
    public static partial class Bindings
    {
        /// <summary>
        /// Gets a static group of <see cref = "DataBindingDefinition" /> instances that can be used to describe how a <see cref = "Label" /> instance is connected to a <see cref = "Infragistics.Prototypes.Controls.Label" /> instance.
        /// </summary>
        public static DataBindingGroup<Label, Infragistics.Prototypes.Controls.Label> LabelContent
        {
            get
            {
                // The group is built only on the first get. Every later get returns the same
                // cached instance without rebuilding it.
                if (_labelContent == null)
                {
                    DataBindingDefinition[] bindings;
                    // The nine-slot array is created inline in the constructor call. The cached
                    // field is assigned before any slot is filled, and every slot is then filled
                    // below.
                    _labelContent = new DataBindingGroup<Label, Infragistics.Prototypes.Controls.Label>(bindings = new DataBindingDefinition[9]);
                    // In each definition, the string passed to RegisterDependency names the model
                    // property being read. The string passed to RegisterBoundProperty names the
                    // control property being written.
                    bindings[0] = DataBindingDefinition.SourceToTarget<Label, Infragistics.Prototypes.Controls.Label, System.String, System.Windows.Style>(null, null, (o, e) => e.RegisterDependency(o, "Style").Style, o => o.Style, (o, e, v) => e.RegisterBoundProperty(o, null, "Style").Style = v);
                    bindings[1] = DataBindingDefinition.SourceToTarget<Label, Infragistics.Prototypes.Controls.Label, System.String, System.String>(null, null, (o, e) => e.RegisterDependency(o, "Text").Text, o => o.Text, (o, e, v) => e.RegisterBoundProperty(o, null, "Text").Text = v);
                    bindings[2] = DataBindingDefinition.SourceToTarget<Label, Infragistics.Prototypes.Controls.Label, System.Windows.Media.Color, System.Windows.Media.Brush>(null, null, (o, e) => e.RegisterDependency(o, "Foreground").Foreground, o => o.Foreground, (o, e, v) => e.RegisterBoundProperty(o, null, "Foreground").Foreground = v);
                    bindings[3] = DataBindingDefinition.SourceToTarget<Label, Infragistics.Prototypes.Controls.Label, System.Double, System.Double>(null, null, (o, e) => e.RegisterDependency(o, "FontSize").FontSize, o => o.FontSize, (o, e, v) => e.RegisterBoundProperty(o, null, "FontSize").FontSize = v);
                    bindings[4] = DataBindingDefinition.SourceToTarget<Label, Infragistics.Prototypes.Controls.Label, System.String, System.Windows.Media.FontFamily>(null, null, (o, e) => e.RegisterDependency(o, "FontFamily").FontFamily, o => o.FontFamily, (o, e, v) => e.RegisterBoundProperty(o, null, "FontFamily").FontFamily = v);
                    // The model's single FontStyle value feeds three control targets here and in
                    // the next two definitions: FontWeight, FontStyle and TextDecorations.
                    bindings[5] = DataBindingDefinition.SourceToTarget<Label, Infragistics.Prototypes.Controls.Label, Infragistics.Prototypes.Model.Views.Controls.FontStyle, System.Windows.FontWeight>(null, null, (o, e) => e.RegisterDependency(o, "FontStyle").FontStyle, o => o.FontWeight, (o, e, v) => e.RegisterBoundProperty(o, null, "FontWeight").FontWeight = v);
                    bindings[6] = DataBindingDefinition.SourceToTarget<Label, Infragistics.Prototypes.Controls.Label, Infragistics.Prototypes.Model.Views.Controls.FontStyle, System.Windows.FontStyle>(null, null, (o, e) => e.RegisterDependency(o, "FontStyle").FontStyle, o => o.FontStyle, (o, e, v) => e.RegisterBoundProperty(o, null, "FontStyle").FontStyle = v);
                    bindings[7] = DataBindingDefinition.SourceToTarget<Label, Infragistics.Prototypes.Controls.Label, Infragistics.Prototypes.Model.Views.Controls.FontStyle, System.Windows.TextDecorationCollection>(null, null, (o, e) => e.RegisterDependency(o, "FontStyle").FontStyle, o => o.TextDecorations, (o, e, v) => e.RegisterBoundProperty(o, null, "TextDecorations").TextDecorations = v);
                    // Align and TextAlignment share one type, so the value passes straight
                    // through.
                    bindings[8] = DataBindingDefinition.SourceToTarget<Label, Infragistics.Prototypes.Controls.Label, System.Windows.TextAlignment, System.Windows.TextAlignment>(null, null, (o, e) => e.RegisterDependency(o, "Align").Align, o => o.TextAlignment, (o, e, v) => e.RegisterBoundProperty(o, null, "TextAlignment").TextAlignment = v);
                }
                // Returns the cached group, whether it was just built or built on an earlier call.
                return _labelContent;
            }
        }
    }
}
