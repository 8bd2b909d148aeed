/*
 * Builds, on first use, a group of nine one-way bindings that copy values from a Title model onto
 * a Label control. Each binding has three parts. A reader registers one Title property with the
 * evaluator and then reads it. An accessor names the matching Label property. A writer registers
 * that Label property as bound and then assigns the value. The group is cached in _titleContent,
 * so every later read of TitleContent returns that same instance.
 */
using System.Windows;
using System.Windows.Media;
using Infragistics.Models.Data.Bindings;
using Infragistics.Models.Data.Bindings.Evaluation;
using Label = Infragistics.Prototypes.Controls.Label;
using Color = System.Windows.Media.Color;
using TextAlignment = System.Windows.TextAlignment;
using FontStyle = Infragistics.Prototypes.Model.Views.Controls.FontStyle;

namespace Infragistics.Prototypes.IOS.Design
{
	public static partial class Bindings
	{
		/// <summary>
		/// Automatic Bindings
		/// </summary>
		public static DataBindingGroup<Infragistics.Prototypes.IOS.Model.Title, Label> TitleContent
		{
			get
			{
				// The group is created only while _titleContent is null; after that, the property
				// simply returns the cached group.
				if(_titleContent == null)
				{
					// The array has nine slots, one for each assignment below at indexes 0 through
					// 8.
					var _bindingGroup = new DataBindingDefinition[9];
					// The group receives the array before any slot is assigned, and the slots are
					// filled in afterwards.
					_titleContent = new DataBindingGroup<Infragistics.Prototypes.IOS.Model.Title, Label>( _bindingGroup  );

					_bindingGroup[0] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.Title, Label, string, Style>(
						null,
						null,
						( o, e ) => { 
							// Every reader follows this pattern: it registers the property name on
							// the model through e, then reads the same property.
							var _m = e.RegisterDependency<Infragistics.Prototypes.IOS.Model.Title>( o, "Style" ); 
							return _m.Style; 
						},
						o => o.Style,
						( o, e, v ) => { 
							// The model supplies Style as a string, but this writer receives a
							// Style value, which it assigns through the FrameworkElement base
							// type.
							var _tr = e.RegisterBoundProperty<Label>(o, null, "Style" );
							((System.Windows.FrameworkElement)_tr).Style = v; },
						null,
						null
 );
					_bindingGroup[1] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.Title, Label, string, string>(
						null,
						null,
						( o, e ) => { 
							var _m = e.RegisterDependency<Infragistics.Prototypes.IOS.Model.Title>( o, "Text" ); 
							return _m.Text; 
						},
						o => o.Text,
						( o, e, v ) => { 
							var _tr = e.RegisterBoundProperty<Label>(o, null, "Text" );
							_tr.Text = v; },
						null,
						null
 );
					// The model supplies a Color while the Label's Foreground takes a Brush, so
					// the source and target type arguments differ.
					_bindingGroup[2] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.Title, Label, Color, Brush>(
						null,
						null,
						( o, e ) => { 
							var _m = e.RegisterDependency<Infragistics.Prototypes.IOS.Model.Title>( o, "Foreground" ); 
							return _m.Foreground; 
						},
						o => o.Foreground,
						( o, e, v ) => { 
							var _tr = e.RegisterBoundProperty<Label>(o, null, "Foreground" );
							((System.Windows.Controls.Control)_tr).Foreground = v; },
						null,
						null
 );
					_bindingGroup[3] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.Title, Label, double, double>(
						null,
						null,
						( o, e ) => { 
							var _m = e.RegisterDependency<Infragistics.Prototypes.IOS.Model.Title>( o, "FontSize" ); 
							return _m.FontSize; 
						},
						o => o.FontSize,
						( o, e, v ) => { 
							var _tr = e.RegisterBoundProperty<Label>(o, null, "FontSize" );
							((System.Windows.Controls.Control)_tr).FontSize = v; },
						null,
						null
 );
					_bindingGroup[4] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.Title, Label, string, FontFamily>(
						null,
						null,
						( o, e ) => { 
							var _m = e.RegisterDependency<Infragistics.Prototypes.IOS.Model.Title>( o, "FontFamily" ); 
							return _m.FontFamily; 
						},
						o => o.FontFamily,
						( o, e, v ) => { 
							var _tr = e.RegisterBoundProperty<Label>(o, null, "FontFamily" );
							((System.Windows.Controls.Control)_tr).FontFamily = v; },
						null,
						null
 );
					// Bindings 5, 6 and 7 all read the same model property, FontStyle. They write
					// it to three different Label properties: FontWeight, FontStyle and
					// TextDecorations.
					_bindingGroup[5] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.Title, Label, FontStyle, FontWeight>(
						null,
						null,
						( o, e ) => { 
							var _m = e.RegisterDependency<Infragistics.Prototypes.IOS.Model.Title>( o, "FontStyle" ); 
							return _m.FontStyle; 
						},
						o => o.FontWeight,
						( o, e, v ) => { 
							// The target name registered here is FontWeight, not FontStyle: each
							// writer registers the Label property it sets, not the model property
							// that was read.
							var _tr = e.RegisterBoundProperty<Label>(o, null, "FontWeight" );
							((System.Windows.Controls.Control)_tr).FontWeight = v; },
						null,
						null
 );
					_bindingGroup[6] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.Title, Label, FontStyle, System.Windows.FontStyle>(
						null,
						null,
						( o, e ) => { 
							var _m = e.RegisterDependency<Infragistics.Prototypes.IOS.Model.Title>( o, "FontStyle" ); 
							return _m.FontStyle; 
						},
						o => o.FontStyle,
						( o, e, v ) => { 
							var _tr = e.RegisterBoundProperty<Label>(o, null, "FontStyle" );
							((System.Windows.Controls.Control)_tr).FontStyle = v; },
						null,
						null
 );
					_bindingGroup[7] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.Title, Label, FontStyle, TextDecorationCollection>(
						null,
						null,
						( o, e ) => { 
							var _m = e.RegisterDependency<Infragistics.Prototypes.IOS.Model.Title>( o, "FontStyle" ); 
							return _m.FontStyle; 
						},
						o => o.TextDecorations,
						( o, e, v ) => { 
							var _tr = e.RegisterBoundProperty<Label>(o, null, "TextDecorations" );
							// This writer assigns TextDecorations directly on Label, with no cast
							// to a base type.
							_tr.TextDecorations = v; },
						null,
						null
 );
					// The alias TextAlignment at the top of the file is
					// System.Windows.TextAlignment, so both type arguments here are the same type;
					// the model's Align value reaches the Label's TextAlignment with no change of
					// type.
					_bindingGroup[8] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.Title, Label, TextAlignment, System.Windows.TextAlignment>(
						null,
						null,
						( o, e ) => { 
							var _m = e.RegisterDependency<Infragistics.Prototypes.IOS.Model.Title>( o, "Align" ); 
							return _m.Align; 
						},
						o => o.TextAlignment,
						( o, e, v ) => { 
							var _tr = e.RegisterBoundProperty<Label>(o, null, "TextAlignment" );
							_tr.TextAlignment = v; },
						null,
						null
 );
				}
				// Every read after the first returns this same cached group without building it
				// again.
				return _titleContent;
			}
		}
	}
}
