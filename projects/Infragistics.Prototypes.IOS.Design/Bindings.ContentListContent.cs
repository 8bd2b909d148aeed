/*
 * Builds and caches the bindings that map a ContentList model onto a design-time ListView,
 * including a nested group that maps each ListItem onto a ListViewItem. The outer group's Items
 * entry receives that nested group, so the nested group must be created before that entry. Several
 * entries compute their value instead of copying it. They combine opacity, visibility, enablement,
 * edit-mode metadata and bounds through BindingsHelper and metadata getters. Every model read goes
 * through RegisterDependency, and every control write goes through RegisterBoundProperty, which is
 * given an owner type when the property is attached.
 */
namespace Infragistics.Prototypes.IOS.Design
{
	#region Using Directives
	
	using System.CodeDom.Compiler;
	using System.ComponentModel;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Media;
	using Infragistics.Models.Data;
	using Infragistics.Models.Data.Bindings;
	using Infragistics.Models.Data.Bindings.Evaluation;
	using Infragistics.Prototypes.IOS.Model;
	using Infragistics.Prototypes.Controls;
	using ListView = Infragistics.Prototypes.Controls.ListView;
	using ListViewItem = Infragistics.Prototypes.Controls.ListViewItem;
	using Container = Infragistics.Prototypes.Controls.Container;
	using Infragistics.Prototypes.Model.Views.Controls;
	using Infragistics.Prototypes.Model.Views.Design;
	using Infragistics.Prototypes.Model.Views.Primitives;
	using Infragistics.Prototypes.Model.Views;
	using Infragistics.Prototypes.Model.Primitives;
	using Infragistics.Prototypes.Controls.Views.Bindings;
	using Infragistics.Prototypes.Controls.Design.Commons;
	using Infragistics.Models.Presentation;
	using Control = Infragistics.Prototypes.Model.Views.Control;
	using Panel = Infragistics.Prototypes.Model.Views.Panel;
	using Color = System.Windows.Media.Color;
	using Colors = System.Windows.Media.Colors;
	using Thickness = System.Windows.Thickness;
	using CornerRadius = System.Windows.CornerRadius;
	using DesignMetadata = Infragistics.Prototypes.Model.Design.DesignMetadata;
	
	#endregion
	
	
	public static partial class Bindings
	{
		/// <summary>
		/// Cache for ContentListContent, null until the getter first builds it.
		/// </summary>
		private static DataBindingGroup<ContentList, ListView> _contentListContent;
		
		public static DataBindingGroup<ContentList, ListView> ContentListContent
		{
			get
            {
                // Only the first read enters this block; every later read goes straight to the
                // return.
                if (null == _contentListContent)
                {
                    // Ten outer slots, filled as indices 0 to 9 below. The length must track that
                    // count, or an out-of-range write throws IndexOutOfRangeException.
                    DataBindingDefinition[] definitions = new DataBindingDefinition[10];
                    // The group is stored in the cache before the item group and outer slots are
                    // built. The slots are then written into this same array.
                    _contentListContent = new DataBindingGroup<ContentList, ListView>(definitions);
                    
					// Five slots for the per-item bindings, filled as definitions1[0] through
					// definitions1[4].
					DataBindingDefinition[] definitions1 = new DataBindingDefinition[5];
					// Item-level group for ListItem-to-ListViewItem pairs. Its only use is as an
					// argument to the Items entry in slot 2, so it has to exist before that slot
					// is assigned.
					DataBindingGroup<ListItem, ListViewItem> group1 = new DataBindingGroup<ListItem, ListViewItem>(definitions1);
					definitions1[0] = DataBindingDefinition.SourceToTarget<ListItem, ListViewItem, string, Style> // 1
					(null, // ListItem sources
					 null, // ListViewItem targets
					 (ListItem o, DataEvaluation e) => e.RegisterDependency(o, "Style").Style, // Style
					 (ListViewItem o) => o.Style, // Style
					 (ListViewItem o, DataEvaluation e, Style v) => e.RegisterBoundProperty(o, null, "Style").Style = v, // Style
					 null, // (implicit converter)
					 null /* EnableIf blocks */);
					// The source reader returns the ListItem itself and registers no dependency.
					// The target is the Container.Control attached property, so the setter passes
					// typeof(Container) as the owner type.
					definitions1[1] = DataBindingDefinition.SourceToTarget<ListItem, ListViewItem, ListItem, Control> // 2
					(null, // ListItem sources
					 null, // ListViewItem targets
					 (ListItem o, DataEvaluation e) => o, // Control
					 (ListViewItem o) => Container.GetControl(o), // Control
					 (ListViewItem o, DataEvaluation e, Control v) => Container.SetControl(e.RegisterBoundProperty(o, typeof(Container), "Control"), v), // Control
					 null, // (implicit converter)
					 null /* EnableIf blocks */);
					// Item opacity is computed by CalculateControlOpacity from four registered
					// inputs: Opacity, IsVisible, IsEnabled and the HasDisabledParent design
					// metadata read from the item. The evaluation object is also handed to that
					// helper.
					definitions1[2] = DataBindingDefinition.SourceToTarget<ListItem, ListViewItem, double, double> // 3
					(null, // ListItem sources
					 null, // ListViewItem targets
					 (ListItem o, DataEvaluation e) => BindingsHelper.CalculateControlOpacity(e.RegisterDependency(o, "Opacity").Opacity, e.RegisterDependency(o, "IsVisible").IsVisible, e.RegisterDependency(o, "IsEnabled").IsEnabled, DesignMetadata.GetHasDisabledParent(e.RegisterDependency(o, "HasDisabledParent")), e), // Opacity
					 (ListViewItem o) => o.Opacity, // Opacity
					 (ListViewItem o, DataEvaluation e, double v) => e.RegisterBoundProperty(o, null, "Opacity").Opacity = v, // Opacity
					 null, // (implicit converter)
					 null /* EnableIf blocks */);
					// Enablement combines the raw IsEnabled with the same opacity computation as
					// slot 2. The inner call reads o.IsEnabled directly without
					// RegisterDependency, since the outer first argument has already registered
					// IsEnabled on this item. The result goes to the
					// CustomAttachedProperties.IsEnabled attached property.
					definitions1[3] = DataBindingDefinition.SourceToTarget<ListItem, ListViewItem, bool, bool> // 4
					(null, // ListItem sources
					 null, // ListViewItem targets
					 (ListItem o, DataEvaluation e) => BindingsHelper.CalculateIsEnabled(e.RegisterDependency(o, "IsEnabled").IsEnabled, BindingsHelper.CalculateControlOpacity(e.RegisterDependency(o, "Opacity").Opacity, e.RegisterDependency(o, "IsVisible").IsVisible, o.IsEnabled, DesignMetadata.GetHasDisabledParent(e.RegisterDependency(o, "HasDisabledParent")), e)), // IsEnabled
					 (ListViewItem o) => CustomAttachedProperties.GetIsEnabled(o), // IsEnabled
					 (ListViewItem o, DataEvaluation e, bool v) => Infragistics.Prototypes.Controls.CustomAttachedProperties.SetIsEnabled(e.RegisterBoundProperty(o, typeof(CustomAttachedProperties), "IsEnabled"), v), // IsEnabled
					 null, // (implicit converter)
					 null /* EnableIf blocks */);
					// This is the only entry here with an explicit converter. The Control held in
					// the item's Content passes through the RenderConverter instance from
					// DataConverterCatalog on its way to the ListViewItem's object-typed Content.
					// The reader reaches that Content through a ContentControl cast.
					definitions1[4] = DataBindingDefinition.SourceToTarget<ListItem, ListViewItem, Control, object> // 5
					(null, // ListItem sources
					 null, // ListViewItem targets
					 (ListItem o, DataEvaluation e) => e.RegisterDependency(o, "Content").Content, // Content
					 (ListViewItem o) => ((ContentControl)o).Content, // Content
					 (ListViewItem o, DataEvaluation e, object v) => e.RegisterBoundProperty(o, null, "Content").Content = v, // Content
					 DataConverterCatalog.GetConverterInstance(typeof(RenderConverter)), // (implicit converter)
					 null /* EnableIf blocks */);
					// Same Style mapping as the item level, applied to the list itself.
					definitions[0] = DataBindingDefinition.SourceToTarget<ContentList, ListView, string, Style> // 1
					(null, // ContentList sources
					 null, // ListView targets
					 (ContentList o, DataEvaluation e) => e.RegisterDependency(o, "Style").Style, // Style
					 (ListView o) => o.Style, // Style
					 (ListView o, DataEvaluation e, Style v) => e.RegisterBoundProperty(o, null, "Style").Style = v, // Style
					 null, // (implicit converter)
					 null /* EnableIf blocks */);
					// List enablement uses a three-argument CalculateIsEnabled: IsEnabled, the
					// EditMode design metadata, and an opacity. That opacity uses EditMode where
					// the item version uses IsEnabled, and it has no HasDisabledParent argument.
					// EditMode is read through two separate GetEditMode calls.
					definitions[1] = DataBindingDefinition.SourceToTarget<ContentList, ListView, bool, bool> // 2
					(null, // ContentList sources
					 null, // ListView targets
					 (ContentList o, DataEvaluation e) => BindingsHelper.CalculateIsEnabled(e.RegisterDependency(o, "IsEnabled").IsEnabled, ContainerDesignMetadata.GetEditMode(e.RegisterDependency(o, "EditMode")), BindingsHelper.CalculateControlOpacity(e.RegisterDependency(o, "Opacity").Opacity, e.RegisterDependency(o, "IsVisible").IsVisible, ContainerDesignMetadata.GetEditMode(e.RegisterDependency(o, "EditMode")), e)), // IsEnabled
					 (ListView o) => CustomAttachedProperties.GetIsEnabled(o), // IsEnabled
					 (ListView o, DataEvaluation e, bool v) => Infragistics.Prototypes.Controls.CustomAttachedProperties.SetIsEnabled(e.RegisterBoundProperty(o, typeof(CustomAttachedProperties), "IsEnabled"), v), // IsEnabled
					 null, // (implicit converter)
					 null /* EnableIf blocks */);
					// The first lambda registers and returns the model's Items. The second
					// registers the ListView's Items, first as a dependency and then as a bound
					// property, before returning the collection. group1 is handed in as the third
					// argument.
					definitions[2] = DataBindingDefinition.SourceItems<ContentList, ListView> // 3
					((ContentList o, DataEvaluation e) => e.RegisterDependency(o, "Items").Items, // Items
					 (ListView o, DataEvaluation e) => e.RegisterBoundProperty(e.RegisterDependency(o, "Items"), null, "Items").Items, // Items
					 group1, // (implicit converter)
					 null /* EnableIf blocks */);
					definitions[3] = DataBindingDefinition.SourceToTarget<ContentList, ListView, Color, Brush> // 4
					(null, // ContentList sources
					 null, // ListView targets
					 (ContentList o, DataEvaluation e) => e.RegisterDependency(o, "Background").Background, // Background
					 (ListView o) => o.Background, // Background
					 (ListView o, DataEvaluation e, Brush v) => e.RegisterBoundProperty(o, null, "Background").Background = v, // Background
					 null, // (implicit converter)
					 null /* EnableIf blocks */);
					// The model property named Thickness maps onto the control's BorderThickness.
					definitions[4] = DataBindingDefinition.SourceToTarget<ContentList, ListView, Thickness, System.Windows.Thickness> // 5
					(null, // ContentList sources
					 null, // ListView targets
					 (ContentList o, DataEvaluation e) => e.RegisterDependency(o, "Thickness").Thickness, // Thickness
					 (ListView o) => o.BorderThickness, // Thickness
					 (ListView o, DataEvaluation e, System.Windows.Thickness v) => e.RegisterBoundProperty(o, null, "BorderThickness").BorderThickness = v, // Thickness
					 null, // (implicit converter)
					 null /* EnableIf blocks */);
					// In edit mode the border is Transparent; otherwise CalculateBorderColor
					// combines IsEnabled and BorderColor. Only the chosen branch of the
					// conditional runs. With EditMode true, just EditMode is registered; IsEnabled
					// and BorderColor are registered only when EditMode is false.
					definitions[5] = DataBindingDefinition.SourceToTarget<ContentList, ListView, Color, Brush> // 6
					(null, // ContentList sources
					 null, // ListView targets
					 (ContentList o, DataEvaluation e) => ContainerDesignMetadata.GetEditMode(e.RegisterDependency(o, "EditMode")) ? Colors.Transparent : BindingsHelper.CalculateBorderColor(e.RegisterDependency(o, "IsEnabled").IsEnabled, e.RegisterDependency(o, "BorderColor").BorderColor), // BorderColor
					 (ListView o) => o.BorderBrush, // BorderColor
					 (ListView o, DataEvaluation e, Brush v) => e.RegisterBoundProperty(o, null, "BorderBrush").BorderBrush = v, // BorderColor
					 null, // (implicit converter)
					 null /* EnableIf blocks */);
					definitions[6] = DataBindingDefinition.SourceToTarget<ContentList, ListView, CornerRadius, System.Windows.CornerRadius> // 7
					(null, // ContentList sources
					 null, // ListView targets
					 (ContentList o, DataEvaluation e) => e.RegisterDependency(o, "CornerRadius").CornerRadius, // CornerRadius
					 (ListView o) => o.CornerRadius, // CornerRadius
					 (ListView o, DataEvaluation e, System.Windows.CornerRadius v) => e.RegisterBoundProperty(o, null, "CornerRadius").CornerRadius = v, // CornerRadius
					 null, // (implicit converter)
					 null /* EnableIf blocks */);
					// ClipToBounds is the negation of EditMode. EditMode true gives false, so the
					// list does not clip while editing, and EditMode false gives true.
					definitions[7] = DataBindingDefinition.SourceToTarget<ContentList, ListView, bool, bool> // 8
					(null, // ContentList sources
					 null, // ListView targets
					 (ContentList o, DataEvaluation e) => !ContainerDesignMetadata.GetEditMode(e.RegisterDependency(o, "EditMode")), // ClipToBounds
					 (ListView o) => ViewsControlAttachedProperties.GetClipToBounds(o), // ClipToBounds
					 (ListView o, DataEvaluation e, bool v) => Infragistics.Prototypes.Controls.Design.Commons.ViewsControlAttachedProperties.SetClipToBounds(e.RegisterBoundProperty(o, typeof(ViewsControlAttachedProperties), "ClipToBounds"), v), // ClipToBounds
					 null, // (implicit converter)
					 null /* EnableIf blocks */);
					// The ListView's EditMode is derived by BindingsHelper.EditingItem from two
					// inputs: the container EditMode and the list TemplateEditMode metadata. The
					// model's EditMode alone therefore does not decide it.
					definitions[8] = DataBindingDefinition.SourceToTarget<ContentList, ListView, bool, bool> // 9
					(null, // ContentList sources
					 null, // ListView targets
					 (ContentList o, DataEvaluation e) => BindingsHelper.EditingItem(ContainerDesignMetadata.GetEditMode(e.RegisterDependency(o, "EditMode")), ListDesignMetadata.GetTemplateEditMode(e.RegisterDependency(o, "TemplateEditMode"))), // EditMode
					 (ListView o) => o.EditMode, // EditMode
					 (ListView o, DataEvaluation e, bool v) => e.RegisterBoundProperty(o, null, "EditMode").EditMode = v, // EditMode
					 null, // (implicit converter)
					 null /* EnableIf blocks */);
					// AutoSized follows the list's axis. With Direction equal to Vertical, it
					// reads AutoHeight from the bounds returned by Panel.GetBounds; any other
					// direction reads AutoWidth. For example, a Vertical list registers Direction,
					// Bounds and AutoHeight, and never registers or reads AutoWidth.
					definitions[9] = DataBindingDefinition.SourceToTarget<ContentList, ListView, bool, bool> // 10
					(null, // ContentList sources
					 null, // ListView targets
					 (ContentList o, DataEvaluation e) => e.RegisterDependency(o, "Direction").Direction == ListDirection.Vertical ? e.RegisterDependency(Panel.GetBounds(e.RegisterDependency(o, "Bounds")), "AutoHeight").AutoHeight : e.RegisterDependency(Panel.GetBounds(e.RegisterDependency(o, "Bounds")), "AutoWidth").AutoWidth, // AutoSized
					 (ListView o) => o.AutoSized, // AutoSized
					 (ListView o, DataEvaluation e, bool v) => e.RegisterBoundProperty(o, null, "AutoSized").AutoSized = v, // AutoSized
					 null, // (implicit converter)
					 null /* EnableIf blocks */);
				}
				// Returns the cached outer group. The item group is reachable only through the
				// outer group's Items entry.
				return _contentListContent;
            }
		}
	}
}
