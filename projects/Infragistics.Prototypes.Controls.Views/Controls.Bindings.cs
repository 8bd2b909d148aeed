/*
 * Builds once, then keeps, a set of bindings that carry values from a model Expander onto a WPF
 * Expander control. Each of the nine definitions joins three parts. A source getter records a
 * dependency on one named model property as it reads it. A target getter reads one control
 * property. A target setter records the control property it writes, then assigns the value.
 * Callers reach the set only through ExpanderContent, which builds it on the first read and
 * returns the same instance on every later read.
 */
using System.Windows;
using System.Windows.Controls;
using Infragistics.Models.Presentation;
using Infragistics.Models.Data.Bindings;
using Infragistics.Models.Data.Bindings.Evaluation;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using System.Windows.Media;
namespace Infragistics.Prototypes.Controls.Views.Bindings
{
	using Expander = Infragistics.Prototypes.Model.Views.Controls.Expander;
	using FontStyle = Infragistics.Prototypes.Model.Views.Controls.FontStyle;
	using Container = Infragistics.Prototypes.Model.Views.Container;

	public static partial class ControlBindings
	{
		/// <summary>
		/// Cached binding group, null until ExpanderContent is first read.
		/// </summary>
		private static DataBindingGroup<Expander, System.Windows.Controls.Expander> _expanderContent;
		public static DataBindingGroup<Expander, System.Windows.Controls.Expander> ExpanderContent
		{
			get
			{
				// This null check means the group and its definitions are built once, on the first
				// read. Every later read goes straight to the return.
				if(ControlBindings._expanderContent == null)
				{
					DataBindingDefinition[] bindingDefinitions = new DataBindingDefinition[9];
					// The group is created with the array and stored in the field before any slot
					// is assigned. The nine assignments below fill that same array object.
					ControlBindings._expanderContent = (new DataBindingGroup<Expander, System.Windows.Controls.Expander>(bindingDefinitions));
					// Type arguments are, in order: model type, control type, model value type,
					// control value type. Here a string Header feeds the control's object Header.
					// The converter argument, the one after the setter, is null.
					bindingDefinitions[0] = DataBindingDefinition.SourceToTarget<Expander, System.Windows.Controls.Expander, string, object>(null, null, (Expander o, DataEvaluation e) => 
					{
						return e.RegisterDependency<Expander>(o, @"Header").Header;
					}, (System.Windows.Controls.Expander o) => 
					{
						return o.Header;
					}, (System.Windows.Controls.Expander o, DataEvaluation e, object v) => 
					{
						e.RegisterBoundProperty<System.Windows.Controls.Expander>(o, null, @"Header").Header = v;
					}, null, null);
					// This is the only definition that passes a converter: the RenderConverter
					// instance from DataConverterCatalog. It carries the model's Container value
					// into the control's object Content.
					bindingDefinitions[1] = DataBindingDefinition.SourceToTarget<Expander, System.Windows.Controls.Expander, Container, object>(null, null, (Expander o, DataEvaluation e) => 
					{
						return e.RegisterDependency<Expander>(o, @"Content").Content;
					}, (System.Windows.Controls.Expander o) => 
					{
						return o.Content;
					}, (System.Windows.Controls.Expander o, DataEvaluation e, object v) => 
					{
						e.RegisterBoundProperty<System.Windows.Controls.Expander>(o, null, @"Content").Content = v;
					}, DataConverterCatalog.GetConverterInstance(typeof(RenderConverter)), null);
					bindingDefinitions[2] = DataBindingDefinition.SourceToTarget<Expander, System.Windows.Controls.Expander, bool, bool>(null, null, (Expander o, DataEvaluation e) => 
					{
						return e.RegisterDependency<Expander>(o, @"IsExpanded").IsExpanded;
					}, (System.Windows.Controls.Expander o) => 
					{
						return o.IsExpanded;
					}, (System.Windows.Controls.Expander o, DataEvaluation e, bool v) => 
					{
						e.RegisterBoundProperty<System.Windows.Controls.Expander>(o, null, @"IsExpanded").IsExpanded = v;
					}, null, null);
					// The model keeps Style as a string, while the control takes a
					// System.Windows.Style. The converter argument is null here as well.
					bindingDefinitions[3] = DataBindingDefinition.SourceToTarget<Expander, System.Windows.Controls.Expander, string, System.Windows.Style>(null, null, (Expander o, DataEvaluation e) => 
					{
						return e.RegisterDependency<Expander>(o, @"Style").Style;
					}, (System.Windows.Controls.Expander o) => 
					{
						return o.Style;
					}, (System.Windows.Controls.Expander o, DataEvaluation e, System.Windows.Style v) => 
					{
						e.RegisterBoundProperty<System.Windows.Controls.Expander>(o, null, @"Style").Style = v;
					}, null, null);
					bindingDefinitions[4] = DataBindingDefinition.SourceToTarget<Expander, System.Windows.Controls.Expander, string, System.Windows.Media.FontFamily>(null, null, (Expander o, DataEvaluation e) => 
					{
						return e.RegisterDependency<Expander>(o, @"FontFamily").FontFamily;
					}, (System.Windows.Controls.Expander o) => 
					{
						return o.FontFamily;
					}, (System.Windows.Controls.Expander o, DataEvaluation e, System.Windows.Media.FontFamily v) => 
					{
						e.RegisterBoundProperty<System.Windows.Controls.Expander>(o, null, @"FontFamily").FontFamily = v;
					}, null, null);
					// Slots 5 and 6 both read and depend on the model's FontStyle. Slot 5 writes
					// the control's FontWeight, and slot 6 writes the control's FontStyle. One
					// model property therefore drives two control properties.
					bindingDefinitions[5] = DataBindingDefinition.SourceToTarget<Expander, System.Windows.Controls.Expander, FontStyle, System.Windows.FontWeight>(null, null, (Expander o, DataEvaluation e) => 
					{
						return e.RegisterDependency<Expander>(o, @"FontStyle").FontStyle;
					}, (System.Windows.Controls.Expander o) => 
					{
						return o.FontWeight;
					}, (System.Windows.Controls.Expander o, DataEvaluation e, System.Windows.FontWeight v) => 
					{
						e.RegisterBoundProperty<System.Windows.Controls.Expander>(o, null, @"FontWeight").FontWeight = v;
					}, null, null);
					bindingDefinitions[6] = DataBindingDefinition.SourceToTarget<Expander, System.Windows.Controls.Expander, FontStyle, System.Windows.FontStyle>(null, null, (Expander o, DataEvaluation e) => 
					{
						return e.RegisterDependency<Expander>(o, @"FontStyle").FontStyle;
					}, (System.Windows.Controls.Expander o) => 
					{
						return o.FontStyle;
					}, (System.Windows.Controls.Expander o, DataEvaluation e, System.Windows.FontStyle v) => 
					{
						e.RegisterBoundProperty<System.Windows.Controls.Expander>(o, null, @"FontStyle").FontStyle = v;
					}, null, null);
					// The model value is a Color, while the control property is a Brush.
					bindingDefinitions[7] = DataBindingDefinition.SourceToTarget<Expander, System.Windows.Controls.Expander, System.Windows.Media.Color, System.Windows.Media.Brush>(null, null, (Expander o, DataEvaluation e) => 
					{
						return e.RegisterDependency<Expander>(o, @"Foreground").Foreground;
					}, (System.Windows.Controls.Expander o) => 
					{
						return o.Foreground;
					}, (System.Windows.Controls.Expander o, DataEvaluation e, System.Windows.Media.Brush v) => 
					{
						e.RegisterBoundProperty<System.Windows.Controls.Expander>(o, null, @"Foreground").Foreground = v;
					}, null, null);
					// FontSize is a double on both sides.
					bindingDefinitions[8] = DataBindingDefinition.SourceToTarget<Expander, System.Windows.Controls.Expander, double, double>(null, null, (Expander o, DataEvaluation e) => 
					{
						return e.RegisterDependency<Expander>(o, @"FontSize").FontSize;
					}, (System.Windows.Controls.Expander o) => 
					{
						return o.FontSize;
					}, (System.Windows.Controls.Expander o, DataEvaluation e, double v) => 
					{
						e.RegisterBoundProperty<System.Windows.Controls.Expander>(o, null, @"FontSize").FontSize = v;
					}, null, null);
				}
				// Returns the cached group, the same instance after the first build.
				return ControlBindings._expanderContent;
			}
		}
	}
}
