using System;
using Infragistics.Prototypes.Model.Views.Animations.PropertyAnimation;

namespace Infragistics.Prototypes.Model.Views.Animations
{
    /// <summary>
    /// Contains event data for the 'Ended' event.
    /// </summary>
    public class AnimationEndedEventArgs : System.EventArgs
    {
        /// <summary>
        /// Both values are fixed at construction, so every handler of one Ended event sees the same
        /// instance and outcome.
        /// </summary>
        private readonly IAnimationInstance _animation;
        private readonly bool _completed;

        /// <summary>
        /// The animation is stored as given; null is not rejected here.
        /// </summary>
        public AnimationEndedEventArgs(IAnimationInstance animation, bool completed)
        {
            this._animation = animation;
            this._completed = completed;
        }

        /// <summary>
        /// Gets the animation instance that ended.
        /// </summary>
        public IAnimationInstance Animation
        {
            get { return this._animation; }
        }

        /// <summary>
        /// Gets whether the animation has completed.
        /// </summary>
        /// <remarks>
        /// This is <c>true</c> when the animation completed its execution or it was <see cref="IAnimationInstance.Complete">completed</see>.
        /// This is <c>false</c> if the animation was <see cref="IAnimationInstance.Cancel">canceled</see>.
        /// </remarks>
        public bool IsCompleted
        {
            get { return this._completed; }
        }
    }
}
