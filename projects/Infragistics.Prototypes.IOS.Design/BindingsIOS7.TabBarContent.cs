/*
 * Builds, on first use, a cached description of how an iOS 7 tab bar model drives its
 * design-surface TabBar control, and how each tab item model drives its TabBarItem control. The
 * getter fills a five-slot group for the bar and an eighteen-slot group for items, then hands the
 * item group to the bar's Items slot as the definitions for its entries. Many item slots read a
 * value of the item's own model. Others reach up to the parent Tabs or TabBar model, so items take
 * their colors, fonts and strip height from the bar. The finished group is kept in a static field
 * and shared by all callers.
 */
using System.Windows;
using Infragistics.Models.Data.Bindings;
using Infragistics.Prototypes.IOS.Design.Controls;
using Infragistics.Prototypes.IOS.Model.IOS7;
using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.IOS.Design
{
    public static partial class BindingsIOS7
    {
        /// <summary>
        /// Cache for the built group; it is null until TabBarContent is first read, then holds the
        /// single instance returned by every later read.
        /// </summary>
        private static DataBindingGroup<global::Infragistics.Prototypes.IOS.Model.IOS7.TabBar, global::Infragistics.Prototypes.IOS.Design.Controls.TabBar> _tabBarContent;

		/// <summary>Data binding group used to bind model properties to a target view.</summary>
		public static DataBindingGroup<global::Infragistics.Prototypes.IOS.Model.IOS7.TabBar, global::Infragistics.Prototypes.IOS.Design.Controls.TabBar> TabBarContent 
		{ 
			get 
			{
				// Lazy build: only the first read constructs the definitions. The field is
				// assigned as soon as the group object exists, before its slots are filled, and
				// all filling happens inside this block before the getter returns.
				if (BindingsIOS7._tabBarContent == null)
				{
					// The length must equal the number of bar slots filled below (indexes 0 to 4).
					// The group is given this array now and the slots are written afterwards, so a
					// slot left unassigned would stay null.
					var defs = new DataBindingDefinition[5];
					BindingsIOS7._tabBarContent = new DataBindingGroup<global::Infragistics.Prototypes.IOS.Model.IOS7.TabBar, global::Infragistics.Prototypes.IOS.Design.Controls.TabBar>
						(defs);
#region Binding Group TabBarItems
					// Item definitions, indexes 0 to 17, are filled the same way as defs. This
					// group is not stored on its own and is reachable only through the Items slot
					// at defs[4].
					var additionalDefs = new DataBindingDefinition[18];
					DataBindingGroup<global::Infragistics.Prototypes.IOS.Model.IOS7.TabBarItem, global::Infragistics.Prototypes.IOS.Design.Controls.TabBarItem> bindingGroup = new DataBindingGroup<global::Infragistics.Prototypes.IOS.Model.IOS7.TabBarItem, global::Infragistics.Prototypes.IOS.Design.Controls.TabBarItem>(additionalDefs);
					// Each definition below has one shape. First comes a lambda reading the model
					// (o is the model, e the binding context), with RegisterDependency naming each
					// model property it touches. Next come a lambda reading the control's current
					// value, a lambda writing the control through RegisterBoundProperty, and an
					// optional converter. The generic arguments give the model type, control type,
					// model value type and control value type; here a String style on the model
					// pairs with a WPF Style on the control.
					additionalDefs[00] = DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.IOS.Model.IOS7.TabBarItem, global::Infragistics.Prototypes.IOS.Design.Controls.TabBarItem, System.String, System.Windows.Style>( 
						null, 
						null, 
						(o, e) => e.RegisterDependency(o, "Style").Style, 
						o => o.Style, 
						(o, e, v) => e.RegisterBoundProperty(o, null, "Style").Style = v, 
						null, 
						null);
					// This slot is OneTime rather than SourceToTarget, and its model reader
					// returns the item model itself. The control's Tag therefore ends up referring
					// to the model object it was built from, and no property name is registered
					// because no single model property is read.
					additionalDefs[01] = DataBindingDefinition.OneTime<global::Infragistics.Prototypes.IOS.Model.IOS7.TabBarItem, global::Infragistics.Prototypes.IOS.Design.Controls.TabBarItem, global::Infragistics.Prototypes.IOS.Model.IOS7.TabBarItem, System.Object>( 
						null, 
						null, 
						(o, e) => o, 
						o => o.Tag, 
						(o, e, v) => e.RegisterBoundProperty(o, null, "Tag").Tag = v, 
						null, 
						null);
					additionalDefs[02] = DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.IOS.Model.IOS7.TabBarItem, global::Infragistics.Prototypes.IOS.Design.Controls.TabBarItem, System.String, System.Object>( 
						null, 
						null, 
						(o, e) => e.RegisterDependency(o, "Header").Header, 
						o => o.Header, 
						(o, e, v) => e.RegisterBoundProperty(o, null, "Header").Header = v, 
						null, 
						null);
					additionalDefs[03] = DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.IOS.Model.IOS7.TabBarItem, global::Infragistics.Prototypes.IOS.Design.Controls.TabBarItem, System.Double, System.Double>( 
						null, 
						null, 
						(o, e) => e.RegisterDependency(o, "Opacity").Opacity, 
						o => o.Opacity, 
						(o, e, v) => e.RegisterBoundProperty(o, null, "Opacity").Opacity = v, 
						null, 
						null);
					// Tooltip is an attached property: it is read with GetTooltip and written with
					// SetTooltip on the control. RegisterBoundProperty is given the
					// CustomAttachedProperties owner type here, instead of the null the other
					// slots pass when setting the control's own properties.
					additionalDefs[04] = DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.IOS.Model.IOS7.TabBarItem, global::Infragistics.Prototypes.IOS.Design.Controls.TabBarItem, System.String, System.String>( 
						null, 
						null, 
						(o, e) => e.RegisterDependency(o, "Tooltip").Tooltip, 
						o => global::Infragistics.Prototypes.Controls.CustomAttachedProperties.GetTooltip(o), 
						(o, e, v) => global::Infragistics.Prototypes.Controls.CustomAttachedProperties.SetTooltip(e.RegisterBoundProperty(o, typeof(global::Infragistics.Prototypes.Controls.CustomAttachedProperties), "Tooltip"), v), 
						null, 
						null);
					// This is the only item slot with a converter: the Container model value goes
					// through the catalog's RenderConverter instance before it reaches the
					// control's Object-typed Content.
					additionalDefs[05] = DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.IOS.Model.IOS7.TabBarItem, global::Infragistics.Prototypes.IOS.Design.Controls.TabBarItem, global::Infragistics.Prototypes.Model.Views.Container, System.Object>( 
						null, 
						null, 
						(o, e) => e.RegisterDependency(o, "Content").Content, 
						o => o.Content, 
						(o, e, v) => e.RegisterBoundProperty(o, null, "Content").Content = v, 
						DataConverterCatalog.GetConverterInstance(typeof(global::Infragistics.Models.Presentation.RenderConverter)), 
						null);
					// This slot reads from the parent Tabs model, not the item. Validate receives
					// a guard that the item and its Tabs are non-null, which registers Tabs as a
					// dependency, together with the inner lambda that dereferences Tabs to read
					// Foreground.
					additionalDefs[06] = DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.IOS.Model.IOS7.TabBarItem, global::Infragistics.Prototypes.IOS.Design.Controls.TabBarItem, System.Windows.Media.Color, System.Windows.Media.Brush>( 
						null, 
						null, 
						(o, e) => e.Validate(o != null && e.RegisterDependency(o, "Tabs").Tabs != null, o,
							(o2, e2) => e2.RegisterDependency(o2.Tabs, "Foreground").Foreground), 
						o => o.Foreground, 
						(o, e, v) => e.RegisterBoundProperty(o, null, "Foreground").Foreground = v, 
						null, 
						null);
					// This slot uses the TabBar parent reference rather than Tabs. The bar's
					// StripBackground becomes the item control's Background, so changing the strip
					// color on the bar changes the background of items bound with this group.
					additionalDefs[07] = DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.IOS.Model.IOS7.TabBarItem, global::Infragistics.Prototypes.IOS.Design.Controls.TabBarItem, System.Windows.Media.Color, System.Windows.Media.Brush>( 
						null, 
						null, 
						(o, e) => e.Validate(o != null && e.RegisterDependency(o, "TabBar").TabBar != null, o,
							(o2, e2) => e2.RegisterDependency(o2.TabBar, "StripBackground").StripBackground), 
						o => o.Background, 
						(o, e, v) => e.RegisterBoundProperty(o, null, "Background").Background = v, 
						null, 
						null);
					additionalDefs[08] = DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.IOS.Model.IOS7.TabBarItem, global::Infragistics.Prototypes.IOS.Design.Controls.TabBarItem, System.Windows.Media.Color, System.Windows.Media.Brush>( 
						null, 
						null, 
						(o, e) => e.Validate(o != null && e.RegisterDependency(o, "TabBar").TabBar != null, o,
							(o2, e2) => e2.RegisterDependency(o2.TabBar, "SelectedForeground").SelectedForeground), 
						o => o.SelectedForeground, 
						(o, e, v) => e.RegisterBoundProperty(o, null, "SelectedForeground").SelectedForeground = v, 
						null, 
						null);
					additionalDefs[09] = DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.IOS.Model.IOS7.TabBarItem, global::Infragistics.Prototypes.IOS.Design.Controls.TabBarItem, System.Windows.Media.Color, System.Windows.Media.Brush>( 
						null, 
						null, 
						(o, e) => e.Validate(o != null && e.RegisterDependency(o, "TabBar").TabBar != null, o,
							(o2, e2) => e2.RegisterDependency(o2.TabBar, "SelectedIconFill").SelectedIconFill), 
						o => o.SelectedIconFill, 
						(o, e, v) => e.RegisterBoundProperty(o, null, "SelectedIconFill").SelectedIconFill = v, 
						null, 
						null);
					// The bar's IconFill model property maps to the item control's
					// UnselectedIconFill; slot 09 pairs SelectedIconFill the same way.
					additionalDefs[10] = DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.IOS.Model.IOS7.TabBarItem, global::Infragistics.Prototypes.IOS.Design.Controls.TabBarItem, System.Windows.Media.Color, System.Windows.Media.Brush>( 
						null, 
						null, 
						(o, e) => e.Validate(o != null && e.RegisterDependency(o, "TabBar").TabBar != null, o,
							(o2, e2) => e2.RegisterDependency(o2.TabBar, "IconFill").IconFill), 
						o => o.UnselectedIconFill, 
						(o, e, v) => e.RegisterBoundProperty(o, null, "UnselectedIconFill").UnselectedIconFill = v, 
						null, 
						null);
					additionalDefs[11] = DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.IOS.Model.IOS7.TabBarItem, global::Infragistics.Prototypes.IOS.Design.Controls.TabBarItem, System.Double, System.Double>( 
						null, 
						null, 
						(o, e) => e.Validate(o != null && e.RegisterDependency(o, "Tabs").Tabs != null, o,
							(o2, e2) => e2.RegisterDependency(o2.Tabs, "FontSize").FontSize), 
						o => o.FontSize, 
						(o, e, v) => e.RegisterBoundProperty(o, null, "FontSize").FontSize = v, 
						null, 
						null);
					// Slots 12 and 13 both read Tabs.FontStyle. The model FontStyle feeds the WPF
					// FontStyle here and FontWeight in slot 13, so one model setting drives both
					// control properties.
					additionalDefs[12] = DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.IOS.Model.IOS7.TabBarItem, global::Infragistics.Prototypes.IOS.Design.Controls.TabBarItem, global::Infragistics.Prototypes.Model.Views.Controls.FontStyle, System.Windows.FontStyle>( 
						null, 
						null, 
						(o, e) => e.Validate(o != null && e.RegisterDependency(o, "Tabs").Tabs != null, o,
							(o2, e2) => e2.RegisterDependency(o2.Tabs, "FontStyle").FontStyle), 
						o => o.FontStyle, 
						(o, e, v) => e.RegisterBoundProperty(o, null, "FontStyle").FontStyle = v, 
						null, 
						null);
					// The model value type is the same FontStyle as in slot 12; only the control
					// value type changes, to FontWeight.
					additionalDefs[13] = DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.IOS.Model.IOS7.TabBarItem, global::Infragistics.Prototypes.IOS.Design.Controls.TabBarItem, global::Infragistics.Prototypes.Model.Views.Controls.FontStyle, System.Windows.FontWeight>( 
						null, 
						null, 
						(o, e) => e.Validate(o != null && e.RegisterDependency(o, "Tabs").Tabs != null, o,
							(o2, e2) => e2.RegisterDependency(o2.Tabs, "FontStyle").FontStyle), 
						o => o.FontWeight, 
						(o, e, v) => e.RegisterBoundProperty(o, null, "FontWeight").FontWeight = v, 
						null, 
						null);
					additionalDefs[14] = DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.IOS.Model.IOS7.TabBarItem, global::Infragistics.Prototypes.IOS.Design.Controls.TabBarItem, System.String, System.Windows.Media.FontFamily>( 
						null, 
						null, 
						(o, e) => e.Validate(o != null && e.RegisterDependency(o, "Tabs").Tabs != null, o,
							(o2, e2) => e2.RegisterDependency(o2.Tabs, "FontFamily").FontFamily), 
						o => o.FontFamily, 
						(o, e, v) => e.RegisterBoundProperty(o, null, "FontFamily").FontFamily = v, 
						null, 
						null);
					// StripHeight keeps the model enum type on both sides and is read from the
					// TabBar parent behind the same non-null guard as the color slots.
					additionalDefs[15] = DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.IOS.Model.IOS7.TabBarItem, global::Infragistics.Prototypes.IOS.Design.Controls.TabBarItem, global::Infragistics.Prototypes.IOS.Model.StripHeight, global::Infragistics.Prototypes.IOS.Model.StripHeight>( 
						null, 
						null, 
						(o, e) => e.Validate(o != null && e.RegisterDependency(o, "TabBar").TabBar != null, o,
							(o2, e2) => e2.RegisterDependency(o2.TabBar, "StripHeight").StripHeight), 
						o => o.StripHeight, 
						(o, e, v) => e.RegisterBoundProperty(o, null, "StripHeight").StripHeight = v, 
						null, 
						null);
					// IsSelected is read from the item itself. Slot 17 also registers it, so a
					// selection change touches both this flag and the icon path.
					additionalDefs[16] = DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.IOS.Model.IOS7.TabBarItem, global::Infragistics.Prototypes.IOS.Design.Controls.TabBarItem, System.Boolean, System.Boolean>( 
						null, 
						null, 
						(o, e) => e.RegisterDependency(o, "IsSelected").IsSelected, 
						o => o.IsSelected, 
						(o, e, v) => e.RegisterBoundProperty(o, null, "IsSelected").IsSelected = v, 
						null, 
						null);
					// The icon path comes from GetIconPath, which takes three inputs: the icon's
					// CatalogId, its Path and the item's IsSelected. The first argument registers
					// Icon on the item and CatalogId on the icon, the second registers Path on
					// o.Icon, and the third registers IsSelected. Arguments are evaluated left to
					// right, so Icon is registered before Path is read.
					additionalDefs[17] = DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.IOS.Model.IOS7.TabBarItem, global::Infragistics.Prototypes.IOS.Design.Controls.TabBarItem, System.String, System.String>( 
						null, 
						null, 
						(o, e) => global::Infragistics.Prototypes.Controls.Views.Bindings.ControlBindings.GetIconPath(e.RegisterDependency(e.RegisterDependency(o, 
							"Icon").Icon, "CatalogId").CatalogId, 
						e.RegisterDependency(o.Icon, "Path").Path, 
						e.RegisterDependency(o, "IsSelected").IsSelected), 
						o => o.PathData, 
						(o, e, v) => e.RegisterBoundProperty(o, null, "PathData").PathData = v, 
						null, 
						null);
					// Bar-level slots start here. Each one reads a property of the TabBar model
					// directly, with no parent lookup or guard.
					defs[0] = DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.IOS.Model.IOS7.TabBar, global::Infragistics.Prototypes.IOS.Design.Controls.TabBar, System.String, System.Windows.Style>( 
						null, 
						null, 
						(o, e) => e.RegisterDependency(o, "Style").Style, 
						o => o.Style, 
						(o, e, v) => e.RegisterBoundProperty(o, null, "Style").Style = v, 
						null, 
						null);
					defs[1] = DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.IOS.Model.IOS7.TabBar, global::Infragistics.Prototypes.IOS.Design.Controls.TabBar, System.Windows.Media.Color, System.Windows.Media.Brush>( 
						null, 
						null, 
						(o, e) => e.RegisterDependency(o, "StripBackground").StripBackground, 
						o => o.StripBackground, 
						(o, e, v) => e.RegisterBoundProperty(o, null, "StripBackground").StripBackground = v, 
						null, 
						null);
					defs[2] = DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.IOS.Model.IOS7.TabBar, global::Infragistics.Prototypes.IOS.Design.Controls.TabBar, System.Windows.Media.Color, System.Windows.Media.Brush>( 
						null, 
						null, 
						(o, e) => e.RegisterDependency(o, "Background").Background, 
						o => o.Background, 
						(o, e, v) => e.RegisterBoundProperty(o, null, "Background").Background = v, 
						null, 
						null);
					// ItemsMode uses the same enum type on both model and control.
					defs[3] = DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.IOS.Model.IOS7.TabBar, global::Infragistics.Prototypes.IOS.Design.Controls.TabBar, global::Infragistics.Prototypes.IOS.Model.TabBarItemsMode, global::Infragistics.Prototypes.IOS.Model.TabBarItemsMode>( 
						null, 
						null, 
						(o, e) => e.RegisterDependency(o, "ItemsMode").ItemsMode, 
						o => o.ItemsMode, 
						(o, e, v) => e.RegisterBoundProperty(o, null, "ItemsMode").ItemsMode = v, 
						null, 
						null);
					// This is the collection slot. The first lambda reads the model's Items; the
					// second registers Items and resolves the Items collection through
					// RegisterBoundProperty. bindingGroup is then passed as the definitions for
					// the entries, which ties the item slots above to this bar.
					defs[4] = DataBindingDefinition.SourceItems<global::Infragistics.Prototypes.IOS.Model.IOS7.TabBar, global::Infragistics.Prototypes.IOS.Design.Controls.TabBar>( 
						(o, e) => e.RegisterDependency(o, "Items").Items, 
						(o, e) => e.RegisterBoundProperty(e.RegisterDependency(o, "Items"), null, "Items").Items, 
						bindingGroup, 
						null);
#endregion
				}
				// Returns the cached group; after the first read, no definitions are rebuilt.
				return BindingsIOS7._tabBarContent; 
			} 
		}
    }
}
