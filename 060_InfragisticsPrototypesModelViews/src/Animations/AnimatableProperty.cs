using System.Linq;

namespace Infragistics.Prototypes.Model.Views.Animations
{
    using Infragistics.Prototypes.Model.Views.Animations.PropertyAnimation;
    using Infragistics.Prototypes.Model.Views.Primitives;

    /// <summary>
    /// Contains prototype animatable properties.
    /// </summary>
    public static class AnimatableProperties
    {
        /// <summary>
        /// A single shared instance. Animations compare properties by reference, so this object
        /// identifies opacity across all animations.
        /// </summary>
        public static readonly AnimatableProperty<double> ModelOpacity = new ModelOpacityAnimatableProperty();

        private class ModelOpacityAnimatableProperty : AnimatableProperty<double>
        {
            /// <summary>
            /// The cast throws InvalidCastException when the target is not a Control.
            /// </summary>
            public override double GetValue(object obj)
            {
                return (double)Control.OpacityProperty.GetValue((Control)obj);
            }

            public override void SetValue(object obj, double value)
            {
                Control.OpacityProperty.SetValue((Control)obj, value);
            }

            /// <summary>
            /// Linear interpolation: from 0.2 to 1.0 at time 0.5 gives 0.6. Times outside 0 to 1
            /// give values beyond the endpoints.
            /// </summary>
            public override void SetValue(object obj, double from, double to, double normalizedTime)
            {
                double value = from + ((to - from) * normalizedTime);
                this.SetValue(obj, value);
            }
        }
    }

    /// <summary>
    /// Represents a property that can be animated.
    /// </summary>
    public abstract class AnimatableProperty<TValue>
    {
        /// <summary>
        /// When overridden in a derived class, gets the value of animatable property from the specified target.
        /// </summary>
        /// <param name="obj">The object from which to get the value.</param>
        /// <returns>The value of the property.</returns>
        public abstract TValue GetValue(object obj);

        /// <summary>
        /// When overridden in a derived class, sets the value of the animatable property to the specified target.
        /// </summary>
        /// <param name="obj">The object in which to set the value.</param>
        /// <param name="value">The value to set.</param>
        public abstract void SetValue(object obj, TValue value);

        /// <summary>
        /// When overridden in a derived class, interpolates the specified target from the specifed value to the specified value.
        /// </summary>
        /// <param name="obj">The object in which to set the value.</param>
        /// <param name="from">The value from which to interpolate.</param>
        /// <param name="to">The final value.</param>
        /// <param name="normalizedTime">A normalized time that corresponds to the percentage of the interpolation animation.</param>
        public abstract void SetValue(object obj, TValue from, TValue to, double normalizedTime);
    }
}
