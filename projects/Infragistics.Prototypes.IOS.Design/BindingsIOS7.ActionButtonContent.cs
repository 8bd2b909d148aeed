/*
 * Lazily builds and caches one binding group that maps an IOS7 ActionButton model onto the
 * design-time ActionButton control, covering style, foreground, font size, family, weight and
 * style, and the button text. Each definition pairs a source lambda, which passes the model
 * through e.RegisterDependency with a property name and reads that property from the returned
 * object, with a target getter and a setter that assigns the property on the object returned by
 * e.RegisterBoundProperty. The group is built on the first read of ActionButtonContent and the
 * same instance is returned on every later read.
 */
#pragma warning disable 1591

namespace Infragistics.Prototypes.IOS.Design
{
    using System;
    using Infragistics.Models.Data;
	using Infragistics.Models.Data.Bindings;
	using Infragistics.Models.Data.Bindings.Evaluation;
	using Infragistics.Prototypes.Model.Views.Primitives;
	using Infragistics.Prototypes.Model.Views.Controls;
	using System.Windows.Media;
	using System.Windows;
	using Infragistics.Prototypes.Controls.Views.Bindings;
	
    public static partial class BindingsIOS7
    {
        /// <summary>
        /// Cache for the group; null until the getter below first runs, which then sets it once.
        /// </summary>
        private static DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.ActionButton, Infragistics.Prototypes.IOS.Design.Controls.ActionButton> _actionButtonContent;
        public static DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.ActionButton, Infragistics.Prototypes.IOS.Design.Controls.ActionButton> ActionButtonContent
        {
            get 
            {
                if (_actionButtonContent == null)
                {
                    // Seven slots, one for each definition filled below; writing past the length
                    // throws IndexOutOfRangeException, and a slot left unfilled stays null, so the
                    // length must match the definitions.
                    DataBindingDefinition[] definitions = new DataBindingDefinition[7];
                    // The group is constructed around the array before any slot is filled; the
                    // slots are then written into that same array object.
                    _actionButtonContent = new DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.ActionButton, Infragistics.Prototypes.IOS.Design.Controls.ActionButton>(definitions);
                    // In every definition only the source reader, target reader and target writer
                    // are given, and the two leading and two trailing arguments are null. Here the
                    // model's Style is typed string while the target is a System.Windows.Style.
                    definitions[0] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.IOS7.ActionButton, Infragistics.Prototypes.IOS.Design.Controls.ActionButton, string, System.Windows.Style>(
                            null, null,
                            (o, e) => ((Infragistics.Prototypes.Model.Views.Control)e.RegisterDependency(o, "Style")).Style,
                            (o) => ((System.Windows.FrameworkElement)o).Style,
                            (o, e, v) => ((System.Windows.FrameworkElement)e.RegisterBoundProperty(o, null, "Style")).Style = v,
                            null, null);
                    // Foreground has two model inputs: IsEnabled and Foreground are both
                    // registered with e and passed to BindingsHelper.CalculateNoEffectsColor,
                    // whose Color result feeds a Brush-typed target.
                    definitions[1] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.IOS7.ActionButton, Infragistics.Prototypes.IOS.Design.Controls.ActionButton, System.Windows.Media.Color, System.Windows.Media.Brush>(
                            null, null,
                            (o, e) => BindingsHelper.CalculateNoEffectsColor(((Infragistics.Prototypes.Model.Views.Control)e.RegisterDependency(o, "IsEnabled")).IsEnabled, ((Infragistics.Prototypes.Model.Views.Controls.Text)e.RegisterDependency(o, "Foreground")).Foreground),
                            (o) => ((System.Windows.Controls.Control)o).Foreground,
                            (o, e, v) => ((System.Windows.Controls.Control)e.RegisterBoundProperty(o, null, "Foreground")).Foreground = v,
                            null, null);
                    definitions[2] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.IOS7.ActionButton, Infragistics.Prototypes.IOS.Design.Controls.ActionButton, double, double>(
                            null, null,
                            (o, e) => ((Infragistics.Prototypes.Model.Views.Controls.Text)e.RegisterDependency(o, "FontSize")).FontSize,
                            (o) => ((System.Windows.Controls.Control)o).FontSize,
                            (o, e, v) => ((System.Windows.Controls.Control)e.RegisterBoundProperty(o, null, "FontSize")).FontSize = v,
                            null, null);
                    definitions[3] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.IOS7.ActionButton, Infragistics.Prototypes.IOS.Design.Controls.ActionButton, string, System.Windows.Media.FontFamily>(
                            null, null,
                            (o, e) => ((Infragistics.Prototypes.Model.Views.Controls.Text)e.RegisterDependency(o, "FontFamily")).FontFamily,
                            (o) => ((System.Windows.Controls.Control)o).FontFamily,
                            (o, e, v) => ((System.Windows.Controls.Control)e.RegisterBoundProperty(o, null, "FontFamily")).FontFamily = v,
                            null, null);
                    // Definitions 4 and 5 both read the model's FontStyle. This one writes
                    // FontWeight and the next writes FontStyle, so one model value sets two
                    // control properties.
                    definitions[4] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.IOS7.ActionButton, Infragistics.Prototypes.IOS.Design.Controls.ActionButton, Infragistics.Prototypes.Model.Views.Controls.FontStyle, System.Windows.FontWeight>(
                            null, null,
                            (o, e) => ((Infragistics.Prototypes.Model.Views.Controls.Text)e.RegisterDependency(o, "FontStyle")).FontStyle,
                            (o) => ((System.Windows.Controls.Control)o).FontWeight,
                            (o, e, v) => ((System.Windows.Controls.Control)e.RegisterBoundProperty(o, null, "FontWeight")).FontWeight = v,
                            null, null);
                    definitions[5] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.IOS7.ActionButton, Infragistics.Prototypes.IOS.Design.Controls.ActionButton, Infragistics.Prototypes.Model.Views.Controls.FontStyle, System.Windows.FontStyle>(
                            null, null,
                            (o, e) => ((Infragistics.Prototypes.Model.Views.Controls.Text)e.RegisterDependency(o, "FontStyle")).FontStyle,
                            (o) => ((System.Windows.Controls.Control)o).FontStyle,
                            (o, e, v) => ((System.Windows.Controls.Control)e.RegisterBoundProperty(o, null, "FontStyle")).FontStyle = v,
                            null, null);
                    // The model's Text, read through the Button base type, feeds the
                    // ContentControl's Content. The target is typed object, and the bound property
                    // is registered as "Content", not "Text".
                    definitions[6] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.IOS7.ActionButton, Infragistics.Prototypes.IOS.Design.Controls.ActionButton, string, System.Object>(
                            null, null,
                            (o, e) => ((Infragistics.Prototypes.Model.Views.Controls.Button)e.RegisterDependency(o, "Text")).Text,
                            (o) => (object)((System.Windows.Controls.ContentControl)o).Content,
                            (o, e, v) => ((System.Windows.Controls.ContentControl)e.RegisterBoundProperty(o, null, "Content")).Content = v,
                            null, null);
                }
                // Later reads skip the block above and return the cached group, so every caller
                // shares one instance.
                return _actionButtonContent;
            }
        }
    }
}
