/*
 * Defines one set of binding definitions that keep a model Button and a design Button control in
 * step, built on first access and then cached. Each definition pairs a model property with a
 * control property through three delegates. The first reads the model value while registering it
 * as a dependency on the evaluation context. The second reads the control's current value. The
 * third registers the control property as bound and then writes a value into it. One definition
 * combines two model properties, and one model property feeds two control properties.
 */
using System.Windows;
using System.Windows.Media;
using System.CodeDom.Compiler;
using Infragistics.Models.Data.Bindings;
using Infragistics.Models.Data.Bindings.Evaluation;
using ViewsModel = Infragistics.Prototypes.Model.Views;
using ViewsModels = Infragistics.Prototypes.Model.Views;
using IOSModels = Infragistics.Prototypes.IOS.Model;
using IOSDesignControls = Infragistics.Prototypes.IOS.Design.Controls;
using Primitives = Infragistics.Prototypes.Model.Views.Primitives;
using Controls = Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Controls.Views.Bindings;
using Infragistics.Prototypes.Controls.Design.Commons;
namespace Infragistics.Prototypes.IOS.Design
{
    public static partial class Bindings
    {
        /// <summary>
        /// Exposes the Button bindings as one group. Type arguments name the model type first and
        /// the control type second.
        /// </summary>
        public static DataBindingGroup<IOSModels.Button, IOSDesignControls.Button> ButtonContent
        {
            get
            {
                // The group is built only when the backing field is still null. Later reads skip
                // construction and return the same instance.
                if (_buttonContent == null)
                {
                    // The array has twelve slots, and indexes 0 to 11 are each filled exactly once
                    // below. Resizing it means keeping the size equal to the number of
                    // assignments, or slots stay null or an index goes out of range.
                    var group = new Infragistics.Models.Data.Bindings.DataBindingDefinition[12];
                    // The backing field is set to the new group before any array slot is filled.
                    // All twelve slots are filled before the getter returns.
                    _buttonContent = new DataBindingGroup<IOSModels.Button, IOSDesignControls.Button>(group);
                    // In every definition the third and fourth type arguments are the model value
                    // type and the control value type. Here a string Style name on the model pairs
                    // with a WPF Style object on the control. All twelve definitions pass null for
                    // both source and target.
                    group[0] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<IOSModels.Button, IOSDesignControls.Button, string, System.Windows.Style>(
                                    source: null,
                                    target: null,
                                    convertA: (o, e) => e.RegisterDependency<IOSModels.Button>(o, "Style").Style,
                                    convertB: o => o.Style,
                                    convertBack: (o, e, v) => e.RegisterBoundProperty<IOSDesignControls.Button>(o, null, "Style").Style = v);
                    // The model's Text property is paired with the control's Content property,
                    // which is typed as object.
                    group[1] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<IOSModels.Button, IOSDesignControls.Button, string, object>(
                                    source: null,
                                    target: null,
                                    convertA: (o, e) => e.RegisterDependency<Infragistics.Prototypes.IOS.Model.Button>(o, "Text").Text,
                                    convertB: o => o.Content,
                                    convertBack: (o, e, v) => e.RegisterBoundProperty<IOSDesignControls.Button>(o, null, "Content").Content = v);
                    // A model Color pairs with a WPF Brush for Foreground. The value crosses from
                    // the model's own Color type to a Brush.
                    group[2] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<IOSModels.Button, IOSDesignControls.Button, ViewsModel.Primitives.Color, System.Windows.Media.Brush>(
                                    source: null,
                                    target: null,
                                    convertA: (o, e) => e.RegisterDependency<Infragistics.Prototypes.IOS.Model.Button>(o, "Foreground").Foreground,
                                    convertB: o => o.Foreground,
                                    convertBack: (o, e, v) => e.RegisterBoundProperty<IOSDesignControls.Button>(o, null, "Foreground").Foreground = v);
                    // Same shape as Foreground, applied to Background.
                    group[3] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<IOSModels.Button, IOSDesignControls.Button, ViewsModel.Primitives.Color, System.Windows.Media.Brush>(
                                    source: null,
                                    target: null,
                                    convertA: (o, e) => e.RegisterDependency<Infragistics.Prototypes.IOS.Model.Button>(o, "Background").Background,
                                    convertB: o => o.Background,
                                    convertBack: (o, e, v) => e.RegisterBoundProperty<IOSDesignControls.Button>(o, null, "Background").Background = v);
                    // The border brush is derived from two model properties, not one. IsEnabled
                    // and BorderColor are each read through RegisterDependency, so both are
                    // recorded for this binding. BindingsHelper.CalculateBorderColor then picks
                    // the resulting color from the pair.
                    group[4] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<IOSModels.Button, IOSDesignControls.Button, ViewsModel.Primitives.Color, System.Windows.Media.Brush>(
                                    source: null,
                                    target: null,
                                    convertA: (o, e) =>
                                        BindingsHelper.CalculateBorderColor(
                                            e.RegisterDependency<Infragistics.Prototypes.IOS.Model.Button>(o, "IsEnabled").IsEnabled,
                                            e.RegisterDependency<Infragistics.Prototypes.IOS.Model.Button>(o, "BorderColor").BorderColor),
                                    convertB: o => o.BorderBrush,
                                    convertBack: (o, e, v) => e.RegisterBoundProperty<IOSDesignControls.Button>(o, null, "BorderBrush").BorderBrush = v);
                    // FontSize is a double on both sides, so the model and control property types
                    // match directly.
                    group[5] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<IOSModels.Button, IOSDesignControls.Button, double, double>(
                                    source: null,
                                    target: null,
                                    convertA: (o, e) => e.RegisterDependency<Infragistics.Prototypes.IOS.Model.Button>(o, "FontSize").FontSize,
                                    convertB: o => o.FontSize,
                                    convertBack: (o, e, v) => e.RegisterBoundProperty<IOSDesignControls.Button>(o, null, "FontSize").FontSize = v);
                    // A model font-family string pairs with a WPF FontFamily object.
                    group[6] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<IOSModels.Button, IOSDesignControls.Button, string, System.Windows.Media.FontFamily>(
                                    source: null,
                                    target: null,
                                    convertA: (o, e) => e.RegisterDependency<Infragistics.Prototypes.IOS.Model.Button>(o, "FontFamily").FontFamily,
                                    convertB: o => o.FontFamily,
                                    convertBack: (o, e, v) => e.RegisterBoundProperty<IOSDesignControls.Button>(o, null, "FontFamily").FontFamily = v);
                    // The model's single FontStyle value drives the control's FontWeight here. The
                    // next definition reads the same model property for the control's FontStyle,
                    // so one model setting feeds two control properties.
                    group[7] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<IOSModels.Button, IOSDesignControls.Button, ViewsModels.Controls.FontStyle, System.Windows.FontWeight>(
                                    source: null,
                                    target: null,
                                    convertA: (o, e) => e.RegisterDependency<Infragistics.Prototypes.IOS.Model.Button>(o, "FontStyle").FontStyle,
                                    convertB: o => o.FontWeight,
                                    convertBack: (o, e, v) => e.RegisterBoundProperty<IOSDesignControls.Button>(o, null, "FontWeight").FontWeight = v);
                    // Reads the same model FontStyle as the previous definition, this time paired
                    // with the WPF FontStyle property.
                    group[8] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<IOSModels.Button, IOSDesignControls.Button, ViewsModels.Controls.FontStyle, System.Windows.FontStyle>(
                                    source: null,
                                    target: null,
                                    convertA: (o, e) => e.RegisterDependency<Infragistics.Prototypes.IOS.Model.Button>(o, "FontStyle").FontStyle,
                                    convertB: o => o.FontStyle,
                                    convertBack: (o, e, v) => e.RegisterBoundProperty<IOSDesignControls.Button>(o, null, "FontStyle").FontStyle = v);
                    // The model's own Thickness type pairs with System.Windows.Thickness for
                    // BorderThickness.
                    group[9] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<IOSModels.Button, IOSDesignControls.Button, Primitives.Thickness, System.Windows.Thickness>(
                                    source: null,
                                    target: null,
                                    convertA: (o, e) =>  e.RegisterDependency<Infragistics.Prototypes.IOS.Model.Button>(o, "BorderThickness").BorderThickness,
                                    convertB: o => o.BorderThickness,
                                    convertBack: (o, e, v) => e.RegisterBoundProperty<IOSDesignControls.Button>(o, null, "BorderThickness").BorderThickness = v);
                    // The model TextAlignment pairs with the WPF TextAlignment enum of the same
                    // name.
                    group[10] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<IOSModels.Button, IOSDesignControls.Button, Primitives.TextAlignment, System.Windows.TextAlignment>(
                                    source: null,
                                    target: null,
                                    convertA: (o, e) => e.RegisterDependency<Infragistics.Prototypes.IOS.Model.Button>(o, "TextAlignment").TextAlignment,
                                    convertB: o => o.TextAlignment,
                                    convertBack: (o, e, v) => e.RegisterBoundProperty<IOSDesignControls.Button>(o, null, "TextAlignment").TextAlignment = v);
                    // Unlike the other definitions, the control side is an attached property. It
                    // is read and written through ViewsControlAttachedProperties rather than a
                    // property on the Button. RegisterBoundProperty receives that owner type
                    // instead of null. The registered control is then passed to SetCornerRadius
                    // together with the value.
                    group[11] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<IOSModels.Button, IOSDesignControls.Button, Primitives.CornerRadius, System.Windows.CornerRadius>(
                        source: null,
                        target: null,
                        convertA: (o, e) => e.RegisterDependency<Infragistics.Prototypes.IOS.Model.Button>(o, "CornerRadius").CornerRadius,
                        convertB: o => ViewsControlAttachedProperties.GetCornerRadius(o),
                        convertBack: (o, e, v) => ViewsControlAttachedProperties.SetCornerRadius(e.RegisterBoundProperty<IOSDesignControls.Button>(o, typeof(Prototypes.Controls.Design.Commons.ViewsControlAttachedProperties), "CornerRadius"), v));
                }
                // Returns the cached group, whether it was built during this call or an earlier
                // one.
                return _buttonContent;
            }
        }
    }
}
