namespace Infragistics.Prototypes.IOS.Design
{
	using System.CodeDom.Compiler;
	using System.Windows;
	using System.Windows.Media;
	using Infragistics.Models.Data.Bindings;
	using Infragistics.Models.Data.Bindings.Evaluation;
	using Infragistics.Models.Injection;
	using Infragistics.Models.Presentation;
	using Infragistics.Prototypes.Activation;
	using Infragistics.Prototypes.Controls;
	using Infragistics.Prototypes.Controls.Design.Commons;
	using Infragistics.Prototypes.Controls.Views;
	using Infragistics.Prototypes.IOS.Model;
	using Infragistics.Prototypes.Model;
	using Infragistics.Prototypes.Model.Converters;
	using Infragistics.Prototypes.Model.Views.Controls;
	using Infragistics.Prototypes.Renderables;
	using InfragisticsSL4.Designers;
	using Prts = Infragistics.Prototypes.Settings;
	using ListBoxItem = System.Windows.Controls.ListBoxItem;
	using Control = Infragistics.Prototypes.Model.Views.Control;


	[GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	public static partial class Bindings
	{
		private static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.Settings, Infragistics.Prototypes.Controls.ListView> _settingsContent;
		public static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.Settings, Infragistics.Prototypes.Controls.ListView> SettingsContent 
		{
    		get
    		{
                if (Bindings._settingsContent == null)
                {
                    var _return = new DataBindingGroup<Settings, ListView>(new DataBindingDefinition[]
                    {
                        DataBindingDefinition.SourceToTarget<Settings, ListView, string, Style>(null, null, (o, e) => e.RegisterDependency<Settings>(o, "Style").Style, o => o.Style, (o, e, v) => e.RegisterBoundProperty<ListView>(o, null, "Style").Style = v, null, null),
                        DataBindingDefinition.SourceItems<Settings, ListView>((o, e) => e.RegisterDependency<Settings>(o, "Items").Items, (o, e) => e.RegisterBoundProperty<ListView>(e.RegisterDependency<ListView>(o, "Items"), null, "Items").Items, new DataBindingGroup<ListItem, ListBoxItem>(new DataBindingDefinition[]
                        {
                            DataBindingDefinition.SourceToTarget<ListItem, ListBoxItem, string, Style>(null, null, (o, e) => e.RegisterDependency<ListItem>(o, "Style").Style, o => o.Style, (o, e, v) => e.RegisterBoundProperty<ListBoxItem>(o, null, "Style").Style = v, null, null),
                            DataBindingDefinition.SourceToTarget<ListItem, ListBoxItem, ListItem, Control>(null, null, (o, e) => o, o => Container.GetControl(o), (o, e, v) => Container.SetControl(e.RegisterBoundProperty<ListBoxItem>(o, typeof(Container), "Control"), v), null, null),
                            DataBindingDefinition.OneTime<ListItem, ListBoxItem, ListItem, object>(null, null, (o, e) => o, o => o.Tag, (o, e, v) => e.RegisterBoundProperty<ListBoxItem>(o, null, "Tag").Tag = v, null, null),
                            DataBindingDefinition.SourceToTarget<ListItem, ListBoxItem, double, double>(null, null, (o, e) => BindingsHelper.CalculateControlOpacity(e.RegisterDependency<ListItem>(o, "Opacity").Opacity, e.RegisterDependency<ListItem>(o, "IsVisible").IsVisible, e), o => o.Opacity, (o, e, v) => e.RegisterBoundProperty<ListBoxItem>(o, null, "Opacity").Opacity = v, null, null),
                            DataBindingDefinition.SourceToTarget<ListItem, ListBoxItem, bool, Visibility>(null, null, (o, e) => BindingsHelper.CalculateControlVisibility(e.RegisterDependency<ListItem>(o, "IsVisible").IsVisible, e), o => o.Visibility, (o, e, v) => e.RegisterBoundProperty<ListBoxItem>(o, null, "Visibility").Visibility = v, null, null),
                            DataBindingDefinition.SourceToTarget<ListItem, ListBoxItem, Control, object>(null, null, (o, e) => e.RegisterDependency<ListItem>(o, "Content").Content, o => o.Content, (o, e, v) => e.RegisterBoundProperty<ListBoxItem>(o, null, "Content").Content = v, DataConverterCatalog.GetConverterInstance(typeof(RenderConverter)), null)
                        }) as IDataConverter, null),
                        DataBindingDefinition.SourceToTarget<Settings, ListView, Color, Brush>(null, null, (o, e) => e.RegisterDependency<Settings>(o, "Background").Background, o => o.Background, (o, e, v) => e.RegisterBoundProperty<ListView>(o, null, "Background").Background = v, null, null),
                        DataBindingDefinition.SourceToTarget<Settings, ListView, Thickness, Thickness>(null, null, (o, e) => e.RegisterDependency<Settings>(o, "Thickness").Thickness, o => o.BorderThickness, (o, e, v) => e.RegisterBoundProperty<ListView>(o, null, "BorderThickness").BorderThickness = v, null, null),
                        DataBindingDefinition.SourceToTarget<Settings, ListView, Color, Brush>(null, null, (o, e) => e.RegisterDependency<Settings>(o, "BorderColor").BorderColor, o => o.BorderBrush, (o, e, v) => e.RegisterBoundProperty<ListView>(o, null, "BorderBrush").BorderBrush = v, null, null),
                        DataBindingDefinition.SourceToTarget<Settings, ListView, bool, Visibility>(null, null, (o, e) => e.RegisterDependency<Settings>(o, "IsVisible").IsVisible, o => o.Visibility, (o, e, v) => e.RegisterBoundProperty<ListView>(o, null, "Visibility").Visibility = v, null, null),
                        DataBindingDefinition.SourceToTarget<Settings, ListView, CornerRadius, CornerRadius>(null, null, (o, e) => e.RegisterDependency<Settings>(o, "CornerRadius").CornerRadius, o => ViewsControlAttachedProperties.GetCornerRadius(o), (o, e, v) => ViewsControlAttachedProperties.SetCornerRadius(e.RegisterBoundProperty<ListView>(o, typeof(ViewsControlAttachedProperties), "CornerRadius"), v), null, null)
                    });
                    Bindings._settingsContent = _return;
                }
                return Bindings._settingsContent;
    		}
		} 
	}
}
