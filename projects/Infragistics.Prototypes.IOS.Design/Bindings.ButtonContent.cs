/*
 * Builds, once and on demand, a binding group that copies twelve properties of a model button onto
 * a design-time button control. Each entry is built with DataBindingDefinition.SourceToTarget and
 * has three lambdas: one reads the model value after passing a property name to
 * e.RegisterDependency, one reads the control's current value, and one writes the control after
 * passing a member name to e.RegisterBoundProperty. The typed null arguments fix the source and
 * target types of each entry. The finished group is cached in _buttonContent and returned on every
 * later access.
 */
using Infragistics.Models.Data.Bindings;
using Infragistics.Models.Data.Bindings.Evaluation;

using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Interactivity;
using System.Windows.Media;

namespace Infragistics.Prototypes.IOS.Design
{
    /// <summary>
    /// Static class containing the binding data.
    /// </summary>
    public static partial class Bindings
    {
    #region Accessor Properties
        
        /// <summary>
        /// Accessor property for a binding bindings instance that's responsible 
        /// for describing the bindings of a <![CDATA[Infragistics.Prototypes.IOS.Model.Button]]> 
        /// instance to the members of a corresponding <![CDATA[Infragistics.Prototypes.IOS.Design.Controls.Button]]> instance.
        /// </summary>
        public static DataBindingGroup<Model.Button, Controls.Button> ButtonContent
        {
            // The first read allocates the twelve-slot array, constructs the group and fills every
            // slot. Later reads skip all of that and return the cached instance.
            get
            {
                // Only a null cache triggers construction, so the definitions are created at most
                // once per successful first access.
                if (_buttonContent == null)
                {
                    // The size must match the highest index assigned below plus one; indices 0 to
                    // 11 are all filled.
                    DataBindingDefinition[] definitions = new DataBindingDefinition[12];
                    // The group is constructed from the array before any slot is assigned, so the
                    // constructor receives an array whose entries are all still null.
                    _buttonContent = new DataBindingGroup<Model.Button, Controls.Button>(definitions);
                    // Style
                    definitions[0] = DataBindingDefinition.SourceToTarget((Model.Button)null, (Controls.Button)null, (o, e) => {
                            // The model is cast to the shared views Control type, because Style is
                            // read from that base type rather than from the button model.
                            return ((Infragistics.Prototypes.Model.Views.Control)e.RegisterDependency(o, "Style")).Style;
                        }, o => ((FrameworkElement)o).Style, (o, e, v) =>
                        {
                            ((FrameworkElement)e.RegisterBoundProperty<Infragistics.Prototypes.IOS.Design.Controls.Button>(o, null, "Style")).Style = v;
                        }, null, null);
                    // Text
                    definitions[1] = DataBindingDefinition.SourceToTarget((Model.Button)null, (Controls.Button)null, (o, e) => {
                            // The model's Text flows into the control's Content. The name given to
                            // RegisterBoundProperty is the target member name, "Content", while
                            // the dependency name is the source name, "Text".
                            return ((Infragistics.Prototypes.Model.Views.Controls.Button)e.RegisterDependency(o, "Text")).Text;
                        }, o => ((ContentControl)o).Content, (o, e, v) =>
                        {
                            ((ContentControl)e.RegisterBoundProperty<Infragistics.Prototypes.IOS.Design.Controls.Button>(o, null, "Content")).Content = v;
                        }, null, null);
                    // Foreground
                    definitions[2] = DataBindingDefinition.SourceToTarget((Model.Button)null, (Controls.Button)null, (o, e) => {
                            // Foreground is read through the Text model type, while Background,
                            // BorderColor, BorderThickness and CornerRadius are read through the
                            // Button model type.
                            return ((Infragistics.Prototypes.Model.Views.Controls.Text)e.RegisterDependency(o, "Foreground")).Foreground;
                        }, o => ((Control)o).Foreground, (o, e, v) =>
                        {
                            ((Control)e.RegisterBoundProperty<Infragistics.Prototypes.IOS.Design.Controls.Button>(o, null, "Foreground")).Foreground = v;
                        }, null, null);
                    // Background
                    definitions[3] = DataBindingDefinition.SourceToTarget((Model.Button)null, (Controls.Button)null, (o, e) => {
                            // Background maps by the same name on both sides and is written
                            // through the Control cast.
                            return ((Infragistics.Prototypes.Model.Views.Controls.Button)e.RegisterDependency(o, "Background")).Background;
                        }, o => ((Control)o).Background, (o, e, v) =>
                        {
                            ((Control)e.RegisterBoundProperty<Infragistics.Prototypes.IOS.Design.Controls.Button>(o, null, "Background")).Background = v;
                        }, null, null);
                    // BorderColor
                    definitions[4] = DataBindingDefinition.SourceToTarget((Model.Button)null, (Controls.Button)null, (o, e) => {
                            // The model's BorderColor is assigned to the control's BorderBrush.
                            // The dependency is named after the source member and the bound
                            // property after the target member.
                            return ((Infragistics.Prototypes.Model.Views.Controls.Button)e.RegisterDependency(o, "BorderColor")).BorderColor;
                        }, o => ((Control)o).BorderBrush, (o, e, v) =>
                        {
                            ((Control)e.RegisterBoundProperty<Infragistics.Prototypes.IOS.Design.Controls.Button>(o, null, "BorderBrush")).BorderBrush = v;
                        }, null, null);
                    // FontSize
                    definitions[5] = DataBindingDefinition.SourceToTarget((Model.Button)null, (Controls.Button)null, (o, e) => {
                            // FontSize follows the same pattern: it is read from the Text model
                            // type and written to Control.FontSize.
                            return ((Infragistics.Prototypes.Model.Views.Controls.Text)e.RegisterDependency(o, "FontSize")).FontSize;
                        }, o => ((Control)o).FontSize, (o, e, v) =>
                        {
                            ((Control)e.RegisterBoundProperty<Infragistics.Prototypes.IOS.Design.Controls.Button>(o, null, "FontSize")).FontSize = v;
                        }, null, null);
                    // FontName
                    definitions[6] = DataBindingDefinition.SourceToTarget((Model.Button)null, (Controls.Button)null, (o, e) => {
                            // The entry commented FontName uses "FontFamily" for both the
                            // dependency name and the target member name.
                            return ((Infragistics.Prototypes.Model.Views.Controls.Text)e.RegisterDependency(o, "FontFamily")).FontFamily;
                        }, o => ((Control)o).FontFamily, (o, e, v) =>
                        {
                            ((Control)e.RegisterBoundProperty<Infragistics.Prototypes.IOS.Design.Controls.Button>(o, null, "FontFamily")).FontFamily = v;
                        }, null, null);
                    // FontWeight
                    definitions[7] = DataBindingDefinition.SourceToTarget((Model.Button)null, (Controls.Button)null, (o, e) => {
                            return ((Infragistics.Prototypes.Model.Views.Controls.Text)e.RegisterDependency(o, "FontStyle")).FontStyle;
                        }, o => ((Control)o).FontWeight, (o, e, v) =>
                        {
                            ((Control)e.RegisterBoundProperty<Infragistics.Prototypes.IOS.Design.Controls.Button>(o, null, "FontWeight")).FontWeight = v;
                        }, null, null);
                    // FontStyle
                    definitions[8] = DataBindingDefinition.SourceToTarget((Model.Button)null, (Controls.Button)null, (o, e) => {
                            return ((Infragistics.Prototypes.Model.Views.Controls.Text)e.RegisterDependency(o, "FontStyle")).FontStyle;
                        }, o => ((Control)o).FontStyle, (o, e, v) =>
                        {
                            ((Control)e.RegisterBoundProperty<Infragistics.Prototypes.IOS.Design.Controls.Button>(o, null, "FontStyle")).FontStyle = v;
                        }, null, null);
                    // BorderThickness
                    definitions[9] = DataBindingDefinition.SourceToTarget((Model.Button)null, (Controls.Button)null, (o, e) => {
                           // BorderThickness is read through the Button model type and written to
                           // Control.BorderThickness.
                           return ((Infragistics.Prototypes.Model.Views.Controls.Button)e.RegisterDependency(o, "BorderThickness")).BorderThickness;
                        }, o => ((Control)o).BorderThickness, (o, e, v) =>
                        {
                            ((Control)e.RegisterBoundProperty<Infragistics.Prototypes.IOS.Design.Controls.Button>(o, null, "BorderThickness")).BorderThickness = v;
                        }, null, null);
                    // TextAlignment
                    definitions[10] = DataBindingDefinition.SourceToTarget((Model.Button)null, (Controls.Button)null, (o, e) => {
                            // Unlike the other entries, this one uses the dependency result and o
                            // directly without casts, relying on the source and target types
                            // inferred from the typed null arguments.
                            return e.RegisterDependency(o, "TextAlignment").TextAlignment;
                        }, o => o.TextAlignment, (o, e, v) =>
                        {
                            // The target getter and setter both use TextAlignment on the control's
                            // own type rather than on a framework base class.
                            e.RegisterBoundProperty<Infragistics.Prototypes.IOS.Design.Controls.Button>(o, null, "TextAlignment").TextAlignment = v;
                        }, null, null);
                    // CornerRadius
                    definitions[11] = DataBindingDefinition.SourceToTarget((Model.Button)null, (Controls.Button)null, (o, e) => {
                            // CornerRadius has no control member to bind to, so the target side
                            // goes through an attached property.
                            return ((Infragistics.Prototypes.Model.Views.Controls.Button)e.RegisterDependency(o, "CornerRadius")).CornerRadius;
                        }, 
                        o => Infragistics.Prototypes.Controls.Design.Commons.ViewsControlAttachedProperties.GetCornerRadius(o), 
                        (o, e, v) =>
                        {
                            // The value is written with the attached property's static setter.
                            // Where the other entries pass null, this call passes the attached
                            // property's owner type to RegisterBoundProperty.
                            Infragistics.Prototypes.Controls.Design.Commons.ViewsControlAttachedProperties.SetCornerRadius(e.RegisterBoundProperty<Infragistics.Prototypes.IOS.Design.Controls.Button>(o, typeof(Infragistics.Prototypes.Controls.Design.Commons.ViewsControlAttachedProperties), "CornerRadius"), v);
                        }, null, null);
                }

                // The same cached group is returned on every call, so callers share one set of
                // definitions.
                return _buttonContent;
            }
        }


       #endregion Accessor Properties
    }
}
