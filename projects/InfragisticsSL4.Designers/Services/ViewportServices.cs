/*
 * Exposes the design surface's viewport as IViewportServices by forwarding every property to the
 * imported ViewportManager. The constructor subscribes to the manager's ViewportChanged event, and
 * OnViewportChanged replays each notification to this service's own subscribers. The sender and
 * arguments are passed through unchanged, so handlers see the manager, not this service, as the
 * sender.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows;

namespace Infragistics.Designers.Services
{
    [Export(typeof(IViewportServices))]
    [PartMetadata("Accessibility", "PrivateAsPublicPart")]
    internal class ViewportServices : IViewportServices
    {
        #region Private members

        private readonly ViewportManager _viewportManager;

        /// <summary>
        /// Graph editor's visible viewport's changed event
        /// </summary>
        private EventHandler<ViewportChangedEventArgs> _viewportChanged;

        #endregion

        #region Constructors (Internal)

        [ImportingConstructor]
        internal ViewportServices(ViewportManager viewportManager)
        {
            _viewportManager = viewportManager;
            _viewportManager.ViewportChanged += this.OnViewportChanged;
        }

        #endregion

        #region Events

        /// <inheritdoc />
        public event EventHandler<ViewportChangedEventArgs> ViewportChanged
        {
            // Handlers are kept in a private delegate field rather than attached to the manager
            // directly, so they are invoked only through OnViewportChanged.
            add { _viewportChanged += value; }
            remove { _viewportChanged -= value; }
        }

        #endregion

        #region Properties

        /// <inheritdoc />
        public bool IsLoaded
        {
            get
            {
                return _viewportManager.IsLoaded;
            }
        }

        #region Viewport
        
        /// <inheritdoc />
        public Point ViewportCenter
        {
            get { return _viewportManager.ViewportCenter; }
            set { _viewportManager.ViewportCenter = value; }
        }

        /// <inheritdoc />
        public double ZoomMinimum
        {
            get { return _viewportManager.ZoomMinimum; }
            set { _viewportManager.ZoomMinimum = value; }
        }

        /// <inheritdoc />
        public double ZoomMaximum
        {
            get { return _viewportManager.ZoomMaximum; }
            set { _viewportManager.ZoomMaximum = value; }
        }

        /// <inheritdoc />
        public double Zoom
        {
            get { return _viewportManager.Zoom; }
            // Setting Zoom through the manager marks its cached viewport rectangle dirty, so the
            // next read of Viewport recomputes it.
            set { _viewportManager.Zoom = value; }
        }

        /// <inheritdoc />
        public Size ViewportRealSize
        {
            get { return _viewportManager.ViewportRealSize; }
        }

        /// <inheritdoc />
        public Rect Viewport
        {
            // The manager caches this rectangle and recomputes it from the center, zoom percentage
            // and real size only when it is marked dirty. For example, a real size of 800×600 at
            // zoom 200 with center (400, 300) gives a 400×300 rectangle at (200, 150).
            get { return _viewportManager.Viewport; }
        }

        #endregion

        #endregion

        #region Methods

        #region Public
        
        /// <inheritdoc />
        public bool IsRectVisible(Rect bounds)
        {
            // Tests the bounds against that zoom-adjusted rectangle, so the answer follows the
            // current zoom and center.
            return this.Viewport.DoIntersect(bounds);
        }
        #endregion

        #region Privates

        /// <summary>
        /// Called when viewport changed.
        /// </summary>
        /// <param name="sender">The source.</param>
        /// <param name="args">The <see cref="ViewportChangedEventArgs"/> instance containing the event data.</param>
        private void OnViewportChanged(Object sender, ViewportChangedEventArgs args)
        {
            EventHandler<ViewportChangedEventArgs> handler = _viewportChanged;
            if (handler != null)
            {
                handler(sender, args);
            }
        }

        #endregion

        #endregion
    }

}
