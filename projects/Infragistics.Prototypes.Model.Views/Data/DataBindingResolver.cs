/*
 * Finds, attaches and detaches the bind scope of a view element. GetBindScope tries, in order: a
 * View's own scope, the nearest IBindScopeRoot up the visual tree from the element's parent, a
 * scope attached to the topmost visual ancestor, and a scope attached to the element itself.
 * AttachBindScope and DetachBindScope store and clear that attached value through BindInternals.
 */
using System;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Model.Views.Data
{
    public static class DataBindingResolver
    {
        public static IBindScope GetBindScope(ViewElement element, bool throwIfNotFound = true)
        {
            DataContract.NotNull(element, "element");

            {
                View view = element as View;
                if (view != null)
                    return view.BindScope;
            }

            // Starting at the parent means an element that is itself an IBindScopeRoot but has a
            // parent gets an ancestor's scope, not its own.
            ViewElement originalElement = (element.ParentElement ?? element);
            ViewElement visualParent = originalElement;

            IBindScopeRoot bindScopeRoot;
            do
            {
                bindScopeRoot = visualParent as IBindScopeRoot;
                if (bindScopeRoot != null)
                {
                    return bindScopeRoot.BindScope;
                }

                // originalElement trails one step behind, so when the loop ends it holds the
                // topmost visual ancestor.
                ViewElement temp = visualParent.GetVisualParent();
                originalElement = visualParent;
                visualParent = temp;
            }
            while (visualParent != null);

            IBindScope scope = null;
            scope = BindInternals.GetBindScope(originalElement);
            if (scope != null)
                return scope;

            scope = BindInternals.GetBindScope(element);

            if (scope != null)
                return scope;

            // With throwIfNotFound false, callers get null instead of an exception.
            if (throwIfNotFound)
                throw new ArgumentException(SR.CannotGetBindScope);

            return null;
        }

        public static void AttachBindScope(ViewElement element, IBindScope bindScope)
        {
            DataContract.NotNull(element, "element");
            DataContract.NotNull(bindScope, "bindScope");

            BindInternals.SetBindScope(element, bindScope);
        }

        public static void DetachBindScope(ViewElement element, IBindScope bindScope)
        {
            DataContract.NotNull(element, "element");
            DataContract.NotNull(bindScope, "bindScope");

            IBindScope scope = BindInternals.GetBindScope(element);

            // Only the same scope instance is cleared, so a different scope attached later is left
            // in place.
            if (scope == bindScope)
            {
                BindInternals.BindScopeExtensionProperty.Reset(element);
            }
        }
    }
}
