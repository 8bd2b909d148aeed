using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views.Animations.PropertyAnimation;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Operations;

namespace Infragistics.Prototypes.Model.Views.Animations
{
    /// <summary>
    /// Provides members for building animations.
    /// </summary>
    /// <status>Under Construction</status>
    public class AnimationBuilder
    {
        /// <summary>
        /// Scope whose Root supplies the animation manager.
        /// </summary>
        private readonly OperationContext _operationContext;
        /// <summary>
        /// Collects every instance started between BeginCreate and EndCreate.
        /// </summary>
        private readonly List<IAnimationInstance> _startedAnimations;

        private DataObject _target;
        private AnimationManager _animationManager;

        internal AnimationBuilder(OperationContext operationContext)
        {
            _operationContext = operationContext;
            _startedAnimations = new List<IAnimationInstance>();
        }

        /// <summary>
        /// Starts a new instance of the move animation with the specified settings.
        /// </summary>
        /// <param name="target">The view for which to start the new animation.</param>
        /// <param name="before">The view before which the target is (or was) positioned.</param>
        /// <param name="source">Collection containing the model that was originally associated with the specified view.</param>
        /// <param name="sourceIndex">The original index of the model in the source collection.</param>
        /// <param name="sourcePosition">The original position of the view.</param>
        /// <param name="destination">Collection containing the model that is currently associated with the specified view.</param>
        /// <param name="destinationIndex">The new index of the model in destination collection.</param>
        /// <param name="destinationPosition">The new position of the view.</param>
        /// <param name="duration">Number of milliseconds for which the animation must run after it has started.</param>
        /// <param name="beginMilliseconds">Number of milliseconds the animation must pend before it starts.</param>
        /// <param name="easing">An instance of <see cref="Easing"/> that defines the easing function to use.</param>
        /// <param name="callback">A <see cref="Action{T}"/> that, if specified, will be invoked once the animation has ended, whether it has been completed, stopped, or canceled.</param>
        /// <param name="owner">An <see cref="Object"/>, if specified, that will be used to track the animation source. Animations and their owners are tracked to avoid leaks caused by animations without corresponding models. The framework will invoke the callback automatically if the owner is no longer being tracked (eg. GC'ed).</param>
        public void StartMoveAnimation(
            ViewElement target,
            ViewElement before,
            IDataCollection source,
            int sourceIndex,
            Position? sourcePosition,
            IDataCollection destination,
            int destinationIndex,
            Position? destinationPosition,
            int duration,
            int beginMilliseconds,
            Easing easing,
            Action<bool> callback,
            object owner)
        {
            // The manager is resolved lazily and cached until Reset.
            AnimationManager animationManager = GetAnimationManager();

            // Milliseconds become TimeSpan ticks, e.g. 250 ms gives 2,500,000 ticks.
            IAnimationInstance animation = animationManager.StartMoveAnimation(
                target,
                before,
                source,
                sourceIndex,
                sourcePosition,
                destination,
                destinationIndex,
                destinationPosition,
                TimeSpan.FromMilliseconds(duration).Ticks,
                TimeSpan.FromMilliseconds(beginMilliseconds).Ticks,
                easing,
                callback,
                owner);

            _startedAnimations.Add(animation);
        }

        /// <summary>
        /// Starts a new instance of the animation on the property of the specified object.
        /// </summary>
        /// <typeparam name="TValue">Data type of the value being animated.</typeparam>
        /// <param name="target">The object on which the animated property is to be changed.</param>
        /// <param name="property">The description of the animated property.</param>
        /// <param name="to">The final value of the animated property.</param>
        /// <param name="duration">Number of milliseconds for which the animation must run after it has started.</param>
        /// <param name="beginMilliseconds">Number of milliseconds the animation must pend before it is started.</param>
        /// <param name="easing">An instance of <see cref="Easing"/> that defines the easing function to use.</param>
        /// <param name="callback">A <see cref="Action{T}"/> that, if specified, will be invoked once the animation has ended, whether it has been completed, stopped, or canceled.</param>
        /// <param name="source">A <see cref="Object"/>, if specified, that will be used to track the animation source. Animations and their sources are tracked to avoid leaks caused by animations without corresponding models. The framework will invoke the callback automatically if the source is no longer being tracked (eg. GC). </param>
        public void StartAnimation<TValue>(
            Object target,
            AnimatableProperty<TValue> property,
            TValue to,
            int duration,
            int beginMilliseconds,
            Easing easing,
            Action<bool> callback,
            Object source)
        {
            AnimationManager animationManager = GetAnimationManager();

            IAnimationInstance animation = animationManager.StartPropertyAnimation<TValue>(
                target,
                property,
                to,
                TimeSpan.FromMilliseconds(duration).Ticks,
                TimeSpan.FromMilliseconds(beginMilliseconds).Ticks,
                easing,
                callback,
                source);

            _startedAnimations.Add(animation);
        }

        /// <summary>
        /// Starts a new instance of the animation on the property of the specified object.
        /// </summary>
        /// <typeparam name="TValue">Data type of the value being animated.</typeparam>
        /// <param name="target">The object on which the animated property is to be changed.</param>
        /// <param name="property">The description of the animated property.</param>
        /// <param name="from">The value at which the animation begins. If the animation doesn't specify an explicit start value, the animation will pick up from whatever value the property has whenever the animation is started (eg. being started by a trigger while the property was already being modified by another animation instance)</param>
        /// <param name="to">The final value of the animated property.</param>
        /// <param name="duration">Number of milliseconds for which the animation must run after it has started.</param>
        /// <param name="beginMilliseconds">Number of milliseconds the animation must pend before it is started.</param>
        /// <param name="easing">An instance of <see cref="Easing"/> that defines the easing function to use.</param>
        /// <param name="callback">A <see cref="Action{T}"/> that, if specified, will be invoked once the animation has ended, whether it has been completed, stopped, or canceled.</param>
        /// <param name="source">A <see cref="Object"/>, if specified, that will be used to track the animation source. Animations and their sources are tracked to avoid leaks caused by animations without corresponding models. The framework will invoke the callback automatically if the source is no longer being tracked (eg. GC). </param>
        public void StartAnimation<TValue>(
            Object target,
            AnimatableProperty<TValue> property,
            TValue from,
            TValue to,
            int duration,
            int beginMilliseconds,
            Easing easing,
            Action<bool> callback,
            Object source)
        {
            AnimationManager animationManager = GetAnimationManager();

            IAnimationInstance animation = animationManager.StartPropertyAnimation(
                target,
                property,
                from,
                to,
                TimeSpan.FromMilliseconds(duration).Ticks,
                TimeSpan.FromMilliseconds(beginMilliseconds).Ticks,
                easing,
                callback,
                source);

            _startedAnimations.Add(animation);
        }

        /// <summary>
        /// Colors, Positions and numeric non-enum types can be animated, unless the metadata turns
        /// duration off; missing metadata allows it.
        /// </summary>
        internal static bool OperationSetValueIsAnimatable(DataProperty property)
        {
            PropertyDesignMetadata metadata = property.GetMetadata<PropertyDesignMetadata>();
            bool canDefine = metadata == null || metadata.CanDefineAnimationDuration;
            Type type = property.Type.InstanceType;

            // An unknown instance type cannot be animated.
            if (type == null)
                return false;

            return canDefine &&
                (type == typeof(Color) ||
                type == typeof(Position) ||
                CanBeAnimatedAsDouble(type));
        }

        internal void StartAnimation(DataAction action, Object[] arguments, int duration, int beginMilliseconds, Easing easing, Action<Boolean> callback, object source)
        {
            AnimationManager animationManager = GetAnimationManager();

            // Runs the action on the target set by BeginCreate, so BeginCreate must come first.
            IAnimationInstance animation = animationManager.StartInvokeAnimation(
                _target,
                action,
                arguments,
                false,
                TimeSpan.FromMilliseconds(duration).Ticks,
                TimeSpan.FromMilliseconds(beginMilliseconds).Ticks,
                easing,
                callback,
                source);

            _startedAnimations.Add(animation);
        }

        /// <summary>
        /// Returns false only when the value cannot be turned into a double; otherwise an animation
        /// is started and recorded.
        /// </summary>
        internal bool StartAnimation(
            DataProperty property,
            Object to,
            Int32 duration,
            Int32 beginMilliseconds,
            Easing easing,
            Action<Boolean> callback,
            Object source)
        {
            AnimationManager animationManager = GetAnimationManager();
            IAnimationInstance animation;

            PropertyDesignMetadata metadata = property.GetMetadata<PropertyDesignMetadata>();
            bool canDefine = metadata == null || metadata.CanDefineAnimationDuration;

            // Colors are checked first and are animated even when the metadata disallows a
            // duration.
            if (to is Color)
            {
                animation = animationManager.StartPropertyAnimation<Color>(
                    _target,
                    property,
                    DataPropertyAnimation<Color>.GetValue(_target, property),
                    (Color)to,
                    TimeSpan.FromMilliseconds(duration).Ticks,
                    TimeSpan.FromMilliseconds(beginMilliseconds).Ticks,
                    easing,
                    callback,
                    DataPropertyAnimation<Color>.GetValue,
                    DataPropertyAnimation<Color>.SetValue,
                    DataPropertyAnimation<Color>.GetAnimationTo,
                    ColorDataPropertyAnimation.Create,
                    source);
            }
            else if (to != null && canDefine && CanBeAnimatedAsDouble(property.Type.InstanceType))
            {
                Double toDouble;
                try
                {
                    toDouble = Convert.ToDouble(to);
                }
                catch (InvalidCastException)
                {
                    // Nothing has been started or recorded at this point.
                    return false;
                }
                catch (FormatException)
                {
                    return false;
                }

                animation = animationManager.StartPropertyAnimation<Double>(
                    _target,
                    property,
                    DataPropertyAnimation<Double>.GetValue(_target, property),
                    toDouble,
                    TimeSpan.FromMilliseconds(duration).Ticks,
                    TimeSpan.FromMilliseconds(beginMilliseconds).Ticks,
                    easing,
                    callback,
                    DataPropertyAnimation<Double>.GetValue,
                    DataPropertyAnimation<Double>.SetValue,
                    DataPropertyAnimation<Double>.GetAnimationTo,
                    DoubleDataPropertyAnimation.Create,
                    source);
            }
            else
            {
                // Values that cannot be interpolated get a duration of 0, so they change in one
                // step after the delay.
                animation = animationManager.StartPropertyAnimation<Object>(
                    _target,
                    property,
                    DataPropertyAnimation<Object>.GetValue(_target, property),
                    to,
                    0,
                    TimeSpan.FromMilliseconds(beginMilliseconds).Ticks,
                    easing,
                    callback,
                    DataPropertyAnimation<Object>.GetValue,
                    DataPropertyAnimation<Object>.SetValue,
                    DataPropertyAnimation<Object>.GetAnimationTo,
                    ObjectDataPropertyAnimation.Create,
                    source);
            }

            _startedAnimations.Add(animation);
            return true;
        }

        /// <summary>
        /// Starts a new batch, so EndCreate returns only the animations started since this call.
        /// </summary>
        internal void BeginCreate(DataObject target)
        {
            _target = target;
            _startedAnimations.Clear();
        }

        internal IAnimationInstance[] EndCreate()
        {
            // Returns a copy, so the caller's array is not affected by later batches.
            return _startedAnimations.ToArray();
        }

        /// <summary>
        /// Also drops the cached manager, so the next use looks it up again from the root.
        /// </summary>
        internal void Reset()
        {
            _target = null;
            _animationManager = null;
            _startedAnimations.Clear();
        }

        internal AnimationManager GetAnimationManager()
        {
            // Passing true asks for a manager on the root, presumably created if there is none;
            // the result is cached.
            return _animationManager ?? (_animationManager = AnimationManager.GetAnimationManager(_operationContext.Root, true));
        }

        private static bool CanBeAnimatedAsDouble(Type type)
        {
            // Enums are refused before the type code check because their type code is the
            // underlying integer type.
            if (type.IsEnum)
                return false;

            // Boolean, DateTime, String and other type codes fall through to false.
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Char:
                case TypeCode.Int16:
                case TypeCode.Int32:
                case TypeCode.Int64:
                case TypeCode.UInt16:
                case TypeCode.UInt32:
                case TypeCode.UInt64:
                case TypeCode.Single:
                case TypeCode.Double:
                case TypeCode.Decimal:
                case TypeCode.SByte:
                case TypeCode.Byte:
                    return true;
            }

            return false;
        }
    }
}
namespace Infragistics.Prototypes.Model.Views.Animations
{
    /// <summary>
    /// Internal data model for the <see cref="AnimationManager"/> model.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    static class AnimationInternals
    {
        /// <summary>
        /// Gets the <see cref="AnimationManager"/> associated with the specified object.
        /// </summary>
        public static object GetAnimationManager(global::Infragistics.Models.Data.DataObject obj)
        {
            return global::Infragistics.Prototypes.Model.Views.Animations.AnimationInternals.AnimationManagerExtensionProperty.GetValue(obj);
        }
        
        /// <summary>
        /// Sets the <see cref="AnimationManager"/> associated with the specified object.
        /// </summary>
        public static void SetAnimationManager(global::Infragistics.Models.Data.DataObject obj, object value)
        {
            global::Infragistics.Prototypes.Model.Views.Animations.AnimationInternals.AnimationManagerExtensionProperty.SetValue(obj, value);
        }
        
        /// <summary>
        /// Extension type: ThrowCreateInstanceNotSupported keeps instances from being created; it
        /// only holds the extension property.
        /// </summary>
        public static readonly global::Infragistics.Models.Data.DataType DataTypeInstance = new global::Infragistics.Models.Data.DataType("Infragistics.Prototypes.Model.Views.Animations", "AnimationInternals", global::Infragistics.Models.Data.DataTypeKind.CompositeType, typeof(global::Infragistics.Prototypes.Model.Views.Animations.AnimationInternals), typeof(global::Infragistics.Models.Data.DataObject), null, global::Infragistics.Models.Data.DataObjectImpl.ThrowCreateInstanceNotSupported, LoadTypeMembers, null);
        
        /// <summary>
        /// Flagged as a view extension property, storing the manager on any DataObject.
        /// </summary>
        public static readonly global::Infragistics.Models.Data.DataProperty AnimationManagerExtensionProperty = global::Infragistics.Models.Data.DataProperty.Create(DataTypeInstance, "AnimationManager", typeof(object), null, global::Infragistics.Models.Data.DataPropertyFlags.None | global::Infragistics.Models.Data.DataPropertyFlags.ExtensionProperty | global::Infragistics.Models.Data.DataPropertyFlags.NotCloneable | global::Infragistics.Models.Data.DataPropertyFlags.NotPersistent);

        static void LoadTypeMembers(Infragistics.Models.Data.DataType type, Infragistics.Models.Data.DataCollection<Infragistics.Models.Data.DataMember> collection)
        {
            // The capacity matches the single member added.
            collection.Capacity = 1;
            collection.Add(AnimationManagerExtensionProperty);
        }
    }
}
