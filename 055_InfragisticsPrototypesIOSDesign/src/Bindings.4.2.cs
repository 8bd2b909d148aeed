/*
 * Builds, on first read, a shared group of one-way bindings that carry a model Label's properties
 * onto a WPF Label control. Each binding is made from three delegates. The first reads the model
 * value after registering that property name through the context argument. The second reads the
 * control's current value. The third registers the control property name and then assigns a value
 * to it. The lambdas do no type conversion themselves, even where the model and control types
 * differ. Every caller of LabelContent gets the same cached group.
 */
namespace Infragistics.Prototypes.IOS.Design
{
    public static partial class Bindings
    {
        /// <summary>
        /// Each entry's generic arguments are, in order: model type, control type, model value
        /// type, control value type.
        /// </summary>
        public static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.Label, Infragistics.Prototypes.Controls.Label> LabelContent
        {
            get
            {
                // The group is created only while the cached field is null, so the array below is
                // built once and later reads skip it.
                if (_labelContent == null)
                {
                    // The array holds nine definitions, one per control property: Style, Text,
                    // Foreground, FontSize, FontFamily, FontWeight, FontStyle, TextDecorations and
                    // TextAlignment.
                    _labelContent = new Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.Label, Infragistics.Prototypes.Controls.Label>(new Infragistics.Models.Data.Bindings.DataBindingDefinition[] {
                        Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.Label, Infragistics.Prototypes.Controls.Label, string, System.Windows.Style>(null, null,
                            (o, e) => 
                            {
                                // The string passed to RegisterDependency names the same model
                                // property that is read; keep the two in step when renaming a
                                // property.
                                return e.RegisterDependency(o, "Style").Style;
                                
                            },
                            o =>
                            {
                                
                                // Reads the control's Style, typed as System.Windows.Style. The
                                // model side of this entry is typed as string.
                                return o.Style;
                                
                            },
                            (o, e, v) =>
                            {
                                
                                // The control property name is registered before the assignment,
                                // with null as the middle argument. Each setter in this group
                                // follows the same pattern.
                                e.RegisterBoundProperty(o, null, "Style").Style = v;
                                
                            }),
Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.Label, Infragistics.Prototypes.Controls.Label, string, string>(null, null,
                            (o, e) => 
                            {
                                // Text is one of three entries whose model and control value types
                                // match; the others are FontSize and the alignment entry.
                                return e.RegisterDependency(o, "Text").Text;
                                
                            },
                            o =>
                            {
                                
                                // Reads the control's current Text.
                                return o.Text;
                                
                            },
                            (o, e, v) =>
                            {
                                
                                // Assigns the value to the control's Text after registering "Text"
                                // as the bound property.
                                e.RegisterBoundProperty(o, null, "Text").Text = v;
                                
                            }),
Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.Label, Infragistics.Prototypes.Controls.Label, System.Windows.Media.Color, System.Windows.Media.Brush>(null, null,
                            (o, e) => 
                            {
                                // The model holds a Color, but the control's Foreground is a
                                // Brush, so the value types differ across this entry.
                                return e.RegisterDependency(o, "Foreground").Foreground;
                                
                            },
                            o =>
                            {
                                
                                // Reads the control's current Foreground brush.
                                return o.Foreground;
                                
                            },
                            (o, e, v) =>
                            {
                                
                                // Writes the Foreground brush after registering the "Foreground"
                                // name.
                                e.RegisterBoundProperty(o, null, "Foreground").Foreground = v;
                                
                            }),
Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.Label, Infragistics.Prototypes.Controls.Label, double, double>(null, null,
                            (o, e) => 
                            {
                                // FontSize is a double on both sides.
                                return e.RegisterDependency(o, "FontSize").FontSize;
                                
                            },
                            o =>
                            {
                                
                                // Reads the control's current FontSize.
                                return o.FontSize;
                                
                            },
                            (o, e, v) =>
                            {
                                
                                // Writes FontSize after registering the "FontSize" name.
                                e.RegisterBoundProperty(o, null, "FontSize").FontSize = v;
                                
                            }),
Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.Label, Infragistics.Prototypes.Controls.Label, string, System.Windows.Media.FontFamily>(null, null,
                            (o, e) => 
                            {
                                // The model holds the family as a string; the control expects a
                                // FontFamily object.
                                return e.RegisterDependency(o, "FontFamily").FontFamily;
                                
                            },
                            o =>
                            {
                                
                                // Reads the control's current FontFamily.
                                return o.FontFamily;
                                
                            },
                            (o, e, v) =>
                            {
                                
                                // Writes FontFamily after registering the "FontFamily" name.
                                e.RegisterBoundProperty(o, null, "FontFamily").FontFamily = v;
                                
                            }),
Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.Label, Infragistics.Prototypes.Controls.Label, Infragistics.Prototypes.Model.Views.Controls.FontStyle, System.Windows.FontWeight>(null, null,
                            (o, e) => 
                            {
                                // The model's single FontStyle value feeds three entries: this one
                                // (FontWeight), the next (FontStyle) and the one after
                                // (TextDecorations). All three register the same "FontStyle"
                                // dependency.
                                return e.RegisterDependency(o, "FontStyle").FontStyle;
                                
                            },
                            o =>
                            {
                                
                                // This getter reads FontWeight from the control, not FontStyle,
                                // because this entry targets weight.
                                return o.FontWeight;
                                
                            },
                            (o, e, v) =>
                            {
                                
                                // The registered target name "FontWeight" differs from the
                                // dependency name "FontStyle". Source and target names are given
                                // separately, so they need not match.
                                e.RegisterBoundProperty(o, null, "FontWeight").FontWeight = v;
                                
                            }),
Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.Label, Infragistics.Prototypes.Controls.Label, Infragistics.Prototypes.Model.Views.Controls.FontStyle, System.Windows.FontStyle>(null, null,
                            (o, e) => 
                            {
                                // This entry registers the same "FontStyle" dependency as the
                                // FontWeight entry above.
                                return e.RegisterDependency(o, "FontStyle").FontStyle;
                                
                            },
                            o =>
                            {
                                
                                // Reads the control's System.Windows.FontStyle, a different type
                                // from the model's FontStyle.
                                return o.FontStyle;
                                
                            },
                            (o, e, v) =>
                            {
                                
                                // Writes the control's FontStyle after registering the "FontStyle"
                                // name.
                                e.RegisterBoundProperty(o, null, "FontStyle").FontStyle = v;
                                
                            }),
Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.Label, Infragistics.Prototypes.Controls.Label, Infragistics.Prototypes.Model.Views.Controls.FontStyle, System.Windows.TextDecorationCollection>(null, null,
                            (o, e) => 
                            {
                                // This is the third entry driven by the model's FontStyle, here
                                // targeting TextDecorations.
                                return e.RegisterDependency(o, "FontStyle").FontStyle;
                                
                            },
                            o =>
                            {
                                
                                // Reads the control's current TextDecorationCollection.
                                return o.TextDecorations;
                                
                            },
                            (o, e, v) =>
                            {
                                
                                // Writes TextDecorations after registering "TextDecorations" as
                                // the bound property.
                                e.RegisterBoundProperty(o, null, "TextDecorations").TextDecorations = v;
                                
                            }),
Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.Label, Infragistics.Prototypes.Controls.Label, System.Windows.TextAlignment, System.Windows.TextAlignment>(null, null,
                            (o, e) => 
                            {
                                // The model calls this property Align, while the control calls it
                                // TextAlignment. Both use the TextAlignment type.
                                return e.RegisterDependency(o, "Align").Align;
                                
                            },
                            o =>
                            {
                                
                                // Reads the control's TextAlignment, whose name differs from the
                                // model's Align.
                                return o.TextAlignment;
                                
                            },
                            (o, e, v) =>
                            {
                                
                                // Registers "TextAlignment", the control-side name, not "Align",
                                // then assigns the value.
                                e.RegisterBoundProperty(o, null, "TextAlignment").TextAlignment = v;
                                
                            }),
}
);;
                }
                
                // Returns the same group instance on every call after the first.
                return _labelContent;
            }
        }
    }
}
