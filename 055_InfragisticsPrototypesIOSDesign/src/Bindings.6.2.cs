/*
 * Builds and caches the binding group that keeps a Link model's display properties in step with a
 * Label control. The getter fills nine source-to-target definitions. Each has a source reader that
 * registers a dependency on a named Link property and returns its value. Each also has a target
 * reader and writer for the matching Label property, and the writer registers the Label property
 * as bound before assigning it. The first read builds the group, and later reads return the same
 * instance.
 */
using System.Windows;
using System.Windows.Media;
using W = System.Windows;
using B = System.Windows.Controls;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Bindings;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.IOS.Model;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;

namespace Infragistics.Prototypes.IOS.Design
{
    public static partial class Bindings
    {
        /// <summary>
        /// The generic arguments give the model type and then the control type. In each definition,
        /// the two extra type arguments give the source value type and the target value type.
        /// </summary>
        public static DataBindingGroup<Infragistics.Prototypes.IOS.Model.Link, Infragistics.Prototypes.Controls.Label> LinkContent
        {
            get
            {
                // Lazy initialization: the group and its definitions are created only when
                // _linkContent is still null.
                if (_linkContent == null)
                {
                    // Nine slots, one per bound property. The array goes into the group's
                    // constructor before its entries are assigned.
                    DataBindingDefinition[] definitions =
                    new DataBindingDefinition[9];
                    _linkContent = new DataBindingGroup<Infragistics.Prototypes.IOS.Model.Link, Infragistics.Prototypes.Controls.Label>(definitions);
                    // The source is read through the model's Control view as a string Style and
                    // written to FrameworkElement.Style. Differing value types, such as string to
                    // Style here, are passed to SourceToTarget as separate type arguments.
                    definitions[0] =
                        DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.Link, Infragistics.Prototypes.Controls.Label, string, W.Style>(
                            null, null,
                            (o, e) => ((Infragistics.Prototypes.Model.Views.Control)e.RegisterDependency(o, "Style")).Style,
                            o => ((W.FrameworkElement)o).Style,
                            (o, e, v) => ((W.FrameworkElement)e.RegisterBoundProperty(o, null, "Style")).Style = v,
                            null, null
                        );
                    // Text has the same type on both sides, so this pair reads Link.Text and
                    // writes Label.Text without a cast.
                    definitions[1] =
                        DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.Link, Infragistics.Prototypes.Controls.Label, string, string>(
                            null, null,
                            (o, e) => ((Infragistics.Prototypes.Model.Views.Controls.Label)e.RegisterDependency(o, "Text")).Text,
                            o => o.Text,
                            (o, e, v) => e.RegisterBoundProperty(o, null, "Text").Text = v,
                            null, null
                        );
                    // The model's Foreground is a Color while the Label's Foreground is a Brush,
                    // so the two sides use different value types.
                    definitions[2] =
                        DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.Link, Infragistics.Prototypes.Controls.Label, System.Windows.Media.Color, System.Windows.Media.Brush>(
                            null, null,
                            (o, e) => ((Infragistics.Prototypes.Model.Views.Controls.Text)e.RegisterDependency(o, "Foreground")).Foreground,
                            o => ((B.Control)o).Foreground,
                            (o, e, v) => ((B.Control)e.RegisterBoundProperty(o, null, "Foreground")).Foreground = v,
                            null, null
                        );
                    // FontSize is a double on both sides and is set through the Label as a
                    // Control.
                    definitions[3] =
                        DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.Link, Infragistics.Prototypes.Controls.Label, double, double>(
                            null, null,
                            (o, e) => ((Infragistics.Prototypes.Model.Views.Controls.Text)e.RegisterDependency(o, "FontSize")).FontSize,
                            o => ((B.Control)o).FontSize,
                            (o, e, v) => ((B.Control)e.RegisterBoundProperty(o, null, "FontSize")).FontSize = v,
                            null, null
                        );
                    // A string font family name on the model side corresponds to a FontFamily
                    // object on the Label.
                    definitions[4] =
                        DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.Link, Infragistics.Prototypes.Controls.Label, string, System.Windows.Media.FontFamily>(
                            null, null,
                            (o, e) => ((Infragistics.Prototypes.Model.Views.Controls.Text)e.RegisterDependency(o, "FontFamily")).FontFamily,
                            o => ((B.Control)o).FontFamily,
                            (o, e, v) => ((B.Control)e.RegisterBoundProperty(o, null, "FontFamily")).FontFamily = v,
                            null, null
                        );
                    // The model's single FontStyle value feeds three targets: this FontWeight
                    // entry, the FontStyle entry and the TextDecorations entry. Each of them
                    // registers a dependency on "FontStyle".
                    definitions[5] =
                        DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.Link, Infragistics.Prototypes.Controls.Label, Infragistics.Prototypes.Model.Views.Controls.FontStyle, System.Windows.FontWeight>(
                            null, null,
                            (o, e) => ((Infragistics.Prototypes.Model.Views.Controls.Text)e.RegisterDependency(o, "FontStyle")).FontStyle,
                            o => ((B.Control)o).FontWeight,
                            (o, e, v) => ((B.Control)e.RegisterBoundProperty(o, null, "FontWeight")).FontWeight = v,
                            null, null
                        );
                    // This entry targets the control's FontStyle, which has the same name as the
                    // model property but a different type.
                    definitions[6] =
                        DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.Link, Infragistics.Prototypes.Controls.Label, Infragistics.Prototypes.Model.Views.Controls.FontStyle, System.Windows.FontStyle>(
                            null, null,
                            (o, e) => ((Infragistics.Prototypes.Model.Views.Controls.Text)e.RegisterDependency(o, "FontStyle")).FontStyle,
                            o => ((B.Control)o).FontStyle,
                            (o, e, v) => ((B.Control)e.RegisterBoundProperty(o, null, "FontStyle")).FontStyle = v,
                            null, null
                        );
                    // The third target of the model FontStyle is TextDecorations, which is reached
                    // on the Label directly without a cast.
                    definitions[7] =
                        DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.Link, Infragistics.Prototypes.Controls.Label, Infragistics.Prototypes.Model.Views.Controls.FontStyle, System.Windows.TextDecorationCollection>(
                            null, null,
                            (o, e) => ((Infragistics.Prototypes.Model.Views.Controls.Text)e.RegisterDependency(o, "FontStyle")).FontStyle,
                            o => o.TextDecorations,
                            (o, e, v) => e.RegisterBoundProperty(o, null, "TextDecorations").TextDecorations = v,
                            null, null
                        );
                    // The source property name "Align" differs from the registered target name
                    // "TextAlignment". Both sides are TextAlignment values.
                    definitions[8] =
                        DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.Link, Infragistics.Prototypes.Controls.Label, System.Windows.TextAlignment, System.Windows.TextAlignment>(
                            null, null,
                            (o, e) => ((Infragistics.Prototypes.Model.Views.Controls.Label)e.RegisterDependency(o, "Align")).Align,
                            o => o.TextAlignment,
                            (o, e, v) => e.RegisterBoundProperty(o, null, "TextAlignment").TextAlignment = v,
                            null, null
                        );
                }
                // The cached group is returned, which is the same instance on every call after the
                // first.
                return _linkContent;
            }
        }
    }
}
