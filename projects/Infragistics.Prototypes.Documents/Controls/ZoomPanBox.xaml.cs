/*
 * Shows a scaled-down rendering of an IZoomPanSurface's content with a rectangle marking the
 * surface's current viewport, and lets the user zoom with buttons and a slider and pan by clicking
 * or dragging in that overview. A surface is either assigned to Surface directly or built as a
 * ZoomPanElementSurface once ZoomableElement, BoundedElement and ElementHost are all set; the
 * control then subscribes to the surface's change events. Each change calls Refresh, which clears
 * the cached layout values and schedules a single render, either through the dispatcher or through
 * a 200 ms timer while the surface reports MustQueueRender. The content bounds, scale ratio and
 * surface-to-overview transform are computed lazily in that order and reused until the next
 * Refresh. Drag state lives in fields shared by the mouse-down and mouse-move handlers.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace Infragistics.Prototypes.Documents.Controls
{
    public partial class ZoomPanBox : UserControl
    {
        /// <summary>
        /// Cached scale from surface units to overview pixels, valid only while the Aspect flag is
        /// set in _refreshed.
        /// </summary>
        private double _aspectRatio;
        /// <summary>
        /// Cached surface-to-overview transform, valid only while the Transform flag is set.
        /// </summary>
        private Transform _detailToOverview;
        /// <summary>
        /// Cached content bounds in surface coordinates, valid only while the Bounds flag is set.
        /// </summary>
        private Rect _bounds;
        /// <summary>
        /// Pointer position, relative to this control, when a drag began; moves are measured from
        /// this point.
        /// </summary>
        private Point _mouseCapturePosition;
        /// <summary>
        /// Surface viewport centre when the drag began; each move offsets from this value rather
        /// than accumulating deltas.
        /// </summary>
        private Point _originalViewportCenter;
        private bool _mouseCaptured;

        /// <summary>
        /// True while a render is scheduled but has not run; Refresh returns early on it, so bursts
        /// of change events collapse into one render.
        /// </summary>
        private bool _queuedRender;
        /// <summary>
        /// Prevents duplicate event subscriptions when both Loaded and UpdateSurface register; it
        /// is a single flag, not tracked per surface.
        /// </summary>
        private bool _registered;
        /// <summary>
        /// Layout size of LayoutRoot, used as the overview size.
        /// </summary>
        private Size _zoomPanBoxSize;

        /// <summary>
        /// Bit set of which lazy caches are currently valid; Refresh resets it to None.
        /// </summary>
        private Refreshed _refreshed;
        /// <summary>
        /// Created on the first refresh that has to wait for the surface, then reused.
        /// </summary>
        private DispatcherTimer _timer;

        [Flags]
        private enum Refreshed
        {
            None = 0,
            Aspect = 1,
            Bounds = 2,
            Transform = 4,
        }

        #region Public Members

        #region Dependency Properties

        /// <summary>
        /// Exposed through SurfaceMargin; the default of 10 is the pixel gap kept between the
        /// content and the overview's edges when the scale is chosen.
        /// </summary>
        public static readonly DependencyProperty DetailMarginProperty = DependencyProperty.Register(
            "DetailMargin",
            typeof(int),
            typeof(ZoomPanBox), new PropertyMetadata(10, null));

        public static readonly DependencyProperty SurfaceProperty = DependencyProperty.Register(
            "Surface",
            typeof(IZoomPanSurface),
            typeof(ZoomPanBox), new PropertyMetadata(null, OnSurfacePropertyChanged));

        /// <summary>
        /// ZoomableElement, ElementHost and BoundedElement share one callback, and a surface is
        /// built only when all three are non-null.
        /// </summary>
        public static readonly DependencyProperty ZoomableElementProperty = DependencyProperty.Register(
            "ZoomableElement",
            typeof(FrameworkElement),
            typeof(ZoomPanBox), new PropertyMetadata(null, OnZoomPanElementChanged));

        public static readonly DependencyProperty ElementHostProperty = DependencyProperty.Register(
            "ElementHost",
            typeof(FrameworkElement),
            typeof(ZoomPanBox), new PropertyMetadata(null, OnZoomPanElementChanged));

        public static readonly DependencyProperty BoundedElementProperty = DependencyProperty.Register(
            "BoundedElement",
            typeof(IContentElement),
            typeof(ZoomPanBox), new PropertyMetadata(null, OnZoomPanElementChanged));

        public static readonly DependencyProperty ButtonsVisibilityProperty = DependencyProperty.Register(
            "ButtonsVisibility",
            typeof(Visibility),
            typeof(ZoomPanBox), new PropertyMetadata(Visibility.Visible, OnButtonVisibilityChanged));

        public static readonly DependencyProperty AdditionalButtonsProperty = DependencyProperty.Register(
            "AdditionalButtons",
            typeof(object),
            typeof(ZoomPanBox), new PropertyMetadata(null, AdditionalButtonsChanged));

        public static readonly DependencyProperty IsZoomControlsEnabledProperty = DependencyProperty.Register(
            "IsZoomControlsEnabled",
            typeof(bool),
            typeof(ZoomPanBox), new PropertyMetadata(true, OnIsZoomControlsEnabledChanged));

        #endregion Dependency Properties

        #region Constructor

        public ZoomPanBox()
        {
            InitializeComponent();            

            // ActualWidth and ActualHeight are read before the first layout pass here, so
            // OnPanBoxSizeChanged overwrites this value once layout runs.
            this._zoomPanBoxSize = new Size(this.LayoutRoot.ActualWidth, this.LayoutRoot.ActualHeight);

            this.Loaded += this.OnPanBoxLoaded;
            this.Unloaded += this.OnPanBoxUnloaded;
            this.SizeChanged += this.OnPanBoxSizeChanged;

            // Steps down by 10 zoom units, clamped at the surface minimum, while keeping the
            // viewport centre fixed; for example, zoom 15 with a minimum of 10 becomes 10.
            Less.Click += (sender, args) => { Surface.ZoomAt(Math.Max(Surface.Zoom - 10, Surface.ZoomMinimum), Surface.ViewportCenter); };
            Plus.Click += (sender, args) => { Surface.ZoomAt(Math.Min(Surface.Zoom + 10, Surface.ZoomMaximum), Surface.ViewportCenter); };
            Normal.Click += (sender, args) => { Surface.ZoomAt(100, Surface.ViewportCenter); };
            Fit.Click += (sender, args) => { Surface.FitToContents(10, false); };
            // The new value is floored to an int. CalculateViewport also sets Slider.Value, which
            // raises this handler and re-applies the surface's current zoom.
            Slider.ValueChanged += (sender, args) => { Surface.ZoomAt((int)Math.Floor(args.NewValue), Surface.ViewportCenter); };
            // Ends a drag started by OnViewportMouseDown or OnOverviewMouseDown.
            Viewport.MouseLeftButtonUp += (sender, args) => { Viewport.ReleaseMouseCapture(); };
        }

        #endregion Constructor

        #region Public Properties

        public bool IsZoomControlsEnabled
        {
            get { return (bool)GetValue(IsZoomControlsEnabledProperty); }
            set { SetValue(IsZoomControlsEnabledProperty, value); }
        }

        public object AdditionalButtons
        {
            get { return GetValue(AdditionalButtonsProperty); }
            set { SetValue(AdditionalButtonsProperty, value); }
        }

        public Visibility ButtonsVisibility
        {
            get { return (Visibility)GetValue(ButtonsVisibilityProperty); }
            set { SetValue(ButtonsVisibilityProperty, value); }
        }

        public FrameworkElement ZoomableElement
        {
            get { return (FrameworkElement)GetValue(ZoomableElementProperty); }
            set { SetValue(ZoomableElementProperty, value); }
        }

        public FrameworkElement ElementHost
        {
            get { return (FrameworkElement)GetValue(ElementHostProperty); }
            set { SetValue(ElementHostProperty, value); }
        }

        public IContentElement BoundedElement
        {
            get { return (IContentElement)GetValue(BoundedElementProperty); }
            set { SetValue(BoundedElementProperty, value); }
        }

        public IZoomPanSurface Surface
        {
            get { return (IZoomPanSurface)GetValue(SurfaceProperty); }
            set { SetValue(SurfaceProperty, value); }
        }

        public int SurfaceMargin
        {
            get { return (int)GetValue(DetailMarginProperty); }
            set { SetValue(DetailMarginProperty, value); }
        }

        /// <summary>
        /// The overview uses the whole layout size of the control.
        /// </summary>
        public Size OverviewSize
        {
            get { return ZoomPanBoxSize; }
        }

        public Size ZoomPanBoxSize
        {
            get { return this._zoomPanBoxSize; }
        }

        /// <summary>
        /// Content bounds in surface coordinates. When the content reports none, this falls back to
        /// the render size, then to the viewport, and each side is raised to at least 10 units, so
        /// a content width of 4 is treated as 10. This keeps the overview scale finite.
        /// </summary>
        public Rect SurfaceContentBounds
        {
            get
            {
                if ((this._refreshed & Refreshed.Bounds) == 0)
                {
                    var surface = this.Surface;
                    var viewport = surface.Viewport;
                    // An empty viewport returns Rect.Empty without setting the flag, so the next
                    // read tries again.
                    if (surface.Viewport.IsEmpty)
                        return Rect.Empty;

                    Rect bounds = GetDetailBounds(surface);
                    if (bounds.IsEmpty)
                    {
                        bounds = viewport;
                    }
                    else
                    {
                        if (bounds.Width < 10)
                            bounds.Width = 10;
                        if (bounds.Height < 10)
                            bounds.Height = 10;
                    }
                    if (bounds.IsEmpty)
                        return Rect.Empty;

                    this._bounds = bounds;
                    this._refreshed |= Refreshed.Bounds;
                }
                return this._bounds;
            }
        }

        /// <summary>
        /// Scales by OverviewAspectRatio and then translates so that the point GetCenterPosition
        /// returns for the bounds lands at the overview centre; the margin term cancels out of the
        /// final offset. Example: overview 200x100, margin 10, bounds (50,0,360,80) give a ratio of
        /// 0.5. The offsets start at (-15,10), the point (230,40) maps to (100,30), and the
        /// overview centre is (100,50), so the offsets become (-15,30).
        /// </summary>
        public Transform SurfaceToOverview
        {
            get
            {
                if ((this._refreshed & Refreshed.Transform) == 0)
                {
                    var bounds = this.SurfaceContentBounds;

                    var ratio = this.OverviewAspectRatio;
                    var offsetX = -(bounds.X * ratio) + SurfaceMargin;
                    var offsetY = -(bounds.Y * ratio) + SurfaceMargin;

                    var ratioCenter = bounds.GetCenterPosition();
                    var center = new Point(ratioCenter.X * ratio + offsetX, ratioCenter.Y * ratio + offsetY);
                    var size = this.OverviewSize;
                    var displayCenter = new Point(size.Width / 2, size.Height / 2);

                    offsetX -= center.X - displayCenter.X;
                    offsetY -= center.Y - displayCenter.Y;

                    this._detailToOverview = new TransformGroup()
                    {
                        Children = 
                        {
                            new ScaleTransform 
                            { 
                                ScaleX = ratio, 
                                ScaleY = ratio, 
                            },
                            new TranslateTransform 
                            {
                                X = offsetX, 
                                Y = offsetY,
                            }
                        }
                    };

                    this._refreshed |= Refreshed.Transform;
                }
                return this._detailToOverview;
            }
        }

        /// <summary>
        /// Takes the smaller of the horizontal and vertical fit factors so the whole content fits
        /// inside the margins on both axes. Example: (200-20)/360 = 0.5 and (100-20)/80 = 1 give
        /// 0.5. Zero-sized bounds return 0 without caching, and the mouse-move code treats 0 as "no
        /// overview".
        /// </summary>
        private double OverviewAspectRatio
        {
            get
            {
                if ((this._refreshed & Refreshed.Aspect) == 0)
                {
                    if (this.SurfaceContentBounds.Width == 0 || this.SurfaceContentBounds.Height == 0)
                        return 0;

                    var width = (OverviewSize.Width - SurfaceMargin * 2) / this.SurfaceContentBounds.Width;
                    var height = (this.OverviewSize.Height - SurfaceMargin * 2) / this.SurfaceContentBounds.Height;

                    this._aspectRatio = width < height ? width : height;
                    this._refreshed |= Refreshed.Aspect;
                }
                return this._aspectRatio;
            }
        }

        #endregion Public Properties

        #endregion Public Members

        #region Private Members

        #region Property Callbacks

        private static void OnButtonVisibilityChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var obj = (ZoomPanBox)d;
            obj.UpdateButtonVisibility((Visibility)e.NewValue);
        }

        private static void OnIsZoomControlsEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var obj = (ZoomPanBox)d;
            obj.UpdateIsZoomControlsEnabled((bool)e.NewValue);
        }

        private static void AdditionalButtonsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var obj = (ZoomPanBox)d;
            obj.UpdateAdditionalButtons(e.NewValue);
        }

        /// <summary>
        /// Moves the event subscriptions from the old surface to the new one.
        /// </summary>
        private static void OnSurfacePropertyChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var control = (ZoomPanBox)sender;
            control.UpdateSurface((IZoomPanSurface)e.OldValue, (IZoomPanSurface)e.NewValue);
        }

        private static void OnZoomPanElementChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var control = (ZoomPanBox)sender;
            control.UpdateZoomPanElement();
        }

        #endregion Property Callbacks

        /// <summary>
        /// The border, the built-in buttons and the additional buttons are shown or hidden
        /// together.
        /// </summary>
        private void UpdateButtonVisibility(Visibility newValue)
        {
            this.ButtonsBorder.Visibility = newValue;
            this.ButtonsPanel.Visibility = newValue;
            this.AdditionalButtonsPresenter.Visibility = newValue;
        }

        private void UpdateIsZoomControlsEnabled(bool newValue)
        {
            this.Less.IsEnabled = newValue;
            this.Slider.IsEnabled = newValue;
            this.Plus.IsEnabled = newValue;
            this.Fit.IsEnabled = newValue;
            this.Normal.IsEnabled = newValue;
        }

        private void UpdateAdditionalButtons(object newValue)
        {
            this.AdditionalButtonsPresenter.Content = newValue;
        }

        /// <summary>
        /// Re-subscribes after an unload. UpdateSurface may already have registered, and
        /// _registered stops the handlers from being attached twice. The second Refresh is absorbed
        /// by _queuedRender.
        /// </summary>
        private void OnPanBoxLoaded(object sender, EventArgs e)
        {
            if (this.Surface != null)
            {
                var slider = this.Slider;
                slider.Maximum = this.Surface.ZoomMaximum;
                slider.Minimum = this.Surface.ZoomMinimum;

                this.RegisterToSurfaceEvents(this.Surface);
                this.Refresh();
            }
        }

        /// <summary>
        /// Detaches from the surface while this control is out of the tree; OnPanBoxLoaded attaches
        /// again.
        /// </summary>
        private void OnPanBoxUnloaded(object sender, EventArgs e)
        {
            if (this.Surface != null)
            {
                this.UnregisterFromSurfaceEvents(this.Surface);
            }
        }

        /// <summary>
        /// The cached size feeds OverviewSize, so the refresh re-renders the overview at the new
        /// size.
        /// </summary>
        private void OnPanBoxSizeChanged(object sender, EventArgs e)
        {
            this._zoomPanBoxSize.Width = this.LayoutRoot.ActualWidth;
            this._zoomPanBoxSize.Height = this.LayoutRoot.ActualHeight;

            this.ClipToRoot();

            if (this.Surface != null)
                this.Refresh();
        }

        /// <summary>
        /// Any later change to one of the three elements builds a fresh ZoomPanElementSurface, and
        /// UpdateSurface unsubscribes from the previous one.
        /// </summary>
        private void UpdateZoomPanElement()
        {
            var zoomableElement = this.ZoomableElement;
            var boundedElement = this.BoundedElement;
            var elementHost = this.ElementHost;
            if (zoomableElement != null && boundedElement != null && elementHost != null)
            {
                var surface = new ZoomPanElementSurface(boundedElement, zoomableElement, elementHost)
                {
                    EnableKeyBindings = true,
                };

                this.Surface = surface;
            }
        }

        /// <summary>
        /// The slider's range is set before its value so that the value is not clamped to the old
        /// range; setting the value also raises Slider.ValueChanged, which calls ZoomAt. Refresh
        /// runs even when the new surface is null, which clears the caches.
        /// </summary>
        private void UpdateSurface(IZoomPanSurface oldObj, IZoomPanSurface newObj)
        {
            if (oldObj != null)
            {
                this.UnregisterFromSurfaceEvents(oldObj);
            }

            if (newObj != null)
            {
                var slider = this.Slider;
                slider.Maximum = newObj.ZoomMaximum;
                slider.Minimum = newObj.ZoomMinimum;
                slider.Value = newObj.Zoom;

                this.RegisterToSurfaceEvents(newObj);
            }

            this.Refresh();
        }

        /// <summary>
        /// When the surface reports empty content bounds, this uses a rectangle at the origin with
        /// the surface's render size.
        /// </summary>
        private Rect GetDetailBounds(IZoomPanSurface surface)
        {
            var bounds = surface.ContentBounds;

            if (bounds.IsEmpty)
            {
                return new Rect(new Point(0, 0), surface.RenderSize);
            }

            return bounds;
        }

        /// <summary>
        /// Returns without rendering while the overview has no usable height or the content bounds
        /// are empty. Otherwise it renders the content through SurfaceToOverview into a bitmap of
        /// the overview size.
        /// </summary>
        private void CalculateOverview()
        {
            if (double.IsNaN(this.OverviewSize.Height) ||
                this.OverviewSize.Height <= 0.0 ||
                this.SurfaceContentBounds.IsEmpty)
                return;
            

            var writeableBitmap = this.Surface.RenderContentToBitmap(this.OverviewSize, this.SurfaceToOverview);
            // Invalidate makes the written pixels show on screen.
            writeableBitmap.Invalidate();

            this.OverviewedImage.Width = writeableBitmap.PixelWidth;
            this.OverviewedImage.Height = writeableBitmap.PixelHeight;

            this.OverviewedImage.Source = writeableBitmap;

            // The handler is removed before it is added, so repeated renders leave exactly one
            // click handler attached.
            OverviewedImage.MouseLeftButtonDown -= this.OnOverviewMouseDown;
            OverviewedImage.MouseLeftButtonDown += this.OnOverviewMouseDown;
        }

        private void CalculateViewport()
        {
            if (double.IsNaN(this.OverviewSize.Height) ||
                this.OverviewSize.Height <= 0.0 ||
                this.SurfaceContentBounds.IsEmpty)
                return;
            

            // The viewport is mapped through the same transform as the rendered image, so the
            // rectangle lines up with the bitmap. Only the top-left margin positions it.
            var viewport = this.SurfaceToOverview.TransformBounds(this.Surface.Viewport);

            this.Viewport.Margin = new Thickness(viewport.Left,
                                                    viewport.Top,
                                                    0,
                                                    0);
            this.Viewport.Width = viewport.Width;
            this.Viewport.Height = viewport.Height;

            this.Slider.Value = this.Surface.Zoom;
        }

        /// <summary>
        /// Keeps the viewport rectangle from drawing outside the control when the viewport extends
        /// past the content.
        /// </summary>
        private void ClipToRoot()
        {
            this.Clip = new RectangleGeometry
            {
                Rect = new Rect(0, 0, this.ActualWidth, this.ActualHeight),
            };
        }

        private void OnContentChanged(object sender, EventArgs args)
        {
            this.Refresh();
        }

        private void OnViewportChanged(object sender, EventArgs args)
        {
            this.Refresh();
        }

        /// <summary>
        /// Clicking the overview maps the point back through the inverse transform into surface
        /// coordinates and centres the viewport there. It then starts a drag from that point.
        /// Capture is taken on the Viewport element, and the centre is read back from the surface
        /// rather than taken from the click position.
        /// </summary>
        private void OnOverviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (this.Viewport.CaptureMouse())
            {
                var position = this.SurfaceToOverview.Inverse.Transform(e.GetPosition(this.OverviewedImage));

                Surface.ViewportCenter = position;

                this._mouseCaptured = true;
                this._mouseCapturePosition = e.GetPosition(this);
                this._originalViewportCenter = Surface.ViewportCenter;
            }
            e.Handled = true;
            this.Focus();
        }

        private void OnViewportLostMouseCapture(object sender, MouseEventArgs e)
        {
            this._mouseCaptured = false;
        }

        /// <summary>
        /// Starts a drag from inside the viewport rectangle without moving the viewport first.
        /// </summary>
        private void OnViewportMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (this.Viewport.CaptureMouse())
            {
                this._mouseCaptured = true;
                this._mouseCapturePosition = e.GetPosition(this);
                this._originalViewportCenter = Surface.ViewportCenter;
            }
            e.Handled = true;
            this.Focus();
        }

        /// <summary>
        /// Divides the pointer's movement in overview pixels by the ratio to get surface units; at
        /// ratio 0.5, a 20 px move to the right shifts the centre 40 units. The guard avoids
        /// dividing by a zero ratio.
        /// </summary>
        private void OnViewportMouseMove(object sender, MouseEventArgs e)
        {
            if (this._mouseCaptured)
            {
                var ratio = this.OverviewAspectRatio;
                if (ratio == 0)
                    return;

                var relativeViewportPosition = new Point(
                    e.GetPosition(this).X - this._mouseCapturePosition.X,
                    e.GetPosition(this).Y - this._mouseCapturePosition.Y);

                var x = this._originalViewportCenter.X + relativeViewportPosition.X / ratio;
                var y = this._originalViewportCenter.Y + relativeViewportPosition.Y / ratio;

                this.Surface.ViewportCenter = new Point(x, y);
            }
        }

        /// <summary>
        /// Updates the slider to reflect new zoom limits.
        /// </summary>
        private void OnZoomLimitsChanged(object sender, EventArgs e)
        {
            this.Slider.Maximum = this.Surface.ZoomMaximum;
            this.Slider.Minimum = this.Surface.ZoomMinimum;
        }

        /// <summary>
        /// Re-raises the surface's event with this control as the sender.
        /// </summary>
        private void OnScaleChanged(object sender, ScaleChangedEventArgs e)
        {
            if (ScaleChanged != null)
            {
                ScaleChanged(this, e);
            }
        }

        /// <summary>
        /// Runs only if a render is still pending. The finally block clears the flag even when
        /// rendering throws, so later calls to Refresh are not blocked for good.
        /// </summary>
        private void PerformQueuedRefresh()
        {
            if (this._queuedRender)
            {
                try
                {
                    // to insure that overview is calculated after the rendering process
                    // We might need to render while manipulation is in process, this queue will take the last operation and render it down the line.
                    CalculateOverview();
                    CalculateViewport();
                }
                finally
                {
                    this._queuedRender = false;
                }
            }
        }

        /// <summary>
        /// Polls every 200 ms and waits while the surface still reports MustQueueRender; once it
        /// stops, this renders and stops the timer. If the surface has been cleared, it drops the
        /// pending render.
        /// </summary>
        private void PerformQueuedRefreshTimerHandler(object sender, EventArgs args)
        {
            if (Surface == null)
            {
                this._timer.Stop();
                this._queuedRender = false;
                return;
            }
            if (!Surface.MustQueueRender)
            {
                // to insure that overview is calculated after the rendering process
                // We might need to render while manipulation is in process, this queue will take the last operation and render it down the line.
                this.PerformQueuedRefresh();
                this._timer.Stop();
            }
        }

        /// <summary>
        /// The caches are reset on every call, even when a render is already pending, because the
        /// pending render computes bounds, ratio and transform lazily when it runs and so picks up
        /// the latest state.
        /// </summary>
        private void Refresh()
        {
            this._refreshed = Refreshed.None;

            if (this.Surface == null)
                return;

            if (this._queuedRender)
                return;

            this._queuedRender = true;
            if (Surface.MustQueueRender)
            {
                if (_timer == null)
                {
                    _timer = new DispatcherTimer();
                    _timer.Interval = new TimeSpan(0, 0, 0, 0, 200);
                    _timer.Tick += PerformQueuedRefreshTimerHandler;
                }
                _timer.Start();
            }
            else
            {
                // BeginInvoke defers the render until the dispatcher finishes its current work.
                this.Dispatcher.BeginInvoke((Action)this.PerformQueuedRefresh);
            }
        }

        /// <summary>
        /// Refresh runs even when already registered, so calling this twice still updates the
        /// overview.
        /// </summary>
        private void RegisterToSurfaceEvents(IZoomPanSurface surface)
        {
            if (!this._registered)
            {
                surface.ViewportChanged += this.OnViewportChanged;
                surface.ContentChanged += this.OnContentChanged;
                surface.ScaleChanged += this.OnScaleChanged;
                surface.ZoomMinimumChanged += this.OnZoomLimitsChanged;
                surface.ZoomMaximumChanged += this.OnZoomLimitsChanged;
                var elementSurface = surface as ZoomPanElementSurface;
                if (elementSurface != null)
                    elementSurface.EnableKeyBindings = true;
                this._registered = true;
            }
            this.Refresh();
        }

        /// <summary>
        /// Also detaches the overview click handler and clears the image, so a detached surface
        /// leaves no stale picture.
        /// </summary>
        private void UnregisterFromSurfaceEvents(IZoomPanSurface surface)
        {
            if (this._registered)
            {
                surface.ViewportChanged -= this.OnViewportChanged;
                surface.ContentChanged -= this.OnContentChanged;
                surface.ScaleChanged -= this.OnScaleChanged;
                surface.ZoomMinimumChanged -= this.OnZoomLimitsChanged;
                surface.ZoomMaximumChanged -= this.OnZoomLimitsChanged;
                var elementSurface = surface as ZoomPanElementSurface;
                if (elementSurface != null)
                    elementSurface.EnableKeyBindings = false;

                this.OverviewedImage.MouseLeftButtonDown -= this.OnOverviewMouseDown;
                this.OverviewedImage.Source = null;

                this._registered = false;
            }
        }
        #endregion Private Members

        #region Public Events
        /// <summary>
        /// Raised whenever the registered surface raises ScaleChanged, with this control as the
        /// sender.
        /// </summary>
        public event EventHandler<ScaleChangedEventArgs> ScaleChanged;
        #endregion
    }
}
