using System;

namespace Infragistics.Prototypes.Model.Views.Animations
{
    /// <summary>
    /// Provides event data for the <see cref="AnimationManager.AnimationEnded"/> event.
    /// </summary>
    public class AnimationEndedEventArgs : EventArgs
    {
        /// <summary>
        /// Set once in the constructor, so the args describe one fixed ending and can be shared
        /// between handlers.
        /// </summary>
        private readonly IAnimationInstance _animation;
        private readonly Boolean _completed;
        /// <summary>
        /// Creates a new instance of the <see cref="AnimationEndedEventArgs"/> type.
        /// </summary>
        /// <param name="animation"></param>
        /// <param name="completed"></param>
        public AnimationEndedEventArgs(IAnimationInstance animation, Boolean completed)
        {
            // No null check is made here; a null animation is passed through to handlers as given.
            _animation = animation;
            // True means the animated value reached its target; false means it stays where the
            // animation was stopped.
            _completed = completed;
        }
        /// <summary>
        /// The animation that ended.
        /// </summary>
        public IAnimationInstance Animation
        {
            get { return _animation; }
        }
        /// <summary>
        /// Indicates whether the animation was completed or no.
        /// </summary>
        /// <remarks>
        /// If an animation was completed, the animated value will match
        /// the target value; otherwise, the value changed by the animation
        /// will remain at the state it was whenever the animation was stopped.
        /// </remarks>
        public Boolean IsCompleted { get { return _completed; } }
    }
    /// <summary>
    /// Provides event data for animation start events.
    /// </summary>
    public class AnimationStartedEventArgs : EventArgs
    {
        /// <summary>
        /// Read-only, so every handler of one start event sees the same instance.
        /// </summary>
        private readonly IAnimationInstance _animation;
        /// <summary>
        /// Creates a new instance of the <see cref="AnimationStartedEventArgs"/> class.
        /// </summary>
        /// <param name="animation"></param>
        public AnimationStartedEventArgs(IAnimationInstance animation)
        {
            _animation = animation;
        }
        /// <summary>
        /// The animation that started.
        /// </summary>
        public IAnimationInstance Animation
        {
            get { return _animation; }
        }
    }
}
