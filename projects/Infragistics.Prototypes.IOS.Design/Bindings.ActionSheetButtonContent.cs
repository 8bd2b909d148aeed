/*
 * Builds, once, the eleven bindings that carry values from an ActionSheetButton model onto a
 * design-time Button control, and exposes them through a static property of the shared Bindings
 * class. Each entry pairs a model reader with a control reader and a control writer. The model
 * reader passes the model and a property name to RegisterDependency and then reads the value. The
 * control writer passes the control and a property name to RegisterBoundProperty and then assigns
 * the value. The group is created on first access and kept in a static field, so every later
 * caller receives that same instance.
 */
namespace Infragistics.Prototypes.IOS.Design
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    
    public static partial class Bindings
    {
        /// <summary>
        /// Gets the data binding definitions for the <see cref="ActionSheetButton"/> type. The data bindings define
        /// how view model properties are mapped to design-time element properties.
        /// </summary>
        public static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.ActionSheetButton, Infragistics.Prototypes.IOS.Design.Controls.Button> ActionSheetButtonContent
        {
            get
            {
                // The field is null only until the first read runs this block. The field is
                // assigned inside the block before any slot is filled.
                if (_actionSheetButtonContent == null)
                {
                    // The length must equal the number of slots filled below, 0 through 10.
                    // Writing index 11 without growing the array throws IndexOutOfRangeException,
                    // and a larger length leaves null slots in the group.
                    Infragistics.Models.Data.Bindings.DataBindingDefinition[] bindingDefinitions = new Infragistics.Models.Data.Bindings.DataBindingDefinition[11];
                    // The group receives the array before any slot is assigned. The assignments
                    // that follow write into this same array instance, and the cache field is set
                    // here, ahead of them.
                    _actionSheetButtonContent = new Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.ActionSheetButton, Infragistics.Prototypes.IOS.Design.Controls.Button>(bindingDefinitions);
                    // Every entry follows the same pattern. The first two arguments are null, and
                    // the third lambda registers then reads the model property. The fourth returns
                    // the control's current value, and the fifth registers the control property
                    // with a null owner type before assigning it. Here a style name string is
                    // paired with a WPF Style target, with no converter passed.
                    bindingDefinitions[0] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.ActionSheetButton, Infragistics.Prototypes.IOS.Design.Controls.Button, string, Style>
                        (null
                        , null
                        , (o, e) => (e.RegisterDependency(o, "Style")).Style
                        , (o) => (o).Style
                        , (o, e, v) => (e.RegisterBoundProperty(o, null, "Style")).Style = v
                        , null
                        /*Converter*/
                        , null
                        /*Children*/
                    );
                    // The two sides have different types, Color on the model and Brush on the
                    // control, yet the converter argument is null. This definition therefore
                    // supplies no Color-to-Brush step of its own.
                    bindingDefinitions[1] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.ActionSheetButton, Infragistics.Prototypes.IOS.Design.Controls.Button, System.Windows.Media.Color, Brush>
                        (null
                        , null
                        , (o, e) => (e.RegisterDependency(o, "Background")).Background
                        , (o) => (o).Background
                        , (o, e, v) => (e.RegisterBoundProperty(o, null, "Background")).Background = v
                        , null
                        /*Converter*/
                        , null
                        /*Children*/
                    );
                    bindingDefinitions[2] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.ActionSheetButton, Infragistics.Prototypes.IOS.Design.Controls.Button, System.Windows.Media.Color, Brush>
                        (null
                        , null
                        , (o, e) => (e.RegisterDependency(o, "Foreground")).Foreground
                        , (o) => (o).Foreground
                        , (o, e, v) => (e.RegisterBoundProperty(o, null, "Foreground")).Foreground = v
                        , null
                        /*Converter*/
                        , null
                        /*Children*/
                    );
                    // The model property is named BorderColor, but the control side reads and
                    // registers BorderBrush. Each name string refers only to the property its own
                    // lambda touches, so renaming one side changes only that side's string.
                    bindingDefinitions[3] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.ActionSheetButton, Infragistics.Prototypes.IOS.Design.Controls.Button, System.Windows.Media.Color, Brush>
                        (null
                        , null
                        , (o, e) => (e.RegisterDependency(o, "BorderColor")).BorderColor
                        , (o) => (o).BorderBrush
                        , (o, e, v) => (e.RegisterBoundProperty(o, null, "BorderBrush")).BorderBrush = v
                        , null
                        /*Converter*/
                        , null
                        /*Children*/
                    );
                    // FontSize has the same double type on both sides, so the value passes through
                    // unchanged in type.
                    bindingDefinitions[4] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.ActionSheetButton, Infragistics.Prototypes.IOS.Design.Controls.Button, double, double>
                        (null
                        , null
                        , (o, e) => (e.RegisterDependency(o, "FontSize")).FontSize
                        , (o) => (o).FontSize
                        , (o, e, v) => (e.RegisterBoundProperty(o, null, "FontSize")).FontSize = v
                        , null
                        /*Converter*/
                        , null
                        /*Children*/
                    );
                    bindingDefinitions[5] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.ActionSheetButton, Infragistics.Prototypes.IOS.Design.Controls.Button, string, FontFamily>
                        (null
                        , null
                        , (o, e) => (e.RegisterDependency(o, "FontFamily")).FontFamily
                        , (o) => (o).FontFamily
                        , (o, e, v) => (e.RegisterBoundProperty(o, null, "FontFamily")).FontFamily = v
                        , null
                        /*Converter*/
                        , null
                        /*Children*/
                    );
                    // This entry and slot 7 both read the model's FontStyle value. Here it feeds
                    // the control's FontWeight, and in slot 7 it feeds the control's FontStyle, so
                    // one model property drives two control properties.
                    bindingDefinitions[6] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.ActionSheetButton, Infragistics.Prototypes.IOS.Design.Controls.Button, Infragistics.Prototypes.Model.Views.Controls.FontStyle, FontWeight>
                        (null
                        , null
                        , (o, e) => (e.RegisterDependency(o, "FontStyle")).FontStyle
                        , (o) => (o).FontWeight
                        , (o, e, v) => (e.RegisterBoundProperty(o, null, "FontWeight")).FontWeight = v
                        , null
                        /*Converter*/
                        , null
                        /*Children*/
                    );
                    bindingDefinitions[7] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.ActionSheetButton, Infragistics.Prototypes.IOS.Design.Controls.Button, Infragistics.Prototypes.Model.Views.Controls.FontStyle, FontStyle>
                        (null
                        , null
                        , (o, e) => (e.RegisterDependency(o, "FontStyle")).FontStyle
                        , (o) => (o).FontStyle
                        , (o, e, v) => (e.RegisterBoundProperty(o, null, "FontStyle")).FontStyle = v
                        , null
                        /*Converter*/
                        , null
                        /*Children*/
                    );
                    // The model's Text string goes into the control's Content, which is typed
                    // object. The control reader therefore returns whatever Content currently
                    // holds, not necessarily a string.
                    bindingDefinitions[8] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.ActionSheetButton, Infragistics.Prototypes.IOS.Design.Controls.Button, string, object>
                        (null
                        , null
                        , (o, e) => (e.RegisterDependency(o, "Text")).Text
                        , (o) => (o).Content
                        , (o, e, v) => (e.RegisterBoundProperty(o, null, "Content")).Content = v
                        , null
                        /*Converter*/
                        , null
                        /*Children*/
                    );
                    // Thickness is the same System.Windows type on both sides.
                    bindingDefinitions[9] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.ActionSheetButton, Infragistics.Prototypes.IOS.Design.Controls.Button, System.Windows.Thickness, Thickness>
                        (null
                        , null
                        , (o, e) => (e.RegisterDependency(o, "BorderThickness")).BorderThickness
                        , (o) => (o).BorderThickness
                        , (o, e, v) => (e.RegisterBoundProperty(o, null, "BorderThickness")).BorderThickness = v
                        , null
                        /*Converter*/
                        , null
                        /*Children*/
                    );
                    // GradientType sits on the control as an attached property of
                    // IOSControlAttachedProperties. The reader and writer go through its static
                    // Get and Set methods, and RegisterBoundProperty receives that owner type
                    // instead of null.
                    bindingDefinitions[10] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.ActionSheetButton, Infragistics.Prototypes.IOS.Design.Controls.Button, Infragistics.Prototypes.IOS.Model.GradientType, Infragistics.Prototypes.IOS.Model.GradientType>
                        (null
                        , null
                        , (o, e) => (e.RegisterDependency(o, "GradientType")).GradientType
                        , (o) => (Infragistics.Prototypes.IOS.Design.Controls.IOSControlAttachedProperties.GetGradientType(o))
                        , (o, e, v) => Infragistics.Prototypes.IOS.Design.Controls.IOSControlAttachedProperties.SetGradientType((e.RegisterBoundProperty(o, typeof(Infragistics.Prototypes.IOS.Design.Controls.IOSControlAttachedProperties), "GradientType")), v)
                        , null
                        /*Converter*/
                        , null
                        /*Children*/
                    );
                }
                // Returns the cached group, which on the first call is the one just built.
                return _actionSheetButtonContent;
            }
        }
        
        /// <summary>
        /// Backing cache for ActionSheetButtonContent, null until the getter first builds it.
        /// </summary>
        private static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.ActionSheetButton, Infragistics.Prototypes.IOS.Design.Controls.Button> _actionSheetButtonContent;
    }
}
