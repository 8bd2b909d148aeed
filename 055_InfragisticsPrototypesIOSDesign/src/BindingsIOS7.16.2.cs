/*
 * Builds, on first request, the group of bindings that ties an IOS7 TextArea model to a
 * WatermarkedTextBox control, and keeps it in a static field so all callers share one instance.
 * Each member of the group is a source-to-target definition with three lambdas. The first
 * registers a dependency on one named model property and reads it. The second reads the matching
 * control property. The third registers the named control property as bound and assigns it. The
 * last two members attach the TextBox focus and release-focus actions to the control.
 */
namespace Infragistics.Prototypes.IOS.Design
{
    public static partial class BindingsIOS7
    {
        /// <summary>
        /// The source type arguments are the model's property types and the target type arguments
        /// are the control's. Some pairs therefore differ, such as Color to Brush, string to
        /// FontFamily and string to object. The lambdas pass values through unchanged; any
        /// conversion between these types is not done in them.
        /// </summary>
        public static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.TextArea, Infragistics.Prototypes.Controls.WatermarkedTextBox> TextAreaContent
        {
            // A read builds the group at most once and then only returns the cached field.
            get
            {
                // The group is built only while the field is null. Every later get returns the
                // same instance, so its thirteen members are created once for the whole program.
                if( _textAreaContent == null )
                {
                    // The eleven property definitions run in this order: Style, Text,
                    // WatermarkText, Foreground, Background, FontSize, FontFamily, FontWeight,
                    // FontStyle, TextAlignment and BorderBrush. The model's FontStyle feeds two
                    // targets, the control's FontWeight and its FontStyle. Align maps to
                    // TextAlignment and Border maps to BorderBrush. The names given to
                    // RegisterDependency and RegisterBoundProperty are plain strings. When a
                    // property is renamed, each string must be changed along with the member the
                    // lambda reads or assigns. In the two action entries, each `x ?? (x = y)`
                    // fills its field from the paired value on first use and reuses it afterwards.
                    _textAreaContent = new Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.TextArea, Infragistics.Prototypes.Controls.WatermarkedTextBox>(
                        global::Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.IOS7.TextArea, Infragistics.Prototypes.Controls.WatermarkedTextBox, string, global::System.Windows.Style>(null, null, (o, e) => e.RegisterDependency((Infragistics.Prototypes.IOS.Model.IOS7.TextArea)o, "Style").Style, (o) => ((global::System.Windows.FrameworkElement)o).Style, (o, e, v) => e.RegisterBoundProperty<Infragistics.Prototypes.Controls.WatermarkedTextBox>(o, null, "Style").Style = v ),
                        global::Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.IOS7.TextArea, Infragistics.Prototypes.Controls.WatermarkedTextBox, string, string>(null, null, (o, e) => e.RegisterDependency((Infragistics.Prototypes.IOS.Model.IOS7.TextArea)o, "Text").Text, (o) => ((global::System.Windows.Controls.TextBox)o).Text, (o, e, v) => e.RegisterBoundProperty<Infragistics.Prototypes.Controls.WatermarkedTextBox>(o, null, "Text").Text = v ),
                        global::Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.IOS7.TextArea, Infragistics.Prototypes.Controls.WatermarkedTextBox, string, object>(null, null, (o, e) => e.RegisterDependency((Infragistics.Prototypes.IOS.Model.IOS7.TextArea)o, "WatermarkText").WatermarkText, (o) => ((Infragistics.Prototypes.Controls.WatermarkedTextBox)o).WatermarkText, (o, e, v) => e.RegisterBoundProperty<Infragistics.Prototypes.Controls.WatermarkedTextBox>(o, null, "WatermarkText").WatermarkText = v ),
                        global::Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.IOS7.TextArea, Infragistics.Prototypes.Controls.WatermarkedTextBox, global::System.Windows.Media.Color, global::System.Windows.Media.Brush>(null, null, (o, e) => e.RegisterDependency((Infragistics.Prototypes.IOS.Model.IOS7.TextArea)o, "Foreground").Foreground, (o) => ((global::System.Windows.Controls.Control)o).Foreground, (o, e, v) => e.RegisterBoundProperty<Infragistics.Prototypes.Controls.WatermarkedTextBox>(o, null, "Foreground").Foreground = v ),
                        global::Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.IOS7.TextArea, Infragistics.Prototypes.Controls.WatermarkedTextBox, global::System.Windows.Media.Color, global::System.Windows.Media.Brush>(null, null, (o, e) => e.RegisterDependency((Infragistics.Prototypes.IOS.Model.IOS7.TextArea)o, "Background").Background, (o) => ((global::System.Windows.Controls.Control)o).Background, (o, e, v) => e.RegisterBoundProperty<Infragistics.Prototypes.Controls.WatermarkedTextBox>(o, null, "Background").Background = v ),
                        global::Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.IOS7.TextArea, Infragistics.Prototypes.Controls.WatermarkedTextBox, double, double>(null, null, (o, e) => e.RegisterDependency((Infragistics.Prototypes.IOS.Model.IOS7.TextArea)o, "FontSize").FontSize, (o) => ((global::System.Windows.Controls.Control)o).FontSize, (o, e, v) => e.RegisterBoundProperty<Infragistics.Prototypes.Controls.WatermarkedTextBox>(o, null, "FontSize").FontSize = v ),
                        global::Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.IOS7.TextArea, Infragistics.Prototypes.Controls.WatermarkedTextBox, string, global::System.Windows.Media.FontFamily>(null, null, (o, e) => e.RegisterDependency((Infragistics.Prototypes.IOS.Model.IOS7.TextArea)o, "FontFamily").FontFamily, (o) => ((global::System.Windows.Controls.Control)o).FontFamily, (o, e, v) => e.RegisterBoundProperty<Infragistics.Prototypes.Controls.WatermarkedTextBox>(o, null, "FontFamily").FontFamily = v ),
                        global::Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.IOS7.TextArea, Infragistics.Prototypes.Controls.WatermarkedTextBox, global::Infragistics.Prototypes.Model.Views.Controls.FontStyle, global::System.Windows.FontWeight>(null, null, (o, e) => e.RegisterDependency((Infragistics.Prototypes.IOS.Model.IOS7.TextArea)o, "FontStyle").FontStyle, (o) => ((global::System.Windows.Controls.Control)o).FontWeight, (o, e, v) => e.RegisterBoundProperty<Infragistics.Prototypes.Controls.WatermarkedTextBox>(o, null, "FontWeight").FontWeight = v ),
                        global::Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.IOS7.TextArea, Infragistics.Prototypes.Controls.WatermarkedTextBox, global::Infragistics.Prototypes.Model.Views.Controls.FontStyle, global::System.Windows.FontStyle>(null, null, (o, e) => e.RegisterDependency((Infragistics.Prototypes.IOS.Model.IOS7.TextArea)o, "FontStyle").FontStyle, (o) => ((global::System.Windows.Controls.Control)o).FontStyle, (o, e, v) => e.RegisterBoundProperty<Infragistics.Prototypes.Controls.WatermarkedTextBox>(o, null, "FontStyle").FontStyle = v ),
                        global::Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.IOS7.TextArea, Infragistics.Prototypes.Controls.WatermarkedTextBox, global::System.Windows.TextAlignment, global::System.Windows.TextAlignment>(null, null, (o, e) => e.RegisterDependency((Infragistics.Prototypes.IOS.Model.IOS7.TextArea)o, "Align").Align, (o) => ((global::System.Windows.Controls.TextBox)o).TextAlignment, (o, e, v) => e.RegisterBoundProperty<Infragistics.Prototypes.Controls.WatermarkedTextBox>(o, null, "TextAlignment").TextAlignment = v ),
                        global::Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.IOS7.TextArea, Infragistics.Prototypes.Controls.WatermarkedTextBox, global::System.Windows.Media.Color, global::System.Windows.Media.Brush>(null, null, (o, e) => e.RegisterDependency((Infragistics.Prototypes.IOS.Model.IOS7.TextArea)o, "Border").Border, (o) => ((global::System.Windows.Controls.Control)o).BorderBrush, (o, e, v) => e.RegisterBoundProperty<Infragistics.Prototypes.Controls.WatermarkedTextBox>(o, null, "BorderBrush").BorderBrush = v ),
                        Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceAction<global::Infragistics.Prototypes.Controls.WatermarkedTextBox>(global::Infragistics.Prototypes.Model.Views.Controls.TextBox.FocusAction, acq ?? ( acq = bmb ), acr ?? ( acr = bmc ) ),
                        Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceAction<global::Infragistics.Prototypes.Controls.WatermarkedTextBox>(global::Infragistics.Prototypes.Model.Views.Controls.TextBox.ReleaseFocusAction, acs ?? ( acs = bmd ), act ?? ( act = bme ) )
                    );
                }
                
                // The field is set at this point, either by the branch above or by an earlier
                // call.
                return _textAreaContent;
            }
        }
    }
}
