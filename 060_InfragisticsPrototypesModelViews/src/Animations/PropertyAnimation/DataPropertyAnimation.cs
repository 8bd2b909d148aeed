/*
 * Animates one property of a data object from a start value to a target value. The base class
 * keeps the target, property, rollback value (From), interpolation start (InitialValue) and end
 * value, and re-reads InitialValue from the property when the animation actually starts. The Color
 * and double subclasses interpolate from InitialValue toward To by the eased normalized time and
 * write the result back through the property. Rollback starts a reverse animation on the same
 * manager from To back to From, and IsEqual lets the manager find earlier animations on the same
 * target and property.
 */
using System;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views.Animations;
using Infragistics.Prototypes.Model.Views.Operations;
using Infragistics.Prototypes.Model.Views.Primitives;

namespace Infragistics.Prototypes.Model.Views.Animations.PropertyAnimation
{
    internal abstract class DataPropertyAnimation<T> : ActivePropertyAnimation<T>
    {
        private readonly T _to;

        protected DataPropertyAnimation(AnimationOptions options, DataObject target, DataProperty property, T from, T current, T to)
            : base(options)
        {
            Target = target;
            Property = property;
            From = from;
            InitialValue = current;
            _to = to;
        }

        public override T To
        {
            get { return _to; }
        }

        protected DataObject Target { get; private set; }
        protected DataProperty Property { get; private set; }
        protected T From { get; private set; }
        /// <summary>
        /// Interpolation always starts from InitialValue, not From; From is only used as the value
        /// Rollback returns to.
        /// </summary>
        protected T InitialValue { get; private set; }

        public static T GetValue(DataObject obj, DataProperty property)
        {
            object value = property.GetValue(obj);
            // Values that are IConvertible but not already T are converted, so an int 5 stored on
            // the property is read as 5.0 when T is double; anything else is cast directly.
            return value is IConvertible && !(value is T)
                ? (T)Convert.ChangeType(value, typeof(T), null)
                : (T)value;
        }

        public static void SetValue(DataObject obj, DataProperty property, T value)
        {
            property.SetValue(obj, value);
        }

        /// <summary>
        /// Returns false with default(T) for any animation that is not a data property animation of
        /// the same T.
        /// </summary>
        public static bool GetAnimationTo(ActiveAnimation animation, out T value)
        {
            var activePropertyAnimation = animation as DataPropertyAnimation<T>;

            if (activePropertyAnimation != null) {
                value = activePropertyAnimation.To;
                return true;
            }

            value = default(T);
            return false;
        }

        /// <summary>
        /// Both comparisons are by reference, so only an animation on the same object and the same
        /// property instance matches.
        /// </summary>
        public override bool IsEqual(object target, object key)
        {
            return Target == target && Property == key;
        }

        protected override void OnAnimationStarted()
        {
            // NOTE: If an animation is relative, the DataModel property may have changed
            //       between the time the animation was queued and the time it actually started.
            InitialValue = GetValue(Target, Property);
        }
    }

    internal class ColorDataPropertyAnimation : DataPropertyAnimation<Color>
    {
        private ColorDataPropertyAnimation(AnimationOptions options, DataObject target, DataProperty property, Color from, Color current, Color to)
            : base(options, target, property, from, current, to)
        {
        }

        public static ActivePropertyAnimation<Color> Create(AnimationOptions options, DataObject target, DataProperty key, Color from, Color current, Color to)
        {
            return new ColorDataPropertyAnimation(options, target, key, from, current, to);
        }

        public override void Rollback(RollbackContext context)
        {
            var easing = new ReverseEasingFunction(Easing);

            // With transitions, the reverse duration is scaled by SpeedUp, so SpeedUp 0.5 and
            // DurationTicks 1000 give 500 ticks; without them, duration and begin are both 0.
            var tic = context.ApplyTransitions ? (long)(context.SpeedUp * DurationTicks) : 0;
            var bgn = context.ApplyTransitions ? context.BeginTicks : 0;
            var animation = AnimationManager.StartPropertyAnimation(Target, Property, To, From, tic, bgn, new Easing("Reverse", easing), context.NotifyEnded, GetValue, SetValue, GetAnimationTo, Create, Source);
            // The new animation is only known after the start call, so it is attached to the
            // reverse easing afterwards.
            easing.Animation = animation;
            context.AnimationPending(animation);
        }

        protected override void SetValue(double normalizedTime)
        {
            // Each channel is interpolated separately and truncated to a byte; for R from 100 to
            // 200 at time 0.25 the result is 100 + 100 × 0.25 = 125.
            byte a = (byte)(InitialValue.A + (To.A - InitialValue.A) * normalizedTime);
            byte r = (byte)(InitialValue.R + (To.R - InitialValue.R) * normalizedTime);
            byte g = (byte)(InitialValue.G + (To.G - InitialValue.G) * normalizedTime);
            byte b = (byte)(InitialValue.B + (To.B - InitialValue.B) * normalizedTime);
            Property.SetValue(Target, Color.FromArgb(a, r, g, b));
        }
    }

    internal class DoubleDataPropertyAnimation : DataPropertyAnimation<double>
    {
        private DoubleDataPropertyAnimation(AnimationOptions options, DataObject target, DataProperty property, double from, double current, double to)
            : base(options, target, property, from, current, to)
        {
        }

        public static ActivePropertyAnimation<double> Create(AnimationOptions options, DataObject target, DataProperty key, double from, double current, double to)
        {
            return new DoubleDataPropertyAnimation(options, target, key, from, current, to);
        }

        public override void Rollback(RollbackContext context)
        {
            var easing = new ReverseEasingFunction(Easing);

            var tic = context.ApplyTransitions ? (long)(context.SpeedUp * DurationTicks) : 0;
            var bgn = context.ApplyTransitions ? context.BeginTicks : 0;
            var animation = AnimationManager.StartPropertyAnimation(Target, Property, To, From, tic, bgn, new Easing("Reverse", easing), context.NotifyEnded, GetValue, SetValue, GetAnimationTo, Create, Source);
            easing.Animation = animation;
            context.AnimationPending(animation);
        }

        protected override void SetValue(double normalizedTime)
        {
            if (double.IsNaN(InitialValue) || double.IsNaN(To)) {
                // NOTE: If either of the two values is NaN, interpolating would only yield NaN,
                // so the target value is set directly.
                Property.SetValue(Target, Convert.ChangeType(To, Property.Type.InstanceType, null));
                return;
            }

            // For InitialValue 10, To 30 and time 0.5 the value is 10 + 20 × 0.5 = 20, which is
            // then converted to the property's own instance type before being set.
            double fullDifference = To - InitialValue;
            double value = InitialValue + (fullDifference * normalizedTime);
            Property.SetValue(Target, Convert.ChangeType(value, Property.Type.InstanceType, null));
        }
    }
}
