namespace Infragistics.Prototypes.Documents.Views.ToolBars.Timeline
{
    using System;
    using System.Reactive.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>
    /// Represents an interval, used to calculate the width, snap and duration handle
    /// </summary>
    public class TimeInterval : Control
    {
        /// <summary>
        /// <see cref="DependencyProperty"/> which backs the <see cref="Start"/> property.
        /// </summary>
        public static readonly DependencyProperty StartProperty = DependencyProperty.Register("Start", typeof(int), typeof(TimeInterval), new PropertyMetadata(0));
        /// <summary>
        /// <see cref="DependencyProperty"/> which backs the <see cref="Duration"/> property.
        /// </summary>
        public static readonly DependencyProperty DurationProperty = DependencyProperty.Register("Duration", typeof(int), typeof(TimeInterval), new PropertyMetadata(0, DurationChanged));
        /// <summary>
        /// <see cref="DependencyProperty"/> which backs the <see cref="PixelsPerSecond"/> property.
        /// </summary>
        public static readonly DependencyProperty PixelsPerSecondProperty = DependencyProperty.Register("PixelsPerSecond", typeof(int), typeof(TimeInterval), new PropertyMetadata(0, PixelPerSecondChanged));
        /// <summary>
        /// <see cref="DependencyProperty"/> which backs the <see cref="SnapMilliseconds"/> property.
        /// </summary>
        public static readonly DependencyProperty SnapMillisecondsProperty = DependencyProperty.Register("SnapMilliseconds", typeof(int), typeof(TimeInterval), new PropertyMetadata(50));
        /// <summary>
        /// <see cref="DependencyProperty"/> which backs the <see cref="IsSelected"/> property.
        /// </summary>
        public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register("IsSelected", typeof(bool), typeof(TimeInterval), new PropertyMetadata(false, OnIsSelectedChanged));
        /// <summary>
        /// <see cref="DependencyProperty"/> which backs the <see cref="IsActive"/> property.
        /// </summary>
        public static readonly DependencyProperty IsActiveProperty = DependencyProperty.Register("IsActive", typeof(bool), typeof(TimeInterval), new PropertyMetadata(false, OnIsActiveChanged));
        /// <summary>
        /// Optional template part "DurationHandle". Without it the interval cannot be resized by
        /// dragging.
        /// </summary>
        private FrameworkElement _durationHandle;
        /// <summary>
        /// Null until OnApplyTemplate finds a TimeIntervals ancestor. While it is null, duration
        /// changes apply to this interval alone.
        /// </summary>
        private TimeIntervals _parent;
        /// <summary>
        /// Reset on each press and set only when a non-zero delta is applied. On release, a press
        /// that changed nothing counts as a click and selects the interval.
        /// </summary>
        private bool _durationUpdated;

        /// <summary>
        /// Gets or sets whether this instance is selected.
        /// <see cref="IsSelectedProperty"/>
        /// </summary>
        /// <value>
        /// The is selected.
        /// </value>
        public bool IsSelected
        {
            get { return (bool)this.GetValue(IsSelectedProperty); }
            set { this.SetValue(IsSelectedProperty, value); }
        }
        /// <summary>
        /// Gets or sets the start.
        /// <see cref="StartProperty"/>
        /// </summary>
        /// <value>
        /// The start.
        /// </value>
        public int Start
        {
            get { return (int)this.GetValue(StartProperty); }
            set { this.SetValue(StartProperty, value); }
        }
        /// <summary>
        /// Gets or sets the duration.
        /// <see cref="DurationProperty"/>
        /// </summary>
        /// <value>
        /// The duration.
        /// </value>
        public int Duration
        {
            get { return (int)this.GetValue(DurationProperty); }
            set { this.SetValue(DurationProperty, value); }
        }
        /// <summary>
        /// Gets or sets the pixels per second.
        /// <see cref="PixelsPerSecondProperty"/>
        /// </summary>
        /// <value>
        /// The pixels per second.
        /// </value>
        public int PixelsPerSecond
        {
            get { return (int)this.GetValue(PixelsPerSecondProperty); }
            set { this.SetValue(PixelsPerSecondProperty, value); }
        }
        /// <summary>
        /// Gets or sets the snap milliseconds.
        /// <see cref="SnapMillisecondsProperty"/>
        /// </summary>
        /// <value>
        /// The snap milliseconds.
        /// </value>
        public int SnapMilliseconds
        {
            get { return (int)this.GetValue(SnapMillisecondsProperty); }
            set { this.SetValue(SnapMillisecondsProperty, value); }
        }
        /// <summary>
        /// Gets or sets whether this instance is active.
        /// <see cref="IsActiveProperty"/>
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is active; otherwise, <c>false</c>.
        /// </value>
        public bool IsActive
        {
            get { return (bool)this.GetValue(IsActiveProperty); }
            set { this.SetValue(IsActiveProperty, value); }
        }

        /// <summary>
        /// When implemented in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate"/>. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            this._durationHandle = this.GetTemplateChild("DurationHandle") as FrameworkElement;
            if (this._durationHandle != null)
            {
                var mouseDown = Observable.FromEventPattern<MouseButtonEventHandler, MouseButtonEventArgs>(handler => this._durationHandle.MouseLeftButtonDown += handler, handler => this._durationHandle.MouseLeftButtonDown -= handler)
                                .Select(evt =>
                                {
                                    // The press opens a change on the Timeline. The matching
                                    // NotifyEndChange is sent on release or on capture loss.
                                    this.NotifyStartChange();
                                    // Ctrl or the Apple (Command) key adds this interval to the
                                    // active set. Otherwise the other active intervals are cleared
                                    // first.
                                    var add = Keyboard.Modifiers.HasFlag(ModifierKeys.Control) || Keyboard.Modifiers.HasFlag(ModifierKeys.Apple);
                                    if (!add && this._parent != null)
                                        this._parent.ClearActive();
                                    this.IsActive = true;
                                    // Marked handled so ancestors do not also act on the press
                                    // that starts the resize.
                                    evt.EventArgs.Handled = true;
                                    // Capture keeps MouseMove arriving after the pointer leaves
                                    // the handle. Losing capture ends the drag like a button
                                    // release.
                                    this._durationHandle.CaptureMouse();
                                    this._durationUpdated = false;
                                    // Position and duration are taken at press time, so every move
                                    // is measured from the start of the drag, not from the
                                    // previous move.
                                    return new
                                           {
                                               Position = evt.EventArgs.GetPosition(this),
                                               Duration = this.Duration,
                                               MouseEventArgs = evt.EventArgs
                                           };
                                });
                // This Select runs only while a drag is in progress, because it is subscribed only
                // through TakeUntil below.
                var mouseUpOrRelease = Observable.Merge
                    (
                        Observable.FromEventPattern<MouseButtonEventHandler, MouseEventArgs>(handler => this._durationHandle.MouseLeftButtonUp += handler, handler => this._durationHandle.MouseLeftButtonUp -= handler),
                        Observable.FromEventPattern<MouseEventHandler, MouseEventArgs>(handler => this._durationHandle.LostMouseCapture += handler, handler => this._durationHandle.LostMouseCapture -= handler))
                                        .Take(1)
                                        .Select(evt =>
                                        {
                                            var add = Keyboard.Modifiers.HasFlag(ModifierKeys.Control) || Keyboard.Modifiers.HasFlag(ModifierKeys.Apple);
                                            // Without a modifier, release deactivates the
                                            // interval. With one, it stays active.
                                            if (!add)
                                                this.IsActive = false;
                                            this.NotifyEndChange();
                                            this._durationHandle.ReleaseMouseCapture();
                                            if (!this._durationUpdated)
                                            {
                                                this.IsSelected = true;
                                            }
                                            return evt;
                                        });
                var mouseMove = Observable.FromEventPattern<MouseEventHandler, MouseEventArgs>(handler => this._durationHandle.MouseMove += handler, handler => this._durationHandle.MouseMove -= handler)
                    .Select(evt => evt.EventArgs.GetPosition(this));

                // The target is the press-time duration plus the snapped pointer offset.
                // Subtracting the current Duration turns it into the step still to apply. Example:
                // pressed at 1000 ms, snapped offset 500, current 1200, so 300 is emitted.
                // Returning to an already reached position emits 0, which UpdateDuration skips.
                mouseDown.SelectMany(initial => mouseMove.TakeUntil(mouseUpOrRelease), (initial, pos) => initial.Duration + Timeline.Snap((int)(pos.X - initial.Position.X), this.PixelsPerSecond, this.SnapMilliseconds) - this.Duration)
                    .Subscribe(this.UpdateDuration);
            }
            // Looked up after the handlers are wired, which read _parent only when events fire.
            // Snap and scale then come from the parent and override local values. Setting
            // PixelsPerSecond recomputes Width.
            this._parent = this.FindVisualAncestorByType<TimeIntervals>();
            if (this._parent != null)
            {
                this.SnapMilliseconds = this._parent.SnapMilliseconds;
                this.PixelsPerSecond = this._parent.PixelsPerSecond;
            }
        }

        private static void OnIsActiveChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((TimeInterval)d).UpdateActive();
        }

        private static void OnIsSelectedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((TimeInterval)d).UpdateSelected();
        }

        private static void PixelPerSecondChanged(DependencyObject timeRuler, DependencyPropertyChangedEventArgs e)
        {
            var timeInterval = (TimeInterval)timeRuler;
            timeInterval.UpdateWidth();
        }

        private static void DurationChanged(DependencyObject timeRuler, DependencyPropertyChangedEventArgs e)
        {
            var timeInterval = (TimeInterval)timeRuler;
            timeInterval.UpdateWidth();
        }

        private void UpdateSelected()
        {
            // Property callbacks run only on an actual change, so the parent hears once per
            // transition, not on every click.
            if (this.IsSelected)
            {
                VisualStateManager.GoToState(this, "Selected", true);
                if (this._parent != null)
                {
                    this._parent.OnIntervalSelected(this);
                }
            }
            else
            {
                VisualStateManager.GoToState(this, "Unselected", true);
                if (this._parent != null)
                {
                    this._parent.OnIntervalUnselected(this);
                }
            }
        }

        private void UpdateActive()
        {
            if (this.IsActive)
            {
                VisualStateManager.GoToState(this, "Active", true);
                if (this._parent != null)
                {
                    this._parent.OnIntervalActivated(this);
                }
            }
            else
            {
                VisualStateManager.GoToState(this, "Inactive", true);
                if (this._parent != null)
                {
                    this._parent.OnIntervalDeactivated(this);
                }
            }
        }

        private void UpdateDuration(int durationDelta)
        {
            // A zero delta leaves _durationUpdated false, so a press without movement still
            // selects on release.
            if (durationDelta != 0)
            {
                this._durationUpdated = true;
                if (this._parent != null)
                {
                    // With a parent, the delta goes to the parent and nothing is clamped here.
                    this._parent.UpdateDuration(durationDelta);
                    return;
                }
                var duration = this.Duration + durationDelta;
                // A stand-alone interval is floored at 0: a Duration of 200 with a delta of -300
                // gives 0.
                this.Duration = duration < 0 ? 0 : duration;
            }
        }

        private void UpdateWidth()
        {
            // Dividing by 1000d keeps the fraction: 1500 ms at 100 px/s gives 150 px. Integer
            // division would make every width 0 below 1000 px/s.
            this.Width = this.Duration * (this.PixelsPerSecond / 1000d);
        }

        private void NotifyStartChange()
        {
            // Searched on every call. Outside a Timeline the notification is skipped.
            var timeline = this.FindVisualAncestorByType<Timeline>();
            if (timeline != null)
                timeline.NotifyStartChange();
        }

        private void NotifyEndChange()
        {
            var timeline = this.FindVisualAncestorByType<Timeline>();
            if (timeline != null)
                timeline.NotifyEndChange();
        }
    }
}
