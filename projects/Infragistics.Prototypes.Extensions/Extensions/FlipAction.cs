using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Interactivity;
using Infragistics.Prototypes.Extensions.Behaviors;

namespace Infragistics.Prototypes.Extensions
{
    /// <summary>
    /// Represents a flip animation action to perform by name on a FrameworkElement. 
    /// </summary>
    public class FlipAction : TriggerAction<FrameworkElement>
    {
        /// <summary>
        /// Identifies the Front DependencyProperty, used to set the front element.
        /// </summary>
        public static readonly DependencyProperty FrontElementNameProperty =
            DependencyProperty.Register("FrontElementName", typeof(string), typeof(FlipAction), new PropertyMetadata(null));

        /// <summary>
        /// Identifies the Back DependencyProperty, used to set the back element.
        /// </summary>
        public static readonly DependencyProperty BackElementNameProperty =
            DependencyProperty.Register("BackElementName", typeof(string), typeof(FlipAction), new PropertyMetadata(null));

        /// <summary>
        /// Identifies the Duration DependencyProperty, used to set the transition length.
        /// </summary>
        public static readonly DependencyProperty DurationProperty =
            DependencyProperty.Register("Duration", typeof(Duration), typeof(FlipAction), new PropertyMetadata(new Duration(TimeSpan.Zero)));

        /// <summary>
        /// Identifies the Rotation DependencyProperty, used to specify the rotation direction.
        /// </summary>
        public static readonly DependencyProperty RotationProperty =
            DependencyProperty.Register("Rotation", typeof(RotationDirection), typeof(FlipAction), new PropertyMetadata(RotationDirection.LeftToRight));

        private readonly IEasingFunction _easing;
        /// <summary>
        /// Start skips while this is positive. End sets it to -1 so a later Invoke can start a new
        /// flip.
        /// </summary>
        private long _started;
        private UIElement _front;
        private UIElement _back;
        private PlaneProjection _frontProjection;
        private PlaneProjection _backProjection;
        private bool _xAxis;
        private double _toProjection;

        /// <summary>
        /// Gets or sets the type of transition to use rotating the visual.
        /// </summary>
        public RotationDirection Rotation
        {
            get { return (RotationDirection)GetValue(RotationProperty); }
            set { SetValue(RotationProperty, value); }
        }

        /// <summary>
        /// Gets or sets the name of the visible or front element.
        /// </summary>
        public string FrontElementName
        {
            get { return (string)GetValue(FrontElementNameProperty); }
            set { SetValue(FrontElementNameProperty, value); }
        }

        /// <summary>
        /// Gets or sets the name of the non-visible or back element.
        /// </summary>
        public string BackElementName
        {
            get { return (string)GetValue(BackElementNameProperty); }
            set { SetValue(BackElementNameProperty, value); }
        }

        /// <summary>
        /// Gets or sets the transitional duration.
        /// </summary>
        public Duration Duration
        {
            get { return (Duration)GetValue(DurationProperty); }
            set { SetValue(DurationProperty, value); }
        }

        /// <summary>
        /// Occurs after animation begins.
        /// </summary>
        public event EventHandler Started;

        /// <summary>
        /// Occurs after animation ends.
        /// </summary>
        public event EventHandler Ended;

        /// <summary>
        /// Initializes a new instance of the <see cref="FlipAction"/> class. 
        /// </summary>
        public FlipAction()
        {
            // Ease-out with power 3 makes the turn fast at first and slow near the end. Eased
            // progress is 0 at the start and 1 at the end.
            _easing = new PowerEase { EasingMode = EasingMode.EaseOut, Power = 3 };
        }

        /// <summary>
        /// Called when the action is being detached from its AssociatedObject, but before it has actually occurred.
        /// </summary>
        protected override void OnDetaching()
        {
            base.OnDetaching();
            // End dereferences all four fields, so it only runs once Invoke has resolved the
            // elements and created the projections.
            if (_front != null && _back != null && _frontProjection != null && _backProjection != null)
            {
                End();
            }
        }

        /// <summary>
        /// Invokes the action.
        /// </summary>
        /// <param name="parameter">The parameter to the action. If the action does not require a parameter, the parameter may be set to a null reference.</param>
        protected override void Invoke(object parameter)
        {
            var parent = AssociatedObject;
            if (parent == null)
            {
                return;
            }

            // The names are resolved in the associated element's namescope. The direct cast throws
            // if a name resolves to something that is not a UIElement.
            _front = (UIElement)parent.FindName(FrontElementName);
            _back = (UIElement)parent.FindName(BackElementName);
            if (_back == null || _front == null)
            {
                return;
            }

            // already animated
            if (_back.Opacity == 1.0 && _front.Opacity == 0.0)
            {
                return;
            }

            // Reaching this point means the pair is not in End's final state. That state is back
            // fully visible and front hidden, and a later Invoke returns early while it holds.
            _frontProjection = new PlaneProjection { CenterOfRotationY = 0.51 };
            _front.Projection = _frontProjection;
            _front.RenderTransformOrigin = new Point(.5, .5);

            _backProjection = new PlaneProjection { CenterOfRotationY = 0.51 };
            _back.Projection = _backProjection;
            _back.RenderTransformOrigin = new Point(.5, .5);

            // The sign of the target angle sets the direction. The axis flag chooses RotationX
            // (top/bottom flips) or RotationY (left/right flips).
            switch (Rotation)
            {
                case RotationDirection.LeftToRight:
                    _toProjection = 180;
                    _xAxis = false;
                    break;

                case RotationDirection.RightToLeft:
                    _toProjection = -180;
                    _xAxis = false;
                    break;

                case RotationDirection.TopToBottom:
                    _toProjection = 180;
                    _xAxis = true;
                    break;

                case RotationDirection.BottomToTop:
                    _toProjection = -180;
                    _xAxis = true;
                    break;

                default:
                    throw new InvalidOperationException("Invalid Rotation property value.");
            }

            // begin animating
            Start();
            // With zero ticks the flip finishes at once, before any frame reaches Animate, where
            // the duration is a divisor.
            if (Duration.TimeSpan.Ticks == 0)
            {
                End();
            }
        }

        private void Animate(object sender, EventArgs e)
        {
            // Elapsed milliseconds are converted to ticks (10,000 per ms) to compare with
            // Duration. For example, 250 ms gives 2,500,000 ticks, which is progress 0.5 against a
            // 500 ms Duration.
            var duration = (Math.Abs(Environment.TickCount - _started)) * TimeSpan.TicksPerMillisecond;
            // Duration must hold a TimeSpan, because Automatic or Forever makes TimeSpan throw.
            // Clamping to 1 makes the last frame land exactly on the end angle.
            var time = _easing.Ease(Math.Min(1.0, (double)duration / Duration.TimeSpan.Ticks));
            var degrees = time * _toProjection;

            // From the halfway point the back is shown and turns from -180 toward 0. For example,
            // with a target of 180 and eased time 0.75, degrees is 135 and the back sits at -45.
            // Below half, the front turns from 0 toward the target.
            if (time >= 0.5)
            {
                if (_xAxis)
                {
                    _backProjection.RotationX = degrees - _toProjection;
                }
                else
                {
                    _backProjection.RotationY = degrees - _toProjection;
                }

                _front.Opacity = 0;
                _back.Opacity = 1;
            }
            else if (_xAxis)
            {
                _frontProjection.RotationX = degrees;
            }
            else
            {
                _frontProjection.RotationY = degrees;
            }

            // The ease returns 1 only once progress is clamped to 1, so the flip ends on or after
            // the full Duration.
            if (time >= 1.0)
            {
                End();
            }
        }

        private void Start()
        {
            // A running flip is not restarted. Started is raised before the timestamp is taken.
            if (_started > 0)
            {
                return;
            }

            if (Started != null)
            {
                Started(this, EventArgs.Empty);
            }

            _started = Environment.TickCount;

            // Both elements ignore input while turning. Bitmap caching lets each frame re-project
            // a cached visual.
            _front.IsHitTestVisible = false;
            _front.CacheMode = new BitmapCache();
            _front.Opacity = 1;
            _frontProjection.RotationX = 0;
            _frontProjection.RotationY = 0;

            _back.IsHitTestVisible = false;
            _back.CacheMode = new BitmapCache();
            _back.Opacity = 0;
            _backProjection.RotationY = 0;
            _backProjection.RotationX = 0;

            // Animate then runs once per rendered frame until End unhooks it.
            CompositionTarget.Rendering += Animate;
        }

        private void End()
        {
            // Unhooking first guarantees no frame overwrites the final state set below.
            CompositionTarget.Rendering -= Animate;

            // Final state: the back is visible, hit-testable and unrotated, and the front is
            // hidden and not hit-testable. Invoke's early-return check relies on this.
            _front.CacheMode = null;
            _front.IsHitTestVisible = false;
            _front.Opacity = 0;
            _frontProjection.RotationX = 0;
            _frontProjection.RotationY = 0;

            _back.CacheMode = null;
            _back.IsHitTestVisible = true;
            _back.Opacity = 1;
            _backProjection.RotationX = 0;
            _backProjection.RotationY = 0;
            // -1 is below the guard in Start, so the next Invoke can animate again.
            _started = -1;

            if (Ended != null)
            {
                Ended(this, EventArgs.Empty);
            }
        }
    }
}
