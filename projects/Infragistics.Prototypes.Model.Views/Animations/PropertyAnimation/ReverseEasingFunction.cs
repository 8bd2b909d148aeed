/*
 * Plays another easing backwards, mirroring it in both time and value so a rollback retraces the
 * forward curve.
 */
namespace Infragistics.Prototypes.Model.Views.Animations.PropertyAnimation
{
    internal class ReverseEasingFunction : IEasing
    {
        private readonly Easing _easing;

        public ReverseEasingFunction( Easing easing )
        {
            _easing = easing;
        }

        public IAnimationInstance Animation
        {
            get;
            set;
        }

        public EasingMode Mode
        {
            get
            {
                return _easing.Mode;
            }
        }

        public double Ease( double normalizedTime )
        {
            // Without an attached animation, or with zero duration, this is a plain mirror: the
            // eased value at t is 1 - f(1 - t).
            if( ( Animation == null ) || ( Animation.DurationTicks == 0 ) )
            {
                return 1d - _easing.Ease( 1d - normalizedTime );
            }

            // Maps t into the adjusted part of the duration. For example, with 1000 ticks of which
            // 400 are adjusted, t = 0.5 gives 600 + 200 = 800, which normalizes to 0.8.
            double duration = Animation.DurationTicks - Animation.DurationAdjustedTicks + ( Animation.DurationAdjustedTicks * normalizedTime );
            double normalized = duration / Animation.DurationTicks;

            return 1d - _easing.Ease( 1d - normalized );
        }
    }
}
