#pragma warning disable 108

#region Using commands
using System.Windows;
using System.Windows.Media;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Bindings;
using Infragistics.Models.Data.Bindings.Evaluation;


using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;

using System.Windows.Controls;
using Infragistics.Prototypes.Controls.Design.Commons;

#endregion Using commands


namespace Infragistics.Prototypes.Controls.Views.Bindings
{
	public static partial class ControlBindings
	{
		#region Static Members
        #region PasswordBoxContent
        /// <summary>
        /// The type arguments fix the model password box as the source side and the WPF PasswordBox
        /// as the target side of every definition in the group.
        /// </summary>
        public static DataBindingGroup<Infragistics.Prototypes.Model.Views.Controls.PasswordBox, System.Windows.Controls.PasswordBox> PasswordBoxContent
        {
            get
            {
                // Only the first read finds the field null and builds the definitions; every later
                // read skips to the return and gets the same instance.
                if ( _passwordBoxContent is null )
                {
                    // The size of twelve must match the indices filled below, 0 through 11. A slot
                    // left unassigned would stay null, and an index past 11 would throw
                    // IndexOutOfRangeException.
                    DataBindingDefinition[] definitions =  new DataBindingDefinition[12];
                    // The group is created around the array and stored in the field before any
                    // slot is assigned, so the slots are filled afterwards in the array the group
                    // was given.
                    _passwordBoxContent = new DataBindingGroup<Infragistics.Prototypes.Model.Views.Controls.PasswordBox, System.Windows.Controls.PasswordBox>(definitions);
		            // The two null casts carry no values; they only let the compiler infer the
		            // model and control types for SourceToTarget. The model getter casts the
		            // registered object to the base Control type to reach Style. Null is passed
		            // for the last two arguments, as in every entry below.
		            definitions[0] = DataBindingDefinition.SourceToTarget((Infragistics.Prototypes.Model.Views.Controls.PasswordBox)null, (global::System.Windows.Controls.PasswordBox)null, (Infragistics.Prototypes.Model.Views.Controls.PasswordBox target, DataEvaluation evaluation) => ((Prototypes.Model.Views.Control)evaluation.RegisterDependency(target, "Style")).Style, (global::System.Windows.Controls.PasswordBox target) => target.Style, (global::System.Windows.Controls.PasswordBox target, DataEvaluation evaluation, global::System.Windows.Style newValue) => evaluation.RegisterBoundProperty(target, (System.Type)null, "Style").Style = newValue, null, null);
                    // Password needs no cast. RegisterDependency is called on the model before the
                    // property is read, so the evaluation records which model property the value
                    // came from.
                    definitions[1] = DataBindingDefinition.SourceToTarget((Infragistics.Prototypes.Model.Views.Controls.PasswordBox)null, (global::System.Windows.Controls.PasswordBox)null, (Infragistics.Prototypes.Model.Views.Controls.PasswordBox target, DataEvaluation evaluation) => evaluation.RegisterDependency(target, "Password").Password, (global::System.Windows.Controls.PasswordBox target) => target.Password, (global::System.Windows.Controls.PasswordBox target, DataEvaluation evaluation, string newValue) => evaluation.RegisterBoundProperty(target, (System.Type)null, "Password").Password = newValue, null, null);
                    // WatermarkText has no PasswordBox property of its own, so the control side
                    // goes through the static get and set helpers of
                    // ViewsControlAttachedProperties. That owner type is passed to
                    // RegisterBoundProperty in place of the null used for plain control
                    // properties.
                    definitions[2] = DataBindingDefinition.SourceToTarget((Infragistics.Prototypes.Model.Views.Controls.PasswordBox)null, (global::System.Windows.Controls.PasswordBox)null, (Infragistics.Prototypes.Model.Views.Controls.PasswordBox target, DataEvaluation evaluation) => evaluation.RegisterDependency(target, "WatermarkText").WatermarkText, (global::System.Windows.Controls.PasswordBox target) => ViewsControlAttachedProperties.GetWatermarkText(target), (global::System.Windows.Controls.PasswordBox target, DataEvaluation evaluation, string newValue) => ViewsControlAttachedProperties.SetWatermarkText(evaluation.RegisterBoundProperty(target, typeof(ViewsControlAttachedProperties), "WatermarkText"), newValue), null, null);
                    // Foreground, like the font entries below, is read through a cast to the model
                    // Text type. The object returned by RegisterDependency must therefore be a
                    // Text, or the cast throws InvalidCastException.
                    definitions[3] = DataBindingDefinition.SourceToTarget((Infragistics.Prototypes.Model.Views.Controls.PasswordBox)null, (global::System.Windows.Controls.PasswordBox)null, (Infragistics.Prototypes.Model.Views.Controls.PasswordBox target, DataEvaluation evaluation) => ((Prototypes.Model.Views.Controls.Text)evaluation.RegisterDependency(target, "Foreground")).Foreground, (global::System.Windows.Controls.PasswordBox target) => target.Foreground, (global::System.Windows.Controls.PasswordBox target, DataEvaluation evaluation, global::System.Windows.Media.Brush newValue) => evaluation.RegisterBoundProperty(target, (System.Type)null, "Foreground").Foreground = newValue, null, null);
                    // Background needs no cast; the model brush is assigned directly to the
                    // control's Background.
                    definitions[4] = DataBindingDefinition.SourceToTarget((Infragistics.Prototypes.Model.Views.Controls.PasswordBox)null, (global::System.Windows.Controls.PasswordBox)null, (Infragistics.Prototypes.Model.Views.Controls.PasswordBox target, DataEvaluation evaluation) => evaluation.RegisterDependency(target, "Background").Background, (global::System.Windows.Controls.PasswordBox target) => target.Background, (global::System.Windows.Controls.PasswordBox target, DataEvaluation evaluation, global::System.Windows.Media.Brush newValue) => evaluation.RegisterBoundProperty(target, (System.Type)null, "Background").Background = newValue, null, null);
                    // FontSize carries a double, so this setter's value type differs from the
                    // brush and string entries around it.
                    definitions[5] = DataBindingDefinition.SourceToTarget((Infragistics.Prototypes.Model.Views.Controls.PasswordBox)null, (global::System.Windows.Controls.PasswordBox)null, (Infragistics.Prototypes.Model.Views.Controls.PasswordBox target, DataEvaluation evaluation) => ((Prototypes.Model.Views.Controls.Text)evaluation.RegisterDependency(target, "FontSize")).FontSize, (global::System.Windows.Controls.PasswordBox target) => target.FontSize, (global::System.Windows.Controls.PasswordBox target, DataEvaluation evaluation, double newValue) => evaluation.RegisterBoundProperty(target, (System.Type)null, "FontSize").FontSize = newValue, null, null);
                    definitions[6] = DataBindingDefinition.SourceToTarget((Infragistics.Prototypes.Model.Views.Controls.PasswordBox)null, (global::System.Windows.Controls.PasswordBox)null, (Infragistics.Prototypes.Model.Views.Controls.PasswordBox target, DataEvaluation evaluation) => ((Prototypes.Model.Views.Controls.Text)evaluation.RegisterDependency(target, "FontFamily")).FontFamily, (global::System.Windows.Controls.PasswordBox target) => target.FontFamily, (global::System.Windows.Controls.PasswordBox target, DataEvaluation evaluation, global::System.Windows.Media.FontFamily newValue) => evaluation.RegisterBoundProperty(target, (System.Type)null, "FontFamily").FontFamily = newValue, null, null);
                    definitions[7] = DataBindingDefinition.SourceToTarget((Infragistics.Prototypes.Model.Views.Controls.PasswordBox)null, (global::System.Windows.Controls.PasswordBox)null, (Infragistics.Prototypes.Model.Views.Controls.PasswordBox target, DataEvaluation evaluation) => ((Prototypes.Model.Views.Controls.Text)evaluation.RegisterDependency(target, "FontStyle")).FontStyle, (global::System.Windows.Controls.PasswordBox target) => target.FontWeight, (global::System.Windows.Controls.PasswordBox target, DataEvaluation evaluation, global::System.Windows.FontWeight newValue) => evaluation.RegisterBoundProperty(target, (System.Type)null, "FontWeight").FontWeight = newValue, null, null);
                    definitions[8] = DataBindingDefinition.SourceToTarget((Infragistics.Prototypes.Model.Views.Controls.PasswordBox)null, (global::System.Windows.Controls.PasswordBox)null, (Infragistics.Prototypes.Model.Views.Controls.PasswordBox target, DataEvaluation evaluation) => ((Prototypes.Model.Views.Controls.Text)evaluation.RegisterDependency(target, "FontStyle")).FontStyle, (global::System.Windows.Controls.PasswordBox target) => target.FontStyle, (global::System.Windows.Controls.PasswordBox target, DataEvaluation evaluation, global::System.Windows.FontStyle newValue) => evaluation.RegisterBoundProperty(target, (System.Type)null, "FontStyle").FontStyle = newValue, null, null);
                    // The model's Border value is written to the control's BorderBrush. The name
                    // given to RegisterBoundProperty is the control's property name, BorderBrush,
                    // not the model's name.
                    definitions[9] = DataBindingDefinition.SourceToTarget((Infragistics.Prototypes.Model.Views.Controls.PasswordBox)null, (global::System.Windows.Controls.PasswordBox)null, (Infragistics.Prototypes.Model.Views.Controls.PasswordBox target, DataEvaluation evaluation) => evaluation.RegisterDependency(target, "Border").Border, (global::System.Windows.Controls.PasswordBox target) => target.BorderBrush, (global::System.Windows.Controls.PasswordBox target, DataEvaluation evaluation, global::System.Windows.Media.Brush newValue) => evaluation.RegisterBoundProperty(target, (System.Type)null, "BorderBrush").BorderBrush = newValue, null, null);
                    // This entry ties the model's focus action to the box's GotFocus.
                    definitions[10] = DataBindingDefinition.SourceAction<global::System.Windows.Controls.PasswordBox>(Prototypes.Model.Views.Controls.PasswordBox.FocusAction, SubscribePasswordBoxGotFocus, UnsubscribePasswordBoxGotFocus);
                    // This entry does the same for releasing focus, with LostFocus.
                    definitions[11] = DataBindingDefinition.SourceAction<global::System.Windows.Controls.PasswordBox>(Prototypes.Model.Views.Controls.PasswordBox.ReleaseFocusAction, SubscribePasswordBoxLostFocus, UnsubscribePasswordBoxLostFocus);
                }

                // Returns the cached group, which was built once above by the first caller.
                return _passwordBoxContent;
            }
        }

	    #endregion
		#endregion
	}


}
