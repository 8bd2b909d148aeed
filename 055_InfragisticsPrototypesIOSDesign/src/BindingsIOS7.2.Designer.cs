#pragma warning disable 0108
namespace Infragistics.Prototypes.IOS.Design
{
	#region using statements

	using System.Windows;
	using System.Windows.Media;
	using System.Windows.Media.Animation;
	using System.Windows.Threading;
	using Infragistics.Models.Data;
	using Infragistics.Models.Data.Bindings;
	using Infragistics.Models.Data.Bindings.Evaluation;
	using Infragistics.Controllers;
	using Infragistics.Prototypes.Model.Views;
	using Infragistics.Prototypes.Model.Views.Controls;
	using Infragistics.Prototypes.Model.Views.Primitives;
	using Infragistics.Prototypes.Controls;
	using Infragistics.Prototypes.Model.Views.Bindings;
	using Infragistics.Prototypes.Controls.Views.Bindings;
	using Infragistics.Prototypes.Model.Views.Design;
	using Infragistics.Prototypes.Model.Views.Annotations;
	using Infragistics.Draw;
	using Infragistics.Models.Presentation;
	using Infragistics.Models.Data.Schema;
	#endregion // using statements

	public static partial class BindingsIOS7
	{
		#region OBJECT BINDINGS
		#region Infragistics.Prototypes.IOS.Model.ContainerList

		/// <summary>
		/// Returns binding metadata for the ContainerList type.
		/// </summary>
		public static DataBindingGroup<Infragistics.Prototypes.IOS.Model.ContainerList, Infragistics.Prototypes.Controls.CustomTabs> ContainerListContent
		{
			get
			{
				if (_containerListContent == null)
				{
					var bindingDefs = new DataBindingDefinition[7];
					_containerListContent = new DataBindingGroup<Infragistics.Prototypes.IOS.Model.ContainerList, Infragistics.Prototypes.Controls.CustomTabs>(bindingDefs);
					{
						var innerBindingDefs = new DataBindingDefinition[6];
						var innerBindingGroup = new DataBindingGroup<Infragistics.Prototypes.IOS.Model.ContainerListItem, System.Windows.Controls.TabItem>(innerBindingDefs);
						var fullBindings = new DataBindingDefinition[4];
						fullBindings[0] = DataBindingDefinition.SourceToTarget
							((Infragistics.Prototypes.Model.Views.Container)null, (Infragistics.Prototypes.Controls.ScrollableContainer)null, (o, e) => e.RegisterDependency(o, "ParentElement").ParentElement != null ? e.RegisterDependency(e.RegisterDependency((Infragistics.Prototypes.IOS.Model.ContainerListItem)o.ParentElement, "ContainerList").ContainerList, "Background").Background : System.Windows.Media.Colors.White, o => o.Background, (o, e, v) => e.RegisterBoundProperty(o, null, "Background").Background = v, null, null);
						fullBindings[1] = DataBindingDefinition.SourceToTarget
							((Infragistics.Prototypes.Model.Views.Container)null, (Infragistics.Prototypes.Controls.ScrollableContainer)null, (o, e) => e.Validate(o != null && e.RegisterDependency(o, "ParentElement").ParentElement != null, o, (o2, e2) => o2.ParentElement != null ? ContainerDesignMetadata.GetEditMode(e2.RegisterDependency(o2.ParentElement, "EditMode")) : default(bool)), o => o.DisplayOverlay, (o, e, v) => e.RegisterBoundProperty(o, null, "DisplayOverlay").DisplayOverlay = v, null, null);
						fullBindings[2] = DataBindingDefinition.SourceToTarget
							((Infragistics.Prototypes.Model.Views.Container)null, (Infragistics.Prototypes.Controls.ScrollableContainer)null, (o, e) => e.Validate(o != null && e.RegisterDependency(o, "ParentElement").ParentElement != null, o, (o2, e2) => o2.ParentElement != null ? Viewbox.GetHorizontalOffset(e2.RegisterDependency(o2.ParentElement, "HorizontalOffset")) : default(double)), o => o.HorizontalOffset, (o, e, v) => e.RegisterBoundProperty(o, null, "HorizontalOffset").HorizontalOffset = v, null, null);
						fullBindings[3] = DataBindingDefinition.SourceToTarget
							((Infragistics.Prototypes.Model.Views.Container)null, (Infragistics.Prototypes.Controls.ScrollableContainer)null, (o, e) => e.Validate(o != null && e.RegisterDependency(o, "ParentElement").ParentElement != null, o, (o2, e2) => o2.ParentElement != null ? Viewbox.GetVerticalOffset(e2.RegisterDependency(o2.ParentElement, "VerticalOffset")) : default(double)), o => o.VerticalOffset, (o, e, v) => e.RegisterBoundProperty(o, null, "VerticalOffset").VerticalOffset = v, null, null);
						innerBindingDefs[0] = DataBindingDefinition.SourceToTarget
							((Infragistics.Prototypes.IOS.Model.ContainerListItem)null, (System.Windows.Controls.TabItem)null, (o, e) => e.RegisterDependency(o, "Opacity").Opacity, o => o.Opacity, (o, e, v) => e.RegisterBoundProperty(o, null, "Opacity").Opacity = v, null, null);
						innerBindingDefs[1] = DataBindingDefinition.SourceToTarget
							((Infragistics.Prototypes.IOS.Model.ContainerListItem)null, (System.Windows.Controls.TabItem)null, (o, e) => e.RegisterDependency(o, "Tooltip").Tooltip, o => CustomAttachedProperties.GetTooltip(o), (o, e, v) => CustomAttachedProperties.SetTooltip(e.RegisterBoundProperty(o, typeof(CustomAttachedProperties), "Tooltip"), v), null, null);
						innerBindingDefs[2] = DataBindingDefinition.SourceToTarget
							((Infragistics.Prototypes.IOS.Model.ContainerListItem)null, (System.Windows.Controls.TabItem)null, (o, e) => BindingsHelper.CalculateIsEnabled(e.RegisterDependency(o, "IsEnabled").IsEnabled, BindingsHelper.CalculateControlOpacity(e.RegisterDependency(o, "Opacity").Opacity, e.RegisterDependency(o, "IsVisible").IsVisible, o.IsEnabled, Infragistics.Prototypes.Model.Design.DesignMetadata.GetHasDisabledParent(e.RegisterDependency(o, "HasDisabledParent")), e)), o => CustomAttachedProperties.GetIsEnabled(o), (o, e, v) => CustomAttachedProperties.SetIsEnabled(e.RegisterBoundProperty(o, typeof(CustomAttachedProperties), "IsEnabled"), v), null, null);
						innerBindingDefs[3] = DataBindingDefinition.SourceToTarget
							((Infragistics.Prototypes.IOS.Model.ContainerListItem)null, (System.Windows.Controls.TabItem)null, (o, e) => e.RegisterDependency(o, "IsSelected").IsSelected, o => o.IsSelected, (o, e, v) => e.RegisterBoundProperty(o, null, "IsSelected").IsSelected = v, null, null);
						innerBindingDefs[4] = DataBindingDefinition.SourceToTarget
							((Infragistics.Prototypes.IOS.Model.ContainerListItem)null, (System.Windows.Controls.TabItem)null, (o, e) => e.RegisterDependency(o, "Style").Style, o => o.Style, (o, e, v) => e.RegisterBoundProperty(o, null, "Style").Style = v, null, null);
						innerBindingDefs[5] = DataBindingDefinition.SourceToTarget
							((Infragistics.Prototypes.IOS.Model.ContainerListItem)null, (System.Windows.Controls.TabItem)null, (o, e) => e.RegisterDependency(o, "Content").Content, o => o.Content, (o, e, v) => e.RegisterBoundProperty(o, null, "Content").Content = v, DataConverterCatalog.GetConverterInstance(typeof(RenderConverter)), fullBindings);
						bindingDefs[0] = DataBindingDefinition.SourceToTarget
							((Infragistics.Prototypes.IOS.Model.ContainerList)null, (Infragistics.Prototypes.Controls.CustomTabs)null, (o, e) => e.RegisterDependency(o, "Style").Style, o => o.Style, (o, e, v) => e.RegisterBoundProperty(o, null, "Style").Style = v, null, null);
						bindingDefs[1] = DataBindingDefinition.SourceToTarget
							((Infragistics.Prototypes.IOS.Model.ContainerList)null, (Infragistics.Prototypes.Controls.CustomTabs)null, (o, e) => e.RegisterDependency(o, "BorderColor").BorderColor, o => o.BorderBrush, (o, e, v) => e.RegisterBoundProperty(o, null, "BorderBrush").BorderBrush = v, null, null);
						bindingDefs[2] = DataBindingDefinition.SourceToTarget
							((Infragistics.Prototypes.IOS.Model.ContainerList)null, (Infragistics.Prototypes.Controls.CustomTabs)null, (o, e) => e.RegisterDependency(o, "Background").Background, o => o.Background, (o, e, v) => e.RegisterBoundProperty(o, null, "Background").Background = v, null, null);
						bindingDefs[3] = DataBindingDefinition.SourceToTarget
							((Infragistics.Prototypes.IOS.Model.ContainerList)null, (Infragistics.Prototypes.Controls.CustomTabs)null, (o, e) => Bindings.CreateThickness(e.RegisterDependency(o, "BorderThickness").BorderThickness), o => o.BorderThickness, (o, e, v) => e.RegisterBoundProperty(o, null, "BorderThickness").BorderThickness = v, null, null);
						bindingDefs[4] = DataBindingDefinition.SourceToTarget
							((Infragistics.Prototypes.IOS.Model.ContainerList)null, (Infragistics.Prototypes.Controls.CustomTabs)null, (o, e) => BindingsHelper.CalculateControlOpacity(e.RegisterDependency(o, "Opacity").Opacity, e.RegisterDependency(o, "IsVisible").IsVisible, ContainerDesignMetadata.GetEditMode(e.RegisterDependency(o, "EditMode")), e), o => o.Opacity, (o, e, v) => e.RegisterBoundProperty(o, null, "Opacity").Opacity = v, null, null);
						bindingDefs[5] = DataBindingDefinition.SourceToTarget
							((Infragistics.Prototypes.IOS.Model.ContainerList)null, (Infragistics.Prototypes.Controls.CustomTabs)null, (o, e) => BindingsHelper.CalculateIsEnabled(e.RegisterDependency(o, "IsEnabled").IsEnabled, ContainerDesignMetadata.GetEditMode(e.RegisterDependency(o, "EditMode")), BindingsHelper.CalculateControlOpacity(e.RegisterDependency(o, "Opacity").Opacity, e.RegisterDependency(o, "IsVisible").IsVisible, ContainerDesignMetadata.GetEditMode(e.RegisterDependency(o, "EditMode")), e)), o => CustomAttachedProperties.GetIsEnabled(o), (o, e, v) => CustomAttachedProperties.SetIsEnabled(e.RegisterBoundProperty(o, typeof(CustomAttachedProperties), "IsEnabled"), v), null, null);
						bindingDefs[6] = DataBindingDefinition.SourceItems<Infragistics.Prototypes.IOS.Model.ContainerList, Infragistics.Prototypes.Controls.CustomTabs>
							((o, e) => e.RegisterDependency(o, "Items").Items, (o, e) => e.RegisterBoundProperty(e.RegisterDependency(o, "Items"), null, "Items").Items, innerBindingGroup, null);
					}
				}
				return _containerListContent;
			}
		}
		#endregion // Infragistics.Prototypes.IOS.Model.ContainerList

		#endregion // OBJECT BINDINGS
	}
} // Infragistics.Prototypes.IOS.Design
