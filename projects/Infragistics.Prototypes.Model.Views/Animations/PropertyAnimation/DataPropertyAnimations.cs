/*
 * Animates DataProperty values on a DataObject for colours and doubles over an animation's
 * lifetime. AnimationManager builds these animations through the static Create factories and
 * GetValue/SetValue delegates, and matches them to earlier animations on the same property through
 * IsEqual. Each frame, the overridden SetValue(double) blends between InitialValue and To.
 * Rollback hands the reverse transition back to the manager as a new animation that runs from To
 * to From.
 */
namespace Infragistics.Prototypes.Model.Views.Animations.PropertyAnimation {
    using System;
    using Infragistics.Models.Data;
    using Infragistics.Prototypes.Model.Views.Operations;

    /// <summary>
    /// Keeps the target, the property and three values: From for rollback, InitialValue as the
    /// starting point of interpolation, and To as the end.
    /// </summary>
    internal abstract class DataPropertyAnimation<T> : ActivePropertyAnimation<T> {
        private readonly T _to;

        protected DataPropertyAnimation(AnimationOptions options, DataObject target, DataProperty property, T from, T current, T to)
                : base(options) {
            Target = target;
            Property = property;
            From = from;
            InitialValue = current;
            _to = to;
        }

        public override T To {
            get { return _to; }
        }

        protected DataObject Target { get; private set; }

        protected DataProperty Property { get; private set; }

        protected T From { get; private set; }

        protected T InitialValue { get; private set; }

        /// <summary>
        /// If the stored value is IConvertible but not already a T, it is converted instead of
        /// cast; for example, an int 5 read as double becomes 5.0.
        /// </summary>
        public static T GetValue(DataObject obj, DataProperty property) {
            var value = property.GetValue(obj);
            if (value is IConvertible && (value is T) == false) {
                return (T)Convert.ChangeType(value, typeof(T), null);
            }
            return (T)value;
        }

        public static void SetValue(DataObject obj, DataProperty property, T value) {
            property.SetValue(obj, value);
        }

        /// <summary>
        /// Lets the manager read the end value of another animation, but only when that animation
        /// has the same value type T.
        /// </summary>
        public static bool GetAnimationTo(ActiveAnimation animation, out T value) {
            var propertyAnimation = animation as DataPropertyAnimation<T>;
            if (propertyAnimation != null) {
                value = propertyAnimation.To;
                return true;
            }
            value = default(T);
            return false;
        }

        /// <summary>
        /// The manager uses this to find earlier animations on the same property, so both the
        /// object and the property must be the same instances.
        /// </summary>
        public override bool IsEqual(object target, object key) {
            return ReferenceEquals(Target, target) && ReferenceEquals(Property, key);
        }

        /// <summary>
        /// Replaces the value captured at creation with the property's value at the moment the
        /// animation actually begins, so changes made during a begin delay are picked up.
        /// </summary>
        protected override void OnAnimationStarted() {
            InitialValue = GetValue(Target, Property);
        }
    }

    internal class ColorDataPropertyAnimation : DataPropertyAnimation<System.Windows.Media.Color> {
        private ColorDataPropertyAnimation(AnimationOptions options, DataObject target, DataProperty property, System.Windows.Media.Color from, System.Windows.Media.Color current, System.Windows.Media.Color to)
                : base(options, target, property, from, current, to) {
        }

        public static ActivePropertyAnimation<System.Windows.Media.Color> Create(AnimationOptions options, DataObject target, DataProperty key, System.Windows.Media.Color from, System.Windows.Media.Color current, System.Windows.Media.Color to) {
            return new ColorDataPropertyAnimation(options, target, key, from, current, to);
        }

        public override void Rollback(RollbackContext context) {
            var reverseEasing = new ReverseEasingFunction(Easing);
            // With transitions on, the reverse runs at a scaled duration (SpeedUp 0.5 and
            // DurationTicks 400 give 200). Otherwise, duration and begin are 0.
            var duration = context.ApplyTransitions ? (long)(context.SpeedUp * DurationTicks) : 0;
            var begin = context.ApplyTransitions ? context.BeginTicks : 0;
            var revert = AnimationManager.StartPropertyAnimation(Target, Property, To, From,
                duration, begin, new Easing("Reverse", reverseEasing),
                context.NotifyEnded, GetValue, SetValue, GetAnimationTo, Create, Source);
            // The reverse easing can only be linked to the animation after StartPropertyAnimation
            // has returned it.
            reverseEasing.Animation = revert;
            context.AnimationPending(revert);
        }

        protected override void SetValue(double normalizedTime) {
            // The byte channels become ints in the subtraction, so fading works in both
            // directions. For example, R going from 200 to 100 at 0.5 gives 150; the byte cast
            // drops any fraction.
            var a = (byte)(InitialValue.A + (To.A - InitialValue.A) * normalizedTime);
            var r = (byte)(InitialValue.R + (To.R - InitialValue.R) * normalizedTime);
            var g = (byte)(InitialValue.G + (To.G - InitialValue.G) * normalizedTime);
            var b = (byte)(InitialValue.B + (To.B - InitialValue.B) * normalizedTime);
            Property.SetValue(Target, System.Windows.Media.Color.FromArgb(a, r, g, b));
        }
    }

    internal class DoubleDataPropertyAnimation : DataPropertyAnimation<double> {
        private DoubleDataPropertyAnimation(AnimationOptions options, DataObject target, DataProperty property, double from, double current, double to)
            : base(options, target, property, from, current, to) {
                // NaN values would spread into every interpolated frame, so they are refused up
                // front.
                DataContract.Requires(!double.IsNaN(to), "!double.IsNaN(to)");
                DataContract.Requires(!double.IsNaN(from), "!double.IsNaN(from)");
                DataContract.Requires(!double.IsNaN(current), "!double.IsNaN(current)");
        }

        public static ActivePropertyAnimation<double> Create(AnimationOptions options, DataObject target, DataProperty key, double from, double current, double to) {
            return new DoubleDataPropertyAnimation(options, target, key, from, current, to);
        }

        public override void Rollback(RollbackContext context) {
            var reverseEasing = new ReverseEasingFunction(Easing);
            var duration = context.ApplyTransitions ? (long)(context.SpeedUp * DurationTicks) : 0;
            var begin = context.ApplyTransitions ? context.BeginTicks  : 0;
            var revert = AnimationManager.StartPropertyAnimation(Target, Property, To, From, duration, begin, 
                new Easing("Reverse", reverseEasing), context.NotifyEnded, GetValue, SetValue, GetAnimationTo, Create, Source);
            reverseEasing.Animation = revert;
            context.AnimationPending(revert);
        }

        protected override void SetValue(double normalizedTime) {
            var dampedness = To - InitialValue;
            var value = InitialValue + dampedness * normalizedTime;
            // The result is converted to the property's own type. For example, 10 + (20 - 10) *
            // 0.35 = 13.5 becomes 14 for an Int32 property.
            Property.SetValue(Target, Convert.ChangeType(value, Property.Type.InstanceType, null));
        }
    }
}
