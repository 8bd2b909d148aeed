/*
 * Exposes a designer's viewport and model services through the zoom and pan surface contract. When
 * built from a DesignSurface, the services are looked up once the surface is initialized, and then
 * model and viewport events are relayed as ContentChanged, ViewportChanged and ScaleChanged. Most
 * properties read or write the viewport services directly. ZoomAt reads and writes zoom and center
 * through the DesignSurface itself, and FitToContents builds on ZoomAt.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Infragistics.Designers;

namespace Infragistics.Prototypes.Documents.Controls
{
    /// <summary>
    /// Adapts a DesignSurface instance into the IZoomPanSurface interface.
    /// </summary>
    public class ZoomPanDesignSurface : IZoomPanSurface
    {
        private readonly DesignSurface _surface;
        private DesignerServices _designerServices;
        /// <summary>
        /// Holds the last zoom seen from the viewport services, so that viewport events can tell a
        /// zoom change from a pan and report the old value.
        /// </summary>
        private double _currentZoom;

        public ZoomPanDesignSurface(DesignSurface surface)
        {
            _surface = surface;
            // The services container is read only after initialization. Until then
            // _designerServices stays null and MustQueueRender reports true.
            _surface.WhenInitialized((sender, e) =>
                {
                    _designerServices = _surface.Container.GetExportedValue<DesignerServices>();
                    _designerServices.ModelServices.ModelCollectionChanged += OnDetailLayoutUpdated;
                    _designerServices.ModelServices.ModelPropertyChanged += OnDetailLayoutUpdated;
                    _designerServices.ViewportServices.ViewportChanged += OnDetailViewportChanged;
                    // Seeding the last seen zoom here keeps the first viewport event from raising
                    // ScaleChanged when the zoom has not moved.
                    _currentZoom = _designerServices.ViewportServices.Zoom;
                });
        }

        /// <summary>
        /// No events are subscribed on this path, so this instance does not relay viewport, content
        /// or scale changes.
        /// </summary>
        public ZoomPanDesignSurface(DesignerServices services)
        {
            _designerServices = services;
        }

        public bool MustQueueRender
        {
            get
            {
                // Rendering should be queued while the services are not available yet or while an
                // undo/redo transaction is still open.
                return _designerServices == null || _designerServices.UndoRedoServices.IsTransactionInProgress;
            }
        }

        public int ZoomMinimum
        {
            get
            {
                // The cast truncates the service's double value, so 12.9 reads as 12.
                return (int)_designerServices.ViewportServices.ZoomMinimum;
            }
            set
            {
                // The int is widened for the comparison, and the event fires only when the stored
                // minimum actually changes.
                if (value != _designerServices.ViewportServices.ZoomMinimum)
                {
                    _designerServices.ViewportServices.ZoomMinimum = value;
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
                return (int)_designerServices.ViewportServices.ZoomMaximum;
            }
            set
            {
                if (value != _designerServices.ViewportServices.ZoomMaximum)
                {
                    _designerServices.ViewportServices.ZoomMaximum = value;
                    if (ZoomMaximumChanged != null)
                    {
                        ZoomMaximumChanged(this, EventArgs.Empty);
                    }
                }
            }
        }

        public int Zoom
        {
            get
            {
                return (int)_designerServices.ViewportServices.Zoom;
            }
            set
            {
                _designerServices.ViewportServices.Zoom = value;
            }
        }

        public Point ViewportCenter
        {
            get
            {
                return _designerServices.ViewportServices.ViewportCenter;
            }
            set
            {
                _designerServices.ViewportServices.ViewportCenter = value;
            }
        }

        public Size ViewportRealSize
        {
            get
            {
                return _designerServices.ViewportServices.ViewportRealSize;
            }
        }

        public Rect Viewport
        {
            get
            {
                return _designerServices.ViewportServices.Viewport;
            }
        }

        /// <summary>
        /// The bounds always start at the origin and take the layer root visual's render size.
        /// Subclasses may override this, and GetDetailBounds falls back to RenderSize when the
        /// result is empty.
        /// </summary>
        public virtual Rect ContentBounds
        {
            get
            {
                return new Rect(new Point(0.0, 0.0), _designerServices.ModelViewServices.LayerRootVisual.RenderSize);
            }
        }

        public Size RenderSize
        {
            get
            {
                return _designerServices.ModelViewServices.LayerRootVisual.RenderSize;
            }
        }

        /// <summary>
        /// The capability flags are fixed at true for this surface, so their setters throw
        /// NotSupportedException.
        /// </summary>
        public bool IsZoomEnabled
        {
            get
            {
                return true;
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        public bool IsPanEnabled
        {
            get
            {
                return true;
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        public bool ZoomHandlerEnabled
        {
            get
            {
                return true;
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        protected DesignerServices Services
        {
            get
            {
                return _designerServices;
            }
        }

        public void FitToContents(int margin = 10, bool zoomInIfSmallerThanViewport = false)
        {
            Rect detailBounds = GetDetailBounds();

            // Each axis scale is the room left after a margin on both sides, divided by the
            // content extent. For example, a 600-high viewport, margin 10 and content 290 high
            // give (600-20)/290 = 2.
            double scaleHeight = (ViewportRealSize.Height - margin * 2) / detailBounds.Height;
            double scaleWidth = (ViewportRealSize.Width - margin * 2) / detailBounds.Width;
            // The smaller axis scale is taken, so the content fits in both directions.
            double scale = scaleHeight < scaleWidth ? scaleHeight : scaleWidth;
            
            // We adjust the center to account for the margin.  By doing this the margin will
            //      be included in the layout, and we won't adjust the zoom to account for it.
            var viewportCenter = new Point(detailBounds.X + detailBounds.Width / 2 + margin, detailBounds.Y + detailBounds.Height / 2  + margin);
            // For content at 0,0 sized 390x290 with margin 10, the center becomes (205,155).
            ViewportCenter = viewportCenter;

            // Only do this if the zoom is just a touch bigger than 100%.  This will avoid blurry text when
            //      the zoom is larger than the actual content.
            if (scale > 1 && !zoomInIfSmallerThanViewport)
            {
                // The scale is capped at 1 here, so content smaller than the viewport is shown at
                // 100% unless zooming in was requested.
                scale = 1;
            }
            // Converting the scale to a percentage truncates it, so a scale of 0.756 becomes zoom
            // 75.
            ZoomAt((int)(100 * scale), viewportCenter);
        }

        public void ApplyZoom()
        {
        }

        public void ZoomAt(int newZoom, Point hostPosition)
        {
            // Transform the provided host hostPosition to model view hostPosition (full resolution)
            Point start = _designerServices.LayerServices.ElementToModelViewTransformation(Application.Current.RootVisual).Transform(hostPosition);
            _surface.Zoom = newZoom;  // This call results in the CanvasHost.Invalidate of the SurfaceCanvasHost
            // The transformation has to be fetched again because the zoom change alters it.
            Point end = _designerServices.LayerServices.ElementToModelViewTransformation(Application.Current.RootVisual).Transform(hostPosition);
            double diffX = end.X - start.X;
            double diffY = end.Y - start.Y;
            Point currentViewportCenter = _surface.ViewportCenter;
            // Shifting the center against the drift keeps the point under hostPosition fixed. For
            // example, start (100,100) and end (80,90) move the center by +20 and +10.
            _surface.ViewportCenter = new Point(currentViewportCenter.X - diffX, currentViewportCenter.Y - diffY);
        }

        public WriteableBitmap RenderContentToBitmap(Size size, Transform transform)
        {
            WriteableBitmap writableBitmap;

            // Call the Designer Service to retrieve a WriteableBitmap and return it
            writableBitmap = _designerServices.ModelViewServices.RenderModelViewToBitmap(size, transform);
            // We need to call invalidate here to ensure the rendering will be correct when we open the
            // printing dialog, crazy silverlight problem that apparently is fixed in SL5
            writableBitmap.Invalidate();
            return writableBitmap;
        }

        private Rect GetDetailBounds()
        {
            Rect detailBounds;

            // Check if the detail content is bounded
            detailBounds = ContentBounds;
            // When the content reports no bounds, the origin-anchored render size is used instead.
            if (detailBounds.IsEmpty)
            {
                return new Rect(new Point(0.0, 0.0), RenderSize);
            }
            return detailBounds;
        }

        private void OnDetailViewportChanged(object sender, EventArgs e)
        {
            // ViewportChanged is relayed for every viewport event, pans included, before any zoom
            // check.
            if (ViewportChanged != null)
            {
                ViewportChanged(this, EventArgs.Empty);
            }

            // ScaleChanged is raised only when the zoom differs from the last seen value. Its
            // arguments are divided by 100, so zooms of 100 and 150 are reported as scales 1.0 and
            // 1.5.
            if (_currentZoom != _designerServices.ViewportServices.Zoom)
            {
                var oldZoom = _currentZoom;
                _currentZoom = _designerServices.ViewportServices.Zoom;

                if (ScaleChanged != null)
                {
                    ScaleChanged(this, new ScaleChangedEventArgs(oldZoom / 100, _currentZoom / 100));
                }
            }
        }

        /// <summary>
        /// Model collection changes and model property changes both end up here and are relayed as
        /// a single ContentChanged.
        /// </summary>
        private void OnDetailLayoutUpdated(object sender, EventArgs e)
        {
            if (ContentChanged != null)
            {
                ContentChanged(this, EventArgs.Empty);
            }
        }

        public event EventHandler<EventArgs> ZoomMinimumChanged;

        public event EventHandler<EventArgs> ZoomMaximumChanged;

        public event EventHandler<EventArgs> ViewportChanged;

        public event EventHandler<EventArgs> ContentChanged;

        public event EventHandler<ScaleChangedEventArgs> ScaleChanged;
    }
}
