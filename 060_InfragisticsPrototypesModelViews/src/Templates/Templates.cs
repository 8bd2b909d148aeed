using System.Collections.Generic;
using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Visitors;

namespace Infragistics.Prototypes.Model.Views.Templates
{
    /// <summary>
    /// Answers template-origin questions from the source reference recorded for an instance. An
    /// object with no source reference is not a template instance, not template-created and not a
    /// customization.
    /// </summary>
    public static class Templates
    {
        #region Private Methods
        #region GetSourceObject
        /// <summary>
        /// A direct cast: a null reference passes through as null, but a non-null reference of
        /// another type throws InvalidCastException.
        /// </summary>
        private static InstanceObjectOwner GetSourceObject(DataObject obj)
        {
            return (InstanceObjectOwner)TemplateInternals.GetSourceObject(obj);
        }
        #endregion // GetSourceObject
        #endregion // Private Methods

        #region Public Methods
        #region ApplyTemplates
        /// <summary>
        /// Applies the specified template objects to object instances.
        /// </summary>
        /// <param name="dataObject">The data object.</param>
        public static void ApplyTemplates(DataObject dataObject, bool reapply = false)
        {
            ApplyTemplates(new DataObject[] { dataObject }, reapply);
        }

        /// <summary>
        /// Applies the specified template objects to object instances.
        /// </summary>
        /// <param name="dataObjects">The data objects.</param>
        public static void ApplyTemplates(IEnumerable<DataObject> dataObjects, bool reapply = false)
        {
            foreach (var dataObject in dataObjects)
            {
                DataObject root = dataObject;

                // Each root is walked on its own. Returning Skip after a value has been handled
                // here keeps the generic walk from visiting its members again.
                DataVisitor.Visit(root, (parent, property, value) =>
                {
                    // Ignore calculated properties
                    if (property != null)
                    {
                        // Calculated and weak property values are never walked, so templates are
                        // not applied through them.
                        if (property.IsCalculated || property.IsWeak)
                        {
                            return VisitorAction.Skip;
                        }
                    }

                    // Templated items containers apply their own template first and then each
                    // ViewElement child, each as a separate root. Children of other types are left
                    // untouched.
                    var listContainer = value as ITemplatedItemsControl;
                    if (listContainer != null)
                    {
                        // Note: ApplyTemplate handles instantiation via the ITemplateOwner interface
                        ApplyTemplates(listContainer.Template, reapply);
                        foreach (var child in listContainer.Children.OfType<ViewElement>())
                        {
                            ApplyTemplates(child, reapply);
                        }
                        return VisitorAction.Skip;
                    }

                    var control = value as SharedControl;
                    // When reapplying, Reapply() is tried first; ApplyTemplate runs only if
                    // reapply is false or Reapply() returns false.
                    if (control != null)
                    {
                        // Note: ApplyTemplate handles instantiation via the ITemplateOwner interface
                        if (!reapply || !control.Reapply())
                            control.ApplyTemplate();

                        return VisitorAction.Skip;
                    }

                    return VisitorAction.Continue;
                });
            }
        }
        #endregion // ApplyTemplates

        #region GetInstanceRoot
        /// <summary>
        /// Returns the root <see cref="SharedControl"/> for the object that contains this object.
        /// </summary>
        /// <param name="instanceObject"></param>
        /// <returns></returns>
        public static SharedControl GetInstanceRoot(DataObject instanceObject)
        {
            DataContract.NotNull(instanceObject, "instanceObject");

            // Yields null for objects that are not template instances.
            var sourceObjectReference = GetSourceObject(instanceObject);

            return sourceObjectReference != null ? sourceObjectReference.Root : null;
        }
        #endregion // GetInstanceRoot

        #region IsTemplateInstance
        /// <summary>
        /// Indicates if an object is an instance of a template object.
        /// </summary>
        public static bool IsTemplateInstance(DataObject obj)
        {
            DataContract.NotNull(obj, "obj");

            return GetSourceObject(obj) != null;
        }
        #endregion // IsTemplateInstance

        #region IsTemplatePart
        /// <summary>
        /// Indicates whether an object is contained within some piece of a view that was created by a template or by customization.
        /// </summary>
        public static bool IsTemplatePart(ViewElement element)
        {
            DataContract.NotNull(element, "element");

            // The owning view is excluded below, so a ScreenPart that is the view itself does not
            // make its elements template parts.
            View root = element.OwnerView;
            // The search starts at the parent, so the element's own type is never tested.
            ViewElement parent = element.ParentElement;
            if (parent == null)
            {
                return false;
            }

            // Iterate from element towards root checking for template instances/parts
            do
            {
                // All elements within template instances are template parts
                if (parent is Template && ((Template)parent).TemplateOwner != null)
                {
                    return true;
                }

                // All elements within screen parts other than the owning view are template parts
                if (parent is ScreenPart && parent != root)
                {
                    return true;
                }

                // The first ancestor that meets either rule ends the walk with true; reaching the
                // top without a match gives false.
                parent = parent.ParentElement;
            }
            while (parent != null);

            return false;
        }
        #endregion // IsTemplatePart

        #region WasAddedByInstantiatedTemplate
        /// <summary>
        /// Indicates if an object was added within the scope of a template instantiation.
        /// </summary>
        public static bool WasAddedByInstantiatedTemplate(DataObject obj)
        {
            DataContract.NotNull(obj, "obj");

            var objectReference = GetSourceObject(obj);

            return objectReference != null && objectReference.CreatedByTemplate;
        }
        #endregion // WasAddedByInstantiatedTemplate

        #region WasAddedByCustomization
        /// <summary>
        /// Indicates if an object was added as a customization.
        /// </summary>
        public static bool WasAddedByCustomization(DataObject obj)
        {
            // The two origin checks split on CreatedByTemplate, so they are never both true for
            // one object. Both are false when there is no source reference.
            var objectReference = GetSourceObject(obj);

            return objectReference != null && !objectReference.CreatedByTemplate;
        }
        #endregion // WasAddedByCustomization

        #region IsApplyingTemplateOver
        /// <summary>
        /// Indicates if the specified object is a part of a template instance that is currently being applied.
        /// </summary>
        public static bool IsApplyingTemplateOver(DataObject obj)
        {
            DataContract.NotNull(obj, "obj");

            // Only template instances can lie under a template being applied.
            if (!IsTemplateInstance(obj))
                return false;

            if (obj is ViewElement)
            {
                // Only the nearest SharedControl ancestor decides the result. Instances that are
                // not ViewElements, or have no such ancestor, give false.
                var rootControl = ((ViewElement)obj).VisualAncestors<SharedControl>(false).FirstOrDefault();
                if (rootControl != null)
                {
                    return rootControl.IsApplyingTemplate;
                }
            }

            return false;
        }
        #endregion // IsApplyingTemplateOver

        #region ToTemplateObject

        /// <summary>
        /// Returns the matching object within the scope of the <see cref="SharedControl"/> being applied 
        /// that is equivalent to the specified object within the control's templates.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="instanceObject"></param>
        /// <returns></returns>
        public static T ToTemplateObject<T>(T instanceObject)
            where T : DataObject
        {
            DataContract.NotNull(instanceObject, "instanceObject");

            var sourceObjectReference = GetSourceObject(instanceObject);

            // Returns null when there is no source reference. Casting to T throws if the source is
            // of a different type.
            return sourceObjectReference != null ? (T)sourceObjectReference.Source : default(T);
        }
        #endregion // ToTemplateObject
        #endregion // Public Methods
    }
}
