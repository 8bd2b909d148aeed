/*
 * Adds hand-written behaviour to ViewElement: walks up the parent chain to find views, bind scope
 * roots and typed ancestors, and provides identity, display and cloning helpers. Visual walks go
 * through the virtual GetVisualParent, which defaults to ParentElement, while Ancestors reads
 * ParentElement directly, so overrides of GetVisualParent affect only the visual walks. LastParent
 * and LastParentProperty are recorded on every parent assignment and are not cleared when the
 * parent is unset, which lets checkLastParent walks continue from a detached element. Each new
 * element receives a fresh GUID Id after Initialize has set it empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Clone;
using Infragistics.Models.Data.Serialization;
using Infragistics.Models.Presentation;
using Infragistics.Prototypes.Model.Views.Interactions;

namespace Infragistics.Prototypes.Model.Views
{
    public partial class ViewElement 
    {
        #region Public Properties

        /// <summary>
        /// Starts at the visual parent, or at the element itself only when it has no visual parent,
        /// so a parentless element that implements IBindScopeRoot is its own root, but a parented
        /// one never checks itself.
        /// </summary>
        public virtual IBindScopeRoot BindScopeRoot
        {
            get
            {
                ViewElement current = this.GetVisualParent() ?? this;
                while (current != null)
                {
                    IBindScopeRoot root = current as IBindScopeRoot;
                    if (root != null)
                        return root;
                    current = current.GetVisualParent();
                }
                return null;
            }
        }

        /// <summary>
        /// Ancestors are checked first, so a View nested in another View returns the outer one; the
        /// element itself is returned only when no ancestor is a View.
        /// </summary>
        public View OwnerView
        {
            get {
                ViewElement n = this.GetVisualParent();
                while (n != null)
                {
                    View view = n as View;
                    if (view != null)
                        return view;
                    n = n.GetVisualParent();
                }
                return this as View;
            }
        }

        public virtual bool HasDefaultText { get { return false; } }

        #endregion

        /// <summary>
        /// The scope this element resolves references in.
        /// </summary>
        public Data.IBindScope GetBindScope(bool throwIfNotFound = true)
        {
            return Data.DataBindingResolver.GetBindScope(this, throwIfNotFound);
        }

        /// <summary>
        /// The scene instance this element belongs to, or null.
        /// </summary>
        public ISceneInstance GetOwnerScene(bool throwExceptionIfNotFound = false)
        {
            return ControlMap.GetOwnerScene(this, throwExceptionIfNotFound);
        }

        #region Public API

        /// <summary>
        /// Assigned by OnInitialized at construction; CustomCopyFrom replaces it with the source Id
        /// only when the clone context sets CloneId.
        /// </summary>
        public static string NewId()
        {
            return Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Written only by OnSetParent, so after UnsetParent clears ParentElement this still holds
        /// the former parent; a parent that is not a ViewElement stores null here.
        /// </summary>
        public ViewElement LastParent { get; private set; }
        public DataProperty LastParentProperty { get; private set; }

        public virtual ViewElement GetVisualParent()
        {
            return this.ParentElement;
        }

        /// <summary>
        /// Lazy and excludes the element itself; at each step it falls back to LastParent only when
        /// the visual parent is null.
        /// </summary>
        public IEnumerable<TElement> VisualAncestors<TElement>(bool checkLastParent = false) where TElement : class
        {
            var element = this;
            while ((element = element.GetVisualParent() ?? (checkLastParent ? element.LastParent : null)) != null)
                if (element is TElement match)
                    yield return match;
        }

        /// <summary>
        /// Unlike the BindScopeRoot property, this never returns the element itself.
        /// </summary>
        public virtual IBindScopeRoot GetBindScopeRoot(bool checkLastParent = false)
        {
            return this.VisualAncestors<IBindScopeRoot>(checkLastParent).FirstOrDefault();
        }

        public virtual ViewElement GetLogicalParent()
        {
            return this.ParentElement;
        }

        /// <summary>
        /// Subclasses may narrow this further; the base only rejects AnnotationsLayer containers.
        /// </summary>
        public virtual bool CanMoveTo(Control container)
        {
            // disallow adding object to an AnnotationsLayer directly.
            return !(container is AnnotationsLayer);
        }

        public virtual void OnUserRemove()
        {

        }

        

        /// <summary>
        /// Same result as VisualAncestors&lt;TElement&gt;().FirstOrDefault() without the LastParent
        /// fallback.
        /// </summary>
        public TElement GetFirstVisualParent<TElement>() where TElement : class
        {
            ViewElement current = this.GetVisualParent();

            while (current != null)
            {
                TElement match = current as TElement;
                if (match != null)
                    return match;
                current = current.GetVisualParent();
            }

            return null;
        }

        /// <summary>
        /// Uses ParentElement rather than GetVisualParent. The final step yields nothing, because
        /// null cast with as is null and is skipped before the loop ends.
        /// </summary>
        public IEnumerable<TElement> Ancestors<TElement>(bool checkLastParent = false) where TElement : class
        {
            var ancestorElement = this;
            do
            {
                ancestorElement = ancestorElement.ParentElement ?? (checkLastParent ? ancestorElement.LastParent : null);
                TElement element = ancestorElement as TElement;

                if (element != null)
                    yield return element;
            }
            while (ancestorElement != null);
        }

        /// <summary>
        /// The ancestors, after the element itself when returnSelf is set and the element is a TElement.
        /// </summary>
        public IEnumerable<TElement> Ancestors<TElement>(bool checkLastParent, bool returnSelf) where TElement : class
        {
            // The element is prepended only when returnSelf is set and it actually is a TElement.
            var self = returnSelf ? this as TElement : null;
            return self != null ? new[] { self }.Concat(Ancestors<TElement>(checkLastParent)) : Ancestors<TElement>(checkLastParent);
        }

        /// <summary>
        /// The element itself (when a TElement) and its ancestors.
        /// </summary>
        public IEnumerable<TElement> AncestorsAndSelf<TElement>() where TElement : class
        {
            return this.Ancestors<TElement>(false, true);
        }

        public TElement GetFirstAncestor<TElement>(bool checkLastParent = false) where TElement : class
        {
            return Ancestors<TElement>(checkLastParent).FirstOrDefault();
        }


        /// <summary>
        /// Walks the logical chain without LastParent, so a detached element has no ancestors here;
        /// an element is never its own ancestor.
        /// </summary>
        public bool IsAncestorOf(ViewElement element)
        {
            return element.Ancestors<ViewElement>().Contains(this);
        }

        public bool IsAncestorOrSelf(ViewElement element)
        {
            return element == this || IsAncestorOf(element);
        }

        /// <summary>
        /// For a ViewElement named Header with Id abc this gives ViewElement[Header](abc); with an
        /// empty Name it gives ViewElement(abc).
        /// </summary>
        public override string ToString()
        {
            return GetDataType().Name +
                (string.IsNullOrEmpty(this.Name) ? string.Empty : "[" + this.Name + "]") +
                "(" + this.Id + ")";
        }

        /// <summary>
        /// Returns the parent's collection holding this element; a single-valued parent property or
        /// no parent gives null.
        /// </summary>
        public IDataCollection GetParentCollection()
        {
            if (this.ParentProperty != null && this.ParentProperty.Type.IsCollection)
                return (IDataCollection)this.ParentProperty.GetValue(this.ParentElement);

            return null;
        }
        #endregion

        #region Cloning

        /// <summary>
        /// Routes the interface call to the virtual CustomCopyFrom so subclasses can extend
        /// cloning.
        /// </summary>
        void ICustomCloneable.CopyFrom(DataObject source, CloneContext context)
        {
            this.CustomCopyFrom(source, context);
        }

        #endregion

        #region Private API

        protected internal virtual void OnElementAttached(KeyFrame owner, string parent, ViewElement attachedControl, string attachedControlScope)
        {
             
        }

        protected internal virtual void OnElementDetached(KeyFrame owner, string parent, ViewElement detachedControl, string detachedControlScope)
        {

        }

        protected virtual void CustomCopyFrom(DataObject source, CloneContext context)
        {
           

            // Without CloneId the clone keeps the fresh GUID it received at construction.
            if (context.CloneId)
                this.Id = ((ViewElement)source).Id;
        }

        /// <summary>
        /// Called by the generated SetParent for any parent, before the base class handles it.
        /// </summary>
        private void OnSetParent(DataObject parent, DataProperty property)
        {
            LastParent = parent as ViewElement;
            LastParentProperty = property;
        }

        /// <summary>
        /// Runs after Initialize, replacing the empty Id it set with a new GUID.
        /// </summary>
        private void OnInitialized()
        {
            this.Id = NewId();
        }

        #endregion
    }
}
