using System;
using System.Windows;
using Infragistics.Designers.Layers;

namespace Infragistics.Designers.Input
{
    /// <summary>
    /// Defines an optionally aggregating interface that provides collated mouse/keyboard events.
    /// </summary>
    public abstract class GesturePublisherBase : IGesturePublisher
    {
        #region Private Members

        private EventHandler<UserInputEventArgs> _startGesture;

        private bool _isEnabled;

        private UIElement _root;

        #endregion
        #region Base Class Overrides

        /// <summary>
        /// Defines an event that occurs when we loose the mouse capture
        /// </summary>
        public abstract event EventHandler LostMouseCapture;

        /// <summary>
        /// Indicates whether this publisher or any of its endpoint have captured the mouse.
        /// </summary>
        public abstract bool IsMouseCaptured { get; }

        /// <summary>
        /// Returns the publisher endpoint for a specific host.
        /// If the IGesturePublisher does not contains any IGesturePublisherEndpoint 
        /// with the specified host, null should be returned.
        /// </summary>
        /// <param name="host"></param>
        /// <returns></returns>
        public abstract IGesturePublisherEndpoint GetPublisherEndpointForHost(FrameworkElement host);

        public abstract void Dispose();

        #endregion
        #region IGestureInputManager Members

        /// <summary>
        /// Gets or sets a value indicating the gesture publisher is enabled.
        /// If <paramref name="value"/> is true the gesture publisher is enabled.
        /// </summary>
        /// <value></value>
        public bool IsEnabled
        {
            get
            {
                return _isEnabled;
            }

            // The change hook only runs on an actual change; setting the same value again does
            // nothing.
            set
            {
                if (_isEnabled != value)
                {
                    _isEnabled = value;
                    OnEnabledValueChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the root visual (The topmost visual that is allowed to raise events).
        /// </summary>
        public UIElement Root
        {
            get
            {
                return _root;
            }
            // Subclasses learn of the new root only through OnRootValueChanged, and only when the
            // reference actually changes.
            set
            {
                if (_root != value)
                {
                    _root = value;
                    OnRootValueChanged();
                }
            }
        }


        #endregion
        #region Event Wrappers

        public event EventHandler<UserInputEventArgs> NewGesture
        {
            add
            {
                _startGesture += value;
            }
            remove
            {
                _startGesture -= value;
            }
        }

        #endregion
        #region Protexted Methods

        /// <summary>
        /// Occurs after the _root member has changed.
        /// </summary>
        protected virtual void OnRootValueChanged()
        {

        }


        /// <summary>
        /// Occurs after the _isEnabled has been changed.
        /// </summary>
        protected virtual void OnEnabledValueChanged()
        {

        }

        #endregion
        #region Protected Members

        /// <summary>
        /// Indicates whether the publisher can publish new gestures.
        /// </summary>
        protected bool CanPublishNewGesture
        {
            get
            {
                return _startGesture != null;
            }
        }

        /// <summary>
        /// Raises the new gesture event.
        /// </summary>
        /// <param name="sender">The publisher.</param>
        /// <param name="gesture">The gesture.</param>
        /// <returns>true if the gesture is handled by a subscriber; otherwise, false.</returns>
        protected bool RaiseNewGesture(object sender, InputGesture gesture)
        {
            // Starts unhandled; since Handled cannot be reset, passing true makes the result
            // always true.
            return RaiseNewGesture(sender, gesture, false);
        }

        /// <summary>
        /// Raises the new gesture event.
        /// The handled setting for the gesture will be maintained through the event raise.
        /// </summary>
        /// <param name="sender">The publisher.</param>
        /// <param name="gesture">The gesture.</param>
        /// <param name="handled">if set to <c>true</c> the gesture is handled.</param>
        /// <returns>true if the gesture is handled by a subscriber; otherwise, false.</returns>
        protected bool RaiseNewGesture(object sender, InputGesture gesture, bool handled)
        {
            // With no subscribers nothing is raised and false is returned, so callers see an
            // unheard gesture as unhandled.
            if (CanPublishNewGesture)
            {
                UserInputEventArgs e = new UserInputEventArgs(gesture);
                e.Handled = handled;
                _startGesture(sender, e);
                return e.Handled;
            }
            return false;
        }

        /// <summary>
        /// Raises the new gesture event.
        /// The handled setting for the gesture will be maintained through the event raise.
        /// </summary>
        /// <param name="sender">The publisher.</param>
        /// <param name="gesture">The gesture as UserInputEventArgs.</param>
        /// <returns>true if the gesture is handled by a subscriber; otherwise, false.</returns>
        protected bool RaiseNewGesture(object sender, UserInputEventArgs gesture)
        {
            // The args are forwarded unchanged, so whatever sets Handled reaches the original
            // publisher; a null args returns false.
            if (gesture != null)
            {
                if (CanPublishNewGesture)
                {
                    _startGesture(sender, gesture);
                }
                return gesture.Handled;
            }
            return false;
        }

        #endregion
    }
}
