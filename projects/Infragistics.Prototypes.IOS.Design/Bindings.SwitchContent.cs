/*
 * Builds, once, the set of binding definitions that copy a Switch model's state and appearance
 * onto the design Switch control. The SwitchContent getter fills an eleven-slot array. Each slot
 * is a one-way SourceToTarget definition: its source lambda reads a model property through
 * RegisterDependency, and its target action writes a control property through
 * RegisterBoundProperty. The group that wraps the array is cached in a static field, so every
 * caller shares one instance. Several slots change type across the link, such as Color to Brush or
 * string to Style, and none of them passes a converter here.
 */
namespace Infragistics.Prototypes.IOS.Design
{
	using System.CodeDom.Compiler;
	using System.Windows;
	using System.Windows.Media;
	using System.Windows.Markup;
	using System.Linq.Expressions;
	using Infragistics.Models.Data.Bindings;
	using DataModel=Infragistics.Prototypes.IOS.Model;
	using DataType=Infragistics.Prototypes.IOS.Model.Switch;
	using DesignControl=Infragistics.Prototypes.IOS.Design.Controls;
	using DesignControlType=Infragistics.Prototypes.IOS.Design.Controls.Switch;
	using Infragistics.Prototypes.Model.Views;
	using Infragistics.Prototypes.Model.Views.Controls;
	using Infragistics.Prototypes.Model.Views.Primitives;

	public static partial class Bindings
	{
		
		#region SwitchContent

		/// <summary>
		/// One-way SourceToTarget bindings from the Switch model to the design Switch control.
		/// </summary>
		public static DataBindingGroup<DataType, DesignControlType> SwitchContent
		{
			// Each RegisterDependency and RegisterBoundProperty call takes a string that pairs the
			// lambda with the property it touches on that side. Renaming a model or control
			// property means updating its string as well.
			get
			{
				// Built on the first read and returned unchanged on every later read.
				if (null == Bindings._switchContent)
				{
					// The size must equal the number of definitions filled in below, indexes 0 to
					// 10. A slot left unassigned stays null.
					DataBindingDefinition[] bindings = new DataBindingDefinition[11];
					// The field is assigned here, before the slots below are filled, so the null
					// check above is already false while the rest of this block runs.
					Bindings._switchContent = new DataBindingGroup<DataType, DesignControlType>(bindings);
					
					// Every definition in this group passes null for sourceObject, target,
					// converter and children. Only the three lambdas and the type arguments differ
					// from slot to slot.
					bindings[0] = DataBindingDefinition.SourceToTarget<DataType, DesignControlType, string, Style>(
						sourceObject: null,
						target: null,
						sourceFunc: (o, e) => e.RegisterDependency<DataType>(o, "Style").Style,
						targetFunc: o => o.Style,
						targetAction: (o, e, v) => e.RegisterBoundProperty<DesignControlType>(o, null, "Style").Style = v,
						converter: null,
						children: null
					);
					
					// The model value is a plain bool and the control takes a nullable bool.
					bindings[1] = DataBindingDefinition.SourceToTarget<DataType, DesignControlType, bool, bool?>(
						sourceObject: null,
						target: null,
						sourceFunc: (o,e) => e.RegisterDependency<DataType>( o, "On" ).On,
						targetFunc: o => o.IsChecked,
						targetAction: (o, e, v) => e.RegisterBoundProperty<DesignControlType>(o, null, "IsChecked").IsChecked = v,
						converter: null,
						children: null
					);
					
					// The font size passes through as a double on both sides, with no scaling in
					// this binding.
					bindings[2] = DataBindingDefinition.SourceToTarget<DataType, DesignControlType, double, double>(
						sourceObject: null,
						target: null,
						sourceFunc: (o, e) => e.RegisterDependency<DataType>(o, "FontSize").FontSize,
						targetFunc: o => o.FontSize,
						targetAction: (o, e, v) => e.RegisterBoundProperty<DesignControlType>(o, null, "FontSize").FontSize = v,
						converter: null,
						children: null
					);
					
					// The model names the font as a string while the control holds a FontFamily
					// object. These lambdas only read and assign, with no parsing of the name.
					bindings[3] = DataBindingDefinition.SourceToTarget<DataType, DesignControlType, string, FontFamily>(
						sourceObject: null,
						target: null,
						sourceFunc: (o,e) => e.RegisterDependency<DataType>( o, "FontFamily" ).FontFamily,
						targetFunc: o => o.FontFamily,
						targetAction: (o, e, v) => e.RegisterBoundProperty<DesignControlType>(o, null, "FontFamily").FontFamily = v,
						converter: null,
						children: null
					);
					
					// The source type is the model's own FontStyle from Model.Views.Controls, not
					// System.Windows.FontStyle. The two share a name but are different types.
					bindings[4] = DataBindingDefinition.SourceToTarget<DataType, DesignControlType, Infragistics.Prototypes.Model.Views.Controls.FontStyle, System.Windows.FontStyle>(
						sourceObject: null,
						target: null,
						sourceFunc: (o,e) => e.RegisterDependency<DataType>( o, "FontStyle" ).FontStyle,
						targetFunc: o => o.FontStyle,
						targetAction: (o, e, v) => e.RegisterBoundProperty<DesignControlType>(o, null, "FontStyle").FontStyle = v,
						converter: null,
						children: null
					);
					
					// FontWeight is derived from the same model FontStyle value as bindings[4], so
					// one model property drives both FontStyle and FontWeight on the control. Both
					// dependencies are keyed on "FontStyle".
					bindings[5] = DataBindingDefinition.SourceToTarget<DataType, DesignControlType, Infragistics.Prototypes.Model.Views.Controls.FontStyle, FontWeight>(
						sourceObject: null,
						target: null,
						sourceFunc: (o,e) => e.RegisterDependency<DataType>( o, "FontStyle" ).FontStyle,
						targetFunc: o => o.FontWeight,
						targetAction: (o, e, v) => e.RegisterBoundProperty<DesignControlType>(o, null, "FontWeight").FontWeight = v,
						converter: null,
						children: null
					);
					
					// The model's "on" colours map to the control's plain Foreground and
					// Background, while the off foreground has its own OffForeground property.
					bindings[6] = DataBindingDefinition.SourceToTarget<DataType, DesignControlType, System.Windows.Media.Color, Brush>(
						sourceObject: null,
						target: null,
						sourceFunc: (o,e) => e.RegisterDependency<DataType>( o, "OnForeground" ).OnForeground,
						targetFunc: o => o.Foreground,
						targetAction: (o, e, v) => e.RegisterBoundProperty<DesignControlType>(o, null, "Foreground").Foreground = v,
						converter: null,
						children: null
					);
					
					// This slot is registered on OnBackground, so a change to the model's on-state
					// background re-evaluates the control's Background. No slot in this group
					// feeds Background from any other model property.
					bindings[7] = DataBindingDefinition.SourceToTarget<DataType, DesignControlType, System.Windows.Media.Color, Brush>(
						sourceObject: null,
						target: null,
						sourceFunc: (o,e) => e.RegisterDependency<DataType>( o, "OnBackground" ).OnBackground,
						targetFunc: o => o.Background,
						targetAction: (o, e, v) => e.RegisterBoundProperty<DesignControlType>(o, null, "Background").Background = v,
						converter: null,
						children: null
					);
					
					// Unlike slots 6 and 7, this slot keeps the same property name on both the
					// model and the control side.
					bindings[8] = DataBindingDefinition.SourceToTarget<DataType, DesignControlType, System.Windows.Media.Color, Brush>(
						sourceObject: null,
						target: null,
						sourceFunc: (o,e) => e.RegisterDependency<DataType>( o, "OffForeground" ).OffForeground,
						targetFunc: o => o.OffForeground,
						targetAction: (o, e, v) => e.RegisterBoundProperty<DesignControlType>(o, null, "OffForeground").OffForeground = v,
						converter: null,
						children: null
					);
					
					// OnText feeds CheckedText and OffText below feeds UncheckedText, following
					// the On to IsChecked pairing in bindings[1].
					bindings[9] = DataBindingDefinition.SourceToTarget<DataType, DesignControlType, string, string>(
						sourceObject: null,
						target: null,
						sourceFunc: (o,e) => e.RegisterDependency<DataType>( o, "OnText" ).OnText,
						targetFunc: o => o.CheckedText,
						targetAction: (o, e, v) => e.RegisterBoundProperty<DesignControlType>(o, null, "CheckedText").CheckedText = v,
						converter: null,
						children: null
					);
					
					// Index 10 is the last slot and fills the array exactly. Adding a binding
					// means growing the array first, or the new assignment throws
					// IndexOutOfRangeException.
					bindings[10] = DataBindingDefinition.SourceToTarget<DataType, DesignControlType, string, string>(
						sourceObject: null,
						target: null,
						sourceFunc: (o,e) => e.RegisterDependency<DataType>( o, "OffText" ).OffText,
						targetFunc: o => o.UncheckedText,
						targetAction: (o, e, v) => e.RegisterBoundProperty<DesignControlType>(o, null, "UncheckedText").UncheckedText = v,
						converter: null,
						children: null
					);
					
				}
				// Returns the cached group, which is the same instance for every caller after the
				// first read.
				return Bindings._switchContent;
			}
		}

		#endregion
	}
}
