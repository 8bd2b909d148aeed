/*
 * Builds the binding group that copies a ContainerList model's properties onto a CustomTabs
 * control and turns each ContainerListItem in its Items into a TabItem. The ContainerListContent
 * getter creates the group on first access and fills five top-level definitions. The Items
 * definition uses a nested six-definition subgroup for the items. Each definition pairs three
 * parts: a source reader that registers the model property it reads with the evaluator, a target
 * reader, and a target writer that registers the control property before assigning it.
 */
using Infragistics.Models.Injection;
using Infragistics.Models.Data;
using Infragistics.Models.Presentation;
using Infragistics.Models.PropertyEditor;
namespace Infragistics.Prototypes.IOS.Design
{
    #region Generated Partial: BindingsIOS7
    public static partial class BindingsIOS7
    {
        /// <summary>
        /// Cache for the group; null until the first read of ContainerListContent, then returned on
        /// every later read.
        /// </summary>
        private static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.ContainerList,Infragistics.Prototypes.Controls.CustomTabs> _containerListContent;
        public static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.ContainerList,Infragistics.Prototypes.Controls.CustomTabs> ContainerListContent{get {
            
            // Only the first call builds the definitions; later calls skip straight to the return
            // and get the same instance.
            if (_containerListContent == null)
            {
                
                    // Five slots hold Style, border colour, background, border thickness and
                    // Items, in that order. They are filled below, after the group has been
                    // constructed around this array.
                    var _containerListContentBindings = new Infragistics.Models.Data.Bindings.DataBindingDefinition[5];
                    _containerListContent = new Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.ContainerList,Infragistics.Prototypes.Controls.CustomTabs>(_containerListContentBindings);
                    {
                        
                                // The item subgroup is built first because the Items definition at
                                // index 4 takes it as an argument. Its six slots map each
                                // ContainerListItem onto a TabItem.
                                var _bindings1 = new Infragistics.Models.Data.Bindings.DataBindingDefinition[6];
                                var _itemSubgroup1 = new Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.ContainerListItem,System.Windows.Controls.TabItem>(_bindings1);
                                // This OneTime binding's source reader returns the item itself
                                // without registering a dependency, so the TabItem's Tag holds the
                                // model item rather than one of its properties.
                                _bindings1[0] = Infragistics.Models.Data.Bindings.DataBindingDefinition.OneTime
                                    ((Infragistics.Prototypes.IOS.Model.ContainerListItem)null, (System.Windows.Controls.TabItem)null, (obj, eval) => obj, obj => obj.Tag, (obj, eval, val) => eval.RegisterBoundProperty(obj, null, "Tag").Tag = val, null, null);
                                _bindings1[1] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget
                                    ((Infragistics.Prototypes.IOS.Model.ContainerListItem)null, (System.Windows.Controls.TabItem)null, (obj, eval) => eval.RegisterDependency(obj, "Opacity").Opacity, obj => obj.Opacity, (obj, eval, val) => eval.RegisterBoundProperty(obj, null, "Opacity").Opacity = val, null, null);
                                // Tooltip is an attached property, so it is read and written
                                // through CustomAttachedProperties. Its bound property is
                                // registered with that owner type instead of null.
                                _bindings1[2] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget
                                    ((Infragistics.Prototypes.IOS.Model.ContainerListItem)null, (System.Windows.Controls.TabItem)null, (obj, eval) => eval.RegisterDependency(obj, "Tooltip").Tooltip, obj => Infragistics.Prototypes.Controls.CustomAttachedProperties.GetTooltip(obj), (obj, eval, val) => Infragistics.Prototypes.Controls.CustomAttachedProperties.SetTooltip(eval.RegisterBoundProperty(obj, typeof(Infragistics.Prototypes.Controls.CustomAttachedProperties), "Tooltip"), val), null, null);
                                // This is the only item binding with a converter: the
                                // RenderConverter instance from DataConverterCatalog sits between
                                // the model's Content and the TabItem's Content.
                                _bindings1[3] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget
                                    ((Infragistics.Prototypes.IOS.Model.ContainerListItem)null, (System.Windows.Controls.TabItem)null, (obj, eval) => eval.RegisterDependency(obj, "Content").Content, obj => obj.Content, (obj, eval, val) => eval.RegisterBoundProperty(obj, null, "Content").Content = val, Infragistics.Models.Data.Bindings.DataConverterCatalog.GetConverterInstance(typeof(Infragistics.Models.Presentation.RenderConverter)), null);
                                _bindings1[4] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget
                                    ((Infragistics.Prototypes.IOS.Model.ContainerListItem)null, (System.Windows.Controls.TabItem)null, (obj, eval) => eval.RegisterDependency(obj, "IsSelected").IsSelected, obj => obj.IsSelected, (obj, eval, val) => eval.RegisterBoundProperty(obj, null, "IsSelected").IsSelected = val, null, null);
                                _bindings1[5] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget
                                    ((Infragistics.Prototypes.IOS.Model.ContainerListItem)null, (System.Windows.Controls.TabItem)null, (obj, eval) => eval.RegisterDependency(obj, "Style").Style, obj => obj.Style, (obj, eval, val) => eval.RegisterBoundProperty(obj, null, "Style").Style = val, null, null);

                        _containerListContentBindings[0] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget
                            ((Infragistics.Prototypes.IOS.Model.ContainerList)null, (Infragistics.Prototypes.Controls.CustomTabs)null, (obj, eval) => eval.RegisterDependency(obj, "Style").Style, obj => obj.Style, (obj, eval, val) => eval.RegisterBoundProperty(obj, null, "Style").Style = val, null, null);
                        // The model's BorderColor feeds the control's BorderBrush, and the
                        // dependency and the bound property are registered under those two
                        // different names.
                        _containerListContentBindings[1] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget
                            ((Infragistics.Prototypes.IOS.Model.ContainerList)null, (Infragistics.Prototypes.Controls.CustomTabs)null, (obj, eval) => eval.RegisterDependency(obj, "BorderColor").BorderColor, obj => obj.BorderBrush, (obj, eval, val) => eval.RegisterBoundProperty(obj, null, "BorderBrush").BorderBrush = val, null, null);
                        _containerListContentBindings[2] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget
                            ((Infragistics.Prototypes.IOS.Model.ContainerList)null, (Infragistics.Prototypes.Controls.CustomTabs)null, (obj, eval) => eval.RegisterDependency(obj, "Background").Background, obj => obj.Background, (obj, eval, val) => eval.RegisterBoundProperty(obj, null, "Background").Background = val, null, null);
                        // The model's BorderThickness passes through Bindings.CreateThickness in
                        // the source reader before it reaches the control, and no converter
                        // argument is given.
                        _containerListContentBindings[3] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget
                            ((Infragistics.Prototypes.IOS.Model.ContainerList)null, (Infragistics.Prototypes.Controls.CustomTabs)null, (obj, eval) => Bindings.CreateThickness(eval.RegisterDependency(obj, "BorderThickness").BorderThickness), obj => obj.BorderThickness, (obj, eval, val) => eval.RegisterBoundProperty(obj, null, "BorderThickness").BorderThickness = val, null, null);
                        // The first lambda reads and tracks the model's Items. The second
                        // registers the control's Items both as a dependency and as a bound
                        // property. Each item is then bound with _itemSubgroup1.
                        _containerListContentBindings[4] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceItems<Infragistics.Prototypes.IOS.Model.ContainerList,Infragistics.Prototypes.Controls.CustomTabs>
                            ((obj, eval) => eval.RegisterDependency(obj, "Items").Items, (obj, eval) => eval.RegisterBoundProperty(eval.RegisterDependency(obj, "Items"), null, "Items").Items, _itemSubgroup1, null);
                    }
            }
            // Returns the cached group, whether it was just built or came from an earlier call.
            return _containerListContent;
        }}
    }
#pragma warning restore 1591
    #endregion
}
