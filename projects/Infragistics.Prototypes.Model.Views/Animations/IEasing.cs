using Infragistics.Prototypes.Model.Views.Converter;

namespace Infragistics.Prototypes.Model.Views.Animations
{
    /// <summary>
    /// Represents an abstraction of an easing function used to control the
    /// speed of property transition as an animation is played.
    /// </summary>
    public interface IEasing
    {
        /// <summary>
        /// Returns the <see cref="EasingMode"/> value describing how the easing function is applied.
        /// </summary>
        EasingMode Mode { get; }

        /// <summary>
        /// Calculates the ratio of completion of the transition to the specified normalized time.
        /// </summary>
        /// <param name="normalizedTime">Normalized time of the animation playback in the range of [0 .. 1]</param>
        /// <returns>The ratio of ease animation in the rage of [0 .. 1].</returns>
        double Ease(double normalizedTime);
    }
}
