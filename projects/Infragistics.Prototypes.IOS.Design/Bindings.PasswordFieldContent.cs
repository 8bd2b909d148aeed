/*
 * Builds a group of ten one-way bindings that copy values from a PasswordField model onto a WPF
 * PasswordBox, and caches that group. Each binding definition has three parts. A source reader
 * names the model property it reads through RegisterDependency on the current DataEvaluation. A
 * target reader reads the matching PasswordBox value. A target writer names the PasswordBox
 * property it sets through RegisterBoundProperty. The group is built on the first get, and later
 * gets return the same instance.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Infragistics.Models.Data.Bindings;
using Infragistics.Models.Data;
using aml = Infragistics.Models.Data.Bindings;

namespace Infragistics.Prototypes.IOS.Design
{
    public static partial class Bindings
    {
       
        /// <summary>
        /// Gets the binding group that links a PasswordField to a PasswordBox. The definitions are
        /// built only on the first access.
        /// </summary>
        public static aml.DataBindingGroup<Infragistics.Prototypes.IOS.Model.PasswordField, System.Windows.Controls.PasswordBox> PasswordFieldContent
        {
            get
            {
                // A null cache means the group hasn't been built yet. Nothing here resets it once
                // it is assigned, so later calls go straight to the return.
                if (_passwordFieldContent == null)
                {
                    // The array length must match the ten slots filled below, indexes 0 through 9.
                    // Any slot that isn't filled stays null.
                    aml.DataBindingDefinition[] bindings = new aml.DataBindingDefinition[10];
                    // The group is created from the array and stored in the cache before any entry
                    // is written. The entries below are assigned into the same array object that
                    // was passed to the constructor.
                    _passwordFieldContent = new aml.DataBindingGroup<Infragistics.Prototypes.IOS.Model.PasswordField, System.Windows.Controls.PasswordBox>(bindings);
                    // Style goes across unchanged. The two cast nulls supply only the
                    // PasswordField and PasswordBox types, not instances. The source lambda passes
                    // the model through RegisterDependency keyed by "Style" and reads Style from
                    // the returned object. The writer likewise passes the box through
                    // RegisterBoundProperty, with no owner type, and then sets Style.
                    bindings[0] = aml.DataBindingDefinition.SourceToTarget(
                        (Infragistics.Prototypes.IOS.Model.PasswordField)null,
                        (System.Windows.Controls.PasswordBox)null,
                        (Infragistics.Prototypes.IOS.Model.PasswordField s, aml.Evaluation.DataEvaluation e) => e.RegisterDependency(s, "Style").Style,
                        (System.Windows.Controls.PasswordBox d) => d.Style,
                        (System.Windows.Controls.PasswordBox d, aml.Evaluation.DataEvaluation e, System.Windows.Style v) => { e.RegisterBoundProperty(d, null, "Style").Style = v; },
                        null,
                        null);


                    // Password is copied as a plain string from the model to the box. It uses the
                    // same register-then-read and register-then-write pattern as Style.
                    bindings[1] = aml.DataBindingDefinition.SourceToTarget(
                        (Infragistics.Prototypes.IOS.Model.PasswordField)null,
                        (System.Windows.Controls.PasswordBox)null,
                        (Infragistics.Prototypes.IOS.Model.PasswordField s, aml.Evaluation.DataEvaluation e) => e.RegisterDependency(s, "Password").Password,
                        (System.Windows.Controls.PasswordBox d) => d.Password,
                        (System.Windows.Controls.PasswordBox d, aml.Evaluation.DataEvaluation e, string v) => { e.RegisterBoundProperty(d, null, "Password").Password = v; },
                        null,
                        null);


                    // WatermarkText is an attached property on the box, so the target side goes
                    // through the ViewsControlAttachedProperties getter and setter.
                    // RegisterBoundProperty is given that owner type instead of null.
                    bindings[2] = aml.DataBindingDefinition.SourceToTarget(
                        (Infragistics.Prototypes.IOS.Model.PasswordField)null,
                        (System.Windows.Controls.PasswordBox)null,
                        (Infragistics.Prototypes.IOS.Model.PasswordField s, aml.Evaluation.DataEvaluation e) => e.RegisterDependency(s, "WatermarkText").WatermarkText,
                        (System.Windows.Controls.PasswordBox d) => Infragistics.Prototypes.Controls.Design.Commons.ViewsControlAttachedProperties.GetWatermarkText(d),
                        (System.Windows.Controls.PasswordBox d, aml.Evaluation.DataEvaluation e, string v) => { Infragistics.Prototypes.Controls.Design.Commons.ViewsControlAttachedProperties.SetWatermarkText(e.RegisterBoundProperty(d, typeof(Infragistics.Prototypes.Controls.Design.Commons.ViewsControlAttachedProperties), "WatermarkText"), v); },
                        null,
                        null);


                    // Foreground is computed rather than copied. The source lambda registers
                    // dependencies on both IsEnabled and Foreground and passes them to
                    // BindingsHelper.CalculateBorderColor. A change to either model property
                    // therefore feeds into this one value.
                    bindings[3] = aml.DataBindingDefinition.SourceToTarget(
                        (Infragistics.Prototypes.IOS.Model.PasswordField)null,
                        (System.Windows.Controls.PasswordBox)null,
                        (Infragistics.Prototypes.IOS.Model.PasswordField s, aml.Evaluation.DataEvaluation e) => Infragistics.Prototypes.Controls.Views.BindingsHelper.CalculateBorderColor(e.RegisterDependency(s, "IsEnabled").IsEnabled, e.RegisterDependency(s, "Foreground").Foreground),
                        (System.Windows.Controls.PasswordBox d) => d.Foreground,
                        (System.Windows.Controls.PasswordBox d, aml.Evaluation.DataEvaluation e, System.Windows.Media.Brush v) => { e.RegisterBoundProperty(d, null, "Foreground").Foreground = v; },
                        null,
                        null);


                    // The Background brush is copied straight across with no conversion.
                    bindings[4] = aml.DataBindingDefinition.SourceToTarget(
                        (Infragistics.Prototypes.IOS.Model.PasswordField)null,
                        (System.Windows.Controls.PasswordBox)null,
                        (Infragistics.Prototypes.IOS.Model.PasswordField s, aml.Evaluation.DataEvaluation e) => e.RegisterDependency(s, "Background").Background,
                        (System.Windows.Controls.PasswordBox d) => d.Background,
                        (System.Windows.Controls.PasswordBox d, aml.Evaluation.DataEvaluation e, System.Windows.Media.Brush v) => { e.RegisterBoundProperty(d, null, "Background").Background = v; },
                        null,
                        null);


                    // FontSize is copied as a double, with no scaling or conversion.
                    bindings[5] = aml.DataBindingDefinition.SourceToTarget(
                        (Infragistics.Prototypes.IOS.Model.PasswordField)null,
                        (System.Windows.Controls.PasswordBox)null,
                        (Infragistics.Prototypes.IOS.Model.PasswordField s, aml.Evaluation.DataEvaluation e) => e.RegisterDependency(s, "FontSize").FontSize,
                        (System.Windows.Controls.PasswordBox d) => d.FontSize,
                        (System.Windows.Controls.PasswordBox d, aml.Evaluation.DataEvaluation e, double v) => { e.RegisterBoundProperty(d, null, "FontSize").FontSize = v; },
                        null,
                        null);


                    // FontFamily is copied directly as a System.Windows.Media.FontFamily.
                    bindings[6] = aml.DataBindingDefinition.SourceToTarget(
                        (Infragistics.Prototypes.IOS.Model.PasswordField)null,
                        (System.Windows.Controls.PasswordBox)null,
                        (Infragistics.Prototypes.IOS.Model.PasswordField s, aml.Evaluation.DataEvaluation e) => e.RegisterDependency(s, "FontFamily").FontFamily,
                        (System.Windows.Controls.PasswordBox d) => d.FontFamily,
                        (System.Windows.Controls.PasswordBox d, aml.Evaluation.DataEvaluation e, System.Windows.Media.FontFamily v) => { e.RegisterBoundProperty(d, null, "FontFamily").FontFamily = v; },
                        null,
                        null);


                    bindings[7] = aml.DataBindingDefinition.SourceToTarget(
                        (Infragistics.Prototypes.IOS.Model.PasswordField)null,
                        (System.Windows.Controls.PasswordBox)null,
                        (Infragistics.Prototypes.IOS.Model.PasswordField s, aml.Evaluation.DataEvaluation e) => e.RegisterDependency(s, "FontStyle").FontStyle,
                        (System.Windows.Controls.PasswordBox d) => d.FontWeight,
                        (System.Windows.Controls.PasswordBox d, aml.Evaluation.DataEvaluation e, System.Windows.FontWeight v) => { e.RegisterBoundProperty(d, null, "FontWeight").FontWeight = v; },
                        null,
                        null);


                    // FontStyle is copied as a System.Windows.FontStyle. The dependency name
                    // matches the property that is read.
                    bindings[8] = aml.DataBindingDefinition.SourceToTarget(
                        (Infragistics.Prototypes.IOS.Model.PasswordField)null,
                        (System.Windows.Controls.PasswordBox)null,
                        (Infragistics.Prototypes.IOS.Model.PasswordField s, aml.Evaluation.DataEvaluation e) => e.RegisterDependency(s, "FontStyle").FontStyle,
                        (System.Windows.Controls.PasswordBox d) => d.FontStyle,
                        (System.Windows.Controls.PasswordBox d, aml.Evaluation.DataEvaluation e, System.Windows.FontStyle v) => { e.RegisterBoundProperty(d, null, "FontStyle").FontStyle = v; },
                        null,
                        null);


                    // BorderBrush is derived in the same way as Foreground. CalculateBorderColor
                    // receives IsEnabled and the model's Border, and both are registered, so a
                    // change to either one is tracked.
                    bindings[9] = aml.DataBindingDefinition.SourceToTarget(
                        (Infragistics.Prototypes.IOS.Model.PasswordField)null,
                        (System.Windows.Controls.PasswordBox)null,
                        (Infragistics.Prototypes.IOS.Model.PasswordField s, aml.Evaluation.DataEvaluation e) => Infragistics.Prototypes.Controls.Views.BindingsHelper.CalculateBorderColor(e.RegisterDependency(s, "IsEnabled").IsEnabled, e.RegisterDependency(s, "Border").Border),
                        (System.Windows.Controls.PasswordBox d) => d.BorderBrush,
                        (System.Windows.Controls.PasswordBox d, aml.Evaluation.DataEvaluation e, System.Windows.Media.Brush v) => { e.RegisterBoundProperty(d, null, "BorderBrush").BorderBrush = v; },
                        null,
                        null);

                }

                // Returns the cached group. After the first call, the null check is skipped and
                // this is the only work done.
                return _passwordFieldContent;
            }
        }
    }
}
