/*
 * Builds and caches the binding group that maps a model Menu onto a XamMenu control. Menu-level
 * definitions cover style, items, foreground, background and font properties. Each reads the model
 * through e.RegisterDependency and writes the control through e.RegisterBoundProperty. One shared
 * MenuItem-to-XamMenuItem group binds the items, both at the menu level and inside each item; it
 * maps Text to Header and recurses into child items. Everything is created on the first read of
 * MenuContent and returned from the cache after that.
 */
#pragma warning disable
//Suppressing all warnings because this is a generated file.

using System.Windows;
using System.Windows.Media;
using Infragistics.Models.Data.Bindings;
using Infragistics.Models.Data.Bindings.Evaluation;
using M = Infragistics.Prototypes.Model.Views.Controls;
using C = Infragistics.Controls.Menus;
using C2 = Infragistics.Prototypes.Controls;

namespace Infragistics.Prototypes.Controls.Views.Bindings
{
    /// <summary>
    /// A static helper class that provides <see cref="DataBindingGroup&lt;TModel, TView&gt;"/> instances for
    /// binding various properties on Infragistics.Controls.Menus.XamMenu to properties on Infragistics.Prototypes.Model.Views.Controls.Menu.
    /// </summary>
    public static partial class ControlBindings
    {
        /// <summary>
        /// Null until the first read of MenuContent; it is set only once the whole tree of
        /// definitions exists.
        /// </summary>
        private static DataBindingGroup<M.Menu,C.XamMenu> _menuContent;
        
        /// <summary>
        /// Gets the binding group for Infragistics.Controls.Menus.XamMenu's Content.
        /// Binds the following properties to those of Infragistics.Prototypes.Model.Views.Controls.Menu,
        /// as defined below:
        /// 
        /// <list type="bullet">
        /// <item><term>&lt;Node Source="Items.Header" Target="Items.Header"></term></item>
        /// <item><term>&lt;Node Source="Items" Target="Items"></term></item>
        /// <item><term>&lt;Node Source="Style" Target="Style"></term></item>
        /// <item><term>&lt;Node Source="Items" Target="Items"></term></item>
        /// <item><term>&lt;Node Source="Foreground" Target="Foreground"></term></item>
        /// <item><term>&lt;Node Source="Background" Target="Background"></term></item>
        /// <item><term>&lt;Node Source="FontSize" Target="FontSize"></term></item>
        /// <item><term>&lt;Node Source="FontFamily" Target="FontFamily"></term></item>
        /// <item><term>&lt;Node Source="FontStyle" Target="FontWeight"></term></item>
        /// <item><term>&lt;Node Source="FontStyle" Target="FontStyle"></term></item>
        /// </list>
        /// </summary>
        public static DataBindingGroup<M.Menu,C.XamMenu> MenuContent
        {
            get
            {
                // The whole definition tree, item group included, is built in one pass inside this
                // branch.
                if (_menuContent == null)
                {
                    // The item-level array has two slots. Slot 0 maps the model item's Text to the
                    // XamMenuItem Header, and slot 1 binds the item's own Items collection to the
                    // control's Items.
                    var itemBindings = new DataBindingDefinition[2];
                    // itemContent must exist before itemBindings[1] is built, because that
                    // definition passes itemContent as the group for child items. This
                    // self-reference makes submenus of any depth use the same two definitions.
                    var itemContent = new DataBindingGroup<M.MenuItem,C.XamMenuItem>(itemBindings);

                    // <Node Source="Items.Header" Target="Items.Header">
                    itemBindings[0] = DataBindingDefinition.SourceToTarget(
                        default(M.MenuItem),
                        default(C.XamMenuItem),
                        (o, e) => e.RegisterDependency(o, "Text").Text,
                        o => o.Header,
                        (o, e, v) => e.RegisterBoundProperty(o, null, "Header").Header = v,
                        null,
                        null);

                    // <Node Source="Items" Target="Items">
                    itemBindings[1] = DataBindingDefinition.SourceItems<M.MenuItem,C.XamMenuItem>(
                        (o, e) => e.RegisterDependency(o, "Items").Items,
                        (o, e) => e.RegisterBoundProperty(e.RegisterDependency(o, "Items"), null, "Items").Items,
                        itemContent,
                        null);

                    // Eight menu-level definitions. The Items entry reuses itemContent, so
                    // top-level items and nested items share one group. The typed default
                    // arguments only let the compiler infer the model and control types.
                    var bindings = new DataBindingDefinition[ ] 
                    {
                        // <Node Source="Style" Target="Style">
                        DataBindingDefinition.SourceToTarget(
                            default(M.Menu),
                            default(C.XamMenu),
                            (o, e) => e.RegisterDependency(o, "Style").Style,
                            o => o.Style,
                            (o, e, v) => e.RegisterBoundProperty(o, null, "Style").Style = v,
                            null,
                            null),

                        // <Node Source="Items" Target="Items">
                        DataBindingDefinition.SourceItems<M.Menu,C.XamMenu>(
                            (o, e) => e.RegisterDependency(o, "Items").Items,
                            (o, e) => e.RegisterBoundProperty(e.RegisterDependency(o, "Items"), null, "Items").Items,
                            itemContent,
                            null),

                        // <Node Source="Foreground" Target="Foreground">
                        DataBindingDefinition.SourceToTarget(
                            default(M.Menu),
                            default(C.XamMenu),
                            (o, e) => e.RegisterDependency(o, "Foreground").Foreground,
                            o => o.Foreground,
                            (o, e, v) => e.RegisterBoundProperty(o, null, "Foreground").Foreground = v,
                            null,
                            null),

                        // <Node Source="Background" Target="Background">
                        DataBindingDefinition.SourceToTarget(
                            default(M.Menu),
                            default(C.XamMenu),
                            (o, e) => e.RegisterDependency(o, "Background").Background,
                            o => o.Background,
                            (o, e, v) => e.RegisterBoundProperty(o, null, "Background").Background = v,
                            null,
                            null),

                        // <Node Source="FontSize" Target="FontSize">
                        DataBindingDefinition.SourceToTarget(
                            default(M.Menu),
                            default(C.XamMenu),
                            (o, e) => e.RegisterDependency(o, "FontSize").FontSize,
                            o => o.FontSize,
                            (o, e, v) => e.RegisterBoundProperty(o, null, "FontSize").FontSize = v,
                            null,
                            null),

                        // <Node Source="FontFamily" Target="FontFamily">
                        DataBindingDefinition.SourceToTarget(
                            default(M.Menu),
                            default(C.XamMenu),
                            (o, e) => e.RegisterDependency(o, "FontFamily").FontFamily,
                            o => o.FontFamily,
                            (o, e, v) => e.RegisterBoundProperty(o, null, "FontFamily").FontFamily = v,
                            null,
                            null),

                        // <Node Source="FontStyle" Target="FontWeight">
                        DataBindingDefinition.SourceToTarget(
                            default(M.Menu),
                            default(C.XamMenu),
                            (o, e) => e.RegisterDependency(o, "FontStyle").FontStyle,
                            o => o.FontWeight,
                            (o, e, v) => e.RegisterBoundProperty(o, null, "FontWeight").FontWeight = v,
                            null,
                            null),

                        // <Node Source="FontStyle" Target="FontStyle">
                        DataBindingDefinition.SourceToTarget(
                            default(M.Menu),
                            default(C.XamMenu),
                            (o, e) => e.RegisterDependency(o, "FontStyle").FontStyle,
                            o => o.FontStyle,
                            (o, e, v) => e.RegisterBoundProperty(o, null, "FontStyle").FontStyle = v,
                            null,
                            null),							
                    };
                    // The field is assigned only after both arrays are complete, so a non-null
                    // cache always holds finished definitions.
                    _menuContent = new DataBindingGroup<M.Menu,C.XamMenu>(bindings);
                }
                // Later reads skip the branch and return this same instance.
                return _menuContent;
            }
        }

    }
}
#pragma warning restore
