using System;
using System.Collections;
using Infragistics.Models.Data.Bindings.Cases;
using Infragistics.Models.Data.Bindings.Evaluation;

namespace Infragistics.Models.Data.Bindings
{
    /// <summary>
    /// Describes how a source object is bound to a target object. The static methods create the definitions of each
    /// <see cref="DataBindingMode"/>; <see cref="DataBindingContext.Bind(object, object, DataBindingDefinition)"/> applies them.
    /// </summary>
    public abstract class DataBindingDefinition
    {
        /// <summary>
        /// Gets the mode of the bindings created by this definition.
        /// </summary>
        public abstract DataBindingMode Mode { get; }

        internal abstract DataBinding CreateBinding(DataBindingRelation relation);

        /// <summary>
        /// Copies the source value to the target and returns the dependencies that make the binding run again.
        /// </summary>
        internal abstract IEvaluationDependency[] UpdateTarget(DataBinding binding);

        /// <summary>
        /// Copies the target value back to the source; only two-way definitions do this.
        /// </summary>
        internal virtual IEvaluationDependency[] UpdateSource(DataBinding binding)
        {
            throw new NotSupportedException();
        }

        #region Factory methods

        /// <summary>
        /// Sets the target value from the source value now and whenever the source values read change.
        /// The source and target arguments are not used: they name the types.
        /// </summary>
        public static DataBindingDefinition SourceToTarget<TSource, TTarget, TSourceValue, TTargetValue>(
            TSource sourceObject, TTarget target,
            Func<TSource, DataEvaluation, TSourceValue> sourceFunc,
            Func<TTarget, TTargetValue> targetFunc,
            Action<TTarget, DataEvaluation, TTargetValue> targetAction,
            IDataConverter converter = null,
            DataBindingDefinition[] children = null)
        {
            return new SourceToTargetBindingDefinition<TSource, TTarget, TSourceValue, TTargetValue>(sourceFunc, targetAction, converter, children);
        }

        /// <summary>
        /// Sets the target value from the source value now and whenever the source values read change.
        /// </summary>
        public static DataBindingDefinition SourceToTarget<TSource, TTarget, TSourceValue, TTargetValue>(
            Func<TSource, DataEvaluation, TSourceValue> sourceFunc,
            Func<TTarget, TTargetValue> targetFunc,
            Action<TTarget, DataEvaluation, TTargetValue> targetAction,
            IDataConverter converter = null)
        {
            return new SourceToTargetBindingDefinition<TSource, TTarget, TSourceValue, TTargetValue>(sourceFunc, targetAction, converter, null);
        }

        /// <summary>
        /// Sets the target value from the source value once, when the binding is made.
        /// </summary>
        public static DataBindingDefinition OneTime<TSource, TTarget, TSourceValue, TTargetValue>(
            TSource sourceObject, TTarget target,
            Func<TSource, DataEvaluation, TSourceValue> sourceFunc,
            Func<TTarget, TTargetValue> targetFunc,
            Action<TTarget, DataEvaluation, TTargetValue> targetAction,
            IDataConverter converter = null,
            DataBindingDefinition[] children = null)
        {
            return new OneTimeBindingDefinition<TSource, TTarget, TSourceValue, TTargetValue>(sourceFunc, targetAction, converter, children);
        }

        /// <summary>
        /// Keeps the source and target values equal: a change on either side is written to the other.
        /// </summary>
        public static DataBindingDefinition TwoWay<TSource, TTarget, TSourceValue, TTargetValue>(
            TSource sourceObject, TTarget target,
            Func<TSource, DataEvaluation, TSourceValue> sourceFunc,
            Func<TTarget, DataEvaluation, TTargetValue> targetFunc,
            Action<TSource, DataEvaluation, TSourceValue> sourceAction,
            Action<TTarget, DataEvaluation, TTargetValue> targetAction,
            IDataConverter converter = null,
            DataBindingDefinition[] children = null)
        {
            return new TwoWayBindingDefinition<TSource, TTarget, TSourceValue, TTargetValue>(sourceFunc, targetFunc, sourceAction, targetAction, converter, children);
        }

        /// <summary>
        /// Keeps the target list in step with the source collection; the converter (usually a <see cref="DataBindingGroup"/>)
        /// makes a target item of each source item.
        /// </summary>
        public static DataBindingDefinition SourceItems<TSource, TTarget>(
            Func<TSource, DataEvaluation, IEnumerable> sourceFunc,
            Func<TTarget, DataEvaluation, IList> targetFunc,
            IDataConverter converter = null,
            DataBindingDefinition[] children = null)
        {
            return new SourceItemsBindingDefinition<TSource, TTarget>(sourceFunc, targetFunc, converter, children);
        }

        /// <summary>
        /// Invokes the action of the source object when the target raises the event that <paramref name="subscribe"/> hooks.
        /// </summary>
        public static DataBindingDefinition SourceAction<TTarget>(DataAction action,
            Action<TTarget, IActionInvoker> subscribe, Action<TTarget, IActionInvoker> unsubscribe)
        {
            return new SourceActionBindingDefinition<TTarget, object>(action, subscribe, unsubscribe, null);
        }

        /// <summary>
        /// Invokes the action of the source object when the target raises the event that <paramref name="subscribe"/> hooks;
        /// the handler it returns is kept per binding and unbinding calls its Unsubscribe with the target.
        /// </summary>
        public static DataBindingDefinition SourceAction<TTarget>(DataAction action,
            Func<TTarget, IActionInvoker, ICustomEventHandler<TTarget>> subscribe)
        {
            var handlers = new System.Runtime.CompilerServices.ConditionalWeakTable<IActionInvoker, ICustomEventHandler<TTarget>>();
            return new SourceActionBindingDefinition<TTarget, object>(action,
                (target, invoker) =>
                {
                    var handler = subscribe(target, invoker);
                    if (handler != null) handlers.Add(invoker, handler);
                },
                (target, invoker) =>
                {
                    ICustomEventHandler<TTarget> handler;
                    if (handlers.TryGetValue(invoker, out handler))
                    {
                        handlers.Remove(invoker);
                        handler.Unsubscribe(target);
                    }
                },
                null);
        }

        #endregion // Factory methods
    }
}
