/*
 * Builds, on first read, the twelve source-to-target binding definitions from the ActionButton
 * model to its design control, and caches the group. Each sourceFunc registers a dependency on the
 * named model property and then reads it through a cast to the model type that declares it. Each
 * targetAction registers the named target property and then assigns the value. So the names given
 * to RegisterDependency and RegisterBoundProperty must match the properties read and written. The
 * definitions share no state; they are used only through the returned group.
 */
namespace Infragistics.Prototypes.IOS.Design
{
    /// <summary>
    /// Provides metadata for bindable members.
    /// </summary>
    public static partial class Bindings
    {
        private static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.ActionButton, Infragistics.Prototypes.IOS.Design.Controls.ActionButton> _actionButtonContent;
        /// <summary>
        /// Provides bindings for the <see cref="Infragistics.Prototypes.IOS.Model.ActionButton"/> and <see cref="Infragistics.Prototypes.IOS.Design.Controls.ActionButton"/> types.
        /// </summary>
        public static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.ActionButton, Infragistics.Prototypes.IOS.Design.Controls.ActionButton> ActionButtonContent
        {
            get
            {
                // Built only while the field is null; later reads return the same group.
                if (_actionButtonContent is null)
                {
                    // One slot per binding; the array goes to the group before the slots are
                    // written, and all twelve, indices 0 to 11, are filled before the getter
                    // returns.
                    Infragistics.Models.Data.Bindings.DataBindingDefinition[] afferentBindings = new Infragistics.Models.Data.Bindings.DataBindingDefinition[12];
                    _actionButtonContent = new Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.ActionButton, Infragistics.Prototypes.IOS.Design.Controls.ActionButton>(afferentBindings);
                    // Model Style, a string, goes to the control's FrameworkElement.Style.
                    afferentBindings[0] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.ActionButton, Infragistics.Prototypes.IOS.Design.Controls.ActionButton, string, System.Windows.Style>
                    (
                        sourceObject: null,
                        target: null,
                        sourceFunc: (o, e) => ((Infragistics.Prototypes.Model.Views.Control)e.RegisterDependency(o, "Style")).Style,
                        targetFunc: (o) => ((System.Windows.FrameworkElement)o).Style,
                        targetAction: (o, e, v) => ((System.Windows.FrameworkElement)e.RegisterBoundProperty(o, null, "Style")).Style = v,
                        converter: null, children: null
                    );
                    // Model Background color, read through the Button model type, goes to
                    // Control.Background as a brush.
                    afferentBindings[1] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.ActionButton, Infragistics.Prototypes.IOS.Design.Controls.ActionButton, System.Windows.Media.Color, System.Windows.Media.Brush>
                    (
                        sourceObject: null,
                        target: null,
                        sourceFunc: (o, e) => ((Infragistics.Prototypes.Model.Views.Controls.Button)e.RegisterDependency(o, "Background")).Background,
                        targetFunc: (o) => ((System.Windows.Controls.Control)o).Background,
                        targetAction: (o, e, v) => ((System.Windows.Controls.Control)e.RegisterBoundProperty(o, null, "Background")).Background = v,
                        converter: null, children: null
                    );
                    // Foreground is read through the Text model type, unlike Background, which is
                    // read through Button.
                    afferentBindings[2] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.ActionButton, Infragistics.Prototypes.IOS.Design.Controls.ActionButton, System.Windows.Media.Color, System.Windows.Media.Brush>
                    (
                        sourceObject: null,
                        target: null,
                        sourceFunc: (o, e) => ((Infragistics.Prototypes.Model.Views.Controls.Text)e.RegisterDependency(o, "Foreground")).Foreground,
                        targetFunc: (o) => ((System.Windows.Controls.Control)o).Foreground,
                        targetAction: (o, e, v) => ((System.Windows.Controls.Control)e.RegisterBoundProperty(o, null, "Foreground")).Foreground = v,
                        converter: null, children: null
                    );
                    // The dependency is the model's BorderColor, and the bound target is
                    // registered under the WPF name BorderBrush.
                    afferentBindings[3] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.ActionButton, Infragistics.Prototypes.IOS.Design.Controls.ActionButton, System.Windows.Media.Color, System.Windows.Media.Brush>
                    (
                        sourceObject: null,
                        target: null,
                        sourceFunc: (o, e) => ((Infragistics.Prototypes.Model.Views.Controls.Button)e.RegisterDependency(o, "BorderColor")).BorderColor,
                        targetFunc: (o) => ((System.Windows.Controls.Control)o).BorderBrush,
                        targetAction: (o, e, v) => ((System.Windows.Controls.Control)e.RegisterBoundProperty(o, null, "BorderBrush")).BorderBrush = v,
                        converter: null, children: null
                    );
                    // The same Background source as slot 1 also drives TopBorderBrush, so one
                    // background change updates both targets; the target is used as ActionButton
                    // without a cast.
                    afferentBindings[4] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.ActionButton, Infragistics.Prototypes.IOS.Design.Controls.ActionButton, System.Windows.Media.Color, System.Windows.Media.Brush>
                    (
                        sourceObject: null,
                        target: null,
                        sourceFunc: (o, e) => ((Infragistics.Prototypes.Model.Views.Controls.Button)e.RegisterDependency(o, "Background")).Background,
                        targetFunc: (o) => o.TopBorderBrush,
                        targetAction: (o, e, v) => e.RegisterBoundProperty(o, null, "TopBorderBrush").TopBorderBrush = v,
                        converter: null, children: null
                    );
                    // FontSize is a double on both sides.
                    afferentBindings[5] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.ActionButton, Infragistics.Prototypes.IOS.Design.Controls.ActionButton, double, double>
                    (
                        sourceObject: null,
                        target: null,
                        sourceFunc: (o, e) => ((Infragistics.Prototypes.Model.Views.Controls.Text)e.RegisterDependency(o, "FontSize")).FontSize,
                        targetFunc: (o) => ((System.Windows.Controls.Control)o).FontSize,
                        targetAction: (o, e, v) => ((System.Windows.Controls.Control)e.RegisterBoundProperty(o, null, "FontSize")).FontSize = v,
                        converter: null, children: null
                    );
                    // The font family name, a string, goes to Control.FontFamily.
                    afferentBindings[6] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.ActionButton, Infragistics.Prototypes.IOS.Design.Controls.ActionButton, string, System.Windows.Media.FontFamily>
                    (
                        sourceObject: null,
                        target: null,
                        sourceFunc: (o, e) => ((Infragistics.Prototypes.Model.Views.Controls.Text)e.RegisterDependency(o, "FontFamily")).FontFamily,
                        targetFunc: (o) => ((System.Windows.Controls.Control)o).FontFamily,
                        targetAction: (o, e, v) => ((System.Windows.Controls.Control)e.RegisterBoundProperty(o, null, "FontFamily")).FontFamily = v,
                        converter: null, children: null
                    );
                    // The model's single FontStyle value drives the control's FontWeight here and
                    // its FontStyle in slot 8, so FontStyle is registered as a dependency twice.
                    afferentBindings[7] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.ActionButton, Infragistics.Prototypes.IOS.Design.Controls.ActionButton, Infragistics.Prototypes.Model.Views.Controls.FontStyle, System.Windows.FontWeight>
                    (
                        sourceObject: null,
                        target: null,
                        sourceFunc: (o, e) => ((Infragistics.Prototypes.Model.Views.Controls.Text)e.RegisterDependency(o, "FontStyle")).FontStyle,
                        targetFunc: (o) => ((System.Windows.Controls.Control)o).FontWeight,
                        targetAction: (o, e, v) => ((System.Windows.Controls.Control)e.RegisterBoundProperty(o, null, "FontWeight")).FontWeight = v,
                        converter: null, children: null
                    );
                    // Same source as slot 7, mapped to Control.FontStyle.
                    afferentBindings[8] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.ActionButton, Infragistics.Prototypes.IOS.Design.Controls.ActionButton, Infragistics.Prototypes.Model.Views.Controls.FontStyle, System.Windows.FontStyle>
                    (
                        sourceObject: null,
                        target: null,
                        sourceFunc: (o, e) => ((Infragistics.Prototypes.Model.Views.Controls.Text)e.RegisterDependency(o, "FontStyle")).FontStyle,
                        targetFunc: (o) => ((System.Windows.Controls.Control)o).FontStyle,
                        targetAction: (o, e, v) => ((System.Windows.Controls.Control)e.RegisterBoundProperty(o, null, "FontStyle")).FontStyle = v,
                        converter: null, children: null
                    );
                    // The button's Text becomes the ContentControl's Content.
                    afferentBindings[9] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.ActionButton, Infragistics.Prototypes.IOS.Design.Controls.ActionButton, string, object>
                    (
                        sourceObject: null,
                        target: null,
                        sourceFunc: (o, e) => ((Infragistics.Prototypes.Model.Views.Controls.Button)e.RegisterDependency(o, "Text")).Text,
                        targetFunc: (o) => ((System.Windows.Controls.ContentControl)o).Content,
                        targetAction: (o, e, v) => ((System.Windows.Controls.ContentControl)e.RegisterBoundProperty(o, null, "Content")).Content = v,
                        converter: null, children: null
                    );
                    // BorderThickness is a Thickness on both sides.
                    afferentBindings[10] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.ActionButton, Infragistics.Prototypes.IOS.Design.Controls.ActionButton, System.Windows.Thickness, System.Windows.Thickness>
                    (
                        sourceObject: null,
                        target: null,
                        sourceFunc: (o, e) => ((Infragistics.Prototypes.Model.Views.Controls.Button)e.RegisterDependency(o, "BorderThickness")).BorderThickness,
                        targetFunc: (o) => ((System.Windows.Controls.Control)o).BorderThickness,
                        targetAction: (o, e, v) => ((System.Windows.Controls.Control)e.RegisterBoundProperty(o, null, "BorderThickness")).BorderThickness = v,
                        converter: null, children: null
                    );
                    // Read without a cast and written through the attached property; unlike the
                    // other slots, RegisterBoundProperty receives the attached property's owner
                    // type instead of null.
                    afferentBindings[11] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.ActionButton, Infragistics.Prototypes.IOS.Design.Controls.ActionButton, Infragistics.Prototypes.IOS.Model.GradientType, Infragistics.Prototypes.IOS.Model.GradientType>
                    (
                        sourceObject: null,
                        target: null,
                        sourceFunc: (o, e) => e.RegisterDependency(o, "GradientType").GradientType,
                        targetFunc: (o) => Infragistics.Prototypes.IOS.Design.Controls.IOSControlAttachedProperties.GetGradientType(o),
                        targetAction: (o, e, v) => Infragistics.Prototypes.IOS.Design.Controls.IOSControlAttachedProperties.SetGradientType(e.RegisterBoundProperty(o, typeof(Infragistics.Prototypes.IOS.Design.Controls.IOSControlAttachedProperties), "GradientType"), v),
                        converter: null, children: null
                    );
                }
                // Returns the cached group, the same instance on every read after the first.
                return _actionButtonContent;
            }
        }
    }
}
