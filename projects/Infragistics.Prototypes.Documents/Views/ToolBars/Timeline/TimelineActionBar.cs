/*
 * A templated control that draws one timed action on a timeline as a bar. Its left edge comes from
 * InitialTimeMilliseconds and its time-indicator width from DurationMilliseconds, each scaled by
 * PixelsPerSecond, and property-changed callbacks keep these pixel values in step with the times.
 * Dragging the body moves the bar, and dragging the right resize indicator resizes it. Each drag
 * captures the mouse, attaches move, up and lost-capture handlers for the length of the drag, and
 * sends snapped deltas to the owning Timeline. Visual states track selection, description fit,
 * resizability and the enabled flag, and the tooltip view model is refreshed after every layout
 * change.
 */
namespace Infragistics.Prototypes.Documents.Views.ToolBars.Timeline
{
	using System;
	using System.Linq;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;

	/// <summary>
	/// The four state groups are each driven by one method: selection by UpdateIsSelected, bar size
	/// by TimeIndicatorSizeChanged, resizability by UpdateCanBeResized and MarkAsNotResizable, and
	/// normal/disabled by OnIsEnabledChanged.
	/// </summary>
	[TemplateVisualState(GroupName = SelectionStatesGroup, Name = SelectedState)]
	[TemplateVisualState(GroupName = SelectionStatesGroup, Name = UnselectedState)]
	[TemplateVisualState(GroupName = BarSizeStateGroup, Name = SmallState)]
	[TemplateVisualState(GroupName = BarSizeStateGroup, Name = BigState)]
	[TemplateVisualState(GroupName = ResizeStateGroup, Name = ResizableState)]
	[TemplateVisualState(GroupName = ResizeStateGroup, Name = NotResizableState)]
	[TemplateVisualState(GroupName = CommonStatesGroup, Name = NormalState)]
	[TemplateVisualState(GroupName = CommonStatesGroup, Name = DisabledState)]
	[TemplatePart(Name = "RightResizeIndicator", Type = typeof(UIElement))]
	[TemplatePart(Name = "TimeIndicator", Type = typeof(FrameworkElement))]
	public class TimelineActionBar : Control
	{
		#region Constants

		private const string SelectionStatesGroup = "SelectionStates";
		private const string BarSizeStateGroup = "BarSizeStateGroup";
		private const string ResizeStateGroup = "ResizeStateGroup";
		private const string CommonStatesGroup = "CommonStatesGroup";

		/// <summary>
		/// These state names go to VisualStateManager.GoToState, which returns false and changes
		/// nothing when the template has no state of that name, so they must match the default
		/// template.
		/// </summary>
		private const string ResizableState = "Resizable";
		private const string NotResizableState = "NotResizable";
		private const string SmallState = "Small";
		private const string BigState = "Big";
		private const string UnselectedState = "Unselected";
		private const string SelectedState = "Selected";
		private const string NormalState = "Normal";
		private const string DisabledState = "Disabled";

		#endregion Constants

		#region Public fields

		/// <summary>
		/// No change callback, so a new description only reaches the tooltip text the next time
		/// UpdateTooltip runs.
		/// </summary>
		public static readonly DependencyProperty DescriptionTextProperty = DependencyProperty.Register(
			"DescriptionText",
			typeof(string),
			typeof(TimelineActionBar),
			null);

		/// <summary>
		/// Defaults to 0 ms. The callback recomputes LeftPosition unless a body drag is in
		/// progress, and it always raises InitialTimeChanged.
		/// </summary>
		public static readonly DependencyProperty InitialTimeMillisecondsProperty = DependencyProperty.Register(
			"InitialTimeMilliseconds",
			typeof(int), 
			typeof(TimelineActionBar),
			new PropertyMetadata(
				0,
				InitialTimeMillisecondsChanged));

		/// <summary>
		/// Defaults to 1000 ms, which is 80 px wide at the default scale. The callback is skipped
		/// during a resize drag because Resize sets the width itself.
		/// </summary>
		public static readonly DependencyProperty DurationMillisecondsProperty = DependencyProperty.Register(
			"DurationMilliseconds",
			typeof(int), 
			typeof(TimelineActionBar),
			new PropertyMetadata(
				1000,
				DurationPropertyChanged));

		/// <summary>
		/// No default value is given, so it starts as false and the bar is not resizable until this
		/// is set.
		/// </summary>
		public static readonly DependencyProperty CanBeResizedProperty = DependencyProperty.Register(
			"CanBeResized",
			typeof(bool),
			typeof(TimelineActionBar),
			new PropertyMetadata(OnCanBeResizedChanged));

		/// <summary>
		/// Defaults to 80 px per second. A change rescales both width and left edge.
		/// </summary>
		public static readonly DependencyProperty PixelsPerSecondProperty = DependencyProperty.Register(
			"PixelsPerSecond",
			typeof(int),
			typeof(TimelineActionBar),
			new PropertyMetadata(
				80,
				PixelPerSecondChanged));

		/// <summary>
		/// A pixel offset derived from InitialTimeMilliseconds and truncated to int. For example,
		/// 1234 ms at 80 px/s gives 98.72, stored as 98.
		/// </summary>
		public static readonly DependencyProperty LeftPositionProperty = DependencyProperty.Register(
			"LeftPosition",
			typeof(int),
			typeof(TimelineActionBar),
			new PropertyMetadata(
				OnLeftPositionChanged));

		/// <summary>
		/// The snap step passed to Timeline.Snap by MoveUpTo and ResizeUpTo. The default is 50 ms.
		/// </summary>
		public static readonly DependencyProperty SnapMillisecondsProperty = DependencyProperty.Register(
			"SnapMilliseconds",
			typeof(int),
			typeof(TimelineActionBar),
			new PropertyMetadata(50));

		public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register(
			"IsSelected",
			typeof(bool), 
			typeof(TimelineActionBar), 
			new PropertyMetadata(OnIsSelectedChanged));

		/// <summary>
		/// OnIsEnabledChanged calls into this bar without a null check, so it must be set before
		/// IsEnabled changes.
		/// </summary>
		public static readonly DependencyProperty TimelineControlBarProperty = DependencyProperty.Register(
			"TimelineControlBar",
			typeof(TimelineControlBar),
			typeof(TimelineActionBar),
			null);

		public static readonly DependencyProperty TimelineActionBarTooltipProperty = DependencyProperty.Register(
			"TimelineActionBarTooltip",
			typeof(TimelineActionBarTooltipViewModel), 
			typeof(TimelineActionBar),
			null);

		public static readonly DependencyProperty IsDescriptionVisibleProperty = DependencyProperty.Register(
			"IsDescriptionVisible",
			typeof(bool),
			typeof(TimelineActionBar),
			new PropertyMetadata(true));
		#endregion Public fields

		#region Fields
		/// <summary>
		/// These hold the template parts and stay null until the template is applied. Several
		/// members call ApplyTemplate lazily to fill them.
		/// </summary>
		private UIElement _resizeIndicator;
		private FrameworkElement _timeIndicator;
		private FrameworkElement _actionDescription;

		/// <summary>
		/// These flags tell the duration and initial-time callbacks to leave the layout alone while
		/// a drag is writing it directly. _resizingBar also stops a body press from starting a
		/// move.
		/// </summary>
		private bool _resizingBar;
		private bool _movingBar;

		/// <summary>
		/// In pixels.
		/// </summary>
		private Point _mouseDownPosition;
		#endregion Fields

		#region Public constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="TimelineActionBar" /> class.
		/// </summary>
		public TimelineActionBar()
		{
			// DefaultStyleKey selects this type's default style, and that style supplies the
			// template with the indicator parts.
			this.DefaultStyleKey = typeof(TimelineActionBar);
			// Each bar gets its own tooltip view model because the registered property has no
			// default value.
			this.TimelineActionBarTooltip = new TimelineActionBarTooltipViewModel();
			this.IsEnabledChanged += this.OnIsEnabledChanged;
		}

		#endregion Public constructors

		#region Events

		/// <summary>
		/// Fired when the initial time property changes.
		/// </summary>
		public event RoutedPropertyChangedEventHandler<int> InitialTimeChanged;

		/// <summary>
		/// Fired when the left property changes.
		/// </summary>
		public event RoutedPropertyChangedEventHandler<int> LeftChanged;

		/// <summary>
		/// Fired when the mouse left button is down on an action bar.
		/// </summary>
		public event EventHandler<MouseButtonEventArgs> ActionBarMouseLeftButtonDown;

		/// <summary>
		/// Fired when the mouse left button is up on an action bar.
		/// </summary>
		public event EventHandler<MouseButtonEventArgs> ActionBarMouseLeftButtonUp;

		/// <summary>
		/// Fired when the mouse right button is down on an action bar.
		/// </summary>
		public event EventHandler<MouseButtonEventArgs> ActionBarMouseRightButtonDown;

		/// <summary>
		/// Fired when the mouse right button is up on an action bar.
		/// </summary>
		public event EventHandler<MouseButtonEventArgs> ActionBarMouseRightButtonUp;

		/// <summary>
		/// Raised with null arguments. MoveStarted fires after the body captures the mouse, and
		/// MoveEnded fires on release or lost capture. The resize pair behaves the same way for the
		/// right indicator.
		/// </summary>
		public event EventHandler MoveStarted;

		public event EventHandler MoveEnded;

		public event EventHandler ResizeStarted;

		public event EventHandler ResizeEnded;
		#endregion Events

		#region Public properties
		/// <summary>
		/// The timeline this bar is a part of.
		/// </summary>
		public Timeline Timeline { get; set; }

		/// <summary>
		/// Gets or sets whether the bar can be resized from its right end.
		/// </summary>
		/// <value>
		/// True if the bar can be resized from its right end or false otherwise.
		/// </value>
		public bool CanBeResized
		{
			get { return (bool)GetValue(CanBeResizedProperty); }
			set { SetValue(CanBeResizedProperty, value); }
		}

		public TimelineControlBar TimelineControlBar
		{
			get { return (TimelineControlBar)GetValue(TimelineControlBarProperty); }
			set { SetValue(TimelineControlBarProperty, value); }
		}

		/// <summary>
		/// The tooltip for the action bar.
		/// </summary>
		public TimelineActionBarTooltipViewModel TimelineActionBarTooltip
		{
			get { return (TimelineActionBarTooltipViewModel)GetValue(TimelineActionBarTooltipProperty); }
			set { SetValue(TimelineActionBarTooltipProperty, value); }
		}

		/// <summary>
		/// The initial time of the animation in milliseconds.
		/// </summary>
		public int InitialTimeMilliseconds
		{
			get { return (int)GetValue(InitialTimeMillisecondsProperty); }

			set { SetValue(InitialTimeMillisecondsProperty, value); }
		}

		/// <summary>
		/// The duration of the animation in milliseconds.
		/// </summary>
		public int DurationMilliseconds
		{
			get { return (int)GetValue(DurationMillisecondsProperty); }
			set { SetValue(DurationMillisecondsProperty, value); }
		}

		/// <summary>
		/// The text description of the animation.
		/// </summary>
		public string DescriptionText
		{
			get { return (string)GetValue(DescriptionTextProperty); }
			set { SetValue(DescriptionTextProperty, value); }
		}

		/// <summary>
		/// The pixels per second scale of the control.
		/// </summary>
		public int PixelsPerSecond
		{
			get { return (int)GetValue(PixelsPerSecondProperty); }
			set { SetValue(PixelsPerSecondProperty, value);}
		}

		/// <summary>
		/// The position of the animation's start also corresponds to the left bounds of this bar.
		/// </summary>
		public int LeftPosition
		{
			get { return (int)GetValue(LeftPositionProperty); }
			set { SetValue(LeftPositionProperty, value); }
		}

		/// <summary>
		/// Indicates whether the description text is visible.
		/// </summary>
		public bool IsDescriptionVisible
		{
			get { return (bool)GetValue(IsDescriptionVisibleProperty); }
			set { SetValue(IsDescriptionVisibleProperty, value); }
		}

		public int RightPosition
		{
			// Uses the control's ActualWidth, which is 0 until layout has run. With LeftPosition
			// 100 and ActualWidth 80, the result is 180.
			get { return this.LeftPosition + (int)this.ActualWidth; }
		}

		public Rect DescriptionBounds
		{
			get
			{
				// If description is longer than what the indicator says - move it to the right
				if (this._timeIndicator == null || this._actionDescription == null)
				{
					// Forces the template so the parts exist when this is read before the bar is
					// loaded. If the parts are still missing afterwards, the result is Rect.Empty.
					this.ApplyTemplate();
				}

				if (this._timeIndicator == null || this._actionDescription == null)
				{
					return Rect.Empty;
				}

				// A description wider than the time indicator is placed just past the indicator's
				// right end. For example, with left 100, indicator width 40 and description width
				// 60, the bounds start at x = 140. The same comparison picks the Small state in
				// TimeIndicatorSizeChanged.
				if (this._timeIndicator.ActualWidth < this._actionDescription.ActualWidth)
				{
					return new Rect(
						this.LeftPosition + this._timeIndicator.ActualWidth,
						0,
						this._actionDescription.ActualWidth,
						this._actionDescription.ActualHeight);
				}

				return new Rect(
					this.LeftPosition,
					0,
					this._actionDescription.ActualWidth,
					this._actionDescription.ActualHeight);
			}
		}

		public bool IsSelected
		{
			get { return (bool)GetValue(IsSelectedProperty); }
			set { SetValue(IsSelectedProperty, value); }
		}

		/// <summary>
		/// In milliseconds.
		/// </summary>
		public int SnapMilliseconds
		{
			get { return (int)GetValue(SnapMillisecondsProperty); }
			set { SetValue(SnapMillisecondsProperty, value); }
		}

		public double TimeIndicatorWidth
		{
			// Reads the explicit Width set by AdjustWidth or Resize, not the laid-out width. It
			// needs the template to be applied first.
			get { return this._timeIndicator.Width; }
		}

		/// <summary>
		/// Records the resize state last applied, which MarkAsNotResizable can set to false even
		/// while CanBeResized is true.
		/// </summary>
		internal bool IsInResizableVisualState
		{
			get; private set;
		}
		#endregion Public properties

		#region Public methods

		public override void OnApplyTemplate()
		{
			this._resizeIndicator = this.GetTemplateChild("RightResizeIndicator") as UIElement;
			if (this._resizeIndicator != null)
			{
				this._resizeIndicator.MouseLeftButtonDown += this.ResizeIndicatorMouseLeftButtonDown;
			}

			// SizeChanged on the indicator keeps the Small/Big state current as the width follows
			// duration or scale.
			this._timeIndicator = this.GetTemplateChild("TimeIndicator") as FrameworkElement;
			if (this._timeIndicator != null)
			{
				this._timeIndicator.SizeChanged += this.TimeIndicatorSizeChanged;
			}

			this.MouseLeftButtonDown += this.TimelineBarMouseLeftButtonDown;
			this.MouseRightButtonDown += this.TimelineActionBarMouseRightButtonDown;
			this.MouseRightButtonUp += this.TimelineActionBarMouseRightButtonUp;

			this._actionDescription = this.GetTemplateChild("ActionDescription") as TextBlock;

			// Any duration change made before the template existed was skipped because
			// _timeIndicator was null, so the width is computed here. When the part exists,
			// AdjustWidth updates the tooltip, which reads Timeline, so Timeline must be set by
			// then.
			this.AdjustWidth();
			this.UpdateCanBeResized();
		}
		
		

		public void Move(int snappedDeltaTimeMilliseconds)
		{
			// The new start is clamped so it never falls before the timeline's edited interval.
			// For example, start 500, delta -300 and interval start 300 give max(300, 200) = 300.
			int newInitialTime = Math.Max(this.Timeline.EditedIntervalStart, this.InitialTimeMilliseconds + snappedDeltaTimeMilliseconds);
			if (this.InitialTimeMilliseconds != newInitialTime)
			{
				this.InitialTimeMilliseconds = newInitialTime;
				// LeftPosition is set here because the InitialTime callback skips AdjustLeft
				// during a body drag. At 80 px/s, 300 ms gives 24 px, and the assignment raises
				// LeftChanged.
				this.LeftPosition = (int)(this.InitialTimeMilliseconds / 1000.0 * this.PixelsPerSecond);

				this.UpdateTooltip(false);
			}
		}

		public void Resize(int durationIncreaseAdjustedBySnap)
		{
			if (!this.CanBeResized)
			{
				return;
			}

			// The duration change is converted to pixels at the current scale. For example, +250
			// ms at 80 px/s adds 20 px.
			double increaseWidth = (double)durationIncreaseAdjustedBySnap / 1000 * this.PixelsPerSecond;

			double newWidth = this._timeIndicator.Width + increaseWidth;

			// Width and duration are each clamped at 0 on their own. The width is written directly
			// because DurationPropertyChanged skips AdjustWidth during a resize drag.
			this._timeIndicator.Width = Math.Max(0, newWidth);

			int newDuration = this.DurationMilliseconds + durationIncreaseAdjustedBySnap;

			this.DurationMilliseconds = Math.Max(0, newDuration);

			this.UpdateTooltip(true);
		}
		
		internal void UpdateEnableAnimationEditing()
		{
			this.UpdateCanBeResized();
		}

		internal void UpdateCanBeResized()
		{
			// The bar is resizable only when CanBeResized is true and either no Timeline is
			// attached or that Timeline allows animation editing.
			this.IsInResizableVisualState = this.CanBeResized && (this.Timeline == null || this.Timeline.EnableAnimationEditing);
			VisualStateManager.GoToState(this, this.IsInResizableVisualState ? ResizableState : NotResizableState, true);
		}

		internal void MarkAsNotResizable()
		{
			// Forces the not-resizable state without touching CanBeResized, so the next
			// UpdateCanBeResized call can restore the resizable state.
			this.IsInResizableVisualState = false;
			VisualStateManager.GoToState(this, NotResizableState, true);
		}

		internal bool MoveUpTo(int unsnappedDeltaPixels)
		{
			// The raw pixel delta is snapped using the current scale and snap step. The true flag
			// requests a move, and the timeline's result is returned to the caller.
			return this.Timeline.MoveResizeUpToAndScroll(this, Timeline.Snap(unsnappedDeltaPixels, this.PixelsPerSecond, this.SnapMilliseconds), true);
		}

		internal void ResizeUpTo(int unsnappedPositionPixels)
		{
			// The pointer offset from the bar's left edge is snapped, and the current duration is
			// subtracted to give the requested change. For example, a snapped 1500 with a duration
			// of 1000 requests +500.
			this.Timeline.MoveResizeUpToAndScroll(this, Timeline.Snap(unsnappedPositionPixels, this.PixelsPerSecond, this.SnapMilliseconds) - this.DurationMilliseconds, false);
		}
		#endregion Public methods

		#region Private methods

		private static void OnCanBeResizedChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
		{
			((TimelineActionBar)sender).UpdateCanBeResized();
		}

		private static void OnIsSelectedChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
		{
			((TimelineActionBar)sender).UpdateIsSelected();
		}

		/// <summary>
		/// Raised for every LeftPosition change, whether it comes from Move, AdjustLeft or an
		/// outside setter.
		/// </summary>
		private static void OnLeftPositionChanged(DependencyObject bar, DependencyPropertyChangedEventArgs e)
		{
			((TimelineActionBar)bar).RaiseLeftChanged((int)e.OldValue, (int)e.NewValue);
		}

		private static void PixelPerSecondChanged(DependencyObject bar, DependencyPropertyChangedEventArgs e)
		{
			TimelineActionBar thisBar = (TimelineActionBar)bar;
			// Both values scale with PixelsPerSecond, so both are recomputed.
			thisBar.AdjustWidth();
			thisBar.AdjustLeft();
		}

		private static void DurationPropertyChanged(DependencyObject bar, DependencyPropertyChangedEventArgs e)
		{
			TimelineActionBar thisBar = (TimelineActionBar)bar;
			if (!thisBar._resizingBar)
			{
				thisBar.AdjustWidth();
			}
		}

		private static void InitialTimeMillisecondsChanged(DependencyObject bar, DependencyPropertyChangedEventArgs e)
		{
			TimelineActionBar thisBar = (TimelineActionBar)bar;
			if (!thisBar._movingBar)
			{
				// During a body drag, Move sets LeftPosition itself, so the position is only
				// recalculated here when no drag is active.
				thisBar.AdjustLeft();
			}

			thisBar.RaiseInitialTimeChanged((int)e.OldValue, (int)e.NewValue);
		}

		private void UpdateIsSelected()
		{
			if (this._resizeIndicator == null)
			{
				// Applying the template first lets GoToState find the selection states when
				// IsSelected is set before the bar is loaded.
				this.ApplyTemplate();
			}

			VisualStateManager.GoToState(this, this.IsSelected ? SelectedState : UnselectedState, true);
		}

		private void OnIsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			bool isEnabled = (bool)e.NewValue;
			VisualStateManager.GoToState(this, isEnabled ? NormalState : DisabledState, true);
			this.TimelineControlBar.OnTimelineActionBarIsEnabledChanged(this);
			// A bar that becomes disabled is also removed from the timeline's selection.
			if (this.Timeline != null && !isEnabled)
			{
				this.Timeline.UnselectAction(this);
			}
		}

		private void AdjustWidth()
		{
			if (this._timeIndicator != null)
			{
				// The width is duration times scale, for example 1000 ms at 80 px/s gives 80 px.
				// Nothing happens before the template is applied.
				this._timeIndicator.Width = this.DurationMilliseconds / 1000.0 * PixelsPerSecond;

				this.UpdateTooltip(false);
			}
		}

		private void AdjustLeft()
		{
			// Truncates to whole pixels. For example, 1250 ms at 80 px/s gives exactly 100.
			this.LeftPosition = (int)(this.InitialTimeMilliseconds / 1000.0 * this.PixelsPerSecond);

			this.UpdateTooltip(false);
		}

		private void TimelineActionBarMouseRightButtonUp(object sender, MouseButtonEventArgs e)
		{
			if (this.ActionBarMouseRightButtonUp != null)
			{
				this.ActionBarMouseRightButtonUp(this, e);
			}
		}

		private void TimelineActionBarMouseRightButtonDown(object sender, MouseButtonEventArgs e)
		{
			if (this.ActionBarMouseRightButtonDown != null)
			{
				this.ActionBarMouseRightButtonDown(this, e);
			}
		}

		private void TimeIndicatorSizeChanged(object sender, SizeChangedEventArgs e)
		{
			if (this._actionDescription == null)
			{
				return;
			}

			// Small is chosen when the description is wider than the indicator, which matches the
			// placement rule in DescriptionBounds.
			VisualStateManager.GoToState(this, this._timeIndicator.ActualWidth < this._actionDescription.ActualWidth ? SmallState : BigState, true);
		}

		private void TimelineBarMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			// A double-click asks the timeline to fit the selection to its interval and does not
			// start a drag.
			if (e.ClickCount >= 2)
			{
				this.Timeline.ResizeSelectionToInterval();
				return;
			}

			// A press on the resize indicator is normally marked handled there, so this guard only
			// matters if a resize is still marked as running.
			if (this._resizingBar)
			{
				return;
			}

			this._movingBar = true;

			this.UpdateTooltip(false);

			// The drag handlers exist only for this drag. ReleaseAndUnsubscribeBarMove removes
			// them, so repeated presses do not stack them.
			this.MouseLeftButtonUp += this.TimelineBarMouseLeftButtonUp;
			this.LostMouseCapture += this.TimelineBarLostMouseCapture;
			this.MouseMove += this.TimelineBarMouseMove;
			this.CaptureMouse();
			// The press point is taken relative to the bar, and TimelineBarMouseMove measures its
			// deltas from it.
			this._mouseDownPosition = e.GetPosition(this);

			if (this.ActionBarMouseLeftButtonDown != null)
			{
				this.ActionBarMouseLeftButtonDown(this, e);
			}

			if (this.MoveStarted != null)
			{
				this.MoveStarted(this, null);
			}

			// Marking the press handled stops it from bubbling to the bar's parents.
			e.Handled = true;
		}

		private void UpdateTooltip(bool resizing)
		{
			// When editing is off, the tooltip is removed and the view model is left unchanged.
			if (!this.Timeline.EnableAnimationEditing)
			{
				ToolTipService.SetToolTip(this, null);
				return;
			}

			this.TimelineActionBarTooltip.Start = this.InitialTimeMilliseconds / 1000.0;
			this.TimelineActionBarTooltip.Duration = this.DurationMilliseconds / 1000.0;
			// Times are shown in seconds. For example, a start of 1500 ms and duration of 2000 ms
			// give Start 1.5, Duration 2 and Stop 3.5.
			this.TimelineActionBarTooltip.Stop = this.TimelineActionBarTooltip.Start + this.TimelineActionBarTooltip.Duration;
			ToolTipService.SetToolTip(this, SR.TimelineActionBarTooltip(this.DescriptionText, this.TimelineActionBarTooltip.Start, this.TimelineActionBarTooltip.Stop, this.TimelineActionBarTooltip.Duration));
			if (resizing)
			{
				// While resizing, the offset is set to the indicator's width. Otherwise it is
				// reset to 0.
				this.TimelineActionBarTooltip.HorizontalOffset = (int)this._timeIndicator.Width;
			}
			else
			{
				this.TimelineActionBarTooltip.HorizontalOffset = 0;
			}

			this.TimelineActionBarTooltip.IsResizing = resizing;
		}

		private void TimelineBarMouseMove(object sender, MouseEventArgs e)
		{
			// With editing off the drag keeps its capture, but pointer movement changes nothing.
			if (!this.Timeline.EnableAnimationEditing)
			{
				return;
			}

			this.TimelineActionBarTooltip.IsOpen = true;
			Point currentMousePosition = e.GetPosition(this);
			
			// The delta is the horizontal distance from the press point, with both points measured
			// relative to this bar and truncated to whole pixels.
			var deltaPixels = (int)(currentMousePosition.X - this._mouseDownPosition.X);

			this.MoveUpTo(deltaPixels);
		}

		private void TimelineBarLostMouseCapture(object sender, MouseEventArgs e)
		{
			this.ReleaseAndUnsubscribeBarMove();
		}

		private void TimelineBarMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			this.ReleaseAndUnsubscribeBarMove();

			if (this.ActionBarMouseLeftButtonUp != null)
			{
				this.ActionBarMouseLeftButtonUp(this, e);
			}
		}

		private void ReleaseAndUnsubscribeBarMove()
		{
			// Stops the timeline's timer before the drag state is cleared.
			this.Timeline.StopTimer();
			this.MouseLeftButtonUp -= this.TimelineBarMouseLeftButtonUp;
			this.LostMouseCapture -= this.TimelineBarLostMouseCapture;
			this.MouseMove -= this.TimelineBarMouseMove;
			// The handlers are removed before capture is released, so the LostMouseCapture raised
			// by the release does not run this method a second time.
			this.ReleaseMouseCapture();
			this._movingBar = false;
			this.TimelineActionBarTooltip.IsOpen = false;

			if (this.MoveEnded != null)
			{
				this.MoveEnded(this, null);
			}
		}

		private void RaiseLeftChanged(int oldValue, int newValue)
		{
			if (this.LeftChanged != null)
			{
				this.LeftChanged(this, new RoutedPropertyChangedEventArgs<int>(oldValue, newValue));
			}
		}

		private void RaiseInitialTimeChanged(int oldValue, int newValue)
		{
			if (this.InitialTimeChanged != null)
			{
				this.InitialTimeChanged(this, new RoutedPropertyChangedEventArgs<int>(oldValue, newValue));
			}
		}
		
		private void ResizeIndicatorMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			if (e.ClickCount >= 2)
			{
				this.Timeline.ResizeSelectionToInterval();
				return;
			}

			// Mark as handled in the parent if successfully captured
			if (!this._resizeIndicator.CaptureMouse())
			{
				return;
			}

			this._resizeIndicator.MouseLeftButtonUp += this.ResizeIndicatorMouseLeftButtonUp;
			this._resizeIndicator.LostMouseCapture += this.ResizeIndicatorLostMouseCapture;
			this._resizeIndicator.MouseMove += this.ResizeIndicatorMouseMove;
			// Setting this flag makes DurationPropertyChanged leave the width to Resize for the
			// rest of the drag.
			this._resizingBar = true;

			this.UpdateTooltip(true);

			if (this.ActionBarMouseLeftButtonDown != null)
			{
				this.ActionBarMouseLeftButtonDown(this, e);
			}

			if (this.ResizeStarted != null)
			{
				this.ResizeStarted(this, null);
			}

			// Handling the press stops the body's MouseLeftButtonDown handler from also starting a
			// move.
			e.Handled = true;
		}

		private void ResizeIndicatorMouseMove(object sender, MouseEventArgs e)
		{
			var currentMousePosition = e.GetPosition(this);

			// X is measured from the bar's left edge and clamped at 0, so dragging past the left
			// edge requests a zero-length end point instead of a negative one.
			double position = currentMousePosition.X < 0 ? 0.0 : currentMousePosition.X;
			this.TimelineActionBarTooltip.IsOpen = true;
			this.ResizeUpTo((int)position);
		}

		private void ResizeIndicatorLostMouseCapture(object sender, MouseEventArgs e)
		{
			this.ReleaseAndUnsubscribeRightIndicator();
		}

		private void ResizeIndicatorMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			this.ReleaseAndUnsubscribeRightIndicator();

			if (this.ActionBarMouseLeftButtonUp != null)
			{
				this.ActionBarMouseLeftButtonUp(this, e);
			}
		}

		private void ReleaseAndUnsubscribeRightIndicator()
		{
			this.Timeline.StopTimer();
			// The flag is cleared and the handlers are removed before capture is released, so the
			// release's LostMouseCapture does not re-enter this method.
			this._resizingBar = false;
			this._resizeIndicator.MouseLeftButtonUp -= this.ResizeIndicatorMouseLeftButtonUp;
			this._resizeIndicator.LostMouseCapture -= this.ResizeIndicatorLostMouseCapture;
			this._resizeIndicator.MouseMove -= this.ResizeIndicatorMouseMove;
			this._resizeIndicator.ReleaseMouseCapture();

			this.TimelineActionBarTooltip.IsOpen = false;

			if (this.ResizeEnded != null)
			{
				this.ResizeEnded(this, null);
			}
		}

		#endregion Private methods
	}
}
