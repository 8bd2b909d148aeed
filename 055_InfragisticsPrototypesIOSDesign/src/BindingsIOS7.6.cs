/*
 * Builds, once and on demand, a binding group that maps an iOS 7 segmented-buttons model onto a
 * WPF ItemsControl on the design surface. The outer group binds Style and feeds the model's Items
 * collection into the control's Items. A nested group then binds each segmented toggle item to a
 * SegmentedControlButton. Every binding reads source values through the evaluator's
 * RegisterDependency and writes target values through RegisterBoundProperty, so the evaluator
 * records which model properties a value was computed from and which target property it set. Many
 * item bindings take their styling from the item's parent SegmentedToggle rather than from the
 * item itself.
 */
namespace Infragistics.Prototypes.IOS.Design
{
    using System;
    using System.Windows;
    using System.CodeDom;
    using System.Runtime;
    using System.Windows.Media;
	using Infragistics.Prototypes;
	using Infragistics.Prototypes.Model;
	using Infragistics.Prototypes.Model.Views;
	using Infragistics.Prototypes.Model.Views.Operations;
	using Infragistics.Prototypes.Model.Views.Controls;
	using Infragistics.Prototypes.Model.Design;
	using Infragistics.Prototypes.IOS.Model;
	using Infragistics.Prototypes.IOS.Model.IOS7;
	using Infragistics.Prototypes.IOS.Model.Design;
	using Infragistics.Prototypes.IOS.Design.Controls;
	using System.Windows.Controls;
	using Infragistics.Models.Data;
	using Infragistics.Models.Data.Bindings;
	using Infragistics.Models.Data.Bindings.Evaluation;
	using Infragistics.Models.Data.ManyToManyBindings;
	using Infragistics.Models.Data.TwoWayBindings;
	using Infragistics.Models.Data.Bindings.Evaluation;
	using Infragistics.Prototypes;
	using Infragistics.Prototypes.Extensions;
	using Infragistics.Prototypes.Model;
	using Infragistics.Prototypes.Model.Views;
	using Infragistics.Prototypes.Model.Design;
	using Infragistics.Prototypes.Model.Views.Controls;
	using Infragistics.Prototypes.IOS.Model.IOS7;
	using Infragistics.Prototypes.IOS.Design.Controls;
	using Infragistics.Prototypes.Model.Views.Primitives;
	using Infragistics.Prototypes.Services;
	using Infragistics.Prototypes.Activation;
	
	public static partial class BindingsIOS7
	{
        #region Fields

		// Lazy fields for groups
		private static DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.SegmentedControlButtons, System.Windows.Controls.ItemsControl> _segmentedControlButtonsContent;

        #endregion Fields
		#region Properties
		
		/// <summary>
		/// Static binding definition for a SegmentedControlButtons model shown in an ItemsControl.
		/// After the first read, every caller receives the same group instance, so anything stored
		/// on it is shared by all callers.
		/// </summary>
		public static DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.SegmentedControlButtons, System.Windows.Controls.ItemsControl> SegmentedControlButtonsContent
        {
            // Building the group allocates one SourceToTarget definition per bound property,
            // fifteen of them in the nested item group alone, each with its own lambdas. That cost
            // is paid on the first read of this getter instead of when the class is initialized.
            get
            {
			    // The null check is the only guard before construction. Nothing in this getter
			    // resets the field, so once it is assigned, later reads skip straight to the
			    // return.
			    if (_segmentedControlButtonsContent == null)
				{
					// In each SourceToTarget, the typed nulls only fix the generic source and
					// target types. They are followed by a source evaluator (o, e), a target
					// reader, a target writer (o, e, v) and a trailing null. Plain properties
					// register with a null owner, while the attached IsEnabled passes
					// typeof(CustomAttachedProperties). Values read through the parent register
					// twice: for FontSize, first the item's SegmentedToggle link, then that
					// parent's FontSize. Before that, o and its parent are checked for null and
					// the result is handed to e.Validate. Opacity combines Opacity, IsVisible,
					// IsEnabled and HasDisabledParent, and the IsEnabled binding feeds that
					// opacity into CalculateIsEnabled.
					_segmentedControlButtonsContent = new DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.SegmentedControlButtons, System.Windows.Controls.ItemsControl>(
						DataBindingDefinition.SourceToTarget(null as Infragistics.Prototypes.IOS.Model.IOS7.SegmentedControlButtons, null as System.Windows.Controls.ItemsControl, (o, e) => ((Infragistics.Prototypes.Model.Views.Control)e.RegisterDependency(o, "Style")).Style, (o) => ((System.Windows.FrameworkElement)o).Style, (o, e, v) => ((System.Windows.FrameworkElement)e.RegisterBoundProperty(o, null, "Style")).Style = v, null),
						DataBindingDefinition.SourceItems((o, e) => ((Infragistics.Prototypes.Model.Views.Controls.ItemsControl<Infragistics.Prototypes.IOS.Model.ButtonBarItem, Infragistics.Prototypes.IOS.Model.ButtonBarItemEventArgs>)e.RegisterDependency(o, "Items")).Items, (o, e) => ((System.Windows.Controls.ItemsControl)e.RegisterBoundProperty(((System.Windows.Controls.ItemsControl)e.RegisterDependency(o, "Items")), null, "Items")).Items, new DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.SegmentedToggleItem, Infragistics.Prototypes.IOS.Design.Controls.SegmentedControlButton>(
							DataBindingDefinition.SourceToTarget(null as Infragistics.Prototypes.IOS.Model.IOS7.SegmentedToggleItem, null as Infragistics.Prototypes.IOS.Design.Controls.SegmentedControlButton, (o, e) => ((Infragistics.Prototypes.Model.Views.Control)e.RegisterDependency(o, "Style")).Style, (o) => ((System.Windows.FrameworkElement)o).Style, (o, e, v) => ((System.Windows.FrameworkElement)e.RegisterBoundProperty(o, null, "Style")).Style = v, null),
							DataBindingDefinition.SourceToTarget(null as Infragistics.Prototypes.IOS.Model.IOS7.SegmentedToggleItem, null as Infragistics.Prototypes.IOS.Design.Controls.SegmentedControlButton, (o, e) => ((Infragistics.Prototypes.IOS.Model.ButtonBarItem)e.RegisterDependency(o, "Text")).Text, (o) => (object)((System.Windows.Controls.ContentControl)o).Content, (o, e, v) => ((System.Windows.Controls.ContentControl)e.RegisterBoundProperty(o, null, "Content")).Content = v, null),
							DataBindingDefinition.SourceToTarget(null as Infragistics.Prototypes.IOS.Model.IOS7.SegmentedToggleItem, null as Infragistics.Prototypes.IOS.Design.Controls.SegmentedControlButton, (o, e) => ((Infragistics.Prototypes.Model.Views.Controls.ItemBase)e.RegisterDependency(o, "IsSelected")).IsSelected, (o) => ((System.Windows.Controls.Primitives.ToggleButton)o).IsChecked, (o, e, v) => ((System.Windows.Controls.Primitives.ToggleButton)e.RegisterBoundProperty(o, null, "IsChecked")).IsChecked = v, null),
							DataBindingDefinition.SourceToTarget(null as Infragistics.Prototypes.IOS.Model.IOS7.SegmentedToggleItem, null as Infragistics.Prototypes.IOS.Design.Controls.SegmentedControlButton, (o, e) => Infragistics.Prototypes.Controls.Views.BindingsHelper.CalculateControlOpacity(((Infragistics.Prototypes.Model.Views.Control)e.RegisterDependency(o, "Opacity")).Opacity, ((Infragistics.Prototypes.Model.Views.Control)e.RegisterDependency(o, "IsVisible")).IsVisible, ((Infragistics.Prototypes.Model.Views.Control)e.RegisterDependency(o, "IsEnabled")).IsEnabled, Infragistics.Prototypes.Model.Design.DesignMetadata.GetHasDisabledParent(e.RegisterDependency(o, "HasDisabledParent")), e), (o) => ((System.Windows.UIElement)o).Opacity, (o, e, v) => ((System.Windows.UIElement)e.RegisterBoundProperty(o, null, "Opacity")).Opacity = v, null),
							DataBindingDefinition.SourceToTarget(null as Infragistics.Prototypes.IOS.Model.IOS7.SegmentedToggleItem, null as Infragistics.Prototypes.IOS.Design.Controls.SegmentedControlButton, (o, e) => Infragistics.Prototypes.Controls.Views.BindingsHelper.CalculateIsEnabled(((Infragistics.Prototypes.Model.Views.Control)e.RegisterDependency(o, "IsEnabled")).IsEnabled, Infragistics.Prototypes.Controls.Views.BindingsHelper.CalculateControlOpacity(((Infragistics.Prototypes.Model.Views.Control)e.RegisterDependency(o, "Opacity")).Opacity, ((Infragistics.Prototypes.Model.Views.Control)e.RegisterDependency(o, "IsVisible")).IsVisible, ((Infragistics.Prototypes.Model.Views.Control)o).IsEnabled, Infragistics.Prototypes.Model.Design.DesignMetadata.GetHasDisabledParent(e.RegisterDependency(o, "HasDisabledParent")), e)), (o) => Infragistics.Prototypes.Controls.CustomAttachedProperties.GetIsEnabled(((System.Windows.UIElement)o)), (o, e, v) => Infragistics.Prototypes.Controls.CustomAttachedProperties.SetIsEnabled(((System.Windows.UIElement)e.RegisterBoundProperty(o, typeof(Infragistics.Prototypes.Controls.CustomAttachedProperties), "IsEnabled")), v), null),
							DataBindingDefinition.SourceToTarget(null as Infragistics.Prototypes.IOS.Model.IOS7.SegmentedToggleItem, null as Infragistics.Prototypes.IOS.Design.Controls.SegmentedControlButton, (o, e) => e.Validate(((o != null) && (((Infragistics.Prototypes.IOS.Model.SegmentedToggleItem)e.RegisterDependency(o, "SegmentedToggle")).SegmentedToggle != null)), o, (o2, e2) => ((Infragistics.Prototypes.Model.Views.Controls.TextItemsControl<Infragistics.Prototypes.IOS.Model.ButtonBarItem, Infragistics.Prototypes.IOS.Model.ButtonBarItemEventArgs>)e2.RegisterDependency(((Infragistics.Prototypes.IOS.Model.SegmentedToggleItem)o2).SegmentedToggle, "FontSize")).FontSize), (o) => ((System.Windows.Controls.Control)o).FontSize, (o, e, v) => ((System.Windows.Controls.Control)e.RegisterBoundProperty(o, null, "FontSize")).FontSize = v, null),
							DataBindingDefinition.SourceToTarget(null as Infragistics.Prototypes.IOS.Model.IOS7.SegmentedToggleItem, null as Infragistics.Prototypes.IOS.Design.Controls.SegmentedControlButton, (o, e) => e.Validate(((o != null) && (((Infragistics.Prototypes.IOS.Model.SegmentedToggleItem)e.RegisterDependency(o, "SegmentedToggle")).SegmentedToggle != null)), o, (o2, e2) => ((Infragistics.Prototypes.Model.Views.Controls.TextItemsControl<Infragistics.Prototypes.IOS.Model.ButtonBarItem, Infragistics.Prototypes.IOS.Model.ButtonBarItemEventArgs>)e2.RegisterDependency(((Infragistics.Prototypes.IOS.Model.SegmentedToggleItem)o2).SegmentedToggle, "FontFamily")).FontFamily), (o) => ((System.Windows.Controls.Control)o).FontFamily, (o, e, v) => ((System.Windows.Controls.Control)e.RegisterBoundProperty(o, null, "FontFamily")).FontFamily = v, null),
							DataBindingDefinition.SourceToTarget(null as Infragistics.Prototypes.IOS.Model.IOS7.SegmentedToggleItem, null as Infragistics.Prototypes.IOS.Design.Controls.SegmentedControlButton, (o, e) => e.Validate(((o != null) && (((Infragistics.Prototypes.IOS.Model.SegmentedToggleItem)e.RegisterDependency(o, "SegmentedToggle")).SegmentedToggle != null)), o, (o2, e2) => ((Infragistics.Prototypes.Model.Views.Controls.TextItemsControl<Infragistics.Prototypes.IOS.Model.ButtonBarItem, Infragistics.Prototypes.IOS.Model.ButtonBarItemEventArgs>)e2.RegisterDependency(((Infragistics.Prototypes.IOS.Model.SegmentedToggleItem)o2).SegmentedToggle, "FontStyle")).FontStyle), (o) => ((System.Windows.Controls.Control)o).FontWeight, (o, e, v) => ((System.Windows.Controls.Control)e.RegisterBoundProperty(o, null, "FontWeight")).FontWeight = v, null),
							DataBindingDefinition.SourceToTarget(null as Infragistics.Prototypes.IOS.Model.IOS7.SegmentedToggleItem, null as Infragistics.Prototypes.IOS.Design.Controls.SegmentedControlButton, (o, e) => e.Validate(((o != null) && (((Infragistics.Prototypes.IOS.Model.SegmentedToggleItem)e.RegisterDependency(o, "SegmentedToggle")).SegmentedToggle != null)), o, (o2, e2) => ((Infragistics.Prototypes.Model.Views.Controls.TextItemsControl<Infragistics.Prototypes.IOS.Model.ButtonBarItem, Infragistics.Prototypes.IOS.Model.ButtonBarItemEventArgs>)e2.RegisterDependency(((Infragistics.Prototypes.IOS.Model.SegmentedToggleItem)o2).SegmentedToggle, "FontStyle")).FontStyle), (o) => ((System.Windows.Controls.Control)o).FontStyle, (o, e, v) => ((System.Windows.Controls.Control)e.RegisterBoundProperty(o, null, "FontStyle")).FontStyle = v, null),
							DataBindingDefinition.SourceToTarget(null as Infragistics.Prototypes.IOS.Model.IOS7.SegmentedToggleItem, null as Infragistics.Prototypes.IOS.Design.Controls.SegmentedControlButton, (o, e) => e.Validate(((o != null) && (((Infragistics.Prototypes.IOS.Model.SegmentedToggleItem)e.RegisterDependency(o, "SegmentedToggle")).SegmentedToggle != null)), o, (o2, e2) => e2.RegisterDependency(((Infragistics.Prototypes.IOS.Model.SegmentedToggleItem)o2).SegmentedToggle, "SelectedBackground").SelectedBackground), (o) => ((System.Windows.Controls.Control)o).Foreground, (o, e, v) => ((System.Windows.Controls.Control)e.RegisterBoundProperty(o, null, "Foreground")).Foreground = v, null),
							DataBindingDefinition.SourceToTarget(null as Infragistics.Prototypes.IOS.Model.IOS7.SegmentedToggleItem, null as Infragistics.Prototypes.IOS.Design.Controls.SegmentedControlButton, (o, e) => e.Validate(((o != null) && (((Infragistics.Prototypes.IOS.Model.SegmentedToggleItem)e.RegisterDependency(o, "SegmentedToggle")).SegmentedToggle != null)), o, (o2, e2) => e2.RegisterDependency(((Infragistics.Prototypes.IOS.Model.SegmentedToggleItem)o2).SegmentedToggle, "Background").Background), (o) => o.SelectedForeground, (o, e, v) => e.RegisterBoundProperty(o, null, "SelectedForeground").SelectedForeground = v, null),
							DataBindingDefinition.SourceToTarget(null as Infragistics.Prototypes.IOS.Model.IOS7.SegmentedToggleItem, null as Infragistics.Prototypes.IOS.Design.Controls.SegmentedControlButton, (o, e) => Infragistics.Prototypes.Controls.Views.BindingsHelper.CalculateColor(((Infragistics.Prototypes.Model.Views.Control)e.RegisterDependency(o, "IsEnabled")).IsEnabled, e.RegisterDependency(((Infragistics.Prototypes.IOS.Model.SegmentedToggleItem)e.RegisterDependency(o, "SegmentedToggle")).SegmentedToggle, "SelectedBackground").SelectedBackground), (o) => o.SelectedBackground, (o, e, v) => e.RegisterBoundProperty(o, null, "SelectedBackground").SelectedBackground = v, null),
							DataBindingDefinition.SourceToTarget(null as Infragistics.Prototypes.IOS.Model.IOS7.SegmentedToggleItem, null as Infragistics.Prototypes.IOS.Design.Controls.SegmentedControlButton, (o, e) => Infragistics.Prototypes.Controls.Views.BindingsHelper.CalculateColor(((Infragistics.Prototypes.Model.Views.Control)e.RegisterDependency(o, "IsEnabled")).IsEnabled, e.RegisterDependency(((Infragistics.Prototypes.IOS.Model.SegmentedToggleItem)e.RegisterDependency(o, "SegmentedToggle")).SegmentedToggle, "Background").Background), (o) => ((System.Windows.Controls.Control)o).Background, (o, e, v) => ((System.Windows.Controls.Control)e.RegisterBoundProperty(o, null, "Background")).Background = v, null),
							DataBindingDefinition.SourceToTarget(null as Infragistics.Prototypes.IOS.Model.IOS7.SegmentedToggleItem, null as Infragistics.Prototypes.IOS.Design.Controls.SegmentedControlButton, (o, e) => e.Validate(((o != null) && (((Infragistics.Prototypes.IOS.Model.SegmentedToggleItem)e.RegisterDependency(o, "SegmentedToggle")).SegmentedToggle != null)), o, (o2, e2) => GetSegmentedControlItemIcon(((Infragistics.Prototypes.IOS.Model.SegmentedToggleItem)e2.RegisterDependency(o2, "Icon")).Icon, e2.RegisterDependency(((Infragistics.Prototypes.IOS.Model.SegmentedToggleItem)o2).SegmentedToggle, "ContentType").ContentType)), (o) => o.PathData, (o, e, v) => e.RegisterBoundProperty(o, null, "PathData").PathData = v, null),
							DataBindingDefinition.SourceToTarget(null as Infragistics.Prototypes.IOS.Model.IOS7.SegmentedToggleItem, null as Infragistics.Prototypes.IOS.Design.Controls.SegmentedControlButton, (o, e) => e.Validate(((o != null) && (((Infragistics.Prototypes.IOS.Model.SegmentedToggleItem)e.RegisterDependency(o, "SegmentedToggle")).SegmentedToggle != null)), o, (o2, e2) => e2.RegisterDependency(((Infragistics.Prototypes.IOS.Model.SegmentedToggleItem)o2).SegmentedToggle, "ContentType").ContentType), (o) => o.ContentType, (o, e, v) => e.RegisterBoundProperty(o, null, "ContentType").ContentType = v, null))));
				}
				
				// Returns the cached group. The nested item group is reached only through the
				// SourceItems definition inside it, not through a field of its own.
				return _segmentedControlButtonsContent;
			}
		}

		#endregion Properties
	}
}
