#pragma warning disable 1591

namespace Infragistics.Prototypes.IOS.Design
{
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Controls;
    using System.Collections.Generic;
    using Infragistics.Models.Data.Bindings;
    using Infragistics.Models.Injection;
    using Infragistics.Models.Presentation;
    using Infragistics.Prototypes.Controls;
    using Infragistics.Prototypes.Controls.Design.Commons;
    using ModelDesignMetadata = Infragistics.Prototypes.Model.Design.DesignMetadata;
	using Infragistics.Prototypes.Model.Design;
    using Infragistics.Prototypes.Model.Views.Design;
	using System.ComponentModel;
	using Infragistics.Prototypes.Activation;
	using System.Windows.Interactivity;
	using Infragistics.Prototypes.Documents.Views;
	using Infragistics.Prototypes.Documents.Controls;
	using System.CodeDom.Compiler;
	using LV = Infragistics.Prototypes.Controls.ListView;
	using LVI = Infragistics.Prototypes.Controls.ListViewItem;

#region View Bindings
	public static partial class BindingsIOS7
	{
		#region AdvancedSettings Bindings
		/// <summary>
		/// Group applied when an AdvancedSettings model is shown as a ListView. It covers style,
		/// enabled state, items, background, border thickness, border brush, corner radius,
		/// clipping and edit mode. The typed null sourceObject and target arguments only fix the
		/// generic types of each definition, so one group serves every model and control pair.
		/// </summary>
		public static DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.AdvancedSettings, LV> AdvancedSettingsContent
		{
			// The group is built on the first read of the property and then returned from the
			// cache on every later read.
			get
			{
				// The definitions hold no per-instance state, so building them once and sharing
				// the result is enough.
				if (_advancedSettingsContent == null)
				{
					// Of these definitions, only the Items one maps a collection, and its
					// converter group handles each ListItem. That group binds four things: the
					// item's Style; Container.Control, set to the ListItem model itself; Opacity,
					// from opacity, visibility, enabled state and HasDisabledParent; and Content,
					// passed through the RenderConverter from DataConverterCatalog. Some values
					// are derived from edit mode. In edit mode the border brush is
					// Colors.Transparent; otherwise BindingsHelper.CalculateBorderColor picks it
					// from IsEnabled and BorderColor. ClipToBounds is the negation of edit mode,
					// so with EditMode true clipping is off, and with EditMode false it is on. The
					// control's enabled flag comes from IsEnabled, edit mode and a computed
					// opacity.
					var defs = new DataBindingDefinition[]
					{
					    DataBindingDefinition.SourceToTarget(
								sourceObject : (Infragistics.Prototypes.IOS.Model.IOS7.AdvancedSettings)null,
								target : (LV)null,
								sourceFunc : (o, e) => ((Infragistics.Prototypes.Model.Views.Control)(e.RegisterDependency(o, "Style"))).Style,
								targetFunc : o => o.Style,
								targetAction : (o, e, v) => e.RegisterBoundProperty(o, null, "Style").Style = v),
						DataBindingDefinition.SourceToTarget(
								sourceObject : (Infragistics.Prototypes.IOS.Model.IOS7.AdvancedSettings)null,
								target : (LV)null,
								sourceFunc : (o, e) => Infragistics.Prototypes.Controls.Views.BindingsHelper.CalculateIsEnabled(((Infragistics.Prototypes.Model.Views.Control)(e.RegisterDependency(o, "IsEnabled"))).IsEnabled, 
				Infragistics.Prototypes.Model.Views.Design.ContainerDesignMetadata.GetEditMode(e.RegisterDependency(o, "EditMode")), Infragistics.Prototypes.Controls.Views.BindingsHelper.CalculateControlOpacity(((Infragistics.Prototypes.Model.Views.Control)(e.RegisterDependency(o, "Opacity"))).Opacity, ((Infragistics.Prototypes.Model.Views.Control)(e.RegisterDependency(o, "IsVisible"))).IsVisible, 
				Infragistics.Prototypes.Model.Views.Design.ContainerDesignMetadata.GetEditMode(e.RegisterDependency(o, "EditMode")), e)),
								targetFunc : o => Infragistics.Prototypes.Controls.CustomAttachedProperties.GetIsEnabled(o),
								targetAction : (o, e, v) => Infragistics.Prototypes.Controls.CustomAttachedProperties.SetIsEnabled(e.RegisterBoundProperty(o, typeof(Infragistics.Prototypes.Controls.CustomAttachedProperties), "IsEnabled"), v)),
						DataBindingDefinition.SourceItems<Infragistics.Prototypes.IOS.Model.IOS7.AdvancedSettings, LV>(sourceFunc: (o, e) => ((Infragistics.Prototypes.Model.Views.Controls.ItemsControl<
								Infragistics.Prototypes.Model.Views.Controls.ListItem, 
								Infragistics.Prototypes.Model.Views.Controls.ListItemEventArgs>)(e.RegisterDependency(o, "Items"))).Items, 
								targetFunc: (o, e) => ((System.Windows.Controls.ItemsControl)(e.RegisterBoundProperty(e.RegisterDependency(o, "Items"), null, "Items"))).Items,
								converter: new DataBindingGroup<
									Infragistics.Prototypes.Model.Views.Controls.ListItem, LVI>(
					    DataBindingDefinition.SourceToTarget(
								sourceObject : (Infragistics.Prototypes.Model.Views.Controls.ListItem)null,
								target : (LVI)null,
								sourceFunc : (o, e) => ((Infragistics.Prototypes.Model.Views.Control)(e.RegisterDependency(o, "Style"))).Style,
								targetFunc : o => o.Style,
								targetAction : (o, e, v) => e.RegisterBoundProperty(o, null, "Style").Style = v),
						DataBindingDefinition.SourceToTarget(
								sourceObject : (Infragistics.Prototypes.Model.Views.Controls.ListItem)null,
								target : (LVI)null,
								sourceFunc : (o, e) => (o),
								targetFunc : o => (Infragistics.Prototypes.Controls.Container.GetControl(o)),
								targetAction : (o, e, v) => Infragistics.Prototypes.Controls.Container.SetControl(e.RegisterBoundProperty(o, typeof(Infragistics.Prototypes.Controls.Container), "Control"), v)),
						DataBindingDefinition.SourceToTarget(
								sourceObject : (Infragistics.Prototypes.Model.Views.Controls.ListItem)null,
								target : (LVI)null,
								sourceFunc : (o, e) => Infragistics.Prototypes.Controls.Views.BindingsHelper.CalculateControlOpacity(((Infragistics.Prototypes.Model.Views.Control)(e.RegisterDependency(o, "Opacity"))).Opacity, ((Infragistics.Prototypes.Model.Views.Control)(e.RegisterDependency(o, "IsVisible"))).IsVisible, 
				((Infragistics.Prototypes.Model.Views.Control)(e.RegisterDependency(o, "IsEnabled"))).IsEnabled, ModelDesignMetadata.GetHasDisabledParent(e.RegisterDependency(o, "HasDisabledParent")), e),
								targetFunc : o => o.Opacity,
								targetAction : (o, e, v) => e.RegisterBoundProperty(o, null, "Opacity").Opacity = v),
						DataBindingDefinition.SourceToTarget(
								sourceObject : (Infragistics.Prototypes.Model.Views.Controls.ListItem)null,
								target : (LVI)null,
								sourceFunc : (o, e) => ((Infragistics.Prototypes.Model.Views.Controls.ControlItemBase)(e.RegisterDependency(o, "Content"))).Content,
								targetFunc : o => o.Content,
								targetAction : (o, e, v) => e.RegisterBoundProperty(o, null, "Content").Content = v,
								converter: Infragistics.Models.Data.Bindings.DataConverterCatalog.GetConverterInstance(typeof(Infragistics.Models.Presentation.RenderConverter))))),
						DataBindingDefinition.SourceToTarget(
								sourceObject : (Infragistics.Prototypes.IOS.Model.IOS7.AdvancedSettings)null,
								target : (LV)null,
								sourceFunc : (o, e) => ((Infragistics.Prototypes.Model.Views.Controls.List)(e.RegisterDependency(o, "Background"))).Background,
								targetFunc : o => o.Background,
								targetAction : (o, e, v) => e.RegisterBoundProperty(o, null, "Background").Background = v),
						DataBindingDefinition.SourceToTarget(
								sourceObject : (Infragistics.Prototypes.IOS.Model.IOS7.AdvancedSettings)null,
								target : (LV)null,
								sourceFunc : (o, e) => ((Infragistics.Prototypes.Model.Views.Controls.List)(e.RegisterDependency(o, "Thickness"))).Thickness,
								targetFunc : o => o.BorderThickness,
								targetAction : (o, e, v) => e.RegisterBoundProperty(o, null, "BorderThickness").BorderThickness = v),
						DataBindingDefinition.SourceToTarget(
								sourceObject : (Infragistics.Prototypes.IOS.Model.IOS7.AdvancedSettings)null,
								target : (LV)null,
								sourceFunc : (o, e) => Infragistics.Prototypes.Model.Views.Design.ContainerDesignMetadata.GetEditMode(e.RegisterDependency(o, "EditMode")) ? System.Windows.Media.Colors.Transparent : Infragistics.Prototypes.Controls.Views.BindingsHelper.CalculateBorderColor(((Infragistics.Prototypes.Model.Views.Control)(e.RegisterDependency(o, "IsEnabled"))).IsEnabled, ((Infragistics.Prototypes.Model.Views.Controls.List)(e.RegisterDependency(o, "BorderColor"))).BorderColor),
								targetFunc : o => o.BorderBrush,
								targetAction : (o, e, v) => e.RegisterBoundProperty(o, null, "BorderBrush").BorderBrush = v),
						DataBindingDefinition.SourceToTarget(
								sourceObject : (Infragistics.Prototypes.IOS.Model.IOS7.AdvancedSettings)null,
								target : (LV)null,
								sourceFunc : (o, e) => ((Infragistics.Prototypes.Model.Views.Controls.List)(e.RegisterDependency(o, "CornerRadius"))).CornerRadius,
								targetFunc : o => o.CornerRadius,
								targetAction : (o, e, v) => e.RegisterBoundProperty(o, null, "CornerRadius").CornerRadius = v),
						DataBindingDefinition.SourceToTarget(
								sourceObject : (Infragistics.Prototypes.IOS.Model.IOS7.AdvancedSettings)null,
								target : (LV)null,
								sourceFunc : (o, e) => !Infragistics.Prototypes.Model.Views.Design.ContainerDesignMetadata.GetEditMode(e.RegisterDependency(o, "EditMode")),
								targetFunc : o => Infragistics.Prototypes.Controls.Design.Commons.ViewsControlAttachedProperties.GetClipToBounds(o),
								targetAction : (o, e, v) => Infragistics.Prototypes.Controls.Design.Commons.ViewsControlAttachedProperties.SetClipToBounds(e.RegisterBoundProperty(o, typeof(Infragistics.Prototypes.Controls.Design.Commons.ViewsControlAttachedProperties), "ClipToBounds"), v)),
						DataBindingDefinition.SourceToTarget(
								sourceObject : (Infragistics.Prototypes.IOS.Model.IOS7.AdvancedSettings)null,
								target : (LV)null,
								sourceFunc : (o, e) => Infragistics.Prototypes.Model.Views.Design.ContainerDesignMetadata.GetEditMode(e.RegisterDependency(o, "EditMode")),
								targetFunc : o => o.EditMode,
								targetAction : (o, e, v) => e.RegisterBoundProperty(o, null, "EditMode").EditMode = v)
					};
					// The definitions are stored only after the whole array is built, so a later
					// read never sees a partly built group.
					_advancedSettingsContent = new DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.AdvancedSettings, LV>(defs);
				}
				// Callers get the same group instance on every read, so any change made to it
				// affects all list views bound through this property.
				return _advancedSettingsContent;
			}
		}
		#endregion
#endregion
}
}
#pragma warning restore 1591
