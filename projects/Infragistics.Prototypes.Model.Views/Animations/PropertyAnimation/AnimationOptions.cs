/*
 * Holds the fixed settings of one animation: the manager, delay, durations, easing, end callback
 * and tracking source. All of them are set once in the constructor and read by ActiveAnimation
 * throughout its run.
 */
using System;

namespace Infragistics.Prototypes.Model.Views.Animations.PropertyAnimation
{
    internal class AnimationOptions
    {
        /// <summary>
        /// Cancel and Complete in ActiveAnimation delegate the ending to this manager.
        /// </summary>
        private readonly AnimationManager _animationManager;
        /// <summary>
        /// Values are TimeSpan ticks; AnimationBuilder converts milliseconds with
        /// TimeSpan.FromMilliseconds.
        /// </summary>
        private readonly Int64 _beginTicks;
        private readonly Int64 _durationTicks;
        /// <summary>
        /// ActiveAnimation measures progress against this value, while its EndsAtTicks uses
        /// DurationTicks.
        /// </summary>
        private readonly Int64 _durationAdjustedTicks;
        private readonly Easing _easing;
        private readonly Action<Boolean> _callback;
        private readonly Object _source;

        public AnimationOptions(
            AnimationManager animationManager,
            Int64 beginTicks,
            Int64 durationTicks,
            Int64 durationAdjustedTicks,
            Easing easing,
            Action<Boolean> callback,
            Object source)
        {
            _animationManager = animationManager;
            _beginTicks = beginTicks;
            _durationTicks = durationTicks;
            _durationAdjustedTicks = durationAdjustedTicks;
            _easing = easing;
            _callback = callback;
            _source = source;
        }

        public Object Source
        {
            get { return _source; }
        }

        public Int64 BeginTicks
        {
            get { return _beginTicks; }
        }

        public Int64 DurationTicks
        {
            get { return _durationTicks; }
        }

        public Int64 DurationAdjustedTicks
        {
            get { return _durationAdjustedTicks; }
        }

        public Action<Boolean> Callback
        {
            get { return _callback; }
        }

        public AnimationManager AnimationManager
        {
            get { return _animationManager; }
        }

        public Easing Easing
        {
            get { return _easing; }
        }
    }
}
