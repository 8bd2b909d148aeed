using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using System.Windows;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Bindings.Evaluation;
using Infragistics.Models.Data.Bindings;

namespace Infragistics.Models.Presentation
{
    /// <summary>
    /// Helper class that provides information about a visual representation (<see cref="UIElement"/>) that was created from
    /// a data model (<see cref="DataObject"/>), and coordinates updates between the two.
    /// </summary>
    public class RenderedObject : IDisposable
    {
        /// <summary>
        /// Associates render data with an element and tracks its availability.
        /// </summary>
        /// <param name="element"></param>
        /// <param name="model"></param>
        /// <param name="evaluation"></param>
        internal void Attach(object element, DataObject model, DataEvaluation evaluation)
        {
            // The render data is stored against the element in a weak table, so it lives only as
            // long as the element does; adding it twice for the same element throws.
            var uiObject = new RenderData(this, element, model);
            SetRenderData(element, uiObject);

            // Listeners hear about the child before bindings are applied, so a handler sees the
            // element before AddElement has run.
            _context.NotifyChildAdded(element, model);

            // Bindings are applied only on the first add; later calls do nothing until
            // RemoveElement clears the Added flag.
            AddElement(uiObject);

            // if we couldn't register to receive change notifications, then
            // we use the unload/load events to track availability
            if (evaluation == null)
            {
                FrameworkElement elementAsFE;
                if (null != (elementAsFE = element as FrameworkElement))
                {
                    // Without an evaluation, availability comes from the visual tree: unloading
                    // removes the element and a later reload adds it back.
                    elementAsFE.Unloaded += this.OnElementUnloaded;
                }
            }
        }

        internal void BindRenderData(FrameworkElement element, DataEvaluation evaluation)
        {
            var uiObject = GetRenderData(element);
            // With no render data or no evaluation there is nothing to register, so the call does
            // nothing.
            if (null != uiObject && evaluation != null)
            {
                evaluation.RegisterDependency(uiObject);
            }
        }

        /// <summary>
        /// Builds a task that is already completed with the given result, so that elements already
        /// held can be returned through the same Task-based shape as those that must be converted.
        /// </summary>
        private static Task<T> FromResult<T>(T result)
        {
            TaskCompletionSource<T> tcs = new TaskCompletionSource<T>();
            tcs.SetResult(result);
            return tcs.Task;
        }

        /// <summary>
        /// Initializes a new <see cref="RenderedObject"/> object with the specified owner object and mapping behavior.
        /// </summary>
        /// <param name="owner">A <see cref="FrameworkElement"/> object that hosts the rendered data.</param>
        /// <param name="storeMappings">When true, mappings will be created such that each UIElement can be queried for its ViewModel(s)
        /// and each ViewModel for its UIElement(s)</param>
        /// <param name="nonUiRender">When true, indicates the output is not intended to be displayed and so should be kept in context memory</param>
        internal RenderedObject(FrameworkElement owner, bool storeMappings, bool nonUiRender)
        {
            this.Owner = owner;            
            this.NonUiRender = nonUiRender;
            // Without stored mappings the dictionary stays null, which is what StoreMappings
            // reports and what makes ToUIElement throw.
            if (storeMappings)
                _objectToUiElement = new Dictionary<DataObject, object>();
        }

        /// <summary>
        /// Gets a <see cref="FrameworkElement"/> object that owns the rendered output.
        /// </summary>
        public FrameworkElement Owner { get; private set; }

        /// <summary>
        /// Gets a value that indicates whether this is non-UI rendering
        /// </summary>
        public bool NonUiRender { get; private set; }

        /// <summary>
        /// Gets a <see cref="UIElement"/> object that represents the visual content created; this may be a visual tree consisting of multiple elements.
        /// </summary>
        public UIElement Representation { get; internal set; }

        /// <summary>
        /// When passed as the rootContext to a Controller's API must be passed as the currentContext for all subsequent nested calls (i.e. pass RenderContext to the RootElement property of a DataView etc)
        /// </summary>
        public IRenderContext RenderContext => _context;


        /// <summary>
        /// Gets a value that indicates whether the visual tree was initialized to track UIElements to and from their
        /// corresponding DataModel objects.
        /// </summary>
        public bool StoreMappings { get { return _objectToUiElement != null; } }

        /// <summary>
        /// Gets the Data Model object passed to the Render method along with its children.
        /// </summary>
        public DataObject Model { get { return _context.Model; } }

        /// <summary>
        /// Gets the ViewModel object that was passed as the rootViewModel argument of the Render method along with its
        /// children.
        /// </summary>
        public ViewModel ViewModel { get { return _context.ViewModel; } }

        /// <summary>
        /// Returns the Data Model object relating to the given UIElement.
        /// </summary>
        /// <param name="element">A <see cref="UIElement"/> that was rendered as part of this object.</param>
        /// <returns>A Data Model object that is associated with the given UIElement. null if the UIElement was not rendered from this object or
        /// no association was made.</returns>
        public DataObject ToDataObject(DependencyObject element)
        {
            DataContract.NotNull(element, "element");
            return ToDataObject(element, throwExceptionIfNotFound: true);
        }

        /// <summary> Returns an association from a UI element to a data model for elements that are part of the current RenderedObject.</summary>
        /// <param name="element">The element to find a model for.</param>
        /// <param name="throwExceptionIfNotFound">Whether to throw an exception if the association is not found.</param>
        /// <returns>The data model object or null if the UIElement is not associated with anything.</returns>
        /// <exception cref="ArgumentException">The UIElement is not part of this Object.</exception>
        public DataObject ToDataObject(DependencyObject element, bool throwExceptionIfNotFound)
        {
            DataContract.NotNull(element, "element");

            var uiObject = DataRenderer.GetUiObject(element);
            // An element with no mapping, a mapping owned by another RenderedObject, or a mapping
            // with no model all count as not found.
            if (uiObject == null || uiObject.RenderedObject != this || uiObject.Model == null)
            {
                if (throwExceptionIfNotFound)
                {
                    throw new ArgumentException(SR.InvalidVisualRepresentationInArgument(
                        nameof(UIElement), nameof(RenderedObject)));
                }
                return null;
            }

            return uiObject.Model;
        }

        /// <summary>Gets an enumerable collection that returns <see cref="UIElement"/> for the specified data model. </summary>
        /// <param name="obj">The <see cref="DataObject"/> to search for in the collection.</param>
        /// <returns>An enumerable collection of <see cref="UIElement"/>s corresponding to the specified data model.</returns>
        public IEnumerable<Task<UIElement>> ToUIElement(DataObject obj)
        {
            DataContract.NotNull(obj, "obj");

            var virt = obj as IVirtualized;
            if (null != virt)
                obj = virt.Target;
            
            if (_objectToUiElement == null)
                throw new InvalidOperationException(SR.MappingNotStoredInRenderedElement);

            object value;
            if (_objectToUiElement.TryGetValue(obj, out value))
            {
                // A model mapped to one element holds that element directly; a model mapped to
                // several holds an object array.
                object[] array = value as object[];

                if (array == null)
                {
                    UIElement element = value as UIElement;
                    if (element != null)
                        yield return FromResult(element);
                    else
                        yield return DataRenderer.GetUiObject(value).ToUIElement(value);
                    yield break;
                }

                for (int i = 0; i < array.Length; i++)
                {
                    object item = array[i];
                    // Arrays fill from the front and leave unused slots null at the end, so the
                    // first null ends the list.
                    if (item == null)
                        break;

                    UIElement element = item as UIElement;
                    if (element != null)
                        yield return FromResult(element);
                    else
                        yield return DataRenderer.GetUiObject(item).ToUIElement(item);
                }
            }
        }

        /// <summary>
        /// Mapping record placed on plain elements so ToDataObject can find their model; its
        /// ToUIElement simply casts the target back to UIElement.
        /// </summary>
        private class UiElementUiObject : IUIObject
        {
            readonly DataObject _model;
            readonly RenderedObject _renderedObject;

            public UiElementUiObject(DataObject model, RenderedObject renderedObject)
            {
                _model = model;
                _renderedObject = renderedObject;
            }

            public DataObject Model { get { return _model; } }

            public RenderedObject RenderedObject { get { return _renderedObject; } }

            public Task<UIElement> ToUIElement(object targetObject)
            {
                return FromResult<UIElement>((UIElement)targetObject);
            }

            public void Dispose()
            {
                /* intentionally does nothing */
            }
        }

        /// <summary>
        /// Weak keys let the render data be collected together with its element, with no explicit
        /// removal needed.
        /// </summary>
        private static readonly ConditionalWeakTable<object, RenderData> _RenderedObjects = new ConditionalWeakTable<object, RenderData>();

        private static RenderData GetRenderData(object obj)
        {
            RenderData result;
            return _RenderedObjects.TryGetValue(obj, out result) ? result : null;
        }

        private static void SetRenderData(object obj, RenderData data)
        {
            _RenderedObjects.Add(obj, data);
        }

        private static void RemoveUiElementToObjectMapping(object element)
        {
            DataRenderer.ClearUiObject(element);
        }


        private void AddUiElementToObjectMapping(object element, DataObject dataObject)
        {
            var uiObject = DataRenderer.GetUiObject(element);
            if (uiObject == null)
                DataRenderer.SetUiObject(element, new UiElementUiObject(dataObject, this));
            else if (uiObject is UiElementUiObject)
                throw new ArgumentException(SR.MappingAlreadyDefinedForUIElement(element));
        }

        /// <summary>
        /// Creates a data object to UI mapping from the passed in element
        /// such that it can be queried in ToUIElement
        /// </summary>
        /// <param name="element">The generated UI</param>
        /// <param name="dataObject">The data model</param>
        private void AddObjectToUiElementMapping(object element, DataObject dataObject)
        {
            object value;
            if (!_objectToUiElement.TryGetValue(dataObject, out value))
            {
                _objectToUiElement.Add(dataObject, element);
                return;
            }

            object[] array = value as object[];

            if (array == null)
            {
                // The second element for a model turns the single value into an array of two, for
                // example [first, second].
                array = new object[2];
                array[0] = value;
                array[1] = element;
                _objectToUiElement[dataObject] = array;
                return;
            }

            int pos = array.Length;
            // Walks back past the trailing nulls to find the first free slot; for [a, b, null,
            // null] pos becomes 2.
            while (pos > 0 && array[pos - 1] == null)
            {
                pos--;
            }

            if (pos < array.Length)
            {
                array[pos] = element;
                return;
            }

            // expand and add new entry
            var newArray = new object[array.Length * 2];
            array.CopyTo(newArray, 0);
            newArray[pos] = element;
            _objectToUiElement[dataObject] = newArray;
        }

        private void RemoveObjectToUiElementMapping(object element, DataObject dataObject)
        {
            object value;
            if (_objectToUiElement.TryGetValue(dataObject, out value))
            {
                object[] array = value as object[];
                if (array == null)
                {
                    // A single mapped value is removed whether or not it matches the element
                    // given.
                    _objectToUiElement.Remove(dataObject);
                    return;
                }

                // look for specific element
                for (int i = 0; i < array.Length; i++)
                {
                    if (array[i] == element)
                    {
                        // shift the remaining items down
                        Array.Copy(
                            array, i + 1, array, i, array.Length - (i + 1));

                        // set last item to null
                        array[array.Length - 1] = null;

                        break;
                    }
                }
            }
        }

        private void OnElementUnloaded(object sender, RoutedEventArgs e)
        {
            FrameworkElement element = (FrameworkElement)sender;
            // Unloaded and Loaded take turns, so only one of the two handlers is ever attached for
            // each element.
            element.Unloaded -= this.OnElementUnloaded;
            element.Loaded += this.OnElementLoaded;

            var uiObject = GetRenderData(element);
            RemoveElement(element, uiObject);
        }

        private void OnElementLoaded(object sender, RoutedEventArgs e)
        {
            FrameworkElement element = (FrameworkElement)sender;
            element.Loaded -= this.OnElementLoaded;
            element.Unloaded += this.OnElementUnloaded;

            var uiObject = GetRenderData(element);
            if (!uiObject.Added)
                _context.NotifyChildAdded(element, uiObject.Model);
            try
            {
                AddElement(uiObject);
            }
            finally
            {
                // Pending notifications are flushed even if applying the bindings throws.
                _context.FlushNotifications(0);
            }
        }


        #region Events

        internal void NotifyChildHasBeenAdded(object element, DataObject dataObject)
        {
            // The model passed along may be null for elements without a model.
            ChildAdded?.Invoke(this, new RenderedObjectEventArgs(element, dataObject));
        }

        internal void NotifyChildHasBeenRemoved(object element, DataObject dataObject)
        {
            ChildRemoved?.Invoke(this, new RenderedObjectEventArgs(element, dataObject));

            // The event is raised before the mappings are removed, so handlers can still look the
            // element up.
            if (StoreMappings)
            {
                RemoveObjectToUiElementMapping(element, dataObject);
                RemoveUiElementToObjectMapping(element);
            }
        }

        #endregion

        #region Context

        /// <summary>
        /// Allows subscribers to track when a child is rendered and added to the view representation.
        /// </summary>
        public event EventHandler<RenderedObjectEventArgs> ChildAdded;

        /// <summary>
        /// Allows subscribers to track when a child is no longer rendered, and its view representation has been
        /// removed from the owner.
        /// </summary>
        public event EventHandler<RenderedObjectEventArgs> ChildRemoved;

        /// <summary>Notes mappings if requested.</summary>
        /// <param name="element">The visual element to be mapped.</param>
        /// <param name="dataObject">The model that the visual element was bound to.</param>
        internal void MapRenderedObject(object element, DataObject dataObject)
        {
            // When mappings are off, nothing is recorded and lookups in both directions fail.
            if (StoreMappings)
            {
                AddObjectToUiElementMapping(element, dataObject);
                AddUiElementToObjectMapping(element, dataObject);
            }     
        }

        internal void SetContext(DataRendererBindingContext context)
        {
            _context = context;
        }

        #endregion

        #region Binding/rendering

        private class RenderData : IEvaluationDependency, IDataUnbindable
        {
            private readonly RenderedObject _renderedObject;
            private readonly object _element;
            private readonly DataObject _model;
            private DataBinding[] _appliedBindings;

            public RenderData(RenderedObject renderedObject, object element, DataObject model)
            {
                _renderedObject = renderedObject;
                _element = element;
                _model = model;
            }

            public DataObject Model => _model;

            public bool Added { get; set; }

            public void ApplyBindings(DataRendererBindingContext context)
            {
                if (_appliedBindings == null)
                {
                    // The custom renderer reports how many bindings it needs; at zero no array is
                    // created and no binding is applied.
                    int bindingsCount = 0;
                    object customBindings = null;
                    var customRender = context.Renderer.CustomRender;
                    if (customRender != null)
                        bindingsCount += customRender.GetCustomBindings(_model, out customBindings);

                    if (bindingsCount > 0)
                    {
                        _appliedBindings = new DataBinding[bindingsCount];
                        // Only one renderer fills the array here, so its slots begin at index 0.
                        int offset = 0;
                        if (customBindings != null)
                            customRender.ApplyCustomBindings(_model, customBindings, context, _appliedBindings, offset, context);
                    }
                }
            }

            public void Unbind()
            {
                // Losing the dependency counts as the element being removed, which raises
                // ChildRemoved.
                _renderedObject.RemoveElement(_element, this);
            }

            public void UnregisterDependencies(IEvaluationSource source1, IEvaluationSource source2)
            {
                Unbind();
            }
        }

        private void AddElement(RenderData renderData)
        {
            // The Added flag makes adding and removing idempotent, so repeated load events or
            // unbinds cannot notify twice.
            if (!renderData.Added)
            {
                renderData.Added = true;
                renderData.ApplyBindings(_context);
            }
        }

        private void RemoveElement(object element, RenderData renderData)
        {
            if (renderData.Added)
            {
                renderData.Added = false;
                NotifyChildHasBeenRemoved(element, renderData.Model);
            }
        }

        #endregion

        #region Disposal

        private readonly Dictionary<DataObject, object> _objectToUiElement;
        private DataRendererBindingContext _context;

        /// <summary>
        /// Releases any resources used by the object.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases any resources used by the object.
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            if (_objectToUiElement != null)
            {
                // The values are copied first because disposing a UI object may change the
                // dictionary while it is being walked. Single values and the entries of arrays that
                // are dependency objects get disposed.
                foreach (var value in _objectToUiElement.Values.ToArray())
                foreach (var obj in value as object[] ?? new[] { value })
                {
                    var depObj = obj as DependencyObject;
                    if (depObj != null)
                    {
                        var disposable = DataRenderer.GetUiObject(depObj) as UIObject;
                        if (disposable != null)
                            disposable.Dispose();
                    }
                }
            }
        }

        #endregion
    }
}
