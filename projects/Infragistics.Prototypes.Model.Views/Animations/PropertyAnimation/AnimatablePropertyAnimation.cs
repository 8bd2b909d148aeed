/*
 * Runs an AnimatableProperty descriptor on one target. It captures the property's value when the
 * animation actually starts, and on each tick writes the descriptor's interpolation from that
 * value to To. The static GetValue, SetValue, GetAnimationTo and Create helpers wrap the
 * descriptor and constructor as standalone methods. Rollback starts a reversed animation from To
 * back to the original from value.
 */
using Infragistics.Prototypes.Model.Views.Operations;

namespace Infragistics.Prototypes.Model.Views.Animations.PropertyAnimation
{
    internal class AnimatablePropertyAnimation<TValue> : ActivePropertyAnimation<TValue>
    {
        private readonly object _target;
        private readonly AnimatableProperty<TValue> _property;
        private readonly TValue _from, _to;
        /// <summary>
        /// This value is replaced by the live value in OnAnimationStarted; the constructor's
        /// current value only serves until then.
        /// </summary>
        private TValue _initialValue;

        protected AnimatablePropertyAnimation(
            AnimationOptions options,
            object target,
            AnimatableProperty<TValue> property,
            TValue from,
            TValue current,
            TValue to)
            : base(options)
        {
            _target = target;
            _property = property;
            _from = from;
            _initialValue = current;
            _to = to;
        }

        public override TValue To
        {
            get { return _to; }
        }

        protected object Target
        {
            get { return _target; }
        }

        public static TValue GetValue(
            object obj,
            AnimatableProperty<TValue> property)
        {
            return property.GetValue(obj);
        }

        public static void SetValue(
            object obj,
            AnimatableProperty<TValue> property,
            TValue value)
        {
            property.SetValue(obj, value);
        }

        /// <summary>
        /// Another animation of this exact type yields its end value and true; any other animation
        /// gives default and false.
        /// </summary>
        public static bool GetAnimationTo(ActiveAnimation animation, out TValue value)
        {
            AnimatablePropertyAnimation<TValue> a = animation as AnimatablePropertyAnimation<TValue>;
            if (a != null)
            {
                value = a._to;
                return true;
            }

            value = default(TValue);
            return false;
        }

        public static AnimatablePropertyAnimation<TValue> Create(
            AnimationOptions options,
            object obj,
            AnimatableProperty<TValue> property,
            TValue from,
            TValue current,
            TValue to)
        {
            return new AnimatablePropertyAnimation<TValue>(
                options,
                obj,
                property,
                from,
                current,
                to);
        }

        public override bool IsEqual(object target, object key)
        {
            // Matches by reference on both the target and the descriptor; the descriptors in
            // AnimatableProperties are single shared instances.
            return _target == target && _property == key;
        }

        public override void Rollback(RollbackContext context)
        {
            var easing = new ReverseEasingFunction(this.Easing);

            // SpeedUp scales the rollback duration: SpeedUp 0.5 on 4,000,000 ticks gives
            // 2,000,000. Without transitions, both duration and delay are 0, so the value snaps
            // back.
            var durationTicks = context.ApplyTransitions
                ? (long)(context.SpeedUp * this.DurationTicks)
                : 0;

            var beginTicks = context.ApplyTransitions
                ? context.BeginTicks
                : 0;

            var animation = this.AnimationManager.StartPropertyAnimation(
                _target,
                _property,
                _to,
                _from,
                durationTicks,
                beginTicks,
                new Easing("Reverse", easing),
                context.NotifyEnded,
                this.Source);

            // The reverse easing can only be linked to the new animation after
            // StartPropertyAnimation returns it.
            easing.Animation = animation;

            context.AnimationPending(animation);
        }

        protected override void OnAnimationStarted()
        {
            // A delayed animation picks up whatever the property holds once the delay ends, not
            // its value when queued.
            _initialValue = GetValue(this.Target, _property);
        }

        protected override void SetValue(double normalizedTime)
        {
            // _from is not used here; it serves only as the target of Rollback.
            _property.SetValue(_target, _initialValue, _to, normalizedTime);
        }
    }
}
