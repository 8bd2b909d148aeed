/*
 * Lazily builds and caches the binding group that renders an IOS7 Picker model as a Label, showing
 * the selected item's text with the picker's style, foreground, font and alignment. Each
 * definition is written out in full, with block-bodied lambdas and explicit casts of the model to
 * the type each property is read from. The converter and nested-definition arguments are passed as
 * typed nulls. The text binding alone walks from the picker into a child object, guarding the
 * selected item through e.Validate before reading it. The group is created on the first read of
 * PickerContent and reused afterwards.
 */
using Infragistics.Prototypes.IOS.Model;
using Infragistics.Prototypes.IOS.Model.IOS7;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Media;

namespace Infragistics.Prototypes.IOS.Design
{
	public static partial class BindingsIOS7
	{
		/// <summary>
		/// Cache for the picker group, null until PickerContent is first read.
		/// </summary>
		private static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.Picker, Infragistics.Prototypes.Controls.Label> _pickerContent;
		public static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.Picker, Infragistics.Prototypes.Controls.Label> PickerContent
		{
			get
			{
				if (_pickerContent == null)
				{
					// Eight slots, matching bindings[0] to bindings[7]; a new binding needs a
					// larger array, and an unfilled slot stays null.
					Infragistics.Models.Data.Bindings.DataBindingDefinition[] bindings = new Infragistics.Models.Data.Bindings.DataBindingDefinition[8];
					// The group is created around the array before the slots are assigned below.
					_pickerContent = new Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.Picker, Infragistics.Prototypes.Controls.Label>(bindings);
					// The picker's Style, typed string, is read through the Model.Views.Control
					// base type and written to the Label's FrameworkElement.Style.
					bindings[0] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.IOS7.Picker, Infragistics.Prototypes.Controls.Label, string, System.Windows.Style>
						(
							null,
							null,
							(o, e) =>
							{
								return ((Infragistics.Prototypes.Model.Views.Control)e.RegisterDependency<Infragistics.Prototypes.IOS.Model.IOS7.Picker>(o, "Style")).Style;
							},
							(o) =>
							{
								return ((System.Windows.FrameworkElement)o).Style;
							},
							(o, e, v) =>
							{
								((System.Windows.FrameworkElement)e.RegisterBoundProperty<Infragistics.Prototypes.Controls.Label>(o, null, "Style")).Style = (System.Windows.Style)v;
							},
							(Infragistics.Models.Data.Bindings.IDataConverter)null,
							(Infragistics.Models.Data.Bindings.DataBindingDefinition[])null
						);
					// The text lies two levels deep: the picker's SelectedItem, then that
					// PickerItem's Text, so dependencies are registered on both objects.
					bindings[1] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.IOS7.Picker, Infragistics.Prototypes.Controls.Label, string, string>
						(
							null,
							null,
							(o, e) =>
							{
								// The first argument is the guard. && short-circuits, so with a
								// null picker RegisterDependency is never called and the guard is
								// false. With a picker but no selection, SelectedItem is
								// registered first and the guard is then false. It is true only
								// when both are set, and it goes to e.Validate together with the
								// picker and the inner reader.
								return e.Validate<Infragistics.Prototypes.IOS.Model.IOS7.Picker, string>
								(
									o != null && ((Infragistics.Prototypes.Model.Views.Controls.ItemsControl<Infragistics.Prototypes.IOS.Model.PickerItem, Infragistics.Prototypes.Model.Views.Controls.ItemEventArgs>)e.RegisterDependency<Infragistics.Prototypes.IOS.Model.IOS7.Picker>(o, "SelectedItem")).SelectedItem != null, o, 
									(o2, e2) =>
									{
										// The inner reader casts o2 back to ItemsControl to reach
										// SelectedItem, then registers "Text" on that PickerItem
										// itself, not on the picker, and reads it through the Item
										// type.
										return ((Infragistics.Prototypes.Model.Views.Controls.Item)e2.RegisterDependency<Infragistics.Prototypes.IOS.Model.PickerItem>(((Infragistics.Prototypes.Model.Views.Controls.ItemsControl<Infragistics.Prototypes.IOS.Model.PickerItem, Infragistics.Prototypes.Model.Views.Controls.ItemEventArgs>)o2).SelectedItem, "Text")).Text;
									}
								);
							},
							(o) =>
							{
								// The current target text is read through the Label type, while
								// the other bindings read through WPF base classes.
								return ((Infragistics.Prototypes.Controls.Label)o).Text;
							},
							(o, e, v) =>
							{
								e.RegisterBoundProperty<Infragistics.Prototypes.Controls.Label>(o, null, "Text").Text = (string)v;
							},
							(Infragistics.Models.Data.Bindings.IDataConverter)null,
							(Infragistics.Models.Data.Bindings.DataBindingDefinition[])null
						);
					bindings[2] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.IOS7.Picker, Infragistics.Prototypes.Controls.Label, System.Windows.Media.Color, System.Windows.Media.Brush>
						(
							null,
							null,
							(o, e) =>
							{
								// Bindings 2 to 6 read the picker through
								// TextItemsControl<PickerItem, ItemEventArgs>, while the selection
								// above is read through ItemsControl; the Color value here feeds a
								// Brush-typed Foreground.
								return ((Infragistics.Prototypes.Model.Views.Controls.TextItemsControl<Infragistics.Prototypes.IOS.Model.PickerItem, Infragistics.Prototypes.Model.Views.Controls.ItemEventArgs>)e.RegisterDependency<Infragistics.Prototypes.IOS.Model.IOS7.Picker>(o, "Foreground")).Foreground;
							},
							(o) =>
							{
								return ((System.Windows.Controls.Control)o).Foreground;
							},
							(o, e, v) =>
							{
								((System.Windows.Controls.Control)e.RegisterBoundProperty<Infragistics.Prototypes.Controls.Label>(o, null, "Foreground")).Foreground = (System.Windows.Media.Brush)v;
							},
							(Infragistics.Models.Data.Bindings.IDataConverter)null,
							(Infragistics.Models.Data.Bindings.DataBindingDefinition[])null
						);
					bindings[3] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.IOS7.Picker, Infragistics.Prototypes.Controls.Label, double, double>
						(
							null,
							null,
							(o, e) =>
							{
								return ((Infragistics.Prototypes.Model.Views.Controls.TextItemsControl<Infragistics.Prototypes.IOS.Model.PickerItem, Infragistics.Prototypes.Model.Views.Controls.ItemEventArgs>)e.RegisterDependency<Infragistics.Prototypes.IOS.Model.IOS7.Picker>(o, "FontSize")).FontSize;
							},
							(o) =>
							{
								return ((System.Windows.Controls.Control)o).FontSize;
							},
							(o, e, v) =>
							{
								((System.Windows.Controls.Control)e.RegisterBoundProperty<Infragistics.Prototypes.Controls.Label>(o, null, "FontSize")).FontSize = (double)v;
							},
							(Infragistics.Models.Data.Bindings.IDataConverter)null,
							(Infragistics.Models.Data.Bindings.DataBindingDefinition[])null
						);
					bindings[4] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.IOS7.Picker, Infragistics.Prototypes.Controls.Label, string, System.Windows.Media.FontFamily>
						(
							null,
							null,
							(o, e) =>
							{
								return ((Infragistics.Prototypes.Model.Views.Controls.TextItemsControl<Infragistics.Prototypes.IOS.Model.PickerItem, Infragistics.Prototypes.Model.Views.Controls.ItemEventArgs>)e.RegisterDependency<Infragistics.Prototypes.IOS.Model.IOS7.Picker>(o, "FontFamily")).FontFamily;
							},
							(o) =>
							{
								return ((System.Windows.Controls.Control)o).FontFamily;
							},
							(o, e, v) =>
							{
								((System.Windows.Controls.Control)e.RegisterBoundProperty<Infragistics.Prototypes.Controls.Label>(o, null, "FontFamily")).FontFamily = (System.Windows.Media.FontFamily)v;
							},
							(Infragistics.Models.Data.Bindings.IDataConverter)null,
							(Infragistics.Models.Data.Bindings.DataBindingDefinition[])null
						);
					// Bindings 5 and 6 both read the picker's FontStyle. This one writes
					// FontWeight and the next FontStyle, so one model value sets both.
					bindings[5] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.IOS7.Picker, Infragistics.Prototypes.Controls.Label, Infragistics.Prototypes.Model.Views.Controls.FontStyle, System.Windows.FontWeight>
						(
							null,
							null,
							(o, e) =>
							{
								return ((Infragistics.Prototypes.Model.Views.Controls.TextItemsControl<Infragistics.Prototypes.IOS.Model.PickerItem, Infragistics.Prototypes.Model.Views.Controls.ItemEventArgs>)e.RegisterDependency<Infragistics.Prototypes.IOS.Model.IOS7.Picker>(o, "FontStyle")).FontStyle;
							},
							(o) =>
							{
								return ((System.Windows.Controls.Control)o).FontWeight;
							},
							(o, e, v) =>
							{
								((System.Windows.Controls.Control)e.RegisterBoundProperty<Infragistics.Prototypes.Controls.Label>(o, null, "FontWeight")).FontWeight = (System.Windows.FontWeight)v;
							},
							(Infragistics.Models.Data.Bindings.IDataConverter)null,
							(Infragistics.Models.Data.Bindings.DataBindingDefinition[])null
						);
					bindings[6] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.IOS7.Picker, Infragistics.Prototypes.Controls.Label, Infragistics.Prototypes.Model.Views.Controls.FontStyle, System.Windows.FontStyle>
						(
							null,
							null,
							(o, e) =>
							{
								return ((Infragistics.Prototypes.Model.Views.Controls.TextItemsControl<Infragistics.Prototypes.IOS.Model.PickerItem, Infragistics.Prototypes.Model.Views.Controls.ItemEventArgs>)e.RegisterDependency<Infragistics.Prototypes.IOS.Model.IOS7.Picker>(o, "FontStyle")).FontStyle;
							},
							(o) =>
							{
								return ((System.Windows.Controls.Control)o).FontStyle;
							},
							(o, e, v) =>
							{
								((System.Windows.Controls.Control)e.RegisterBoundProperty<Infragistics.Prototypes.Controls.Label>(o, null, "FontStyle")).FontStyle = (System.Windows.FontStyle)v;
							},
							(Infragistics.Models.Data.Bindings.IDataConverter)null,
							(Infragistics.Models.Data.Bindings.DataBindingDefinition[])null
						);
					// The model's property is Align while the Label's is TextAlignment; the
					// dependency string and the bound-property string each follow the name on its
					// own side.
					bindings[7] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.IOS7.Picker, Infragistics.Prototypes.Controls.Label, System.Windows.TextAlignment, System.Windows.TextAlignment>
						(
							null,
							null,
							(o, e) =>
							{
								// Align is read after casting to
								// Infragistics.Prototypes.IOS.Model.Picker.
								return ((Infragistics.Prototypes.IOS.Model.Picker)e.RegisterDependency<Infragistics.Prototypes.IOS.Model.IOS7.Picker>(o, "Align")).Align;
							},
							(o) =>
							{
								return ((Infragistics.Prototypes.Controls.Label)o).TextAlignment;
							},
							(o, e, v) =>
							{
								e.RegisterBoundProperty<Infragistics.Prototypes.Controls.Label>(o, null, "TextAlignment").TextAlignment = (System.Windows.TextAlignment)v;
							},
							(Infragistics.Models.Data.Bindings.IDataConverter)null,
							(Infragistics.Models.Data.Bindings.DataBindingDefinition[])null
						);
				}
				// Later reads return this cached group without building the bindings again.
				return _pickerContent;
			}
		}
	}
}
