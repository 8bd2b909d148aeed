/*
 * Builds, on first use, the bindings that keep a CustomTabs control in step with a Tabs model,
 * plus a nested set that is applied to each tab. The getter allocates two arrays of binding
 * definitions and wraps each in a DataBindingGroup. It then fills them: twelve entries map a model
 * TabItem onto a WPF TabItem, and nine map the Tabs model onto the CustomTabs control. The last
 * container entry links the model's Items to the control's items and hands over the per-tab group.
 * Apart from that items entry, each entry pairs a source reader that records the model properties
 * it reads with a target reader and a setter that records the view property it writes.
 */
using System.Windows;
using System.Windows.Media;
using Infragistics.Models.Data.Bindings;
using Infragistics.Models.Data.Bindings.Evaluation;
using Infragistics.Models.Presentation;
using Infragistics.Prototypes.Controls.Design.Commons;
using Infragistics.Prototypes.Controls.Views;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using System.Windows.Controls;
using TabControl = System.Windows.Controls.TabControl;
using TabItem = System.Windows.Controls.TabItem;
#region Disable Code Analysis

#pragma warning disable 108
// 'fieldName' hides inherited member 'memberName'. Use the new keyword if hiding was intended.

#pragma warning disable 219
// The private field 'fieldName' is assigned but its value is never used.

#pragma warning disable 169
// The private field 'fieldName' is never used.

#pragma warning disable 414
// The private field 'fieldName' is assigned but its value is never used.

#pragma warning disable 109
// The private field 'memberName' is never assigned to, and will always have its default value.

#pragma warning disable 67
// The event 'eventName' is never used.
#endregion Disable Code Analysis
namespace Infragistics.Prototypes.Controls.Views.Bindings
{
	public static partial class ControlBindings
	{
		/// <summary>
		/// Cached binding group for a Tabs model and its CustomTabs view. Its nine container
		/// entries include one that carries the twelve per-tab bindings.
		/// </summary>
		public static DataBindingGroup<global::Infragistics.Prototypes.Model.Views.Controls.Tabs, CustomTabs> TabContent
		{
			get
			{
				// The group is built only while the cached field is null. After that, every read
				// returns the same instance and its arrays are not filled again.
				if (_tabContent == null)
				{
					// The array size must match the highest index filled below, 0 through 8.
					// Adding a container binding means enlarging it, or the extra assignment
					// throws IndexOutOfRangeException.
					DataBindingDefinition[] renderableBindings = new DataBindingDefinition[9];
					_tabContent = new DataBindingGroup<global::Infragistics.Prototypes.Model.Views.Controls.Tabs, CustomTabs>(renderableBindings);
					// Sized for indices 0 through 11 of the per-tab bindings. This group is used
					// only as the item group of the container's items binding at index 8.
					DataBindingDefinition[] tabsChildrenBindings = new DataBindingDefinition[12];
					DataBindingGroup<global::Infragistics.Prototypes.Model.Views.Controls.TabItem, TabItem> tabsChildrenGroup = new DataBindingGroup<global::Infragistics.Prototypes.Model.Views.Controls.TabItem, TabItem>(tabsChildrenBindings);
					// OneTime rather than SourceToTarget. The source lambda returns the model
					// TabItem itself, so the WPF tab's Tag holds its own model object.
					tabsChildrenBindings[0] = DataBindingDefinition.OneTime<global::Infragistics.Prototypes.Model.Views.Controls.TabItem, TabItem, global::Infragistics.Prototypes.Model.Views.Controls.TabItem, object>(null, null,
						(o, e) =>
						{
							return o;
						},
						o =>
						{
							return o.Tag;
						},
						(o, e, v) =>
						{
							// Each setter passes the same property name to RegisterBoundProperty
							// as the property it assigns. Renaming a view property means changing
							// the string too.
							e.RegisterBoundProperty(o, null, "Tag").Tag = v;
						});
					tabsChildrenBindings[1] = DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.Model.Views.Controls.TabItem, TabItem, string, object>(null, null,
						(o, e) =>
						{
							return e.RegisterDependency(o, "Header").Header;
						},
						o =>
						{
							return o.Header;
						},
						(o, e, v) =>
						{
							e.RegisterBoundProperty(o, null, "Header").Header = v;
						});
					tabsChildrenBindings[2] = DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.Model.Views.Controls.TabItem, TabItem, double, double>(null, null,
						(o, e) =>
						{
							return e.RegisterDependency(o, "Opacity").Opacity;
						},
						o =>
						{
							return o.Opacity;
						},
						(o, e, v) =>
						{
							e.RegisterBoundProperty(o, null, "Opacity").Opacity = v;
						});
					// The tooltip is not a TabItem property. It is read and written through the
					// CustomAttachedProperties accessors.
					tabsChildrenBindings[3] = DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.Model.Views.Controls.TabItem, TabItem, string, string>(null, null,
						(o, e) =>
						{
							return e.RegisterDependency(o, "Tooltip").Tooltip;
						},
						o =>
						{
							return CustomAttachedProperties.GetTooltip(o);
						},
						(o, e, v) =>
						{
							// Unlike the other setters, this one passes
							// typeof(CustomAttachedProperties) as the owner, because the bound
							// property is an attached one rather than a member of TabItem.
							CustomAttachedProperties.SetTooltip(e.RegisterBoundProperty(o, typeof(CustomAttachedProperties), "Tooltip"), v);
						});
					// The model's Content is a Container, while the WPF Content is an object. This
					// is the only per-tab binding that passes an explicit converter, the
					// RenderConverter from DataConverterCatalog.
					tabsChildrenBindings[4] = DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.Model.Views.Controls.TabItem, TabItem, global::Infragistics.Prototypes.Model.Views.Container, object>(null, null,
						(o, e) =>
						{
							return e.RegisterDependency(o, "Content").Content;
						},
						o =>
						{
							return o.Content;
						},
						(o, e, v) =>
						{
							e.RegisterBoundProperty(o, null, "Content").Content = v;
						}, DataConverterCatalog.GetConverterInstance(typeof(RenderConverter)));
					// The value comes from the parent Tabs model, not from the tab itself. Every
					// tab under one Tabs therefore shows the same foreground, and changing
					// Foreground on the container reaches all tabs.
					tabsChildrenBindings[5] = DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.Model.Views.Controls.TabItem, TabItem, global::System.Windows.Media.Color, global::System.Windows.Media.Brush>(null, null,
						(o, e) =>
						{
							// With && short-circuiting, a null o skips RegisterDependency
							// entirely. The Tabs dependency is recorded before the inner lambda
							// reads Foreground from it.
							return e.Validate(o != null && e.RegisterDependency(o, "Tabs").Tabs != null, o,
								(o2, e2) =>
								{
									return e2.RegisterDependency(o2.Tabs, "Foreground").Foreground;
								});
						},
						o =>
						{
							return o.Foreground;
						},
						(o, e, v) =>
						{
							e.RegisterBoundProperty(o, null, "Foreground").Foreground = v;
						});
					// As with Foreground, the font size is taken from the parent Tabs, so one
					// setting sizes the text of every tab.
					tabsChildrenBindings[6] = DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.Model.Views.Controls.TabItem, TabItem, double, double>(null, null,
						(o, e) =>
						{
							return e.Validate(o != null && e.RegisterDependency(o, "Tabs").Tabs != null, o,
								(o2, e2) =>
								{
									return e2.RegisterDependency(o2.Tabs, "FontSize").FontSize;
								});
						},
						o =>
						{
							return o.FontSize;
						},
						(o, e, v) =>
						{
							e.RegisterBoundProperty(o, null, "FontSize").FontSize = v;
						});
					tabsChildrenBindings[7] = DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.Model.Views.Controls.TabItem, TabItem, bool, bool>(null, null,
						(o, e) =>
						{
							return e.RegisterDependency(o, "IsSelected").IsSelected;
						},
						o =>
						{
							return o.IsSelected;
						},
						(o, e, v) =>
						{
							e.RegisterBoundProperty(o, null, "IsSelected").IsSelected = v;
						});
					// The tab's Background is fed from the container's TabBackground, not from its
					// Background. The container's own Background drives the CustomTabs control at
					// index 6.
					tabsChildrenBindings[8] = DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.Model.Views.Controls.TabItem, TabItem, global::System.Windows.Media.Color, global::System.Windows.Media.Brush>(null, null,
						(o, e) =>
						{
							return e.Validate(o != null && e.RegisterDependency(o, "Tabs").Tabs != null, o,
								(o2, e2) =>
								{
									return e2.RegisterDependency(o2.Tabs, "TabBackground").TabBackground;
								});
						},
						o =>
						{
							return o.Background;
						},
						(o, e, v) =>
						{
							e.RegisterBoundProperty(o, null, "Background").Background = v;
						});
					// Borders of individual tabs share the container's BorderColor. The same model
					// property also drives the control's border at container index 5.
					tabsChildrenBindings[9] = DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.Model.Views.Controls.TabItem, TabItem, global::System.Windows.Media.Color, global::System.Windows.Media.Brush>(null, null,
						(o, e) =>
						{
							return e.Validate(o != null && e.RegisterDependency(o, "Tabs").Tabs != null, o,
								(o2, e2) =>
								{
									return e2.RegisterDependency(o2.Tabs, "BorderColor").BorderColor;
								});
						},
						o =>
						{
							return o.BorderBrush;
						},
						(o, e, v) =>
						{
							e.RegisterBoundProperty(o, null, "BorderBrush").BorderBrush = v;
						});
					// Like the siblings above, this binding has a Validate guard, so a tab that
					// has no parent Tabs is shielded here the way indices 5, 6, 8 and 9 are.
					// The model's BorderThickness is turned into a
					// Thickness by CreateThickness.
					tabsChildrenBindings[10] = DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.Model.Views.Controls.TabItem, TabItem, global::System.Windows.Thickness, global::System.Windows.Thickness>(null, null,
						(o, e) =>
						{
							return e.Validate(o != null && e.RegisterDependency(o, "Tabs").Tabs != null, o,
								(o2, e2) =>
								{
									return CreateThickness(e2.RegisterDependency(o2.Tabs, "BorderThickness").BorderThickness);
								});
						},
						o =>
						{
							return o.BorderThickness;
						},
						(o, e, v) =>
						{
							e.RegisterBoundProperty(o, null, "BorderThickness").BorderThickness = v;
						});
					// Style is a string in the model and a Style on the view. No converter
					// argument is passed here.
					tabsChildrenBindings[11] = DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.Model.Views.Controls.TabItem, TabItem, string, global::System.Windows.Style>(null, null,
						(o, e) =>
						{
							return e.RegisterDependency(o, "Style").Style;
						},
						o =>
						{
							return o.Style;
						},
						(o, e, v) =>
						{
							e.RegisterBoundProperty(o, null, "Style").Style = v;
						});
					// Dock values pass through unchanged, since source and target are both Dock.
					renderableBindings[0] = DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.Model.Views.Controls.Tabs, CustomTabs, global::System.Windows.Controls.Dock, global::System.Windows.Controls.Dock>(null, null,
						(o, e) =>
						{
							return e.RegisterDependency(o, "TabStripPlacement").TabStripPlacement;
						},
						o =>
						{
							return o.TabStripPlacement;
						},
						(o, e, v) =>
						{
							e.RegisterBoundProperty(o, null, "TabStripPlacement").TabStripPlacement = v;
						});
					renderableBindings[1] = DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.Model.Views.Controls.Tabs, CustomTabs, string, global::System.Windows.Style>(null, null,
						(o, e) =>
						{
							return e.RegisterDependency(o, "Style").Style;
						},
						o =>
						{
							return o.Style;
						},
						(o, e, v) =>
						{
							e.RegisterBoundProperty(o, null, "Style").Style = v;
						});
					// The family name stays a string on the model side and becomes a FontFamily on
					// the control.
					renderableBindings[2] = DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.Model.Views.Controls.Tabs, CustomTabs, string, global::System.Windows.Media.FontFamily>(null, null,
						(o, e) =>
						{
							return e.RegisterDependency(o, "FontFamily").FontFamily;
						},
						o =>
						{
							return o.FontFamily;
						},
						(o, e, v) =>
						{
							e.RegisterBoundProperty(o, null, "FontFamily").FontFamily = v;
						});
					// This entry and the next both read the model's FontStyle. Here it feeds the
					// control's FontWeight, and at index 4 it feeds its FontStyle, so one model
					// value governs both.
					renderableBindings[3] = DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.Model.Views.Controls.Tabs, CustomTabs, global::Infragistics.Prototypes.Model.Views.Controls.FontStyle, global::System.Windows.FontWeight>(null, null,
						(o, e) =>
						{
							return e.RegisterDependency(o, "FontStyle").FontStyle;
						},
						o =>
						{
							return o.FontWeight;
						},
						(o, e, v) =>
						{
							e.RegisterBoundProperty(o, null, "FontWeight").FontWeight = v;
						});
					renderableBindings[4] = DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.Model.Views.Controls.Tabs, CustomTabs, global::Infragistics.Prototypes.Model.Views.Controls.FontStyle, global::System.Windows.FontStyle>(null, null,
						(o, e) =>
						{
							return e.RegisterDependency(o, "FontStyle").FontStyle;
						},
						o =>
						{
							return o.FontStyle;
						},
						(o, e, v) =>
						{
							e.RegisterBoundProperty(o, null, "FontStyle").FontStyle = v;
						});
					renderableBindings[5] = DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.Model.Views.Controls.Tabs, CustomTabs, global::System.Windows.Media.Color, global::System.Windows.Media.Brush>(null, null,
						(o, e) =>
						{
							return e.RegisterDependency(o, "BorderColor").BorderColor;
						},
						o =>
						{
							return o.BorderBrush;
						},
						(o, e, v) =>
						{
							e.RegisterBoundProperty(o, null, "BorderBrush").BorderBrush = v;
						});
					// The container's Background is bound here. Per-tab backgrounds come from
					// TabBackground instead, at child index 8.
					renderableBindings[6] = DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.Model.Views.Controls.Tabs, CustomTabs, global::System.Windows.Media.Color, global::System.Windows.Media.Brush>(null, null,
						(o, e) =>
						{
							return e.RegisterDependency(o, "Background").Background;
						},
						o =>
						{
							return o.Background;
						},
						(o, e, v) =>
						{
							e.RegisterBoundProperty(o, null, "Background").Background = v;
						});
					// Uses the same CreateThickness helper as child index 10, so the container and
					// its tabs convert BorderThickness alike. Here there is no Validate guard,
					// since o is the Tabs model itself.
					renderableBindings[7] = DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.Model.Views.Controls.Tabs, CustomTabs, global::System.Windows.Thickness, global::System.Windows.Thickness>(null, null,
						(o, e) =>
						{
							return CreateThickness(e.RegisterDependency(o, "BorderThickness").BorderThickness);
						},
						o =>
						{
							return o.BorderThickness;
						},
						(o, e, v) =>
						{
							e.RegisterBoundProperty(o, null, "BorderThickness").BorderThickness = v;
						});
					// Links the model's Items to the control's items. The group passed as the last
					// argument is tabsChildrenGroup, which carries the twelve per-tab bindings.
					renderableBindings[8] = DataBindingDefinition.SourceItems<global::Infragistics.Prototypes.Model.Views.Controls.Tabs, CustomTabs>(
						(o, e) =>
						{
							return e.RegisterDependency(o, "Items").Items;
						},
						(o, e) =>
						{
							// Records both a dependency and a bound property named Items before
							// returning the collection.
							return e.RegisterBoundProperty(e.RegisterDependency(o, "Items"), null, "Items").Items;
						}, tabsChildrenGroup);
				}
				// Returns the cached group.
				return _tabContent;
			}
		}
	}
}
