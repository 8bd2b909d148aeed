/*
 * Binds a rendered visual to its model using the style's binding definitions, and keeps the
 * resulting bindings so they can be undone. ApplyChildBindings fills the applied-bindings array
 * once, and Detach unbinds every entry and resets the array to null so a later ApplyChildBindings
 * binds again. ApplyBindings sizes one array for the style bindings, the caller's extra slots and
 * any custom-render bindings, then fills it in the order pre-initialize, style bindings, custom
 * bindings, initialize. ToUIElement resolves a UIElement for a target object and caches each
 * resolved result per target.
 */
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Bindings;

namespace Infragistics.Models.Presentation
{
    internal class UIObjectStyle : UIObject
    {
        readonly StyleBindings _styleBindings;
        DataBinding[] _appliedBindings;
        /// <summary>
        /// A shared zero-length array means bindings were applied with nothing to bind, which is
        /// kept apart from null, meaning not applied yet.
        /// </summary>
        static readonly DataBinding[] _EmptyBindings = new DataBinding[0];
        /// <summary>
        /// Static and weakly keyed by target, so cached elements are shared across instances and do
        /// not keep targets alive.
        /// </summary>
        private static readonly ConditionalWeakTable<object, UIElement> _UIElements = new ConditionalWeakTable<object, UIElement>();        

        internal UIObjectStyle(object visual, DataObject model, DataRendererBindingContext context, StyleBindings styleBindings)
            : base(visual, model, context)
        {
            _styleBindings = styleBindings;
        }

        internal DataBinding[] AppliedBindings
        {
            get { return _appliedBindings; }
        }

        public override Task<UIElement> ToUIElement(object targetObject)
        {
            UIElement ui = targetObject as UIElement;
            if (ui != null)
                return base.ToUIElement(ui);
            // A target already in the table reuses its earlier result, even when that result was
            // null.
            if (_UIElements.TryGetValue(targetObject, out ui))
                return base.ToUIElement(ui);
            // With no delegate, ui is still null here, so the final return yields a completed task
            // whose result is null.
            ToVisualDelegate deleg = _styleBindings.Metadata.ToUIElement;
            if (deleg != null)
                return deleg(Model, targetObject, Context).ContinueWith(task =>
                {
                    UIElement hasUiElement;
                    if (task.IsCompleted && !_UIElements.TryGetValue(targetObject, out hasUiElement) && task.IsCompleted)
                    {
                        // Registers this instance on the produced element, so
                        // DataRenderer.GetUiObject on that element finds it.
                        if (task.Result != null)
                            DataRenderer.SetUiObject(task.Result, this);
                        _UIElements.Add(targetObject, task.Result);
                    }
                    return task.Result;
                }, TaskContinuationOptions.ExecuteSynchronously);
            return base.ToUIElement(ui);
        }

        public override void ApplyChildBindings()
        {
            if (_appliedBindings == null)
            {
                _appliedBindings = ApplyBindings(Visual, _styleBindings, Model, 0);
                // The fallback keeps the rule that a non-null array means bindings are already in
                // place.
                if (_appliedBindings == null)
                    _appliedBindings = _EmptyBindings;
            }
        }

        public override bool Detach()
        {
            if (_appliedBindings != null)
            {
                for (int j = 0; j < _appliedBindings.Length; j++)
                {
                    DataBinding binding = _appliedBindings[j];
                    if (binding != null)
                        binding.Unbind();
                }
                // Clearing the array lets ApplyChildBindings rebind after the visual is attached
                // again.
                _appliedBindings = null;
            }
            return base.Detach();
        }

        /// <summary>Apply bindings defined in StyleBindings to the specified visual representation for the specified instance of a model.</summary>
        /// <param name="element">Visual representation to which bindings are applied.</param>
        /// <param name="styleBindings">Binding definition.</param>
        /// <param name="representation">Specific instance of the model for which <paramref name="element"/> is being rendered.</param>
        /// <param name="extraSize">Extra size to take into account when allocating memory for the data bindings.</param>
        protected virtual DataBinding[] ApplyBindings(object element, StyleBindings styleBindings, DataObject representation, int extraSize)
        {
            // Example: 3 style bindings, extraSize 2 and 1 custom binding give 6 slots. Style
            // bindings fill 0 to 2, the custom binding fills 3, and a subclass fills 4 and 5
            // starting at Length minus extraSize.
            int count = (styleBindings == null ? 0 : styleBindings.BindingCount) + extraSize;
            object custom = null;
            ICustomRender custom2 = this.Context.Renderer.CustomRender;
            if (custom2 != null)
                count += custom2.GetCustomBindings(representation, out custom);
            // An empty total returns early, so neither the template nor the initializers run.
            if (count == 0)
                return _EmptyBindings;

            int offset = 0;
            DataBinding[] bindings = new DataBinding[count];

            if (styleBindings != null)
            {
                // The template is applied before the initializer and bindings run, so its parts
                // already exist when they are reached.
                Control ctrl = element as Control;
                if (ctrl != null)
                    ctrl.ApplyTemplate();

                InitializeDelegate init = styleBindings.Metadata.PreInitializeMethod;
                if (init != null)
                    init(representation, element, Context);

                ApplyStyleBindings(styleBindings, representation, element, bindings, ref offset);
            }
            // Custom bindings start right after the style bindings and are skipped when no slots
            // are left.
            if (offset < bindings.Length && custom2 != null)
                custom2.ApplyCustomBindings(representation, custom, Context, bindings, offset, this.Context);
            if (styleBindings != null)
            {
                InitializeDelegate init = styleBindings.Metadata.InitializeMethod;
                if (init != null)
                    init(representation, element, Context);
            }

            return bindings;
        }

        void ApplyStyleBindings(StyleBindings styleBindings, DataObject source, object element, DataBinding[] appliedBindings, ref int offset)
        {
            foreach (DataBindingDefinition definition in styleBindings.Bindings)
            {
                // The relation is built from the same source and element for each definition.
                DataBindingRelation relation = this.Context.GetRelation(source, element);
                appliedBindings[offset] = this.Context.Bind(relation, definition);
                offset += 1;
            }
        }
    }
}
