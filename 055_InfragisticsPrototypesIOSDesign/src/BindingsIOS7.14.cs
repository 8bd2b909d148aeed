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


		private static DataBindingGroup<IOS7.Switch, Controls.Switch> _switchContent;
		/// <summary>Gets a data binding group for <see cref="IOS7.Switch"/>.</summary>
		public static DataBindingGroup<IOS7.Switch, Controls.Switch> SwitchContent {
			get  {
				if (_switchContent == null) {
					_switchContent = new DataBindingGroup<IOS7.Switch, Controls.Switch>(
						DataBindingDefinition.SourceToTarget<IOS7.Switch, Controls.Switch, string, System.Windows.Style>(
							sourceToWatch: null,
							targetToWatch: null,
							source: (o, e) => e.RegisterDependency(o, "Style").Style,
							target: o => o.Style,
							setTarget: (o, e, v) => e.RegisterBoundProperty(o, null, "Style").Style = v,
							converter: null,
							bindingDependencies: null
						),
						DataBindingDefinition.SourceToTarget<IOS7.Switch, Controls.Switch, bool, bool?>(
							sourceToWatch: null,
							targetToWatch: null,
							source: (o, e) => e.RegisterDependency(o, "On").On,
							target: o => o.IsChecked,
							setTarget: (o, e, v) => e.RegisterBoundProperty(o, null, "IsChecked").IsChecked = v,
							converter: null,
							bindingDependencies: null
						),
						DataBindingDefinition.SourceToTarget<IOS7.Switch, Controls.Switch, Infragistics.Prototypes.Model.Views.Primitives.Color, Brush>(
							sourceToWatch: null,
							targetToWatch: null,
							source: (o, e) => BindingsHelper.CalculateColor(
                                e.RegisterDependency(o, "IsEnabled").IsEnabled,
								e.RegisterDependency(o, "OnBackground").OnBackground),
							target: o => o.Background,
							setTarget: (o, e, v) => e.RegisterBoundProperty(o, null, "Background").Background = v,
							converter: null,
							bindingDependencies: null
						)
					);

				}
				return _switchContent;
			}
		}


		private static DataBindingGroup<IOS7.Label, Infragistics.Prototypes.Controls.Label> _labelContent;
		/// <summary>Gets a data binding group for <see cref="IOS7.Label"/>.</summary>
		public static DataBindingGroup<IOS7.Label, Infragistics.Prototypes.Controls.Label> LabelContent {
			get  {
				if (_labelContent == null) {
					_labelContent = new DataBindingGroup<IOS7.Label, Infragistics.Prototypes.Controls.Label>(
						DataBindingDefinition.SourceToTarget<IOS7.Label, Infragistics.Prototypes.Controls.Label, string, System.Windows.Style>(
							sourceToWatch: null,
							targetToWatch: null,
							source: (o, e) => e.RegisterDependency(o, "Style").Style,
							target: o => o.Style,
							setTarget: (o, e, v) => e.RegisterBoundProperty(o, null, "Style").Style = v,
							converter: null,
							bindingDependencies: null
						),
						DataBindingDefinition.SourceToTarget<IOS7.Label, Infragistics.Prototypes.Controls.Label, string, string>(
							sourceToWatch: null,
							targetToWatch: null,
							source: (o, e) => e.RegisterDependency(o, "Text").Text,
							target: o => o.Text,
							setTarget: (o, e, v) => e.RegisterBoundProperty(o, null, "Text").Text = v,
							converter: null,
							bindingDependencies: null
						),
						DataBindingDefinition.SourceToTarget<IOS7.Label, Infragistics.Prototypes.Controls.Label, Infragistics.Prototypes.Model.Views.Primitives.Color, Brush>(
							sourceToWatch: null,
							targetToWatch: null,
							source: (o, e) => e.RegisterDependency(o, "Foreground").Foreground,
							target: o => o.Foreground,
							setTarget: (o, e, v) => e.RegisterBoundProperty(o, null, "Foreground").Foreground = v,
							converter: null,
							bindingDependencies: null
						),
						DataBindingDefinition.SourceToTarget<IOS7.Label, Infragistics.Prototypes.Controls.Label, double, double>(
							sourceToWatch: null,
							targetToWatch: null,
							source: (o, e) => e.RegisterDependency(o, "FontSize").FontSize,
							target: o => o.FontSize,
							setTarget: (o, e, v) => e.RegisterBoundProperty(o, null, "FontSize").FontSize = v,
							converter: null,
							bindingDependencies: null
						),
						DataBindingDefinition.SourceToTarget<IOS7.Label, Infragistics.Prototypes.Controls.Label, string, FontFamily>(
							sourceToWatch: null,
							targetToWatch: null,
							source: (o, e) => e.RegisterDependency(o, "FontFamily").FontFamily,
							target: o => o.FontFamily,
							setTarget: (o, e, v) => e.RegisterBoundProperty(o, null, "FontFamily").FontFamily = v,
							converter: null,
							bindingDependencies: null
						),
						DataBindingDefinition.SourceToTarget<IOS7.Label, Infragistics.Prototypes.Controls.Label, Infragistics.Prototypes.Model.Views.Controls.FontStyle, System.Windows.FontWeight>(
							sourceToWatch: null,
							targetToWatch: null,
							source: (o, e) => e.RegisterDependency(o, "FontStyle").FontStyle,
							target: o => o.FontWeight,
							setTarget: (o, e, v) => e.RegisterBoundProperty(o, null, "FontWeight").FontWeight = v,
							converter: null,
							bindingDependencies: null
						),
						DataBindingDefinition.SourceToTarget<IOS7.Label, Infragistics.Prototypes.Controls.Label, Infragistics.Prototypes.Model.Views.Controls.FontStyle, System.Windows.FontStyle>(
							sourceToWatch: null,
							targetToWatch: null,
							source: (o, e) => e.RegisterDependency(o, "FontStyle").FontStyle,
							target: o => o.FontStyle,
							setTarget: (o, e, v) => e.RegisterBoundProperty(o, null, "FontStyle").FontStyle = v,
							converter: null,
							bindingDependencies: null
						),
						DataBindingDefinition.SourceToTarget<IOS7.Label, Infragistics.Prototypes.Controls.Label, Infragistics.Prototypes.Model.Views.Controls.FontStyle, System.Windows.TextDecorationCollection>(
							sourceToWatch: null,
							targetToWatch: null,
							source: (o, e) => e.RegisterDependency(o, "FontStyle").FontStyle,
							target: o => o.TextDecorations,
							setTarget: (o, e, v) => e.RegisterBoundProperty(o, null, "TextDecorations").TextDecorations = v,
							converter: null,
							bindingDependencies: null
						),
						DataBindingDefinition.SourceToTarget<IOS7.Label, Infragistics.Prototypes.Controls.Label, TextAlignment, System.Windows.TextAlignment>(
							sourceToWatch: null,
							targetToWatch: null,
							source: (o, e) => e.RegisterDependency(o, "Align").Align,
							target: o => o.TextAlignment,
							setTarget: (o, e, v) => e.RegisterBoundProperty(o, null, "TextAlignment").TextAlignment = v,
							converter: null,
							bindingDependencies: null
						)
					);

				}
				return _labelContent;
			}
		}

		#endregion

		#endregion

	}
}
