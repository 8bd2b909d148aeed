using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Infragistics.Designers;
using Infragistics.Designers.Features;
using Infragistics.Designers.Input;
using Infragistics.Designers.Layers;
using Infragistics.Designers.Services;
using Infragistics.Designers.Tools;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Documents.Adorners
{
    /// <summary>
    /// A base class used when creating adorner controls.
    /// </summary>
    public abstract class BaseControlAdorner : Control, IReusableAdorner
    {
        private readonly IReusableAdornerProvider _adornerProvider;
        private readonly ScaleTransform _scale;

        /// <summary>
        /// Created on first access through Tasks, so adorners without tasks allocate no list.
        /// </summary>
        private List<Task> _tasks;
        /// <summary>
        /// Types queued by AddTask are resolved into instances only when the adorner is positioned,
        /// because the container is not known before InitializeVisual.
        /// </summary>
        private List<Type> _tasksToAdd;

        private IAdornerLayer _adornerLayer;
        private DataObject _adornedModel;
        private FrameworkElement _adornedVisual;
        private IContainerServices _containerService;
        private DesignerServices _services;
        private Rect _currentBounds;

        /// <summary>
        /// The default bounds changed event.
        /// </summary>
        public event EventHandler<BoundsChangedEventArgs> BoundsChanged;

        /// <summary>
        /// Called whenever the model's ViewModel or bounds have changed.
        /// </summary>
        /// <param name="model">The model which has changed.</param>
        /// <param name="visual">The model's visual element.</param>
        public abstract void UpdateRelativeProperties(DataObject model, FrameworkElement visual);

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseControlAdorner"/> type.
        /// </summary>
        /// <param name="adornerProvider">The adorner provider that instantiated the adorner.</param>
        /// <param name="scaleIfZoomChanges">Whether the adorner should be scaled when the zoom changes. Default to <see langword="false"/>.</param>
        protected BaseControlAdorner(IReusableAdornerProvider adornerProvider, bool scaleIfZoomChanges = false)
            : this(adornerProvider.Services, scaleIfZoomChanges)
        {
            this._adornerProvider = adornerProvider;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseControlAdorner"/> type.
        /// </summary>
        protected BaseControlAdorner() : this((DesignerServices)null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseControlAdorner"/> type.
        /// </summary>
        /// <param name="services">The designer services.</param>
        /// <param name="scaleIfZoomChanges">Whether the adorner should be scaled when the zoom changes. Default to <see langword="false"/>.</param>
        protected BaseControlAdorner(DesignerServices services, bool scaleIfZoomChanges = false)
        {
            // Makes the default style the one keyed by the concrete subclass type, so every
            // subclass needs its own style.
            this.DefaultStyleKey = GetType();

            this._services = services;
            if (scaleIfZoomChanges)
            {
                this._scale = new ScaleTransform();
                // Zoom is a percentage; for example, a zoom of 150 gives a scale factor of 1.5.
                this._scale.ScaleY = this._scale.ScaleX = Services.ViewportServices.Zoom / 100;
                // This handler is never detached in the shown code, so the viewport services keep
                // a reference to the adorner.
                this.Services.ViewportServices.ViewportChanged += ViewportServicesViewportChanged;

                RenderTransform = this._scale;
            }
        }

        /// <summary>
        /// The <see cref="IContainerServices"/>.
        /// </summary>
        public IContainerServices ContainerServices
        {
            get { return this._containerService; }
        }

        /// <summary>
        /// The scale transformation of the adorner.
        /// </summary>
        public ScaleTransform Scale
        {
            get { return this._scale; }
        }

        /// <summary>
        /// The model that the adorner adorns.
        /// </summary>
        public DataObject AdornedModel
        {
            get { return this._adornedModel; }
        }

        /// <summary>
        /// The visual that the adorner adorns.
        /// </summary>
        public FrameworkElement AdornedVisual
        {
            get { return this._adornedVisual; }
        }

        /// <summary>
        /// The tasks that adorner has.
        /// </summary>
        public IList<Task> Tasks
        {
            get
            {
                if (this._tasks == null)
                {
                    this._tasks = new List<Task>();
                }

                return this._tasks;
            }
        }

        /// <summary>
        /// The visual element of the adorner to be added to the <see cref="IAdornerLayer"/>.
        /// </summary>
        public FrameworkElement Visual
        {
            get { return this; }
        }

        /// <summary>
        /// The designer serivces assigned to the adorner.
        /// </summary>
        protected DesignerServices Services
        {
            get { return this._services; }
        }

        /// <summary>
        /// The <see cref="IAdornerLayer"/> that the adorner is in. This is the layer that has been passed to <see cref="Features.IAdorner.InitializePosition"/>.
        /// </summary>
        protected IAdornerLayer AdornerLayer
        {
            get { return this._adornerLayer; }
        }

        /// <summary>
        /// Represents whether the adorner should subscribe to change notification of the UpdateRelativeProperties method.
        /// Default to return false, if the <see cref="AdornedModel"/> is the <see cref="DataObject"/> that is currently displayed in the document window.
        /// </summary>
        protected virtual bool SubscribeToChangeInRelativeProperties
        {
            // Comparing with the model root means the adorner does not ask for relative updates
            // when it adorns the document root itself.
            get { return this._services.ModelRoot != AdornedModel; }
        }

        /// <summary>
        /// Called whenever a model has be unloaded.
        /// </summary>
        /// <param name="model">The model which has been unloaded.</param>
        /// <param name="visual">The model's visual element.</param>
        public virtual void ElementUnloaded(DataObject model, FrameworkElement visual)
        {
            this._currentBounds = Rect.Empty;
        }

        /// <summary>
        /// Configures the adorner with the main model and its visual.
        /// </summary>
        /// <param name="adornedModel">The model that is being adorned.</param>
        /// <param name="adornedVisual">The visual element of the model.</param>
        public virtual void Configure(DataObject adornedModel, FrameworkElement adornedVisual)
        {
            this._adornedModel = adornedModel;
            this._adornedVisual = adornedVisual;
        }

        /// <summary>
        /// Corresponds to <see cref="IDisposable.Dispose"/>.
        /// </summary>
        public void Dispose()
        {
            // The subclass hook runs first, while the adorned model and visual are still set, so
            // it can unsubscribe from them.
            OnAdornerDisposed();

            if (this._adornerProvider != null)
            {
                // Lets the provider know the adorner is free, so it can be reused or pooled.
                this._adornerProvider.NotifyAdornerDisposed(this);
            }

            // The bounds are cleared so a reused adorner does not report stale bounds before its
            // next update.
            this._currentBounds = Rect.Empty;
            this._adornedVisual = null;
            this._adornedModel = null;
        }

        /// <summary>
        /// Adds a task of the specified type to the <see cref="Tasks"/> collection.
        /// </summary>
        /// <typeparam name="T">The type of the temp to add.</typeparam>
        public void AddTask<T>() where T : Task
        {
            AddTask(typeof(T));
        }

        /// <summary>
        ///  Adds a task of the specified type to the <see cref="Tasks"/> collection.
        /// </summary>
        /// <param name="type">The type of the task to add.</param>
        public void AddTask(Type type)
        {
            if (this._tasksToAdd == null)
            {
                this._tasksToAdd = new List<Type>();
            }

            // Adding the same type twice queues it twice, so two task instances are created.
            this._tasksToAdd.Add(type);
        }
        
        /// <summary>
        /// Returns the current bounds of the whole adorner. 
        /// </summary>
        /// <returns>The current adorner bounds.</returns>
        public Rect GetAdornerBounds()
        {
            return this._currentBounds;
        }

        /// <summary>
        /// Determines if the specified element was clicked by executing a tool <see cref="MouseToolMachine.ExecutedToolsEnded"/>.
        /// </summary>
        /// <param name="args">The args from the executed tool event</param>
        /// <param name="elementName">The name of the element that is checked </param>
        /// <returns></returns>
        public bool ClickedOnElement(ExecutedToolEventArgs args, string elementName)
        {
            // Expects the tool parameter to be GestureData with a MouseGesture inside; any other
            // type throws InvalidCastException.
            GestureData gestureData = (GestureData)args.Parameter;
            MouseGesture gesture = (MouseGesture)gestureData.InputGesture;
            Point mousePosition = gesture.MouseHostPosition;

            // Hits are reported topmost first, so the search stops at this adorner and only its
            // own children above it are considered.
            foreach (UIElement uiEl in VisualTreeHelper.FindElementsInHostCoordinates(mousePosition, this))
            {
                if (uiEl == this)
                    break;

                FrameworkElement el = uiEl as FrameworkElement;
                if (el != null && !string.IsNullOrEmpty(el.Name))
                    if (elementName == el.Name)
                        return true;
            }

            return false;
        }

        public IEnumerable<string> GetClickedElementsNames(ExecutedToolEventArgs args)
        {
            GestureData gestureData = (GestureData)args.Parameter;
            MouseGesture gesture = (MouseGesture)gestureData.InputGesture;
            Point mousePosition = gesture.MouseHostPosition;

            // Every hit element is cast to FrameworkElement, with no stop at this adorner. The
            // sequence is lazy, so the hit test runs again each time it is enumerated.
            var result = VisualTreeHelper.FindElementsInHostCoordinates(mousePosition, this)
                                .Select(elem => ((FrameworkElement)elem).Name);
            return result;
        }

        /// <summary>
        /// This method is used to set the index where the adorner is add to the canvas of the <see cref="IAdornerLayer"/>.
        /// </summary>
        /// <param name="index">The index</param>
        public void SetZIndex(AdornerIndex index)
        {
            // Relies on AdornerIndex values being valid Canvas z-order integers.
            Canvas.SetZIndex(this, (int)index);
        }

        void IAdorner.InitializeVisual(IContainerServices containerServices)
        {
            // Re-initialising with the same container keeps the cached services. OnAdornerCreated
            // still runs each time, so overrides must tolerate repeated calls.
            if (!ReferenceEquals(this._containerService, containerServices))
            {
                this._containerService = containerServices;

                if (this._adornerProvider == null)
                {
                    // Adorners built without a provider get their services only here, so Services
                    // is null until InitializeVisual has run.
                    this._services = this._containerService.GetExportedValue<DesignerServices>();
                }
            }

            OnAdornerCreated();
        }

        bool IAdorner.InitializePosition(IAdornerLayer layer)
        {
            // The template is applied before the subclass hooks run, so template parts looked up
            // in OnApplyTemplate are present in OnAdornerLoaded.
            ApplyTemplate();
            this._adornerLayer = layer;

            // Needs _containerService, so InitializeVisual must run before InitializePosition.
            SetupTasks();
            OnAdornerLoaded();

            // The return value tells the layer whether to call UpdateRelativeProperties on
            // changes.
            return SubscribeToChangeInRelativeProperties;
        }

        /// <summary>
        /// Called whenever the adorner instance has been created by a container.
        /// </summary>
        protected virtual void OnAdornerCreated()
        { }

        /// <summary>
        /// Called whenever the adorner has been positioned on an adorner layer.
        /// </summary>
        protected virtual void OnAdornerLoaded()
        { }

        /// <summary>
        /// Called whenever the adorner has been disposed. Use this method to remove any subscriptions.
        /// </summary>
        protected virtual void OnAdornerDisposed()
        { }

        /// <summary>
        /// Notifies the subscribers of the <see cref="BoundsChanged"/> that the adorner's bounds have changed.
        /// </summary>
        /// <param name="oldBounds">The old bounds.</param>
        /// <param name="newBounds">The new bounds</param>
        protected void NotifyBoundsChanged(Rect oldBounds, Rect newBounds)
        {
            // The bounds are stored before the event is raised, so handlers calling
            // GetAdornerBounds already see the new value.
            this._currentBounds = newBounds;
            if (BoundsChanged != null)
            {
                BoundsChanged(this, new BoundsChangedEventArgs(oldBounds, newBounds));
            }
        }

        private void SetupTasks()
        {
            if (this._tasksToAdd != null)
            {
                foreach (Type task in this._tasksToAdd)
                {
                    Task createTask = (Task)this._containerService.GetExportedValue(task);
                    this.Tasks.Add(createTask);
                }

                // Clearing the queue means the next positioning does not create the same tasks
                // again. Tasks already created stay in Tasks.
                this._tasksToAdd.Clear();
            }
        }

        private void ViewportServicesViewportChanged(object sender, ViewportChangedEventArgs e)
        {
            // The zoom percentage is converted to a factor, for example 200 becomes 2.0. This
            // handler only runs when scaling was requested, so _scale is set.
            this._scale.ScaleY = this._scale.ScaleX = e.NewZoom / 100;
        }
    }
}
