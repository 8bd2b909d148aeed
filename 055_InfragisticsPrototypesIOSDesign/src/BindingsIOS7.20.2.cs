/*
 * Lazily builds and caches a single binding group that maps properties of an IOS7 ContentList
 * model onto a ListView control. Each definition in the group pairs three delegates: one reads the
 * source value after passing the model through the binder's RegisterDependency with a property
 * name, one reads the current target value, and one writes the target after passing the control
 * through RegisterBoundProperty. The Items definition nests a second group, used as its converter,
 * that binds each ListItem to a ListBoxItem in the same way. Callers only see the cached instance,
 * so every consumer shares the same definitions.
 */
#pragma warning disable 0169, 0219
using System;
using Infragistics.Models.Data.Bindings;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Controls.Views;

namespace Infragistics.Prototypes.IOS.Design {

    public static partial class BindingsIOS7 {
    
        /// <summary>
        /// Gets the binding group for the <see cref='Infragistics.Prototypes.IOS.Model.IOS7.ContentList'/> class.
        /// </summary>
        public static Models.Data.Bindings.DataBindingGroup<Prototypes.IOS.Model.IOS7.ContentList, Prototypes.Controls.ListView> ContentListContent {
            // Each read returns the group stored in _contentListContent, so all callers share one
            // instance and its definitions rather than getting a fresh group per call; the source
            // and target placeholders passed as typed nulls serve only to fix the generic
            // parameter types.
            get {
                // Construction happens only while the cached field is null; after the first
                // successful build this branch is skipped and the stored group is returned
                // unchanged, so changes to the definitions below take effect only for a newly
                // loaded type.
                if (_contentListContent == null) {
                    // Definitions in order: Style; Items, whose converter is a per-item group
                    // binding Style, the item itself into Container's attached Control, Tag as
                    // OneTime, Opacity from BindingsHelper.CalculateControlOpacity over Opacity
                    // and IsVisible, Visibility from CalculateControlVisibility over IsVisible,
                    // and Content through the catalog's RenderConverter; then Background,
                    // Thickness onto BorderThickness, BorderColor onto BorderBrush, IsVisible onto
                    // Visibility, and CornerRadius through the ViewsControlAttachedProperties
                    // attached property. Where a target is an attached property,
                    // RegisterBoundProperty receives the owner type instead of a null type.
                    _contentListContent = new DataBindingGroup<Prototypes.IOS.Model.IOS7.ContentList, Prototypes.Controls.ListView>(
                        DataBindingDefinition.SourceToTarget<Prototypes.IOS.Model.IOS7.ContentList,Prototypes.Controls.ListView,string,System.Windows.Style>((Prototypes.IOS.Model.IOS7.ContentList)null,(Prototypes.Controls.ListView)null, 
                            (o, e) =>            
                            e.RegisterDependency((Prototypes.IOS.Model.IOS7.ContentList)o, "Style").Style, 
                            (o) =>            
                            o.Style, 
                            (o, e, v) =>            
                            e.RegisterBoundProperty((Prototypes.Controls.ListView)o, (Type)null, "Style").Style = v, (IDataConverter)null), DataBindingDefinition.SourceItems<Prototypes.IOS.Model.IOS7.ContentList,Prototypes.Controls.ListView>( 
                            (o, e) =>            
                            e.RegisterDependency((Prototypes.IOS.Model.IOS7.ContentList)o, "Items").Items, 
                            (o, e) =>            
                            e.RegisterBoundProperty(e.RegisterDependency((Prototypes.Controls.ListView)o, "Items"), (Type)null, "Items").Items, (IDataConverter)new DataBindingGroup<Prototypes.Model.Views.Controls.ListItem, System.Windows.Controls.ListBoxItem>(
                            DataBindingDefinition.SourceToTarget<Prototypes.Model.Views.Controls.ListItem,System.Windows.Controls.ListBoxItem,string,System.Windows.Style>((Prototypes.Model.Views.Controls.ListItem)null,(System.Windows.Controls.ListBoxItem)null, 
                                (o, e) =>            
                                e.RegisterDependency((Prototypes.Model.Views.Controls.ListItem)o, "Style").Style, 
                                (o) =>            
                                o.Style, 
                                (o, e, v) =>            
                                e.RegisterBoundProperty((System.Windows.Controls.ListBoxItem)o, (Type)null, "Style").Style = v, (IDataConverter)null), DataBindingDefinition.SourceToTarget<Prototypes.Model.Views.Controls.ListItem,System.Windows.Controls.ListBoxItem,Prototypes.Model.Views.Controls.ListItem,Prototypes.Model.Views.Control>((Prototypes.Model.Views.Controls.ListItem)null,(System.Windows.Controls.ListBoxItem)null, 
                                (o, e) =>            
                                o, 
                                (o) =>            
                                Container.GetControl((System.Windows.DependencyObject)o), 
                                (o, e, v) =>            
                                Container.SetControl(e.RegisterBoundProperty((System.Windows.Controls.ListBoxItem)o, (Type)typeof(Container), "Control"), v), (IDataConverter)null), DataBindingDefinition.OneTime<Prototypes.Model.Views.Controls.ListItem,System.Windows.Controls.ListBoxItem,Prototypes.Model.Views.Controls.ListItem,object>((Prototypes.Model.Views.Controls.ListItem)null,(System.Windows.Controls.ListBoxItem)null, 
                                (o, e) =>            
                                o, 
                                (o) =>            
                                o.Tag, 
                                (o, e, v) =>            
                                e.RegisterBoundProperty((System.Windows.Controls.ListBoxItem)o, (Type)null, "Tag").Tag = v, (IDataConverter)null), DataBindingDefinition.SourceToTarget<Prototypes.Model.Views.Controls.ListItem,System.Windows.Controls.ListBoxItem,double,double>((Prototypes.Model.Views.Controls.ListItem)null,(System.Windows.Controls.ListBoxItem)null, 
                                (o, e) =>            
                                BindingsHelper.CalculateControlOpacity(e.RegisterDependency((Prototypes.Model.Views.Controls.ListItem)o, "Opacity").Opacity, e.RegisterDependency((Prototypes.Model.Views.Controls.ListItem)o, "IsVisible").IsVisible, e), 
                                (o) =>            
                                o.Opacity, 
                                (o, e, v) =>            
                                e.RegisterBoundProperty((System.Windows.Controls.ListBoxItem)o, (Type)null, "Opacity").Opacity = v, (IDataConverter)null), DataBindingDefinition.SourceToTarget<Prototypes.Model.Views.Controls.ListItem,System.Windows.Controls.ListBoxItem,bool,System.Windows.Visibility>((Prototypes.Model.Views.Controls.ListItem)null,(System.Windows.Controls.ListBoxItem)null, 
                                (o, e) =>            
                                BindingsHelper.CalculateControlVisibility(e.RegisterDependency((Prototypes.Model.Views.Controls.ListItem)o, "IsVisible").IsVisible, e), 
                                (o) =>            
                                o.Visibility, 
                                (o, e, v) =>            
                                e.RegisterBoundProperty((System.Windows.Controls.ListBoxItem)o, (Type)null, "Visibility").Visibility = v, (IDataConverter)null), DataBindingDefinition.SourceToTarget<Prototypes.Model.Views.Controls.ListItem,System.Windows.Controls.ListBoxItem,Prototypes.Model.Views.Control,object>((Prototypes.Model.Views.Controls.ListItem)null,(System.Windows.Controls.ListBoxItem)null, 
                                (o, e) =>            
                                e.RegisterDependency((Prototypes.Model.Views.Controls.ListItem)o, "Content").Content, 
                                (o) =>            
                                o.Content, 
                                (o, e, v) =>            
                                e.RegisterBoundProperty((System.Windows.Controls.ListBoxItem)o, (Type)null, "Content").Content = v, Infragistics.Models.Data.Bindings.DataConverterCatalog.GetConverterInstance(typeof(Infragistics.Models.Presentation.RenderConverter))))), DataBindingDefinition.SourceToTarget<Prototypes.IOS.Model.IOS7.ContentList,Prototypes.Controls.ListView,System.Windows.Media.Color,System.Windows.Media.Brush>((Prototypes.IOS.Model.IOS7.ContentList)null,(Prototypes.Controls.ListView)null, 
                            (o, e) =>            
                            e.RegisterDependency((Prototypes.IOS.Model.IOS7.ContentList)o, "Background").Background, 
                            (o) =>            
                            o.Background, 
                            (o, e, v) =>            
                            e.RegisterBoundProperty((Prototypes.Controls.ListView)o, (Type)null, "Background").Background = v, (IDataConverter)null), DataBindingDefinition.SourceToTarget<Prototypes.IOS.Model.IOS7.ContentList,Prototypes.Controls.ListView,System.Windows.Thickness,System.Windows.Thickness>((Prototypes.IOS.Model.IOS7.ContentList)null,(Prototypes.Controls.ListView)null, 
                            (o, e) =>            
                            e.RegisterDependency((Prototypes.IOS.Model.IOS7.ContentList)o, "Thickness").Thickness, 
                            (o) =>            
                            o.BorderThickness, 
                            (o, e, v) =>            
                            e.RegisterBoundProperty((Prototypes.Controls.ListView)o, (Type)null, "BorderThickness").BorderThickness = v, (IDataConverter)null), DataBindingDefinition.SourceToTarget<Prototypes.IOS.Model.IOS7.ContentList,Prototypes.Controls.ListView,System.Windows.Media.Color,System.Windows.Media.Brush>((Prototypes.IOS.Model.IOS7.ContentList)null,(Prototypes.Controls.ListView)null, 
                            (o, e) =>            
                            e.RegisterDependency((Prototypes.IOS.Model.IOS7.ContentList)o, "BorderColor").BorderColor, 
                            (o) =>            
                            o.BorderBrush, 
                            (o, e, v) =>            
                            e.RegisterBoundProperty((Prototypes.Controls.ListView)o, (Type)null, "BorderBrush").BorderBrush = v, (IDataConverter)null), DataBindingDefinition.SourceToTarget<Prototypes.IOS.Model.IOS7.ContentList,Prototypes.Controls.ListView,bool,System.Windows.Visibility>((Prototypes.IOS.Model.IOS7.ContentList)null,(Prototypes.Controls.ListView)null, 
                            (o, e) =>            
                            e.RegisterDependency((Prototypes.IOS.Model.IOS7.ContentList)o, "IsVisible").IsVisible, 
                            (o) =>            
                            o.Visibility, 
                            (o, e, v) =>            
                            e.RegisterBoundProperty((Prototypes.Controls.ListView)o, (Type)null, "Visibility").Visibility = v, (IDataConverter)null), DataBindingDefinition.SourceToTarget<Prototypes.IOS.Model.IOS7.ContentList,Prototypes.Controls.ListView,System.Windows.CornerRadius,System.Windows.CornerRadius>((Prototypes.IOS.Model.IOS7.ContentList)null,(Prototypes.Controls.ListView)null, 
                            (o, e) =>            
                            e.RegisterDependency((Prototypes.IOS.Model.IOS7.ContentList)o, "CornerRadius").CornerRadius, 
                            (o) =>            
                            Infragistics.Prototypes.Controls.Design.Commons.ViewsControlAttachedProperties.GetCornerRadius(o), 
                            (o, e, v) =>            
                            Infragistics.Prototypes.Controls.Design.Commons.ViewsControlAttachedProperties.SetCornerRadius(e.RegisterBoundProperty((Prototypes.Controls.ListView)o, (Type)typeof(Infragistics.Prototypes.Controls.Design.Commons.ViewsControlAttachedProperties), "CornerRadius"), v), (IDataConverter)null));
                }
                // Returns the same object on every call once built, so a consumer that mutates the
                // group affects all other users of ContentListContent.
                return _contentListContent;
            }
        }
    }
}
