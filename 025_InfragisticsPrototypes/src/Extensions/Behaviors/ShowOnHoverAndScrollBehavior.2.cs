using System;
using System.Linq;
using System.Windows;

using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Interactivity;
using System.Windows.Media.Animation;

using System.Windows.Threading;

namespace Infragistics.Prototypes.Extensions.Behaviors
{
    /// <summary>
    /// Sets behavior on Scroll Bar control to change the visibility of itself as demanded.
    /// </summary>
    public class ShowOnHoverAndScrollBehavior : Behavior<ScrollBar>
    {
        /// <summary>
        /// The scrolls fade out milliseconds.
        /// </summary>
        public const int ScrollsFadeOutMilliseconds = 300;

        /// <summary>
        /// Identifies the <see cref="HideObject"/> property.
        /// </summary>
        public static readonly DependencyProperty HideObjectProperty =
            DependencyProperty.Register("HideObject", typeof(Storyboard), typeof(ShowOnHoverAndScrollBehavior), null);

        /// <summary>
        /// Identifies the <see cref="ShowObject"/> property.
        /// </summary>
        public static readonly DependencyProperty ShowObjectProperty =
            DependencyProperty.Register("ShowObject", typeof(Storyboard), typeof(ShowOnHoverAndScrollBehavior), null);

        /// <summary>
        /// Identifies the <see cref="ShowOnMaximumChanged"/> property.
        /// </summary>
        public static readonly DependencyProperty ShowOnMaximumChangedProperty =
            DependencyProperty.Register("ShowOnMaximumChanged", typeof(bool), typeof(ShowOnHoverAndScrollBehavior), null);

        /// <summary>
        /// Identifies the <see cref="HighlightOnScrollValueChanged"/> property.
        /// </summary>
        public static readonly DependencyProperty HighlightOnScrollValueChangedProperty =
            DependencyProperty.Register("HighlightOnScrollValueChanged", typeof(Storyboard), typeof(ShowOnHoverAndScrollBehavior), null);

        /// <summary>
        /// Set by a left button press, even one already handled, and cleared only when capture is
        /// lost; while set, hover and value changes do not change visibility.
        /// </summary>
        private bool _isMouseCaptured;
        private bool _mouseInside;
        private DispatcherTimer _timer;
        /// <summary>
        /// False until the track is found in the template and the storyboards are targeted; every
        /// handler waits for it before running an animation.
        /// </summary>
        private bool _targetSet;
        /// <summary>
        /// Looked up once and then reused; they are read when the mouse enters, so they must be
        /// found before that.
        /// </summary>
        private RepeatButton _smallDecrease, _smallIncrease;

        /// <summary>
        /// Attached property registered once, only to get a change callback from the Maximum binding.
        /// </summary>
        private static readonly DependencyProperty MaximumListenerProperty = DependencyProperty.RegisterAttached(
            "ListenAttachedMaximumProperty", typeof(double), typeof(ShowOnHoverAndScrollBehavior),
            new PropertyMetadata(MaximumChanged));

        /// <summary>
        /// Gets or sets the hide object.
        /// </summary>
        /// <value>The hide object.</value>
        public Storyboard HideObject
        {
            get { return (Storyboard)GetValue(HideObjectProperty); }
            set { SetValue(HideObjectProperty, value); }
        }

        /// <summary>
        /// Gets or sets the show object.
        /// </summary>
        /// <value>The show object.</value>
        public Storyboard ShowObject
        {
            get { return (Storyboard)GetValue(ShowObjectProperty); }
            set { SetValue(ShowObjectProperty, value); }
        }

        /// <summary>
        /// Gets or sets the highlight on scroll value changed.
        /// </summary>
        /// <value>The highlight on scroll value changed.</value>
        public Storyboard HighlightOnScrollValueChanged
        {
            get { return (Storyboard)GetValue(HighlightOnScrollValueChangedProperty); }
            set { SetValue(HighlightOnScrollValueChangedProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show on maximum changed.
        /// </summary>
        /// <value>
        /// <c>true</c> if show on maximum changed; otherwise, <c>false</c>.
        /// </value>
        public bool ShowOnMaximumChanged
        {
            get { return (bool)GetValue(ShowOnMaximumChangedProperty); }
            set { SetValue(ShowOnMaximumChangedProperty, value); }
        }

        /// <summary>
        /// called after the behavior is attached to an DependencyObject.
        /// </summary>
        protected override void OnAttached()
        {
            this.AssociatedObject.MouseEnter += AssociatedObjectMouseEnter;
            this.AssociatedObject.LostMouseCapture += AssociatedObjectLostMouseCapture;
            this.AssociatedObject.MouseLeave += AssociatedObjectMouseLeave;
            this.AssociatedObject.AddHandler(Control.MouseLeftButtonDownEvent, new MouseButtonEventHandler(AssociatedObjectMouseLeftButtonDown), true);
            this.AssociatedObject.ValueChanged += AssociatedObjectValueChanged;
            this.SetStoryboardsTarget();

            var maximumBinding = new Binding("Maximum") { Source = this.AssociatedObject };
            // A shared attached property is used only to get a change
            // callback from the binding below.
            var maximumPropertyListener = MaximumListenerProperty;

            // The Maximum property does not raise an event when changed, 
            // so we bind to it and listen for binding changes.
            this.AssociatedObject.SetBinding(maximumPropertyListener, maximumBinding);
        }

        /// <summary>
        /// called when the behavior is being detached from its DependencyObject.
        /// </summary>
        protected override void OnDetaching()
        {
            this.AssociatedObject.ClearValue(MaximumListenerProperty);
            this.AssociatedObject.ValueChanged -= AssociatedObjectValueChanged;
            this.AssociatedObject.Loaded -= AssociatedObjectLoaded;
            this.AssociatedObject.MouseEnter -= new MouseEventHandler(AssociatedObjectMouseEnter);
            this.AssociatedObject.MouseLeave -= new MouseEventHandler(AssociatedObjectMouseLeave);
            this.AssociatedObject.LostMouseCapture -= new MouseEventHandler(AssociatedObjectLostMouseCapture);
            this.AssociatedObject.MouseLeave -= new MouseEventHandler(AssociatedObjectMouseLeave);
            this.AssociatedObject.RemoveHandler(Control.MouseLeftButtonDownEvent, new MouseButtonEventHandler(AssociatedObjectMouseLeftButtonDown));
        }

        #region Event Handlers
        /// <summary>
        /// Tries at once and again on Loaded, because the template parts may not exist until the
        /// scroll bar has loaded.
        /// </summary>
        private void SetStoryboardsTarget()
        {
            this.AssociatedObject.Loaded += AssociatedObjectLoaded;

            this.SetTargetAction();
        }

        private void AssociatedObjectLoaded(object sender, RoutedEventArgs e)
        {
            this.SetTargetAction();
        }

        private void SetTargetAction()
        {
            if (this._targetSet)
                return;

            // Find the Horizontal/Vertical Track
            FrameworkElement track = AssociatedObject.FindVisualChildByType<FrameworkElement>(
                element => this.AssociatedObject.Orientation == Orientation.Vertical ?
                    element.Name == "VerticalTrack" : element.Name == "HorizontalTrack", false);

            // Template not applied yet; a later Loaded event or value change retries.
            if (track == null)
                return;

            // Set Storyboard Targets On Elemements in the Template
            Storyboard.SetTarget(HideObject, track);
            Storyboard.SetTarget(ShowObject, track);
            Storyboard.SetTarget(HighlightOnScrollValueChanged, track);

            // Do init logic for Hiding
            _targetSet = true;
            // Scroll bars start hidden, then the button states are synced without running the
            // highlight.
            HideObject.Begin();
            this.ValueOrMaximumChanged(false);
        }

        private static void MaximumChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            var scrollBar = obj as ScrollBar;
            // The callback is static, so the behaviour is found again from the scroll bar it
            // belongs to.
            var behavior = Interaction.GetBehaviors(scrollBar)
                .OfType<ShowOnHoverAndScrollBehavior>().FirstOrDefault();

            if (behavior == null)
                return;

            // This is bound to Maximum value so we do the same action
            // However, this doesn't happen always with UIThread. Guarantee it.
            UIElementExtensions.RunOnUi(() => behavior.ValueOrMaximumChanged(true), true);
        }

        private void AssociatedObjectValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            this.ValueOrMaximumChanged();
        }

        /// <summary>
        /// Any pending fade-out is cancelled first, so repeated scrolling keeps the bar showing
        /// until 300 ms after the last change.
        /// </summary>
        private void ValueOrMaximumChanged(bool maximumChanged = false)
        {
            if (_timer != null)
            {
                this._timer.Stop();
                this._timer = null;
            }

            // If Target is not Set, retry.
            if (!this._targetSet)
            {
                this.SetTargetAction();
                return;
            }

            // Button states update even when the mouse is over the bar, so hover can check whether
            // there is anything to scroll.
            this.UpdateButtonsEnabled();

            // Only Highlight it when mouse is not on Captured or inside
            if (this._isMouseCaptured || this._mouseInside)
                return;

            // Don't show it if maximum changed.
            if (maximumChanged && !this.ShowOnMaximumChanged)
                return;

            this.HighlightOnScrollValueChanged.Begin();
            this._timer = new DispatcherTimer { Interval = new TimeSpan(0, 0, 0, 0, ScrollsFadeOutMilliseconds) };
            this._timer.Tick += new EventHandler(this.TimerTick);
            this._timer.Start();
        }

        private void UpdateButtonsEnabled()
        {
            if (this._smallDecrease == null)
            {
                this._smallDecrease = this.AssociatedObject.Orientation == Orientation.Horizontal ?
                    AssociatedObject.FindVisualChildByType<RepeatButton>(btn => btn.Name == "HorizontalSmallDecrease", false) :
                    AssociatedObject.FindVisualChildByType<RepeatButton>(btn => btn.Name == "VerticalSmallDecrease", false);
            }

            // Value and Maximum are compared exactly; a value not exactly 0 or Maximum keeps the
            // button enabled.
            this._smallDecrease.IsEnabled = !(this.AssociatedObject.Value == 0);

            if (this._smallIncrease == null)
            {
                this._smallIncrease = this.AssociatedObject.Orientation == Orientation.Horizontal ?
                    AssociatedObject.FindVisualChildByType<RepeatButton>(btn => btn.Name == "HorizontalSmallIncrease", false) :
                    AssociatedObject.FindVisualChildByType<RepeatButton>(btn => btn.Name == "VerticalSmallIncrease", false);
            }

            this._smallIncrease.IsEnabled = !(this.AssociatedObject.Value == this.AssociatedObject.Maximum);
        }

        private void TimerTick(object sender, EventArgs e)
        {
            this.HideObject.Begin();
            // The timer is set to null when a new change starts, so a late tick only hides the
            // bar.
            if (this._timer == null)
                return;

            this._timer.Stop();
            this._timer = null;
        }

        private void AssociatedObjectLostMouseCapture(object sender, MouseEventArgs e)
        {
            if (!this._targetSet)
                return;

            var point = e.GetPosition(this.AssociatedObject);
            // The position is checked against the control's own bounds because capture is lost
            // after a drag that may end outside it.
            bool isMouseInside = point.X >= 0 && point.Y >= 0 && point.X <= this.AssociatedObject.ActualWidth && point.Y <= this.AssociatedObject.ActualHeight;
            this._mouseInside = isMouseInside;

            if (!isMouseInside)
                this.HideObject.Begin();

            this._isMouseCaptured = false;
        }

        private void AssociatedObjectMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this._isMouseCaptured = true;
        }

        private void AssociatedObjectMouseEnter(object sender, MouseEventArgs e)
        {
            this._mouseInside = true;

            if (!this._targetSet)
                return;

            if (this._isMouseCaptured)
                return;

            // Shown only when at least one direction can still scroll.
            if (this._smallDecrease.IsEnabled || this._smallIncrease.IsEnabled)
            {
                this.ShowObject.Begin();
            }
        }

        private void AssociatedObjectMouseLeave(object sender, MouseEventArgs e)
        {
            this._mouseInside = false;

            if (!this._targetSet)
                return;

            if (this._isMouseCaptured)
                return;

            this.HideObject.Begin();
        }
        #endregion
    }
}
