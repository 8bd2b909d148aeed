/*
 * Lazily builds and caches one group of ten one-way bindings that copy visual properties and text
 * from an iOS 7 action sheet button model onto a WPF button control. Each binding has three parts.
 * A source lambda reads a model property after passing the model through the evaluation context's
 * RegisterDependency with that property's name. A target getter reads the control's current value.
 * A target setter passes the control through RegisterBoundProperty with the WPF property name and
 * then assigns the value. The group is built on the first read of the property and returned
 * unchanged on every later read.
 */
#pragma warning disable 1591

namespace Infragistics.Prototypes.IOS.Design
{
	using Infragistics.Models.Data.Bindings.Evaluation;
	using Infragistics.Models.Data.Bindings;

	using Infragistics.Prototypes.Model.Views;
	using Infragistics.Prototypes.Model.Views.Primitives;
	using Infragistics.Prototypes.Model.Views.Controls;
	using Infragistics.Prototypes.Model.Views.Editors;

	public static partial class BindingsIOS7
	{
		/// <summary>
		/// Exposes the bindings typed by source model and target control, so callers get a group
		/// fixed to these two types.
		/// </summary>
		public static DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.ActionSheetButton, global::Infragistics.Prototypes.IOS.Design.Controls.Button> ActionSheetButtonContent
		{
			get
			{
				// Only the first read, while the cached group is still null, allocates and fills
				// the definitions; every later read skips straight to the return.
				if (_actionSheetButtonContent == null)
				{
					// The length of ten matches slots 0 to 9 filled below, so adding a binding
					// means raising this size or the new assignment will throw an index exception.
					DataBindingDefinition[] actionSheetButtonContentBindings = new DataBindingDefinition[10];
					// The group receives the array while its ten slots are still null; they are
					// assigned in the statements that follow.
					_actionSheetButtonContent = new DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.ActionSheetButton, global::Infragistics.Prototypes.IOS.Design.Controls.Button>(actionSheetButtonContentBindings);
					// The null casts only fix the generic types of SourceToTarget. The two
					// trailing nulls leave that call's last two arguments unset in every slot.
					actionSheetButtonContentBindings[0] = DataBindingDefinition.SourceToTarget((Infragistics.Prototypes.IOS.Model.IOS7.ActionSheetButton)null, (global::Infragistics.Prototypes.IOS.Design.Controls.Button)null, (s, e) => { return ((global::Infragistics.Prototypes.Model.Views.Control)e.RegisterDependency(s, "Style")).Style; }, (t) => { return ((global::System.Windows.FrameworkElement)t).Style; }, (t, e, tv) => { ((global::System.Windows.FrameworkElement)e.RegisterBoundProperty(t, null, "Style")).Style = tv; }, null, null);
					// Background is derived rather than copied. CalculateColor takes both
					// IsEnabled and the model Background, and each of the two reads registers its
					// own dependency.
					actionSheetButtonContentBindings[1] = DataBindingDefinition.SourceToTarget((Infragistics.Prototypes.IOS.Model.IOS7.ActionSheetButton)null, (global::Infragistics.Prototypes.IOS.Design.Controls.Button)null, (s, e) => { return global::Infragistics.Prototypes.Controls.Views.BindingsHelper.CalculateColor(((global::Infragistics.Prototypes.Model.Views.Control)e.RegisterDependency(s, "IsEnabled")).IsEnabled, ((global::Infragistics.Prototypes.Model.Views.Controls.Button)e.RegisterDependency(s, "Background")).Background); }, (t) => { return ((global::System.Windows.Controls.Control)t).Background; }, (t, e, tv) => { ((global::System.Windows.Controls.Control)e.RegisterBoundProperty(t, null, "Background")).Background = tv; }, null, null);
					// The model is cast to Text here and for the font slots, but to Control or
					// Button elsewhere, matching the view type that declares each property.
					actionSheetButtonContentBindings[2] = DataBindingDefinition.SourceToTarget((Infragistics.Prototypes.IOS.Model.IOS7.ActionSheetButton)null, (global::Infragistics.Prototypes.IOS.Design.Controls.Button)null, (s, e) => { return ((global::Infragistics.Prototypes.Model.Views.Controls.Text)e.RegisterDependency(s, "Foreground")).Foreground; }, (t) => { return ((global::System.Windows.Controls.Control)t).Foreground; }, (t, e, tv) => { ((global::System.Windows.Controls.Control)e.RegisterBoundProperty(t, null, "Foreground")).Foreground = tv; }, null, null);
					// The model's BorderColor feeds the control's BorderBrush, so the WPF property
					// name differs from the source name.
					actionSheetButtonContentBindings[3] = DataBindingDefinition.SourceToTarget((Infragistics.Prototypes.IOS.Model.IOS7.ActionSheetButton)null, (global::Infragistics.Prototypes.IOS.Design.Controls.Button)null, (s, e) => { return ((global::Infragistics.Prototypes.Model.Views.Controls.Button)e.RegisterDependency(s, "BorderColor")).BorderColor; }, (t) => { return ((global::System.Windows.Controls.Control)t).BorderBrush; }, (t, e, tv) => { ((global::System.Windows.Controls.Control)e.RegisterBoundProperty(t, null, "BorderBrush")).BorderBrush = tv; }, null, null);
					actionSheetButtonContentBindings[4] = DataBindingDefinition.SourceToTarget((Infragistics.Prototypes.IOS.Model.IOS7.ActionSheetButton)null, (global::Infragistics.Prototypes.IOS.Design.Controls.Button)null, (s, e) => { return ((global::Infragistics.Prototypes.Model.Views.Controls.Text)e.RegisterDependency(s, "FontSize")).FontSize; }, (t) => { return ((global::System.Windows.Controls.Control)t).FontSize; }, (t, e, tv) => { ((global::System.Windows.Controls.Control)e.RegisterBoundProperty(t, null, "FontSize")).FontSize = tv; }, null, null);
					actionSheetButtonContentBindings[5] = DataBindingDefinition.SourceToTarget((Infragistics.Prototypes.IOS.Model.IOS7.ActionSheetButton)null, (global::Infragistics.Prototypes.IOS.Design.Controls.Button)null, (s, e) => { return ((global::Infragistics.Prototypes.Model.Views.Controls.Text)e.RegisterDependency(s, "FontFamily")).FontFamily; }, (t) => { return ((global::System.Windows.Controls.Control)t).FontFamily; }, (t, e, tv) => { ((global::System.Windows.Controls.Control)e.RegisterBoundProperty(t, null, "FontFamily")).FontFamily = tv; }, null, null);
					// The control's FontWeight is fed from the model's FontStyle, the same source
					// value that slot 7 writes into the control's FontStyle.
					actionSheetButtonContentBindings[6] = DataBindingDefinition.SourceToTarget((Infragistics.Prototypes.IOS.Model.IOS7.ActionSheetButton)null, (global::Infragistics.Prototypes.IOS.Design.Controls.Button)null, (s, e) => { return ((global::Infragistics.Prototypes.Model.Views.Controls.Text)e.RegisterDependency(s, "FontStyle")).FontStyle; }, (t) => { return ((global::System.Windows.Controls.Control)t).FontWeight; }, (t, e, tv) => { ((global::System.Windows.Controls.Control)e.RegisterBoundProperty(t, null, "FontWeight")).FontWeight = tv; }, null, null);
					actionSheetButtonContentBindings[7] = DataBindingDefinition.SourceToTarget((Infragistics.Prototypes.IOS.Model.IOS7.ActionSheetButton)null, (global::Infragistics.Prototypes.IOS.Design.Controls.Button)null, (s, e) => { return ((global::Infragistics.Prototypes.Model.Views.Controls.Text)e.RegisterDependency(s, "FontStyle")).FontStyle; }, (t) => { return ((global::System.Windows.Controls.Control)t).FontStyle; }, (t, e, tv) => { ((global::System.Windows.Controls.Control)e.RegisterBoundProperty(t, null, "FontStyle")).FontStyle = tv; }, null, null);
					// The model Text becomes the ContentControl's Content. The target getter
					// returns Content as object, so no conversion to a string takes place here.
					actionSheetButtonContentBindings[8] = DataBindingDefinition.SourceToTarget((Infragistics.Prototypes.IOS.Model.IOS7.ActionSheetButton)null, (global::Infragistics.Prototypes.IOS.Design.Controls.Button)null, (s, e) => { return ((global::Infragistics.Prototypes.Model.Views.Controls.Button)e.RegisterDependency(s, "Text")).Text; }, (t) => { return (object)((global::System.Windows.Controls.ContentControl)t).Content; }, (t, e, tv) => { ((global::System.Windows.Controls.ContentControl)e.RegisterBoundProperty(t, null, "Content")).Content = tv; }, null, null);
					// The model BorderThickness goes straight to the control's BorderThickness
					// with no conversion step.
					actionSheetButtonContentBindings[9] = DataBindingDefinition.SourceToTarget((Infragistics.Prototypes.IOS.Model.IOS7.ActionSheetButton)null, (global::Infragistics.Prototypes.IOS.Design.Controls.Button)null, (s, e) => { return ((global::Infragistics.Prototypes.Model.Views.Controls.Button)e.RegisterDependency(s, "BorderThickness")).BorderThickness; }, (t) => { return ((global::System.Windows.Controls.Control)t).BorderThickness; }, (t, e, tv) => { ((global::System.Windows.Controls.Control)e.RegisterBoundProperty(t, null, "BorderThickness")).BorderThickness = tv; }, null, null);
				}
				// Returns the same cached instance each time, so all callers share these ten
				// definitions.
				return _actionSheetButtonContent;
			}
		}
	}
}

#pragma warning restore 1591
