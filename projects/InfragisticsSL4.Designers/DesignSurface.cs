using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Designers.Input;
using Infragistics.Designers.Layers;
using Infragistics.Designers.Services;
using Infragistics.Models.Data;

namespace Infragistics.Designers
{
    /// <summary>
    /// The control that hosts a designer: it owns the dependency container of the designer, builds
    /// the layers through the structure builder of the subclass, and holds the viewport (center
    /// and zoom) and the root model items. It initializes when it is first loaded; subclasses
    /// fetch their services in <see cref="OnInitialized()"/>.
    /// </summary>
    public abstract class DesignSurface : ContentControl, IDisposable
    {
        #region Dependency properties

        public static readonly DependencyProperty ViewportCenterProperty = DependencyProperty.Register(
            "ViewportCenter", typeof(Point), typeof(DesignSurface),
            new PropertyMetadata(new Point(), (d, e) => ((DesignSurface)d).OnViewportCenterChanged((Point)e.OldValue, (Point)e.NewValue)));

        public static readonly DependencyProperty ZoomProperty = DependencyProperty.Register(
            "Zoom", typeof(double), typeof(DesignSurface),
            new PropertyMetadata(100d, (d, e) => ((DesignSurface)d).OnZoomChanged((double)e.OldValue, (double)e.NewValue)));

        public static readonly DependencyProperty ZoomMinimumProperty = DependencyProperty.Register(
            "ZoomMinimum", typeof(double), typeof(DesignSurface),
            new PropertyMetadata(10d, (d, e) => ((DesignSurface)d).OnZoomMinimumChanged((double)e.NewValue)));

        public static readonly DependencyProperty ZoomMaximumProperty = DependencyProperty.Register(
            "ZoomMaximum", typeof(double), typeof(DesignSurface),
            new PropertyMetadata(400d, (d, e) => ((DesignSurface)d).OnZoomMaximumChanged((double)e.NewValue)));

        #endregion

        #region Fields

        private readonly IInputManager _inputManager;
        private readonly IProfiler _profiler;
        private DependencyFactoryContainerManager _containerManager;
        private IVisualStructureBuilder _builder;
        private ViewportManager _viewportManager;
        private ModelManager _modelManager;
        private ObservableCollection<DataObject> _modelItems;
        private EventHandler _initialized;

        #endregion

        #region Constructors

        protected DesignSurface()
            : this(null, null)
        {
        }

        /// <param name="inputManager">The input manager to use; null to use the designer's own.</param>
        /// <param name="profiler">A profiler that gets access to the designer internals; may be null.</param>
        protected DesignSurface(IInputManager inputManager, IProfiler profiler)
        {
            _inputManager = inputManager;
            _profiler = profiler;
            HorizontalContentAlignment = HorizontalAlignment.Stretch;
            VerticalContentAlignment = VerticalAlignment.Stretch;
            Focusable = true;
            Loaded += OnLoaded;
            Unloaded += OnUnloaded;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the container of the designer's services, built on first use; the layers wait for load.
        /// </summary>
        public IContainerServices Container
        {
            get { return CreateContainer().PublicContainerService; }
        }

        /// <summary>
        /// Gets the render manager that renders the model items.
        /// </summary>
        public RenderManager RenderManager
        {
            get { return Container.GetExportedValue<RenderManager>(); }
        }

        /// <summary>
        /// Gets whether the surface has built its services and layers.
        /// </summary>
        public new bool IsInitialized { get; private set; }

        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Gets or sets the root model items shown by the surface.
        /// </summary>
        public ObservableCollection<DataObject> ModelItems
        {
            get { return _modelItems; }
            set
            {
                if (_modelItems == value)
                    return;
                if (_modelItems != null)
                    _modelItems.CollectionChanged -= OnModelItemsCollectionChanged;
                _modelItems = value;
                if (_modelItems != null)
                    _modelItems.CollectionChanged += OnModelItemsCollectionChanged;
                if (_modelManager != null)
                    _modelManager.RootModelReseted();
            }
        }

        /// <summary>
        /// Gets or sets the model point shown at the center of the surface.
        /// </summary>
        public Point ViewportCenter
        {
            get { return (Point)GetValue(ViewportCenterProperty); }
            set { SetValue(ViewportCenterProperty, value); }
        }

        /// <summary>
        /// Gets or sets the zoom, in percent.
        /// </summary>
        public double Zoom
        {
            get { return (double)GetValue(ZoomProperty); }
            set { SetValue(ZoomProperty, value); }
        }

        public double ZoomMinimum
        {
            get { return (double)GetValue(ZoomMinimumProperty); }
            set { SetValue(ZoomMinimumProperty, value); }
        }

        public double ZoomMaximum
        {
            get { return (double)GetValue(ZoomMaximumProperty); }
            set { SetValue(ZoomMaximumProperty, value); }
        }

        /// <summary>
        /// Gets the size of the surface on screen.
        /// </summary>
        public Size ViewportRealSize
        {
            get { return new Size(ActualWidth, ActualHeight); }
        }

        /// <summary>
        /// Gets the model area visible on the surface.
        /// </summary>
        public Rect Viewport
        {
            get
            {
                if (_viewportManager != null)
                    return _viewportManager.Viewport;
                double scale = Zoom / 100;
                var size = new Size(ActualWidth / scale, ActualHeight / scale);
                return new Rect(new Point(ViewportCenter.X - size.Width / 2, ViewportCenter.Y - size.Height / 2), size);
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Occurs once the surface has built its services and layers.
        /// </summary>
        public new event EventHandler Initialized
        {
            add { _initialized += value; }
            remove { _initialized -= value; }
        }

        /// <summary>
        /// Occurs when the viewport center, the zoom or the surface size changes.
        /// </summary>
        public event EventHandler<ViewportChangedEventArgs> ViewportChanged;

        #endregion

        #region Methods

        /// <summary>
        /// Runs the handler now when the surface is initialized, otherwise once it is.
        /// </summary>
        public void WhenInitialized(EventHandler handler)
        {
            if (IsInitialized)
            {
                handler(this, EventArgs.Empty);
                return;
            }

            EventHandler once = null;
            once = (sender, e) =>
            {
                _initialized -= once;
                handler(sender, e);
            };
            _initialized += once;
        }

        /// <summary>
        /// Moves the keyboard focus to the active input layer of the surface.
        /// </summary>
        public void FocusDesignSurface()
        {
            if (!IsInitialized)
            {
                Focus();
                return;
            }

            Container.GetExportedValue<IInputManager>().SetFocus();
        }

        public virtual void Dispose()
        {
            if (IsDisposed)
                return;
            IsDisposed = true;

            Loaded -= OnLoaded;
            Unloaded -= OnUnloaded;
            // The model manager is let go before the items: a reset onto no items throws there
            // (it reads the surface's items).
            if (_modelManager != null)
            {
                _modelManager.RootModelItemAdded -= OnRootModelItemAdded;
                _modelManager.RootModelItemRemoved -= OnRootModelItemRemoved;
                _modelManager.ModelReseted -= OnModelReseted;
            }
            _modelManager = null;
            ModelItems = null;
            if (_viewportManager != null)
                _viewportManager.ViewportChanged -= OnViewportManagerViewportChanged;
            if (_containerManager != null)
                _containerManager.Dispose();
            _viewportManager = null;
        }

        /// <summary>
        /// Returns the key of the designer's metadata: an <see cref="IDependenciesModule"/> whose
        /// dependencies are registered into the designer's container.
        /// </summary>
        protected virtual object GetMetadataKey()
        {
            return null;
        }

        /// <summary>
        /// Creates the builder of the layers of this surface.
        /// </summary>
        protected abstract IVisualStructureBuilder CreateStructureBuilder();

        /// <summary>
        /// Called once the services and the layers exist, before <see cref="Initialized"/> is raised.
        /// </summary>
        protected virtual void OnInitialized()
        {
        }

        private DependencyFactoryContainerManager CreateContainer()
        {
            if (_containerManager != null)
                return _containerManager;
            _containerManager = new DependencyFactoryContainerManager();
            var factory = _containerManager.PublicFactory;
            var container = _containerManager.PublicContainerService;

            DesignSurfaceDependencies.Instance.RegisterDependencies(factory);
            factory.Bind<IContainerServices>().To(container);
            factory.Bind<IContainerManager>().To(_containerManager);
            factory.Bind<DesignSurface>().To(this);
            factory.Bind<ModelViewLayer>().AsSingleton();
            factory.Bind<IModelViewLayer>().To<ModelViewLayer>();
            factory.Bind<Infragistics.Designers.Services.IModelViewServices>().To<ModelViewServices>().AsSingleton();
            if (_inputManager != null)
                factory.Bind<IInputManager>().To(_inputManager);
            if (_profiler != null)
            {
                factory.Bind<IProfiler>().To(_profiler);
                _profiler.Designer = new DesignerInternal(_containerManager);
            }

            var module = GetMetadataKey() as IDependenciesModule;
            if (module != null)
                module.RegisterDependencies(factory);
            return _containerManager;
        }

        private void Initialize()
        {
            var factory = CreateContainer().PublicFactory;
            var container = _containerManager.PublicContainerService;

            // Layers.
            _viewportManager = container.GetExportedValue<ViewportManager>();
            _viewportManager.ViewportChanged += OnViewportManagerViewportChanged;
            _builder = CreateStructureBuilder();
            container.GetExportedValue<LayerManager>().InitializeVisual(_builder, _viewportManager);
            factory.Bind<IAdornerLayer>().To(_builder.AdornerLayer);
            Content = _builder.DesignerRootVisual;
            _builder.InitializeVisual();
            _builder.IsActive = true;

            // Parts that listen from the start: input, gestures, features and the models. The
            // input manager is switched onto the default input layer once the gesture dispatcher
            // listens to it, so the layer's gestures reach the tools' tasks.
            var inputManager = container.GetExportedValue<IInputManager>();
            container.GetExportedValue<IGestureDispatchManager>();
            inputManager.SwitchToDefaultCaptureLayer();
            container.GetExportedValue<FeatureManager>().InitializeVisual();
            _modelManager = container.GetExportedValue<ModelManager>();
            _modelManager.RootModelItemAdded += OnRootModelItemAdded;
            _modelManager.RootModelItemRemoved += OnRootModelItemRemoved;
            _modelManager.ModelReseted += OnModelReseted;
            if (_modelItems != null)
                _modelManager.RootModelReseted();
            _viewportManager.InitializeVisual();

            IsInitialized = true;
            OnInitialized();
            var handler = _initialized;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            if (!IsInitialized)
                Initialize();
            else if (_builder != null)
                _builder.IsActive = true;
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            if (_builder != null)
                _builder.IsActive = false;
        }

        private void OnModelItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (_modelManager == null)
                return;
            if (e.Action == NotifyCollectionChangedAction.Reset)
                _modelManager.RootModelReseted();
            else
                _modelManager.RootModelChanged(e.Action, e.OldItems, e.NewItems);
        }

        /// <summary>
        /// The roots added to the surface are rendered on the model view layer.
        /// </summary>
        private void OnRootModelItemAdded(object sender, ModelChangeEventArgs e)
        {
            foreach (var item in e.Items)
                _builder.ModelViewLayer.AddItem(item);
        }

        /// <summary>
        /// The removed roots are taken off the model view layer. On a reset the old roots are
        /// reported after the current ones were rendered (OnModelReseted), so a root the surface
        /// still holds stays.
        /// </summary>
        private void OnRootModelItemRemoved(object sender, ModelChangeEventArgs e)
        {
            foreach (var item in e.Items)
            {
                if (!_modelItems.Contains(item))
                    _builder.ModelViewLayer.RemoveItem(item);
            }
        }

        /// <summary>
        /// A reset raises no added event for the surface's roots, so they are rendered here; the
        /// layer skips those it already holds.
        /// </summary>
        private void OnModelReseted(object sender, EventArgs e)
        {
            foreach (var item in _modelItems)
                _builder.ModelViewLayer.AddItem(item);
        }

        private void OnViewportManagerViewportChanged(object sender, ViewportChangedEventArgs e)
        {
            var handler = ViewportChanged;
            if (handler != null)
                handler(this, e);
        }

        private void OnViewportCenterChanged(Point oldValue, Point newValue)
        {
            if (_viewportManager != null)
                _viewportManager.OnViewportCenterChanged(oldValue, newValue);
        }

        private void OnZoomChanged(double oldValue, double newValue)
        {
            if (_viewportManager != null)
                _viewportManager.OnZoomChanged(oldValue, newValue);
        }

        private void OnZoomMinimumChanged(double newValue)
        {
            if (_viewportManager != null)
                _viewportManager.OnZoomMinimumChanged(newValue);
        }

        private void OnZoomMaximumChanged(double newValue)
        {
            if (_viewportManager != null)
                _viewportManager.OnZoomMaximumChanged(newValue);
        }

        #endregion
    }
}
