/*
 * Builds, on first use, one cached binding group that connects a PasswordField model to a WPF
 * PasswordBox, and returns that same group on every later read. The getter fills a twelve-slot
 * array of definitions. Ten are one-way source-to-target bindings: each reads a named model
 * property through the evaluation context, can read the control's current value, and writes to one
 * PasswordBox property. The last two map the model's focus and release-focus actions to shared
 * focus actions invoked on the control. The private field is the only state, and it is set before
 * the array slots are filled.
 */
using System.Windows;
using Infragistics.Models.Data.Bindings;
using Infragistics.Models.Injection;
using Infragistics.Models.Data.Bindings.Evaluation;

namespace Infragistics.Prototypes.IOS.Design
{
	/// <summary>
	/// Generated binding declarations (such as <see cref="Bindings.PasswordFieldContent" />).
	/// </summary>
	public static partial class Bindings
	{
        /// <summary>
        /// Typed on PasswordField as source and PasswordBox as target. Each definition below uses
        /// these two types, so a new model property must be added as another array slot with a
        /// matching accessor on both sides.
        /// </summary>
        public static DataBindingGroup<global::Infragistics.Prototypes.IOS.Model.PasswordField, global::System.Windows.Controls.PasswordBox> PasswordFieldContent
        {
            get
            {
                // Only the first read builds the definitions. Later reads skip this block and
                // return the stored group, so every caller gets the same instance.
                if (_passwordFieldContent == null)
                {
                    // The length must equal the number of slots filled below, indexes 0 through
                    // 11. A larger array leaves trailing null entries, and a smaller one throws
                    // IndexOutOfRangeException at the last assignment.
                    var bindings = new DataBindingDefinition[12];

                    // The group is built from the array reference and stored in the field before
                    // any slot is assigned. The slots are then filled in place in that same array.
                    _passwordFieldContent = new DataBindingGroup<global::Infragistics.Prototypes.IOS.Model.PasswordField, System.Windows.Controls.PasswordBox>(bindings);

                    // Each SourceToTarget call has four generic arguments: source, target, model
                    // value type and control value type. Here a string style value on the model
                    // feeds the control's Style. The first lambda names the model property as a
                    // dependency and reads it. The second reads the control's current value. The
                    // third registers the control property, with a null owner type for ordinary
                    // properties, and assigns the value.
                    bindings[0] = DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.IOS.Model.PasswordField, System.Windows.Controls.PasswordBox, string, global::System.Windows.Style>(
                            null, 
                            null, 
                            (o, e) => e.RegisterDependency<global::Infragistics.Prototypes.IOS.Model.PasswordField>(o, "Style").Style, 
                            (o) => o.Style, 
                            (o, e, v) => e.RegisterBoundProperty<System.Windows.Controls.PasswordBox>(o, null, "Style").Style = v, 
                            null, 
                            null);
                    // Copies the model password into PasswordBox.Password in one direction only.
                    // Nothing here writes the control's text back to the model.
                    bindings[1] = DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.IOS.Model.PasswordField, System.Windows.Controls.PasswordBox, string, string>(
                            null, 
                            null, 
                            (o, e) => e.RegisterDependency<global::Infragistics.Prototypes.IOS.Model.PasswordField>(o, "Password").Password, 
                            (o) => o.Password, 
                            (o, e, v) => e.RegisterBoundProperty<System.Windows.Controls.PasswordBox>(o, null, "Password").Password = v, 
                            null, 
                            null);
                    // The watermark text is an attached property, so the accessors go through the
                    // static GetWatermarkText and SetWatermarkText. The owner type is passed to
                    // RegisterBoundProperty instead of null, so the registration points to the
                    // attached property rather than a member of PasswordBox.
                    bindings[2] = DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.IOS.Model.PasswordField, System.Windows.Controls.PasswordBox, string, string>(
                            null, 
                            null, 
                            (o, e) => e.RegisterDependency<global::Infragistics.Prototypes.IOS.Model.PasswordField>(o, "WatermarkText").WatermarkText, 
                            (o) => global::Infragistics.Prototypes.Controls.Design.Commons.ViewsControlAttachedProperties.GetWatermarkText(o), 
                            (o, e, v) => global::Infragistics.Prototypes.Controls.Design.Commons.ViewsControlAttachedProperties.SetWatermarkText(e.RegisterBoundProperty<System.Windows.Controls.PasswordBox>(o, typeof(global::Infragistics.Prototypes.Controls.Design.Commons.ViewsControlAttachedProperties), "WatermarkText"), v), 
                            null, 
                            null);
                    // The model holds a Color while the control's Foreground is a Brush. That is
                    // why the two value types differ in the generic arguments. The background and
                    // border bindings that follow use the same pairing.
                    bindings[3] = DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.IOS.Model.PasswordField, System.Windows.Controls.PasswordBox, global::System.Windows.Media.Color, global::System.Windows.Media.Brush>(
                            null, 
                            null, 
                            (o, e) => e.RegisterDependency<global::Infragistics.Prototypes.IOS.Model.PasswordField>(o, "Foreground").Foreground, 
                            (o) => o.Foreground, 
                            (o, e, v) => e.RegisterBoundProperty<System.Windows.Controls.PasswordBox>(o, null, "Foreground").Foreground = v, 
                            null, 
                            null);
                    bindings[4] = DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.IOS.Model.PasswordField, System.Windows.Controls.PasswordBox, global::System.Windows.Media.Color, global::System.Windows.Media.Brush>(
                            null, 
                            null, 
                            (o, e) => e.RegisterDependency<global::Infragistics.Prototypes.IOS.Model.PasswordField>(o, "Background").Background, 
                            (o) => o.Background, 
                            (o, e, v) => e.RegisterBoundProperty<System.Windows.Controls.PasswordBox>(o, null, "Background").Background = v, 
                            null, 
                            null);
                    // The model and control value types are both double, so the font size flows
                    // unchanged from model to control.
                    bindings[5] = DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.IOS.Model.PasswordField, System.Windows.Controls.PasswordBox, double, double>(
                            null, 
                            null, 
                            (o, e) => e.RegisterDependency<global::Infragistics.Prototypes.IOS.Model.PasswordField>(o, "FontSize").FontSize, 
                            (o) => o.FontSize, 
                            (o, e, v) => e.RegisterBoundProperty<System.Windows.Controls.PasswordBox>(o, null, "FontSize").FontSize = v, 
                            null, 
                            null);
                    bindings[6] = DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.IOS.Model.PasswordField, System.Windows.Controls.PasswordBox, string, global::System.Windows.Media.FontFamily>(
                            null, 
                            null, 
                            (o, e) => e.RegisterDependency<global::Infragistics.Prototypes.IOS.Model.PasswordField>(o, "FontFamily").FontFamily, 
                            (o) => o.FontFamily, 
                            (o, e, v) => e.RegisterBoundProperty<System.Windows.Controls.PasswordBox>(o, null, "FontFamily").FontFamily = v, 
                            null, 
                            null);
                    // Both this binding and the next depend on the model's single FontStyle
                    // property. This one writes the control's FontWeight and the next writes its
                    // FontStyle, so a change to the model's FontStyle drives both targets.
                    bindings[7] = DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.IOS.Model.PasswordField, System.Windows.Controls.PasswordBox, global::Infragistics.Prototypes.Model.Views.Controls.FontStyle, global::System.Windows.FontWeight>(
                            null, 
                            null, 
                            (o, e) => e.RegisterDependency<global::Infragistics.Prototypes.IOS.Model.PasswordField>(o, "FontStyle").FontStyle, 
                            (o) => o.FontWeight, 
                            (o, e, v) => e.RegisterBoundProperty<System.Windows.Controls.PasswordBox>(o, null, "FontWeight").FontWeight = v, 
                            null, 
                            null);
                    bindings[8] = DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.IOS.Model.PasswordField, System.Windows.Controls.PasswordBox, global::Infragistics.Prototypes.Model.Views.Controls.FontStyle, global::System.Windows.FontStyle>(
                            null, 
                            null, 
                            (o, e) => e.RegisterDependency<global::Infragistics.Prototypes.IOS.Model.PasswordField>(o, "FontStyle").FontStyle, 
                            (o) => o.FontStyle, 
                            (o, e, v) => e.RegisterBoundProperty<System.Windows.Controls.PasswordBox>(o, null, "FontStyle").FontStyle = v, 
                            null, 
                            null);
                    // The names differ across sides: the model property is Border and the control
                    // property is BorderBrush. The string given to RegisterBoundProperty must name
                    // the control's property, here BorderBrush.
                    bindings[9] = DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.IOS.Model.PasswordField, System.Windows.Controls.PasswordBox, global::System.Windows.Media.Color, global::System.Windows.Media.Brush>(
                            null, 
                            null, 
                            (o, e) => e.RegisterDependency<global::Infragistics.Prototypes.IOS.Model.PasswordField>(o, "Border").Border, 
                            (o) => o.BorderBrush, 
                            (o, e, v) => e.RegisterBoundProperty<System.Windows.Controls.PasswordBox>(o, null, "BorderBrush").BorderBrush = v, 
                            null, 
                            null);
                    // An action binding rather than a value binding. It is keyed by the model's
                    // FocusAction. The second lambda hands the shared Focus action to the context
                    // as the target, and the third invokes that action on the PasswordBox.
                    bindings[10] = DataBindingDefinition.SourceAction<System.Windows.Controls.PasswordBox>(
                            global::Infragistics.Prototypes.Model.Views.Controls.PasswordBox.FocusAction, 
                            (o, e) => e.InvokeActionTarget(global::Infragistics.Prototypes.Controls.Design.Commons.Actions.Focus), 
                            (o, a) => global::Infragistics.Prototypes.Controls.Design.Commons.Actions.Focus.Invoke(o));
                    // Mirrors the focus binding, pairing the model's ReleaseFocusAction with the
                    // shared ReleaseFocus action on the control. This fills the final slot, index
                    // 11.
                    bindings[11] = DataBindingDefinition.SourceAction<System.Windows.Controls.PasswordBox>(
                            global::Infragistics.Prototypes.Model.Views.Controls.PasswordBox.ReleaseFocusAction, 
                            (o, e) => e.InvokeActionTarget(global::Infragistics.Prototypes.Controls.Design.Commons.Actions.ReleaseFocus), 
                            (o, a) => global::Infragistics.Prototypes.Controls.Design.Commons.Actions.ReleaseFocus.Invoke(o));
                }

                // After the first call this returns the cached group without rebuilding any of the
                // definitions.
                return _passwordFieldContent;
            }
        }
	}
}
