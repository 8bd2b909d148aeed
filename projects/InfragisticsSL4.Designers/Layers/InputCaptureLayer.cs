using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using Infragistics.Designers.Input;
using Infragistics.Designers.Services;

namespace Infragistics.Designers.Layers
{
    /// <summary>
    /// Layer that sits over the design surface, takes all user input and forwards the merged
    /// gesture stream of every registered publisher to NewGesture subscribers.
    /// </summary>
    [RequireNeutralAlign]
    public class InputCaptureLayer : ContentControl, IInputCaptureLayer, IInternalLayer
    {
        /// <summary>
        /// Int32.MinValue puts the layer ahead of every other element in tab order, since no
        /// TabIndex can be lower.
        /// </summary>
        private const int LowestTabIndex = Int32.MinValue;

        /// <summary>
        /// Handlers are kept in an ordered list rather than a multicast delegate so dispatch can
        /// stop at the first one that marks the gesture handled.
        /// </summary>
        private readonly List<EventHandler<UserInputEventArgs>> _eventTable;
        private readonly InputCaptureLayerGestureAggregator _aggregator;
        private readonly IAdornerLayer _adornerLayer;

        private readonly LayerIdentifier _identifier;
        private readonly Action<InputCaptureLayer> _activate;
        private readonly Action<InputCaptureLayer> _deactivate;
        private bool _isActive;

        /// <summary>
        /// Fires when the Visual Instance is created
        /// </summary>
        public event EventHandler VisualInitialized;

        #region IInputCaptureLayer members

        /// <summary>
        /// Add and remove are locked on the list, but dispatch in OnNewAggregatorGesture reads it
        /// without the lock.
        /// </summary>
        public event EventHandler<UserInputEventArgs> NewGesture
        {
            add
            {
                lock (_eventTable)
                {
                    _eventTable.Add(value);
                }
            }
            remove
            {
                lock (_eventTable)
                {
                   _eventTable.Remove(value);
                }
            }
        }

        public event EventHandler LayerLostMouseCapture;

        public InputCaptureLayer(string name, Action<InputCaptureLayer> activate, Action<InputCaptureLayer> deactivate, IAdornerLayer adornerLayer)
            : this(new LayerIdentifier(name), activate, deactivate, adornerLayer)
        {
        }

        /// <summary>
        /// Creates the input capture layer where All input passes through the layer
        /// </summary>
        /// <param name="identifier">Name and UniqueId of the layer</param>
        public InputCaptureLayer(LayerIdentifier identifier, Action<InputCaptureLayer> activate, Action<InputCaptureLayer> deactivate, IAdornerLayer adornerLayer)
        {
            // The style key points at this type so the default template is looked up for
            // InputCaptureLayer, not ContentControl.
            DefaultStyleKey = typeof(InputCaptureLayer);
            _adornerLayer = adornerLayer;
            _activate = activate;
            _deactivate = deactivate;
            _eventTable = new List<EventHandler<UserInputEventArgs>>();
            // The aggregator must exist before Deactivate runs below, because IsActive forwards
            // its value to the aggregator.
            _aggregator = new InputCaptureLayerGestureAggregator(this);
            _aggregator.NewGesture += OnNewAggregatorGesture;
            _aggregator.LostMouseCapture += OnAggregatorLostMouseCapture;
            this._identifier = identifier;

            HorizontalContentAlignment = HorizontalAlignment.Stretch;
            VerticalContentAlignment = VerticalAlignment.Stretch;

            // Every layer starts inactive. The deactivate callback runs here; the IsActive setter
            // does nothing, because the field is already false.
            Deactivate();
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Set after the template is applied so it is in place before VisualInitialized
            // subscribers see the layer.
            TabIndex = LowestTabIndex;

            if (VisualInitialized != null)
            {
                VisualInitialized(this, null);
            }
        }

        public LayerIdentifier Identifier
        {
            get
            {
                return _identifier;
            }
        }

        #region LayerDH methods
        /// <summary>
        /// Get the transform to the argument element.
        /// </summary>
        /// <param name="element">The element</param>
        /// <returns>The transform</returns>
        public GeneralTransform GetTransformTo(UIElement element)
        {
            return TransformToVisual(element);
        }

        /// <summary>
        /// Gets the transform from the argument element.
        /// </summary>
        /// <param name="element">The element</param>
        /// <returns>The transform</returns>
        public GeneralTransform GetTransformFrom(UIElement element)
        {
            // A null element yields a null transform rather than an exception.
            if (element == null)
            {
                return null;
            }

            return element.TransformToVisual(this);
        }

        /// <summary>
        /// Frequenetly called to update any layout info unique to the layer.
        /// </summary>
        public void UpdateVisualLayout()
        {
        }

        public void Initialize(IContainerServices containerServices)
        {
        }

        #endregion LayerDH methods

        public bool HasMouseCaptured
        {
            // True when the layer's own endpoint or any other registered publisher holds the
            // mouse.
            get { return _aggregator.IsMouseCaptured; }
        }
                
        bool IInputCaptureLayer.Focus()
        {
            return base.Focus();
        }

        public void Activate()
        {
            // The callback runs before the flag changes, so it still sees the previous IsActive
            // value.
            if (_activate != null)
            {
                _activate(this);
            }

            IsActive = true;
        }

        public void Deactivate()
        {
            if (_deactivate != null)
            {
                _deactivate(this);
            }

            IsActive = false;
        }

        /// <summary>
        /// Only a real change reaches the aggregator, so setting the same value twice does not
        /// re-enable or re-disable the gesture sources.
        /// </summary>
        public bool IsActive
        {
            get { return _isActive; }
            set
            {
                if (_isActive != value)
                {
                    _isActive = value;
                    _aggregator.IsEnabled = value;
                }
            }
        }

        public void AddPublisher(IGesturePublisher publisher)
        {
            _aggregator.AddPublisher(publisher);
        }

        /// <summary>
        /// The endpoint is created for this layer but is not registered with the aggregator; the
        /// caller must pass it to AddPublisher.
        /// </summary>
        public IGesturePublisherEndpoint BuildKeyboardOnlyGesturePublisher()
        {
            return new GesturePublisherKeyboardOnlyEndpoint(this);
        }

        public void RemovePublisher(IGesturePublisher publisher)
        {
            _aggregator.RemovePublisher(publisher);
        }

        public void RemovePublisher(IGesturePublisher publisher, bool dispose)
        {
            _aggregator.RemovePublisher(publisher, dispose);
        }

        /// <summary>
        /// Adorners are the only controls added directly to the layer
        /// so other adorners on top override that layer
        /// </summary>
        /// <param name="adorner">The element to check.</param>
        /// <returns></returns>
        internal bool IsAdornerCapturingInput(object adorner)
        {
            // A non-Control argument becomes null and is passed on as null.
            var frameworkElement = adorner as Control;
            // Counts as capturing only when the adorner's visual is attached and it also has its
            // own publisher endpoint in the aggregator.
            return _adornerLayer.IsAdornerVisualAttached(frameworkElement) &&
                   _aggregator.GetPublisherEndpointForHost(frameworkElement) != null;
        }

        internal void Dispose()
        {
            _aggregator.Dispose();
        }

        private void OnAggregatorLostMouseCapture(object sender, EventArgs e)
        {
            if (LayerLostMouseCapture != null)
            {
                LayerLostMouseCapture(sender, e);
            }
        }

        private void OnNewAggregatorGesture(object sender, UserInputEventArgs e)
        {
            if (_eventTable.Count > 0)
            {
                // Handlers run in subscription order; once one sets Handled, later handlers are
                // not called.
                for (int i = 0; i < _eventTable.Count; i++)
                {
                    _eventTable[i](sender, e);
                    if (e.Handled)
                    {
                        break;
                    }
                }
            }
        }

        void IInputCaptureLayer.ReleaseMouseCapture()
        {
            base.ReleaseMouseCapture();
        }

        #endregion

        bool IInputCaptureLayer.IsHitTestVisible 
        {
            /*
             * The TextBoxes need to be directly attached to the visual because of the interactions
             * between the caret and the layer. So, we are not assigning the layer to be visible,
             * to interact with the editors, in order to select text inside them. Therefore, the 
             * workaround is to open this property, as public.
             */
            get { return base.IsHitTestVisible; }
            set { base.IsHitTestVisible = value; }
        }
    }
}
