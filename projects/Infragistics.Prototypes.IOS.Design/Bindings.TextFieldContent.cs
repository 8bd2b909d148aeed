/*
 * Builds, on first use, one cached group of eleven one-way bindings that copy properties of a
 * TextField model onto a WatermarkedTextBox, and returns that same group on every later access.
 * Each entry pairs a getter that reads a source property and records it as a dependency, a dgetter
 * that reads the target's current value, and a setter that writes the target and records the
 * property it bound. The type arguments name the source object, target object, source value type
 * and target value type in that order.
 */
using System;
using System.ComponentModel;
using System.Windows;
using Infragistics.Models.Data.Bindings;
using Infragistics.Models.Data.Bindings.Evaluation;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.IOS.Model;
using Infragistics.Prototypes.Model.Views.Primitives;
using Infragistics.Prototypes.Controls.Views.Bindings;

namespace Infragistics.Prototypes.IOS.Design
{
	/// <summary> Container for the statically-bound binding groups in this namespace. </summary>
	public static partial class Bindings
	{
		/// <summary> Binding that maps from the model TextField to its respective WatermarkedTextBox visual objects. </summary>
		public static DataBindingGroup<TextField, WatermarkedTextBox> TextFieldContent
		{
			get
			{
				
				// The group is built only while the cached field is null, so the first read pays
				// for construction and later reads return the cached instance.
				if (null == _textFieldContent)
				{
					// The array length must match the entries written below, indexes 0 through 10;
					// a twelfth entry would throw IndexOutOfRangeException, and a smaller count
					// leaves trailing null slots.
					DataBindingDefinition[] bindings = new DataBindingDefinition[11];
					// The group is given the array before its slots are filled and is stored in
					// the field at once.
					_textFieldContent = new DataBindingGroup<TextField, WatermarkedTextBox>(bindings);
					// The source value is typed String while the target property is a Style, as
					// the type arguments show.
					bindings[ 0] = DataBindingDefinition.SourceToTarget<TextField, WatermarkedTextBox, String, System.Windows.Style>(
						null,
						null,
						(o, e) => e.RegisterDependency(o, "Style").Style, // getter
						(o) => o.Style, // dgetter
						(o, e, v) => e.RegisterBoundProperty(o, null, "Style").Style = v, // setter
						null,
						null);
					bindings[ 1] = DataBindingDefinition.SourceToTarget<TextField, WatermarkedTextBox, String, String>(
						null,
						null,
						(o, e) => e.RegisterDependency(o, "Text").Text, // getter
						(o) => o.Text, // dgetter
						(o, e, v) => e.RegisterBoundProperty(o, null, "Text").Text = v, // setter
						null,
						null);
					bindings[ 2] = DataBindingDefinition.SourceToTarget<TextField, WatermarkedTextBox, String, Object>(
						null,
						null,
						(o, e) => e.RegisterDependency(o, "WatermarkText").WatermarkText, // getter
						(o) => o.WatermarkText, // dgetter
						(o, e, v) => e.RegisterBoundProperty(o, null, "WatermarkText").WatermarkText = v, // setter
						null,
						null);
					// The getter registers both IsEnabled and Foreground as dependencies, so a
					// change to either one re-runs CalculateBorderColor for the target Foreground.
					bindings[ 3] = DataBindingDefinition.SourceToTarget<TextField, WatermarkedTextBox, Color, System.Windows.Media.Brush>(
						null,
						null,
						(o, e) => BindingsHelper.CalculateBorderColor(e.RegisterDependency(o, "IsEnabled").IsEnabled, e.RegisterDependency(o, "Foreground").Foreground), // getter
						(o) => o.Foreground, // dgetter
						(o, e, v) => e.RegisterBoundProperty(o, null, "Foreground").Foreground = v, // setter
						null,
						null);
					bindings[ 4] = DataBindingDefinition.SourceToTarget<TextField, WatermarkedTextBox, Color, System.Windows.Media.Brush>(
						null,
						null,
						(o, e) => e.RegisterDependency(o, "Background").Background, // getter
						(o) => o.Background, // dgetter
						(o, e, v) => e.RegisterBoundProperty(o, null, "Background").Background = v, // setter
						null,
						null);
					bindings[ 5] = DataBindingDefinition.SourceToTarget<TextField, WatermarkedTextBox, Double, Double>(
						null,
						null,
						(o, e) => e.RegisterDependency(o, "FontSize").FontSize, // getter
						(o) => o.FontSize, // dgetter
						(o, e, v) => e.RegisterBoundProperty(o, null, "FontSize").FontSize = v, // setter
						null,
						null);
					bindings[ 6] = DataBindingDefinition.SourceToTarget<TextField, WatermarkedTextBox, String, System.Windows.Media.FontFamily>(
						null,
						null,
						(o, e) => e.RegisterDependency(o, "FontFamily").FontFamily, // getter
						(o) => o.FontFamily, // dgetter
						(o, e, v) => e.RegisterBoundProperty(o, null, "FontFamily").FontFamily = v, // setter
						null,
						null);
					// The model FontStyle feeds the target FontWeight here, and the same source
					// property feeds the target FontStyle in the next entry, so one model change
					// reaches both target properties.
					bindings[ 7] = DataBindingDefinition.SourceToTarget<TextField, WatermarkedTextBox, Infragistics.Prototypes.Model.Views.Controls.FontStyle, FontWeight>(
						null,
						null,
						(o, e) => e.RegisterDependency(o, "FontStyle").FontStyle, // getter
						(o) => o.FontWeight, // dgetter
						(o, e, v) => e.RegisterBoundProperty(o, null, "FontWeight").FontWeight = v, // setter
						null,
						null);
					bindings[ 8] = DataBindingDefinition.SourceToTarget<TextField, WatermarkedTextBox, Infragistics.Prototypes.Model.Views.Controls.FontStyle, System.Windows.FontStyle>(
						null,
						null,
						(o, e) => e.RegisterDependency(o, "FontStyle").FontStyle, // getter
						(o) => o.FontStyle, // dgetter
						(o, e, v) => e.RegisterBoundProperty(o, null, "FontStyle").FontStyle = v, // setter
						null,
						null);
					// The model property is named Align but the target property is TextAlignment;
					// both use the same value type.
					bindings[ 9] = DataBindingDefinition.SourceToTarget<TextField, WatermarkedTextBox, System.Windows.TextAlignment, System.Windows.TextAlignment>(
						null,
						null,
						(o, e) => e.RegisterDependency(o, "Align").Align, // getter
						(o) => o.TextAlignment, // dgetter
						(o, e, v) => e.RegisterBoundProperty(o, null, "TextAlignment").TextAlignment = v, // setter
						null,
						null);
					// The same pattern as the Foreground entry: IsEnabled and Border are both
					// dependencies of the computed BorderBrush.
					bindings[ 10] = DataBindingDefinition.SourceToTarget<TextField, WatermarkedTextBox, Color, System.Windows.Media.Brush>(
						null,
						null,
						(o, e) => BindingsHelper.CalculateBorderColor(e.RegisterDependency(o, "IsEnabled").IsEnabled, e.RegisterDependency(o, "Border").Border), // getter
						(o) => o.BorderBrush, // dgetter
						(o, e, v) => e.RegisterBoundProperty(o, null, "BorderBrush").BorderBrush = v, // setter
						null,
						null);
				}
				// The group built on the first call is the one returned on every call.
				return _textFieldContent;
			}
		}
	}
}
