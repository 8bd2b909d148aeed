/*
 * Lazily builds and caches a single binding group that maps a Settings model onto a ListView, with
 * Style, Background, border, visibility and corner radius flowing from source to target. The Items
 * collection is mapped through a nested group that turns each ListItem into a ListBoxItem. Every
 * source getter reads its value through e.RegisterDependency with the property name, and every
 * target setter writes through e.RegisterBoundProperty, so the evaluation context is told which
 * properties each binding reads and writes. Attached properties pass their owner type instead of
 * null.
 */
using Infragistics.Models.Data.Bindings;
using Infragistics.Models.Data.Bindings.Evaluation;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Controls.Design.Commons;
using Infragistics.Prototypes.Controls.Views;
using Infragistics.Prototypes.Documents;
using Infragistics.Prototypes.IOS.Model.IOS7;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Models.Presentation;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using ListView = Infragistics.Prototypes.Controls.ListView;

namespace Infragistics.Prototypes.IOS.Design
{
	/// <summary>
	/// Provides static data binding definitions for concrete implementations of the IOS7 GUI elements.
	/// </summary>
	public static partial class BindingsIOS7
	{
		/// <summary>
		/// Gets the data bindings for the SettingsContent class.
		/// </summary>
		public static Infragistics.Models.Data.Bindings.DataBindingGroup<Settings, Infragistics.Prototypes.Controls.ListView> SettingsContent
		{
			// The group is built on the first get, and that same instance is returned to every
			// later caller.
			get
			{
				// A null field means nothing has been built yet; once it is assigned, this branch
				// is skipped.
				if (_settingsContent == null)
				{
					// Some names differ between the two sides: Thickness feeds BorderThickness and
					// BorderColor feeds BorderBrush. Inside the item converter, the ListItem
					// itself (sourceGet returns o) becomes both the Container.Control attached
					// value and the Tag. Tag uses OneTime, while Container.Control uses
					// SourceToTarget. Item Opacity is computed by BindingsHelper from both Opacity
					// and IsVisible, and item Visibility comes from IsVisible through
					// BindingsHelper.CalculateControlVisibility. The ListView's own Visibility, by
					// contrast, takes IsVisible directly with no helper. Item Content passes
					// through the RenderConverter instance returned by DataConverterCatalog.
					// CornerRadius and Container.Control are attached properties, so they are read
					// and written through their static Get/Set methods.
					_settingsContent = new DataBindingGroup<Settings, ListView>(
						DataBindingDefinition.SourceToTarget(
							source: default(Settings), 
							target: default(ListView), 
							sourceGet: (o, e) => e.RegisterDependency(o, "Style").Style, 
							targetGet: o => o.Style, 
							targetSet: (o, e, v) => e.RegisterBoundProperty(o, null, "Style").Style = v),
						DataBindingDefinition.SourceItems<Settings, ListView>(
							sourceGet: (o, e) => e.RegisterDependency(o, "Items").Items, 
							targetGet: (o, e) => e.RegisterBoundProperty(e.RegisterDependency(o, "Items"), null, "Items").Items, 
							converter: new DataBindingGroup<ListItem, ListBoxItem>(
								DataBindingDefinition.SourceToTarget(
									source: default(ListItem), 
									target: default(ListBoxItem), 
									sourceGet: (o, e) => e.RegisterDependency(o, "Style").Style, 
									targetGet: o => o.Style, 
									targetSet: (o, e, v) => e.RegisterBoundProperty(o, null, "Style").Style = v),
								DataBindingDefinition.SourceToTarget(
									source: default(ListItem), 
									target: default(ListBoxItem), 
									sourceGet: (o, e) => o, 
									targetGet: o => Container.GetControl(o), 
									targetSet: (o, e, v) => Container.SetControl(e.RegisterBoundProperty(o, typeof(Container), "Control"), v)),
								DataBindingDefinition.OneTime(
									source: default(ListItem), 
									target: default(ListBoxItem), 
									sourceGet: (o, e) => o, 
									targetGet: o => o.Tag, 
									targetSet: (o, e, v) => e.RegisterBoundProperty(o, null, "Tag").Tag = v),
								DataBindingDefinition.SourceToTarget(
									source: default(ListItem), 
									target: default(ListBoxItem), 
									sourceGet: (o, e) => BindingsHelper.CalculateControlOpacity(e.RegisterDependency(o, "Opacity").Opacity, e.RegisterDependency(o, "IsVisible").IsVisible, e), 
									targetGet: o => o.Opacity, 
									targetSet: (o, e, v) => e.RegisterBoundProperty(o, null, "Opacity").Opacity = v),
								DataBindingDefinition.SourceToTarget(
									source: default(ListItem), 
									target: default(ListBoxItem), 
									sourceGet: (o, e) => BindingsHelper.CalculateControlVisibility(e.RegisterDependency(o, "IsVisible").IsVisible, e), 
									targetGet: o => o.Visibility, 
									targetSet: (o, e, v) => e.RegisterBoundProperty(o, null, "Visibility").Visibility = v),
								DataBindingDefinition.SourceToTarget(
									source: default(ListItem), 
									target: default(ListBoxItem), 
									sourceGet: (o, e) => e.RegisterDependency(o, "Content").Content, 
									targetGet: o => o.Content, 
									targetSet: (o, e, v) => e.RegisterBoundProperty(o, null, "Content").Content = v, 
									converter: DataConverterCatalog.GetConverterInstance(typeof(RenderConverter))))),
						DataBindingDefinition.SourceToTarget(
							source: default(Settings), 
							target: default(ListView), 
							sourceGet: (o, e) => e.RegisterDependency(o, "Background").Background, 
							targetGet: o => o.Background, 
							targetSet: (o, e, v) => e.RegisterBoundProperty(o, null, "Background").Background = v),
						DataBindingDefinition.SourceToTarget(
							source: default(Settings), 
							target: default(ListView), 
							sourceGet: (o, e) => e.RegisterDependency(o, "Thickness").Thickness, 
							targetGet: o => o.BorderThickness, 
							targetSet: (o, e, v) => e.RegisterBoundProperty(o, null, "BorderThickness").BorderThickness = v),
						DataBindingDefinition.SourceToTarget(
							source: default(Settings), 
							target: default(ListView), 
							sourceGet: (o, e) => e.RegisterDependency(o, "BorderColor").BorderColor, 
							targetGet: o => o.BorderBrush, 
							targetSet: (o, e, v) => e.RegisterBoundProperty(o, null, "BorderBrush").BorderBrush = v),
						DataBindingDefinition.SourceToTarget(
							source: default(Settings), 
							target: default(ListView), 
							sourceGet: (o, e) => e.RegisterDependency(o, "IsVisible").IsVisible, 
							targetGet: o => o.Visibility, 
							targetSet: (o, e, v) => e.RegisterBoundProperty(o, null, "Visibility").Visibility = v),
						DataBindingDefinition.SourceToTarget(
							source: default(Settings), 
							target: default(ListView), 
							sourceGet: (o, e) => e.RegisterDependency(o, "CornerRadius").CornerRadius, 
							targetGet: o => ViewsControlAttachedProperties.GetCornerRadius(o), 
							targetSet: (o, e, v) => ViewsControlAttachedProperties.SetCornerRadius(e.RegisterBoundProperty(o, typeof(ViewsControlAttachedProperties), "CornerRadius"), v)));
				}
				
				// Callers all receive the same cached group rather than a new copy, so it is
				// shared across every use.
				return _settingsContent;
			}
		}
	}
}
