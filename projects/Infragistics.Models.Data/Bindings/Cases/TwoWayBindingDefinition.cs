/*
 * Two-way binding: UpdateTarget and UpdateSource both run UpdateValue, swapping the objects,
 * getters, setters and evaluation sources and passing the direction as a flag. UpdateValue reads
 * with a pooled DataEvaluation. It converts with Convert toward the target or ConvertBack toward
 * the source, applies value bindings, writes, notifies the converter and returns the collected
 * dependencies. Unlike the one-way definition, the converter stays an untyped IDataConverter and
 * its object result is cast to the value type.
 */
using System;
using Infragistics.Models.Data.Bindings.Evaluation;

namespace Infragistics.Models.Data.Bindings.Cases
{
    internal class TwoWayBindingDefinition<TSource,TTarget,TSourceValue,TTargetValue> : DataBindingDefinition
    {
        private readonly Func<TSource, DataEvaluation, TSourceValue> _getSourceValue;
        private readonly Func<TTarget, DataEvaluation, TTargetValue> _getTargetValue;

        private readonly Action<TSource, DataEvaluation, TSourceValue> _setSourceValue;
        private readonly Action<TTarget, DataEvaluation, TTargetValue> _setTargetValue;

        private readonly IDataConverter _converter;
        private readonly DataBindingDefinition[] _valueBindings;

        public TwoWayBindingDefinition(
            Func<TSource, DataEvaluation, TSourceValue> getSourceValue,
            Func<TTarget, DataEvaluation, TTargetValue> getTargetValue,
            Action<TSource, DataEvaluation, TSourceValue> setSourceValue,
            Action<TTarget, DataEvaluation, TTargetValue> setTargetValue,
            IDataConverter converter,
            DataBindingDefinition[] valueBindings) {

            _getSourceValue = getSourceValue;
            _getTargetValue = getTargetValue;

            _setSourceValue = setSourceValue;
            _setTargetValue = setTargetValue;

            // Without a converter the catalog's for the two value types is taken, as in the one-way binding.
            _converter = converter ?? DataConverterCatalog.GetConverter(typeof(TSourceValue), typeof(TTargetValue), false);
            _valueBindings = valueBindings;
        }

        #region DataBindingDefinition Overrides
        
        #region Mode

        public override DataBindingMode Mode
        {
            get { return DataBindingMode.TwoWay; }
        }

        #endregion //Mode

        #region CreateBinding

        internal override DataBinding CreateBinding(DataBindingRelation relation)
        {
            return new TwoWayBinding(relation, this);
        }

        #endregion //CreateBinding

        #region UpdateSource
        internal override IEvaluationDependency[] UpdateSource(DataBinding binding)
        {
            var relation = binding.Relation;

            // Toward the source, the target is the from side. It is read with _getTargetValue
            // while the evaluation's source is the binding's update source; conversion and the
            // write to the source run under its update target.
            return UpdateValue(
                binding,
                relation.Target,
                relation.Source,
                binding.GetUpdateSource(),
                binding.GetUpdateTarget(),
                _getTargetValue,
                _setSourceValue,
                _converter,
                false);
        }
        #endregion //UpdateSource

        #region UpdateTarget

        internal override IEvaluationDependency[] UpdateTarget(DataBinding binding)
        {
            var relation = binding.Relation;

            // Toward the target, the source is read while the evaluation's source is the binding's
            // update target, and the write to the target runs under its update source.
            return UpdateValue(
                binding,
                relation.Source,
                relation.Target,
                binding.GetUpdateTarget(),
                binding.GetUpdateSource(),
                _getSourceValue,
                _setTargetValue,
                _converter,
                true);
        }

        #endregion //UpdateTarget

        #region Private methods

        private IEvaluationDependency[] UpdateValue<TFrom, TTo, TFromValue, TToValue>(
            DataBinding binding,
            object from, object to,
            IEvaluationSource fromSource, IEvaluationSource toSource,
            Func<TFrom, DataEvaluation, TFromValue> getFromValue, Action<TTo, DataEvaluation, TToValue> setToValue,
            IDataConverter converter, bool fromSourceToTarget)
        {
            var fromObject = (TFrom)from;

            var evaluation = DataPool.Get<DataEvaluation>();
            evaluation.Prepare(binding);

            // The evaluation's source is set before the getter and switched after a successful
            // read, so the read and the conversion and write are tied to different
            // IEvaluationSource objects.
            evaluation.SetSource(fromSource);

            TFromValue fromValue;
            try
            {
                fromValue = getFromValue(fromObject, evaluation);
            }
            catch (System.NullReferenceException)
            {
                // A NullReferenceException from the getter marks the evaluation invalid, so
                // nothing is converted or written and only dependencies are returned.
                evaluation.MarkInvalid();
                fromValue = default(TFromValue);
            }

            if (evaluation.IsValid)
            {
                var toObject = (TTo)to;

                evaluation.SetSource(toSource);

                TToValue result;

                if (converter == null)
                {
                    // With no converter at all the value is cast through object, so the two value
                    // types must match at runtime.
                    result = (TToValue)(object)fromValue;
                }
                else if (fromSourceToTarget)
                {
                    result = (TToValue)converter.Convert(fromValue, evaluation);
                }
                else
                {
                    // The reverse direction uses ConvertBack; a DataBindingGroup converter, for
                    // example, then creates a new source-side instance.
                    result = (TToValue)converter.ConvertBack(fromValue, evaluation);
                }

                if (_valueBindings != null)
                {
                    if (fromSourceToTarget)
                    {
                        evaluation.Bind(fromValue, result, _valueBindings);
                    }
                    else
                    {
                        // The arguments are swapped so value bindings always get the source-side
                        // value first and the target-side value second, whichever direction runs.
                        evaluation.Bind(result, fromValue, _valueBindings);
                    }
                }

                setToValue(toObject, evaluation, result);

                // The field is the same converter as the parameter, because both callers pass
                // _converter.
                if (_converter != null)
                {
                    if (fromSourceToTarget)
                    {
                        _converter.NotifyConvertBindingApplied(fromValue, result, evaluation);
                    }
                    else
                    {
                        // Here the target-side value comes first and the new source-side value
                        // second.
                        _converter.NotifyConvertBackBindingApplied(fromValue, result, evaluation);
                    }
                }
            }

            var dependencies = evaluation.GetDependencies();

            // The source is cleared and the evaluation reset after the dependencies were taken and
            // before it returns to the pool.
            evaluation.SetSource(null);
            evaluation.Reset();

            DataPool.Release(evaluation);

            return dependencies;
        }
        #endregion //Private methods

        #endregion //DataBindingDefinition Overrides

    }
}
