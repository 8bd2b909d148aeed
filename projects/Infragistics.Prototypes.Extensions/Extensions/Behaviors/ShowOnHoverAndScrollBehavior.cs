/*
 * Keeps a ScrollBar faded out except while the pointer is over it, and flashes it briefly when its
 * Value or Maximum changes. The Show, Hide and highlight storyboards are retargeted at the
 * orientation's named track part once the template provides it. Until then, every change retries
 * the lookup through SetTargetAction. A private attached property bound to Maximum reports range
 * changes to a static callback. Two flags record whether the pointer is inside or has pressed the
 * bar, and they suppress highlighting and hiding. Each highlight starts a 300 ms timer that runs
 * the Hide storyboard.
 */
namespace Infragistics.Prototypes.Extensions.Behaviors
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Data;
    using System.Windows.Input;
    using System.Windows.Interactivity;
    using System.Windows.Media.Animation;
    using System.Windows.Threading;
    using System.Linq;

    public class ShowOnHoverAndScrollBehavior : Behavior<ScrollBar>
    {
        /// <summary>
        /// Delay in milliseconds between a highlight and the Hide storyboard; each new change
        /// restarts it.
        /// </summary>
        public const int ScrollsFadeOutMilliseconds = 300;

        public static readonly DependencyProperty HideObjectProperty = DependencyProperty.Register(
            "HideObject",
            typeof(Storyboard),
            typeof(ShowOnHoverAndScrollBehavior),
            null);

        public static readonly DependencyProperty ShowObjectProperty = DependencyProperty.Register(
            "ShowObject",
            typeof(Storyboard),
            typeof(ShowOnHoverAndScrollBehavior),
            null);

        /// <summary>
        /// Registered without metadata, so it defaults to false and Maximum changes do not
        /// highlight unless it is enabled.
        /// </summary>
        public static readonly DependencyProperty ShowOnMaximumChangedProperty = DependencyProperty.Register(
            "ShowOnMaximumChanged",
            typeof(bool),
            typeof(ShowOnHoverAndScrollBehavior),
            null);

        public static readonly DependencyProperty HighlightOnScrollValueChangedProperty = DependencyProperty.Register(
            "HighlightOnScrollValueChanged",
            typeof(Storyboard),
            typeof(ShowOnHoverAndScrollBehavior),
            null);

        /// <summary>
        /// Exists only to observe Maximum: OnAttached binds it to the bar's own Maximum, so every
        /// range change reaches MaximumChanged.
        /// </summary>
        private static readonly DependencyProperty ListenAttachedMaximumProperty = DependencyProperty.RegisterAttached("ListenAttachedMaximumProperty", typeof(double), typeof(ShowOnHoverAndScrollBehavior), new PropertyMetadata(MaximumChanged));

        /// <summary>
        /// Set when the left button goes down on the bar and cleared on LostMouseCapture; while
        /// set, enter and leave do not show or hide.
        /// </summary>
        private bool _isMouseCaptured;
        private bool _mouseInside;
        private DispatcherTimer _timer;

        /// <summary>
        /// True once the storyboards have been retargeted at the track; most handlers do nothing
        /// until then.
        /// </summary>
        private bool _targetSet;

        /// <summary>
        /// Small-step buttons are looked up once and cached by UpdateButtonsEnabled.
        /// </summary>
        private RepeatButton _smallDecrease;
        private RepeatButton _smallIncrease;

        public Storyboard HideObject
        {
            get { return (Storyboard)this.GetValue(HideObjectProperty); }
            set { this.SetValue(HideObjectProperty, value); }
        }

        public Storyboard ShowObject
        {
            get { return (Storyboard)this.GetValue(ShowObjectProperty); }
            set { this.SetValue(ShowObjectProperty, value); }
        }

        public Storyboard HighlightOnScrollValueChanged
        {
            get { return (Storyboard)this.GetValue(HighlightOnScrollValueChangedProperty); }
            set { this.SetValue(HighlightOnScrollValueChangedProperty, value); }
        }

        public bool ShowOnMaximumChanged
        {
            get { return (bool)this.GetValue(ShowOnMaximumChangedProperty); }
            set { this.SetValue(ShowOnMaximumChangedProperty, value); }
        }

        protected override void OnAttached()
        {
            this.AssociatedObject.MouseEnter += this.AssociatedObjectMouseEnter;
            this.AssociatedObject.LostMouseCapture += this.AssociatedObjectLostMouseCapture;
            this.AssociatedObject.MouseLeave += this.AssociatedObjectMouseLeave;
            // Registered with handledEventsToo so the press is still recorded when the scrollbar's
            // own parts have already marked it handled.
            this.AssociatedObject.AddHandler(UIElement.MouseLeftButtonDownEvent, new MouseButtonEventHandler(AssociatedObjectMouseLeftButtonDown), true);
            this.AssociatedObject.ValueChanged += AssociatedObjectValueChanged;

            this.SetStoryboardsTarget();

            var bindingSource = new Binding("Maximum");
            bindingSource.Source = this.AssociatedObject;
            this.AssociatedObject.SetBinding(ListenAttachedMaximumProperty, bindingSource);
        }

        protected override void OnDetaching()
        {
            this.AssociatedObject.MouseEnter -= this.AssociatedObjectMouseEnter;
            this.AssociatedObject.MouseLeave -= this.AssociatedObjectMouseLeave;
            this.AssociatedObject.LostMouseCapture -= this.AssociatedObjectLostMouseCapture;
            this.AssociatedObject.MouseLeave -= this.AssociatedObjectMouseLeave;
            this.AssociatedObject.RemoveHandler(UIElement.MouseLeftButtonDownEvent, new MouseButtonEventHandler(AssociatedObjectMouseLeftButtonDown));
            this.AssociatedObject.ValueChanged -= AssociatedObjectValueChanged;
        }

        /// <summary>
        /// Tries immediately and again on every Loaded, because the track part may not exist until
        /// the template is applied.
        /// </summary>
        private void SetStoryboardsTarget()
        {
            this.AssociatedObject.Loaded += (sender, args) => this.SetTargetAction();
            this.SetTargetAction();
        }

        /// <summary>
        /// All three storyboards are used without null checks, so each must be set by the time the
        /// track is found. Once targeted, the bar starts hidden, and ValueOrMaximumChanged updates
        /// the buttons and flashes the current state.
        /// </summary>
        private void SetTargetAction()
        {
            if (_targetSet)
            {
                return;
            }

            var trackSearchResult = this.AssociatedObject.FindVisualChildByType<FrameworkElement>(
                track => this.AssociatedObject.Orientation == Orientation.Vertical ? track.Name == "VerticalTrack" : track.Name == "HorizontalTrack", false);
           
            if (trackSearchResult == null)
            {
                return;
            }

            Storyboard.SetTarget(this.HideObject, trackSearchResult);
            Storyboard.SetTarget(this.ShowObject, trackSearchResult);
            Storyboard.SetTarget(this.HighlightOnScrollValueChanged, trackSearchResult);

            _targetSet = true;

            this.HideObject.Begin();

            ValueOrMaximumChanged(false);
        }

        /// <summary>
        /// Static property callback: it finds this behavior among the bar's attached behaviors,
        /// then runs the update through the RunOnUi extension.
        /// </summary>
        private static void MaximumChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            var scrollBar = obj as ScrollBar;
            var behavior = Interaction.GetBehaviors(scrollBar).OfType<ShowOnHoverAndScrollBehavior>().FirstOrDefault();

            if (behavior == null)
            {
                return;
            }

            System.Action updateAction = () => behavior.ValueOrMaximumChanged(true);
            updateAction.RunOnUi(true);
        }

        private void AssociatedObjectValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            this.ValueOrMaximumChanged(false);
        }

        /// <summary>
        /// A pending hide timer is always cancelled first, so during rapid scrolling the bar stays
        /// highlighted until 300 ms after the last change. The buttons are refreshed even when the
        /// pointer state suppresses the highlight.
        /// </summary>
        private void ValueOrMaximumChanged(bool maximumChanged)
        {
            if (this._timer != null)
            {
                this._timer.Stop();
                this._timer = null;
            }

            // Without targeted storyboards, a change only triggers another lookup; SetTargetAction
            // runs this method itself if the lookup succeeds.
            if (!this._targetSet)
            {
                this.SetTargetAction();
                return;
            }

            this.UpdateButtonsEnabled();

            if (this._isMouseCaptured || this._mouseInside)
            {
                return;
            }

            if (maximumChanged && !this.ShowOnMaximumChanged)
            {
                return;
            }

            this.HighlightOnScrollValueChanged.Begin();

            _timer = new DispatcherTimer { Interval = new System.TimeSpan(0, 0, 0, 0, ScrollsFadeOutMilliseconds) };
            _timer.Tick += TimerTick;
            _timer.Start();
        }

        /// <summary>
        /// The decrease button is enabled unless Value is exactly 0, and the increase button unless
        /// Value equals Maximum. With Value 0 and Maximum 0, both are disabled.
        /// </summary>
        private void UpdateButtonsEnabled()
        {
            if (this._smallDecrease == null)
            {
                this._smallDecrease = this.AssociatedObject.Orientation == Orientation.Horizontal
                                          ? this.AssociatedObject.FindVisualChildByType<RepeatButton>(btn => btn.Name == "HorizontalSmallDecrease", false)
                                          : this.AssociatedObject.FindVisualChildByType<RepeatButton>(btn => btn.Name == "VerticalSmallDecrease", false);
            }            
            this._smallDecrease.IsEnabled = this.AssociatedObject.Value != 0;

            if (this._smallIncrease == null)
            {
                this._smallIncrease = this.AssociatedObject.Orientation == Orientation.Horizontal
                                          ? this.AssociatedObject.FindVisualChildByType<RepeatButton>(btn => btn.Name == "HorizontalSmallIncrease", false)
                                          : this.AssociatedObject.FindVisualChildByType<RepeatButton>(btn => btn.Name == "VerticalSmallIncrease", false);
            }
            this._smallIncrease.IsEnabled = this.AssociatedObject.Value != this.AssociatedObject.Maximum;
        }

        /// <summary>
        /// The timer is dropped after one tick so it fires only once per highlight.
        /// </summary>
        private void TimerTick(object sender, System.EventArgs e)
        {
            this.HideObject.Begin();
            if (_timer == null)
            {
                return;
            }

            _timer.Stop();
            _timer = null;
        }

        /// <summary>
        /// After a press or drag ends, the release point decides visibility. On a 10×200 bar, a
        /// point at (12, 50) is outside, so the bar hides; a point at (5, 50) keeps it shown.
        /// </summary>
        private void AssociatedObjectLostMouseCapture(object sender, MouseEventArgs e)
        {
            if (!_targetSet)
            {
                return;
            }

            var mouseInsideOwner = e.GetPosition(this.AssociatedObject);

            bool mouseInside = mouseInsideOwner.X >= 0 && mouseInsideOwner.Y >= 0 && mouseInsideOwner.X <= this.AssociatedObject.ActualWidth
                            && mouseInsideOwner.Y <= this.AssociatedObject.ActualHeight;

            this._mouseInside = mouseInside;

            if (!mouseInside)
            {
                this.HideObject.Begin();
            }

            this._isMouseCaptured = false;
        }

        private void AssociatedObjectMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this._isMouseCaptured = true;
        }

        /// <summary>
        /// The bar is shown only if at least one small button is enabled, meaning it can still
        /// scroll in some direction. A bar with nothing to scroll stays hidden on hover.
        /// </summary>
        private void AssociatedObjectMouseEnter(object sender, MouseEventArgs e)
        {
            this._mouseInside = true;

            if (!this._targetSet)
            {
                return;
            }

            if (!_isMouseCaptured)
            {
                if (this._smallDecrease.IsEnabled || this._smallIncrease.IsEnabled)
                {
                    this.ShowObject.Begin();
                }
            }
        }

        /// <summary>
        /// While a press is in progress, leaving does not hide; LostMouseCapture decides once the
        /// capture ends.
        /// </summary>
        private void AssociatedObjectMouseLeave(object sender, MouseEventArgs e)
        {
            this._mouseInside = false;

            if (!this._targetSet)
            {
                return;
            }

            if (!this._isMouseCaptured)
            {
                this.HideObject.Begin();
            }
        }
    }
}
