/*
 * Tracks the UI elements rendered for data objects, keeping an optional two-way mapping between
 * them and raising ChildAdded and ChildRemoved. Attach stores a RenderData on each element as an
 * attached property and ties its lifetime either to the element's Unloaded/Loaded events or to a
 * DataEvaluation, whose unregistration routes back through RemoveElement. The RenderData.Added
 * flag keeps add and remove work from repeating when these callbacks fire more than once.
 * NotifyChildHasBeenAdded and NotifyChildHasBeenRemoved keep the dictionary and the per-element
 * source data objects in step, and ToDataObject, ToUIElement and FindObjects read them back.
 * SetContext must run before Attach, Model, ViewModel or the load handlers, since all of them
 * dereference the binding context.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Bindings;
using Infragistics.Models.Data.Bindings.Evaluation;
using Infragistics.Models.Presentation;

namespace Infragistics.Models.Presentation
{
    public class RenderedObject : IDisposable
    {
        #region _RenderDataProperty
        /// <summary>
        /// Attached property that holds each attached element's RenderData, so the Loaded and
        /// Unloaded handlers, which only receive the sender, can recover the model and the Added
        /// state.
        /// </summary>
        private static readonly DependencyProperty _RenderDataProperty =
            DependencyProperty.RegisterAttached("RenderData", typeof(RenderData), typeof(RenderedObject), null);
        #endregion // _RenderDataProperty

        #region RenderData (class)
        /// <summary>
        /// Per-element state created by Attach; links the element, its model and custom
        /// representation back to the owning RenderedObject, builds the bindings once, and on
        /// Unbind routes to RemoveElement.
        /// </summary>
        private class RenderData : IEvaluationDependency, IDataUnbindable
        {
            #region Member Variables

            private readonly RenderedObject _renderedObject;
            private readonly FrameworkElement _element;
            private readonly DataObject _model;
            private readonly ICustomRepresentation _customRepresentation;
            /// <summary>
            /// Stays null until ApplyBindings finds at least one binding; with a zero count it
            /// remains null and the next call counts again.
            /// </summary>
            private DataBinding[] _appliedBindings;

            #endregion // Member Variables

            #region Constructor
            public RenderData(RenderedObject renderedObject, FrameworkElement element, DataObject model, ICustomRepresentation customRepresentation)
            {
                _renderedObject = renderedObject;
                _element = element;
                _model = model;
                _customRepresentation = customRepresentation;
            }

            #endregion // Constructor

            #region Properties

            public DataObject Model
            {
                get { return _model; }
            }

            /// <summary>
            /// Set by AddElement and cleared by RemoveElement, so repeated load, unload or
            /// evaluation callbacks add or remove the element once per cycle.
            /// </summary>
            public bool Added { get; set; }

            #endregion // Properties

            #region Methods
            /// <summary>
            /// Sizes one array for model bindings plus custom bindings and fills it in order: model
            /// bindings first, then the custom renderer writes from the next index on. Example: a
            /// model with 3 bindings and a custom render reporting 2 gives length 5, slots 0 to 2
            /// from the model, custom slots starting at index 3.
            /// </summary>
            public void ApplyBindings(DataRendererBindingContext context)
            {
                // Bindings are built once; a reloaded element whose array already exists is not
                // rebound.
                if (_appliedBindings == null)
                {
                    int bindingCount = 0;

                    IDataBindable dataBindable = _model as IDataBindable;
                    if (dataBindable != null)
                    {
                        bindingCount = bindingCount + dataBindable.Bindings.Length;
                    }

                    object customBindings = null;
                    ICustomRender customRender = context.Renderer.CustomRender;
                    if (customRender != null)
                    {
                        // GetCustomBindings returns how many slots it needs and hands back a state
                        // object that is passed to ApplyCustomBindings.
                        bindingCount = bindingCount + customRender.GetCustomBindings(_model, out customBindings);
                    }

                    if (bindingCount > 0)
                    {
                        _appliedBindings = new DataBinding[bindingCount];
                        int index = 0;
                        if (dataBindable != null)
                        {
                            foreach (var bindingElement in dataBindable.Bindings)
                            {
                                object targetElement = _customRepresentation.GetChild(bindingElement.ElementName);

                                // A missing named child leaves a null slot but index still
                                // advances, so custom slots always start after all model bindings.
                                if (targetElement == null)
                                {
                                    _appliedBindings[index] = null;
                                }
                                else
                                {
                                    _appliedBindings[index] = context.Bind(_model, targetElement, bindingElement.Binding);
                                }

                                index++;
                            }
                        }

                        if (customBindings != null)
                        {
                            customRender.ApplyCustomBindings(_model, customBindings, context, _appliedBindings, index, context);
                        }
                    }
                }
            }

            /// <summary>
            /// Marks the element removed and raises the removal through the owner; the binding
            /// array itself is kept.
            /// </summary>
            public void Unbind()
            {
                _renderedObject.RemoveElement(_element, this);
            }

            /// <summary>
            /// Called when the evaluation drops this dependency; both sources are ignored and the
            /// element is simply unbound.
            /// </summary>
            public void UnregisterDependencies(IEvaluationSource source1, IEvaluationSource source2)
            {
                Unbind();
            }

            #endregion // Methods
        }
        #endregion // RenderData (class)

        #region Member Variables

        /// <summary>
        /// Maps each DataObject to a single UIElement, or, once a second element arrives, to a
        /// UIElement array whose live entries sit at the front with nulls after them. Null when
        /// mappings are not stored.
        /// </summary>
        private readonly Dictionary<DataObject, object> _objectToUIElement;
        /// <summary>
        /// Set by SetContext; RenderContext, Model and ViewModel read through it.
        /// </summary>
        private DataRendererBindingContext _context;

        #endregion // Member Variables

        #region Constructor

        /// <summary>
        /// storeMappings decides whether the dictionary exists; without it ToUIElement throws and
        /// the notifications skip all mapping work.
        /// </summary>
        internal RenderedObject(FrameworkElement owner, bool storeMappings, bool nonUIRender)
        {
            this.Owner = owner;
            this.NonUIRender = nonUIRender;
            if (storeMappings)
            {
                _objectToUIElement = new Dictionary<DataObject, object>();
            }
        }

        #endregion // Constructor

        #region Properties

        public FrameworkElement Owner { get; private set; }

        public bool NonUIRender { get; private set; }

        public UIElement Representation { get; internal set; }

        /// <summary>
        /// Exposes the binding context through the IRenderContext interface.
        /// </summary>
        public IRenderContext RenderContext { get { return _context; } }

        public bool StoreMappings
        {
            get { return _objectToUIElement != null; }
        }

        public DataObject Model
        {
            get { return _context.Model; }
        }

        public ViewModel ViewModel
        {
            get { return _context.ViewModel; }
        }

        #endregion // Properties

        #region Methods
        public DataObject ToDataObject(UIElement element)
        {
            return ToDataObject(element, true);
        }

        /// <summary>
        /// Looks up the source data object attached to the element and returns its model only when
        /// that object belongs to this RenderedObject and has a model, so elements of another
        /// rendering never match.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "We only track UIElement, not DependencyObject")]
        public DataObject ToDataObject(UIElement element, bool throwExceptionIfNotFound)
        {
            ISourceDataObject sourceDataObject = DataRenderer.GetSourceDataObject(element);
            if (sourceDataObject == null || sourceDataObject.RenderedObject != this || sourceDataObject.Model == null)
            {
                if (throwExceptionIfNotFound)
                {
                    throw new ArgumentException(
                        SR.InvalidVisualRepresentationInArgument(typeof(UIElement).Name, typeof(RenderedObject).Name));
                }
                return null;
            }
            return sourceDataObject.Model;
        }

        /// <summary>
        /// Lazy iterator: the InvalidOperationException appears when enumeration starts, not at the
        /// call. Yields the single element, or array entries up to the first null; an unmapped
        /// object yields nothing.
        /// </summary>
        public IEnumerable<UIElement> ToUIElement(DataObject obj)
        {
            if (_objectToUIElement == null)
            {
                throw new InvalidOperationException(SR.MappingNotStoredInRenderedElement);
            }
            object uiObject;
            if (_objectToUIElement.TryGetValue(obj, out uiObject))
            {
                UIElement uiElement = uiObject as UIElement;
                if (uiElement != null)
                {
                    yield return uiElement;
                }
                else
                {
                    var uiElementArray = uiObject as UIElement[];
                    if (uiElementArray != null)
                    {
                        for (int i = 0; i < uiElementArray.Length; ++i)
                        {
                            // Entries are packed at the front by the add and remove helpers, so
                            // the first null ends the live entries.
                            if (uiElementArray[i] == null)
                            {
                                break;
                            }
                            yield return uiElementArray[i];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Hit-tests the mouse position, taken relative to the application's root visual, against
        /// Representation and lazily yields the models of hit elements that map to this object.
        /// Yields nothing when Representation is null.
        /// </summary>
        public IEnumerable<DataObject> FindObjects(System.Windows.Input.MouseEventArgs mouseEventArgs)
        {

            if (Representation != null)
            {
                Point point = mouseEventArgs.GetPosition(Application.Current.RootVisual);

                var elements = System.Windows.Media.VisualTreeHelper.FindElementsInHostCoordinates(point, Representation);

                foreach (var element in elements)
                {
                    var dataObject = ToDataObject(element, false);
                    if (dataObject != null)
                    {
                        yield return dataObject;
                    }
                }
            }
        }

        /// <summary>
        /// Takes the first hit in the order FindElementsInHostCoordinates returns them; null when
        /// nothing maps.
        /// </summary>
        public DataObject FindTopmostObject(System.Windows.Input.MouseEventArgs mouseEventArgs)
        {
            return this.FindObjects(mouseEventArgs).FirstOrDefault();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion // Methods

        #region Internal Methods

        /// <summary>
        /// Stores the RenderData on the element and picks how its removal is tracked: without an
        /// evaluation, the Unloaded event; with one, registration so UnregisterDependencies calls
        /// Unbind. Then notifies the context and adds the element, which sets Added and builds
        /// bindings.
        /// </summary>
        internal void Attach(FrameworkElement element, DataObject model, ICustomRepresentation customRepresentation, DataEvaluation evaluation)
        {
            var renderData = new RenderData(this, element, model, customRepresentation);
            element.SetValue(_RenderDataProperty, renderData);
            if (evaluation == null)
            {
                element.Unloaded += OnElementUnloaded;
            }
            else
            {
                evaluation.RegisterDependency(renderData);
            }
            // The context is notified before AddElement, so it hears of the child before Added is
            // set and bindings are built.
            _context.NotifyChildAdded(element, model);
            AddElement(renderData);
        }

        #endregion // Internal Methods

        #region Private Methods

        /// <summary>
        /// With StoreMappings, records both directions, model to element in the dictionary and
        /// element to model as an attached source data object; ChildAdded is raised either way.
        /// </summary>
        internal void NotifyChildHasBeenAdded(UIElement element, DataObject dataObject)
        {
            if (StoreMappings)
            {
                AddObjectToUIElementMapping(element, dataObject);
                AddUIElementToObjectMapping(element, dataObject);
            }

            if (ChildAdded != null)
            {
                ChildAdded(this, new RenderedObjectEventArgs(element, dataObject));
            }
        }

        /// <summary>
        /// Mirror of the add path: drops the element from the dictionary entry and clears its
        /// attached source data object, then raises ChildRemoved.
        /// </summary>
        internal void NotifyChildHasBeenRemoved(UIElement element, DataObject dataObject)
        {
            if (StoreMappings)
            {
                RemoveObjectToUIElementMapping(element, dataObject);
                RemoveUIElementToObjectMapping(element);
            }

            if (ChildRemoved != null)
            {
                ChildRemoved(this, new RenderedObjectEventArgs(element, dataObject));
            }
        }

        internal void SetContext(DataRendererBindingContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Unregisters the owner's detach-on-unload handling for Representation, then detaches the
        /// source data object of every mapped element; the disposing flag is not consulted.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            SourceDataObject uiElementSourceDataObject = DataRenderer.GetSourceDataObject(Representation) as SourceDataObject;
            if (uiElementSourceDataObject != null)
            {
                // The cast expects Representation to be a FrameworkElement whenever it carries a
                // SourceDataObject.
                uiElementSourceDataObject.UnregisterDetachOnUnload(Owner, (FrameworkElement)Representation);
            }
            if (_objectToUIElement != null)
            {
                // Iterates a snapshot of the values; each one is either an array or a single
                // element wrapped in a one-item array, and null slots fall out at the
                // DependencyObject check.
                foreach (object value in _objectToUIElement.Values.ToArray())
                foreach (object uiObject in value as UIElement[] ?? new[] { value })
                {
                    DependencyObject depObject = uiObject as DependencyObject;
                    if (depObject != null)
                    {
                        SourceDataObject uiElementSourceDataObjectSecondary = DataRenderer.GetSourceDataObject(depObject) as SourceDataObject;
                        if (uiElementSourceDataObjectSecondary != null)
                        {
                            uiElementSourceDataObjectSecondary.Detach();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clearing the attached value removes the element-to-model link, so ToDataObject no longer
        /// resolves this element.
        /// </summary>
        private static void RemoveUIElementToObjectMapping(UIElement element)
        {
            DataRenderer.SetSourceDataObject(element, null);
        }

        /// <summary>
        /// An element already carrying a UIElementSourceDataObject throws as a duplicate mapping;
        /// any other ISourceDataObject is left in place and no mapping is added.
        /// </summary>
        private void AddUIElementToObjectMapping(UIElement element, DataObject dataObject)
        {
            ISourceDataObject existingUIElement = DataRenderer.GetSourceDataObject(element);
            if (existingUIElement != null)
            {
                if (existingUIElement is UIElementSourceDataObject)
                {
                    throw new ArgumentException(SR.MappingAlreadyDefinedForUIElement(element));
                }
                return;
            }
            DataRenderer.SetSourceDataObject(element, new UIElementSourceDataObject(dataObject, this));
        }

        /// <summary>
        /// Storage grows in steps: the first element is stored directly, a second turns it into a
        /// two-slot array, later ones fill the first trailing null or double the array. Example:
        /// full [a,b] plus c gives count 2 equal to length, so a new array [a,b,c,null].
        /// </summary>
        private void AddObjectToUIElementMapping(UIElement frameworkElement, DataObject dataObject)
        {
            object uiObject;
            if (!_objectToUIElement.TryGetValue(dataObject, out uiObject))
            {
                _objectToUIElement.Add(dataObject, frameworkElement);
            }
            else
            {
                UIElement[] uiElementArray = uiObject as UIElement[];
                if (uiElementArray == null)
                {
                    uiElementArray = new UIElement[2];
                    uiElementArray[0] = (UIElement)uiObject;
                    uiElementArray[1] = frameworkElement;
                    _objectToUIElement[dataObject] = uiElementArray;
                }
                else
                {
                    // Counts back over trailing nulls to find how many live entries sit at the
                    // front.
                    int count = uiElementArray.Length;
                    // there could be null values at the end;
                    while (count > 0 && uiElementArray[count - 1] == null)
                    {
                        count = count - 1;
                    }
                    if (count < uiElementArray.Length)
                    {
                        uiElementArray[count] = frameworkElement;
                    }
                    else
                    {
                        var newArray = new UIElement[uiElementArray.Length * 2];
                        uiElementArray.CopyTo(newArray, 0);
                        newArray[count] = frameworkElement;
                        _objectToUIElement[dataObject] = newArray;
                    }
                }
            }
        }

        /// <summary>
        /// A single stored element removes the whole key. For an array, the matching element is
        /// removed by shifting later entries one place left and nulling the last slot, keeping
        /// entries packed: [a,b,c,null] minus a gives [b,c,null,null]. An array left all null stays
        /// in the dictionary and ToUIElement then yields nothing.
        /// </summary>
        private void RemoveObjectToUIElementMapping(UIElement frameworkElement, DataObject dataObject)
        {
            object uiObject;
            if (_objectToUIElement.TryGetValue(dataObject, out uiObject))
            {
                UIElement uiElement = uiObject as UIElement;
                if (uiElement != null)
                {
                    _objectToUIElement.Remove(dataObject);
                }
                else
                {
                    // Any value that is not a single UIElement is an array, since only
                    // AddObjectToUIElementMapping writes values.
                    var uiElementArray = (UIElement[])uiObject;
                    for (int i = 0; i < uiElementArray.Length; ++i)
                    {
                        if (uiElementArray[i] == frameworkElement)
                        {
                            Array.Copy(uiElementArray, i + 1, uiElementArray, i, uiElementArray.Length - (i + 1));
                            uiElementArray[uiElementArray.Length - 1] = null;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Swaps handlers so the element waits for a reload, then removes it; removal is reported
        /// only if it was still Added.
        /// </summary>
        private void OnElementUnloaded(object sender, RoutedEventArgs e)
        {
            FrameworkElement element = (FrameworkElement)sender;
            element.Unloaded -= OnElementUnloaded;
            element.Loaded += OnElementLoaded;

            RenderData renderData = (RenderData)element.GetValue(_RenderDataProperty);
            RemoveElement(element, renderData);
        }

        /// <summary>
        /// Re-arms the Unloaded handler, notifies the context again only if the element is not
        /// Added, and re-adds it.
        /// </summary>
        private void OnElementLoaded(object sender, RoutedEventArgs e)
        {
            FrameworkElement element = (FrameworkElement)sender;
            element.Loaded -= OnElementLoaded;
            element.Unloaded += OnElementUnloaded;

            RenderData renderData = (RenderData)element.GetValue(_RenderDataProperty);
            if (!renderData.Added)
                _context.NotifyChildAdded(element, renderData.Model);
            try
            {
                AddElement(renderData);
            }
            finally
            {
                // Runs in finally so pending notifications are flushed even if applying bindings
                // throws.
                _context.FlushNotifications(0);
            }
        }

        private void AddElement(RenderData renderData)
        {
            // Do not repeat if the element was added before
            if (!renderData.Added)
            {
                renderData.Added = true;
                // Bindings are built after the flag is set, and only the first time, because
                // ApplyBindings keeps its existing array.
                renderData.ApplyBindings(_context);
            }
        }

        private void RemoveElement(UIElement frameworkElement, RenderData renderData)
        {
            // Do not repeat if the element was removed before
            if (renderData.Added)
            {
                renderData.Added = false;
                // The model kept on RenderData is reported, so removal names the same model that
                // was added.
                NotifyChildHasBeenRemoved(frameworkElement, renderData.Model);
            }
        }

        #endregion // Private Methods

        #region Events

        /// <summary>
        /// Raised from NotifyChildHasBeenAdded and NotifyChildHasBeenRemoved whether or not
        /// mappings are stored.
        /// </summary>
        public event EventHandler<RenderedObjectEventArgs> ChildAdded;
        public event EventHandler<RenderedObjectEventArgs> ChildRemoved;

        #endregion // Events

        #region UIElementSourceDataObject (class)
        /// <summary>
        /// Attached to elements by AddUIElementToObjectMapping; ToDataObject compares its
        /// RenderedObject with the instance being asked, and AddUIElementToObjectMapping uses its
        /// type to detect an element mapped twice.
        /// </summary>
        private class UIElementSourceDataObject : ISourceDataObject
        {
            #region Member Variables

            private readonly DataObject _model;
            private readonly RenderedObject _renderedObject;

            #endregion // Member Variables

            #region Constructor

            public UIElementSourceDataObject(DataObject model, RenderedObject renderedObject)
            {
                _model = model;
                _renderedObject = renderedObject;
            }

            #endregion // Constructor

            #region Properties

            public DataObject Model
            {
                get { return _model; }
            }

            public RenderedObject RenderedObject
            {
                get { return _renderedObject; }
            }

            #endregion // Properties
        }
        #endregion // UIElementSourceDataObject (class)
    }
}
