using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Model.Views.Data
{
    /// <summary>
    /// Resolves, attaches and detaches the bind scope of view elements.
    /// </summary>
    public static class DataBindingResolver
    {
        /// <summary>
        /// Gets the bind scope for the specified <see cref="ViewElement"/>
        /// or one of its parents.
        /// </summary>
        /// <param name="element">The element to resolve the bind scope for.</param>
        /// <param name="throwIfNotFound">If true the method will throw an exception if the bind scope could be not be found.</param>
        /// <returns>The bind scope for the specified element, or <c>null</c>.</returns>
        public static IBindScope GetBindScope(ViewElement element, bool throwIfNotFound = true)
        {
            DataContract.NotNull(element, "element");

            // A view holds its own scope, so no parent walk is needed.
            View view = element as View;
            if (view != null)
                return view.BindScope;

            ViewElement lastParent;
            ViewElement resolveParent = element;
            IBindScopeRoot root;
            // Starts at the parent, so the element itself is never tested as a root. The nearest
            // IBindScopeRoot ancestor wins. When the loop ends, lastParent is the topmost
            // ancestor.
            while (true)
            {
                lastParent = resolveParent;
                resolveParent = resolveParent.GetVisualParent(false);

                root = resolveParent as IBindScopeRoot;
                if (root != null)
                    return root.BindScope;

                // A null parent also fails the cast above, so the root test has to come before
                // this check.
                if (resolveParent == null)
                    break;
            }

            // handle case where walking up parents did not find one
            IBindScope bindScope = BindInternals.GetBindScope(lastParent);
            if (bindScope != null)
                return bindScope;

            // also try element
            if (lastParent != element)
            {
                // This is reached only when the element has at least one parent.
                bindScope = BindInternals.GetBindScope(element);
                if (bindScope != null)
                    return bindScope;
            }

            if (throwIfNotFound)
                throw new System.ArgumentException(SR.CannotGetBindScope);

            return null;
        }

        /// <summary>
        /// Sets the bind scope for the specified element.
        /// </summary>
        /// <param name="element">The element to associate the specified bind scope with.</param>
        /// <param name="bindScope">The bind scope to associate with the specified element.</param>
        public static void AttachBindScope(ViewElement element, IBindScope bindScope)
        {
            DataContract.NotNull(element, "element");
            DataContract.NotNull(bindScope, "bindScope");

            BindInternals.SetBindScope(element, bindScope);
        }

        /// <summary>
        /// Removes the bind scope from the specified element.
        /// </summary>
        /// <param name="element">The element to remove the bind scope from.</param>
        /// <param name="bindScope">The bind scope to remove.</param>
        public static void DetachBindScope(ViewElement element, IBindScope bindScope)
        {
            DataContract.NotNull(element, "element");
            DataContract.NotNull(bindScope, "bindScope");

            IBindScope existingBindScope = BindInternals.GetBindScope(element);
            // Reference comparison: a scope other than the one given is left attached, so a late
            // detach cannot clear a newer scope.
            if (existingBindScope == bindScope)
                BindInternals.BindScopeExtensionProperty.Reset((DataObject)element);
        }
    }
}
