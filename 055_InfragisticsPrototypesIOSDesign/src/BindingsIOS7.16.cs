/*
 * Builds, on first use, one cached group of nine one-way bindings that copy values from a Link
 * model onto a Label view. Each binding pairs a getModel delegate, which reads one Link property
 * through the binding context after registering it by name, with getView, which reads the Label's
 * current value, and set, which writes the Label property after registering it as bound. The
 * property getter is the only entry point: it creates the group once, stores it, and hands back
 * that same instance on every later access.
 */
using Infragistics.Models.Data.Bindings;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.IOS.Model.IOS7;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Model.Views.Controls;
using System.Windows;
using System.Windows.Media;
using Infragistics.Prototypes.Model.Views.Primitives;
using Infragistics.Prototypes.Controls.Views.Bindings;
using Label = Infragistics.Prototypes.Controls.Label;
using Color = System.Windows.Media.Color;
using FontStyle = Infragistics.Prototypes.Model.Views.Controls.FontStyle;
using TextAlignment = System.Windows.TextAlignment;

namespace Infragistics.Prototypes.IOS.Design
{
    /// <summary>
    /// Generic bindings for the IOS data model and iOS7 theme.
    /// </summary>
    public static partial class BindingsIOS7
    {
        /// <summary>
        /// Exposes a DataBindingGroup for the Infragistics.Prototypes.IOS.Model.IOS7.Link to Infragistics.Prototypes.Controls.Label.
        /// </summary> 
        public static DataBindingGroup<Link, Label> LinkContent
        {
            // Callers get a group shared by everyone who reads this property, so any change made
            // to it through one caller is seen by all others.
            get
            {
                // The group is built only while the cached field is null; once assigned, the
                // definitions below are not evaluated again, so edits to them take effect only for
                // a freshly loaded type.
                if (_linkContent == null)
                {
                    // Every definition passes null for sourceProperty, targetProperty and
                    // converter. Each getModel passes the name of the property it then reads, and
                    // each set passes the name of the Label property it then writes, so a renamed
                    // property must be renamed in its string too. Foreground is the only binding
                    // that reads two Link properties: IsEnabled and Foreground both go through
                    // BindingsHelper.CalculateNoEffectsColor to yield one value. The Link's single
                    // FontStyle value is read by three definitions, targeting FontWeight,
                    // FontStyle and TextDecorations, while Link.Align feeds TextAlignment. Several
                    // pairs declare different source and target types, such as string to Style,
                    // Color to Brush and FontStyle to FontWeight.
                    _linkContent = new DataBindingGroup<Link, Label>(
                            DataBindingDefinition.SourceToTarget<Link, Label, string, Style>(
                                sourceProperty: null, targetProperty: null,

                                // Getter from Link
                                getModel: (o, e) => e.RegisterDependency<Link>(o, "Style").Style,
                                getView: o => o.Style,
                                set: (o, e, v) => e.RegisterBoundProperty<Label>(o, null, "Style").Style = v,
                                converter: null
                            ),
			
                            DataBindingDefinition.SourceToTarget<Link, Label, string, string>(
                                sourceProperty: null, targetProperty: null,

                                // Getter from Link
                                getModel: (o, e) => e.RegisterDependency<Link>(o, "Text").Text,
                                getView: o => o.Text,
                                set: (o, e, v) => e.RegisterBoundProperty<Label>(o, null, "Text").Text = v,
                                converter: null
                            ),

                            DataBindingDefinition.SourceToTarget<Link, Label, Color, Brush>(
                                sourceProperty: null, targetProperty: null,

                                // Getter from Link
                                getModel: (o, e) => BindingsHelper.CalculateNoEffectsColor(e.RegisterDependency<Link>(o, "IsEnabled").IsEnabled,
													e.RegisterDependency<Link>(o, "Foreground").Foreground),
                                getView: o => o.Foreground,
                                set: (o, e, v) => e.RegisterBoundProperty<Label>(o, null, "Foreground").Foreground = v,
                                converter: null
                            ),
			
                            DataBindingDefinition.SourceToTarget<Link, Label, double, double>(
                                sourceProperty: null, targetProperty: null,

                                // Getter from Link
                                getModel: (o, e) => e.RegisterDependency<Link>(o, "FontSize").FontSize,
                                getView: o => o.FontSize,
                                set: (o, e, v) => e.RegisterBoundProperty<Label>(o, null, "FontSize").FontSize = v,
                                converter: null
                            ),
			
                            DataBindingDefinition.SourceToTarget<Link, Label, string, FontFamily>(
                                sourceProperty: null, targetProperty: null,

                                // Getter from Link
                                getModel: (o, e) => e.RegisterDependency<Link>(o, "FontFamily").FontFamily,
                                getView: o => o.FontFamily,
                                set: (o, e, v) => e.RegisterBoundProperty<Label>(o, null, "FontFamily").FontFamily = v,
                                converter: null
                            ),
			
                            DataBindingDefinition.SourceToTarget<Link, Label, FontStyle, FontWeight>(
                                sourceProperty: null, targetProperty: null,

                                // Getter from Link
                                getModel: (o, e) => e.RegisterDependency<Link>(o, "FontStyle").FontStyle,
                                getView: o => o.FontWeight,
                                set: (o, e, v) => e.RegisterBoundProperty<Label>(o, null, "FontWeight").FontWeight = v,
                                converter: null
                            ),
			
                            DataBindingDefinition.SourceToTarget<Link, Label, FontStyle, System.Windows.FontStyle>(
                                sourceProperty: null, targetProperty: null,

                                // Getter from Link
                                getModel: (o, e) => e.RegisterDependency<Link>(o, "FontStyle").FontStyle,
                                getView: o => o.FontStyle,
                                set: (o, e, v) => e.RegisterBoundProperty<Label>(o, null, "FontStyle").FontStyle = v,
                                converter: null
                            ),
			
                            DataBindingDefinition.SourceToTarget<Link, Label, FontStyle, TextDecorationCollection>(
                                sourceProperty: null, targetProperty: null,

                                // Getter from Link
                                getModel: (o, e) => e.RegisterDependency<Link>(o, "FontStyle").FontStyle,
                                getView: o => o.TextDecorations,
                                set: (o, e, v) => e.RegisterBoundProperty<Label>(o, null, "TextDecorations").TextDecorations = v,
                                converter: null
                            ),
			
                            DataBindingDefinition.SourceToTarget<Link, Label, TextAlignment, System.Windows.TextAlignment>(
                                sourceProperty: null, targetProperty: null,

                                // Getter from Link
                                getModel: (o, e) => e.RegisterDependency<Link>(o, "Align").Align,
                                getView: o => o.TextAlignment,
                                set: (o, e, v) => e.RegisterBoundProperty<Label>(o, null, "TextAlignment").TextAlignment = v,
                                converter: null
                            )
                        );
                }

                // Returns the cached group, so every call after the first yields the same
                // reference.
                return _linkContent;
            }
        }
    }
}
