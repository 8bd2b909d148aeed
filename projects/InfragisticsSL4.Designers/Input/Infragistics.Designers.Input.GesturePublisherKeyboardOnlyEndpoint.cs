/*
 * Publishes only KeyDown and KeyUp gestures from a host control, marking each key event handled
 * exactly when RaiseNewGesture reports it handled. The two key handlers are attached while
 * IsEnabled is true and removed on disable or Dispose.
 */
using System.Windows.Controls;
using System.Windows.Input;
using Infragistics.Designers.Layers;

namespace Infragistics.Designers.Input
{
    public class GesturePublisherKeyboardOnlyEndpoint : GesturePublisherEndpointBase
    {
        public GesturePublisherKeyboardOnlyEndpoint(Control host)
            : base(host)
        {
            IsEnabled = true;
            FocusableHost = host;
        }

        public override void Dispose()
        {
            UnregisterHandlers();
        }

        /// <summary>
        /// Focusable host
        /// </summary>
        public Control FocusableHost
        {
            get;
            private set;
        }

        /// <summary>
        /// When publishing is not allowed the key event is left unhandled so it keeps routing to
        /// other listeners.
        /// </summary>
        protected virtual void OnKeyDown(object sender, KeyEventArgs e)
        {
            bool handled = false;

            if (CanPublishNewGesture)
            {
                handled = RaiseNewGesture(Host, new KeyboardGesture(GestureAction.KeyDown, e));
            }

            if (e != null)
            {
                e.Handled = handled;
            }
        }

        protected virtual void OnKeyUp(object sender, KeyEventArgs e)
        {
            bool handled = false;

            if (CanPublishNewGesture)
            {
                handled = RaiseNewGesture(Host, new KeyboardGesture(GestureAction.KeyUp, e));
            }

            if (e != null)
            {
                e.Handled = handled;
            }            
        }

        /// <summary>
        /// Disabling removes both key handlers; there is no mouse or capture state to clear in this
        /// endpoint.
        /// </summary>
        protected override void OnEnabledValueChanged()
        {
            if (IsEnabled)
            {
                RegisterHandlers();
            }
            else
            {
                UnregisterHandlers();
            }
        }

        /// <summary>
        /// The handlers added here must match those removed in UnregisterHandlers, which Dispose
        /// also uses.
        /// </summary>
        private void RegisterHandlers()
        {
            Host.KeyDown += OnKeyDown;
            Host.KeyUp += OnKeyUp;
        }

        private void UnregisterHandlers()
        {
            Host.KeyDown -= OnKeyDown;
            Host.KeyUp -= OnKeyUp;
        }
    }
}
