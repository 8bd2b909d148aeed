using Infragistics.Models.Data;
using Infragistics.Models.Data.Bindings;
using Infragistics.Models.Data.Bindings.Evaluation;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using System.Windows.Media;
using System.Diagnostics.CodeAnalysis;

namespace Infragistics.Prototypes.Controls.Views.Bindings
{
    /// <summary>
    /// Defined data bindings for generated Views for a single model.
    /// </summary>
    public static partial class ControlBindings
    {
        public static DataBindingGroup<TextBox, WatermarkedTextBox> TextBoxContent
        {
            get
            {
                if (_textBoxContent == null)
                {
                    DataBindingDefinition[] m0 = new DataBindingDefinition[13];
                    _textBoxContent = new DataBindingGroup<TextBox, WatermarkedTextBox>(m0);
                    m0[0] = DataBindingDefinition.SourceToTarget<TextBox, WatermarkedTextBox, string, System.Windows.Style>(
                     null, null,
                     (o, e) => e.RegisterDependency(o, "Style").Style, 
                     (o) => o.Style, 
                    (o, e, v) => e.RegisterBoundProperty(o, null, "Style").Style = v
                    );
                    m0[1] = DataBindingDefinition.SourceToTarget<TextBox, WatermarkedTextBox, string, string>(
                     null, null,
                     (o, e) => e.RegisterDependency(o, "Text").Text, 
                     (o) => o.Text, 
                    (o, e, v) => e.RegisterBoundProperty(o, null, "Text").Text = v
                    );
                    m0[2] = DataBindingDefinition.SourceToTarget<TextBox, WatermarkedTextBox, string, object>(
                     null, null,
                     (o, e) => e.RegisterDependency(o, "WatermarkText").WatermarkText, 
                     (o) => o.WatermarkText, 
                    (o, e, v) => e.RegisterBoundProperty(o, null, "WatermarkText").WatermarkText = v
                    );
                    m0[3] = DataBindingDefinition.SourceToTarget<TextBox, WatermarkedTextBox, System.Windows.Media.Color, System.Windows.Media.Brush>(
                     null, null,
                     (o, e) => e.RegisterDependency(o, "Foreground").Foreground, 
                     (o) => o.Foreground, 
                    (o, e, v) => e.RegisterBoundProperty(o, null, "Foreground").Foreground = v
                    );
                    m0[4] = DataBindingDefinition.SourceToTarget<TextBox, WatermarkedTextBox, System.Windows.Media.Color, System.Windows.Media.Brush>(
                     null, null,
                     (o, e) => e.RegisterDependency(o, "Background").Background, 
                     (o) => o.Background, 
                    (o, e, v) => e.RegisterBoundProperty(o, null, "Background").Background = v
                    );
                    m0[5] = DataBindingDefinition.SourceToTarget<TextBox, WatermarkedTextBox, double, double>(
                     null, null,
                     (o, e) => e.RegisterDependency(o, "FontSize").FontSize, 
                     (o) => o.FontSize, 
                    (o, e, v) => e.RegisterBoundProperty(o, null, "FontSize").FontSize = v
                    );
                    m0[6] = DataBindingDefinition.SourceToTarget<TextBox, WatermarkedTextBox, string, System.Windows.Media.FontFamily>(
                     null, null,
                     (o, e) => e.RegisterDependency(o, "FontFamily").FontFamily, 
                     (o) => o.FontFamily, 
                    (o, e, v) => e.RegisterBoundProperty(o, null, "FontFamily").FontFamily = v
                    );
                    m0[7] = DataBindingDefinition.SourceToTarget<TextBox, WatermarkedTextBox, Infragistics.Prototypes.Model.Views.Controls.FontStyle, System.Windows.FontWeight>(
                     null, null,
                     (o, e) => e.RegisterDependency(o, "FontStyle").FontStyle, 
                     (o) => o.FontWeight, 
                    (o, e, v) => e.RegisterBoundProperty(o, null, "FontWeight").FontWeight = v
                    );
                    m0[8] = DataBindingDefinition.SourceToTarget<TextBox, WatermarkedTextBox, Infragistics.Prototypes.Model.Views.Controls.FontStyle, System.Windows.FontStyle>(
                     null, null,
                     (o, e) => e.RegisterDependency(o, "FontStyle").FontStyle, 
                     (o) => o.FontStyle, 
                    (o, e, v) => e.RegisterBoundProperty(o, null, "FontStyle").FontStyle = v
                    );
                    m0[9] = DataBindingDefinition.SourceToTarget<TextBox, WatermarkedTextBox, System.Windows.TextAlignment, System.Windows.TextAlignment>(
                     null, null,
                     (o, e) => e.RegisterDependency(o, "Align").Align, 
                     (o) => o.TextAlignment, 
                    (o, e, v) => e.RegisterBoundProperty(o, null, "TextAlignment").TextAlignment = v
                    );
                    m0[10] = DataBindingDefinition.SourceToTarget<TextBox, WatermarkedTextBox, System.Windows.Media.Color, System.Windows.Media.Brush>(
                     null, null,
                     (o, e) => e.RegisterDependency(o, "Border").Border, 
                     (o) => o.BorderBrush, 
                    (o, e, v) => e.RegisterBoundProperty(o, null, "BorderBrush").BorderBrush = v
                    );
                    m0[11] = DataBindingDefinition.SourceAction<WatermarkedTextBox>(
                        Infragistics.Prototypes.Model.Views.Controls.TextBox.FocusAction, SubscribeWatermarkedTextBoxGotFocus, UnsubscribeWatermarkedTextBoxGotFocus
                    );
                    m0[12] = DataBindingDefinition.SourceAction<WatermarkedTextBox>(
                        Infragistics.Prototypes.Model.Views.Controls.TextBox.ReleaseFocusAction, SubscribeWatermarkedTextBoxLostFocus, UnsubscribeWatermarkedTextBoxLostFocus
                    );
                }
                return _textBoxContent;
            }
        }
	}
}
