/*
 * Aggregates gestures for an InputCaptureLayer, rooted at the layer, with an endpoint that
 * publishes the layer's own input. A left button press from another host whose endpoint holds
 * mouse capture sets the layer endpoint's externally-captured flag until that endpoint loses
 * capture. Mouse capture counts if either the layer endpoint or the base aggregator holds it.
 */
using Infragistics.Designers.Input;
using System.Windows;
using System.Windows.Threading;
using System;

namespace Infragistics.Designers.Layers
{
    public class InputCaptureLayerGestureAggregator : Input.GestureAggregator
    {
        private readonly InputCaptureLayer _captureLayer;
        private readonly InputCaptureLayerGesturePublisherEndpoint _layerPublisher;

        public InputCaptureLayerGestureAggregator(InputCaptureLayer captureLayer) : base()
        {
            _captureLayer = captureLayer;
            _layerPublisher = new InputCaptureLayerGesturePublisherEndpoint(captureLayer);

            Root = captureLayer;

            AddPublisher(_layerPublisher);
        }

        public override void Dispose()
        {
            base.Dispose();

            _layerPublisher.Dispose();
            RemovePublisher(_layerPublisher);
        }

        public override bool IsMouseCaptured
        {
            get { return _layerPublisher.IsMouseCaptured || base.IsMouseCaptured; }
        }
        
        /// <summary>
        /// A null argument is dropped without reaching the base.
        /// </summary>
        protected override void OnNewGestureArrive(object sender, UserInputEventArgs e)
        {
            if (e == null)
            {
                return;
            }
            
            // Checked before the base dispatch, so later mouse moves on the layer already see the
            // flag.
            CheckCapturedExternally(sender, e.Gesture);

            base.OnNewGestureArrive(sender, e);
        }

        private void CheckCapturedExternally(object sender, InputGesture gesture)
        {
            if (gesture.Action == GestureAction.LeftButtonDown &&
                sender != _captureLayer)
            {
                var pub = GetPublisherEndpointForHost((FrameworkElement)sender);
                lock (pub)
                {
                    if (pub.IsMouseCaptured)
                    {
                        _layerPublisher.IsMouseCapturedExternally = true;
                        // The handler removes itself, so each captured press adds one subscription
                        // that lasts until capture ends.
                        pub.LostMouseCapture += OnLostExternalMouseCapture;
                    }
                }
            }
        }

        void OnLostExternalMouseCapture(object sender, EventArgs e)
        {
            var publisher = (IGesturePublisherEndpoint)sender;
            _layerPublisher.IsMouseCapturedExternally = false;
            publisher.LostMouseCapture -= OnLostExternalMouseCapture;
        }
    }
}
