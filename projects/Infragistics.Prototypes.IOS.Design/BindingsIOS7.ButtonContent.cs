/*
 * Lazily builds and caches the binding group that maps an IOS7 Button model onto the design-time
 * Button control: style, text, colors, border, fonts, thickness, alignment and corner radius.
 * Every RegisterDependency and RegisterBoundProperty call here names its type argument, so members
 * are read straight off the returned model or control. A cast appears only where a member comes
 * from another type. The group is created on the first read of ButtonContent and reused
 * afterwards.
 */
using Infragistics.Models.Data.Bindings;

using System.Windows;
using Infragistics.Models.Data.Bindings.Evaluation;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls.Views.Bindings;
using Infragistics.Prototypes.Controls.Design.Commons;

namespace Infragistics.Prototypes.IOS.Design
{
	public static partial class BindingsIOS7
	{
		#region ButtonContent
		/// <summary>
		/// Backing cache for ButtonContent; stays null until the getter's first call.
		/// </summary>
		private static DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.Button, Infragistics.Prototypes.IOS.Design.Controls.Button> _buttonContent;
		public static DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.Button, Infragistics.Prototypes.IOS.Design.Controls.Button> ButtonContent
		{
			get
			{
				if (_buttonContent == null)
				{
					// Twelve slots, matching definitions 0 through 11; adding a binding means
					// raising this length, since a slot left unfilled stays null.
					DataBindingDefinition[] definitions = new DataBindingDefinition[12];
					// The group is built around the array first; the definitions are written into
					// that same array afterwards.
					_buttonContent = new DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.Button, Infragistics.Prototypes.IOS.Design.Controls.Button>(definitions);
					// The model's Style is typed string and the target a System.Windows.Style. As
					// in every definition here, the two leading and two trailing arguments are
					// null.
					definitions[0] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.IOS7.Button, Infragistics.Prototypes.IOS.Design.Controls.Button, string, System.Windows.Style>(
						null,
						null,
						(o, e) => e.RegisterDependency<Infragistics.Prototypes.IOS.Model.IOS7.Button>(o, @"Style").Style,
						o => o.Style,
						(o, e, v) => e.RegisterBoundProperty<Infragistics.Prototypes.IOS.Design.Controls.Button>(o, null, @"Style").Style = v,
						null,
						null
					);
					// The model's Text feeds the control's Content, which is typed object; the
					// dependency string is "Text" while the bound-property string is "Content",
					// each naming the property used beside it.
					definitions[1] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.IOS7.Button, Infragistics.Prototypes.IOS.Design.Controls.Button, string, object>(
						null,
						null,
						(o, e) => e.RegisterDependency<Infragistics.Prototypes.IOS.Model.IOS7.Button>(o, @"Text").Text,
						o => o.Content,
						(o, e, v) => e.RegisterBoundProperty<Infragistics.Prototypes.IOS.Design.Controls.Button>(o, null, @"Content").Content = v,
						null,
						null
					);
					// Foreground, and Background in the next definition, copy a model Color to a
					// Brush-typed target with no IsEnabled input.
					definitions[2] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.IOS7.Button, Infragistics.Prototypes.IOS.Design.Controls.Button, System.Windows.Media.Color, System.Windows.Media.Brush>(
						null,
						null,
						(o, e) => e.RegisterDependency<Infragistics.Prototypes.IOS.Model.IOS7.Button>(o, @"Foreground").Foreground,
						o => o.Foreground,
						(o, e, v) => e.RegisterBoundProperty<Infragistics.Prototypes.IOS.Design.Controls.Button>(o, null, @"Foreground").Foreground = v,
						null,
						null
					);
					definitions[3] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.IOS7.Button, Infragistics.Prototypes.IOS.Design.Controls.Button, System.Windows.Media.Color, System.Windows.Media.Brush>(
						null,
						null,
						(o, e) => e.RegisterDependency<Infragistics.Prototypes.IOS.Model.IOS7.Button>(o, @"Background").Background,
						o => o.Background,
						(o, e, v) => e.RegisterBoundProperty<Infragistics.Prototypes.IOS.Design.Controls.Button>(o, null, @"Background").Background = v,
						null,
						null
					);
					// Border color is the only Button binding combined with IsEnabled. Both
					// IsEnabled and BorderColor are registered with e and passed to
					// BindingsHelper.CalculateBorderColor, and the result goes to BorderBrush,
					// registered under that name.
					definitions[4] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.IOS7.Button, Infragistics.Prototypes.IOS.Design.Controls.Button, System.Windows.Media.Color, System.Windows.Media.Brush>(
						null,
						null,
						(o, e) => BindingsHelper.CalculateBorderColor(e.RegisterDependency<Infragistics.Prototypes.IOS.Model.IOS7.Button>(o, @"IsEnabled").IsEnabled, e.RegisterDependency<Infragistics.Prototypes.IOS.Model.IOS7.Button>(o, @"BorderColor").BorderColor),
						o => o.BorderBrush,
						(o, e, v) => e.RegisterBoundProperty<Infragistics.Prototypes.IOS.Design.Controls.Button>(o, null, @"BorderBrush").BorderBrush = v,
						null,
						null
					);
					definitions[5] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.IOS7.Button, Infragistics.Prototypes.IOS.Design.Controls.Button, double, double>(
						null,
						null,
						(o, e) => e.RegisterDependency<Infragistics.Prototypes.IOS.Model.IOS7.Button>(o, @"FontSize").FontSize,
						o => o.FontSize,
						(o, e, v) => e.RegisterBoundProperty<Infragistics.Prototypes.IOS.Design.Controls.Button>(o, null, @"FontSize").FontSize = v,
						null,
						null
					);
					definitions[6] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.IOS7.Button, Infragistics.Prototypes.IOS.Design.Controls.Button, string, System.Windows.Media.FontFamily>(
						null,
						null,
						(o, e) => e.RegisterDependency<Infragistics.Prototypes.IOS.Model.IOS7.Button>(o, @"FontFamily").FontFamily,
						o => o.FontFamily,
						(o, e, v) => e.RegisterBoundProperty<Infragistics.Prototypes.IOS.Design.Controls.Button>(o, null, @"FontFamily").FontFamily = v,
						null,
						null
					);
					// Definitions 7 and 8 read the same model FontStyle. This one targets
					// FontWeight and the next FontStyle, so one setting fills both control
					// properties.
					definitions[7] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.IOS7.Button, Infragistics.Prototypes.IOS.Design.Controls.Button, Infragistics.Prototypes.Model.Views.Controls.FontStyle, System.Windows.FontWeight>(
						null,
						null,
						(o, e) => e.RegisterDependency<Infragistics.Prototypes.IOS.Model.IOS7.Button>(o, @"FontStyle").FontStyle,
						o => o.FontWeight,
						(o, e, v) => e.RegisterBoundProperty<Infragistics.Prototypes.IOS.Design.Controls.Button>(o, null, @"FontWeight").FontWeight = v,
						null,
						null
					);
					definitions[8] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.IOS7.Button, Infragistics.Prototypes.IOS.Design.Controls.Button, Infragistics.Prototypes.Model.Views.Controls.FontStyle, System.Windows.FontStyle>(
						null,
						null,
						(o, e) => e.RegisterDependency<Infragistics.Prototypes.IOS.Model.IOS7.Button>(o, @"FontStyle").FontStyle,
						o => o.FontStyle,
						(o, e, v) => e.RegisterBoundProperty<Infragistics.Prototypes.IOS.Design.Controls.Button>(o, null, @"FontStyle").FontStyle = v,
						null,
						null
					);
					// BorderThickness passes through unchanged, with System.Windows.Thickness on
					// both sides.
					definitions[9] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.IOS7.Button, Infragistics.Prototypes.IOS.Design.Controls.Button, System.Windows.Thickness, System.Windows.Thickness>(
						null,
						null,
						(o, e) => e.RegisterDependency<Infragistics.Prototypes.IOS.Model.IOS7.Button>(o, @"BorderThickness").BorderThickness,
						o => o.BorderThickness,
						(o, e, v) => e.RegisterBoundProperty<Infragistics.Prototypes.IOS.Design.Controls.Button>(o, null, @"BorderThickness").BorderThickness = v,
						null,
						null
					);
					// TextAlignment is read after casting the registered object to
					// Infragistics.Prototypes.IOS.Model.Button, the type this lambda reads it
					// from.
					definitions[10] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.IOS7.Button, Infragistics.Prototypes.IOS.Design.Controls.Button, System.Windows.TextAlignment, System.Windows.TextAlignment>(
						null,
						null,
						(o, e) => ((Infragistics.Prototypes.IOS.Model.Button)e.RegisterDependency<Infragistics.Prototypes.IOS.Model.IOS7.Button>(o, @"TextAlignment")).TextAlignment,
						o => o.TextAlignment,
						(o, e, v) => e.RegisterBoundProperty<Infragistics.Prototypes.IOS.Design.Controls.Button>(o, null, @"TextAlignment").TextAlignment = v,
						null,
						null
					);
					// CornerRadius is an attached property. It is read with
					// ViewsControlAttachedProperties.GetCornerRadius and written with
					// SetCornerRadius, and RegisterBoundProperty receives
					// typeof(ViewsControlAttachedProperties) as its second argument where ordinary
					// properties pass null.
					definitions[11] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.IOS7.Button, Infragistics.Prototypes.IOS.Design.Controls.Button, System.Windows.CornerRadius, System.Windows.CornerRadius>(
						null,
						null,
						(o, e) => e.RegisterDependency<Infragistics.Prototypes.IOS.Model.IOS7.Button>(o, @"CornerRadius").CornerRadius,
						o => ViewsControlAttachedProperties.GetCornerRadius(o),
						(o, e, v) => ViewsControlAttachedProperties.SetCornerRadius(e.RegisterBoundProperty<Infragistics.Prototypes.IOS.Design.Controls.Button>(o, typeof(ViewsControlAttachedProperties), @"CornerRadius"), v),
						null,
						null
					);
				}

				// Every later call returns this same instance without rebuilding the definitions.
				return _buttonContent;
			}
		}
		#endregion

	}
}
