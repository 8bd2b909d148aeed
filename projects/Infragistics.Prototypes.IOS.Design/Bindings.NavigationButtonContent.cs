/*
 * Builds and caches twelve bindings that carry values from the NavigationButton model onto the
 * design-time NavigationButton control, a type with the same name in another namespace. The
 * shorter SourceToTarget overload is used. It takes null sources and targets plus a model reader,
 * a control reader and a control writer, with no converter or child arguments. Model reads
 * register the property name through RegisterDependency with an explicit type argument. Control
 * writes register first through RegisterBoundProperty, with a null owner type except for the
 * attached GradientType.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using System.Windows;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Bindings;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.IOS.Model;
using Infragistics.Models.Data.Bindings.Evaluation;
using Infragistics.Prototypes.IOS.Design.Controls;
using System.Windows.Controls;
using System.Windows.Media;

namespace Infragistics.Prototypes.IOS.Design
{
	public static partial class Bindings
	{
		#region NavigationButton
		/// <summary>
		/// Cache for NavigationButtonContent. It stays null until the getter first runs, then holds
		/// the same group for every caller.
		/// </summary>
		static DataBindingGroup<Infragistics.Prototypes.IOS.Model.NavigationButton, Infragistics.Prototypes.IOS.Design.Controls.NavigationButton> _navigationButtonContent;
		/// <summary>
		/// Gets the DataBindingGroup for the NavigationButtonContent model
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]		public static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.NavigationButton, Infragistics.Prototypes.IOS.Design.Controls.NavigationButton> NavigationButtonContent
		{
			get
			{
				// Only the first read builds the group; later reads fall through to the return.
				if (_navigationButtonContent == null)
				{
					// Twelve slots, indices 0 to 11. The length must grow with any added entry, or
					// the new assignment throws IndexOutOfRangeException.
					DataBindingDefinition[] definitions = new DataBindingDefinition[12];
					// The group is cached before its slots are filled, and the entries below are
					// written into this same array.
					_navigationButtonContent = new DataBindingGroup<Infragistics.Prototypes.IOS.Model.NavigationButton, Infragistics.Prototypes.IOS.Design.Controls.NavigationButton>(definitions);

					// The model's style name string is assigned to the control's WPF Style.
					definitions[0] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.NavigationButton, Infragistics.Prototypes.IOS.Design.Controls.NavigationButton, string, System.Windows.Style>(null, null, 
							(o, e) => e.RegisterDependency<Infragistics.Prototypes.IOS.Model.NavigationButton>(o, "Style").Style,
							o => o.Style,
							(o, e, v) => e.RegisterBoundProperty<Infragistics.Prototypes.IOS.Design.Controls.NavigationButton>(o, null, "Style").Style = v);

					// The model's Text feeds the control's object-typed Content, so the reader
					// returns Content as object.
					definitions[1] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.NavigationButton, Infragistics.Prototypes.IOS.Design.Controls.NavigationButton, string, System.Object>(null, null, 
							(o, e) => e.RegisterDependency<Infragistics.Prototypes.IOS.Model.NavigationButton>(o, "Text").Text,
							o => o.Content,
							(o, e, v) => e.RegisterBoundProperty<Infragistics.Prototypes.IOS.Design.Controls.NavigationButton>(o, null, "Content").Content = v);

					// Direction uses the same enum type on both sides, so the value passes without
					// any type change.
					definitions[2] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.NavigationButton, Infragistics.Prototypes.IOS.Design.Controls.NavigationButton, Infragistics.Prototypes.IOS.Model.NavigationButtonDirection, Infragistics.Prototypes.IOS.Model.NavigationButtonDirection>(null, null, 
							(o, e) => e.RegisterDependency<Infragistics.Prototypes.IOS.Model.NavigationButton>(o, "Direction").Direction,
							o => o.Direction,
							(o, e, v) => e.RegisterBoundProperty<Infragistics.Prototypes.IOS.Design.Controls.NavigationButton>(o, null, "Direction").Direction = v);

					// A Color model value is paired with a Brush control property, as in the next
					// two slots, and no converter argument is given.
					definitions[3] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.NavigationButton, Infragistics.Prototypes.IOS.Design.Controls.NavigationButton, System.Windows.Media.Color, System.Windows.Media.Brush>(null, null, 
							(o, e) => e.RegisterDependency<Infragistics.Prototypes.IOS.Model.NavigationButton>(o, "Foreground").Foreground,
							o => o.Foreground,
							(o, e, v) => e.RegisterBoundProperty<Infragistics.Prototypes.IOS.Design.Controls.NavigationButton>(o, null, "Foreground").Foreground = v);

					definitions[4] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.NavigationButton, Infragistics.Prototypes.IOS.Design.Controls.NavigationButton, System.Windows.Media.Color, System.Windows.Media.Brush>(null, null, 
							(o, e) => e.RegisterDependency<Infragistics.Prototypes.IOS.Model.NavigationButton>(o, "Background").Background,
							o => o.Background,
							(o, e, v) => e.RegisterBoundProperty<Infragistics.Prototypes.IOS.Design.Controls.NavigationButton>(o, null, "Background").Background = v);

					// The model's BorderColor maps to the control's BorderBrush. Each name string
					// refers to the property its own lambda reads or writes.
					definitions[5] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.NavigationButton, Infragistics.Prototypes.IOS.Design.Controls.NavigationButton, System.Windows.Media.Color, System.Windows.Media.Brush>(null, null, 
							(o, e) => e.RegisterDependency<Infragistics.Prototypes.IOS.Model.NavigationButton>(o, "BorderColor").BorderColor,
							o => o.BorderBrush,
							(o, e, v) => e.RegisterBoundProperty<Infragistics.Prototypes.IOS.Design.Controls.NavigationButton>(o, null, "BorderBrush").BorderBrush = v);

					definitions[6] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.NavigationButton, Infragistics.Prototypes.IOS.Design.Controls.NavigationButton, double, double>(null, null, 
							(o, e) => e.RegisterDependency<Infragistics.Prototypes.IOS.Model.NavigationButton>(o, "FontSize").FontSize,
							o => o.FontSize,
							(o, e, v) => e.RegisterBoundProperty<Infragistics.Prototypes.IOS.Design.Controls.NavigationButton>(o, null, "FontSize").FontSize = v);

					definitions[7] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.NavigationButton, Infragistics.Prototypes.IOS.Design.Controls.NavigationButton, string, System.Windows.Media.FontFamily>(null, null, 
							(o, e) => e.RegisterDependency<Infragistics.Prototypes.IOS.Model.NavigationButton>(o, "FontFamily").FontFamily,
							o => o.FontFamily,
							(o, e, v) => e.RegisterBoundProperty<Infragistics.Prototypes.IOS.Design.Controls.NavigationButton>(o, null, "FontFamily").FontFamily = v);

					// Slots 8 and 9 both read the model's FontStyle. This slot writes it to
					// FontWeight, and the next slot writes it to FontStyle.
					definitions[8] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.NavigationButton, Infragistics.Prototypes.IOS.Design.Controls.NavigationButton, Infragistics.Prototypes.Model.Views.Controls.FontStyle, System.Windows.FontWeight>(null, null, 
							(o, e) => e.RegisterDependency<Infragistics.Prototypes.IOS.Model.NavigationButton>(o, "FontStyle").FontStyle,
							o => o.FontWeight,
							(o, e, v) => e.RegisterBoundProperty<Infragistics.Prototypes.IOS.Design.Controls.NavigationButton>(o, null, "FontWeight").FontWeight = v);

					definitions[9] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.NavigationButton, Infragistics.Prototypes.IOS.Design.Controls.NavigationButton, Infragistics.Prototypes.Model.Views.Controls.FontStyle, System.Windows.FontStyle>(null, null, 
							(o, e) => e.RegisterDependency<Infragistics.Prototypes.IOS.Model.NavigationButton>(o, "FontStyle").FontStyle,
							o => o.FontStyle,
							(o, e, v) => e.RegisterBoundProperty<Infragistics.Prototypes.IOS.Design.Controls.NavigationButton>(o, null, "FontStyle").FontStyle = v);

					// The boolean HeightForIphoneLandscape is copied to the control property of
					// the same name and type.
					definitions[10] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.NavigationButton, Infragistics.Prototypes.IOS.Design.Controls.NavigationButton, bool, bool>(null, null, 
							(o, e) => e.RegisterDependency<Infragistics.Prototypes.IOS.Model.NavigationButton>(o, "HeightForIphoneLandscape").HeightForIphoneLandscape,
							o => o.HeightForIphoneLandscape,
							(o, e, v) => e.RegisterBoundProperty<Infragistics.Prototypes.IOS.Design.Controls.NavigationButton>(o, null, "HeightForIphoneLandscape").HeightForIphoneLandscape = v);

					// GradientType is an attached property, read and written through
					// IOSControlAttachedProperties. That type is passed as the owner to
					// RegisterBoundProperty, unlike the null owner used for the control's own
					// properties.
					definitions[11] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.NavigationButton, Infragistics.Prototypes.IOS.Design.Controls.NavigationButton, Infragistics.Prototypes.IOS.Model.GradientType, Infragistics.Prototypes.IOS.Model.GradientType>(null, null, 
							(o, e) => e.RegisterDependency<Infragistics.Prototypes.IOS.Model.NavigationButton>(o, "GradientType").GradientType,
							o => IOSControlAttachedProperties.GetGradientType(o),
							(o, e, v) => IOSControlAttachedProperties.SetGradientType(e.RegisterBoundProperty<Infragistics.Prototypes.IOS.Design.Controls.NavigationButton>(o, typeof(IOSControlAttachedProperties), "GradientType"), v));
				}

				// Returns the cached group, which on the first call is the one just built.
				return _navigationButtonContent;
			}
		}
		#endregion
	}
}
