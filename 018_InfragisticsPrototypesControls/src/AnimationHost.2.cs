using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media.Animation;
using Infragistics.Prototypes.Model.Views.Animations;

namespace Infragistics.Prototypes.Controls
{
    /// <summary>
    /// Provides a clock implementation for animations that are based on a single <see cref="View"/>
    /// </summary>
    public class AnimationHost : IAnimationHost, INotifyPropertyChanged
    {
        private readonly Storyboard _clock;
        private View _view;
        private AnimationManager _animationManager;
        private bool _animationRunning;
        private long _lastProcessedTicks;

        /// <summary>
        /// Creates a new instance of the AnimationHost class.
        /// </summary>
        public AnimationHost()
        {
            // A 1 ms storyboard completes almost at once. Its Completed event serves as the tick,
            // and calling Begin again schedules the next one.
            _clock = new Storyboard { Duration = new Duration(TimeSpan.FromMilliseconds(1)) };
            _clock.Completed += OnClockTick;
        }

        /// <summary>
        /// Gets the current animation processing time based on the system clock.
        /// </summary>
        public long CurrentTicks
        {
            get
            {
                // DateTime ticks are 100 ns units, so one millisecond is 10,000 ticks.
                return DateTime.UtcNow.Ticks;
            }
        }

        /// <summary>
        /// Gets the last time that animations were processed.
        /// </summary>
        public long LastProcessedTicks
        {
            get
            {
                return _lastProcessedTicks;
            }
        }

        /// <summary>
        /// Begin monitoring animations that target the specified instance of View.
        /// </summary>
        /// <param name="view">The view monitor.</param>
        public void Attach(View view)
        {
            _view = view;
            _animationManager = AnimationManager.AttachHost(view, this);
        }

        /// <summary>
        /// End monitoring.
        /// </summary>
        public void Detach()
        {
            if (_view != null)
            {
                AnimationManager.DetachHost(_view, this);
                _view = null;
                _animationManager = null;
            }
        }

        void IAnimationHost.StartAnimationClock()
        {
            // Repeated starts are ignored, so AnimationStarted fires only when the clock goes from
            // stopped to running.
            if (_animationRunning)
            {
                return;
            }

            _clock.Begin();
            _animationRunning = true;

            if (AnimationStarted != null)
                AnimationStarted(this, null);
        }

        void IAnimationHost.StopAnimationClock()
        {
            _clock.Stop();
            _animationRunning = false;
        }

        private void OnClockTick(object sender, EventArgs e)
        {
            // Updated and announced on every tick, even when no animation remains active.
            _lastProcessedTicks = CurrentTicks;
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs("LastProcessedTicks"));
            }

            // The clock keeps restarting only while an attached manager reports active animations.
            // After Detach, the next tick stops it.
            if (_animationManager != null)
            {
                if (_animationManager.UpdateActiveAnimations())
                {
                    _clock.Begin();
                }
                else
                {
                    _clock.Stop();
                    _animationRunning = false;
                }
            }
            else
            {
                _clock.Stop();
                _animationRunning = false;
            }
        }

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Occurs when the AnimationHost enters into the running state.
        /// </summary>
        public event EventHandler AnimationStarted;
    }
}
