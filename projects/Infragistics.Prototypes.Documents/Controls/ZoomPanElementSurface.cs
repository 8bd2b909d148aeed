using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Documents.Controls
{
    /// <summary>
    /// Manages zoom, pan, viewport, and bounds associated with an element.
    /// </summary>
    /// <remarks>
    /// This surface applies a combined translate and scale transform to the given ZoomableElement,
    /// adds a SizeChanged handler to capture viewport changes, and can add handlers
    /// for common zoom, pan, and flicking events through ZoomPanSurfaceInteractions.
    /// </remarks>
    public class ZoomPanElementSurface : IDisposable, IZoomPanSurface
    {
        /// <summary>
        /// With a zero epsilon, any change at all counts as a change.
        /// </summary>
        private const double Epsilon = 0.0;

        private readonly TranslateTransform _translateTransform;
        private readonly ScaleTransform _scaleTransform;

        private FrameworkElement _zoomableElement;
        private FrameworkElement _elementHost;
        private IContentElement _boundedElement;
        private ZoomPanSurfaceInteractions _interactions;
        private bool _viewportDirty;
        private Rect _viewport;
        private bool _enableKeyBindings;
        private double _scale;
        private int _zoomMinimum;
        private int _zoomMaximum;

        public ZoomPanElementSurface()
        {
            _scale = 1.0;
            ZoomMinimum = 10;
            ZoomMaximum = 400;
            ZoomHandlerEnabled = true;
            IsPanEnabled = true;

            _translateTransform = new TranslateTransform();
            _scaleTransform = new ScaleTransform();
        }

        public ZoomPanElementSurface(IContentElement boundedElement, FrameworkElement zoomableElement, FrameworkElement elementHost)
            : this()
        {
            BoundedElement = boundedElement;
            ZoomableElement = zoomableElement;
            ElementHost = elementHost;
        }

        /// <summary>
        /// Gets or sets a value indicating whether default zoom, pan, and drag bindings are enabled.
        /// </summary>
        /// <remarks>
        /// Default bindings are done via a ZoomPanSurfaceInteractions instance, which is bound once both
        /// the ZoomableElement and the ElementHost are set.
        /// </remarks>
        public bool EnableKeyBindings
        {
            get
            {
                return _enableKeyBindings;
            }
            set
            {
                if (_enableKeyBindings != value)
                {
                    _enableKeyBindings = value;
                    UpdateInteractionBinding();
                }
            }
        }

        public FrameworkElement ZoomableElement
        {
            get
            {
                return _zoomableElement;
            }
            set
            {
                if (_zoomableElement != value)
                {
                    if (_zoomableElement != null)
                    {
                        _zoomableElement.SizeChanged -= OnZoomableElementSizeChanged;
                        _zoomableElement.RenderTransform = null;
                    }

                    _zoomableElement = value;

                    if (_zoomableElement != null)
                    {
                        // Ensure we have the appropriate zoom and pan transforms
                        _zoomableElement.SizeChanged += OnZoomableElementSizeChanged;
                        // The group applies the translate first and the scale second, so pan
                        // offsets are in unscaled logical units and get multiplied by the scale.
                        _zoomableElement.RenderTransform = new TransformGroup 
                        {
                            Children =
                            {
                                _translateTransform,
                                _scaleTransform
                            }
                        };
                        // Only a non-null element rebinds interactions, so clearing the element
                        // leaves an existing binding in place.
                        UpdateInteractionBinding();
                    }
                }
            }
        }

        public FrameworkElement ElementHost
        {
            get
            {
                return _elementHost;
            }
            set
            {
                if (_elementHost != value)
                {
                    _elementHost = value;
                    UpdateInteractionBinding();
                }
            }
        }

        public IContentElement BoundedElement
        {
            get
            {
                return _boundedElement;
            }
            set
            {
                if (_boundedElement != value)
                {
                    if (_boundedElement != null)
                    {
                        _boundedElement.ContentChanged -= OnBoundedElementContentChanged;
                        _boundedElement.BoundsChanged-= OnBoundedElementBoundsChanged;
                    }
                     
                    _boundedElement = value;

                    if (_boundedElement != null)
                    {
                        _boundedElement.ContentChanged += OnBoundedElementContentChanged;
                        _boundedElement.BoundsChanged += OnBoundedElementBoundsChanged;
                    }

                    // ContentChanged is raised even when the new bounded element is null, so
                    // listeners can refresh after the content is removed.
                    NotifyContentChanged();
                }
            }
        }

        public bool MustQueueRender
        {
            get
            {
                return false;
            }
        }

        public int ZoomMinimum
        {
            get
            {
                return _zoomMinimum;
            }
            set
            {
                if (_zoomMinimum != value)
                {
                    _zoomMinimum = value;
                    if (ZoomMinimumChanged != null)
                    {
                        ZoomMinimumChanged(this, EventArgs.Empty);
                    }
                }
            }
        }

        public int ZoomMaximum
        {
            get
            {
                return _zoomMaximum;
            }
            set
            {
                if (_zoomMaximum != value)
                {
                    _zoomMaximum = value;
                    if (ZoomMaximumChanged != null)
                    {
                        ZoomMaximumChanged(this, EventArgs.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the actual physical size of the window corresponding to Viewport.
        /// </summary>
        public Size ViewportRealSize
        {
            get
            {
                // The size comes from the host, so both the zoomable element and the host must be set.
                if (_zoomableElement == null || _elementHost == null)
                {
                    return Size.Empty;
                }

                return new Size(_elementHost.ActualWidth, _elementHost.ActualHeight);
            }
        }

        public Rect Viewport
        {
            get
            {
                // The viewport is cached and recomputed only after NotifyViewportChanged marks it
                // dirty.
                if (_viewportDirty)
                {
                    var viewportRealSize = ViewportRealSize;
                    // The visible logical area is the real size divided by the applied scale. For
                    // example, an 800x600 host at a scale of 2 shows 400x300 logical units around
                    // the centre.
                    var viewportSize = new Size(viewportRealSize.Width / AppliedScale, viewportRealSize.Height / AppliedScale);
                    var viewportLeft = ViewportCenter.X - viewportSize.Width / 2;
                    var viewportTop = ViewportCenter.Y - viewportSize.Height / 2;
                    _viewport = new Rect(viewportLeft, viewportTop, viewportSize.Width, viewportSize.Height);
                    _viewportDirty = false;
                }
                return _viewport;
            }
        }

        public Rect ContentBounds
        {
            get
            {
                if (_boundedElement == null)
                {
                    return Rect.Empty;
                }
                return _boundedElement.Bounds;
            }
        }

        public Size RenderSize
        {
            get
            {
                if (_zoomableElement == null)
                {
                    return Size.Empty;
                }
                return _zoomableElement.RenderSize;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the current zoom.
        /// </summary>
        /// <remarks>
        /// The value should be between ZoomMin and ZoomMax.
        /// Setting is okay even if ZoomHandlerEnabled is false.
        /// Set 100 for default zoom
        /// </remarks>
        public int Zoom
        {
            get
            {
                // The zoom is derived from Scale, not from the applied transform, so it still
                // reflects values set while ZoomHandlerEnabled is false.
                return (int)(Scale * 100);
            }
            set
            {
                DataContract.Requires(value >= 0, "value >= 0");
                Scale = value / 100.0;
            }
        }

        /// <summary>
        /// Gets or sets the center of the viewport in logical coordinates.
        /// </summary>
        public Point ViewportCenter
        {
            get
            {
                var size = ContentSize;
                // The centre is half the logical content size minus the translation, because the
                // translate is applied before the scale.
                return new Point(size.Width / 2 - _translateTransform.X, size.Height / 2 - _translateTransform.Y);
            }
            set
            {
                var size = ContentSize;
                var center = new Point(size.Width / 2, size.Height / 2);
                
                // compute the necessary translation to bring the given logical coordinates into view center
                var X = center.X - value.X;
                var Y = center.Y - value.Y;

                // update transform only if necessary
                if (Math.Abs(X - _translateTransform.X) > Epsilon || Math.Abs(Y - _translateTransform.Y) > Epsilon)
                {
                    _translateTransform.X = X;
                    _translateTransform.Y = Y;
                    NotifyViewportChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the ZoomHandler will affect zoom-related properties.
        /// </summary>
        public bool ZoomHandlerEnabled
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether zooming is enabled.
        /// </summary>
        public bool IsZoomEnabled
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether panning is enabled.
        /// </summary>
        public bool IsPanEnabled
        {
            get;
            set;
        }

        /// <summary>
        /// Gets a value indicating whether the control is currently panning.
        /// </summary>
        public bool IsPanning
        {
            get
            {
                return _interactions != null && _interactions.IsPanning;
            }
        }

        /// <summary>
        /// This can differ from Scale when ZoomHandlerEnabled is false, since then the transform is
        /// not updated.
        /// </summary>
        protected double AppliedScale
        {
            get
            {
                return _scaleTransform.ScaleX;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the current scale relative to the default.
        /// </summary>
        /// <remarks>
        /// Corresponds to Zoom, with Scale == 1 matching Zoom == 100 as the default zoom level.
        /// </remarks>
        protected double Scale
        {
            get
            {
                return _scale;
            }
            set
            {
                // The range check runs only when the value changes, so setting the current value
                // is always accepted.
                if (Math.Abs(_scale - value) > Epsilon)
                {
                    DataContract.Requires(value >= 0.0, "value >= 0");
                    var oldValue = _scale;
                    _scale = value;

                    // if zoom management is handled by the element, we bypass it and send in the value directly
                    if (ZoomHandlerEnabled)
                    {
                        ApplyScale(_scale);
                    }
                    else
                    {
                        NotifyViewportChanged();
                    }

                    // ScaleChanged always follows the viewport notification and carries scale
                    // factors, not percentages.
                    NotifyScaleChanged(oldValue, _scale);
                }
            }
        }

        /// <summary>
        /// Gets the effective size of the content given the current zoom level.
        /// </summary>
        private Size ContentSize
        {
            get
            {
                var viewportRealSize = ViewportRealSize;
                var scale = AppliedScale;

                // A zero applied scale divides by zero and gives infinite sizes.
                return new Size(viewportRealSize.Width / scale, viewportRealSize.Height / scale);
            }
        }

        public event EventHandler<EventArgs> ZoomMinimumChanged;

        public event EventHandler<EventArgs> ZoomMaximumChanged;

        public event EventHandler<EventArgs> ViewportChanged;

        public event EventHandler<EventArgs> ContentChanged;

        public event EventHandler<EventArgs> BoundsChanged;

        public event EventHandler<ScaleChangedEventArgs> ScaleChanged;

        public void Dispose()
        {
            // Setting each property to null detaches its handlers, and setting the bindings flag
            // to false unbinds the interactions.
            ZoomableElement = null;
            BoundedElement = null;
            EnableKeyBindings = false;
        }

        public virtual void PanToFit(Rect bounds)
        {
            var viewport = Viewport;
            // The new centre moves by the same offset the viewport needs to contain the bounds,
            // with no change of zoom.
            var newViewport = viewport.PanToContain(bounds);
            if (newViewport != viewport)
            {
                ViewportCenter = ViewportCenter.MoveBy(new Point(newViewport.Left - viewport.Left, newViewport.Top - viewport.Top));
            }
        }

        /// <summary>
        /// Zooms such that the passed Point in logical coordinates is re-anchored to remain fixed.
        /// </summary>
        public virtual void ZoomAt(int newZoom, Point position)
        {
            DataContract.Requires(newZoom >= 0, "newZoom >= 0");

            // Transform the provided position to root hostPosition
            var start = _zoomableElement.TransformToVisual(Application.Current.RootVisual).Transform(position);
            Zoom = newZoom;
            var end = _zoomableElement.TransformToVisual(Application.Current.RootVisual).Transform(position);

            var diffX = end.X - start.X;
            var diffY = end.Y - start.Y;

            var currentViewportCenter = ViewportCenter;
            ViewportCenter = new Point(currentViewportCenter.X - diffX, currentViewportCenter.Y - diffY);
        }

        public int GetFitToContentsZoom(int margin = 10)
        {
            var detailBounds = GetDetailBounds();

            var scaleHeight = (ViewportRealSize.Height - margin * 2) / detailBounds.Height;
            var scaleWidth = (ViewportRealSize.Width - margin * 2) / detailBounds.Width;
            var scale = scaleHeight < scaleWidth ? scaleHeight : scaleWidth;
           
            // The result is kept at 1 or above so fitting very large content never asks for zoom
            // 0.
            return Math.Max((int)(scale * 100), 1); 
        }

        public virtual void FitToContents(int margin = 10, bool zoomInIfSmallerThanViewport = false)
        {
            // The zoom is computed before the centre moves, since it depends only on sizes.
            int zoom = GetFitToContentsZoom(margin);
            var detailBounds = GetDetailBounds();

            // We adjust the center to account for the margin.  By doing this the margin will
            // be included in the layout, and we won't adjust the zoom to account for it.
            var viewportCenter = new Point(detailBounds.X + detailBounds.Width / 2 + margin, detailBounds.Y + detailBounds.Height / 2  + margin);
            ViewportCenter = viewportCenter;

            // Only do this if the zoom is just a touch bigger than 100%.  This will avoid blurry text when
            // the zoom is larger than the actual content.
            if (zoom > 100 && !zoomInIfSmallerThanViewport)
            {
                zoom = 100;
            }
            ZoomAt(zoom, viewportCenter);
        }

        public WriteableBitmap RenderContentToBitmap(Size size, Transform transform)
        {
            // The bitmap is created at the requested size with truncated dimensions, and it stays
            // blank when there is no element.
            var wb = new WriteableBitmap((int)size.Width, (int)size.Height, 96, 96, PixelFormats.Pbgra32, null);

            if (_zoomableElement != null)
            {
                wb.Render(_zoomableElement, transform);
            }

            return wb;
        }

        /// <summary>
        /// Applies the given scale to the ScaleTransform of the zoomable element.
        /// </summary>
        /// <remarks>
        /// Scaling the transform stretches the rendered content as smoothly as possible, which will
        /// however generally result in blurry rendering.
        /// </remarks>
        public void ApplyScale(double scale)
        {
            DataContract.Requires(scale >= 0, "scale >= 0");
            if (Math.Abs(scale - _scaleTransform.ScaleX) > Epsilon)
            {
                _scaleTransform.ScaleX = scale;
                _scaleTransform.ScaleY = scale;
                NotifyViewportChanged();
            }
        }

        /// <summary>
        /// Creates the ZoomPanSurfaceInteractions instance used to support common interactions.
        /// </summary>
        protected virtual ZoomPanSurfaceInteractions CreateInteractions()
        {
            return new ZoomPanSurfaceInteractions(this, ZoomableElement, ElementHost);
        }

        private Rect GetDetailBounds()
        {
            // Check if the detail content is bounded
            var detailBounds = ContentBounds;
            if (detailBounds.IsEmpty)
            {
                return new Rect(new Point(0.0, 0.0), RenderSize);
            }
            return detailBounds;
        }

        /// <summary>
        /// Unbind any old interactions and bind new ones if applicable.
        /// </summary>
        private void UpdateInteractionBinding()
        {
            if (_interactions != null)
            {
                _interactions.Unbind();
                _interactions = null;
            }

            // Interactions need both the element and the host, and any old binding is always
            // released first so it is never bound twice.
            if (_elementHost == null || _zoomableElement == null)
            {
                return;
            }

            if (_enableKeyBindings)
            {
                _interactions = CreateInteractions();
                _interactions.Bind();
            }
        }

        #region event handlers

        private void OnZoomableElementSizeChanged(object sender, EventArgs e)
        {
            NotifyViewportChanged();
        }

        private void OnBoundedElementContentChanged(object sender, EventArgs e)
        {
            NotifyContentChanged();
        }

        private void OnBoundedElementBoundsChanged(object sender, EventArgs e)
        {
            NotifyBoundsChanged();
        }

        #endregion event handlers

        #region notify methods

        private void NotifyContentChanged()
        {
            if (ContentChanged != null)
            {
                ContentChanged(this, EventArgs.Empty);
            }
        }

        private void NotifyBoundsChanged()
        {
            if (BoundsChanged != null)
            {
                BoundsChanged(this, EventArgs.Empty);
            }
        }

        private void NotifyViewportChanged()
        {
            // The cached viewport is marked dirty before listeners run, so a handler that reads
            // Viewport gets fresh values.
            _viewportDirty = true;
            if (ViewportChanged != null)
            {
                ViewportChanged(this, EventArgs.Empty);
            }
        }

        private void NotifyScaleChanged(double oldZoom, double newZoom)
        {
            if (ScaleChanged != null)
            {
                ScaleChanged(this, new ScaleChangedEventArgs(oldZoom, newZoom));
            }
        }

        #endregion notify methods
    }
}
