/*
 * Supplies the binding group that maps a model ListItemContent onto the WPF Border that renders
 * it. On the first read, the definitions are built into a thirteen-slot array and the group is
 * cached in _listItemContent for later reads. Most entries copy a model property from its Control
 * or ContainerBox side onto the Border's matching property. Height and width are computed from the
 * item's bounds and the owning list's direction, and the content is rendered through a converter.
 */
using System;
using System.Windows.Controls;
using System.Windows.Media;
using Infragistics.Models.Data.Bindings;
using Infragistics.Models.Data.Bindings.Evaluation;
using Infragistics.Models.Presentation;
using Infragistics.Prototypes.Model.Views.Interactions;
using ControlModels=Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views;
using System.Windows;

namespace Infragistics.Prototypes.Controls.Views.Bindings
{
   
    public static partial class ControlBindings
    {
		public static DataBindingGroup<ControlModels.ListItemContent, Border> ListItemContent
		{
			get 
			{
				if ( null == _listItemContent )
				{
					// The array length must equal the number of slots filled below; each index
					// from 0 to 12 is assigned exactly once.
					DataBindingDefinition[] defintions = new DataBindingDefinition[13];
					_listItemContent = new DataBindingGroup<ControlModels.ListItemContent, Border>( defintions );
					// The typed null arguments carry no value; they only let the compiler infer
					// the model and control types of the generic factory. The cast on each model
					// read chooses whether a Control property or a ContainerBox property is read.
					defintions[0] = DataBindingDefinition.SourceToTarget(
							(ControlModels.ListItemContent)null, (Border)null,
							( o, e ) => ((Infragistics.Prototypes.Model.Views.Control)e.RegisterDependency<ControlModels.ListItemContent>(o, "Style")).Style,
							(o) => o.Style, (o,e,v) => e.RegisterBoundProperty<Border>(o, (Type)null, "Style").Style = v, (IDataConverter)null);
					// A one-time entry that sets the Border's Tag to the model item itself.
					defintions[1] = DataBindingDefinition.OneTime(
							(ControlModels.ListItemContent)null, (Border)null,
							( o, e ) => o,
							(o) => (object)o.Tag, (o,e,v) => e.RegisterBoundProperty<Border>(o, (Type)null, "Tag").Tag = v, (IDataConverter)null);
					// Opacity is computed from both Opacity and IsVisible, so both are registered
					// as dependencies of this one value.
					defintions[2] = DataBindingDefinition.SourceToTarget(
							(ControlModels.ListItemContent)null, (Border)null,
							( o, e ) => BindingsHelper.CalculateControlOpacity(((Infragistics.Prototypes.Model.Views.Control)e.RegisterDependency<ControlModels.ListItemContent>(o, "Opacity")).Opacity, ((Infragistics.Prototypes.Model.Views.Control)e.RegisterDependency<ControlModels.ListItemContent>(o, "IsVisible")).IsVisible, e),
							(o) => o.Opacity, (o,e,v) => e.RegisterBoundProperty<Border>(o, (Type)null, "Opacity").Opacity = v, (IDataConverter)null);
					defintions[3] = DataBindingDefinition.SourceToTarget(
							(ControlModels.ListItemContent)null, (Border)null,
							( o, e ) => BindingsHelper.CalculateControlVisibility(((Infragistics.Prototypes.Model.Views.Control)e.RegisterDependency<ControlModels.ListItemContent>(o, "IsVisible")).IsVisible, e),
							(o) => o.Visibility, (o,e,v) => e.RegisterBoundProperty<Border>(o, (Type)null, "Visibility").Visibility = v, (IDataConverter)null);
					// Entries 4 to 8 read ContainerBox properties; the model's Color feeds
					// BorderBrush and Thickness feeds BorderThickness.
					defintions[4] = DataBindingDefinition.SourceToTarget(
							(ControlModels.ListItemContent)null, (Border)null,
							( o, e ) => ((ControlModels.ContainerBox)e.RegisterDependency<ControlModels.ListItemContent>(o, "Background")).Background,
							(o) => (Brush)o.Background, (o,e,v) => e.RegisterBoundProperty<Border>(o, (Type)null, "Background").Background = v, (IDataConverter)null);
					defintions[5] = DataBindingDefinition.SourceToTarget(
							(ControlModels.ListItemContent)null, (Border)null,
							( o, e ) => ((ControlModels.ContainerBox)e.RegisterDependency<ControlModels.ListItemContent>(o, "Thickness")).Thickness,
							(o) => (Thickness)o.BorderThickness, (o,e,v) => e.RegisterBoundProperty<Border>(o, (Type)null, "BorderThickness").BorderThickness = v, (IDataConverter)null);
					defintions[6] = DataBindingDefinition.SourceToTarget(
							(ControlModels.ListItemContent)null, (Border)null,
							( o, e ) => ((ControlModels.ContainerBox)e.RegisterDependency<ControlModels.ListItemContent>(o, "Color")).Color,
							(o) => (Brush)o.BorderBrush, (o,e,v) => e.RegisterBoundProperty<Border>(o, (Type)null, "BorderBrush").BorderBrush = v, (IDataConverter)null);
					defintions[7] = DataBindingDefinition.SourceToTarget(
							(ControlModels.ListItemContent)null, (Border)null,
							( o, e ) => ((ControlModels.ContainerBox)e.RegisterDependency<ControlModels.ListItemContent>(o, "CornerRadius")).CornerRadius,
							(o) => (CornerRadius)o.CornerRadius, (o,e,v) => e.RegisterBoundProperty<Border>(o, (Type)null, "CornerRadius").CornerRadius = v, (IDataConverter)null);
					defintions[8] = DataBindingDefinition.SourceToTarget(
							(ControlModels.ListItemContent)null, (Border)null,
							( o, e ) => ((ControlModels.ContainerBox)e.RegisterDependency<ControlModels.ListItemContent>(o, "Padding")).Padding,
							(o) => (Thickness)o.Padding, (o,e,v) => e.RegisterBoundProperty<Border>(o, (Type)null, "Padding").Padding = v, (IDataConverter)null);
					// Height draws on two objects: the item's Bounds, read through
					// Panel.GetBounds, and the Direction of the List the item belongs to, reached
					// through the item's List property. Bounds, List and Direction are all
					// registered as dependencies.
					defintions[9] = DataBindingDefinition.SourceToTarget(
							(ControlModels.ListItemContent)null, (Border)null,
							( o, e ) => GetListContentItemHeight(Infragistics.Prototypes.Model.Views.Panel.GetBounds(e.RegisterDependency<ControlModels.ListItemContent>(o, "Bounds")), e.RegisterDependency<Infragistics.Prototypes.Model.Views.Controls.List>(e.RegisterDependency<ControlModels.ListItemContent>(o, "List").List, "Direction").Direction),
							(o) => (double)o.Height, (o,e,v) => e.RegisterBoundProperty<Border>(o, (Type)null, "Height").Height = v, (IDataConverter)null);
					// Width uses the same inputs as Height but passes them to
					// GetListContentItemWidth.
					defintions[10] = DataBindingDefinition.SourceToTarget(
							(ControlModels.ListItemContent)null, (Border)null,
							( o, e ) => GetListContentItemWidth(Infragistics.Prototypes.Model.Views.Panel.GetBounds(e.RegisterDependency<ControlModels.ListItemContent>(o, "Bounds")), e.RegisterDependency<Infragistics.Prototypes.Model.Views.Controls.List>(e.RegisterDependency<ControlModels.ListItemContent>(o, "List").List, "Direction").Direction),
							(o) => (double)o.Width, (o,e,v) => e.RegisterBoundProperty<Border>(o, (Type)null, "Width").Width = v, (IDataConverter)null);
					// Tooltip is an attached property, so RegisterBoundProperty gets
					// CustomAttachedProperties as its owner type instead of null.
					defintions[11] = DataBindingDefinition.SourceToTarget(
							(ControlModels.ListItemContent)null, (Border)null,
							( o, e ) => ((Infragistics.Prototypes.Model.Views.Control)e.RegisterDependency<ControlModels.ListItemContent>(o, "Tooltip")).Tooltip,
							(o) => CustomAttachedProperties.GetTooltip(o), (o,e,v) => CustomAttachedProperties.SetTooltip(e.RegisterBoundProperty<Border>(o, typeof(CustomAttachedProperties), "Tooltip"), v), (IDataConverter)null);
					// The model's Content goes through the catalog's RenderConverter instance
					// before it is assigned to Border.Child.
					defintions[12] = DataBindingDefinition.SourceToTarget(
							(ControlModels.ListItemContent)null, (Border)null,
							( o, e ) => ((ControlModels.ContainerBox)e.RegisterDependency<ControlModels.ListItemContent>(o, "Content")).Content,
							(o) => o.Child, (o,e,v) => e.RegisterBoundProperty<Border>(o, (Type)null, "Child").Child = v, DataConverterCatalog.GetConverterInstance(typeof(Infragistics.Models.Presentation.RenderConverter)));
				}
				// As in the other binding properties, the null check has no lock, so it depends on
				// all reads coming from one thread.
				return _listItemContent;
			}
		}
	}       
}
