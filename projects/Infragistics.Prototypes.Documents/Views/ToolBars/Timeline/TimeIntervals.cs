/*
 * A container that coordinates the TimeInterval controls beneath it. It holds the one selected
 * interval, the set of active intervals that a drag resizes together, and the scale and snap
 * values pushed down to descendant intervals. Intervals call the internal methods from their own
 * property-change handlers, and selection is mirrored to the "IntervalsSelector" template part by
 * data context.
 */
namespace Infragistics.Prototypes.Documents.Views.ToolBars.Timeline {
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Controls.Primitives;
	using System.Windows.Input;
	using System.Windows.Media;
	using Infragistics.Prototypes.Extensions;

	[TemplatePart(Name = "RootLayout", Type = typeof(FrameworkElement))]
	[TemplatePart(Name = "IntervalsSelector", Type = typeof(Selector))]
	public class TimeIntervals : Control {
		/// <summary>
		/// Defaults to 80 pixels per second; changes are pushed to the intervals currently in the
		/// visual tree, while intervals applying their template later read it themselves.
		/// </summary>
		public static readonly DependencyProperty PixelsPerSecondProperty =
			DependencyProperty.Register("PixelsPerSecond", typeof(int), typeof(TimeIntervals), new PropertyMetadata(80, OnPixelsPerSecondChanged));

		public static readonly DependencyProperty SnapMillisecondsProperty =
			DependencyProperty.Register("SnapMilliseconds", typeof(int), typeof(TimeIntervals), new PropertyMetadata(50, OnSnapMillisecondsChanged));

		public static readonly DependencyProperty SelectedIntervalProperty =
			DependencyProperty.Register("SelectedInterval", typeof(TimeInterval), typeof(TimeIntervals), new PropertyMetadata(null));

		/// <summary>
		/// A set, so repeated activation of the same interval counts once in the per-item division.
		/// </summary>
		private readonly HashSet<TimeInterval> _activeIntervals;
		private Selector _intervalsSelector;

		public TimeIntervals() {
			DefaultStyleKey = typeof(TimeIntervals);

			_activeIntervals = new HashSet<TimeInterval>();
		}

		public int PixelsPerSecond {
			get { return (int)GetValue(PixelsPerSecondProperty); }
			set { SetValue(PixelsPerSecondProperty, value); }
		}

		public int SnapMilliseconds {
			get { return (int)GetValue(SnapMillisecondsProperty); }
			set { SetValue(SnapMillisecondsProperty, value); }
		}

		public TimeInterval SelectedInterval {
			get { return (TimeInterval)GetValue(SelectedIntervalProperty); }
			set { SetValue(SelectedIntervalProperty, value); }
		}

		public override void OnApplyTemplate() {
			base.OnApplyTemplate();

			_intervalsSelector = GetTemplateChild("IntervalsSelector") as Selector;
		}

		/// <summary>
		/// Clearing the previous interval's IsSelected calls back into OnIntervalUnselected and
		/// nulls SelectedInterval before it is set to the new one. The selector is given the
		/// interval's DataContext because its items are data objects, not the controls.
		/// </summary>
		internal void OnIntervalSelected(TimeInterval interval) {
			if(SelectedInterval != null && SelectedInterval != interval) {
				SelectedInterval.IsSelected = false;
			}

			SelectedInterval = interval;

			if(_intervalsSelector != null) {
				_intervalsSelector.SelectedItem = interval.DataContext;
			}
		}

		/// <summary>
		/// Ignores unselection of an interval that is not the current one, so an earlier interval
		/// being cleared cannot null a newer selection.
		/// </summary>
		internal void OnIntervalUnselected(TimeInterval interval) {
			if(SelectedInterval == interval) {
				SelectedInterval = null;
			}
		}

		internal void OnIntervalActivated(TimeInterval interval) {
			_activeIntervals.Add(interval);
		}

		internal void OnIntervalDeactivated(TimeInterval interval) {
			_activeIntervals.Remove(interval);
		}

		/// <summary>
		/// Integer division truncates: a delta of 5 over 2 active intervals adds 2 to each, and a
		/// delta smaller in size than the count adds 0. Each result is clamped so it does not fall
		/// below 0.
		/// </summary>
		internal void UpdateDuration(int durationDelta) {
			if(_activeIntervals.Count > 0) {
				var durationDeltaPerItem = durationDelta / _activeIntervals.Count;
				foreach(var timeInterval in _activeIntervals) {
					var length = timeInterval.Duration + durationDeltaPerItem;
					timeInterval.Duration = length < 0 ? 0 : length;
				}
			}
		}

		internal void ClearActive() {
			// Iterates a copy because setting IsActive to false calls OnIntervalDeactivated, which
			// removes from the set being walked.
			foreach(var active in _activeIntervals.ToList()) {
				active.IsActive = false;
			}
		}

		/// <summary>
		/// Hit-tests at the pointer in root coordinates. If something is already selected, the
		/// click only clears it; otherwise the topmost hit interval becomes selected.
		/// </summary>
		protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e) {
			var activeInterval = VisualTreeHelper.
					FindElementsInHostCoordinates(e.GetPosition(null), this).
					OfType<TimeInterval>().
					FirstOrDefault();

			if(activeInterval != null) {
				if(SelectedInterval != null) {
					SelectedInterval.IsSelected = false;
				} else {
					activeInterval.IsSelected = true;
					SelectedInterval = activeInterval;
				}

				e.Handled = true;
			}
		}

		private static void OnPixelsPerSecondChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			((TimeIntervals)d).UpdatePixelsPerSecond();
		}

		private static void OnSnapMillisecondsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			((TimeIntervals)d).UpdateSnapMilliseconds();
		}

		/// <summary>
		/// Reaches only descendants present now, the counterpart of intervals reading the value in
		/// their OnApplyTemplate.
		/// </summary>
		private void UpdatePixelsPerSecond() {
			var pixelsPerSecond = PixelsPerSecond;
			foreach(var interval in this.GetVisualDescendants().OfType<TimeInterval>()) {
				interval.PixelsPerSecond = pixelsPerSecond;
			}
		}

		private void UpdateSnapMilliseconds() {
			var snapMilliseconds = SnapMilliseconds;
			foreach(var interval in this.GetVisualDescendants().OfType<TimeInterval>()) {
				interval.SnapMilliseconds = snapMilliseconds;
			}
		}
	}
}
