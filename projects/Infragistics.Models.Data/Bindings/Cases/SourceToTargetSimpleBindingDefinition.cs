/*
 * One-way binding without conversion: the value read from the source is written unchanged to the
 * target, both typed TValue. CreateBinding checks the relation's runtime types before building a
 * plain DataBinding. UpdateTarget follows the same pooled-evaluation steps as the converting
 * definition, skipping the write when the getter fails.
 */
using System;
using Infragistics.Models.Data.Bindings.Evaluation;

namespace Infragistics.Models.Data.Bindings.Cases
{
    internal class SourceToTargetSimpleBindingDefinition<TSource,TTarget,TValue> : DataBindingDefinition
    {
        private readonly Func<TSource, DataEvaluation, TValue> _getSourceValue;
        private readonly Action<TTarget, DataEvaluation, TValue> _setTargetValue;

        public SourceToTargetSimpleBindingDefinition(Func<TSource, DataEvaluation, TValue> getSourceValue, Action<TTarget, DataEvaluation, TValue> setTargetValue) 
        {
            _getSourceValue = getSourceValue;
            _setTargetValue = setTargetValue;
        }

        #region DataBindingDefinition Overrides
        
        #region Mode

        public override DataBindingMode Mode
        {
            get { return DataBindingMode.SourceToTarget; }
        }

        #endregion //Mode

        #region CreateBinding

        internal override DataBinding CreateBinding(DataBindingRelation relation)
        {
            // Both runtime types must be assignable to the type parameters, because UpdateTarget
            // casts to them. The check runs once, when the binding is made, not on every update.
            DataContract.Requires(typeof(TSource).IsAssignableFrom(relation.Source.GetType()), "typeof(TSource).IsAssignableFrom(relation.Source.GetType())");
            DataContract.Requires(typeof(TTarget).IsAssignableFrom(relation.Target.GetType()), "typeof(TTarget).IsAssignableFrom(relation.Target.GetType())");

            return new DataBinding(relation, this);
        }

        #endregion //CreateBinding

        #region UpdateTarget

        internal override IEvaluationDependency[] UpdateTarget(DataBinding binding)
        {
            var relation = binding.Relation;
            var source = (TSource)relation.Source;

            var evaluation = DataPool.Get<DataEvaluation>();
            evaluation.Prepare(binding);

            TValue value;
            try
            {
                value = _getSourceValue(source, evaluation);
            }
            catch (System.NullReferenceException)
            {
                // A NullReferenceException in the getter marks the evaluation invalid, so the
                // setter is skipped and the default value is never written.
                evaluation.MarkInvalid();
                value = default(TValue);
            }

            if (evaluation.IsValid)
            {
                var target = (TTarget)relation.Target;

                _setTargetValue(target, evaluation, value);
            }

            // Dependencies are taken before the evaluation is reset and returned to the pool.
            var dependencies = evaluation.GetDependencies();

            evaluation.Reset();
            DataPool.Release<DataEvaluation>(evaluation);

            return dependencies;
        }

        #endregion //UpdateTarget

        #endregion //DataBindingDefinition Overrides
    }
}
