/*
 * Builds, once and on first request, the set of bindings that carry values from a model
 * MultilineButton onto the view MultilineButton control. There are seventeen definitions, each
 * built from three delegates: one reads the model property and records it as a dependency, one
 * reads the control's current value, and one registers the control property as bound and assigns
 * to it. Several model properties are named Hint or Title but feed the control's general
 * properties, and each FontStyle-typed model value drives two target properties. Warning CS0168,
 * which reports a declared but unused variable, is switched off around the class.
 */
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Media;
using Infragistics.Models.Data.Bindings;
using Infragistics.Models.Data.Bindings.Evaluation;
#pragma warning disable 0168

namespace Infragistics.Prototypes.Controls.Views.Bindings
{
	/// <summary>
	/// Represents a collection of data binding groups.
	/// </summary>
	public static partial class ControlBindings
	{
		#region DataBindingGroup<MultilineButton, Infragistics.Prototypes.Controls.Views.MultilineButton> MultilineButtonContent
		/// <summary>
		/// Holds the group after the first read of MultilineButtonContent, and stays null until
		/// then; the getter is the only place that assigns it.
		/// </summary>
		private static DataBindingGroup<Infragistics.Prototypes.Model.Views.Controls.MultilineButton, MultilineButton> _multilineButtonContent;

		/// <summary>
		/// Gets the binding group named 'MultilineButtonContent'.
		/// </summary>
		public static DataBindingGroup<Infragistics.Prototypes.Model.Views.Controls.MultilineButton, MultilineButton> MultilineButtonContent
		{
			get
			{
				// The group and all its definitions are built only when the field is still null,
				// so every later read returns the same instance.
				if (_multilineButtonContent == null)
				{
					// The size has to cover the highest index filled below, which is 16; adding a
					// binding means growing this number along with it.
					DataBindingDefinition[] bindings = new DataBindingDefinition[17];
					// The group is given the array before any slot is filled, and the field is
					// assigned at this point, before the definitions below exist.
					_multilineButtonContent = new DataBindingGroup<Infragistics.Prototypes.Model.Views.Controls.MultilineButton, MultilineButton>(bindings);

					// Each SourceToTarget call passes, in order, two typed nulls, the model
					// reader, the control reader, the control writer, a null converter and null
					// child definitions; the value types here are string on the model side and
					// Style on the control side.
					bindings[0] = DataBindingDefinition.SourceToTarget<
						Infragistics.Prototypes.Model.Views.Controls.MultilineButton, MultilineButton,
						string, Style>(
						null,
						null,
						(o, e) => 
						{
							// RegisterDependency is given the model object and the property name
							// before the read, so the evaluation records which model property this
							// value came from.
							return e.RegisterDependency(o, "Style").Style;
						},
						o => 
						{
							return o.Style;
						},
						(o, e, v) =>
						{
							// The null owner type marks Style as an ordinary property of the
							// control itself, unlike the attached CornerRadius at the end of the
							// list.
							e.RegisterBoundProperty(o, null, "Style").Style = v;
						},
						null,
						null);
					// The model holds a Color and the control a Brush, and the converter slot is
					// null in this definition, as it is in every definition in this group.
					bindings[1] = DataBindingDefinition.SourceToTarget<
						Infragistics.Prototypes.Model.Views.Controls.MultilineButton, MultilineButton,
						Color, Brush>(
						null,
						null,
						(o, e) => 
						{
							return e.RegisterDependency(o, "Background").Background;
						},
						o => 
						{
							return o.Background;
						},
						(o, e, v) =>
						{
							e.RegisterBoundProperty(o, null, "Background").Background = v;
						},
						null,
						null);
					bindings[2] = DataBindingDefinition.SourceToTarget<
						Infragistics.Prototypes.Model.Views.Controls.MultilineButton, MultilineButton,
						string, object>(
						null,
						null,
						(o, e) => 
						{
							// The model's Hint text is what ends up as the button's Content (the
							// general Content property), not a separate hint property.
							return e.RegisterDependency(o, "Hint").Hint;
						},
						o => 
						{
							return o.Content;
						},
						(o, e, v) =>
						{
							e.RegisterBoundProperty(o, null, "Content").Content = v;
						},
						null,
						null);
					bindings[3] = DataBindingDefinition.SourceToTarget<
						Infragistics.Prototypes.Model.Views.Controls.MultilineButton, MultilineButton,
						Color, Brush>(
						null,
						null,
						(o, e) => 
						{
							// HintForeground, like the other Hint-prefixed properties below,
							// drives the control's general property of the same kind, here
							// Foreground.
							return e.RegisterDependency(o, "HintForeground").HintForeground;
						},
						o => 
						{
							return o.Foreground;
						},
						(o, e, v) =>
						{
							e.RegisterBoundProperty(o, null, "Foreground").Foreground = v;
						},
						null,
						null);
					bindings[4] = DataBindingDefinition.SourceToTarget<
						Infragistics.Prototypes.Model.Views.Controls.MultilineButton, MultilineButton,
						Color, Brush>(
						null,
						null,
						(o, e) => 
						{
							// BorderColor on the model feeds BorderBrush on the control, again
							// Color on one side and Brush on the other.
							return e.RegisterDependency(o, "BorderColor").BorderColor;
						},
						o => 
						{
							return o.BorderBrush;
						},
						(o, e, v) =>
						{
							e.RegisterBoundProperty(o, null, "BorderBrush").BorderBrush = v;
						},
						null,
						null);
					bindings[5] = DataBindingDefinition.SourceToTarget<
						Infragistics.Prototypes.Model.Views.Controls.MultilineButton, MultilineButton,
						double, double>(
						null,
						null,
						(o, e) => 
						{
							// Both sides are double, so the model's HintFontSize value has the
							// same type as the control's FontSize.
							return e.RegisterDependency(o, "HintFontSize").HintFontSize;
						},
						o => 
						{
							return o.FontSize;
						},
						(o, e, v) =>
						{
							e.RegisterBoundProperty(o, null, "FontSize").FontSize = v;
						},
						null,
						null);
					bindings[6] = DataBindingDefinition.SourceToTarget<
						Infragistics.Prototypes.Model.Views.Controls.MultilineButton, MultilineButton,
						string, FontFamily>(
						null,
						null,
						(o, e) => 
						{
							return e.RegisterDependency(o, "HintFontFamily").HintFontFamily;
						},
						o => 
						{
							return o.FontFamily;
						},
						(o, e, v) =>
						{
							e.RegisterBoundProperty(o, null, "FontFamily").FontFamily = v;
						},
						null,
						null);
					bindings[7] = DataBindingDefinition.SourceToTarget<
						Infragistics.Prototypes.Model.Views.Controls.MultilineButton, MultilineButton,
						Infragistics.Prototypes.Model.Views.Controls.FontStyle, FontWeight>(
						null,
						null,
						(o, e) => 
						{
							// HintFontStyle is the source here and also for the next definition,
							// so one model value feeds both FontWeight (this one) and FontStyle
							// (the next one).
							return e.RegisterDependency(o, "HintFontStyle").HintFontStyle;
						},
						o => 
						{
							return o.FontWeight;
						},
						(o, e, v) =>
						{
							e.RegisterBoundProperty(o, null, "FontWeight").FontWeight = v;
						},
						null,
						null);
					bindings[8] = DataBindingDefinition.SourceToTarget<
						Infragistics.Prototypes.Model.Views.Controls.MultilineButton, MultilineButton,
						Infragistics.Prototypes.Model.Views.Controls.FontStyle, System.Windows.FontStyle>(
						null,
						null,
						(o, e) => 
						{
							// Second use of HintFontStyle, now typed against
							// System.Windows.FontStyle; the model's own FontStyle type is named in
							// full to tell the two apart.
							return e.RegisterDependency(o, "HintFontStyle").HintFontStyle;
						},
						o => 
						{
							return o.FontStyle;
						},
						(o, e, v) =>
						{
							e.RegisterBoundProperty(o, null, "FontStyle").FontStyle = v;
						},
						null,
						null);
					bindings[9] = DataBindingDefinition.SourceToTarget<
						Infragistics.Prototypes.Model.Views.Controls.MultilineButton, MultilineButton,
						string, object>(
						null,
						null,
						(o, e) => 
						{
							// From here on the Title properties keep their own names on both
							// sides, unlike the Hint group above, which maps onto the general
							// properties.
							return e.RegisterDependency(o, "Title").Title;
						},
						o => 
						{
							return o.Title;
						},
						(o, e, v) =>
						{
							e.RegisterBoundProperty(o, null, "Title").Title = v;
						},
						null,
						null);
					bindings[10] = DataBindingDefinition.SourceToTarget<
						Infragistics.Prototypes.Model.Views.Controls.MultilineButton, MultilineButton,
						Color, Brush>(
						null,
						null,
						(o, e) => 
						{
							return e.RegisterDependency(o, "TitleForeground").TitleForeground;
						},
						o => 
						{
							return o.TitleForeground;
						},
						(o, e, v) =>
						{
							e.RegisterBoundProperty(o, null, "TitleForeground").TitleForeground = v;
						},
						null,
						null);
					bindings[11] = DataBindingDefinition.SourceToTarget<
						Infragistics.Prototypes.Model.Views.Controls.MultilineButton, MultilineButton,
						double, double>(
						null,
						null,
						(o, e) => 
						{
							return e.RegisterDependency(o, "TitleFontSize").TitleFontSize;
						},
						o => 
						{
							return o.TitleFontSize;
						},
						(o, e, v) =>
						{
							e.RegisterBoundProperty(o, null, "TitleFontSize").TitleFontSize = v;
						},
						null,
						null);
					bindings[12] = DataBindingDefinition.SourceToTarget<
						Infragistics.Prototypes.Model.Views.Controls.MultilineButton, MultilineButton,
						string, FontFamily>(
						null,
						null,
						(o, e) => 
						{
							return e.RegisterDependency(o, "TitleFontFamily").TitleFontFamily;
						},
						o => 
						{
							return o.TitleFontFamily;
						},
						(o, e, v) =>
						{
							e.RegisterBoundProperty(o, null, "TitleFontFamily").TitleFontFamily = v;
						},
						null,
						null);
					bindings[13] = DataBindingDefinition.SourceToTarget<
						Infragistics.Prototypes.Model.Views.Controls.MultilineButton, MultilineButton,
						Infragistics.Prototypes.Model.Views.Controls.FontStyle, FontWeight>(
						null,
						null,
						(o, e) => 
						{
							// As with the hint font, TitleFontStyle is read for TitleFontWeight
							// here and read again for TitleFontStyle in the next definition.
							return e.RegisterDependency(o, "TitleFontStyle").TitleFontStyle;
						},
						o => 
						{
							return o.TitleFontWeight;
						},
						(o, e, v) =>
						{
							e.RegisterBoundProperty(o, null, "TitleFontWeight").TitleFontWeight = v;
						},
						null,
						null);
					bindings[14] = DataBindingDefinition.SourceToTarget<
						Infragistics.Prototypes.Model.Views.Controls.MultilineButton, MultilineButton,
						Infragistics.Prototypes.Model.Views.Controls.FontStyle, System.Windows.FontStyle>(
						null,
						null,
						(o, e) => 
						{
							return e.RegisterDependency(o, "TitleFontStyle").TitleFontStyle;
						},
						o => 
						{
							return o.TitleFontStyle;
						},
						(o, e, v) =>
						{
							e.RegisterBoundProperty(o, null, "TitleFontStyle").TitleFontStyle = v;
						},
						null,
						null);
					bindings[15] = DataBindingDefinition.SourceToTarget<
						Infragistics.Prototypes.Model.Views.Controls.MultilineButton, MultilineButton,
						Thickness, Thickness>(
						null,
						null,
						(o, e) => 
						{
							return e.RegisterDependency(o, "BorderThickness").BorderThickness;
						},
						o => 
						{
							return o.BorderThickness;
						},
						(o, e, v) =>
						{
							e.RegisterBoundProperty(o, null, "BorderThickness").BorderThickness = v;
						},
						null,
						null);
					bindings[16] = DataBindingDefinition.SourceToTarget<
						Infragistics.Prototypes.Model.Views.Controls.MultilineButton, MultilineButton,
						System.Windows.CornerRadius, System.Windows.CornerRadius>(
						null,
						null,
						(o, e) => 
						{
							// CornerRadius is the same structure type on both sides, so no change
							// of type takes place.
							return e.RegisterDependency(o, "CornerRadius").CornerRadius;
						},
						o => 
						{
							// The control's value is read through the static getter of
							// ViewsControlAttachedProperties, because CornerRadius belongs to that
							// class as an attached property rather than to the button.
							return Infragistics.Prototypes.Controls.Design.Commons.ViewsControlAttachedProperties.GetCornerRadius(o);
						},
						(o, e, v) =>
						{
							// RegisterBoundProperty is handed ViewsControlAttachedProperties as
							// the owner type, where every other definition passes null, and its
							// return value is the object passed to SetCornerRadius.
							Infragistics.Prototypes.Controls.Design.Commons.ViewsControlAttachedProperties.SetCornerRadius(e.RegisterBoundProperty(o, typeof(Infragistics.Prototypes.Controls.Design.Commons.ViewsControlAttachedProperties), "CornerRadius"), v);
						},
						null,
						null);
				}
				// On the first read this returns the group built above, and on every later read it
				// returns the same cached instance.
				return _multilineButtonContent;
			}
		}
		#endregion // DataBindingGroup<MultilineButton, Infragistics.Prototypes.Controls.Views.MultilineButton> MultilineButtonContent
	}
}
#pragma warning restore 0168
