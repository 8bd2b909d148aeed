using System;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Bindings;
using Infragistics.Models.Data.Bindings.Evaluation;

namespace Infragistics.Models.Presentation
{
    /// <summary>Encapsulates styled information about an <see cref="Infragistics.Models.Data.DataObject"/> as <see cref="System.Windows.FrameworkElement"/>.</summary>
    public abstract class UIObject : IUIObject, IDisposable, IEvaluationDependency, IDataUnbindable
    {
        readonly object _visual;
        readonly DataObject _model;
        DataRendererBindingContext _context;
        AttachData _attachData;

        /// <summary>Initializes a new <see cref="UIObject"/> instance.</summary>
        /// <param name="visual">The owner of <see cref="UIObject"/>. The visual representation.</param>
        /// <param name="model">The model whose representation is created by <paramref name="visual"/>.</param>
        /// <param name="context">The context in which the <see cref="UIObject"/> is being created.</param>
        protected UIObject(object visual, DataObject model, DataRendererBindingContext context)
        {
            _visual = visual;
            _model = model;
            _context = context;
        }

        /// <summary>Gets whether the represntation has been attached to its visual representation.</summary>
        public bool Attached
        {
            // Attachment is read from the visual itself, so this is true when any UI object is
            // registered on it, not only this one.
            get { return _visual != null && DataRenderer.GetUiObject(_visual) != null; }
        }

        /// <summary>Gets the visual representation of the model.</summary>
        public object Visual
        {
            get { return _visual; }
        }

        /// <summary>Gets the model whose representation is being created.</summary>
        public DataObject Model
        {
            get { return _model; }
        }

        /// <summary>Gets the <see cref="RenderedObject"/> instance that owns this instance.</summary>
        public RenderedObject RenderedObject
        {
            get { return _context.RenderedObject; }
        }

        /// <summary>Gets or sets the context in which the <see cref="UIObject"/> is being created.</summary>
        public DataRendererBindingContext Context
        {
            get { return _context; }
            protected set { _context = value; }
        }

        /// <summary>Gets whether the representation has been disposed.</summary>
        public bool IsDisposed
        {
            // Dispose clears the context, so a null context is the disposed marker. Members that
            // read the context, such as RenderedObject, must not run after that.
            get { return _context == null; }
        }

        /// <summary>Attaches the representation to its visual element.</summary>
        public void Attach()
        {
            IUIObject uiObject = DataRenderer.GetUiObject(_visual);
            // A visual holds at most one UI object. Attaching a second one fails instead of
            // replacing the first.
            if (uiObject != null)
                throw new InvalidOperationException(Models.Presentation.SR.FrameworkElementAlreadyHasUIObject);
            DataRenderer.SetUiObject(_visual, this);
            // The child-added notification is sent only after the visual is registered, so
            // handlers already see the attachment.
            _context.NotifyChildAdded(_visual, _model);
        }

        /// <summary>Applies the bindings of the UI representations of the children.</summary>
        public virtual void ApplyChildBindings()
        {
        }

        /// <summary>Detaches the representation from its visual element.</summary>
        /// <returns>True if the representation has been detached; otherwise, False.</returns>
        public virtual bool Detach()
        {
            IUIObject current = DataRenderer.GetUiObject(_visual);
            // If nothing is attached, the call returns false without notifying. Repeated detaches
            // are harmless.
            if (current == null)
                return false;
            // Detaching through another UI object's instance is an error, so one object cannot
            // unregister another's visual.
            if (!object.ReferenceEquals(current, this))
                throw new InvalidOperationException(Models.Presentation.SR.FrameworkElementNotAttachedToPart);
            // Removal is announced before the registration is cleared, while the visual still maps
            // to this object.
            if (_context.RenderedObject != null)
                _context.RenderedObject.NotifyChildHasBeenRemoved(_visual, _model);
            DataRenderer.ClearUiObject(_visual);
            return true;
        }

        /// <summary>Detaches the representation and removes its visual representation tree.</summary>
        public void Dispose()
        {
            // Detach comes before the context is nulled because it reads the context. Once the
            // context is null, IsDisposed makes the load and unload handlers ignore this instance.
            Detach();
            if (_attachData != null)
                _attachData.Dispose();
            _context = null;
        }

        /// <summary>Gets the visualization of the specified object.</summary>
        /// <param name="targetObject">Object that is being visualized.</param>
        /// <returns>A <see cref="UIElement"/> that visualizes <paramref name="targetObject"/>.</returns>
        public virtual System.Threading.Tasks.Task<UIElement> ToUIElement(object targetObject)
        {
            System.Threading.Tasks.TaskCompletionSource<UIElement> tcs = new System.Threading.Tasks.TaskCompletionSource<UIElement>();
            // The base visualization is already complete. It passes a UIElement through and yields
            // null for anything else.
            tcs.SetResult(targetObject as UIElement);
            return tcs.Task;
        }

        void IEvaluationDependency.UnregisterDependencies(IEvaluationSource source1, IEvaluationSource source2)
        {
            this.Detach();
        }

        void IDataUnbindable.Unbind()
        {
            this.Detach();
        }

        internal void RegisterDetachOnUnload(FrameworkElement owner)
        {
            // An explicit owner takes priority over the visual. If neither is a FrameworkElement,
            // no unload tracking is set up.
            FrameworkElement target = owner ?? this.Visual as FrameworkElement;
            if (target != null)
            {
                // Only one tracker per UI object, because a second would double the event
                // subscriptions.
                if (_attachData != null)
                    throw new InvalidOperationException(Models.Presentation.SR.ModelAlreadyAttached);
                _attachData = new AttachData(target, this);
            }
        }
        /// <summary>
        /// Cycles between detaching on Unloaded and reattaching on Loaded, so exactly one of the
        /// two handlers is subscribed at a time.
        /// </summary>
        class AttachData
        {
            readonly FrameworkElement _owner;
            readonly UIObject _uiObject;
            public AttachData(FrameworkElement owner, UIObject uiObject)
            {
                _owner = owner;
                _uiObject = uiObject;
                _owner.Unloaded += DetachOnUnload;
            }
            public void Dispose()
            {
                // Both handlers are removed because which one is currently subscribed depends on
                // the last load or unload.
                _owner.Loaded -= AttachOnLoad;
                _owner.Unloaded -= DetachOnUnload;
            }
            void DetachOnUnload(object sender, EventArgs args)
            {
                _owner.Unloaded -= DetachOnUnload;
                // Reattach is armed only if something was actually detached. A disposed or already
                // detached object stays detached after a later load.
                if (!_uiObject.IsDisposed && _uiObject.Detach())
                    _owner.Loaded += AttachOnLoad;
            }
            void AttachOnLoad(object sender, EventArgs args)
            {
                _owner.Loaded -= AttachOnLoad;
                if (!_uiObject.IsDisposed)
                {
                    try { _uiObject.Attach(); }
                    finally { _uiObject._context.FlushNotifications(0); }
                    _owner.Unloaded += DetachOnUnload;
                }
            }
        }
    }
}
