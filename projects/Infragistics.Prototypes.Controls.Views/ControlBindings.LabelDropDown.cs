/*
 * Defines the binding table that copies a model LabelDropDown's values onto the LabelDropDown
 * control, built once and cached in a static field. Each scalar entry pairs a source reader, a
 * target reader and a target writer. The source reader registers a named dependency on the model
 * before reading it. The writer registers the named control property as bound before assigning it.
 * The model's Commands collection is bound to the control's Items through a nested group. That
 * group maps each DropDownCommand's Text onto a LabelDropDownItem's Content. It also ties
 * DoClickAction to the item's click through SubscribeLabelDropDownItemClick and
 * UnsubscribeLabelDropDownItemClick.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Bindings;

namespace Infragistics.Prototypes.Controls.Views.Bindings
{
	/// <summary>
	/// Container class for strongly-typed data bindings by source/destination types.
	/// </summary>
	public static partial class ControlBindings
	{
		#region Convenience Properties

		/// <summary>
		/// Gets the data bindings for LabelDropDown to LabelDropDown.
		/// </summary>
		public static DataBindingGroup<Infragistics.Prototypes.Model.Views.Controls.LabelDropDown, Infragistics.Prototypes.Controls.LabelDropDown> LabelDropDownContent
		{
			// Nine scalar entries are built: Style, Text, Foreground, FontSize, FontFamily, three
			// from FontStyle, and Align. The source FontStyle is registered and read three times.
			// It feeds the control's FontWeight, FontStyle and TextDecorations, so a change to
			// that one model property touches all three targets. Source and target types differ in
			// several entries, such as Color to Brush and string to FontFamily. Every writer
			// passes default(Type), a null Type, to RegisterBoundProperty.
			get 
			{
				// The group is created only while the cached field is null, so the first read
				// builds it and later reads reuse that instance. For the Items entry, the target
				// side first registers a dependency on the control's "Items" and then registers
				// that result as the bound property. The scalar writers register the control
				// directly. The nested group's DoClickAction entry names only the item type and
				// the two handler methods, with no value readers.
				if (_labelDropDownContent == null)
					_labelDropDownContent = new DataBindingGroup<Infragistics.Prototypes.Model.Views.Controls.LabelDropDown, Infragistics.Prototypes.Controls.LabelDropDown>(new DataBindingDefinition[] {
						DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.LabelDropDown, Infragistics.Prototypes.Controls.LabelDropDown, String, Style>((o, e) => e.RegisterDependency<Infragistics.Prototypes.Model.Views.Controls.LabelDropDown>(o, "Style").Style, o => o.Style, (o, e, v) => e.RegisterBoundProperty(o, default(Type), "Style").Style = v),
						DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.LabelDropDown, Infragistics.Prototypes.Controls.LabelDropDown, String, String>((o, e) => e.RegisterDependency<Infragistics.Prototypes.Model.Views.Controls.LabelDropDown>(o, "Text").Text, o => o.Text, (o, e, v) => e.RegisterBoundProperty(o, default(Type), "Text").Text = v),
						DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.LabelDropDown, Infragistics.Prototypes.Controls.LabelDropDown, System.Windows.Media.Color, System.Windows.Media.Brush>((o, e) => e.RegisterDependency<Infragistics.Prototypes.Model.Views.Controls.LabelDropDown>(o, "Foreground").Foreground, o => o.Foreground, (o, e, v) => e.RegisterBoundProperty(o, default(Type), "Foreground").Foreground = v),
						DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.LabelDropDown, Infragistics.Prototypes.Controls.LabelDropDown, Double, Double>((o, e) => e.RegisterDependency<Infragistics.Prototypes.Model.Views.Controls.LabelDropDown>(o, "FontSize").FontSize, o => o.FontSize, (o, e, v) => e.RegisterBoundProperty(o, default(Type), "FontSize").FontSize = v),
						DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.LabelDropDown, Infragistics.Prototypes.Controls.LabelDropDown, string, System.Windows.Media.FontFamily>((o, e) => e.RegisterDependency<Infragistics.Prototypes.Model.Views.Controls.LabelDropDown>(o, "FontFamily").FontFamily, o => o.FontFamily, (o, e, v) => e.RegisterBoundProperty(o, default(Type), "FontFamily").FontFamily = v),
						DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.LabelDropDown, Infragistics.Prototypes.Controls.LabelDropDown, Infragistics.Prototypes.Model.Views.Controls.FontStyle, FontWeight>((o, e) => e.RegisterDependency<Infragistics.Prototypes.Model.Views.Controls.LabelDropDown>(o, "FontStyle").FontStyle, o => o.FontWeight, (o, e, v) => e.RegisterBoundProperty(o, default(Type), "FontWeight").FontWeight = v),
						DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.LabelDropDown, Infragistics.Prototypes.Controls.LabelDropDown, Infragistics.Prototypes.Model.Views.Controls.FontStyle, System.Windows.FontStyle>((o, e) => e.RegisterDependency<Infragistics.Prototypes.Model.Views.Controls.LabelDropDown>(o, "FontStyle").FontStyle, o => o.FontStyle, (o, e, v) => e.RegisterBoundProperty(o, default(Type), "FontStyle").FontStyle = v),
						DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.LabelDropDown, Infragistics.Prototypes.Controls.LabelDropDown, Infragistics.Prototypes.Model.Views.Controls.FontStyle, TextDecorationCollection>((o, e) => e.RegisterDependency<Infragistics.Prototypes.Model.Views.Controls.LabelDropDown>(o, "FontStyle").FontStyle, o => o.TextDecorations, (o, e, v) => e.RegisterBoundProperty(o, default(Type), "TextDecorations").TextDecorations = v),
						DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.LabelDropDown, Infragistics.Prototypes.Controls.LabelDropDown, TextAlignment, TextAlignment>((o, e) => e.RegisterDependency<Infragistics.Prototypes.Model.Views.Controls.LabelDropDown>(o, "Align").Align, o => o.TextAlignment, (o, e, v) => e.RegisterBoundProperty(o, default(Type), "TextAlignment").TextAlignment = v),
						DataBindingDefinition.SourceItems<Infragistics.Prototypes.Model.Views.Controls.LabelDropDown, Infragistics.Prototypes.Controls.LabelDropDown>((o, e) => e.RegisterDependency<Infragistics.Prototypes.Model.Views.Controls.LabelDropDown>(o, "Commands").Commands, (o, e) => e.RegisterBoundProperty(e.RegisterDependency<Infragistics.Prototypes.Controls.LabelDropDown>(o, "Items"), default(Type), "Items").Items, new DataBindingGroup<Infragistics.Prototypes.Model.Views.Controls.DropDownCommand, Infragistics.Prototypes.Controls.LabelDropDownItem>(new DataBindingDefinition[] {
							DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.DropDownCommand, Infragistics.Prototypes.Controls.LabelDropDownItem, String, Object>((o, e) => e.RegisterDependency<Infragistics.Prototypes.Model.Views.Controls.DropDownCommand>(o, "Text").Text, o => o.Content, (o, e, v) => e.RegisterBoundProperty(o, default(Type), "Content").Content = v),
							DataBindingDefinition.SourceAction<Infragistics.Prototypes.Controls.LabelDropDownItem>(Infragistics.Prototypes.Model.Views.Control.DoClickAction, SubscribeLabelDropDownItemClick, UnsubscribeLabelDropDownItemClick),
						})),
					});
				// After the first read this is the same cached group, so every caller shares one
				// set of binding definitions.
				return _labelDropDownContent;
			}
		}

		#endregion
	}
}
