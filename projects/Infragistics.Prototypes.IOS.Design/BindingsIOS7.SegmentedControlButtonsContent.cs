/*
 * Lazily builds one shared binding group that links an IOS7 SegmentedControlButtons model to a WPF
 * ItemsControl. The outer group holds two definitions: one pushes the model's Style to the
 * control, and one mirrors the model's Items into the control's Items, applying a nested group of
 * fourteen definitions to each SegmentedToggleItem and its SegmentedControlButton. Every per-item
 * binding flows from model to button except selection, which flows both ways between IsSelected
 * and IsChecked. Font, color and content-type values come from the item's parent SegmentedToggle
 * rather than from the item itself. Each getter registers the model properties it reads as
 * dependencies, and each setter registers the target property it writes as bound.
 */
namespace Infragistics.Prototypes.IOS.Design
{
    using System.CodeDom.Compiler;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using Infragistics.Models;
    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Bindings;
    using Infragistics.Models.Data.Bindings.Evaluation;
    using Infragistics.Prototypes.Activation;
    using Infragistics.Prototypes.Model;
    using Infragistics.Prototypes.Model.Views.Controls;
    using Infragistics.Prototypes.Model.Views.Interactions;
    using Infragistics.Prototypes.IOS.Model;
    using IOS7 = Infragistics.Prototypes.IOS.Model.IOS7;
    using ButtonBarItem = Infragistics.Prototypes.IOS.Model.ButtonBarItem;
    using ButtonBarItemEventArgs = Infragistics.Prototypes.IOS.Model.ButtonBarItemEventArgs;
    
    public static partial class BindingsIOS7
    {
    	/// <summary>
    	/// Cached group; stays null until the property below is first read.
    	/// </summary>
    	private static DataBindingGroup<IOS7.SegmentedControlButtons, ItemsControl> _segmentedControlButtonsContent;
    
    	public static DataBindingGroup<IOS7.SegmentedControlButtons, ItemsControl> SegmentedControlButtonsContent
    	{
    		get
    		{
    			// The first read builds the group; every later read returns that same cached
    			// instance without rebuilding it.
    			if (_segmentedControlButtonsContent == null)
    			{
    				_segmentedControlButtonsContent = Init_SegmentedControlButtonsContent();
    			}
    			return _segmentedControlButtonsContent;
    		}
    	}
    
    	/// <summary>
    	/// Initializes the SegmentedControlButtonsContent variable
    	/// </summary>
    	/// <returns>The initialized variable</returns>
    	private static DataBindingGroup<IOS7.SegmentedControlButtons, ItemsControl> Init_SegmentedControlButtonsContent()
    	{
    		DataBindingDefinition[] result;
    
    		// Two outer slots: index 0 for Style and index 1 for the Items mapping; both are
    		// filled further down, after the group has already been constructed around this array.
    		result = new DataBindingDefinition[2];
    		DataBindingGroup<IOS7.SegmentedControlButtons, ItemsControl> variable;
    		variable = new DataBindingGroup<IOS7.SegmentedControlButtons, ItemsControl>(result);
    		{
    			DataBindingDefinition[] itemResult;
    
    			// Fourteen per-item definitions at indices 0 to 13; every slot is assigned inside
    			// the block below.
    			itemResult = new DataBindingDefinition[14];
    			DataBindingGroup<IOS7.SegmentedToggleItem, Controls.SegmentedControlButton> item;
    			// This per-item group is not returned on its own; it is handed to SourceItems at
    			// result[1], which applies it to each item in the model's Items.
    			item = new DataBindingGroup<IOS7.SegmentedToggleItem, Controls.SegmentedControlButton>(itemResult);
    			{
    				// Same Style pattern as the outer result[0], but applied per button: the
    				// item's Style is read as a dependency and written to the button's
    				// FrameworkElement.Style.
    				itemResult[0] = DataBindingDefinition.SourceToTarget<IOS7.SegmentedToggleItem, Controls.SegmentedControlButton, string, Style>(
    					null, null, static (o, e) => ((Infragistics.Prototypes.Model.Views.Control)e.RegisterDependency<IOS7.SegmentedToggleItem>(o, "Style")).Style, static o => ((FrameworkElement)o).Style, static (o, e, v) => ((FrameworkElement)e.RegisterBoundProperty<Controls.SegmentedControlButton>(o, null, "Style")).Style = v);
    				// One-way: the item's Text becomes the button's Content, so editing the button
    				// content never writes back to the model.
    				itemResult[1] = DataBindingDefinition.SourceToTarget<IOS7.SegmentedToggleItem, Controls.SegmentedControlButton, string, object>(
    					null, null, static (o, e) => ((ButtonBarItem)e.RegisterDependency<IOS7.SegmentedToggleItem>(o, "Text")).Text, static o => ((ContentControl)o).Content, static (o, e, v) => ((ContentControl)e.RegisterBoundProperty<Controls.SegmentedControlButton>(o, null, "Content")).Content = v);
    				// The only two-way binding here. The model side is a bool and the button side
    				// a nullable bool, so both have getters and setters; each setter registers its
    				// side as a dependency first and then as the bound property before assigning
    				// the value.
    				itemResult[2] = DataBindingDefinition.TwoWay<IOS7.SegmentedToggleItem, Controls.SegmentedControlButton, bool, bool?>(
    					null, null, static (o, e) => ((ItemBase)e.RegisterDependency<IOS7.SegmentedToggleItem>(o, "IsSelected")).IsSelected, static (o, e) => ((System.Windows.Controls.Primitives.ToggleButton)e.RegisterDependency<Controls.SegmentedControlButton>(o, "IsChecked")).IsChecked, static (o, e, v) => ((ItemBase)e.RegisterBoundProperty<IOS7.SegmentedToggleItem>(e.RegisterDependency<IOS7.SegmentedToggleItem>(o, "IsSelected"), null, "IsSelected")).IsSelected = v, static (o, e, v) => ((System.Windows.Controls.Primitives.ToggleButton)e.RegisterBoundProperty<Controls.SegmentedControlButton>(e.RegisterDependency<Controls.SegmentedControlButton>(o, "IsChecked"), null, "IsChecked")).IsChecked = v);
    				// Copies the item's own Opacity onto the button's UIElement.Opacity.
    				itemResult[3] = DataBindingDefinition.SourceToTarget<IOS7.SegmentedToggleItem, Controls.SegmentedControlButton, double, double>(
    					null, null, static (o, e) => ((Infragistics.Prototypes.Model.Views.Control)e.RegisterDependency<IOS7.SegmentedToggleItem>(o, "Opacity")).Opacity, static o => ((UIElement)o).Opacity, static (o, e, v) => ((UIElement)e.RegisterBoundProperty<Controls.SegmentedControlButton>(o, null, "Opacity")).Opacity = v);
    				// From here through index 13 the value comes from the parent SegmentedToggle.
    				// The check that the item and its SegmentedToggle are both non-null is passed
    				// to Validate together with the getter, and the SegmentedToggle link itself is
    				// registered as a dependency, so swapping an item's parent also re-evaluates
    				// the binding.
    				itemResult[4] = DataBindingDefinition.SourceToTarget<IOS7.SegmentedToggleItem, Controls.SegmentedControlButton, double, double>(
    					null, null, static (o, e) => e.Validate(o != null && ((SegmentedToggleItem)e.RegisterDependency<IOS7.SegmentedToggleItem>(o, "SegmentedToggle")).SegmentedToggle != null, o, static (o2, e2) => ((TextItemsControl<ButtonBarItem, ButtonBarItemEventArgs>)e2.RegisterDependency<SegmentedToggle>(((SegmentedToggleItem)o2).SegmentedToggle, "FontSize")).FontSize), static o => ((Control)o).FontSize, static (o, e, v) => ((Control)e.RegisterBoundProperty<Controls.SegmentedControlButton>(o, null, "FontSize")).FontSize = v);
    				// Reads FontFamily from the parent toggle through its TextItemsControl base
    				// and writes it to the button's Control.FontFamily.
    				itemResult[5] = DataBindingDefinition.SourceToTarget<IOS7.SegmentedToggleItem, Controls.SegmentedControlButton, string, System.Windows.Media.FontFamily>(
    					null, null, static (o, e) => e.Validate(o != null && ((SegmentedToggleItem)e.RegisterDependency<IOS7.SegmentedToggleItem>(o, "SegmentedToggle")).SegmentedToggle != null, o, static (o2, e2) => ((TextItemsControl<ButtonBarItem, ButtonBarItemEventArgs>)e2.RegisterDependency<SegmentedToggle>(((SegmentedToggleItem)o2).SegmentedToggle, "FontFamily")).FontFamily), static o => ((Control)o).FontFamily, static (o, e, v) => ((Control)e.RegisterBoundProperty<Controls.SegmentedControlButton>(o, null, "FontFamily")).FontFamily = v);
    				// The parent toggle's FontStyle is the source for the button's FontWeight here
    				// and again for the button's FontStyle at index 7, so a change to that one
    				// model property updates both target properties.
    				itemResult[6] = DataBindingDefinition.SourceToTarget<IOS7.SegmentedToggleItem, Controls.SegmentedControlButton, Prototypes.Model.Views.Controls.FontStyle, FontWeight>(
    					null, null, static (o, e) => e.Validate(o != null && ((SegmentedToggleItem)e.RegisterDependency<IOS7.SegmentedToggleItem>(o, "SegmentedToggle")).SegmentedToggle != null, o, static (o2, e2) => ((TextItemsControl<ButtonBarItem, ButtonBarItemEventArgs>)e2.RegisterDependency<SegmentedToggle>(((SegmentedToggleItem)o2).SegmentedToggle, "FontStyle")).FontStyle), static o => ((Control)o).FontWeight, static (o, e, v) => ((Control)e.RegisterBoundProperty<Controls.SegmentedControlButton>(o, null, "FontWeight")).FontWeight = v);
    				// Second use of the toggle's FontStyle, this time targeting
    				// System.Windows.FontStyle on the button.
    				itemResult[7] = DataBindingDefinition.SourceToTarget<IOS7.SegmentedToggleItem, Controls.SegmentedControlButton, Prototypes.Model.Views.Controls.FontStyle, System.Windows.FontStyle>(
    					null, null, static (o, e) => e.Validate(o != null && ((SegmentedToggleItem)e.RegisterDependency<IOS7.SegmentedToggleItem>(o, "SegmentedToggle")).SegmentedToggle != null, o, static (o2, e2) => ((TextItemsControl<ButtonBarItem, ButtonBarItemEventArgs>)e2.RegisterDependency<SegmentedToggle>(((SegmentedToggleItem)o2).SegmentedToggle, "FontStyle")).FontStyle), static o => ((Control)o).FontStyle, static (o, e, v) => ((Control)e.RegisterBoundProperty<Controls.SegmentedControlButton>(o, null, "FontStyle")).FontStyle = v);
    				// Indices 8 to 11 cross the toggle's two colors over the button's four
    				// brushes: SelectedBackground feeds Foreground here, and Background feeds
    				// SelectedForeground at index 9.
    				itemResult[8] = DataBindingDefinition.SourceToTarget<IOS7.SegmentedToggleItem, Controls.SegmentedControlButton, System.Windows.Media.Color, System.Windows.Media.Brush>(
    					null, null, static (o, e) => e.Validate(o != null && ((SegmentedToggleItem)e.RegisterDependency<IOS7.SegmentedToggleItem>(o, "SegmentedToggle")).SegmentedToggle != null, o, static (o2, e2) => e2.RegisterDependency<SegmentedToggle>(((SegmentedToggleItem)o2).SegmentedToggle, "SelectedBackground").SelectedBackground), static o => ((Control)o).Foreground, static (o, e, v) => ((Control)e.RegisterBoundProperty<Controls.SegmentedControlButton>(o, null, "Foreground")).Foreground = v);
    				// SelectedForeground is read and written on the button type directly, without
    				// a cast to a base class.
    				itemResult[9] = DataBindingDefinition.SourceToTarget<IOS7.SegmentedToggleItem, Controls.SegmentedControlButton, System.Windows.Media.Color, System.Windows.Media.Brush>(
    					null, null, static (o, e) => e.Validate(o != null && ((SegmentedToggleItem)e.RegisterDependency<IOS7.SegmentedToggleItem>(o, "SegmentedToggle")).SegmentedToggle != null, o, static (o2, e2) => e2.RegisterDependency<SegmentedToggle>(((SegmentedToggleItem)o2).SegmentedToggle, "Background").Background), static o => o.SelectedForeground, static (o, e, v) => e.RegisterBoundProperty<Controls.SegmentedControlButton>(o, null, "SelectedForeground").SelectedForeground = v);
    				// SelectedBackground is copied straight across from the toggle to the button.
    				itemResult[10] = DataBindingDefinition.SourceToTarget<IOS7.SegmentedToggleItem, Controls.SegmentedControlButton, System.Windows.Media.Color, System.Windows.Media.Brush>(
    					null, null, static (o, e) => e.Validate(o != null && ((SegmentedToggleItem)e.RegisterDependency<IOS7.SegmentedToggleItem>(o, "SegmentedToggle")).SegmentedToggle != null, o, static (o2, e2) => e2.RegisterDependency<SegmentedToggle>(((SegmentedToggleItem)o2).SegmentedToggle, "SelectedBackground").SelectedBackground), static o => o.SelectedBackground, static (o, e, v) => e.RegisterBoundProperty<Controls.SegmentedControlButton>(o, null, "SelectedBackground").SelectedBackground = v);
    				// The toggle's Background becomes the button's Control.Background, completing
    				// the color mapping started at index 8.
    				itemResult[11] = DataBindingDefinition.SourceToTarget<IOS7.SegmentedToggleItem, Controls.SegmentedControlButton, System.Windows.Media.Color, System.Windows.Media.Brush>(
    					null, null, static (o, e) => e.Validate(o != null && ((SegmentedToggleItem)e.RegisterDependency<IOS7.SegmentedToggleItem>(o, "SegmentedToggle")).SegmentedToggle != null, o, static (o2, e2) => e2.RegisterDependency<SegmentedToggle>(((SegmentedToggleItem)o2).SegmentedToggle, "Background").Background), static o => ((Control)o).Background, static (o, e, v) => ((Control)e.RegisterBoundProperty<Controls.SegmentedControlButton>(o, null, "Background")).Background = v);
    				// The icon path depends on both the item's Icon and the toggle's ContentType,
    				// so both are registered as dependencies and a change to either recomputes it.
    				// Like the bindings around it, this getter is guarded by Validate against a
    				// missing SegmentedToggle.
    				itemResult[12] = DataBindingDefinition.SourceToTarget<IOS7.SegmentedToggleItem, Controls.SegmentedControlButton, string, string>(
    					null, null, static (o, e) => e.Validate(o != null && ((SegmentedToggleItem)e.RegisterDependency<IOS7.SegmentedToggleItem>(o, "SegmentedToggle")).SegmentedToggle != null, o, static (o2, e2) => GetSegmentedControlItemIcon(((SegmentedToggleItem)e2.RegisterDependency<IOS7.SegmentedToggleItem>(o2, "Icon")).Icon, e2.RegisterDependency<SegmentedToggle>(((SegmentedToggleItem)o2).SegmentedToggle, "ContentType").ContentType)), static o => o.PathData, static (o, e, v) => e.RegisterBoundProperty<Controls.SegmentedControlButton>(o, null, "PathData").PathData = v);
    				// Copies the toggle's ContentType to the button unchanged; the same toggle
    				// property is also read by the icon binding at index 12.
    				itemResult[13] = DataBindingDefinition.SourceToTarget<IOS7.SegmentedToggleItem, Controls.SegmentedControlButton, SegmentedToggleContentType, SegmentedToggleContentType>(
    					null, null, static (o, e) => e.Validate(o != null && ((SegmentedToggleItem)e.RegisterDependency<IOS7.SegmentedToggleItem>(o, "SegmentedToggle")).SegmentedToggle != null, o, static (o2, e2) => e2.RegisterDependency<SegmentedToggle>(((SegmentedToggleItem)o2).SegmentedToggle, "ContentType").ContentType), static o => o.ContentType, static (o, e, v) => e.RegisterBoundProperty<Controls.SegmentedControlButton>(o, null, "ContentType").ContentType = v);
    			}
    			// Outer Style binding, one-way from the model's Style to the ItemsControl's
    			// FrameworkElement.Style.
    			result[0] = DataBindingDefinition.SourceToTarget<IOS7.SegmentedControlButtons, ItemsControl, string, Style>(
    				null, null, static (o, e) => ((Infragistics.Prototypes.Model.Views.Control)e.RegisterDependency<IOS7.SegmentedControlButtons>(o, "Style")).Style, static o => ((FrameworkElement)o).Style, static (o, e, v) => ((FrameworkElement)e.RegisterBoundProperty<ItemsControl>(o, null, "Style")).Style = v);
    			// Mirrors the model's Items collection into the ItemsControl. The target side
    			// registers the ItemsControl's Items both as a dependency and as the bound
    			// property, and the nested item group is passed in to bind each entry.
    			result[1] = DataBindingDefinition.SourceItems<IOS7.SegmentedControlButtons, ItemsControl>(
    				static (o, e) => ((ItemsControl<ButtonBarItem, ButtonBarItemEventArgs>)e.RegisterDependency<IOS7.SegmentedControlButtons>(o, "Items")).Items, static (o, e) => e.RegisterBoundProperty<ItemsControl>(e.RegisterDependency<ItemsControl>(o, "Items"), null, "Items").Items, item);
    		}
    		// Returns the group built at the start, whose array has by now been filled with both
    		// outer definitions.
    		return variable;
    	}
    }
}
