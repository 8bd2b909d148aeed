/*
 * Binds by subscription instead of copying values. UpdateTarget runs the subscribe delegate with
 * the binding's context, source and target, and UnregisterDependencies runs the unsubscribe
 * delegate with the same three. The non-generic abstract base lets TargetSubscribeBinding call
 * UnregisterDependencies without knowing the type arguments.
 */
using System;
using Infragistics.Models.Data.Bindings.Evaluation;

namespace Infragistics.Models.Data.Bindings.Cases
{
    internal abstract class TargetSubscribeBindingDefinition : DataBindingDefinition
    {
        public abstract void UnregisterDependencies(DataBinding binding);
    }

    internal class TargetSubscribeBindingDefinition<TSource, TTarget> : TargetSubscribeBindingDefinition
    {
        private readonly Action<DataBindingContext, TSource, TTarget> _subscribe;
        private readonly Action<DataBindingContext, TSource, TTarget> _unsubscribe;

        public TargetSubscribeBindingDefinition(Action<DataBindingContext, TSource, TTarget> subscribe, Action<DataBindingContext, TSource, TTarget> unsubscribe)
        {
            _subscribe = subscribe;
            _unsubscribe = unsubscribe;
        }

        #region Base class overrides

        #region Mode

        public override DataBindingMode Mode
        {
            get { return DataBindingMode.TargetSubscribe; }
        }

        #endregion //Mode

        #region UnregisterDependencies

        public override void UnregisterDependencies(DataBinding binding)
        {
            var relation = binding.Relation;
            var source = (TSource)relation.Source;
            var target = (TTarget)relation.Target;

            // The relation's objects are cast the same way as in UpdateTarget, so the unsubscribe
            // delegate gets the pair that was subscribed.
            _unsubscribe(binding.Context, source, target);
        }

        #endregion //UnregisterDependencies

        #region CreateBinding

        internal override DataBinding CreateBinding(DataBindingRelation relation)
        {
            return new TargetSubscribeBinding(relation, this);
        }

        #endregion //CreateBinding

        #region UpdateTarget

        internal override IEvaluationDependency[] UpdateTarget(DataBinding binding)
        {
            var relation = binding.Relation;
            var source = (TSource)relation.Source;
            var target = (TTarget)relation.Target;

            _subscribe(binding.Context, source, target);

            // Null reports no dependencies. Each call to UpdateTarget runs the subscribe delegate
            // again.
            return null;
        }

        #endregion //UpdateTarget

        #endregion //Base class overrides
    }
}
