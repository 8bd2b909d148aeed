namespace Infragistics.Prototypes.IOS.Design
{
    using Infragistics.Models.Data.Bindings;
    using Infragistics.Models.Data.Bindings.Evaluation;
    using Infragistics.Models.Binding;
    using Infragistics.Prototypes;
	using Infragistics.Prototypes.Model;
    using Infragistics.Prototypes.Model.Views;
    using Infragistics.Prototypes.Model.Views.Controls;
    using Infragistics.Models.Presentation;
    using Infragistics.Prototypes.Controls;
    using Infragistics.Prototypes.Controls.Design;
    using Infragistics.Prototypes.Controls.Views;
    using Infragistics.Prototypes.Controls.Views.Bindings;
    using Infragistics.Prototypes.Controls.Design.Commons;
    using Infragistics.Prototypes.IOS.Model;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using Infragistics.Prototypes.Values;
    using Infragistics.Prototypes.Model.Interactions;
    
    /// <summary>
    /// Provides access to bindings for the <see cref="AdvancedSettings"/> type.
    /// </summary>
    public static partial class Bindings
    {
        #region Properties
        
        // AdvancedSettings -> Prototypes.Controls.ListView
        private static DataBindingGroup<AdvancedSettings, ListView> _advancedSettingsContent;
        /// <summary>
        /// Gets the group of bindings which are used when the <see cref="AdvancedSettings"/> type is the data source and the <see cref="Infragistics.Prototypes.Controls.ListView"/> type is the data target.
        /// </summary>
        public static DataBindingGroup<AdvancedSettings, ListView> AdvancedSettingsContent
        {
            get
            {
                if ( _advancedSettingsContent == null )
                  {

                    DataBindingDefinition[] bindingDefinitions = new DataBindingDefinition[7];

                    _advancedSettingsContent = new DataBindingGroup<AdvancedSettings, ListView>(bindingDefinitions);
                    

                    // AdvancedSettingsContentItemContent
                      // ListItem -> ListBoxItem
                      DataBindingDefinition[] bindingDefinition0 = new DataBindingDefinition[6];
                      
                      DataBindingGroup<ListItem, ListBoxItem> AdvancedSettingsContentItemContent = new DataBindingGroup<ListItem, ListBoxItem>(bindingDefinition0);
                      
                      bindingDefinition0[0] = DataBindingDefinition.SourceToTarget<ListItem, ListBoxItem, string, Style>(null, null,
                          (o,e) => { return e.RegisterDependency(o, i => i.Style).Style; },
                          o => { return o.Style; },
                          (o,e,v) => { e.RegisterBoundProperty(o, null, p => p.Style ).Style = v; },
                          null, null);
                      
                      bindingDefinition0[1] = DataBindingDefinition.SourceToTarget<ListItem, ListBoxItem, ListItem, Infragistics.Prototypes.Model.Views.Control>(null, null,
                          (o,e) => { return o; },
                          o => { return Container.GetControl(o); },
                          (o,e,v) => { Container.SetControl(e.RegisterBoundProperty(o, typeof(Infragistics.Prototypes.Controls.Container), "Control"), v); },
                          null, null);
                      
                      bindingDefinition0[3] = DataBindingDefinition.SourceToTarget<ListItem, ListBoxItem, double, double>(null, null,
                          (o,e) => { return BindingsHelper.CalculateControlOpacity(e.RegisterDependency(o, i => i.Opacity).Opacity, e.RegisterDependency(o, i => i.IsVisible).IsVisible, e); },
                          o => { return o.Opacity; },
                          (o,e,v) => { e.RegisterBoundProperty(o, null, p => p.Opacity ).Opacity = v; },
                          null, null);
                      
                      bindingDefinition0[4] = DataBindingDefinition.SourceToTarget<ListItem, ListBoxItem, bool, Visibility>(null, null,
                          (o,e) => { return BindingsHelper.CalculateControlVisibility(e.RegisterDependency(o, i => i.IsVisible).IsVisible, e); },
                          o => { return o.Visibility; },
                          (o,e,v) => { e.RegisterBoundProperty(o, null, p => p.Visibility ).Visibility = v; },
                          null, null);
                      
                      bindingDefinition0[5] = DataBindingDefinition.SourceToTarget<ListItem, ListBoxItem, Infragistics.Prototypes.Model.Views.Control, object>(null, null,
                          (o,e) => { return e.RegisterDependency(o, i => i.Content).Content; },
                          o => { return o.Content; },
                          (o,e,v) => { e.RegisterBoundProperty(o, null, p => p.Content ).Content = v; },
                          DataConverterCatalog.GetConverterInstance(typeof(RenderConverter)), null);
                      

                      // ListItem -> ListBoxItem
                      bindingDefinition0[2] = DataBindingDefinition.OneTime<ListItem, ListBoxItem, ListItem, object>(null, null, 
                          (o,e) => { return o; },
                          o => { return o.Tag; },
                          (o,e,v) => { e.RegisterBoundProperty(o, null, p => p.Tag ).Tag = v; },
                          null, null);
                      

                  bindingDefinitions[0] = DataBindingDefinition.SourceToTarget<AdvancedSettings, ListView, string, Style>(null, null,
                      (o,e) => { return e.RegisterDependency(o, i => i.Style).Style; },
                      o => { return o.Style; },
                      (o,e,v) => { e.RegisterBoundProperty(o, null, p => p.Style ).Style = v; },
                      null, null);
                  
                  bindingDefinitions[1] = DataBindingDefinition.SourceItems<AdvancedSettings, ListView>(
                      (o,e) => { return e.RegisterDependency(o, i => (System.Collections.IEnumerable)i.Items).Items; },
                      (o,e) => { return e.RegisterBoundProperty(e.RegisterDependency(o, i => i.Items), null, i => i.Items).Items; },
                      AdvancedSettingsContentItemContent, null);

                  bindingDefinitions[2] = DataBindingDefinition.SourceToTarget<AdvancedSettings, ListView, Color, Brush>(null, null,
                      (o,e) => { return e.RegisterDependency(o, i => i.Background).Background; },
                      o => { return o.Background; },
                      (o,e,v) => { e.RegisterBoundProperty(o, null, p => p.Background ).Background = v; },
                      null, null);
                  
                  bindingDefinitions[3] = DataBindingDefinition.SourceToTarget<AdvancedSettings, ListView, Thickness, Thickness>(null, null,
                      (o,e) => { return e.RegisterDependency(o, i => i.Thickness).Thickness; },
                      o => { return o.BorderThickness; },
                      (o,e,v) => { e.RegisterBoundProperty(o, null, p => p.BorderThickness ).BorderThickness = v; },
                      null, null);
                  
                  bindingDefinitions[4] = DataBindingDefinition.SourceToTarget<AdvancedSettings, ListView, Color, Brush>(null, null,
                      (o,e) => { return e.RegisterDependency(o, i => i.BorderColor).BorderColor; },
                      o => { return o.BorderBrush; },
                      (o,e,v) => { e.RegisterBoundProperty(o, null, p => p.BorderBrush ).BorderBrush = v; },
                      null, null);
                  
                  bindingDefinitions[5] = DataBindingDefinition.SourceToTarget<AdvancedSettings, ListView, bool, Visibility>(null, null,
                      (o,e) => { return e.RegisterDependency(o, i => i.IsVisible).IsVisible; },
                      o => { return o.Visibility; },
                      (o,e,v) => { e.RegisterBoundProperty(o, null, p => p.Visibility ).Visibility = v; },
                      null, null);
                  
                  bindingDefinitions[6] = DataBindingDefinition.SourceToTarget<AdvancedSettings, ListView, CornerRadius, CornerRadius>(null, null,
                      (o,e) => { return e.RegisterDependency(o, i => i.CornerRadius).CornerRadius; },
                      o => { return ViewsControlAttachedProperties.GetCornerRadius(o); },
                      (o,e,v) => { ViewsControlAttachedProperties.SetCornerRadius(e.RegisterBoundProperty(o, typeof(ViewsControlAttachedProperties), "CornerRadius"), v); },
                      null, null);
                  


                
            }

                return _advancedSettingsContent;
            }
        }
        #endregion
    }
}
