/*
 * Builds, once and on demand, a cached binding description that links an OptionGroup model to a
 * CustomOptionGroup control. The outer group holds three definitions: style, orientation and the
 * item list. The item list definition carries a nested group of eleven definitions that binds each
 * Option to a RadioButton. Those definitions copy the option's own values and also several colour
 * and font values read from the option's parent group. Source getters register the model
 * properties they read as dependencies, and setters register the control property they write as
 * bound.
 */
using Infragistics.Models.Data.Bindings;
using Infragistics.Models.Data.Bindings.Evaluation;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Prototypes.Controls.Views.Bindings;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;


namespace Infragistics.Prototypes.Controls.Views.Bindings
{
    public static partial class ControlBindings
    {
        
        #region Bindings for Infragistics.Prototypes.Model.Views.Controls.OptionGroup, Infragistics.Prototypes.Controls.Views.Bindings.CustomOptionGroup
        
        /// <summary>
        /// Holds the built group; it stays null until the property below is first read.
        /// </summary>
        static DataBindingGroup<OptionGroup, CustomOptionGroup> _optionGroupContent = null;
        public static DataBindingGroup<OptionGroup, CustomOptionGroup> OptionGroupContent
        {
            get
            {
                // The group is built only on the first read, and each later read returns that same
                // instance.
                if (_optionGroupContent == null)
                {
                    // Three slots, filled below in the order style, orientation, items.
                    var groupContent = new DataBindingDefinition[3];
                    // The field is assigned here, before any definition is written, so it is
                    // already non-null while the slots below are filled.
                    _optionGroupContent = new DataBindingGroup<OptionGroup, CustomOptionGroup>(groupContent);        
        
                    // Each definition takes default instances that fix its generic types, plus
                    // three lambdas. The first is a source getter that registers the named model
                    // property as a dependency and reads it. The second reads the control's value.
                    // The third marks the named control property as bound and then assigns to it.
                    // Here a string style name on the model maps to a Style on the control.
                    groupContent[0] = DataBindingDefinition.SourceToTarget<OptionGroup, CustomOptionGroup, string, Style>(
                                default(OptionGroup), default(CustomOptionGroup),
                                (o, e) => e.RegisterDependency(o, "Style").Style,
                                (o) => o.Style,
                                (o, e, v) => e.RegisterBoundProperty(o, null, "Style").Style = v);
        
                    // These eleven definitions apply to each RadioButton made for an item. This
                    // group is handed to the items definition at the end rather than stored in a
                    // slot of the outer array.
                    var groupContent0ItemContent = new DataBindingDefinition[11];
                    var groupContent0Item = new DataBindingGroup<Option, RadioButton>(groupContent0ItemContent);        
        
                    groupContent0ItemContent[0] = DataBindingDefinition.SourceToTarget<Option, RadioButton, string, Style>(
                                default(Option), default(RadioButton),
                                (o, e) => e.RegisterDependency(o, "Style").Style,
                                (o) => o.Style,
                                (o, e, v) => e.RegisterBoundProperty(o, null, "Style").Style = v);
        
                    // Stores the Option object itself in Tag, so the button keeps a link to its
                    // model item. Unlike the other getters, this source getter registers no
                    // dependency.
                    groupContent0ItemContent[1] = DataBindingDefinition.OneTime<Option, RadioButton, Option, object>(
                                default(Option), default(RadioButton),
                                (o, e) => o,
                                (o) => o.Tag,
                                (o, e, v) => e.RegisterBoundProperty(o, null, "Tag").Tag = v);
        
                    groupContent0ItemContent[2] = DataBindingDefinition.SourceToTarget<Option, RadioButton, string, object>(
                                default(Option), default(RadioButton),
                                (o, e) => e.RegisterDependency(o, "Text").Text,
                                (o) => o.Content,
                                (o, e, v) => e.RegisterBoundProperty(o, null, "Content").Content = v);
        
                    groupContent0ItemContent[3] = DataBindingDefinition.SourceToTarget<Option, RadioButton, double, double>(
                                default(Option), default(RadioButton),
                                (o, e) => e.RegisterDependency(o, "Opacity").Opacity,
                                (o) => o.Opacity,
                                (o, e, v) => e.RegisterBoundProperty(o, null, "Opacity").Opacity = v);
        
                    // A plain bool on the model feeds the nullable IsChecked, so the model side
                    // has no third state.
                    groupContent0ItemContent[4] = DataBindingDefinition.SourceToTarget<Option, RadioButton, bool, bool?>(
                                default(Option), default(RadioButton),
                                (o, e) => e.RegisterDependency(o, "IsSelected").IsSelected,
                                (o) => o.IsChecked,
                                (o, e, v) => e.RegisterBoundProperty(o, null, "IsChecked").IsChecked = v);
        
                    // This value comes from the option's parent group, not the option. Validate
                    // receives the check that the option and its Group are non-null together with
                    // the lambda that reads Group.Foreground, so that read is guarded by the
                    // check. Group itself is registered as a dependency alongside the group's
                    // colour.
                    groupContent0ItemContent[5] = DataBindingDefinition.SourceToTarget<Option, RadioButton, System.Windows.Media.Color, System.Windows.Media.Brush>(
                                default(Option), default(RadioButton),
                                (o, e) => e
                                            .Validate(o != null && e.RegisterDependency(o, "Group").Group != null,
                                            o, (o2, e2) => e2
                                            .RegisterDependency(o2.Group, "Foreground").Foreground),
                                (o) => o.Foreground,
                                (o, e, v) => e.RegisterBoundProperty(o, null, "Foreground").Foreground = v);
        
                    // Same guarded lookup through the parent group, reading its FontSize.
                    groupContent0ItemContent[6] = DataBindingDefinition.SourceToTarget<Option, RadioButton, double, double>(
                                default(Option), default(RadioButton),
                                (o, e) => e
                                            .Validate(o != null && e.RegisterDependency(o, "Group").Group != null,
                                            o, (o2, e2) => e2
                                            .RegisterDependency(o2.Group, "FontSize").FontSize),
                                (o) => o.FontSize,
                                (o, e, v) => e.RegisterBoundProperty(o, null, "FontSize").FontSize = v);
        
                    // Same guarded lookup, turning the group's string font name into a FontFamily.
                    groupContent0ItemContent[7] = DataBindingDefinition.SourceToTarget<Option, RadioButton, string, System.Windows.Media.FontFamily>(
                                default(Option), default(RadioButton),
                                (o, e) => e
                                            .Validate(o != null && e.RegisterDependency(o, "Group").Group != null,
                                            o, (o2, e2) => e2
                                            .RegisterDependency(o2.Group, "FontFamily").FontFamily),
                                (o) => o.FontFamily,
                                (o, e, v) => e.RegisterBoundProperty(o, null, "FontFamily").FontFamily = v);
        
                    // The group's FontStyle value feeds the button's FontWeight here. The next
                    // entry feeds that same value to FontStyle, so one model setting drives both
                    // properties.
                    groupContent0ItemContent[8] = DataBindingDefinition.SourceToTarget<Option, RadioButton, Infragistics.Prototypes.Model.Views.Controls.FontStyle, System.Windows.FontWeight>(
                                default(Option), default(RadioButton),
                                (o, e) => e
                                            .Validate(o != null && e.RegisterDependency(o, "Group").Group != null,
                                            o, (o2, e2) => e2
                                            .RegisterDependency(o2.Group, "FontStyle").FontStyle),
                                (o) => o.FontWeight,
                                (o, e, v) => e.RegisterBoundProperty(o, null, "FontWeight").FontWeight = v);
        
                    groupContent0ItemContent[9] = DataBindingDefinition.SourceToTarget<Option, RadioButton, Infragistics.Prototypes.Model.Views.Controls.FontStyle, System.Windows.FontStyle>(
                                default(Option), default(RadioButton),
                                (o, e) => e
                                            .Validate(o != null && e.RegisterDependency(o, "Group").Group != null,
                                            o, (o2, e2) => e2
                                            .RegisterDependency(o2.Group, "FontStyle").FontStyle),
                                (o) => o.FontStyle,
                                (o, e, v) => e.RegisterBoundProperty(o, null, "FontStyle").FontStyle = v);
        
                    // The tooltip is an attached property, so RegisterBoundProperty receives
                    // CustomAttachedProperties as the owner type instead of null. Reads and writes
                    // go through that class's static GetTooltip and SetTooltip.
                    groupContent0ItemContent[10] = DataBindingDefinition.SourceToTarget<Option, RadioButton, string, string>(
                                default(Option), default(RadioButton),
                                (o, e) => e.RegisterDependency(o, "Tooltip").Tooltip,
                                (o) => CustomAttachedProperties.GetTooltip(o),
                                (o, e, v) => CustomAttachedProperties.SetTooltip( e.RegisterBoundProperty(o, typeof(CustomAttachedProperties), "Tooltip"), v));
        
                    // The model's own Orientation enum maps onto the separate WPF Orientation
                    // enum.
                    groupContent[1] = DataBindingDefinition.SourceToTarget<OptionGroup, CustomOptionGroup, Infragistics.Prototypes.Model.Views.Controls.Orientation, System.Windows.Controls.Orientation>(
                                default(OptionGroup), default(CustomOptionGroup),
                                (o, e) => e.RegisterDependency(o, "Orientation").Orientation,
                                (o) => o.Orientation,
                                (o, e, v) => e.RegisterBoundProperty(o, null, "Orientation").Orientation = v);
        
                    // Binds the Items collections and applies the RadioButton group above to each
                    // item. The second getter first registers Items as a dependency, then marks
                    // Items as the bound property on the returned object, and only then reads the
                    // collection.
                    groupContent[2] = DataBindingDefinition.SourceItems<OptionGroup, CustomOptionGroup>(
                                (o, e) => e.RegisterDependency(o, "Items").Items,
                                (o, e) => e.RegisterBoundProperty(e.RegisterDependency(o, "Items"), null, "Items").Items,
                                groupContent0Item);
                }
        
                // Callers get the group built on the first read.
                return _optionGroupContent;
            }
        }
        
        #endregion
    
    }
}
