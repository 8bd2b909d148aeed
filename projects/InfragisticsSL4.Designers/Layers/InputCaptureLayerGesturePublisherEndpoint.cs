/*
 * Publishes the input capture layer's own gestures. Mouse moves pass through when the layer holds
 * capture itself; otherwise they are dropped while another endpoint has captured the mouse, or
 * while the pointer is over an attached adorner that has its own publisher. Every move stores the
 * pointer position that wheel gestures are stamped with. The wheel handler is attached only while
 * the endpoint is enabled.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Infragistics.Designers.Input;

namespace Infragistics.Designers.Layers
{
    public class InputCaptureLayerGesturePublisherEndpoint : GesturePublisherEndpoint
    {
        private readonly InputCaptureLayer _inputCaptureLayer;
        private Point _lastKnownPosition;

        public InputCaptureLayerGesturePublisherEndpoint(InputCaptureLayer inputCaptureLayer)
            : base(inputCaptureLayer)
        {
            _inputCaptureLayer = inputCaptureLayer;

            if (IsEnabled)
            {
                InitializeWheelHelper();
            }
        }

        public override void Dispose()
        {
            base.Dispose();

            DisposeMouseWheelHelper();
        }

        internal bool IsMouseCapturedExternally { get; set; }

        protected override void OnEnabledValueChanged()
        {
            base.OnEnabledValueChanged();

            // _inputCaptureLayer stays null until the constructor body assigns it, so enabling in
            // that window wires no wheel handler.
            if (IsEnabled && _inputCaptureLayer != null)
            {
                InitializeWheelHelper();
            }
            else
            {
                DisposeMouseWheelHelper();
            }
        }
        
        protected override void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (IsMouseCapturedInternal)
            {
                base.OnMouseMove(sender, e);
            }
            else if (!IsMouseCapturedExternally && !FilterMouseMoveAdornerLayerCaptured(e.OriginalSource))
            {
                base.OnMouseMove(sender, e);
            }

            _lastKnownPosition = e.GetPosition(null);
        }

        /// <summary>
        /// Walks up the visual tree from the event source, stopping at the layer; an ancestor that
        /// is an attached adorner with its own endpoint makes this true.
        /// </summary>
        private bool FilterMouseMoveAdornerLayerCaptured(object originalSource)
        {
            var parent = originalSource as DependencyObject;
            while (parent != null)
            {
                if (parent == _inputCaptureLayer)
                {
                    break;
                }

                if (_inputCaptureLayer.IsAdornerCapturingInput(parent))
                {
                    return true;
                }

                parent = VisualTreeHelper.GetParent(parent);
            }

            return false;
        }

        private void OnWheelMoved(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            if (IsEnabled)
            {
                // Marked handled whenever enabled, even if no gesture is published; the delta is
                // reduced to a step of 1 or -1, so 120 gives 1 and 0 gives -1.
                e.Handled = true;
                if (CanPublishNewGesture)
                {
                    this.RaiseNewGesture(Host, new MouseWheelGesture(new Input.MouseWheelEventArgs(e.Delta > 0 ? 1 : -1), _lastKnownPosition));
                }
            }
        }

        private void InitializeWheelHelper()
        {
            _inputCaptureLayer.MouseWheel += OnWheelMoved;
        }

        private void DisposeMouseWheelHelper()
        {
            if (_inputCaptureLayer != null)
            {
                _inputCaptureLayer.MouseWheel -= OnWheelMoved;
            }
        }
    }
}
