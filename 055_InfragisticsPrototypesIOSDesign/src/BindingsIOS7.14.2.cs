/*
 * Builds, on first request, one shared DataBindingGroup that ties an IOS7 TextField model to a
 * WatermarkedTextBox control, then hands out that same instance on every later call. The group
 * holds eleven SourceToTarget definitions for appearance and text properties, plus two
 * SourceAction definitions that move keyboard focus onto or away from the control. Each
 * SourceToTarget entry supplies three lambdas: one reads a TextField property while registering it
 * by name as a dependency on d, one reads the control property, and one writes the control
 * property while registering it as bound. The group is built once per process, so its definitions
 * are shared by every binding that uses it.
 */
using System.Windows;
using System.Windows.Media;

using Infragistics.Models.Data;
using Infragistics.Models.Data.Bindings;
using Infragistics.Models.Data.Bindings.Evaluation;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Controls.Views.Bindings;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.IOS.Model.IOS7;


namespace Infragistics.Prototypes.IOS.Design
{
    /// <summary>
    /// Holds default properties for the mapping between specific models and specific controls.
    /// </summary>
    public static partial class BindingsIOS7
    {
        /// <summary>
        ///    <para>
        ///       Gets a value that is the default set of bindings
        ///       between Model.IOS7.TextField and the Controls.WatermarkedTextBox control.
        ///    </para>
        /// </summary>
        public static DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.TextField, Infragistics.Prototypes.Controls.WatermarkedTextBox> TextFieldContent
        {
            // The group is created lazily and stored in _textFieldContent, a static field declared
            // in another part of this partial class; the first call pays the construction cost and
            // later calls only read the field.
            get
            {
                // A null field means no group has been built yet; once it is assigned, this branch
                // is skipped and the existing definitions are reused unchanged.
                if(object.ReferenceEquals(_textFieldContent, null))
                {
                    // In each SourceToTarget call, the typed null casts carry no data and only let
                    // the compiler infer the model and control types for the lambdas. The
                    // dependency name passed to RegisterDependency and the property read right
                    // after it are kept identical, as are the name given to RegisterBoundProperty
                    // and the property assigned, so each registration names the member actually
                    // touched. For example, the Align entry registers and reads TextField.Align,
                    // then registers and writes TextAlignment on the control.
                    _textFieldContent = new DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.TextField, Infragistics.Prototypes.Controls.WatermarkedTextBox>(new DataBindingDefinition[]
                        { 
                            DataBindingDefinition.SourceToTarget(
                                null as Infragistics.Prototypes.IOS.Model.IOS7.TextField
                                , null as Infragistics.Prototypes.Controls.WatermarkedTextBox
                                , (o, d) => d.RegisterDependency(o, "Style").Style
                                , o => o.Style
                                , (o, d, v) => d.RegisterBoundProperty(o, null, "Style").Style = v
                            ),
                            DataBindingDefinition.SourceToTarget(
                                null as Infragistics.Prototypes.IOS.Model.IOS7.TextField
                                , null as Infragistics.Prototypes.Controls.WatermarkedTextBox
                                , (o, d) => d.RegisterDependency(o, "Text").Text
                                , o => o.Text
                                , (o, d, v) => d.RegisterBoundProperty(o, null, "Text").Text = v
                            ),
                            DataBindingDefinition.SourceToTarget(
                                null as Infragistics.Prototypes.IOS.Model.IOS7.TextField
                                , null as Infragistics.Prototypes.Controls.WatermarkedTextBox
                                , (o, d) => d.RegisterDependency(o, "WatermarkText").WatermarkText
                                , o => o.WatermarkText
                                , (o, d, v) => d.RegisterBoundProperty(o, null, "WatermarkText").WatermarkText = v
                            ),
                            DataBindingDefinition.SourceToTarget(
                                null as Infragistics.Prototypes.IOS.Model.IOS7.TextField
                                , null as Infragistics.Prototypes.Controls.WatermarkedTextBox
                                , (o, d) => d.RegisterDependency(o, "Foreground").Foreground
                                , o => o.Foreground
                                , (o, d, v) => d.RegisterBoundProperty(o, null, "Foreground").Foreground = v
                            ),
                            DataBindingDefinition.SourceToTarget(
                                null as Infragistics.Prototypes.IOS.Model.IOS7.TextField
                                , null as Infragistics.Prototypes.Controls.WatermarkedTextBox
                                , (o, d) => d.RegisterDependency(o, "Background").Background
                                , o => o.Background
                                , (o, d, v) => d.RegisterBoundProperty(o, null, "Background").Background = v
                            ),
                            DataBindingDefinition.SourceToTarget(
                                null as Infragistics.Prototypes.IOS.Model.IOS7.TextField
                                , null as Infragistics.Prototypes.Controls.WatermarkedTextBox
                                , (o, d) => d.RegisterDependency(o, "FontSize").FontSize
                                , o => o.FontSize
                                , (o, d, v) => d.RegisterBoundProperty(o, null, "FontSize").FontSize = v
                            ),
                            DataBindingDefinition.SourceToTarget(
                                null as Infragistics.Prototypes.IOS.Model.IOS7.TextField
                                , null as Infragistics.Prototypes.Controls.WatermarkedTextBox
                                , (o, d) => d.RegisterDependency(o, "FontFamily").FontFamily
                                , o => o.FontFamily
                                , (o, d, v) => d.RegisterBoundProperty(o, null, "FontFamily").FontFamily = v
                            ),
                            DataBindingDefinition.SourceToTarget(
                                null as Infragistics.Prototypes.IOS.Model.IOS7.TextField
                                , null as Infragistics.Prototypes.Controls.WatermarkedTextBox
                                , (o, d) => d.RegisterDependency(o, "FontStyle").FontStyle
                                , o => o.FontWeight
                                , (o, d, v) => d.RegisterBoundProperty(o, null, "FontWeight").FontWeight = v
                            ),
                            DataBindingDefinition.SourceToTarget(
                                null as Infragistics.Prototypes.IOS.Model.IOS7.TextField
                                , null as Infragistics.Prototypes.Controls.WatermarkedTextBox
                                , (o, d) => d.RegisterDependency(o, "FontStyle").FontStyle
                                , o => o.FontStyle
                                , (o, d, v) => d.RegisterBoundProperty(o, null, "FontStyle").FontStyle = v
                            ),
                            DataBindingDefinition.SourceToTarget(
                                null as Infragistics.Prototypes.IOS.Model.IOS7.TextField
                                , null as Infragistics.Prototypes.Controls.WatermarkedTextBox
                                , (o, d) => d.RegisterDependency(o, "Align").Align
                                , o => o.TextAlignment
                                , (o, d, v) => d.RegisterBoundProperty(o, null, "TextAlignment").TextAlignment = v
                            ),
                            DataBindingDefinition.SourceToTarget(
                                null as Infragistics.Prototypes.IOS.Model.IOS7.TextField
                                , null as Infragistics.Prototypes.Controls.WatermarkedTextBox
                                , (o, d) => d.RegisterDependency(o, "Border").Border
                                , o => o.BorderBrush
                                , (o, d, v) => d.RegisterBoundProperty(o, null, "BorderBrush").BorderBrush = v
                            ),
                            DataBindingDefinition.SourceAction<Infragistics.Prototypes.Controls.WatermarkedTextBox>(
                                Infragistics.Prototypes.Model.Views.Controls.TextBox.FocusAction
                                , (a, b) =>
                                {
                                    // This runs for the focus action key defined on the TextBox
                                    // model and asks WPF to give keyboard focus to the bound
                                    // control a; the second lambda argument is not used. The
                                    // trailing (o, a) => a() lambda runs the supplied delegate at
                                    // once and ignores o.
                                    a.Focus();
                                }
                                , (o, a) => a()
                            )
                            ,
                            DataBindingDefinition.SourceAction<Infragistics.Prototypes.Controls.WatermarkedTextBox>(
                                Infragistics.Prototypes.Model.Views.Controls.TextBox.ReleaseFocusAction
                                , (a, b) =>
                                {
                                    // The "as" cast leaves fe null when the bound object is not a
                                    // FrameworkElement, and the null check then turns the release
                                    // action into a no-op instead of throwing.
                                    var fe = a as FrameworkElement;

                                    // Focus is released by moving it elsewhere, not by clearing
                                    // it, so the code needs an element in the visual tree that can
                                    // take focus.
                                    if (object.ReferenceEquals(fe, null) == false)
                                    {
                                        // VisualTreeHelper.GetParent returns only the immediate
                                        // visual parent. If that parent is not a Control (for
                                        // example, a layout panel), root is null and focus stays
                                        // where it was. If it is a Control, calling Focus on it
                                        // draws keyboard focus off the text box when the parent is
                                        // able to accept focus.
                                        var root = VisualTreeHelper.GetParent(fe) as System.Windows.Controls.Control;
                                        // A null root means the control has no visual parent (it
                                        // is not in a visual tree) or its parent is not a Control;
                                        // both cases are skipped silently.
                                        if (object.ReferenceEquals(root, null) == false)
                                            root.Focus();
                                    }
                                }
                                , (o, a) => a()
                            )
                        });
                }
                // Every caller receives the same group object, so any change made to it through
                // one caller is seen by all later callers.
                return _textFieldContent;
            }
        } 
    }
}
