/*
 * Builds, on first read, a binding group that ties a SegmentedToggle model to a WPF ItemsControl,
 * and a nested group that ties each SegmentedToggleItem to a SegmentedControlButton. The outer
 * group carries the toggle's Style and its Items collection. The Items binding is handed the
 * nested group, whose fourteen definitions copy style, text, opacity, selection, fonts, colours,
 * icon path and content type onto each button. Most item slots read their values from the parent
 * toggle rather than the item, so they register a dependency on the item's SegmentedToggle link as
 * well as on the parent's property. Later reads return the cached instance.
 */
#pragma warning disable 1591
#pragma warning disable 1573

namespace Infragistics.Prototypes.IOS.Design
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Controls;
    using System.Windows.Markup;
    using System.Runtime.CompilerServices;
    using System.Windows.Controls.Primitives;
    using Infragistics.Prototypes.Documents;
    using Infragistics.Prototypes.IOS.Design.Controls;
    using Infragistics.Prototypes.IOS.Model.IOS7;
    using Infragistics.Prototypes.IOS.Model;
    using Infragistics.Prototypes.IOS.Design;
    using Infragistics.Models.Data.Bindings;
    using Infragistics.Models.Data.Bindings.Evaluation;
    using Infragistics.Prototypes;
    using Infragistics.Prototypes.Model.Views;
    using Infragistics.Prototypes.Model.Views.Controls;
    using Infragistics.Prototypes.Controls.Design;
    using System.Windows.Interactivity;
    using SegmentedToggle = Infragistics.Prototypes.IOS.Model.IOS7.SegmentedToggle;
    using SegmentedToggleItem = Infragistics.Prototypes.IOS.Model.IOS7.SegmentedToggleItem;
    using Control = System.Windows.Controls.Control;
    using FontStyle = System.Windows.FontStyle;
    using ButtonBarItem = Infragistics.Prototypes.IOS.Model.ButtonBarItem;
    using ButtonBarItemEventArgs = Infragistics.Prototypes.IOS.Model.ButtonBarItemEventArgs;
    
    public static partial class BindingsIOS7
    {
        /// <summary>
        /// Cache for the outer group; it stays null until the SegmentedToggleContent getter first
        /// runs, and nothing in this code resets it.
        /// </summary>
        private static DataBindingGroup<SegmentedToggle, ItemsControl> _segmentedToggleContent;

        /// <summary>
        /// Exposes the outer group and builds it lazily, so every caller after the first gets the
        /// same instance.
        /// </summary>
        public static DataBindingGroup<SegmentedToggle, ItemsControl> SegmentedToggleContent
        {
            get
            {
                // The groups are built only while the field is still null.
                if (BindingsIOS7._segmentedToggleContent == null)
                {
                    // Two outer slots: index 0 for Style and index 1 for the Items collection,
                    // both filled at the end of the getter.
                    DataBindingDefinition[] all = new DataBindingDefinition[2];
                    // The field is assigned before any slot is filled, so from here on the null
                    // check no longer triggers a rebuild, even while the slots are still being
                    // populated.
                    BindingsIOS7._segmentedToggleContent = new DataBindingGroup<SegmentedToggle, ItemsControl>(all);
                    // Fourteen per-item slots, indices 0 to 13; each definition below fills
                    // exactly one of them.
                    DataBindingDefinition[] all2 = new DataBindingDefinition[14];
                    // The nested group for one SegmentedToggleItem and its SegmentedControlButton.
                    // It is not stored in a field and is reached only through the Items binding in
                    // all[1].
                    DataBindingGroup<SegmentedToggleItem, SegmentedControlButton> result = new DataBindingGroup<SegmentedToggleItem, SegmentedControlButton>(all2);
                    // One-way Style binding: the item's Style is read as a string while the setter
                    // takes a WPF Style, so the value changes type between the source and target
                    // lambdas. The setter registers the bound property before it assigns it.
                    all2[0] = DataBindingDefinition.SourceToTarget<SegmentedToggleItem, SegmentedControlButton, string, Style>(null, null, (SegmentedToggleItem o, DataEvaluation e) => e.RegisterDependency((Infragistics.Prototypes.Model.Views.Control)o, "Style").Style, (SegmentedControlButton o) => ((FrameworkElement)o).Style, delegate(SegmentedControlButton o, DataEvaluation e, Style v)
                    {
                        ((FrameworkElement)e.RegisterBoundProperty(o, null, "Style")).Style = v;
                    }, null, null);
                    // The item's Text, read through its ButtonBarItem base, becomes the button's
                    // Content; Content is typed object, so the string needs no narrower target
                    // type.
                    all2[1] = DataBindingDefinition.SourceToTarget<SegmentedToggleItem, SegmentedControlButton, string, object>(null, null, (SegmentedToggleItem o, DataEvaluation e) => e.RegisterDependency((ButtonBarItem)o, "Text").Text, (SegmentedControlButton o) => o.Content, delegate(SegmentedControlButton o, DataEvaluation e, object v)
                    {
                        ((ContentControl)e.RegisterBoundProperty(o, null, "Content")).Content = v;
                    }, null, null);
                    // The only two-way slot: selection flows between the item's IsSelected (bool)
                    // and the button's IsChecked (bool?), so a change on the button can be written
                    // back to the model. Both getters and both setters register a dependency on
                    // the property they touch.
                    all2[2] = DataBindingDefinition.TwoWay<SegmentedToggleItem, SegmentedControlButton, bool, bool?>(null, null, (SegmentedToggleItem o, DataEvaluation e) => e.RegisterDependency((ItemBase)o, "IsSelected").IsSelected, (SegmentedControlButton o, DataEvaluation e) => e.RegisterDependency(o, "IsChecked").IsChecked, delegate(SegmentedToggleItem o, DataEvaluation e, bool v)
                    {
                        ((ItemBase)e.RegisterBoundProperty(e.RegisterDependency(o, "IsSelected"), null, "IsSelected")).IsSelected = v;
                    }, delegate(SegmentedControlButton o, DataEvaluation e, bool? v)
                    {
                        ((ToggleButton)e.RegisterBoundProperty(e.RegisterDependency(o, "IsChecked"), null, "IsChecked")).IsChecked = v;
                    }, null, null);
                    // Opacity is a plain double on both sides and is read from the item itself,
                    // not from the parent toggle.
                    all2[3] = DataBindingDefinition.SourceToTarget<SegmentedToggleItem, SegmentedControlButton, double, double>(null, null, (SegmentedToggleItem o, DataEvaluation e) => e.RegisterDependency((Infragistics.Prototypes.Model.Views.Control)o, "Opacity").Opacity, (SegmentedControlButton o) => ((UIElement)o).Opacity, delegate(SegmentedControlButton o, DataEvaluation e, double v)
                    {
                        ((UIElement)e.RegisterBoundProperty(o, null, "Opacity")).Opacity = v;
                    }, null, null);
                    // First of the slots fed by the parent toggle. The condition passed to
                    // Validate tests that the item and its SegmentedToggle are non-null, and it
                    // registers a dependency on the SegmentedToggle link, so moving the item to
                    // another toggle re-runs the slot. The lambda then reads the toggle's FontSize
                    // through its TextItemsControl base.
                    all2[4] = DataBindingDefinition.SourceToTarget<SegmentedToggleItem, SegmentedControlButton, double, double>(null, null, (SegmentedToggleItem o, DataEvaluation e) => e.Validate(o != null && ((SegmentedToggleItem)e.RegisterDependency(o, "SegmentedToggle")).SegmentedToggle != null, o, (SegmentedToggleItem o2, IConvertContext e2) => ((TextItemsControl<ButtonBarItem, ButtonBarItemEventArgs>)e2.RegisterDependency(((SegmentedToggleItem)o2).SegmentedToggle, "FontSize")).FontSize), (SegmentedControlButton o) => o.FontSize, delegate(SegmentedControlButton o, DataEvaluation e, double v)
                    {
                        ((Control)e.RegisterBoundProperty(o, null, "FontSize")).FontSize = v;
                    }, null, null);
                    all2[5] = DataBindingDefinition.SourceToTarget<SegmentedToggleItem, SegmentedControlButton, string, FontFamily>(null, null, (SegmentedToggleItem o, DataEvaluation e) => e.Validate(o != null && ((SegmentedToggleItem)e.RegisterDependency(o, "SegmentedToggle")).SegmentedToggle != null, o, (SegmentedToggleItem o2, IConvertContext e2) => ((TextItemsControl<ButtonBarItem, ButtonBarItemEventArgs>)e2.RegisterDependency(((SegmentedToggleItem)o2).SegmentedToggle, "FontFamily")).FontFamily), (SegmentedControlButton o) => o.FontFamily, delegate(SegmentedControlButton o, DataEvaluation e, FontFamily v)
                    {
                        ((Control)e.RegisterBoundProperty(o, null, "FontFamily")).FontFamily = v;
                    }, null, null);
                    // The parent's FontStyle value drives the button's FontWeight here, and the
                    // next slot uses the same source for the button's FontStyle, so one model
                    // property feeds two WPF properties.
                    all2[6] = DataBindingDefinition.SourceToTarget<SegmentedToggleItem, SegmentedControlButton, Infragistics.Prototypes.Model.Views.Controls.FontStyle, FontWeight>(null, null, (SegmentedToggleItem o, DataEvaluation e) => e.Validate(o != null && ((SegmentedToggleItem)e.RegisterDependency(o, "SegmentedToggle")).SegmentedToggle != null, o, (SegmentedToggleItem o2, IConvertContext e2) => ((TextItemsControl<ButtonBarItem, ButtonBarItemEventArgs>)e2.RegisterDependency(((SegmentedToggleItem)o2).SegmentedToggle, "FontStyle")).FontStyle), (SegmentedControlButton o) => o.FontWeight, delegate(SegmentedControlButton o, DataEvaluation e, FontWeight v)
                    {
                        ((Control)e.RegisterBoundProperty(o, null, "FontWeight")).FontWeight = v;
                    }, null, null);
                    all2[7] = DataBindingDefinition.SourceToTarget<SegmentedToggleItem, SegmentedControlButton, Infragistics.Prototypes.Model.Views.Controls.FontStyle, FontStyle>(null, null, (SegmentedToggleItem o, DataEvaluation e) => e.Validate(o != null && ((SegmentedToggleItem)e.RegisterDependency(o, "SegmentedToggle")).SegmentedToggle != null, o, (SegmentedToggleItem o2, IConvertContext e2) => ((TextItemsControl<ButtonBarItem, ButtonBarItemEventArgs>)e2.RegisterDependency(((SegmentedToggleItem)o2).SegmentedToggle, "FontStyle")).FontStyle), (SegmentedControlButton o) => o.FontStyle, delegate(SegmentedControlButton o, DataEvaluation e, FontStyle v)
                    {
                        ((Control)e.RegisterBoundProperty(o, null, "FontStyle")).FontStyle = v;
                    }, null, null);
                    // This slot and the next three map the parent's Color properties to Brush
                    // targets. SelectedBackground feeds Foreground here and Background feeds
                    // SelectedForeground; after that, SelectedBackground and Background feed the
                    // targets of the same name.
                    all2[8] = DataBindingDefinition.SourceToTarget<SegmentedToggleItem, SegmentedControlButton, Color, Brush>(null, null, (SegmentedToggleItem o, DataEvaluation e) => e.Validate(o != null && ((SegmentedToggleItem)e.RegisterDependency(o, "SegmentedToggle")).SegmentedToggle != null, o, (SegmentedToggleItem o2, IConvertContext e2) => e2.RegisterDependency(((SegmentedToggleItem)o2).SegmentedToggle, "SelectedBackground").SelectedBackground), (SegmentedControlButton o) => o.Foreground, delegate(SegmentedControlButton o, DataEvaluation e, Brush v)
                    {
                        ((Control)e.RegisterBoundProperty(o, null, "Foreground")).Foreground = v;
                    }, null, null);
                    all2[9] = DataBindingDefinition.SourceToTarget<SegmentedToggleItem, SegmentedControlButton, Color, Brush>(null, null, (SegmentedToggleItem o, DataEvaluation e) => e.Validate(o != null && ((SegmentedToggleItem)e.RegisterDependency(o, "SegmentedToggle")).SegmentedToggle != null, o, (SegmentedToggleItem o2, IConvertContext e2) => e2.RegisterDependency(((SegmentedToggleItem)o2).SegmentedToggle, "Background").Background), (SegmentedControlButton o) => o.SelectedForeground, delegate(SegmentedControlButton o, DataEvaluation e, Brush v)
                    {
                        // SelectedForeground is assigned without a cast, unlike the inherited
                        // Control properties set in the slots above.
                        e.RegisterBoundProperty(o, null, "SelectedForeground").SelectedForeground = v;
                    }, null, null);
                    all2[10] = DataBindingDefinition.SourceToTarget<SegmentedToggleItem, SegmentedControlButton, Color, Brush>(null, null, (SegmentedToggleItem o, DataEvaluation e) => e.Validate(o != null && ((SegmentedToggleItem)e.RegisterDependency(o, "SegmentedToggle")).SegmentedToggle != null, o, (SegmentedToggleItem o2, IConvertContext e2) => e2.RegisterDependency(((SegmentedToggleItem)o2).SegmentedToggle, "SelectedBackground").SelectedBackground), (SegmentedControlButton o) => o.SelectedBackground, delegate(SegmentedControlButton o, DataEvaluation e, Brush v)
                    {
                        e.RegisterBoundProperty(o, null, "SelectedBackground").SelectedBackground = v;
                    }, null, null);
                    all2[11] = DataBindingDefinition.SourceToTarget<SegmentedToggleItem, SegmentedControlButton, Color, Brush>(null, null, (SegmentedToggleItem o, DataEvaluation e) => e.Validate(o != null && ((SegmentedToggleItem)e.RegisterDependency(o, "SegmentedToggle")).SegmentedToggle != null, o, (SegmentedToggleItem o2, IConvertContext e2) => e2.RegisterDependency(((SegmentedToggleItem)o2).SegmentedToggle, "Background").Background), (SegmentedControlButton o) => ((Control)o).Background, delegate(SegmentedControlButton o, DataEvaluation e, Brush v)
                    {
                        ((Control)e.RegisterBoundProperty(o, null, "Background")).Background = v;
                    }, null, null);
                    // The icon path depends on two sources: the item's own Icon and its toggle's
                    // ContentType. A change to either one recomputes PathData. This slot uses the
                    // same Validate guard as the font and colour slots.
                    all2[12] = DataBindingDefinition.SourceToTarget<SegmentedToggleItem, SegmentedControlButton, string, string>(null, null, delegate(SegmentedToggleItem o, DataEvaluation e)
                    {
                        // Icon is read, and its dependency registered, before the Validate call;
                        // the value is captured by the lambda below.
                        var icon = e.RegisterDependency(o, "Icon").Icon;
                        // GetSegmentedControlItemIcon combines the item's icon with the parent's
                        // ContentType, and its result becomes the button's PathData.
                        return e.Validate(o != null && ((SegmentedToggleItem)e.RegisterDependency(o, "SegmentedToggle")).SegmentedToggle != null, o, (SegmentedToggleItem o2, IConvertContext e2) => BindingsIOS7.GetSegmentedControlItemIcon(icon, e2.RegisterDependency(((SegmentedToggleItem)o2).SegmentedToggle, "ContentType").ContentType));
                    }, (SegmentedControlButton o) => o.PathData, delegate(SegmentedControlButton o, DataEvaluation e, string v)
                    {
                        e.RegisterBoundProperty(o, null, "PathData").PathData = v;
                    }, null, null);
                    // ContentType is also copied onto the button unchanged, next to the PathData
                    // derived from it in the previous slot.
                    all2[13] = DataBindingDefinition.SourceToTarget<SegmentedToggleItem, SegmentedControlButton, SegmentedToggleContentType, SegmentedToggleContentType>(null, null, (SegmentedToggleItem o, DataEvaluation e) => e.Validate(o != null && ((SegmentedToggleItem)e.RegisterDependency(o, "SegmentedToggle")).SegmentedToggle != null, o, (SegmentedToggleItem o2, IConvertContext e2) => e2.RegisterDependency(((SegmentedToggleItem)o2).SegmentedToggle, "ContentType").ContentType), (SegmentedControlButton o) => o.ContentType, delegate(SegmentedControlButton o, DataEvaluation e, SegmentedToggleContentType v)
                    {
                        e.RegisterBoundProperty(o, null, "ContentType").ContentType = v;
                    }, null, null);
                    // Outer slot 0 sends the toggle's Style string to the ItemsControl's Style,
                    // the same way item slot 0 does for each button.
                    all[0] = DataBindingDefinition.SourceToTarget<SegmentedToggle, ItemsControl, string, Style>(null, null, (SegmentedToggle o, DataEvaluation e) => e.RegisterDependency((Infragistics.Prototypes.Model.Views.Control)o, "Style").Style, (ItemsControl o) => ((FrameworkElement)o).Style, delegate(ItemsControl o, DataEvaluation e, Style v)
                    {
                        ((FrameworkElement)e.RegisterBoundProperty(o, null, "Style")).Style = v;
                    }, null, null);
                    // Outer slot 1 pairs the toggle's Items, read as an IEnumerable, with the
                    // ItemsControl's Items, accessed as an IList. It passes the nested group, so
                    // each item and button pair is bound with the fourteen definitions above. Both
                    // Items properties are registered as dependencies.
                    all[1] = DataBindingDefinition.SourceItems<SegmentedToggle, ItemsControl>((SegmentedToggle o, DataEvaluation e) => (IEnumerable)e.RegisterDependency(o, "Items").Items, (ItemsControl o, DataEvaluation e) => (IList)e.RegisterBoundProperty(e.RegisterDependency(o, "Items"), null, "Items").Items, result, null);
                }
                // Returns the cached group, whether it was built on this call or on an earlier
                // one.
                return BindingsIOS7._segmentedToggleContent;
            }
        }
    }
}
