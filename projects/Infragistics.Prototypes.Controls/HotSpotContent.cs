/*
 * Tracks whether the pointer is over this content control and turns that into move, enter and
 * leave events. Loaded attaches MouseMove listeners to the control, its root element and the
 * application's root visual, and Unloaded detaches them. Each move hit-tests the point, raises
 * HotSpotMove while the pointer is over the control, and writes IsMouseOver. The change callback
 * on IsMouseOver then raises HotSpotEnter or HotSpotLeave. It raises them at once, or after
 * NotificationDelay milliseconds through a shared timer that restarts on each change.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;


namespace Infragistics.Prototypes.Controls
{
    public class HotSpotContent : System.Windows.Controls.ContentControl
    {
        public static readonly DependencyProperty NotificationDelayProperty = DependencyProperty.Register(
            "NotificationDelay", typeof(int), typeof(HotSpotContent), new PropertyMetadata(default(int)));

        /// <summary>
        /// Only real value changes run OnMouseOverChanged, so repeated moves with the same hit
        /// result raise no further enter or leave events.
        /// </summary>
        public static readonly DependencyProperty IsMouseOverProperty = DependencyProperty.Register(
            "IsMouseOver", typeof(bool), typeof(HotSpotContent), new PropertyMetadata(false, OnMouseOverChanged));

        /// <summary>
        /// Holds Application.Current.RootVisual only when it differs from _root, so the same
        /// element never gets two MouseMove listeners; otherwise it stays null.
        /// </summary>
        private UIElement _applicationRoot;
        /// <summary>
        /// A non-null value marks the listeners as attached, so a repeated Loaded does not
        /// subscribe them again.
        /// </summary>
        private UIElement _root;
        /// <summary>
        /// Created on the first delayed notification and then reused; its interval is fixed at that
        /// moment.
        /// </summary>
        private DispatcherTimer _timer;

        /// <summary>
        /// Initializes new instance of the <see cref="HotSpotContent"/> class.
        /// </summary>
        public HotSpotContent()
        {
            VerticalContentAlignment = global::System.Windows.VerticalAlignment.Stretch;
            HorizontalContentAlignment = global::System.Windows.HorizontalAlignment.Stretch;

            Loaded += OnLoaded;
            Unloaded += OnUnloaded;
        }

        /// <summary>
        /// Gets or sets if the pointer is over hot spot panel
        /// </summary>
        public bool IsMouseOver
        {
            get { return (bool)GetValue(IsMouseOverProperty); }
            set { SetValue(IsMouseOverProperty, value); }
        }

        public int NotificationDelay
        {
            get { return (int)GetValue(NotificationDelayProperty); }
            set { SetValue(NotificationDelayProperty, (int)value); }
        }

        private static void OnMouseOverChanged(DependencyObject sender,
            DependencyPropertyChangedEventArgs e)
        {
            ((HotSpotContent)sender).UpdateMouseOver();
        }

        private void OnLoaded(object sender, System.EventArgs e)
        {
            if (_root == null)
            {
                // Moves over the control itself are tracked as well as moves on the roots; one
                // move can reach several of these listeners, and each recomputes the same result.
                this.MouseMove += this.OnMouseMove;

                _root = this.GetRoot<FrameworkElement>();
                if (_root != null)
                {
                    _root.MouseMove += OnMouseMove;
                }

                // need to add move to root of host
                // because hot-spot is applied to root element
                if (Application.Current.RootVisual != null && Application.Current.RootVisual != _root)
                {
                    _applicationRoot = Application.Current.RootVisual;
                    _applicationRoot.MouseMove += OnMouseMove;
                }
            }
        }

        private void OnUnloaded(object sender, System.EventArgs e)
        {
            // Unsubscribing every listener and clearing _root lets the next Loaded attach them
            // again.
            this.MouseMove -= this.OnMouseMove;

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
            // GetPosition(null) gives a point in plug-in host coordinates, which is what
            // FindElementsInHostCoordinates expects for both roots.
            var pointerOverhotSpotPanel = IsOverHotSpot(e.GetPosition(null));

            if (pointerOverhotSpotPanel)
            {
                if (HotSpotMove != null)
                {
                    HotSpotMove(this, System.EventArgs.Empty);
                }
            }

            // This is assigned after HotSpotMove, so handlers of that event still see the old
            // value; on the first move inside, they read false.
            this.IsMouseOver = pointerOverhotSpotPanel;
        }

        private void UpdateMouseOver()
        {
            // With NotificationDelay 0 the event fires inside the property setter, before
            // OnMouseMove returns; any other value defers it to the timer.
            if (IsMouseOver)
            {
                if (NotificationDelay == 0)
                {
                    if (HotSpotEnter != null)
                    {
                        HotSpotEnter(this, System.EventArgs.Empty);
                    }
                }
                else
                {
                    QueueNotification();
                }
            }
            else
            {
                if (NotificationDelay == 0)
                {
                    if (HotSpotLeave != null)
                    {
                        HotSpotLeave(this, System.EventArgs.Empty);
                    }
                }
                else
                {
                    QueueNotification();
                }
            }
        }


        private void QueueNotification()
        {
            if (_timer == null)
            {
                _timer = new DispatcherTimer();
                // TimeSpan ticks are 100 ns, so delay × 10 × 1000 is the delay in milliseconds:
                // 250 gives 2,500,000 ticks, which is 250 ms. Later changes to NotificationDelay
                // do not alter this interval.
                _timer.Interval = new global::System.TimeSpan(this.NotificationDelay * 10L * 1000);
                _timer.Tick += this.OnTimerTick;
            }

            // Stop then Start restarts the countdown, so a burst of changes within the delay
            // collapses into one notification when it runs out.
            _timer.Stop();
            _timer.Start();
        }

        private void OnTimerTick(object sender, System.EventArgs e)
        {
            // Stopping makes each queued change produce at most one tick. The event follows
            // IsMouseOver at tick time, so entering and leaving within the delay yields only
            // HotSpotLeave.
            _timer.Stop();

            if (this.IsMouseOver)
            {
                if (HotSpotEnter != null)
                {
                    HotSpotEnter(this, System.EventArgs.Empty);
                }
            }
            else
            {
                if (HotSpotLeave != null)
                {
                    HotSpotLeave(this, System.EventArgs.Empty);
                }
            }
        }

        private bool IsOverHotSpot(Point hostPosition)
        {
            // A collapsed or non-hit-testable control never counts as hovered, even when the point
            // lies over its area.
            if (!IsHitTestVisible || Visibility == Visibility.Collapsed)
            {
                return false;
            }

            return IsOverHotSpot(hostPosition, _root) || IsOverHotSpot(hostPosition, _applicationRoot);
        }

        private bool IsOverHotSpot(Point hostPosition, UIElement root)
        {
            if (root == null || !root.IsHitTestVisible || root.Visibility == Visibility.Collapsed)
            {
                return false;
            }

            // Only the first (topmost) element is considered, so the control counts as hit only
            // when that element is this control or passes IsVisualParent against it.
            var element = VisualTreeHelper.FindElementsInHostCoordinates(hostPosition, root).FirstOrDefault();
            return element != null && (element == this || this.IsVisualParent(element));
        }

        /// <summary>
        /// Occurs when mouse moves over hotspot panel
        /// </summary>
        public event System.EventHandler<System.EventArgs> HotSpotMove;

        /// <summary>
        /// Occurs when mouse enters into hotspot panel
        /// </summary>
        public event System.EventHandler<System.EventArgs> HotSpotEnter;

        /// <summary>
        /// Occurs when mouse leaves hotspot panel
        /// </summary>
        public event System.EventHandler<System.EventArgs> HotSpotLeave;
    }
}
