/*
 * Lazily builds and caches one group of one-way bindings that copy values from a model Switch onto
 * a WPF design Switch control. Each definition holds three lambdas: a source getter, a target
 * getter and a target setter. The source getter passes the model through the evaluation context's
 * RegisterDependency with a property name and reads that property from the result. The setter
 * passes the control through RegisterBoundProperty with the target property name before assigning.
 * The group is created on the first read of SwitchContent and the same instance is returned after
 * that.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Ink;
using Infragistics.Prototypes.IOS.Design.Controls;
using Infragistics.Prototypes.IOS.Design.Views;

using System.CodeDom.Compiler;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Bindings;
using Infragistics.Models.Data.Bindings.Evaluation;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Models.Data.Metadata;
using Infragistics.Models.Data.Lifetimes;

namespace Infragistics.Prototypes.IOS.Design
{
	public static partial class Bindings
	{
		public static DataBindingGroup<Infragistics.Prototypes.IOS.Model.Switch, Infragistics.Prototypes.IOS.Design.Controls.Switch> SwitchContent
		{
			get
			{
				DataBindingDefinition[] definitions;

				// The null check builds the group only on first access; later reads skip straight
				// to the return.
				if (null == _switchContent)
				{
					// One slot per definition, indexes 0 to 10; adding a binding means raising
					// this size as well as writing the new slot.
					definitions = new DataBindingDefinition[11];
					// The array is handed to the group first and its slots are filled afterwards,
					// all before the getter returns.
					_switchContent = new DataBindingGroup<Infragistics.Prototypes.IOS.Model.Switch, Infragistics.Prototypes.IOS.Design.Controls.Switch>(definitions);
					// The type arguments name the source value type and the target value type,
					// string and Style here. The model is read through the shared Control view
					// type and the design control is written through FrameworkElement.
					definitions[0] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.Switch, Infragistics.Prototypes.IOS.Design.Controls.Switch, string, Style>(
							null,
							null,
							(o, e) => ((Infragistics.Prototypes.Model.Views.Control)e.RegisterDependency(o, "Style")).Style,
							(o) => ((System.Windows.FrameworkElement)o).Style,
							(o, e, v) => { ((System.Windows.FrameworkElement)(e.RegisterBoundProperty(o, null, "Style"))).Style = v; },
							null, null);
					// The model's plain bool On is written to the control's nullable IsChecked.
					definitions[1] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.Switch, Infragistics.Prototypes.IOS.Design.Controls.Switch, bool, bool?>(
							null,
							null,
							(o, e) => e.RegisterDependency(o, "On").On,
							(o) => o.IsChecked,
							(o, e, v) => { (e.RegisterBoundProperty(o, null, "IsChecked")).IsChecked = v; },
							null, null);
					// Both sides are double, and the target is reached through the WPF Control
					// base class.
					definitions[2] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.Switch, Infragistics.Prototypes.IOS.Design.Controls.Switch, double, double>(
							null,
							null,
							(o, e) => e.RegisterDependency(o, "FontSize").FontSize,
							(o) => ((System.Windows.Controls.Control)o).FontSize,
							(o, e, v) => { ((System.Windows.Controls.Control)(e.RegisterBoundProperty(o, null, "FontSize"))).FontSize = v; },
							null, null);
					// The model gives a string and the WPF property is a FontFamily.
					definitions[3] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.Switch, Infragistics.Prototypes.IOS.Design.Controls.Switch, string, FontFamily>(
							null,
							null,
							(o, e) => e.RegisterDependency(o, "FontFamily").FontFamily,
							(o) => ((System.Windows.Controls.Control)o).FontFamily,
							(o, e, v) => { ((System.Windows.Controls.Control)(e.RegisterBoundProperty(o, null, "FontFamily"))).FontFamily = v; },
							null, null);
					// The source is the model's own FontStyle type and the target is the WPF
					// FontStyle.
					definitions[4] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.Switch, Infragistics.Prototypes.IOS.Design.Controls.Switch, Infragistics.Prototypes.Model.Views.Controls.FontStyle, FontStyle>(
							null,
							null,
							(o, e) => e.RegisterDependency(o, "FontStyle").FontStyle,
							(o) => ((System.Windows.Controls.Control)o).FontStyle,
							(o, e, v) => { ((System.Windows.Controls.Control)(e.RegisterBoundProperty(o, null, "FontStyle"))).FontStyle = v; },
							null, null);
					// This reads the same model FontStyle as slot 4 but writes FontWeight, so one
					// model setting drives both target properties.
					definitions[5] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.Switch, Infragistics.Prototypes.IOS.Design.Controls.Switch, Infragistics.Prototypes.Model.Views.Controls.FontStyle, FontWeight>(
							null,
							null,
							(o, e) => e.RegisterDependency(o, "FontStyle").FontStyle,
							(o) => ((System.Windows.Controls.Control)o).FontWeight,
							(o, e, v) => { ((System.Windows.Controls.Control)(e.RegisterBoundProperty(o, null, "FontWeight"))).FontWeight = v; },
							null, null);
					// The model gives a Color and the target takes a Brush. The on-state colour
					// goes to the inherited Foreground.
					definitions[6] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.Switch, Infragistics.Prototypes.IOS.Design.Controls.Switch, System.Windows.Media.Color, Brush>(
							null,
							null,
							(o, e) => e.RegisterDependency(o, "OnForeground").OnForeground,
							(o) => ((System.Windows.Controls.Control)o).Foreground,
							(o, e, v) => { ((System.Windows.Controls.Control)(e.RegisterBoundProperty(o, null, "Foreground"))).Foreground = v; },
							null, null);
					// The on-state background colour goes to the inherited Background.
					definitions[7] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.Switch, Infragistics.Prototypes.IOS.Design.Controls.Switch, System.Windows.Media.Color, Brush>(
							null,
							null,
							(o, e) => e.RegisterDependency(o, "OnBackground").OnBackground,
							(o) => ((System.Windows.Controls.Control)o).Background,
							(o, e, v) => { ((System.Windows.Controls.Control)(e.RegisterBoundProperty(o, null, "Background"))).Background = v; },
							null, null);
					// Unlike slots 6 and 7, the off-state colour goes to a property declared on
					// the design Switch itself, so no cast is needed.
					definitions[8] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.Switch, Infragistics.Prototypes.IOS.Design.Controls.Switch, System.Windows.Media.Color, Brush>(
							null,
							null,
							(o, e) => e.RegisterDependency(o, "OffForeground").OffForeground,
							(o) => o.OffForeground,
							(o, e, v) => { (e.RegisterBoundProperty(o, null, "OffForeground")).OffForeground = v; },
							null, null);
					// The model's OnText is written to the control's CheckedText.
					definitions[9] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.Switch, Infragistics.Prototypes.IOS.Design.Controls.Switch, string, string>(
							null,
							null,
							(o, e) => e.RegisterDependency(o, "OnText").OnText,
							(o) => o.CheckedText,
							(o, e, v) => { (e.RegisterBoundProperty(o, null, "CheckedText")).CheckedText = v; },
							null, null);
					// The model's OffText is written to UncheckedText, pairing with slot 9.
					definitions[10] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.Switch, Infragistics.Prototypes.IOS.Design.Controls.Switch, string, string>(
							null,
							null,
							(o, e) => e.RegisterDependency(o, "OffText").OffText,
							(o) => o.UncheckedText,
							(o, e, v) => { (e.RegisterBoundProperty(o, null, "UncheckedText")).UncheckedText = v; },
							null, null);
				}
				// Every call after the first returns this same cached instance.
				return _switchContent;
			}
		}
	}
}
