/*
 * Turns the global Touch.FrameReported stream into Tap, DoubleTap, Swipe, Scale and
 * ManipulationStarted events for one element. OnFrameReported routes the primary touch point's
 * action to the down, move or up handler, then does so again for each point when exactly two
 * points are present, so one frame can run a handler more than once. Down accepts only touches
 * over the element or its descendants and records the origin, timestamp and starting points. Move
 * turns two-finger spacing into a scale ratio, and Up tests for a horizontal swipe. _touchDown
 * gates move and up, and _scaling suppresses the swipe test.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace Infragistics.Controls.Reports
{
	/// <summary>
	/// Provides simple gesture detection for a specified framework element.
	/// </summary>
	internal class TouchManager
	{
		#region Member Variables

		/// <summary>
		/// Longest time between touch-down and touch-up for the lift to count as a swipe, compared
		/// against TouchFrameEventArgs.Timestamp differences.
		/// </summary>
		private const int SwipeTimoutInMilliseconds = 1000;
		private const int DoubleTapTimeoutInMilliseconds = 500;
		/// <summary>
		/// Largest allowed offset on each axis between two taps' positions for them to form a
		/// double tap.
		/// </summary>
		private const int DoubleTapDelta = 16;
		/// <summary>
		/// A swipe needs at least this horizontal travel and at most SwipeMaxDistanceInY vertical
		/// travel, so 40 right and 20 down counts, while 40 right and 80 down does not.
		/// </summary>
		private const int SwipeMinDistanceInX = 30;
		private const int SwipeMaxDistanceInY = 75;

		private readonly UIElement _localElement;
		private bool _touchDown;
		private bool _alreadySwiped = false;
		/// <summary>
		/// Set by a two-point move; while it is set, the up handler returns before its reset block,
		/// so _touchDown and _initialPoints keep their values until the next down.
		/// </summary>
		private bool _scaling = false;

		private Point _ptOrigin = new Point();
		/// <summary>
		/// Position of the previous single tap, which the next tap is compared against.
		/// </summary>
		private Point _ptDoubleTap = new Point();

		/// <summary>
		/// Points captured at touch-down; the move handler needs exactly two of them as the scale
		/// baseline.
		/// </summary>
		private TouchPointCollection _initialPoints = null;

		private int? _touchDownTimestamp;
		private int? _doubleTapTimestamp;
		#endregion // Member Variables

		#region Events

		/// <summary>
		/// Fired when manipulations have started.
		/// </summary>
		public event EventHandler<EventArgs> ManipulationStarted;

		/// <summary>
		/// Occurs when a manager has triggered a swipe.
		/// </summary>
		public event EventHandler<SwipeEventArgs> Swipe;
		
		/// <summary>
		/// Occurs when a manager has been scaled.
		/// </summary>
		public event EventHandler<ScaleEventArgs> Scale;

		/// <summary>
		/// Occurs when the manager sees a double tap
		/// </summary>
		public event EventHandler<EventArgs> DoubleTap;

		/// <summary>
		/// Occurs when the manager sees a single tap
		/// </summary>
		public event EventHandler<EventArgs> Tap;

		#endregion // Events

		#region Ctor

		/// <summary>
		/// Constructs a <see cref="TouchManager"/> instance given a local object that can ascertain its parent is exceptable.
		/// </summary>
		/// <param name="localElement">An object to determine whether or not a direct subscriber is exceptable.</param>
		public TouchManager(UIElement localElement)
		{
			Infragistics.Reports.DataContract.NotNull(localElement, "localElement");

			this._localElement = localElement;

			Touch.FrameReported += OnFrameReported;

			// Frames are only listened to while the element is in the visual tree.
			var frameworkElement = localElement as FrameworkElement;
			if (null != frameworkElement)
			{
				// Removing before adding keeps the handler from being registered twice when Loaded
				// follows the constructor's subscription.
				frameworkElement.Loaded += (s, a) =>
				{
					Touch.FrameReported -= OnFrameReported;
					Touch.FrameReported += OnFrameReported;
				};
				frameworkElement.Unloaded += (s, a) => Touch.FrameReported -= OnFrameReported;
			}
		}

		#endregion // Ctor

		#region Private Methods

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Need to catch all invalid values.")]
		private static double Distance(Point point1, Point point2)
		{
			try
			{
				// Euclidean distance, for example (0,0) to (3,4) gives 5.
				var subOne = point2.X - point1.X;
				var subTwo = point2.Y - point1.Y;
				// using sqrt in order to promote ease of readability
				return Math.Sqrt(subOne * subOne + subTwo * subTwo);
			}
			catch
			{
				return double.NaN;
			}
		}

		#endregion // Private Methods

		#region Frame Reported

		/// <summary>		
		/// See <see cref="Touch.FrameReported"/>.
		/// </summary>		
		protected virtual void OnFrameReported(object sender, TouchFrameEventArgs e)
		{
			// Positions are taken relative to _localElement; the result is null when the primary
			// point is not part of this frame.
			var touchPoint = e.GetPrimaryTouchPoint(_localElement);

			if (null != touchPoint)
			{
				switch (touchPoint.Action)
				{
					case TouchAction.Up:
						this.AssociatedObjectTouchUp(e);
						break;
					case TouchAction.Move:
						this.AssociatedObjectTouchMove(e);
						break;
					case TouchAction.Down:
						this.AssociatedObjectTouchDown(e);
						break;
				}
			}

			var touchPoints = e.GetTouchPoints(_localElement);

			// The second pass only runs for a two-finger frame, which drives the pinch scaling.
			if (2 != touchPoints.Count)
				return;

			touchPoints.ToList().ForEach(
				delegate(TouchPoint tp)
				{
					switch (tp.Action)
					{
						case TouchAction.Up:
							this.AssociatedObjectTouchUp(e);
							return;
						case TouchAction.Move:
							this.AssociatedObjectTouchMove(e);
							return;
						case TouchAction.Down:
							this.AssociatedObjectTouchDown(e);
							return;
						default:
							return;
					}
				});
		}

		#endregion // Frame Reported

		#region Associated Object Touch Down

		private void AssociatedObjectTouchDown(TouchFrameEventArgs e)
		{
			// Each down resets gesture state, even one that is rejected below.
			_touchDownTimestamp = e.Timestamp;
			_touchDown = true;
			_alreadySwiped = false;
			_scaling = false;

			var primaryTouchPoint = e.GetPrimaryTouchPoint(_localElement);

			if (null == primaryTouchPoint)
			{
				_touchDown = false;
				return;
			}

			var element = primaryTouchPoint.TouchDevice.DirectlyOver as FrameworkElement;
			if (null == element)
			{
				_touchDown = false;
				return;
			}

			var parentList = from parent in Infragistics.Reports.Utilities.Parents(element)
							 select parent;

			List<DependencyObject> parents = parentList.ToList<DependencyObject>();

			// The touch is accepted only if it lands on _localElement itself or on an element that
			// lists it among its parents.
			if (_localElement != element && !parents.Contains(_localElement))
			{
				_touchDown = false;
				return;
			}

			_ptOrigin = primaryTouchPoint.Position;
			_initialPoints = e.GetTouchPoints(_localElement);

			var initialPoints = from initialPoint in _initialPoints
								select initialPoint;
			var pointList = initialPoints.ToList<TouchPoint>();

			// A multi-point down starts a manipulation and skips tap handling.
			if (pointList.Count() > 1)
			{
				if (null != ManipulationStarted)
					ManipulationStarted(this, new EventArgs());

				return;
			}

			// Tap fires for every accepted single-point down, including one that also completes a
			// double tap.
			if (null != Tap)
				Tap(this, new EventArgs());

			if (_doubleTapTimestamp != null)
			{
				// Example: a previous tap at time 1000 and (100,100), and this one at 1400 and
				// (110,95), give 400 ms with offsets of 10 and 5, which are within both limits, so
				// DoubleTap fires.
				var dtTimeDelta = e.Timestamp - _doubleTapTimestamp.Value;

				if ((dtTimeDelta <= DoubleTapTimeoutInMilliseconds) &&
					Math.Abs(_ptDoubleTap.X - _ptOrigin.X) <= DoubleTapDelta &&
					Math.Abs(_ptDoubleTap.Y - _ptOrigin.Y) <= DoubleTapDelta)
				{
					if (null != DoubleTap)
						DoubleTap(this, new EventArgs());
				}
			}

			// This tap becomes the reference, so a quick third tap can pair with the second.
			_doubleTapTimestamp = e.Timestamp;
			_ptDoubleTap = _ptOrigin;
		}

		#endregion // Associated Object Touch Down

		#region Associated Object Touch Move

		private void AssociatedObjectTouchMove(TouchFrameEventArgs e)
		{
			if (!_touchDown)
				return;

			var touchPoints = e.GetTouchPoints(_localElement);
			if (null == touchPoints)
				return;

			if (null == _initialPoints)
				return;

			if (2 != _initialPoints.Count || 2 != touchPoints.Count)
				return;

			var curDelta = Distance(touchPoints.First().Position, touchPoints.Last().Position);
			var startDelta = Distance(_initialPoints.First().Position, _initialPoints.Last().Position);

			// A start spacing of 100 and a current spacing of 150 give 1.5; coincident starting
			// points make the divisor 0, and the double division then yields infinity or NaN.
			double delta = curDelta / startDelta;

			_scaling = true;

			if (null != Scale)
				Scale(this, new ScaleEventArgs(delta));
		}

		#endregion // Associated Object Touch Move

		#region Associated Object Touch Up

		private void AssociatedObjectTouchUp(TouchFrameEventArgs e)
		{
			if (!_touchDown)
				return;

			if (_scaling)
				return;

			try
			{
				var touchPoint = e.GetPrimaryTouchPoint(_localElement);

				// _touchDown is true here, so the down handler has set this timestamp.
				var deltaMilliseconds = e.Timestamp - _touchDownTimestamp.Value;

				// Check to see if the elapsed time
				// since the touch-down exceeds the swipe timeout.
				if ((deltaMilliseconds <= SwipeTimoutInMilliseconds) &&
					!_alreadySwiped)
				{
					var ptPosition = touchPoint.Position;
					var deltaX = ptPosition.X - _ptOrigin.X;
					var deltaY = ptPosition.Y - _ptOrigin.Y;
					var isSwipe = Math.Abs(deltaX) >= SwipeMinDistanceInX && Math.Abs(deltaY) <= SwipeMaxDistanceInY;

					if (isSwipe)
					{
						// Maps movement toward larger X to 0 and toward smaller X to 1.
						var direction = (SwipeDirection)((deltaX > 0) ? 0 : 1);

						if (null != Swipe)
							Swipe(this, new SwipeEventArgs(direction));

						_alreadySwiped = true;
					}
				}
			}
			finally
			{
				// Clearing these makes later moves and lifts ignored until a new accepted down.
				_touchDown = false;
				_touchDownTimestamp = null;
				_initialPoints = null;
			}
		}

		#endregion // Associated Object Touch Up
	}
}
