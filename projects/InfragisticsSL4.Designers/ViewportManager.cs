using System;
using System.ComponentModel.Composition;
using System.Windows;
using Infragistics.Designers.Services;

namespace Infragistics.Designers
{
    /// <summary>
    /// Tracks the viewport changes.
    /// </summary>
    [Export(typeof(ViewportManager))]
    [PartMetadata("Accessibility", "Private")]
    public class ViewportManager
    {
        #region Private members

        private readonly DesignSurface _designSurface;

        /// <summary>
        /// Viewport center initialized flag
        /// </summary>
        private bool _flagViewportCenterInitialized;

        /// <summary>
        /// Viewport center explicitly set flag
        /// </summary>
        private bool _flagViewportCenterExplicitlySet;

        /// <summary>
        /// Flag to indicate when viewport events should start getting raised.
        /// </summary>
        private bool _flagStartWireing;

        /// <summary>
        /// Viewport is dirty.
        /// </summary>
        private bool _viewportDirty;

        /// <summary>
        /// The viewport
        /// </summary>
        private Rect _viewport;

        /// <summary>
        /// Graph editor's visible viewport changed that will be raised in the public.
        /// </summary>
        private EventHandler<ViewportChangedEventArgs> _viewportChangedPublic;

        /// <summary>
        /// Viewport changed that will be raised internally.
        /// </summary>
        private EventHandler<ViewportChangedEventArgs> _viewportChanged;

        /// <summary>
        /// The last known application window size, used to detect window size changes when running out of browser.
        /// </summary>
        private Size _lastAppWndSize;

        #endregion

        #region Event

        /// <summary>
        /// Gets or sets when graph editor's visible viewport changes
        /// </summary>
        public event EventHandler<ViewportChangedEventArgs> ViewportChanged
        {
            add { _viewportChangedPublic += value; }
            remove { _viewportChangedPublic -= value; }
        }

        /// <summary>
        /// Gets or sets when graph editor's visible viewport changes
        /// </summary>
        internal event EventHandler<ViewportChangedEventArgs> InternalViewportChanged
        {
            add
            {
                _viewportChanged += value;
            }

            remove
            {
                _viewportChanged -= value;
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewportManager"/> class.
        /// </summary>
        /// <param name="containerServices">The container to service relation.</param>
        [ImportingConstructor]
        public ViewportManager(IContainerServices containerServices)
        {
            // The surface may already be laid out when this part is composed. If it has a size,
            // the viewport is centered now; otherwise the first SizeChanged does it.
            _designSurface = containerServices.GetExportedValue<DesignSurface>();
            if (this.Surface.ActualWidth > 0 && this.Surface.ActualHeight > 0)
            {
                this.InitializeViewportIfRequired(new Size(this.Surface.ActualWidth, this.Surface.ActualHeight));
            }

            // Forces the first read of Viewport to compute the rectangle.
            _viewportDirty = true;
            this.Surface.SizeChanged += this.OnSurfaceSizeChanged;

            if (Application.Current.IsRunningOutOfBrowser)
            {
                // Out of browser, the window size is remembered so OnSurfaceSizeChanged can tell a
                // window resize apart from other surface resizes. In the browser this value is
                // never compared.
                this._lastAppWndSize = new Size(Application.Current.MainWindow.Width, Application.Current.MainWindow.Height);
            }
            else
            {
                this._lastAppWndSize = Size.Empty;
            }

        }

        #endregion

        #region Properties

        /// <summary>
        /// Determines if the control has been loaded.
        /// </summary>
        public bool IsLoaded
        {
            get
            {
                return this._designSurface.IsLoaded;
            }
        }

        #region Viewport

        /// <summary>
        /// Gets or sets viewport's center of control's canvas
        /// </summary>
        public Point ViewportCenter
        {
            get { return this.Surface.ViewportCenter; }
            set
            {
                // Any change of center or zoom invalidates the cached rectangle.
                _viewportDirty = true;
                this.Surface.ViewportCenter = value;
            }
        }

        /// <summary>
        /// Gets or sets minimum value for control's zooming
        /// </summary>
        public double ZoomMinimum
        {
            get { return this.Surface.ZoomMinimum; }
            // Clamping of the current zoom to the new limit happens in OnZoomMinimumChanged and
            // OnZoomMaximumChanged.
            set { this.Surface.ZoomMinimum = value; }
        }

        /// <summary>
        /// Gets or sets maximum value for control's zooming
        /// </summary>
        public double ZoomMaximum
        {
            get { return this.Surface.ZoomMaximum; }
            set { this.Surface.ZoomMaximum = value; }
        }

        /// <summary>
        /// Gets or sets the current control's zooming
        /// </summary>
        public double Zoom
        {
            get { return this.Surface.Zoom; }
            set
            {
                _viewportDirty = true;
                this.Surface.Zoom = value;
            }
        }

        /// <summary>
        /// Gets the actual real size of control's viewport
        /// </summary>
        public Size ViewportRealSize
        {
            get { return this.Surface.ViewportRealSize; }
        }

        /// <summary>
        /// Gets the current control's viewport rectangle
        /// </summary>
        public Rect Viewport
        {
            get
            {
                if (_viewportDirty)
                {
                    Size viewportRealSize = this.ViewportRealSize;
                    // Zoom is a percentage. Example: real size 800x600 at zoom 200 gives scale 2
                    // and a 400x300 viewport; with center (500, 400) the top-left is (300, 250).
                    double scale = this.Zoom / 100;

                    var calculatedViewportSize = new Size(viewportRealSize.Width / scale, viewportRealSize.Height / scale);

                    _viewport = new Rect(
                        new Point(this.ViewportCenter.X - (calculatedViewportSize.Width / 2), this.ViewportCenter.Y - (calculatedViewportSize.Height / 2)),
                        calculatedViewportSize
                        );

                    _viewportDirty = false;
                }

                return _viewport;
            }
        }

        #endregion

        #region Internals

        /// <summary>
        /// Gets the current control associated with this manager.
        /// </summary>
        private DesignSurface Surface
        {
            get
            {
                return this._designSurface;
            }
        }


        #endregion

        #endregion

        #region Methods

        #region Internals

        /// <summary>
        /// Performs initial visual setup.
        /// </summary>
        internal void InitializeVisual()
        {
            // Center and zoom notifications raise no events until this has been called.
            _flagStartWireing = true;

            this.UpdateViewport();
        }

        /// <summary>
        /// Performs synchronization of any changes applied to the center of the viewport.
        /// </summary>
        /// <param name="oldValue">Previous center value.</param>
        /// <param name="newValue">The new center.</param>
        internal void OnViewportCenterChanged(Point oldValue, Point newValue)
        {
            if (_flagStartWireing)
            {
                _viewportDirty = true;
                // Marks the center as chosen, so later size changes no longer center the viewport
                // automatically.
                _flagViewportCenterExplicitlySet = true;

                this.UpdateViewport(oldValue, newValue);
            }
        }

        /// <summary>
        /// Performs synchronization of any changes applied to the minimum zoom.
        /// </summary>
        /// <param name="newValue">The new minimum zoom value.</param>
        internal void OnZoomMinimumChanged(double newValue)
        {
            // Keeps the zoom within the limits when the minimum is raised above it.
            if (this.Zoom < newValue)
            {
                this.Zoom = newValue;
            }
        }

        /// <summary>
        /// Performs synchronization of any changes applied to the maximum zoom.
        /// </summary>
        /// <param name="newValue">The new maximum zoom value.</param>
        internal void OnZoomMaximumChanged(double newValue)
        {
            if (this.Zoom > newValue)
            {
                this.Zoom = newValue;
            }
        }

        /// <summary>
        /// Performs synchronization of any changes applied to the zoom.
        /// </summary>
        /// <param name="oldValue">The old zoom value.</param>
        /// <param name="newValue">The new zoom value.</param>
        internal void OnZoomChanged(double oldValue, double newValue)
        {
            // An out-of-range value is replaced with the nearest limit, and this call raises no
            // event. Only an in-range value raises one, and only once wiring has started.
            _viewportDirty = true;
            if (newValue > this.ZoomMaximum)
            {
                this.Zoom = this.ZoomMaximum;
            }
            else if (newValue < this.ZoomMinimum)
            {
                this.Zoom = this.ZoomMinimum;
            }
            else if (_flagStartWireing)
            {
                this.UpdateViewport(oldValue, newValue);
            }
        }
        
        
        /// <summary>
        /// Forces viewport synchronization
        /// </summary>
        internal void UpdateViewport()
        {
            // Internal listeners are notified before public ones.
            this.RaiseInternalViewportChanged();
            this.RaiseViewportChanged(new ViewportChangedEventArgs(this.ViewportCenter, this.Zoom, this.ViewportRealSize));
        }

        #endregion

        #region Privates

        /// <summary>
        /// Performs viewport synchronization when center was changed
        /// </summary>
        /// <param name="oldCenter">Previous center value.</param>
        /// <param name="newCenter">The new center.</param>
        private void UpdateViewport(Point oldCenter, Point newCenter)
        {
            this.RaiseInternalViewportChanged();
            this.RaiseViewportChanged(new ViewportChangedEventArgs(oldCenter, newCenter, this.Zoom, this.ViewportRealSize));
        }

        /// <summary>
        /// Performs viewport synchronization when zoom was changed
        /// </summary>
        /// <param name="oldZoom">Previous zoom value.</param>
        /// <param name="newZoom">The new zoom value.</param>
        private void UpdateViewport(double oldZoom, double newZoom)
        {
            this.RaiseInternalViewportChanged();
            this.RaiseViewportChanged(new ViewportChangedEventArgs(this.ViewportCenter, oldZoom, newZoom, this.ViewportRealSize));
        }

        /// <summary>
        /// Raises internal viewport changed.
        /// </summary>
        private void RaiseInternalViewportChanged()
        {
            EventHandler<ViewportChangedEventArgs> handler = _viewportChanged;
            if (handler != null)
            {
                // Internal arguments carry only the current center and zoom, never the previous
                // values.
                handler(this, new ViewportChangedEventArgs(this.ViewportCenter, this.Zoom, this.ViewportRealSize));
            }
        }

        /// <summary>
        /// Raises viewport changed.
        /// </summary>
        /// <param name="args">The <see cref="ViewportChangedEventArgs"/> instance containing the event data.</param>
        private void RaiseViewportChanged(ViewportChangedEventArgs args)
        {
            EventHandler<ViewportChangedEventArgs> handler = _viewportChangedPublic;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        /// <summary>
        /// Called when surface size is changed.
        /// </summary>
        /// <param name="sender">The source.</param>
        /// <param name="e">The <see cref="System.Windows.SizeChangedEventArgs"/> instance containing the event data.</param>
        private void OnSurfaceSizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (Application.Current.IsRunningOutOfBrowser)
            {
                // Out of browser, a change in window size only centers the viewport once, or
                // refreshes it. The top-left corner is not preserved in that case.
                var size = new Size(Application.Current.MainWindow.Width, Application.Current.MainWindow.Height);
                if (size != this._lastAppWndSize)
                {
                    this._lastAppWndSize = size;
                    if(!this.InitializeViewportIfRequired(e.NewSize))
                    {
                        _viewportDirty = true;
                        this.UpdateViewport();
                    }
                    return;
                }
            }
            

            // Read before marking dirty, so this is the top-left from before the resize; swapping
            // these steps would make both positions equal.
            Point oldTopLeft = this.Viewport.GetTopLeftPosition();

            _viewportDirty = true;

            Point newTopLeft = this.Viewport.GetTopLeftPosition();


            if (!this.InitializeViewportIfRequired(e.NewSize))
            {
                // Shifts the center so the top-left corner stays fixed. Example: at zoom 100,
                // center x 400 and width 800 to 1000, the old left is 0 and the new left is -100,
                // so center x becomes 500.
                this.ViewportCenter = new Point(this.ViewportCenter.X + oldTopLeft.X - newTopLeft.X, this.ViewportCenter.Y + oldTopLeft.Y - newTopLeft.Y);

                this.UpdateViewport();
            }
        }

        /// <summary>
        /// Initializes the viewport if required.
        /// </summary>
        /// <param name="size">The size.</param>
        /// <returns>true if the viewport center was initialized; otherwise false.</returns>
        private bool InitializeViewportIfRequired(Size size)
        {
            // Centers at most once, and never after the center was set explicitly.
            if (!_flagViewportCenterInitialized && !_flagViewportCenterExplicitlySet)
            {
                // The assignment below may come back through OnViewportCenterChanged, which would
                // set the explicit flag. Restoring it keeps automatic centering from counting as
                // explicit.
                bool explicit_flag = _flagViewportCenterExplicitlySet;
                this.ViewportCenter = new Point(size.Width / 2, size.Height / 2);
                _flagViewportCenterInitialized = true;
                _flagViewportCenterExplicitlySet = explicit_flag;
                return true;
            }
            return false;
        }


        #endregion

        #endregion
    }


}
