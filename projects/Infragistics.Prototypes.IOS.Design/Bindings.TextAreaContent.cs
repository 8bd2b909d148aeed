/*
 * Lazily builds and caches one group of eleven source-to-target binding definitions that carry a
 * TextArea model's properties onto a WatermarkedTextBox control. Each definition has three
 * delegates: a source reader, a getter for the target's current value, and a target setter. The
 * source reader calls RegisterDependency with the model property's name before reading it, so the
 * evaluation records what that binding depends on. The setter calls RegisterBoundProperty with the
 * control property's name before assigning it. The built group is kept in a static field and
 * returned on every later read.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Bindings;
using Infragistics.Models.Data.Bindings.Evaluation;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Primitives;
using Infragistics.Prototypes.Controls.Views.Bindings;

namespace Infragistics.Prototypes.IOS.Design
{
	public static partial class Bindings
	{
		/// <summary>
		/// Backing cache for TextAreaContent. It stays null until the first read of the property,
		/// which fills it; every later read returns the same group.
		/// </summary>
		private static DataBindingGroup<Infragistics.Prototypes.IOS.Model.TextArea, Infragistics.Prototypes.Controls.WatermarkedTextBox> _textAreaContent;
		public static DataBindingGroup<Infragistics.Prototypes.IOS.Model.TextArea, Infragistics.Prototypes.Controls.WatermarkedTextBox> TextAreaContent
		{
			get
			{
				// Only the first read builds the group; once the field is set, the whole block
				// below is skipped.
				if (_textAreaContent == null)
				{
					// The size must match the slots filled below, indices 0 through 10. Adding an
					// eleventh-index binding without raising this count throws
					// IndexOutOfRangeException on first access.
					DataBindingDefinition[] bindings0 = new DataBindingDefinition[11];
					// The group receives the array while every slot is still null. The field
					// already points at this group before the slots are filled in the lines that
					// follow.
					_textAreaContent = new DataBindingGroup<Infragistics.Prototypes.IOS.Model.TextArea, Infragistics.Prototypes.Controls.WatermarkedTextBox>(bindings0);
					// Style is passed straight across. The name strings given to
					// RegisterDependency and RegisterBoundProperty match the property each lambda
					// actually reads or writes; every definition below keeps that pairing.
					bindings0[0] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.TextArea, Infragistics.Prototypes.Controls.WatermarkedTextBox, String, System.Windows.Style>(null, null, (Infragistics.Prototypes.IOS.Model.TextArea tSource, DataEvaluation evaluation) => { return evaluation.RegisterDependency<Infragistics.Prototypes.IOS.Model.TextArea>(tSource, "Style").Style; }, (Infragistics.Prototypes.Controls.WatermarkedTextBox tTarget) => { return tTarget.Style; }, (Infragistics.Prototypes.Controls.WatermarkedTextBox tTarget, DataEvaluation evaluation, System.Windows.Style value2) => {evaluation.RegisterBoundProperty<Infragistics.Prototypes.Controls.WatermarkedTextBox>(tTarget, null, "Style").Style = value2;}, null, null);
					// Text is copied from the model's Text onto the control's Text.
					bindings0[1] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.TextArea, Infragistics.Prototypes.Controls.WatermarkedTextBox, String, String>(null, null, (Infragistics.Prototypes.IOS.Model.TextArea tSource, DataEvaluation evaluation) => { return evaluation.RegisterDependency<Infragistics.Prototypes.IOS.Model.TextArea>(tSource, "Text").Text; }, (Infragistics.Prototypes.Controls.WatermarkedTextBox tTarget) => { return tTarget.Text; }, (Infragistics.Prototypes.Controls.WatermarkedTextBox tTarget, DataEvaluation evaluation, String value2) => {evaluation.RegisterBoundProperty<Infragistics.Prototypes.Controls.WatermarkedTextBox>(tTarget, null, "Text").Text = value2;}, null, null);
					// The control's WatermarkText is typed Object, so the setter takes an Object
					// and the declared target type here is Object rather than String.
					bindings0[2] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.TextArea, Infragistics.Prototypes.Controls.WatermarkedTextBox, String, Object>(null, null, (Infragistics.Prototypes.IOS.Model.TextArea tSource, DataEvaluation evaluation) => { return evaluation.RegisterDependency<Infragistics.Prototypes.IOS.Model.TextArea>(tSource, "WatermarkText").WatermarkText; }, (Infragistics.Prototypes.Controls.WatermarkedTextBox tTarget) => { return tTarget.WatermarkText; }, (Infragistics.Prototypes.Controls.WatermarkedTextBox tTarget, DataEvaluation evaluation, Object value2) => {evaluation.RegisterBoundProperty<Infragistics.Prototypes.Controls.WatermarkedTextBox>(tTarget, null, "WatermarkText").WatermarkText = value2;}, null, null);
					// The control's foreground is not copied directly. It is computed by
					// BindingsHelper.CalculateBorderColor from both IsEnabled and Foreground. Both
					// names are registered, so the evaluation records this binding as depending on
					// two model properties. The same helper feeds the border at index 10.
					bindings0[3] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.TextArea, Infragistics.Prototypes.Controls.WatermarkedTextBox, System.Windows.Media.Color, System.Windows.Media.Brush>(null, null, (Infragistics.Prototypes.IOS.Model.TextArea tSource, DataEvaluation evaluation) => { return BindingsHelper.CalculateBorderColor(evaluation.RegisterDependency<Infragistics.Prototypes.IOS.Model.TextArea>(tSource, "IsEnabled").IsEnabled, evaluation.RegisterDependency<Infragistics.Prototypes.IOS.Model.TextArea>(tSource, "Foreground").Foreground); }, (Infragistics.Prototypes.Controls.WatermarkedTextBox tTarget) => { return tTarget.Foreground; }, (Infragistics.Prototypes.Controls.WatermarkedTextBox tTarget, DataEvaluation evaluation, System.Windows.Media.Brush value2) => {evaluation.RegisterBoundProperty<Infragistics.Prototypes.Controls.WatermarkedTextBox>(tTarget, null, "Foreground").Foreground = value2;}, null, null);
					// Background is read from the model as-is. The declared source type is Color,
					// while the target getter and setter work with a Brush.
					bindings0[4] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.TextArea, Infragistics.Prototypes.Controls.WatermarkedTextBox, System.Windows.Media.Color, System.Windows.Media.Brush>(null, null, (Infragistics.Prototypes.IOS.Model.TextArea tSource, DataEvaluation evaluation) => { return evaluation.RegisterDependency<Infragistics.Prototypes.IOS.Model.TextArea>(tSource, "Background").Background; }, (Infragistics.Prototypes.Controls.WatermarkedTextBox tTarget) => { return tTarget.Background; }, (Infragistics.Prototypes.Controls.WatermarkedTextBox tTarget, DataEvaluation evaluation, System.Windows.Media.Brush value2) => {evaluation.RegisterBoundProperty<Infragistics.Prototypes.Controls.WatermarkedTextBox>(tTarget, null, "Background").Background = value2;}, null, null);
					// FontSize passes through as a Double on both sides.
					bindings0[5] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.TextArea, Infragistics.Prototypes.Controls.WatermarkedTextBox, Double, Double>(null, null, (Infragistics.Prototypes.IOS.Model.TextArea tSource, DataEvaluation evaluation) => { return evaluation.RegisterDependency<Infragistics.Prototypes.IOS.Model.TextArea>(tSource, "FontSize").FontSize; }, (Infragistics.Prototypes.Controls.WatermarkedTextBox tTarget) => { return tTarget.FontSize; }, (Infragistics.Prototypes.Controls.WatermarkedTextBox tTarget, DataEvaluation evaluation, Double value2) => {evaluation.RegisterBoundProperty<Infragistics.Prototypes.Controls.WatermarkedTextBox>(tTarget, null, "FontSize").FontSize = value2;}, null, null);
					// The model's FontFamily feeds the control's FontFamily; the setter takes a
					// System.Windows.Media.FontFamily.
					bindings0[6] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.TextArea, Infragistics.Prototypes.Controls.WatermarkedTextBox, String, System.Windows.Media.FontFamily>(null, null, (Infragistics.Prototypes.IOS.Model.TextArea tSource, DataEvaluation evaluation) => { return evaluation.RegisterDependency<Infragistics.Prototypes.IOS.Model.TextArea>(tSource, "FontFamily").FontFamily; }, (Infragistics.Prototypes.Controls.WatermarkedTextBox tTarget) => { return tTarget.FontFamily; }, (Infragistics.Prototypes.Controls.WatermarkedTextBox tTarget, DataEvaluation evaluation, System.Windows.Media.FontFamily value2) => {evaluation.RegisterBoundProperty<Infragistics.Prototypes.Controls.WatermarkedTextBox>(tTarget, null, "FontFamily").FontFamily = value2;}, null, null);
					// This slot and the next both read the same model property, FontStyle, which
					// is the model's own FontStyle type. Here it drives the control's FontWeight;
					// in the next slot it drives the control's System.Windows.FontStyle. One model
					// value therefore controls two target properties. RegisterDependency is called
					// with "FontStyle" in both slots.
					bindings0[7] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.TextArea, Infragistics.Prototypes.Controls.WatermarkedTextBox, Infragistics.Prototypes.Model.Views.Controls.FontStyle, System.Windows.FontWeight>(null, null, (Infragistics.Prototypes.IOS.Model.TextArea tSource, DataEvaluation evaluation) => { return evaluation.RegisterDependency<Infragistics.Prototypes.IOS.Model.TextArea>(tSource, "FontStyle").FontStyle; }, (Infragistics.Prototypes.Controls.WatermarkedTextBox tTarget) => { return tTarget.FontWeight; }, (Infragistics.Prototypes.Controls.WatermarkedTextBox tTarget, DataEvaluation evaluation, System.Windows.FontWeight value2) => {evaluation.RegisterBoundProperty<Infragistics.Prototypes.Controls.WatermarkedTextBox>(tTarget, null, "FontWeight").FontWeight = value2;}, null, null);
					// Same source as the previous slot, but it writes to the control's FontStyle.
					// The two System.Windows types are distinct, so each slot declares its own
					// target type.
					bindings0[8] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.TextArea, Infragistics.Prototypes.Controls.WatermarkedTextBox, Infragistics.Prototypes.Model.Views.Controls.FontStyle, System.Windows.FontStyle>(null, null, (Infragistics.Prototypes.IOS.Model.TextArea tSource, DataEvaluation evaluation) => { return evaluation.RegisterDependency<Infragistics.Prototypes.IOS.Model.TextArea>(tSource, "FontStyle").FontStyle; }, (Infragistics.Prototypes.Controls.WatermarkedTextBox tTarget) => { return tTarget.FontStyle; }, (Infragistics.Prototypes.Controls.WatermarkedTextBox tTarget, DataEvaluation evaluation, System.Windows.FontStyle value2) => {evaluation.RegisterBoundProperty<Infragistics.Prototypes.Controls.WatermarkedTextBox>(tTarget, null, "FontStyle").FontStyle = value2;}, null, null);
					// The names differ across the two sides: the model's Align is registered as
					// "Align", and the control's TextAlignment as "TextAlignment". Both sides
					// share the System.Windows.TextAlignment type.
					bindings0[9] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.TextArea, Infragistics.Prototypes.Controls.WatermarkedTextBox, System.Windows.TextAlignment, System.Windows.TextAlignment>(null, null, (Infragistics.Prototypes.IOS.Model.TextArea tSource, DataEvaluation evaluation) => { return evaluation.RegisterDependency<Infragistics.Prototypes.IOS.Model.TextArea>(tSource, "Align").Align; }, (Infragistics.Prototypes.Controls.WatermarkedTextBox tTarget) => { return tTarget.TextAlignment; }, (Infragistics.Prototypes.Controls.WatermarkedTextBox tTarget, DataEvaluation evaluation, System.Windows.TextAlignment value2) => {evaluation.RegisterBoundProperty<Infragistics.Prototypes.Controls.WatermarkedTextBox>(tTarget, null, "TextAlignment").TextAlignment = value2;}, null, null);
					// BorderBrush uses the same helper as index 2, this time with IsEnabled and
					// the model's Border color. Changes to either of those two model properties
					// are recorded against this binding.
					bindings0[10] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.TextArea, Infragistics.Prototypes.Controls.WatermarkedTextBox, System.Windows.Media.Color, System.Windows.Media.Brush>(null, null, (Infragistics.Prototypes.IOS.Model.TextArea tSource, DataEvaluation evaluation) => { return BindingsHelper.CalculateBorderColor(evaluation.RegisterDependency<Infragistics.Prototypes.IOS.Model.TextArea>(tSource, "IsEnabled").IsEnabled, evaluation.RegisterDependency<Infragistics.Prototypes.IOS.Model.TextArea>(tSource, "Border").Border); }, (Infragistics.Prototypes.Controls.WatermarkedTextBox tTarget) => { return tTarget.BorderBrush; }, (Infragistics.Prototypes.Controls.WatermarkedTextBox tTarget, DataEvaluation evaluation, System.Windows.Media.Brush value2) => {evaluation.RegisterBoundProperty<Infragistics.Prototypes.Controls.WatermarkedTextBox>(tTarget, null, "BorderBrush").BorderBrush = value2;}, null, null);
				}
				// Returns the cached group. A read that finds the field already set skips
				// construction and comes straight here.
				return _textAreaContent;
			}
		}
	
	}
}
