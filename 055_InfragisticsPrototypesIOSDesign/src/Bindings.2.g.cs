namespace Infragistics.Prototypes.IOS.Design
{
    using Infragistics.Prototypes.Controls.Views.Bindings;
    using Infragistics.Prototypes.Model.Views;
    using Infragistics.Prototypes.Model.Views.Design;
    using System.Windows;
    using System.Windows.Media;
    using Infragistics.Prototypes.Model.Views.Primitives;
    using Infragistics.Models.Data.Bindings;
    using Infragistics.Prototypes.Controls;
    using Infragistics.Prototypes.Model.Views.Controls;
    using Infragistics.Models.Data.Bindings.Evaluation;
    using Infragistics.Models.Data;
    using Infragistics.Models.Presentation;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public static partial class Bindings
    {
        public static DataBindingGroup<global::Infragistics.Prototypes.IOS.Model.TabBar, global::Infragistics.Prototypes.IOS.Design.Controls.TabBar> TabBarContent
        {
            get
            {
                if ((_tabBarContent == null))
                {
                    _tabBarContent = new DataBindingGroup<global::Infragistics.Prototypes.IOS.Model.TabBar, global::Infragistics.Prototypes.IOS.Design.Controls.TabBar>(
                            new DataBindingDefinition[] {
                                    DataBindingDefinition.SourceToTarget(
                                        sourceObject: ((global::Infragistics.Prototypes.IOS.Model.TabBar)(null)),
                                        target: ((global::Infragistics.Prototypes.IOS.Design.Controls.TabBar)(null)),
                                        sourceFunc: ((o, e) => e.RegisterDependency(o, "Style").Style),
                                        targetFunc: ((o) => ((System.Windows.FrameworkElement)(o)).Style),
                                        targetAction: ((o, e, v) => { ((System.Windows.FrameworkElement)(e.RegisterBoundProperty(o, null, "Style"))).Style = v; }),
                                        converter: (IDataConverter)(null),
                                        children: null),
                                    DataBindingDefinition.SourceToTarget(
                                        sourceObject: ((global::Infragistics.Prototypes.IOS.Model.TabBar)(null)),
                                        target: ((global::Infragistics.Prototypes.IOS.Design.Controls.TabBar)(null)),
                                        sourceFunc: ((o, e) => IOSBindingsHelper.CalculateTabBarStripColor(e.RegisterDependency(o, "StripBackground").StripBackground, global::Infragistics.Prototypes.Model.Views.Design.ContainerDesignMetadata.GetEditMode(e.RegisterDependency(o, "EditMode")))),
                                        targetFunc: ((o) => o.StripBackground),
                                        targetAction: ((o, e, v) => { e.RegisterBoundProperty(o, null, "StripBackground").StripBackground = v; }),
                                        converter: (IDataConverter)(null),
                                        children: null),
                                    DataBindingDefinition.SourceToTarget(
                                        sourceObject: ((global::Infragistics.Prototypes.IOS.Model.TabBar)(null)),
                                        target: ((global::Infragistics.Prototypes.IOS.Design.Controls.TabBar)(null)),
                                        sourceFunc: ((o, e) => e.RegisterDependency(o, "Background").Background),
                                        targetFunc: ((o) => ((System.Windows.Controls.Control)(o)).Background),
                                        targetAction: ((o, e, v) => { ((System.Windows.Controls.Control)(e.RegisterBoundProperty(o, null, "Background"))).Background = v; }),
                                        converter: (IDataConverter)(null),
                                        children: null),
                                    DataBindingDefinition.SourceToTarget(
                                        sourceObject: ((global::Infragistics.Prototypes.IOS.Model.TabBar)(null)),
                                        target: ((global::Infragistics.Prototypes.IOS.Design.Controls.TabBar)(null)),
                                        sourceFunc: ((o, e) => e.RegisterDependency(o, "ItemsMode").ItemsMode),
                                        targetFunc: ((o) => o.ItemsMode),
                                        targetAction: ((o, e, v) => { e.RegisterBoundProperty(o, null, "ItemsMode").ItemsMode = v; }),
                                        converter: (IDataConverter)(null),
                                        children: null),
                                    DataBindingDefinition.SourceToTarget(
                                        sourceObject: ((global::Infragistics.Prototypes.IOS.Model.TabBar)(null)),
                                        target: ((global::Infragistics.Prototypes.IOS.Design.Controls.TabBar)(null)),
                                        sourceFunc: ((o, e) => e.RegisterDependency(o, "GradientType").GradientType),
                                        targetFunc: ((o) => global::Infragistics.Prototypes.IOS.Design.Controls.IOSControlAttachedProperties.GetGradientType(o)),
                                        targetAction: ((o, e, v) => global::Infragistics.Prototypes.IOS.Design.Controls.IOSControlAttachedProperties.SetGradientType(e.RegisterBoundProperty(o, typeof(global::Infragistics.Prototypes.IOS.Design.Controls.IOSControlAttachedProperties), "GradientType"), v)),
                                        converter: (IDataConverter)(null),
                                        children: null),
                                    DataBindingDefinition.SourceToTarget(
                                        sourceObject: ((global::Infragistics.Prototypes.IOS.Model.TabBar)(null)),
                                        target: ((global::Infragistics.Prototypes.IOS.Design.Controls.TabBar)(null)),
                                        sourceFunc: ((o, e) => global::Infragistics.Prototypes.Controls.Views.BindingsHelper.CalculateControlOpacity(e.RegisterDependency(o, "Opacity").Opacity, e.RegisterDependency(o, "IsVisible").IsVisible, global::Infragistics.Prototypes.Model.Views.Design.ContainerDesignMetadata.GetEditMode(e.RegisterDependency(o, "EditMode")), e)),
                                        targetFunc: ((o) => ((System.Windows.UIElement)(o)).Opacity),
                                        targetAction: ((o, e, v) => { ((System.Windows.UIElement)(e.RegisterBoundProperty(o, null, "Opacity"))).Opacity = v; }),
                                        converter: (IDataConverter)(null),
                                        children: null),
                                    DataBindingDefinition.SourceToTarget(
                                        sourceObject: ((global::Infragistics.Prototypes.IOS.Model.TabBar)(null)),
                                        target: ((global::Infragistics.Prototypes.IOS.Design.Controls.TabBar)(null)),
                                        sourceFunc: ((o, e) => global::Infragistics.Prototypes.Controls.Views.BindingsHelper.CalculateIsEnabled(e.RegisterDependency(o, "IsEnabled").IsEnabled, global::Infragistics.Prototypes.Model.Views.Design.ContainerDesignMetadata.GetEditMode(e.RegisterDependency(o, "EditMode")), global::Infragistics.Prototypes.Controls.Views.BindingsHelper.CalculateControlOpacity(e.RegisterDependency(o, "Opacity").Opacity, e.RegisterDependency(o, "IsVisible").IsVisible, global::Infragistics.Prototypes.Model.Views.Design.ContainerDesignMetadata.GetEditMode(e.RegisterDependency(o, "EditMode")), e))),
                                        targetFunc: ((o) => global::Infragistics.Prototypes.Controls.CustomAttachedProperties.GetIsEnabled(o)),
                                        targetAction: ((o, e, v) => global::Infragistics.Prototypes.Controls.CustomAttachedProperties.SetIsEnabled(e.RegisterBoundProperty(o, typeof(global::Infragistics.Prototypes.Controls.CustomAttachedProperties), "IsEnabled"), v)),
                                        converter: (IDataConverter)(null),
                                        children: null),
                                    DataBindingDefinition.SourceItems<global::Infragistics.Prototypes.IOS.Model.TabBar, global::Infragistics.Prototypes.IOS.Design.Controls.TabBar>(
                                        sourceFunc: ((o, e) => e.RegisterDependency(o, "Items").Items),
                                        targetFunc: ((o, e) => ((System.Windows.Controls.ItemsControl)(e.RegisterBoundProperty(e.RegisterDependency(o, "Items"), null, "Items"))).Items),
                                        converter: new DataBindingGroup<global::Infragistics.Prototypes.IOS.Model.TabBarItem, global::Infragistics.Prototypes.IOS.Design.Controls.TabBarItem>(
                                            new DataBindingDefinition[] {
                                                    DataBindingDefinition.SourceToTarget(
                                                        sourceObject: ((global::Infragistics.Prototypes.IOS.Model.TabBarItem)(null)),
                                                        target: ((global::Infragistics.Prototypes.IOS.Design.Controls.TabBarItem)(null)),
                                                        sourceFunc: ((o, e) => e.RegisterDependency(o, "Style").Style),
                                                        targetFunc: ((o) => ((System.Windows.FrameworkElement)(o)).Style),
                                                        targetAction: ((o, e, v) => { ((System.Windows.FrameworkElement)(e.RegisterBoundProperty(o, null, "Style"))).Style = v; }),
                                                        converter: (IDataConverter)(null),
                                                        children: null),
                                                    DataBindingDefinition.SourceToTarget(
                                                        sourceObject: ((global::Infragistics.Prototypes.IOS.Model.TabBarItem)(null)),
                                                        target: ((global::Infragistics.Prototypes.IOS.Design.Controls.TabBarItem)(null)),
                                                        sourceFunc: ((o, e) => e.RegisterDependency(o, "Header").Header),
                                                        targetFunc: ((o) => ((object)(o.Header))),
                                                        targetAction: ((o, e, v) => { e.RegisterBoundProperty(o, null, "Header").Header = v; }),
                                                        converter: (IDataConverter)(null),
                                                        children: null),
                                                    DataBindingDefinition.SourceToTarget(
                                                        sourceObject: ((global::Infragistics.Prototypes.IOS.Model.TabBarItem)(null)),
                                                        target: ((global::Infragistics.Prototypes.IOS.Design.Controls.TabBarItem)(null)),
                                                        sourceFunc: ((o, e) => global::Infragistics.Prototypes.Controls.Views.BindingsHelper.CalculateControlOpacity(e.RegisterDependency(o, "Opacity").Opacity, e.RegisterDependency(o, "IsVisible").IsVisible, e.RegisterDependency(o, "IsEnabled").IsEnabled, global::Infragistics.Prototypes.Model.Design.DesignMetadata.GetHasDisabledParent(e.RegisterDependency(o, "HasDisabledParent")), e)),
                                                        targetFunc: ((o) => ((System.Windows.UIElement)(o)).Opacity),
                                                        targetAction: ((o, e, v) => { ((System.Windows.UIElement)(e.RegisterBoundProperty(o, null, "Opacity"))).Opacity = v; }),
                                                        converter: (IDataConverter)(null),
                                                        children: null),
                                                    DataBindingDefinition.SourceToTarget(
                                                        sourceObject: ((global::Infragistics.Prototypes.IOS.Model.TabBarItem)(null)),
                                                        target: ((global::Infragistics.Prototypes.IOS.Design.Controls.TabBarItem)(null)),
                                                        sourceFunc: ((o, e) => e.RegisterDependency(o, "Tooltip").Tooltip),
                                                        targetFunc: ((o) => global::Infragistics.Prototypes.Controls.CustomAttachedProperties.GetTooltip(o)),
                                                        targetAction: ((o, e, v) => global::Infragistics.Prototypes.Controls.CustomAttachedProperties.SetTooltip(e.RegisterBoundProperty(o, typeof(global::Infragistics.Prototypes.Controls.CustomAttachedProperties), "Tooltip"), v)),
                                                        converter: (IDataConverter)(null),
                                                        children: null),
                                                    DataBindingDefinition.SourceToTarget(
                                                        sourceObject: ((global::Infragistics.Prototypes.IOS.Model.TabBarItem)(null)),
                                                        target: ((global::Infragistics.Prototypes.IOS.Design.Controls.TabBarItem)(null)),
                                                        sourceFunc: ((o, e) => global::Infragistics.Prototypes.Controls.Views.BindingsHelper.CalculateIsEnabled(e.RegisterDependency(o, "IsEnabled").IsEnabled, global::Infragistics.Prototypes.Controls.Views.BindingsHelper.CalculateControlOpacity(e.RegisterDependency(o, "Opacity").Opacity, e.RegisterDependency(o, "IsVisible").IsVisible, o.IsEnabled, global::Infragistics.Prototypes.Model.Design.DesignMetadata.GetHasDisabledParent(e.RegisterDependency(o, "HasDisabledParent")), e))),
                                                        targetFunc: ((o) => global::Infragistics.Prototypes.Controls.CustomAttachedProperties.GetIsEnabled(o)),
                                                        targetAction: ((o, e, v) => global::Infragistics.Prototypes.Controls.CustomAttachedProperties.SetIsEnabled(e.RegisterBoundProperty(o, typeof(global::Infragistics.Prototypes.Controls.CustomAttachedProperties), "IsEnabled"), v)),
                                                        converter: (IDataConverter)(null),
                                                        children: null),
                                                    DataBindingDefinition.SourceToTarget(
                                                        sourceObject: ((global::Infragistics.Prototypes.IOS.Model.TabBarItem)(null)),
                                                        target: ((global::Infragistics.Prototypes.IOS.Design.Controls.TabBarItem)(null)),
                                                        sourceFunc: ((o, e) => e.Validate(((o != null) 
                                                                        && (e.RegisterDependency(o, "Tabs").Tabs != null)), o, (o2, e2) => e2.RegisterDependency(o2.Tabs, "Foreground").Foreground)),
                                                        targetFunc: ((o) => ((System.Windows.Controls.Control)(o)).Foreground),
                                                        targetAction: ((o, e, v) => { ((System.Windows.Controls.Control)(e.RegisterBoundProperty(o, null, "Foreground"))).Foreground = v; }),
                                                        converter: (IDataConverter)(null),
                                                        children: null),
                                                    DataBindingDefinition.SourceToTarget(
                                                        sourceObject: ((global::Infragistics.Prototypes.IOS.Model.TabBarItem)(null)),
                                                        target: ((global::Infragistics.Prototypes.IOS.Design.Controls.TabBarItem)(null)),
                                                        sourceFunc: ((o, e) => e.Validate(((o != null) 
                                                                        && (e.RegisterDependency(o, "TabBar").TabBar != null)), o, (o2, e2) => e2.RegisterDependency(o2.TabBar, "StripBackground").StripBackground)),
                                                        targetFunc: ((o) => ((System.Windows.Controls.Control)(o)).Background),
                                                        targetAction: ((o, e, v) => { ((System.Windows.Controls.Control)(e.RegisterBoundProperty(o, null, "Background"))).Background = v; }),
                                                        converter: (IDataConverter)(null),
                                                        children: null),
                                                    DataBindingDefinition.SourceToTarget(
                                                        sourceObject: ((global::Infragistics.Prototypes.IOS.Model.TabBarItem)(null)),
                                                        target: ((global::Infragistics.Prototypes.IOS.Design.Controls.TabBarItem)(null)),
                                                        sourceFunc: ((o, e) => e.Validate(((o != null) 
                                                                        && (e.RegisterDependency(o, "TabBar").TabBar != null)), o, (o2, e2) => e2.RegisterDependency(o2.TabBar, "SelectedForeground").SelectedForeground)),
                                                        targetFunc: ((o) => o.SelectedForeground),
                                                        targetAction: ((o, e, v) => { e.RegisterBoundProperty(o, null, "SelectedForeground").SelectedForeground = v; }),
                                                        converter: (IDataConverter)(null),
                                                        children: null),
                                                    DataBindingDefinition.SourceToTarget(
                                                        sourceObject: ((global::Infragistics.Prototypes.IOS.Model.TabBarItem)(null)),
                                                        target: ((global::Infragistics.Prototypes.IOS.Design.Controls.TabBarItem)(null)),
                                                        sourceFunc: ((o, e) => e.Validate(((o != null) 
                                                                        && (e.RegisterDependency(o, "TabBar").TabBar != null)), o, (o2, e2) => e2.RegisterDependency(o2.TabBar, "SelectedIconFill").SelectedIconFill)),
                                                        targetFunc: ((o) => o.SelectedIconFill),
                                                        targetAction: ((o, e, v) => { e.RegisterBoundProperty(o, null, "SelectedIconFill").SelectedIconFill = v; }),
                                                        converter: (IDataConverter)(null),
                                                        children: null),
                                                    DataBindingDefinition.SourceToTarget(
                                                        sourceObject: ((global::Infragistics.Prototypes.IOS.Model.TabBarItem)(null)),
                                                        target: ((global::Infragistics.Prototypes.IOS.Design.Controls.TabBarItem)(null)),
                                                        sourceFunc: ((o, e) => e.Validate(((o != null) 
                                                                        && (e.RegisterDependency(o, "TabBar").TabBar != null)), o, (o2, e2) => e2.RegisterDependency(o2.TabBar, "IconFill").IconFill)),
                                                        targetFunc: ((o) => o.UnselectedIconFill),
                                                        targetAction: ((o, e, v) => { e.RegisterBoundProperty(o, null, "UnselectedIconFill").UnselectedIconFill = v; }),
                                                        converter: (IDataConverter)(null),
                                                        children: null),
                                                    DataBindingDefinition.SourceToTarget(
                                                        sourceObject: ((global::Infragistics.Prototypes.IOS.Model.TabBarItem)(null)),
                                                        target: ((global::Infragistics.Prototypes.IOS.Design.Controls.TabBarItem)(null)),
                                                        sourceFunc: ((o, e) => e.Validate(((o != null) 
                                                                        && (e.RegisterDependency(o, "Tabs").Tabs != null)), o, (o2, e2) => e2.RegisterDependency(o2.Tabs, "FontSize").FontSize)),
                                                        targetFunc: ((o) => ((System.Windows.Controls.Control)(o)).FontSize),
                                                        targetAction: ((o, e, v) => { ((System.Windows.Controls.Control)(e.RegisterBoundProperty(o, null, "FontSize"))).FontSize = v; }),
                                                        converter: (IDataConverter)(null),
                                                        children: null),
                                                    DataBindingDefinition.SourceToTarget(
                                                        sourceObject: ((global::Infragistics.Prototypes.IOS.Model.TabBarItem)(null)),
                                                        target: ((global::Infragistics.Prototypes.IOS.Design.Controls.TabBarItem)(null)),
                                                        sourceFunc: ((o, e) => e.Validate(((o != null) 
                                                                        && (e.RegisterDependency(o, "Tabs").Tabs != null)), o, (o2, e2) => e2.RegisterDependency(o2.Tabs, "FontStyle").FontStyle)),
                                                        targetFunc: ((o) => ((System.Windows.Controls.Control)(o)).FontStyle),
                                                        targetAction: ((o, e, v) => { ((System.Windows.Controls.Control)(e.RegisterBoundProperty(o, null, "FontStyle"))).FontStyle = v; }),
                                                        converter: (IDataConverter)(null),
                                                        children: null),
                                                    DataBindingDefinition.SourceToTarget(
                                                        sourceObject: ((global::Infragistics.Prototypes.IOS.Model.TabBarItem)(null)),
                                                        target: ((global::Infragistics.Prototypes.IOS.Design.Controls.TabBarItem)(null)),
                                                        sourceFunc: ((o, e) => e.Validate(((o != null) 
                                                                        && (e.RegisterDependency(o, "Tabs").Tabs != null)), o, (o2, e2) => e2.RegisterDependency(o2.Tabs, "FontStyle").FontStyle)),
                                                        targetFunc: ((o) => ((System.Windows.Controls.Control)(o)).FontWeight),
                                                        targetAction: ((o, e, v) => { ((System.Windows.Controls.Control)(e.RegisterBoundProperty(o, null, "FontWeight"))).FontWeight = v; }),
                                                        converter: (IDataConverter)(null),
                                                        children: null),
                                                    DataBindingDefinition.SourceToTarget(
                                                        sourceObject: ((global::Infragistics.Prototypes.IOS.Model.TabBarItem)(null)),
                                                        target: ((global::Infragistics.Prototypes.IOS.Design.Controls.TabBarItem)(null)),
                                                        sourceFunc: ((o, e) => e.Validate(((o != null) 
                                                                        && (e.RegisterDependency(o, "Tabs").Tabs != null)), o, (o2, e2) => e2.RegisterDependency(o2.Tabs, "FontFamily").FontFamily)),
                                                        targetFunc: ((o) => ((System.Windows.Controls.Control)(o)).FontFamily),
                                                        targetAction: ((o, e, v) => { ((System.Windows.Controls.Control)(e.RegisterBoundProperty(o, null, "FontFamily"))).FontFamily = v; }),
                                                        converter: (IDataConverter)(null),
                                                        children: null),
                                                    DataBindingDefinition.SourceToTarget(
                                                        sourceObject: ((global::Infragistics.Prototypes.IOS.Model.TabBarItem)(null)),
                                                        target: ((global::Infragistics.Prototypes.IOS.Design.Controls.TabBarItem)(null)),
                                                        sourceFunc: ((o, e) => e.RegisterDependency(o, "IsSelected").IsSelected),
                                                        targetFunc: ((o) => o.IsSelected),
                                                        targetAction: ((o, e, v) => { e.RegisterBoundProperty(o, null, "IsSelected").IsSelected = v; }),
                                                        converter: (IDataConverter)(null),
                                                        children: null),
                                                    DataBindingDefinition.SourceToTarget(
                                                        sourceObject: ((global::Infragistics.Prototypes.IOS.Model.TabBarItem)(null)),
                                                        target: ((global::Infragistics.Prototypes.IOS.Design.Controls.TabBarItem)(null)),
                                                        sourceFunc: ((o, e) => global::Infragistics.Prototypes.Controls.Views.Bindings.ControlBindings.GetIconPath(e.RegisterDependency(e.RegisterDependency(o, "Icon").Icon, "CatalogId").CatalogId, e.RegisterDependency(o.Icon, "Path").Path, e.RegisterDependency(o.Icon, "IsSelected").IsSelected)),
                                                        targetFunc: ((o) => o.PathData),
                                                        targetAction: ((o, e, v) => { e.RegisterBoundProperty(o, null, "PathData").PathData = v; }),
                                                        converter: (IDataConverter)(null),
                                                        children: null),
                                                    DataBindingDefinition.SourceToTarget(
                                                        sourceObject: ((global::Infragistics.Prototypes.IOS.Model.TabBarItem)(null)),
                                                        target: ((global::Infragistics.Prototypes.IOS.Design.Controls.TabBarItem)(null)),
                                                        sourceFunc: ((o, e) => e.Validate(((o != null) 
                                                                        && (e.RegisterDependency(o, "TabBar").TabBar != null)), o, (o2, e2) => e2.RegisterDependency(o2.TabBar, "GradientType").GradientType)),
                                                        targetFunc: ((o) => global::Infragistics.Prototypes.IOS.Design.Controls.IOSControlAttachedProperties.GetGradientType(o)),
                                                        targetAction: ((o, e, v) => global::Infragistics.Prototypes.IOS.Design.Controls.IOSControlAttachedProperties.SetGradientType(e.RegisterBoundProperty(o, typeof(global::Infragistics.Prototypes.IOS.Design.Controls.IOSControlAttachedProperties), "GradientType"), v)),
                                                        converter: (IDataConverter)(null),
                                                        children: null),
                                                    DataBindingDefinition.SourceToTarget(
                                                        sourceObject: ((global::Infragistics.Prototypes.IOS.Model.TabBarItem)(null)),
                                                        target: ((global::Infragistics.Prototypes.IOS.Design.Controls.TabBarItem)(null)),
                                                        sourceFunc: ((o, e) => e.RegisterDependency(o, "Content").Content),
                                                        targetFunc: ((o) => ((System.Windows.Controls.ContentControl)(o)).Content),
                                                        targetAction: ((o, e, v) => { ((System.Windows.Controls.ContentControl)(e.RegisterBoundProperty(o, null, "Content"))).Content = v; }),
                                                        converter: DataConverterCatalog.GetConverterInstance(typeof(Infragistics.Models.Presentation.RenderConverter)),
                                                        children: new DataBindingDefinition[] {
                                                                    DataBindingDefinition.SourceToTarget(
                                                                        sourceObject: ((global::Infragistics.Prototypes.Model.Views.Container)(null)),
                                                                        target: ((global::Infragistics.Prototypes.Controls.ScrollableContainer)(null)),
                                                                        sourceFunc: ((o, e) => ((e.RegisterDependency(o, "ParentElement").ParentElement != null) 
                                                                                        ? e.RegisterDependency(e.RegisterDependency(((global::Infragistics.Prototypes.IOS.Model.TabBarItem)((object)(o.ParentElement))), "TabBar").TabBar, "Background").Background : global::System.Windows.Media.Colors.White)),
                                                                        targetFunc: ((o) => ((System.Windows.Controls.Control)(o)).Background),
                                                                        targetAction: ((o, e, v) => { ((System.Windows.Controls.Control)(e.RegisterBoundProperty(o, null, "Background"))).Background = v; }),
                                                                        converter: (IDataConverter)(null),
                                                                        children: null),
                                                                    DataBindingDefinition.SourceToTarget(
                                                                        sourceObject: ((global::Infragistics.Prototypes.Model.Views.Container)(null)),
                                                                        target: ((global::Infragistics.Prototypes.Controls.ScrollableContainer)(null)),
                                                                        sourceFunc: ((o, e) => e.Validate(((o != null) 
                                                                                        && (e.RegisterDependency(o, "ParentElement").ParentElement != null)), o, (o2, e2) => ((o2.ParentElement != null) ? global::Infragistics.Prototypes.Model.Views.Design.ContainerDesignMetadata.GetEditMode(e2.RegisterDependency(o2.ParentElement, "EditMode")) : false))),
                                                                        targetFunc: ((o) => o.DisplayOverlay),
                                                                        targetAction: ((o, e, v) => { e.RegisterBoundProperty(o, null, "DisplayOverlay").DisplayOverlay = v; }),
                                                                        converter: (IDataConverter)(null),
                                                                        children: null),
                                                                    DataBindingDefinition.SourceToTarget(
                                                                        sourceObject: ((global::Infragistics.Prototypes.Model.Views.Container)(null)),
                                                                        target: ((global::Infragistics.Prototypes.Controls.ScrollableContainer)(null)),
                                                                        sourceFunc: ((o, e) => e.Validate(((o != null) 
                                                                                        && (e.RegisterDependency(o, "ParentElement").ParentElement != null)), o, (o2, e2) => ((o2.ParentElement != null) ? global::Infragistics.Prototypes.Model.Views.Viewbox.GetHorizontalOffset(e2.RegisterDependency(o2.ParentElement, "HorizontalOffset")) : 0d))),
                                                                        targetFunc: ((o) => o.HorizontalOffset),
                                                                        targetAction: ((o, e, v) => { e.RegisterBoundProperty(o, null, "HorizontalOffset").HorizontalOffset = v; }),
                                                                        converter: (IDataConverter)(null),
                                                                        children: null),
                                                                    DataBindingDefinition.SourceToTarget(
                                                                        sourceObject: ((global::Infragistics.Prototypes.Model.Views.Container)(null)),
                                                                        target: ((global::Infragistics.Prototypes.Controls.ScrollableContainer)(null)),
                                                                        sourceFunc: ((o, e) => e.Validate(((o != null) 
                                                                                        && (e.RegisterDependency(o, "ParentElement").ParentElement != null)), o, (o2, e2) => ((o2.ParentElement != null) ? global::Infragistics.Prototypes.Model.Views.Viewbox.GetVerticalOffset(e2.RegisterDependency(o2.ParentElement, "VerticalOffset")) : 0d))),
                                                                        targetFunc: ((o) => o.VerticalOffset),
                                                                        targetAction: ((o, e, v) => { e.RegisterBoundProperty(o, null, "VerticalOffset").VerticalOffset = v; }),
                                                                        converter: (IDataConverter)(null),
                                                                        children: null)})}),
                                        children: null),
                            });
                }
                return _tabBarContent;
            }
        }
    }
}
