/*
 * Supplies, for the iOS 7 switch and label models, static groups of binding definitions that link
 * each model property to a property of a WPF control. Each group is built on the first read of its
 * property and kept in a backing field, so later reads return that same group. Within each
 * definition, the source selector registers a dependency on the named model property and reads it.
 * The target selector reads the control property, and the setter registers the named control
 * property as bound before assigning it.
 */
using System.Windows;
using System.Windows.Media;
using Infragistics.Models.Data.Bindings;
using Im = Infragistics.Prototypes.IOS.Model.IOS7;
using Dm = Infragistics.Prototypes.IOS.Design.Controls;
namespace Infragistics.Prototypes.IOS.Design {
	/// <summary>
	/// Defines the member property bindings for data model source objects.
	/// </summary>
    public static partial class BindingsIOS7
    {
		#region Switch

		#region Data Bindings

		/// <summary>
		/// Gets the definition of data bindings from the view-model to the data-model view object.
		/// </summary>
        public static DataBindingGroup<Im::Switch, Infragistics.Prototypes.IOS.Design.Controls.Switch> SwitchContent		{ 
			get { 
				// The group is created only while the backing field is null. Once it is set, it is
				// returned unchanged on every later read.
				if (_switchContent == null)
				{ 
                    
					// In all three definitions the source and target value types differ: string to
					// Style, bool to bool?, and Color to Brush. The name passed to
					// RegisterDependency is the model property being read, and the name passed to
					// RegisterBoundProperty is the control property being written. So On pairs
					// with IsChecked, and OnBackground pairs with Background.
					_switchContent = new DataBindingGroup<Im::Switch, Infragistics.Prototypes.IOS.Design.Controls.Switch>(new DataBindingDefinition[] { 
											DataBindingDefinition.SourceToTarget<Im::Switch, Dm::Switch, string, Style>(                 sourceSelector: (o, e) => e.RegisterDependency(o, "Style").Style,                 targetSelector: o => o.Style,                 set: (o, e, v) => e.RegisterBoundProperty(o, null, "Style").Style = v),
			 
											DataBindingDefinition.SourceToTarget<Im::Switch, Dm::Switch, bool, bool?>(                 sourceSelector: (o, e) => e.RegisterDependency(o, "On").On,                 targetSelector: o => o.IsChecked,                 set: (o, e, v) => e.RegisterBoundProperty(o, null, "IsChecked").IsChecked = v),
			 
											DataBindingDefinition.SourceToTarget<Im::Switch, Dm::Switch, Color, System.Windows.Media.Brush>(                 sourceSelector: (o, e) => e.RegisterDependency(o, "OnBackground").OnBackground,                 targetSelector: o => o.Background,                 set: (o, e, v) => e.RegisterBoundProperty(o, null, "Background").Background = v),
			 
						 }); 
				} 
				// Every caller after the first gets this one shared instance.
				return _switchContent; 
			} 
		}

		#endregion	//Data Bindings

		#endregion	//Switch

		#region Label

		#region Data Bindings

		/// <summary>
		/// Gets the definition of data bindings from the view-model to the data-model view object.
		/// </summary>
        public static DataBindingGroup<Im::Label, Infragistics.Prototypes.Controls.Label> LabelContent		{ 
			get { 
				// This uses the same lazy build as SwitchContent: the group is created once, then
				// reused.
				if (_labelContent == null)
				{ 
                    
					// The target is the Label from Infragistics.Prototypes.Controls, not one from
					// the iOS design controls namespace. The single FontStyle model value feeds
					// three definitions, for FontWeight, FontStyle and TextDecorations. Each of
					// them registers a dependency on FontStyle, so one change there reaches all
					// three control properties. Text, FontSize and Align keep one value type on
					// both sides. Foreground goes from Color to Brush, and FontFamily goes from
					// string to FontFamily.
					_labelContent = new DataBindingGroup<Im::Label, Infragistics.Prototypes.Controls.Label>(new DataBindingDefinition[] { 
											DataBindingDefinition.SourceToTarget<Im::Label, Infragistics.Prototypes.Controls.Label, string, Style>(                 sourceSelector: (o, e) => e.RegisterDependency(o, "Style").Style,                 targetSelector: o => o.Style,                 set: (o, e, v) => e.RegisterBoundProperty(o, null, "Style").Style = v),
			 
											DataBindingDefinition.SourceToTarget<Im::Label, Infragistics.Prototypes.Controls.Label, string, string>(                 sourceSelector: (o, e) => e.RegisterDependency(o, "Text").Text,                 targetSelector: o => o.Text,                 set: (o, e, v) => e.RegisterBoundProperty(o, null, "Text").Text = v),
			 
											DataBindingDefinition.SourceToTarget<Im::Label, Infragistics.Prototypes.Controls.Label, Color, System.Windows.Media.Brush>(                 sourceSelector: (o, e) => e.RegisterDependency(o, "Foreground").Foreground,                 targetSelector: o => o.Foreground,                 set: (o, e, v) => e.RegisterBoundProperty(o, null, "Foreground").Foreground = v),
			 
											DataBindingDefinition.SourceToTarget<Im::Label, Infragistics.Prototypes.Controls.Label, double, double>(                 sourceSelector: (o, e) => e.RegisterDependency(o, "FontSize").FontSize,                 targetSelector: o => o.FontSize,                 set: (o, e, v) => e.RegisterBoundProperty(o, null, "FontSize").FontSize = v),
			 
											DataBindingDefinition.SourceToTarget<Im::Label, Infragistics.Prototypes.Controls.Label, string, System.Windows.Media.FontFamily>(                 sourceSelector: (o, e) => e.RegisterDependency(o, "FontFamily").FontFamily,                 targetSelector: o => o.FontFamily,                 set: (o, e, v) => e.RegisterBoundProperty(o, null, "FontFamily").FontFamily = v),
			 
												DataBindingDefinition.SourceToTarget<Im::Label, Infragistics.Prototypes.Controls.Label, Infragistics.Prototypes.Model.Views.Controls.FontStyle, System.Windows.FontWeight>(                 sourceSelector: (o, e) => e.RegisterDependency(o, "FontStyle").FontStyle,                 targetSelector: o => o.FontWeight,                 set: (o, e, v) => e.RegisterBoundProperty(o, null, "FontWeight").FontWeight = v),
												DataBindingDefinition.SourceToTarget<Im::Label, Infragistics.Prototypes.Controls.Label, Infragistics.Prototypes.Model.Views.Controls.FontStyle, System.Windows.FontStyle>(                 sourceSelector: (o, e) => e.RegisterDependency(o, "FontStyle").FontStyle,                 targetSelector: o => o.FontStyle,                 set: (o, e, v) => e.RegisterBoundProperty(o, null, "FontStyle").FontStyle = v),
												DataBindingDefinition.SourceToTarget<Im::Label, Infragistics.Prototypes.Controls.Label, Infragistics.Prototypes.Model.Views.Controls.FontStyle, System.Windows.TextDecorationCollection>(                 sourceSelector: (o, e) => e.RegisterDependency(o, "FontStyle").FontStyle,                 targetSelector: o => o.TextDecorations,                 set: (o, e, v) => e.RegisterBoundProperty(o, null, "TextDecorations").TextDecorations = v),
												DataBindingDefinition.SourceToTarget<Im::Label, Infragistics.Prototypes.Controls.Label, System.Windows.TextAlignment, System.Windows.TextAlignment>(                 sourceSelector: (o, e) => e.RegisterDependency(o, "Align").Align,                 targetSelector: o => o.TextAlignment,                 set: (o, e, v) => e.RegisterBoundProperty(o, null, "TextAlignment").TextAlignment = v),
						 }); 
				} 
				// Each read after the first returns this same group instance.
				return _labelContent; 
			} 
		}

		#endregion	//Data Bindings

		#endregion	//Label

    }

}
