/*
 * Tracks whether the pointer is over the attached element and raises HotspotEnter or HotspotLeave
 * when that changes. Mouse moves are heard on the element, its root and the application's root
 * visual, so moves off the element are still seen. Each move goes through CheckMouseOver, which
 * hit-tests the point against those roots. A NotificationDelay above zero defers the change
 * through a timer.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;
using System.Windows.Media;
using System.Windows.Threading;

namespace Infragistics.Prototypes.Extensions.Behaviors
{
	public class HotspotBehavior : Behavior<UIElement>
	{
		/// <summary>
		/// Delay in milliseconds. The default, 0, raises the events at once from the mouse move.
		/// </summary>
		public static readonly DependencyProperty NotificationDelayProperty =
			DependencyProperty.Register("NotificationDelay", typeof(int), typeof(HotspotBehavior), new PropertyMetadata(0));

		public int NotificationDelay
		{
			get
			{
				return (int)GetValue(NotificationDelayProperty);
			}
			set
			{
				SetValue(NotificationDelayProperty, value);
			}
		}

		event EventHandler<EventArgs> _hotspotEnter;
		public event EventHandler<EventArgs> HotspotEnter
		{
			add { _hotspotEnter += value; }
			remove { _hotspotEnter -= value; }
		}

		event EventHandler<EventArgs> _hotspotLeave;
		public event EventHandler<EventArgs> HotspotLeave
		{
			add { _hotspotLeave += value; }
			remove { _hotspotLeave -= value; }
		}

		UIElement _applicationRoot;
		FrameworkElement _root;
		/// <summary>
		/// Last known state. Events fire only when a check flips it.
		/// </summary>
		bool _overHotSpot;
		DispatcherTimer _timer;

		public bool CheckMouseOver(MouseEventArgs e)
		{
			if (IsOverHotSpot(e.GetPosition(null)))
			{
				if (!_overHotSpot)
				{
					_overHotSpot = true;

					if (NotificationDelay == 0)
					{
						if (_hotspotEnter != null)
						{
							_hotspotEnter(this, EventArgs.Empty);
						}
					}
					else
					{
						QueueNotification();
					}
				}

				return true;
			}

			if (_overHotSpot)
			{
				_overHotSpot = false;

				if (NotificationDelay == 0)
				{
					if (_hotspotLeave != null)
					{
						_hotspotLeave(this, EventArgs.Empty);
					}
				}
				else
				{
					QueueNotification();
				}
			}

			return false;
		}

		protected override void OnAttached()
		{
			var element = AssociatedObject as FrameworkElement;

			if (element != null)
			{
				element.Loaded += OnAssociatedObjectLoaded;
				element.Unloaded += OnAssociatedObjectUnloaded;

				if (element.IsInVisualTree(true))
				{
					Bind();
				}
			}
		}

		protected override void OnDetaching()
		{
			var element = AssociatedObject as FrameworkElement;

			if (element != null)
			{
				element.Loaded -= OnAssociatedObjectLoaded;
				element.Unloaded -= OnAssociatedObjectUnloaded;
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
			// Dropping old subscriptions first keeps a repeated Bind, such as one from a second
			// Loaded, from hooking OnMouseMove twice.
			Unbind();

			AssociatedObject.MouseMove += OnMouseMove;

			_root = AssociatedObject.GetRoot<FrameworkElement>();
			if (_root != null)
			{
				_root.MouseMove += OnMouseMove;
			}

			// The application root is hooked only when it differs from the element's root, so the
			// same root is never hooked twice.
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
				// TimeSpan counts 100-nanosecond ticks, so 10000 ticks make a millisecond: a delay
				// of 250 gives 2,500,000 ticks, a quarter second. The interval is read only when
				// the timer is first built.
				_timer.Interval = new TimeSpan(NotificationDelay * 10000L);
				_timer.Tick += OnTimerTick;
			}

			// Stop then Start restarts the countdown, so each change pushes the notice back. With
			// a 300 ms delay, entering and leaving 100 ms apart leaves one tick 300 ms after the
			// leave. OnTimerTick then sees _overHotSpot false and raises only HotspotLeave.
			_timer.Stop();
			_timer.Start();
		}

		private void OnTimerTick(object sender, EventArgs e)
		{
			if (_overHotSpot)
			{
				if (_hotspotEnter != null)
				{
					_hotspotEnter(this, EventArgs.Empty);
				}
			}
			else
			{
				if (_hotspotLeave != null)
				{
					_hotspotLeave(this, EventArgs.Empty);
				}
			}

			_timer.Stop();
		}

		private bool IsOverHotSpot(Point hostPosition)
		{
			if (AssociatedObject == null ||
				!AssociatedObject.IsHitTestVisible ||
				AssociatedObject.Visibility == Visibility.Collapsed)
			{
				return false;
			}

			return IsOverHotSpot(hostPosition, _root) ||
				IsOverHotSpot(hostPosition, _applicationRoot);
		}

		private bool IsOverHotSpot(Point hostPosition, UIElement root)
		{
			if (root == null ||
				!root.IsHitTestVisible ||
				root.Visibility == Visibility.Collapsed)
			{
				return false;
			}

			// FindElementsInHostCoordinates lists hits topmost first, so only the front-most
			// element under the point is tested.
			var element = VisualTreeHelper.FindElementsInHostCoordinates(hostPosition, root).FirstOrDefault();

			return element != null && (element == AssociatedObject ||
				AssociatedObject.IsVisualParent(element));
		}
	}
}
