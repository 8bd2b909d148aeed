/*
 * Tracks whether the mouse is over the attached element and raises HotspotEnter or HotspotLeave
 * when that state flips. It hit-tests every mouse move seen on the element, on the element's root
 * and on the application root visual. Bind and Unbind manage those MouseMove subscriptions and run
 * on attach, load, unload and detach. CheckMouseOver updates the shared _overHotSpot flag and then
 * either raises the event at once or, when NotificationDelay is non-zero, restarts a
 * DispatcherTimer whose tick raises whichever event matches the flag at that moment.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;
using System.Windows.Media;
using System.Windows.Threading;
using Infragistics.Prototypes.Extensions;

namespace Infragistics.Prototypes.Extensions.Behaviors
{
    /// <summary>
    /// Provides a behavior that enables an element to notify when the mouse cursor enters or leaves a hotspot rectangle.
    /// </summary>
    public class HotspotBehavior : Behavior<UIElement>
    {
        /// <summary>
        /// Identifies the NotificationDelayProperty dependency property.
        /// </summary>
        public static readonly DependencyProperty NotificationDelayProperty =
            DependencyProperty.Register("NotificationDelay", typeof(int), typeof(HotspotBehavior), new PropertyMetadata(0));

        /// <summary>
        /// Set in Bind only when the application root visual differs from _root, so the same root
        /// is never subscribed twice.
        /// </summary>
        private UIElement _applicationRoot;
        private FrameworkElement _root;
        /// <summary>
        /// Last known hotspot state; CheckMouseOver flips it and OnTimerTick reads it to pick which
        /// event to raise.
        /// </summary>
        private bool _overHotSpot;
        /// <summary>
        /// Created lazily by QueueNotification and reused for every later delayed notification.
        /// </summary>
        private DispatcherTimer _timer;

        /// <summary>
        /// Occurs when the mouse cursor enters the hotspot.
        /// </summary>
        public event EventHandler<System.EventArgs> HotspotEnter;

        /// <summary>
        /// Occurs when the mouse cursor leaves the hotspot.
        /// </summary>
        public event EventHandler<System.EventArgs> HotspotLeave;

        /// <summary>
        /// Gets or sets the delay in milliseconds between receiving a notification that the mouse cursor left the hotspot
        /// and actually raising a notification about it.
        /// </summary>
        public int NotificationDelay
        {
            get { return (int)GetValue(NotificationDelayProperty); }
            set { SetValue(NotificationDelayProperty, value); }
        }

        /// <summary>
        /// Queries where the mouse cursor is currently in the hotspot.
        /// </summary>
        public bool CheckMouseOver(MouseEventArgs e)
        {
            // Root-visual coordinates, the host coordinate space that FindElementsInHostCoordinates
            // expects, also over a popup (where GetPosition(null) is relative to the popup).
            if (IsOverHotSpot(e.GetPosition(Application.Current.RootVisual)))
            {
                // Only a transition from outside to inside notifies; further moves inside the
                // hotspot return true without raising anything.
                if (!_overHotSpot)
                {
                    _overHotSpot = true;

                    // A delay of zero raises the event synchronously; any other value debounces it
                    // through the timer, so entering is delayed as well as leaving.
                    if (NotificationDelay == 0)
                    {
                        if (HotspotEnter != null)
                            HotspotEnter(this, System.EventArgs.Empty);
                    }
                    else
                    {
                        QueueNotification();
                    }
                }
                return true;
            }

            // Mirrors the enter branch: only the inside-to-outside transition notifies.
            if (_overHotSpot)
            {
                _overHotSpot = false;

                if (NotificationDelay == 0)
                {
                    if (HotspotLeave != null)
                        HotspotLeave(this, System.EventArgs.Empty);
                }
                else
                {
                    QueueNotification();
                }
            }
            return false;
        }

        /// <summary>
        /// Called after the behavior is attached to an <see cref="P:System.Windows.Interactivity.Behavior`1.AssociatedObject"/>.
        /// </summary>
        protected override void OnAttached()
        {
            FrameworkElement frameworkElement = (FrameworkElement)AssociatedObject;
            if (frameworkElement != null)
            {
                frameworkElement.Loaded += OnAssociatedObjectLoaded;
                frameworkElement.Unloaded += OnAssociatedObjectUnloaded;

                // If the element is already in the visual tree when the behavior is attached, Bind
                // is called now rather than waiting for Loaded.
                if (frameworkElement.IsInVisualTree(true))
                {
                    Bind();
                }
            }
        }

        /// <summary>
        /// Called when the behavior is being detached from its <see cref="P:System.Windows.Interactivity.Behavior`1.AssociatedObject"/>.
        /// </summary>
        protected override void OnDetaching()
        {
            FrameworkElement frameworkElement = (FrameworkElement)AssociatedObject;
            if (frameworkElement != null)
            {
                frameworkElement.Loaded -= OnAssociatedObjectLoaded;
                frameworkElement.Unloaded -= OnAssociatedObjectUnloaded;
            }
            Unbind();
        }

        private void OnAssociatedObjectLoaded(object sender, RoutedEventArgs e)
        {
            Bind();
        }

        private void OnAssociatedObjectUnloaded(object sender, RoutedEventArgs e)
        {
            Unbind();
        }

        private void Bind()
        {
            // Clearing old handlers first keeps an attach followed by Loaded, or repeated Loaded
            // events, from subscribing OnMouseMove more than once.
            Unbind();

            AssociatedObject.MouseMove += OnMouseMove;

            // Moves over the roots are watched too, so leaving is still noticed once the pointer
            // is off the element and the element itself no longer gets MouseMove.
            _root = AssociatedObject.GetRoot<FrameworkElement>();
            if (_root != null)
            {
                _root.MouseMove += OnMouseMove;
            }

            if (Application.Current.RootVisual != null && Application.Current.RootVisual != _root)
            {
                _applicationRoot = Application.Current.RootVisual;
                _applicationRoot.MouseMove += OnMouseMove;
            }
        }

        private void Unbind()
        {
            if (AssociatedObject != null)
            {
                AssociatedObject.MouseMove -= OnMouseMove;
            }

            if (_root != null)
            {
                _root.MouseMove -= OnMouseMove;
                _root = null;
            }

            if (_applicationRoot != null)
            {
                _applicationRoot.MouseMove -= OnMouseMove;
                _applicationRoot = null;
            }
        }

        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            CheckMouseOver(e);
        }

        private void QueueNotification()
        {
            if (_timer == null)
            {
                _timer = new DispatcherTimer();
                // TimeSpan ticks are 100 ns, so milliseconds are multiplied by 10000: a delay of
                // 300 gives 3,000,000 ticks, which is 300 ms. The interval is set only here, when
                // the timer is created.
                _timer.Interval = new System.TimeSpan(NotificationDelay * 10000L);
                _timer.Tick += OnTimerTick;
            }

            // Stop then Start restarts the countdown, so rapid enter/leave flips produce a single
            // tick NotificationDelay ms after the last change.
            _timer.Stop();
            _timer.Start();
        }

        private void OnTimerTick(object sender, System.EventArgs e)
        {
            // The event is chosen from the state at tick time, not from the transition that queued
            // it; if the pointer left and re-entered within the delay, HotspotEnter fires.
            if (_overHotSpot)
            {
                if (HotspotEnter != null)
                    HotspotEnter(this, System.EventArgs.Empty);
            }
            else
            {
                if (HotspotLeave != null)
                    HotspotLeave(this, System.EventArgs.Empty);
            }

            // Stopping makes the timer fire once per QueueNotification.
            _timer.Stop();
        }

        private bool IsOverHotSpot(Point hostPosition)
        {
            // A collapsed or non-hit-testable element counts as outside even when the pointer lies
            // within its bounds.
            if (AssociatedObject == null || !AssociatedObject.IsHitTestVisible || AssociatedObject.Visibility == Visibility.Collapsed)
                return false;

            return IsOverHotSpot(hostPosition, _root) || IsOverHotSpot(hostPosition, _applicationRoot);
        }

        private bool IsOverHotSpot(Point hostPosition, UIElement root)
        {
            if (root == null || !root.IsHitTestVisible || root.Visibility == Visibility.Collapsed)
                return false;

            // Only the first element returned by the hit test is examined; it counts when it is
            // AssociatedObject itself or passes AssociatedObject.IsVisualParent.
            UIElement hittenElement = VisualTreeHelper.FindElementsInHostCoordinates(hostPosition, root).FirstOrDefault();
            return hittenElement != null && (hittenElement == AssociatedObject || AssociatedObject.IsVisualParent(hittenElement));
        }
    }
}
