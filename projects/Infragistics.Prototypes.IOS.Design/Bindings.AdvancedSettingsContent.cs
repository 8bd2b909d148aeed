/*
 * Defines one lazily built binding group that maps an AdvancedSettings model onto a ListView
 * control, with a nested group that maps each ListItem onto a ListViewItem. On first access the
 * getter fills two arrays of binding definitions: ten for the list itself and five for its items.
 * The item group reaches the list through the Items binding. Each definition pairs a source read,
 * which names every source property it touches through e.RegisterDependency, with a target read
 * and a target write that goes through e.RegisterBoundProperty.
 */
using System;
using Infragistics.Models.Data.Bindings;

namespace Infragistics.Prototypes.IOS.Design
{
    public static partial class Bindings
    {
        /// <summary>
        /// Typed on the source model and the target control, so each definition stored in it must
        /// use AdvancedSettings and ListView as its first two type arguments.
        /// </summary>
        public static global::Infragistics.Models.Data.Bindings.DataBindingGroup<global::Infragistics.Prototypes.IOS.Model.AdvancedSettings,global::Infragistics.Prototypes.Controls.ListView> AdvancedSettingsContent
        {
            // Returns the same group instance on every call after the first; the binding lambdas
            // are created once and shared by every AdvancedSettings/ListView pair the group is
            // applied to.
            get
            {
                // Builds the group only while the cached field is null; once assigned, later calls
                // skip straight to the return.
                if (_advancedSettingsContent == null)
                {
                    // Ten slots, one per list-level binding (indexes 0 through 9 below); each slot
                    // is filled after the array is handed to the group's constructor.
                    var bindings0 = new global::Infragistics.Models.Data.Bindings.DataBindingDefinition[10];
                    // The group is created from the still-empty array and stored in the cached
                    // field before any definition is written into that array.
                    _advancedSettingsContent = new global::Infragistics.Models.Data.Bindings.DataBindingGroup<global::Infragistics.Prototypes.IOS.Model.AdvancedSettings, global::Infragistics.Prototypes.Controls.ListView>(bindings0);
                    // Five slots for the per-item bindings; like the outer array, it is passed to
                    // its group before being filled.
                    var bindings1 = new global::Infragistics.Models.Data.Bindings.DataBindingDefinition[5];
                    // Item-level group binding each ListItem in the model's Items to the
                    // ListViewItem shown for it; the Items definition at index 2 of the outer
                    // array uses it.
                    var bindingGroup0 = new global::Infragistics.Models.Data.Bindings.DataBindingGroup<global::Infragistics.Prototypes.Model.Views.Controls.ListItem, global::Infragistics.Prototypes.Controls.ListViewItem>(bindings1);
                    // Every SourceToTarget call takes its type arguments in the order source,
                    // target, source value type, target value type. The two leading nulls are left
                    // empty, and three lambdas follow: read from the source, read the target's
                    // current value, and write the target. Here a string style value is carried to
                    // the item's Style.
                    bindings1[0] = global::Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.Model.Views.Controls.ListItem, global::Infragistics.Prototypes.Controls.ListViewItem, System.String, System.Windows.Style>(null, null,
                        (@o, e) => e.RegisterDependency(@o, "Style").Style,
                        (@o) => @o.Style,
                        (@o, e, v) => e.RegisterBoundProperty(@o, null, "Style").Style = v);
                    // The source value is the ListItem object itself rather than one of its
                    // properties, so no dependency is registered. It is written to the Container
                    // attached Control property on the ListViewItem.
                    bindings1[1] = global::Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.Model.Views.Controls.ListItem, global::Infragistics.Prototypes.Controls.ListViewItem, global::Infragistics.Prototypes.Model.Views.Controls.ListItem, global::Infragistics.Prototypes.Model.Views.Control>(null, null,
                        (@o, e) => @o,
                        (@o) => global::Infragistics.Prototypes.Controls.Container.GetControl(@o),
                        (@o, e, v) => global::Infragistics.Prototypes.Controls.Container.SetControl(e.RegisterBoundProperty(@o, typeof(global::Infragistics.Prototypes.Controls.Container), "Control"), v));
                    // Item opacity is derived from four source inputs: Opacity, IsVisible,
                    // IsEnabled and the HasDisabledParent design metadata. A change in any of the
                    // four registered names feeds into the same CalculateControlOpacity result.
                    bindings1[2] = global::Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.Model.Views.Controls.ListItem, global::Infragistics.Prototypes.Controls.ListViewItem, System.Double, System.Double>(null, null,
                        (@o, e) => global::Infragistics.Prototypes.Controls.Views.BindingsHelper.CalculateControlOpacity(e.RegisterDependency(@o, "Opacity").Opacity, e.RegisterDependency(@o, "IsVisible").IsVisible, e.RegisterDependency(@o, "IsEnabled").IsEnabled, global::Infragistics.Prototypes.Model.Design.DesignMetadata.GetHasDisabledParent(e.RegisterDependency(@o, "HasDisabledParent")), e),
                        (@o) => @o.Opacity,
                        (@o, e, v) => e.RegisterBoundProperty(@o, null, "Opacity").Opacity = v);
                    // Enabled state combines the item's IsEnabled with the opacity value computed
                    // the same way as at index 2. The result goes to the CustomAttachedProperties
                    // IsEnabled attached property rather than to a property on the item.
                    bindings1[3] = global::Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.Model.Views.Controls.ListItem, global::Infragistics.Prototypes.Controls.ListViewItem, System.Boolean, System.Boolean>(null, null,
                        (@o, e) => global::Infragistics.Prototypes.Controls.Views.BindingsHelper.CalculateIsEnabled(e.RegisterDependency(@o, "IsEnabled").IsEnabled, global::Infragistics.Prototypes.Controls.Views.BindingsHelper.CalculateControlOpacity(e.RegisterDependency(@o, "Opacity").Opacity, e.RegisterDependency(@o, "IsVisible").IsVisible, @o.IsEnabled, global::Infragistics.Prototypes.Model.Design.DesignMetadata.GetHasDisabledParent(e.RegisterDependency(@o, "HasDisabledParent")), e)),
                        (@o) => global::Infragistics.Prototypes.Controls.CustomAttachedProperties.GetIsEnabled(@o),
                        (@o, e, v) => global::Infragistics.Prototypes.Controls.CustomAttachedProperties.SetIsEnabled(e.RegisterBoundProperty(@o, typeof(global::Infragistics.Prototypes.Controls.CustomAttachedProperties), "IsEnabled"), v));
                    // Content is passed through the RenderConverter instance from
                    // DataConverterCatalog, given as the extra final argument, because the source
                    // value is a model Control while the target accepts an object.
                    bindings1[4] = global::Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.Model.Views.Controls.ListItem, global::Infragistics.Prototypes.Controls.ListViewItem, global::Infragistics.Prototypes.Model.Views.Control, System.Object>(null, null,
                        (@o, e) => e.RegisterDependency(@o, "Content").Content,
                        (@o) => @o.Content,
                        (@o, e, v) => e.RegisterBoundProperty(@o, null, "Content").Content = v, global::Infragistics.Models.Data.Bindings.DataConverterCatalog.GetConverterInstance(typeof(global::Infragistics.Models.Presentation.RenderConverter)));
                    // Same style mapping as the item-level binding at index 0, applied to the list
                    // itself.
                    bindings0[0] = global::Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.IOS.Model.AdvancedSettings, global::Infragistics.Prototypes.Controls.ListView, System.String, System.Windows.Style>(null, null,
                        (@o, e) => e.RegisterDependency(@o, "Style").Style,
                        (@o) => @o.Style,
                        (@o, e, v) => e.RegisterBoundProperty(@o, null, "Style").Style = v);
                    // This call uses the three-argument form of CalculateIsEnabled: IsEnabled, the
                    // container EditMode metadata, and a computed opacity. The opacity overload
                    // here takes EditMode in the position that HasDisabledParent fills for items.
                    bindings0[1] = global::Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.IOS.Model.AdvancedSettings, global::Infragistics.Prototypes.Controls.ListView, System.Boolean, System.Boolean>(null, null,
                        (@o, e) => global::Infragistics.Prototypes.Controls.Views.BindingsHelper.CalculateIsEnabled(e.RegisterDependency(@o, "IsEnabled").IsEnabled, global::Infragistics.Prototypes.Model.Views.Design.ContainerDesignMetadata.GetEditMode(e.RegisterDependency(@o, "EditMode")), global::Infragistics.Prototypes.Controls.Views.BindingsHelper.CalculateControlOpacity(e.RegisterDependency(@o, "Opacity").Opacity, e.RegisterDependency(@o, "IsVisible").IsVisible, global::Infragistics.Prototypes.Model.Views.Design.ContainerDesignMetadata.GetEditMode(e.RegisterDependency(@o, "EditMode")), e)),
                        (@o) => global::Infragistics.Prototypes.Controls.CustomAttachedProperties.GetIsEnabled(@o),
                        (@o, e, v) => global::Infragistics.Prototypes.Controls.CustomAttachedProperties.SetIsEnabled(e.RegisterBoundProperty(@o, typeof(global::Infragistics.Prototypes.Controls.CustomAttachedProperties), "IsEnabled"), v));
                    // Binds the model's Items collection to the ListView's Items. The first lambda
                    // reads the source collection. The second registers Items as a dependency,
                    // registers Items as a bound property, and yields the target's Items. Each
                    // item is bound through bindingGroup0.
                    bindings0[2] = global::Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceItems<global::Infragistics.Prototypes.IOS.Model.AdvancedSettings, global::Infragistics.Prototypes.Controls.ListView>(
                        (@o, e) => e.RegisterDependency(@o, "Items").Items,
                        (@o, e) => e.RegisterBoundProperty(e.RegisterDependency(@o, "Items"), null, "Items").Items,
                    bindingGroup0);
                    // A Color on the model becomes a Brush on the control, as the third and fourth
                    // type arguments show.
                    bindings0[3] = global::Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.IOS.Model.AdvancedSettings, global::Infragistics.Prototypes.Controls.ListView, global::System.Windows.Media.Color, System.Windows.Media.Brush>(null, null,
                        (@o, e) => e.RegisterDependency(@o, "Background").Background,
                        (@o) => @o.Background,
                        (@o, e, v) => e.RegisterBoundProperty(@o, null, "Background").Background = v);
                    // Reads the model property registered as Thickness and writes it to
                    // BorderThickness, so the source and target names differ.
                    bindings0[4] = global::Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.IOS.Model.AdvancedSettings, global::Infragistics.Prototypes.Controls.ListView, global::System.Windows.Thickness, System.Windows.Thickness>(null, null,
                        (@o, e) => e.RegisterDependency(@o, "Thickness").Thickness,
                        (@o) => @o.BorderThickness,
                        (@o, e, v) => e.RegisterBoundProperty(@o, null, "BorderThickness").BorderThickness = v);
                    // In edit mode the border is always Transparent, whatever IsEnabled and
                    // BorderColor hold. Outside edit mode, CalculateBorderColor decides the color
                    // from those two values.
                    bindings0[5] = global::Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.IOS.Model.AdvancedSettings, global::Infragistics.Prototypes.Controls.ListView, global::System.Windows.Media.Color, System.Windows.Media.Brush>(null, null,
                        (@o, e) => global::Infragistics.Prototypes.Model.Views.Design.ContainerDesignMetadata.GetEditMode(e.RegisterDependency(@o, "EditMode")) ? global::System.Windows.Media.Colors.Transparent : global::Infragistics.Prototypes.Controls.Views.BindingsHelper.CalculateBorderColor(e.RegisterDependency(@o, "IsEnabled").IsEnabled, e.RegisterDependency(@o, "BorderColor").BorderColor),
                        (@o) => @o.BorderBrush,
                        (@o, e, v) => e.RegisterBoundProperty(@o, null, "BorderBrush").BorderBrush = v);
                    // CornerRadius is carried across unchanged, with the same type on both sides.
                    bindings0[6] = global::Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.IOS.Model.AdvancedSettings, global::Infragistics.Prototypes.Controls.ListView, global::System.Windows.CornerRadius, System.Windows.CornerRadius>(null, null,
                        (@o, e) => e.RegisterDependency(@o, "CornerRadius").CornerRadius,
                        (@o) => @o.CornerRadius,
                        (@o, e, v) => e.RegisterBoundProperty(@o, null, "CornerRadius").CornerRadius = v);
                    // ClipToBounds is the negation of edit mode. For example, EditMode true gives
                    // ClipToBounds false, so clipping is switched off while editing and on
                    // otherwise.
                    bindings0[7] = global::Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.IOS.Model.AdvancedSettings, global::Infragistics.Prototypes.Controls.ListView, System.Boolean, System.Boolean>(null, null,
                        (@o, e) => !global::Infragistics.Prototypes.Model.Views.Design.ContainerDesignMetadata.GetEditMode(e.RegisterDependency(@o, "EditMode")),
                        (@o) => global::Infragistics.Prototypes.Controls.Design.Commons.ViewsControlAttachedProperties.GetClipToBounds(@o),
                        (@o, e, v) => global::Infragistics.Prototypes.Controls.Design.Commons.ViewsControlAttachedProperties.SetClipToBounds(e.RegisterBoundProperty(@o, typeof(global::Infragistics.Prototypes.Controls.Design.Commons.ViewsControlAttachedProperties), "ClipToBounds"), v));
                    // The control's EditMode is not copied from the model's EditMode directly. It
                    // is the result of BindingsHelper.EditingItem applied to both the container
                    // EditMode and the list's TemplateEditMode metadata.
                    bindings0[8] = global::Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.IOS.Model.AdvancedSettings, global::Infragistics.Prototypes.Controls.ListView, System.Boolean, System.Boolean>(null, null,
                        (@o, e) => global::Infragistics.Prototypes.Controls.Views.BindingsHelper.EditingItem(global::Infragistics.Prototypes.Model.Views.Design.ContainerDesignMetadata.GetEditMode(e.RegisterDependency(@o, "EditMode")), global::Infragistics.Prototypes.Model.Views.Design.ListDesignMetadata.GetTemplateEditMode(e.RegisterDependency(@o, "TemplateEditMode"))),
                        (@o) => @o.EditMode,
                        (@o, e, v) => e.RegisterBoundProperty(@o, null, "EditMode").EditMode = v);
                    // Picks the auto-size flag along the list's direction: Vertical reads
                    // AutoHeight from the Panel bounds, and any other direction reads AutoWidth. A
                    // horizontal list whose bounds have AutoWidth true yields AutoSized true. Only
                    // the chosen branch runs, so only its bounds property is registered.
                    bindings0[9] = global::Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.IOS.Model.AdvancedSettings, global::Infragistics.Prototypes.Controls.ListView, System.Boolean, System.Boolean>(null, null,
                        (@o, e) => e.RegisterDependency(@o, "Direction").Direction == global::Infragistics.Prototypes.Model.Views.Controls.ListDirection.Vertical ? e.RegisterDependency(global::Infragistics.Prototypes.Model.Views.Panel.GetBounds(e.RegisterDependency(@o, "Bounds")), "AutoHeight").AutoHeight : e.RegisterDependency(global::Infragistics.Prototypes.Model.Views.Panel.GetBounds(e.RegisterDependency(@o, "Bounds")), "AutoWidth").AutoWidth,
                        (@o) => @o.AutoSized,
                        (@o, e, v) => e.RegisterBoundProperty(@o, null, "AutoSized").AutoSized = v);
                }
                // Returns the cached group, whether it was just built above or stored on an
                // earlier call.
                return _advancedSettingsContent;
            }
        }
    }
}
