/*
 * Builds, on first request, the binding group that keeps a CustomTabs control in step with a
 * ContainerList model, then returns that same instance on later calls. Four list-level definitions
 * map style, border colour, background and thickness onto the control. The fifth maps the item
 * collection, passing each ContainerListItem through a nested six-definition group that drives one
 * TabItem. Each source getter reads its model property through RegisterDependency, and each target
 * setter writes through RegisterBoundProperty, naming the property touched.
 */
using System.Windows.Media;
using Infragistics.Models.Data.Bindings;
using Infragistics.Models.Data.Bindings.Evaluation;
using Infragistics.Models.Presentation;
using Infragistics.Prototypes.IOS.Model;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Container = Infragistics.Prototypes.Model.Views.Container;

namespace Infragistics.Prototypes.IOS.Design
{
	public static partial class Bindings
	{
		/// <summary>
		/// The source is the ContainerList model and the target is the CustomTabs control; the
		/// group is built once and cached in _containerListContent.
		/// </summary>
		public static DataBindingGroup<ContainerList, CustomTabs> ContainerListContent
		{
			get
			{
				// The group is constructed only while the cached field is null, so later calls
				// skip all of the setup below.
				if (_containerListContent == null)
				{
					// The array size matches the five definitions filled below; the group is
					// created around this array before its slots are assigned.
					var defs = new DataBindingDefinition[5];
					_containerListContent = new DataBindingGroup<ContainerList, CustomTabs>(defs);

					// This per-item group is handed to the Items binding as its converter, turning
					// one ContainerListItem into the settings of one TabItem.
					var defs2 = new DataBindingDefinition[6];
					var converter = new DataBindingGroup<ContainerListItem, System.Windows.Controls.TabItem>(defs2);

					// Copies the model item itself into Tag once, registering no dependency, so
					// each tab holds a reference to its source item.
					defs2[0] = DataBindingDefinition.OneTime<ContainerListItem, System.Windows.Controls.TabItem, ContainerListItem, object>(null, null, (ContainerListItem o, DataEvaluation e) => o, (System.Windows.Controls.TabItem o) => o.Tag, (System.Windows.Controls.TabItem o, DataEvaluation e, object v) => e.RegisterBoundProperty(o, null, "Tag").Tag = v, null, null);
					defs2[1] = DataBindingDefinition.SourceToTarget<ContainerListItem, System.Windows.Controls.TabItem, double, double>(null, null, (ContainerListItem o, DataEvaluation e) => e.RegisterDependency(o, "Opacity").Opacity, (System.Windows.Controls.TabItem o) => o.Opacity, (System.Windows.Controls.TabItem o, DataEvaluation e, double v) => e.RegisterBoundProperty(o, null, "Opacity").Opacity = v, null, null);
					// TabItem has no Tooltip property of its own, so the value is read and written
					// through the CustomAttachedProperties attached property, registered with that
					// owner type.
					defs2[2] = DataBindingDefinition.SourceToTarget<ContainerListItem, System.Windows.Controls.TabItem, string, string>(null, null, (ContainerListItem o, DataEvaluation e) => e.RegisterDependency(o, "Tooltip").Tooltip, (System.Windows.Controls.TabItem o) => Infragistics.Prototypes.Controls.CustomAttachedProperties.GetTooltip(o), (System.Windows.Controls.TabItem o, DataEvaluation e, string v) => Infragistics.Prototypes.Controls.CustomAttachedProperties.SetTooltip(e.RegisterBoundProperty(o, typeof(Infragistics.Prototypes.Controls.CustomAttachedProperties), "Tooltip"), v), null, null);
					// The model's Container is turned into TabItem content by the RenderConverter
					// instance from the converter catalog; the other per-item definitions pass
					// null in that slot.
					defs2[3] = DataBindingDefinition.SourceToTarget<ContainerListItem, System.Windows.Controls.TabItem, Container, object>(null, null, (ContainerListItem o, DataEvaluation e) => e.RegisterDependency(o, "Content").Content, (System.Windows.Controls.TabItem o) => o.Content, (System.Windows.Controls.TabItem o, DataEvaluation e, object v) => e.RegisterBoundProperty(o, null, "Content").Content = v, global::Infragistics.Models.Data.Bindings.DataConverterCatalog.GetConverterInstance(typeof(global::Infragistics.Models.Presentation.RenderConverter)), null);
					defs2[4] = DataBindingDefinition.SourceToTarget<ContainerListItem, System.Windows.Controls.TabItem, bool, bool>(null, null, (ContainerListItem o, DataEvaluation e) => e.RegisterDependency(o, "IsSelected").IsSelected, (System.Windows.Controls.TabItem o) => o.IsSelected, (System.Windows.Controls.TabItem o, DataEvaluation e, bool v) => e.RegisterBoundProperty(o, null, "IsSelected").IsSelected = v, null, null);
					defs2[5] = DataBindingDefinition.SourceToTarget<ContainerListItem, System.Windows.Controls.TabItem, string, System.Windows.Style>(null, null, (ContainerListItem o, DataEvaluation e) => e.RegisterDependency(o, "Style").Style, (System.Windows.Controls.TabItem o) => o.Style, (System.Windows.Controls.TabItem o, DataEvaluation e, System.Windows.Style v) => e.RegisterBoundProperty(o, null, "Style").Style = v, null, null);

					defs[0] = DataBindingDefinition.SourceToTarget<ContainerList, CustomTabs, string, System.Windows.Style>(null, null, (ContainerList o, DataEvaluation e) => e.RegisterDependency(o, "Style").Style, (CustomTabs o) => o.Style, (CustomTabs o, DataEvaluation e, System.Windows.Style v) => e.RegisterBoundProperty(o, null, "Style").Style = v, null, null);
					defs[1] = DataBindingDefinition.SourceToTarget<ContainerList, CustomTabs, Color, Brush>(null, null, (ContainerList o, DataEvaluation e) => e.RegisterDependency(o, "BorderColor").BorderColor, (CustomTabs o) => o.BorderBrush, (CustomTabs o, DataEvaluation e, Brush v) => e.RegisterBoundProperty(o, null, "BorderBrush").BorderBrush = v, null, null);
					defs[2] = DataBindingDefinition.SourceToTarget<ContainerList, CustomTabs, Color, Brush>(null, null, (ContainerList o, DataEvaluation e) => e.RegisterDependency(o, "Background").Background, (CustomTabs o) => o.Background, (CustomTabs o, DataEvaluation e, Brush v) => e.RegisterBoundProperty(o, null, "Background").Background = v, null, null);
					// The model's BorderThickness goes through CreateThickness so that the source
					// side yields a System.Windows.Thickness, matching the control property.
					defs[3] = DataBindingDefinition.SourceToTarget<ContainerList, CustomTabs, System.Windows.Thickness, System.Windows.Thickness>(null, null, (ContainerList o, DataEvaluation e) => CreateThickness(e.RegisterDependency(o, "BorderThickness").BorderThickness), (CustomTabs o) => o.BorderThickness, (CustomTabs o, DataEvaluation e, System.Windows.Thickness v) => e.RegisterBoundProperty(o, null, "BorderThickness").BorderThickness = v, null, null);
					// On the target side, the control's Items is registered both as a dependency
					// and as a bound property. Each source item is mapped through the nested
					// converter group built above.
					defs[4] = DataBindingDefinition.SourceItems<ContainerList, CustomTabs>((ContainerList o, DataEvaluation e) => e.RegisterDependency(o, "Items").Items, (CustomTabs o, DataEvaluation e) => e.RegisterBoundProperty(e.RegisterDependency(o, "Items"), null, "Items").Items, converter, null);
				}

				return _containerListContent;
			}
		}
	}
}
