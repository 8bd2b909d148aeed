/*
 * Animates one AnimatableProperty on a target object, interpolating from the value captured when
 * the animation starts toward a fixed To value. The static GetValue, SetValue, GetAnimationTo and
 * Create helpers wrap the property and constructor so they can be passed as delegates. Rollback
 * asks the AnimationManager for a reverse animation from To back to From.
 */
using System.Linq;
using Infragistics.Prototypes.Model.Views.Interpolations;
using Infragistics.Prototypes.Model.Views.Operations;
using Infragistics.Prototypes.Model.Views.Primitives;

namespace Infragistics.Prototypes.Model.Views.Animations.PropertyAnimation
{
    using Infragistics.Models.Data;

    internal abstract class ActivePropertyAnimation<TValue> : ActiveAnimation
    {
        protected ActivePropertyAnimation(AnimationOptions animationOptions)
            : base(animationOptions)
        {

        }

        /// <summary>
        /// Exposes the final value for any value type, so callers can read where an animation is
        /// heading.
        /// </summary>
        public abstract TValue To { get; }
    }

    internal class AnimatablePropertyAnimation<TValue> : ActivePropertyAnimation<TValue>
    {
        private readonly object _target;
        private readonly AnimatableProperty<TValue> _property;
        private readonly TValue _from;
        private readonly TValue _to;
        /// <summary>
        /// Begins as the current value given to the constructor, then OnAnimationStarted overwrites
        /// it. Interpolation therefore starts from the property's value when the delay ends; _from
        /// is used only by Rollback.
        /// </summary>
        private TValue _initialValue;

        protected AnimatablePropertyAnimation(AnimationOptions options, object target, AnimatableProperty<TValue> property, TValue from, TValue current, TValue to)
            : base(options)
        {
            this._target = target;
            this._property = property;
            this._from = from;
            this._initialValue = current;
            this._to = to;
        }

        public override TValue To
        {
            get { return this._to; }
        }

        protected object Target
        {
            get { return this._target; }
        }

        public static TValue GetValue(object obj, AnimatableProperty<TValue> property)
        {
            return property.GetValue(obj);
        }

        public static void SetValue(object obj, AnimatableProperty<TValue> property, TValue value)
        {
            property.SetValue(obj, value);
        }

        /// <summary>
        /// Returns false and the default value for any other animation type, so callers can test
        /// whether an ActiveAnimation animates this TValue.
        /// </summary>
        public static bool GetAnimationTo(ActiveAnimation animation, out TValue value)
        {
            AnimatablePropertyAnimation<TValue> typedAnimation = animation as AnimatablePropertyAnimation<TValue>;

            if (typedAnimation != null)
            {
                value = typedAnimation._to;
                return true;
            }

            value = default(TValue);
            return false;
        }

        public static AnimatablePropertyAnimation<TValue> Create(AnimationOptions options, object obj, AnimatableProperty<TValue> property, TValue from, TValue current, TValue to)
        {
            return new AnimatablePropertyAnimation<TValue>(options, obj, property, from, current, to);
        }

        public override bool IsEqual(object target, object key)
        {
            // Compares both the target and the property by reference; the key is matched against
            // the AnimatableProperty instance.
            return this._target == target && this._property == key;
        }

        public override void Rollback(RollbackContext context)
        {
            ReverseEasingFunction easingFunction = new ReverseEasingFunction(this.Easing);

            // With transitions off, both duration and delay are zero, so the reverse animation
            // snaps back at once. Otherwise, SpeedUp 0.5 on a 1000-tick duration gives 500.
            long duration = context.ApplyTransitions ? (long)(context.SpeedUp * this.DurationTicks) : 0;
            long begin = context.ApplyTransitions ? context.BeginTicks : 0;

            IAnimationInstance animation = this.AnimationManager.StartPropertyAnimation<TValue>(this._target, this._property, this._to, this._from, duration, begin, new Easing("Reverse", easingFunction), context.NotifyEnded, this.Source);

            // The reverse easing function is created before the animation it is passed into, so it
            // receives that animation only afterwards.
            easingFunction.Animation = animation;

            context.AnimationPending(animation);
        }

        protected override void OnAnimationStarted()
        {
            this._initialValue = GetValue(this.Target, this._property);
        }

        /// <summary>
        /// Each frame interpolates between the captured initial value and To; for ModelOpacity
        /// going from 0.2 to 1.0, time 0.5 gives 0.6.
        /// </summary>
        protected override void SetValue(double normalizedTime)
        {
            this._property.SetValue(this._target, this._initialValue, this._to, normalizedTime);
        }
    }
}
