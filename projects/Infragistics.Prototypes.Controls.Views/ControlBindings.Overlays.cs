/*
 * Builds, on first request, the binding groups that link the model ModalOverlay and
 * DismissibleOverlay to the view controls of the same names. Each group binds Style and Opacity,
 * puts the model object itself into the control's Tag with a OneTime definition, and ends with a
 * SourceItems definition. That last definition maps the model's Children onto the control's Items
 * through a RenderConverter and then applies a small set of child definitions to each item. The
 * child definitions attach each model Control to its element through the Container attached
 * property and copy its Opacity. DismissibleOverlay adds two boolean flags, and warning CS1591,
 * which reports a missing XML comment on a public member, is switched off for the file.
 */
#pragma warning disable 1591

namespace Infragistics.Prototypes.Controls.Views.Bindings
{
    using System;
    using System.Windows;
    using System.Collections;
    using System.Collections.Generic;
    using Infragistics.Models.Data.Bindings;
    using Infragistics.Models.Data.Bindings.Evaluation;
    using Infragistics.Models.Injection;
    
    public static partial class ControlBindings
    {
        /// <summary>
        /// Stays null until the first read of ModalOverlayContent, which builds the group and
        /// caches it here.
        /// </summary>
        static private DataBindingGroup<global::Infragistics.Prototypes.Model.Views.Controls.ModalOverlay, global::Infragistics.Prototypes.Controls.ModalOverlay> _modalOverlayContent;
        /// <summary>
        /// Cache for DismissibleOverlayContent; it is filled the same way and kept apart from the
        /// modal group.
        /// </summary>
        static private DataBindingGroup<global::Infragistics.Prototypes.Model.Views.Controls.DismissibleOverlay, global::Infragistics.Prototypes.Controls.DismissibleOverlay> _dismissibleOverlayContent;
        /// <summary>
        /// Lazily creates four top-level definitions plus two item-level ones; the item-level ones
        /// are reachable only through the SourceItems definition in the last slot.
        /// </summary>
        static public DataBindingGroup<Infragistics.Prototypes.Model.Views.Controls.ModalOverlay, global::Infragistics.Prototypes.Controls.ModalOverlay> ModalOverlayContent
        {
            get
            {
                // The group is built only while this field is null, so all later reads share one
                // instance.
                if (_modalOverlayContent == null)
                {
                    global::Infragistics.Models.Data.Bindings.DataBindingDefinition[] _b;
                    // The array is created inline, handed to the group and kept in _b for filling;
                    // its four slots match the indices 0 to 3 filled below.
                    _modalOverlayContent = new global::Infragistics.Models.Data.Bindings.DataBindingGroup<global::Infragistics.Prototypes.Model.Views.Controls.ModalOverlay, global::Infragistics.Prototypes.Controls.ModalOverlay>(_b = new global::Infragistics.Models.Data.Bindings.DataBindingDefinition[4]);
                    global::Infragistics.Models.Data.Bindings.DataBindingDefinition[] _ch;
                    // These two definitions are not placed in _b; they go only into the last
                    // SourceItems definition as its per-item bindings.
                    _ch = new global::Infragistics.Models.Data.Bindings.DataBindingDefinition[2];
                    // The source side is typed as the base model Control and the target side as
                    // FrameworkElement, so these definitions apply to any child in the list; the
                    // reader returns the model object itself rather than one of its properties.
                    _ch[0] = global::Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.Model.Views.Control, global::System.Windows.FrameworkElement, global::Infragistics.Prototypes.Model.Views.Control, global::Infragistics.Prototypes.Model.Views.Control>((Infragistics.Prototypes.Model.Views.Control)null, (System.Windows.FrameworkElement)null, ((Func<global::Infragistics.Prototypes.Model.Views.Control, DataEvaluation, global::Infragistics.Prototypes.Model.Views.Control>) ((o, e) =>
                    {
                        return o;
                    })), ((Func<global::System.Windows.FrameworkElement, global::Infragistics.Prototypes.Model.Views.Control>) ((o) =>
                    {
                        // The element's current value is the model Control stored on it through
                        // Container's attached Control property.
                        return Container.GetControl((DependencyObject)o);
                    })), ((Action<global::System.Windows.FrameworkElement, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation, global::Infragistics.Prototypes.Model.Views.Control>) ((o, e, v) =>
                    {
                        // Registers Control as a bound property owned by Container and stores the
                        // model object on the element through Container.SetControl, so each
                        // element holds the model Control it stands for.
                        Container.SetControl((DependencyObject)e.RegisterBoundProperty(o, typeof(global::Infragistics.Prototypes.Controls.Container), "Control"), v);
                    })), (global::Infragistics.Models.Data.Bindings.IDataConverter)null, (global::Infragistics.Models.Data.Bindings.DataBindingDefinition[])null);
                    // Copies each child's Opacity onto its element; the explicit generic argument
                    // on RegisterDependency does the same job that the casts in the top-level
                    // definitions do.
                    _ch[1] = global::Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.Model.Views.Control, global::System.Windows.FrameworkElement, double, double>((Infragistics.Prototypes.Model.Views.Control)null, (System.Windows.FrameworkElement)null, ((Func<global::Infragistics.Prototypes.Model.Views.Control, DataEvaluation, double>) ((o, e) =>
                    {
                        return e.RegisterDependency<Infragistics.Prototypes.Model.Views.Control>(o, "Opacity").Opacity;
                    })), ((Func<global::System.Windows.FrameworkElement, double>) ((o) =>
                    {
                        return o.Opacity;
                    })), ((Action<global::System.Windows.FrameworkElement, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation, double>) ((o, e, v) =>
                    {
                        e.RegisterBoundProperty(o, (global::System.Type)null, "Opacity").Opacity = v;
                    })), (global::Infragistics.Models.Data.Bindings.IDataConverter)null, (global::Infragistics.Models.Data.Bindings.DataBindingDefinition[])null);
                    // RegisterDependency's result is cast to the model Control type before Style
                    // is read, and that cast keeps a string on the model side and a Style on the
                    // element side.
                    _b[0] = global::Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.Model.Views.Controls.ModalOverlay, global::Infragistics.Prototypes.Controls.ModalOverlay, string, global::System.Windows.Style>((Infragistics.Prototypes.Model.Views.Controls.ModalOverlay)null, (ModalOverlay)null, ((Func<global::Infragistics.Prototypes.Model.Views.Controls.ModalOverlay, DataEvaluation, string>) ((o, e) =>
                    {
                        return ((Infragistics.Prototypes.Model.Views.Control)e.RegisterDependency(o, "Style")).Style;
                    })), ((Func<global::Infragistics.Prototypes.Controls.ModalOverlay, global::System.Windows.Style>) ((o) =>
                    {
                        return o.Style;
                    })), ((Action<global::Infragistics.Prototypes.Controls.ModalOverlay, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation, global::System.Windows.Style>) ((o, e, v) =>
                    {
                        e.RegisterBoundProperty(o, (global::System.Type)null, "Style").Style = v;
                    })), (global::Infragistics.Models.Data.Bindings.IDataConverter)null, (global::Infragistics.Models.Data.Bindings.DataBindingDefinition[])null);
                    // Declared as OneTime rather than SourceToTarget; the reader hands back the
                    // overlay model object itself, which the writer stores in the control's Tag.
                    _b[1] = global::Infragistics.Models.Data.Bindings.DataBindingDefinition.OneTime<global::Infragistics.Prototypes.Model.Views.Controls.ModalOverlay, global::Infragistics.Prototypes.Controls.ModalOverlay, global::Infragistics.Prototypes.Model.Views.Controls.ModalOverlay, object>((Infragistics.Prototypes.Model.Views.Controls.ModalOverlay)null, (ModalOverlay)null, ((Func<global::Infragistics.Prototypes.Model.Views.Controls.ModalOverlay, DataEvaluation, global::Infragistics.Prototypes.Model.Views.Controls.ModalOverlay>) ((o, e) =>
                    {
                        return o;
                    })), ((Func<global::Infragistics.Prototypes.Controls.ModalOverlay, object>) ((o) =>
                    {
                        return o.Tag;
                    })), ((Action<global::Infragistics.Prototypes.Controls.ModalOverlay, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation, object>) ((o, e, v) =>
                    {
                        e.RegisterBoundProperty(o, (global::System.Type)null, "Tag").Tag = v;
                    })), (global::Infragistics.Models.Data.Bindings.IDataConverter)null, (global::Infragistics.Models.Data.Bindings.DataBindingDefinition[])null);
                    // Opacity is read through the model Control type and written to the overlay
                    // control; both sides are double.
                    _b[2] = global::Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.Model.Views.Controls.ModalOverlay, global::Infragistics.Prototypes.Controls.ModalOverlay, double, double>((Infragistics.Prototypes.Model.Views.Controls.ModalOverlay)null, (ModalOverlay)null, ((Func<global::Infragistics.Prototypes.Model.Views.Controls.ModalOverlay, DataEvaluation, double>) ((o, e) =>
                    {
                        return ((Infragistics.Prototypes.Model.Views.Control)e.RegisterDependency(o, "Opacity")).Opacity;
                    })), ((Func<global::Infragistics.Prototypes.Controls.ModalOverlay, double>) ((o) =>
                    {
                        return o.Opacity;
                    })), ((Action<global::Infragistics.Prototypes.Controls.ModalOverlay, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation, double>) ((o, e, v) =>
                    {
                        e.RegisterBoundProperty(o, (global::System.Type)null, "Opacity").Opacity = v;
                    })), (global::Infragistics.Models.Data.Bindings.IDataConverter)null, (global::Infragistics.Models.Data.Bindings.DataBindingDefinition[])null);
                    // The only definition here that gets a converter and child definitions: model
                    // Children on one side, the control's Items list on the other, with each entry
                    // handled through RenderConverter and then bound by the two _ch definitions.
                    _b[3] = global::Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceItems<global::Infragistics.Prototypes.Model.Views.Controls.ModalOverlay, global::Infragistics.Prototypes.Controls.ModalOverlay>(((Func<global::Infragistics.Prototypes.Model.Views.Controls.ModalOverlay, DataEvaluation, IEnumerable>) ((o, e) =>
                    {
                        // Children is read through the model Panel type after it is registered as
                        // a dependency, and any IEnumerable can serve as the source.
                        return ((Infragistics.Prototypes.Model.Views.Panel)e.RegisterDependency(o, "Children")).Children;
                    })), ((Func<global::Infragistics.Prototypes.Controls.ModalOverlay, DataEvaluation, IList>) ((o, e) =>
                    {
                        // The overlay's Items is first registered as a dependency and then as a
                        // bound property; the result is cast to ItemsControl, and its Items
                        // collection is returned as the IList target.
                        return ((System.Windows.Controls.ItemsControl)e.RegisterBoundProperty(e.RegisterDependency(o, "Items"), (global::System.Type)null, "Items")).Items;
                    })), Infragistics.Models.Data.Bindings.DataConverterCatalog.GetConverterInstance(typeof(global::Infragistics.Models.Presentation.RenderConverter)), _ch);
                }
                // The same cached group comes back on every read after the first.
                return _modalOverlayContent;
            }
        }
        
        /// <summary>
        /// Built the same way as the modal group, with DismissOnEsc and DismissOnClick added, which
        /// pushes Tag, Opacity and the item list down to indices 3 to 5.
        /// </summary>
        static public DataBindingGroup<Infragistics.Prototypes.Model.Views.Controls.DismissibleOverlay, global::Infragistics.Prototypes.Controls.DismissibleOverlay> DismissibleOverlayContent
        {
            get
            {
                // Lazy creation again: the definitions are built only while the cached field is
                // still null.
                if (_dismissibleOverlayContent == null)
                {
                    global::Infragistics.Models.Data.Bindings.DataBindingDefinition[] _b;
                    // The six slots cover Style, the two dismiss flags, Tag, Opacity and the item
                    // list, filled in that order as indices 0 to 5.
                    _dismissibleOverlayContent = new global::Infragistics.Models.Data.Bindings.DataBindingGroup<global::Infragistics.Prototypes.Model.Views.Controls.DismissibleOverlay, global::Infragistics.Prototypes.Controls.DismissibleOverlay>(_b = new global::Infragistics.Models.Data.Bindings.DataBindingDefinition[6]);
                    global::Infragistics.Models.Data.Bindings.DataBindingDefinition[] _ch;
                    // The item-level pair is built again here rather than shared with the modal
                    // group, so each group has its own child definition objects.
                    _ch = new global::Infragistics.Models.Data.Bindings.DataBindingDefinition[2];
                    // As in the modal group, this links each element to its model Control through
                    // Container's attached Control property.
                    _ch[0] = global::Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.Model.Views.Control, global::System.Windows.FrameworkElement, global::Infragistics.Prototypes.Model.Views.Control, global::Infragistics.Prototypes.Model.Views.Control>((Infragistics.Prototypes.Model.Views.Control)null, (System.Windows.FrameworkElement)null, ((Func<global::Infragistics.Prototypes.Model.Views.Control, DataEvaluation, global::Infragistics.Prototypes.Model.Views.Control>) ((o, e) =>
                    {
                        return o;
                    })), ((Func<global::System.Windows.FrameworkElement, global::Infragistics.Prototypes.Model.Views.Control>) ((o) =>
                    {
                        return Container.GetControl((DependencyObject)o);
                    })), ((Action<global::System.Windows.FrameworkElement, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation, global::Infragistics.Prototypes.Model.Views.Control>) ((o, e, v) =>
                    {
                        Container.SetControl((DependencyObject)e.RegisterBoundProperty(o, typeof(global::Infragistics.Prototypes.Controls.Container), "Control"), v);
                    })), (global::Infragistics.Models.Data.Bindings.IDataConverter)null, (global::Infragistics.Models.Data.Bindings.DataBindingDefinition[])null);
                    // Copies each child's Opacity onto its element, as the matching definition in
                    // the modal group does.
                    _ch[1] = global::Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.Model.Views.Control, global::System.Windows.FrameworkElement, double, double>((Infragistics.Prototypes.Model.Views.Control)null, (System.Windows.FrameworkElement)null, ((Func<global::Infragistics.Prototypes.Model.Views.Control, DataEvaluation, double>) ((o, e) =>
                    {
                        return e.RegisterDependency<Infragistics.Prototypes.Model.Views.Control>(o, "Opacity").Opacity;
                    })), ((Func<global::System.Windows.FrameworkElement, double>) ((o) =>
                    {
                        return o.Opacity;
                    })), ((Action<global::System.Windows.FrameworkElement, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation, double>) ((o, e, v) =>
                    {
                        e.RegisterBoundProperty(o, (global::System.Type)null, "Opacity").Opacity = v;
                    })), (global::Infragistics.Models.Data.Bindings.IDataConverter)null, (global::Infragistics.Models.Data.Bindings.DataBindingDefinition[])null);
                    // Style is read through the base model Control type, the same as at index 0 of
                    // the modal group.
                    _b[0] = global::Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.Model.Views.Controls.DismissibleOverlay, global::Infragistics.Prototypes.Controls.DismissibleOverlay, string, global::System.Windows.Style>((Infragistics.Prototypes.Model.Views.Controls.DismissibleOverlay)null, (DismissibleOverlay)null, ((Func<global::Infragistics.Prototypes.Model.Views.Controls.DismissibleOverlay, DataEvaluation, string>) ((o, e) =>
                    {
                        return ((Infragistics.Prototypes.Model.Views.Control)e.RegisterDependency(o, "Style")).Style;
                    })), ((Func<global::Infragistics.Prototypes.Controls.DismissibleOverlay, global::System.Windows.Style>) ((o) =>
                    {
                        return o.Style;
                    })), ((Action<global::Infragistics.Prototypes.Controls.DismissibleOverlay, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation, global::System.Windows.Style>) ((o, e, v) =>
                    {
                        e.RegisterBoundProperty(o, (global::System.Type)null, "Style").Style = v;
                    })), (global::Infragistics.Models.Data.Bindings.IDataConverter)null, (global::Infragistics.Models.Data.Bindings.DataBindingDefinition[])null);
                    // DismissOnEsc exists directly on the model overlay and is read without a
                    // cast, then copied as a bool onto the control property of the same name.
                    _b[1] = global::Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.Model.Views.Controls.DismissibleOverlay, global::Infragistics.Prototypes.Controls.DismissibleOverlay, bool, bool>((Infragistics.Prototypes.Model.Views.Controls.DismissibleOverlay)null, (DismissibleOverlay)null, ((Func<global::Infragistics.Prototypes.Model.Views.Controls.DismissibleOverlay, DataEvaluation, bool>) ((o, e) =>
                    {
                        return e.RegisterDependency(o, "DismissOnEsc").DismissOnEsc;
                    })), ((Func<global::Infragistics.Prototypes.Controls.DismissibleOverlay, bool>) ((o) =>
                    {
                        return o.DismissOnEsc;
                    })), ((Action<global::Infragistics.Prototypes.Controls.DismissibleOverlay, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation, bool>) ((o, e, v) =>
                    {
                        e.RegisterBoundProperty(o, (global::System.Type)null, "DismissOnEsc").DismissOnEsc = v;
                    })), (global::Infragistics.Models.Data.Bindings.IDataConverter)null, (global::Infragistics.Models.Data.Bindings.DataBindingDefinition[])null);
                    // DismissOnClick follows the same pattern as DismissOnEsc: bool on both sides,
                    // same property name on model and control.
                    _b[2] = global::Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.Model.Views.Controls.DismissibleOverlay, global::Infragistics.Prototypes.Controls.DismissibleOverlay, bool, bool>((Infragistics.Prototypes.Model.Views.Controls.DismissibleOverlay)null, (DismissibleOverlay)null, ((Func<global::Infragistics.Prototypes.Model.Views.Controls.DismissibleOverlay, DataEvaluation, bool>) ((o, e) =>
                    {
                        return e.RegisterDependency(o, "DismissOnClick").DismissOnClick;
                    })), ((Func<global::Infragistics.Prototypes.Controls.DismissibleOverlay, bool>) ((o) =>
                    {
                        return o.DismissOnClick;
                    })), ((Action<global::Infragistics.Prototypes.Controls.DismissibleOverlay, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation, bool>) ((o, e, v) =>
                    {
                        e.RegisterBoundProperty(o, (global::System.Type)null, "DismissOnClick").DismissOnClick = v;
                    })), (global::Infragistics.Models.Data.Bindings.IDataConverter)null, (global::Infragistics.Models.Data.Bindings.DataBindingDefinition[])null);
                    // As in the modal group, the model overlay object itself is put into the
                    // control's Tag with a OneTime definition, now at index 3.
                    _b[3] = global::Infragistics.Models.Data.Bindings.DataBindingDefinition.OneTime<global::Infragistics.Prototypes.Model.Views.Controls.DismissibleOverlay, global::Infragistics.Prototypes.Controls.DismissibleOverlay, global::Infragistics.Prototypes.Model.Views.Controls.DismissibleOverlay, object>((Infragistics.Prototypes.Model.Views.Controls.DismissibleOverlay)null, (DismissibleOverlay)null, ((Func<global::Infragistics.Prototypes.Model.Views.Controls.DismissibleOverlay, DataEvaluation, global::Infragistics.Prototypes.Model.Views.Controls.DismissibleOverlay>) ((o, e) =>
                    {
                        return o;
                    })), ((Func<global::Infragistics.Prototypes.Controls.DismissibleOverlay, object>) ((o) =>
                    {
                        return o.Tag;
                    })), ((Action<global::Infragistics.Prototypes.Controls.DismissibleOverlay, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation, object>) ((o, e, v) =>
                    {
                        e.RegisterBoundProperty(o, (global::System.Type)null, "Tag").Tag = v;
                    })), (global::Infragistics.Models.Data.Bindings.IDataConverter)null, (global::Infragistics.Models.Data.Bindings.DataBindingDefinition[])null);
                    // Same Opacity definition as in the modal group, placed at index 4 here.
                    _b[4] = global::Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.Model.Views.Controls.DismissibleOverlay, global::Infragistics.Prototypes.Controls.DismissibleOverlay, double, double>((Infragistics.Prototypes.Model.Views.Controls.DismissibleOverlay)null, (DismissibleOverlay)null, ((Func<global::Infragistics.Prototypes.Model.Views.Controls.DismissibleOverlay, DataEvaluation, double>) ((o, e) =>
                    {
                        return ((Infragistics.Prototypes.Model.Views.Control)e.RegisterDependency(o, "Opacity")).Opacity;
                    })), ((Func<global::Infragistics.Prototypes.Controls.DismissibleOverlay, double>) ((o) =>
                    {
                        return o.Opacity;
                    })), ((Action<global::Infragistics.Prototypes.Controls.DismissibleOverlay, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation, double>) ((o, e, v) =>
                    {
                        e.RegisterBoundProperty(o, (global::System.Type)null, "Opacity").Opacity = v;
                    })), (global::Infragistics.Models.Data.Bindings.IDataConverter)null, (global::Infragistics.Models.Data.Bindings.DataBindingDefinition[])null);
                    // The last slot again binds the model Children to the control's Items, with
                    // RenderConverter and this group's own _ch pair handling each entry.
                    _b[5] = global::Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceItems<global::Infragistics.Prototypes.Model.Views.Controls.DismissibleOverlay, global::Infragistics.Prototypes.Controls.DismissibleOverlay>(((Func<global::Infragistics.Prototypes.Model.Views.Controls.DismissibleOverlay, DataEvaluation, IEnumerable>) ((o, e) =>
                    {
                        return ((Infragistics.Prototypes.Model.Views.Panel)e.RegisterDependency(o, "Children")).Children;
                    })), ((Func<global::Infragistics.Prototypes.Controls.DismissibleOverlay, DataEvaluation, IList>) ((o, e) =>
                    {
                        return ((System.Windows.Controls.ItemsControl)e.RegisterBoundProperty(e.RegisterDependency(o, "Items"), (global::System.Type)null, "Items")).Items;
                    })), Infragistics.Models.Data.Bindings.DataConverterCatalog.GetConverterInstance(typeof(global::Infragistics.Models.Presentation.RenderConverter)), _ch);
                }
                // Every read after the first returns the same cached dismissible group.
                return _dismissibleOverlayContent;
            }
        }
    }
}
