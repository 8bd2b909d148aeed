/*
 * Builds a set of data bindings that map a Settings model onto a ListView, with a nested set that
 * maps each ListItem onto a ListViewItem, and caches them. Each SourceToTarget definition takes
 * three lambdas. The first computes the value from the source, reading each source property
 * through e.RegisterDependency with its name. The second reads the target. The third writes the
 * target after registering the bound property with e.RegisterBoundProperty. The Items binding
 * hands each list item to the nested group. Several values derive from the EditMode design
 * metadata, so toggling it changes enablement, border color, clipping and EditMode together.
 */
using System; 
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Controls.Views.Bindings;
using Infragistics.Prototypes.IOS.Model.IOS7;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Container = Infragistics.Prototypes.Controls.Container;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Primitives;

namespace Infragistics.Prototypes.IOS.Design
{ 
    public static partial class BindingsIOS7
    { 
        /// <summary>
        /// Created on first access and reused afterwards. _settingsContent is assigned before the
        /// bindings array is filled, so the group wraps the same array whose slots are populated
        /// just below.
        /// </summary>
        public static Models.Data.Bindings.DataBindingGroup<Settings, ListView> SettingsContent
        {
            get
            {
                if (_settingsContent == null)
                {
                    // The length must match the slots assigned below, indexes 0 to 8; adding a
                    // binding means enlarging this array.
                    var bindings = new Models.Data.Bindings.DataBindingDefinition[9]; 
                    _settingsContent = new Models.Data.Bindings.DataBindingGroup<Settings, ListView>(bindings);

                    // Four per-item bindings, applied to every ListItem through the Items binding
                    // at bindings[2].
                    var listItemBindings = new Models.Data.Bindings.DataBindingDefinition[4];
                    var listItemContainerGroup = new Models.Data.Bindings.DataBindingGroup<ListItem, ListViewItem>(listItemBindings);

                    listItemBindings[0] = Models.Data.Bindings.DataBindingDefinition.SourceToTarget<ListItem, ListViewItem, String, System.Windows.Style>(null, null,
                        (o, e) => e.RegisterDependency(o, "Style").Style,
                        o => o.Style,
                        (o, e, v) => e.RegisterBoundProperty(o, null, "Style").Style = v,
                        null, null);
                    // The value is the ListItem itself rather than one of its properties. It is
                    // stored in the Container attached Control property of the ListViewItem, so
                    // the item view carries its model object.
                    listItemBindings[1] = Models.Data.Bindings.DataBindingDefinition.SourceToTarget<ListItem, ListViewItem, ListItem, Control>(null, null,
                        (o, e) => o,
                        o => Container.GetControl(o),
                        (o, e, v) => Container.SetControl(e.RegisterBoundProperty(o, typeof(Container), "Control"), v),
                        null, null);
                    // Opacity combines Opacity, IsVisible, IsEnabled and HasDisabledParent.
                    // Because each name is registered as a dependency, a change to any of them
                    // recomputes the result.
                    listItemBindings[2] = Models.Data.Bindings.DataBindingDefinition.SourceToTarget<ListItem, ListViewItem, Double, Double>(null, null,
                        (o, e) => BindingsHelper.CalculateControlOpacity(e.RegisterDependency(o, "Opacity").Opacity, e.RegisterDependency(o, "IsVisible").IsVisible, e.RegisterDependency(o, "IsEnabled").IsEnabled, DesignMetadata.GetHasDisabledParent(e.RegisterDependency(o, "HasDisabledParent")), e),
                        o => o.Opacity,
                        (o, e, v) => e.RegisterBoundProperty(o, null, "Opacity").Opacity = v,
                        null, null);
                    // The only definition in this file that supplies a converter: Content goes
                    // through the catalog's RenderConverter instance before reaching the
                    // ListViewItem.
                    listItemBindings[3] = Models.Data.Bindings.DataBindingDefinition.SourceToTarget<ListItem, ListViewItem, Control, Object>(null, null,
                        (o, e) => e.RegisterDependency(o, "Content").Content,
                        o => o.Content,
                        (o, e, v) => e.RegisterBoundProperty(o, null, "Content").Content = v,
                        Models.Data.Bindings.DataConverterCatalog.GetConverterInstance(typeof(Models.Presentation.RenderConverter)), null);
                          
                    bindings[0] = Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Settings, ListView, String, System.Windows.Style>(null, null,
                        (o, e) => e.RegisterDependency(o, "Style").Style,
                        o => o.Style,
                        (o, e, v) => e.RegisterBoundProperty(o, null, "Style").Style = v,
                        null, null);
                    // Enablement depends on IsEnabled, EditMode and an opacity computed from
                    // Opacity, IsVisible and EditMode. The result goes into the
                    // CustomAttachedProperties IsEnabled attached property, not a ListView
                    // property.
                    bindings[1] = Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Settings, ListView, Boolean, Boolean>(null, null,
                        (o, e) => BindingsHelper.CalculateIsEnabled(e.RegisterDependency(o, "IsEnabled").IsEnabled, ContainerDesignMetadata.GetEditMode(e.RegisterDependency(o, "EditMode")), BindingsHelper.CalculateControlOpacity(e.RegisterDependency(o, "Opacity").Opacity, e.RegisterDependency(o, "IsVisible").IsVisible, ContainerDesignMetadata.GetEditMode(e.RegisterDependency(o, "EditMode")), e)),
                        o => CustomAttachedProperties.GetIsEnabled(o),
                        (o, e, v) => CustomAttachedProperties.SetIsEnabled(e.RegisterBoundProperty(o, typeof(CustomAttachedProperties), "IsEnabled"), v),
                        null, null);
                    // The source items come from Settings.Items and the target collection is
                    // ListView.Items, with each item bound through listItemContainerGroup. That
                    // group must therefore be built before this line.
                    bindings[2] = Models.Data.Bindings.DataBindingDefinition.SourceItems<Settings, ListView>(
                        (o, e) => e.RegisterDependency(o, "Items").Items,
                        (o, e) => e.RegisterBoundProperty(e.RegisterDependency(o, "Items"), null, "Items").Items,
                        listItemContainerGroup, null);
                    bindings[3] = Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Settings, ListView, Color, System.Windows.Media.Brush>(null, null,
                        (o, e) => e.RegisterDependency(o, "Background").Background,
                        o => o.Background,
                        (o, e, v) => e.RegisterBoundProperty(o, null, "Background").Background = v,
                        null, null);
                    // The source property is registered and read under the name "Thickness", while
                    // the target property is BorderThickness.
                    bindings[4] = Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Settings, ListView, Thickness, System.Windows.Thickness>(null, null,
                        (o, e) => e.RegisterDependency(o, "Thickness").Thickness,
                        o => o.BorderThickness,
                        (o, e, v) => e.RegisterBoundProperty(o, null, "BorderThickness").BorderThickness = v,
                        null, null);
                    // While EditMode is set the border is Colors.Transparent. Otherwise
                    // CalculateBorderColor derives it from IsEnabled and BorderColor.
                    bindings[5] = Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Settings, ListView, Color, System.Windows.Media.Brush>(null, null,
                        (o, e) => ContainerDesignMetadata.GetEditMode(e.RegisterDependency(o, "EditMode")) ? Colors.Transparent : BindingsHelper.CalculateBorderColor(e.RegisterDependency(o, "IsEnabled").IsEnabled, e.RegisterDependency(o, "BorderColor").BorderColor),
                        o => o.BorderBrush,
                        (o, e, v) => e.RegisterBoundProperty(o, null, "BorderBrush").BorderBrush = v,
                        null, null);
                    bindings[6] = Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Settings, ListView, CornerRadius, System.Windows.CornerRadius>(null, null,
                        (o, e) => e.RegisterDependency(o, "CornerRadius").CornerRadius,
                        o => o.CornerRadius,
                        (o, e, v) => e.RegisterBoundProperty(o, null, "CornerRadius").CornerRadius = v,
                        null, null);
                    // ClipToBounds is the negation of EditMode: clipping is off while editing and
                    // on otherwise.
                    bindings[7] = Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Settings, ListView, Boolean, Boolean>(null, null,
                        (o, e) => !ContainerDesignMetadata.GetEditMode(e.RegisterDependency(o, "EditMode")),
                        o => Infragistics.Prototypes.Controls.Design.Commons.ViewsControlAttachedProperties.GetClipToBounds(o),
                        (o, e, v) => Infragistics.Prototypes.Controls.Design.Commons.ViewsControlAttachedProperties.SetClipToBounds(e.RegisterBoundProperty(o, typeof(Infragistics.Prototypes.Controls.Design.Commons.ViewsControlAttachedProperties), "ClipToBounds"), v),
                        null, null);
                    // Copies the EditMode metadata straight into ListView.EditMode, the same flag
                    // that drives the border, clipping and enablement bindings above.
                    bindings[8] = Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Settings, ListView, Boolean, Boolean>(null, null,
                        (o, e) => ContainerDesignMetadata.GetEditMode(e.RegisterDependency(o, "EditMode")),
                        o => o.EditMode,
                        (o, e, v) => e.RegisterBoundProperty(o, null, "EditMode").EditMode = v,
                        null, null);      
                }

                // Every call after the first returns the cached group without rebuilding its
                // definitions.
                return _settingsContent;
            }
        }
    }
}
