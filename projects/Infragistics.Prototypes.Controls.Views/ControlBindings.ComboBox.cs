#pragma warning disable 1591


namespace Infragistics.Prototypes.Controls.Views.Bindings
{
	using Infragistics.Models.Data.Bindings;
	using Infragistics.Models.Data.Bindings.Evaluation;
	using Infragistics.Models.Data;
	using Infragistics;
	using Infragistics.Prototypes.Model.Views;
	using Infragistics.Prototypes.Model.Views.Controls;
	using System.Windows.Media;
	using System.Windows.Controls;
	using System.Windows;
	using Infragistics.Controls;
	using Infragistics.Controls.Grids.Primitives;
	using Infragistics.Controls.Layouts.Primitives;
	using Infragistics.Controls.Menus.Primitives;
	using InfragisticsSL5.Controls.Grids.XamGrid;
	using InfragisticsSL5.Controls.Menus.XamMenu;
	using Infragistics.Prototypes.Services;
	using Infragistics.Prototypes.Controls;
	using Infragistics.Prototypes.Controls.Views;
	using Infragistics.Models.Presentation;

	/// <summary>
	/// <para>
	/// Provides static/shared members which provide access to data bindings for sources and targets
	/// associated with modeled runtime element types.
	/// </para><para>
	/// Generated automatically with Models.
	/// </para>
	/// </summary>
	public static partial class ControlBindings
	{
		/// <summary>
		/// Declared public, so any caller can read it; the getter does all its work on first read.
		/// </summary>
		public static DataBindingGroup< Infragistics.Prototypes.Model.Views.Controls.ComboBox, CustomComboBox > ComboBoxContent
		{
			get
			{
				// The definitions are built only while the cached field is null; once it is set,
				// this whole block is skipped.
				if (object.ReferenceEquals(_comboBoxContent, null))
				{
					// The size must equal the number of slots filled below (indices 0 to 10).
					// Adding a combo box binding means raising this count and using the next free
					// index.
					DataBindingDefinition[] comboBoxDefinitions = new DataBindingDefinition[11];
					// The group is created with the array before any slot is filled, so every slot
					// below must be assigned before the getter returns.
					_comboBoxContent = new DataBindingGroup< Infragistics.Prototypes.Model.Views.Controls.ComboBox, CustomComboBox >(comboBoxDefinitions);
					// Sized for item slots 0 to 9; a new item binding needs this count raised too.
					DataBindingDefinition[] itemDefinitions = new DataBindingDefinition[10];
					// Built before comboBoxDefinitions[1] because that definition takes this group
					// as its converter.
					DataBindingGroup< Infragistics.Prototypes.Model.Views.Controls.Item, System.Windows.Controls.ComboBoxItem > itemGroup = new DataBindingGroup< Infragistics.Prototypes.Model.Views.Controls.Item, System.Windows.Controls.ComboBoxItem >(itemDefinitions);
					// Source selector (o, e) => o passes the whole model Item, not one of its
					// properties, so each ComboBoxItem's Tag holds the model Item it was built
					// from. It is declared OneTime, unlike the SourceToTarget slots that follow.
					itemDefinitions[0] = DataBindingDefinition.OneTime< Infragistics.Prototypes.Model.Views.Controls.Item, System.Windows.Controls.ComboBoxItem, Infragistics.Prototypes.Model.Views.Controls.Item, object >(
						default(Infragistics.Prototypes.Model.Views.Controls.Item),
						default(System.Windows.Controls.ComboBoxItem),
						(o, e) => o,
						(o) =>(object)(((System.Windows.FrameworkElement)o).Tag),
						(o, e, v) =>((System.Windows.FrameworkElement)e.RegisterBoundProperty< System.Windows.Controls.ComboBoxItem >(o, null, "Tag")).Tag = v,
						null);
					// Source type string and target type Style differ, and the lambdas do no
					// converting. The value is read as a string from the model and written as a
					// Style, so the conversion happens between selector and setter.
					// RegisterDependency names the property read, and RegisterBoundProperty names
					// the property written, before the assignment.
					itemDefinitions[1] = DataBindingDefinition.SourceToTarget< Infragistics.Prototypes.Model.Views.Controls.Item, System.Windows.Controls.ComboBoxItem, string, Style >(
						default(Infragistics.Prototypes.Model.Views.Controls.Item),
						default(System.Windows.Controls.ComboBoxItem),
						(o, e) =>e.RegisterDependency< Infragistics.Prototypes.Model.Views.Controls.Item >(o, "Style").Style,
						(o) =>((System.Windows.FrameworkElement)o).Style,
						(o, e, v) =>((System.Windows.FrameworkElement)e.RegisterBoundProperty< System.Windows.Controls.ComboBoxItem >(o, null, "Style")).Style = v,
						null);
					// Opacity is a double on both sides, so no conversion sits between the model
					// value and UIElement.Opacity.
					itemDefinitions[2] = DataBindingDefinition.SourceToTarget< Infragistics.Prototypes.Model.Views.Controls.Item, System.Windows.Controls.ComboBoxItem, double, double >(
						default(Infragistics.Prototypes.Model.Views.Controls.Item),
						default(System.Windows.Controls.ComboBoxItem),
						(o, e) =>e.RegisterDependency< Infragistics.Prototypes.Model.Views.Controls.Item >(o, "Opacity").Opacity,
						(o) =>((System.Windows.UIElement)o).Opacity,
						(o, e, v) =>((System.Windows.UIElement)e.RegisterBoundProperty< System.Windows.Controls.ComboBoxItem >(o, null, "Opacity")).Opacity = v,
						null);
					// The casts go to ListBoxItem because ComboBoxItem inherits IsSelected from
					// it.
					itemDefinitions[3] = DataBindingDefinition.SourceToTarget< Infragistics.Prototypes.Model.Views.Controls.Item, System.Windows.Controls.ComboBoxItem, bool, bool >(
						default(Infragistics.Prototypes.Model.Views.Controls.Item),
						default(System.Windows.Controls.ComboBoxItem),
						(o, e) =>e.RegisterDependency< Infragistics.Prototypes.Model.Views.Controls.Item >(o, "IsSelected").IsSelected,
						(o) =>((System.Windows.Controls.ListBoxItem)o).IsSelected,
						(o, e, v) =>((System.Windows.Controls.ListBoxItem)e.RegisterBoundProperty< System.Windows.Controls.ComboBoxItem >(o, null, "IsSelected")).IsSelected = v,
						null);
					// Tooltip is an attached property. The owner type CustomAttachedProperties is
					// passed to RegisterBoundProperty in place of null, and the value is set
					// through the static SetTooltip rather than a member assignment.
					itemDefinitions[4] = DataBindingDefinition.SourceToTarget< Infragistics.Prototypes.Model.Views.Controls.Item, System.Windows.Controls.ComboBoxItem, string, string >(
						default(Infragistics.Prototypes.Model.Views.Controls.Item),
						default(System.Windows.Controls.ComboBoxItem),
						(o, e) =>e.RegisterDependency< Infragistics.Prototypes.Model.Views.Controls.Item >(o, "Tooltip").Tooltip,
						(o) =>CustomAttachedProperties.GetTooltip(o),
						(o, e, v) =>CustomAttachedProperties.SetTooltip(e.RegisterBoundProperty< System.Windows.Controls.ComboBoxItem >(o, typeof(CustomAttachedProperties), "Tooltip"), v),
						null);
					// Model Text fills the item's Content, which is typed object, so the target
					// side reads and writes object.
					itemDefinitions[5] = DataBindingDefinition.SourceToTarget< Infragistics.Prototypes.Model.Views.Controls.Item, System.Windows.Controls.ComboBoxItem, string, object >(
						default(Infragistics.Prototypes.Model.Views.Controls.Item),
						default(System.Windows.Controls.ComboBoxItem),
						(o, e) =>e.RegisterDependency< Infragistics.Prototypes.Model.Views.Controls.Item >(o, "Text").Text,
						(o) =>(object)(((System.Windows.Controls.ContentControl)o).Content),
						(o, e, v) =>((System.Windows.Controls.ContentControl)e.RegisterBoundProperty< System.Windows.Controls.ComboBoxItem >(o, null, "Content")).Content = v,
						null);
					// The click action takes only a subscribe delegate, the shared generic
					// ControlClickSubscribe closed over ComboBoxItem.
					itemDefinitions[6] = DataBindingDefinition.SourceAction< System.Windows.Controls.ComboBoxItem >(
						Infragistics.Prototypes.Model.Views.Control.DoClickAction,
						ControlClickSubscribe< System.Windows.Controls.ComboBoxItem >);
					// Same shape as the click slot, using the double-click action and its
					// subscribe helper.
					itemDefinitions[7] = DataBindingDefinition.SourceAction< System.Windows.Controls.ComboBoxItem >(
						Infragistics.Prototypes.Model.Views.Control.DoDoubleClickAction,
						ControlDoubleClickSubscribe< System.Windows.Controls.ComboBoxItem >);
					// Unlike the click slots, mouse-over passes both a subscribe and an
					// unsubscribe lambda, each forwarding to a ComboBoxItem-specific MouseEnter
					// helper.
					itemDefinitions[8] = DataBindingDefinition.SourceAction< System.Windows.Controls.ComboBoxItem >(
						Infragistics.Prototypes.Model.Views.Control.DoMouseOverAction,
						(o, i) =>SubscribeComboBoxItemMouseEnter(o, i),
						(o, i) =>UnsubscribeComboBoxItemMouseEnter(o, i));
					// The mouse-out counterpart of slot 8, pairing MouseLeave subscribe and
					// unsubscribe helpers.
					itemDefinitions[9] = DataBindingDefinition.SourceAction< System.Windows.Controls.ComboBoxItem >(
						Infragistics.Prototypes.Model.Views.Control.DoMouseOutAction,
						(o, i) =>SubscribeComboBoxItemMouseLeave(o, i),
						(o, i) =>UnsubscribeComboBoxItemMouseLeave(o, i));
					// Same string-to-Style shape as item slot 1, applied to the combo box itself.
					comboBoxDefinitions[0] = DataBindingDefinition.SourceToTarget< Infragistics.Prototypes.Model.Views.Controls.ComboBox, CustomComboBox, string, Style >(
						default(Infragistics.Prototypes.Model.Views.Controls.ComboBox),
						default(CustomComboBox),
						(o, e) =>e.RegisterDependency< Infragistics.Prototypes.Model.Views.Controls.ComboBox >(o, "Style").Style,
						(o) =>((System.Windows.FrameworkElement)o).Style,
						(o, e, v) =>((System.Windows.FrameworkElement)e.RegisterBoundProperty< CustomComboBox >(o, null, "Style")).Style = v,
						null);
					// Copies a collection rather than a value. The first selector registers a
					// dependency on the model's Items and returns it. The second registers a
					// dependency on the control's Items plus a bound property, then returns the
					// control's Items. itemGroup converts each model Item into a ComboBoxItem.
					comboBoxDefinitions[1] = DataBindingDefinition.SourceItems< Infragistics.Prototypes.Model.Views.Controls.ComboBox, CustomComboBox >(
						// collectionSelector:
						(o, e) =>e.RegisterDependency< Infragistics.Prototypes.Model.Views.Controls.ComboBox >(o, "Items").Items,
						// targetCollectionSelector:
						(o, e) =>e.RegisterBoundProperty< CustomComboBox >(e.RegisterDependency< CustomComboBox >(o, "Items"), null, "Items").Items,
						converter: itemGroup
					);
					// Hint is declared on CustomComboBox, so it is read and set without a cast to
					// a framework base class.
					comboBoxDefinitions[2] = DataBindingDefinition.SourceToTarget< Infragistics.Prototypes.Model.Views.Controls.ComboBox, CustomComboBox, string, string >(
						default(Infragistics.Prototypes.Model.Views.Controls.ComboBox),
						default(CustomComboBox),
						(o, e) =>e.RegisterDependency< Infragistics.Prototypes.Model.Views.Controls.ComboBox >(o, "Hint").Hint,
						(o) =>((CustomComboBox)o).Hint,
						(o, e, v) =>e.RegisterBoundProperty< CustomComboBox >(o, null, "Hint").Hint = v,
						null);
					// IsOpen is also a CustomComboBox member, copied bool to bool.
					comboBoxDefinitions[3] = DataBindingDefinition.SourceToTarget< Infragistics.Prototypes.Model.Views.Controls.ComboBox, CustomComboBox, bool, bool >(
						default(Infragistics.Prototypes.Model.Views.Controls.ComboBox),
						default(CustomComboBox),
						(o, e) =>e.RegisterDependency< Infragistics.Prototypes.Model.Views.Controls.ComboBox >(o, "IsOpen").IsOpen,
						(o) =>((CustomComboBox)o).IsOpen,
						(o, e, v) =>e.RegisterBoundProperty< CustomComboBox >(o, null, "IsOpen").IsOpen = v,
						null);
					// A model Color is written as a Brush, so the value is converted between the
					// model read and the Foreground assignment.
					comboBoxDefinitions[4] = DataBindingDefinition.SourceToTarget< Infragistics.Prototypes.Model.Views.Controls.ComboBox, CustomComboBox, System.Windows.Media.Color, System.Windows.Media.Brush >(
						default(Infragistics.Prototypes.Model.Views.Controls.ComboBox),
						default(CustomComboBox),
						(o, e) =>e.RegisterDependency< Infragistics.Prototypes.Model.Views.Controls.ComboBox >(o, "Foreground").Foreground,
						(o) =>((System.Windows.Controls.Control)o).Foreground,
						(o, e, v) =>((System.Windows.Controls.Control)e.RegisterBoundProperty< CustomComboBox >(o, null, "Foreground")).Foreground = v,
						null);
					// Same Color-to-Brush shape as Foreground, targeting Background.
					comboBoxDefinitions[5] = DataBindingDefinition.SourceToTarget< Infragistics.Prototypes.Model.Views.Controls.ComboBox, CustomComboBox, System.Windows.Media.Color, System.Windows.Media.Brush >(
						default(Infragistics.Prototypes.Model.Views.Controls.ComboBox),
						default(CustomComboBox),
						(o, e) =>e.RegisterDependency< Infragistics.Prototypes.Model.Views.Controls.ComboBox >(o, "Background").Background,
						(o) =>((System.Windows.Controls.Control)o).Background,
						(o, e, v) =>((System.Windows.Controls.Control)e.RegisterBoundProperty< CustomComboBox >(o, null, "Background")).Background = v,
						null);
					// FontSize passes a double straight through to Control.FontSize.
					comboBoxDefinitions[6] = DataBindingDefinition.SourceToTarget< Infragistics.Prototypes.Model.Views.Controls.ComboBox, CustomComboBox, double, double >(
						default(Infragistics.Prototypes.Model.Views.Controls.ComboBox),
						default(CustomComboBox),
						(o, e) =>e.RegisterDependency< Infragistics.Prototypes.Model.Views.Controls.ComboBox >(o, "FontSize").FontSize,
						(o) =>((System.Windows.Controls.Control)o).FontSize,
						(o, e, v) =>((System.Windows.Controls.Control)e.RegisterBoundProperty< CustomComboBox >(o, null, "FontSize")).FontSize = v,
						null);
					// The names differ on the two sides: model BorderColor drives
					// Control.BorderBrush. The name passed to RegisterBoundProperty is the
					// control's "BorderBrush", not the model name.
					comboBoxDefinitions[7] = DataBindingDefinition.SourceToTarget< Infragistics.Prototypes.Model.Views.Controls.ComboBox, CustomComboBox, System.Windows.Media.Color, System.Windows.Media.Brush >(
						default(Infragistics.Prototypes.Model.Views.Controls.ComboBox),
						default(CustomComboBox),
						(o, e) =>e.RegisterDependency< Infragistics.Prototypes.Model.Views.Controls.ComboBox >(o, "BorderColor").BorderColor,
						(o) =>((System.Windows.Controls.Control)o).BorderBrush,
						(o, e, v) =>((System.Windows.Controls.Control)e.RegisterBoundProperty< CustomComboBox >(o, null, "BorderBrush")).BorderBrush = v,
						null);
					// A font family given as a string on the model is written to the control as a
					// FontFamily.
					comboBoxDefinitions[8] = DataBindingDefinition.SourceToTarget< Infragistics.Prototypes.Model.Views.Controls.ComboBox, CustomComboBox, string, System.Windows.Media.FontFamily >(
						default(Infragistics.Prototypes.Model.Views.Controls.ComboBox),
						default(CustomComboBox),
						(o, e) =>e.RegisterDependency< Infragistics.Prototypes.Model.Views.Controls.ComboBox >(o, "FontFamily").FontFamily,
						(o) =>((System.Windows.Controls.Control)o).FontFamily,
						(o, e, v) =>((System.Windows.Controls.Control)e.RegisterBoundProperty< CustomComboBox >(o, null, "FontFamily")).FontFamily = v,
						null);
					// Model FontStyle, not a weight property, drives FontWeight here. Slot 10
					// reads the same model value for FontStyle, so one model setting feeds two
					// control properties.
					comboBoxDefinitions[9] = DataBindingDefinition.SourceToTarget< Infragistics.Prototypes.Model.Views.Controls.ComboBox, CustomComboBox, Infragistics.Prototypes.Model.Views.Controls.FontStyle, System.Windows.FontWeight >(
						default(Infragistics.Prototypes.Model.Views.Controls.ComboBox),
						default(CustomComboBox),
						(o, e) =>e.RegisterDependency< Infragistics.Prototypes.Model.Views.Controls.ComboBox >(o, "FontStyle").FontStyle,
						(o) =>((System.Windows.Controls.Control)o).FontWeight,
						(o, e, v) =>((System.Windows.Controls.Control)e.RegisterBoundProperty< CustomComboBox >(o, null, "FontWeight")).FontWeight = v,
						null);
					// Second use of the model FontStyle, this time written to Control.FontStyle.
					// Editing the model FontStyle should touch both this slot and slot 9.
					comboBoxDefinitions[10] = DataBindingDefinition.SourceToTarget< Infragistics.Prototypes.Model.Views.Controls.ComboBox, CustomComboBox, Infragistics.Prototypes.Model.Views.Controls.FontStyle, System.Windows.FontStyle >(
						default(Infragistics.Prototypes.Model.Views.Controls.ComboBox),
						default(CustomComboBox),
						(o, e) =>e.RegisterDependency< Infragistics.Prototypes.Model.Views.Controls.ComboBox >(o, "FontStyle").FontStyle,
						(o) =>((System.Windows.Controls.Control)o).FontStyle,
						(o, e, v) =>((System.Windows.Controls.Control)e.RegisterBoundProperty< CustomComboBox >(o, null, "FontStyle")).FontStyle = v,
						null);
				}

				// Returns the group cached by the first read; it is not rebuilt afterwards.
				return _comboBoxContent;
			}
		}
	}
}
