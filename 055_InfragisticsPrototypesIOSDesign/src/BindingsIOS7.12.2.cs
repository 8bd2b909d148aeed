/*
 * Builds, on first request, a cached group of nine one-way bindings that copy the text and
 * formatting values of an iOS 7 title model onto a Label control. Each binding reads a named model
 * property, registers that property as a dependency, and writes the value to a matching Label
 * property. The model's single FontStyle value feeds three Label properties: FontWeight, FontStyle
 * and TextDecorations.
 */
namespace Infragistics.Prototypes.IOS.Design
{
    public static partial class BindingsIOS7
    {
        #region TitleContent

        /// <summary>
        /// The first generic argument is the source model type and the second is the target control
        /// type.
        /// </summary>
        public static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.Title, Infragistics.Prototypes.Controls.Label> TitleContent
        {
            get
            {
                // The group is built only when the cached field is still null, so later reads
                // share the same group and definitions.
                if (_titleContent == null)
                {
                    // The size of 9 matches the nine entries, indexes 0 to 8, assigned below;
                    // adding a binding means raising this count.
                    var definitions =
                        new Infragistics.Models.Data.Bindings.DataBindingDefinition[9];
                    // The group is constructed with the array before the entries are assigned; the
                    // cached field is already set while those assignments run.
                    _titleContent =
                        new Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.Title, Infragistics.Prototypes.Controls.Label>(definitions);
                    // In each definition, the first lambda registers the named model property as a
                    // dependency and returns its value, the second reads the current Label value,
                    // and the third registers the Label property as bound and assigns to it. The
                    // last two generic arguments are the model value type and the Label property
                    // type; here a string becomes a Style.
                    definitions[0] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.IOS7.Title, Infragistics.Prototypes.Controls.Label, string, System.Windows.Style>(null, null,
                            (o, e) => e.RegisterDependency(o, "Style").Style,
                            o => o.Style,
                            (o, e, v) => e.RegisterBoundProperty(o, null, "Style").Style = v,
                            null, null);
                    definitions[1] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.IOS7.Title, Infragistics.Prototypes.Controls.Label, string, string>(null, null,
                            (o, e) => e.RegisterDependency(o, "Text").Text,
                            o => o.Text,
                            (o, e, v) => e.RegisterBoundProperty(o, null, "Text").Text = v,
                            null, null);
                    // The model holds a Color while the Label takes a Brush, so the value type
                    // changes between source and target.
                    definitions[2] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.IOS7.Title, Infragistics.Prototypes.Controls.Label, System.Windows.Media.Color, System.Windows.Media.Brush>(null, null,
                            (o, e) => e.RegisterDependency(o, "Foreground").Foreground,
                            o => o.Foreground,
                            (o, e, v) => e.RegisterBoundProperty(o, null, "Foreground").Foreground = v,
                            null, null);
                    definitions[3] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.IOS7.Title, Infragistics.Prototypes.Controls.Label, double, double>(null, null,
                            (o, e) => e.RegisterDependency(o, "FontSize").FontSize,
                            o => o.FontSize,
                            (o, e, v) => e.RegisterBoundProperty(o, null, "FontSize").FontSize = v,
                            null, null);
                    // A string font name on the model maps to a FontFamily on the Label.
                    definitions[4] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.IOS7.Title, Infragistics.Prototypes.Controls.Label, string, System.Windows.Media.FontFamily>(null, null,
                            (o, e) => e.RegisterDependency(o, "FontFamily").FontFamily,
                            o => o.FontFamily,
                            (o, e, v) => e.RegisterBoundProperty(o, null, "FontFamily").FontFamily = v,
                            null, null);
                    // This entry and the next two all register and read the same model FontStyle
                    // property. Each writes a different Label property, so one change to FontStyle
                    // touches weight, style and decorations.
                    definitions[5] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.IOS7.Title, Infragistics.Prototypes.Controls.Label, Infragistics.Prototypes.Model.Views.Controls.FontStyle, System.Windows.FontWeight>(null, null,
                            (o, e) => e.RegisterDependency(o, "FontStyle").FontStyle,
                            o => o.FontWeight,
                            (o, e, v) => e.RegisterBoundProperty(o, null, "FontWeight").FontWeight = v,
                            null, null);
                    definitions[6] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.IOS7.Title, Infragistics.Prototypes.Controls.Label, Infragistics.Prototypes.Model.Views.Controls.FontStyle, System.Windows.FontStyle>(null, null,
                            (o, e) => e.RegisterDependency(o, "FontStyle").FontStyle,
                            o => o.FontStyle,
                            (o, e, v) => e.RegisterBoundProperty(o, null, "FontStyle").FontStyle = v,
                            null, null);
                    definitions[7] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.IOS7.Title, Infragistics.Prototypes.Controls.Label, Infragistics.Prototypes.Model.Views.Controls.FontStyle, System.Windows.TextDecorationCollection>(null, null,
                            (o, e) => e.RegisterDependency(o, "FontStyle").FontStyle,
                            o => o.TextDecorations,
                            (o, e, v) => e.RegisterBoundProperty(o, null, "TextDecorations").TextDecorations = v,
                            null, null);
                    // Both sides use TextAlignment, but the model property is named Align and the
                    // Label property TextAlignment.
                    definitions[8] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.IOS7.Title, Infragistics.Prototypes.Controls.Label, System.Windows.TextAlignment, System.Windows.TextAlignment>(null, null,
                            (o, e) => e.RegisterDependency(o, "Align").Align,
                            o => o.TextAlignment,
                            (o, e, v) => e.RegisterBoundProperty(o, null, "TextAlignment").TextAlignment = v,
                            null, null);
                }
                // Every call returns the same cached instance after the first build.
                return _titleContent;
            }
        }

        #endregion TitleContent

    }
}
