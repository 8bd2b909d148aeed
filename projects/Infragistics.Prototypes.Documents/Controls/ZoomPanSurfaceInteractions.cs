/*
 * Turns mouse input on a host element into zooming and panning of a zoom-pan surface. Bind hooks
 * the wheel and the left button. A wheel notch changes the zoom around the pointer. A left press
 * captures the mouse and then listens for moves, button-up and capture loss. The viewport only
 * starts to move once the pointer has travelled more than Tolerance pixels from the press. EndPan
 * unhooks those listeners, resets the flags and reports whether a drag actually happened.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace Infragistics.Prototypes.Documents.Controls
{
    public class ZoomPanSurfaceInteractions
    {
        /// <summary>
        /// Pixels the pointer must move on either axis, counted from the press, before a press
        /// becomes a pan; a jitter of 3 pixels still counts as a click.
        /// </summary>
        private const int Tolerance = 3;

        private readonly ZoomPanElementSurface _surface;
        private readonly FrameworkElement _elementHost;
        private readonly FrameworkElement _zoomableElement;
        private readonly MouseMoveOperationHelper _operationHelper;
        private bool _dragging;
        private bool _panEnabled;
        private bool _panConfirmed;
        private Point _moveStartPosition;
        private Point _initialCenter;

        public ZoomPanSurfaceInteractions(ZoomPanElementSurface surface, FrameworkElement zoomableElement, FrameworkElement elementHost)
        {
            _surface = surface;
            _elementHost = elementHost;
            _zoomableElement = zoomableElement;
            _operationHelper = new MouseMoveOperationHelper(surface, false);
            IsZoomEnabled = true;
        }

        public bool IsZoomEnabled { get; set; }

        /// <summary>
        /// True only once a confirmed drag has begun moving the viewport, not merely while the
        /// button is held.
        /// </summary>
        public bool IsPanning
        {
            get
            {
                return _dragging;
            }
        }

        protected IZoomPanSurface Surface
        {
            get
            {
                return _surface;
            }
        }

        protected Point InitialPanCenter
        {
            get
            {
                return _initialCenter;
            }
        }

        protected Point CurrentDelta
        {
            get
            {
                return _operationHelper.CurrentDelta;
            }
        }

        public void Bind()
        {
            _elementHost.MouseLeftButtonDown += OnMouseLeftButtonDown;
            _elementHost.MouseWheel += ElementHostMouseWheel;
        }

        /// <summary>
        /// Ends any pan still in progress first, so its capture and temporary handlers do not
        /// outlive the binding.
        /// </summary>
        public void Unbind()
        {
            if (_panEnabled)
            {
                EndPan();
            }
            _elementHost.MouseLeftButtonDown -= OnMouseLeftButtonDown;
            _elementHost.MouseWheel -= ElementHostMouseWheel;
        }

        protected virtual void ExecutePan()
        {
            // Converts pointer travel into viewport units, with zoom as a percentage: at zoom 200
            // the factor is 0.5, so dragging 40 pixels right puts the center 20 units left of
            // where it was when the drag began.
            double factor = 100/_surface.Zoom;
            var original = _surface.ViewportCenter;
            var delta = CurrentDelta;

            original.X = _initialCenter.X - delta.X*factor;
            original.Y = _initialCenter.Y - delta.Y*factor;
            _surface.ViewportCenter = original;
        }

        protected virtual int GetZoomIncrease()
        {
            return 10;
        }

        private void ElementHostMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (!_surface.IsZoomEnabled)
            {
                return;
            }

            // Scales the wheel delta by the step from GetZoomIncrease: at zoom 100 a delta of 120
            // gives floor(100 + 1.2 * 10) = 112, and a delta of -120 gives 88, before clamping to
            // the surface's range.
            int zoomIncrease = (int)Math.Floor(_surface.Zoom + (e.Delta / 100.0) * GetZoomIncrease());

            if (zoomIncrease < _surface.ZoomMinimum)
            {
                zoomIncrease = _surface.ZoomMinimum;
            }
            else if (zoomIncrease > _surface.ZoomMaximum)
            {
                zoomIncrease = _surface.ZoomMaximum;
            }

            var frameworkElement = (sender as UIElement) ?? _elementHost;
            // The pointer position is mapped into the zoomable element's coordinates so the zoom
            // stays anchored under the cursor.
            Point zoomAt = frameworkElement.TransformToVisual(_zoomableElement).Transform(e.GetPosition(frameworkElement));
            _surface.ZoomAt(zoomIncrease, zoomAt);
        }

        private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Positions here and in OnMouseMove are taken relative to the same root, so their
            // differences measure pointer travel.
            StartPan(e.GetPosition(null));
        }

        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (_panEnabled && _surface.IsPanEnabled)
            {
                var position = e.GetPosition(null);

                // The move that crosses the tolerance only confirms the pan; panning starts with
                // the next move.
                if (_panConfirmed)
                {
                    Pan(position);
                    return;
                }

                if (Math.Abs(position.X - _moveStartPosition.X) > Tolerance ||
                    Math.Abs(position.Y - _moveStartPosition.Y) > Tolerance)
                {
                    _panConfirmed = true;
                }
            }
        }

        private void OnLostMouseCapture(object sender, MouseEventArgs e)
        {
            EndPan();
        }

        private void OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            e.Handled = EndPan();
        }

        private void StartPan(Point startPosition)
        {
            // A pan only starts if capture succeeds, so move and up events still arrive when the
            // pointer leaves the host. The capture holds the host's subtree, so over a child the
            // events keep that child as their source (a click on it still reads it on release).
            if (!Mouse.Capture(_elementHost, CaptureMode.SubTree))
            {
                return;
            }
            
            _panEnabled = true;
            _panConfirmed = false;
            _moveStartPosition = startPosition;

            _elementHost.LostMouseCapture += OnLostMouseCapture;
            _elementHost.MouseLeftButtonUp += OnMouseLeftButtonUp;
            _elementHost.MouseMove += OnMouseMove;
        }

        private void Pan(Point position)
        {
            if (_dragging)
            {
                _operationHelper.Move(position);
                return;
            }

            _dragging = true;
            _initialCenter = _surface.ViewportCenter;
            // The operation starts from the press position rather than the current one, so the
            // distance covered while confirming is not lost, with ExecutePan as the callback.
            _operationHelper.BeginOperation(_moveStartPosition, ExecutePan);            
            _operationHelper.Move(position);
        }

        private bool EndPan()
        {
            // Handlers are removed before the capture is released, since releasing raises
            // LostMouseCapture and would otherwise call EndPan a second time.
            _elementHost.LostMouseCapture -= OnLostMouseCapture;
            _elementHost.MouseLeftButtonUp -= OnMouseLeftButtonUp;
            _elementHost.MouseMove -= OnMouseMove;
            _elementHost.ReleaseMouseCapture();
            _panConfirmed = false;
            _panEnabled = false;

            if (_dragging)
            {
                _dragging = false;
                _operationHelper.EndOperation(false);
                _elementHost.ReleaseMouseCapture();
                // True marks the button-up as handled only after a real drag, so a plain click
                // still reaches other handlers.
                return true;
            }

            return false;
        }
    }
}
