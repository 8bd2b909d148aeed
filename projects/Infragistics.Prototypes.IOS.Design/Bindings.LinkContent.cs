using System;
using Infragistics.Models.Data.Bindings;
using Infragistics.Models.Data.Bindings.Evaluation;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using System.Diagnostics.CodeAnalysis;

using Infragistics.Prototypes.IOS.Model;
using CODE_MODEL = Infragistics.Prototypes.IOS.Model.Link;
using Infragistics.Prototypes.Controls;
using CONTROL = Infragistics.Prototypes.Controls.Label;

// Warning Disable
#pragma warning disable 108, 109

namespace Infragistics.Prototypes.IOS.Design
{
	/// <summary>
	/// The class is static, so the one binding group below is shared by every link and label pair
	/// in the program.
	/// </summary>
	public static partial class Bindings
    {
	    /// <summary>
	    /// Stays null until LinkContent is first read, then holds the group returned on every later
	    /// read.
	    /// </summary>
	    static DataBindingGroup<CODE_MODEL, CONTROL> _linkContent;
	    /// <summary>
		/// Gets the reusable <see cref="DataBindingGroup"/> instance, which can be used to bind an instance of <see cref="global::Infragistics.Prototypes.Controls.Label"/> to an instance of <see cref="Link"/> .
		/// </summary>
		/// <remarks>
		/// The bindings are optimized for high performance.
        ///
		/// Binding(Source to Target ):
		/// <example>
        /// Style = Style
        /// Text = Text
        /// Foreground = IsEnabled == true ? Foreground : Color.Opacity == 1 ? Foreground :
        /// Color.FromARGB( 255 * Math.Min( 1, Color.Opacity < 0.1 ? Color.Opacity / 0.64 : Color.Opacity / 0.8), Color.RGB.R, Color.RGB.G, Color.RGB.B )
        /// FontSize = FontSize
        /// FontFamily = FontFamily
        /// FontWeight = FontStyle == FontStyle.Bold ? FontWeight.Bold : null
        /// FontStyle = FontStyle == FontStyle.Italic ? FontStyle.Italic : FontStyle == FontStyle.Obliquer ? FontStyle.Oblique : null
        /// TextDecorations = FontStyle == FontStyle.Underline ? TextDecorations.Underline : null
        /// TextAlignment = Align
        /// </example>
		/// </remarks>
		[SuppressMessage( "Microsoft.Maintainability", "CA1502", Justification = "Generated code." )]
		public static DataBindingGroup<CODE_MODEL, CONTROL> LinkContent
		{
			// Every call after the first returns the same group, so the definitions are built only
			// once.
			get
			{
				if ( _linkContent == null )
				{
					// One slot for each of the nine label properties that follow the link. The
					// array size must match the assignments below, or a slot is left null. The
					// FontWeight, FontStyle and TextDecorations entries all read the link's
					// FontStyle, so a change to it reaches all three. The Foreground entry
					// registers both IsEnabled and Foreground as dependencies, so a change to
					// either one recomputes the colour.
					var definitions = new DataBindingDefinition[9];
	 				// The group is created with the array before any of its entries are assigned.
	 				// All nine slots are filled before the getter returns.
	 				_linkContent = new DataBindingGroup<CODE_MODEL, CONTROL>( definitions );
					// Styling group: PropertyName = "FrameworkElement.Style".
					definitions[0] = DataBindingDefinition.SourceToTarget( sourceObject: null as CODE_MODEL, target: null as CONTROL,
						sourceFunc: ( o, e ) => e.RegisterDependency( o, "Style" ).Style,
						targetFunc: ( o ) => o.Style,
						targetAction: ( o, e, v ) => e.RegisterBoundProperty( o, null, "Style" ).Style = v );
					// Text Content group: PropertyName = "InfragisticsLabel.Text".
					definitions[1] = DataBindingDefinition.SourceToTarget( sourceObject: null as CODE_MODEL, target: null as CONTROL,
						sourceFunc: ( o, e ) => e.RegisterDependency( o, "Text" ).Text,
						targetFunc: ( o ) => o.Text,
						targetAction: ( o, e, v ) => e.RegisterBoundProperty( o, null, "Text" ).Text = v );
					// Brush group: PropertyName = "Control.Foreground".
					definitions[2] = DataBindingDefinition.SourceToTarget( sourceObject: null as CODE_MODEL, target: null as CONTROL,
						sourceFunc: ( o, e ) => Infragistics.Prototypes.Controls.Views.BindingsHelper.CalculateNoEffectsColor( e.RegisterDependency( o, "IsEnabled" ).IsEnabled, e.RegisterDependency( o, "Foreground" ).Foreground ),
						targetFunc: ( o ) => o.Foreground,
						targetAction: ( o, e, v ) => e.RegisterBoundProperty( o, null, "Foreground" ).Foreground = v );
					// Slider group: PropertyName = "Control.FontSize".
					definitions[3] = DataBindingDefinition.SourceToTarget( sourceObject: null as CODE_MODEL, target: null as CONTROL,
						sourceFunc: ( o, e ) => e.RegisterDependency( o, "FontSize" ).FontSize,
						targetFunc: ( o ) => o.FontSize,
						targetAction: ( o, e, v ) => e.RegisterBoundProperty( o, null, "FontSize" ).FontSize = v );
					// Text Options group: PropertyName = "Control.FontFamily".
					definitions[4] = DataBindingDefinition.SourceToTarget( sourceObject: null as CODE_MODEL, target: null as CONTROL,
						sourceFunc: ( o, e ) => e.RegisterDependency( o, "FontFamily" ).FontFamily,
						targetFunc: ( o ) => o.FontFamily,
						targetAction: ( o, e, v ) => e.RegisterBoundProperty( o, null, "FontFamily" ).FontFamily = v );
					// Common Link group: PropertyName = "Control.FontWeight".
					definitions[5] = DataBindingDefinition.SourceToTarget( sourceObject: null as CODE_MODEL, target: null as CONTROL,
						sourceFunc: ( o, e ) => e.RegisterDependency( o, "FontStyle" ).FontStyle,
						targetFunc: ( o ) => o.FontWeight,
						targetAction: ( o, e, v ) => e.RegisterBoundProperty( o, null, "FontWeight" ).FontWeight = v );
					// Common Link group: PropertyName = "Control.FontStyle".
					definitions[6] = DataBindingDefinition.SourceToTarget( sourceObject: null as CODE_MODEL, target: null as CONTROL,
						sourceFunc: ( o, e ) => e.RegisterDependency( o, "FontStyle" ).FontStyle,
						targetFunc: ( o ) => o.FontStyle,
						targetAction: ( o, e, v ) => e.RegisterBoundProperty( o, null, "FontStyle" ).FontStyle = v );
					// Common Link group: PropertyName = "InfragisticsLabel.TextDecorations".
					definitions[7] = DataBindingDefinition.SourceToTarget( sourceObject: null as CODE_MODEL, target: null as CONTROL,
						sourceFunc: ( o, e ) => e.RegisterDependency( o, "FontStyle" ).FontStyle,
						targetFunc: ( o ) => o.TextDecorations,
						targetAction: ( o, e, v ) => e.RegisterBoundProperty( o, null, "TextDecorations" ).TextDecorations = v );
					// Common Link group: PropertyName = "InfragisticsLabel.TextAlignment".
					definitions[8] = DataBindingDefinition.SourceToTarget( sourceObject: null as CODE_MODEL, target: null as CONTROL,
						sourceFunc: ( o, e ) => e.RegisterDependency( o, "Align" ).Align,
						targetFunc: ( o ) => o.TextAlignment,
						targetAction: ( o, e, v ) => e.RegisterBoundProperty( o, null, "TextAlignment" ).TextAlignment = v );
				}

				// Returns the cached group, whether it was built on this call or on an earlier
				// one.
				return _linkContent;
	        }
	    }
    }
}
