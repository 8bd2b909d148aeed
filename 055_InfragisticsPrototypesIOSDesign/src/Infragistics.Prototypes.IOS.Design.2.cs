/*
 * Declares lazily built, cached binding groups that carry properties of iOS prototype model
 * objects onto WPF design controls. Each group wraps an array of source-to-target definitions. In
 * each definition the first lambda reads a model property while registering the named dependency
 * on the model, the second reads the target's current value, and the third writes a value while
 * registering the named bound property on the target. A group is built the first time its property
 * is read and kept in a static field, so later reads return that same instance. Badge models feed
 * a Badge control through ten definitions, and IconButton models feed a ReplaceableContentControl
 * through two.
 */
namespace Infragistics.Prototypes.IOS.Design
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Interactivity;
    using System.Windows.Media;

    public static partial class Bindings
    {
        /// <summary>
        /// Badge group: the model's style, text, colours, font settings, type and corner radius
        /// drive the matching properties of the Badge control.
        /// </summary>
        public static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.Badge, Infragistics.Prototypes.IOS.Design.Controls.Badge> BadgeContent
        {
            get
            {
                // The field is null only until the first read; after that the stored group is
                // returned and no definitions are rebuilt.
                if ((_badgeContent == null))
                {
                    // One slot per definition below; the length must stay at the highest index
                    // assigned plus one, or the last assignment throws IndexOutOfRangeException.
                    Infragistics.Models.Data.Bindings.DataBindingDefinition[] bindings = new Infragistics.Models.Data.Bindings.DataBindingDefinition[10];
                    _badgeContent = new Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.Badge, Infragistics.Prototypes.IOS.Design.Controls.Badge>(bindings);
                    // Pairs a string source with a WPF Style target, so source and target values
                    // are not the same type.
                    bindings[0] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.Badge, Infragistics.Prototypes.IOS.Design.Controls.Badge, string, System.Windows.Style>(null, null, (o, e) => ((Infragistics.Prototypes.Model.Views.Control)(e.RegisterDependency<Infragistics.Prototypes.IOS.Model.Badge>(o, "Style"))).Style, o => o.Style, (o, e, v) => ((System.Windows.FrameworkElement)(e.RegisterBoundProperty<Infragistics.Prototypes.IOS.Design.Controls.Badge>(o, null, "Style"))).Style = v, null, null);
                    // The model's Text, read after casting the model to Button, becomes the
                    // control's Content object.
                    bindings[1] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.Badge, Infragistics.Prototypes.IOS.Design.Controls.Badge, string, object>(null, null, (o, e) => ((Infragistics.Prototypes.Model.Views.Controls.Button)(e.RegisterDependency<Infragistics.Prototypes.IOS.Model.Badge>(o, "Text"))).Text, o => o.Content, (o, e, v) => e.RegisterBoundProperty<Infragistics.Prototypes.IOS.Design.Controls.Badge>(o, null, "Content").Content = v, null, null);
                    // Foreground is typed as a Color on the source side and a Brush on the target
                    // side; the read casts the model to Text and the write casts the control to
                    // Control.
                    bindings[2] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.Badge, Infragistics.Prototypes.IOS.Design.Controls.Badge, System.Windows.Media.Color, System.Windows.Media.Brush>(null, null, (o, e) => ((Infragistics.Prototypes.Model.Views.Controls.Text)(e.RegisterDependency<Infragistics.Prototypes.IOS.Model.Badge>(o, "Foreground"))).Foreground, o => o.Foreground, (o, e, v) => ((System.Windows.Controls.Control)(e.RegisterBoundProperty<Infragistics.Prototypes.IOS.Design.Controls.Badge>(o, null, "Foreground"))).Foreground = v, null, null);
                    // Same shape as Foreground, except the model is cast to Button to read
                    // Background.
                    bindings[3] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.Badge, Infragistics.Prototypes.IOS.Design.Controls.Badge, System.Windows.Media.Color, System.Windows.Media.Brush>(null, null, (o, e) => ((Infragistics.Prototypes.Model.Views.Controls.Button)(e.RegisterDependency<Infragistics.Prototypes.IOS.Model.Badge>(o, "Background"))).Background, o => o.Background, (o, e, v) => ((System.Windows.Controls.Control)(e.RegisterBoundProperty<Infragistics.Prototypes.IOS.Design.Controls.Badge>(o, null, "Background"))).Background = v, null, null);
                    // One of three definitions whose source and target types match, here double to
                    // double.
                    bindings[4] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.Badge, Infragistics.Prototypes.IOS.Design.Controls.Badge, double, double>(null, null, (o, e) => ((Infragistics.Prototypes.Model.Views.Controls.Text)(e.RegisterDependency<Infragistics.Prototypes.IOS.Model.Badge>(o, "FontSize"))).FontSize, o => o.FontSize, (o, e, v) => ((System.Windows.Controls.Control)(e.RegisterBoundProperty<Infragistics.Prototypes.IOS.Design.Controls.Badge>(o, null, "FontSize"))).FontSize = v, null, null);
                    // A string source feeds the control's FontFamily.
                    bindings[5] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.Badge, Infragistics.Prototypes.IOS.Design.Controls.Badge, string, System.Windows.Media.FontFamily>(null, null, (o, e) => ((Infragistics.Prototypes.Model.Views.Controls.Text)(e.RegisterDependency<Infragistics.Prototypes.IOS.Model.Badge>(o, "FontFamily"))).FontFamily, o => o.FontFamily, (o, e, v) => ((System.Windows.Controls.Control)(e.RegisterBoundProperty<Infragistics.Prototypes.IOS.Design.Controls.Badge>(o, null, "FontFamily"))).FontFamily = v, null, null);
                    // The model's FontStyle drives FontWeight here and FontStyle in the next
                    // definition, so one change to it updates two control properties.
                    bindings[6] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.Badge, Infragistics.Prototypes.IOS.Design.Controls.Badge, Infragistics.Prototypes.Model.Views.Controls.FontStyle, System.Windows.FontWeight>(null, null, (o, e) => ((Infragistics.Prototypes.Model.Views.Controls.Text)(e.RegisterDependency<Infragistics.Prototypes.IOS.Model.Badge>(o, "FontStyle"))).FontStyle, o => o.FontWeight, (o, e, v) => ((System.Windows.Controls.Control)(e.RegisterBoundProperty<Infragistics.Prototypes.IOS.Design.Controls.Badge>(o, null, "FontWeight"))).FontWeight = v, null, null);
                    // Registers the same "FontStyle" dependency as the previous entry but writes
                    // the WPF FontStyle instead of FontWeight.
                    bindings[7] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.Badge, Infragistics.Prototypes.IOS.Design.Controls.Badge, Infragistics.Prototypes.Model.Views.Controls.FontStyle, System.Windows.FontStyle>(null, null, (o, e) => ((Infragistics.Prototypes.Model.Views.Controls.Text)(e.RegisterDependency<Infragistics.Prototypes.IOS.Model.Badge>(o, "FontStyle"))).FontStyle, o => o.FontStyle, (o, e, v) => ((System.Windows.Controls.Control)(e.RegisterBoundProperty<Infragistics.Prototypes.IOS.Design.Controls.Badge>(o, null, "FontStyle"))).FontStyle = v, null, null);
                    // The model's Type is read straight off the Badge model, with no cast, and
                    // written unchanged as the control's ResourceKey.
                    bindings[8] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.Badge, Infragistics.Prototypes.IOS.Design.Controls.Badge, string, string>(null, null, (o, e) => e.RegisterDependency<Infragistics.Prototypes.IOS.Model.Badge>(o, "Type").Type, o => o.ResourceKey, (o, e, v) => e.RegisterBoundProperty<Infragistics.Prototypes.IOS.Design.Controls.Badge>(o, null, "ResourceKey").ResourceKey = v, null, null);
                    // Corner radius is an attached property, so it is read and set through
                    // ViewsControlAttachedProperties, and that class is passed as the owner type
                    // when registering, where every other entry passes null.
                    bindings[9] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.Badge, Infragistics.Prototypes.IOS.Design.Controls.Badge, System.Windows.CornerRadius, System.Windows.CornerRadius>(null, null, (o, e) => ((Infragistics.Prototypes.Model.Views.Controls.Button)(e.RegisterDependency<Infragistics.Prototypes.IOS.Model.Badge>(o, "CornerRadius"))).CornerRadius, o => Infragistics.Prototypes.Controls.Design.Commons.ViewsControlAttachedProperties.GetCornerRadius(o), (o, e, v) => Infragistics.Prototypes.Controls.Design.Commons.ViewsControlAttachedProperties.SetCornerRadius(e.RegisterBoundProperty<Infragistics.Prototypes.IOS.Design.Controls.Badge>(o, typeof(Infragistics.Prototypes.Controls.Design.Commons.ViewsControlAttachedProperties), "CornerRadius"), v), null, null);
                }
                // Each read after the first returns the instance built on the first.
                return _badgeContent;
            }
        }
        
        /// <summary>
        /// Icon button group: only the style and a resource key flow to the
        /// ReplaceableContentControl.
        /// </summary>
        public static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.IconButton, Infragistics.Prototypes.Controls.ReplaceableContentControl> IconButtonContent
        {
            get
            {
                // Built on the first read only, as with the badge group.
                if ((_iconButtonContent == null))
                {
                    // Two slots, matching indices 0 and 1 assigned below.
                    Infragistics.Models.Data.Bindings.DataBindingDefinition[] bindings = new Infragistics.Models.Data.Bindings.DataBindingDefinition[2];
                    _iconButtonContent = new Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.IconButton, Infragistics.Prototypes.Controls.ReplaceableContentControl>(bindings);
                    // Same style mapping as the badge group, with the target cast to
                    // FrameworkElement for the write.
                    bindings[0] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.IconButton, Infragistics.Prototypes.Controls.ReplaceableContentControl, string, System.Windows.Style>(null, null, (o, e) => ((Infragistics.Prototypes.Model.Views.Control)(e.RegisterDependency<Infragistics.Prototypes.IOS.Model.IconButton>(o, "Style"))).Style, o => o.Style, (o, e, v) => ((System.Windows.FrameworkElement)(e.RegisterBoundProperty<Infragistics.Prototypes.Controls.ReplaceableContentControl>(o, null, "Style"))).Style = v, null, null);
                    // The key is derived, not copied: ButtonType is registered as the dependency
                    // and passed through the static IconButton.GetResourceKey, and that method's
                    // string result becomes ResourceKey, so a change of ButtonType produces
                    // whatever key the method returns for the new type.
                    bindings[1] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.IconButton, Infragistics.Prototypes.Controls.ReplaceableContentControl, string, string>(null, null, (o, e) => Infragistics.Prototypes.IOS.Model.IconButton.GetResourceKey(e.RegisterDependency<Infragistics.Prototypes.IOS.Model.IconButton>(o, "ButtonType").ButtonType), o => o.ResourceKey, (o, e, v) => e.RegisterBoundProperty<Infragistics.Prototypes.Controls.ReplaceableContentControl>(o, null, "ResourceKey").ResourceKey = v, null, null);
                }
                // Returns the stored group, built on the first read.
                return _iconButtonContent;
            }
        }
    }
}
