/*
 * Builds, on first request, a cached group of seven data bindings that carry values from an
 * AdvancedSettings model onto a ListView control, plus a nested group of six bindings for the
 * list's rows. Each binding pairs three parts. A source reader records, through the evaluation
 * object e, which model properties it reads. A target reader gets the current control value. A
 * target writer records which control property it sets before assigning it. The nested row group
 * pairs a ListItem model with a ListBoxItem and reaches the list only through the Items binding,
 * so the outer group shapes the list itself and the inner group shapes each row. Later reads of
 * the property return the same group without rebuilding it.
 */
using Infragistics.Models.Data.Bindings; 
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media; 
using Infragistics.Models.Data.Bindings.Configurations;
using Infragistics.Models.Data.Bindings.Evaluation;
using Infragistics.Prototypes.Model.Annotations;
using Infragistics.Prototypes.Controls.Design.Commons;
using ViewsDesign = Infragistics.Prototypes.Controls.Design.Commons; 
using ViewModels = Infragistics.Prototypes.Model.Views; 
using ViewModelsDesign = Infragistics.Prototypes.Controls.Design;
using Controls = Infragistics.Prototypes.Controls; 

namespace Infragistics.Prototypes.IOS.Design
{
    /// <summary>
    /// A static class that provides access to the binding catalogs for View Models in this assembly.
    /// </summary>
    public static partial class BindingsIOS7
    {
        //---------------------------------
        // AdvancedSettings
        //---------------------------------

        /// <summary>
        /// A group of bindings between some properties of
        /// <see cref="Infragistics.Prototypes.IOS.Model.IOS7.AdvancedSettings"/>
        /// and <see cref="Infragistics.Prototypes.Controls.ListView"/>.
        /// </summary>
        public static DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.AdvancedSettings, Infragistics.Prototypes.Controls.ListView> AdvancedSettingsContent
        {
            // The getter does all its work inside the null check, so every definition is created
            // at most once per stored group. A caller receives the group only after all seven list
            // slots and all six item slots have been assigned.
            get
            {
                // Null means no group has been stored yet, and nothing in this getter clears the
                // field again. For example, the first read builds and stores the group, and a
                // second read skips the branch and goes straight to the return with the identical
                // instance.
                if (_advancedSettingsContent == null)
                {
                    // Seven list slots, indices 0 through 6, hold Style, Items, Background,
                    // BorderThickness, BorderBrush, Visibility and CornerRadius in that order.
                    // Adding a binding means enlarging this size first, because assigning index 7
                    // to a seven-element array throws IndexOutOfRangeException. Any slot left
                    // unassigned stays null.
                    var bindings = new DataBindingDefinition[7];
                    // The group is constructed around the array before any slot is assigned. The
                    // assignments below write into that same array object, and the cached field
                    // already refers to the new group while they run.
                    _advancedSettingsContent = new DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.AdvancedSettings, Infragistics.Prototypes.Controls.ListView>(bindings);

                    // Six item slots, indices 0 through 5, hold Style, the Container.Control
                    // attached value, Tag, Opacity, Visibility and Content. Changing the number of
                    // row bindings means changing this size to match the highest index plus one.
                    var itemBindings = new DataBindingDefinition[6];
                    // Each row binding follows the list pattern with one difference per row: Tag
                    // uses OneTime instead of SourceToTarget. Opacity and Visibility are computed
                    // by BindingsHelper, with Opacity registering both the item's Opacity and its
                    // IsVisible as dependencies. Content is passed through the converter that
                    // DataConverterCatalog returns for RenderConverter. The Container.Control
                    // writer registers the Container type as the property owner rather than null,
                    // because it sets an attached value instead of a property of ListBoxItem
                    // itself.
                    var itemGroup = new DataBindingGroup<Infragistics.Prototypes.Model.Views.Controls.ListItem, ListBoxItem>(itemBindings);

                    // ListItem.Style to ListBoxItem.Style
                    itemBindings[0] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.ListItem, ListBoxItem, string, Style>(
                        null, null,
                        (o, e) => e.RegisterDependency<Infragistics.Prototypes.Model.Views.Controls.ListItem>(o, "Style").Style, 
                        o => o.Style, 
                        (o, e, v) => e.RegisterBoundProperty(o, null, "Style").Style = v);

                    // ListItem to Container.Control
                    itemBindings[1] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.ListItem, ListBoxItem, Infragistics.Prototypes.Model.Views.Controls.ListItem, ViewModels.Control>(
                        null, null,
                        (o, e) => o, 
                        o => Controls.Container.GetControl(o), 
                        (o, e, v) => Controls.Container.SetControl(e.RegisterBoundProperty(o, typeof(Controls.Container), "Control"), v));

                    // ListItem to ListBoxItem.Tag
                    itemBindings[2] = DataBindingDefinition.OneTime<Infragistics.Prototypes.Model.Views.Controls.ListItem, ListBoxItem, Infragistics.Prototypes.Model.Views.Controls.ListItem, object>(
                        null, null,
                        (o, e) => o, 
                        o => o.Tag, 
                        (o, e, v) => e.RegisterBoundProperty(o, null, "Tag").Tag = v);

                    // ListItem.IsVisible and ListItem.Opacity to ListBoxItem.Opacity
                    itemBindings[3] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.ListItem, ListBoxItem, double, double>(
                        null, null,
                        (o, e) => Controls.Views.BindingsHelper.CalculateControlOpacity(
                                e.RegisterDependency<Infragistics.Prototypes.Model.Views.Controls.ListItem>(o, "Opacity").Opacity,
                                e.RegisterDependency<Infragistics.Prototypes.Model.Views.Controls.ListItem>(o, "IsVisible").IsVisible, e), 
                        o => o.Opacity, 
                        (o, e, v) => e.RegisterBoundProperty(o, null, "Opacity").Opacity = v);

                    // ListItem.IsVisible to ListBoxItem.Visibility
                    itemBindings[4] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.ListItem, ListBoxItem, bool, Visibility>(
                        null, null,
                        (o, e) => Controls.Views.BindingsHelper.CalculateControlVisibility(
                                e.RegisterDependency<Infragistics.Prototypes.Model.Views.Controls.ListItem>(o, "IsVisible").IsVisible, e), 
                        o => o.Visibility, 
                        (o, e, v) => e.RegisterBoundProperty(o, null, "Visibility").Visibility = v);

                    // ListItem.Content to ListBoxItem.Content
                    itemBindings[5] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.ListItem, ListBoxItem, ViewModels.Control, object>(
                        null, null,
                        (o, e) => e.RegisterDependency<Infragistics.Prototypes.Model.Views.Controls.ListItem>(o, "Content").Content, 
                        o => o.Content, 
                        (o, e, v) => e.RegisterBoundProperty(o, null, "Content").Content = v,
                        DataConverterCatalog.GetConverterInstance(typeof(Infragistics.Models.Presentation.RenderConverter)),
                        null);

                    //--------------------------------------------------------
                    // List
                    //--------------------------------------------------------
                    // List.Style to ListView.Style
                    bindings[0] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.IOS7.AdvancedSettings, Infragistics.Prototypes.Controls.ListView, string, Style>(
                        null, null,
                        (o, e) => e.RegisterDependency<Infragistics.Prototypes.IOS.Model.IOS7.AdvancedSettings>(o, "Style").Style, 
                        o => o.Style, 
                        (o, e, v) => e.RegisterBoundProperty(o, null, "Style").Style = v);

                    //--------------------------------------------------------
                    // List
                    //--------------------------------------------------------
                    // List.Items to ListView.Items
                    bindings[1] = DataBindingDefinition.SourceItems<Infragistics.Prototypes.IOS.Model.IOS7.AdvancedSettings, Infragistics.Prototypes.Controls.ListView>( 
                        (o, e) => e.RegisterDependency<Infragistics.Prototypes.IOS.Model.IOS7.AdvancedSettings>(o, "Items").Items, 
                        (o, e) => e.RegisterBoundProperty(e.RegisterDependency(o, "Items"), null, "Items").Items, 
                        itemGroup,
                        null
                    );

                    //--------------------------------------------------------
                    // List
                    //--------------------------------------------------------
                    // List.Background to ListView.Background
                    bindings[2] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.IOS7.AdvancedSettings, Infragistics.Prototypes.Controls.ListView, Color, Brush>(
                        null, null,
                        (o, e) => e.RegisterDependency<Infragistics.Prototypes.IOS.Model.IOS7.AdvancedSettings>(o, "Background").Background, 
                        o => o.Background, 
                        (o, e, v) => e.RegisterBoundProperty(o, null, "Background").Background = v);

                    //--------------------------------------------------------
                    // List
                    //--------------------------------------------------------
                    // List.Thickness to ListView.BorderThickness
                    bindings[3] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.IOS7.AdvancedSettings, Infragistics.Prototypes.Controls.ListView, Thickness, Thickness>(
                        null, null,
                        (o, e) => e.RegisterDependency<Infragistics.Prototypes.IOS.Model.IOS7.AdvancedSettings>(o, "Thickness").Thickness, 
                        o => o.BorderThickness, 
                        (o, e, v) => e.RegisterBoundProperty(o, null, "BorderThickness").BorderThickness = v);

                    //--------------------------------------------------------
                    // List
                    //--------------------------------------------------------
                    // List.BorderColor to ListView.BorderBrush
                    bindings[4] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.IOS7.AdvancedSettings, Infragistics.Prototypes.Controls.ListView, Color, Brush>(
                        null, null,
                        (o, e) => e.RegisterDependency<Infragistics.Prototypes.IOS.Model.IOS7.AdvancedSettings>(o, "BorderColor").BorderColor, 
                        o => o.BorderBrush, 
                        (o, e, v) => e.RegisterBoundProperty(o, null, "BorderBrush").BorderBrush = v);

                    //--------------------------------------------------------
                    // List
                    //--------------------------------------------------------
                    // List.IsVisible to ListView.Visibility
                    bindings[5] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.IOS7.AdvancedSettings, Infragistics.Prototypes.Controls.ListView, bool, Visibility>(
                        null, null,
                        (o, e) => e.RegisterDependency<Infragistics.Prototypes.IOS.Model.IOS7.AdvancedSettings>(o, "IsVisible").IsVisible, 
                        o => o.Visibility, 
                        (o, e, v) => e.RegisterBoundProperty(o, null, "Visibility").Visibility = v);

                    //--------------------------------------------------------
                    // List
                    //--------------------------------------------------------
                    // List.CornerRadius to ViewsControlAttachedProperties.CornerRadius
                    bindings[6] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.IOS7.AdvancedSettings, Infragistics.Prototypes.Controls.ListView, CornerRadius, CornerRadius>(
                        null, null,
                        (o, e) => e.RegisterDependency<Infragistics.Prototypes.IOS.Model.IOS7.AdvancedSettings>(o, "CornerRadius").CornerRadius, 
                        o => ViewsControlAttachedProperties.GetCornerRadius(o), 
                        (o, e, v) => ViewsControlAttachedProperties.SetCornerRadius(e.RegisterBoundProperty(o, typeof(ViewsControlAttachedProperties), "CornerRadius"), v));
                }

                // This returns the cached group, whether it was filled just above on the first
                // call or stored by an earlier call. Callers share one instance, so a definition
                // changed through it is seen by every later reader.
                return _advancedSettingsContent;
            }
        }
    }
}
