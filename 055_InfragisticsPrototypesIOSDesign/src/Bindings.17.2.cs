/*
 * Defines, as one lazily built and cached binding group, how a ContentList model maps onto a
 * WPF-based ListView. Each definition pairs a source getter, a target getter, a target setter and
 * an optional converter. The list-level definitions carry Style, Background, border thickness,
 * border color, visibility and corner radius. A nested item group maps each ListItem onto a
 * ListBoxItem, covering its style, its container link, Tag, opacity, visibility and rendered
 * content.
 */
using Infragistics.Prototypes.Controls.Design.Commons;

namespace Infragistics.Prototypes.IOS.Design
{

    public static partial class Bindings
    {
		/// <summary>
		/// Backing field for ContentListContent; it stays null until the first get builds the
		/// group.
		/// </summary>
		private static Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.ContentList, Infragistics.Prototypes.Controls.ListView> _contentListContent;
		
		public static Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.ContentList, Infragistics.Prototypes.Controls.ListView> ContentListContent
		{
			get
			{
				// The whole definition tree is built on the first read only; every later read
				// returns the same cached instance.
				if (_contentListContent == null)
				{
					// The typed null arguments in each definition below carry only the source and
					// target types; no object is read from them.
					_contentListContent = new Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.ContentList, Infragistics.Prototypes.Controls.ListView>(
						Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget(
							(Infragistics.Prototypes.IOS.Model.ContentList)null,
							(Infragistics.Prototypes.Controls.ListView)null,
							(o, e) => 
							{
								
								// Source side: the source object and the property name are passed
								// to RegisterDependency, and its result is cast to the model
								// Control so Style can be read.
								return ((Infragistics.Prototypes.Model.Views.Control)e.RegisterDependency(o, "Style")).Style;
								
							},
							o => 
							{
								
								return o.Style;
								
							},
							(o, e, v) => 
							{
								
								// Target setter: RegisterBoundProperty receives the target and the
								// property name and returns the object whose Style is then
								// assigned.
								e.RegisterBoundProperty(o, null, "Style").Style = v;
								
							},
							null),
						Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceItems(
							(o, e) => 
							{
								
								// Item source: the model's Items collection, read after the
								// "Items" dependency is registered.
								return ((Infragistics.Prototypes.Model.Views.Controls.ItemsControl<Infragistics.Prototypes.Model.Views.Controls.ListItem, Infragistics.Prototypes.Model.Views.Controls.ListItemEventArgs>)e.RegisterDependency(o, "Items")).Items;
								
							},
							(o, e) => 
							{
								
								// Target items: Items is read from the object that
								// RegisterBoundProperty returns, and that call in turn receives
								// the result of RegisterDependency on the ListView.
								return e.RegisterBoundProperty(e.RegisterDependency(o, "Items"), null, "Items").Items;
								
							},
							new Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.Model.Views.Controls.ListItem, System.Windows.Controls.ListBoxItem>(
								Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget(
									(Infragistics.Prototypes.Model.Views.Controls.ListItem)null,
									(System.Windows.Controls.ListBoxItem)null,
									(o, e) => 
									{
										
										return ((Infragistics.Prototypes.Model.Views.Control)e.RegisterDependency(o, "Style")).Style;
										
									},
									o => 
									{
										
										return o.Style;
										
									},
									(o, e, v) => 
									{
										
										e.RegisterBoundProperty(o, null, "Style").Style = v;
										
									},
									null),
								Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget(
									(Infragistics.Prototypes.Model.Views.Controls.ListItem)null,
									(System.Windows.Controls.ListBoxItem)null,
									(o, e) => 
									{
										
										// The source value is the ListItem itself, not one of its
										// properties.
										return o;
										
									},
									o => 
									{
										
										// Target getter reads the Container.Control attached
										// property from the ListBoxItem.
										return Infragistics.Prototypes.Controls.Container.GetControl(o);
										
									},
									(o, e, v) => 
									{
										
										// Unlike the plain property setters, which pass null, this
										// call passes typeof(Container) because Control is an
										// attached property that Container owns.
										Infragistics.Prototypes.Controls.Container.SetControl(e.RegisterBoundProperty(o, typeof(Infragistics.Prototypes.Controls.Container), "Control"), v);
										
									},
									null),
								Infragistics.Models.Data.Bindings.DataBindingDefinition.OneTime(
									(Infragistics.Prototypes.Model.Views.Controls.ListItem)null,
									(System.Windows.Controls.ListBoxItem)null,
									(o, e) => 
									{
										
										// As with the container link, the source value for Tag is
										// the ListItem itself.
										return o;
										
									},
									o => 
									{
										
										return o.Tag;
										
									},
									(o, e, v) => 
									{
										
										e.RegisterBoundProperty(o, null, "Tag").Tag = v;
										
									},
									null),
								Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget(
									(Infragistics.Prototypes.Model.Views.Controls.ListItem)null,
									(System.Windows.Controls.ListBoxItem)null,
									(o, e) => 
									{
										
										// Opacity is not copied directly: BindingsHelper combines
										// the model's Opacity and IsVisible, and it also receives
										// e, so a change to either registered property feeds the
										// same value.
										return Infragistics.Prototypes.Controls.Views.BindingsHelper.CalculateControlOpacity(((Infragistics.Prototypes.Model.Views.Control)e.RegisterDependency(o, "Opacity")).Opacity, ((Infragistics.Prototypes.Model.Views.Control)e.RegisterDependency(o, "IsVisible")).IsVisible, e);
										
									},
									o => 
									{
										
										return o.Opacity;
										
									},
									(o, e, v) => 
									{
										
										e.RegisterBoundProperty(o, null, "Opacity").Opacity = v;
										
									},
									null),
								Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget(
									(Infragistics.Prototypes.Model.Views.Controls.ListItem)null,
									(System.Windows.Controls.ListBoxItem)null,
									(o, e) => 
									{
										
										// Item visibility is derived from IsVisible through
										// BindingsHelper, not copied.
										return Infragistics.Prototypes.Controls.Views.BindingsHelper.CalculateControlVisibility(((Infragistics.Prototypes.Model.Views.Control)e.RegisterDependency(o, "IsVisible")).IsVisible, e);
										
									},
									o => 
									{
										
										return o.Visibility;
										
									},
									(o, e, v) => 
									{
										
										e.RegisterBoundProperty(o, null, "Visibility").Visibility = v;
										
									},
									null),
								Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget(
									(Infragistics.Prototypes.Model.Views.Controls.ListItem)null,
									(System.Windows.Controls.ListBoxItem)null,
									(o, e) => 
									{
										
										// The source is cast to ControlItemBase because Content is
										// read from that type.
										return ((Infragistics.Prototypes.Model.Views.Controls.ControlItemBase)e.RegisterDependency(o, "Content")).Content;
										
									},
									o => 
									{
										
										return o.Content;
										
									},
									(o, e, v) => 
									{
										
										// Content is the only definition in this file with a
										// converter: a RenderConverter instance taken from
										// DataConverterCatalog.
										e.RegisterBoundProperty(o, null, "Content").Content = v;
										
									},
									Infragistics.Models.Data.Bindings.DataConverterCatalog.GetConverterInstance(typeof(Infragistics.Models.Presentation.RenderConverter))))),
						Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget(
							(Infragistics.Prototypes.IOS.Model.ContentList)null,
							(Infragistics.Prototypes.Controls.ListView)null,
							(o, e) => 
							{
								
								// Background, Thickness and BorderColor are read from the model
								// List type, not from the base Control.
								return ((Infragistics.Prototypes.Model.Views.Controls.List)e.RegisterDependency(o, "Background")).Background;
								
							},
							o => 
							{
								
								// The target is cast to the WPF Control base type so Background is
								// read and set through it.
								return ((System.Windows.Controls.Control)o).Background;
								
							},
							(o, e, v) => 
							{
								
								((System.Windows.Controls.Control)e.RegisterBoundProperty(o, null, "Background")).Background = v;
								
							},
							null),
						Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget(
							(Infragistics.Prototypes.IOS.Model.ContentList)null,
							(Infragistics.Prototypes.Controls.ListView)null,
							(o, e) => 
							{
								
								// The model property is Thickness, but the target property is
								// BorderThickness.
								return ((Infragistics.Prototypes.Model.Views.Controls.List)e.RegisterDependency(o, "Thickness")).Thickness;
								
							},
							o => 
							{
								
								return ((System.Windows.Controls.Control)o).BorderThickness;
								
							},
							(o, e, v) => 
							{
								
								((System.Windows.Controls.Control)e.RegisterBoundProperty(o, null, "BorderThickness")).BorderThickness = v;
								
							},
							null),
						Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget(
							(Infragistics.Prototypes.IOS.Model.ContentList)null,
							(Infragistics.Prototypes.Controls.ListView)null,
							(o, e) => 
							{
								
								// The model's BorderColor feeds the ListView's BorderBrush.
								return ((Infragistics.Prototypes.Model.Views.Controls.List)e.RegisterDependency(o, "BorderColor")).BorderColor;
								
							},
							o => 
							{
								
								return ((System.Windows.Controls.Control)o).BorderBrush;
								
							},
							(o, e, v) => 
							{
								
								((System.Windows.Controls.Control)e.RegisterBoundProperty(o, null, "BorderBrush")).BorderBrush = v;
								
							},
							null),
						Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget(
							(Infragistics.Prototypes.IOS.Model.ContentList)null,
							(Infragistics.Prototypes.Controls.ListView)null,
							(o, e) => 
							{
								
								// At list level, IsVisible goes to Visibility without the
								// BindingsHelper step that the items use.
								return ((Infragistics.Prototypes.Model.Views.Control)e.RegisterDependency(o, "IsVisible")).IsVisible;
								
							},
							o => 
							{
								
								return o.Visibility;
								
							},
							(o, e, v) => 
							{
								
								e.RegisterBoundProperty(o, null, "Visibility").Visibility = v;
								
							},
							null),
						Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget(
							(Infragistics.Prototypes.IOS.Model.ContentList)null,
							(Infragistics.Prototypes.Controls.ListView)null,
							(o, e) => 
							{
								
								// CornerRadius is read from the List model and written to an
								// attached property, not to a ListView property.
								return ((Infragistics.Prototypes.Model.Views.Controls.List)e.RegisterDependency(o, "CornerRadius")).CornerRadius;
								
							},
							o => 
							{
								
								return ViewsControlAttachedProperties.GetCornerRadius(o);
								
							},
							(o, e, v) => 
							{
								
								// As with Container.Control,
								// typeof(ViewsControlAttachedProperties) is passed because that
								// type owns the attached CornerRadius property.
								ViewsControlAttachedProperties.SetCornerRadius(e.RegisterBoundProperty(o, typeof(ViewsControlAttachedProperties), "CornerRadius"), v);
								
							},
							null));
				}
				// Returns the cached group, including on the first call right after it is built.
				return _contentListContent;
			}
		}
    }
}
