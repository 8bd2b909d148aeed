/*
 * Builds, on first access, two static binding groups that push values from view-model objects onto
 * WPF controls: an EditableText onto a WatermarkedTextBox, and a Title onto a Label. Each group is
 * created around a definitions array, and then every slot is filled with a source-to-target
 * definition made of three lambdas. One lambda reads the model value while registering a
 * dependency on a named model property, one reads the control's current value, and one writes the
 * control while registering the bound property. The finished group is cached in a static field and
 * returned on every later call. Warning 1591 about missing XML documentation comments is disabled
 * around the class.
 */
#pragma warning disable 1591
namespace Infragistics.Prototypes.Controls.Views.Bindings
{
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Media;
	using System.Windows.Media.Animation;
	using Infragistics.Controls.Grids;
	using Infragistics.Controls.Grids.Primitives;
	using Infragistics.Controls.Menus;
	using Infragistics.Controls.Menus.Primitives;
	using Infragistics.Models.Data;
	using Infragistics.Models.Data.Bindings;
	using Infragistics.Models.Data.Bindings.Evaluation;
	using Infragistics.Models.Injection;
	using Infragistics.Prototypes.Extensions;
	using Infragistics.Prototypes.Model.Views;
	using Infragistics.Prototypes.Model.Views.Controls;
	
	public static partial class ControlBindings
	{
		#region EditableTextContent
		/// <summary>
		/// Provides bindings for Infragistics.Prototypes.Model.Views.Controls.EditableText to Infragistics.Prototypes.Controls.WatermarkedTextBox.
		/// </summary>
		public static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.Model.Views.Controls.EditableText, Infragistics.Prototypes.Controls.WatermarkedTextBox> EditableTextContent
		{
			// The group is built only while _editableTextContent is null. After that the same
			// instance is returned, so every caller shares one group and its ten definitions.
			get
			{
				if (_editableTextContent == null)
				{
					#region EditableTextContent Creation
					// The array length must equal the number of definitions assigned below, which
					// fill slots 0 to 9. To add a binding, raise this count and use the next
					// index; writing past the end throws IndexOutOfRangeException.
					Infragistics.Models.Data.Bindings.DataBindingDefinition[] definitions = new Infragistics.Models.Data.Bindings.DataBindingDefinition[10];
					// The group goes into the cache field before its slots are filled. The array
					// handed to its constructor is the same object that the assignments below
					// write into.
					_editableTextContent = new Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.Model.Views.Controls.EditableText, Infragistics.Prototypes.Controls.WatermarkedTextBox>(definitions);

					#region Style
					// The type arguments are source model, target control, model value type and
					// control value type. Here a string Style on the model feeds the control's
					// Style, and these lambdas do no string-to-Style conversion themselves.
					definitions[0] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.EditableText, Infragistics.Prototypes.Controls.WatermarkedTextBox, string, Style>(
						null, 
						null, 
						(o, e) =>
						{
							// RegisterDependency records the named model property so that a change
							// to it can re-run this read. The name string has to match the
							// property actually read, as "Style" and .Style do here.
							return e.RegisterDependency<Infragistics.Prototypes.Model.Views.Controls.EditableText>(o, "Style").Style;
						}, 
						(o) =>
						{
							// Reads the control's current Style without registering any
							// dependency.
							return o.Style;
						}, 
						(o, e, v) =>
						{
							// RegisterBoundProperty names the control property about to be
							// written, here "Style", and the value is then assigned through the
							// returned control.
							e.RegisterBoundProperty<Infragistics.Prototypes.Controls.WatermarkedTextBox>(o, null, "Style").Style = v;
						}, 
						null, 
						null);
					#endregion

					#region Text
					// The model and control types are both string, so the text passes through
					// these lambdas unchanged.
					definitions[1] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.EditableText, Infragistics.Prototypes.Controls.WatermarkedTextBox, string, string>(
						null, 
						null, 
						(o, e) =>
						{
							return e.RegisterDependency<Infragistics.Prototypes.Model.Views.Controls.EditableText>(o, "Text").Text;
						}, 
						(o) =>
						{
							return o.Text;
						}, 
						(o, e, v) =>
						{
							e.RegisterBoundProperty<Infragistics.Prototypes.Controls.WatermarkedTextBox>(o, null, "Text").Text = v;
						}, 
						null, 
						null);
					#endregion

					#region Foreground
					// The model holds a Color while the control takes a Brush. The lambdas only
					// return a Color and assign a Brush, so turning one into the other is not done
					// in them.
					definitions[2] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.EditableText, Infragistics.Prototypes.Controls.WatermarkedTextBox, System.Windows.Media.Color, System.Windows.Media.Brush>(
						null, 
						null, 
						(o, e) =>
						{
							return e.RegisterDependency<Infragistics.Prototypes.Model.Views.Controls.EditableText>(o, "Foreground").Foreground;
						}, 
						(o) =>
						{
							return o.Foreground;
						}, 
						(o, e, v) =>
						{
							e.RegisterBoundProperty<Infragistics.Prototypes.Controls.WatermarkedTextBox>(o, null, "Foreground").Foreground = v;
						}, 
						null, 
						null);
					#endregion

					#region FontSize
					// Both sides are double, so a model FontSize of 14 is written to the control
					// as 14.
					definitions[3] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.EditableText, Infragistics.Prototypes.Controls.WatermarkedTextBox, double, double>(
						null, 
						null, 
						(o, e) =>
						{
							return e.RegisterDependency<Infragistics.Prototypes.Model.Views.Controls.EditableText>(o, "FontSize").FontSize;
						}, 
						(o) =>
						{
							return o.FontSize;
						}, 
						(o, e, v) =>
						{
							e.RegisterBoundProperty<Infragistics.Prototypes.Controls.WatermarkedTextBox>(o, null, "FontSize").FontSize = v;
						}, 
						null, 
						null);
					#endregion

					#region FontFamily
					// The model stores the family as a string, while the control takes a
					// FontFamily object.
					definitions[4] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.EditableText, Infragistics.Prototypes.Controls.WatermarkedTextBox, string, System.Windows.Media.FontFamily>(
						null, 
						null, 
						(o, e) =>
						{
							return e.RegisterDependency<Infragistics.Prototypes.Model.Views.Controls.EditableText>(o, "FontFamily").FontFamily;
						}, 
						(o) =>
						{
							return o.FontFamily;
						}, 
						(o, e, v) =>
						{
							e.RegisterBoundProperty<Infragistics.Prototypes.Controls.WatermarkedTextBox>(o, null, "FontFamily").FontFamily = v;
						}, 
						null, 
						null);
					#endregion

					#region FontWeight
					// Weight has no model property of its own: the dependency registered is
					// "FontStyle" and the model's FontStyle value is the source. A change to
					// FontStyle therefore re-evaluates this binding as well as slot 6.
					definitions[5] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.EditableText, Infragistics.Prototypes.Controls.WatermarkedTextBox, Infragistics.Prototypes.Model.Views.Controls.FontStyle, System.Windows.FontWeight>(
						null, 
						null, 
						(o, e) =>
						{
							return e.RegisterDependency<Infragistics.Prototypes.Model.Views.Controls.EditableText>(o, "FontStyle").FontStyle;
						}, 
						(o) =>
						{
							return o.FontWeight;
						}, 
						(o, e, v) =>
						{
							e.RegisterBoundProperty<Infragistics.Prototypes.Controls.WatermarkedTextBox>(o, null, "FontWeight").FontWeight = v;
						}, 
						null, 
						null);
					#endregion

					#region FontStyle
					// The model's FontStyle type and System.Windows.FontStyle are different types
					// with the same name, so the type arguments are fully qualified to tell them
					// apart.
					definitions[6] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.EditableText, Infragistics.Prototypes.Controls.WatermarkedTextBox, Infragistics.Prototypes.Model.Views.Controls.FontStyle, System.Windows.FontStyle>(
						null, 
						null, 
						(o, e) =>
						{
							return e.RegisterDependency<Infragistics.Prototypes.Model.Views.Controls.EditableText>(o, "FontStyle").FontStyle;
						}, 
						(o) =>
						{
							return o.FontStyle;
						}, 
						(o, e, v) =>
						{
							e.RegisterBoundProperty<Infragistics.Prototypes.Controls.WatermarkedTextBox>(o, null, "FontStyle").FontStyle = v;
						}, 
						null, 
						null);
					#endregion

					#region Align
					// The model property is named Align but the control property is TextAlignment,
					// so the dependency name "Align" and the bound-property name "TextAlignment"
					// differ here.
					definitions[7] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.EditableText, Infragistics.Prototypes.Controls.WatermarkedTextBox, System.Windows.TextAlignment, System.Windows.TextAlignment>(
						null, 
						null, 
						(o, e) =>
						{
							return e.RegisterDependency<Infragistics.Prototypes.Model.Views.Controls.EditableText>(o, "Align").Align;
						}, 
						(o) =>
						{
							return o.TextAlignment;
						}, 
						(o, e, v) =>
						{
							e.RegisterBoundProperty<Infragistics.Prototypes.Controls.WatermarkedTextBox>(o, null, "TextAlignment").TextAlignment = v;
						}, 
						null, 
						null);
					#endregion

					#region Watermark
					// The model's Watermark string goes to the control's WatermarkText, which is
					// typed object. The bound-property name is "WatermarkText", not "Watermark".
					definitions[8] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.EditableText, Infragistics.Prototypes.Controls.WatermarkedTextBox, string, object>(
						null, 
						null, 
						(o, e) =>
						{
							return e.RegisterDependency<Infragistics.Prototypes.Model.Views.Controls.EditableText>(o, "Watermark").Watermark;
						}, 
						(o) =>
						{
							return o.WatermarkText;
						}, 
						(o, e, v) =>
						{
							e.RegisterBoundProperty<Infragistics.Prototypes.Controls.WatermarkedTextBox>(o, null, "WatermarkText").WatermarkText = v;
						}, 
						null, 
						null);
					#endregion

					#region Multiline
					// Unlike the other slots, reading and writing the control go through
					// GetEditableTextContentMultiline and SetEditableTextContentMultiline. The
					// setter lambda does not call RegisterBoundProperty itself.
					definitions[9] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.EditableText, Infragistics.Prototypes.Controls.WatermarkedTextBox, bool, bool>(
						null, 
						null, 
						(o, e) =>
						{
							return e.RegisterDependency<Infragistics.Prototypes.Model.Views.Controls.EditableText>(o, "Multiline").Multiline;
						}, 
						(o) =>
						{
							return GetEditableTextContentMultiline(o);
						}, 
						(o, e, v) =>
						{
							SetEditableTextContentMultiline(o, v);
						}, 
						null, 
						null);
					#endregion
					#endregion
				}

				// On the first call this is the group just built; later calls skip construction
				// entirely.
				return _editableTextContent;
			}
		}
		#endregion

		#region TitleContent
		/// <summary>
		/// Provides bindings for Infragistics.Prototypes.Model.Views.Controls.Title to Infragistics.Prototypes.Controls.Label.
		/// </summary>
		public static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.Model.Views.Controls.Title, Infragistics.Prototypes.Controls.Label> TitleContent
		{
			// Follows the same lazy pattern as EditableTextContent, cached in _titleContent. It
			// has no Watermark or Multiline slot and adds TextDecorations instead.
			get
			{
				if (_titleContent == null)
				{
					#region TitleContent Creation
					// Nine slots, 0 to 8, all assigned below; the length must stay in step with
					// the number of definitions.
					Infragistics.Models.Data.Bindings.DataBindingDefinition[] definitions = new Infragistics.Models.Data.Bindings.DataBindingDefinition[9];
					_titleContent = new Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.Model.Views.Controls.Title, Infragistics.Prototypes.Controls.Label>(definitions);

					#region Style
					// The Label's Style is fed from the Title's string Style, in the same way as
					// slot 0 of EditableTextContent.
					definitions[0] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.Title, Infragistics.Prototypes.Controls.Label, string, Style>(
						null, 
						null, 
						(o, e) =>
						{
							return e.RegisterDependency<Infragistics.Prototypes.Model.Views.Controls.Title>(o, "Style").Style;
						}, 
						(o) =>
						{
							return o.Style;
						}, 
						(o, e, v) =>
						{
							e.RegisterBoundProperty<Infragistics.Prototypes.Controls.Label>(o, null, "Style").Style = v;
						}, 
						null, 
						null);
					#endregion

					#region Text
					// String to string, so the Title's text reaches the Label unchanged.
					definitions[1] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.Title, Infragistics.Prototypes.Controls.Label, string, string>(
						null, 
						null, 
						(o, e) =>
						{
							return e.RegisterDependency<Infragistics.Prototypes.Model.Views.Controls.Title>(o, "Text").Text;
						}, 
						(o) =>
						{
							return o.Text;
						}, 
						(o, e, v) =>
						{
							e.RegisterBoundProperty<Infragistics.Prototypes.Controls.Label>(o, null, "Text").Text = v;
						}, 
						null, 
						null);
					#endregion

					#region Foreground
					// As in the text box group, the model Color and the control Brush differ in
					// type, and no conversion appears in these lambdas.
					definitions[2] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.Title, Infragistics.Prototypes.Controls.Label, System.Windows.Media.Color, System.Windows.Media.Brush>(
						null, 
						null, 
						(o, e) =>
						{
							return e.RegisterDependency<Infragistics.Prototypes.Model.Views.Controls.Title>(o, "Foreground").Foreground;
						}, 
						(o) =>
						{
							return o.Foreground;
						}, 
						(o, e, v) =>
						{
							e.RegisterBoundProperty<Infragistics.Prototypes.Controls.Label>(o, null, "Foreground").Foreground = v;
						}, 
						null, 
						null);
					#endregion

					#region FontSize
					// Plain double on both sides, for example 20 on the model is written as 20 on
					// the Label.
					definitions[3] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.Title, Infragistics.Prototypes.Controls.Label, double, double>(
						null, 
						null, 
						(o, e) =>
						{
							return e.RegisterDependency<Infragistics.Prototypes.Model.Views.Controls.Title>(o, "FontSize").FontSize;
						}, 
						(o) =>
						{
							return o.FontSize;
						}, 
						(o, e, v) =>
						{
							e.RegisterBoundProperty<Infragistics.Prototypes.Controls.Label>(o, null, "FontSize").FontSize = v;
						}, 
						null, 
						null);
					#endregion

					#region FontFamily
					// A string family name on the model maps to a FontFamily on the Label.
					definitions[4] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.Title, Infragistics.Prototypes.Controls.Label, string, System.Windows.Media.FontFamily>(
						null, 
						null, 
						(o, e) =>
						{
							return e.RegisterDependency<Infragistics.Prototypes.Model.Views.Controls.Title>(o, "FontFamily").FontFamily;
						}, 
						(o) =>
						{
							return o.FontFamily;
						}, 
						(o, e, v) =>
						{
							e.RegisterBoundProperty<Infragistics.Prototypes.Controls.Label>(o, null, "FontFamily").FontFamily = v;
						}, 
						null, 
						null);
					#endregion

					#region FontWeight
					// Like the text box weight binding, this registers a dependency on "FontStyle"
					// and reads the model's FontStyle, while the target is the Label's FontWeight.
					definitions[5] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.Title, Infragistics.Prototypes.Controls.Label, Infragistics.Prototypes.Model.Views.Controls.FontStyle, System.Windows.FontWeight>(
						null, 
						null, 
						(o, e) =>
						{
							return e.RegisterDependency<Infragistics.Prototypes.Model.Views.Controls.Title>(o, "FontStyle").FontStyle;
						}, 
						(o) =>
						{
							return o.FontWeight;
						}, 
						(o, e, v) =>
						{
							e.RegisterBoundProperty<Infragistics.Prototypes.Controls.Label>(o, null, "FontWeight").FontWeight = v;
						}, 
						null, 
						null);
					#endregion

					#region FontStyle
					// The source is the model's own FontStyle type and the target is
					// System.Windows.FontStyle, so the values are not the same type even though
					// the names match.
					definitions[6] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.Title, Infragistics.Prototypes.Controls.Label, Infragistics.Prototypes.Model.Views.Controls.FontStyle, System.Windows.FontStyle>(
						null, 
						null, 
						(o, e) =>
						{
							return e.RegisterDependency<Infragistics.Prototypes.Model.Views.Controls.Title>(o, "FontStyle").FontStyle;
						}, 
						(o) =>
						{
							return o.FontStyle;
						}, 
						(o, e, v) =>
						{
							e.RegisterBoundProperty<Infragistics.Prototypes.Controls.Label>(o, null, "FontStyle").FontStyle = v;
						}, 
						null, 
						null);
					#endregion

					#region Align
					// The dependency name "Align" and the bound-property name "TextAlignment"
					// differ, as in slot 7 of the text box group.
					definitions[7] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.Title, Infragistics.Prototypes.Controls.Label, System.Windows.TextAlignment, System.Windows.TextAlignment>(
						null, 
						null, 
						(o, e) =>
						{
							return e.RegisterDependency<Infragistics.Prototypes.Model.Views.Controls.Title>(o, "Align").Align;
						}, 
						(o) =>
						{
							return o.TextAlignment;
						}, 
						(o, e, v) =>
						{
							e.RegisterBoundProperty<Infragistics.Prototypes.Controls.Label>(o, null, "TextAlignment").TextAlignment = v;
						}, 
						null, 
						null);
					#endregion

					#region TextDecorations
					// This is the third binding driven by the model's FontStyle. Slots 5, 6 and 8
					// all register a dependency on "FontStyle", so one change to that value can
					// update the Label's weight, style and decorations together.
					definitions[8] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.Title, Infragistics.Prototypes.Controls.Label, Infragistics.Prototypes.Model.Views.Controls.FontStyle, System.Windows.TextDecorationCollection>(
						null, 
						null, 
						(o, e) =>
						{
							// Registers "FontStyle", not "TextDecorations", because the
							// decorations are taken from the model's FontStyle value.
							return e.RegisterDependency<Infragistics.Prototypes.Model.Views.Controls.Title>(o, "FontStyle").FontStyle;
						}, 
						(o) =>
						{
							return o.TextDecorations;
						}, 
						(o, e, v) =>
						{
							// The Label's TextDecorations takes a TextDecorationCollection, so
							// this setter receives a collection rather than the model's FontStyle.
							e.RegisterBoundProperty<Infragistics.Prototypes.Controls.Label>(o, null, "TextDecorations").TextDecorations = v;
						}, 
						null, 
						null);
					#endregion
					#endregion
				}

				// Returns the cached Title group, built on the first call and reused after that.
				return _titleContent;
			}
		}
		#endregion
	}
}
#pragma warning restore 1591
