using System;
using System.Collections.Generic;
using Infragistics.Prototypes.Model.Views.Animations.PropertyAnimation;
using Infragistics.Prototypes.Model.Views.Primitives;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views.Operations;

namespace Infragistics.Prototypes.Model.Views.Animations
{
    /// <summary>
    /// An animation system that allows animation of the properties of <see cref="DataObject">data items</see>.
    /// </summary>
    /// <remarks>
    /// <para>
    /// The <see cref="AnimationManager"/> enables the animation of <see cref="DataObject">data item</see>
    /// properties. Specify how your data items' properties should be animated by providing an
    /// <see cref="PropertyAnimator"/> for the property type. This animator is responsible for
    /// creating the animation that interpolates the property's value when it needs to be animated.
    /// </para>
    /// <para>
    /// The <see cref="AnimationManager"/> is host agnostic. In order to begin the animation
    /// process, the animation manager needs to know when it should update the animation clock.
    /// This is done by assigning an <see cref="IAnimationHost"/> to the animation manager.
    /// </para>
    /// <para>
    /// Host synchronized animation managers can be accessed using the <see cref="GetAnimationManager"/>
    /// static method. This method requires a reference to a data item the manager is attached to.
    /// </para>
    /// <para>
    /// <see cref="AnimationManager">Animation managers</see> can also be created in the absence of a
    /// host. In this case animations will still run, but their updates won't be able to be reflected
    /// in UI controls on screen.
    /// </para>
    /// </remarks>
    public class AnimationManager
    {
        private readonly List<ActiveAnimation> _activeAnimations;
        /// <summary>
        /// Sentinel -1 means no cached clock reading. While it holds a tick value, every animation
        /// started or updated shares that one time.
        /// </summary>
        private long _now;
        private IAnimationHost _host;

        private AnimationManager()
        {
            _activeAnimations = new List<ActiveAnimation>();
            _now = -1;
        }

        /// <summary>
        /// Gets a collection of the currently active animations in the animation manager.
        /// </summary>
        /// <value>The active animations.</value>
        public IEnumerable<IAnimationInstance> ActiveAnimations
        {
            get { return _activeAnimations; }
        }

        /// <summary>
        /// The first read caches the host's ticks, or 0 without a host. The cache lasts until an
        /// update pass ends, a host is attached or a failed start empties the list.
        /// </summary>
        private long Now
        {
            get
            {
                if (_now == -1) {
                    _now = _host != null ? _host.CurrentTicks : 0;
                }

                return _now;
            }
        }

        /// <summary>
        /// Occurs immediately after an animation starts.
        /// </summary>
        public event EventHandler<AnimationStartedEventArgs> AnimationStarted;

        /// <summary>
        /// Occurs once an animation ends.
        /// </summary>
        public event EventHandler<AnimationEndedEventArgs> AnimationEnded;

        /// <summary>
        /// Determines whether the animation manager for the specified view has an assigned host.
        /// </summary>
        /// <param name="view">Any view model on the system model.</param>
        /// <returns>
        ///   <c>true</c> if the animation manager for the system has a host; otherwise, <c>false</c>.
        /// </returns>
        public static bool HasAnimationHost(View view)
        {
            // Also false when no manager is attached, because the lookup below does not create
            // one.
            return GetAnimationHost(view) != null;
        }

        /// <summary>
        /// Gets the animation host for the animation manager on the specified view.
        /// </summary>
        /// <param name="view">Any view model on the system model.</param>
        /// <returns>The animation host of the animation manager attached to the view.</returns>
        public static IAnimationHost GetAnimationHost(View view)
        {
            // Passes false so that a query never attaches a new manager to the view.
            var animationManager = GetAnimationManager(view, false);
            return animationManager == null ? null : animationManager._host;
        }

        /// <summary>
        /// Attaches a host to the animation manager on the specified view.
        /// </summary>
        /// <param name="view">Any view model on the system model.</param>
        /// <param name="host">The host to attach.</param>
        /// <returns>The animation manager to which the host was attached.</returns>
        public static AnimationManager AttachHost(View view, IAnimationHost host)
        {
            // Creates the manager if needed, so a host can be attached before any animation
            // exists.
            var animationManager = GetAnimationManager(view, true);
            animationManager.AttachHost(host);
            return animationManager;
        }

        /// <summary>
        /// Detaches a host from the animation manager on the specified view.
        /// </summary>
        /// <param name="view">Any view model on the system model.</param>
        /// <param name="host">The host to detach.</param>
        public static void DetachHost(View view, IAnimationHost host)
        {
            var animationManager = GetAnimationManager(view, true);
            animationManager.DetachHost();
        }

        /// <summary>
        /// Updates the active animations.
        /// </summary>
        public bool UpdateActiveAnimations()
        {
            // Requires an attached host. The clock is pinned for the whole pass, so animations
            // started from end callbacks during the pass begin at the same time. It is reset
            // afterwards so the next call reads a fresh time.
            _now = _host.CurrentTicks;
            bool isRunning = UpdateActiveAnimations(_now);
            _now = -1;
            return isRunning;
        }

        /// <summary>
        /// Gets the animation manager for the specified view.
        /// </summary>
        /// <param name="view">Any view model on the system model.</param>
        /// <param name="createIfNull">
        /// If no manager exists attached to the specified view and this parameter is <c>true</c>,
        /// an animation manager will be created and attached.
        /// </param>
        /// <returns>
        /// The animation manager attached to the view or <c>null</c> if no manager is attached and the createIfNull parameter is <c>false</c>.
        /// </returns>
        public static AnimationManager GetAnimationManager(DataObject view, bool createIfNull)
        {
            // A value stored for the view that is not an AnimationManager is treated as no
            // manager.
            AnimationManager manager = AnimationInternals.GetAnimationManager(view) as AnimationManager;
            if (manager == null && createIfNull) {
                manager = new AnimationManager();
                AnimationInternals.SetAnimationManager(view, manager);
            }
            return manager;
        }

        /// <summary>
        /// Copies a window of the list. For example, offset 2 and count 3 return items 2, 3 and 4.
        /// A window past the end throws ArgumentOutOfRangeException from the list indexer.
        /// </summary>
        internal IAnimationInstance[] GetActiveAnimations(int offset, int count)
        {
            var result = new IAnimationInstance[count];
            var index = offset;
            for (var i = 0; i < count; i++) {
                result[i] = _activeAnimations[index];
                index++;
            }
            return result;
        }

        internal IAnimationInstance StartPropertyAnimation<TValue>(
            DataObject target, 
            DataProperty property, 
            TValue from, 
            TValue to,
            long durationTicks,
            long beginTicks,
            Easing easing,
            Action<bool> callback,
            Func<DataObject, DataProperty, TValue> getValue,
            Action<DataObject, DataProperty, TValue> setValue,
            AnimationToFunc<TValue> getAnimationTo,
            CreateFunc<DataObject, TValue, DataProperty> createAnimation, 
            object source
        )
        {
            var options = new AnimationOptions(this, beginTicks, durationTicks, durationTicks, easing, callback, source);
            // useFrom is false, so the interpolation starts from the target's present value. The
            // from argument only seeds the value that rollbacks return to.
            return StartAnimation(options, target, property, getValue, createAnimation, false, from, to);
        }

        internal IAnimationInstance StartPropertyAnimation<TValue>(
            object target,
            AnimatableProperty<TValue> property,
            TValue to,
            long durationTicks,
            long beginTicks,
            Easing easing,
            Action<bool> callback,
            object source
        )
        {
            var options = new AnimationOptions(this, beginTicks, durationTicks, durationTicks, easing, callback, source);
            var getValue = (Func<object, AnimatableProperty<TValue>, TValue>)AnimatablePropertyAnimation<TValue>.GetValue;
            var create = (CreateFunc<object, TValue, AnimatableProperty<TValue>>)AnimatablePropertyAnimation<TValue>.Create;
            // The from value is read now, but StartAnimation may replace it with the To of an
            // earlier or replaced animation.
            return StartAnimation(options, target, property, getValue, create, false, AnimatablePropertyAnimation<TValue>.GetValue(target, property), to);
        }

        internal IAnimationInstance StartPropertyAnimation<TValue>(
            object target,
            AnimatableProperty<TValue> property,
            TValue from, 
            TValue to,
            long durationTicks,
            long beginTicks,
            Easing easing,
            Action<bool> callback,
            object source
        )
        {
            var options = new AnimationOptions(this, beginTicks, durationTicks, durationTicks, easing, callback, source);
            var getValue = (Func<object, AnimatableProperty<TValue>, TValue>)AnimatablePropertyAnimation<TValue>.GetValue;
            var create = (CreateFunc<object, TValue, AnimatableProperty<TValue>>)AnimatablePropertyAnimation<TValue>.Create;
            // useFrom is true, so the interpolation starts from the given from value, not from the
            // property's present value.
            return StartAnimation(options, target, property, getValue, create, true, from, to);
        }

        internal IAnimationInstance StartMoveAnimation(
            ViewElement target,
            ViewElement before,
            IDataCollection source,
            int sourceIndex,
            Position? sourcePosition,
            IDataCollection destination,
            int destinationIndex,
            Position? destinationPosition,
            long durationTicks,
            long beginTicks,
            Easing easing,
            Action<bool> callback,
            object owner)
        {
            // move animations always start from the destination location of the previous animation
            var previousMoveAnimation = (MoveAnimation)GetAnimation(
                target,
                typeof(MoveAnimation),
                Now + beginTicks);

            // Only moves that start strictly before this one's begin time count. Among those, the
            // one that ends last supplies the start position.
            if (previousMoveAnimation != null) {
                sourcePosition = previousMoveAnimation.DestinationPosition;
            }

            // move animations only have a single animation active at all times
            var existingMoveAnimation = (MoveAnimation)GetAnimation(
                target,
                typeof(MoveAnimation),
                owner);
            // Only a move with the same owner is replaced. Moves from other owners stay queued.
            if (existingMoveAnimation != null) {
                StopAnimation(existingMoveAnimation);
            }

            var options = new AnimationOptions(this, beginTicks, durationTicks, durationTicks, easing, callback, owner);
            var moveAnimation = new MoveAnimation(
                options,
                target,
                before,
                source,
                sourceIndex,
                sourcePosition,
                destination,
                destinationIndex,
                destinationPosition);

            AddAnimation(moveAnimation);
            return moveAnimation;
        }

        internal IAnimationInstance StartInvokeAnimation(
            DataObject target,
            Action actionToInvoke,
            long beginTicks,
            Action<bool> callback,
            object source)
        {
            // Zero duration and no easing. Unlike the overload below, nothing earlier is stopped,
            // so several actions can queue on one target.
            var options = new AnimationOptions(this, beginTicks, 0, 0, null, callback, source);
            var invokeAnimation = new InvokeActionAnimation(options, actionToInvoke);

            AddAnimation(invokeAnimation);
            return invokeAnimation;
        }

        internal IAnimationInstance StartInvokeAnimation(
            DataObject target,
            DataAction action,
            object[] arguments,
            bool rollback,
            long durationTicks,
            long beginTicks,
            Easing easing,
            Action<bool> callback,
            object source)
        {
            // stop the invoke animation already running on the target for the same source
            var activeInvokeAnimation = (InvokeAnimation)GetAnimation(target, typeof(InvokeAnimation), source);
            // At most one invoke animation per target and source. The replaced one ends with
            // completed = false.
            if (activeInvokeAnimation != null) {
                StopAnimation(activeInvokeAnimation);
            }

            var options = new AnimationOptions(this, beginTicks, durationTicks, durationTicks, easing, callback, source);
            var invokeAnimation = new InvokeAnimation(options, target, action, arguments);

            AddAnimation(invokeAnimation);
            return invokeAnimation;
        }

        /// <summary>
        /// Reports completed = false. Returns false, and fires no callback, when the animation is
        /// no longer active.
        /// </summary>
        internal bool StopAnimation(ActiveAnimation animation)
        {
            return StopAnimation(animation, false);
        }

        /// <summary>
        /// Same as StopAnimation, but reports completed = true.
        /// </summary>
        internal bool CompleteAnimation(ActiveAnimation animation)
        {
            return StopAnimation(animation, true);
        }

        private bool StopAnimation(ActiveAnimation animation, bool isCompleted)
        {
            for (var i = 0; i < _activeAnimations.Count; i++) {
                // Compares by reference. The item is removed before notifying, so end callbacks
                // never find the ended animation in the list.
                if (_activeAnimations[i] == animation) {
                    _activeAnimations.RemoveAt(i);
                    NotifyAnimationEnd(animation, isCompleted);
                    return true;
                }
            }

            return false;
        }

        // Updates all active animations at the specified time, removing invalid animations
        // from the list. Returns a boolean indicating whether any active animations remain running.
        private bool UpdateActiveAnimations(long now)
        {
            var idx = 0;

            while (idx < _activeAnimations.Count) {
                var ani = _activeAnimations[idx];

                // Update returning false means the animation is finished. The index is not
                // advanced after a removal. Animations added by end callbacks are appended and,
                // because Count is re-read, are updated in this same pass.
                if (!ani.Update(now)) {
                    _activeAnimations.RemoveAt(idx);
                    NotifyAnimationEnd(ani, true);
                }
                else {
                    idx++;
                }
            }

            // False once the list is empty.
            return _activeAnimations.Count > 0;
        }

        private void NotifyAnimationStart(ActiveAnimation animation)
        {
            // Fires on being added, before Start. An animation whose Start fails still raises
            // AnimationStarted, followed at once by AnimationEnded.
            animation.NotifyQueued();

            if (AnimationStarted != null) {
                AnimationStarted(this, new AnimationStartedEventArgs(animation));
            }
        }

        private void NotifyAnimationEnd(ActiveAnimation animation, bool completed)
        {
            // Order: the caller's callback, then the animation's own end handling, then the
            // AnimationEnded event.
            var callback = animation.Callback;
            if (callback != null) {
                callback(completed);
            }
            animation.NotifyEnded(completed);

            if (AnimationEnded != null) {
                AnimationEnded(this, new AnimationEndedEventArgs(animation, completed));
            }
        }

        private void AttachHost(IAnimationHost host)
        {
            _host = host;
            _now = -1;

            if (_activeAnimations.Count > 0) {
                // Animations added without a host were started at time 0. Start is called again
                // with the host's time. Any that return false end as completed.
                long now = _host.CurrentTicks;

                for (var i = 0; i < _activeAnimations.Count;) {
                    var animation = _activeAnimations[i];

                    if (!animation.Start(now)) {
                        _activeAnimations.RemoveAt(i);
                        NotifyAnimationEnd(animation, true);
                    }
                    else {
                        i++;
                    }
                }
            }

            // The clock runs only if something is still active after restarting.
            if (_activeAnimations.Count > 0) {
                _host.StartAnimationClock();
            }
        }

        private void DetachHost()
        {
            if (_host != null) {
                // Active animations stay in the list. They are started again if a host is attached
                // later.
                _host.StopAnimationClock();
                _host = null;
            }
        }

        private void AddAnimation(ActiveAnimation animation)
        {
            // The animation is added and announced before Start, so handlers of AnimationStarted
            // see it in ActiveAnimations.
            _activeAnimations.Add(animation);
            NotifyAnimationStart(animation);

            // start the animation
            long now = 0;
            if (_host != null) {
                // Outside an update pass, the host reading stays cached. Animations added before
                // the next update therefore share one start time.
                if (_now == -1) {
                    _now = _host.CurrentTicks;
                }
                now = _now;
            }
            if (!animation.Start(now)) {
                _activeAnimations.Remove(animation);
                NotifyAnimationEnd(animation, true);
                // Clearing the cache once nothing is active makes the next start read the host
                // clock again.
                if (_activeAnimations.Count == 0) {
                    _now = -1;
                }
            }

            // start the animation clock if this is the first animation added
            if (_activeAnimations.Count == 1 && _host != null) {
                _host.StartAnimationClock();
            }
        }

        private IAnimationInstance StartAnimation<TTarget, TValue, TKey>(
            AnimationOptions options,
            TTarget target,
            TKey key,
            Func<TTarget, TKey, TValue> getValue,
            CreateFunc<TTarget, TValue, TKey> createAnimation,
            bool useFrom,
            TValue from,
            TValue to)
        {
            // get the from value by checking the end value of any active animation that
            // has started before the given time
            var previousAnimation = (ActivePropertyAnimation<TValue>)GetAnimation(
                target,
                key,
                Now + options.BeginTicks);

            if (previousAnimation != null) {
                from = previousAnimation.To;
            }

            var existingAnimation = (ActivePropertyAnimation<TValue>)GetAnimation(target, key, options.Source);

            if (existingAnimation != null) {
                // remember the to value of the last animation if we're replacing it
                if (previousAnimation == null) {
                    from = existingAnimation.To;
                }

                // The replaced animation ends with completed = false before the new one is added.
                StopAnimation(existingAnimation);
            }

            var currentValue = useFrom ? from : getValue(target, key);
            var animation = createAnimation.Invoke(options, target, key, from, currentValue, to);

            AddAnimation(animation);
            return animation;
        }

        // Get active animation that is running at the given time and
        // has the longest time until it ends.
        private ActiveAnimation GetAnimation<TTarget, TKey>(TTarget target, TKey key, long startsAt)
        {
            ActiveAnimation result = null;

            foreach (var activeAnimation in _activeAnimations) {
                if (activeAnimation.IsEqual(target, key)) {
                    if (activeAnimation.StartAtTicks < startsAt) {
                        if (result == null || activeAnimation.EndsAtTicks > result.EndsAtTicks) {
                            result = activeAnimation;
                        }
                    }
                }
            }

            return result;
        }

        // Get active animation with the same target, key, and source. If the source is null, the
        // first active animation with the same target and key will be returned.
        private ActiveAnimation GetAnimation<TTarget, TKey>(TTarget target, TKey key, object source)
        {
            // NOTE: We'll use the last matching animation so that the last animation started wins
            ActiveAnimation result = null;

            foreach (var activeAnimation in _activeAnimations) {
                if (activeAnimation.IsEqual(target, key)) {
                    // Sources compare by reference. A null source therefore only matches
                    // animations whose Source is null, and among those the first is kept.
                    if (source == activeAnimation.Source) {
                        if (result == null || source != null) {
                            result = activeAnimation;
                        }
                    }
                }
            }

            return result;
        }

        internal delegate bool AnimationToFunc<TValue>(ActiveAnimation animation, out TValue value);
        internal delegate ActivePropertyAnimation<TValue> CreateFunc<in TTarget, TValue, in TKey>(
            AnimationOptions options, 
            TTarget target, 
            TKey key, 
            TValue from, 
            TValue current, 
            TValue to);
    }
}
