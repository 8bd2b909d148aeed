/*
 * Builds, on first request, default one-way bindings that carry values from IOS7 prototype model
 * objects (Badge, IconButton, ActivityIndicator) onto their design-time controls. Each public
 * property checks its private static field. When the field is empty, the property allocates an
 * array of binding definitions, wraps it in a typed binding group, stores that group and then
 * fills each slot. Each definition pairs a model getter, which registers the model property it
 * reads, with a control getter and a control setter, which registers the control property it
 * writes. Later calls return the stored group without rebuilding it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Infragistics;
using Infragistics.Controls.Menus.Primitives;
using Infragistics.Controls.Layouts.Primitives;
using Infragistics.Shared;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Bindings;
using Infragistics.Prototypes;
using Infragistics.Prototypes.Model.Views;
namespace Infragistics.Prototypes.IOS.Design
{
    /// <summary>
    /// Contains default data bindings for the types in the Prototypes.IOS&lt;IOS7&gt; namespace
    /// </summary>
    public static partial class BindingsIOS7
    {
        
        /// <summary>
        /// Cached Badge binding group; it stays null until BadgeContent is first read, and it is
        /// never reset afterwards.
        /// </summary>
        private static DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.Badge, Infragistics.Prototypes.IOS.Design.Controls.Badge> _badgeContent;
        
        /// <summary>
        /// Cached IconButton binding group. Its target is the generic ReplaceableContentControl
        /// rather than a dedicated control type.
        /// </summary>
        private static DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.IconButton, Infragistics.Prototypes.Controls.ReplaceableContentControl> _iconButtonContent;
        
        /// <summary>
        /// Cached ActivityIndicator binding group, filled lazily by ActivityIndicatorContent.
        /// </summary>
        private static DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.ActivityIndicator, Infragistics.Prototypes.IOS.Design.Controls.ActivityIndicator> _activityIndicatorContent;
        
        /// <summary>
        /// Defines the bindings for the Badge type
        /// </summary>
        public static DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.Badge, Infragistics.Prototypes.IOS.Design.Controls.Badge> BadgeContent
        {
            // Builds the nine Badge definitions once and reuses them on later reads.
            get
            {
                // The null field is the only marker that the group has not been built yet.
                if ((BindingsIOS7._badgeContent == null))
                {
                    // The array size must match the highest index filled below plus one. Adding a
                    // binding means growing this count, or the new slot's assignment throws.
                    DataBindingDefinition[] defs = new DataBindingDefinition[9];
                    // The group is created around the array and stored in the field before the
                    // slots are filled, so the slots written below go into the same array the
                    // constructor received.
                    BindingsIOS7._badgeContent = new DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.Badge, Infragistics.Prototypes.IOS.Design.Controls.Badge>(defs);
                    // The third and fourth type arguments are the model value type and the control
                    // value type; here a string style name on the model feeds a WPF Style. The
                    // lambdas themselves convert nothing, they only read and assign. The "Style"
                    // names passed to RegisterDependency and RegisterBoundProperty must match the
                    // properties the lambdas touch.
                    defs[0] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.IOS7.Badge, Infragistics.Prototypes.IOS.Design.Controls.Badge, string, System.Windows.Style>(
                                null, 
                                null, 
                                (o, e) => ((Infragistics.Prototypes.Model.Views.Control)e.RegisterDependency(o, "Style")).Style, 
                                o => ((System.Windows.Controls.Control)o).Style, 
                                (o, e, v) => ((System.Windows.Controls.Control)e.RegisterBoundProperty(o, null, "Style")).Style = v);
                    // The model getter casts the registered object to Button to read Text, and the
                    // setter writes it into Content. Content, ResourceKey and Fill are reached on
                    // the target without a cast; the other control properties go through a cast to
                    // System.Windows.Controls.Control.
                    defs[1] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.IOS7.Badge, Infragistics.Prototypes.IOS.Design.Controls.Badge, string, object>(
                                null, 
                                null, 
                                (o, e) => ((Infragistics.Prototypes.Model.Views.Controls.Button)e.RegisterDependency(o, "Text")).Text, 
                                o => o.Content, 
                                (o, e, v) => e.RegisterBoundProperty(o, null, "Content").Content = v);
                    // A model Color becomes a control Brush, so the value types on the two sides
                    // differ.
                    defs[2] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.IOS7.Badge, Infragistics.Prototypes.IOS.Design.Controls.Badge, System.Windows.Media.Color, System.Windows.Media.Brush>(
                                null, 
                                null, 
                                (o, e) => ((Infragistics.Prototypes.Model.Views.Controls.Text)e.RegisterDependency(o, "Foreground")).Foreground, 
                                o => ((System.Windows.Controls.Control)o).Foreground, 
                                (o, e, v) => ((System.Windows.Controls.Control)e.RegisterBoundProperty(o, null, "Foreground")).Foreground = v);
                    // The same Color-to-Brush pairing as Foreground, but here the model object is
                    // read as a Button instead of a Text.
                    defs[3] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.IOS7.Badge, Infragistics.Prototypes.IOS.Design.Controls.Badge, System.Windows.Media.Color, System.Windows.Media.Brush>(
                                null, 
                                null, 
                                (o, e) => ((Infragistics.Prototypes.Model.Views.Controls.Button)e.RegisterDependency(o, "Background")).Background, 
                                o => ((System.Windows.Controls.Control)o).Background, 
                                (o, e, v) => ((System.Windows.Controls.Control)e.RegisterBoundProperty(o, null, "Background")).Background = v);
                    // A double passes to a double, the only pairing in this group whose two value
                    // types are the same.
                    defs[4] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.IOS7.Badge, Infragistics.Prototypes.IOS.Design.Controls.Badge, double, double>(
                                null, 
                                null, 
                                (o, e) => ((Infragistics.Prototypes.Model.Views.Controls.Text)e.RegisterDependency(o, "FontSize")).FontSize, 
                                o => ((System.Windows.Controls.Control)o).FontSize, 
                                (o, e, v) => ((System.Windows.Controls.Control)e.RegisterBoundProperty(o, null, "FontSize")).FontSize = v);
                    // A string font name on the model feeds a WPF FontFamily.
                    defs[5] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.IOS7.Badge, Infragistics.Prototypes.IOS.Design.Controls.Badge, string, System.Windows.Media.FontFamily>(
                                null, 
                                null, 
                                (o, e) => ((Infragistics.Prototypes.Model.Views.Controls.Text)e.RegisterDependency(o, "FontFamily")).FontFamily, 
                                o => ((System.Windows.Controls.Control)o).FontFamily, 
                                (o, e, v) => ((System.Windows.Controls.Control)e.RegisterBoundProperty(o, null, "FontFamily")).FontFamily = v);
                    // This definition reads the model's FontStyle but writes the control's
                    // FontWeight. Together with the next slot, one model value drives two control
                    // properties, so a change to FontStyle reaches both.
                    defs[6] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.IOS7.Badge, Infragistics.Prototypes.IOS.Design.Controls.Badge, Infragistics.Prototypes.Model.Views.Controls.FontStyle, System.Windows.FontWeight>(
                                null, 
                                null, 
                                (o, e) => ((Infragistics.Prototypes.Model.Views.Controls.Text)e.RegisterDependency(o, "FontStyle")).FontStyle, 
                                o => ((System.Windows.Controls.Control)o).FontWeight, 
                                (o, e, v) => ((System.Windows.Controls.Control)e.RegisterBoundProperty(o, null, "FontWeight")).FontWeight = v);
                    // The second consumer of the model FontStyle, which writes the control's
                    // FontStyle.
                    defs[7] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.IOS7.Badge, Infragistics.Prototypes.IOS.Design.Controls.Badge, Infragistics.Prototypes.Model.Views.Controls.FontStyle, System.Windows.FontStyle>(
                                null, 
                                null, 
                                (o, e) => ((Infragistics.Prototypes.Model.Views.Controls.Text)e.RegisterDependency(o, "FontStyle")).FontStyle, 
                                o => ((System.Windows.Controls.Control)o).FontStyle, 
                                (o, e, v) => ((System.Windows.Controls.Control)e.RegisterBoundProperty(o, null, "FontStyle")).FontStyle = v);
                    // The resource key is computed rather than copied: the dependency is
                    // registered on "Type", and its value goes through the static
                    // Badge.GetResourceKey. A change to Type therefore yields a new key for
                    // ResourceKey.
                    defs[8] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.IOS7.Badge, Infragistics.Prototypes.IOS.Design.Controls.Badge, string, string>(
                                null, 
                                null, 
                                (o, e) => Infragistics.Prototypes.IOS.Model.IOS7.Badge.GetResourceKey(((Infragistics.Prototypes.IOS.Model.Badge)e.RegisterDependency(o, "Type")).Type), 
                                o => o.ResourceKey, 
                                (o, e, v) => e.RegisterBoundProperty(o, null, "ResourceKey").ResourceKey = v);
                }
                // Returns the cached group, whether it was built on this call or an earlier one.
                return BindingsIOS7._badgeContent;
            }
        }
        
        /// <summary>
        /// Defines the bindings for the IconButton type
        /// </summary>
        public static DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.IconButton, Infragistics.Prototypes.Controls.ReplaceableContentControl> IconButtonContent
        {
            // Lazily builds the two IconButton definitions.
            get
            {
                // As with Badge, only a null field triggers construction.
                if ((BindingsIOS7._iconButtonContent == null))
                {
                    // Two slots, matching defs[0] and defs[1] below.
                    DataBindingDefinition[] defs = new DataBindingDefinition[2];
                    BindingsIOS7._iconButtonContent = new DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.IconButton, Infragistics.Prototypes.Controls.ReplaceableContentControl>(defs);
                    // The same Style binding as the Badge group, retyped for
                    // ReplaceableContentControl.
                    defs[0] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.IOS7.IconButton, Infragistics.Prototypes.Controls.ReplaceableContentControl, string, System.Windows.Style>(
                                null, 
                                null, 
                                (o, e) => ((Infragistics.Prototypes.Model.Views.Control)e.RegisterDependency(o, "Style")).Style, 
                                o => ((System.Windows.Controls.Control)o).Style, 
                                (o, e, v) => ((System.Windows.Controls.Control)e.RegisterBoundProperty(o, null, "Style")).Style = v);
                    // ButtonType, not a property named like the target, is the registered
                    // dependency; IconButton.GetResourceKey maps it to the string stored in
                    // ResourceKey.
                    defs[1] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.IOS7.IconButton, Infragistics.Prototypes.Controls.ReplaceableContentControl, string, string>(
                                null, 
                                null, 
                                (o, e) => Infragistics.Prototypes.IOS.Model.IOS7.IconButton.GetResourceKey(((Infragistics.Prototypes.IOS.Model.IconButton)e.RegisterDependency(o, "ButtonType")).ButtonType), 
                                o => o.ResourceKey, 
                                (o, e, v) => e.RegisterBoundProperty(o, null, "ResourceKey").ResourceKey = v);
                }
                // Returns the stored IconButton group.
                return BindingsIOS7._iconButtonContent;
            }
        }
        
        /// <summary>
        /// Defines the bindings for the ActivityIndicator type
        /// </summary>
        public static DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.ActivityIndicator, Infragistics.Prototypes.IOS.Design.Controls.ActivityIndicator> ActivityIndicatorContent
        {
            // Lazily builds the two ActivityIndicator definitions.
            get
            {
                // A null field means the group has not been created yet.
                if ((BindingsIOS7._activityIndicatorContent == null))
                {
                    // Two slots, one for Style and one for Fill.
                    DataBindingDefinition[] defs = new DataBindingDefinition[2];
                    BindingsIOS7._activityIndicatorContent = new DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.ActivityIndicator, Infragistics.Prototypes.IOS.Design.Controls.ActivityIndicator>(defs);
                    // The Style binding follows the same shape as in the other two groups.
                    defs[0] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.IOS7.ActivityIndicator, Infragistics.Prototypes.IOS.Design.Controls.ActivityIndicator, string, System.Windows.Style>(
                                null, 
                                null, 
                                (o, e) => ((Infragistics.Prototypes.Model.Views.Control)e.RegisterDependency(o, "Style")).Style, 
                                o => ((System.Windows.Controls.Control)o).Style, 
                                (o, e, v) => ((System.Windows.Controls.Control)e.RegisterBoundProperty(o, null, "Style")).Style = v);
                    // The model Fill is a Color while the control Fill is a Brush; the model side
                    // is read through the Infragistics.Prototypes.IOS.Model.ActivityIndicator
                    // type.
                    defs[1] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.IOS7.ActivityIndicator, Infragistics.Prototypes.IOS.Design.Controls.ActivityIndicator, System.Windows.Media.Color, System.Windows.Media.Brush>(
                                null, 
                                null, 
                                (o, e) => ((Infragistics.Prototypes.IOS.Model.ActivityIndicator)e.RegisterDependency(o, "Fill")).Fill, 
                                o => o.Fill, 
                                (o, e, v) => e.RegisterBoundProperty(o, null, "Fill").Fill = v);
                }
                // Returns the cached ActivityIndicator group.
                return BindingsIOS7._activityIndicatorContent;
            }
        }
    }
}
