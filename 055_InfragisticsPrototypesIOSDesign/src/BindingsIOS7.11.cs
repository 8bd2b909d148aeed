using Infragistics.Models.Data.Bindings.Evaluation;
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using Infragistics.Models.Data.Bindings;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls.Views.Bindings;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.IOS.Design.Controls;
using Infragistics.Prototypes.IOS.Model.IOS7;
using Infragistics.Prototypes.IOS.Model;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Primitives;
using NavigationButton = Infragistics.Prototypes.IOS.Model.IOS7.NavigationButton;
namespace Infragistics.Prototypes.IOS.Design {
    /// <summary>
    /// Statically-genenerated bindings for view classes in namespace 'Infragistics.Prototypes.IOS.Design'.
    /// </summary>
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public static partial class BindingsIOS7 {
        #region NavigationButtonContent

        private static DataBindingGroup<NavigationButton, IOS.Design.Controls.NavigationButton> _navigationButtonContent;
        public static DataBindingGroup<NavigationButton, IOS.Design.Controls.NavigationButton> NavigationButtonContent {
            get {
                if (_navigationButtonContent == null) {
                    _navigationButtonContent = new DataBindingGroup<NavigationButton, IOS.Design.Controls.NavigationButton>(
                        DataBindingDefinition.SourceToTarget((NavigationButton o, DataEvaluation e) => e.RegisterDependency(o, p => p.Style).Style, (IOS.Design.Controls.NavigationButton o) => o.Style, (IOS.Design.Controls.NavigationButton o, DataEvaluation e, Style v) => e.RegisterBoundProperty(o).Style = v),
                        DataBindingDefinition.SourceToTarget((NavigationButton o, DataEvaluation e) => e.RegisterDependency(o, p => p.Text).Text, (IOS.Design.Controls.NavigationButton o) => o.Content, (IOS.Design.Controls.NavigationButton o, DataEvaluation e, object v) => e.RegisterBoundProperty(o).Content = v),
                        DataBindingDefinition.SourceToTarget((NavigationButton o, DataEvaluation e) => e.RegisterDependency(o, p => p.Direction).Direction, (IOS.Design.Controls.NavigationButton o) => o.Direction, (IOS.Design.Controls.NavigationButton o, DataEvaluation e, NavigationButtonDirection v) => e.RegisterBoundProperty(o).Direction = v),
                        DataBindingDefinition.SourceToTarget((NavigationButton o, DataEvaluation e) => BindingsHelper.CalculateNoEffectsColor(e.RegisterDependency(o, p => p.IsEnabled).IsEnabled, e.RegisterDependency(o, p => p.Foreground).Foreground),
                            (IOS.Design.Controls.NavigationButton o) => o.Foreground, (IOS.Design.Controls.NavigationButton o, DataEvaluation e, Brush v) => e.RegisterBoundProperty(o).Foreground = v),
                        DataBindingDefinition.SourceToTarget((NavigationButton o, DataEvaluation e) => e.RegisterDependency(o, p => p.Background).Background, (IOS.Design.Controls.NavigationButton o) => o.Background, (IOS.Design.Controls.NavigationButton o, DataEvaluation e, Brush v) => e.RegisterBoundProperty(o).Background = v),
                        DataBindingDefinition.SourceToTarget((NavigationButton o, DataEvaluation e) => e.RegisterDependency(o, p => p.BorderColor).BorderColor, (IOS.Design.Controls.NavigationButton o) => o.BorderBrush, (IOS.Design.Controls.NavigationButton o, DataEvaluation e, Brush v) => e.RegisterBoundProperty(o).BorderBrush = v),
                        DataBindingDefinition.SourceToTarget((NavigationButton o, DataEvaluation e) => e.RegisterDependency(o, p => p.FontSize).FontSize, (IOS.Design.Controls.NavigationButton o) => o.FontSize, (IOS.Design.Controls.NavigationButton o, DataEvaluation e, double v) => e.RegisterBoundProperty(o).FontSize = v),
                        DataBindingDefinition.SourceToTarget((NavigationButton o, DataEvaluation e) => e.RegisterDependency(o, p => p.FontFamily).FontFamily, (IOS.Design.Controls.NavigationButton o) => o.FontFamily, (IOS.Design.Controls.NavigationButton o, DataEvaluation e, FontFamily v) => e.RegisterBoundProperty(o).FontFamily = v),
                        DataBindingDefinition.SourceToTarget((NavigationButton o, DataEvaluation e) => e.RegisterDependency(o, p => p.FontStyle).FontStyle, (IOS.Design.Controls.NavigationButton o) => o.FontWeight, (IOS.Design.Controls.NavigationButton o, DataEvaluation e, FontWeight v) => e.RegisterBoundProperty(o).FontWeight = v),
                        DataBindingDefinition.SourceToTarget((NavigationButton o, DataEvaluation e) => e.RegisterDependency(o, p => p.FontStyle).FontStyle, (IOS.Design.Controls.NavigationButton o) => o.FontStyle, (IOS.Design.Controls.NavigationButton o, DataEvaluation e, System.Windows.FontStyle v) => e.RegisterBoundProperty(o).FontStyle = v)
                    );
                }
                return _navigationButtonContent;
            }
        }
        #endregion
    }
}
