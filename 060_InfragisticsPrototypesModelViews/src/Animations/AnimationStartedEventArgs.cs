using System;

namespace Infragistics.Prototypes.Model.Views.Animations
{
    /// <summary>
    /// Contains event data the for 'Started' event.
    /// </summary>
    public class AnimationStartedEventArgs : System.EventArgs
    {
        /// <summary>
        /// Fixed at construction, so every handler of one Started event sees the same instance;
        /// null is not rejected.
        /// </summary>
        private readonly IAnimationInstance _animation;

        public AnimationStartedEventArgs(IAnimationInstance animation)
        {
            this._animation = animation;
        }

        /// <summary>
        /// Gets the animation instance.
        /// </summary>
        public IAnimationInstance Animation
        {
            get { return this._animation; }
        }
    }
}
