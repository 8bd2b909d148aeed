using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Threading.Tasks;
using System.Windows.Media;
using System.ComponentModel.Composition;
using Infragistics.Designers.Core.Helpers;
using Infragistics.Designers.Services;
using Infragistics.Models.Data;
using Infragistics.Models.Presentation;


namespace Infragistics.Designers.Layers
{
    /// <summary>
    /// Hosts the rendered representations of model objects on a canvas nested inside a clipping
    /// canvas. The layer keeps them hit-test invisible except while a query runs. It maps hit
    /// elements back to their models and raises events when root and child visuals enter or leave
    /// the tree.
    /// </summary>
    [Export(typeof(IModelViewLayer))]
    [Export(typeof(ModelViewLayer))]
    [PartMetadata("Accessibility", "Private")]
    [RequireRenderTransformAlign(LayerAlignment.None)]
    public class ModelViewLayer : ContentControl, IModelViewLayer, IInternalLayer, IDisposable, IRenderTransformAlign
    {
        #region Private Properties & Constructor

        /// <summary>
        /// Half the side length, in host coordinates, of the square searched around a point in
        /// GetModelItemsTreeAt.
        /// </summary>
        private const Int32 Tolerance = 3;
        private readonly List<DataObject> _items;
        private readonly Dictionary<DataObject, RenderedObject> _map;
        private readonly List<RenderedObject> _renderedObjects;
        private readonly Canvas _clipCanvas;
        private readonly Canvas _rootCanvas;
        private readonly ModelViewRenderSettings _renderSettings;
        private Func<DataObject, UIElement, Boolean> _ignorePredicate;
        private IRendererServices _rendererServices;
        private UIElement _hitTestableRoot;
        private Boolean _isLoaded;

        public ModelViewLayer()
        {
            _clipCanvas = new Canvas();
            _rootCanvas = new Canvas();
            _hitTestableRoot = _rootCanvas;
            _clipCanvas.Children.Add(_rootCanvas);
            _clipCanvas.Loaded += OnLoaded;
            _clipCanvas.Unloaded += OnUnloaded;

            HorizontalContentAlignment = HorizontalAlignment.Stretch;
            VerticalContentAlignment = VerticalAlignment.Stretch;
            Content = _clipCanvas;

            _items = new List<DataObject>();
            _renderedObjects = new List<RenderedObject>();
            _map = new Dictionary<DataObject, RenderedObject>();

            // Rendered objects report child visuals through these callbacks, so children get the
            // same ignore filtering and events as roots.
            _renderSettings = new ModelViewRenderSettings
            {
                StoreMappings = true,
                OnChildAdded = LoadingVisualTree,
                OnChildRemoved = UnloadingVisualTree
            };

            //By default, all shapes will be consider
            _ignorePredicate = (dataObject, uiElement) => Options.GetIgnore(uiElement);
            // Hit testing stays off outside queries, so the rendered shapes do not take pointer
            // input. Each hit-test method turns it on just for its own lookup.
            DisableHitTest();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the layer identifier.
        /// </summary>
        /// <value>The layer identifier.</value>
        public LayerIdentifier Identifier
        {
            get { return LayerIdentifier.ModelViewLayer; }
        }
        
        /// <summary>
        /// Gets whether the hosting visual element is loaded.
        /// </summary>
        /// <value><c>true</c> if this instance is loaded; otherwise, <c>false</c>.</value>
        public Boolean IsLoaded
        {
            get { return _isLoaded; }
        }

        #endregion

        #region IModelViewLayer Members

        /// <summary>
        /// Gets the model object that the specified representation is mapped to.
        /// </summary>
        /// <param name="shape">The representation.</param>
        /// <returns>DataObject.</returns>
        public DataObject GetModelFor(UIElement shape)
        {
            // The first rendered object that maps the shape wins. Null means no rendered object
            // recognises the shape.
            for (var i = 0; i < _renderedObjects.Count; i++)
            {
                var model = ObtainDataObject(shape, _renderedObjects[i]);
                if (model != null)
                    return model;
            }
            return null;
        }

        /// <summary>
        /// Gets the render context for a model.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <returns>IRenderContext.</returns>
        public IRenderContext GetRenderContextFor(DataObject model)
        {
            RenderedObject renderedObject;
            // Returns null for a model that was never added or has been removed.
            return _map.TryGetValue(model, out renderedObject) ? renderedObject.RenderContext : null;
        }

        /// <summary>
        /// Sets the UIElement hosting representations that can be considered during hit testing.
        /// </summary>
        public void SetHitTestableElementRoot(UIElement hitTestableRoot)
        {
            if (ReferenceEquals(_hitTestableRoot, hitTestableRoot))
                return;

            // When the current root is the root canvas, hit testing is switched back on before the
            // swap. The call below then turns it off for both the root canvas and the new root. A
            // previous root other than the root canvas is left as it was.
            if (ReferenceEquals(_hitTestableRoot, _rootCanvas))
                EnableHitTest();

            _hitTestableRoot = hitTestableRoot;
            DisableHitTest();
        }

        /// <summary>
        /// Gets the transformer for a visual element.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <returns>GeneralTransform.</returns>
        public GeneralTransform GetTransformTo(UIElement element)
        {
            return RootCanvas.TransformToVisual(element);
        }

        /// <summary>
        /// Gets the transformer from a visual element.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <returns>GeneralTransform.</returns>
        public GeneralTransform GetTransformFrom(UIElement element)
        {
            return element.TransformToVisual(RootCanvas);
        }

        /// <summary>
        /// Method to update the visual layout of the layer
        /// </summary>
        public void UpdateVisualLayout()
        {
            if (_rootCanvas != null)
                RootCanvas.UpdateLayout();
        }

        /// <summary>
        /// Gets or sets the layer transformation.
        /// </summary>
        /// <value>The transformation.</value>
        public Transform Transformation
        {
            get { return RootCanvas.RenderTransform; }
            set { RootCanvas.RenderTransform = value; }
        }

        /// <summary>
        /// Gets or sets the content clipping geometry.
        /// </summary>
        /// <value>The clip geometry.</value>
        public Geometry ClipGeometry
        {
            get { return _clipCanvas.Clip; }
            set { _clipCanvas.Clip = value; }
        }

        /// <summary>
        /// Cleans any internal resource.
        /// </summary>
        public void Dispose()
        {
            // This disposes the rendered objects but leaves the collections and the canvas
            // children in place.
            for (var i = 0; i < _renderedObjects.Count; i++)
                _renderedObjects[i].Dispose();
        }

        /// <summary>
        /// Initializes the layer using the specified host services.
        /// </summary>
        /// <param name="containerServices">The host services.</param>
        public void Initialize(IContainerServices containerServices)
        {
            // A null host is ignored. AddItem relies on _rendererServices, so Initialize must run
            // with a host before any item is added.
            if (containerServices == null) return;

            _rendererServices = containerServices.GetExportedValue<IRendererServices>();
            _renderSettings.ContainerServices = containerServices;
        }

        #endregion

        /// <summary>
        /// Gets the root canvas for the layer.
        /// </summary>
        /// <value>The root canvas.</value>
        public Canvas RootCanvas
        {
            get { return _rootCanvas; }
        }

        /// <summary>
        /// Gets the transformer for a visual element.
        /// </summary>
        /// <param name="targetElement">The target element.</param>
        /// <returns>GeneralTransform.</returns>
        public GeneralTransform GetGeneralTransformTo(UIElement targetElement)
        {
            return RootCanvas.TransformToVisual(targetElement);
        }

        /// <summary>
        /// Adds a model object to the layers.
        /// </summary>
        /// <param name="item">The model object to add.</param>
        /// <returns><c>true</c> if the model object is added; <c>false</c> otherwise.</returns>
        public Boolean AddItem(DataObject item)
        {
            // Adding a model that is already present is rejected and renders nothing.
            if (_items.Contains(item))
                return false;

            // The collections and the canvas are updated only inside the callback, when the
            // renderer hands back the rendered object. The root event below uses the
            // representation on the returned object.
            var renderedObject = _rendererServices.Render(item, _renderSettings, rendered =>
            {
                _items.Add(item);
                _renderedObjects.Add(rendered);
                _map.Add(item, rendered);
                RootCanvas.Children.Add(rendered.Representation);
            });

            RaiseRootAddedToVisualTree(renderedObject.Representation, item);
            return true;
        }

        /// <summary>
        /// Removes a visual representation of a model object from the layers.
        /// </summary>
        /// <param name="item">The model object to remove.</param>
        /// <returns><c>true</c> if the model object is removed; <c>false</c> otherwise.</returns>
        public Boolean RemoveItem(DataObject item)
        {
            if (!_items.Contains(item))
                return false;

            // _items and _map are always updated together, so the indexer cannot miss for an item
            // that passed the Contains check.
            var renderedObject = _map[item];

            _map.Remove(item);
            _renderedObjects.Remove(renderedObject);
            _items.Remove(item);

            // Only a rendered object with a representation is taken off the canvas, disposed and
            // reported. Either way the model has already been dropped from all three collections.
            if (renderedObject.Representation != null)
            {
                RootCanvas.Children.Remove(renderedObject.Representation);
                renderedObject.Dispose();
                // The event is raised after the rendered object is disposed and removed from the
                // canvas. Handlers get the representation reference read before disposal.
                RaiseRootRemovedFromVisualTree(renderedObject.Representation, item);
            }

            return true;
        }

        /// <summary>
        /// Gets a value indicating whether the specified model object is contained
        /// in this layer.
        /// </summary>
        /// <param name="item">The model object to add.</param>
        /// <returns><c>true</c> if the model object is contained in the layer;
        /// <c>false</c> otherwise.</returns>
        public Boolean Contains(DataObject item)
        {
            return _items.Contains(item);
        }

        /// <summary>
        /// Gets a visual representation of a given model object.
        /// </summary>
        /// <param name="item">The model object.</param>
        /// <returns>The visual representation of the model object.</returns>
        public UIElement GetViewFor(DataObject item)
        {
            foreach (var renderedObject in _renderedObjects)
            {
                // The first rendered object that yields an element for the model wins.
                var element = renderedObject.RenderContext.ToUIElement(item);
                if (element != null)
                    return element;
            }

            return null;
        }

        /// <summary>
        /// Sets an method that let's the designer know when a shape should be 
        /// ignore when notifying a view element is added or removed from and 
        /// when HitTest is executed or the representation got a mouse event
        /// </summary>
        /// <param name="ignorePredicate">Method that's going to be executed
        /// to know if a shape should be ignore</param>
        public void SetIgnorePredicate(Func<DataObject, UIElement, Boolean> ignorePredicate)
        {
            // The new predicate applies only to notifications raised after this call. Elements
            // already made hit-test invisible stay that way.
            _ignorePredicate = ignorePredicate;
        }

        /// <summary>
        /// Render the root canvas and converts it to Bitmap Image
        /// </summary>
        public WriteableBitmap RenderModelViewToBitmap(Size size, Transform transform)
        {
            // The size is truncated to whole pixels, so 100.7 x 50.2 gives a 100 x 50 bitmap. The
            // transform is applied to the root canvas while rendering.
            var bitmap = WriteableBitmap.Create((Int32)size.Width, (Int32)size.Height);
            bitmap.Render(RootCanvas, transform);
            return bitmap;
        }

        #region Event Handlers

        private void OnLoaded(Object sender, EventArgs e)
        {
            // This tracks the clipping canvas, not the layer control itself.
            _isLoaded = true;
        }

        private void OnUnloaded(Object sender, EventArgs e)
        {
            _isLoaded = false;
        }

        #endregion

        #region ChildAddedToVisualTree event

        /// <summary>
        /// Occurs when a visual child element is added somewhere within the model view
        /// </summary>
        public event EventHandler<RenderedViewEventArgs> ChildAddedToVisualTree;

        private void EnableHitTest()
        {
            RootCanvas.IsHitTestVisible = true;
            // The hitTestable root may be the root canvas itself, in which case both lines set the
            // same element.
            _hitTestableRoot.IsHitTestVisible = true;
        }

        private void DisableHitTest()
        {
            RootCanvas.IsHitTestVisible = false;
            _hitTestableRoot.IsHitTestVisible = false;
        }
        
        /// <summary>
        /// Handler for the rendered model view object when its visual is added to the visual tree
        /// </summary>
        private void LoadingVisualTree(Object sender, RenderedObjectEventArgs e)
        {
            var renderedObject = (RenderedObject)sender;
            var shape = e.Element as UIElement;
                                       
            // Element found!
            if (shape != null)
            {                
                NotifyChildAddedToVisualTree(sender, shape, e.DataObject);
                return;
            }

            // Element not found, get it with asynchronous call
            var elementTask = renderedObject.ToUIElement(e.DataObject).First();
            elementTask.ContinueWith(task => 
            {
                if (task.IsCompleted && task.Result != null)
                {
                    NotifyChildAddedToVisualTree(sender, task.Result, e.DataObject);
                }
            }, TaskContinuationOptions.ExecuteSynchronously);
        }

        /// <summary>
        /// Notify that a child element was added to the visual tree only if
        /// the resulting elements from the visual tree can be considered in HitTest
        /// </summary>
        /// <param name="element">UIElement to check</param>
        private void NotifyChildAddedToVisualTree(Object sender, UIElement element, DataObject model)
        {
            // Ignored elements are made hit-test invisible, so later queries skip them, and no
            // event is raised for them.
            if (_ignorePredicate(model, element))
            {
                element.IsHitTestVisible = false;
                return;
            }
            
            if (ChildAddedToVisualTree != null)
                ChildAddedToVisualTree(sender, new RenderedViewEventArgs(element, model));            
        }

        #endregion

        #region ChildRemovedFromVisualTree event

        /// <summary>
        /// Event to indicate that a element was removed from any visual tree
        /// </summary>
        public event EventHandler<RenderedViewEventArgs> ChildRemovedFromVisualTree;
        
        private void UnloadingVisualTree(Object sender, RenderedObjectEventArgs e)
        {
            var renderedObject = (RenderedObject)sender;
            var shape = e.Element as UIElement;

            // Element found!
            if (shape != null)
            {
                NotifyChildRemovedFromVisualTree(sender, shape, e.DataObject);
                return;
            }

            // Element not found, get it with asynchronous call
            var elementTask = renderedObject.ToUIElement(e.DataObject).First();            
            // Same as the add path: only the first task is used, and the removal is reported only
            // if it yields an element.
            elementTask.ContinueWith(task =>
            {
                if (task.IsCompleted && task.Result != null)
                {
                    NotifyChildRemovedFromVisualTree(sender, task.Result, e.DataObject);
                }                
            }, TaskContinuationOptions.ExecuteSynchronously);
        }

        /// <summary>
        /// Notify that a child element is removed from the visual tree only if
        /// the resulting elements from the visual tree can be considered in HitTest
        /// </summary>
        private void NotifyChildRemovedFromVisualTree(Object sender, UIElement element, DataObject dataObject)
        {
            // The same ignore rule as on add. An ignored element is only made hit-test invisible.
            if (_ignorePredicate(dataObject, element))
            {
                element.IsHitTestVisible = false;
                return;
            }

            if (ChildRemovedFromVisualTree != null)
                ChildRemovedFromVisualTree(sender, new RenderedViewEventArgs(element, dataObject));            
        }

        #endregion

        #region RootAddedToVisualTree event

        /// <summary>
        /// Event to indicate that the root renderer representation of a
        /// model object is added to the visual tree
        /// </summary>
        public event EventHandler<RenderedViewEventArgs> RootAddedToVisualTree;

        private void RaiseRootAddedToVisualTree(UIElement visual, DataObject item)
        {
            // The root representation follows the same ignore rule as child elements.
            if (_ignorePredicate(item, visual))
            {
                visual.IsHitTestVisible = false;
                return;
            }

            if (RootAddedToVisualTree != null)
                RootAddedToVisualTree(this, new RenderedViewEventArgs(visual, item));
        }

        #endregion

        #region RootRemovedFromVisualTree event

        /// <summary>
        /// Event to indicate that the root renderer representation of a
        /// model object is removed from the visual tree
        /// </summary>
        public event EventHandler<RenderedViewEventArgs> RootRemovedFromVisualTree;

        private void RaiseRootRemovedFromVisualTree(UIElement visual, DataObject item)
        {
            // The removed root follows the same ignore rule before the event is raised.
            if (_ignorePredicate(item, visual))
            {
                visual.IsHitTestVisible = false;
                return;
            }

            if (RootRemovedFromVisualTree != null)
                RootRemovedFromVisualTree(this, new RenderedViewEventArgs(visual, item));
        }

        #endregion

        #region Hit Testing

        /// <summary>
        /// Gets the HitTest of visual elements within a point location
        /// </summary>
        /// <param name="hostPosition">Location to hit test</param>
        /// <param name="branch">The parent for the hit testing</param>
        public IEnumerable<UIElement> HitTest(Point hostPosition, UIElement branch)
        {
            // Hit testing is on only for the duration of this query.
            EnableHitTest();
            var result = VisualTreeHelper.FindElementsInHostCoordinates(hostPosition, branch);            
            DisableHitTest();
            return result;
        }

        /// <summary>
        /// Gets the HitTest of visual elements within an area
        /// </summary>
        /// <param name="hostArea">The area for the hit test</param>
        /// <param name="branch">The parent for the hit testing</param>
        public IEnumerable<UIElement> HitTest(Rect hostArea, UIElement branch)
        {
            EnableHitTest();
            var result = VisualTreeHelper.FindElementsInHostCoordinates(hostArea, branch);
            DisableHitTest();
            return result;
        }

        /// <summary>
        /// Gets all the models that intersects an area
        /// </summary>
        /// <param name="hostArea">Area to hit test</param>
        /// <param name="acceptCondition">Condition model to return</param>
        public IEnumerable<DataObject> GetModelsIn(Rect hostArea, Func<Infragistics.Models.Data.DataObject, bool> acceptCondition = null)
        {
            // This is an iterator, so the enable, query and disable steps run on the first
            // MoveNext, not when the method is called. A model is yielded once for every rendered
            // object that maps a hit shape, and duplicates are not removed.
            EnableHitTest();
            var hitListEnumerator = VisualTreeHelper.FindElementsInHostCoordinates(hostArea, RootCanvas);
            DisableHitTest();

            foreach (var shape in hitListEnumerator)
            {
                for (var i = 0; i < _renderedObjects.Count; i++)
                {
                    var renderedObject = _renderedObjects[i];
                    var model = ObtainDataObject(shape, renderedObject);

                    if (model != null)
                    {
                        if (acceptCondition == null || acceptCondition(model))
                            yield return model;
                    }
                }
            }
        }

        /// <summary>
        /// Gets all the models that intersects a point location
        /// </summary>
        /// <param name="hostPosition">Points location</param>
        /// <param name="acceptCondition">Condition model to return</param>
        public IEnumerable<DataObject> GetModelsAt(Point hostPosition, Func<Infragistics.Models.Data.DataObject, bool> acceptCondition = null)
        {
            // Same deferred execution as GetModelsIn. The query runs only when the result is first
            // enumerated.
            EnableHitTest();
            var hitListEnumerator = VisualTreeHelper.FindElementsInHostCoordinates(hostPosition, RootCanvas);
            DisableHitTest();

            foreach (var shape in hitListEnumerator)
            {
                for (var i = 0; i < _renderedObjects.Count; i++)
                {
                    var renderedObject = _renderedObjects[i];
                    var model = ObtainDataObject(shape, renderedObject);

                    if (model != null)
                    {
                        if (acceptCondition == null || acceptCondition(model))
                            yield return model;
                    }
                }
            }
        }      

        /// <summary>
        /// Gets the topmost model that intersects a point location
        /// </summary>
        /// <param name="hostPosition">Point location to hit test</param>
        public DataObject GetTopmostModelAt(Point hostPosition)
        {
            return GetTopmostModelAt(hostPosition, null);
        }
        
        /// <summary>
        /// Gets the Topmost element at the given location
        /// </summary>
        /// <param name="hostPosition">Location to hit test</param>
        /// <param name="acceptCondition">Condition of the model to return</param>
        public DataObject GetTopmostModelAt(Point hostPosition, Func<DataObject, Boolean> acceptCondition)
        {
            // The finally block turns hit testing back off even when acceptCondition throws.
            EnableHitTest();
            try
            {
                var hitTestEnumerator = VisualTreeHelper
                                            .FindElementsInHostCoordinates(hostPosition, RootCanvas);

                // Hits are checked in the order the visual tree helper returns them. The first
                // accepted model is returned, so it is treated as the topmost one.
                foreach (var shape in hitTestEnumerator)
                {
                    for (var i = 0; i < _renderedObjects.Count; i++)
                    {
                        var renderedObject = _renderedObjects[i];
                        var model = ObtainDataObject(shape, renderedObject);

                        if (model != null)
                        {
                            if (acceptCondition == null || acceptCondition(model))
                                return model;
                        }                        
                    }
                }
                return null;
            }
            finally { DisableHitTest(); }
        }

        /// <summary>
        /// Gets all the models that intersects a point location
        /// </summary>
        /// <param name="hostPosition">Points location</param>
        public IEnumerable<DataObject> GetModelItemsTreeAt(Point hostPosition)
        {
            EnableHitTest();
            try
            {
                var hitListEnumerator = new List<DataObject>();
                // This builds a square 2 * Tolerance wide, centred on the point. For example, (10,
                // 20) with Tolerance 3 gives the rect (7, 17, 6, 6).
                var area = new Rect(hostPosition.X - Tolerance, hostPosition.Y - Tolerance, 2 * Tolerance, 2 * Tolerance);
                var hitTestEnumerator = VisualTreeHelper.FindElementsInHostCoordinates(area, RootCanvas);
                foreach (var shape in hitTestEnumerator)
                {
                    // Every rendered object is asked about every hit shape, and all matches are
                    // kept. The same model can appear more than once.
                    for (var i = 0; i < _renderedObjects.Count; i++)
                    {
                        var renderedObject = _renderedObjects[i];                        
                        if (shape != null)
                        {
                            var model = renderedObject.ToDataObject(shape);

                            if (model != null)
                            {
                                hitListEnumerator.Add(model);
                            }
                        }
                    }
                }
                return hitListEnumerator;
            }
            finally { DisableHitTest(); }
        }

        #endregion

        #region Private Methods

        private static DataObject ObtainDataObject(UIElement shape, RenderedObject renderedObject)
        {
            var model = renderedObject.ToDataObject(shape);
            if (model != null)
                return model;

            return null;
        }

        #endregion
    }
}
