namespace Infragistics.Prototypes.IOS.Design
{
    using System.CodeDom.Compiler;
    using Infragistics.Models.Data.Bindings;
    using Infragistics.Models.Data.Bindings.Evaluation;
    using Infragistics.Prototypes.Controls.Design.Commons;
    using Infragistics.Prototypes.Model.Views;
    using Infragistics.Prototypes.Model.Views.Controls;

    /// <summary>
    /// Provides static properties that expose default bindings for view model controls in the model "IOS7".
    /// </summary>
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public static partial class BindingsIOS7
    {
        private static DataBindingGroup<Prototypes.IOS.Model.IOS7.Button, Prototypes.IOS.Design.Controls.Button> _buttonContent;

        /// <summary>
        /// Gets the view binding group for control 'Button'.
        /// </summary>
        public static DataBindingGroup<Prototypes.IOS.Model.IOS7.Button, Prototypes.IOS.Design.Controls.Button> ButtonContent
        {
            get
            {
                if (_buttonContent == null)
                {
                    DataBindingDefinition[] defs = new DataBindingDefinition[12];
                    _buttonContent = new DataBindingGroup<Prototypes.IOS.Model.IOS7.Button, Prototypes.IOS.Design.Controls.Button>(defs);

                    defs[0] = DataBindingDefinition.SourceToTarget<Prototypes.IOS.Model.IOS7.Button, Prototypes.IOS.Design.Controls.Button, string, System.Windows.Style>(
                         null,
                         null,
                         (o, e) => ((Prototypes.Model.Views.Control)e.RegisterDependency(o, "Style")).Style,
                         (o) => o.Style,
                         (o, e, v) => ((System.Windows.FrameworkElement)e.RegisterBoundProperty(o, null, "Style")).Style = v,
                         null,
                         null);
                    defs[1] = DataBindingDefinition.SourceToTarget<Prototypes.IOS.Model.IOS7.Button, Prototypes.IOS.Design.Controls.Button, string, object>(
                         null,
                         null,
                         (o, e) => ((Prototypes.Model.Views.Controls.Button)e.RegisterDependency(o, "Text")).Text,
                         (o) => o.Content,
                         (o, e, v) => ((System.Windows.Controls.ContentControl)e.RegisterBoundProperty(o, null, "Content")).Content = v,
                         null,
                         null);
                    defs[2] = DataBindingDefinition.SourceToTarget<Prototypes.IOS.Model.IOS7.Button, Prototypes.IOS.Design.Controls.Button, System.Windows.Media.Color, System.Windows.Media.Brush>(
                         null,
                         null,
                         (o, e) => ((Prototypes.Model.Views.Controls.Text)e.RegisterDependency(o, "Foreground")).Foreground,
                         (o) => o.Foreground,
                         (o, e, v) => ((System.Windows.Controls.Control)e.RegisterBoundProperty(o, null, "Foreground")).Foreground = v,
                         null,
                         null);
                    defs[3] = DataBindingDefinition.SourceToTarget<Prototypes.IOS.Model.IOS7.Button, Prototypes.IOS.Design.Controls.Button, System.Windows.Media.Color, System.Windows.Media.Brush>(
                         null,
                         null,
                         (o, e) => ((Prototypes.Model.Views.Controls.Button)e.RegisterDependency(o, "Background")).Background,
                         (o) => o.Background,
                         (o, e, v) => ((System.Windows.Controls.Control)e.RegisterBoundProperty(o, null, "Background")).Background = v,
                         null,
                         null);
                    defs[4] = DataBindingDefinition.SourceToTarget<Prototypes.IOS.Model.IOS7.Button, Prototypes.IOS.Design.Controls.Button, System.Windows.Media.Color, System.Windows.Media.Brush>(
                         null,
                         null,
                         (o, e) => ((Prototypes.Model.Views.Controls.Button)e.RegisterDependency(o, "BorderColor")).BorderColor,
                         (o) => o.BorderBrush,
                         (o, e, v) => ((System.Windows.Controls.Control)e.RegisterBoundProperty(o, null, "BorderBrush")).BorderBrush = v,
                         null,
                         null);
                    defs[5] = DataBindingDefinition.SourceToTarget<Prototypes.IOS.Model.IOS7.Button, Prototypes.IOS.Design.Controls.Button, double, double>(
                         null,
                         null,
                         (o, e) => ((Prototypes.Model.Views.Controls.Text)e.RegisterDependency(o, "FontSize")).FontSize,
                         (o) => o.FontSize,
                         (o, e, v) => ((System.Windows.Controls.Control)e.RegisterBoundProperty(o, null, "FontSize")).FontSize = v,
                         null,
                         null);
                    defs[6] = DataBindingDefinition.SourceToTarget<Prototypes.IOS.Model.IOS7.Button, Prototypes.IOS.Design.Controls.Button, string, System.Windows.Media.FontFamily>(
                         null,
                         null,
                         (o, e) => ((Prototypes.Model.Views.Controls.Text)e.RegisterDependency(o, "FontFamily")).FontFamily,
                         (o) => o.FontFamily,
                         (o, e, v) => ((System.Windows.Controls.Control)e.RegisterBoundProperty(o, null, "FontFamily")).FontFamily = v,
                         null,
                         null);
                    defs[7] = DataBindingDefinition.SourceToTarget<Prototypes.IOS.Model.IOS7.Button, Prototypes.IOS.Design.Controls.Button, Prototypes.Model.Views.Controls.FontStyle, System.Windows.FontWeight>(
                         null,
                         null,
                         (o, e) => ((Prototypes.Model.Views.Controls.Text)e.RegisterDependency(o, "FontStyle")).FontStyle,
                         (o) => o.FontWeight,
                         (o, e, v) => ((System.Windows.Controls.Control)e.RegisterBoundProperty(o, null, "FontWeight")).FontWeight = v,
                         null,
                         null);
                    defs[8] = DataBindingDefinition.SourceToTarget<Prototypes.IOS.Model.IOS7.Button, Prototypes.IOS.Design.Controls.Button, Prototypes.Model.Views.Controls.FontStyle, System.Windows.FontStyle>(
                         null,
                         null,
                         (o, e) => ((Prototypes.Model.Views.Controls.Text)e.RegisterDependency(o, "FontStyle")).FontStyle,
                         (o) => o.FontStyle,
                         (o, e, v) => ((System.Windows.Controls.Control)e.RegisterBoundProperty(o, null, "FontStyle")).FontStyle = v,
                         null,
                         null);
                    defs[9] = DataBindingDefinition.SourceToTarget<Prototypes.IOS.Model.IOS7.Button, Prototypes.IOS.Design.Controls.Button, System.Windows.Thickness, System.Windows.Thickness>(
                         null,
                         null,
                         (o, e) => ((Prototypes.Model.Views.Controls.Button)e.RegisterDependency(o, "BorderThickness")).BorderThickness,
                         (o) => o.BorderThickness,
                         (o, e, v) => ((System.Windows.Controls.Control)e.RegisterBoundProperty(o, null, "BorderThickness")).BorderThickness = v,
                         null,
                         null);
                    defs[10] = DataBindingDefinition.SourceToTarget<Prototypes.IOS.Model.IOS7.Button, Prototypes.IOS.Design.Controls.Button, System.Windows.TextAlignment, System.Windows.TextAlignment>(
                         null,
                         null,
                         (o, e) => ((Prototypes.IOS.Model.Button)e.RegisterDependency(o, "TextAlignment")).TextAlignment,
                         (o) => o.TextAlignment,
                         (o, e, v) => e.RegisterBoundProperty(o, null, "TextAlignment").TextAlignment = v,
                         null,
                         null);
                    defs[11] = DataBindingDefinition.SourceToTarget<Prototypes.IOS.Model.IOS7.Button, Prototypes.IOS.Design.Controls.Button, System.Windows.CornerRadius, System.Windows.CornerRadius>(
                         null,
                         null,
                         (o, e) => ((Prototypes.Model.Views.Controls.Button)e.RegisterDependency(o, "CornerRadius")).CornerRadius,
                         (o) => ViewsControlAttachedProperties.GetCornerRadius(o),
                         (o, e, v) => ViewsControlAttachedProperties.SetCornerRadius(e.RegisterBoundProperty(o, typeof(Infragistics.Prototypes.Controls.Design.Commons.ViewsControlAttachedProperties), "CornerRadius"), v),
                         null,
                         null);

                }

                return _buttonContent;
            }
        }
    }
}
