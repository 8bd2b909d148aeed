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
			get
			{
				// Built on the first read and returned unchanged on every later read.
				if (null == Bindings._switchContent)
				{
					// The size must equal the number of definitions filled in below, indexes 0 to
					// 10. A slot left unassigned stays null.
					DataBindingDefinition[] bindings = new DataBindingDefinition[11];
					Bindings._switchContent = new DataBindingGroup<DataType, DesignControlType>(bindings);
					
					bindings[0] = DataBindingDefinition.SourceToTarget<DataType, DesignControlType, string, Style>(
						dataSource: null,
						designTarget: null,
						getDataValue: (o, e) => e.RegisterDependency<DataType>(o, "Style").Style,
						getDesignValue: o => o.Style,
						setDesignValue: (o, e, v) => e.RegisterBoundProperty<DesignControlType>(o, null, "Style").Style = v,
						converter: null,
						relatedBindings: null
					);
					
					// The model value is a plain bool and the control takes a nullable bool.
					bindings[1] = DataBindingDefinition.SourceToTarget<DataType, DesignControlType, bool, bool?>(
						dataSource: null,
						designTarget: null,
						getDataValue: (o,e) => e.RegisterDependency<DataType>( o, "On" ).On,
						getDesignValue: o => o.IsChecked,
						setDesignValue: (o, e, v) => e.RegisterBoundProperty<DesignControlType>(o, null, "IsChecked").IsChecked = v,
						converter: null,
						relatedBindings: null
					);
					
					bindings[2] = DataBindingDefinition.SourceToTarget<DataType, DesignControlType, double, double>(
						dataSource: null,
						designTarget: null,
						getDataValue: (o, e) => e.RegisterDependency<DataType>(o, "FontSize").FontSize,
						getDesignValue: o => o.FontSize,
						setDesignValue: (o, e, v) => e.RegisterBoundProperty<DesignControlType>(o, null, "FontSize").FontSize = v,
						converter: null,
						relatedBindings: null
					);
					
					bindings[3] = DataBindingDefinition.SourceToTarget<DataType, DesignControlType, string, FontFamily>(
						dataSource: null,
						designTarget: null,
						getDataValue: (o,e) => e.RegisterDependency<DataType>( o, "FontFamily" ).FontFamily,
						getDesignValue: o => o.FontFamily,
						setDesignValue: (o, e, v) => e.RegisterBoundProperty<DesignControlType>(o, null, "FontFamily").FontFamily = v,
						converter: null,
						relatedBindings: null
					);
					
					bindings[4] = DataBindingDefinition.SourceToTarget<DataType, DesignControlType, Infragistics.Prototypes.Model.Views.Controls.FontStyle, System.Windows.FontStyle>(
						dataSource: null,
						designTarget: null,
						getDataValue: (o,e) => e.RegisterDependency<DataType>( o, "FontStyle" ).FontStyle,
						getDesignValue: o => o.FontStyle,
						setDesignValue: (o, e, v) => e.RegisterBoundProperty<DesignControlType>(o, null, "FontStyle").FontStyle = v,
						converter: null,
						relatedBindings: null
					);
					
					// FontWeight is derived from the same model FontStyle value as bindings[4], so
					// one model property drives both FontStyle and FontWeight on the control. Both
					// dependencies are keyed on "FontStyle".
					bindings[5] = DataBindingDefinition.SourceToTarget<DataType, DesignControlType, Infragistics.Prototypes.Model.Views.Controls.FontStyle, FontWeight>(
						dataSource: null,
						designTarget: null,
						getDataValue: (o,e) => e.RegisterDependency<DataType>( o, "FontStyle" ).FontStyle,
						getDesignValue: o => o.FontWeight,
						setDesignValue: (o, e, v) => e.RegisterBoundProperty<DesignControlType>(o, null, "FontWeight").FontWeight = v,
						converter: null,
						relatedBindings: null
					);
					
					// The model's "on" colours map to the control's plain Foreground and
					// Background, while the off foreground has its own OffForeground property.
					bindings[6] = DataBindingDefinition.SourceToTarget<DataType, DesignControlType, Infragistics.Prototypes.Model.Views.Primitives.Color, Brush>(
						dataSource: null,
						designTarget: null,
						getDataValue: (o,e) => e.RegisterDependency<DataType>( o, "OnForeground" ).OnForeground,
						getDesignValue: o => o.Foreground,
						setDesignValue: (o, e, v) => e.RegisterBoundProperty<DesignControlType>(o, null, "Foreground").Foreground = v,
						converter: null,
						relatedBindings: null
					);
					
					bindings[7] = DataBindingDefinition.SourceToTarget<DataType, DesignControlType, Infragistics.Prototypes.Model.Views.Primitives.Color, Brush>(
						dataSource: null,
						designTarget: null,
						getDataValue: (o,e) => e.RegisterDependency<DataType>( o, "OnBackground" ).OnBackground,
						getDesignValue: o => o.Background,
						setDesignValue: (o, e, v) => e.RegisterBoundProperty<DesignControlType>(o, null, "Background").Background = v,
						converter: null,
						relatedBindings: null
					);
					
					bindings[8] = DataBindingDefinition.SourceToTarget<DataType, DesignControlType, Infragistics.Prototypes.Model.Views.Primitives.Color, Brush>(
						dataSource: null,
						designTarget: null,
						getDataValue: (o,e) => e.RegisterDependency<DataType>( o, "OffForeground" ).OffForeground,
						getDesignValue: o => o.OffForeground,
						setDesignValue: (o, e, v) => e.RegisterBoundProperty<DesignControlType>(o, null, "OffForeground").OffForeground = v,
						converter: null,
						relatedBindings: null
					);
					
					// OnText feeds CheckedText and OffText below feeds UncheckedText, following
					// the On to IsChecked pairing in bindings[1].
					bindings[9] = DataBindingDefinition.SourceToTarget<DataType, DesignControlType, string, string>(
						dataSource: null,
						designTarget: null,
						getDataValue: (o,e) => e.RegisterDependency<DataType>( o, "OnText" ).OnText,
						getDesignValue: o => o.CheckedText,
						setDesignValue: (o, e, v) => e.RegisterBoundProperty<DesignControlType>(o, null, "CheckedText").CheckedText = v,
						converter: null,
						relatedBindings: null
					);
					
					bindings[10] = DataBindingDefinition.SourceToTarget<DataType, DesignControlType, string, string>(
						dataSource: null,
						designTarget: null,
						getDataValue: (o,e) => e.RegisterDependency<DataType>( o, "OffText" ).OffText,
						getDesignValue: o => o.UncheckedText,
						setDesignValue: (o, e, v) => e.RegisterBoundProperty<DesignControlType>(o, null, "UncheckedText").UncheckedText = v,
						converter: null,
						relatedBindings: null
					);
					
				}
				return Bindings._switchContent;
			}
		}

		#endregion
	}
}
