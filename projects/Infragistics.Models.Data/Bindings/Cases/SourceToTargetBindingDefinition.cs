/*
 * One-way binding that reads a value from the source, converts it and writes it to the target.
 * UpdateTarget takes a pooled DataEvaluation and runs the getter. While the evaluation stays
 * valid, it converts the value, applies any value bindings, calls the setter and notifies the
 * converter. The dependencies gathered by the evaluation are returned in either case, so a failed
 * read still reports what it touched.
 */
using System;
using Infragistics.Models.Data.Bindings.Evaluation;

namespace Infragistics.Models.Data.Bindings.Cases
{
    internal class SourceToTargetBindingDefinition<TSource,TTarget,TSourceValue,TTargetValue> : DataBindingDefinition
    {
        private readonly Func<TSource, DataEvaluation, TSourceValue> _getSourceValue;
        private readonly Action<TTarget, DataEvaluation, TTargetValue> _setTargetValue;
        private readonly DataConverter<TSourceValue, TTargetValue> _converter;
        private readonly DataBindingDefinition[] _valueBindings;

        public SourceToTargetBindingDefinition(Func<TSource, DataEvaluation, TSourceValue> getSourceValue, Action<TTarget, DataEvaluation, TTargetValue> setTargetValue, IDataConverter converter, DataBindingDefinition[] valueBindings) 
        {
            _getSourceValue = getSourceValue;
            _setTargetValue = setTargetValue;
            // Without a converter the catalog's for the two value types is taken; where it has none
            // (an assignable pair) the value is cast in UpdateTarget.
            converter = converter ?? DataConverterCatalog.GetConverter(typeof(TSourceValue), typeof(TTargetValue), false);
            // A converter that was given or found is turned into a typed DataConverter for the two
            // value types, so Convert takes and returns those types directly.
            _converter = converter == null ? null : DataConverterCatalog.GetConcreteConverter<TSourceValue,TTargetValue>(converter);
            _valueBindings = valueBindings;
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

            TSourceValue value;
            try
            {
                value = _getSourceValue(source, evaluation);
            }
            catch (System.NullReferenceException)
            {
                evaluation.MarkInvalid();
                value = default(TSourceValue);
            }

            if (evaluation.IsValid)
            {
                var target = (TTarget)relation.Target;
                TTargetValue result;

                if (_converter == null)
                {
                    // With no converter the value is cast through object. For a value type this
                    // needs the exact runtime type; for example, a boxed int cast to long throws
                    // InvalidCastException.
                    result = (TTargetValue)(object)value;
                }
                else
                {
                    result = _converter.Convert(value, evaluation);
                }

                if (_valueBindings != null)
                {
                    // Value bindings receive the source value and the converted result before the
                    // result reaches the target.
                    evaluation.Bind(value, result, _valueBindings);
                }

                _setTargetValue(target, evaluation, result);

                if (_converter != null)
                {
                    // The converter is notified only after the setter has run.
                    _converter.NotifyConvertBindingApplied(value, result, evaluation);
                }
            }

            // Dependencies are read before Reset and Release, because the pooled evaluation is
            // cleared and may be handed out again.
            var dependencies = evaluation.GetDependencies();

            evaluation.Reset();
            DataPool.Release<DataEvaluation>(evaluation);

            return dependencies;
        }

        #endregion //UpdateTarget

        #endregion //DataBindingDefinition Overrides
    }
}
