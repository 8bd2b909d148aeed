/*
 * Builds two cached groups of one-way bindings that copy properties of IOS7 model objects onto
 * their design controls: Switch onto Controls.Switch, and Label onto Prototypes.Controls.Label.
 * Each definition reads a model property through RegisterDependency with that property's name, so
 * the binding context records which source property it depends on. It writes the control through
 * RegisterBoundProperty with the target property's name. Both getters use the same pattern: a
 * static field that stays null until the first read, is filled once, and is then returned on every
 * later read. Every converter argument is null, even where source and target types differ, such as
 * string to Style or Color to Brush.
 */
using Infragistics.Models.Data.Bindings;
using Infragistics.Prototypes.Activation;
using Infragistics.Prototypes.Controls.Views.Bindings;
using Infragistics.Prototypes.IOS.Design.Controls;
using Infragistics.Prototypes.IOS.Model;
using Infragistics.Prototypes.IOS.Model.IOS7;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Primitives;
using System.Windows.Controls;
using System.Windows.Media;
using IOS7 = Infragistics.Prototypes.IOS.Model.IOS7;

namespace Infragistics.Prototypes.IOS.Design
{
	/// <summary>
	/// A static class that provides properly defined 
	/// statically typed 
	/// bindings for working with the Model part 
	/// of the IOS7 theme instead of the Design part.
	/// </summary>
	public static partial class BindingsIOS7
	{
		#region Generated Members

		#region Templates


		/// <summary>
		/// Holds the Switch binding group once SwitchContent has been read; it stays null until
		/// then.
		/// </summary>
		private static DataBindingGroup<IOS7.Switch, Controls.Switch> _switchContent;
		/// <summary>Gets a data binding group for <see cref="IOS7.Switch"/>.</summary>
		public static DataBindingGroup<IOS7.Switch, Controls.Switch> SwitchContent {
			get  {
				// The group is built only on the first read, so every caller shares one instance
				// of the binding definitions.
				if (_switchContent == null) {
					// Three definitions in order: Style to Style, On to IsChecked (bool to bool?),
					// and a computed background. The background reads both IsEnabled and
					// OnBackground through RegisterDependency and combines them with
					// BindingsHelper.CalculateColor. A change to either property therefore ties
					// back to the same Background target.
					_switchContent = new DataBindingGroup<IOS7.Switch, Controls.Switch>(
						DataBindingDefinition.SourceToTarget<IOS7.Switch, Controls.Switch, string, System.Windows.Style>(
							sourceObject: null,
							target: null,
							sourceFunc: (o, e) => e.RegisterDependency(o, "Style").Style,
							targetFunc: o => o.Style,
							targetAction: (o, e, v) => e.RegisterBoundProperty(o, null, "Style").Style = v,
							converter: null,
							children: null
						),
						DataBindingDefinition.SourceToTarget<IOS7.Switch, Controls.Switch, bool, bool?>(
							sourceObject: null,
							target: null,
							sourceFunc: (o, e) => e.RegisterDependency(o, "On").On,
							targetFunc: o => o.IsChecked,
							targetAction: (o, e, v) => e.RegisterBoundProperty(o, null, "IsChecked").IsChecked = v,
							converter: null,
							children: null
						),
						DataBindingDefinition.SourceToTarget<IOS7.Switch, Controls.Switch, System.Windows.Media.Color, Brush>(
							sourceObject: null,
							target: null,
							sourceFunc: (o, e) => BindingsHelper.CalculateColor(
                                e.RegisterDependency(o, "IsEnabled").IsEnabled,
								e.RegisterDependency(o, "OnBackground").OnBackground),
							targetFunc: o => o.Background,
							targetAction: (o, e, v) => e.RegisterBoundProperty(o, null, "Background").Background = v,
							converter: null,
							children: null
						)
					);

				}
				// Returns the cached group, which every read after the first reuses unchanged.
				return _switchContent;
			}
		}


		/// <summary>
		/// Holds the Label binding group, which stays null until LabelContent is first read.
		/// </summary>
		private static DataBindingGroup<IOS7.Label, Infragistics.Prototypes.Controls.Label> _labelContent;
		/// <summary>Gets a data binding group for <see cref="IOS7.Label"/>.</summary>
		public static DataBindingGroup<IOS7.Label, Infragistics.Prototypes.Controls.Label> LabelContent {
			get  {
				if (_labelContent == null) {
					// Nine definitions map Style, Text, Foreground, FontSize, FontFamily and Align
					// onto the same-named or matching control properties. The single model
					// FontStyle value feeds three targets: FontWeight, FontStyle and
					// TextDecorations. Each of those three registers its own dependency on
					// "FontStyle", so one model value drives weight, slant and decoration
					// together. Align goes from the TextAlignment type in the imported model
					// namespaces to System.Windows.TextAlignment.
					_labelContent = new DataBindingGroup<IOS7.Label, Infragistics.Prototypes.Controls.Label>(
						DataBindingDefinition.SourceToTarget<IOS7.Label, Infragistics.Prototypes.Controls.Label, string, System.Windows.Style>(
							sourceObject: null,
							target: null,
							sourceFunc: (o, e) => e.RegisterDependency(o, "Style").Style,
							targetFunc: o => o.Style,
							targetAction: (o, e, v) => e.RegisterBoundProperty(o, null, "Style").Style = v,
							converter: null,
							children: null
						),
						DataBindingDefinition.SourceToTarget<IOS7.Label, Infragistics.Prototypes.Controls.Label, string, string>(
							sourceObject: null,
							target: null,
							sourceFunc: (o, e) => e.RegisterDependency(o, "Text").Text,
							targetFunc: o => o.Text,
							targetAction: (o, e, v) => e.RegisterBoundProperty(o, null, "Text").Text = v,
							converter: null,
							children: null
						),
						DataBindingDefinition.SourceToTarget<IOS7.Label, Infragistics.Prototypes.Controls.Label, System.Windows.Media.Color, Brush>(
							sourceObject: null,
							target: null,
							sourceFunc: (o, e) => e.RegisterDependency(o, "Foreground").Foreground,
							targetFunc: o => o.Foreground,
							targetAction: (o, e, v) => e.RegisterBoundProperty(o, null, "Foreground").Foreground = v,
							converter: null,
							children: null
						),
						DataBindingDefinition.SourceToTarget<IOS7.Label, Infragistics.Prototypes.Controls.Label, double, double>(
							sourceObject: null,
							target: null,
							sourceFunc: (o, e) => e.RegisterDependency(o, "FontSize").FontSize,
							targetFunc: o => o.FontSize,
							targetAction: (o, e, v) => e.RegisterBoundProperty(o, null, "FontSize").FontSize = v,
							converter: null,
							children: null
						),
						DataBindingDefinition.SourceToTarget<IOS7.Label, Infragistics.Prototypes.Controls.Label, string, FontFamily>(
							sourceObject: null,
							target: null,
							sourceFunc: (o, e) => e.RegisterDependency(o, "FontFamily").FontFamily,
							targetFunc: o => o.FontFamily,
							targetAction: (o, e, v) => e.RegisterBoundProperty(o, null, "FontFamily").FontFamily = v,
							converter: null,
							children: null
						),
						DataBindingDefinition.SourceToTarget<IOS7.Label, Infragistics.Prototypes.Controls.Label, Infragistics.Prototypes.Model.Views.Controls.FontStyle, System.Windows.FontWeight>(
							sourceObject: null,
							target: null,
							sourceFunc: (o, e) => e.RegisterDependency(o, "FontStyle").FontStyle,
							targetFunc: o => o.FontWeight,
							targetAction: (o, e, v) => e.RegisterBoundProperty(o, null, "FontWeight").FontWeight = v,
							converter: null,
							children: null
						),
						DataBindingDefinition.SourceToTarget<IOS7.Label, Infragistics.Prototypes.Controls.Label, Infragistics.Prototypes.Model.Views.Controls.FontStyle, System.Windows.FontStyle>(
							sourceObject: null,
							target: null,
							sourceFunc: (o, e) => e.RegisterDependency(o, "FontStyle").FontStyle,
							targetFunc: o => o.FontStyle,
							targetAction: (o, e, v) => e.RegisterBoundProperty(o, null, "FontStyle").FontStyle = v,
							converter: null,
							children: null
						),
						DataBindingDefinition.SourceToTarget<IOS7.Label, Infragistics.Prototypes.Controls.Label, Infragistics.Prototypes.Model.Views.Controls.FontStyle, System.Windows.TextDecorationCollection>(
							sourceObject: null,
							target: null,
							sourceFunc: (o, e) => e.RegisterDependency(o, "FontStyle").FontStyle,
							targetFunc: o => o.TextDecorations,
							targetAction: (o, e, v) => e.RegisterBoundProperty(o, null, "TextDecorations").TextDecorations = v,
							converter: null,
							children: null
						),
						DataBindingDefinition.SourceToTarget<IOS7.Label, Infragistics.Prototypes.Controls.Label, TextAlignment, System.Windows.TextAlignment>(
							sourceObject: null,
							target: null,
							sourceFunc: (o, e) => e.RegisterDependency(o, "Align").Align,
							targetFunc: o => o.TextAlignment,
							targetAction: (o, e, v) => e.RegisterBoundProperty(o, null, "TextAlignment").TextAlignment = v,
							converter: null,
							children: null
						)
					);

				}
				// Returns the shared Label group, which is built once on the first read.
				return _labelContent;
			}
		}

		#endregion

		#endregion

	}
}
