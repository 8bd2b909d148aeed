using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Prototypes.Model.Views.Operations;
using Infragistics.Prototypes.Model.Views.Animations.PropertyAnimation;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Primitives;

namespace Infragistics.Prototypes.Model.Views.Animations
{
    /// <summary>
    /// Used to start an animation within an operation.
    /// </summary>
    public class AnimationBuilder
    {
        /// <summary>
        /// Collects the animations started during one operation. BeginCreate sets the target and
        /// clears the list, and EndCreate returns them. The manager is resolved once and cached
        /// until Reset.
        /// </summary>
        private readonly OperationContext _operationContext;
        private readonly List<IAnimationInstance> _startedAnimations;
        private DataObject _target;
        private AnimationManager _animationManager;

        internal AnimationBuilder(OperationContext operationContext)
        {
            this._operationContext = operationContext;
            this._startedAnimations = new List<IAnimationInstance>();
        }

        /// <summary>
        /// Starts a move animation.
        /// </summary>
        /// <param name="target">The element being moved.</param>
        /// <param name="before">The element before which the target is positioned.</param>
        /// <param name="source">The source collection.</param>
        /// <param name="sourceIndex">The source position within the collection.</param>
        /// <param name="sourcePosition">Optional position from which to begin animation.</param>
        /// <param name="destination">The destination collection.</param>
        /// <param name="destinationIndex">The destination index within the collection.</param>
        /// <param name="destinationPosition">Optional position to which to end the animation</param>
        /// <param name="duration">The actual (user defined) duration of the animation. System effects may alter this value.</param>
        /// <param name="beginMilliseconds">The delay in milliseconds before the animation actually begins.</param>
        /// <param name="easing">Mathematical function to be applied to the animation.</param>
        /// <param name="callback">Called when the animation ends with a value of <c>true</c> if the animation was <i>completed</i> or <c>false</c> if it was <i>canceled.</i>.</param>
        /// <param name="owner">An object used to identify animations from one another in case there are several related animations.</param>
        public void StartMoveAnimation(ViewElement target, ViewElement before, IDataCollection source, int sourceIndex, Position? sourcePosition, IDataCollection destination, int destinationIndex, Position? destinationPosition, int duration, int beginMilliseconds, Easing easing, Action<bool> callback, object owner)
        {
            AnimationManager animationManager = this.GetAnimationManager();

            // Durations and delays arrive in milliseconds and are passed on as TimeSpan ticks, so
            // 250 ms becomes 2,500,000 ticks.
            IAnimationInstance animation = animationManager.StartMoveAnimation(target, before, source, sourceIndex, sourcePosition, destination, destinationIndex, destinationPosition, TimeSpan.FromMilliseconds(duration).Ticks, TimeSpan.FromMilliseconds(beginMilliseconds).Ticks, easing, callback, owner);

            this._startedAnimations.Add(animation);
        }

        /// <summary>
        /// Starts an animatable property.
        /// </summary>
        /// <typeparam name="TValue">The type of the value for the animated property.</typeparam>
        /// <param name="target">The object containing the property.</param>
        /// <param name="property">The property of the target to be animated.</param>
        /// <param name="to">The value to which the property will be animated.</param>
        /// <param name="duration">The actual (user defined) duration of the animation. System effects may alter this value.</param>
        /// <param name="beginMilliseconds">The delay in milliseconds before the animation actually begins.</param>
        /// <param name="easing">Mathematical function to be applied to the animation.</param>
        /// <param name="callback">Called when the animation ends with a value of <c>true</c> if the animation was <i>completed</i> or <c>false</c> if it was <i>canceled.</i>.</param>
        /// <param name="source">An object used to identify animations from one another in case there are several related animations.</param>
        public void StartAnimation<TValue>(object target, AnimatableProperty<TValue> property, TValue to, int duration, int beginMilliseconds, Easing easing, Action<bool> callback, object source)
        {
            AnimationManager animationManager = this.GetAnimationManager();

            IAnimationInstance animation = animationManager.StartPropertyAnimation<TValue>(target, property, to, TimeSpan.FromMilliseconds(duration).Ticks, TimeSpan.FromMilliseconds(beginMilliseconds).Ticks, easing, callback, source);

            this._startedAnimations.Add(animation);
        }

        /// <summary>
        /// Starts an animatable property that specifies both the start and end values explicitly.
        /// </summary>
        /// <typeparam name="TValue">The type of the value for the animated property.</typeparam>
        /// <param name="target">The object containing the property.</param>
        /// <param name="property">The property of the target to be animated.</param>
        /// <param name="from">The value from which the property will be animated.</param>
        /// <param name="to">The value to which the property will be animated.</param>
        /// <param name="duration">The actual (user defined) duration of the animation. System effects may alter this value.</param>
        /// <param name="beginMilliseconds">The delay in milliseconds before the animation actually begins.</param>
        /// <param name="easing">Mathematical function to be applied to the animation.</param>
        /// <param name="callback">Called when the animation ends with a value of <c>true</c> if the animation was <i>completed</i> or <c>false</c> if it was <i>canceled.</i>.</param>
        /// <param name="source">An object used to identify animations from one another in case there are several related animations.</param>
        public void StartAnimation<TValue>(object target, AnimatableProperty<TValue> property, TValue from, TValue to, int duration, int beginMilliseconds, Easing easing, Action<bool> callback, object source)
        {
            AnimationManager animationManager = this.GetAnimationManager();

            IAnimationInstance animation = animationManager.StartPropertyAnimation<TValue>(target, property, from, to, TimeSpan.FromMilliseconds(duration).Ticks, TimeSpan.FromMilliseconds(beginMilliseconds).Ticks, easing, callback, source);

            this._startedAnimations.Add(animation);
        }

        /// <summary>
        /// A property is animatable when its metadata allows a duration (or it has no metadata) and
        /// its type is Color, Position or numeric. Enums are excluded.
        /// </summary>
        internal static bool OperationSetValueIsAnimatable(DataProperty property)
        {
            PropertyDesignMetadata op = property.GetMetadata<PropertyDesignMetadata>();

            bool canAnimate = op == null || op.CanDefineAnimationDuration;
            Type type = property.Type.InstanceType;

            // A property with no runtime type can never be animated.
            if (null == type)
                return false;

            return canAnimate && (type == typeof(Color) || type == typeof(Position) || CanBeAnimatedAsDouble(type));
        }

        /// <summary>
        /// Uses the target from the last BeginCreate; after Reset that target is null.
        /// </summary>
        internal void StartAnimation(DataAction action, object[] arguments, int duration, int beginMilliseconds, Easing easing, Action<bool> callback, object source)
        {
            AnimationManager animationManager = this.GetAnimationManager();

            IAnimationInstance animation = animationManager.StartInvokeAnimation(this._target, action, arguments, false, TimeSpan.FromMilliseconds(duration).Ticks, TimeSpan.FromMilliseconds(beginMilliseconds).Ticks, easing, callback, source);

            this._startedAnimations.Add(animation);
        }

        /// <summary>
        /// Returns false only when the value cannot be converted to double. Every other path
        /// records an animation on the current target.
        /// </summary>
        internal bool StartAnimation(DataProperty property, object to, int duration, int beginMilliseconds, Easing easing, Action<bool> callback, object source)
        {
            AnimationManager animationManager = this.GetAnimationManager();
            IAnimationInstance animation;

            PropertyDesignMetadata op = property.GetMetadata<PropertyDesignMetadata>();
            bool canAnimate = op == null || op.CanDefineAnimationDuration;

            // Color is tested first and animates even when the metadata disallows a duration.
            // Values that are neither color nor numeric are set with zero duration once the delay
            // passes.
            if (to is Color)
            {
                animation = animationManager.StartPropertyAnimation<Color>(this._target, property, DataPropertyAnimation<Color>.GetValue(this._target, property), (Color)to, TimeSpan.FromMilliseconds(duration).Ticks, TimeSpan.FromMilliseconds(beginMilliseconds).Ticks, easing, callback, DataPropertyAnimation<Color>.GetValue, DataPropertyAnimation<Color>.SetValue, DataPropertyAnimation<Color>.GetAnimationTo, ColorDataPropertyAnimation.Create, source);
            }
            // We cannot perform transitions on some things like enum values. We would typically just expect those 
            // to complete.
            else if (to != null && canAnimate && CanBeAnimatedAsDouble(property.Type.InstanceType))
            {
                double toVal;

                try
                {
                    toVal = Convert.ToDouble(to);
                }
                catch (InvalidCastException) { return false; }
                catch (FormatException) { return false; }

                animation = animationManager.StartPropertyAnimation<double>(this._target, property, DataPropertyAnimation<double>.GetValue(this._target, property), toVal, TimeSpan.FromMilliseconds(duration).Ticks, TimeSpan.FromMilliseconds(beginMilliseconds).Ticks, easing, callback, DataPropertyAnimation<double>.GetValue, DataPropertyAnimation<double>.SetValue, DataPropertyAnimation<double>.GetAnimationTo, DoubleDataPropertyAnimation.Create, source);
            }
            else
                animation = animationManager.StartPropertyAnimation<object>(this._target, property, DataPropertyAnimation<object>.GetValue(this._target, property), to, 0, TimeSpan.FromMilliseconds(beginMilliseconds).Ticks, easing, callback, DataPropertyAnimation<object>.GetValue, DataPropertyAnimation<object>.SetValue, DataPropertyAnimation<object>.GetAnimationTo, ObjectDataPropertyAnimation.Create, source);

            this._startedAnimations.Add(animation);
            return true;
        }

        /// <summary>
        /// Starts a new batch. Earlier animations are removed from the list but not stopped.
        /// </summary>
        internal void BeginCreate(DataObject target)
        {
            this._target = target;
            this._startedAnimations.Clear();
        }

        /// <summary>
        /// Returns a copy, so later batches do not change an array already handed out.
        /// </summary>
        internal IAnimationInstance[] EndCreate()
        {
            return this._startedAnimations.ToArray();
        }

        /// <summary>
        /// Also drops the cached manager, so the next start looks it up again for the current root.
        /// </summary>
        internal void Reset()
        {
            this._target = null;
            this._animationManager = null;
            this._startedAnimations.Clear();
        }

        internal AnimationManager GetAnimationManager()
        {
            // Resolved from the operation root on first use, then reused for every start until
            // Reset.
            return this._animationManager ?? (this._animationManager = AnimationManager.GetAnimationManager(this._operationContext.Root, true));
        }

        /// <summary>
        /// Enums are rejected before the type-code test, because an enum reports the type code of
        /// its underlying integer type.
        /// </summary>
        private static bool CanBeAnimatedAsDouble(Type type)
        {
            if (type.IsEnum)
                return false;

            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Double:
                case TypeCode.Single:
                case TypeCode.Int64:
                case TypeCode.UInt64:
                case TypeCode.Int32:
                case TypeCode.UInt32:
                case TypeCode.Int16:
                case TypeCode.UInt16:
                case TypeCode.Byte:
                case TypeCode.SByte:
                case TypeCode.Char:
                case TypeCode.Decimal:
                    return true;
                default:
                    return false;
            }
        }
    }
}
