using System;
using System.ComponentModel;

namespace Infragistics.Prototypes.Model.Views.Animations
{
    /// <summary>
    /// Abstracts the control that controls the clock that clients may subscribe to.
    /// </summary>
    public interface IAnimationHost : INotifyPropertyChanged
    {
        /// <summary>
        /// Returns the time in ticks.
        /// </summary>
        long CurrentTicks { get; }

        /// <summary>
        /// Returns the clock for the last time it finished a loop.
        /// </summary>
        long LastProcessedTicks { get; }

        /// <summary>
        /// Starts the clock if it has been stopped.
        /// </summary>
        void StartAnimationClock();

        /// <summary>
        /// Stops the clock if it isn't already stopped.
        /// </summary>
        void StopAnimationClock();

        /// <summary>
        /// Binds the clock to a view; Detach undoes this.
        /// </summary>
        void Attach(View view);

        void Detach();

        /// <summary>
        /// Raised when an animation starts playing.
        /// </summary>
        event EventHandler AnimationStarted;
    }
}
