using Infragistics.Prototypes.Model.Views.Operations;
using System;

namespace Infragistics.Prototypes.Model.Views.Animations
{
    /// <summary>
    /// Represents an exported animation instance that exposes the properties required
    /// for custom playback.
    /// </summary>
    public interface IAnimationInstance
    {
        /// <summary>
        /// Returns the number of ticks required to traverse and animation interval.
        /// </summary>
        long DurationTicks { get; }

        /// <summary>
        /// Returns the adjusted number of ticks required to traverse and animation interval. This number represents
        /// the <see cref="DurationTicks"/> times the duration multplier set in the Storyboard.
        /// </summary>
        long DurationAdjustedTicks { get; }

        /// <summary>
        /// True while the instance is playing.
        /// </summary>
        bool IsActive { get; }

        /// <summary>
        /// True once the instance has reached its completed state.
        /// </summary>
        bool IsCompleted { get; }

        /// <summary>
        /// True once the instance has been cancelled.
        /// </summary>
        bool IsCanceled { get; }

        /// <summary>
        /// Makes animation instance to begin transition to "cancel" state.
        /// </summary>
        /// <returns>True when state transition to "cancel" has started, false is the cancel method has already been called.</returns>
        bool Cancel();

        /// <summary>
        /// Makes animation instance to begin transition to completed state.
        /// </summary>
        /// <returns>True when transition was successfull, false if the state transition was already in progress.</returns>
        bool Complete();
         
        /// <summary>
        /// Applies changes made in result of inner playback of the animation instance.
        /// </summary>
        /// <param name="context">View operation rollback context.</param>
        void Rollback(RollbackContext context);

        /// <summary>
        /// Raised when playback ends, whether it completed or was cancelled.
        /// </summary>
        event EventHandler<EventArgs> Ended;
    }
}
