namespace Infragistics.Prototypes.Model.Views.Animations
{
    /// <summary>
    /// Provides descriptors for properties that can be animated.
    /// </summary>
    public abstract class AnimatableProperty<TValue>
    {
        /// <summary>
        /// Obtains the current value of the property.
        /// </summary>
        /// <param name="obj">The object on which to obtain the current value.</param>
        /// <returns></returns>
        public abstract TValue GetValue(object obj);

        /// <summary>
        /// Changes the value of the property.
        /// </summary>
        /// <param name="obj">The object to change the property value on.</param>
        /// <param name="value">The new value.</param>
        /// <remarks>
        /// If the property is animated, the animation will have to stop before
        /// the value can be changed or an exception will be raised.
        /// </remarks>
        public abstract void SetValue(object obj, TValue value);

        /// <summary>
        /// Changes the value of the property to the specified value based on the
        /// current animation values.
        /// </summary>
        /// <param name="obj">The object to change the property value on.</param>
        /// <param name="from">The animation's start value. If the animation doesn't specify an explicit start value, <i>from</i> will specify the value that the animation will pick up from - that is the value whenever the animation is starting.</param>
        /// <param name="to">The animation's end value.</param>
        /// <param name="normalizedTime">The normalized time (0 - 1) that has elapsed since the beginning of the animation.</param>
        /// <remarks>
        /// Changing the property value via this method allows the animated properties
        /// to be changed without forcing the animation to end.
        /// </remarks>
        public abstract void SetValue(object obj, TValue from, TValue to, double normalizedTime);
    }
}
