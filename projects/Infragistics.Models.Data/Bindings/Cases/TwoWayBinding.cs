/*
 * Binding for the two-way mode. It owns one UpdateSource that routes updates back through this
 * binding, hands it out from GetUpdateSource, and passes it along with itself when unregistering
 * dependencies.
 */
using Infragistics.Models.Data.Bindings.Evaluation;

namespace Infragistics.Models.Data.Bindings.Cases
{
    internal class TwoWayBinding : DataBinding
    {
        #region Fields

        private readonly UpdateSource _updateSource;

        #endregion //Fields

        #region Constructor

        internal TwoWayBinding(DataBindingRelation relation, DataBindingDefinition definition)
        : base(relation, definition)
        {
            _updateSource = new UpdateSource(this);
        }

        #endregion //Constructor

        #region Base class overrides

        internal override IEvaluationSource GetUpdateSource()
        {
            return _updateSource;
        }

        internal override void UnregisterDependencies()
        {
            // Null dependencies mean nothing was registered, so there is nothing to undo.
            if (this.Dependencies != null)
            {
                var count = this.Dependencies.Length;

                for (var i = 0; i < count; i++)
                {
                    // Each dependency gets both the binding and its update source.
                    this.Dependencies[i].UnregisterDependencies(this, _updateSource);
                }
            }
        }

        #endregion //Base class overrides
    }
}
