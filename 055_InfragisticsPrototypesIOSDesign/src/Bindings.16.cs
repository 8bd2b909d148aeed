/*
 * Lazily builds a binding group that maps a ContainerList model onto a CustomTabs control and
 * caches it in the static _containerListContent field. Top-level definitions push style, border,
 * background, thickness, opacity and enabled state from model to control. A SourceItems definition
 * pairs the model's Items with the control's Items and applies a nested group to each
 * ContainerListItem and TabItem pair. The Content definition inside that group runs the Container
 * through RenderConverter and binds its own properties onto a ScrollableContainer. Each source
 * lambda reads model properties through e.RegisterDependency, and each setter goes through
 * e.RegisterBoundProperty before it writes the target value.
 */
namespace Infragistics.Prototypes.IOS.Design
{
	using System;
	using System.Windows;
	using System.Windows.Controls;
	using Infragistics.Models.Data.Bindings;
	using Infragistics.Prototypes.Controls;
	using Infragistics.Prototypes.Controls.Views.Bindings;
	using Infragistics.Prototypes.IOS.Model;
	using Infragistics.Prototypes.Model.Design;
	using Infragistics.Prototypes.Model.Views;
	using Container = Infragistics.Prototypes.Model.Views.Container;

	public static partial class Bindings
	{
		/// <summary>
		/// Returns one shared group for every ContainerList and CustomTabs pair, so any change to
		/// the definitions below affects all tab controls bound through it.
		/// </summary>
		public static DataBindingGroup<ContainerList, CustomTabs> ContainerListContent
		{
			// The tree of definitions is built on the first read only, and every later read reuses
			// the same instance.
			get
			{
				// A null field means no group has been built yet; once it is assigned, this branch
				// is not entered again.
				if ((_containerListContent == null))
				{
					// Definitions are positional: the first two null arguments and the last two
					// mostly stay null, except Content, which passes RenderConverter and a child
					// definition array. The tab IsEnabled value calls CalculateControlOpacity
					// again with the same Opacity, IsVisible and EditMode inputs used for Opacity,
					// so a change to any of them also re-evaluates enabled state. Item IsEnabled
					// passes o.IsEnabled and HasDisabledParent into the opacity calculation as
					// well. Content Background walks ParentElement as a ContainerListItem up to
					// its ContainerList and copies that list's Background; with no parent it falls
					// back to White. DisplayOverlay, HorizontalOffset and VerticalOffset go
					// through e.Validate, guarded by a non-null Container with a non-null
					// ParentElement. The inner lambdas check ParentElement again and fall back to
					// false or 0, so a detached container gets no overlay and a (0, 0) offset.
					_containerListContent = new DataBindingGroup<ContainerList, CustomTabs>(
					
					// Tabs
					DataBindingDefinition.SourceToTarget<ContainerList, CustomTabs, String, System.Windows.Style>(null,null,(o, e) => { return e.RegisterDependency<ContainerList>(o, "Style").Style; },(o) => { return o.Style; },(o,e,v) => { e.RegisterBoundProperty(o, null, "Style").Style = v; }, null, null),
					DataBindingDefinition.SourceToTarget<ContainerList, CustomTabs, System.Windows.Media.Color, System.Windows.Media.Brush>(null,null,(o, e) => { return BindingsHelper.CalculateBorderColor(e.RegisterDependency<ContainerList>(o, "IsEnabled").IsEnabled, e.RegisterDependency<ContainerList>(o, "BorderColor").BorderColor); },(o) => { return o.BorderBrush; },(o,e,v) => { e.RegisterBoundProperty(o, null, "BorderBrush").BorderBrush = v; }, null, null),
					DataBindingDefinition.SourceToTarget<ContainerList, CustomTabs, System.Windows.Media.Color, System.Windows.Media.Brush>(null,null,(o, e) => { return e.RegisterDependency<ContainerList>(o, "Background").Background; },(o) => { return o.Background; },(o,e,v) => { e.RegisterBoundProperty(o, null, "Background").Background = v; }, null, null),
					DataBindingDefinition.SourceToTarget<ContainerList, CustomTabs, Thickness, Thickness>(null,null,(o, e) => { return CreateThickness(e.RegisterDependency<ContainerList>(o, "BorderThickness").BorderThickness); },(o) => { return o.BorderThickness; },(o,e,v) => { e.RegisterBoundProperty(o, null, "BorderThickness").BorderThickness = v; }, null, null),
					DataBindingDefinition.SourceToTarget<ContainerList, CustomTabs, double, double>(null,null,(o, e) => { return BindingsHelper.CalculateControlOpacity(e.RegisterDependency<ContainerList>(o, "Opacity").Opacity, e.RegisterDependency<ContainerList>(o, "IsVisible").IsVisible, Infragistics.Prototypes.Model.Views.Design.ContainerDesignMetadata.GetEditMode(e.RegisterDependency<ContainerList>(o, "EditMode")), e); },(o) => { return o.Opacity; },(o,e,v) => { e.RegisterBoundProperty(o, null, "Opacity").Opacity = v; }, null, null),
					DataBindingDefinition.SourceToTarget<ContainerList, CustomTabs, bool, bool>(null,null,(o, e) => { return BindingsHelper.CalculateIsEnabled(e.RegisterDependency<ContainerList>(o, "IsEnabled").IsEnabled, Infragistics.Prototypes.Model.Views.Design.ContainerDesignMetadata.GetEditMode(e.RegisterDependency<ContainerList>(o, "EditMode")), BindingsHelper.CalculateControlOpacity(e.RegisterDependency<ContainerList>(o, "Opacity").Opacity, e.RegisterDependency<ContainerList>(o, "IsVisible").IsVisible, Infragistics.Prototypes.Model.Views.Design.ContainerDesignMetadata.GetEditMode(e.RegisterDependency<ContainerList>(o, "EditMode")), e)); },(o) => { return CustomAttachedProperties.GetIsEnabled(o); },(o,e,v) => { CustomAttachedProperties.SetIsEnabled(e.RegisterBoundProperty(o, typeof(CustomAttachedProperties), "IsEnabled"), v); }, null, null),
					DataBindingDefinition.SourceItems<ContainerList, CustomTabs>((o, e) => { return e.RegisterDependency<ContainerList>(o, "Items").Items; },(o, e) => { return e.RegisterBoundProperty(e.RegisterDependency<CustomTabs>(o, "Items"), null, "Items").Items; },
					
					// Items
					new DataBindingGroup<ContainerListItem, TabItem>(
					DataBindingDefinition.SourceToTarget<ContainerListItem, TabItem, double, double>(null,null,(o, e) => { return e.RegisterDependency<ContainerListItem>(o, "Opacity").Opacity; },(o) => { return o.Opacity; },(o,e,v) => { e.RegisterBoundProperty(o, null, "Opacity").Opacity = v; }, null, null),
					DataBindingDefinition.SourceToTarget<ContainerListItem, TabItem, String, String>(null,null,(o, e) => { return e.RegisterDependency<ContainerListItem>(o, "Tooltip").Tooltip; },(o) => { return CustomAttachedProperties.GetTooltip(o); },(o,e,v) => { CustomAttachedProperties.SetTooltip(e.RegisterBoundProperty(o, typeof(CustomAttachedProperties), "Tooltip"), v); }, null, null),
					DataBindingDefinition.SourceToTarget<ContainerListItem, TabItem, bool, bool>(null,null,(o, e) => { return BindingsHelper.CalculateIsEnabled(e.RegisterDependency<ContainerListItem>(o, "IsEnabled").IsEnabled, BindingsHelper.CalculateControlOpacity(e.RegisterDependency<ContainerListItem>(o, "Opacity").Opacity, e.RegisterDependency<ContainerListItem>(o, "IsVisible").IsVisible, o.IsEnabled, DesignMetadata.GetHasDisabledParent(e.RegisterDependency<ContainerListItem>(o, "HasDisabledParent")), e)); },(o) => { return CustomAttachedProperties.GetIsEnabled(o); },(o,e,v) => { CustomAttachedProperties.SetIsEnabled(e.RegisterBoundProperty(o, typeof(CustomAttachedProperties), "IsEnabled"), v); }, null, null),
					DataBindingDefinition.SourceToTarget<ContainerListItem, TabItem, bool, bool>(null,null,(o, e) => { return e.RegisterDependency<ContainerListItem>(o, "IsSelected").IsSelected; },(o) => { return o.IsSelected; },(o,e,v) => { e.RegisterBoundProperty(o, null, "IsSelected").IsSelected = v; }, null, null),
					DataBindingDefinition.SourceToTarget<ContainerListItem, TabItem, String, System.Windows.Style>(null,null,(o, e) => { return e.RegisterDependency<ContainerListItem>(o, "Style").Style; },(o) => { return o.Style; },(o,e,v) => { e.RegisterBoundProperty(o, null, "Style").Style = v; }, null, null),
					DataBindingDefinition.SourceToTarget<ContainerListItem, TabItem, Container, Object>(null,null,(o, e) => { return e.RegisterDependency<ContainerListItem>(o, "Content").Content; },(o) => { return o.Content; },(o,e,v) => { e.RegisterBoundProperty(o, null, "Content").Content = v; }, DataConverterCatalog.GetConverterInstance(typeof(Infragistics.Models.Presentation.RenderConverter)), new DataBindingDefinition[] {
					
					// Content
					DataBindingDefinition.SourceToTarget<Container, ScrollableContainer, System.Windows.Media.Color, System.Windows.Media.Brush>(null,null,(o, e) => { return e.RegisterDependency<Container>(o, "ParentElement").ParentElement != null ? e.RegisterDependency<ContainerList>(e.RegisterDependency<ContainerListItem>((ContainerListItem)o.ParentElement, "ContainerList").ContainerList, "Background").Background : System.Windows.Media.Colors.White; },(o) => { return o.Background; },(o,e,v) => { e.RegisterBoundProperty(o, null, "Background").Background = v; }, null, null),
					DataBindingDefinition.SourceToTarget<Container, ScrollableContainer, bool, bool>(null,null,(o, e) => { return e.Validate(o != null && e.RegisterDependency<Container>(o, "ParentElement").ParentElement != null, o, (o2, e2) => { return o2.ParentElement != null ? Infragistics.Prototypes.Model.Views.Design.ContainerDesignMetadata.GetEditMode(e2.RegisterDependency<ViewElement>(o2.ParentElement, "EditMode")) : false; }); },(o) => { return o.DisplayOverlay; },(o,e,v) => { e.RegisterBoundProperty(o, null, "DisplayOverlay").DisplayOverlay = v; }, null, null),
					DataBindingDefinition.SourceToTarget<Container, ScrollableContainer, double, double>(null,null,(o, e) => { return e.Validate(o != null && e.RegisterDependency<Container>(o, "ParentElement").ParentElement != null, o, (o2, e2) => { return o2.ParentElement != null ? Infragistics.Prototypes.Model.Views.Viewbox.GetHorizontalOffset(e2.RegisterDependency<ViewElement>(o2.ParentElement, "HorizontalOffset")) : 0d; }); },(o) => { return o.HorizontalOffset; },(o,e,v) => { e.RegisterBoundProperty(o, null, "HorizontalOffset").HorizontalOffset = v; }, null, null),
					DataBindingDefinition.SourceToTarget<Container, ScrollableContainer, double, double>(null,null,(o, e) => { return e.Validate(o != null && e.RegisterDependency<Container>(o, "ParentElement").ParentElement != null, o, (o2, e2) => { return o2.ParentElement != null ? Infragistics.Prototypes.Model.Views.Viewbox.GetVerticalOffset(e2.RegisterDependency<ViewElement>(o2.ParentElement, "VerticalOffset")) : 0d; }); },(o) => { return o.VerticalOffset; },(o,e,v) => { e.RegisterBoundProperty(o, null, "VerticalOffset").VerticalOffset = v; }, null, null)
					})
					), null)
					);
				}
				// Callers get the cached group, so one set of definitions serves every binding
				// made through this property.
				return _containerListContent;
			}
		}
	}
}
