namespace Infragistics.Prototypes.Model.Views.Animations {
    using System;
    using System.Collections.Generic;
    using Infragistics.Models.Data;
    using Infragistics.Models.Presentation;
    using Infragistics.Prototypes.Model.Primitives;
    using Infragistics.Prototypes.Model.Views.Animations.PropertyAnimation;

    /// <summary>
    /// An animation manager helper class that facilitates manipulating animations in a DataObject.
    /// </summary>
    public class AnimationManager {
        #region Private members and constructor

        /// <summary>
        /// Held in start order; updates and stops walk it by index and remove entries in place
        /// while walking.
        /// </summary>
        private readonly List<ActiveAnimation> _activeAnimations;

        /// <summary>
        /// Cached clock reading shared by every call in one frame, so animations added together get
        /// the same start time; -1 means no cached reading.
        /// </summary>
        private long _now;

        private IAnimationHost _host;

        /// <summary>
        /// Private so the only way to get a manager is GetAnimationManager, which keeps one manager
        /// per view.
        /// </summary>
        private AnimationManager() {
            _activeAnimations = new List<ActiveAnimation>();
            // Start with no cached time; the first read of Now or the first AddAnimation fills it.
            _now = -1;
        }

        #endregion

        /// <summary>
        /// Current active animation instances enumeration
        /// </summary>
        public IEnumerable<IAnimationInstance> ActiveAnimations {
            // Exposes the live list, so enumerating it while animations start or stop during the
            // same pass is not supported.
            get { return _activeAnimations; }
        }

        #region Host related members

        /// <summary>
        /// Lazily reads the host clock once and keeps it until UpdateActiveAnimations or AttachHost resets it;
        /// with no host the time is 0, so begin offsets are then measured from 0.
        /// </summary>
        private long Now {
            get {
                if (_now == -1)
                    _now = _host != null ? _host.CurrentTicks : 0;
                return _now;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the specified view has an attached <see cref="IAnimationHost"/>.
        /// </summary>
        /// <param name="view">The view to be tested.</param>
        /// <returns>
        /// 	<c>true</c> if the specified view has an attached <see cref="IAnimationHost"/>; otherwise, <c>false</c>.
        /// </returns>
        public static bool HasAnimationHost(View view) {
            return GetAnimationHost(view) != null;
        }

        /// <summary>
        /// Gets the animation host for the specified view.
        /// </summary>
        /// <param name="view">The view.</param>
        /// <returns>The <see cref="IAnimationHost"/> attached to the view or <c>null</c> if there is no attached <see cref="IAnimationHost"/>.</returns>
        public static IAnimationHost GetAnimationHost(View view) {
            // Passes false so that a query never attaches a manager to a view that had none.
            var host = GetAnimationManager(view, false);
            return host == null ? null : host._host;
        }

        /// <summary>
        /// Attaches the specifed <see cref="IAnimationHost" /> to the <see cref="View" />.
        /// </summary>
        /// <param name="view">The view.</param>
        /// <param name="host">The <see cref="IAnimationHost" /> implementation.</param>
        public static AnimationManager AttachHost(View view, IAnimationHost host) {
            // Creates a manager on first attach, so animations queued before any host existed are
            // picked up by the attach.
            var animationManager = GetAnimationManager(view, true);
            animationManager.AttachHost(host);
            return animationManager;
        }

        /// <summary>
        /// Detaches the specifed <see cref="IAnimationHost" /> from the <see cref="View" />.
        /// </summary>
        /// <param name="view">The view.</param>
        /// <param name="host">The <see cref="IAnimationHost" /> implementation.</param>
        public static void DetachHost(View view, IAnimationHost host) {
            // Creates a manager even when none existed; DetachHost then does nothing because _host
            // is still null.
            var hostAnimationManager = GetAnimationManager(view, true);
            hostAnimationManager.DetachHost();
        }

        /// <summary>
        /// Updates the state of all active animations.
        /// </summary>
        /// <returns>Returns <c>true</c> if the view needs to update another frame.</returns>
        public bool UpdateActiveAnimations() {
            // Requires an attached host; called with none, this throws a null reference.
            _now = _host.CurrentTicks;
            var isActive = UpdateActiveAnimations(_now);
            // Reset after the pass so the next frame, or animations added between frames, read a
            // fresh clock value.
            _now = -1;
            return isActive;
        }

        /// <summary>
        /// Gets the attached <see cref="AnimationManager"/> for a specified <see cref="DataObject" />.
        /// </summary>
        /// <param name="view">The view.</param>
        /// <param name="createIfNull">if set to <c>true</c> create instance of <see cref="AnimationManager" /> if none is attached to the <paramref name="view" />.</param>
        /// <returns>The <see cref="AnimationManager" /> instance that has been attached to the specified <see cref="DataObject" />.</returns>
        public static AnimationManager GetAnimationManager(DataObject view, bool createIfNull) {
            // The manager is stored on the data object itself, so each object has at most one.
            var animationManager = AnimationInternals.GetAnimationManager(view) as AnimationManager;
            if (animationManager == null) {
                if (createIfNull) {
                    animationManager = new AnimationManager();
                    AnimationInternals.SetAnimationManager(view, animationManager);
                }
            }
            return animationManager;
        }

        #endregion

        #region Internals

        /// <summary>
        /// Gets the current active animations.
        /// </summary>
        internal IAnimationInstance[] GetActiveAnimations(int offset, int count) {
            // No bounds check: offset + count must not exceed the number of active animations, or
            // the list indexer throws.
            var result = new IAnimationInstance[count];
            var index = offset;
            for (int i = 0; i < count; i++) {
                result[i] = _activeAnimations[index];
                index++;
            }
            return result;
        }

        internal delegate bool AnimationToFunc<TValue>(ActiveAnimation animation, out TValue value);

        /// <summary>
        /// Starts a property animation from a data object.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <param name="property">The property.</param>
        /// <param name="from">The value that this animation start from. If <see cref="DataObject.UndefinedPropertyValue" />, the <paramref name="current" /> value is used.</param>
        /// <param name="to">The value that this animation transitions to.</param>
        /// <param name="durationTicks">Determines the duration of transition from the specified <paramref name="from" /> value to the specified <paramref name="to" /> value.</param>
        /// <param name="beginTicks">Begining of the transition animation in ticks. (1000 ticks -> 1 second)</param>
        /// <param name="easing">The <see cref="Easing" /> used during the animation. If <c>null</c>, <see cref="EasingFunctions.None" /> will be used.</param>
        /// <param name="callback">The callback delegate that is called when this animation ends. It takes one argument of type <see cref="System.Boolean"/> that specifies if the animation is 
        /// completed or it was interrupted before completion.</param>
        /// <param name="getValue">The delegate that returns the current value</param>
        /// <param name="setValue">The delegate that sets the specified value</param>
        /// <param name="getAnimationTo">The delegate returns the value if the specified <see cref="ActiveAnimation"/> is the same type as this animation uses</param>
        /// <param name="createAnimation">Factory delegate that creates the animation instance</param>
        /// <param name="source">The animation source key.</param>
        /// <returns>
        /// The <see cref="IAnimationInstance" /> instance, that represents this animation, that can be used to retrieve progress.
        /// </returns>
        internal IAnimationInstance StartPropertyAnimation<TValue>(DataObject target, DataProperty property, TValue from, TValue to,
            long durationTicks, long beginTicks, Easing easing,
            Action<bool> callback,
            Func<DataObject, DataProperty, TValue> getValue,
            Action<DataObject, DataProperty, TValue> setValue,
            AnimationToFunc<TValue> getAnimationTo,
            CreateFunc<DataObject, TValue, DataProperty> createAnimation,
            object source) {
            // Duration is passed twice to AnimationOptions, once for each of two duration
            // parameters.
            var options = new AnimationOptions(this, beginTicks, durationTicks, durationTicks, easing, callback, source);
            return StartAnimation(options, target, property, getValue, createAnimation, false, from, to);
        }

        /// <summary>
        /// Starts a property animation from a data object.
        /// </summary>
        /// <param name="target">The target animatable object.</param>
        /// <param name="property">The <see cref="AnimatableProperty{TValue}" /> to animate.</param>
        /// <param name="to">The value that the animation transitions to.</param>
        /// <param name="durationTicks">Determines the duration of transition from the current value of type <c>TValue</c> to the specified <paramref name="to" /> value.</param>
        /// <param name="beginTicks">The begining of the transition animation in ticks. (1000 ticks -> 1 second)</param>
        /// <param name="easing">The <see cref="Easing" /> used during the animation. If <c>null</c>, <see cref="EasingFunctions.None" /> will be used.</param>
        /// <param name="callback">The callback delegate that is called when this animation ends. It takes one argument of type <see cref="System.Boolean" /> that specifies if the animation is completed or it was interrupted before completion.</param>
        /// <param name="source">The animation source key.</param>
        /// <returns>
        /// The <see cref="IAnimationInstance" /> instance, that represents this animation, that can be used to retrieve progress.
        /// </returns>
        internal IAnimationInstance StartPropertyAnimation<TValue>(object target, AnimatableProperty<TValue> property, TValue to,
            long durationTicks, long beginTicks, Easing easing,
            Action<bool> callback, object source) {
            var options = new AnimationOptions(this, beginTicks, durationTicks, durationTicks, easing, callback, source);
            // The current value is read now and passed as from, but useFrom is false, so current
            // is read again inside StartAnimation.
            return StartAnimation(options, target, property, AnimatablePropertyAnimation<TValue>.GetValue, AnimatablePropertyAnimation<TValue>.Create, false, AnimatablePropertyAnimation<TValue>.GetValue(target, property), to);
        }

        /// <summary>
        /// Starts a property animation from a data object.
        /// </summary>
        /// <param name="target">The target animatable object.</param>
        /// <param name="property">The <see cref="AnimatableProperty{TValue}" /> to animate.</param>
        /// <param name="from">The value that the animation starts from.</param>
        /// <param name="to">The value that the animation transitions to.</param>
        /// <param name="durationTicks">The duration of the animation in ticks (1000 ticks -> 1 second).</param>
        /// <param name="beginTicks">The begining of the transition animation in ticks. (1000 ticks -> 1 second)</param>
        /// <param name="easing">The <see cref="Easing" /> used during the animation. If <c>null</c>, <see cref="EasingFunctions.None" /> will be used.</param>
        /// <param name="callback">The callback that is called when this animation ends. It takes one argument of type <see cref="System.Boolean" /> that specifies if the animation is completed or it was interrupted before completion.</param>
        /// <param name="source">The animation source key.</param>
        /// <returns>
        /// The <see cref="IAnimationInstance" /> instance, that represents this animation, that can be used to retrieve progress.
        /// </returns>
        internal IAnimationInstance StartPropertyAnimation<TValue>(object target, AnimatableProperty<TValue> property, TValue from, TValue to,
            long durationTicks, long beginTicks, Easing easing,
            Action<bool> callback, object source) {
            var options = new AnimationOptions(this, beginTicks, durationTicks, durationTicks, easing, callback, source);
            // useFrom is true, so the explicit from is also used as the current value instead of
            // reading the property.
            return StartAnimation(options, target, property, AnimatablePropertyAnimation<TValue>.GetValue, AnimatablePropertyAnimation<TValue>.Create, true, from, to);
        }

        internal delegate ActivePropertyAnimation<TValue> CreateFunc<in TTarget, TValue, in TKey>(AnimationOptions options, TTarget target, TKey key, TValue from, TValue current, TValue to);

        #endregion

        #region Animation related

        /// <summary>
        /// Starts the animation for an IDataCollection element to be moved between in and out of a collection.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <param name="before">The before.</param>
        /// <param name="sourceIndex">Index of the source.</param>
        /// <param name="source">The source.</param>
        /// <param name="sourcePosition">The source position.</param>
        /// <param name="destination">The destination.</param>
        /// <param name="destinationIndex">Index of the destination.</param>
        /// <param name="destinationPosition">The destination position.</param>
        /// <param name="durationTicks">The duration ticks.</param>
        /// <param name="beginTicks">The begining of the transition animation in ticks. (1000 ticks -> 1 second)</param>
        /// <param name="easing">The <see cref="Easing" /> used during the animation. If <c>null</c>, <see cref="EasingFunctions.None" /> will be used.</param>
        /// <param name="callback">The callback that is called when this animation ends. It takes one argument of type <see cref="System.Boolean" /> that specifies if the animation is completed or it was interrupted before completion.</param>
        /// <param name="owner">The owner.</param>
        internal IAnimationInstance StartMoveAnimation(ViewElement target, ViewElement before, IDataCollection source, int sourceIndex, Position? sourcePosition,
           IDataCollection destination, int destinationIndex, Position? destinationPosition, long durationTicks, long beginTicks,
           Easing easing, Action<bool> callback, object owner) {
            // If an earlier move on this element starts before this one, this move begins where
            // that one ends, so chained moves do not jump back to the old position.
            var lastMove = (MoveAnimation)GetAnimation(target, typeof(MoveAnimation), Now + beginTicks);
            if (lastMove != null)
                sourcePosition = lastMove.DestinationPosition;
            // Only one move per owner stays active: a new move from the same owner replaces the
            // previous one, and the old callback gets false.
            var lastMoveByOwner = (MoveAnimation)GetAnimation(target, typeof(MoveAnimation), owner);
            if (lastMoveByOwner != null)
                StopAnimation(lastMoveByOwner);
            var animation = new MoveAnimation(new AnimationOptions(this, beginTicks, durationTicks, durationTicks, easing, callback, owner),
                target, before, source, sourceIndex, sourcePosition, destination, destinationIndex, destinationPosition);
            AddAnimation(animation);
            return animation;
        }

        /// <summary>
        /// Starts the invoke animation.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <param name="actionToInvoke">The action to invoke.</param>
        /// <param name="beginTicks">The begining of the transition animation in ticks. (1000 ticks -> 1 second)</param>
        /// <param name="callback">The callback that is called when this animation ends. It takes one argument of type <see cref="System.Boolean" /> that specifies if the animation is completed or it was interrupted before completion.</param>
        /// <param name="source">The source.</param>
        internal IAnimationInstance StartInvokeAnimation(DataObject target, Action actionToInvoke, long beginTicks, Action<bool> callback, object source) {
            // Zero duration and null easing; the action runs when the begin delay elapses.
            var animation = new InvokeActionAnimation(new AnimationOptions(this, beginTicks, 0, 0, null, callback, source), actionToInvoke);
            AddAnimation(animation);
            return animation;
        }

        internal IAnimationInstance StartInvokeAnimation(DataObject target, DataAction action, object[] arguments, bool rollback, long durationTicks, long beginTicks,
            Easing easing, Action<bool> callback, object source) {
            // A repeated invoke from the same source cancels the pending one, so only the latest
            // runs.
            var previousInvoke = (InvokeAnimation)GetAnimation(target, typeof(InvokeAnimation), source);
            if (previousInvoke != null)
                StopAnimation(previousInvoke);
            var animation = new InvokeAnimation(new AnimationOptions(this, beginTicks, durationTicks, durationTicks, easing, callback, source),
                target, action, arguments);
            AddAnimation(animation);
            return animation;
        }

        /// <summary>
        /// Stops the specified animation.
        /// </summary>
        internal bool StopAnimation(ActiveAnimation animation) {
            return StopAnimation(animation, false);
        }

        internal bool CompleteAnimation(ActiveAnimation animation) {
            return StopAnimation(animation, true);
        }

        /// <summary>
        /// Compares by reference, so an animation equal to another but not the same instance is not
        /// removed; returns false when it has already ended.
        /// </summary>
        private bool StopAnimation(ActiveAnimation animation, bool isCompleted) {
            for (var i = 0; i < _activeAnimations.Count; i++) {
                if (ReferenceEquals(_activeAnimations[i], animation)) {
                    _activeAnimations.RemoveAt(i);
                    // Removed before notifying, so a callback that starts or stops animations sees
                    // a consistent list.
                    NotifyAnimationEnd(animation, isCompleted);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Advances only when nothing is removed, so an entry that moves into the freed slot is not
        /// skipped; Update returning false means the animation finished.
        /// </summary>
        private bool UpdateActiveAnimations(long now) {
            var i = 0;
            while (i < _activeAnimations.Count) {
                var a = _activeAnimations[i];
                if (a.Update(now) == false) {
                    _activeAnimations.RemoveAt(i);
                    NotifyAnimationEnd(a, true);
                }
                else {
                    i++;
                }
            }
            // True tells the host to schedule another frame.
            return (_activeAnimations.Count > 0);
        }

        /// <summary>
        /// Occurs when an animation begins.
        /// </summary>
        public event EventHandler<AnimationStartedEventArgs> AnimationStarted;

        private void NotifyAnimationStart(ActiveAnimation animation) {
            // The instance is told it is queued before any AnimationStarted subscriber sees it.
            animation.NotifyQueued();
            var handler = AnimationStarted;
            if (handler != null)
                handler(this, new AnimationStartedEventArgs(animation));
        }

       
        /// <summary>
        /// Occurs when an animation ends.
        /// </summary>
        public event EventHandler<AnimationEndedEventArgs> AnimationEnded;

        private void NotifyAnimationEnd(ActiveAnimation animation, bool completed) {
            // Order: the per-animation callback, then the instance, then the event subscribers.
            var callback = animation.Callback;
            if (callback != null)
                callback(completed);
            animation.NotifyEnded(completed);
            var handler = AnimationEnded;
            if (handler != null)
                handler(this, new AnimationEndedEventArgs(animation, completed));
        }

        /// <summary>
        /// Animations added with no host started at time 0; they are restarted against the real
        /// clock so their begin delays count from now.
        /// </summary>
        private void AttachHost(IAnimationHost host) {
            _host = host;
            _now = -1;
            if (_activeAnimations.Count > 0) {
                var now = _host.CurrentTicks;
                var i = 0;
                while (i < _activeAnimations.Count) {
                    var a = _activeAnimations[i];
                    if (a.Start(now) == false) {
                        _activeAnimations.RemoveAt(i);
                        NotifyAnimationEnd(a, true);
                    }
                    else {
                        i++;
                    }
                }
            }
            // The clock runs only if something survived the restart.
            if (_activeAnimations.Count > 0)
                _host.StartAnimationClock();
        }

        private void DetachHost() {
            if (_host != null) {
                _host.StopAnimationClock();
                _host = null;
            }
        }

        /// <summary>
        /// Added before Start so that handlers raised during Start or the start notification can
        /// find it in the list.
        /// </summary>
        private void AddAnimation(ActiveAnimation animation) {
            _activeAnimations.Add(animation);
            NotifyAnimationStart(animation);
            // Without a host the start time is 0, which matches the restart in AttachHost.
            long now = 0;
            if (_host != null) {
                if (_now == -1)
                    _now = _host.CurrentTicks;
                now = _now;
            }
            // Start returns false when the animation is already done, for example when its
            // duration is zero; it is then ended as completed at once.
            if (animation.Start(now) == false) {
                _activeAnimations.Remove(animation);
                NotifyAnimationEnd(animation, true);
                if (_activeAnimations.Count == 0)
                    _now = -1;
            }
            // Starts the clock only on the change from none to one active animation; the clock is
            // assumed to be running already when more are active.
            if (_activeAnimations.Count == 1 && _host != null)
                _host.StartAnimationClock();
        }

        private IAnimationInstance StartAnimation<TTarget, TValue, TKey>(AnimationOptions options,
            TTarget target, TKey key,
            Func<TTarget, TKey, TValue> getValue,
            CreateFunc<TTarget, TValue, TKey> createAnimation,
            bool useFrom, TValue from, TValue to) {
            // An earlier animation on the same property that starts before this one supplies the
            // start value, so chained animations continue from its target.
            var lastDataAnimation = (ActivePropertyAnimation<TValue>)GetAnimation(target, key, Now + options.BeginTicks);
            if (lastDataAnimation != null) from = lastDataAnimation.To;
            // Only one animation per source and property stays active; its target is used as the
            // start value only if no earlier chained animation was found.
            var lastDataAnimationByOwner = (ActivePropertyAnimation<TValue>)GetAnimation(target, key, options.Source);
            if (lastDataAnimationByOwner != null) {
                if (lastDataAnimation == null) from = lastDataAnimationByOwner.To;
                StopAnimation(lastDataAnimationByOwner);
            }
            // With useFrom the animation starts from from; otherwise it starts from the live
            // property value.
            var current = useFrom ? from : getValue(target, key);
            var animation = createAnimation(options, target, key, from, current, to);
            AddAnimation(animation);
            return animation;
        }

        /// <summary>
        /// Returns the matching animation that starts strictly before startsAt and ends last; ties
        /// keep the one found first.
        /// </summary>
        private ActiveAnimation GetAnimation<TTarget, TKey>(TTarget target, TKey key, long startsAt) {
            ActiveAnimation result = null;
            foreach (var ja in _activeAnimations) {
                if (ja.IsEqual(target, key) && ja.StartAtTicks < startsAt) {
                    if (result == null || ja.EndsAtTicks > result.EndsAtTicks) {
                        result = ja;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// With a non-null source the last match in the list wins; with a null source the first
        /// animation whose source is null is returned.
        /// </summary>
        private ActiveAnimation GetAnimation<TTarget, TKey>(TTarget target, TKey key, object source) {
            ActiveAnimation result = null;
            foreach (var ja in _activeAnimations) {
                if (ja.IsEqual(target, key) && ReferenceEquals(source, ja.Source)) {
                    if (result == null || source != null) {
                        result = ja;
                    }
                }
            }
            return result;
        }

        #endregion
    }
}
