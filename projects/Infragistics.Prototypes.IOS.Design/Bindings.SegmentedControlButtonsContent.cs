/*
 * Lazily builds and caches a two-level data-binding description that maps a
 * SegmentedControlButtons model onto a WPF ItemsControl. The outer group copies Style and projects
 * the model's Items into the control's Items, handing each element to a nested group that binds a
 * SegmentedToggleItem to a SegmentedControlButton. Every definition pairs a source reader, a
 * target reader and a target writer. Readers register each model property they touch as a
 * dependency, and writers register the control property they assign as a bound property. The built
 * group lives in a static field shared by every caller of the property.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using Infragistics.Models.Data.Bindings;
using Infragistics.Models.Data.Bindings.Evaluation;

using Infragistics.Prototypes.IOS.Design.Controls;

using Infragistics.Prototypes.IOS.Design;
using Infragistics.Prototypes.IOS.Model;

namespace Infragistics.Prototypes.IOS.Design
{
	public static partial class Bindings
	{
		/// <summary>
		/// Binding group shared by every caller. Each call returns the one instance cached in
		/// _segmentedControlButtonsContent rather than a new group per control.
		/// </summary>
		public static DataBindingGroup<SegmentedControlButtons, System.Windows.Controls.ItemsControl> SegmentedControlButtonsContent
		{
			// The first call that finds the cache empty builds both groups. Calls after that only
			// return the stored reference.
			get
			{
				// The nested item group is created inside this branch, so both levels are built
				// together and exactly once while the field stays set.
				if (_segmentedControlButtonsContent == null)
				{
					// Per-item bindings come from two places. Style, Text (into Content),
					// IsSelected (into IsChecked) and Opacity are read straight from the item. The
					// remaining values are read from the item's parent SegmentedToggle. For those,
					// Validate receives a condition that the item and its SegmentedToggle link are
					// non-null, and that check also registers the link itself as a dependency.
					// PathData registers two dependencies: the item's Icon and the parent's
					// ContentType, which GetSegmentedControlItemIcon combines. GradientType has no
					// ordinary property on the button, so it goes through the
					// IOSControlAttachedProperties getter and setter, with that type passed as the
					// owner to RegisterBoundProperty.
					var segmentedToggleItemBindings = new DataBindingGroup<SegmentedToggleItem, SegmentedControlButton>(new DataBindingDefinition[]
						{
							DataBindingDefinition.SourceToTarget((SegmentedToggleItem)null, (SegmentedControlButton)null, (o, e) => e.RegisterDependency<SegmentedToggleItem>(o, "Style").Style, o => o.Style, (o, e, v) => e.RegisterBoundProperty<SegmentedControlButton>(o, null, "Style").Style = v),
							DataBindingDefinition.SourceToTarget((SegmentedToggleItem)null, (SegmentedControlButton)null, (o, e) => e.RegisterDependency<SegmentedToggleItem>(o, "Text").Text, o => o.Content, (o, e, v) => e.RegisterBoundProperty<SegmentedControlButton>(o, null, "Content").Content = v),
							DataBindingDefinition.SourceToTarget((SegmentedToggleItem)null, (SegmentedControlButton)null, (o, e) => e.RegisterDependency<SegmentedToggleItem>(o, "IsSelected").IsSelected, o => o.IsChecked, (o, e, v) => e.RegisterBoundProperty<SegmentedControlButton>(o, null, "IsChecked").IsChecked = v),
							DataBindingDefinition.SourceToTarget((SegmentedToggleItem)null, (SegmentedControlButton)null, (o, e) => e.RegisterDependency<SegmentedToggleItem>(o, "Opacity").Opacity, o => o.Opacity, (o, e, v) => e.RegisterBoundProperty<SegmentedControlButton>(o, null, "Opacity").Opacity = v),
							DataBindingDefinition.SourceToTarget((SegmentedToggleItem)null, (SegmentedControlButton)null, (o, e) => e.Validate(o != null && e.RegisterDependency(o, "SegmentedToggle").SegmentedToggle != null, o, (o2, e2) => e2.RegisterDependency<SegmentedToggle>(o2.SegmentedToggle, "FontSize").FontSize), o => o.FontSize, (o, e, v) => e.RegisterBoundProperty<SegmentedControlButton>(o, null, "FontSize").FontSize = v),
							DataBindingDefinition.SourceToTarget((SegmentedToggleItem)null, (SegmentedControlButton)null, (o, e) => e.Validate(o != null && e.RegisterDependency(o, "SegmentedToggle").SegmentedToggle != null, o, (o2, e2) => e2.RegisterDependency<SegmentedToggle>(o2.SegmentedToggle, "FontFamily").FontFamily), o => o.FontFamily, (o, e, v) => e.RegisterBoundProperty<SegmentedControlButton>(o, null, "FontFamily").FontFamily = v),
							DataBindingDefinition.SourceToTarget((SegmentedToggleItem)null, (SegmentedControlButton)null, (o, e) => e.Validate(o != null && e.RegisterDependency(o, "SegmentedToggle").SegmentedToggle != null, o, (o2, e2) => e2.RegisterDependency<SegmentedToggle>(o2.SegmentedToggle, "FontStyle").FontStyle), o => o.FontWeight, (o, e, v) => e.RegisterBoundProperty<SegmentedControlButton>(o, null, "FontWeight").FontWeight = v),
							DataBindingDefinition.SourceToTarget((SegmentedToggleItem)null, (SegmentedControlButton)null, (o, e) => e.Validate(o != null && e.RegisterDependency(o, "SegmentedToggle").SegmentedToggle != null, o, (o2, e2) => e2.RegisterDependency<SegmentedToggle>(o2.SegmentedToggle, "FontStyle").FontStyle), o => o.FontStyle, (o, e, v) => e.RegisterBoundProperty<SegmentedControlButton>(o, null, "FontStyle").FontStyle = v),
							DataBindingDefinition.SourceToTarget((SegmentedToggleItem)null, (SegmentedControlButton)null, (o, e) => e.Validate(o != null && e.RegisterDependency(o, "SegmentedToggle").SegmentedToggle != null, o, (o2, e2) => e2.RegisterDependency<SegmentedToggle>(o2.SegmentedToggle, "Foreground").Foreground), o => o.Foreground, (o, e, v) => e.RegisterBoundProperty<SegmentedControlButton>(o, null, "Foreground").Foreground = v),
							DataBindingDefinition.SourceToTarget((SegmentedToggleItem)null, (SegmentedControlButton)null, (o, e) => e.Validate(o != null && e.RegisterDependency(o, "SegmentedToggle").SegmentedToggle != null, o, (o2, e2) => e2.RegisterDependency<SegmentedToggle>(o2.SegmentedToggle, "SelectedForeground").SelectedForeground), o => o.SelectedForeground, (o, e, v) => e.RegisterBoundProperty<SegmentedControlButton>(o, null, "SelectedForeground").SelectedForeground = v),
							DataBindingDefinition.SourceToTarget((SegmentedToggleItem)null, (SegmentedControlButton)null, (o, e) => e.Validate(o != null && e.RegisterDependency(o, "SegmentedToggle").SegmentedToggle != null, o, (o2, e2) => e2.RegisterDependency<SegmentedToggle>(o2.SegmentedToggle, "SelectedBackground").SelectedBackground), o => o.SelectedBackground, (o, e, v) => e.RegisterBoundProperty<SegmentedControlButton>(o, null, "SelectedBackground").SelectedBackground = v),
							DataBindingDefinition.SourceToTarget((SegmentedToggleItem)null, (SegmentedControlButton)null, (o, e) => e.Validate(o != null && e.RegisterDependency(o, "SegmentedToggle").SegmentedToggle != null, o, (o2, e2) => e2.RegisterDependency<SegmentedToggle>(o2.SegmentedToggle, "Background").Background), o => o.Background, (o, e, v) => e.RegisterBoundProperty<SegmentedControlButton>(o, null, "Background").Background = v),
							DataBindingDefinition.SourceToTarget((SegmentedToggleItem)null, (SegmentedControlButton)null, (o, e) => e.Validate(o != null && e.RegisterDependency(o, "SegmentedToggle").SegmentedToggle != null, o, (o2, e2) => e2.RegisterDependency<SegmentedToggle>(o2.SegmentedToggle, "ContentType").ContentType), o => o.ContentType, (o, e, v) => e.RegisterBoundProperty<SegmentedControlButton>(o, null, "ContentType").ContentType = v),
							DataBindingDefinition.SourceToTarget((SegmentedToggleItem)null, (SegmentedControlButton)null, (o, e) => e.Validate(o != null && e.RegisterDependency(o, "SegmentedToggle").SegmentedToggle != null, o, (o2, e2) => Bindings.GetSegmentedControlItemIcon(e2.RegisterDependency(o2, "Icon").Icon, e2.RegisterDependency<SegmentedToggle>(o2.SegmentedToggle, "ContentType").ContentType)), o => o.PathData, (o, e, v) => e.RegisterBoundProperty<SegmentedControlButton>(o, null, "PathData").PathData = v),
							DataBindingDefinition.SourceToTarget((SegmentedToggleItem)null, (SegmentedControlButton)null, (o, e) => e.Validate(o != null && e.RegisterDependency(o, "SegmentedToggle").SegmentedToggle != null, o, (o2, e2) => e2.RegisterDependency<SegmentedToggle>(o2.SegmentedToggle, "GradientType").GradientType), o => IOSControlAttachedProperties.GetGradientType(o), (o, e, v) => IOSControlAttachedProperties.SetGradientType(e.RegisterBoundProperty<SegmentedControlButton>(o, typeof(IOSControlAttachedProperties), "GradientType"), v)),
						});

					// This group is built after segmentedToggleItemBindings because SourceItems
					// takes that group as its per-item template. Style is bound directly. For
					// Items, the control's Items is registered first as a dependency and then as
					// the bound property the item group writes into.
					_segmentedControlButtonsContent = new DataBindingGroup<SegmentedControlButtons, System.Windows.Controls.ItemsControl>(new DataBindingDefinition[]
						{
							DataBindingDefinition.SourceToTarget((SegmentedControlButtons)null, (System.Windows.Controls.ItemsControl)null, (o, e) => e.RegisterDependency<SegmentedControlButtons>(o, "Style").Style, o => o.Style, (o, e, v) => e.RegisterBoundProperty<System.Windows.Controls.ItemsControl>(o, null, "Style").Style = v),
							DataBindingDefinition.SourceItems<SegmentedControlButtons, System.Windows.Controls.ItemsControl>((o, e) => e.RegisterDependency<SegmentedControlButtons>(o, "Items").Items, (o, e) => e.RegisterBoundProperty<System.Windows.Controls.ItemsControl>(e.RegisterDependency<System.Windows.Controls.ItemsControl>(o, "Items"), null, "Items").Items, segmentedToggleItemBindings),
						});
				}

				// Returns the shared cached group. On the first call this is the group just built
				// in the branch above.
				return _segmentedControlButtonsContent;
			}
		}
	}
}
