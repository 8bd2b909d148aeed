/*
 * Builds, on first request, a cached group of source-to-target bindings that copy an
 * ActionSheetButton model's look and text onto a Button control. Each binding pairs a model
 * reader, which registers the model property it depends on and returns the object to read it from,
 * with a getter and setter on the control, where the setter registers the control property it
 * writes. Most pairs link same-named properties; a few map across names, and the gradient type
 * goes through an attached property instead of a control member.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.CodeDom.Compiler;
using Infragistics.Models.Data.Bindings;
using Infragistics.Models.Data.Bindings.Evaluation;

namespace Infragistics.Prototypes.IOS.Design {
	public static partial class Bindings {
		/// <summary>
		/// Static and shared: every caller gets the same group instance, so each binding listed
		/// here applies to all users of this property.
		/// </summary>
		public static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.ActionSheetButton, Infragistics.Prototypes.IOS.Design.Controls.Button> ActionSheetButtonContent { 
			get {
				// A null field means the group has not been built yet; once it is assigned, later
				// calls skip construction and return the stored group.
				if(_actionSheetButtonContent==null) {
					// The typed null casts only fix the generic source and target types for the
					// definitions, and no instances are passed. Some pairs cross names: the
					// model's BorderColor is written to the control's BorderBrush, and the model's
					// Text becomes Content. The gradient entry reads and writes GradientType
					// through IOSControlAttachedProperties, registering that type as the property
					// owner instead of null, because the property is attached rather than declared
					// on Button.
					_actionSheetButtonContent = new Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.ActionSheetButton, Infragistics.Prototypes.IOS.Design.Controls.Button>(
						Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget((Infragistics.Prototypes.IOS.Model.ActionSheetButton)null, (Infragistics.Prototypes.IOS.Design.Controls.Button)null, (o, e) => e.RegisterDependency(o, "Style").Style, o => o.Style, (o, e, v) => e.RegisterBoundProperty(o, null, "Style").Style = v),
						Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget((Infragistics.Prototypes.IOS.Model.ActionSheetButton)null, (Infragistics.Prototypes.IOS.Design.Controls.Button)null, (o, e) => e.RegisterDependency(o, "Background").Background, o => o.Background, (o, e, v) => e.RegisterBoundProperty(o, null, "Background").Background = v),
						Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget((Infragistics.Prototypes.IOS.Model.ActionSheetButton)null, (Infragistics.Prototypes.IOS.Design.Controls.Button)null, (o, e) => e.RegisterDependency(o, "Foreground").Foreground, o => o.Foreground, (o, e, v) => e.RegisterBoundProperty(o, null, "Foreground").Foreground = v),
						Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget((Infragistics.Prototypes.IOS.Model.ActionSheetButton)null, (Infragistics.Prototypes.IOS.Design.Controls.Button)null, (o, e) => e.RegisterDependency(o, "BorderColor").BorderColor, o => o.BorderBrush, (o, e, v) => e.RegisterBoundProperty(o, null, "BorderBrush").BorderBrush = v),
						Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget((Infragistics.Prototypes.IOS.Model.ActionSheetButton)null, (Infragistics.Prototypes.IOS.Design.Controls.Button)null, (o, e) => e.RegisterDependency(o, "FontSize").FontSize, o => o.FontSize, (o, e, v) => e.RegisterBoundProperty(o, null, "FontSize").FontSize = v),
						Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget((Infragistics.Prototypes.IOS.Model.ActionSheetButton)null, (Infragistics.Prototypes.IOS.Design.Controls.Button)null, (o, e) => e.RegisterDependency(o, "FontFamily").FontFamily, o => o.FontFamily, (o, e, v) => e.RegisterBoundProperty(o, null, "FontFamily").FontFamily = v),
						Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget((Infragistics.Prototypes.IOS.Model.ActionSheetButton)null, (Infragistics.Prototypes.IOS.Design.Controls.Button)null, (o, e) => e.RegisterDependency(o, "FontStyle").FontStyle, o => o.FontWeight, (o, e, v) => e.RegisterBoundProperty(o, null, "FontWeight").FontWeight = v),
						Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget((Infragistics.Prototypes.IOS.Model.ActionSheetButton)null, (Infragistics.Prototypes.IOS.Design.Controls.Button)null, (o, e) => e.RegisterDependency(o, "FontStyle").FontStyle, o => o.FontStyle, (o, e, v) => e.RegisterBoundProperty(o, null, "FontStyle").FontStyle = v),
						Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget((Infragistics.Prototypes.IOS.Model.ActionSheetButton)null, (Infragistics.Prototypes.IOS.Design.Controls.Button)null, (o, e) => e.RegisterDependency(o, "Text").Text, o => o.Content, (o, e, v) => e.RegisterBoundProperty(o, null, "Content").Content = v),
						Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget((Infragistics.Prototypes.IOS.Model.ActionSheetButton)null, (Infragistics.Prototypes.IOS.Design.Controls.Button)null, (o, e) => e.RegisterDependency(o, "BorderThickness").BorderThickness, o => o.BorderThickness, (o, e, v) => e.RegisterBoundProperty(o, null, "BorderThickness").BorderThickness = v),
						Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget((Infragistics.Prototypes.IOS.Model.ActionSheetButton)null, (Infragistics.Prototypes.IOS.Design.Controls.Button)null, (o, e) => e.RegisterDependency(o, "GradientType").GradientType, o => Infragistics.Prototypes.IOS.Design.Controls.IOSControlAttachedProperties.GetGradientType(o), (o, e, v) => Infragistics.Prototypes.IOS.Design.Controls.IOSControlAttachedProperties.SetGradientType(e.RegisterBoundProperty(o, typeof(Infragistics.Prototypes.IOS.Design.Controls.IOSControlAttachedProperties), "GradientType"), v))
					);
				}
				// After the first call this is never null, because the constructed group is stored
				// in the field before it is returned.
				return _actionSheetButtonContent;
			}
		}
	}
}
