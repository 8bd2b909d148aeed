/*
 * Reuses the source-to-target update of its base class, then drops every dependency that update
 * registered. It reports DataBindingMode.OneTime, and its caller gets null instead of a dependency
 * array.
 */
using System;
using Infragistics.Models.Data.Bindings.Evaluation;

namespace Infragistics.Models.Data.Bindings.Cases
{
    /// <summary>
    /// Sets the target value from the source value once: the values read are not followed, so
    /// the binding never runs again.
    /// </summary>
    internal class OneTimeBindingDefinition<TSource, TTarget, TSourceValue, TTargetValue> : SourceToTargetBindingDefinition<TSource, TTarget, TSourceValue, TTargetValue>
    {
        public OneTimeBindingDefinition(Func<TSource, DataEvaluation, TSourceValue> getSourceValue, Action<TTarget, DataEvaluation, TTargetValue> setTargetValue, IDataConverter converter, DataBindingDefinition[] valueBindings)
            : base(getSourceValue, setTargetValue, converter, valueBindings)
        {
        }

        public override DataBindingMode Mode
        {
            get { return DataBindingMode.OneTime; }
        }

        internal override IEvaluationDependency[] UpdateTarget(DataBinding binding)
        {
            var dependencies = base.UpdateTarget(binding);

            // A null result from the base skips both the unregistering and the release.
            if (dependencies != null)
            {
                // Every dependency is unregistered for this binding before the array is released,
                // and the array is not touched after the release.
                for (int i = 0; i < dependencies.Length; i++)
                    dependencies[i].UnregisterDependencies(binding, null);

                DataEvaluation.ReleaseDependencyArray(dependencies);
            }

            // Null tells the caller there is nothing to keep watching, even when the base returned
            // dependencies.
            return null;
        }
    }
}
