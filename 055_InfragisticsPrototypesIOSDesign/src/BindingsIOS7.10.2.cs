/*
 * Lazily builds and caches a group of ten one-way bindings from an action-sheet button model to a
 * design-time Button control. Each binding reads one source value through the evaluation context's
 * RegisterDependency call and writes it to the target through RegisterBoundProperty. The first
 * read of ActionSheetButtonContent fills the group, and every later read returns the same cached
 * instance.
 */
using System;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Bindings;
using Infragistics.Models.Data.Bindings.Evaluation;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls.Primitives;

namespace Infragistics.Prototypes.IOS.Design
{
	/// <summary>
	/// Exposes data bindings which bind <see cref="Infragistics.Prototypes.IOS.Model.IOS7"/> objects to views defined in <see cref="Infragistics.Prototypes.IOS.Design"/>.
	/// </summary>
	public static partial class BindingsIOS7 
	{
		/// <summary>
		/// Holds the cached group. It stays null until the ActionSheetButtonContent getter first
		/// runs.
		/// </summary>
		static DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.ActionSheetButton, Infragistics.Prototypes.IOS.Design.Controls.Button> _actionSheetButtonContent;

		/// <summary>
		///	Represents a set of data binding definitions for properties of <see cref="Infragistics.Prototypes.IOS.Model.IOS7.ActionSheetButton"/> which can be bound to properties of <see cref="Infragistics.Prototypes.IOS.Design.Controls.Button"/>.
		/// </summary>
		public static DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.ActionSheetButton, Infragistics.Prototypes.IOS.Design.Controls.Button> ActionSheetButtonContent { get {
			// The group is built only on the first call, because the field is null only until that
			// call assigns it. Later calls skip straight to the return.
			if (_actionSheetButtonContent == null) 
			{
				// Ten slots are created, one per bound property. The indexes 0 to 9 below fill
				// every slot.
				var __auto_Definitions = new DataBindingDefinition[10];
				// The field is assigned before the slots are filled, so from this point on it is
				// no longer null.
				_actionSheetButtonContent = new DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.ActionSheetButton, Infragistics.Prototypes.IOS.Design.Controls.Button>(__auto_Definitions);
				// Get bindings based on type name "Button"
				__auto_Definitions[0] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.IOS7.ActionSheetButton, Infragistics.Prototypes.IOS.Design.Controls.Button, System.String, System.Windows.Style>(null, null, (o, e) => ((Infragistics.Prototypes.Model.Views.Control)e.RegisterDependency(o, "Style")).Style, o => o.Style, (o, e, v) => e.RegisterBoundProperty(o, null, "Style").Style = v);
				// Each definition names four types: source model, target control, source value and
				// target value. Here a Color on the source feeds a Brush on the target, and the
				// target property name passed to RegisterBoundProperty matches the property being
				// set.
				__auto_Definitions[1] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.IOS7.ActionSheetButton, Infragistics.Prototypes.IOS.Design.Controls.Button, System.Windows.Media.Color, System.Windows.Media.Brush>(null, null, (o, e) => ((Infragistics.Prototypes.Model.Views.Controls.Button)e.RegisterDependency(o, "Background")).Background, o => o.Background, (o, e, v) => e.RegisterBoundProperty(o, null, "Background").Background = v);
				// Foreground, FontSize, FontFamily and both font-style entries read their source
				// through the Text model type. Entry 0 reads through Control instead, while
				// Background, BorderColor, Text and BorderThickness read through the Button model
				// type.
				__auto_Definitions[2] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.IOS7.ActionSheetButton, Infragistics.Prototypes.IOS.Design.Controls.Button, System.Windows.Media.Color, System.Windows.Media.Brush>(null, null, (o, e) => ((Infragistics.Prototypes.Model.Views.Controls.Text)e.RegisterDependency(o, "Foreground")).Foreground, o => o.Foreground, (o, e, v) => e.RegisterBoundProperty(o, null, "Foreground").Foreground = v);
				// The source's BorderColor is registered as the dependency but is written to the
				// target's BorderBrush property.
				__auto_Definitions[3] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.IOS7.ActionSheetButton, Infragistics.Prototypes.IOS.Design.Controls.Button, System.Windows.Media.Color, System.Windows.Media.Brush>(null, null, (o, e) => ((Infragistics.Prototypes.Model.Views.Controls.Button)e.RegisterDependency(o, "BorderColor")).BorderColor, o => o.BorderBrush, (o, e, v) => e.RegisterBoundProperty(o, null, "BorderBrush").BorderBrush = v);
				// FontSize is the only entry whose source and target value types are both Double.
				__auto_Definitions[4] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.IOS7.ActionSheetButton, Infragistics.Prototypes.IOS.Design.Controls.Button, System.Double, System.Double>(null, null, (o, e) => ((Infragistics.Prototypes.Model.Views.Controls.Text)e.RegisterDependency(o, "FontSize")).FontSize, o => o.FontSize, (o, e, v) => e.RegisterBoundProperty(o, null, "FontSize").FontSize = v);
				__auto_Definitions[5] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.IOS7.ActionSheetButton, Infragistics.Prototypes.IOS.Design.Controls.Button, System.String, System.Windows.Media.FontFamily>(null, null, (o, e) => ((Infragistics.Prototypes.Model.Views.Controls.Text)e.RegisterDependency(o, "FontFamily")).FontFamily, o => o.FontFamily, (o, e, v) => e.RegisterBoundProperty(o, null, "FontFamily").FontFamily = v);
				// Entries 6 and 7 both read the model's FontStyle. This entry sends it to the
				// target's FontWeight.
				__auto_Definitions[6] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.IOS7.ActionSheetButton, Infragistics.Prototypes.IOS.Design.Controls.Button, Infragistics.Prototypes.Model.Views.Controls.FontStyle, System.Windows.FontWeight>(null, null, (o, e) => ((Infragistics.Prototypes.Model.Views.Controls.Text)e.RegisterDependency(o, "FontStyle")).FontStyle, o => o.FontWeight, (o, e, v) => e.RegisterBoundProperty(o, null, "FontWeight").FontWeight = v);
				// This entry sends the same model FontStyle to the target's FontStyle, so a single
				// change to that source value is registered by two bindings.
				__auto_Definitions[7] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.IOS7.ActionSheetButton, Infragistics.Prototypes.IOS.Design.Controls.Button, Infragistics.Prototypes.Model.Views.Controls.FontStyle, System.Windows.FontStyle>(null, null, (o, e) => ((Infragistics.Prototypes.Model.Views.Controls.Text)e.RegisterDependency(o, "FontStyle")).FontStyle, o => o.FontStyle, (o, e, v) => e.RegisterBoundProperty(o, null, "FontStyle").FontStyle = v);
				// The source Text string is bound to Content, which is typed as Object on the
				// target side.
				__auto_Definitions[8] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.IOS7.ActionSheetButton, Infragistics.Prototypes.IOS.Design.Controls.Button, System.String, System.Object>(null, null, (o, e) => ((Infragistics.Prototypes.Model.Views.Controls.Button)e.RegisterDependency(o, "Text")).Text, o => o.Content, (o, e, v) => e.RegisterBoundProperty(o, null, "Content").Content = v);
				// BorderThickness keeps the Thickness type on both sides.
				__auto_Definitions[9] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.IOS7.ActionSheetButton, Infragistics.Prototypes.IOS.Design.Controls.Button, System.Windows.Thickness, System.Windows.Thickness>(null, null, (o, e) => ((Infragistics.Prototypes.Model.Views.Controls.Button)e.RegisterDependency(o, "BorderThickness")).BorderThickness, o => o.BorderThickness, (o, e, v) => e.RegisterBoundProperty(o, null, "BorderThickness").BorderThickness = v);
			}
			// Returns the same group instance on every call after the first.
			return _actionSheetButtonContent; 
		} }
	}
}
