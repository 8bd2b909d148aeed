using System;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Bindings;

namespace Infragistics.Models.Presentation
{
    /// <summary>Styles the the visual representation of the model based on a view of a view model.</summary>
    internal class UIObjectStyleViewModel : UIObjectStyle
    {
        readonly DataObject _viewModel;
        readonly Func<string, object> _getViewChild;

        internal UIObjectStyleViewModel(object visual, DataObject model, DataObject viewModel, Func<string, object> getViewChild, DataRendererBindingContext context, StyleBindings styleBindings)
            : base(visual, model, context, styleBindings)
        {
            _viewModel = viewModel;
            _getViewChild = getViewChild;
        }

        /// <summary>Applies bindings to the view element based on the view model.</summary>
        /// <param name="element">Owner of the visual representations of the model.</param>
        /// <param name="styleBindings">Mappings betweenviews and the model.</param>
        /// <param name="representation">Model whose visual representation is created.</param>
        /// <param name="extraSize">Additional size to take into account when allocating memory to store <see cref="DataBinding"/> instances.</param>
        protected override DataBinding[] ApplyBindings(object element, StyleBindings styleBindings, DataObject representation, int extraSize)
        {
            IDataBindable bindable = _viewModel as IDataBindable;
            // Each view model binding needs one slot, which the base class reserves at the end of
            // the array.
            DataBindingElement[] elementBindings = bindable == null ? null : bindable.Bindings;

            DataBinding[] bindings = base.ApplyBindings(element, styleBindings, representation, elementBindings == null ? 0 : elementBindings.Length);
            if (elementBindings != null)
                ApplyBindings(elementBindings, _viewModel, _getViewChild, bindings, bindings.Length - elementBindings.Length);
            return bindings; ;
        }

        void ApplyBindings(DataBindingElement[] bindings, DataObject source, Func<string, object> getElement, DataBinding[] appliedBindings, int offset)
        {
            string current = null;
            object element = null;
            for (int j = 0; j < bindings.Length; j++)
            {
                DataBindingElement definition = bindings[j];
                // Element lookups are cached only for consecutive equal names. Definitions grouped
                // by element name avoid repeated lookups.
                if (current != definition.ElementName)
                {
                    current = definition.ElementName;
                    element = getElement(current);
                }
                if (element == null)
                    throw new ArgumentException(SR.BoundElementNotFound(current));
                appliedBindings[offset] = this.Context.Bind(source, element, definition.Binding);
                offset += 1;
            }
        }
    }
}
