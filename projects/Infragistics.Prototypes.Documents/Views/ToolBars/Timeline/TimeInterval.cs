/*
 * A templated control for one interval on a timeline, drawn Duration milliseconds wide at
 * PixelsPerSecond. Dragging the "DurationHandle" template part resizes it through a reactive
 * pipeline: a press activates the interval and captures the mouse, each move yields a snapped
 * duration delta, and the first mouse-up or lost capture ends the drag. Selection and activation
 * changes switch visual states and are reported to an ancestor TimeIntervals. That ancestor also
 * supplies scale and snap values and, when present, applies each delta to all its active
 * intervals. An ancestor Timeline is told when a real change starts and when a drag ends.
 */
using System;
using System.Windows.Input;
using Infragistics.Prototypes.Extensions;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.Timeline {
	using System.Reactive.Linq;
	using System.Windows;
	using System.Windows.Controls;

	public class TimeInterval : Control {
		public static readonly DependencyProperty StartProperty =
			DependencyProperty.Register("Start", typeof(int), typeof(TimeInterval), new PropertyMetadata(0));

		public static readonly DependencyProperty DurationProperty =
			DependencyProperty.Register("Duration", typeof(int), typeof(TimeInterval), new PropertyMetadata(0, DurationChanged));

		/// <summary>
		/// Defaults to 0, so the width stays 0 until a scale is set; both this and Duration
		/// recompute Width on change.
		/// </summary>
		public static readonly DependencyProperty PixelsPerSecondProperty =
			DependencyProperty.Register("PixelsPerSecond", typeof(int), typeof(TimeInterval), new PropertyMetadata(0, PixelPerSecondChanged));

		/// <summary>
		/// Only read as the snap step passed to Timeline.Snap during a drag; no callback, because
		/// width does not depend on it.
		/// </summary>
		public static readonly DependencyProperty SnapMillisecondsProperty =
			DependencyProperty.Register("SnapMilliseconds", typeof(int), typeof(TimeInterval), new PropertyMetadata(50));

		public static readonly DependencyProperty IsSelectedProperty =
			DependencyProperty.Register("IsSelected", typeof(bool), typeof(TimeInterval), new PropertyMetadata(false, OnIsSelectedChanged));

		public static readonly DependencyProperty IsActiveProperty =
			DependencyProperty.Register("IsActive", typeof(bool), typeof(TimeInterval), new PropertyMetadata(false, OnIsActiveChanged));

		private FrameworkElement _durationHandle;

		private TimeIntervals _parent;
		/// <summary>
		/// Reset on each press and set by the first nonzero delta, so NotifyStartChange fires at
		/// most once per drag and a press with no resize counts as a click that selects.
		/// </summary>
		private bool _durationUpdated;

		public bool IsSelected {
			get { return (bool)GetValue(IsSelectedProperty); }
			set { SetValue(IsSelectedProperty, value); }
		}

		public int Start {
			get { return (int)GetValue(StartProperty); }
			set { SetValue(StartProperty, value); }
		}

		public int Duration {
			get { return (int)GetValue(DurationProperty); }
			set { SetValue(DurationProperty, value); }
		}

		public int PixelsPerSecond {
			get { return (int)GetValue(PixelsPerSecondProperty); }
			set { SetValue(PixelsPerSecondProperty, value); }
		}

		public int SnapMilliseconds {
			get { return (int)GetValue(SnapMillisecondsProperty); }
			set { SetValue(SnapMillisecondsProperty, value); }
		}

		public bool IsActive {
			get { return (bool)GetValue(IsActiveProperty); }
			set { SetValue(IsActiveProperty, value); }
		}

		public override void OnApplyTemplate() {
			base.OnApplyTemplate();

			_durationHandle = GetTemplateChild("DurationHandle") as FrameworkElement;

			if(_durationHandle != null) {
				var mouseDown = Observable.
					FromEventPattern<MouseButtonEventHandler, MouseButtonEventArgs>(
							handler => _durationHandle.MouseLeftButtonDown += handler,
							handler => _durationHandle.MouseLeftButtonDown -= handler).
					Select(evt => {
						// Shift and Control both count as additive: without either, every other
						// active interval is deactivated, so only this one resizes.
						var isShiftPressed = Keyboard.Modifiers.HasFlag(ModifierKeys.Shift) ||
																 Keyboard.Modifiers.HasFlag(ModifierKeys.Control);

						if(!isShiftPressed) {
							_parent?.ClearActive();
						}

						IsActive = true;
						// Marking the press handled keeps ordinary bubbling handlers further up
						// the tree from also acting on it.
						evt.EventArgs.Handled = true;

						Focus();
						// Capture keeps move and up events coming to the handle even when the
						// pointer leaves it mid-drag.
						_durationHandle.CaptureMouse();

						_durationUpdated = false;

						// Snapshots the press position and the Duration at press time; every later
						// delta is measured from these, not from the previous move.
						return new {
							Position = evt.EventArgs.GetPosition(this),
							Duration,
							MouseButtonEventArgs = evt.EventArgs
						};
					});

				var mouseUp = Observable.FromEventPattern<MouseButtonEventHandler, MouseEventArgs>(
							handler => _durationHandle.MouseLeftButtonUp += handler,
							handler => _durationHandle.MouseLeftButtonUp -= handler);

				var lostMouseCapture = Observable.FromEventPattern<MouseEventHandler, MouseEventArgs>(
							handler => _durationHandle.LostMouseCapture += handler,
							handler => _durationHandle.LostMouseCapture -= handler);

				var mouseMove = Observable.
					FromEventPattern<MouseEventHandler, MouseEventArgs>(
							handler => _durationHandle.MouseMove += handler,
							handler => _durationHandle.MouseMove -= handler).
					Select(evt => evt.EventArgs.GetPosition(this));

				// Take(1) ends each drag on whichever of up or lost capture arrives first, so the
				// end logic runs once even though releasing capture can also raise
				// LostMouseCapture.
				var mouseUpOrRelease = Observable.
					Merge(mouseUp, lostMouseCapture).
					Take(1).
					Select(evt => {
						var isShiftPressed = Keyboard.Modifiers.HasFlag(ModifierKeys.Shift) ||
																 Keyboard.Modifiers.HasFlag(ModifierKeys.Control);

						if(!isShiftPressed) {
							IsActive = false;
						}

						NotifyEndChange();
						_durationHandle.ReleaseMouseCapture();

						// A press with no nonzero delta selects the interval.
						if(!_durationUpdated) {
							IsSelected = true;
						}

						return evt;
					});

				// Each move gives the total snapped offset since the press minus what has already
				// been applied. With a press-time Duration of 1000, Snap returning 500 and a
				// current Duration of 1200, the delta is 300. Because a parent may split deltas
				// across several intervals, this interval can lag the target, and the next move
				// recomputes against its real Duration.
				mouseDown.
						SelectMany(
								initial => mouseMove.TakeUntil(mouseUpOrRelease),
								(initial, pos) => initial.Duration +
										Timeline.Snap((int)(pos.X - initial.Position.X), PixelsPerSecond, SnapMilliseconds) - Duration).
						Subscribe(UpdateDuration);
			}

			// Scale and snap are copied from the nearest TimeIntervals ancestor found when the
			// template is applied; if none is found, every parent call below is skipped.
			_parent = VisualTreeExtensions.FindVisualAncestorByType<TimeIntervals>(this);
			if(_parent != null) {
				SnapMilliseconds = _parent.SnapMilliseconds;
				PixelsPerSecond = _parent.PixelsPerSecond;
			}
		}

		private static void OnIsActiveChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			((TimeInterval)d).UpdateActive();
		}


		private static void OnIsSelectedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			((TimeInterval)d).UpdateSelected();
		}

		private static void PixelPerSecondChanged(DependencyObject timeRuler, DependencyPropertyChangedEventArgs e) {
			var timeInterval = (TimeInterval)timeRuler;

			timeInterval.UpdateWidth();
		}

		private static void DurationChanged(DependencyObject timeRuler, DependencyPropertyChangedEventArgs e) {
			var timeInterval = (TimeInterval)timeRuler;

			timeInterval.UpdateWidth();
		}

		private void UpdateSelected() {
			if(IsSelected) {
				VisualStateManager.GoToState(this, "Selected", true);

				if(_parent != null) {
					_parent.OnIntervalSelected(this);
				}
			} else {
				VisualStateManager.GoToState(this, "Unselected", true);

				if(_parent != null) {
					_parent.OnIntervalUnselected(this);
				}
			}
		}

		private void UpdateActive() {
			if(IsActive) {
				VisualStateManager.GoToState(this, "Active", true);

				if(_parent != null) {
					_parent.OnIntervalActivated(this);
				}
			} else {
				VisualStateManager.GoToState(this, "Inactive", true);

				if(_parent != null) {
					_parent.OnIntervalDeactivated(this);
				}
			}
		}

		/// <summary>
		/// Zero deltas are dropped. With a parent, the delta goes to all active intervals, this one
		/// included since the press set IsActive; alone, Duration is clamped so it never goes below
		/// 0.
		/// </summary>
		private void UpdateDuration(int durationDelta) {
			if(durationDelta != 0) {
				if(!_durationUpdated) {
					NotifyStartChange();
				}

				_durationUpdated = true;

				if(_parent != null) {
					_parent.UpdateDuration(durationDelta);
				} else {
					var newDuration = Duration + durationDelta;
					Duration = newDuration < 0 ? 0 : newDuration;
				}
			}
		}

		/// <summary>
		/// Converts milliseconds to pixels: 1500 ms at 80 pixels per second gives 1500 × 0.08 = 120
		/// pixels.
		/// </summary>
		private void UpdateWidth() {
			Width = Duration * ((double)PixelsPerSecond / 1000);
		}

		/// <summary>
		/// The Timeline ancestor is looked up on each call; if there is none, nothing is notified.
		/// </summary>
		private void NotifyStartChange() {
			var timeline = this.FindVisualAncestorByType<Timeline>();
			if(timeline != null) {
				timeline.NotifyStartChange();
			}
		}

		private void NotifyEndChange() {
			var timeline = this.FindVisualAncestorByType<Timeline>();
			if(timeline != null) {
				timeline.NotifyEndChange();
			}
		}
	}
}
