/*
 * Supplies the binding group that maps a model List onto the ListView control: style, orientation,
 * colors, border, visibility, corner radius and the item collection. The Items definition carries
 * a nested group that is applied to each model ListItem and its ListBoxItem. This keeps the
 * item-level bindings declared inside the list-level array, and one list-level property covers
 * both levels.
 */
namespace Infragistics.Prototypes.Controls.Views.Bindings
{
    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Bindings;
    using Infragistics.Models.Data.Bindings.Evaluation;
    using Infragistics.Models.Presentation;
    using Infragistics.Prototypes.Controls.Design.Commons;
    using Infragistics.Prototypes.Model;
    using Infragistics.Prototypes.Model.Views;
    using Infragistics.Prototypes.Model.Views.Controls;
    using Infragistics.Prototypes.Model.Views.Interactions;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Ink;
    using System.Windows.Media;
    using ListView = Infragistics.Prototypes.Controls.ListView; // not WPF's (Silverlight had none)

    #pragma warning disable 108

    public static partial class ControlBindings
    {
        /// <summary>
        /// Built once on first read of ListContent and cached here, so every list on the design
        /// surface shares one set of binding definitions; the definitions hold no per-list state.
        /// </summary>
        private static DataBindingGroup<Infragistics.Prototypes.Model.Views.Controls.List, ListView> _listContent;
        /// <summary>
        /// Each definition pairs three functions. A model-side reader reads through
        /// e.RegisterDependency and names the property it reads. A control-side reader returns the
        /// control's current value. A writer goes through e.RegisterBoundProperty and names the
        /// control property it sets.
        /// </summary>
        public static DataBindingGroup<Infragistics.Prototypes.Model.Views.Controls.List, ListView> ListContent
        {
            get
            {
                // The check runs on every read; after the first build, the cached group comes back
                // unchanged.
                if ((_listContent == null))
                {
                    // List-level entries: Style; Orientation, computed by GetListOrientation from
                    // the model's Direction; Background; Thickness to BorderThickness; BorderColor
                    // to BorderBrush; IsVisible to Visibility; and CornerRadius to the
                    // ViewsControlAttachedProperties attached property. For each item, the nested
                    // group binds Style, sets the Container.Control attached property to the model
                    // item itself, copies Tag once, derives Opacity from both Opacity and
                    // IsVisible, derives Visibility from IsVisible, and passes Content through the
                    // catalog's RenderConverter. Writers for attached properties pass the owner
                    // type to RegisterBoundProperty; writers for ordinary properties pass null.
                    _listContent = new DataBindingGroup<Infragistics.Prototypes.Model.Views.Controls.List, ListView>(new DataBindingDefinition[] {
                            DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.List, ListView, string, Style>(null, null, (o, e) => e.RegisterDependency(o, "Style").Style, (o) => o.Style, (o, e, v) => e.RegisterBoundProperty(o, null, "Style").Style = v, null, null),
                            DataBindingDefinition.SourceItems<Infragistics.Prototypes.Model.Views.Controls.List, ListView>((o, e) => e.RegisterDependency(o, "Items").Items, (o, e) => e.RegisterBoundProperty(e.RegisterDependency(o, "Items"), null, "Items").Items, new DataBindingGroup<Infragistics.Prototypes.Model.Views.Controls.ListItem, System.Windows.Controls.ListBoxItem>(new DataBindingDefinition[] {
                                        DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.ListItem, System.Windows.Controls.ListBoxItem, string, Style>(null, null, (o, e) => e.RegisterDependency(o, "Style").Style, (o) => o.Style, (o, e, v) => e.RegisterBoundProperty(o, null, "Style").Style = v, null, null),
                                        DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.ListItem, System.Windows.Controls.ListBoxItem, Infragistics.Prototypes.Model.Views.Controls.ListItem, Infragistics.Prototypes.Model.Views.Control>(null, null, (o, e) => o, (o) => Infragistics.Prototypes.Controls.Container.GetControl(o), (o, e, v) => Infragistics.Prototypes.Controls.Container.SetControl(e.RegisterBoundProperty(o, typeof(Infragistics.Prototypes.Controls.Container), "Control"), v), null, null),
                                        DataBindingDefinition.OneTime<Infragistics.Prototypes.Model.Views.Controls.ListItem, System.Windows.Controls.ListBoxItem, Infragistics.Prototypes.Model.Views.Controls.ListItem, object>(null, null, (o, e) => o, (o) => o.Tag, (o, e, v) => e.RegisterBoundProperty(o, null, "Tag").Tag = v, null, null),
                                        DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.ListItem, System.Windows.Controls.ListBoxItem, double, double>(null, null, (o, e) => BindingsHelper.CalculateControlOpacity(e.RegisterDependency(o, "Opacity").Opacity, e.RegisterDependency(o, "IsVisible").IsVisible, e), (o) => o.Opacity, (o, e, v) => e.RegisterBoundProperty(o, null, "Opacity").Opacity = v, null, null),
                                        DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.ListItem, System.Windows.Controls.ListBoxItem, bool, System.Windows.Visibility>(null, null, (o, e) => BindingsHelper.CalculateControlVisibility(e.RegisterDependency(o, "IsVisible").IsVisible, e), (o) => o.Visibility, (o, e, v) => e.RegisterBoundProperty(o, null, "Visibility").Visibility = v, null, null),
                                        DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.ListItem, System.Windows.Controls.ListBoxItem, Infragistics.Prototypes.Model.Views.Control, object>(null, null, (o, e) => e.RegisterDependency(o, "Content").Content, (o) => o.Content, (o, e, v) => e.RegisterBoundProperty(o, null, "Content").Content = v, DataConverterCatalog.GetConverterInstance(typeof(RenderConverter)), null)}), null),
                            DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.List, ListView, System.Windows.Controls.Orientation, System.Windows.Controls.Orientation>(null, null, (o, e) => GetListOrientation(e.RegisterDependency(o, "Direction").Direction), (o) => o.Orientation, (o, e, v) => e.RegisterBoundProperty(o, null, "Orientation").Orientation = v, null, null),
                            DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.List, ListView, System.Windows.Media.Color, System.Windows.Media.Brush>(null, null, (o, e) => e.RegisterDependency(o, "Background").Background, (o) => o.Background, (o, e, v) => e.RegisterBoundProperty(o, null, "Background").Background = v, null, null),
                            DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.List, ListView, System.Windows.Thickness, System.Windows.Thickness>(null, null, (o, e) => e.RegisterDependency(o, "Thickness").Thickness, (o) => o.BorderThickness, (o, e, v) => e.RegisterBoundProperty(o, null, "BorderThickness").BorderThickness = v, null, null),
                            DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.List, ListView, System.Windows.Media.Color, System.Windows.Media.Brush>(null, null, (o, e) => e.RegisterDependency(o, "BorderColor").BorderColor, (o) => o.BorderBrush, (o, e, v) => e.RegisterBoundProperty(o, null, "BorderBrush").BorderBrush = v, null, null),
                            DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.List, ListView, bool, System.Windows.Visibility>(null, null, (o, e) => e.RegisterDependency(o, "IsVisible").IsVisible, (o) => o.Visibility, (o, e, v) => e.RegisterBoundProperty(o, null, "Visibility").Visibility = v, null, null),
                            DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.List, ListView, System.Windows.CornerRadius, System.Windows.CornerRadius>(null, null, (o, e) => e.RegisterDependency(o, "CornerRadius").CornerRadius, (o) => Infragistics.Prototypes.Controls.Design.Commons.ViewsControlAttachedProperties.GetCornerRadius(o), (o, e, v) => Infragistics.Prototypes.Controls.Design.Commons.ViewsControlAttachedProperties.SetCornerRadius(e.RegisterBoundProperty(o, typeof(Infragistics.Prototypes.Controls.Design.Commons.ViewsControlAttachedProperties), "CornerRadius"), v), null, null)});
                }
                // The lazy check is not guarded by a lock; this relies on access from the single
                // UI thread.
                return _listContent;
            }
        }
    }

    #pragma warning restore 108
}
